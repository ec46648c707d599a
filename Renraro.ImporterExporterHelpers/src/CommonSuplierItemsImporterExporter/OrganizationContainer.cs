/*
 * Keeps a two-way lookup between supplier identifier strings and organizations, filled through Add
 * and read by two getters that return null on a miss.
 */
using Renraro.Model;
using System.Collections.Generic;

namespace Renraro.CommonSuplierItemsImporterExporter
{
    public class OrganizationContainer
    {
        /// <summary>
        /// Identifier keys compare ordinally ignoring case, so "AB1" and "ab1" hit one entry and
        /// adding both throws.
        /// </summary>
        private Dictionary<string, IOrganization> supplierIdentifierDictionary = new Dictionary<string, IOrganization>(System.StringComparer.OrdinalIgnoreCase);
        private Dictionary<int, string> supplierIdDictionary = new Dictionary<int, string>();

        public void Add(string supplierIdentifier, IOrganization organization)
        {
            this.supplierIdentifierDictionary.Add(supplierIdentifier, organization);
            // The reverse map is keyed by organization Id, so a second identifier for the same
            // organization also makes Add throw.
            this.supplierIdDictionary.Add(organization.Id.Value, supplierIdentifier);
        }

        public IOrganization GetOrganization(string supplierIdentifier) => this.supplierIdentifierDictionary.ContainsKey(supplierIdentifier) ? this.supplierIdentifierDictionary[supplierIdentifier] : null;

        public string GetSupplierIdentifier(int supplierId) => this.supplierIdDictionary.ContainsKey(supplierId) ? this.supplierIdDictionary[supplierId] : null;
    }
}
