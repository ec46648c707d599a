/*
 * Defines a test job that carries an upload stream from its base class plus one optional integer,
 * which is only stored, serialized and compared here. It can be built from a stream, with or
 * without a binary id, or from XML. The XML path leaves the stream empty and reads only the id,
 * the file name and the integer.
 */
using System;
using System.IO;
using System.Xml.Linq;

using Renraro.Utils;

namespace Renraro.Jobs
{
	public class JobAction_TestJob_CountNoOfBytes : JobAction_UploadAbstract
	{
		#region Public Methods

		public override JobActionType ActionType
		{
			get { return JobActionType.TestJob_CountNoOfBytes; }
		}

		public int? UselessParameter { get; private set; }

		public JobAction_TestJob_CountNoOfBytes( Stream stream, Guid? binaryId, string filename, int? uselessParameter ) : base( stream, binaryId, filename )
		{
			init( uselessParameter );
		}

		/// <summary>
		/// This overload lets the base class generate a new Guid for the binary id.
		/// </summary>
		public JobAction_TestJob_CountNoOfBytes( Stream stream, string filename, int? uselessParameter ) : base( stream, filename )
		{
			init( uselessParameter );
		}

		public JobAction_TestJob_CountNoOfBytes( XElement jobActionXElement ) : base( jobActionXElement )
		{
			int? uselessParameter;
			getParametersFromXElement( jobActionXElement, out uselessParameter );

			init( uselessParameter );
		}

		private void init( int? uselessParameter )
		{
			UselessParameter = uselessParameter;
		}

		public override XElement AsXElement()
		{
			// The integer is appended to the element built by the base, so the XML holds BinaryId,
			// Filename and UselessParameter side by side.
			XElement retval = base.AsXElement();

			retval.Add( new XElement( "UselessParameter", UselessParameter ) );

			return retval;
		}

		protected void getParametersFromXElement( XElement jobActionXElement, out int? uselessParameter )
		{
			XDocumentUtil.GetIntegerFromChildElement( jobActionXElement, "UselessParameter", NullHandling.AllowNull, out uselessParameter );
		}

		public override void ThrowExceptionIfNotSameJobAction( JobAction_Base other, BinaryCompareKind binaryCompare )
		{
			base.ThrowExceptionIfNotSameJobAction( other, binaryCompare );

			JobAction_TestJob_CountNoOfBytes otherCast = other as JobAction_TestJob_CountNoOfBytes;

			CompareHelper.ThrowIfValuesAreNotEqual( "UselessParameter", UselessParameter, otherCast.UselessParameter );
		}

		public override object Clone()
		{
			// The base init copies the stream into a new MemoryStream, so the clone gets its own
			// buffer. A clone of an action built from XML has no stream.
			var clone = new JobAction_TestJob_CountNoOfBytes( streamToUpload, BinaryId, Filename, UselessParameter );
			return clone;
		}
		#endregion Public Methods
	}
}
