using Ixdalin.Ace.Bootstrapper.Server;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

[assembly: BootstrapperApplication(typeof(AceServerBootstrapper))]
