/*
 * Represents a job output that is a single text message. It is stored in XML as a Message child
 * element and carries no binary data or size.
 */
namespace Renraro.Jobs {
	using System.Xml.Linq;

	public class JobOutput_Message : JobOutputBase {

		protected override JobOutputType jobOutputType() => JobOutputType.Message;

		public string Message { get; private set; }

		// -------
		// ctors
		// -------

		public JobOutput_Message() {
			// Leaves Message null, the same result as loading XML that has no Message element.
			init(null);
		}

		public JobOutput_Message(string message) {
			init(message);
		}

		// ----------
		// Overrides
		// ----------

		public override XElement AsXElement() {

			XElement result = asXElement(new XElement("Message", Message));

			return result;
		}

		public override void InitializeFromOutputXElement(XElement outputXElement) {

			string valueAsString = outputXElement.Element("Message")?.Value;
			string message = valueAsString;

			init(message);
		}

		private void init(string message) {
			Message = message;
		}

		/// <summary>
		/// A message has no size, so JobResult.ResultSize leaves it out of its sum; if every output
		/// returns null, the total is null.
		/// </summary>
		public override long? ResultSize => null;

		public override void ThrowIfNotSame(JobOutputBase other, BinaryCompareKind binaryCompareKind) {

			if (other is not JobOutput_Message) {
				throw new CompareException("Supplied 'other' JobOutputBase is not of dynamic type JobOutput_Message. ");
			}
			JobOutput_Message rhs = other as JobOutput_Message;

			// The type check above also rejects a null other, so rhs is non-null here.
			CompareHelper.ThrowIfValuesAreNotEqual("Message", Message, rhs.Message);
		}

		public override object Clone() {
			JobOutput_Message result = new JobOutput_Message(Message);
			return result;
		}

		public JobOutput_Message CloneJobOutputNoOutput() => Clone() as JobOutput_Message;

		public override string ToString() {
			string result = $"{jobOutputType()} - Message: '{Message}'";
			return result;
		}

	}

}
