using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.ImporterCommon;
using Renraro.Model.ImporterCommon;
using Renraro.Utils;

namespace Renraro.ImporterStandardItems
{
    /// <summary>
    /// This class stores a tree of items.
    /// The tree is keyed in a way that each child node can be identified from a lookup key (ImportValue).
    /// </summary>
    public class ItemHierarchyTreeNode
    {
        /// <summary>
        /// Node identity: the id of the item this node stands for; a FakeRoot node carries one too,
        /// and it is used as parent id for items created directly under it.
        /// </summary>
        private readonly int _itemId;
        private readonly int _parentId;
        /// <summary>
        /// Set by AddChild, and when a node is created under this node or moved to it, so every
        /// node below the fake root can reach its parent.
        /// </summary>
        private ItemHierarchyTreeNode _parent { get; set; }

        private readonly ImportValue _importValue;
        private readonly ImportValueEqualityComparer _comparer;
        private readonly NodeKind _nodeKind;

        // Using ImportValue as Key in a Dictionary allows us to lookup children by ImportValues
        private readonly Dictionary<ImportValue, ItemHierarchyTreeNode> _children;


        /// <summary>
        /// Keys that occur on more than one child. The first child stays in _children and every id,
        /// including that first one, is listed here, so a lookup must check this map before
        /// _children.
        /// </summary>
        private readonly Dictionary<ImportValue, List<int>> _duplicates;

        public ItemHierarchyTreeNode(int itemId, int parentId, ImportValue importValue,
            ImportValueEqualityComparer comparer,
            NodeKind nodeKind = NodeKind.Normal,
            Dictionary<ImportValue, ItemHierarchyTreeNode> children = null,
            Dictionary<ImportValue, List<int>> duplicates = null)
        {
            _itemId = itemId;
            _parentId = parentId;
            _importValue = importValue;
            _comparer = comparer;
            _nodeKind = nodeKind;
            // Both maps use the same comparer as the rest of the tree, so equality of import
            // values follows the data type and string rules chosen by the caller.
            _children = children ?? new Dictionary<ImportValue, ItemHierarchyTreeNode>(_comparer);
            _duplicates = duplicates ?? new Dictionary<ImportValue, List<int>>(_comparer);
        }

        public int ItemId => _itemId;

        public int ParentId
        {
            get
            {
                // The fake root has no real parent, so asking for one is treated as an internal
                // error instead of returning a meaningless value.
                if (_nodeKind == NodeKind.FakeRoot)
                {
                    throw new PImportInternalException($"Can't retrieve {nameof(ParentId)} for {NodeKind.FakeRoot}");
                }

                return _parentId;
            }
        }

        public ImportValue ImportValue => _importValue;

        /// <summary>
        /// Get or create the item id for a path of import values. 
        /// Each step of the path will represent a child node of the tree.
        /// </summary>
        /// <param name="hierarchicalImportValue"></param>
        /// <param name="createRowAndReturnNode"></param>
        /// <returns></returns>
        public int GetOrCreateItemIdForPath(ImportValue hierarchicalImportValue,
            CreateRowAndReturnNodeDelegate
                createRowAndReturnNode)
        {
            var node = GetOrCreateNodeForPath(hierarchicalImportValue, createRowAndReturnNode);
            int itemId = node._itemId;
            return itemId;
        }

        /// <summary>
        /// Get a node for a path of import values.
        /// The nodes are traversed while iterating and tested for equality with the last import value in the path.
        /// If a node does not exists yet it will be created.
        /// </summary>
        /// <param name="hierarchicalImportValue"></param>
        /// <param name="createRowAndReturnNode"></param>
        /// <returns></returns>
        /// <exception cref="PImportInternalException"></exception>
        public ItemHierarchyTreeNode GetOrCreateNodeForPath(ImportValue hierarchicalImportValue,
            CreateRowAndReturnNodeDelegate
                createRowAndReturnNode)
        {
            // Paths must be hierarchical and non-empty, because the recursive walk takes First()
            // of the list and would throw an unhelpful exception on an empty list.
            validateHierarchical(hierarchicalImportValue);
            if (hierarchicalImportValue.Hierarchy.Count == 0)
            {
                throw new PImportInternalException($"A hierarchical Import Value with at least one element must be supplied");
            }

            var node = getOrCreateNodeForListOfPathElementsRecursive(hierarchicalImportValue,
                hierarchicalImportValue.Hierarchy,
                createRowAndReturnNode);
            return node;
        }

