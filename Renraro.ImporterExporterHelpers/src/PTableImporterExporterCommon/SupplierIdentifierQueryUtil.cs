/*
 * Builds XML queries that select the supplier identifier items of one supplier identifier feature.
 * The clause is filtered either by identifier string or by item id. Both list overloads choose one
 * of three clause shapes by input size, and the single-value methods wrap their value in a
 * one-element list. getQueryForClause wraps the clause in the Select/From/Where structure that
 * OrganizationContainerHelper executes.
 */
using Renraro.Model;
using Lorviro.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Lorviro.Dal;

namespace Renraro.PTableImporterExporterCommon {
    public class SupplierIdentifierQueryUtil {

        public static XDocument GetQueryFetchingSupplierIdentifierItems(ICFeature sp_SupplierIdentifierFeature,
            IEnumerable<string> identifiers) {
            XElement clause;
            // The sequence may be enumerated up to three times (Any, Count, then Single or
            // Select), so a lazily computed sequence is evaluated repeatedly. With no identifiers,
            // the clause compares the id with -1 instead of producing an IN with no values.
            if (!identifiers.Any()) {
                clause = new XElement("Clause",
                    new XAttribute("id", "id"),
                    new XAttribute("operator", "="),
                    new XAttribute("value", -1)
                );
            } else if (identifiers.Count() == 1) {
                // A single identifier uses a plain "=" comparison on the string value rather than
                // IN.
                clause = new XElement("Clause",
                    new XAttribute("id", "string"),
                    new XAttribute("operator", "="),
                    new XAttribute("value", identifiers.Single())
                );
            } else {
                // For example, ["A","B"] gives <Clause id="string"
                // operator="IN"><Value>A</Value><Value>B</Value></Clause>.
                clause = new XElement("Clause",
                    new XAttribute("id", "string"),
                    new XAttribute("operator", "IN"),
                    identifiers.Select(id => new XElement("Value", id))
                );
            }
            var query = getQueryForClause(sp_SupplierIdentifierFeature, clause);
            return query;
        }

        public static XDocument GetQueryFetchingSupplierIdentifierItems(ICFeature sp_SupplierIdentifierFeature,
            IEnumerable<int> supplierItemIds) {
            XElement clause;
            // Same three-way choice as the string overload, but every clause here filters on "id".
            // Ids [5,7] give an IN clause with <Value>5</Value><Value>7</Value>.
            if (!supplierItemIds.Any()) {
                clause = new XElement("Clause",
                    new XAttribute("id", "id"),
                    new XAttribute("operator", "="),
                    new XAttribute("value", -1)
                );
            } else if (supplierItemIds.Count() == 1) {
                clause = new XElement("Clause",
                    new XAttribute("id", "id"),
                    new XAttribute("operator", "="),
                    new XAttribute("value", supplierItemIds.Single())
                );
            } else {
                clause = new XElement("Clause",
                    new XAttribute("id", "id"),
                    new XAttribute("operator", "IN"),
                    supplierItemIds.Select(id => new XElement("Value", id))
                );
            }
            var query = getQueryForClause(sp_SupplierIdentifierFeature, clause);
            return query;
        }

        public static XDocument GetQueryFetchingSupplierIdentifierItemByIdentifier(ICFeature sp_SupplierIdentifierFeature,
            string identifier) {

            // The one-element list always takes the "=" branch of the list overload.
            var query = GetQueryFetchingSupplierIdentifierItems(sp_SupplierIdentifierFeature, new List<string> { identifier });
            return query;
        }

        public static XDocument GetQueryFetchingSupplierIdentifierItemById(ICFeature sp_SupplierIdentifierFeature,
            int supplierItemId) {

            var query = GetQueryFetchingSupplierIdentifierItems(sp_SupplierIdentifierFeature, new List<int> { supplierItemId });
            return query;
        }

        private static XDocument getQueryForClause(ICFeature sp_SupplierIdentifierFeature, XElement clause) {
            // Selects only the feature "Value" with no language, from items of the feature named
            // by sp_SupplierIdentifierFeature, restricted by the given clause.
            var query = new XDocument(
                new XElement("Query",
                    new XElement("Select",
                        new XAttribute("languages", "NoLanguage"),
                        new XElement("Feature", new XAttribute("id", "Value")) // the value of the feature "value" contains the supplier identifier
                    ),
                    new XElement("From", new XAttribute("id", sp_SupplierIdentifierFeature.Name)),
                    new XElement("Where",
                        clause
                    )
                )
            );
            return query;
        }

    }
}
