/*
 * Models a task folder as four plain values (id, parent id, name, sort order), created only
 * through static factories because the constructor is private. Clone copies the four values into a
 * fresh instance. The comparison methods check the values field by field, and DisplayName turns
 * them into a label.
 */
using System;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Represents a task folder. Is used as a static data model when operating on TaskFolders.
    /// </summary>
    public class TaskFolder : ICloneable
    {
        /// <summary>
        /// The setter is private, so after creation the id changes only through SetId.
        /// </summary>
        public int? Id { get; private set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public int? SortOrder { get; set; }

        /// <summary>
        /// Leaves every field null; CreateTaskFolder and Clone then overwrite them through
        /// initTask.
        /// </summary>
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

        public static TaskFolder CreateNewUninitialized()
        {
            return new TaskFolder();
        }
        
        public static TaskFolder CreateTaskFolder(int? id, int? parentId, string name, int? sortOrder)
        {
            TaskFolder task = new TaskFolder();
            task.initTask(id, parentId, name, sortOrder);
            return task;
        }

        public object Clone()
        {
            TaskFolder clonedTask = new TaskFolder();
            clonedTask.initTask(this.Id, this.ParentId, this.Name, this.SortOrder);
            return clonedTask;
        }

        public TaskFolder CloneTaskFolder()
        {
            return this.Clone() as TaskFolder;
        }

        public override string ToString()
        {
            return DisplayName(true);
        }
        
        public string DisplayName(bool includeId)
        {
            // An empty or null Name falls back to the text from MSG.TaskFolder_NoName().
            var nameToInclude = !String.IsNullOrEmpty(this.Name) ? this.Name : MSG.TaskFolder_NoName();
            if (!includeId)
            {
                return nameToInclude;
            }
            // For example, Name "Reports" with Id 12 gives "Reports (id: 12)", and with no Id it
            // gives "Reports (id: -)".
            var idToInclude = !this.Id.HasValue ? "-" : this.Id.Value.ToString();
            return nameToInclude + " (id: " + idToInclude + ")";
        }

        public void SetId(int? id)
        {
            Id = id;
        }

        /// <summary>
        /// Returns false only when a TaskComparisonException is raised; any other exception
        /// propagates.
        /// </summary>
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
        /// Compares Id, ParentId, Name and SortOrder in that order, stopping at the first helper
        /// call that throws. The other folder must not be null, since reading other.Id would then
        /// throw NullReferenceException, which IsSameTaskFolder does not catch.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskFolder(TaskFolder other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Id, other.Id);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(ParentId, other.ParentId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Name, other.Name);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(SortOrder, other.SortOrder);
        }
    }
}
