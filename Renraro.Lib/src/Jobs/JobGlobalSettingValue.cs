/*
 * Holds the three job-wide settings (Main_DelayBeforeNextIteration, Log_MasterLogLevel,
 * Log_TimeBetweenFlushLogToDatabase) in a dictionary that every instance starts filled with
 * defaults from Constants. Values enter through setValue and leave through GetValue, and both pass
 * them through cloneValue, which serializes to a string and parses it back, so the dictionary and
 * its callers never share a stored object. The same serializeValue/deserializeValue pair drives
 * the XML form: AsXDocument writes a Settings root of Setting elements, and CreateFromXDocument
 * starts from defaults and overwrites whichever named settings the document holds. Cloning and
 * comparison run through the same helpers.
 */
using Renraro.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class JobGlobalSettingValue : ICloneable
    {
        /// <summary>
        /// Keyed by setting; each value is a boxed int, null, or a LogLevel. The constructor adds
        /// every key and no method removes one, so GetValue finds an entry for each of the three
        /// settings; later writes only replace values.
        /// </summary>
        Dictionary<JobGlobalSettingEnum, object> dictionary;

        /// <summary>
        /// Private, so instances come only from the static factories; each starts with all three
        /// defaults, so a partial XML document or source dictionary still yields a complete set.
        /// </summary>
        private JobGlobalSettingValue()
        {
            initToDefaults();
        }

        /// <summary>
        /// Starts from a fresh dictionary; Dictionary.Add throws on a duplicate key, so each
        /// setting may appear only once in this list.
        /// </summary>
        private void initToDefaults()
        {
            dictionary = new Dictionary<JobGlobalSettingEnum, object>();

            addWithDefaultValue(JobGlobalSettingEnum.Main_DelayBeforeNextIteration);
            addWithDefaultValue(JobGlobalSettingEnum.Log_MasterLogLevel);
            addWithDefaultValue(JobGlobalSettingEnum.Log_TimeBetweenFlushLogToDatabase);
        }

        private void addWithDefaultValue(JobGlobalSettingEnum applicationServerSetting)
        {
            // The default is stored as Constants returns it, without passing through cloneValue as
            // setValue would, though GetValue still clones it on every read.
            dictionary.Add(applicationServerSetting, Constants.GetJobGlobalSettingDefaultValue(applicationServerSetting));
        }

        public static JobGlobalSettingValue CreateFromXmlString(string aplicationServerSettingsXmlString)
        {
            // XDocument.Parse throws on malformed XML before any settings object exists, and that
            // exception is not wrapped in JobSerializationException.
            var result = CreateFromXDocument(XDocument.Parse(aplicationServerSettingsXmlString));

            return result;
        }
        public static JobGlobalSettingValue CreateFromXDocument(XDocument aplicationServerSettingsXDocument)
        {
            // Defaults first, then XML values on top: a document holding only a Log_MasterLogLevel
            // setting leaves the other two at their defaults.
            var result = new JobGlobalSettingValue();
            result.initFromXDocument(aplicationServerSettingsXDocument);

            return result;
        }

        public static JobGlobalSettingValue CreateWithDefaults()
        {
            var result = new JobGlobalSettingValue();

            return result;
        }


        public static JobGlobalSettingValue Create(int main_DelayBeforeNextIteration, LogLevel log_MasterLogLevel, int log_TimeBetweenFlushLogToDatabase)
        {
            var result = new JobGlobalSettingValue();

            result.setValue(JobGlobalSettingEnum.Main_DelayBeforeNextIteration, main_DelayBeforeNextIteration);
            result.setValue(JobGlobalSettingEnum.Log_MasterLogLevel, log_MasterLogLevel);
            result.setValue(JobGlobalSettingEnum.Log_TimeBetweenFlushLogToDatabase, log_TimeBetweenFlushLogToDatabase);

            return result;
        }

        /// <summary>
        /// Starts from defaults and copies every entry; each value is cloned here and again inside
        /// setValue, so the new instance shares nothing with the source dictionary.
        /// </summary>
        private static JobGlobalSettingValue createFromDictionary(Dictionary<JobGlobalSettingEnum, object> dictionary)
        {
            var result = new JobGlobalSettingValue();

            foreach (var keyValue in dictionary)
            {
                result.setValue(keyValue.Key, cloneValue(keyValue.Key, keyValue.Value));
            }

            return result;
        }

        /// <summary>
        /// Public, so it can also run on an existing instance: settings named in the document
        /// overwrite current values and the rest stay as they were. Every child of the root is
        /// treated as a setting, whatever its element name.
        /// </summary>
        public void initFromXDocument(XDocument settingsDocument)
        {
            var root = settingsDocument.Root;
            // Root is null for a document that has no root element.
            if (root == null)
            {
                throw new JobSerializationException($"Did not find any {"Settings-element (root-lement)"} in XDocument");
            }

            foreach (XElement settingElement in root.Elements())
            {
                var result = tryToConverSettingElementToKeyValuePair(settingElement, out KeyValuePair<JobGlobalSettingEnum, object> keyValuePair);
                // A false result means the Name is not a known setting, and the element is
                // skipped.
                if (result)
                {
                    this.setValue(keyValuePair.Key, keyValuePair.Value);
                }
            }
        }

        /// <summary>
        /// Stores a clone rather than the caller's object. Example:
        /// setValue(Main_DelayBeforeNextIteration, 5) serializes 5 to "5" and parses it back into a
        /// new boxed 5. A value of the wrong type for its setting throws on the cast inside
        /// serializeValue.
        /// </summary>
        private void setValue(JobGlobalSettingEnum jobGlobalSettingEnum, object value)
        {
            var cloneOfValue = cloneValue(jobGlobalSettingEnum, value);
            if (dictionary.ContainsKey(jobGlobalSettingEnum))
            {
                dictionary[jobGlobalSettingEnum] = cloneOfValue;
            }
            else
            {
                dictionary.Add(jobGlobalSettingEnum, cloneOfValue);
            }
        }

        /// <summary>
        /// A missing key's exception is rethrown as JobSerializationException carrying the original
        /// message.
        /// </summary>
        public object GetValue(JobGlobalSettingEnum applicationServerSetting)
        {
            object value;
            try
            {
                value = dictionary[applicationServerSetting];
            }
            catch (Exception exception)
            {
                throw new JobSerializationException($"Error getting {"setting"} '{applicationServerSetting}'! Error message returned was '{exception.Message}'");
            }

            // Cloning on read means nothing a caller does with the returned object reaches the
            // stored one.
            var valueByDeserialization = cloneValue(applicationServerSetting, value);

            return valueByDeserialization;
        }

        #region Setting values



        public int Main_DelayBeforeNextIteration
        {
            get
            {
                object value = GetValue(JobGlobalSettingEnum.Main_DelayBeforeNextIteration);
                // A null stored value, such as one read from an empty Value element, falls back to
                // the Constants default instead of failing the unboxing cast.
                return value == null
                    ? (int)Constants.GetJobGlobalSettingDefaultValue(JobGlobalSettingEnum.Main_DelayBeforeNextIteration)
                    : (int)value;
            }

            set
            {
                setValue(JobGlobalSettingEnum.Main_DelayBeforeNextIteration, value);
            }
        }

        public LogLevel Log_MasterLogLevel
        {
            get
            {
                object value = GetValue(JobGlobalSettingEnum.Log_MasterLogLevel);
                // Unlike the two int settings, there is no default fallback here; the stored value
                // is unboxed directly.
                return (LogLevel)value;
            }

            set
            {
                setValue(JobGlobalSettingEnum.Log_MasterLogLevel, value);
            }
        }

        public int Log_TimeBetweenFlushLogToDatabase
        {
            get
            {
                object value = GetValue(JobGlobalSettingEnum.Log_TimeBetweenFlushLogToDatabase);
                // Same null fallback to the Constants default as Main_DelayBeforeNextIteration.
                return value == null
                    ? (int)Constants.GetJobGlobalSettingDefaultValue(JobGlobalSettingEnum.Log_TimeBetweenFlushLogToDatabase)
                    : (int)value;
            }

            set
            {
                setValue(JobGlobalSettingEnum.Log_TimeBetweenFlushLogToDatabase, value);
            }
        }



        #endregion Setting values


        /// <summary>
        /// Reads the Name and Value children of one setting element. Enum.TryParse is
        /// case-sensitive and also accepts numeric text; a number that matches no setting reaches
        /// deserializeValue's default branch, and the resulting throw is wrapped below.
        /// </summary>
        private bool tryToConverSettingElementToKeyValuePair(XElement settingElement, out KeyValuePair<JobGlobalSettingEnum, object> keyValuePair)
        {
            // Placeholder for the error message when the Name element cannot be read.
            string nameRead = "(Unknown)";
            try
            {
                var nameElement = settingElement.Element("Name");
                nameRead = nameElement.Value;
                if (Enum.TryParse<JobGlobalSettingEnum>(nameRead, out JobGlobalSettingEnum setting))
                {
                    var valueElement = settingElement.Element("Value");
                    var stringValue = valueElement.Value;
                    var value = deserializeValue(setting, stringValue);
                    keyValuePair = new KeyValuePair<JobGlobalSettingEnum, object>(setting, value);

                    return true;
                }

                // Just ignore
                keyValuePair = default;
                return false;
            }
            catch (Exception exception)
            {
                // Any failure, including a missing Name or Value child or unparsable number text,
                // is rethrown as JobSerializationException naming the setting read so far.
                throw new JobSerializationException($"Error deserializing xml for ApplicationServerSettingsList. ApplicationServerSetting read was '{nameRead}'. Error message returned was '{exception.Message}'");
            }
        }

        /// <summary>
        /// The Settings/Setting/Name/Value layout written here is the one initFromXDocument reads
        /// back.
        /// </summary>
        public XDocument AsXDocument()
        {
            var result =
                XDocumentUtility.BuildEmptyDocument(
                    new XElement("Settings",
                        dictionary.Select(kvp => createSettingElementFromKeyValuePair(kvp))
                    )

            );

            return result;
        }

        private XElement createSettingElementFromKeyValuePair(KeyValuePair<JobGlobalSettingEnum, object> kvp)
        {
            // A null int serializes to null, and an XElement given null content is empty, e.g.
            // <Value />; reading it back gives an empty string, which deserializeValue turns into
            // null again, so null survives the round trip.
            var result = new XElement("Setting",
                new XElement("Name", kvp.Key.ToString()),
                new XElement("Value", serializeValue(kvp.Key, kvp.Value))
            );


            return result;
        }

        /// <summary>
        /// Maps a setting's text to its typed value. Null or empty text becomes null for the int
        /// settings; otherwise int.Parse throws on text such as "abc" or "3000000000" (beyond int
        /// range). LogLevel text goes to EnumHelper.ToEnum, and any other key throws.
        /// </summary>
        private static object deserializeValue(JobGlobalSettingEnum key, string valueToDeserialize)
        {
            object result;

            switch (key)
            {
                case JobGlobalSettingEnum.Main_DelayBeforeNextIteration:
                case JobGlobalSettingEnum.Log_TimeBetweenFlushLogToDatabase:
                    result = string.IsNullOrEmpty(valueToDeserialize)
                        ? (int?)null
                        : int.Parse(valueToDeserialize);
                    break;
                case JobGlobalSettingEnum.Log_MasterLogLevel:
                    result = EnumHelper.ToEnum<LogLevel>(valueToDeserialize);
                    break;
                default:
                    throw new JobSerializationException($"Unknown {nameof(JobGlobalSettingEnum)} '{key}'.");
            }

            return result;
        }

        /// <summary>
        /// Inverse of deserializeValue, and both switches must list the same keys: a setting
        /// missing here makes GetValue, setValue and cloning throw for it.
        /// </summary>
        private static string serializeValue(JobGlobalSettingEnum key, object value)
        {
            string result;

            switch (key)
            {
                case JobGlobalSettingEnum.Main_DelayBeforeNextIteration:
                case JobGlobalSettingEnum.Log_TimeBetweenFlushLogToDatabase:
                    result = value == null
                        ? null
                        : ((int)value).ToString();
                    break;
                case JobGlobalSettingEnum.Log_MasterLogLevel:
                    result = ((LogLevel)value).ToString();
                    break;
                default:
                    throw new JobSerializationException($"Unknown {nameof(JobGlobalSettingEnum)} '{key}'.");
            }

            return result;
        }
        /// <summary>
        /// Round trip through text, so the result is built from the string and shares nothing with
        /// the input. Example: a LogLevel becomes its name through ToString and is parsed back by
        /// EnumHelper.ToEnum.
        /// </summary>
        private static object cloneValue(JobGlobalSettingEnum taskGlobalSettingType, object value)
        {
            var result = deserializeValue(taskGlobalSettingType, serializeValue(taskGlobalSettingType, value));

            return result;
        }

        /// <summary>
        /// Returns object to satisfy ICloneable; CloneJobGlobalSettingValue gives the typed form.
        /// </summary>
        public object Clone()
        {
            var result = createFromDictionary(dictionary);

            return result;
        }

        public JobGlobalSettingValue CloneJobGlobalSettingValue()
        {
            var result = Clone() as JobGlobalSettingValue;

            return result;
        }


        /// <summary>
        /// Walks only this instance's keys, reading both sides through GetValue and passing each
        /// pair to CompareHelper.ThrowIfValuesAreNotEqual with the setting name as the label.
        /// </summary>
        public void ThrowExceptionIfNotSameJobGlobalSettingValue(JobGlobalSettingValue other)
        {
            foreach (var keyValue in dictionary)
            {
                var thisValue = GetValue(keyValue.Key);
                var otherValue = other.GetValue(keyValue.Key);

                CompareHelper.ThrowIfValuesAreNotEqual(keyValue.Key.ToString(), thisValue, otherValue);
            }
        }

        public static void ThrowExceptionIfNotSameGlobalSettingValue(JobGlobalSettingValue x, JobGlobalSettingValue y)
        {
            // Two nulls count as the same; the remaining null combinations go to
            // CompareHelper.ThrowIfNullCheckFails before x compares its values against y.
            if (x == null && y == null)
            {
                return;
            }

            CompareHelper.ThrowIfNullCheckFails(x, y);

            x.ThrowExceptionIfNotSameJobGlobalSettingValue(y);
        }
        /// <summary>
        /// Turns the throwing comparison into a bool: a JobComparisonException gives false, while
        /// any other exception propagates.
        /// </summary>
        public bool IsSameServiceJobGlobalSettingValue(JobGlobalSettingValue other)
        {
            try
            {
                ThrowExceptionIfNotSameJobGlobalSettingValue(other);
                return true;
            }
            catch (JobComparisonException)
            {
                return false;
            }
        }


    }
}