        /// <summary>
        /// Walks one path element per level. For a path [A, B, C] this node resolves A, then A's
        /// node resolves [B, C], and so on until the list is empty.
        /// </summary>
        private ItemHierarchyTreeNode getOrCreateNodeForListOfPathElementsRecursive(ImportValue original,
            List<ImportValue> remainingHierarchy,
            CreateRowAndReturnNodeDelegate
                createRowAndReturnNode)
        {
            var first = remainingHierarchy.First();
            // Ambiguity is checked before existence, so a duplicated key always fails even though
            // _children holds one of its nodes.
            if (_duplicates.ContainsKey(first))
            {
                throwDuplicateOnPathException(original, first);
            }

            if (!_children.ContainsKey(first))
            {
                if (createRowAndReturnNode != null)
                {
                    int parentId = _itemId;
                    var node = createRowAndReturnNode.Invoke(parentId, first, _comparer);
                    // A delegate may decline to create a row by returning null; that is reported
                    // the same way as a missing element.
                    if (node == null)
                    {
                        throwPathElementNotFoundException(original, first);
                    }

                    // The node is keyed by its own import value, so the delegate must return a
                    // node whose value matches first, or the read on the next line will not find
                    // it.
                    _children.Add(node._importValue, node);
                    node._parent = this;
                }
                else
                {
                    throwPathElementNotFoundException(original, first);
                }
            }

            var child = _children[first];
            // Builds a new list on each level, so a path of n elements copies about n²/2 entries;
            // this is only noticeable for deep paths.
            var detailsAfter = remainingHierarchy.Skip(1).ToList();
            var finalChild = detailsAfter.Count != 0
                ? child.getOrCreateNodeForListOfPathElementsRecursive(original, detailsAfter, createRowAndReturnNode)
                : child;
            return finalChild;
        }

        /// <summary>
        /// Get the item id corresponding to a path of import values.
        /// Each step of the path will represent a child node of the tree.
        /// If any node does not exist, null will be returned, no new item will be created.
        /// </summary>
        /// <param name="hierarchicalImportValue"></param>
        /// <returns></returns>
        public int? GetItemIdForPathIfExists(ImportValue hierarchicalImportValue)
        {
            var node = GetNodeForImportValueIfExists(hierarchicalImportValue);
            int? itemId = node?._itemId;
            return itemId;
        }

