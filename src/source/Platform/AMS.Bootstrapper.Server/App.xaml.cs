/*
 * Starts the server installer's WPF window using a package layout built here and package data
 * taken from a fixed in-memory bundle. OnStartup builds an InstallSpecificationBuilder chain and
 * hands its finished specification to a DefaultInstallStrategy. That strategy, a new
 * AceServerBootstrapper and a DummyBundleProvider go into a BootstrapperModel, which an
 * InstallerViewModel wraps and an InstallerShell displays. The nested DummyBundleProvider answers
 * GetBundle with a Bundle named AMS Server whose fifteen packages have hard-coded versions and
 * install states, so the screens can show present and absent packages without a real bundle.
 */
using System.Collections.Generic;
using System.Windows;
using Ixdalin.Ace.Bootstrapper.Common;
using Ixdalin.Ace.Bootstrapper.Common.Models;
using Ixdalin.Ace.Bootstrapper.Common.ViewModels;

namespace Ixdalin.Ace.Bootstrapper.Server
{
    public partial class App
    {
        /// <summary>
        /// Runs when the WPF Application starts. Everything the window needs is built inside this
        /// one method, and none of it is stored in fields afterwards.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Calling the base first lets Application raise its Startup event before the installer
            // window is created.
            base.OnStartup(e);

            // This specification is built separately from the one AceServerBootstrapper makes in
            // its constructor, and the two differ. Only eight core ids are listed here,
            // AspDotNetCore31Runtime is declared before AspDotNetCore50Runtime, and there is an
            // extra ODBCDriver17Setup prerequisite for AceServerSetup and AceApiSetup. As a worked
            // case, AceApiSetup ends up with seven mandatory prerequisites:
            // WindowsDesktopRuntime3x64, AspDotNetCore31Runtime, VisualCPlusPlus2010Sp1,
            // VisualCPlusPlus2019x86Runtime, ODBCDriver17Setup, ErlangOTP24_0_5 and RabbitMQ3_9_5.
            // It has no optional one, because it is missing from the Sql2019Express list. The
            // variable holds the builder, not a finished specification; AsInstallSpecification is
            // called only when the strategy is created below.
            var installSpecification = new InstallSpecificationBuilder()
                .WithCorePackageIds(new[] {
                    "AmsApiSetup",
                    "AceServerSetup",
                    "AceApiSetup",
                    "StatesApiSetup",
                    "MapApiSetup",
                    "MapViewApiSetup",
                    "EventsApiSetup",
                    "AlarmsApiSetup"})
                .WithUnskippableCorePackages()
                .WithMandatoryPrerequisites("NetFx48Redist",
                    new List<string>
                    {
                        "AceServerSetup",
                        "MapApiSetup"
                    }
                )
                .WithMandatoryPrerequisites("WindowsDesktopRuntime3x64",
                    new List<string>
                    {
                        "AmsApiSetup",
                        "AceApiSetup",
                        "StatesApiSetup",
                        "EventsApiSetup",
                        "AlarmsApiSetup",
                        "MapApiSetup",
                        "MapViewApiSetup",
                        "IntrusionApiSetup",
                        "DialogManagerApiSetup",
                        "KeyValueStoreSetup"
                    }
                )
                .WithMandatoryPrerequisites("WindowsDesktopRuntime5x86",
                    new List<string>
                    {
                        "AceServerSetup"
                    }
                )
                .WithMandatoryPrerequisites("WindowsDesktopRuntime5x64",
                    new List<string>
                    {
                        "AceServerSetup"
                    }
                )
                .WithMandatoryPrerequisites("AspDotNetCore31Runtime",
                    new List<string>
                    {
                        "AmsApiSetup",
                        "AceApiSetup",
                        "StatesApiSetup",
                        "EventsApiSetup",
                        "AlarmsApiSetup",
                        "MapApiSetup",
                        "MapViewApiSetup",
                        "IntrusionApiSetup",
                        "DialogManagerApiSetup",
                        "KeyValueStoreSetup"
                    }
                )
                .WithMandatoryPrerequisites("AspDotNetCore50Runtime",
                    new List<string>
                    {
                        "AceServerSetup"
                    }
                )
                .WithMandatoryPrerequisites("VisualCPlusPlus2010Sp1",
                    new List<string>
                    {
                        "AceServerSetup",
                        "AceApiSetup",
                        "IntrusionApiSetup"
                    }
                )
                .WithMandatoryPrerequisites("VisualCPlusPlus2019x86Runtime",
                    new List<string>
                    {
                        "AceServerSetup",
                        "AceApiSetup",
                        "IntrusionApiSetup"
                    }
                )
                .WithMandatoryPrerequisites("ODBCDriver17Setup",
                    new List<string>
                    {
                        "AceServerSetup",
                        "AceApiSetup"
                    }
                )
                .WithMandatoryPrerequisites("ErlangOTP24_0_5",
                    new List<string>
                    {
                        "AmsApiSetup",
                        "AceApiSetup",
                        "StatesApiSetup",
                        "EventsApiSetup",
                        "AlarmsApiSetup",
                        "MapViewApiSetup",
                        "IntrusionApiSetup",
                        "DialogManagerApiSetup",
                        "KeyValueStoreSetup"
                    }
                )
                .WithMandatoryPrerequisites("RabbitMQ3_9_5",
                    new List<string>
                    {
                        "AmsApiSetup",
                        "AceApiSetup",
                        "StatesApiSetup",
                        "EventsApiSetup",
                        "AlarmsApiSetup",
                        "MapViewApiSetup",
                        "IntrusionApiSetup",
                        "DialogManagerApiSetup",
                        "KeyValueStoreSetup"
                    }
                )
                .WithOptionalPrerequisites("Sql2019Express",
                    new List<string>
                    {
                        "AceServerSetup",
                        "StatesApiSetup",
                        "EventsApiSetup",
                        "AlarmsApiSetup",
                        "MapApiSetup",
                        "MapViewApiSetup",
                        "IntrusionApiSetup"
                    }
                );

