using System.Collections.Generic;

namespace Renraro.Tree
{
    public static class TreeNodeHelper
    {
        /// <summary>
        /// Converts the given flat list to it's tree representation using the ParentId value that must be set.
        /// Note that this method will set it's Children property, so that there is no need to do so before calling this method.
        /// </summary>
        public static IList<T> ConvertToTree<T>(this IEnumerable<T> flatNodeList, TreeConvertMode mode = TreeConvertMode.Normal) where T : class, ITreeNode<T>
        {
            // Ids must be unique, since a duplicate makes Dictionary.Add throw. Children lists are
            // reset here, so any earlier children are dropped.
            var idToCategoryMapping = new Dictionary<int, T>();
            foreach (var obj in flatNodeList)
            {
                idToCategoryMapping.Add(obj.Id, obj);
                obj.Children = new List<T>();
            }

            var resultTree = new List<T>();
            // The input is enumerated twice and must yield the same objects both times. ParentId 0
            // marks a root.
            foreach (var obj in flatNodeList)
            {
                if (obj.ParentId == 0)
                {
                    resultTree.Add(obj); //Root node
                    continue;
                }

                // In any other mode the node is left out of the result, together with its subtree.
                if (!idToCategoryMapping.ContainsKey(obj.ParentId))
                {
                    // This condition happens when the parent node is not yet loaded due to paging or the parent
                    // is not existing because it's a link in another master data repository.
                    if (mode == TreeConvertMode.AddNodesWithMissingParent)
                    {
                        resultTree.Add(obj);
                        continue;
                    }
                    // If ignore, don't do anything
                }
                else
                {
                    obj.ParentId = obj.ParentId;

                    var parent = idToCategoryMapping[obj.ParentId];
                    parent.Children.Add(obj);
                }
            }
            return resultTree;
        }
    }
}
