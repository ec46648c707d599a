/*
 * Compresses data into an in-memory buffer in the format that the static Type held when the
 * instance was built. The Read overloads push raw bytes, UTF-8 text or a BinaryFormatter graph
 * into the compressing stream. ToBytes finishes the compressor once and copies out the buffer, and
 * the Write overloads and ToString emit that result raw or as Base64. All Read calls must come
 * before the first ToBytes, Write or ToString, because those close the compressor. Changing Type
 * affects only instances created later.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using System.Xml;

namespace Renraro.Formatters
{
    public class Zipper2 : IDisposable
    {
        /// <summary>
        /// Enumerator for the possible types of zip handling
        /// </summary>
        public enum ZipType { GZip, BZip2, Zip }

        /// <summary>
        /// Current zip type for the Zipper2 class
        /// </summary>
        public static ZipType Type = ZipType.GZip;

        /// <summary>
        /// The compressor wraps zipped without owning it, so closing the compressor leaves the
        /// buffer open and readable.
        /// </summary>
        private Stream zipper;

        private MemoryStream zipped;

        /// <summary>
        /// Makes close run once, so repeated ToBytes calls return the same bytes.
        /// </summary>
        private bool isZipperOpen = true;

        public void Dispose()
        {
            if (zipped != null)
            {
                zipped.Dispose();
            }
            GC.SuppressFinalize(this);
        }

        public Zipper2()
        {
            // This is the channel we write an object graph to be zipped into from Read()
            zipped = new MemoryStream();
            // This is where we read from the stream into a byte array zip it depending on selected method.
            zipper = getZipper(zipped);
        }

        /// <summary>
        /// Allocates offset + count bytes but fills only from offset onward, and compresses only
        /// the bytes actually read, which can be fewer than count. The return value is that count,
        /// and 0 at the end of input.
        /// </summary>
        public int Read(Stream inputStream, int offset, int count)
        {
            byte[] data = new byte[offset + count];
            int result = inputStream.Read(data, offset, count);
            zipper.Write(data, offset, result);
            return result;
        }

        public void Read(Stream inputStream)
        {
            int bytes = 0;
            byte[] data = new byte[4096];

            while ((bytes = inputStream.Read(data, 0, data.Length)) > 0)
            {
                zipper.Write(data, 0, bytes);
            }
        }

        public void Read(TextReader textReader)
        {
            int count = 0;
            char[] buffer = new char[2048];
            byte[] bytes;
            while ((count = textReader.Read(buffer, 0, buffer.Length)) > 0)
            {
                // Each chunk of up to 2048 characters is encoded to UTF-8 on its own before being
                // compressed.
                bytes = Encoding.UTF8.GetBytes(buffer, 0, count);
                zipper.Write(bytes, 0, bytes.Length);
            }
        }

        public void Read(string inputString)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(inputString);
            zipper.Write(bytes, 0, bytes.Length);
        }

        public void Read(object graph)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(zipper, graph);
        }

        /// <summary>
        /// Closing the compressor writes the format's trailing data; the buffer is incomplete until
        /// then. Position goes back to 0 so readers of the MemoryStream property start at the
        /// beginning.
        /// </summary>
        private void close()
        {
            if (isZipperOpen)
            {
                zipper.Close();
                isZipperOpen = false;
                zipped.Position = 0;
            }
        }

        public void Write(Stream output)
        {
            byte[] buffer = ToBytes();
            output.Write(buffer, 0, buffer.Length);
        }

        public void Write(TextWriter textWriter)
        {
            textWriter.Write(Convert.ToBase64String(ToBytes()));
        }

        public void Write(XmlWriter xmlWriter)
        {
            byte[] buffer = ToBytes();
            xmlWriter.WriteBase64(buffer, 0, buffer.Length);
        }

        public override string ToString()
        {
            return Convert.ToBase64String(ToBytes());
        }

        public byte[] ToBytes()
        {
            close();
            // ToArray copies the whole buffer whatever its Position.
            return zipped.ToArray();
        }

        private static Stream getUnZipper(Stream input)
        {
            switch (Type)
            {
                case ZipType.BZip2:
                    return new BZip2InputStream(input);

                case ZipType.Zip:
                    return new ZipInputStream(input);

                default:
                    return new GZipInputStream(input);
            }
        }

        private static Stream getZipper(Stream output)
        {
            switch (Type)
            {
                case ZipType.BZip2:
                    // IsStreamOwner false keeps zipped open after the compressor closes, which
                    // close needs in order to set its Position.
                    return new BZip2OutputStream(output) { IsStreamOwner = false };

                case ZipType.Zip:
                    ZipOutputStream zipStream = new ZipOutputStream(output) { IsStreamOwner = false };
                    // The Zip format needs an entry before any data, so everything written goes
                    // into a single entry named "data".
                    zipStream.PutNextEntry(new ZipEntry("data"));
                    return zipStream;

                default:
                    return new GZipOutputStream(output) { IsStreamOwner = false };
            }
        }

        /// <summary>
        /// Exposes the buffer directly; before ToBytes it holds compressed data without its
        /// trailer.
        /// </summary>
        public System.IO.MemoryStream MemoryStream => zipped;
    }
}
