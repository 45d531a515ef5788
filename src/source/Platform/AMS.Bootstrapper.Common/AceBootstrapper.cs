/*
 * Runs the installer window as a Burn bootstrapper application. The model is built from Burn's
 * data file and the subclass's InstallSpecification, and the window is shown over it. Detection
 * then starts, and the WPF dispatcher pumps until the window closes, after which the model's exit
 * code goes to Quit.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using Ixdalin.Ace.Bootstrapper.Common.Models;
using Ixdalin.Ace.Bootstrapper.Common.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ixdalin.Ace.Bootstrapper.Common
{
    public abstract class AceBootstrapper : BootstrapperApplication
    {
        protected abstract InstallSpecification InstallSpecification { get; }

        protected override void Run()
        {
            // Must come before the view model is created, because RelayCommand captures the
            // current context in its constructor and later posts CanExecuteChanged to it.
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            var model = CreateModel();
            var shell = new InstallerShell(new InstallerViewModel(model));
            shell.Closed += (sender, e) => Dispatcher.CurrentDispatcher.InvokeShutdown();
            shell.Show();
            Engine.Detect();
            // Returns once the Closed handler above shuts the dispatcher down, so Quit runs only
            // after the window is gone.
            Dispatcher.Run();
            Engine.Quit(model.ExitCode);
        }

        /// <summary>The model of this bundle as Burn describes it; no WPF type is needed for it.</summary>
        internal BootstrapperModel CreateModel()
        {
            var dataFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BootstrapperApplicationData.xml");
            return new BootstrapperModel(this, new DefaultInstallStrategy(InstallSpecification), new BurnBundleProvider(dataFilePath));
        }
    }
}
