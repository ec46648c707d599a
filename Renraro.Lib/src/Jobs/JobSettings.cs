namespace Renraro.Jobs {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using Renraro.Localization;
	using Renraro.Utils;

	/// <summary>
	/// Represents the settings as attached to a job. The settings are not part of the job itself, but rather set as for instance default values for the usage of the job when attached to a call-job for an API-call to Renraro.
	/// What would the RetryAttemptsIfFailed setting mean? It is used only when attached to an API-call-job since that is the only place where a re-run is possibly required due to an exception che inside the API-call.
	/// </summary>
	public class JobSettings : ICloneable {

		/// <summary>
		/// Property which indicates the default amount of times that a job should be run again should the first run fail with an exception of some kind. I.e. a setting of '2' means that there should be two additional tries on a call to the job.
		/// </summary>
		public int RetryAttemptsIfFailed { get; private set; }

		/// <summary>
		/// The amount of seconds to wait before a new retry-attempt
		/// </summary>
		public int RetryAfterXSeconds { get; private set; }

		/// <summary>
		/// Every instance starts from the defaults, which initFromXDocument and init then
		/// overwrite.
		/// </summary>
		private JobSettings() {
			initDefaultSettings();
		}

		private void initDefaultSettings() {
			// The defaults are no retries and a 60-second wait.
			RetryAttemptsIfFailed = 0;
			RetryAfterXSeconds = 60;
		}

		private void init(int retryAttemptsIfFailed,
		                  int retryAfterXSeconds) {
			RetryAttemptsIfFailed = retryAttemptsIfFailed;
			RetryAfterXSeconds = retryAfterXSeconds;
		}

		public void Validate() {
			
			// Allowed range is 0 to 10 retries inclusive.
			if (RetryAttemptsIfFailed < 0
			    || RetryAttemptsIfFailed > 10) {
				throw new JobValidationException(LOC.TEXT(LOC.ID._1345_setting__RetryAttemptsIfFailed__is_out_of_range));
			}


			// 86400 seconds is 24 * 60 * 60.
			int maxRetryAfterXSeconds = 86400; // 24 hours max wait between retries
			// The wait is checked only when retries are enabled, so with 0 retries any wait value
			// passes.
			if (RetryAttemptsIfFailed != 0) {
				if (RetryAfterXSeconds < 0
				    || RetryAfterXSeconds > maxRetryAfterXSeconds) {
					throw new JobValidationException(LOC.TEXT(LOC.ID._1346_setting__RetryAttemptsIfFailed__is_out_of_range_from_0_to_X_meaning_max_a_day_between_retries, maxRetryAfterXSeconds));
				}
			}
		}

		/// <summary>
		/// Creates a JobSettings - object from a serialized version sitting in a Xml-string.
		/// </summary>
		/// <param name="jobSetttingsXmlAsString"> </param>
		/// <returns> </returns>
		public static JobSettings CreateFromXmlString(string jobSetttingsXmlAsString) {
			return CreateFromXDocument(XDocument.Parse(jobSetttingsXmlAsString));
		}

		/// <summary>
		/// Creates a JobSettings - object from a serialized version sitting in a xml-document.
		/// </summary>
		/// <param name="settingsXDocument"> </param>
		/// <returns> </returns>
		public static JobSettings CreateFromXDocument(XDocument settingsXDocument) {
			JobSettings jobSetttings = new JobSettings();
			jobSetttings.initFromXDocument(settingsXDocument);
			return jobSetttings;
		}

		/// <summary>
		/// Creates a JobSettings-object without defining the actual setting-values.
		/// </summary>
		/// <returns> </returns>
		public static JobSettings CreateDefaultSettings() {
			// The values are the defaults, 0 retries and 60 seconds. This result is not validated.
			return new JobSettings();
		}

		/// <summary>
		/// Creates a JobSettings-object while defining the actual settings-values beforehand. Useful for instance when attaching a JobSettings-object to a Job-call within an APICallJob
		/// </summary>
		/// <param name="retryAttemptsIfFailed"> </param>
		/// <param name="retryAfterXSeconds"> </param>
		/// <returns> </returns>
		public static JobSettings CreateSettings(int retryAttemptsIfFailed,
		                                         int retryAfterXSeconds) {
			// The values are stored as given. Out-of-range values are caught only when Validate is
			// called.
			JobSettings jobSetttings = new JobSettings();
			jobSetttings.init(retryAttemptsIfFailed, retryAfterXSeconds);
			return jobSetttings;
		}

		/// <summary>
		/// Serializes the JobSettings as xml.
		/// </summary>
		/// <returns> </returns>
		public XDocument AsXDocument() {

			var settingElements = new List<XElement>() {
				createSettingElement("RetryAttemptsIfFailed", RetryAttemptsIfFailed.ToString()),
				createSettingElement("RetryAfterXSeconds", RetryAfterXSeconds.ToString())
			};

			return XDocumentUtility.BuildEmptyDocument(new XElement("Settings", settingElements));
		}

		private XElement createSettingElement(string name,
		                                      string valueAsString) {
			return new XElement("Setting", new XElement("Name", name), new XElement("Value", valueAsString));
		}

		/// <summary>
		/// Deserializes a JobSettings-xml-document into the calling JobSettings-instance.
		/// </summary>
		/// <param name="settingsDocument"> </param>
		public void initFromXDocument(XDocument settingsDocument) {

			// Starting from the current values means a setting absent from the document keeps its
			// present value, usually the default.
			int retryAttemptsIfFailed = RetryAttemptsIfFailed,
			    retryAfterXSeconds = RetryAfterXSeconds;

			try {

				XElement rootElement = settingsDocument.Root;
				// The root element's name is not checked. Any root with Setting children is
				// accepted.
				if (rootElement == null) {
					throw new Exception("Error finding Settings-Element!");
				}

				IEnumerable<XElement> settingElements = rootElement.Elements("Setting");
				foreach (XElement settingElement in settingElements) {

					string nameAsString = settingElement.Element("Name")?.Value;
					// Settings with unknown or missing names are ignored. If a name repeats, the
					// last value wins.
					switch (nameAsString) {
						case "RetryAttemptsIfFailed":
							XDocumentUtil.GetIntegerFromChildElement(settingElement, "Value", NullHandling.DoNotAllowNull, out int? retryAttemptsValue);
							// If the helper yields no value, .Value throws and the catch below
							// wraps the error.
							retryAttemptsIfFailed = retryAttemptsValue.Value;
							break;
						case "RetryAfterXSeconds":
							XDocumentUtil.GetIntegerFromChildElement(settingElement, "Value", NullHandling.DoNotAllowNull, out int? retryAfterValue);
							retryAfterXSeconds = retryAfterValue.Value;
							break;
						default:
							break;
					}
				}
				// Values are applied only after every setting is read, so a failure leaves the
				// instance unchanged.
				init(retryAttemptsIfFailed,
				     retryAfterXSeconds);
			} catch (JobSerializationException) {
				// This is rethrown as is so an already-specific error is not wrapped twice.
				throw;
			} catch (Exception ex) {
				throw new JobSerializationException($"Error deserializing JobSettings. Exception thrown was '{ex.Message}'", ex);
			}
		}

		public static void ThrowExceptionIfNotSame(JobSettings x,
		                                           JobSettings y) {

			// Two null settings count as equal. A single null is left to ThrowIfNullCheckFails.
			if (x == null && y == null) {
				return;
			}

			CompareHelper.ThrowIfNullCheckFails(x, y);

			CompareHelper.ThrowIfValuesAreNotEqual("RetryAttemptsIfFailed", x.RetryAttemptsIfFailed, y.RetryAttemptsIfFailed);
			CompareHelper.ThrowIfValuesAreNotEqual("RetryAfterXSeconds", x.RetryAfterXSeconds, y.RetryAfterXSeconds);
		}

		private static int getIntegerFromString(string settingName,
		                                        string valueAsString) {
			int value;
			if (int.TryParse(valueAsString, out value)) {
				return value;
			}
			throw new Exception($"Error reading Setting '{settingName}' as an integer. Value read was '{(valueAsString != null ? valueAsString : "(null)")}'.");
		}

		public object Clone() {
			// The clone copies the values without running Validate.
			JobSettings result = new JobSettings();
			result.init(RetryAttemptsIfFailed,
			            RetryAfterXSeconds);
			return result;
		}

		public JobSettings CloneJobSettings() => Clone() as JobSettings;

	}

}
