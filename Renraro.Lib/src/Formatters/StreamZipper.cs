/*
 * Wraps one stream, or a named set of streams, into a ZIP archive held in memory and reads them
 * back out, with byte-array variants layered on top. Every result is a MemoryStream rewound to the
 * start, which the caller owns. getMemoryStream does the decompression for both unzip paths. Entry
 * names written by the zip methods come back on unzip as bare file names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Renraro.Formatters;

public static class StreamZipper
{
    /// <summary>
    /// Asks for stream.Length bytes from the current position, so the input must support Length and
    /// should sit at position 0 for its whole content to be zipped; the input is left open.
    /// </summary>
    public static MemoryStream ZipStream(Stream stream, string fileName= "file.bin")
    {
        MemoryStream outStream= new MemoryStream();
        
        // leaveOpen true keeps outStream usable after the archive is disposed, which is the step
        // that writes the archive's closing records.
        using (ZipArchive archive= new ZipArchive(outStream, ZipArchiveMode.Create, true))
        {
            ZipArchiveEntry entry = archive.CreateEntry(fileName);
            using (BinaryWriter writer = new BinaryWriter(entry.Open()))
            {
                using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
                {
                    writer.Write(reader.ReadBytes((int) stream.Length));
                }
            }
        }
        
        outStream.Position = 0;
        return outStream;
    }
    
    /// <summary>
    /// Each key becomes one entry name, and each stream is read in full from its current position,
    /// as in the single-stream overload.
    /// </summary>
    public static MemoryStream ZipStream(Dictionary<string, Stream> fileNames)
    {
        MemoryStream outStream= new MemoryStream();
        
        using (ZipArchive archive= new ZipArchive(outStream, ZipArchiveMode.Create, true))
        {
            foreach (var fileName in fileNames)
            {
                ZipArchiveEntry entry = archive.CreateEntry(fileName.Key);
                using (BinaryWriter writer = new BinaryWriter(entry.Open()))
                {
                    Stream stream= fileName.Value;
                    using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
                    {
                        writer.Write(reader.ReadBytes((int) stream.Length));
                    }
                }
            }
        }
        
        outStream.Position = 0;
        return outStream;
    }
    
    /// <summary>
    /// Throws when the archive holds zero or several entries. The entry's folder part is dropped
    /// from fileName: docs/a.txt gives a.txt.
    /// </summary>
    public static MemoryStream UnzipStream(Stream zippedStream, out string fileName)
    {
        ZipArchive archive= new ZipArchive(zippedStream, ZipArchiveMode.Read);
        
        if (archive.Entries.Count != 1)
            throw new Exception($"Zipped Stream must contain exactly 1 file entry. Supplied has {archive.Entries.Count} entries.");

        ZipArchiveEntry entry= archive.Entries.First();
        fileName= Path.GetFileName(entry.FullName);
        MemoryStream unzippedStream= getMemoryStream(entry);

        return unzippedStream;
    }
    
    /// <summary>
    /// Returns every entry keyed by bare file name with ordinal, case-sensitive comparison, so
    /// docs/a.txt and img/a.txt collide and throw, while a.txt and A.txt do not. zipFileSize adds
    /// up the compressed entry sizes, not the length of zippedStream.
    /// </summary>
    public static void UnzipStream(Stream zippedStream, out Dictionary<string, Stream> fileNames, out long zipFileSize)
    {
        fileNames= new Dictionary<string, Stream>(StringComparer.Ordinal);
        
        ZipArchive archive= new ZipArchive(zippedStream, ZipArchiveMode.Read);
        
        zipFileSize = 0;
        foreach (var entry in archive.Entries)
        {
            string fileName= Path.GetFileName(entry.FullName);
            MemoryStream unzippedStream= getMemoryStream(entry);

            if (fileNames.ContainsKey(fileName))
            {
                throw new Exception("A file named '" + fileName + "' has already been unzipped!");
            }
            
            fileNames.Add(fileName, unzippedStream);
            zipFileSize+= entry.CompressedLength;
        }
    }

    private static MemoryStream getMemoryStream(ZipArchiveEntry entry)
    {
        MemoryStream unzippedStream = new MemoryStream();
        using (Stream stream= entry.Open())
            stream.CopyTo(unzippedStream);

        // Rewinding lets callers read the content from the start.
        unzippedStream.Position = 0;
        return unzippedStream;
    }

    public static byte[] ZipByteArray(byte[] bytes, string fileName= "file.bin")
    {
        using (MemoryStream stream= new MemoryStream(bytes))
        using (MemoryStream zippedStream= ZipStream(stream, fileName))
        {
            byte[] newBytes = zippedStream.ToArray();

            return newBytes;
        }
    }

    /// <summary>
    /// Reverses ZipByteArray: the bytes given there come back, with the name stripped of any folder
    /// part.
    /// </summary>
    public static byte[] UnzipByteArray(byte[] zippedBytes, out string fileName)
    {
        using (MemoryStream stream= new MemoryStream(zippedBytes))
        using (MemoryStream unzippedStream= UnzipStream(stream, out fileName))
        {
            byte[] newBytes= unzippedStream.ToArray();
            return newBytes;
        }
    }

    public static byte[] ZipStreamToByteArray(Stream stream, string fileName= "file.bin")
    {
        using (MemoryStream zippedStream= ZipStream(stream, fileName))
        {
            byte[] zippedBytes = zippedStream.ToArray();

            return zippedBytes;
        }
    }
    
    public static MemoryStream UnzipByteArrayToStream(byte[] zippedBytes, out string fileName)
    {
        byte[] unzippedBytes= UnzipByteArray(zippedBytes, out fileName);
        MemoryStream stream= new MemoryStream(unzippedBytes);

        return stream;
    }
}
