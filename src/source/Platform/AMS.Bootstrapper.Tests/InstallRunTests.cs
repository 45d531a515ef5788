/*
 * Runs the model and view model against BurnEngine without a window. Detection fills the package
 * states, and the Install command plans through DefaultInstallStrategy and applies. The tests then
 * check the requests, the status during execution, progress and the final state. The engine
 * answers each call before returning, so every assertion sees the model after the previous call
 * has finished.
 */
using System.Collections.Generic;
using System.Linq;
using Ixdalin.Ace.Bootstrapper.Common;
using Ixdalin.Ace.Bootstrapper.Common.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Stubs;
using Xunit;

namespace Ixdalin.Ace.Bootstrapper.Tests
{
    /// <summary>The install job as AceBootstrapper.Run joins it, less the window, with the BA that Burn's factory creates.</summary>
    public class InstallRunTests
    {
        private static readonly Dictionary<string, PackageState> DetectedStates = new Dictionary<string, PackageState>
        {
            { "NetFx48Redist", PackageState.Present },
            { "Sql2019Express", PackageState.Absent },
            { "AceServerSetup", PackageState.Absent },
            { "MapApiSetup", PackageState.Absent }
        };

        [Fact]
        public void InstallRun_DetectsPlansByTheStrategyAppliesAndCompletes()
        {
            var engine = new BurnEngine(DetectedStates);
            // The cast reaches CreateModel, which the engine's application interface does not
            // offer.
            var application = (AceBootstrapper)engine.Application;
            // Model and view model are built directly, so Run, the window and the dispatcher are
            // not involved.
            var model = application.CreateModel();
            var viewModel = new InstallerViewModel(model);
            var duringApply = new List<string>();
            // Raised after the model's ExecutePackageBegin handler, so each entry records the
            // status for the package just executed and whether Install is enabled mid-apply.
            application.ExecutePackageComplete += (sender, e) =>
                duringApply.Add($"{viewModel.Status}, {viewModel.InstallCommand.CanExecute(null)}");

            Assert.False(viewModel.InstallCommand.CanExecute(null));
            application.Engine.Detect();
            Assert.Equal(DetectedStates, viewModel.Packages.ToDictionary(p => p.Id, p => p.PackageState));
            Assert.True(viewModel.InstallCommand.CanExecute(null));

            viewModel.Packages.Single(p => p.Id == "Sql2019Express").IsSelected = false;
            viewModel.InstallCommand.Execute(null);

            // Sql2019Express is None because it was deselected. NetFx48Redist is Present because
            // the selected AceServerSetup needs it.
            Assert.Equal(new Dictionary<string, RequestState>
            {
                { "NetFx48Redist", RequestState.Present },
                { "Sql2019Express", RequestState.None },
                { "AceServerSetup", RequestState.Present },
                { "MapApiSetup", RequestState.Present }
            }, engine.RequestedStates);
            // NetFx48Redist is requested but was detected Present, so only AceServerSetup and
            // MapApiSetup are executed.
            Assert.Equal(new[] { "Installing Access Management System, False", "Installing Map API, False" }, duringApply);
            // With two packages to execute, overall progress goes 100*1/2 = 50, then 100*2/2 =
            // 100.
            Assert.Equal(100, viewModel.Progress);
            Assert.Equal("Installation complete", viewModel.Status);
            Assert.False(viewModel.InstallCommand.CanExecute(null));
            Assert.Equal(0, model.ExitCode);
        }

        [Fact]
        public void InstallRun_FailingPackage_ReportsFailureWithItsStatus()
        {
            // Naming MapApiSetup makes the engine fail with InstallFailure when it executes that
            // package.
            var engine = new BurnEngine(DetectedStates, "MapApiSetup");
            var application = (AceBootstrapper)engine.Application;
            var model = application.CreateModel();
            var viewModel = new InstallerViewModel(model);

            application.Engine.Detect();
            viewModel.InstallCommand.Execute(null);

            Assert.Equal("Installation failed with code 0x80070643", viewModel.Status);
            Assert.Equal(BurnEngine.InstallFailure, model.ExitCode);
            Assert.False(viewModel.InstallCommand.CanExecute(null));
        }
    }
}
