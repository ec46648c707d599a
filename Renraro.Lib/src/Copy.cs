using System.Data;
using System.IO;

namespace Renraro
{
	/// <summary>
	/// Copies of rows and streams for the debug views.
	/// </summary>
	public static class Copy
	{
		/// <summary>
		/// Copies the row into an empty clone of its table, so the copy's Table holds just that row.
		/// </summary>
		public static DataRow DataRow(DataRow row)
		{
			DataTable table = row.Table.Clone();
			table.ImportRow(row);
			return table.Rows[0];
		}

		public static void ToStream(string text, Stream stream)
		{
			byte[] bytes = Constants.UTF8WithoutByteOrderMarker.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		public static void ToStream(MemoryStream source, Stream stream)
		{
			source.WriteTo(stream);
		}

		public static byte[] ToBytes(Stream stream) => Utils.StreamUtils.ToByteArray(stream);
	}
}
