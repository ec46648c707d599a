/*
 * Indexes items by their non-hierarchical key value, so a key can be resolved to the item ids that
 * hold it. It also tracks every item id seen and the children of each parent id. Keys are compared
 * with the supplied comparer and may map to several items; lookups that need a single match throw
 * when a key is shared. GetOrCreateItemIdForKey combines the lookup with a caller delegate that
 * creates the row and returns its id, which is then recorded here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.ImporterCommon;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterStandardItems;

public class ItemHierarchyList
{
    // One key may hold several item ids, since key not unique (key as in SI Key)
    private readonly Dictionary<ImportValue, List<int>> _dictionary;
    
     /// <summary>
     /// Every item id added so far; adding the same id a second time throws.
     /// </summary>
     private readonly HashSet<int> _idDictionary;
    /// <summary>
    /// Maps each parent id to the ids of its child items.
    /// </summary>
    private readonly Dictionary<int, HashSet<int>> _parentIdDictionary;

    public ItemHierarchyList(ImportValueEqualityComparer comparer)
    {
        // Key matching follows the supplied comparer.
        _dictionary = new Dictionary<ImportValue, List<int>>(comparer);
        _idDictionary = new HashSet<int>();
        _parentIdDictionary = new Dictionary<int, HashSet<int>>();
    }

    public void AddKeyImportValue(int itemId, int parentId, ImportValue importValue)
    {
        // Hierarchical values are rejected here; only flat keys are accepted.
        if (importValue.IsHierarchical)
        {
            throw new PImportInternalException("Key (importValue) added to ItemHierarchyList may not be hierarchical");
        }
        
        
        if (!_dictionary.ContainsKey(importValue))
        {
            _dictionary.Add(importValue, new List<int>());
        }
        var idList = _dictionary[importValue];
        idList.Add(itemId);

        // HashSet.Add returns false for an id already present, which triggers the throw.
        if (!_idDictionary.Add(itemId))
        {
            throw new PImportInternalException($"Item with Id {itemId} cannot be added since it has already been added.");
        }

        if (!_parentIdDictionary.ContainsKey(parentId))
        {
            _parentIdDictionary.Add(parentId, new HashSet<int>());
        }
        var parentIdList = _parentIdDictionary[parentId];
        
        parentIdList.Add(itemId);
    }
    
    /// <summary>
    /// Number of distinct key values, so a key shared by several items counts once.
    /// </summary>
    public int Count => _dictionary.Count;

    #region Api
    
    /// <summary>
    /// Returns the single item for the key, or creates one via the delegate under
    /// createWithParentId and records it. A shared key throws before anything is created.
    /// </summary>
    public int GetOrCreateItemIdForKey(ImportValue keyImportValue, CreateRowWithParentIdDelegate
            createRowWithParentId, int createWithParentId)
    {
        throwIfKeyMayNotBeLookedUp(keyImportValue);
        
        int itemId;
        var foundItemId = GetItemIdForKeyIfExists(keyImportValue);
        if (foundItemId is null)
        {
            itemId = createRowWithParentId.Invoke(createWithParentId, keyImportValue);
            AddKeyImportValue(itemId, createWithParentId, keyImportValue);
        }
        else
        {
            itemId = foundItemId.Value;
        }

        return itemId;
    }
    
    public int? GetItemIdForKeyIfExists(ImportValue keyImportValue)
    {
        throwIfKeyMayNotBeLookedUp(keyImportValue);

        if (_dictionary.ContainsKey(keyImportValue))
        {
            var itemIds = _dictionary[keyImportValue];
            // A stored list always has at least one id, because one is added right after the list
            // is created, so the else branch means two or more.
            if (itemIds.Count == 1)
            {
                var itemId = itemIds.Single();
                return itemId;
            }
            else
            {
                throwDuplicationException(keyImportValue, itemIds);
                throw new PImportInternalException("Never happens since above call throws");
            }
        }
        return null;
    }

    #endregion
    
    /// <summary>
    /// Unlike GetItemIdForKeyIfExists, this returns every match and never throws on duplicates; an
    /// unknown key yields an empty list rather than null.
    /// </summary>
    public List<int> GetItemIdsForKey(ImportValue keyImportValue)
    {
        throwIfKeyMayNotBeLookedUp(keyImportValue);
        
        var itemIds = _dictionary.ContainsKey(keyImportValue) ? _dictionary[keyImportValue] : new List<int>();
        return itemIds;
    }

    private static void throwDuplicationException(ImportValue keyImportValue, List<int> itemIds)
    {
        var msg =
            $"The key {keyImportValue} is ambiguous. There are {itemIds.Count} items in Renraro with the value {keyImportValue}.";
        throw new PImportDuplicatePathElementInDatabaseInternal(msg, null, null, keyImportValue, itemIds.Count);
    }

    /// <summary>
    /// Empty, selectable, parent-id and hierarchical values cannot be looked up as flat keys.
    /// </summary>
    private static void throwIfKeyMayNotBeLookedUp(ImportValue keyImportValue)
    {
        if (keyImportValue.IsEmpty || keyImportValue.IsSelectable || keyImportValue.IsParentId || 
            keyImportValue.IsHierarchical)
        {
            throw new PImportInternalException($"Key looked up may not be of type {keyImportValue.ImportValueType}");
        }
    }
}
