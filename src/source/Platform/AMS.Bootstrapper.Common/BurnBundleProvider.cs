/*
 * Builds the Bundle model by parsing Burn's bootstrapper application data XML. The name comes from
 * the WixBundleProperties element, and there is one Package per WixPackageProperties element, in
 * document order.
 */
using System.Linq;
using System.Xml.Linq;
using Ixdalin.Ace.Bootstrapper.Common.Models;

namespace Ixdalin.Ace.Bootstrapper.Common
{
    /// <summary>
    /// Reads the bundle from the BootstrapperApplicationData.xml that Burn writes beside the bootstrapper application.
    /// </summary>
    public class BurnBundleProvider : IBundleProvider
    {
        /// <summary>
        /// Every element lookup is qualified with this namespace, because unqualified names would
        /// match no element in the data file.
        /// </summary>
        private static readonly XNamespace DataNamespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

        private readonly string dataFilePath;

        public BurnBundleProvider(string dataFilePath)
        {
            this.dataFilePath = dataFilePath;
        }

        public Bundle GetBundle()
        {
            var data = XDocument.Load(dataFilePath).Root;
            // If WixBundleProperties is missing, Element returns null and reading its attribute
            // throws. A missing attribute just gives null through the string casts, and
            // IsPermanent is true only for the exact value "yes".
            return new Bundle
            {
                Name = (string)data.Element(DataNamespace + "WixBundleProperties").Attribute("DisplayName"),
                Packages = data.Elements(DataNamespace + "WixPackageProperties")
                    .Select(package => new Package
                    {
                        Id = (string)package.Attribute("Package"),
                        DisplayName = (string)package.Attribute("DisplayName"),
                        Description = (string)package.Attribute("Description"),
                        Version = (string)package.Attribute("Version"),
                        IsPermanent = (string)package.Attribute("Permanent") == "yes"
                    })
                    .ToList()
            };
        }
    }
}
