/*
 * Fluent builder that fills one InstallSpecification and returns itself from every With method so
 * calls chain. AsInstallSpecification hands out that same instance, so later With calls still
 * change it.
 */
using System.Collections.Generic;
using Ixdalin.Ace.Bootstrapper.Common.Models;

namespace Ixdalin.Ace.Bootstrapper.Common
{
    public class InstallSpecificationBuilder
    {
        private readonly InstallSpecification installSpecification = new InstallSpecification();

        public InstallSpecificationBuilder WithCorePackageIds(IEnumerable<string> packageIds)
        {
            // UnionWith adds to ids from earlier calls instead of replacing them, and duplicates
            // collapse.
            installSpecification.CorePackageIds.UnionWith(packageIds);
            return this;
        }

        public InstallSpecificationBuilder WithUnskippableCorePackages()
        {
            installSpecification.HasUnskippableCorePackages = true;
            return this;
        }

        public InstallSpecificationBuilder WithMandatoryPrerequisites(string prerequisiteId, IEnumerable<string> requiredByPackageIds)
        {
            // A second call for the same prerequisite replaces its dependent list rather than
            // merging; the ids are copied into a new set.
            installSpecification.MandatoryPrerequisites[prerequisiteId] = new HashSet<string>(requiredByPackageIds);
            return this;
        }

        public InstallSpecificationBuilder WithOptionalPrerequisites(string prerequisiteId, IEnumerable<string> requiredByPackageIds)
        {
            // An id in both dictionaries starts selectable as optional, but DefaultInstallStrategy
            // plans it as mandatory.
            installSpecification.OptionalPrerequisites[prerequisiteId] = new HashSet<string>(requiredByPackageIds);
            return this;
        }

        public InstallSpecification AsInstallSpecification()
        {
            return installSpecification;
        }
    }
}
