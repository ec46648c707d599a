/*
 * Keeps the scheduler's global settings as a dictionary from TaskGlobalSettingType to a boxed
 * value, wrapped by TaskGlobalSetting, which adds a nullable id. Every value passes through
 * cloneValue on its way into and out of the dictionary. cloneValue serializes the value to text
 * and parses it back, so the same per-setting switch defines the storable type and performs the
 * copy. A new entry list is always seeded with the defaults from ScheduleConstants for eight
 * setting types. XML input then overlays only the settings it names, so settings missing from the
 * XML keep their defaults. AsXDocument writes one Setting element, with a Name and a Value, for
 * each key except None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Renraro.Utils;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Pairs an optional id with an entry list. Reads and writes are forwarded to the list.
    /// </summary>
    public class TaskGlobalSetting : ICloneable
    {
        public int? Id { get; private set; }

        public TaskGlobalSettingEntryList TaskGlobalSettingsEntryList { get; private set; }

        /// <summary>
        /// Every factory starts from a default-seeded list. The non-default paths then replace it
        /// in initTaskGlobalSetting.
        /// </summary>
        private TaskGlobalSetting()
        {
            initToDefaults();
        }

        private void initToDefaults()
        {
            Id = null;
            TaskGlobalSettingsEntryList = TaskGlobalSettingEntryList.CreateWithDefaultSettings();
        }

        private void initTaskGlobalSetting(int? id, TaskGlobalSettingEntryList taskGlobalSettingEntryList)
        {
            Id = id;
            // Stores a copy so that later changes to the caller's list do not affect this setting.
            // A null argument leaves the property null.
            TaskGlobalSettingsEntryList = taskGlobalSettingEntryList != null ? taskGlobalSettingEntryList.CloneTaskGlobalSettingEntryList() : null;
        }

        public static TaskGlobalSetting CreateTaskGlobalSettingWithDefaults()
        {
            TaskGlobalSetting result = new TaskGlobalSetting();
            return result;
        }

        public static TaskGlobalSetting CreateTaskGlobalSetting(int id, TaskGlobalSettingEntryList taskGlobalSettingEntryList)
        {
            TaskGlobalSetting result = new TaskGlobalSetting();
            result.initTaskGlobalSetting(id, taskGlobalSettingEntryList);
            return result;
        }

        /// <summary>
        /// Checks the id first, then the entry list, through the same helper.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskGlobalSetting(TaskGlobalSetting other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.Id, other.Id);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.TaskGlobalSettingsEntryList, other.TaskGlobalSettingsEntryList);
        }

        public bool IsSameTaskGlobalSetting(TaskGlobalSetting other)
        {
            try
            {
                ThrowExceptionIfNotSameTaskGlobalSetting(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }

        public void SetSettingValue(TaskGlobalSettingType taskGlobalSettingType, object value)
        {
            TaskGlobalSettingsEntryList.SetValue(taskGlobalSettingType, value);
        }

        public object GetSettingValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            return TaskGlobalSettingsEntryList.GetValue(taskGlobalSettingType);
        }

        /// <summary>
        /// Substitutes the default when a non-nullable setting is null, then raises the value to
        /// its minimum if ScheduleConstants defines one. For example, with a minimum of 10 a stored
        /// 3 is returned as 10. A null nullable value skips the minimum check. Any setting that has
        /// a minimum is assumed to hold a boxed int, because of the cast below.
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
                int minimum = minValue.Value;
                int valueNumber = (int)value;
                if (valueNumber < minimum)
                {
                    value = minimum;
                }
            }
            return value;
        }

        public object Clone()
        {
            // The list copy happens in initTaskGlobalSetting. The default list built by the
            // constructor is replaced.
            TaskGlobalSetting result = new TaskGlobalSetting();
            result.initTaskGlobalSetting(this.Id, this.TaskGlobalSettingsEntryList);
            return result;
        }

        public TaskGlobalSetting CloneTaskGlobalSetting()
        {
            TaskGlobalSetting result = Clone() as TaskGlobalSetting;
            return result;
        }

        public void SetId(int? id)
        {
            Id = id;
        }
    }

    public class TaskGlobalSettingEntryList : ICloneable
    {
        /// <summary>
        /// Values are boxed: a LogLevel, an int? or a Guid?, depending on the key, as fixed by
        /// serializeValue and deserializeValue.
        /// </summary>
        private System.Collections.Generic.Dictionary<TaskGlobalSettingType, object> dictionary;

        private TaskGlobalSettingEntryList()
        {
            initToDefaults();
        }

        private void initToDefaults()
        {
            // Each seeded key must also have a case in serializeValue and deserializeValue.
            // Otherwise the first SetValue, GetValue or Clone that touches it throws
            // TaskSerializationException.
            dictionary = new System.Collections.Generic.Dictionary<TaskGlobalSettingType, object>();
            // ----- NOW SEED ALL SETTINGS -----

            addDictionaryEntry(TaskGlobalSettingType.Log_MasterLogLevel);
            addDictionaryEntry(TaskGlobalSettingType.FlushLog_TimeBetweenFlush);
            addDictionaryEntry(TaskGlobalSettingType.Schedule_TimeBetweenCheck);
            addDictionaryEntry(TaskGlobalSettingType.Client_ShowLogWhenOpeningSchedulerDialog);
            addDictionaryEntry(TaskGlobalSettingType.Client_EnableAutoRefreshWhenOpeningSchedulerDialog);
            addDictionaryEntry(TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh);
            addDictionaryEntry(TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch);
            addDictionaryEntry(TaskGlobalSettingType.Email_SmtpServerId);
        }

        /// <summary>
        /// The default is stored as returned, without cloneValue. Dictionary.Add throws
        /// ArgumentException if the same type is seeded twice.
        /// </summary>
        private void addDictionaryEntry(TaskGlobalSettingType taskGlobalSettingType)
        {
            object value = ScheduleConstants.GetDefaultValue(taskGlobalSettingType);
            dictionary.Add(taskGlobalSettingType, value);
        }

        public static TaskGlobalSettingEntryList CreateFromXmlString(string taskGlobalSettingEntryList)
        {
            return CreateFromXDocument(XDocument.Parse(taskGlobalSettingEntryList));
        }

        /// <summary>
        /// The result starts with all defaults, and initFromXDocument then overwrites only the
        /// settings present in the document.
        /// </summary>
        public static TaskGlobalSettingEntryList CreateFromXDocument(XDocument taskGlobalSettingsXDocument)
        {
            TaskGlobalSettingEntryList result = new TaskGlobalSettingEntryList();
            result.initFromXDocument(taskGlobalSettingsXDocument);

            return result;
        }

        public static TaskGlobalSettingEntryList CreateWithDefaultSettings()
        {
            TaskGlobalSettingEntryList result = new TaskGlobalSettingEntryList();
            return result;
        }

        private static TaskGlobalSettingEntryList createFromDictionary(System.Collections.Generic.Dictionary<TaskGlobalSettingType, object> dictionary)
        {
            // The source values are written over a freshly seeded list, so keys already present
            // are replaced and any extra keys are added.
            TaskGlobalSettingEntryList result = new TaskGlobalSettingEntryList();

            foreach (KeyValuePair<TaskGlobalSettingType, object> kvp in dictionary)
            {
                result.SetValue(kvp.Key, cloneValue(kvp.Key, kvp.Value));
            }

            return result;
        }

        /// <summary>
        /// Fills the data fields from parameters, located in an Xml Document
        /// </summary>
        /// <param name="settingsDocument">XDocument containing serialized Settings</param>
        public void initFromXDocument(XDocument settingsDocument)
        {
            // Only the presence of a root element is checked. Its name is not compared with
            // Settings.
            System.Xml.Linq.XElement settings = settingsDocument.Root;
            if (settings == null)
            {
                throw new TaskSerializationException("Did not find any Settings-element in Xml");
            }

            foreach (XElement settingElement in settings.Elements())
            {
                KeyValuePair<TaskGlobalSettingType, object> keyValuePair;
                bool success = tryToConverSettingElementToKeyValuePair(settingElement, out keyValuePair);
                // An element whose Name does not parse as a TaskGlobalSettingType is skipped
                // rather than treated as an error.
                if (success)
                {
                    this.SetValue(keyValuePair.Key, keyValuePair.Value);
                }
            }
        }

        public void SetValue(TaskGlobalSettingType taskGlobalSettingType, object value)
        {
            // The round trip also enforces the type. An int setting given anything other than a
            // boxed int, or null, throws InvalidCastException from serializeValue.
            object valueToSave = cloneValue(taskGlobalSettingType, value);

            if (dictionary.ContainsKey(taskGlobalSettingType))
            {
                dictionary[taskGlobalSettingType] = valueToSave;
            }
            else
            {
                dictionary.Add(taskGlobalSettingType, valueToSave);
            }
        }

        public object GetValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            object result;
            try
            {
                // A key that is not in the dictionary raises KeyNotFoundException, which is
                // reported as TaskSerializationException with the setting name.
                result = dictionary[taskGlobalSettingType];
            }
            catch (Exception e)
            {
                throw new TaskSerializationException(string.Format("Error getting setting {0}! Error message returned was '{1}'", taskGlobalSettingType, e.Message));
            }

            // Returns a fresh copy, so callers cannot reach the stored object.
            object valueToReturn = cloneValue(taskGlobalSettingType, result);
            return valueToReturn;
        }

        private bool tryToConverSettingElementToKeyValuePair(XElement settingElement, out KeyValuePair<TaskGlobalSettingType, object> keyValuePair)
        {
            // This placeholder is what the error message shows if the Name element is missing,
            // since nameElement is then null and reading its Value throws.
            string nameValue = "(Unknown)";
            try
            {
                XElement nameElement = settingElement.Element("Name");
                nameValue = nameElement.Value;

                TaskGlobalSettingType taskGlobalSettingType;
                // Enum.TryParse also accepts numeric text such as "2". A parsed type that has no
                // case in deserializeValue, including None, throws there, and the catch below
                // rewraps that exception.
                if (Enum.TryParse(nameValue, out taskGlobalSettingType))
                {
                    // Parsed succesfully, so we continue
                    XElement valueElement = settingElement.Element("Value");
                    // A missing Value element makes this line throw, which the catch below reports
                    // as TaskSerializationException.
                    string valueString = valueElement.Value;

                    object value = deserializeValue(taskGlobalSettingType, valueString);
                    keyValuePair = new KeyValuePair<TaskGlobalSettingType, object>(taskGlobalSettingType, value);
                    return true;
                }
                else
                {
                    keyValuePair = new KeyValuePair<TaskGlobalSettingType, object>();
                    return false;
                }
            }
            catch (Exception e)
            {
                // Every failure after the name is read, such as unparsable int or Guid text, ends
                // up here wrapped with the name that was read.
                throw new TaskSerializationException("Error deserializing xml for TaskGlobalSettingEntryList. TaskGlobalSettingType read was '" + nameValue + "'. Error message returned was '" + e.Message + "'");
            }
        }

        public XDocument AsXDocument()
        {
            XDocument result = XDocumentUtility.BuildEmptyDocument(
                new XElement("Settings",
                   dictionary.Where(s => s.Key != TaskGlobalSettingType.None).Select(kvp => createSettingElementFromKeyValuePair(kvp)))
            );

            return result;
        }

        private XElement createSettingElementFromKeyValuePair(KeyValuePair<TaskGlobalSettingType, object> kvp)
        {
            XElement result = new XElement("Setting",
                new XElement("Name", kvp.Key.ToString()),
                new XElement("Value", serializeValue(kvp.Key, kvp.Value)));

            return result;
        }

        /// <summary>
        /// Returns the value with the Enum type specified by the taskGlobalSettingType.
        /// </summary>
        /// <param name="key">Enum representing the setting type.</param>
        /// <param name="valueToDeserialize">The Xml serialized as a string</param>
        /// <returns>Converted value of specified type</returns>
        private static object deserializeValue(TaskGlobalSettingType key, string valueToDeserialize)
        {
            // Empty text means null for the int and Guid settings. For example, "" gives null and
            // "15" gives 15. Text such as "abc" makes int.Parse throw FormatException.
            switch (key)
            {
                case TaskGlobalSettingType.Log_MasterLogLevel:
                    return EnumHelper.ToEnum<LogLevel>(valueToDeserialize);
                case TaskGlobalSettingType.FlushLog_TimeBetweenFlush:
                case TaskGlobalSettingType.Schedule_TimeBetweenCheck:
                case TaskGlobalSettingType.Client_ShowLogWhenOpeningSchedulerDialog:
                case TaskGlobalSettingType.Client_EnableAutoRefreshWhenOpeningSchedulerDialog:
                case TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh:
                // These six settings, including the two Client ones about the scheduler dialog,
                // are all stored as nullable ints.
                case TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch:
                    int? @int = string.IsNullOrEmpty(valueToDeserialize)
                    ? (int?)null
                    : int.Parse(valueToDeserialize);
                    return @int;
                case TaskGlobalSettingType.Email_SmtpServerId:
                    Guid? guid = string.IsNullOrEmpty(valueToDeserialize)
                    ? (Guid?)null
                    : Guid.Parse(valueToDeserialize);
                    return guid;
                default:
                    throw new TaskSerializationException(string.Format("Unknown {0} '{1}'.", nameof(TaskGlobalSettingType), key));
            }
        }

        private static string serializeValue(TaskGlobalSettingType key, object value)
        {
            switch (key)
            {
                case TaskGlobalSettingType.Log_MasterLogLevel:
                    // Unboxing here requires a LogLevel, so a null master log level throws rather
                    // than serializing.
                    return ((LogLevel)value).ToString();
                case TaskGlobalSettingType.FlushLog_TimeBetweenFlush:
                case TaskGlobalSettingType.Schedule_TimeBetweenCheck:
                case TaskGlobalSettingType.Client_ShowLogWhenOpeningSchedulerDialog:
                case TaskGlobalSettingType.Client_EnableAutoRefreshWhenOpeningSchedulerDialog:
                case TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh:
                case TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch:
                    return value == null ? null : ((int)(value)).ToString();
                case TaskGlobalSettingType.Email_SmtpServerId:
                    // Guid.ToString gives the hyphenated form that Guid.Parse accepts when the
                    // value is read back.
                    return value == null ? null : value.ToString();
                default:
                    throw new TaskSerializationException(string.Format("Unknown {0} '{1}'.", nameof(TaskGlobalSettingType), key));
            }
        }

        /// <summary>
        /// The copy is made by serializing to text and parsing it back. For example, a boxed 5
        /// becomes "5" and then a new boxed 5. Null becomes null, and a key outside the switch
        /// throws TaskSerializationException.
        /// </summary>
        private static object cloneValue(TaskGlobalSettingType taskGlobalSettingType, object value)
        {
            string serializedValue = serializeValue(taskGlobalSettingType, value);
            return deserializeValue(taskGlobalSettingType, serializedValue);
        }

        public Object Clone()
        {            
            return createFromDictionary(this.dictionary);
        }

        public TaskGlobalSettingEntryList CloneTaskGlobalSettingEntryList()
        {
            TaskGlobalSettingEntryList result = Clone() as TaskGlobalSettingEntryList;
            return result;
        }

        public void ThrowExceptionIfNotSameTaskGlobalSettingEntryList(TaskGlobalSettingEntryList other)
        {
            // Walks only this list's keys, apart from None. Keys present only in other are not
            // compared. A key missing from other makes other.GetValue throw
            // TaskSerializationException, not TaskComparisonException.
            var filteredDictionary = this.dictionary.Where(e => e.Key != TaskGlobalSettingType.None);
            foreach (KeyValuePair<TaskGlobalSettingType, object> kvp in filteredDictionary)
            {
                object thisValue = GetValue(kvp.Key);
                object otherValue = other.GetValue(kvp.Key);

                TaskComparisonHelper.ThrowIfValuesAreNotEqual(thisValue, otherValue);
            }
        }

        /// <summary>
        /// Returns false only for TaskComparisonException. The TaskSerializationException from a
        /// missing key still propagates.
        /// </summary>
        public bool IsSameServiceTaskGlobalSettingEntryList(TaskGlobalSettingEntryList other)
        {
            try
            {
                ThrowExceptionIfNotSameTaskGlobalSettingEntryList(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }
    }
}
