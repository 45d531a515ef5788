/*
 * Decides which packages start selected, which the user may toggle, and what Burn is asked to do
 * with each during planning. It works from an InstallSpecification of core package ids and of
 * mandatory and optional prerequisites.
 */
using System.Collections.Generic;
using System.Linq;
using Ixdalin.Ace.Bootstrapper.Common.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ixdalin.Ace.Bootstrapper.Common
{
    public class DefaultInstallStrategy : IInstallStrategy
    {
        private readonly InstallSpecification installSpecification;

        public DefaultInstallStrategy(InstallSpecification installSpecification)
        {
            this.installSpecification = installSpecification;
        }

        public void InitializeSelection(Package package)
        {
            // A mandatory-only prerequisite is in neither set, so it starts unselected and
            // unselectable. Its request comes only from its dependents.
            var isCore = installSpecification.CorePackageIds.Contains(package.Id);
            var isOptional = installSpecification.OptionalPrerequisites.ContainsKey(package.Id);
            package.IsSelected = isCore || isOptional;
            package.IsSelectable = isCore ? !installSpecification.HasUnskippableCorePackages : isOptional;
        }

        public RequestState GetRequestState(Package package, IEnumerable<Package> bundlePackages)
        {
            // Core packages are installed exactly when selected.
            if (installSpecification.CorePackageIds.Contains(package.Id))
            {
                return package.IsSelected ? RequestState.Present : RequestState.None;
            }

            ICollection<string> requiredBy;
            // && binds tighter than ||, so a mandatory prerequisite is checked whatever its own
            // selection, while an optional one counts only when selected.
            if (installSpecification.MandatoryPrerequisites.TryGetValue(package.Id, out requiredBy)
                || installSpecification.OptionalPrerequisites.TryGetValue(package.Id, out requiredBy) && package.IsSelected)
            {
                // Present only if some selected bundle package needs it. For example,
                // NetFx48Redist, needed by AceServerSetup, drops to None once AceServerSetup is
                // deselected.
                return bundlePackages.Any(p => p.IsSelected && requiredBy.Contains(p.Id)) ? RequestState.Present : RequestState.None;
            }

            // Packages in no list, and unselected optional prerequisites, are not installed.
            return RequestState.None;
        }
    }
}