        /// <summary>
        /// Check if a key-path exists in current _ParentPath.
        /// If it does, then the node that the keyPath belongs to will be moved to a node identified by toParentPathImportValue. 
        /// if it doesnt exists then an item will be created for the KeyPath at that node. (with toParentPathImportValue parent)
        /// </summary>
        /// <param name="keyImportValue"></param>
        /// <param name="parentPathImportValue"></param>
        /// <param name="toParentPathImportValue"></param>
        /// <param name="createRowAndReturnNode"></param>
        /// <param name="assignNewParentIdToItem"></param>
        public void MoveOrCreateItemIdToParentPath(ImportValue keyImportValue,
            ImportValue parentPathImportValue,
            ImportValue toParentPathImportValue,
            CreateRowAndReturnNodeDelegate createRowAndReturnNode,
            AssignNewParentIdToItemDelegate assignNewParentIdToItem
        )
        {
            // When the source and destination parent paths are equal there is nothing to move or
            // create, and the call does nothing.
            if (!_comparer.EqualsNullable(parentPathImportValue, toParentPathImportValue))
            {
                var keyPathImportValue =
                    StandardItemsKeyHelper.AddPathElementToHierarchicalImportValue(parentPathImportValue, keyImportValue,
                        null);

                //Does the node exists that should be moved?
                var nodeToBeMoved = GetNodeForImportValueIfExists(keyPathImportValue);

                //Is the toParentPath supplied?
                //Then we need to get the node it denotes for moving purpose, and create a path if it does not exists.
                //If not supplied then use fake root
                var nodeToBeMovedTo = toParentPathImportValue != null
                    ? GetOrCreateNodeForPath(toParentPathImportValue, createRowAndReturnNode)
                    : getFakeRoot(this);

                // Runs before any change to the tree, so a clash at the destination leaves the
                // tree as it was.
                throwIfChildrenContainsKeyImportValue(nodeToBeMovedTo, keyImportValue, parentPathImportValue,
                    toParentPathImportValue,
                    nodeToBeMoved == null ? OperationKind.CreateNew : OperationKind.MoveExisting);

                if (nodeToBeMoved != null)
                {
                    //Remove the node from it's current parent
                    nodeToBeMoved._parent._children.Remove(keyImportValue);

                    //Clone it and set new parent
                    var clone = nodeToBeMoved.CloneExceptParentId(nodeToBeMovedTo.ItemId);
                    clone._parent = nodeToBeMovedTo;
                    foreach (var movedChild in clone._children.Values)
                    {
                        movedChild._parent = clone;
                    }

                    //Add it to Tree at the new location
                    nodeToBeMovedTo._children.Add(clone._importValue, clone);

                    //Set Reference
                    assignNewParentIdToItem(clone._itemId, nodeToBeMovedTo.ItemId);
                }
                else
                {
                    //If it does not exist - create it for this destination path.
                    var toPath = StandardItemsKeyHelper.AddPathElementToHierarchicalImportValue(
                        toParentPathImportValue,
                        keyImportValue, null);
                    GetOrCreateNodeForPath(toPath, createRowAndReturnNode);
                }
            }
        }

        private static void throwIfChildrenContainsKeyImportValue(ItemHierarchyTreeNode toParentNode,
            ImportValue keyImportValue,
            ImportValue parentPathImportValue,
            ImportValue toParentPathImportValue,
            OperationKind operationKind)
        {
            if (toParentNode._children.ContainsKey(keyImportValue))
            {
                string fromPathReportPart =
                    ImportValue.ToDisplayNullable(parentPathImportValue, "<Root>");
                string toPathReportPart = ImportValue.ToDisplayNullable(toParentPathImportValue, "<Root>");

                // The count includes the item being moved or created: one more than the listed
                // duplicates, or 1 when the key at the destination is unique.
                int dupCount = toParentNode._duplicates.ContainsKey(keyImportValue)
                    ? toParentNode._duplicates[keyImportValue].Count + 1
                    : 1;
                string message = operationKind == OperationKind.MoveExisting
                    ? $"There is already an item at _ToParentPath {toPathReportPart} with Key {keyImportValue}, " +
                      $"so item with _ParentPath {fromPathReportPart} cannot be moved to this destination."
                    : $"There is already an item at _ToParentPath {toPathReportPart} with Key {keyImportValue}, " +
                      $"so item with _ParentPath {fromPathReportPart} cannot be created in this destination.";

                throw new PImportDuplicatePathElementInDatabaseInternal(
                    message,
                    toParentPathImportValue,
                    parentPathImportValue,
                    keyImportValue,
                    dupCount);
            }
        }

        /// <summary>
        /// Follows _parent links upwards, so every node on the way must have its parent set, or the
        /// walk hits a null node.
        /// </summary>
        private ItemHierarchyTreeNode getFakeRoot(ItemHierarchyTreeNode anyNode)
        {
            var fakeRoot = anyNode._nodeKind == NodeKind.FakeRoot ? anyNode : getFakeRoot(anyNode._parent);
            return fakeRoot;
        }

        /// <summary>
        /// This function will go access the tree using the supplied path of import values to return a node.
        /// Import values will be tested for equality.
        /// </summary>
        /// <param name="hierarchicalImportValue"></param>
        /// <returns></returns>
        /// <exception cref="PImportInternalException"></exception>
        public ItemHierarchyTreeNode GetNodeForImportValueIfExists(ImportValue hierarchicalImportValue)
        {
            validateHierarchical(hierarchicalImportValue);
            if (hierarchicalImportValue.Hierarchy.Count == 0)
            {
                throw new PImportInternalException($"A hierarchical Import Value with at least one element must be supplied");
            }

            var node = getNodeForListOfPathElementsIfExists(hierarchicalImportValue, hierarchicalImportValue.Hierarchy);
            return node;
        }

