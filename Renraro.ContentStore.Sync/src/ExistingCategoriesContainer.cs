/*
 * Indexes a fixed set of existing categories twice, by Guid Id and by int CategoryId, so callers
 * can test membership under either key and map CategoryIds to Ids without scanning. Both indexes
 * are built once in the constructor and never change. Enumeration yields the categories through
 * the Guid index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ContentStore.Sync
{
    /// <summary>
    /// Contain Dictionaries with Guid and int tuple that will be used for quick lockup for existing categories.
    /// </summary>
    class ExistingCategoriesContainer : IEnumerable<GetCategory>
    {
        private readonly Dictionary<System.Guid, GetCategory> idDictionary;
        private readonly Dictionary<int, GetCategory> categoryIdDictionary;

        public ExistingCategoriesContainer(IEnumerable<GetCategory> categories)
        {
            // ToDictionary throws if two categories share an Id or a CategoryId, and the source
            // sequence is enumerated twice, once for each index.
            idDictionary = categories.ToDictionary(c => c.Id, c => c);
            categoryIdDictionary = categories.ToDictionary(c => c.CategoryId, c => c);
        }

        internal bool ContainsId(System.Guid id)
        {
            return idDictionary.ContainsKey(id);
        }

        internal bool ContainsCategoryId(int categoryId)
        {
            return categoryIdDictionary.ContainsKey(categoryId);
        }

        /// <summary>
        /// Unknown CategoryIds are dropped, the output follows the input order and repeats are
        /// kept: [5, 9, 5] with only 5 known gives [Id of 5, Id of 5].
        /// </summary>
        internal List<System.Guid> ConvertCategoryIdsToIds(IEnumerable<int> categoryIds)
        {
            var result = new List<System.Guid>();

            foreach (int categoryId in categoryIds)
            {
                if (categoryIdDictionary.ContainsKey(categoryId))
                    result.Add(categoryIdDictionary[categoryId].Id);
            }
            return result;
        }

        public IEnumerator<GetCategory> GetEnumerator()
        {
            return idDictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return $"Categories: {idDictionary.Count}";
        }

    }
}
