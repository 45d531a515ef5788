/*
 * Checks that BurnBundleProvider reads the bundle name and each package's fields, in document
 * order, from a BootstrapperApplicationData.xml found by a relative path.
 */
using System.Linq;
using Ixdalin.Ace.Bootstrapper.Common;
using Xunit;

namespace Ixdalin.Ace.Bootstrapper.Tests
{
    public class BurnBundleProviderTests
    {
        [Fact]
        public void GetBundle_ReadsBundleNameAndPackagesFromBurnsData()
        {
            var bundle = new BurnBundleProvider("BootstrapperApplicationData.xml").GetBundle();

            Assert.Equal("AMS Server", bundle.Name);
            // Each package is flattened to one string, so a single comparison checks order and
            // every field; IsPermanent prints as True or False.
            Assert.Equal(
                new[]
                {
                    "NetFx48Redist .NET 4.8 Framework 4.8 True Runtime for .NET 4.8 Framework",
                    "Sql2019Express SQL Express 2019 15.0.2000.5 False Microsoft SQL Express 2019",
                    "AceServerSetup Access Management System 1.0.0 False Backend for AMS",
                    "MapApiSetup Map API 1.0.0 False AMS Map API"
                },
                bundle.Packages.Select(p => $"{p.Id} {p.DisplayName} {p.Version} {p.IsPermanent} {p.Description}"));
        }
    }
}
