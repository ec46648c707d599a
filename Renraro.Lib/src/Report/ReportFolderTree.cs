/*
 * Turns a flat list of folders into a forest by parent id. The constructor makes a node for every
 * folder with no parent, then each root's BuildTree recursively pulls its children out of the
 * shared list. Because the list is consumed as the tree is built, each folder is attached at most
 * once. GetReportFolderNodeById then searches the finished nodes, and enumerating a tree or a node
 * yields only its direct level.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Report
{
    public class ReportFolderTree : IEnumerable<ReportFolderNode>
    {
        public List<ReportFolderNode> RootNodes { get; private set; }
        public List<Report> AttachedReports { get; private set; }
        
        /// <summary>
        /// The caller's list is changed: every attached folder is removed from it, and folders
        /// whose parent id matches no attached folder remain in it afterwards. For example, with
        /// folders 1 (no parent), 2 (parent 1) and 3 (parent 2), the list ends empty and the tree
        /// is 1 → 2 → 3.
        /// </summary>
        public ReportFolderTree(List<ReportFolder> reportFolderList)
        {
            AttachedReports = new List<Report>();
            RootNodes = new List<ReportFolderNode>();
            
            foreach (var folder in reportFolderList.Where(x=>x.ParentId == null))
            {
                RootNodes.Add(new ReportFolderNode(folder));
            }

            // Removing the roots first leaves only folders that still need a parent, so
            // BuildTree's matching and its empty-list stop apply to those alone.
            reportFolderList.RemoveAll(x => x.ParentId == null);

            foreach (var rootNode in RootNodes)
            {
                rootNode.BuildTree(reportFolderList);
            }
        }

        /// <summary>
        /// Searches the roots in order and returns the first match, or null when no node has that
        /// id.
        /// </summary>
        public ReportFolderNode GetReportFolderNodeById(int id)
        {
            foreach (var rootNode in RootNodes)
            {
                ReportFolderNode node = rootNode.GetReportFolderNodeById(id);
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Yields the root nodes only; deeper levels are reached through each node's own
        /// enumeration or Children.
        /// </summary>
        public IEnumerator<ReportFolderNode> GetEnumerator()
        {
            return RootNodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return RootNodes.GetEnumerator();
        }
    }

    public class ReportFolderNode : IEnumerable<ReportFolderNode>
    {
        public ReportFolder ReportFolder { get; private set; }
        public List<Report> AttachedReports { get; private set; }
        public List<ReportFolderNode> Children { get; private set; }
        
        public ReportFolderNode(ReportFolder reportFolder)
        {
            this.ReportFolder = reportFolder;
            Children = new List<ReportFolderNode>();
            AttachedReports = new List<Report>();
        }

        public void AddNode(ReportFolderNode reportFolderNode)
        {
            Children.Add(reportFolderNode);
        }

        /// <summary>
        /// Moves the folders whose ParentId equals this folder's Id out of the list and into new
        /// child nodes, then recurses into every child with the shrunken list, including children
        /// added earlier with AddNode. Returns at once when the list is empty, which ends the
        /// recursion once every folder is placed.
        /// </summary>
        public void BuildTree(List<ReportFolder> reportFolderList)
        {
            if(reportFolderList.Count == 0)
            {
                return;
            }

            var children = reportFolderList.Where(x => x.ParentId == this.ReportFolder.Id).ToList();

            reportFolderList.RemoveAll(x => x.ParentId == this.ReportFolder.Id);

            Children.AddRange(children.Select(x => new ReportFolderNode(x)));

            foreach (var child in Children)
            {
                child.BuildTree(reportFolderList);
            }
        }

        public ReportFolderNode GetReportFolderNodeById(int id)
        {
            return getReportFolderForNodeByIdRecursive(this, id);
        }

        /// <summary>
        /// Checks the node itself before its children, so the search is pre-order and depth first;
        /// a folder with a null Id never matches.
        /// </summary>
        private static ReportFolderNode getReportFolderForNodeByIdRecursive(ReportFolderNode node, int id)
        {
            if(node.ReportFolder.Id == id)
            {
                return node;
            }

            foreach (var child in node.Children)
            {
                ReportFolderNode childNode = getReportFolderForNodeByIdRecursive(child, id);
                if (childNode != null)
                {
                    return childNode;
                }
            }

            return null;
        }
        
        public override string ToString()
        {
            return string.Format("{0} - Children: {1}", this.ReportFolder.ToString(), this.Children.Count);            
        }

        /// <summary>
        /// Yields direct children only, not the whole subtree.
        /// </summary>
        public IEnumerator<ReportFolderNode> GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Children.GetEnumerator();
        }

    }
}
