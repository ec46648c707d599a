/*
 * Holds a file name and binary id together with optional bytes, which SetBytes can supply after
 * construction. ToDisplayNameWithId renders the name followed by the id in parentheses.
 */
using System;

namespace Renraro.Jobs
{
	public class JobBinaryInfo
	{
		#region Public Methods
		public string FileName { get; private set; }

		public Guid BinaryId { get; private set; }

		public byte[] Bytes { get; private set; }

		public JobBinaryInfo( string fileName, Guid binaryId, byte[] bytes )
		{
			this.FileName = fileName;
			this.BinaryId = binaryId;
			this.Bytes = bytes;
		}

		public string ToDisplayNameWithId()
		{
			string retval = String.Format( "{0} ({1})", FileName, BinaryId );

			return retval;
		}

		public void SetBytes( byte[] bytes )
		{
			Bytes = bytes;
		} 
		#endregion Public Methods
	}
}
