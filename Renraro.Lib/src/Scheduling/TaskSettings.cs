/*
 * Holds a task's retry policy: how many times a failed run is retried and how many seconds to wait
 * between tries, defaulting to 0 and 60. Validate bounds both values. AsXDocument writes them as
 * Setting elements with Name and Value children, and initFromXDocument reads that shape back by
 * name. Every factory and Clone builds a new instance, and the comparison methods look only at the
 * two integers.
 */
using Renraro.Scheduling;
using Renraro.Utils;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Scheduling
{
    public class TaskSettings : ICloneable
    {
        public int RetryAttemptsIfFailed { get; set; }
        public int RetryAfterXSeconds { get; set; }

        internal TaskSettings()
        {
            initDefaultSettings();
        }

        private void initDefaultSettings()
        {
            RetryAttemptsIfFailed = 0;                                     // default is no retries done
            RetryAfterXSeconds = 60;                                       // default retry wait 60 seconds, only used for retries
        }

        private void init(int retryAttemptsIfFailed, int retryAfterXSeconds)
        {
            RetryAttemptsIfFailed = retryAttemptsIfFailed;
            RetryAfterXSeconds = retryAfterXSeconds;
        }

        public void Validate()
        {
            // Example: 0 through 10 pass, while -1 or 11 throw.
            if (RetryAttemptsIfFailed < 0 || RetryAttemptsIfFailed > 10)
            {
                throw new TaskValidationException(MSG.TaskSettings_SettingsMustHaveRetryAttemptsSetToANumberBetween0And10());
            }
            const int oneDayInSeconds = 24 * 3600;
            // The delay is checked only when retries are enabled. So 0 attempts with a delay of -5
            // still pass, while 3 attempts with 90000 seconds fail the 86400-second limit.
            if (RetryAttemptsIfFailed != 0)
            {
                if (RetryAfterXSeconds < 0 || RetryAfterXSeconds > oneDayInSeconds)
                {
                    throw new TaskValidationException(MSG.TaskSettings_WhenRetryingEnabledRetryAfterMustBeBetween0andX(oneDayInSeconds));
                }
            }
        }

        public static TaskSettings CreateFromXmlString(string taskSetttingsXmlAsString)
        {
            // Null, empty or whitespace-only input yields default settings. Malformed XML surfaces
            // from XDocument.Parse unwrapped, because the parse runs outside initFromXDocument's
            // try block.
            if (string.IsNullOrWhiteSpace(taskSetttingsXmlAsString))
            {
                return new TaskSettings();
            }
            XDocument settingsDocument = XDocument.Parse(taskSetttingsXmlAsString);
            return CreateFromXDocument(settingsDocument);
        }

        public static TaskSettings CreateFromXDocument(XDocument settingsXDocument)
        {
            TaskSettings taskSettings = new TaskSettings();
            taskSettings.initFromXDocument(settingsXDocument);
            return taskSettings;
        }

        public static TaskSettings CreateDefaultSettings()
        {
            return new TaskSettings();
        }

        public static TaskSettings CreateSettings(int retryAttemptsIfFailed, int retryAfterXSeconds)
        {
            TaskSettings taskSettings = new TaskSettings();
            taskSettings.init(retryAttemptsIfFailed, retryAfterXSeconds);
            return taskSettings;
        }

        public XDocument AsXDocument()
        {
            List<XElement> settingElements = new List<XElement>();
            // The Name texts written here must match the switch cases in initFromXDocument;
            // renaming either side means the value is no longer read back.
            settingElements.Add(createSettingElement("RetryAttemptsIfFailed", RetryAttemptsIfFailed.ToString()));
            settingElements.Add(createSettingElement("RetryAfterXSeconds", RetryAfterXSeconds.ToString()));

            XElement settingsElement = new XElement("Settings", settingElements);
            return XDocumentUtility.BuildEmptyDocument(settingsElement);
        }

        private XElement createSettingElement(string name, string valueAsString)
        {
            return new XElement("Setting", new XElement("Name", name), new XElement("Value", valueAsString));
        }

        public void initFromXDocument(XDocument settingsDocument)
        {
            // Starting from the current values means a setting missing from the XML keeps its
            // existing value, which is the default when called from CreateFromXDocument. The
            // values are applied through init only after every one has parsed, so a failure leaves
            // this instance unchanged.
            int retryAttemptsIfFailed = RetryAttemptsIfFailed;
            int retryAfterXSeconds = RetryAfterXSeconds;

            try
            {
                // Read all relevant settings and put them in variables.
                XElement rootElement = settingsDocument.Root;
                if (rootElement == null)
                {
                    throw new Exception("Error finding Settings-Element!");
                }
                // Only children named Setting are read, and the root element's own name is not
                // checked. Unknown setting names are ignored, and when a name repeats, the last
                // value wins.
                foreach (XElement settingElement in rootElement.Elements("Setting"))
                {
                    string settingName = settingElement.Element("Name")?.Value;
                    string settingValue = settingElement.Element("Value")?.Value;

                    switch (settingName)
                    {
                        case "RetryAttemptsIfFailed":
                            retryAttemptsIfFailed = getIntegerFromString(settingName, settingValue);
                            break;
                        case "RetryAfterXSeconds":
                            retryAfterXSeconds = getIntegerFromString(settingName, settingValue);
                            break;
                    }
                }

                // Apply the settings to us.
                init(retryAttemptsIfFailed, retryAfterXSeconds);
            }
            catch (TaskSerializationException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, including a null document or an unparsable value, is wrapped
                // in TaskSerializationException with the original as the inner exception.
                throw new TaskSerializationException($"Error deserializing {nameof(TaskSettings)}. Exception thrown was '{e.Message}'", e);
            }
        }

        public bool IsSameTaskSettings(TaskSettings other)
        {
            // A null other counts as different instead of throwing.
            if (other == null)
            {
                return false;
            }
            try
            {
                ThrowExceptionIfNotSameTaskSettings(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }

        public void ThrowExceptionIfNotSameTaskSettings(TaskSettings other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(RetryAttemptsIfFailed, other.RetryAttemptsIfFailed);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(RetryAfterXSeconds, other.RetryAfterXSeconds);
        }

        private static int getIntegerFromString(string settingName, string valueAsString)
        {
            // Fails on null, empty or non-numeric text such as "abc". The plain Exception thrown
            // below is then wrapped by initFromXDocument's catch.
            if (int.TryParse(valueAsString, out int valueAsInteger))
            {
                return valueAsInteger;
            }
            else
            {
                throw new Exception($"Error reading Setting '{settingName}' as an integer. Value read was '{(valueAsString ?? "(null)")}'.");
            }
        }

        public object Clone()
        {
            TaskSettings taskSettings = new TaskSettings();
            taskSettings.init(RetryAttemptsIfFailed, RetryAfterXSeconds);
            return taskSettings;
        }

        public TaskSettings CloneSettings()
        {
            return Clone() as TaskSettings;
        }
    }
}
