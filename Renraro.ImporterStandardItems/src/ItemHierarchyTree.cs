/*
 * Holds items as a parent/child tree under a fake root with item id 0 and parent id -1, plus a map
 * from id to node for direct access to any node. A node can be added only after its parent, so
 * rows must arrive top-down. Path lookups, moves and creation by path go to the root node, while
 * id-based lookups go through the map and throw on an unknown id.
 */
using System.Collections.Generic;
using Renraro.ImporterCommon;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterStandardItems;

public class ItemHierarchyTree
{
    /// <summary>
    /// Every node by item id, including the fake root, so a parent can be found when its child is
    /// added.
    /// </summary>
    private readonly Dictionary<int, ItemHierarchyTreeNode> _idDictionary;
    
    /// <summary>
    /// Items with parent id 0 hang directly under this fake root.
    /// </summary>
    private static readonly int cRootItemId = 0;
    private static readonly int cRootParentId = -1;
    private ItemHierarchyTreeNode _rootNode;
    private readonly ImportValueEqualityComparer _comparer;

    public ItemHierarchyTree(ImportValueEqualityComparer comparer)
    {
        _comparer = comparer;
        // The fake root has no import value and its own kind, which sets it apart from the nodes
        // loaded from rows.
        _rootNode = new ItemHierarchyTreeNode(cRootItemId, cRootParentId, null, _comparer, NodeKind.FakeRoot, null, null);
        
        _idDictionary = new Dictionary<int, ItemHierarchyTreeNode>
        {
            { cRootItemId, _rootNode }
        };
    }

    /// <summary>
    /// Builds a normal node from row values and adds it, with the same checks as the node overload.
    /// </summary>
    public ItemHierarchyTreeNode AddTreeNode(int itemId, int parentId, ImportValue importValue)
    {
        var newNode = new ItemHierarchyTreeNode(itemId,  parentId, importValue, _comparer, NodeKind.Normal, null, null);
        AddTreeNode(newNode);
        
        return newNode;
    }
    
    /// <summary>
    /// Throws on an item id that is already present, or on a parent id that has not been added yet;
    /// otherwise the node is linked as a child of its parent.
    /// </summary>
    public ItemHierarchyTreeNode AddTreeNode(ItemHierarchyTreeNode node)
    {
        var itemId = node.ItemId;
        var parentId = node.ParentId;
        
        if (!_idDictionary.ContainsKey(itemId))
        {
            _idDictionary.Add(itemId, node);
        }
        else
        {
            throw new PImportInternalException(
                $"Item with Id {itemId} cannot be added since it has already been added.");
        }

        if (_idDictionary.ContainsKey(parentId))
        {
            var parentNode = _idDictionary[parentId];
            parentNode.AddChild(node);
        }
        else
        {
            throw new PImportInternalException(
                $"Item with Id {itemId} cannot be added since its parent with id {parentId} has not been added yet.");
        }
        
        return node;
    }
    
    /// <summary>
    /// Resolves the whole path starting at the fake root, creating missing nodes through the
    /// delegate.
    /// </summary>
    public int GetOrCreateItemIdForPath(ImportValue path, CreateRowAndReturnNodeDelegate createRowAndReturnNode)
    {
        var itemId = _rootNode.GetOrCreateItemIdForPath(path, createRowAndReturnNode);
        return itemId;
    }
    
    public int? GetItemIdForPathIfExists(ImportValue path)
    {
        var itemId = _rootNode.GetItemIdForPathIfExists(path);
        return itemId;
    }

    public void MoveOrCreateItemIdToParentPath(ImportValue keyImportValue, ImportValue parentPathImportValue, 
        ImportValue toParentPathImportValue, CreateRowAndReturnNodeDelegate createRowAndReturnNode, 
        AssignNewParentIdToItemDelegate assignNewParentIdToItem)
    {
        _rootNode.MoveOrCreateItemIdToParentPath(keyImportValue, parentPathImportValue, toParentPathImportValue,
            createRowAndReturnNode, assignNewParentIdToItem);
    }

    /// <summary>
    /// The parent id must exist; the parent node then finds or creates the matching immediate
    /// child.
    /// </summary>
    public int GetOrCreateItemUnderParentId(int parentId, ImportValue importValue, CreateRowAndReturnNodeDelegate createRowAndReturnNode)
    {
        var node = getNodeForItemIdThrowIfNotExists(parentId);
        var itemId = node.GetOrCreateImmediateItemIdForImportValue(importValue, createRowAndReturnNode);
        return itemId;
    }

    /// <summary>
    /// Searches only the immediate children of itemId and returns null if none of them matches.
    /// </summary>
    public int? GetItemIdForImportValueIfExistsOnChildren(int itemId, ImportValue importValueOnChild)
    {
        var node = getNodeForItemIdThrowIfNotExists(itemId);
        var foundItemIdByImportValue = node.GetImmediateChildItemIdForImportValueIfExists(importValueOnChild);
        return foundItemIdByImportValue;
    }

    public ImportValue GetImportValueForItemId(int itemId)
    {
        var node = getNodeForItemIdThrowIfNotExists(itemId);
        var importValue = node.ImportValue;
        return importValue;
    }

    /// <summary>
    /// Unknown ids raise the import's item-id-does-not-exist exception, which carries the id.
    /// </summary>
    private ItemHierarchyTreeNode getNodeForItemIdThrowIfNotExists(int itemId)
    {
        if (!_idDictionary.ContainsKey(itemId))
        {
            throw new PImportItemIdDoesNotExistExceptionInternal($"Item Id {itemId} does not exist", itemId);
        }

        var node = _idDictionary[itemId];
        return node;
    }
    
    /// <summary>
    /// Taken from the root node's own count.
    /// </summary>
    public int Count
    {
        get
        {
            var count = _rootNode.Count;    
            return count;
        }
    }

    public int Depth
    {
        get
        {
            var depth = _rootNode.Depth;
            return depth;
        }
    }

    public override string ToString()
    {
        var str = $"Nodes: {Count} Depth: {Depth}";
        return str;
    }
}
