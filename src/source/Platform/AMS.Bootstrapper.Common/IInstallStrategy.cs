using System.Collections.Generic;
using Ixdalin.Ace.Bootstrapper.Common.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ixdalin.Ace.Bootstrapper.Common
{
    public interface IInstallStrategy
    {
        /// <summary>Sets whether the package starts selected and whether the user may change that.</summary>
        void InitializeSelection(Package package);

        /// <summary>
        /// Decides what Burn is asked to do with the package, given the current selection of every
        /// bundle package.
        /// </summary>
        RequestState GetRequestState(Package package, IEnumerable<Package> bundlePackages);
    }
}
