/*
 * Marks a job run that produced nothing. It holds no state, so its XML is only what the base
 * asXElement writes and loading reads nothing. ThrowIfNotSame passes whenever the other output is
 * of this type.
 */
namespace Renraro.Jobs {

	using System.Xml.Linq;

	public class JobOutput_NoOutput : JobOutputBase {

		protected override JobOutputType jobOutputType() => JobOutputType.NoOutput;

		public JobOutput_NoOutput() {
		}

		public override XElement AsXElement() {
			XElement result = asXElement();
			return result;
		}

		public override void InitializeFromOutputXElement(XElement outputXElement) {
		}

		/// <summary>
		/// Null keeps this output out of the JobResult.ResultSize sum.
		/// </summary>
		public override long? ResultSize => null;

		public override void ThrowIfNotSame(JobOutputBase other, BinaryCompareKind binaryCompareKind) {

			if (other is not JobOutput_NoOutput) {
				throw new CompareException("Supplied 'other' JobOutputBase is not of dynamic type JobOutput_NoOutput. ");
			}
		}

		public override object Clone() {
			JobOutput_NoOutput result = new JobOutput_NoOutput();
			return result;
		}

		public JobOutput_NoOutput CloneJobOutputNoOutput() => Clone() as JobOutput_NoOutput;

		public override string ToString() {
			string result = $"{jobOutputType()}";
			return result;
		}

	}

}
