/*
 * Represents a job output made of one named binary file. The byte-array constructor copies the
 * data, takes its length as the size and draws a new BinaryId. AsXElement writes only the name and
 * id, so the bytes travel separately through GetJobOutputBinaryInfoList. Loading through
 * InitializeFromOutputXElement restores name, id and size but leaves FileData null. Every
 * constructor and Clone go through init, which copies any supplied array so the instance does not
 * hold the caller's buffer.
 */
namespace Renraro.Jobs {

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;

	public class JobOutput_File : JobOutputBase {

		public byte[] FileData;

		protected override JobOutputType jobOutputType() => JobOutputType.File;

		/// <summary>
		/// Byte count kept apart from FileData, so ResultSize still reports it after XML loading,
		/// when FileData is null.
		/// </summary>
		private int size;

		public string FileName { get; private set; }
		/// <summary>
		/// Path.GetExtension keeps the leading dot: "report.pdf" gives ".pdf", and a null FileName
		/// gives null.
		/// </summary>
		public string Extension => System.IO.Path.GetExtension(FileName);

		public Guid BinaryId { get; private set; }

		// -------
		// ctors
		// -------

		public JobOutput_File() {
			// Empty instance with no name, a Guid.Empty id, no data and size 0, to be filled later
			// by InitializeFromOutputXElement.
			init(null,
			     Guid.Empty,
			     null,
			     0);
		}

		public JobOutput_File(string fileName,
		                      byte[] fileData) {
			// An empty array is accepted and gives size 0; only null is rejected.
			if (fileData == null) {
				throw new JobOutputException($"Supplied FileData for '{nameof(JobOutput_File)}' may not be null. Please supply an empty byte-array in such cases.");
			}
			init(fileName,
			     Guid.NewGuid(),
			     fileData,
			     fileData.Length);
		}

		/// <summary>
		/// Used by Clone so the copy keeps the existing BinaryId instead of drawing a new one.
		/// </summary>
		private JobOutput_File(string fileName,
		                       Guid binaryId,
		                       byte[] fileData,
		                       int size) {
			init(fileName,
			     binaryId,
			     fileData,
			     size);
		}

		public JobOutput_File(XElement outputXElement) {
			InitializeFromOutputXElement(outputXElement);
		}

		// ----------
		// Overrides
		// ----------

		public override XElement AsXElement() {

			XElement result = asXElement(new XElement("FileName", FileName),
			                             new XElement("BinaryId", BinaryId));

			return result;
		}

		public override void InitializeFromOutputXElement(XElement outputXElement) {

			string valueAsString = outputXElement.Element("FileName")?.Value;
			string fileName = valueAsString;

			valueAsString = outputXElement.Element("BinaryId")?.Value;
			// Guid.Parse throws if the BinaryId element is missing or not a valid Guid.
			Guid binaryId = Guid.Parse(valueAsString);

			valueAsString = outputXElement.Attribute("size")?.Value;
			// Convert.ToInt32 returns 0 for a null string, so a missing size attribute loads as
			// size 0.
			int size = Convert.ToInt32(valueAsString);

			init(fileName,
			     binaryId,
			     null,
			     size);
		}

		private void init(string fileName,
		                  Guid binaryId,
		                  byte[] fileData,
		                  int size) {
			FileName = fileName;
			// ToArray makes a separate copy; null stays null.
			FileData = fileData != null ? fileData.ToArray() : null;
			this.size = size;
			BinaryId = binaryId;
		}

		public override long? ResultSize => size;

		public override List<JobBinaryInfo> GetJobOutputBinaryInfoList() {

			List<JobBinaryInfo> result = new List<JobBinaryInfo>();
			result.Add(new JobBinaryInfo(FileName, BinaryId, FileData));

			return result;
		}

		public override object Clone() {
			JobOutput_File result = new JobOutput_File(FileName, BinaryId, FileData, size);
			return result;
		}

		public JobOutput_File CloneJobOutputNoOutput() => Clone() as JobOutput_File;

		public override string ToString() {
			string result = $"{jobOutputType()} - FileName: '{FileName}' Bytes: {(FileData != null ? FileData.Length.ToString() : "(null)")}";
			return result;
		}

		public override void ThrowIfNotSame(JobOutputBase other, BinaryCompareKind binaryCompareKind) {

			if (other is not JobOutput_File) {
				throw new CompareException("Supplied 'other' JobOutputBase is not of dynamic type JobOutput_File. ");
			}
			JobOutput_File rhs = other as JobOutput_File;

			CompareHelper.ThrowIfValuesAreNotEqual("FileName", FileName, rhs.FileName);
			CompareHelper.ThrowIfValuesAreNotEqual("BinaryId", BinaryId, rhs.BinaryId);

			if (binaryCompareKind == BinaryCompareKind.AlsoCompareBinaryContents) {
				// Bytes are compared only in this branch. With any other compare kind, outputs
				// with equal name, id and size pass even if their contents differ.
				CompareHelper.ThrowIfValuesAreNotEqual("FileData", FileData, rhs.FileData);
			}

			CompareHelper.ThrowIfValuesAreNotEqual("size", size, rhs.size);

		}

	}

}
