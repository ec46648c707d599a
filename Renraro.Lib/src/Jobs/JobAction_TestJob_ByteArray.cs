/*
 * Describes a test job whose only parameter is a byte array size, and which reports that it
 * produces a result. It is built either from a value or from its XML form. AsXElement writes the
 * same SizeOfByteArray child that the XML constructor reads back, so a round trip keeps the value.
 */
using System.Xml.Linq;

using Renraro.Utils;

namespace Renraro.Jobs
{
	public class JobAction_TestJob_ByteArray : JobAction_Base
	{
		#region Public Methods

		public override JobActionType ActionType
		{
			get { return JobActionType.TestJob_ByteArray; }
		}

		public int? SizeOfByteArray { get; private set; }

		public JobAction_TestJob_ByteArray( int? sizeOfByteArray )
		{
			init( sizeOfByteArray );
		}

		public JobAction_TestJob_ByteArray( XElement jobActionXElement )
		{
			int? sizeOfByteArray;

			getParametersFromXElement( jobActionXElement, out sizeOfByteArray );

			init( sizeOfByteArray );
		}

		private void init( int? sizeOfByteArray )
		{
			SizeOfByteArray = sizeOfByteArray;
		}

		public override bool DoesProduceResult()
		{
			return true;
		}

		public override void Validate()
		{
			// Null or negative sizes are rejected, while zero passes, so a size of 0 is a valid
			// empty array.
			if ( !SizeOfByteArray.HasValue || SizeOfByteArray.Value < 0 )
			{
				throw new JobValidationException( string.Format( "When using test job '{0}', then specified size of the byte array must be assigned a non-negative value.",
					JobActionType.TestJob_ByteArray ) );
			}
		}

		public override XElement AsXElement()
		{
			XElement retval = asXElement( new XElement( "SizeOfByteArray", SizeOfByteArray ) );

			return retval;
		}

		private static void getParametersFromXElement( XElement jobActionXElement, out int? sizeOfByteArray )
		{
			XDocumentUtil.GetIntegerFromChildElement( jobActionXElement, "SizeOfByteArray", NullHandling.DoNotAllowNull, out sizeOfByteArray );
		}

		public override void ThrowExceptionIfNotSameJobAction( JobAction_Base other, BinaryCompareKind binaryCompare )
		{
			// The shared base comparison runs first, and only then is the size compared.
			base.ThrowExceptionIfNotSameJobAction( other, binaryCompare );

			JobAction_TestJob_ByteArray otherCast = other as JobAction_TestJob_ByteArray;

			CompareHelper.ThrowIfValuesAreNotEqual( "SizeOfByteArray", SizeOfByteArray, otherCast.SizeOfByteArray );
		}

		public override object Clone()
		{
			// The clone is built through the value constructor from the current size, so no XML
			// round trip is involved.
			var clone = new JobAction_TestJob_ByteArray( SizeOfByteArray );

			return clone;
		}
		#endregion Public Methods
	}
}
