/*
 * Parses column names for table import and export. A column name is either a comment (leading '#')
 * or a feature name or numeric feature id, optionally followed by '_' and a language code. The
 * private splitter is the shared first step of the language-aware methods.
 * ConvertFeatureIdOrNameToName then resolves a name or id through the feature cache to the
 * feature's canonical name, which FeatureNameLanguage creation and the supplier-key check both
 * rely on.
 */
using Renraro.Lib.HelperClasses;
using Renraro.PTableImporterExporterCommon;
using Lorviro.Dal;
using System;
using System.Linq;

namespace Renraro.CommonPTableImporterExporter {
    public static class ColumnNameUtil {
        public static bool IsComment(string columnName) {
            var comment = !string.IsNullOrEmpty(columnName) && columnName.Any() && columnName.First() == '#';
            return comment;
        }

        /// <summary>
        /// The whole column name is resolved without splitting off a language, so "Supplier_en" is
        /// looked up as is. The result is compared, ignoring case, with the names of both the
        /// company's supplier identifier feature and its supplier key feature.
        /// </summary>
        public static bool IsSupplierCompoundKeyColumn(string columnName, ICFeatures featureCache, ICCompany company) {
            var featureId_or_name = ConvertFeatureIdOrNameToName(featureCache, columnName);
            var result = string.Equals(company.SP_SupplierIdentifierFeature.Name, featureId_or_name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(company.SP_SupplierKeyFeature.Name, featureId_or_name, StringComparison.OrdinalIgnoreCase);
            return result;
        }

        public static FeatureNameLanguage CreateFeatureNameLanguageFromColumnName(ICFeatures featureCache, string columnName) {
            splitColumnNameIntoFeatureNameAndLanguage(columnName, out string featureName, out string language);

            var featureName_converted = ConvertFeatureIdOrNameToName(featureCache, featureName);
            var fnl = new FeatureNameLanguage(featureName_converted, language);

            return fnl;
        }

        /// <summary>
        /// Splits on the first '_'. A leading '_' is an escape that stays part of the name:
        /// "_Value_en" becomes "Value_en", splits into "Value" and "en", and the '_' is then
        /// restored, giving "_Value". "Color" gives language null. The column name must be
        /// non-empty, because First throws on an empty string.
        /// </summary>
        private static void splitColumnNameIntoFeatureNameAndLanguage(string columnName, out string featureNameOrId, out string language) {
            var escapedHyphen = false;
            if (columnName.First().Equals(CommonConstants.FeatureLanguageSeparator)) {
                columnName = columnName.Substring(1);
                escapedHyphen = true;
            }
            var index = columnName.IndexOf(CommonConstants.FeatureLanguageSeparator);
            featureNameOrId = index > -1 ? columnName.Substring(0, index) : columnName;
            language = index > -1 ? columnName.Substring(index + 1) : null;
            featureNameOrId = escapedHyphen ? CommonConstants.FeatureLanguageSeparator + featureNameOrId : featureNameOrId;
        }

        public static bool IsBaseFeatureDesignator(string columnName, out string language) {
            splitColumnNameIntoFeatureNameAndLanguage(columnName, out string featureNameOrId, out language);

            var baseFeatureLength = CommonConstants.BaseFeatureDesignator.Length;
            // This is a prefix match, so "_value_da" and also "_ValueX" count as the base feature.
            // The length check keeps Substring within range.
            var result = featureNameOrId.Length >= baseFeatureLength
                && string.Equals(featureNameOrId.Substring(0, baseFeatureLength), CommonConstants.BaseFeatureDesignator, StringComparison.OrdinalIgnoreCase);
            return result;
        }

        private static bool isValidFeatureName(string featureName) {
            // A name is valid only if it starts with a letter and every later character is a
            // letter or digit, so an escaped name such as "_Value" is never valid.
            var validName = !string.IsNullOrEmpty(featureName)
                && char.IsLetter(featureName.First())
                && featureName.Skip(1).All(c => char.IsLetterOrDigit(c));
            return validName;
        }

        public static bool TryGetFeatureIdFromColumnNameIfDigitsOnly(string columnName, out int featureId, out string language) {
            featureId = -1;
            splitColumnNameIntoFeatureNameAndLanguage(columnName, out string featureNameOrId, out language);
            var allDigits = featureNameOrId.All(c => char.IsDigit(c));
            // For example, "123_en" gives id 123 and language "en". A digit string beyond the int
            // range makes Convert.ToInt32 throw OverflowException.
            featureId = allDigits ? Convert.ToInt32(featureNameOrId) : -1;
            return allDigits;
        }

        public static bool TryGetValidFeatureNameFromColumnName(string columnName, out string featureName, out string language) {
            splitColumnNameIntoFeatureNameAndLanguage(columnName, out featureName, out language);
            var validFeatureName = isValidFeatureName(featureName);
            return validFeatureName;
        }

        public static string ConvertFeatureIdOrNameToName(ICFeatures featureCache, string featureNameOrId) {
            var feature = featureCache.GetCFeatureByNameOrId(featureNameOrId);
            var name = feature.Name;
            return name;
        }
    }
}
