/*
 * Builds XML query documents that select the Value feature of supplier identifier items, filtered
 * either by identifier string or by item id. Both list overloads choose a Where clause by input
 * size and pass it to getQueryForClause, which wraps it in a Query with Select, From and Where.
 * The single-value methods wrap their argument in a one-element list and delegate to those
 * overloads.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using Lorviro.Dal;

namespace Renraro.CommonSuplierItemsImporterExporter
{
    public class SupplierIdentifierQueryUtil
    {
        public static XDocument GetQueryFetchingSupplierIdentifierItems(int supplierIdentifierFeatureId, int? inContextOfFeatureId, IEnumerable<string> identifiers)
        {
            // Empty input becomes a clause of id = -1 instead of an empty IN list. One identifier
            // gives a string equality, and two or more give an IN clause with one Value element
            // each, so ["A","B"] yields operator IN with Values A and B. The sequence is
            // enumerated several times, so a lazy one is re-run each time.
            var clause = !identifiers.Any()
                                  ? new XElement("Clause", new XAttribute("id", "id"),
                                                new XAttribute("operator", "="),
                                                new XAttribute("value", -1)) :
                         identifiers.Count() == 1
                                  ? new XElement("Clause", new XAttribute("id", "string"),
                                                new XAttribute("operator", "="),
                                                new XAttribute("value", identifiers.Single())) :
                                    new XElement("Clause", new XAttribute("id", "string"),
                                                new XAttribute("operator", "IN"),
                                                identifiers.Select(id => new XElement("Value", id)));

            var query = getQueryForClause(supplierIdentifierFeatureId, inContextOfFeatureId, clause);

            return query;
        }

        public static XDocument GetQueryFetchingSupplierIdentifierItems(int supplierIdentifierFeatureId, int inContextOfFeatureId, IEnumerable<int> supplierItemIds)
        {
            // These are the same three shapes, but every clause compares id; a single item id 42
            // gives id = 42.
            var clause = !supplierItemIds.Any()
                                  ? new XElement("Clause", new XAttribute("id", "id"),
                                                new XAttribute("operator", "="),
                                                new XAttribute("value", -1)) :
                         supplierItemIds.Count() == 1
                                  ? new XElement("Clause", new XAttribute("id", "id"),
                                                new XAttribute("operator", "="),
                                                new XAttribute("value", supplierItemIds.Single())) :
                                    new XElement("Clause", new XAttribute("id", "id"),
                                                new XAttribute("operator", "IN"),
                                                supplierItemIds.Select(id => new XElement("Value", id)));

            var query = getQueryForClause(supplierIdentifierFeatureId, inContextOfFeatureId, clause);

            return query;
        }

        public static XDocument GetQueryFetchingSupplierIdentifierItemByIdentifier(int supplierIdentifierFeatureId, int? inContextOfFeatureId, string identifier)
        {
            // A one-element list always takes the string equality branch.
            return GetQueryFetchingSupplierIdentifierItems(supplierIdentifierFeatureId, inContextOfFeatureId, new List<string> { identifier });
        }

        public static XDocument GetQueryFetchingSupplierIdentifierItemById(int supplierIdentifierFeatureId, ICFeature inContextOfFeature, int supplierItemId)
        {
            // The context feature is dereferenced for its ID, so unlike the string variant it
            // cannot be omitted.
            return GetQueryFetchingSupplierIdentifierItems(supplierIdentifierFeatureId, inContextOfFeature.ID, new List<int> { supplierItemId });
        }

        private static XDocument getQueryForClause(int supplierIdentifierFeatureId, int? inContextOfFeatureId, XElement clause)
        {
            // Without a context feature id, InContextOf falls back to the identifier feature id
            // itself, so feature 7 with a null context gives From id 7 with InContextOf 7.
            var query = new XDocument(new XElement("Query", new XElement("Select", new XAttribute("languages", "NoLanguage"), new XElement("Feature", new XAttribute("id", "Value"))),
                                                new XElement("From", new XAttribute("id", supplierIdentifierFeatureId), new XAttribute("InContextOf", inContextOfFeatureId ?? supplierIdentifierFeatureId)),
                                                new XElement("Where", clause)));

            return query;
        }
    }
}
