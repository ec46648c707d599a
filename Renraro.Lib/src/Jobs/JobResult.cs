namespace Renraro.Jobs {

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using System.Xml.XPath;

	/// <summary>
	/// Represents the result of a Job being run. The result may be the simple one of success/failure, but it may also have the potential to contain questions, deltas, serialized instances etc. which will be gathered into the JobOutput-List.
	/// The purpose of this class is to compound all the different results from a Job being run into one container which makes it understandable and simple to work with.
	/// The purpose of this class is also to enable a JobResult to capture everything about a single run of a job. The JobResult is meant to be stored on disk so that it may be used for later inspection (debugging purposes).
	/// Also, the JobResult-class implements a AsXDocument()-method and a CreateFromXml-method which allows the JobResult to be serialized and deserialized at wish.
	/// </summary>
	public class JobResult : ICloneable, IEnumerable<JobOutputBase> {

		private List<JobOutputBase> jobOutputBaseList;

		private JobResult() {
			jobOutputBaseList = new List<JobOutputBase>();
		}

		public static JobResult CreateFromJobOutputList(List<JobOutputBase> jobOutputList) {
			JobResult jobResult = new JobResult();
			// Each output is cloned, so later changes to the caller's outputs do not alter this
			// result. A null list throws.
			jobResult.jobOutputBaseList.AddRange(jobOutputList.Select(jo => jo.CloneJobOutputBase()));
			return jobResult;
		}

		/// <summary>
		/// Deserializes a JobResult from a xml-string. Mainly used for job logging purposes.
		/// </summary>
		/// <param name="resultDocumentAsString"> </param>
		/// <returns> </returns>
		public static JobResult CreateFromXmlString(string resultDocumentAsString) {
			return CreateFromXDocument(XDocument.Parse(resultDocumentAsString));
		}

		/// <summary>
		/// Deserializes a JobResult from an xml-document. Mainly used for job logging purposes.
		/// </summary>
		/// <param name="resultDocument"> </param>
		/// <returns> </returns>
		public static JobResult CreateFromXDocument(XDocument resultDocument) {
			JobResult jobResult = new JobResult();
			// Only Output elements at exactly this path are read, in document order. Any other
			// document gives an empty result, not an error.
			IEnumerable<XElement> outputElementList = resultDocument.XPathSelectElements("/Response/Result/Outputs/Output");
			jobResult.jobOutputBaseList.AddRange(outputElementList.Select(joe => JobOutputBase.CreateFromOutputXElement(joe)));
			return jobResult;
		}

		/// <summary>
		/// Serializes this JobResult to an XDocument which may be stored inside a JobRun-log for inspection at a later time.
		/// </summary>
		/// <returns> </returns>
		public XDocument AsXDocument() {
			// This builds the same Response/Result/Outputs nesting that CreateFromXDocument reads
			// back. Binary contents are not included.
			XDocument result = new XDocument(new XElement("Response", new XElement("Result", new XElement("Outputs", jobOutputBaseList.Select(jo => jo.AsXElement())))));
			return result;
		}

		/// <summary>
		/// Returns the size of the total JobResult.
		/// </summary>
		public long? ResultSize => jobOutputBaseList.Any(jo => jo.ResultSize.HasValue) ? jobOutputBaseList.Where(jo => jo.ResultSize.HasValue).Sum(jo => jo.ResultSize) : (long?)null;

		public object Clone() {
			JobResult result = new JobResult();
			result.jobOutputBaseList = jobOutputBaseList.Select(jo => jo.CloneJobOutputBase()).ToList();
			return result;
		}

		public JobResult CloneJobResult() => Clone() as JobResult;

		public IEnumerator<JobOutputBase> GetEnumerator() {
			foreach (var jobOutputBase in jobOutputBaseList) {
				yield return jobOutputBase;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>
		/// Number of JobOutput-entries associated with this JobResult.
		/// </summary>
		public int Count => jobOutputBaseList.Count;

		public static void ThrowExceptionIfNotSameJobResult(JobResult x,
		                                                    JobResult y) {

			// Two null results count as equal. A single null is left to ThrowIfNullCheckFails.
			if (x == null && y == null) {
				return;
			}

			CompareHelper.ThrowIfNullCheckFails(x, y);

			// Counts are checked first so the positional lookups below always find an element.
			if (x.Count != y.Count) {
				throw new CompareException($"Number of JobOutputs are not the same. {x.Count} vs. {y.Count}.");
			}

			// Outputs are matched by position, so the same outputs in a different order do not
			// count as the same.
			for (int index = 0; index < x.Count; index++) {

				JobOutputBase joLhs = x.Skip(index).First(),
				              joRhs = y.Skip(index).First();

				JobOutputBase.ThrowExceptionIfNotSameJobOutput(joLhs, joRhs);
			}
		}

	}

}
