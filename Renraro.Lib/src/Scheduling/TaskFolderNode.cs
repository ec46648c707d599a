/*
 * Builds and searches an in-memory tree of TaskFolder objects that are linked by ParentId. A
 * caller wraps one folder as the root and passes a flat list to BuildTree. Each node takes the
 * folders whose ParentId equals its own Id, wraps them as children and recurses into them. Lookup
 * by Id then walks the finished tree depth-first, and enumerating a node yields only its direct
 * children.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Scheduling
{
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

        /// <summary>
        /// Consumes the list it is given: matched folders are removed before recursing, so each
        /// folder is attached at most once and the list shrinks as the walk goes down. Folders
        /// still left afterwards had no ancestor on this root's path. New children are appended
        /// after any children already present.
        /// </summary>
        public void BuildTree(List<TaskFolder> taskFolderList)
        {
            if (taskFolderList.Count == 0)
            {
                return;
            }

            List<TaskFolder> children = taskFolderList.Where(x => x.ParentId == TaskFolder.Id).ToList();
            taskFolderList.RemoveAll(x => x.ParentId == TaskFolder.Id);

            Children.AddRange(children.Select(x => new TaskFolderNode(x)));

            foreach (TaskFolderNode taskFolderNode in Children)
            {
                taskFolderNode.BuildTree(taskFolderList);
            }
        }

        public TaskFolderNode GetTaskFolderNodeById(int id)
        {
            TaskFolderNode node = getTaskFolderForNodeByIdRecursive(this, id);

            return node;
        }

        /// <summary>
        /// Checks the node itself before its children, so the first match in pre-order wins; null
        /// means no node in this subtree has the Id.
        /// </summary>
        private static TaskFolderNode getTaskFolderForNodeByIdRecursive(TaskFolderNode node, int id)
        {
            if (node.TaskFolder.Id == id)
            {
                return node;
            }

            foreach(TaskFolderNode child in node.Children)
            {
                TaskFolderNode matchingNode = getTaskFolderForNodeByIdRecursive(child, id);
                if (matchingNode != null)
                {
                    return matchingNode;
                }
            }

            return null;
        }

        public override string ToString()
        {
            return string.Format("{0} - Children: {1}", TaskFolder.ToString(), Children.Count);
        }

        public IEnumerator<TaskFolderNode> GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Children.GetEnumerator();
        }
    }
}
