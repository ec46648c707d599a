/*
 * Represents a query output as two binary blobs, the query text and its result, each with its own
 * Guid. The string constructor compresses both texts through JobEncodingHelper.ZipStringToBytes
 * and records a size based on their character counts. The XML form keeps only the two ids. Loading
 * it back restores the ids and size but leaves both blobs null. GetJobOutputBinaryInfoList hands
 * the blobs out under the fixed names Query.bin and Result.bin, so they are stored apart from the
 * XML.
 */
namespace Renraro.Jobs {

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;

	public class JobOutput_RenraroQuery : JobOutputBase {

		/// <summary>
		/// Compressed bytes from init; null after XML loading or default construction.
		/// </summary>
		private byte[] queryData;
		private byte[] resultData;
		/// <summary>
		/// Derived from character counts, not from the compressed length.
		/// </summary>
		private int size;

		protected override JobOutputType jobOutputType() => JobOutputType.RenraroQuery;

		public Guid QueryBinaryId { get; private set; }
		public Guid ResultBinaryId { get; private set; }

		// -------
		// ctors
		// -------

		public JobOutput_RenraroQuery() {
			init(Guid.Empty,
			     Guid.Empty,
			     null,
			     null,
			     0);
		}

		/// <summary>
		/// Keeps known ids and size without any data, the same state XML loading produces.
		/// </summary>
		private JobOutput_RenraroQuery(Guid queryBinaryId,
		                               Guid resultBinaryId,
		                               int size) {
			init(queryBinaryId,
			     resultBinaryId,
			     null,
			     null,
			     size);
		}

		public JobOutput_RenraroQuery(string query,
		                              string result) {
			// Both strings must be non-null because Length is read here. The size counts two bytes
			// per character: a 10-character query and a 5-character result give (10 + 5) * 2 = 30.
			size = (query.Length + result.Length)*2;
			init(Guid.NewGuid(),
			     Guid.NewGuid(),
			     query,
			     result,
			     size);
		}

		/// <summary>
		/// Takes bytes that are already compressed and copies them, so Clone does not compress a
		/// second time.
		/// </summary>
		private JobOutput_RenraroQuery(Guid queryBinaryId,
		                               Guid resultBinaryId,
		                               byte[] queryData,
		                               byte[] resultData,
		                               int size) {
			this.QueryBinaryId = queryBinaryId;
			this.ResultBinaryId = resultBinaryId;
			this.queryData = queryData != null ? queryData.ToArray() : null;
			this.resultData = resultData != null ? resultData.ToArray() : null;
			this.size = size;
		}

		private void init(Guid queryBinaryId,
		                  Guid resultBinaryId,
		                  string query,
		                  string result,
		                  int size) {
			this.QueryBinaryId = queryBinaryId;
			this.ResultBinaryId = resultBinaryId;
			// Null text gives null data, so no compression is attempted.
			this.queryData = query != null ? JobEncodingHelper.ZipStringToBytes(query) : null;
			this.resultData = result != null ? JobEncodingHelper.ZipStringToBytes(result) : null;
			this.size = size;
		}

		// ----------
		// Overrides
		// ----------

		public override XElement AsXElement() {

			XElement result = asXElement(new XElement("QueryBinaryId", QueryBinaryId),
			                             new XElement("ResultBinaryId", ResultBinaryId));

			return result;
		}

		public override void InitializeFromOutputXElement(XElement outputXElement) {

			string valueAsString = outputXElement.Element("QueryBinaryId")?.Value;
			Guid queryBinaryId = Guid.Parse(valueAsString);

			valueAsString = outputXElement.Element("ResultBinaryId")?.Value;
			Guid resultBinaryId = Guid.Parse(valueAsString);

			valueAsString = outputXElement.Attribute("size")?.Value;
			// Convert.ToInt32(null) is 0, so a missing size attribute loads as size 0.
			int size = Convert.ToInt32(valueAsString);

			init(queryBinaryId,
			     resultBinaryId,
			     null,
			     null,
			     size);
		}

		public override long? ResultSize => size;

		public override List<JobBinaryInfo> GetJobOutputBinaryInfoList() {

			List<JobBinaryInfo> result = new List<JobBinaryInfo>();
			// Both entries are added even when their data is null, for example after XML loading.
			result.Add(new JobBinaryInfo("Query.bin", QueryBinaryId, queryData));
			result.Add(new JobBinaryInfo("Result.bin", ResultBinaryId, resultData));

			return result;
		}

		public override object Clone() {
			JobOutput_RenraroQuery result = new JobOutput_RenraroQuery(QueryBinaryId,
			                                                           ResultBinaryId,
			                                                           queryData,
			                                                           resultData,
			                                                           size);
			return result;
		}

		public JobOutput_RenraroQuery CloneJobOutputNoOutput() => Clone() as JobOutput_RenraroQuery;

		public override string ToString() {
			string result = $"{jobOutputType()}";
			return result;
		}

		public override void ThrowIfNotSame(JobOutputBase other, BinaryCompareKind binaryCompareKind) {
			if (other is not JobOutput_RenraroQuery) {
				throw new CompareException("Supplied 'other' JobOutputBase is not of dynamic type JobOutput_RenraroQuery. ");
			}
			JobOutput_RenraroQuery rhs = other as JobOutput_RenraroQuery;

			CompareHelper.ThrowIfValuesAreNotEqual("QueryBinaryId", QueryBinaryId, rhs.QueryBinaryId);
			CompareHelper.ThrowIfValuesAreNotEqual("ResultBinaryId", ResultBinaryId, rhs.ResultBinaryId);

			if (binaryCompareKind == BinaryCompareKind.AlsoCompareBinaryContents) {
				// Blob contents are checked only on request; ids and size are always checked.
				CompareHelper.ThrowIfValuesAreNotEqual("queryData", queryData, rhs.queryData);
				CompareHelper.ThrowIfValuesAreNotEqual("resultData", resultData, rhs.resultData);
			}

			CompareHelper.ThrowIfValuesAreNotEqual("size", size, rhs.size);
		}

	}

}
