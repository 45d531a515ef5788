using System.Collections.Generic;

namespace Ixdalin.Ace.Bootstrapper.Common.Models
{
    public class InstallSpecification
    {
        /// <summary>
        /// DefaultInstallStrategy checks an id against this set first, then the mandatory list,
        /// then the optional one.
        /// </summary>
        public ISet<string> CorePackageIds { get; } = new HashSet<string>();

        /// <summary>
        /// When true, core packages start selected and cannot be deselected.
        /// </summary>
        public bool HasUnskippableCorePackages { get; set; }

        /// <summary>Prerequisite id to the ids of the packages that need it.</summary>
        public IDictionary<string, ICollection<string>> MandatoryPrerequisites { get; } = new Dictionary<string, ICollection<string>>();

        /// <summary>Prerequisite id to the ids of the packages that need it.</summary>
        public IDictionary<string, ICollection<string>> OptionalPrerequisites { get; } = new Dictionary<string, ICollection<string>>();
    }
}
