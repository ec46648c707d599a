/*
 * Builds a forest from child–parent pairs and flattens it into one depth-first list, in which each
 * node precedes its subtree and siblings sort by order, then by name. AddNodeDetails fills four
 * dictionaries keyed by ID, and GetAllIDsOrdered finds the roots and then recurses through the
 * children lists. An ID that only ever appears as a parent is never output itself; its children
 * become roots.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;

namespace Renraro.Data
{
    /// <summary>
    /// Supplies sorted (indexed) ids of a TreeList, ordering first by Order and then by Name, within the tree hierarchy.
    /// </summary>
    public class TreeListOrderer
    {
        private readonly SortedDictionary<int, List<int>> idToChildren = new SortedDictionary<int, List<int>>();
        private readonly SortedDictionary<int, string> idToName = new SortedDictionary<int, string>();
        private readonly SortedDictionary<int, int> idToOrder = new SortedDictionary<int, int>();
        private readonly SortedDictionary<int, int> idToParentID = new SortedDictionary<int, int>();

        /// <summary>
        /// Adds node details for ID, parentID, name and order.
        /// </summary>
        /// <param name="childID"></param>
        /// <param name="parentID"></param>
        /// <param name="name"></param>
        /// <param name="order"></param>
        public void AddNodeDetails(int childID, int parentID, string name = "", int order = 0)
        {
            // Only the first parent given for a child is kept; later calls do not change it.
            if (!idToParentID.ContainsKey(childID))
                idToParentID.Add(childID, parentID);
            // Both IDs get a children list and a default name and order, so the dictionary lookups
            // in orderIDs and getAllIDsOf always find an entry.
            enterID(parentID);
            enterID(childID);
            idToName[childID] = name;
            idToOrder[childID] = order;
            addParentChildRelation(parentID, childID);
        }

        /// <summary>
        /// Returns the sorted list of all IDs.
        /// </summary>
        public IEnumerable<int> GetAllIDsOrdered()
        {
            return getAllIDsOf(getRootIDsOrdered());
        }

        private IEnumerable<int> getRootIDsOrdered()
        {
            // A root is a child whose parent is never itself a child. For the pairs (2,1) and
            // (3,2), only 2 qualifies. If the IDs only form cycles, nothing qualifies and the
            // result is empty.
            var pIDNodes = new List<int>(); // root IDs
            foreach (int id in idToParentID.Keys)
            {
                int parentID = idToParentID[id];
                if (!idToParentID.ContainsKey(parentID))
                    pIDNodes.Add(id);
            }
            return orderIDs(pIDNodes);
        }

        private void enterID(int id)
        {
            if (idToChildren.ContainsKey(id)) return;

            idToChildren.Add(id, new List<int>());
            idToName.Add(id, "");
            idToOrder.Add(id, 0);
        }

        private void addParentChildRelation(int parentID, int childID)
        {
            if (!idToChildren[parentID].Contains(childID))
                idToChildren[parentID].Add(childID);
        }

        /// <summary>
        /// This is a pre-order walk: each ID is followed by all of its descendants before its next
        /// sibling.
        /// </summary>
        private IEnumerable<int> getAllIDsOf(IEnumerable<int> ids)
        {
            var allIds = new List<int>();
            foreach (int id in orderIDs(ids))
            {
                allIds.Add(id);
                allIds.AddRange(getAllIDsOf(idToChildren[id]));
            }
            return allIds;
        }

        private IEnumerable<int> orderIDs(IEnumerable<int> ids)
        {
            // OrderBy is stable, so IDs that tie on both order and name keep their incoming order.
            return ids.OrderBy(i => idToOrder[i]).ThenBy(i => idToName[i]);
        }
    }
}
