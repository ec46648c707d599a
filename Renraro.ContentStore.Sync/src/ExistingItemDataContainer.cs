/*
 * Indexes existing item data references by Guid Id and by int ItemId. Lookups by reference id go
 * through the ItemId index, while enumeration and the count in ToString come from the Id index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ContentStore.Sync
{
    /// <summary>
    /// Contain Dictionaries with Guid and int tuple that will be used for quick lockup for existing item data.
    /// </summary>
    class ExistingItemDataContainer : IEnumerable<GetItemDataReference>
    {
        private readonly Dictionary<System.Guid, GetItemDataReference> idDictionary;
        private readonly Dictionary<int, GetItemDataReference> referenceIdDictionary;

        public ExistingItemDataContainer(IEnumerable<GetItemDataReference> itemDatas)
        {
            idDictionary = itemDatas.ToDictionary(c => c.Id, c => c);
            // Both indexes throw on duplicate keys, so every reference needs a distinct Id and a
            // distinct ItemId, and the source is enumerated twice.
            referenceIdDictionary = itemDatas.ToDictionary(c => c.ItemId, c => c);
        }

        public IEnumerator<GetItemDataReference> GetEnumerator()
        {
            return idDictionary.Values.GetEnumerator();
        }

        internal bool ContainsReferenceId(int referenceItemID)
        {
            return referenceIdDictionary.ContainsKey(referenceItemID);
        }

        internal bool TryGetValue(int referenceItemID, out GetItemDataReference value)
        {
            // Returns false and leaves value at its default when no reference has this ItemId.
            return referenceIdDictionary.TryGetValue(referenceItemID, out value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return $"ItemDatas: {idDictionary.Count}";
        }
    }
}
