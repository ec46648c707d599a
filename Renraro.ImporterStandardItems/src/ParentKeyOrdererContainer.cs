/*
 * Gives each Parent/Key pair of an import a rank, so that a pair always ranks after the pair whose
 * Key is its Parent. The constructor works in rounds. Each round removes the pairs whose Parent is
 * null or matches no Key still left, and ranks them in that order. GetOrder then looks up a pair's
 * rank. If a round removes nothing, the remaining pairs are trimmed to the ones that form a cycle
 * and are reported in an exception.
 */
using Renraro.ImporterCommon;
using Renraro.Model.ImporterCommon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterStandardItems
{
    public class ParentKeyOrdererContainer
    {
        /// <summary>
        /// Rank of each pair, which is its index in the peeled order, starting at 0.
        /// </summary>
        private Dictionary<ParentKeyImportValuePair, int> _pairToOrderDictionary;
        private ImportValueEqualityComparer _importValueComparer;
        private ParentKeyImportValuePairEqualityComparer _parentKeyImportValuePairComparer;

        public ParentKeyOrdererContainer(List<ParentKeyImportValuePair> pairs, KeyInfo keyInfo)
        {
            // Keys and Parents are matched by the key's data type, ignoring case and hierarchy, so
            // the same text in a different case still links a child to its parent.
            _importValueComparer = new ImportValueEqualityComparer(keyInfo.DataType, StringComparison.OrdinalIgnoreCase, HierarchyBehaviorCompare.IgnoreHierarchy);
            _parentKeyImportValuePairComparer = new ParentKeyImportValuePairEqualityComparer(keyInfo);
            List<ParentKeyImportValuePair> sortedPairs = new List<ParentKeyImportValuePair>();
            List<ParentKeyImportValuePair> unsortedPairs = new List<ParentKeyImportValuePair>(pairs);
            int unsortedPairsCount = unsortedPairs.Count;
            while (unsortedPairsCount > 0)
            {
                var keysWithChild = unsortedPairs.Select(p => p.Key).Distinct(_importValueComparer).ToHashSet(_importValueComparer);
                // A pair is ready when its Parent is null or is not the Key of any pair still
                // unsorted. For example, (Key A, no Parent), (B, Parent A) and (C, Parent B) take
                // three rounds and get ranks 0, 1 and 2.
                var pairsWithoutChild = unsortedPairs.Where(p => p.Parent == null || !keysWithChild.Contains(p.Parent)).ToHashSet();
                sortedPairs.AddRange(pairsWithoutChild);
                unsortedPairs.RemoveAll(p => pairsWithoutChild.Contains(p));
                // No pair became ready, so every remaining pair's Parent is a remaining Key;
                // without this check the loop would never end.
                if (unsortedPairs.Count == unsortedPairsCount)
                {
                    this.throwCircularReferenceException(unsortedPairs);
                }
                unsortedPairsCount = unsortedPairs.Count;
            }
            // Pairs from the same round keep their input order, and two pairs equal under the pair
            // comparer make ToDictionary throw ArgumentException.
            _pairToOrderDictionary = sortedPairs
                .Select((pair, index) => new { pair, index })
                .ToDictionary(x => x.pair, x => x.index, _parentKeyImportValuePairComparer);
        }

        private void throwCircularReferenceException(List<ParentKeyImportValuePair> pairsInCircularReference)
        {
            List<ParentKeyImportValuePair> reducedPairsInCircularReference = reduceCircularReferenceListAsMuchAsPossible(pairsInCircularReference);
            const int pairsLimitForMessage = 5;
            // The message shows at most five pairs with the rows of their Key cells, while the
            // exception carries the rows of every reduced pair.
            string pairsText = String.Join(", ", reducedPairsInCircularReference.Take(pairsLimitForMessage).Select(p => $"{p} (row: {p.Key.Cell.RowNo})"));
            string message = reducedPairsInCircularReference.Count > pairsLimitForMessage
                    ? $"Circular reference found in imported data involving {reducedPairsInCircularReference.Count} Parent/Key-pairs of which here are the first {pairsLimitForMessage}: {pairsText}"
                    : $"Circular reference found in imported data involving the following Parent/Key-pairs: {pairsText}";
            throw new PImportCircularReferenceFound(message, reducedPairsInCircularReference.Select(p => p.Key.Cell.RowNo).ToList());
        }

        private List<ParentKeyImportValuePair> reduceCircularReferenceListAsMuchAsPossible(List<ParentKeyImportValuePair> pairsInCircularReference)
        {
            var result = new List<ParentKeyImportValuePair>(pairsInCircularReference);
            while (true)
            {
                // Picks a pair whose removal still leaves a cycle. For example, with (A, Parent
                // B), (B, Parent A) and (C, Parent A), dropping C still leaves a cycle, so C goes;
                // dropping A or B breaks it, so the loop ends with A and B.
                var pairToRemove = result.FirstOrDefault(rp => doesListContainCircularReference(result, rp));
                if (pairToRemove == null)
                {
                    break;
                }
                result.Remove(pairToRemove);
            }
            return result;
        }

        private bool doesListContainCircularReference(List<ParentKeyImportValuePair> pairsToTest, ParentKeyImportValuePair pairToIgnore)
        {
            // Runs the constructor's peeling on a copy that leaves out only this instance,
            // compared by reference. It returns true when a round removes nothing while pairs
            // remain.
            var copyList = pairsToTest.Where(p => !ReferenceEquals(p, pairToIgnore)).ToList();
            int prevCount = copyList.Count;
            while (prevCount > 0)
            {
                var keysWithChild = copyList.Select(p => p.Key).Distinct(_importValueComparer).ToHashSet(_importValueComparer);
                var pairsWithoutChild = copyList.Where(p => p.Parent == null || !keysWithChild.Contains(p.Parent));
                copyList.RemoveAll(p => pairsWithoutChild.Contains(p));
                if (prevCount == copyList.Count)
                {
                    return true;
                }
                prevCount = copyList.Count;
            }

            return false;
        }

        public int GetOrder(ParentKeyImportValuePair parentKeyImportValuePair)
        {
            if (_pairToOrderDictionary.TryGetValue(parentKeyImportValuePair, out int result))
            {
                return result;
            }
            // An unknown pair is an error, not a default rank.
            throw new PImportInternalException($"Parent/Key-combination {parentKeyImportValuePair} could not be found in {nameof(ParentKeyOrdererContainer)}");
        }
    }
}
