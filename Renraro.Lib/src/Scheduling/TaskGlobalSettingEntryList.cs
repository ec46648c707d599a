/*
 * Keeps one value per global task setting type in a dictionary and converts it to and from XML.
 * The only constructor seeds the eight defaults from ScheduleConstants, so loading XML overwrites
 * just the settings it names and leaves the rest at their defaults. Each value passed through
 * SetValue, GetValue or Clone goes through cloneValue, which serializes it to a string and parses
 * it back. The type switch in serializeValue and deserializeValue therefore decides which values
 * are accepted. Saved XML is an element named Settings holding one Setting element per entry, each
 * with a Name and a Value child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Renraro.Utils;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Represents a collection key-value for ScheduleTask Global Settings
    /// </summary>
    public class TaskGlobalSettingEntryList : ICloneable
    {
        /// <summary>
        /// Holds exactly the eight seeded keys unless SetValue adds another type that
        /// serializeValue accepts.
        /// </summary>
        Dictionary<TaskGlobalSettingType, object> dictionary;

        /// <summary>
        /// Create empty TaskGlobalSettingEntryList which will be filled by the call to initFromXDocument
        /// </summary>
        private TaskGlobalSettingEntryList()
        {
            // Seeding defaults first means a document that omits a setting still yields a usable
            // value for it.
            initToDefaults();
        }

        /// <summary>
        /// Create empty settings entry which can be used to be retrieved by external clients before
        /// requesting gradual updates using getTaskGlobalSettingEntryUpdateList
        /// </summary>
        /// <returns></returns>
        private void initToDefaults()
        {
            // Each type is added once, because Dictionary.Add would throw ArgumentException on a
            // duplicate key.
            dictionary = new Dictionary<TaskGlobalSettingType, object>();
            addDictionaryEntry(TaskGlobalSettingType.Log_MasterLogLevel);
            addDictionaryEntry(TaskGlobalSettingType.Log_DeleteLogEntriesAfter);
            addDictionaryEntry(TaskGlobalSettingType.FlushLog_TimeBetweenFlush);
            addDictionaryEntry(TaskGlobalSettingType.Schedule_TimeBetweenCheck);
            addDictionaryEntry(TaskGlobalSettingType.Client_ShowLogWhenOpeningSchedulerDialog);
            addDictionaryEntry(TaskGlobalSettingType.Client_EnableAutoRefreshWhenOpeningSchedulerDialog);
            addDictionaryEntry(TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh);
            addDictionaryEntry(TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch);
        }

        private void addDictionaryEntry(TaskGlobalSettingType taskGlobalSettingType)
        {
            // The values come from ScheduleConstants; all eight types seeded here have an entry
            // there.
            var defaultValue = ScheduleConstants.GetDefaultValue(taskGlobalSettingType);
            dictionary.Add(taskGlobalSettingType, defaultValue);
        }

        public static TaskGlobalSettingEntryList CreateFromXmlString(string taskGlobalSettingEntryList)
        {
            // XDocument.Parse throws XmlException on malformed or empty text; that exception is
            // not wrapped in TaskSerializationException.
            return CreateFromXDocument(XDocument.Parse(taskGlobalSettingEntryList));
        }

        public static TaskGlobalSettingEntryList CreateFromXDocument(XDocument taskGlobalSettingsXDocument)
        {
            TaskGlobalSettingEntryList taskGlobalSettingEntryList = new TaskGlobalSettingEntryList();
            taskGlobalSettingEntryList.initFromXDocument(taskGlobalSettingsXDocument);
            return taskGlobalSettingEntryList;
        }

        public static TaskGlobalSettingEntryList CreateWithDefaultSettings()
        {
            return new TaskGlobalSettingEntryList();
        }

        /// <summary>
        /// Starts from a defaults-seeded instance and overwrites each entry. The value is cloned
        /// here and again inside SetValue, which yields the same result.
        /// </summary>
        private static TaskGlobalSettingEntryList createFromDictionary(Dictionary<TaskGlobalSettingType, object> dictionary)
        {
            TaskGlobalSettingEntryList taskGlobalSettingEntryList = new TaskGlobalSettingEntryList();

            foreach (KeyValuePair<TaskGlobalSettingType, object> kvp in dictionary)
            {
                taskGlobalSettingEntryList.SetValue(kvp.Key, cloneValue(kvp.Key, kvp.Value));
            }

            return taskGlobalSettingEntryList;
        }

        public void initFromXDocument(XDocument settingsDocument)
        {
            // The root element's name is not checked; any root is accepted, and only a document
            // with no root throws.
            var settingsElement = settingsDocument.Root;
            if (settingsElement == null)
            {
                throw new TaskSerializationException("Did not find any Settings-element in Xml");
            }
            // Children are read in document order, so if a Name appears twice, the later Setting
            // wins through SetValue.
            foreach (var settingElement in settingsElement.Elements())
            {
                KeyValuePair<TaskGlobalSettingType, object> keyValuePair;
                var success = tryToConverSettingElementToKeyValuePair(settingElement, out keyValuePair);
                // A false result means the Name did not parse as a TaskGlobalSettingType; a
                // Setting with an unknown name leaves its default in place.
                if (!success)
                {
                    // skip any non-convertable settings for now, i.e., in most cases we just ignore stuff we don't understand
                    continue;
                }
                SetValue(keyValuePair.Key, keyValuePair.Value);
            }
        }

        public void SetValue(TaskGlobalSettingType taskGlobalSettingType, object value)
        {
            var clonedValue = cloneValue(taskGlobalSettingType, value);
            if (dictionary.ContainsKey(taskGlobalSettingType))
            {
                dictionary[taskGlobalSettingType] = clonedValue;
            }
            else
            {
                dictionary.Add(taskGlobalSettingType, clonedValue);
            }
        }

        public object GetValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            object valueObject;
            try
            {
                valueObject = dictionary[taskGlobalSettingType];
            }
            catch (Exception ex)
            {
                throw new TaskSerializationException(String.Format("Error getting setting {0}! Error message returned was '{1}'", taskGlobalSettingType, ex.Message));
            }
            
            return cloneValue(taskGlobalSettingType, valueObject);
        }

        private bool tryToConverSettingElementToKeyValuePair(XElement settingElement, out KeyValuePair<TaskGlobalSettingType, object> keyValuePair)
        {
            // Stays "(Unknown)" if the Name element is missing; .Value then throws
            // NullReferenceException, which the catch below reports with this placeholder.
            string key = "(Unknown)";
            try
            {
                key = settingElement.Element("Name").Value;
                TaskGlobalSettingType typeKey;
                // Enum.TryParse also accepts numeric text, so a Name such as "99" succeeds here.
                // deserializeValue then throws for any value without a case, and that exception is
                // rewrapped below.
                var success = Enum.TryParse(key, out typeKey); // the TaskGlobalSettingEntry enum might have changed (smaller), and therefore we can not do Enum.Parse
                if (success)
                {
                    // nameof evaluates to "Value", matching the element name written by
                    // createSettingElementFromKeyValuePair.
                    var valueString = settingElement.Element(nameof(KeyValuePair<TaskGlobalSettingType, object>.Value)).Value;
                    var deserializedValue = deserializeValue(typeKey, valueString);
                    keyValuePair = new KeyValuePair<TaskGlobalSettingType, object>(typeKey, deserializedValue);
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
                // Every failure inside the try, including a TaskSerializationException from
                // deserializeValue, is rethrown with only its message, and the inner exception is
                // not attached.
                throw new TaskSerializationException("Error deserializing xml for TaskGlobalSettingEntryList. TaskGlobalSettingType read was '" + key + "'. Error message returned was '" + e.Message + "'");
            }
        }

        /// <summary>
        /// Entries keyed Invalid are filtered out of the saved document.
        /// </summary>
        public XDocument AsXDocument()
        {
            XDocument newDoc = XDocumentUtility.BuildEmptyDocument(
                new XElement("Settings",
                    from s in dictionary
                    where s.Key != TaskGlobalSettingType.Invalid
                    select createSettingElementFromKeyValuePair(s)));
            return newDoc;
        }

        private XElement createSettingElementFromKeyValuePair(KeyValuePair<TaskGlobalSettingType, object> kvp)
        {
            return new XElement("Setting", new object[]
            {
                new XElement("Name", kvp.Key.ToString()),
                new XElement(nameof(KeyValuePair<TaskGlobalSettingType, object>.Value), serializeValue(kvp.Key, kvp.Value))
            });
        }

        /// <summary>
        /// Integer settings read an empty or missing-text Value as null and otherwise use
        /// int.Parse, which throws FormatException on non-numeric text. The log level goes through
        /// EnumHelper.ToEnum, and any other key throws TaskSerializationException.
        /// </summary>
        private static object deserializeValue(TaskGlobalSettingType key, string valueToDeserialize)
        {
            switch (key)
            {
                case TaskGlobalSettingType.Log_MasterLogLevel:
                    {
                        return EnumHelper.ToEnum<LogLevel>(valueToDeserialize);
                    }
                case TaskGlobalSettingType.Log_DeleteLogEntriesAfter:
                case TaskGlobalSettingType.FlushLog_TimeBetweenFlush:
                case TaskGlobalSettingType.Schedule_TimeBetweenCheck:
                case TaskGlobalSettingType.Client_ShowLogWhenOpeningSchedulerDialog:
                case TaskGlobalSettingType.Client_EnableAutoRefreshWhenOpeningSchedulerDialog:
                case TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh:
                case TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch:
                    {
                        if (String.IsNullOrEmpty(valueToDeserialize))
                        {
                            return (int?)null;
                        }
                        else
                        {
                            return int.Parse(valueToDeserialize);
                        }
                    }
                default:
                    {
                        throw new TaskSerializationException($"Unknown {nameof(TaskGlobalSettingType)} '{key}'.");
                    }
            }
        }

        /// <summary>
        /// Mirrors deserializeValue key for key. A value of the wrong boxed type fails the cast: a
        /// string stored for an int setting throws InvalidCastException, and a null log level
        /// throws NullReferenceException.
        /// </summary>
        private static string serializeValue(TaskGlobalSettingType key, object value)
        {
            switch (key)
            {
                case TaskGlobalSettingType.Log_MasterLogLevel:
                    {
                        return ((LogLevel)value).ToString();
                    }
                case TaskGlobalSettingType.Log_DeleteLogEntriesAfter:
                case TaskGlobalSettingType.FlushLog_TimeBetweenFlush:
                case TaskGlobalSettingType.Schedule_TimeBetweenCheck:
                case TaskGlobalSettingType.Client_ShowLogWhenOpeningSchedulerDialog:
                case TaskGlobalSettingType.Client_EnableAutoRefreshWhenOpeningSchedulerDialog:
                case TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh:
                case TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch:
                    {
                        // A null int? serializes to null, which produces an empty Value element,
                        // and deserializeValue reads that back as null. For example, 1000 becomes
                        // "1000" and then parses back to a boxed 1000.
                        return ((int?)value)?.ToString();
                    }
                default:
                    {
                        throw new TaskSerializationException($"Unknown {nameof(TaskGlobalSettingType)} '{key}'.");
                    }
            }
        }

        /// <summary>
        /// The round trip through serializeValue and deserializeValue doubles as a type check, so a
        /// key the switches do not handle throws TaskSerializationException.
        /// </summary>
        private static object cloneValue(TaskGlobalSettingType taskGlobalSettingType, object value)
        {
            // note: using static methods, even though all cloning here should be fielded locally
            return deserializeValue(taskGlobalSettingType, serializeValue(taskGlobalSettingType, value));
        }

        public object Clone()
        {
            // Each entry is cloned into a new defaults-seeded instance, so the copy shares no
            // dictionary with this one.
            return createFromDictionary(dictionary);
        }

        public TaskGlobalSettingEntryList CloneTaskGlobalSettingEntryList()
        {
            return this.Clone() as TaskGlobalSettingEntryList;
        }

        /// <summary>
        /// Iterates only this list's keys, so extra keys in the other list are ignored. If other is
        /// null or lacks a key, the resulting NullReferenceException or TaskSerializationException
        /// is not a TaskComparisonException and passes through
        /// IsSameServiceTaskGlobalSettingEntryList.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskGlobalSettingEntryList(TaskGlobalSettingEntryList other)
        {
            foreach (var kvp in dictionary.Where(e => e.Key != TaskGlobalSettingType.Invalid))
            {
                // Both sides go through GetValue, so the values compared are normalized copies
                // rather than the stored objects.
                var value1 = GetValue(kvp.Key);
                var value2 = other.GetValue(kvp.Key);
                TaskComparisonHelper.ThrowIfValuesAreNotEqual(value1, value2);
            }
        }

        /// <summary>
        /// Returns false only when a TaskComparisonException is raised; other exceptions propagate
        /// to the caller.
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
