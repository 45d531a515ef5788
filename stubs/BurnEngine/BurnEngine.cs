// Stand-in for the WiX Burn engine, which runs only on Windows. It hosts the bootstrapper application
// as Burn's managed host does (through the real BootstrapperApplicationFactory and BootstrapperCore.config)
// and answers Detect, Plan, Apply, Quit and Log from the package states it is given. It calls the
// application back at once, on the caller's thread. Its other members do nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Stubs
{
    public class BurnEngine : IBootstrapperEngine
    {
        /// <summary>HRESULT_FROM_WIN32(ERROR_INSTALL_FAILURE).</summary>
        public const int InstallFailure = unchecked((int)0x80070643);

        private readonly IDictionary<string, PackageState> packages;
        private readonly string failingPackageId;
        private readonly ManualResetEvent quit = new ManualResetEvent(false);

        public BurnEngine(IDictionary<string, PackageState> packages, string failingPackageId = null)
        {
            this.packages = new Dictionary<string, PackageState>(packages);
            this.failingPackageId = failingPackageId;
            var command = new Command();
            Application = new BootstrapperApplicationFactory().Create(this, ref command);
        }

        public IBootstrapperApplication Application { get; }

        public IDictionary<string, RequestState> RequestedStates { get; } = new Dictionary<string, RequestState>();

        public IList<string> Messages { get; } = new List<string>();

        public int ExitCode { get; private set; }

        public static int Main(string[] args)
        {
            var states = args.Select(arg => arg.Split('='))
                .ToDictionary(pair => pair[0], pair => (PackageState)Enum.Parse(typeof(PackageState), pair[1]));
            var engine = new BurnEngine(states);
            engine.Application.OnStartup();
            engine.quit.WaitOne();
            return engine.ExitCode;
        }

        public void Detect(IntPtr hwndParent)
        {
            Application.OnDetectBegin(false, packages.Count);
            foreach (var package in packages)
            {
                Application.OnDetectPackageBegin(package.Key);
                Application.OnDetectPackageComplete(package.Key, 0, package.Value);
            }

            Application.OnDetectComplete(0);
        }

        public void Plan(LaunchAction action)
        {
            Application.OnPlanBegin(packages.Count);
            foreach (var packageId in packages.Keys)
            {
                // The action is ignored and every package is proposed as Present; Burn derives the
                // proposed state from the action, such as Absent when uninstalling.
                var state = RequestState.Present;
                Application.OnPlanPackageBegin(packageId, ref state);
                RequestedStates[packageId] = state;
            }

            Application.OnPlanComplete(0);
        }

        public void Apply(IntPtr hwndParent)
        {
            var status = 0;
            var toInstall = RequestedStates
                .Where(request => request.Value == RequestState.Present && packages[request.Key] != PackageState.Present)
                .Select(request => request.Key)
                .ToList();
            Application.OnApplyBegin();
            Application.OnExecuteBegin(toInstall.Count);
            for (var i = 0; i < toInstall.Count && status == 0; i++)
            {
                var packageId = toInstall[i];
                Application.OnExecutePackageBegin(packageId, true);
                if (packageId == failingPackageId)
                {
                    status = InstallFailure;
                    Application.OnError(ErrorType.WindowsInstaller, packageId, 1603, "Fatal error during installation.", 0, 0, new string[0], 0);
                }
                else
                {
                    packages[packageId] = PackageState.Present;
                    var overallPercentage = 100 * (i + 1) / toInstall.Count;
                    Application.OnExecuteProgress(packageId, 100, overallPercentage);
                    Application.OnProgress(100, overallPercentage);
                }

                Application.OnExecutePackageComplete(packageId, status, ApplyRestart.None, 0);
            }

            Application.OnExecuteComplete(status);
            Application.OnApplyComplete(status, ApplyRestart.None);
        }

        public void Quit(int dwExitCode)
        {
            ExitCode = dwExitCode;
            quit.Set();
        }

        public void Log(LogLevel level, string wzMessage)
        {
            Console.WriteLine("[{0}] {1}", level, wzMessage);
            Messages.Add(wzMessage);
        }

        public void GetPackageCount(out int pcPackages) => pcPackages = packages.Count;

        /// <summary>
        /// Numeric and version variables read as 0 with a success result, and GetVariableString
        /// writes nothing; Burn returns the stored value.
        /// </summary>
        public int GetVariableNumeric(string wzVariable, out long pllValue) => (int)(pllValue = 0);

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) => 0;

        public int GetVariableVersion(string wzVariable, out long pqwValue) => (int)(pqwValue = 0);

        /// <summary>
        /// Nothing is written to wzOut; Burn writes the formatted string there.
        /// </summary>
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) => 0;

        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => 0;

        /// <summary>
        /// Conditions always evaluate to false here; Burn evaluates them against its variables.
        /// </summary>
        public void EvaluateCondition(string wzCondition, out bool pf) => pf = false;

        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => pnResult = 0;

        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => pnResult = 0;

        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }

        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }

        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }

        /// <summary>
        /// Values set here are dropped, so later reads still give 0; Burn stores them.
        /// </summary>
        public void SetVariableNumeric(string wzVariable, long llValue) { }

        public void SetVariableString(string wzVariable, IntPtr wzValue) { }

        public void SetVariableVersion(string wzVariable, long qwValue) { }

        public void CloseSplashScreen() { }

        /// <summary>
        /// Returns success without elevating; Burn starts its elevated process.
        /// </summary>
        public int Elevate(IntPtr hwndParent) => 0;

        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { }
    }
}
