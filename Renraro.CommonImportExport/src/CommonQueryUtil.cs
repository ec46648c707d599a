/*
 * Builds XML query documents that read the Value feature of a named feature from the Master
 * repository, in the context of another feature, for a chosen set of languages. Both methods
 * produce a Query root with Select and From children. The second method also adds a Where clause
 * that keeps only entries whose identifier is in a given list of base values.
 */
using System.Collections.Generic;
using System.Linq;
using Lorviro.Api.Queries;
using Lorviro.Dal;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.CommonImportExport
{
    /// <summary>
    /// The CommonQueryUtil class.
    /// </summary>
    public static class CommonQueryUtil
    {
        /// <summary>
        /// The context feature is cast to IFeatureBase only to read its Name, so an object that
        /// does not implement it throws InvalidCastException, and a null one throws
        /// NullReferenceException.
        /// </summary>
        public static System.Xml.Linq.XDocument GetAllSelectableValuesForFeatureLanguage(string featureName, ICFeature inContextOfFeature, List<string> languages)
        {
            // Languages are joined with commas, for example ["en", "de"] gives "en,de"; a null or
            // empty list gives the literal "NoLanguage" instead.
            string langstr = languages?.Count > 0 ? string.Join(",", languages) : "NoLanguage";
            var xDoc = new System.Xml.Linq.XDocument(
                new System.Xml.Linq.XElement("Query"
                    , new System.Xml.Linq.XElement("Select"
                        , new System.Xml.Linq.XAttribute("languages", langstr)
                        , new System.Xml.Linq.XElement("Feature", new System.Xml.Linq.XAttribute("id", nameof(IMetadata.Value))))
                    , new System.Xml.Linq.XElement("From"
                        , new System.Xml.Linq.XAttribute("id", featureName)
                        , new System.Xml.Linq.XAttribute("repository", Repository.Master)
                        , new System.Xml.Linq.XAttribute("InContextOf", ((IFeatureBase)inContextOfFeature).Name))));

            return xDoc;
        }

        public static System.Xml.Linq.XDocument GetAllSelectableValuesForFeatureLanguageAndBaseValues(IFeatureBase feature, List<string> languages, IdDesignator commonIdDesignator, List<ImportValue> baseValues, string inContextOfFeatureName)
        {
            const string translationSuffix = "";
            // With IdDesignator.Default the clause filters on the name of the feature's data type;
            // any other designator filters on "id".
            var idXPath = commonIdDesignator == IdDesignator.Default ? feature.DataType.ToString() : "id";
            var featureXPath = translationSuffix + idXPath;

            string langstr = languages?.Count > 0 ? string.Join(",", languages) : "NoLanguage";
            // Each base value becomes one Value element holding its AsPqlString under an IN
            // clause. An empty list gives a clause with no values, and a null list throws
            // ArgumentNullException from the query expression.
            var xDoc = new System.Xml.Linq.XDocument(
                new System.Xml.Linq.XElement("Query"
                    , new System.Xml.Linq.XElement("Select"
                        , new System.Xml.Linq.XAttribute("languages", langstr)
                        , new System.Xml.Linq.XElement("Feature", new System.Xml.Linq.XAttribute("id", nameof(IMetadata.Value))))
                    , new System.Xml.Linq.XElement("From"
                        , new System.Xml.Linq.XAttribute("id", feature.Name)
                        , new System.Xml.Linq.XAttribute("repository", Repository.Master) //Always Master
                        , new System.Xml.Linq.XAttribute("inContextOf", inContextOfFeatureName))
                    , new System.Xml.Linq.XElement("Where"
                        , new System.Xml.Linq.XElement("Clause"
                            , new System.Xml.Linq.XAttribute("id", featureXPath)
                            , new System.Xml.Linq.XAttribute("operator", "IN")
                            , from iv in baseValues
                              select
                                new System.Xml.Linq.XElement("Value", iv.AsPqlString)))));

            return xDoc;
        }
    }
}
