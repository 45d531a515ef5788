/*
 * Tests DefaultInstallStrategy over a fixed list of five packages: two core packages, a mandatory
 * and an optional prerequisite, and one package in no list. The specification also names an
 * optional prerequisite that the list lacks. Plan initializes selection, applies the deselections,
 * then formats each package's selection and request for comparison.
 */
using System.Collections.Generic;
using System.Linq;
using Ixdalin.Ace.Bootstrapper.Common;
using Ixdalin.Ace.Bootstrapper.Common.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace Ixdalin.Ace.Bootstrapper.Tests
{
    public class DefaultInstallStrategyTests
    {
        private static InstallSpecificationBuilder Specification()
        {
            // AbsentFromBundle has no package in the list, so the strategy is never asked about
            // it.
            return new InstallSpecificationBuilder()
                .WithCorePackageIds(new[] { "AceServerSetup", "MapApiSetup" })
                .WithMandatoryPrerequisites("NetFx48Redist", new List<string> { "AceServerSetup" })
                .WithOptionalPrerequisites("Sql2019Express", new List<string> { "MapApiSetup" })
                .WithOptionalPrerequisites("AbsentFromBundle", new List<string> { "MapApiSetup" });
        }

        /// <summary>Each bundle package as "selected selectable requested", after the given ones are deselected.</summary>
        private static Dictionary<string, string> Plan(InstallSpecificationBuilder specification, params string[] deselectedIds)
        {
            var strategy = new DefaultInstallStrategy(specification.AsInstallSpecification());
            // Unnamed is in no specification list, so it stays unselected, unselectable and None.
            var packages = new[] { "NetFx48Redist", "Sql2019Express", "AceServerSetup", "MapApiSetup", "Unnamed" }
                .Select(id => new Package { Id = id })
                .ToList();
            packages.ForEach(strategy.InitializeSelection);
            // Deselection comes after InitializeSelection, as a user's would, and ignores
            // IsSelectable.
            packages.Where(p => deselectedIds.Contains(p.Id)).ToList().ForEach(p => p.IsSelected = false);
            // Requests are computed only after every deselection, since a prerequisite's request
            // depends on the selection of other packages.
            return packages.ToDictionary(p => p.Id, p => $"{p.IsSelected} {p.IsSelectable} {strategy.GetRequestState(p, packages)}");
        }

        [Fact]
        public void Plan_AllSelected_InstallsCoreAndNeededPrerequisitesOnly()
        {
            // NetFx48Redist is mandatory, so it is neither selected nor selectable, yet it is
            // Present because AceServerSetup is selected. Sql2019Express is Present through
            // MapApiSetup.
            Assert.Equal(new Dictionary<string, string>
            {
                { "NetFx48Redist", "False False Present" },
                { "Sql2019Express", "True True Present" },
                { "AceServerSetup", "True True Present" },
                { "MapApiSetup", "True True Present" },
                { "Unnamed", "False False None" }
            }, Plan(Specification()));
        }

        [Fact]
        public void Plan_DeselectedPackages_AreNotInstalledNorThePrerequisitesOnlyTheyNeed()
        {
            // With AceServerSetup deselected, NetFx48Redist has no selected dependent and drops to
            // None. Sql2019Express is None because it is itself unselected.
            var plan = Plan(Specification(), "AceServerSetup", "Sql2019Express");

            Assert.Equal("False True None", plan["AceServerSetup"]);
            Assert.Equal("False False None", plan["NetFx48Redist"]);
            Assert.Equal("False True None", plan["Sql2019Express"]);
            // An optional prerequisite that stays selected is still None when its only dependent,
            // MapApiSetup, is deselected.
            Assert.Equal("True True None", Plan(Specification(), "MapApiSetup")["Sql2019Express"]);
        }

        [Fact]
        public void Plan_UnskippableCorePackages_CannotBeDeselected()
        {
            // Unskippable core packages still start selected but become unselectable.
            var plan = Plan(Specification().WithUnskippableCorePackages());

            Assert.Equal("True False Present", plan["AceServerSetup"]);
            Assert.Equal("True False Present", plan["MapApiSetup"]);
        }
    }
}
