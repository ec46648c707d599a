/*
 * Builds an OrganizationContainer for a set of suppliers with a single query, given either their
 * identifier strings or their supplier identifier item ids. The two public overloads differ only
 * in how SupplierIdentifierQueryUtil builds the query. The shared private method runs the query,
 * reads each row's identifier and finds the organization in the cache by the row's item id.
 */
using Renraro.Api;
using Renraro.Model;
using Lorviro.Api;
using Lorviro.Api.Queries;
using System.Collections.Generic;
using System.Xml.Linq;
using Lorviro.Dal;

namespace Renraro.PTableImporterExporterCommon {
    public static class OrganizationContainerHelper {

        public static OrganizationContainer GetOrganizationContainer(ITable tableDal, ICache cache, ICFeature supplierIdentifierCFeature,
            DistinctList<string> supplierIdentifiers) {

            var query = SupplierIdentifierQueryUtil.GetQueryFetchingSupplierIdentifierItems(supplierIdentifierCFeature, supplierIdentifiers);
            var organizationContainer = getOrganizationContainerFromQuery(tableDal, cache, supplierIdentifierCFeature, query);
            return organizationContainer;
        }

        public static OrganizationContainer GetOrganizationContainer(ITable tableDal, ICache cache, ICFeature supplierIdentifierCFeature,
            List<int> supplierIds) {

            var query = SupplierIdentifierQueryUtil.GetQueryFetchingSupplierIdentifierItems(supplierIdentifierCFeature, supplierIds);
            var organizationContainer = getOrganizationContainerFromQuery(tableDal, cache, supplierIdentifierCFeature, query);
            return organizationContainer;
        }

        private static OrganizationContainer getOrganizationContainerFromQuery(ITable tableDal, ICache cache, ICFeature supplierIdentifierCFeature,
            XDocument query) {

            var orgContainer = new OrganizationContainer();
            // The XDocument is serialized and sent as an XML query, so the query runs once for all
            // suppliers rather than once per supplier.
            var ptable = tableDal.ExecuteQuery(new PXmlQuery(query.ToString(), InputType.Xml));
            // The identifier column is found by the supplier identifier feature's name.
            var featureSupplierIdentifier = ptable.Columns.GetFeature(supplierIdentifierCFeature.Name);
            foreach (var row in ptable.Rows) {
                var supplieritemId = row.ItemID;
                // Each row is read as a single string value.
                var supplierIdentifier = row.GetValue(featureSupplierIdentifier).AsValueSingle.String;
                var org = cache.Organizations.GetBySupplierIdentifierItemId(supplieritemId);
                // OrganizationContainer.Add uses Dictionary.Add on both maps. A second row whose
                // identifier matches an earlier one ignoring case, or a second row whose
                // organization id is already present, therefore throws ArgumentException.
                orgContainer.Add(supplierIdentifier, org);
            }
            return orgContainer;
        }
    }
}
