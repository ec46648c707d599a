/*
 * Lets parent-and-key pairs serve as dictionary or set keys. Two pairs match when their parents
 * match (both null, or equal) and their keys match, using one value comparer built from the key's
 * data type.
 */
using System;
using System.Collections.Generic;
using Renraro.ImporterCommon;
using Renraro.Model.ImporterCommon;
using Renraro.Utils;

namespace Renraro.ImporterStandardItems
{
    public class ParentKeyImportValuePairEqualityComparer : IEqualityComparer<ParentKeyImportValuePair>
    {
        private ImportValueEqualityComparer _comparer;

        public ParentKeyImportValuePairEqualityComparer(KeyInfo keyInfo)
        {
            // Text is compared ordinally and ignoring case, so keys or parents that differ only in
            // letter case count as the same pair.
            _comparer = new ImportValueEqualityComparer(keyInfo.DataType,
                StringComparison.OrdinalIgnoreCase,
                HierarchyBehaviorCompare.CompareWhole);
        }

        public bool Equals(ParentKeyImportValuePair x, ParentKeyImportValuePair y)
        {
            bool parentEquals = areParentsEqual(x.Parent, y.Parent);
            bool keyEquals = parentEquals && _comparer.Equals(x.Key, y.Key);
            return keyEquals;
        }

        private bool areParentsEqual(ImportValue parentX, ImportValue parentY)
        {
            if (ReferenceEquals(parentX, parentY))
            {
                return true;
            }

            if (ReferenceEquals(parentX, null) || ReferenceEquals(parentY, null))
            {
                return false;
            }

            bool equals = _comparer.Equals(parentX, parentY);
            return equals;
        }

        public int GetHashCode(ParentKeyImportValuePair o)
        {
            int hashCodeChild = _comparer.GetHashCode(o.Key);
            // A null parent leaves the key hash unchanged. Equals treats null as matching only
            // null, so equal pairs always take the same branch here and get the same hash.
            int hashCode = o.Parent != null
                ? HashUtil.CombineHashCodes(_comparer.GetHashCode(o.Parent), hashCodeChild)
                : hashCodeChild;
            return hashCode;
        }
    }
}