                // The objects are nested from the inside out. The strategy receives the finished
                // specification, the model combines it with a fresh AceServerBootstrapper and the
                // fixed bundle data, and the view model and shell sit on top. The strategy gets
                // the specification from this method, while the AceServerBootstrapper instance
                // carries the one from its own constructor, so the two package lists are separate
                // objects.
                var installer = new InstallerShell(new InstallerViewModel(
                    new BootstrapperModel(
                        new AceServerBootstrapper(), 
                        new DefaultInstallStrategy(installSpecification.AsInstallSpecification()),
                        new DummyBundleProvider()
                    )
                ));
                // Show does not wait for the window to close, so OnStartup returns while the
                // installer window stays open in the running application.
                installer.Show();
        }

        /// <summary>
        /// Supplies package metadata from literals instead of from an installed bundle. A new
        /// Bundle is built on every GetBundle call, so no two callers share the same instance.
        /// </summary>
        class DummyBundleProvider : IBundleProvider
        {
            /// <summary>
            /// Returns the fixed package list below; nothing is read from the engine, disk or
            /// registry.
            /// </summary>
            public Bundle GetBundle()
            {
                // Fifteen packages are listed. Only NetFx48Redist and VisualCPlusPlus2010Sp1 start
                // as Present, and every other entry is Absent. IsPermanent is set on the three
                // runtime entries, NetFx48Redist, VisualCPlusPlus2010Sp1 and
                // VisualCPlusPlus2019x86Runtime, and is not set on the rest. Some ids used in the
                // specification above, such as AmsApiSetup and WindowsDesktopRuntime3x64, have no
                // entry here.
                return new Bundle
                {
                    Name = "AMS Server",
                    Packages = new List<Package>
                    {
                        new Package
                        {
                            // The Ids here are the same strings the specification uses, and that
                            // is the only link shown between a package's data and its prerequisite
                            // rules. DisplayName and Description are text for the screens, and
                            // Version is a plain string that is not parsed here.
                            Id = "NetFx48Redist",
                            DisplayName = ".NET 4.8 Framework",
                            Description = "Runtime for .NET 4.8 Framework",
                            Version = "4.8",
                            IsPermanent = true,
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Present
                        },
                        new Package
                        {
                            Id = "VisualCPlusPlus2010Sp1",
                            DisplayName = "Visual C++ 2010 Runtime",
                            Description = "Runtime for Visual C++ 2010",  
                            Version = "2010.2",
                            IsPermanent = true,
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Present
                        },
                        new Package
                        {
                            Id = "VisualCPlusPlus2019x86Runtime",
                            DisplayName = "Visual C++ 2019 Runtime",
                            Description = "Runtime for Visual C++ 2019",
                            Version = "14.24.28127.04",
                            IsPermanent = true,
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "Sql2019Express",
                            DisplayName = "SQL Express 2019",
                            Description = "Microsoft SQL Express 2019",
                            Version = "15.0.2000.5",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "ODBCDriver17Setup",
                            DisplayName = "ODBC Driver 17",
                            Description = "Microsoft ODBC Driver 17 for SQL Server",
                            Version = "17.4.2.1",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "ErlangOTP24_0_5",
                            DisplayName = "Erlang/OTP 24.0.5",
                            Description = "Erlang/OTP 24.0.5",
                            Version = "24.0.5",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "RabbitMQ3_9_5",
                            DisplayName = "RabbitMQ",
                            Description = "RabbitMQ",
                            Version = "3.9.5",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },

                        new Package
                        {
                            Id = "AceServerSetup",
                            DisplayName = "Access Management System",
                            Description = "Backend for AMS",
                            Version = "1.0.0",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "AceApiSetup",
                            DisplayName = "Access API",
                            Description = "AMS Access API",
                            Version = "1.0.0",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "StatesApiSetup",
                            DisplayName = "States API",
                            Description = "AMS States API",
                            Version = "1.0.0",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "EventsApiSetup",
                            DisplayName = "Events API",
                            Description = "AMS Events API",
                            Version = "1.0.0",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "AlarmsApiSetup",
                            DisplayName = "Alarms API",
                            Description = "AMS Alarms API",
                            Version = "1.0.0",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "MapApiSetup",
                            DisplayName = "Map API",
                            Description = "AMS Map API",
                            Version = "1.0.0",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "MapViewApiSetup",
                            DisplayName = "Map View API",
                            Description = "AMS Map View API",
                            Version = "1.0.0",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                        new Package
                        {
                            Id = "IntrusionApiSetup",
                            DisplayName = "Intrusion API",
                            Description = "AMS Intrusion API",
                            Version = "1.0.0",
                            PackageState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Absent
                        },
                    }
                };
            }
        }
    }
}
