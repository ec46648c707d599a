/*
 * Treats two FeatureNameLanguage values as the same key when their feature names and languages
 * match ignoring case, so they can key hash sets and dictionaries; the commented-out flag plays no
 * part.
 */
namespace Renraro.Lib.HelperClasses
{
    using Renraro.Utils;
    using System;
    using System.Collections.Generic;

    public class FeatureNameLanguageEqualityComparer : IEqualityComparer<FeatureNameLanguage>
    {
        public bool Equals(FeatureNameLanguage x, FeatureNameLanguage y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else
            {
                var areEqual = x.FeatureName.Equals(y.FeatureName, StringComparison.OrdinalIgnoreCase) &&
                               y.Language.Equals(x.Language, StringComparison.OrdinalIgnoreCase);
                return areEqual;
            }
        }

        public int GetHashCode(FeatureNameLanguage x)
        {
            // Both strings are hashed with the same case-insensitive comparer that Equals uses, so
            // equal values such as "Price"/"de" and "PRICE"/"DE" get the same hash code.
            List<int> stringHashCodes = new List<int>() { StringComparer.OrdinalIgnoreCase.GetHashCode(x.FeatureName), StringComparer.OrdinalIgnoreCase.GetHashCode(x.Language) };
            int hashCode = HashUtil.GetHashCodeForIEnumerable(stringHashCodes);
            return hashCode;
        }
    }
}
