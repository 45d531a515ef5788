/*
 * Plain data holder for a bundle's display name and its packages.
 */
using System.Collections.Generic;

namespace Ixdalin.Ace.Bootstrapper.Common.Models
{
    public class Bundle
    {
        public string Name { get; set; }

        public IList<Package> Packages { get; set; }
    }
}
