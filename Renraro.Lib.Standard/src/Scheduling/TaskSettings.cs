/*
 * Holds a task's retry and failure-mail settings, defaulting to no retries, a 60-second retry
 * delay, no mail and empty recipient lists. Settings come from defaults, explicit values, or an
 * XML document of Setting elements each with a Name and Value, the same shape AsXDocument writes
 * with recipient lists joined by semicolons. Reading starts from the current values and replaces
 * only those the document names, and every list taken in is copied. No method here calls Validate,
 * so the ranges hold only after a caller runs it.
 */
using Renraro.Localization;
using Renraro.Utils;
using System.Linq;

namespace Renraro.Scheduling
{
    public class TaskSettings : System.ICloneable
    {
        public int RetryAttemptsIfFailed { get; set; }

        public int RetryAfterXSeconds { get; set; }

        public bool DoSendEmailOnJobFailure { get; set; }

        /// <summary>
        /// Joined with ';' when written to XML, so an entry that itself contains ';' comes back
        /// split into several entries.
        /// </summary>
        public System.Collections.Generic.List<string> EmailRecipientsOnJobFailureUsers { get; set; }

        public System.Collections.Generic.List<string> EmailRecipientsOnJobFailureGroups { get; set; }

        /// <summary>
        /// Internal, so outside the assembly instances come from the static factories or Clone.
        /// </summary>
        internal TaskSettings()
        {
            this.initDefaultSettings();
        }