        private ItemHierarchyTreeNode getNodeForListOfPathElementsIfExists(ImportValue original,
            List<ImportValue> remainingHierarchy)
        {
            var first = remainingHierarchy.First();
            // As in the create path, an ambiguous element throws instead of returning null.
            if (_duplicates.ContainsKey(first))
            {
                throwDuplicateOnPathException(original, first);
            }

            //If the previous node does not contain the Import Value then the item does not exist.
            if (!_children.ContainsKey(first))
            {
                return null;
            }

            var child = _children[first];
            var detailsAfter = remainingHierarchy.Skip(1).ToList();
            var finalChild = detailsAfter.Count != 0
                ? child.getNodeForListOfPathElementsIfExists(original, detailsAfter)
                : child;
            return finalChild;
        }
        
        /// <summary>
        /// Get an itemId for an Import Value.
        /// The Item Id will be of an immediate child to the node the method is called from.
        /// Duplicates will be detected and an exception will be thrown if found.
        /// </summary>
        /// <param name="importValue"></param>
        /// <returns></returns>
        public int? GetImmediateChildItemIdForImportValueIfExists(ImportValue importValue)
        {
            validateNotHierarchical(importValue);

            if (_duplicates.ContainsKey(importValue))
            {
                throwDuplicateImportValueOnItemIdException(importValue);
            }

            //If the previous node does not contain the Import Value then the item does not exist.
            if (!_children.ContainsKey(importValue))
            {
                return null;
            }

            var child = _children[importValue];
            int childItemId = child._itemId;
            return childItemId;
        }

        private void throwDuplicateImportValueOnItemIdException(ImportValue importValue)
        {
            var dupItemIds = _duplicates[importValue];

            string message = $"Duplicate value '{importValue}' on children of item id {_itemId}. " +
                             $"There are {dupItemIds.Count} root items with the value {importValue}.";

            throw new PImportDuplicateImportValuesOnChildrenInternal(message,
                _itemId,
                importValue,
                dupItemIds.Count);
        }

        /// <summary>
        /// Expects a delegate that is not null and returns a node; a null result fails on the Add
        /// call.
        /// </summary>
        public int GetOrCreateImmediateItemIdForImportValue(ImportValue importValue,
            CreateRowAndReturnNodeDelegate createRowAndReturnNode)
        {
            int? childItemId = GetImmediateChildItemIdForImportValueIfExists(importValue);
            if (childItemId == null)
            {
                int parentId = _itemId;
                var node = createRowAndReturnNode.Invoke(parentId, importValue, _comparer);
                _children.Add(node._importValue, node);
                node._parent = this;

                childItemId = node._itemId;
            }

            return childItemId.Value;
        }

        /// <summary>
        /// Used for giving helpful Exception messages when errors occur.
        /// </summary>
        private void throwPathElementNotFoundException(ImportValue original, ImportValue firstImportValue)
        {
            var pathList = getImportValuePathFromRoot(this);
            var path = new ImportValue(pathList);

            string message = pathList.Count != 0
                ? $"The key {original} cannot be resolved. The path {path} contains no child matching next path element {firstImportValue}."
                : $"The key {original} cannot be resolved. No items in root matches the first path element {firstImportValue}.";

            throw new PImportPathElementNotFoundInDatabase(message, path, firstImportValue);
        }

        /// <summary>
        /// Used for giving helpful Exception messages when errors occur.
        /// </summary>
        private void throwDuplicateOnPathException(ImportValue original, ImportValue firstImportValue)
        {
            var dupsList = _duplicates[firstImportValue];
            var pathList = getImportValuePathFromRoot(this);
            var path = new ImportValue(pathList);

            string message = pathList.Count != 0
                ? $"The key {original} is ambiguous. There are {dupsList.Count} items on the path {path} with the value {firstImportValue}."
                : $"The first path element of key {original} is ambiguous. There are {dupsList.Count} root items with the value {firstImportValue}.";


            // At top level no path is passed to the exception, so it reports the element as being
            // on the root.
            var path2 = pathList.Count != 0 ? path : null;
            throw new PImportDuplicatePathElementInDatabaseInternal(
                message,
                path2,
                null,
                firstImportValue,
                dupsList.Count);
        }

