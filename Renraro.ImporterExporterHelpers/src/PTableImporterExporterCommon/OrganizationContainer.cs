using Renraro.Api;
using Renraro.Lib.Utils;
using Renraro.Model;
using Lorviro.Api;
using System.Collections.Generic;
using Lorviro.Dal;

namespace Renraro.PTableImporterExporterCommon {
    // Through backlink from organization, get all supplier idents in just one query instead of one query pr. organization
    public class OrganizationContainer {
        /// <summary>
        /// Keys differ only in case would collide here, so Add throws on e.g. "ABC" and "abc".
        /// </summary>
        private Dictionary<string, ICOrganization> supplierIdentifierDictionary = new Dictionary<string, ICOrganization>(System.StringComparer.OrdinalIgnoreCase);// case insensitive dictionary
        private Dictionary<int, string> supplierIdDictionary = new Dictionary<int, string>();

        /// <summary>
        /// Duplicate identifiers or a second identifier for the same organization id throw, since
        /// both dictionaries use Add.
        /// </summary>
        public void Add(string supplierIdentifier, ICOrganization organization) {
            supplierIdentifierDictionary.Add(supplierIdentifier, organization);
            supplierIdDictionary.Add(organization.Id, supplierIdentifier); // the other way around also
        }

        /// <summary>
        /// Returns null when the identifier is unknown, never throws.
        /// </summary>
        public ICOrganization GetOrganization(string supplierIdentifier) {
            var organization = supplierIdentifierDictionary.ContainsKey(supplierIdentifier) ? supplierIdentifierDictionary[supplierIdentifier] : null;
            return organization;
        }

        /// <summary>
        /// Returns null when the id has no identifier.
        /// </summary>
        public string GetSupplierIdentifier(int supplierId) {
            var supplierIdentifier = supplierIdDictionary.ContainsKey(supplierId) ? supplierIdDictionary[supplierId] : null;
            return supplierIdentifier;
        }

    }
}
