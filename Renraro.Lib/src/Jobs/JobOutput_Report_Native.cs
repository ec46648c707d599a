/*
 * Represents a native report output as one named binary blob with its own Guid. The byte-array
 * constructor copies the data, takes its length as the size and draws a new BinaryId. The XML form
 * holds only Name and BinaryId; loading it restores those and the size attribute but not the
 * bytes. Unlike JobOutput_File, the bytes are private, so they leave the instance only through
 * GetJobOutputBinaryInfoList, where Name serves as the file name.
 */
namespace Renraro.Jobs {

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using Renraro.Utils;

	public class JobOutput_Report_Native : JobOutputBase {

		/// <summary>
		/// Separate copy of the report bytes; null when loaded from XML or default-constructed.
		/// </summary>
		private byte[] fileData;
		private int size;

		protected override JobOutputType jobOutputType() => JobOutputType.ReportNative;

		public string Name { get; private set; }

		public Guid BinaryId { get; private set; }

		// -------
		// ctors
		// -------

		public JobOutput_Report_Native() {
			init(null,
			     Guid.Empty,
			     null,
			     0);
		}

		/// <summary>
		/// Rebuilds an instance from id and size alone, with no data.
		/// </summary>
		private JobOutput_Report_Native(string name,
		                                Guid binaryId,
		                                int size) {
			init(name,
			     binaryId,
			     null,
			     size);
		}

		public JobOutput_Report_Native(string name,
		                               byte[] fileData) {
			// Empty arrays are allowed and give size 0.
			if (fileData == null) {
				throw new JobOutputException($"Supplied FileData for '{nameof(JobOutput_Report_Native)}' may not be null. Please supply an empty byte-array in such cases.");
			}
			init(name,
			     Guid.NewGuid(),
			     fileData,
			     fileData.Length);
		}

		/// <summary>
		/// Clone's path: keeps the same BinaryId and passes the bytes to init, which copies them.
		/// </summary>
		private JobOutput_Report_Native(string name,
		                                Guid binaryId,
		                                byte[] fileData,
		                                int size) {
			init(name,
			     binaryId,
			     fileData,
			     size);
		}

		public JobOutput_Report_Native(XElement outputXElement) {
			InitializeFromOutputXElement(outputXElement);
		}

		// ----------
		// Overrides
		// ----------

		public override XElement AsXElement() {

			XElement result = asXElement(new XElement("Name", this.Name),
			                             new XElement("BinaryId", this.BinaryId));

			return result;
		}

		public override void InitializeFromOutputXElement(XElement outputXElement) {

			string valueAsString = outputXElement.Element("Name")?.Value;
			string name = valueAsString;

			valueAsString = outputXElement.Element("BinaryId")?.Value;
			// Guid.Parse throws on a missing or malformed BinaryId element.
			Guid binaryId = Guid.Parse(valueAsString);

			valueAsString = outputXElement.Attribute("size")?.Value;
			// A missing size attribute becomes 0 through Convert.ToInt32.
			int size = Convert.ToInt32(valueAsString);

			init(name,
			     binaryId,
			     null,
			     size);
		}
      
		private void init(string name,
		                  Guid binaryId,
		                  byte[] fileData,
		                  int size) {
			Name = name;
			this.fileData = fileData != null ? fileData.ToArray() : null;
			this.size = size;
			BinaryId = binaryId;
		}

		/// <summary>
		/// Taken from the stored size rather than fileData.Length, so it still holds when the data
		/// is not loaded.
		/// </summary>
		public override long? ResultSize => size;

		public override List<JobBinaryInfo> GetJobOutputBinaryInfoList() {

			List<JobBinaryInfo> result = new List<JobBinaryInfo>();
			result.Add(new JobBinaryInfo(Name, BinaryId, fileData));

			return result;
		}

		public override object Clone() {
			JobOutput_Report_Native result = new JobOutput_Report_Native(Name, BinaryId, fileData, size);
			return result;
		}

		public JobOutput_Report_Native CloneJobOutputNoOutput() => Clone() as JobOutput_Report_Native;

		public override string ToString() {
			// Prints "(null)" for Bytes when the data was not loaded, as after XML loading.
			string result = $"{jobOutputType()} - FileName: '{Name}' Bytes: {(fileData != null ? fileData.Length.ToString() : "(null)")}";
			return result;
		}

		public override void ThrowIfNotSame(JobOutputBase other, BinaryCompareKind binaryCompareKind) {

			if (other is not JobOutput_Report_Native) {
				throw new CompareException("Supplied 'other' JobOutputBase is not of dynamic type JobOutput_Report_Native. ");
			}
			JobOutput_Report_Native rhs = other as JobOutput_Report_Native;

			CompareHelper.ThrowIfValuesAreNotEqual("Name", Name, rhs.Name);
			CompareHelper.ThrowIfValuesAreNotEqual("BinaryId", BinaryId, rhs.BinaryId);

			if (binaryCompareKind == BinaryCompareKind.AlsoCompareBinaryContents) {
				CompareHelper.ThrowIfValuesAreNotEqual("fileData", fileData, rhs.fileData);
			}

			// Size is compared whatever the compare kind.
			CompareHelper.ThrowIfValuesAreNotEqual("size", size, rhs.size);

		}

	}

}