        private List<ImportValue> getImportValuePathFromRoot(ItemHierarchyTreeNode x)
        {
            var pathList = getPathFromRootInternal(x);
            var path = pathList.Select(node => node._importValue).ToList();
            return path;
        }

        /// <summary>
        /// Builds the path from the top down; the root itself, with no parent, gives no element.
        /// For a node two levels below the root, the result holds [child of root, node].
        /// </summary>
        private static List<ItemHierarchyTreeNode> getPathFromRootInternal(ItemHierarchyTreeNode node)
        {
            List<ItemHierarchyTreeNode> res;
            if (node._parent == null)
            {
                //Root
                res = new List<ItemHierarchyTreeNode>();
            }
            else
            {
                var parent = node._parent;
                res = getPathFromRootInternal(parent);
                res.Add(node);
            }

            return res;
        }

        //Helper functions
        private static void validateHierarchical(ImportValue importValue)
        {
            if (!importValue.IsHierarchical)
                throw new PImportInternalException("A non-hierarchical ImportValue cannot be used!");
        }

        private static void validateNotHierarchical(ImportValue importValue)
        {
            if (importValue.IsHierarchical)
                throw new PImportInternalException("A hierarchical ImportValue cannot be used!");
        }

        //This function is only to be used for building a tree
        //That's also the reason for the name using the word add and not set
        public void AddChild(ItemHierarchyTreeNode child)
        {
            var childImportValue = child._importValue;
            // A first occurrence is stored normally. A later occurrence keeps the first node in
            // _children and records every id in _duplicates, so after three children with the same
            // key the list holds all three ids.
            if (!_children.ContainsKey(childImportValue))
            {
                _children.Add(childImportValue, child);
            }
            else
            {
                if (!_duplicates.ContainsKey(childImportValue))
                {
                    var oldFirst = _children[childImportValue];
                    _duplicates.Add(childImportValue, new List<int> { oldFirst._itemId });
                }

                var dups = _duplicates[childImportValue];
                dups.Add(child._itemId);
            }

            // Duplicates get their parent set too, though they cannot be reached through
            // _children.
            child._parent = this;
        }

        private class InternalChildNotFoundException : Exception
        {
            public InternalChildNotFoundException(string message) : base(message)
            {
            }
        }

        //Make use of this to test the tree.
        public int Count => getCountInternal(this);

        private static int getCountInternal(ItemHierarchyTreeNode itemHierarchyTreeNode)
        {
            // The fake root is not counted as an item, either in Count or in Depth.
            int c = itemHierarchyTreeNode._nodeKind == NodeKind.Normal ? 1 : 0;
            c += itemHierarchyTreeNode._children.Values.Sum(child => getCountInternal(child));
            return c;
        }

        public int Depth => getDepthInternal(this);

        private static int getDepthInternal(ItemHierarchyTreeNode itemHierarchyTreeNode)
        {
            int c = itemHierarchyTreeNode._nodeKind == NodeKind.Normal ? 1 : 0;
            c += itemHierarchyTreeNode._children.Count != 0
                ? itemHierarchyTreeNode._children.Values.Max(child => getDepthInternal(child))
                : 0;
            return c;
        }

        public override string ToString()
        {
            string output = (_nodeKind == NodeKind.FakeRoot ? "FakeRoot" : $"Id: {_itemId}, Parent Id: {_parentId}. Depth: {Depth}") + " " +
                            $"Children [{_children.Values.Count}]: {string.Join(", ", _children.Values.Take(3).Select(c => c._itemId))}"+
                            (_children.Values.Count > 3 ? "..." : "");
            return output;
        }

        private ItemHierarchyTreeNode CloneExceptParentId(int newParentId)
        {
            var clone = new ItemHierarchyTreeNode(_itemId, newParentId, _importValue, _comparer, _nodeKind,
                _children, _duplicates);
            return clone;
        }

        private enum OperationKind
        {
            CreateNew,
            MoveExisting
        }
    }
}
