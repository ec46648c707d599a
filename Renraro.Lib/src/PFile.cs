/*
 * Path and file-name helpers built on string checks and System.IO.Path. They extract path parts,
 * build a file dialog filter string, validate and sanitize names and paths against two fixed
 * character tables, and create a file's parent directory. The two tables differ only in that the
 * name table also rejects backslash and forward slash, so sanitizing keeps separators in a path
 * but removes them from a name.
 */
using System;
using System.IO;

namespace Renraro
{
    public static class PFile
    {
        /// <summary>
        /// The path table lets separators through; GetValidFilePath sets a drive letter's colon
        /// aside before applying it.
        /// </summary>
        public static readonly char[] InvalidFilePathChars = new char[] { ':', '*', '?', '"', '<', '>', '|', '\0', (char)0x8, (char)0x10, (char)0x11, (char)0x12, (char)0x14, (char)0x15, (char)0x16, (char)0x17, (char)0x18, (char)0x19 };
        public static readonly char[] InvalidFileNameChars = new char[] { ':', '*', '?', '"', '<', '>', '|', '\0', (char)0x8, '\\', '/', (char)0x10, (char)0x11, (char)0x12, (char)0x14, (char)0x15, (char)0x16, (char)0x17, (char)0x18, (char)0x19 };

        public static string GetDeepestDirName( string filePath )
        {
            string dir = Path.GetDirectoryName( filePath );
            // Example: "C:\data\logs\a.txt" has directory "C:\data\logs"; the last separator
            // precedes "logs", which is returned.
            int pos = dir.LastIndexOfAny( new char[] { '\\', '/', ':' } );
            if ( pos >= 0 )
                return dir.Substring( pos + 1 );
            return dir;
        }

        public static string GetExtension( string filePathOrExtension )
        {
            if ( filePathOrExtension == null )
                return null;

            string result = filePathOrExtension;

            // Input without a dot is treated as a bare extension, so "PDF" gives "pdf"; with a
            // dot, Path.GetExtension takes the part after the last dot, so "report.Tar.GZ" gives
            // "gz".
            int i = result.IndexOf( '.' );
            if ( i != -1 )
                result = Path.GetExtension( result ).TrimStart( new char[] { '.' } );

            return result.ToLower();
        }

        public static string CreateFileFilter( string filter, string caption, string[] fileExtensions )
        {
            // Example: filter "", caption "Images", {"png","jpg"} gives
            // "Images(*.png;*.jpg)|*.png;*.jpg"; an existing filter "All|*.*" gets the new pair
            // appended after a "|".
            string asterExtensions = string.Join( ";*.", fileExtensions );
            if ( asterExtensions.Length > 0 )
                asterExtensions = "*." + asterExtensions;

            if ( filter == null )
                filter = "";

            if ( filter.Length > 0 )
                filter += "|";

            filter += caption + "(" + asterExtensions + ")" + "|" + asterExtensions;
            return filter;
        }

        public static bool IsValidFilePath( string content )
        {
            // Only absolute forms of 3 to 500 characters are considered; relative paths fail the
            // prefix checks below.
            if ( content == null || content.Length < 3 || content.Length > 500 )
                return false;

            // both C:/ or C:\ and //servername/ or \\servername\ work
            if ( Char.IsLetter( content[ 0 ] ) ) {
                // A leading letter must be followed by ":/" or ":\", so "C:" and "C:file" fail;
                // any other first character must begin a "//" or "\\" prefix.
                if ( content.Substring( 1, 2 ) != ":/" && content.Substring( 1, 2 ) != ":\\" )
                    return false;
            }
            else {
                string sub = content.Substring( 0, 2 );
                if ( sub != "//" && sub != "\\\\" )
                    return false;
            }

            try {
                // GetFullPath is called only for its exception; the normalized result is
                // discarded.
                string newPath = System.IO.Path.GetFullPath( content );
                return true;
            }
            catch {
                return false;
            }
        }

        public static string GetValidFileName( string name )
        {
            // Splitting on every invalid character and joining with "" drops those characters:
            // "a:b?.txt" becomes "ab.txt".
            return String.Join( "", name.Split( InvalidFileNameChars ) );
        }
        public static string GetValidFilePath( string filePath )
        {
            string drive = "";
            // A leading drive such as "C:" is set aside so that its colon, which is in the path
            // table, survives: "C:\x|y" becomes "C:\xy".
            if ( filePath.Length >= 2 && Char.IsLetter( filePath[ 0 ] ) && filePath[ 1 ] == ':' ) {
                drive = filePath.Substring( 0, 2 );
                filePath = filePath.Substring( 2 );
            }
            return drive + String.Join( "", filePath.Split( InvalidFilePathChars ) );
        }

        public static bool IsValidFileName( string fileName )
        {
            if ( string.IsNullOrEmpty( fileName ) )
                return false;
            // A name that starts with a dot, such as ".hidden", is rejected even though it
            // contains no invalid character.
            if ( fileName.StartsWith( "." ) )
                return false;
            if ( fileName.IndexOfAny( InvalidFileNameChars ) >= 0 )
                return false;

            return true;
        }

        public static void CreateDirectoryIfNotExists( string filePath )
        {
            string dirPath = Path.GetDirectoryName( filePath );
            // A bare file name has an empty directory part, so nothing is created.
            if ( !string.IsNullOrEmpty( dirPath ) && !Directory.Exists( dirPath ) )
                Directory.CreateDirectory( dirPath );
        }
    }
}
