/*
 * Exposes the model to the window. The bundle name and packages pass through, Status turns the
 * install state into a message, and InstallCommand starts the install only while the state is
 * Ready. Any model property change re-raises Progress and Status and re-evaluates the command,
 * whichever property changed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Ixdalin.Ace.Bootstrapper.Common.Models;

namespace Ixdalin.Ace.Bootstrapper.Common.ViewModels
{
    public class InstallerViewModel : INotifyPropertyChanged
    {
        private readonly BootstrapperModel model;
        private readonly RelayCommand installCommand;

        public InstallerViewModel(BootstrapperModel model)
        {
            this.model = model;
            // CanExecute reads the live state, so the command is enabled only from DetectComplete
            // until Install is called.
            installCommand = new RelayCommand(model.Install, () => model.State == InstallState.Ready);
            model.PropertyChanged += (sender, e) =>
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
                installCommand.RaiseCanExecuteChanged();
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string BundleName => model.Bundle.Name;

        public IList<Package> Packages => model.Bundle.Packages;

        public ICommand InstallCommand => installCommand;

        public int Progress => model.Progress;

        public string Status
        {
            get
            {
                switch (model.State)
                {
                    case InstallState.Ready:
                        return "Ready to install";
                    case InstallState.Applying:
                        // CurrentPackage is null until the first package starts, which gives
                        // "Installing " with nothing after it.
                        return "Installing " + model.CurrentPackage?.DisplayName;
                    case InstallState.Succeeded:
                        return "Installation complete";
                    case InstallState.Failed:
                        // X8 prints the status as eight hex digits in two's complement, so
                        // -2147023293 shows as 0x80070643.
                        return $"Installation failed with code 0x{model.ExitCode:X8}";
                    default:
                        // Covers Detecting and any value not listed.
                        return "Detecting installed packages";
                }
            }
        }
    }
}
