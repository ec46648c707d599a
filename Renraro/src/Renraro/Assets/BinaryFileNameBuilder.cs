/*
 * Builds file names for asset binaries. A supplied name is cleaned of illegal characters, with the
 * asset id as the fallback, and the extension is lowercased without leading dots. Image request
 * types also get size and DPI suffixes. GetFileNameInclExtension gets its base name from
 * GetValidFileName and uses appendFileExtension when no suffix applies. GetNextUniqueFileName
 * separately searches a folder, adding " (n)" counters until no existing file matches.
 */
using System;
using System.Drawing;
using System.IO;
using Renraro.Assets.MediaService;
using Renraro.Utils;

namespace Renraro.Assets
{
	public abstract class BinaryFileNameBuilder
	{
		public static string GetValidFileName( Guid assetId, string fileNameWithoutExtension, string extension, bool includeExtension )
		{
			if ( assetId == Guid.Empty )
				throw new ArgumentException( "Value cannot be null or empty", "assetId" );
			if ( string.IsNullOrWhiteSpace( extension ) )
				throw new ArgumentException( "Value cannot be null or empty", "extension" );

			// Leading dots are removed, so ".PNG" and "png" both become "png".
			extension = extension.TrimStart( '.' ).ToLowerInvariant();

			// Only the last path segment is kept, so any directory part is dropped, and null
			// becomes an empty string.
			var textFileName = Path.GetFileName( fileNameWithoutExtension ?? "" );
			var validFileName = StringUtils.GetFileNameWithoutIllegalCharacters( textFileName, '-' );
			if ( string.IsNullOrWhiteSpace( validFileName ) ) // e.g. if 'fileNameWithoutExtension' was null or empty or just illegal characters
				validFileName = assetId.ToString();

			if ( includeExtension == false )
				return validFileName;

			return validFileName + "." + extension;
		}

		public static string GetFileNameInclExtension( RequestType binaryRequestType, Guid assetId, string assetNameWithoutExtension, string extension, Size? imageSize, float? imageDpi )
		{
			if ( assetId == Guid.Empty )
				throw new ArgumentException( "Value cannot be null or empty", "assetId" );
			if ( string.IsNullOrWhiteSpace( extension ) )
				throw new ArgumentException( "Value cannot be null or empty", "extension" );

			extension = extension.TrimStart( '.' ).ToLowerInvariant();

			// The base name is built without an extension so that the dimension suffixes can go
			// between the name and the extension.
			var validFileName = GetValidFileName( assetId, assetNameWithoutExtension, extension, includeExtension: false );

			bool appendDimensionsToFilename;
			switch ( binaryRequestType )
			{
				case RequestType.Image:
				case RequestType.UncachedImage:
				case RequestType.WatermarkImage:
					appendDimensionsToFilename = true;
					break;

				default:
					appendDimensionsToFilename = false;
					break;
			}

			// Non-image requests, and images with neither a size nor a DPI, get only the
			// extension.
			if ( appendDimensionsToFilename == false || (imageSize == null && imageDpi == null) )
				return appendFileExtension( validFileName, extension );
			
			// For example, "photo" with size 800x600, DPI 72.4 and "jpg" gives
			// "photo_(800x600)_(72 DPI).jpg", because F0 rounds the DPI to a whole number.
			var textSize = imageSize == null ? string.Empty : string.Format( "_({0}x{1})", imageSize.Value.Width, imageSize.Value.Height );
			var textDpi = imageDpi == null ? string.Empty : string.Format( "_({0:F0} DPI)", imageDpi.Value );
			return validFileName + textSize + textDpi + "." + extension;
		}

		internal static string appendFileExtension( string fileName, string extension )
		{
			// A blank name or an empty extension is returned unchanged.
			if ( string.IsNullOrWhiteSpace(fileName) || string.IsNullOrEmpty(extension) )
				return fileName;

			extension = extension.TrimStart( '.' );
			var oldExtension = Path.GetExtension( fileName )?.TrimStart( '.' );
			// The comparison ignores case, so "a.PNG" with "png" stays "a.PNG" instead of becoming
			// "a.PNG.png".
			if ( string.Compare( oldExtension, extension, StringComparison.OrdinalIgnoreCase ) == 0 )
				return fileName;

			return fileName + "." + extension;
		}

		public static string GetNextUniqueFileName( DirectoryInfo directoryInfo, string fileName )
		{
			if ( directoryInfo == null )
				throw new ArgumentNullException( "directoryInfo" );
			if ( directoryInfo.Exists == false )
				throw new ArgumentException( "Folder does not exist.", "directoryInfo" );
			if ( string.IsNullOrWhiteSpace( fileName ) )
				throw new ArgumentException( "Value cannot be null or empty", "fileName" );

			var i = 0;
			while (true)
			{
				// The counter goes before the extension, giving "a.txt", then "a (1).txt", "a
				// (2).txt" and so on.
				var newFileName = Path.GetFileNameWithoutExtension( fileName )
				                + (i == 0 ? "" : string.Format( " ({0})", i))
				                + Path.GetExtension( fileName );

				var existingFiles = directoryInfo.GetFiles( newFileName );
				if ( existingFiles == null || existingFiles.Length == 0 )
					return newFileName;

				i++;
			}
		}
	}
}
