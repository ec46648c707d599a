/*
 * Holds one report folder's id, parent link, name and sort order. Instances are built only through
 * the static factories or Clone, because the constructor is private. Two folders are compared
 * field by field through ReportComparisonHelper, with the result given either as a bool or as a
 * thrown exception. DisplayName formats the name for display, with an optional id suffix.
 */
using System;
using Renraro;

namespace Renraro.Report
{
    public class ReportFolder : ICloneable
    {
        /// <summary>
        /// Set only through SetId or the factories, and null until one of them assigns it.
        /// </summary>
        public int? Id { get; private set;}
        /// <summary>
        /// A null parent marks a root folder for ReportFolderTree.
        /// </summary>
        public int? ParentId { get; set;}
        public string Name { get; set;}
        public int? SortOrder { get; set;}

        private ReportFolder()
        {
            initNew();
        }

        private void initNew()
        {
            Id = null;
            ParentId = null;
            Name = null;
            SortOrder = null;
        }
        private void init(int? id, int? parentId, string name, int? sortOrder)
        {
            Id = id;
            ParentId = parentId;
            Name = name;
            SortOrder = sortOrder;
        }
        /// <summary>
        /// The returned folder has every property null.
        /// </summary>
        public static ReportFolder CreateNewUninitialized() 
        {
            return new ReportFolder();
        }
        public static ReportFolder CreateReportFolder(int? id, int? parentId, string name, int? sortOrder)
        {
            var ret = new ReportFolder();
            ret.init(id,parentId,name,sortOrder);
            return ret;
        }
		/// <summary>
		/// Copies all four values into a new instance through init, so the copy equals the source
		/// under IsSameReportFolder.
		/// </summary>
		public object Clone()
        {
            var ret = new ReportFolder();
		    ret.init(Id,ParentId,Name,SortOrder);
            return ret;
        }
        public ReportFolder CloneTaskFolder()
        {
            return (this.Clone() as ReportFolder);
        }
        
        public override string ToString()
        {
            return DisplayName(includeId: true);
        }
        
        /// <summary>
        /// Falls back to the MSG text when Name is null or empty. For example, Name "Sales" with Id
        /// 5 gives "Sales (id: 5)", and with a null Id gives "Sales (id: -)".
        /// </summary>
        public string DisplayName(bool includeId)
        {
            var name = !string.IsNullOrEmpty(Name) ? Name : MSG.ReportFolder_ReportFolderNoName();
            if (includeId)
            {
                var idDesc = Id == null ? "-" : Id.Value.ToString();
                return name + " (id: " + idDesc + ")";    
            }
            else
            {
                return name;        
            }
            
        }
        public void SetId(int? id)
        {
            Id = id;
        }

        /// <summary>
        /// Returns false only for a ReportComparisonException from the checks; any other exception,
        /// such as one caused by a null other, propagates.
        /// </summary>
        public bool IsSameReportFolder(ReportFolder other)
        {
            try
            {
                ThrowExceptionIfNotSameReportFolder(other);
                return true;
            }
            catch (ReportComparisonException)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares Id, ParentId, Name and SortOrder in that order and stops at the first
        /// difference; other must not be null.
        /// </summary>
        public void ThrowExceptionIfNotSameReportFolder(ReportFolder other)
        {
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.Id, other.Id);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.ParentId, other.ParentId);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.Name, other.Name);
            ReportComparisonHelper.ThrowIfValuesAreNotEqual(this.SortOrder, other.SortOrder);
        }
    }
}
