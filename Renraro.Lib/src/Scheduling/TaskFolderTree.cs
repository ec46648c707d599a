/*
 * Arranges a flat list of task folders into a forest. Folders with a null ParentId become root
 * nodes, and all remaining folders are handed to each root's BuildTree. GetTaskFolderNodeById asks
 * the roots in order and returns the first match, and enumeration yields only the root nodes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Represents a tree of task folders.
    /// </summary>
    public class TaskFolderTree :IEnumerable<TaskFolderNode>
    {
        List<TaskFolderNode> rootNodes = new List<TaskFolderNode>();
        
        public TaskFolderTree(List<TaskFolder> taskFolderList)
        {
            // The copy constructor copies references only, so the nodes wrap the caller's
            // TaskFolder objects; only the copy is pruned below.
            List<TaskFolder> clonedTaskFolderList = new List<TaskFolder>(taskFolderList);
            foreach(var rootTaskFolder in taskFolderList.Where(x => x.ParentId == null))
            {
                rootNodes.Add(new TaskFolderNode(rootTaskFolder));
            }
            // Roots are removed before BuildTree runs, and every root receives this same list
            // instance.
            clonedTaskFolderList.RemoveAll(x => x.ParentId == null);
            foreach(var rootNode in rootNodes)
            {
                rootNode.BuildTree(clonedTaskFolderList);
            }         
        }

        public TaskFolderNode GetTaskFolderNodeById(int id)
        {
            foreach (var rootNode in rootNodes)
            {
                var retNode = rootNode.GetTaskFolderNodeById(id);
                if (retNode != null)
                {
                    return retNode;
                }
            }
            // Returns null when no root's subtree contains the id.
            return null;
        }

        public IEnumerator<TaskFolderNode> GetEnumerator()
        {
            return this.rootNodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.rootNodes.GetEnumerator();
        }
    }
}