        private void initDefaultSettings()
        {
            this.RetryAttemptsIfFailed = 0;
            this.RetryAfterXSeconds = 60;
            this.DoSendEmailOnJobFailure = false;
            this.EmailRecipientsOnJobFailureUsers = new System.Collections.Generic.List<string>();
            this.EmailRecipientsOnJobFailureGroups = new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Copies both lists into new ones and turns a null list into an empty one, so no list
        /// passed in is shared with this object.
        /// </summary>
        private void init(int retryAttemptsIfFailed, int retryAfterXSeconds, bool doSendEmailOnJobFailure, System.Collections.Generic.List<string> emailRecipientsOnJobFailureUsers, System.Collections.Generic.List<string> emailRecipientsOnJobFailureGroups)
        {
            this.RetryAttemptsIfFailed = retryAttemptsIfFailed;
            this.RetryAfterXSeconds = retryAfterXSeconds;
            this.DoSendEmailOnJobFailure = doSendEmailOnJobFailure;
            this.EmailRecipientsOnJobFailureUsers = emailRecipientsOnJobFailureUsers != null ? new System.Collections.Generic.List<string>(emailRecipientsOnJobFailureUsers) : new System.Collections.Generic.List<string>();
            this.EmailRecipientsOnJobFailureGroups = emailRecipientsOnJobFailureGroups != null ? new System.Collections.Generic.List<string>(emailRecipientsOnJobFailureGroups) : new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Throws TaskValidationException with localized text at the first broken rule. Retry
        /// attempts must lie in 0 to 10. The delay is checked only when retries are on and must
        /// then lie in 0 to 86400 seconds (one day); with zero retries any delay passes, even a
        /// negative one.
        /// </summary>
        public void Validate()
        {
            if(RetryAttemptsIfFailed < 0 || RetryAttemptsIfFailed > 10)
            {
                throw new TaskValidationException(LOC.TEXT((LOC.ID)2010));
            }

            int maxValueRetryAfterXSeconds = 60 * 60 * 24;
            if(RetryAttemptsIfFailed != 0)
            {
                if(RetryAfterXSeconds < 0 || RetryAfterXSeconds > maxValueRetryAfterXSeconds)
                {
                    throw new TaskValidationException(LOC.TEXT((LOC.ID)2011, maxValueRetryAfterXSeconds));
                }
            }

            // Recipient lists are not checked when mail is off, and a list holding only an empty
            // string still counts as non-empty.
            if(DoSendEmailOnJobFailure && EmailRecipientsOnJobFailureUsers.Count == 0 && EmailRecipientsOnJobFailureGroups.Count == 0)
            {
                throw new TaskValidationException(LOC.TEXT((LOC.ID)2012));
            }
        }

        /// <summary>
        /// Null, empty or whitespace text gives default settings instead of an error; other text
        /// must be well-formed XML, and XDocument.Parse throws its own exception here, outside the
        /// TaskSerializationException wrapping.
        /// </summary>
        public static TaskSettings CreateFromXmlString(string taskSetttingsXmlAsString)
        {
            if(string.IsNullOrWhiteSpace(taskSetttingsXmlAsString))
            {
                return new TaskSettings();
            }

            TaskSettings newObj = TaskSettings.CreateFromXDocument(System.Xml.Linq.XDocument.Parse(taskSetttingsXmlAsString));
            return newObj;
        }

        /// <summary>
        /// Starts from defaults, so settings missing from the document keep their default values.
        /// </summary>
        public static TaskSettings CreateFromXDocument(System.Xml.Linq.XDocument settingsXDocument)
        {
            TaskSettings newObj = new TaskSettings();
            newObj.initFromXDocument(settingsXDocument);
            return newObj;
        }

        public static TaskSettings CreateDefaultSettings()
        {
            TaskSettings newObj = new TaskSettings();
            return newObj;
        }

        public static TaskSettings CreateSettings(int retryAttemptsIfFailed, int retryAfterXSeconds, bool doSendEmailOnJobFailure, System.Collections.Generic.List<string> emailRecipientsOnJobFailureUsers, System.Collections.Generic.List<string> emailRecipientsOnJobFailureGroups)
        {
            TaskSettings newObj = new TaskSettings();
            newObj.init(retryAttemptsIfFailed, retryAfterXSeconds, doSendEmailOnJobFailure, emailRecipientsOnJobFailureUsers, emailRecipientsOnJobFailureGroups);
            return newObj;
        }

        /// <summary>
        /// Writes each of the five settings as a Setting element inside a Settings root; values use
        /// ToString, so the bool becomes True or False and an empty recipient list becomes an empty
        /// string.
        /// </summary>
        public System.Xml.Linq.XDocument AsXDocument()
        {
            var settingElements = new System.Collections.Generic.List<System.Xml.Linq.XElement>
            {
                this.createSettingElement("RetryAttemptsIfFailed", this.RetryAttemptsIfFailed.ToString()),
                this.createSettingElement("RetryAfterXSeconds", this.RetryAfterXSeconds.ToString()),
                this.createSettingElement("DoSendEmailOnJobFailure", this.DoSendEmailOnJobFailure.ToString()),
                this.createSettingElement("EmailRecipientsOnJobFailureUsers", string.Join(";", this.EmailRecipientsOnJobFailureUsers)),
                this.createSettingElement("EmailRecipientsOnJobFailureGroups", string.Join(";", this.EmailRecipientsOnJobFailureGroups)),
            };

            System.Xml.Linq.XDocument document = Renraro.Utils.XDocumentUtility.BuildEmptyDocument(new System.Xml.Linq.XElement("Settings", settingElements));
            return document;
        }

        private System.Xml.Linq.XElement createSettingElement(string name, string valueAsString)
        {
            System.Xml.Linq.XElement element = new System.Xml.Linq.XElement("Setting",
                                                        new System.Xml.Linq.XElement("Name", name),
                                                        new System.Xml.Linq.XElement("Value", valueAsString));
            return element;
        }

        /// <summary>
        /// Unknown names, and settings whose Name or Value is missing or empty, are skipped and
        /// keep their current values; for example the empty value AsXDocument writes for an empty
        /// list leaves the existing list. A later Setting with the same name overrides an earlier
        /// one, and the root's name is not checked. Fields are assigned only after the whole loop
        /// succeeds, so a bad value leaves this object unchanged.
        /// </summary>
        public void initFromXDocument(System.Xml.Linq.XDocument settingsDocument)
        {
            var retryAttemptsIfFailed = this.RetryAttemptsIfFailed;
            var retryAfterXSeconds = this.RetryAfterXSeconds;
            var doSendEmailOnJobFailure = this.DoSendEmailOnJobFailure;

            var emailRecipientsOnJobFailureUsers = this.EmailRecipientsOnJobFailureUsers;
            var emailRecipientsOnJobFailureGroups = this.EmailRecipientsOnJobFailureGroups;

            try
            {
                System.Xml.Linq.XElement settingsE = settingsDocument.Root;

                // Root is null only for a document without a root element; the exception is
                // wrapped below like any other.
                if(settingsE == null)
                {
                    throw new System.Exception("Error finding Settings-Element!");
                }

                var settingsElements = settingsE.Elements("Setting");

                foreach(var settingElement in settingsElements)
                {
                    string name = settingElement.Element("Name")?.Value;
                    string value = settingElement.Element("Value")?.Value;

                    if(!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value))
                    {
                        switch(name)
                        {
                            case "RetryAttemptsIfFailed":
                                retryAttemptsIfFailed = getIntegerFromString(name, value);
                                break;

                            case "RetryAfterXSeconds":
                                retryAfterXSeconds = getIntegerFromString(name, value);
                                break;

                            case "DoSendEmailOnJobFailure":
                                doSendEmailOnJobFailure = this.getBoolFromString(name, value);
                                break;

                            case "EmailRecipientsOnJobFailureUsers":
                                emailRecipientsOnJobFailureUsers = this.getMailRecipientsFromSettingName(name, value);
                                break;

                            case "EmailRecipientsOnJobFailureGroups":
                               emailRecipientsOnJobFailureGroups = this.getMailRecipientsFromSettingName(name, value);
                               break;
                        }
                    }
                }

                this.init(
                    retryAttemptsIfFailed, 
                    retryAfterXSeconds, 
                    doSendEmailOnJobFailure, 
                    emailRecipientsOnJobFailureUsers, 
                    emailRecipientsOnJobFailureGroups);
            }
            catch (TaskSerializationException)
            {
                // No need to wrap
                throw;
            }
            catch(System.Exception e)
            {
                // Any other failure, such as a bad integer or boolean, is wrapped with its
                // message, so callers see one exception type.
                throw new TaskSerializationException("Error deserializing TaskSettings. Exception thrown was '" + e.Message + "'", e);
            }
        }

        /// <summary>
        /// A null argument gives false directly rather than going through the comparison.
        /// </summary>
        public bool IsSameTaskSettings(TaskSettings other)
        {
            if(other == null)
            {
                // Not throwing error here!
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

        /// <summary>
        /// Compares the five values in order, stopping at the first mismatch; how the two recipient
        /// lists are judged equal is left to TaskComparisonHelper.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskSettings(TaskSettings other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(RetryAttemptsIfFailed, other.RetryAttemptsIfFailed);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(RetryAfterXSeconds, other.RetryAfterXSeconds);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(DoSendEmailOnJobFailure, other.DoSendEmailOnJobFailure);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(EmailRecipientsOnJobFailureUsers, other.EmailRecipientsOnJobFailureUsers);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(EmailRecipientsOnJobFailureGroups, other.EmailRecipientsOnJobFailureGroups);
        }

        private static int getIntegerFromString(string settingName, string valueAsString)
        {
            // int.TryParse rejects text outside the int range or with decimals, for example "2.5",
            // which makes the read fail.
            if(int.TryParse(valueAsString, out int valueAsInteger))
            {
                return valueAsInteger;
            }
            else
            {
                throw new System.Exception($"Error reading Setting '{settingName}' as an integer. Value read was '{valueAsString ?? "(null)"}'.");
            }
        }

        private bool getBoolFromString(string settingName, string valueAsString)
        {
            // bool.TryParse accepts True or False in any letter case, so the text AsXDocument
            // writes reads back.
            if (bool.TryParse(valueAsString, out bool  valueAsBool))
            {
                return valueAsBool;
            }
            else
            {
                throw new System.Exception($"Error reading Setting '{settingName}' as a boolean. Value read was '{valueAsString ?? "(null)"}'.");
            }
        }

        private System.Collections.Generic.List<string> getMailRecipientsFromSettingName(string settingName, string valueAsString)
        {
            // Splits on ';' without trimming or dropping empty parts, so "a;;b" gives three
            // entries with an empty middle one, and "a; b" keeps the leading space in " b".
            var mailRecipientsOnJobFailure = valueAsString.Split(';').ToList();
            return mailRecipientsOnJobFailure;
        }

        /// <summary>
        /// Goes through init, so the copy gets its own recipient lists.
        /// </summary>
        public object Clone()
        {
            TaskSettings newObj = new TaskSettings();
            newObj.init(
                this.RetryAttemptsIfFailed, 
                this.RetryAfterXSeconds, 
                this.DoSendEmailOnJobFailure,
                this.EmailRecipientsOnJobFailureUsers,
                this.EmailRecipientsOnJobFailureGroups);
            
            return newObj;
        }

        public TaskSettings CloneSettings()
        {
            return Clone() as TaskSettings;
        }
    }
}
