/*
 * Keeps one ItemIdMap per base feature id and turns a negative id into its resolved id within that
 * feature's map. Each feature can be added only once. Looking up a feature that was not added, or
 * a negative id its map lacks, throws instead of returning a default. Enumeration yields the
 * feature ids, and ItemCount sums over all maps.
 */
using Lorviro.Dal.Update;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ImporterStandardItems
{
    public class SelectableFeatureItemIdMap : IEnumerable<int>
    {
        private Dictionary<int, ItemIdMap> dictionary = new Dictionary<int, ItemIdMap>();

        public void AddItemIdMap(int baseFeatureId, ItemIdMap itemIdMap)
        {
            // Checked first so the error names the feature; Dictionary.Add would otherwise throw a
            // plain ArgumentException.
            if (this.dictionary.ContainsKey(baseFeatureId))
            {
                throw new Exception(string.Format("{0} already added for feature with id {1}", "ItemIdMap", baseFeatureId));
            }
            this.dictionary.Add(baseFeatureId, itemIdMap);
        }

        public int ResolveNegativeIdForFeatureId(int baseFeatureId, int negativeId)
        {
            throwIfFeatureDoesNotExist(baseFeatureId);
            ItemIdMap idMap = dictionary[baseFeatureId];
            // Checked before GetResolvedId so an unknown negative id fails with a message naming
            // both ids.
            if (!idMap.ContainsNegativeId(negativeId))
            {
                throw new Exception(string.Format("Negative id {0} could not be found for feature with id {1}", negativeId, baseFeatureId));
            }
            var resolvedId = idMap.GetResolvedId(negativeId);
            return resolvedId;
        }

        private void throwIfFeatureDoesNotExist(int baseFeatureId)
        {
            if (!this.dictionary.ContainsKey(baseFeatureId))
            {
                throw new Exception(string.Format("{0} has not been added for feature with id {1}", "ItemIdMap", baseFeatureId));
            }
        }

        public bool HasFeature(int baseFeatureId)
        {
            var result = this.dictionary.ContainsKey(baseFeatureId);
            return result;
        }

        public int FeatureCount => this.dictionary.Count;

        public int ItemCount
        {
            get
            {
                // Sums each map's Count, so the total is 0 when no feature has been added.
                var result = this.dictionary.Values.Sum(idm => idm.Count);
                return result;
            }
        }

        public override string ToString()
        {
            var result = String.Format("Items: {0} - Features: {1}", this.ItemCount, this.FeatureCount);
            return result;
        }

        public IEnumerator<int> GetEnumerator()
        {
            // Yields feature ids, not item ids; GetResolvedIdsForFeature gives the item ids.
            var enumerator = this.dictionary.Keys.GetEnumerator();
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            var enumerator = ((IEnumerable)this.dictionary.Keys).GetEnumerator();
            return enumerator;
        }

        public List<int> GetResolvedIdsForFeature(int baseFeatureId)
        {
            // Fails with a named message before the indexer could throw KeyNotFoundException.
            this.throwIfFeatureDoesNotExist(baseFeatureId);
            var result = dictionary[baseFeatureId].GetResolvedIds();
            return result;
        }
    }
}
