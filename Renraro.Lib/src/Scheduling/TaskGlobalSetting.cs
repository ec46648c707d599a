/*
 * Holds the scheduler's global settings as an optional database Id plus an entry list keyed by
 * TaskGlobalSettingType. Instances come only from the static factories or Clone, and all of them
 * go through the private constructor, which first fills in default entries. The factory taking an
 * Id and Clone then replace those defaults. Reads go either raw through GetSettingValue or through
 * GetSettingValueProtected, which substitutes defaults and applies minimums.
 */
using System;

namespace Renraro.Scheduling
{
    public class TaskGlobalSetting : ICloneable
    {
        public int? Id { get; private set; }
        public TaskGlobalSettingEntryList TaskGlobalSettingsEntryList { get; private set; }

        TaskGlobalSetting()
        {
            initToDefaults();
        }

        private void initToDefaults()
        {
            this.Id = null;
            TaskGlobalSettingsEntryList = Renraro.Scheduling.TaskGlobalSettingEntryList.CreateWithDefaultSettings();
        }

        /// <summary>
        /// Overwrites whatever the constructor set. A non-null list is stored as the result of
        /// CloneTaskGlobalSettingEntryList, not as the passed reference. A null list leaves the
        /// entry list null, so later Get and Set calls on this instance throw
        /// NullReferenceException.
        /// </summary>
        private void initTaskGlobalSetting(int? id, TaskGlobalSettingEntryList taskGlobalSettingEntryList)
        {
            this.Id = id;
            TaskGlobalSettingsEntryList = taskGlobalSettingEntryList != null ?
                                  taskGlobalSettingEntryList.CloneTaskGlobalSettingEntryList() :
                                  null;
        }

        public static TaskGlobalSetting CreateTaskGlobalSettingWithDefaults()
        {
            TaskGlobalSetting taskGlobalSetting = new TaskGlobalSetting();

            return taskGlobalSetting;
        }

        public static TaskGlobalSetting CreateTaskGlobalSetting(int id, TaskGlobalSettingEntryList taskGlobalSettingEntryList)
        {
            TaskGlobalSetting taskGlobalSetting = new TaskGlobalSetting();
            taskGlobalSetting.initTaskGlobalSetting(id, taskGlobalSettingEntryList);

            return taskGlobalSetting;
        }

        public void ThrowExceptionIfNotSameTaskGlobalSetting(TaskGlobalSetting other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Id, other.Id);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(TaskGlobalSettingsEntryList, other.TaskGlobalSettingsEntryList);
        }

        /// <summary>
        /// Only TaskComparisonException is turned into false; other exceptions propagate, such as
        /// the NullReferenceException that a null other causes.
        /// </summary>
        public bool IsSameTaskGlobalSetting(TaskGlobalSetting other)
        {
            try
            {
                ThrowExceptionIfNotSameTaskGlobalSetting(other);
                return true;
            }
            catch (TaskComparisonException ex)
            {
                return false;
            }
        }

        public void SetSettingValue(TaskGlobalSettingType taskGlobalSettingType, object value)
        {
            TaskGlobalSettingsEntryList.SetValue(taskGlobalSettingType, value);
        }

        // You should generally use GetSettingValueProtectd instead, unless you need the actual value in the database such as then editing settings
        public object GetSettingValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            return TaskGlobalSettingsEntryList.GetValue(taskGlobalSettingType);
        }

        /// <summary>
        /// A null value for a non-nullable type first becomes that type's default, and then any int
        /// minimum is enforced. With a minimum of 5, a stored 2 is returned as 5 and a stored 7
        /// stays 7. For a type that has a minimum, the value must be a boxed int, or the cast
        /// throws InvalidCastException. A null that survives the first step skips the minimum
        /// check.
        /// </summary>
        public object GetSettingValueProtected(TaskGlobalSettingType taskGlobalSettingType)
        {
            object value = GetSettingValue(taskGlobalSettingType);

            if (value == null && !ScheduleConstants.IsNullable(taskGlobalSettingType))
            {
                value = ScheduleConstants.GetDefaultValue(taskGlobalSettingType);
            }

            int? minValue = ScheduleConstants.GetMinValue(taskGlobalSettingType);
            if (minValue != null && value != null)
            {
                int minValueNonNullable = (int)minValue;
                if ((int)value < minValueNonNullable)
                {
                    value = minValueNonNullable;
                }
            }

            return value;
        }

        /// <summary>
        /// Goes through initTaskGlobalSetting, so the clone keeps the same Id and takes its entry
        /// list from CloneTaskGlobalSettingEntryList.
        /// </summary>
        public object Clone()
        {
            TaskGlobalSetting clone = new TaskGlobalSetting();
            clone.initTaskGlobalSetting(this.Id, this.TaskGlobalSettingsEntryList);

            return clone;
        }

        public TaskGlobalSetting CloneTaskGlobalSetting()
        {
            return Clone() as TaskGlobalSetting;
        }

        public void SetId(int? id)
        {
            this.Id = id;
        }
    }

}
