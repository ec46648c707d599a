/*
 * Builds an OrganizationContainer from either supplier identifier strings or supplier item ids.
 * Both public overloads turn their input into an XML query through SupplierIdentifierQueryUtil and
 * hand it to one shared loader. The loader runs that query with security skipped inside the
 * caller's transaction. For each row it takes the item id and the identifier string, resolves the
 * organization through the cache by that item id, and adds the pair to the container.
 */
using Renraro.Api;
using Renraro.Model;
using Lorviro.Api;
using Lorviro.Api.Queries;
using Lorviro.Dal;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Xml.Linq;

namespace Renraro.CommonSuplierItemsImporterExporter
{
    public static class OrganizationContainerHelper
    {
        public static OrganizationContainer GetOrganizationContainer(ITable tableDal, IDbTransaction trans, ICache cache, ICFeature supplierIdentifierCFeature, ICFeature inContextOfFeature, DistinctList<string> supplierIdentifiers)
        {
            var query = SupplierIdentifierQueryUtil.GetQueryFetchingSupplierIdentifierItems(supplierIdentifierCFeature.ID, inContextOfFeature.ID, supplierIdentifiers);
            return getOrganizationContainerFromQuery(tableDal, trans, cache, supplierIdentifierCFeature, query);
        }

        public static OrganizationContainer GetOrganizationContainer(ITable tableDal, IDbTransaction trans, ICache cache, ICFeature supplierIdentifierCFeature, ICFeature inContextOfFeature, List<int> supplierIds)
        {
            // The context feature's ID is passed as a plain int here, so this overload always
            // states a context.
            var query = SupplierIdentifierQueryUtil.GetQueryFetchingSupplierIdentifierItems(supplierIdentifierCFeature.ID, inContextOfFeature.ID, supplierIds);
            return getOrganizationContainerFromQuery(tableDal, trans, cache, supplierIdentifierCFeature, query);
        }

        private static OrganizationContainer getOrganizationContainerFromQuery(ITable tableDal, IDbTransaction trans, ICache cache, ICFeature supplierIdentifierCFeature, XDocument query)
        {
            var organizationContainer = new OrganizationContainer();
            var supplierIdentifierTable = tableDal.ExecuteQuery(new PXmlQuery(query), SecurityHandling.SkipSecurity, trans, CancellationToken.None);

            // The value column is found by the identifier feature's Name, not by its ID.
            var valueFeature = supplierIdentifierTable.Columns.GetFeature(supplierIdentifierCFeature.Name);

            foreach (var supplierIdentifierRow in supplierIdentifierTable.Rows)
            {
                var supplierIdentifierCItemId = supplierIdentifierRow.ItemID;
                // Each row's value is read as a single string, which becomes the container key.
                var supplierIdentifierValue = supplierIdentifierRow.GetValue(valueFeature, false, null).AsValueSingle.String;

                var organization = cache.Organizations.GetBySupplierIdentifierItemId(supplierIdentifierCItemId);

                // Add throws on an identifier repeated ignoring case or on a repeated organization
                // Id, so one such row stops the whole build.
                organizationContainer.Add(supplierIdentifierValue, organization);
            }

            return organizationContainer;
        }
    }
}
