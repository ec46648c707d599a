/*
 * Recursive directory removal and copying. DeleteRecursive works bottom-up: it removes
 * subdirectories first, then files (clearing read-only), and removes the directory itself only
 * when every file here was deleted, retrying that removal a few times. CopyRecursive walks
 * matching source and target DirectoryInfo pairs in step, creating target folders as needed and
 * overwriting existing files.
 */
using System;
using System.IO;

namespace Renraro
{
    public static class PDirectory
    {
        /// <summary>
        /// Deletes everything it can. The directory itself is only removed when all its files could be deleted.
        /// </summary>
        public static bool DeleteRecursive( string path )
        {
            // Returns false only when the path does not exist; otherwise it returns true whether
            // or not anything was actually removed.
            if ( !Directory.Exists( path ) )
                return false;

            // Subdirectory results are ignored; a subdirectory left behind makes the non-recursive
            // Directory.Delete below fail.
            foreach ( string directory in Directory.GetDirectories( path ) )
                DeleteRecursive( directory );

            bool deleteOnlyFiles = true;
            foreach ( string fileName in Directory.GetFiles( path ) ) {
                // first undo read-only (if set)
                if ( ( File.GetAttributes( fileName ) & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly )
                    File.SetAttributes( fileName, FileAttributes.Normal );
                // delete
                try {
                    File.Delete( fileName );
                }
                catch {
                    // One failed file prevents removal of this directory, but the loop keeps
                    // deleting the remaining files.
                    deleteOnlyFiles = false;
                }
            }

            if ( deleteOnlyFiles ) {
                // Up to five attempts 500 ms apart, about 2.5 seconds at most; a failure on the
                // last attempt is swallowed and the method still returns true.
                int tryCount = 5;
                for ( int i = 0; i < tryCount; i++ ) {
                    try {
                        Directory.Delete( path );
                        break;
                    }
                    catch {
                        System.Threading.Thread.Sleep( 500 );
                    }
                }
            }

            return true;
        }

        public static void CopyRecursive( string sourceDirectoryPath, string targetDirectoryPath )
        {
            DirectoryInfo sourceDirInfo = new DirectoryInfo( sourceDirectoryPath );
            DirectoryInfo targetDirInfo = new DirectoryInfo( targetDirectoryPath );
            copy( sourceDirInfo, targetDirInfo );
        }

        private static void copy( DirectoryInfo source, DirectoryInfo target )
        {
            // Creates the target root on the first call; CreateSubdirectory below handles deeper
            // levels.
            if ( !Directory.Exists( target.FullName ) )
                Directory.CreateDirectory( target.FullName );

            // Existing target files are overwritten; files that exist only in the target are left
            // alone.
            foreach ( FileInfo fi in source.GetFiles() )
                fi.CopyTo( Path.Combine( target.ToString(), fi.Name ), true );

            foreach ( DirectoryInfo diSourceSubDir in source.GetDirectories() ) {
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory( diSourceSubDir.Name );
                copy( diSourceSubDir, nextTargetSubDir );
            }
        }
    }
}
