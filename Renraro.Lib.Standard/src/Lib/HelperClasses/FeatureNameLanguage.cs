/*
 * Holds one feature name with an optional language code and a commented-out flag, and renders them
 * as an import column header, which ToString also returns.
 */
namespace Renraro.Lib.HelperClasses
{
    using System.Collections.Generic;

    public class FeatureNameLanguage
    {
        public readonly string FeatureName;
        public readonly string Language;
        public readonly CommentKind Comment;
        public readonly FeatureKind FeatureKind;
        
        public FeatureNameLanguage(string featureName, CommentKind comment = CommentKind.NotCommentedOut) : this(featureName, "", comment) { }
        public FeatureNameLanguage(string featureName, string language, CommentKind comment = CommentKind.NotCommentedOut)
        {
            FeatureName = featureName;
            // A null language is stored as empty, so Language is never null and HasLanguage and
            // the equality comparer can call string methods on it.
            Language = language ?? "";
            Comment = comment;
        }

        public bool HasLanguage()
        {
            var hasLanguage = !string.IsNullOrEmpty(Language);
            return hasLanguage;
        }
        
        public string ToImportColumnString()
        {
            // Adding null to a string adds nothing, so each optional part drops out when absent:
            // name "Price", language "de" and commented out give "#Price_de", while no language
            // and not commented out give "Price".
            var importColumnString = (Comment == CommentKind.CommentedOut ? "#" : null) + FeatureName + (!string.IsNullOrEmpty(Language) ? $"_{Language}" : null);
            return importColumnString;
        }

        public List<FeatureNameLanguage> ToSingleList()
        {
            var list = new List<FeatureNameLanguage>() { this };
            return list;
        }

        public override string ToString()
        {
            var importColumnString = ToImportColumnString();
            return importColumnString;
        }
    }

    public enum CommentKind { NotCommentedOut, CommentedOut }
    public enum FeatureKind { BaseFeature, NonBaseFeature }
}
