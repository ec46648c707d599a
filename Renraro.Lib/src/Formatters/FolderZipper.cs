/*
 * Packs folders, single files and streams into in-memory ZIP archives and unpacks them with
 * System.IO.Compression. The folder and file zippers either add entries straight from disk or go
 * through zipFiles, which names each entry by its path relative to a root folder and returns a
 * rewound MemoryStream. UnzipData expects exactly one entry and returns its name with a copy of
 * its content. UnzipToPath writes every entry below a target folder. AllFilesAndFolders supplies
 * the recursive listing that the first ZipFolder overload walks; a missing folder there gives null
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Renraro.Utils;

namespace Renraro.Formatters
{
    public static class FolderZipper
    {
        // https://docs.microsoft.com/en-us/dotnet/api/system.io.compression.ziparchive?redirectedfrom=MSDN&view=net-6.0
        public static byte[] ZipFolder(string folderPath, bool zipEmptyFolders)
        {
            if (Directory.Exists(folderPath))
            {
                DirectoryInfo di = new DirectoryInfo(folderPath);
                using (var memoryStream = new MemoryStream())
                {
                    using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create))
                    {
                        var allFilesAndFolders = di.AllFilesAndFolders();

                        var allFiles = allFilesAndFolders.OfType<FileInfo>();

                        // zip all files
                        foreach (var currentFile in allFiles)
                        {
                            // Entry names are the path below the folder, skipping the separator
                            // after it: folder C:\data and file C:\data\sub\a.txt give the entry
                            // sub\a.txt.
                            string relativePath = currentFile.FullName.Substring(di.FullName.Length + 1);

                            //add file to zip
                            var currentFileInZipArchive = archive.CreateEntryFromFile(currentFile.FullName, relativePath);
                        }

                        // zip empty folders
                        if (zipEmptyFolders)
                        {
                            // Empty folders
                            var emptyFolders = allFilesAndFolders
                                .Where(f => f is DirectoryInfo && !allFiles.Any(a =>
                                    a.DirectoryName.Equals(f.FullName, StringComparison.InvariantCultureIgnoreCase)));

                            // zip empty folders
                            foreach (var currentFile in emptyFolders)
                            {
                                // A folder counts as empty when no file sits directly in it, so a
                                // folder that holds only subfolders gets an entry too; the
                                // trailing backslash marks the entry as a directory.
                                string relativePath = currentFile.FullName.Substring(di.FullName.Length + 1);

                                //add folder to zip
                                var currentFileInZipArchive = archive.CreateEntry(relativePath + "\\");
                            }
                        }
                    }

                    // The archive has been disposed by this point, which writes the ZIP central
                    // directory into memoryStream; reading any earlier would give an incomplete
                    // archive.
                    return memoryStream.ToArray();
                }
            }

            return null;
        }

        public static byte[] ZipFolder(string folder, SearchOption searchOption= SearchOption.AllDirectories)
        {
            string[] allFiles = Directory.GetFiles(folder, "*.*", searchOption);
            using (Stream zippedStream= zipFiles(allFiles, folder))
                return zippedStream.ToByteArray();
        }

        public static byte[] ZipFolder(DirectoryInfo folder, SearchOption searchOption = SearchOption.AllDirectories)
        {
            if (folder == null)
                return null;
            
            List<string> allFiles = folder.GetFiles("*.*", searchOption).Select(file => file.FullName).ToList();
            using (Stream zippedStream = zipFiles(allFiles, folder.FullName))
                return zippedStream.ToByteArray();
        }

        public static byte[] ZipFile(string fullFilePath)
        {
            using (Stream stream = ZipFileToStream(fullFilePath))
                return stream.ToByteArray();
        }

        /// <summary>
        /// The root is the file's own directory, so the single entry is named by the bare file
        /// name: C:\data\a.txt becomes the entry a.txt. The caller owns the returned stream.
        /// </summary>
        public static Stream ZipFileToStream(string fullFilePath)
        {
            string root = Path.GetDirectoryName(fullFilePath);
            return zipFiles(new string[]{fullFilePath}, root);
        }

        /// <summary>
        /// With leaveOpen false, disposing the archive also disposes zippedStream; the returned
        /// MemoryStream is already filled before that happens.
        /// </summary>
        public static byte[] UnzipData(byte[] zippedData, out string fileName) 
        {
            using (MemoryStream zippedStream= new MemoryStream(zippedData))
            {
                Stream unzippedStream= null;
                (fileName, unzippedStream)= UnzipData(zippedStream, leaveOpen: false);
                return unzippedStream.ToByteArray();
            }
        }
        
        /// <summary>
        /// Throws ArgumentException for an archive with no entries and NotSupportedException for
        /// one with more than one. With the default leaveOpen true, the caller keeps ownership of
        /// zippedData.
        /// </summary>
        public static (string fileName, Stream stream)  UnzipData(Stream zippedData, bool leaveOpen= true) 
        {
            using (ZipArchive archive= new ZipArchive(zippedData, ZipArchiveMode.Read, leaveOpen: leaveOpen))
            {
                if (archive.Entries == null || archive.Entries.Count == 0)
                    throw new ArgumentException("There were found no entries in zipped data");
                
                if (archive.Entries.Count > 1)
                    throw new NotSupportedException("There were found more than 1 entry in zipped data");

                ZipArchiveEntry entry= archive.Entries[0];
                string fileName= entry.FullName;
                
                // The entry is copied into memory because entry streams cannot be read once the
                // archive is disposed at the end of this block; rewinding lets the caller read
                // from the start.
                MemoryStream stream = new MemoryStream();
                using (Stream unzippedStream= entry.Open())
                    unzippedStream.CopyTo(stream);

                stream.Position = 0;
                
                return ( fileName, stream );
            }   
        }

        /// <summary>
        /// Yields depth first: a folder's own files, then each subfolder followed at once by
        /// everything under it. Called on a folder holding x.txt and b\y.txt, the order is x.txt,
        /// b, y.txt.
        /// </summary>
        public static IEnumerable<FileSystemInfo> AllFilesAndFolders(this DirectoryInfo dir) {
            foreach (var f in dir.GetFiles()) {
              yield return f;
            }

            foreach (var d in dir.GetDirectories()) {
              yield return d;

              foreach (var o in d.AllFilesAndFolders()) {
                yield return o;
              }
            }
          }
        
        
        private static Stream zipFiles(IEnumerable<string> files, string root= null)
        {
            // Trimming a trailing backslash makes Substring(rootPath.Length + 1) skip exactly one
            // separator: root C:\data\ and file C:\data\a.txt give a.txt. A null root keeps each
            // full path as the entry name.
            string rootPath = root?.TrimEnd('\\');

            // The using statement spans the whole loop, so the archive is completed only after the
            // last file is written, and before Position is reset for the caller.
            MemoryStream memoryStream = new MemoryStream();
            // Create a ZipArchive and leave it open when the method returns
            using (ZipArchive zip = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
            foreach (string file in files)
            {
                // Add a new ZipArchiveEntry 
                ZipArchiveEntry entry = zip.CreateEntry(rootPath == null ? file : file.Substring(rootPath.Length + 1));

                // Write the bytes from the FileStream (reads the file) into the ZipArchiveEntry (does the compression)
                using (BinaryWriter writer = new BinaryWriter(entry.Open()))
                    writer.Write(File.ReadAllBytes(file));
            }

            memoryStream.Position = 0;
            return memoryStream;
        }
        
        public static void UnzipToPath(string unzipPath, byte[] zippedBytes)
        {
            using (MemoryStream memoryStream = new MemoryStream(zippedBytes))
            {
                using (ZipArchive archive = new ZipArchive(memoryStream))
                {
                    // targetRoot is the absolute target with exactly one trailing backslash, so a
                    // sibling such as C:\outX cannot pass the prefix test for C:\out. An empty
                    // unzipPath resolves against the current directory.
                    string targetRoot = Path.GetFullPath(string.IsNullOrEmpty(unzipPath) ? "." : unzipPath).TrimEnd('\\') + "\\";

                    foreach (var zippedEntry in archive.Entries)
                    {
                        using (Stream stream = zippedEntry.Open())
                        {
                            using (BinaryReader reader = new BinaryReader(stream))
                            {
                                byte[] unzippedFile = reader.ReadBytes((int)zippedEntry.Length);
                                var unzippedFilePath = Path.GetFullPath(Path.Combine(unzipPath, zippedEntry.FullName));
                                // An entry whose resolved path lands outside targetRoot, for
                                // example ..\x.txt, stops the extraction with IOException; entries
                                // written before it stay on disk.
                                if (!unzippedFilePath.StartsWith(targetRoot, StringComparison.OrdinalIgnoreCase))
                                    throw new IOException("Entry '" + zippedEntry.FullName + "' lies outside the target folder");

                                Directory.CreateDirectory(Path.GetDirectoryName(unzippedFilePath));
                
                                // Directory entries such as sub\ have an empty Name, so they only
                                // get their folder created above.
                                if (zippedEntry.Name.Length > 0)
                                    File.WriteAllBytes(unzippedFilePath, unzippedFile);
                            }
                        }
                    }
                }
            }
        }
 
    }
}
