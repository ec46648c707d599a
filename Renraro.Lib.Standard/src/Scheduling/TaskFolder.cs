/*
 * Holds one folder record: a nullable id, a parent id, a name and a sort order. Instances are
 * built through static factories over a private constructor. Clone copies the four values into a
 * new instance. DisplayName produces a localized fallback label when the name is absent.
 * ThrowExceptionIfNotSameTaskFolder compares the four fields in turn.
 */
using System;
using Renraro.Localization;

namespace Renraro.Scheduling
{
    public class TaskFolder : ICloneable
    {
        /// <summary>
        /// Outside the class, the id can be changed only through SetId.
        /// </summary>
        public int? Id { get; private set; }

        public int? ParentId { get; set; }

        public string Name { get; set; }

        public int? SortOrder { get; set; }

        private TaskFolder()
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

        private void initTask(int? id, int? parentId, string name, int? sortOrder)
        {
            Id = id;
            ParentId = parentId;
            Name = name;
            SortOrder = sortOrder;
        }

        /// <summary>
        /// All four values stay null.
        /// </summary>
        public static TaskFolder CreateNewUninitialized()
        {
            TaskFolder result = new TaskFolder();
            return result;
        }

        public static TaskFolder CreateTaskFolder(int? id, int? parentId, string name, int? sortOrder)
        {
            TaskFolder result = new TaskFolder();
            result.initTask(id, parentId, name, sortOrder);
            return result;
        }

        /// <summary>
        /// The four values are copied as they are. Name is an immutable string, so sharing it
        /// between the two instances is harmless.
        /// </summary>
        public Object Clone()
        {
            TaskFolder result = new TaskFolder();
            result.initTask(this.Id, this.ParentId, this.Name, this.SortOrder);
            return result;
        }

        public TaskFolder CloneTaskFolder()
        {
            return Clone() as TaskFolder;
        }

        public override string ToString()
        {
            return DisplayName(true);
        }

        /* Returns TaskFolder name. If name is null, then 'Root Folder' is returned */
        public string DisplayName(bool includeId)
        {
            string defaultName = LOC.TEXT(LOC.ID.EXPRESSION_ROOT_FOLDER_CALLED);
            // An empty name is treated the same as a null one. For example, with Name null, Id 5
            // and includeId true, the result is the localized root-folder text followed by " (id:
            // 5)".
            string name = !string.IsNullOrEmpty(Name) ? Name : defaultName;

            if (includeId)
            {
                // A null Id is shown as "-".
                string id = !Id.HasValue ? "-" : Id.Value.ToString();
                return name + " (id: " + id + ")";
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

        public bool IsSameTaskFolder(TaskFolder other)
        {
            try
            {
                ThrowExceptionIfNotSameTaskFolder(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares Id, ParentId, Name and SortOrder in that order, and the first unequal pair
        /// stops the check. IsSameTaskFolder returns false only if the exception that escapes is a
        /// TaskComparisonException.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskFolder(TaskFolder other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.Id, other.Id);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.ParentId, other.ParentId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.Name, other.Name);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.SortOrder, other.SortOrder);
        }
    }
}
