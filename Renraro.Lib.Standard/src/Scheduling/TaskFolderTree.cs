using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Scheduling
{
    /*
     *  Sample usage:
     * 
     *  ** Iterate all elements
     *  TaskFolderTree taskFolderTree = ... // From database
     *  foreach (TaskFolderNode node in taskFolderTree) {
     *      TaskFolder taskFolder = node.TaskFolder;
     *      // Handle task folder
     *      foreach (TaskFolderNode nodeChild in node) {
     *          TaskFolder taskFolderChild = nodeChild.TaskFolder;
     *      }
     *  }
     * 
     *  ** Iterate starting from a specific node. This is useful to pupulate a control as the user browses the folder tree.
     *  TaskFolderNode selectedfolder = taskFolderTree.GetTaskFolderNodeById(SelectedFolderId);
     *  foreach (TaskFolderNode nodeChild in selectedfolder) {
     *      TaskFolder taskFolderChild = nodeChild.TaskFolder;
     *      // Populate folders
     *  }
     */

    public class TaskFolderTree : IEnumerable<TaskFolderNode>
    {
        private List<TaskFolderNode> rootNodes = new List<TaskFolderNode>();

        public TaskFolderTree(List<TaskFolder> taskFolderList)
        {
            // Copied so the removals below and in BuildTree never change the caller's list.
            List<TaskFolder> taskFolders = taskFolderList.ToList();      // using ToList clones a new list;

            // Find all parent folders, then call BuildTree for each
            foreach (TaskFolder taskFolder in taskFolders.Where(x => x.ParentId == null))
            {
                // Every folder with a null ParentId becomes a separate root; there may be several
                // or none.
                rootNodes.Add(new TaskFolderNode(taskFolder));
            }

            // Remove all nodes that have no parent
            taskFolders.RemoveAll(x => x.ParentId == null);

            // Recursively Build tree
            foreach (TaskFolderNode rootNode in rootNodes)
            {
                // All roots share one working list; each folder is attached at most once because
                // BuildTree removes it when claimed.
                rootNode.BuildTree(taskFolders);
            }
        }

        /// <summary>
        /// Get TaskFolderNode and all children from a specific id
        /// </summary>
        /// <param name="id">TaskFolder Id</param>
        /// <returns>TaskFolderNode or null</returns>
        public TaskFolderNode GetTaskFolderNodeById(int id)
        {
            // Searches roots in order and returns the first match, so a duplicated Id resolves to
            // the earliest one found.
            foreach (TaskFolderNode rootNode in rootNodes)
            {
                TaskFolderNode taskFolderNode = rootNode.GetTaskFolderNodeById(id);
                if (taskFolderNode != null)
                {
                    return taskFolderNode;
                }
            }
                
            // Folders whose parent is absent are never linked into the tree and so are not found
            // here either.
            return null;
        }

        public IEnumerator<TaskFolderNode> GetEnumerator()
        {
            return rootNodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return rootNodes.GetEnumerator();
        }
    }

    public class TaskFolderNode : IEnumerable<TaskFolderNode>
    {
        public TaskFolder TaskFolder { get; private set; }

        public List<TaskFolderNode> Children { get; private set; }

        public TaskFolderNode(TaskFolder taskFolder)
        {
            TaskFolder = taskFolder;

            Children = new List<TaskFolderNode>();
        }

        public void AddNode(TaskFolderNode taskFolderNode)
        {
            Children.Add(taskFolderNode);
        }

        public void BuildTree(List<TaskFolder> taskFolderList)
        {
            // Once every folder is attached there is nothing left to match, which ends the
            // recursion early.
            if (taskFolderList.Count == 0)
            {
                return;     // We are finished 
            }

            // Matching uses lifted int? equality, so a null Id matches only a null ParentId.
            List<TaskFolder> removeList = taskFolderList.Where(x => x.ParentId == TaskFolder.Id).ToList();
            // Removing claimed children before recursing keeps each folder in exactly one place
            // and stops a parent cycle from recursing forever.
            taskFolderList.RemoveAll(x => x.ParentId == TaskFolder.Id);

            Children.AddRange(removeList.Select(x => new TaskFolderNode(x)));
          
            // Loops over all Children, including any added before through AddNode.
            foreach (TaskFolderNode child in Children)
            {
                child.BuildTree(taskFolderList);
            }
        }

        /// <summary>
        /// Get TaskFolderNode and all children from a specific id
        /// </summary>
        /// <param name="id">TaskFolder Id</param>
        /// <returns>TaskFolderNode or null</returns>
        public TaskFolderNode GetTaskFolderNodeById(int id)
        {
            return getTaskFolderForNodeByIdRecursive(this, id);
        }

        private static TaskFolderNode getTaskFolderForNodeByIdRecursive(TaskFolderNode node, int id)
        {
            // Compares int? with int, so a folder without Id never matches.
            if (node.TaskFolder.Id == id)
            {
                return node;
            }

            // Depth-first search; the first child subtree containing the Id wins.
            foreach (TaskFolderNode childNode in node.Children)
            {
                TaskFolderNode taskFolderNode = getTaskFolderForNodeByIdRecursive(childNode, id);
                if (taskFolderNode != null)
                {
                    return taskFolderNode;
                }
            }
        
            return null;
        }

        public override string ToString()
        {
            return string.Format("{0} - Children: {1}", this.TaskFolder.ToString(), this.Children.Count);
        }

        public IEnumerator<TaskFolderNode> GetEnumerator()
        {
            // Enumerating a node yields only its direct children, not deeper descendants.
            return Children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Children.GetEnumerator();
        }
    }
}
