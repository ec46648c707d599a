/*
 * Exercises the column-name parsing and supplier lookups shared by the importers and exporters.
 * Small fakes of the feature cache, company and organization interfaces supply only what these
 * helpers read. Each assertion shows how a column header or identifier list becomes a feature, a
 * language or a query clause.
 */
using System.Collections.Generic;
using System.Linq;
using Lorviro.Dal;
using Renraro.CommonPTableImporterExporter;
using Renraro.CommonSuplierItemsImporterExporter;
using Renraro.Model;
using Xunit;

namespace Renraro.Tests
{
    public class ImporterExporterHelpersTests
    {
        class Feature : ICFeature { public int ID { get; set; } public string Name { get; set; } }

        class Features : ICFeatures
        {
            public List<Feature> List = new List<Feature>();
            /// <summary>
            /// Matches a feature by name or by its ID as text, so both SupplierId and 102 resolve.
            /// </summary>
            public ICFeature GetCFeatureByNameOrId(string s) => List.FirstOrDefault(f => f.Name == s || f.ID.ToString() == s);
        }

        class Company : ICCompany { public ICFeature SP_SupplierIdentifierFeature { get; set; } public ICFeature SP_SupplierKeyFeature { get; set; } }

        class Org : IOrganization
        {
            public int? Id { get; set; }
            /// <summary>
            /// OrganizationContainer reads only Id in these tests; the other members return null.
            /// </summary>
            public string Abbreviation => null;
            public string Name => null;
            public System.Drawing.Image Logo => null;
        }

        [Fact]
        public void Column_names_split_into_feature_and_language()
        {
            Assert.True(ColumnNameUtil.IsComment("#Color"));
            Assert.False(ColumnNameUtil.IsComment("Co#lor"));
            // A header starting with _value_ names the base feature, and the text after that
            // prefix, en, is returned as the language.
            Assert.True(ColumnNameUtil.IsBaseFeatureDesignator("_value_en", out var lang));
            Assert.Equal("en", lang);
            Assert.True(ColumnNameUtil.TryGetValidFeatureNameFromColumnName("Color_de_CH", out var name, out lang));
            // The header is split at the first underscore only, so a language with its own
            // underscore, such as de_CH, stays whole.
            Assert.Equal(("Color", "de_CH"), (name, lang));
            // A name that starts with a digit is not a valid feature name.
            Assert.False(ColumnNameUtil.TryGetValidFeatureNameFromColumnName("1Color", out _, out _));
            // A digits-only name before the underscore is read as a feature ID instead.
            Assert.True(ColumnNameUtil.TryGetFeatureIdFromColumnNameIfDigitsOnly("123_en", out var id, out _));
            Assert.Equal(123, id);
        }

        [Fact]
        public void Supplier_key_columns_are_found_by_feature_name_or_id()
        {
            var ident = new Feature { ID = 101, Name = "SupplierId" };
            var key = new Feature { ID = 102, Name = "SupplierKey" };
            var cache = new Features { List = { ident, key, new Feature { ID = 103, Name = "Color" } } };
            var company = new Company { SP_SupplierIdentifierFeature = ident, SP_SupplierKeyFeature = key };

            // A column counts as a compound-key column when it resolves, by ID or by name, to the
            // company's supplier identifier or supplier key feature; Color resolves to feature
            // 103, which is neither.
            Assert.True(ColumnNameUtil.IsSupplierCompoundKeyColumn("102", cache, company));
            Assert.True(ColumnNameUtil.IsSupplierCompoundKeyColumn("SupplierId", cache, company));
            Assert.False(ColumnNameUtil.IsSupplierCompoundKeyColumn("Color", cache, company));
            // The numeric part 103 is looked up in the cache, so the result carries the feature's
            // name rather than the number.
            var fnl = ColumnNameUtil.CreateFeatureNameLanguageFromColumnName(cache, "103_fr");
            Assert.Equal(("Color", "fr"), (fnl.FeatureName, fnl.Language));
        }

        [Fact]
        public void Supplier_identifier_query_clause_depends_on_the_count()
        {
            string clause(IEnumerable<string> ids) =>
                SupplierIdentifierQueryUtil.GetQueryFetchingSupplierIdentifierItems(7, null, ids).Descendants("Clause").Single().ToString(System.Xml.Linq.SaveOptions.DisableFormatting);

            // With no identifiers the query still gets a clause, comparing id with -1.
            Assert.Equal("<Clause id=\"id\" operator=\"=\" value=\"-1\" />", clause(new string[0]));
            Assert.Equal("<Clause id=\"string\" operator=\"=\" value=\"A1\" />", clause(new[] { "A1" }));
            // Two or more identifiers become one IN clause with one Value child per identifier, in
            // input order.
            Assert.Equal("<Clause id=\"string\" operator=\"IN\"><Value>A1</Value><Value>B2</Value></Clause>", clause(new[] { "A1", "B2" }));
            var from = SupplierIdentifierQueryUtil.GetQueryFetchingSupplierIdentifierItemById(7, new Feature { ID = 9 }, 5).Descendants("From").Single();
            // The From element takes the repository id 7 and, as InContextOf, the supplier
            // feature's ID 9.
            Assert.Equal(("7", "9"), ((string)from.Attribute("id"), (string)from.Attribute("InContextOf")));
            // Without a feature, InContextOf falls back to the repository id.
            Assert.Equal("7", (string)SupplierIdentifierQueryUtil.GetQueryFetchingSupplierIdentifierItemByIdentifier(7, null, "A").Descendants("From").Single().Attribute("InContextOf"));
        }

        [Fact]
        public void Organization_container_maps_both_ways_ignoring_case()
        {
            var c = new OrganizationContainer();
            var org = new Org { Id = 4 };
            c.Add("AB1", org);

            Assert.Same(org, c.GetOrganization("ab1"));
            Assert.Equal("AB1", c.GetSupplierIdentifier(4));
            Assert.Null(c.GetOrganization("X"));
            // Identifiers are compared ignoring case, so ab1 collides with AB1 and Add throws
            // exactly ArgumentException.
            Assert.Throws<System.ArgumentException>(() => c.Add("ab1", new Org { Id = 5 }));
        }
    }
}
