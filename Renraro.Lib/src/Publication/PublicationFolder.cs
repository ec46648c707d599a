/*
 * Holds publication folders and turns a flat folder list into a tree. A PublicationFolder is
 * created only through its factory methods, copied with Clone, and compared field by field through
 * PublicationComparisonHelper. A mismatch raises PublicationComparisonException, which
 * IsSamePublicationFolder turns into false. PublicationFolderTree takes folders without a ParentId
 * as roots. Each PublicationFolderNode then pulls its children out of the same list the caller
 * passed in and recurses, so building a tree empties that list of every folder it places. The
 * AttachedPublications lists start empty and nothing here fills them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Utils;

namespace Renraro.Publication
{
    public class PublicationFolder : ICloneable
    {
        #region Properties

        public int? Id { get; private set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public int? SortOrder { get; set; }

        #endregion

        #region Constructors and factory methods

        // Default constructor
        private PublicationFolder()
        {
            // The constructor is private, so instances come only from CreateNewUninitialized,
            // CreatePublicationFolder or Clone.
            initNew();
        }


        // Set proper initial values on new objects
        private void initNew()
        {
            Id = null;
            ParentId = null;
            Name = null;
            SortOrder = null;
        }

        /// <summary>
        /// Overwrites all four fields; the factory and Clone both rely on this to set Id, whose
        /// setter is private.
        /// </summary>
        private void init(int? id, int? parentId, string name, int? sortOrder)
        {
            Id = id;
            ParentId = parentId;
            Name = name;
            SortOrder = sortOrder;
        }

        /// <summary>
        /// Creates new empty uninitialized PublicationFolder.
        /// </summary>
        /// <returns>New--not valid--PublicationFolder instance</returns>
        public static PublicationFolder CreateNewUninitialized()
        {
            return new PublicationFolder();
        }

        /// <summary>
        /// Creates new PublicationFolder instance with an id and values from a database or another source.
        /// </summary>
        public static PublicationFolder CreatePublicationFolder(int? id, int? parentId, string name, int? sortOrder)
        {
            var folder = new PublicationFolder();
            folder.init(id, parentId, name, sortOrder);
            return folder;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// All four fields are nullable ints or strings, so the copy shares nothing mutable with
        /// the source.
        /// </summary>
        public object Clone()
        {
            var folder = new PublicationFolder();
            folder.init(Id, ParentId, Name, SortOrder);
            return folder;
        }
        #endregion

        /// <summary>
        /// Clone publication folder object.
        /// </summary>
        public PublicationFolder CloneTaskFolder()
        {
            // Clone always builds a PublicationFolder, so this cast never yields null.
            return Clone() as PublicationFolder;
        }

        public override string ToString()
        {
            return DisplayName(true);
        }

        /// <summary>
        /// Example: Name "Reports" and Id 7 give "Reports (id: 7)"; a null Id gives "Reports (id:
        /// -)"; an empty Name is replaced by the MSG text.
        /// </summary>
        public string DisplayName(bool includeId)
        {
            var name = !string.IsNullOrEmpty(Name) ? Name : MSG.PublicationFolder_PublicationFolderNoName();
            if (includeId)
            {
                var id = (Id == null) ? "-" : Id.Value.ToString();
                return (name + " (id: " + id + ")");
            }
            return name;
        }

        #region Methods to set values
        /// <summary>
        /// The only public way to change Id after creation.
        /// </summary>
        public void SetId(int? id)
        {
            Id = id;
        }
        #endregion

        #region Methods for comparison

        /// <summary>
        /// Both field mismatches and type mismatches raised by the helper arrive as
        /// PublicationComparisonException and become false. other must not be null, since reading
        /// its fields would throw outside the catch.
        /// </summary>
        public bool IsSamePublicationFolder(PublicationFolder other)
        {
            try
            {
                ThrowExceptionIfNotSamePublicationFolder(other);
            }
            catch (PublicationComparisonException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fields are checked in this order, and the first difference throws, so the message names
        /// only that field.
        /// </summary>
        public void ThrowExceptionIfNotSamePublicationFolder(PublicationFolder other)
        {
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(Id, other.Id);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(ParentId, other.ParentId);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(Name, other.Name);
            PublicationComparisonHelper.ThrowIfValuesAreNotEqual(SortOrder, other.SortOrder);
        }
        #endregion

    }

    public class PublicationFolderTree : IEnumerable<PublicationFolderNode>
    {
        public List<PublicationFolderNode> RootNodes { get; private set; }
        public List<Publication> AttachedPublications { get; private set; }

        /// <summary>
        /// The caller's list is modified: roots are removed here and attached descendants are
        /// removed by BuildTree. Folders whose parent is never reached remain in the list and are
        /// left out of the tree.
        /// </summary>
        public PublicationFolderTree(List<PublicationFolder> publicationFolderList)
        {
            RootNodes = new List<PublicationFolderNode>();
            AttachedPublications = new List<Publication>();
            foreach (var publicationFolder in publicationFolderList.Where(x => !x.ParentId.HasValue))
            {
                RootNodes.Add(new PublicationFolderNode(publicationFolder));
            }
            // Roots are removed before building so that no subtree can pick them up again.
            publicationFolderList.RemoveAll(x => !x.ParentId.HasValue);
            foreach (var publicationFolderNode in RootNodes)
            {
                publicationFolderNode.BuildTree(publicationFolderList);
            }
        }

        /// <summary>
        /// Roots are searched in order, each depth first; the first match wins, and null means no
        /// folder has that id.
        /// </summary>
        public PublicationFolderNode GetPublicationFolderNodeById(int id)
        {
            foreach (var publicationFolderNode in RootNodes)
            {
                var node = publicationFolderNode.GetPublicationFolderNodeById(id);
                if (node != null)
                {
                    return node;
                }
            }
            return null;
        }

        #region IEnumerable<PublicationFolderNode> Members

        /// <summary>
        /// Yields only the root nodes, not their descendants.
        /// </summary>
        public IEnumerator<PublicationFolderNode> GetEnumerator()
        {
            return RootNodes.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return RootNodes.GetEnumerator();
        }

        #endregion
    }


    public class PublicationFolderNode : IEnumerable<PublicationFolderNode>
    {
        #region Constructors and factory methods

        public PublicationFolderNode(PublicationFolder publicationFolder)
        {
            PublicationFolder = publicationFolder;
            Children = new List<PublicationFolderNode>();
            AttachedPublications = new List<Publication>();
        }

        #endregion

        #region Properties
        public PublicationFolder PublicationFolder { get; private set; }

        public List<PublicationFolderNode> Children { get; private set; }

        public List<Publication> AttachedPublications { get; private set; }

        #endregion

        public void AddNode(PublicationFolderNode publicationFolderNode)
        {
            Children.Add(publicationFolderNode);
        }

        /// <summary>
        /// Example: A(1, no parent), B(2, parent 1), C(3, parent 2). The constructor leaves {B, C}.
        /// A takes B, leaving {C}. B takes C, leaving {}. C then returns at once because the list
        /// is empty.
        /// </summary>
        public void BuildTree(List<PublicationFolder> publicationFolderList)
        {
            if (publicationFolderList.Count == 0)
            {
                return;
            }
            // ToList is needed because Where is lazy. Without it, the RemoveAll below would empty
            // the query before the children were added.
            var childrenFolders = publicationFolderList.Where(x => x.ParentId == this.PublicationFolder.Id).ToList();
            // Removing claimed folders means each folder is attached to at most one node.
            publicationFolderList.RemoveAll(x => x.ParentId == this.PublicationFolder.Id);
            Children.AddRange(childrenFolders.Select(x => new PublicationFolderNode(x)));

            foreach (var node in Children)
            {
                node.BuildTree(publicationFolderList);
            }
        }

        public PublicationFolderNode GetPublicationFolderNodeById(int id)
        {
            return getPublicationFolderForNodeByIdRecursive(this, id);
        }

        /// <summary>
        /// A pre-order search: the node itself is checked before its children, and the first match
        /// found returns immediately.
        /// </summary>
        private static PublicationFolderNode getPublicationFolderForNodeByIdRecursive(PublicationFolderNode node, int id)
        {
            if (node.PublicationFolder.Id == id)
            {
                return node;
            }
            foreach (var childNode in node.Children)
            {
                var n = getPublicationFolderForNodeByIdRecursive(childNode, id);
                if (n != null)
                {
                    return n;
                }
            }
            return null;
        }

        public override string ToString()
        {
            // Example: "Reports (id: 7) - Children: 2".
            return string.Format("{0} - Children: {1}", PublicationFolder.ToString(), Children.Count);
        }

        #region IEnumerable<PublicationFolderNode> Members

        /// <summary>
        /// Yields direct children only.
        /// </summary>
        public IEnumerator<PublicationFolderNode> GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Children.GetEnumerator();
        }
        #endregion
    }


}
