/*
 * Turns rows read through the Lorviro API into the item, category and feature payloads sent to a
 * content store, and decides per record whether to create, update, delete or skip it.
 * ToItemDataModel and ToCategoryModel pick an operation by comparing the stored record with the
 * current row. They build the model through the feature-value mappers below, then hash a JSON
 * projection of it into a sync token. A token equal to the stored one means nothing changed, and
 * the result is null. Feature values are flattened into LocalizedValue lists whatever their shape
 * (single, multiple, per language or both): binary values are reduced to file name and binary id,
 * and formula features are read from the row's display values. Feature data and category ids are
 * sorted before hashing so the same data yields the same token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using Lorviro;
using Lorviro.Api;
using Renraro.ContentStore.Sync.ExecutionContext;
using Renraro.Lib.Exceptions;
using Renraro.Model;

namespace Renraro.ContentStore.Sync
{
    internal static class ContentStoreDataMapper
    {
        /// <summary>
        /// Returns null when the item is unchanged, so the caller can skip it. Otherwise it returns
        /// a model whose Operation is None for a new item (no stored record, Id left null), Update
        /// when both sides exist, or Delete when the row is gone. The files list is appended to
        /// while the feature data is built, even when the method then returns null because the
        /// token matched. getCategories throws NotFoundException if the row resolves to no
        /// category.
        /// </summary>
        public static ItemData ToItemDataModel(
            PRow itemRow,
            GetItemDataReference existingItemData,
            ExistingCategoriesContainer existingCategoriesContainer,
            IFeature categoryFeature,
            List<ContentStoreFileMetadata> files,
            MissingFileNameContainer missingFileNameContainer,
            long maxFileSize)
        {
            var operation = getOperationType(existingItemData, itemRow);
            switch (operation)
            {
                case OperationType.None:
                case OperationType.Update:
                {
                    var itemDataModel = new ItemData
                    {
                        Id = operation == OperationType.Update ?
                            existingItemData.Id :
                            null,

                        ItemId = itemRow.ItemID,
                        LastModified = itemRow.ModifiedDate,
                        FeatureData = getFeatureDatas(itemRow, files, missingFileNameContainer, maxFileSize),
                        Categories = getCategories(itemRow, categoryFeature, existingCategoriesContainer),
                        Operation = operation,
                    };

                    // The token is computed only after the other fields are set, because it hashes
                    // ItemId, LastModified, FeatureData and Categories from the finished model.
                    itemDataModel.SyncToken = getSyncToken(itemDataModel);

                    var existingSyncToken = existingItemData?.SyncToken;

                    // For a new item the stored token is null, so Equals is false and the model is
                    // returned. For an update, identical hashes mean no synced content changed
                    // since the last run.
                    return itemDataModel.SyncToken.Equals(existingSyncToken) ? null : itemDataModel;
                }
                case OperationType.Delete:
                {
                    // A delete carries only the stored record's Id and gets no sync token.
                    return new ItemData
                    {
                        Id = existingItemData.Id,
                        Operation = OperationType.Delete
                    };
                }
                default:
                {
                    throw new NotSupportedException($"Operation type '{operation} is not supported'");
                }
            }
        }

        /// <summary>
        /// Follows the same rules as ToItemDataModel: it returns null when the category's token
        /// matches the stored one, otherwise a None or Update model with display names, or a Delete
        /// model holding the stored Id and CategoryId. Calling it with neither a row nor a stored
        /// category throws ArgumentException.
        /// </summary>
        public static Category ToCategoryModel(PRow categoryRow, GetCategory existingCategory = null)
        {
            var operation = getOperationType(existingCategory, categoryRow);
            switch (operation)
            {
                case OperationType.None:
                case OperationType.Update:
                {
                    var categoryModel = new Category
                    {
                        Id = existingCategory?.Id,
                        CategoryId = categoryRow.ItemID,
                        ParentId = categoryRow.ParentID,
                        Order = categoryRow.Order,
                        LastModified = categoryRow.ModifiedDate,
                        Operation = operation,
                        DisplayNames = toDisplayNames(categoryRow.FeatureValue)
                    };

                    // Unlike the item token, this one includes Id. For a new category Id is null,
                    // so the serializer options leave it out of the JSON.
                    categoryModel.SyncToken = getSyncToken(categoryModel);

                    var existingSyncToken = existingCategory?.SyncToken;

                    return categoryModel.SyncToken.Equals(existingSyncToken) ? null : categoryModel;
                }
                case OperationType.Delete:
                {
                    return new Category
                    {
                        Id = existingCategory.Id,
                        CategoryId = existingCategory.CategoryId,
                        Operation = operation
                    };
                }
                default:
                {
                    throw new ArgumentException("operationType");
                }
            }
        }

        /// <summary>
        /// Hashes a Feature's JSON form with its own SyncToken cleared, so the previous token never
        /// feeds into the new hash; null in gives null out. The finally block restores the original
        /// token even if serialization throws, leaving the caller's object as it was.
        /// </summary>
        public static string GetSyncToken(Feature feature)
        {
            if (feature == null)
            {
                return null;
            }

            var featureSyncToken = feature.SyncToken;
            try
            {
                feature.SyncToken = null;

                var json = JsonSerializer.Serialize(feature, _jsonSerializerOptions);
                return Renraro.Utils.HashUtil.ComputeSha256Hash(json);
            }
            finally
            {
                feature.SyncToken = featureSyncToken;
            }
        }

        /// <summary>
        /// Only ItemId, LastModified, FeatureData and Categories go into the hash. Id, Operation
        /// and SyncToken are left out so a freshly mapped model can match the stored one. Feature
        /// data and categories arrive sorted, which keeps the JSON, and thus the SHA-256 hash,
        /// stable across runs.
        /// </summary>
        private static string getSyncToken(ItemData itemDataModel)
        {
            if (itemDataModel == null)
            {
                return null;
            }

            var itemSyncTokenInformation = new
            {
                itemDataModel.ItemId,
                itemDataModel.LastModified,
                itemDataModel.FeatureData,
                itemDataModel.Categories
            };

            var json = JsonSerializer.Serialize(itemSyncTokenInformation, _jsonSerializerOptions);
            return Renraro.Utils.HashUtil.ComputeSha256Hash(json);
        }

        private static string getSyncToken(Category category)
        {
            if (category == null)
            {
                return null;
            }

            var categorySyncTokenInformation = new
            {
                category.Id,
                category.CategoryId,
                category.ParentId,
                category.Order,
                category.LastModified,
                category.DisplayNames
            };

            var json = JsonSerializer.Serialize(categorySyncTokenInformation, _jsonSerializerOptions);
            return Renraro.Utils.HashUtil.ComputeSha256Hash(json);
        }

        /// <summary>
        /// Maps which sides are present to an operation. A missing stored record with a current row
        /// gives None (create), a stored record without a row gives Delete, and both present gives
        /// Update; both null throws ArgumentException. For example, a row with no stored record
        /// yields None, and ToItemDataModel then leaves Id null.
        /// </summary>
        private static OperationType getOperationType(object existing, object current)
        {
            OperationType operationType;
            
            if (existing == null && current != null)
            {
                operationType = OperationType.None;
            }
            else if (existing != null && current == null)
            {
                operationType = OperationType.Delete;
            }
            else if (existing != null && current != null)
            {
                operationType = OperationType.Update;
            }
            else
            {
                throw new ArgumentException(
                    @"Invalid combination of existing and current values.",
                    nameof(existing));
            }

            return operationType;
        }

        /// <summary>
        /// A single value becomes a one-element list and a per-language value becomes one entry per
        /// language. A null value or any other shape gives an empty list. No file-name container is
        /// passed and the size limit is long.MaxValue, so no value is dropped for size here.
        /// </summary>
        private static ICollection<LocalizedValue> toDisplayNames(IValueBase featureValue)
        {
            if (featureValue != null)
            {

                if (featureValue.IsValueSingle)
                {
                    var displayName = valueSingleToValue(featureValue.AsValueSingle, null, long.MaxValue, null);
                    return new List<LocalizedValue>
                    {
                        displayName
                    };
                }

                if (featureValue.IsValueSingleVariant)
                {
                    var displayNames = valueSingleVariantToLanguageValue(featureValue.AsValueSingleVariant, null, long.MaxValue);
                    return displayNames;
                }

            } 

            return new List<LocalizedValue>();
        }

        /// <summary>
        /// Walks every column of the row's table as a feature and returns one FeatureData for each
        /// feature that has at least one mapped value, sorted by FeatureId for a stable token.
        /// Formula features are read from display values instead of GetValue. Features with no
        /// value, or whose values all map to null, are left out.
        /// </summary>
        internal static ICollection<FeatureData> getFeatureDatas(PRow itemRow, List<ContentStoreFileMetadata> files,
            MissingFileNameContainer missingFileNameContainer, long maxFileSize)
        {
            var featureDatas = new List<FeatureData>();

            foreach (IFeature feature in itemRow.Table.Columns)
            {
                if (feature.AllowFormula)
                {
                    // handle formula-field-values
                    var formulaFeatureData = createFeatureDataForFormulas(feature, itemRow, maxFileSize);
                    if (formulaFeatureData != null)
                    {
                        featureDatas.Add(formulaFeatureData);
                    }
                    continue;
                }

                var iValueBase = itemRow.GetValue(feature);
                if (iValueBase == null)
                {
                    continue;
                }

                var featureData = createFeatureDataFromIValueBase(feature, iValueBase, missingFileNameContainer, maxFileSize);
                if (featureData == null)
                {
                    continue;
                }

                featureDatas.Add(featureData);

                // Only binary features that produced feature data add file metadata. Each
                // language-invariant single with a BinaryID adds one entry to the caller's files
                // list, whether or not that single's own value was mapped.
                if (!feature.DataType.IsBinary())
                {
                    continue;
                }

                var singles = iValueBase.GetSinglesLanguageInvariant();
                files.AddRange(

                    singles
                        .Where(vs => vs.BinaryID.HasValue)
                        .Select(vs => new ContentStoreFileMetadata(vs.BinaryID.Value))
                );
            }

            return featureDatas.OrderBy(data => data.FeatureId).ToList();
        }

        /// <summary>
        /// Reads the row's category feature, takes the distinct referenced ids, and converts them
        /// to stored category record ids through the container. A missing value or an empty result
        /// from the container ends in NotFoundException, so an item without categories is not
        /// mapped. The ids are sorted so the item token does not depend on their order.
        /// </summary>
        internal static ICollection<Guid> getCategories(PRow itemRow, IFeature categoryFeature, ExistingCategoriesContainer existingCategoriesContainer)
        {
            var value = itemRow.GetValue(categoryFeature);
            var categoryIds = value?.GetSinglesLanguageInvariant()?.Select(vs => vs.Item.Value);

            var categoryRecordIds = categoryIds != null
                    ? existingCategoriesContainer.ConvertCategoryIdsToIds(categoryIds.Distinct())
                    : new List<Guid>();

            if (categoryRecordIds.Count == 0)
            {
                throw new NotFoundException($"Item {itemRow.ItemID} is not assigned to any categories.");
            }

            return categoryRecordIds.OrderBy(id => id).ToList();
        }

        /// <summary>
        /// Dispatches on the value's shape to the matching mapper. An unknown shape, or a value
        /// whose entries all map to null, gives an empty list and therefore a null result, so the
        /// feature is left out rather than sent with no values.
        /// </summary>
        private static FeatureData createFeatureDataFromIValueBase(IFeature feature, IValueBase iValueBase,
            MissingFileNameContainer missingFileNameContainer, long maxFileSize)
        {
            ICollection<LocalizedValue> values;
            if (iValueBase.IsValueSingle)
            {
                values = valueSingleToValues(iValueBase.AsValueSingle, missingFileNameContainer, maxFileSize);
            }
            else if (iValueBase.IsValueMultiple)
            {
                values = valueMultipleToValues(iValueBase.AsValueMultiple, missingFileNameContainer, maxFileSize);
            }
            else if (iValueBase.IsValueSingleVariant)
            {
                values = valueSingleVariantToLanguageValue(iValueBase.AsValueSingleVariant, missingFileNameContainer,
                    maxFileSize);
            }
            else if (iValueBase.IsValueMultiVariant)
            {
                values = valueMultiVariantToLanguageValues(iValueBase.AsValueMultiVariant, missingFileNameContainer,
                    maxFileSize);
            }
            else
            {
                values = new List<LocalizedValue>();
            }

            if (values.Count == 0)
            {
                return null;
            }

            var featureData = new FeatureData
            {
                FeatureId = feature.ID,
                Values = values
            };
            return featureData;
        }

        /// <summary>
        /// maps a ValueSingle to List<LocalizedValue>.
        /// </summary>
        /// <remarks>
        /// Returns a List<LocalizedValue> containing one element
        /// </remarks>
        internal static ICollection<LocalizedValue> valueSingleToValues(ValueSingle iValueBase,
            MissingFileNameContainer missingFileNameContainer, long maxFileSize)
        {
            var localizedValues = new List<LocalizedValue>();

            // ValueSingle
            var localizedValue = valueSingleToValue(iValueBase.AsValueSingle, missingFileNameContainer, maxFileSize);
            if (localizedValue != null)
            {
                localizedValues.Add(localizedValue);
            }

            return localizedValues;
        }

        /// <summary>
        /// maps an ValueMultiVariant to List<LocalizedValue> aka SyncBatchValue
        /// </summary>
        internal static ICollection<LocalizedValue> valueMultiVariantToLanguageValues(
            ValueMultiVariant valueMultiVariant, MissingFileNameContainer missingFileNameContainer, long maxFileSize)
        {
            // The key of each language tags every value in its list, and the lists are flattened
            // into one. For example, two languages with three values each give up to six entries.
            var localizedValues = ((IEnumerable<KeyValuePair<string, ValueMultiple>>)valueMultiVariant).SelectMany(kvp => valueMultiVariantToValues(kvp.Value, missingFileNameContainer, maxFileSize, kvp.Key))
                .Where(value => value != null);
            
            return localizedValues.ToList();
        }

        /// <summary>
        /// maps an List<ValueSingle> with a language to List<LocalizedValue> aka SyncBatchValue
        /// </summary>
        internal static ICollection<LocalizedValue> valueMultiVariantToValues(ValueMultiple valueMultiple,
            MissingFileNameContainer missingFileNameContainer, long maxFileSize, string language)
        {
            // Every value gets the language passed in by the caller; values that map to null are
            // dropped.
            var localizedValues = valueMultiple.Select(vs => valueSingleToValue(vs, missingFileNameContainer, maxFileSize, language))
                .Where(value => value != null);

            return localizedValues.ToList();
        }

        /// <summary>
        /// maps an ValueMultiple to List<LocalizedValue> aka SyncBatchValue
        /// </summary>
        internal static ICollection<LocalizedValue> valueMultipleToValues(ValueMultiple valueMultiple,
            MissingFileNameContainer missingFileNameContainer, long maxFileSize)
        {
            // Values that map to null are dropped, so the result can be shorter than the input.
            var localizedValues = valueMultiple.Select(vs => valueSingleToValue(vs, missingFileNameContainer, maxFileSize))
                .Where(value => value != null);
            
            return localizedValues.ToList();
        }

        /// <summary>
        /// maps an ValueSingleVariant to List<LocalizedValue> aka SyncBatchValue
        /// </summary>
        internal static ICollection<LocalizedValue> valueSingleVariantToLanguageValue(
            ValueSingleVariant valueSingleVariant, MissingFileNameContainer missingFileNameContainer, long maxFileSize)
        {
            // Produces one entry per language key, tagged with that key; languages whose value
            // maps to null are dropped.
            var localizedValues = ((IEnumerable<KeyValuePair<string, ValueSingle>>)valueSingleVariant).Select(kvp => valueSingleToValue(kvp.Value, missingFileNameContainer, maxFileSize, kvp.Key))
                .Where(value => value != null);

            return localizedValues.ToList();
        }

        /// <summary>
        /// maps an ValueSingle to a LocalizedValue aka SyncBatchValue
        /// </summary>
        internal static LocalizedValue valueSingleToValue(ValueSingle valueSingle,
            MissingFileNameContainer missingFileNameContainer, long maxFileSize, string language = null)
        {
            // ValueSingle - BinaryFeature
            if (valueSingle.Feature.DataType.IsBinary())
            {
                // Binary features go through the size and file-name checks; all other types use
                // the invariant-culture string.
                return mapBinaryValue(valueSingle, missingFileNameContainer, maxFileSize, language);
            }
            
            return mapValue(valueSingle, language);
        }

        /// <summary>
        /// Returns null for a missing value, a non-binary feature, no BinaryID, a file larger than
        /// maxFileSize, or a blank file name with no fallback. Only sizes strictly above the limit
        /// are dropped: with maxFileSize 1000, a 1000-byte file is kept and a 1001-byte one is not.
        /// </summary>
        private static LocalizedValue mapBinaryValue(ValueSingle valueSingle, MissingFileNameContainer missingFileNameContainer, long maxFileSize, string language = null)
        {
            if (valueSingle == null || !valueSingle.Feature.DataType.IsBinary() || valueSingle.BinaryID == null)
            {
                return null;
            }
            if (valueSingle.FileSize > maxFileSize)
            {
                return null;
            }
            var fileName = valueSingle.FileName;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                //No filename in the current value. 
                //Check if a filename has been found for another value with this binaryId
                if (!(missingFileNameContainer?.TryGetValue(valueSingle.BinaryID.Value, out fileName) ?? false))
                {
                    // Reached when the container is null or holds no name for this BinaryID.
                    return null;
                }
            }
            // The mapped value is the file name, not the file content. Sequence is kept only for
            // sortable features; otherwise it is null and left out of the hash JSON.
            return new LocalizedValue
            {
                Language = language,
                Value = fileName,
                BinaryId = valueSingle.BinaryID,
                Sequence = valueSingle.Feature.Sortable ? valueSingle.Sequence : null
            };
        }

        private static LocalizedValue mapValue(ValueSingle valueSingle, string language)
        {
            // Values without an invariant-culture string are skipped.
            if (valueSingle.ToInvariantCultureString == null)
            {
                return null;
            }
            
            return new LocalizedValue
            {
                Language = language,
                Value = valueSingle.ToInvariantCultureString,
                Sequence = valueSingle.Feature.Sortable ? valueSingle.Sequence : null
            };
        }
        
        /// <summary>
        /// Builds formula-feature data from the row's display values, keyed by feature ID, and
        /// picks the mapper from the MultiValues and LocalizableValues flags. Returns null only
        /// when the row has no display value for the feature. Unlike
        /// createFeatureDataFromIValueBase, an empty value list still produces a FeatureData.
        /// </summary>
        private static FeatureData createFeatureDataForFormulas(IFeature feature, PRow itemRow, long maxFileSize)
        {
            ICollection<LocalizedValue> values;
            FeatureData featureData = null;

            if (itemRow.DisplayValues.TryGetValue(feature.ID,out var displayValue)) 
            {
                if (!feature.MultiValues && !feature.LocalizableValues)
                {
                    values = new List<LocalizedValue> { valueSingleFormulaToValue(displayValue) };
                }
                else if (feature.MultiValues && !feature.LocalizableValues)
                {
                    values = valueMultipleFormulaToValues(displayValue);
                }
                else if (!feature.MultiValues && feature.LocalizableValues)
                {
                    values = valueSingleVariantFormulaToLanguageValue(displayValue);
                }
                else if (feature.MultiValues && feature.LocalizableValues)
                {
                    values = valueMultiVariantFormulaToLanguageValues(displayValue);
                }
                else
                {
                    values = new List<LocalizedValue>();
                }

                featureData = new FeatureData
                {
                    FeatureId = feature.ID,
                    Values = values
                };
            }
            return featureData;
           
        }
        
        /// <summary>
        /// Takes the first display value for the language; when language is null, the empty string
        /// is used as the invariant key.
        /// </summary>
        private static LocalizedValue valueSingleFormulaToValue(DisplayValue displayValue, string language = null)
        {
            var value = new LocalizedValue
                {
                    Language = language,
                    Value = displayValue.GetAllForLanguage(language ?? "").FirstOrDefault().ToString(),
                }
                ;
           
            return value;
        }

        /// <summary>
        /// Creates one LocalizedValue for each display value in the language, all with the same
        /// language tag.
        /// </summary>
        private static ICollection<LocalizedValue> valueMultipleFormulaToValues(DisplayValue displayValue, string language = null)
        {
            var value = new List<LocalizedValue>(displayValue.GetAllForLanguage(language ?? "")
                .Select(o => new LocalizedValue
                {
                    Language = language,
                    Value = o.ToString(),
                }));
            
            return value;
        }
        
        private static ICollection<LocalizedValue> valueSingleVariantFormulaToLanguageValue(DisplayValue displayValue)
        {
            // Creates one single value for each language the display value reports.
            var values = new List<LocalizedValue>(displayValue.GetAllLanguages().Select(l => valueSingleFormulaToValue(displayValue, l)));

            return values;
        }

        private static ICollection<LocalizedValue> valueMultiVariantFormulaToLanguageValues(DisplayValue displayValue)
        {
            // Flattens the multiple values of every language into one list.
            var values = new List<LocalizedValue>(displayValue.GetAllLanguages().SelectMany(l => valueMultipleFormulaToValues(displayValue, l)));

            return values;
        }
        
        /// <summary>
        /// Shared by every token hash. Null properties are left out of the JSON, so unset fields
        /// such as a new category's Id or a non-sortable Sequence add nothing to the hash.
        /// </summary>
        private static JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions
        {
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
        };
    }
}
