/*
 * Keeps an in-memory index from import key values to item ids, so standard-item import rows can be
 * matched to existing items or turned into new ones. The constructor picks one operation mode from
 * the key's parent settings and builds a flat key list, a parent/child tree, or both.
 * FillFromPTable then loads the existing rows, and the public lookups run afterwards against what
 * was loaded. Every public lookup first checks that its mode allows the call and that each import
 * value's stage state agrees with the key info, throwing an internal import exception otherwise.
 * New rows are made through caller-supplied delegates that return the new id or node, and in the
 * combined mode each new node is recorded in both structures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Renraro.ImporterCommon;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Renraro.Model.Standard;
using Lorviro.Api;

namespace Renraro.ImporterStandardItems;

public class ItemHierarchyContainer
{
    // Only one of these may exist SI importing (id is flat though)
    private enum OperationMode
    {
        /// <summary>
        /// Tree only: the key carries a parent path or parent id, so items are found by full path
        /// or by parent id.
        /// </summary>
        Hierarchical,
        /// <summary>
        /// List only: there is no parent designator, so each key value must identify an item by
        /// itself.
        /// </summary>
        Flat,
        /// <summary>
        /// Both structures: a plain parent value is given, so the parent is found by key in the
        /// list and the child among its children in the tree.
        /// </summary>
        FlatAndHierarchical
    }
    /// <summary>
    /// Null unless the mode uses it; in the shown code each is assigned only in the constructor.
    /// </summary>
    private ItemHierarchyList _itemFlatList;
    private ItemHierarchyTree _itemHierarchyTree;
    
    private readonly KeyInfo _keyInfo;
    private readonly ImportValueEqualityComparer _comparer;
    private readonly OperationMode _operationMode;

    public ItemHierarchyContainer(KeyInfo keyInfo, ImportValueEqualityComparer comparer)
    {
        _keyInfo = keyInfo;
        _comparer = comparer;

        // Parent path or parent id takes precedence over a plain parent. For example,
        // HasParentPath true with HasParent true still gives Hierarchical; HasParent alone gives
        // FlatAndHierarchical; none of the three gives Flat.
        _operationMode = _keyInfo.ParentInfo.HasParentPath || _keyInfo.ParentInfo.HasParentId ? 
            OperationMode.Hierarchical : 
            _keyInfo.ParentInfo.HasParent ? 
                OperationMode.FlatAndHierarchical : 
                OperationMode.Flat;

        switch (_operationMode)
        {
            case OperationMode.Flat:
                _itemFlatList = new ItemHierarchyList(_comparer);
                break;
            case OperationMode.Hierarchical:
                _itemHierarchyTree = new ItemHierarchyTree(_comparer);
                break;
            case OperationMode.FlatAndHierarchical:
                _itemFlatList = new ItemHierarchyList(_comparer);
                _itemHierarchyTree = new ItemHierarchyTree(_comparer);
                break;
            default:
                throw new PImportInternalException($"Unknown {nameof(OperationMode)} '{_operationMode}'");
        }
    }

    public override string ToString()
    {
        var info = _operationMode switch
        {
            OperationMode.Flat => 
                // ReSharper disable once HeapView.BoxingAllocation
                $"Flat List (No parent-designator): {Count} keys",
            OperationMode.Hierarchical =>
                // ReSharper disable once HeapView.BoxingAllocation
                $"Hierarchical (ParentId and ParentPath): {Count} nodes",
            OperationMode.FlatAndHierarchical =>
                // ReSharper disable once HeapView.BoxingAllocation
                $"Flat and Hierarchical (Parent): {Count} nodes",
            _ => throw new PImportInternalException($"Unknown {nameof(OperationMode)} '{_operationMode}'")
        };

        return info;
    }
    
    /// <summary>
    /// In the modes with a list, this counts distinct key values rather than items, because the
    /// list counts dictionary entries. For example, two items sharing key A count as 1. The
    /// hierarchical count comes from the tree's root node.
    /// </summary>
    public int Count => _operationMode switch
    {
        OperationMode.Hierarchical => _itemHierarchyTree.Count,
        OperationMode.Flat or OperationMode.FlatAndHierarchical => _itemFlatList.Count,
        _ => throw new PImportInternalException($"Unknown {nameof(OperationMode)} '{_operationMode}'")
    };

    #region Api
    
    /// <summary>
    /// Flat mode only. Returns the single item holding the key, or creates a root-level row through
    /// the delegate with parent id 0 and records it. A key held by more than one item throws from
    /// the list instead of creating anything.
    /// </summary>
    public int GetOrCreateItemIdForKey(ImportValue keyImportValue, CreateRowWithParentIdDelegate createRowAndReturnNextItemId)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.Flat }, nameof(GetOrCreateItemIdForKey));
        throwIfStageMismatch(keyImportValue);
        
        var val = _itemFlatList.GetOrCreateItemIdForKey(keyImportValue, createRowAndReturnNextItemId, 0);
        return val;
    }
    
    /// <summary>
    /// Flat mode only. Returns null when no item has the key; if more than one item has it, this
    /// throws rather than picking one.
    /// </summary>
    public int? GetItemIdForKeyIfExists(ImportValue keyImportValue)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.Flat }, nameof(GetItemIdForKeyIfExists));
        throwIfStageMismatch(keyImportValue);
        
        var val = _itemFlatList.GetItemIdForKeyIfExists(keyImportValue);
        return val;
    }

    /// <summary>
    /// Hierarchical mode only. Walks the full path from the tree's fake root and creates any
    /// missing nodes through the delegate.
    /// </summary>
    public int GetOrCreateItemIdForFullPath(ImportValue fullPathImportValue, 
        CreateRowAndReturnNodeDelegate createRowAndReturnNode)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.Hierarchical }, nameof(GetOrCreateItemIdForFullPath));
        throwIfStageMismatch(fullPathImportValue);
        
        var val = _itemHierarchyTree.GetOrCreateItemIdForPath(fullPathImportValue, createRowAndReturnNode);
        return val;
    }
    
    /// <summary>
    /// Hierarchical mode only. The path lookup starts at the fake root and creates nothing.
    /// </summary>
    public int? GetItemIdForFullPathIfExists(ImportValue fullPathImportValue)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.Hierarchical }, nameof(GetItemIdForFullPathIfExists));
        throwIfStageMismatch(fullPathImportValue);

        var val = _itemHierarchyTree.GetItemIdForPathIfExists(fullPathImportValue);
        return val;
    }

    /// <summary>
    /// Hierarchical mode only. All three values are stage-checked before the tree's root node moves
    /// or creates the item; the delegates create rows and write the new parent id.
    /// </summary>
    public void MoveItemToNewPath(ImportValue keyImportValue,
        ImportValue parentPathImportValue,
        ImportValue toParentPathImportValue, 
        CreateRowAndReturnNodeDelegate createRowAndReturnNode,
        AssignNewParentIdToItemDelegate assignNewParentIdToItem)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.Hierarchical }, nameof(MoveItemToNewPath));
        throwIfStageMismatch(keyImportValue);
        throwIfStageMismatch(parentPathImportValue);
        throwIfStageMismatch(toParentPathImportValue);

        _itemHierarchyTree.MoveOrCreateItemIdToParentPath(keyImportValue, parentPathImportValue, 
            toParentPathImportValue, createRowAndReturnNode, assignNewParentIdToItem);
    }

    /// <summary>
    /// FlatAndHierarchical mode only, and it never creates. With a parent value, every item whose
    /// key equals that value is a candidate parent, and the key is searched among their immediate
    /// children. Without a parent value, the key is looked up across all items at any level and
    /// must match at most one.
    /// </summary>
    public int? GetItemIdForForParentAndKeyIfExists(ImportValue parentImportValue, ImportValue keyImportValue)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.FlatAndHierarchical }, nameof(GetItemIdForForParentAndKeyIfExists));
        throwIfStageMismatch(keyImportValue);
        throwIfStageMismatch(parentImportValue);
        
        if (parentImportValue is not null)
        {
            var foundParentIds = _itemFlatList.GetItemIdsForKey(parentImportValue);
            var targetItemIdOrNull = getItemIdForKeyBelowSuppliedParentsIfExists(foundParentIds, keyImportValue, parentImportValue);
            return targetItemIdOrNull;
        }
        else
        {
            var foundItemIdsByKey = _itemFlatList.GetItemIdsForKey(keyImportValue);
            // Two or more items with the key, and no parent to narrow them down, is ambiguous.
            if (foundItemIdsByKey.Count > 1)
            {
                throwKeyIsNotUnique(keyImportValue, foundItemIdsByKey.Count);
                // Unreachable, because the helper always throws; this throw lets the branch end
                // without returning a value.
                throw new Exception("Never happens since above throws");
            }
            else if (foundItemIdsByKey.Count == 1)
            {
                var itemId = foundItemIdsByKey.Single();
                return itemId;
            }
            else
            {
                return null;
            }
        }
    }
    
    /// <summary>
    /// FlatAndHierarchical mode only. Resolves a parent plus key to one item, creating what is
    /// missing. An existing child under the candidate parents is returned. With exactly one
    /// candidate parent, the child is created under it. With no candidates, the parent is created
    /// at the root (parent id 0) and the child under it. With several candidates and no matching
    /// child, this throws because it is unclear which parent to create under.
    /// </summary>
    public int GetOrCreateItemIdForParentAndKey(ImportValue parentImportValue, ImportValue keyImportValue,
        CreateRowAndReturnNodeDelegate createRowAndReturnNode)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.FlatAndHierarchical }, nameof(GetOrCreateItemIdForParentAndKey));
        throwIfStageMismatch(keyImportValue);
        throwIfStageMismatch(parentImportValue);
        
        if (parentImportValue is not null)
        {
            // There may be many parents, each having a child with the same value
            var foundParentIds = _itemFlatList.GetItemIdsForKey(parentImportValue);

            // Throws if two candidate parents both hold the key as a child, or if one parent holds
            // it twice.
            var targetItemIdOrNull = getItemIdForKeyBelowSuppliedParentsIfExists(foundParentIds, keyImportValue, parentImportValue);

            if (targetItemIdOrNull.HasValue)
            {
                // SO- There=TheKeyValue below exists
                return targetItemIdOrNull.Value;
            }
            else if (foundParentIds.Count > 1 )
            {
                // There is no single (root) Parent-item with key=TheParentValue, so ambiguous what the parent is
                throw new PImportParentAndKeyDuplicateValueInternal(
                    $"There is no item with a combined key consisting of parent {parentImportValue.ToDisplay()} and key {keyImportValue.ToDisplay()}. " + 
                    $"In order to create such an item, it is required that the Parent-value is unique or does not exist. " +
                    $"The parent-value {parentImportValue.ToDisplay()} is not unique, but found on {foundParentIds.Count} items.", 
                    parentImportValue, keyImportValue);
            }
            else if (foundParentIds.Count == 1)
            {
                // SO- There is one root item with the value=TheKeyValue, so key-value may be unique on root-item
                var foundParentId = foundParentIds.Single();

                // First create new node
                var newNode =
                    createRowAndReturnNode.Invoke(foundParentId, keyImportValue, _comparer);

                // Insert the node and return item id
                return insertNodeInBothTreeAndList(newNode);
            }
            else
            {
                // SO- No items with the exact importvalue exists, create both a parent
                // node and a node with the parent-importvalue
                var newParentNode = createRowAndReturnNode.Invoke(0, parentImportValue, _comparer);
                // The parent is inserted before the child node is created, because the child needs
                // the parent's new item id and the tree rejects a node whose parent id it has not
                // seen.
                var parentNodeItemId = insertNodeInBothTreeAndList(newParentNode);

                var newKeyNode = createRowAndReturnNode.Invoke(parentNodeItemId, keyImportValue, _comparer);
                return insertNodeInBothTreeAndList(newKeyNode);
            }
        }
        else
        {
            // Not LinkParent used
            var foundItemIdByKey = _itemFlatList.GetItemIdsForKey(keyImportValue);
            // Without a parent, the key alone must identify the item. More than one match throws,
            // one match is returned, and no match creates a new root-level item with parent id 0.
            if (foundItemIdByKey.Count > 1)
            {
                throwKeyIsNotUnique(keyImportValue, foundItemIdByKey.Count);
                throw new Exception("Never happens since above throws");
            }
            else if (foundItemIdByKey.Count == 1)
            {
                return foundItemIdByKey.Single();
            }
            else
            {
                var newKeyNode = createRowAndReturnNode.Invoke(0, keyImportValue, _comparer);
                return insertNodeInBothTreeAndList(newKeyNode);
            }
        }
    }
    
    /// <summary>
    /// Always throws; callers follow it with an unreachable throw. The parent value given to the
    /// exception is null because no parent was supplied.
    /// </summary>
    private void throwKeyIsNotUnique(ImportValue keyImportValue, int itemCount)
    {
        throw new PImportParentAndKeyDuplicateValueInternal(
            $"$The item with key {keyImportValue.ToDisplay()} has no Parent value and cannot be uniquely found" +
            $" in Renraro database. {itemCount} items holds that value.", null, keyImportValue);
    }

    /// <summary>
    /// Searches the immediate children of each candidate parent for the key and returns the one
    /// match. It returns null when no candidate has the key, which includes an empty candidate
    /// list. Example: parents 5 and 9 both match the parent value; if only 9 has a child with the
    /// key, that child's id is returned, and if both do, it throws.
    /// </summary>
    private int? getItemIdForKeyBelowSuppliedParentsIfExists(List<int> foundParentIds,
        ImportValue keyImportValue, ImportValue parentImportValue)
    {
        int? targetItemId = null;
        
        foreach (var potentialParentId in foundParentIds)
        {
            try
            {
                var foundItemIdByKey =
                    _itemHierarchyTree.GetItemIdForImportValueIfExistsOnChildren(potentialParentId,
                        keyImportValue);
                if (foundItemIdByKey.HasValue)
                {
                    if (!targetItemId.HasValue)
                        targetItemId = foundItemIdByKey;
                    else
                    {
                        // key exists on more than one of the parent-keys-children
                        throw new PImportParentAndKeyDuplicateValueInternal(
                            "The Parent- and child key combined does not uniquely identify a specific item. " +
                            $"Parent-key {parentImportValue.ToDisplay()} matches {foundParentIds.Count} items of " +
                            $"which at least two holds a child with value {keyImportValue.ToDisplay()}",
                            parentImportValue, keyImportValue);
                    }
                }
            }
            catch (PImportDuplicateImportValuesOnChildrenInternal)
            {
                // A single parent with two matching children comes out of the tree as its own
                // exception; it is rethrown here with the parent and key values attached.
                throw new PImportParentAndKeyDuplicateValueInternal(
                    "The Parent- and child key combined does not uniquely identify a specific item. " +
                    $"Parent-key {parentImportValue} (id {potentialParentId}) has at least two children with the value {keyImportValue.ToDisplay()}",
                    parentImportValue, keyImportValue);
            }
        }

        return targetItemId;
    }


    /// <summary>
    /// Adds the node to the tree first, which throws on a duplicate id or an unknown parent, and
    /// then to the list. Used only in FlatAndHierarchical mode, where both structures exist.
    /// </summary>
    private int insertNodeInBothTreeAndList(ItemHierarchyTreeNode node)
    {
        throwIfStageMismatch(node.ImportValue);
        _itemHierarchyTree.AddTreeNode(node);
        _itemFlatList.AddKeyImportValue(node.ItemId, node.ParentId, node.ImportValue);
        
        var val = node.ItemId;
        return val;
    }

    /// <summary>
    /// Hierarchical mode only. Returns the immediate child of the given parent that holds the
    /// value, creating it through the delegate if absent. An unknown parent id throws.
    /// </summary>
    public int GetOrCreateItemUnderParentId(int parentId, ImportValue importValue,
        CreateRowAndReturnNodeDelegate createRowAndReturnNode)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.Hierarchical }, nameof(GetOrCreateItemUnderParentId));
        throwIfStageMismatch(importValue);
        
        var val = _itemHierarchyTree.GetOrCreateItemUnderParentId(parentId, importValue, createRowAndReturnNode);
        return val;
    }

    /// <summary>
    /// Hierarchical mode only. Here the stage check runs on the value stored for the item, after
    /// the lookup.
    /// </summary>
    public ImportValue GetImportValueForItemId(int itemId)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.Hierarchical }, nameof(GetImportValueForItemId));
        
        var val = _itemHierarchyTree.GetImportValueForItemId(itemId);
        throwIfStageMismatch(val);
        return val;
    }

    /// <summary>
    /// Hierarchical mode only. Looks only at the immediate children of parentId and returns null
    /// when none of them holds the value.
    /// </summary>
    public int? GetItemForParentIdAndImportValue(int parentId, ImportValue importValue)
    {
        throwIfNotExpectedOperationMode(new() { OperationMode.Hierarchical }, nameof(GetItemForParentIdAndImportValue));
        throwIfStageMismatch(importValue);
        
        var val = _itemHierarchyTree.GetItemIdForImportValueIfExistsOnChildren(parentId, importValue);
        return val;
    }
    
    /// <summary>
    /// Loads the existing rows into the structures the mode uses, building each key from its row
    /// through the key info. In the modes with a tree, a row's parent must already be loaded or be
    /// 0 (the fake root), so rows must come parent before child. A repeated item id throws in
    /// either structure.
    /// </summary>
    public void FillFromPTable(IPTable pTableWithHierarchy)
    {
        foreach (var pRow in pTableWithHierarchy.Rows.Cast<PRow>())
        {
            var key = StandardItemsKeyHelper.GetKeyImportValueFromPRow(pTableWithHierarchy, pRow, _keyInfo);

            switch (_operationMode)
            {
                case OperationMode.Hierarchical:
                    _itemHierarchyTree.AddTreeNode(pRow.ItemID, pRow.ParentID, key);
                    break;
                case OperationMode.Flat:
                    _itemFlatList.AddKeyImportValue(pRow.ItemID, pRow.ParentID, key);
                    break;
                case OperationMode.FlatAndHierarchical:
                    _itemHierarchyTree.AddTreeNode(pRow.ItemID, pRow.ParentID, key);
                    _itemFlatList.AddKeyImportValue(pRow.ItemID, pRow.ParentID, key);
                    break;
                default:
                    throw new Exception($"Unknown {nameof(OperationMode)} '{_operationMode}'");
            }
            throwIfStageMismatch(key);
        }
    }

    /// <summary>
    /// Throws unless the current mode is in the allowed list; the message names the method, the
    /// allowed modes and the actual mode.
    /// </summary>
    private void throwIfNotExpectedOperationMode(List<OperationMode> allowedOperationModes, string methodName)
    {
        if (!allowedOperationModes.Exists(om => om == _operationMode))
        {
            throw new PImportInternalException(
                $"Not allowed to call {methodName} when operation mode is not in " +
                $"{string.Join(", ", allowedOperationModes)}. It was {_operationMode}");
        }
    }

    #endregion

    /// <summary>
    /// Null values return without checks, so absent parent values need no special handling. A
    /// staged key info requires staged values unless it has an id designator, and an unstaged key
    /// info rejects any staged value.
    /// </summary>
    private void throwIfStageMismatch(ImportValue importValue)
    {
        if (importValue is null)
            return;

        if (_keyInfo.HasStageFeature && !importValue.IsStaged && !_keyInfo.HasIdDesignator)
        {
            throw new PImportInternalException(
                $"KeyInfo has StageInfo {_keyInfo.StageInfo} while import value {importValue.ToDisplay()} has not.");

        }

        if (!_keyInfo.HasStageFeature && importValue.IsStaged)
        {
            throw new PImportInternalException(
                $"KeyInfo is not staged, but import value has Stage-info {importValue.Stage}.");
        }
    }
}
