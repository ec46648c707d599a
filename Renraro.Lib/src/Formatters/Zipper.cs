/*
 * Compresses and decompresses bytes, strings and streams with SharpZipLib, and can
 * binary-serialize an object graph straight into the compressed form. The static Type field picks
 * GZip, BZip2 or single-entry ZIP for every call through getZipper and getUnzipper. Data must
 * therefore be unzipped with the same Type it was zipped with, and changing Type affects all
 * callers at once. The byte-array, string and MemoryStream overloads all funnel into Zip(Stream or
 * byte[], Stream) or Unzip(Stream, Stream). String variants use UTF-8 for the text and Base64 for
 * the compressed form.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;

using System.Text;

namespace Renraro.Formatters
{
	/// <summary>
	/// Static Compressor
	/// 
	/// This class zips and unzips cleanly.
	/// </summary> 
	public static class Zipper
	{
		#region serializing

		/// <summary> Serializes an object to an output stream </summary>
		/// <param name="graph">An object</param>
		/// <param name="output">A Stream</param>
		/// <returns>The Stream containing the serialized object</returns>
		public static Stream Serialize(object graph, Stream output)
		{
			BinaryFormatter formatter= new BinaryFormatter();

			Stream serializeStream= getZipper(output);
			formatter.Serialize(serializeStream, graph);
			// Closing the compressing stream flushes its buffered data and writes the format's
			// trailer; without this, output would hold incomplete data. By SharpZipLib's default
			// stream ownership it also closes output, which is why callers take the result with
			// ToArray, since that still works on a closed MemoryStream.
			serializeStream.Close();
			
			return output;
		}

		/// <summary> Serializes an object to a memory stream </summary>
		/// <param name="graph">An object</param>
		/// <returns>Filled MemoryStream</returns>
		public static MemoryStream SerializeToStream(object graph)
		{
			// The cast holds because Serialize returns the same stream it was given.
			MemoryStream stream= (MemoryStream)Serialize(graph, new MemoryStream());
			return stream;
		}

		/// <summary> Serializes an object to an array of bytes </summary>
		/// <param name="graph">A serializable object</param>
		/// <returns>Array of serialized bytes</returns>
		public static byte[] Serialize(object graph)
		{
			byte[] bytes= SerializeToStream(graph).ToArray();
			return bytes;
		}

		#endregion Serializing

		#region zipping

		/// <summary> Zips a stream to an output stream </summary>
		/// <param name="input">Stream to zip</param>
		/// <param name="output">Stream to write result to</param>
		/// <returns>output</returns>
		public static Stream Zip(Stream input, Stream output)
		{
			Stream zipStream= getZipper(output);

			int size;
			byte[] buffer= new byte[4096];
			// Copies from input's current position to its end in 4096-byte chunks; a Read that
			// returns 0 marks the end.
			while((size= input.Read(buffer, 0, buffer.Length)) > 0)
				zipStream.Write(buffer, 0, size);

			input.Flush();
			zipStream.Close();
			return output;
		}

		/// <summary> Zips a byte array to an output stream </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <param name="output">Stream to write result to</param>
		/// <returns>output</returns>
		public static Stream Zip(byte[] bytes, Stream output)
		{
			Stream zipStream= getZipper(output);

			zipStream.Write(bytes, 0, bytes.Length);

			zipStream.Close();

			return output;
		}

		/// <summary> Zips a string to an output stream </summary>
		/// <param name="str">The string</param>
		/// <param name="output">Stream to write result to</param>
		/// <returns>output</returns>
		public static Stream Zip(string str, Stream output)
		{
			// Unzip(string) reverses this UTF-8 step after decompressing.
			byte[] bytes= Encoding.UTF8.GetBytes(str);
			return Zip(bytes, output);
		}


		/// <summary> Zips a stream to a memory stream </summary>
		/// <param name="input">Stream to zip</param>
		/// <returns>MemoryStream</returns>
		public static MemoryStream ZipToStream(Stream input)
		{
			MemoryStream stream= (MemoryStream)Zip(input, new MemoryStream());
			return stream;
		}

		/// <summary> Zips a byte array to a memory stream </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <returns>MemoryStream</returns>
		public static MemoryStream ZipToStream(byte[] bytes)
		{
			MemoryStream stream= (MemoryStream)Zip(bytes, new MemoryStream());
			return stream;
		}

		/// <summary> Zips a string to a memory stream </summary>
		/// <param name="str">The string</param>
		/// <returns>MemoryStream</returns>
		public static MemoryStream ZipToStream(string str)
		{
			MemoryStream stream= (MemoryStream)Zip(str, new MemoryStream());
			return stream;
		}


		/// <summary> Zips a byte array </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <returns>Array of zipped bytes</returns>
		public static byte[] Zip(byte[] bytes)
		{
			byte[] zipped= ZipToStream(bytes).ToArray();
			return zipped;
		}

		/// <summary> Zips a string </summary>
		/// <param name="str">The string</param>
		/// <returns>String</returns>
		public static string Zip(string str)
		{
			// Base64 keeps the compressed bytes printable: Unzip(Zip(s)) returns s as long as Type
			// is not changed in between.
			byte[] bytes= ZipToStream(str).ToArray();
			return Convert.ToBase64String(bytes);
		}

		#endregion zipping

		#region deserializing

		/// <summary> Deserializes an object from an input stream </summary>
		/// <param name="input">Stream to deserialize from</param>
		/// <returns>An object</returns>
		public static object Deserialize(Stream input)
		{
			BinaryFormatter formatter= new BinaryFormatter();

			// wrap new with using, since serializer leaves stream open.
			using(Stream deserializeStream= getUnzipper(input))
				return formatter.Deserialize(deserializeStream);
		}

		/// <summary> Deserializes an object from an array of bytes </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <returns>An object</returns>
		public static object Deserialize(byte[] bytes)
		{
			return Deserialize(new MemoryStream(bytes));
		}

		#endregion deserializing

		#region unzipping

		/// <summary> Unzips an input stream to an output stream </summary>
		/// <param name="input">Stream to unzip</param>
		/// <param name="output">Stream to write result to</param>
		/// <returns>Output Stream</returns>
		public static Stream Unzip(Stream input, Stream output)
		{
			// Writes the decompressed data to output and leaves output at its end, so callers that
			// read it back must rewind or use ToArray.
			Stream zipStream= getUnzipper(input);

			int size;
			byte[] buffer= new byte[4096];
			while((size= zipStream.Read(buffer, 0, buffer.Length)) > 0)
				output.Write(buffer, 0, size);

			input.Flush();
			zipStream.Close();
			return output;
		}

		/// <summary> Unzips a byte array to an output stream </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <param name="output">Stream to write result to</param>
		/// <returns>Input Stream</returns>
		public static Stream Unzip(byte[] bytes, Stream output)
		{
			// Returns output, the stream passed in.
			return Unzip(new MemoryStream(bytes), output); 
		}

		/// <summary> Unzips a string to an output stream </summary>
		/// <param name="str">The string</param>
		/// <param name="output">Stream to write result to</param>
		/// <returns>Input Stream</returns>
		public static Stream Unzip(string str, Stream output)
		{
			// Only Base64-decodes here; the decompressed result goes to output as raw bytes, not
			// text.
			byte[] bytes= Convert.FromBase64String(str);
			return Unzip(bytes, output);
		}


		/// <summary> Unzips a stream to a memory stream </summary>
		/// <param name="input">Stream to unzip</param>
		/// <returns>MemoryStream</returns>
		public static MemoryStream UnzipToStream(Stream input)
		{
			MemoryStream stream= (MemoryStream)Unzip(input, new MemoryStream());
			return stream;
		}

		/// <summary> Unzips a byte array to a memory stream </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <returns>MemoryStream</returns>
		public static MemoryStream UnzipToStream(byte[] bytes)
		{
			MemoryStream stream= (MemoryStream)Unzip(bytes, new MemoryStream());
			return stream;
		}

		/// <summary> Unzips a string to a memory stream </summary>
		/// <param name="str">The string</param>
		/// <returns>MemoryStream</returns>
		public static MemoryStream UnzipToStream(string str)
		{
			MemoryStream stream= (MemoryStream)Unzip(str, new MemoryStream());
			return stream;
		}


		/// <summary> Unzips a byte array </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <returns>Array of deserialized bytes</returns>
		public static byte[] Unzip(byte[] bytes)
		{
			byte[] unzipped= UnzipToStream(bytes).ToArray();
			return unzipped;
		}

		/// <summary> Unzips a string </summary>
		/// <param name="str">The string</param>
		/// <returns>String</returns>
		public static string Unzip(string str)
		{
			// Reverses Zip(string): Base64 decode, decompress, then UTF-8 decode.
			byte[] bytes= UnzipToStream(Convert.FromBase64String(str)).ToArray();
			return Encoding.UTF8.GetString(bytes);
		}

		#endregion unzipping

		/// <summary>
		/// GZip is the first member, so it is also Type's default value; both factory methods fall
		/// back to GZip for any value not listed.
		/// </summary>
		public enum ZipType
		{
			GZip,
			BZip2,
			Zip
		}
		
		/// <summary>
		/// Shared by every call on every thread; set it before zipping and keep it unchanged for
		/// unzipping.
		/// </summary>
		public static ZipType Type;

		private static Stream getUnzipper(Stream input)
		{
			switch(Type) 
			{
				case ZipType.BZip2: return new BZip2InputStream(input);
				case ZipType.Zip:
					// Moves to the first entry so reads return that entry's content; any further
					// entries are ignored.
					ZipInputStream zipIn= new ZipInputStream(input);
					zipIn.GetNextEntry();
					return zipIn;
				default: return new GZipInputStream(input);
			}
		}

		private static Stream getZipper(Stream output)
		{
			switch(Type) 
			{
				case ZipType.BZip2: return new BZip2OutputStream(output);
				case ZipType.Zip:
					// ZIP needs a named entry to hold the data, so every archive written here has
					// a single entry called data.
					ZipOutputStream zipOut= new ZipOutputStream(output);
					zipOut.PutNextEntry(new ZipEntry("data"));
					return zipOut;
				default: return new GZipOutputStream(output);
			}
		}
	}
}
