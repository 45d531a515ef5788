/*
 * Holds the bundle and the install's progress, and drives Burn's phases by subscribing to the
 * application's callbacks. The constructor loads the bundle and lets the strategy set each
 * package's initial selection. Install starts planning, and the strategy decides each package's
 * request. Plan completion starts apply at once, and apply completion records the status and sets
 * Succeeded or Failed. State, Progress and CurrentPackage raise PropertyChanged on whatever thread
 * sets them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Ixdalin.Ace.Bootstrapper.Common.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ixdalin.Ace.Bootstrapper.Common
{
    /// <summary>
    /// The bundle and the install as Burn reports them. Burn calls back on its own thread.
    /// </summary>
    public class BootstrapperModel : INotifyPropertyChanged
    {
        private readonly BootstrapperApplication application;
        /// <summary>
        /// Starts as Detecting, the enum's default value, until DetectComplete sets Ready.
        /// </summary>
        private InstallState state;
        private int progress;
        private Package currentPackage;

        public BootstrapperModel(BootstrapperApplication application, IInstallStrategy installStrategy, IBundleProvider bundleProvider)
        {
            this.application = application;
            Bundle = bundleProvider.GetBundle();
            foreach (var package in Bundle.Packages)
            {
                installStrategy.InitializeSelection(package);
            }

            application.DetectPackageComplete += (sender, e) => FindPackage(e.PackageId).PackageState = e.State;
            application.DetectComplete += (sender, e) => State = InstallState.Ready;
            // The strategy gets the whole package list, so a prerequisite's request depends on the
            // current selection of the packages that need it.
            application.PlanPackageBegin += (sender, e) =>
                e.State = installStrategy.GetRequestState(FindPackage(e.PackageId), Bundle.Packages);
            // Apply follows planning immediately, with no parent window handle.
            application.PlanComplete += (sender, e) => application.Engine.Apply(IntPtr.Zero);
            application.ExecutePackageBegin += (sender, e) => CurrentPackage = FindPackage(e.PackageId);
            application.Progress += (sender, e) => Progress = e.OverallPercentage;
            application.ApplyComplete += (sender, e) =>
            {
                ExitCode = e.Status;
                // A negative status means failure, as with HRESULTs, so 0 gives Succeeded.
                State = e.Status >= 0 ? InstallState.Succeeded : InstallState.Failed;
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Bundle Bundle { get; }

        /// <summary>The apply status; 0 until something was applied.</summary>
        public int ExitCode { get; private set; }

        public InstallState State
        {
            get { return state; }
            private set { state = value; OnPropertyChanged(); }
        }

        public int Progress
        {
            get { return progress; }
            private set { progress = value; OnPropertyChanged(); }
        }

        public Package CurrentPackage
        {
            get { return currentPackage; }
            private set { currentPackage = value; OnPropertyChanged(); }
        }

        public void Install()
        {
            // Set before Plan so the install command's CanExecute turns false while planning and
            // applying run.
            State = InstallState.Applying;
            application.Engine.Plan(LaunchAction.Install);
        }

        /// <summary>
        /// First throws if Burn reports an id that is not in the data file's package list.
        /// </summary>
        private Package FindPackage(string packageId)
        {
            return Bundle.Packages.First(p => p.Id == packageId);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
