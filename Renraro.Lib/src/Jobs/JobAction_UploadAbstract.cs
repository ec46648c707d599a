/*
 * Base class for job actions that carry a binary to upload, identified by a Guid and a file name.
 * init copies the caller's stream into a private MemoryStream, which subclasses and
 * GetStreamToUpload share. The XML constructor leaves that stream null because XML holds only the
 * id and the name. The same id and name feed the binary info list, the display text and the XML
 * element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

using Renraro.Utils;

namespace Renraro.Jobs
{
	public abstract class JobAction_UploadAbstract : JobAction_Base
	{
		#region Public Methods
		public Guid? BinaryId { get; private set; }

		public string Filename { get; private set; }

		protected MemoryStream streamToUpload;

		/// <summary>
		/// The public constructor always assigns a fresh Guid, so two actions built from the same
		/// stream get different binary ids.
		/// </summary>
		public JobAction_UploadAbstract( Stream stream, string filename = "file.bin" )
		{
			init( stream, Guid.NewGuid(), filename );
		}

		protected JobAction_UploadAbstract( Stream stream, Guid? binaryId, string filename = "file.bin" )
		{
			init( stream, binaryId, filename );
		}

		protected JobAction_UploadAbstract( XElement jobActionXElement )
		{
			Guid? binaryId;
			string filename;
			getParametersFromXElement( jobActionXElement, out binaryId, out filename );

			init( null, binaryId, filename );
		}

		protected void init( Stream stream, Guid? binaryId, string filename )
		{
			if ( stream != null )
			{
				// The source is rewound and copied in full, so it must be seekable. Its position
				// is left at the end, and the caller keeps the stream.
				stream.Position = 0;

				this.streamToUpload = new MemoryStream();
				stream.CopyTo( this.streamToUpload );
				this.streamToUpload.Position = 0;
			}
			else
			{
				this.streamToUpload = null;
			}

			BinaryId = binaryId;
			Filename = filename;
		}

		public override bool DoesNeedUpload()
		{
			return true;
		}

		public override List<JobBinaryInfo> GetJobActionBinaryInfoList()
		{
			// BinaryId must have a value here, because Value on a null Guid? throws
			// InvalidOperationException. The bytes are left null.
			List<JobBinaryInfo> retval = new List<JobBinaryInfo>
			{
				new JobBinaryInfo( Filename, BinaryId.Value, null )
			};

			return retval;
		}

		public override string ToDisplay()
		{
			string retval = String.Format( "{0} - '{1}'", ActionType, Filename );
			return retval;
		}

		protected virtual void getParametersFromXElement( XElement jobActionXElement, out Guid? binaryId, out string filename )
		{
			XDocumentUtil.GetGuidFromChildElement( jobActionXElement, "BinaryId", NullHandling.AllowNull, out binaryId );
			XDocumentUtil.GetStringFromChildElement( jobActionXElement, "Filename", NullHandling.AllowNull, out filename );
		}

		public virtual BinaryStorageKind GetBinaryStoragerKind()
		{
			return BinaryStorageKind.ZipFile;
		}

		public MemoryStream GetStreamToUpload()
		{
			return streamToUpload;
		}

		public override XElement AsXElement()
		{
			// An absent id and an empty file name are left out. Since the reader allows nulls, an
			// empty name comes back as null.
			XElement retval = asXElement( BinaryId.HasValue ? new XElement( "BinaryId", BinaryId ) : null, 
					!String.IsNullOrEmpty( Filename ) ? new XElement( "Filename", Filename ) : null );

			return retval;
		}

		public override void ThrowExceptionIfNotSameJobAction( JobAction_Base other, BinaryCompareKind binaryCompare )
		{
			base.ThrowExceptionIfNotSameJobAction( other, binaryCompare );

			JobAction_UploadAbstract otherCast = other as JobAction_UploadAbstract;

			CompareHelper.ThrowIfValuesAreNotEqual( "BinaryId", BinaryId, otherCast.BinaryId );
			CompareHelper.ThrowIfValuesAreNotEqual( "Filename", Filename, otherCast.Filename );

			// Stream contents are compared only when CompareBinaries is requested, while the id
			// and name are always compared.
			if ( binaryCompare == BinaryCompareKind.CompareBinaries )
			{
				CompareHelper.ThrowIfValuesAreNotEqual( "streamToUpload", streamToUpload, otherCast.streamToUpload );
			}
		}
		#endregion Public Methods
	}
}
