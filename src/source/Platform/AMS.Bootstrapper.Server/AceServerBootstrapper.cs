/*
 * Defines the server installer application by fixing, in its constructor, which setup packages are
 * core and which prerequisite packages each of them depends on. The constructor chains calls on an
 * InstallSpecificationBuilder and then turns the result into the InstallSpecification that the
 * overridden property exposes to the AceBootstrapper base class. Run only adds a verbose log entry
 * before handing control to the base run, so everything else comes from AceBootstrapper.
 */
using System.Collections.Generic;
using Ixdalin.Ace.Bootstrapper.Common;
using Ixdalin.Ace.Bootstrapper.Common.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ixdalin.Ace.Bootstrapper.Server
{
    /// <summary>
    /// The subclass supplies only the package layout and one log entry; all other behaviour is
    /// inherited from AceBootstrapper.
    /// </summary>
    public class AceServerBootstrapper : AceBootstrapper
    {
        public AceServerBootstrapper()
        {
            // Each WithMandatoryPrerequisites or WithOptionalPrerequisites call pairs one
            // prerequisite id with the core ids that need it, so a single package's needs are
            // spread across all the calls. For example, AceServerSetup is listed as mandatory
            // under NetFx48Redist, WindowsDesktopRuntime5x86, WindowsDesktopRuntime5x64,
            // AspDotNetCore50Runtime, VisualCPlusPlus2010Sp1 and VisualCPlusPlus2019x86Runtime,
            // and as optional under Sql2019Express. MapApiSetup needs NetFx48Redist,
            // WindowsDesktopRuntime3x64 and AspDotNetCore31Runtime, with Sql2019Express optional.
            // The ids are plain strings, so a package must be spelled the same way in every list
            // it joins.
            InstallSpecification = new InstallSpecificationBuilder()
                .WithCorePackageIds(new[]
                    {
                        "AceServerSetup",
                        "MacInstaller",
                        "AceApiSetup",
                        "StatesApiSetup",
                        "MapApiSetup",
                        "MapViewApiSetup",
                        "EventsApiSetup",
                        "AlarmsApiSetup",
                        "IntrusionApiSetup",
                        "DialogManagerApiSetup",
                        "KeyValueStoreSetup",
                        "AmsApiSetup"
                    }
                )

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
                .WithMandatoryPrerequisites("AspDotNetCore50Runtime",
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
                )

                .AsInstallSpecification();
        }

        /// <summary>
        /// The property is get-only and assigned only in the constructor, so the specification
        /// cannot change after construction. Because it is an override, it is what AceBootstrapper
        /// sees whenever it reads InstallSpecification.
        /// </summary>
        protected override InstallSpecification InstallSpecification { get; }

        protected override void Run()
        {
            // The entry is written at Verbose level through the engine before the base run starts,
            // so it comes before anything the base run logs.
            Engine.Log(LogLevel.Verbose, "Launching custom AceServerBootstrapper UX");
            // This override does nothing else, so dropping this call would skip the base class's
            // run logic entirely.
            base.Run();
        }
    }
}
