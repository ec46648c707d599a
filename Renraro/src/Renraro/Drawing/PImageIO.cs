/*
 * Chooses an image library for each image format and routes loading and saving of files, byte
 * arrays and streams through the matching implementation. Two default format-to-library tables
 * built in the static constructor seed the active load and save tables, which UpdateLoadMappings
 * and UpdateSaveMappings can replace; each replacement also rebuilds the public supported-format
 * arrays. Loading funnels FromFile and FromBytes into FromStream, which picks an implementation
 * from the active load table; saving funnels ToFileAsync and ToBytesAsync into ToStreamAsync in
 * the same way with the save table. The remaining static helpers parse extensions, convert to and
 * from System.Drawing ImageFormat, and resolve the "web" target format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Localization;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Renraro.Utils;

namespace Renraro.Drawing
{
	public abstract class PImageIO
	{
		public const string SPECIAL_FORMAT_IMAGE_TYPE_FOR_WEB = "web";

		/// <summary>
		/// Default tables, assigned only in the static constructor and restored when an update
		/// method receives null.
		/// </summary>
		private static Dictionary<PImageFormat, PImageLibrary> imageLibraryVsImageFormatForLoadingMapping;
		private static Dictionary<PImageFormat, PImageLibrary> imageLibraryVsImageFormatForSavingMapping;

		/// <summary>
		/// Active tables read by CreatePImageIOFromFormat and
		/// updateSupportedImageFormatsForLoadingOrSaving; they are set before the first refresh in
		/// the static constructor, since that refresh reads them.
		/// </summary>
		private static Dictionary<PImageFormat, PImageLibrary> selectedLoadMappings;
		private static Dictionary<PImageFormat, PImageLibrary> selectedSaveMappings;

		/// <summary>
		/// The caller's dictionary is stored by reference, not copied, so later changes to it alter
		/// lookups but not SupportedImageFormatsForLoading until another update call.
		/// </summary>
		public static void UpdateLoadMappings(Dictionary<PImageFormat, PImageLibrary> loadMappings)
		{
			selectedLoadMappings = loadMappings ?? imageLibraryVsImageFormatForLoadingMapping;
			updateSupportedImageFormatsForLoadingOrSaving();
		}

		public static void UpdateSaveMappings(Dictionary<PImageFormat, PImageLibrary> saveMappings)
		{
			selectedSaveMappings = saveMappings ?? imageLibraryVsImageFormatForSavingMapping;
			updateSupportedImageFormatsForLoadingOrSaving();
		}

		/// <summary>
		/// Returns a copy, so a caller editing the result cannot change the active table.
		/// </summary>
		public static Dictionary<PImageFormat, PImageLibrary> GetSelectedSaveLoadMappings(bool isLoading)
		{
			return isLoading
				? new Dictionary<PImageFormat, PImageLibrary>(selectedLoadMappings)
				: new Dictionary<PImageFormat, PImageLibrary>(selectedSaveMappings);
		}

		public static IPImageIO CreatePImageIOFromFormat(PImageFormat format, bool isLoading)
		{
			var mapping = isLoading ? selectedLoadMappings : selectedSaveMappings;
			return getImageLibraryForFormat(format, mapping);
		}

		/// <summary>
		/// A format missing from the table falls back to ImageMagick, as does any library value not
		/// named in the switch. For example, SVG maps to PImageIOSvg under the default load table
		/// but to ImageMagick under the default save table.
		/// </summary>
		public static IPImageIO getImageLibraryForFormat(PImageFormat format, Dictionary<PImageFormat, PImageLibrary> mappings)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(mappings);
			PImageLibrary library;
			if (!mappings.TryGetValue(format, out library))
			{
				return new PImageIOImageMagick();
			}
			switch (library)
			{
				case PImageLibrary.ImageGlue:
					return new PImageIOImageGlue();
				case PImageLibrary.Svg:
					return new PImageIOSvg(null);
				case PImageLibrary.ImageMagick:
				default:
					return new PImageIOImageMagick();
			}
		}

		/// <summary>
		/// Lowercased enum names of the active table's keys, e.g. "jpeg" and "tif" alongside "jpg"
		/// and "tiff", even though GetImageFormat never returns JPEG or TIF.
		/// </summary>
		public static string[] SupportedImageFormatsForLoading { get; private set; }
		public static string[] SupportedImageFormatsForSaving { get; private set; }

		/// <summary>
		/// The two default tables differ only in SVG: it loads through the Svg library and saves
		/// through ImageMagick.
		/// </summary>
		static PImageIO()
		{
			imageLibraryVsImageFormatForLoadingMapping = new Dictionary<PImageFormat, PImageLibrary>()
			{
				{ PImageFormat.BMP, PImageLibrary.ImageMagick },
				{ PImageFormat.JPG, PImageLibrary.ImageMagick },
				{ PImageFormat.JPEG, PImageLibrary.ImageMagick },
				{ PImageFormat.PNG, PImageLibrary.ImageMagick },
				{ PImageFormat.GIF, PImageLibrary.ImageMagick },
				{ PImageFormat.TIF, PImageLibrary.ImageMagick },
				{ PImageFormat.TIFF, PImageLibrary.ImageMagick },
				{ PImageFormat.WEBP, PImageLibrary.ImageMagick },
				{ PImageFormat.AVIF, PImageLibrary.ImageMagick },
				{ PImageFormat.SVG, PImageLibrary.Svg },
				{ PImageFormat.EPS, PImageLibrary.ImageGlue},
				{ PImageFormat.PSD, PImageLibrary.ImageGlue},
				{ PImageFormat.PDF, PImageLibrary.ImageGlue},
			};
			imageLibraryVsImageFormatForSavingMapping = new Dictionary<PImageFormat, PImageLibrary>()
			{
				{ PImageFormat.BMP, PImageLibrary.ImageMagick },
				{ PImageFormat.JPG, PImageLibrary.ImageMagick },
				{ PImageFormat.JPEG, PImageLibrary.ImageMagick },
				{ PImageFormat.PNG, PImageLibrary.ImageMagick },
				{ PImageFormat.GIF, PImageLibrary.ImageMagick },
				{ PImageFormat.TIF, PImageLibrary.ImageMagick },
				{ PImageFormat.TIFF, PImageLibrary.ImageMagick },
				{ PImageFormat.WEBP, PImageLibrary.ImageMagick },
				{ PImageFormat.AVIF, PImageLibrary.ImageMagick },
				{ PImageFormat.SVG, PImageLibrary.ImageMagick },
				{ PImageFormat.EPS, PImageLibrary.ImageGlue},
				{ PImageFormat.PSD, PImageLibrary.ImageGlue},
				{ PImageFormat.PDF, PImageLibrary.ImageGlue},
			};

			selectedLoadMappings = imageLibraryVsImageFormatForLoadingMapping;
			selectedSaveMappings = imageLibraryVsImageFormatForSavingMapping;

			updateSupportedImageFormatsForLoadingOrSaving();

			updateSupportedImageFormatsForLoadingOrSaving();
		}

		/// <summary>
		/// Rebuilds both arrays whatever table changed, so updating one side also refreshes the
		/// other.
		/// </summary>
		private static void updateSupportedImageFormatsForLoadingOrSaving()
		{
			SupportedImageFormatsForLoading = selectedLoadMappings.Keys.Select(f => $"{f}".ToLower()).ToArray();
			SupportedImageFormatsForSaving = selectedSaveMappings.Keys.Select(f => $"{f}".ToLower()).ToArray();
		}

		/// <summary>
		/// The format comes from the file extension alone, not the file content. The stream is
		/// disposed when FromStream returns, so the loader must finish reading before then.
		/// </summary>
		public static Image FromFile(string filePath, PImageIOOptions inputOptions = null)
		{
			var format = GetImageFormat(filePath);
			using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
			{
				return FromStream(format, stream, inputOptions);
			}
		}

		public static Image FromBytes(PImageFormat format, byte[] bytes, PImageIOOptions inputOptions = null)
		{
			using (var stream = new MemoryStream(bytes))
			{
				return FromStream(format, stream, inputOptions);
			}
		}

		/// <summary>
		/// Output options reported by the loader are discarded.
		/// </summary>
		public static Image FromStream(PImageFormat format, Stream stream, PImageIOOptions inputOptions = null)
		{
			PImageIOOutputOptions _;
			return FromStream(format, stream, out _, inputOptions);
		}

		public static Image FromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions inputOptions = null)
		{
			StreamUtils.ResetPosition(stream);
			// Always uses the load table, regardless of how the stream was obtained.
			var pImageIo = CreatePImageIOFromFormat(format, true);
			return pImageIo.LoadImageFromStream(format, stream, out outputOptions, inputOptions);
		}

		/// <summary>
		/// FileMode.Create truncates any existing file before encoding starts; if saving throws,
		/// the file stays with whatever was written.
		/// </summary>
		public static async Task ToFileAsync(Image image, string filePath, PImageIOOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			var format = GetImageFormat(filePath);

			using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
			{
				await ToStreamAsync(image, fs, format, options, cancellationToken);
			}
		}

		public static async Task<byte[]> ToBytesAsync(Image image, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			using (var ms = new MemoryStream())
			{
				// ToArray copies the whole buffer regardless of the stream position.
				await ToStreamAsync(image, ms, format, options, cancellationToken);
			return ms.ToArray();
			}
		}

		/// <summary>
		/// The save table picks the implementation; the stream is not rewound here, so output
		/// starts at its current position.
		/// </summary>
		public static Task ToStreamAsync(Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
		{
			var pImageIo = CreatePImageIOFromFormat(format, false);
			return pImageIo.SaveImageToStreamAsync(image, stream, format, options, cancellationToken);
		}

		/// <summary>
		/// Examples: "photo.Jpeg" gives JPG, "tif" without a dot gives TIFF, and "a.tar.gz" gives
		/// Unsupported.
		/// </summary>
		public static PImageFormat GetImageFormat(string filePathOrExtension)
		{
			if (String.IsNullOrEmpty(filePathOrExtension))
			{
				return PImageFormat.Unsupported;
			}
			string ext;
			// Any dot switches to Path.GetExtension, so "dir.v2/file" yields an empty extension
			// and hence Unsupported rather than being read as a bare extension.
			if (filePathOrExtension.IndexOf('.') != -1)
			{
				ext = Path.GetExtension(filePathOrExtension).TrimStart('.').ToUpperInvariant();
			}
			else
			{
				ext = filePathOrExtension.ToUpperInvariant();
			}

			switch (ext)
			{
				case "AVIF":
					return PImageFormat.AVIF;
				case "BMP":
					return PImageFormat.BMP;
				case "EPS":
					return PImageFormat.EPS;
				case "GIF":
					return PImageFormat.GIF;
				case "JPEG":
				case "JPG":
					return PImageFormat.JPG;
				case "PNG":
					return PImageFormat.PNG;
				case "PSD":
					return PImageFormat.PSD;
				case "PDF":
					return PImageFormat.PDF;
				case "SVG":
					return PImageFormat.SVG;
				case "TIFF":
				case "TIF":
					return PImageFormat.TIFF;
				case "WEBP":
					return PImageFormat.WEBP;
				default:
					return PImageFormat.Unsupported;
			}
		}

		/// <summary>
		/// Both spelling aliases map to the same GDI+ format; AVIF, WEBP, SVG, EPS, PSD and PDF
		/// return false with a null format.
		/// </summary>
		public static bool TryGetStandardImageFormat(PImageFormat fromFormat, out ImageFormat standardImageFormat)
		{
			switch (fromFormat)
			{
				case PImageFormat.BMP: standardImageFormat = ImageFormat.Bmp; return true;
				case PImageFormat.GIF: standardImageFormat = ImageFormat.Gif; return true;
				case PImageFormat.JPG:
				case PImageFormat.JPEG: standardImageFormat = ImageFormat.Jpeg; return true;
				case PImageFormat.PNG: standardImageFormat = ImageFormat.Png; return true;
				case PImageFormat.TIFF:
				case PImageFormat.TIF: standardImageFormat = ImageFormat.Tiff; return true;
			}
			standardImageFormat = null;
			return false;
		}

		public static bool IsSpecialFormatForWeb(string format)
		{
			// Null is treated as empty, so it never counts as the web format.
			return (format ?? "").Equals(SPECIAL_FORMAT_IMAGE_TYPE_FOR_WEB, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Examples: ("", "png") gives "png"; ("web", "JPG") gives "jpg"; ("web", "gif") gives
		/// "png"; ("tiff", anything) gives "tiff". When both are blank, ("", "") returns "" and
		/// (null, null) returns null, because the web test fails and targetFormat is returned as
		/// is.
		/// </summary>
		public static string ResolveTargetFormat(string targetFormat, string originalFormat)
		{
			if (String.IsNullOrWhiteSpace(targetFormat) && !String.IsNullOrWhiteSpace(originalFormat))
			{
				return originalFormat;
			}
			else if (PImageIO.IsSpecialFormatForWeb(targetFormat))
			{
				if (string.Equals(originalFormat ?? "", "jpg", StringComparison.OrdinalIgnoreCase))
				{
					return "jpg";
				}
				else if (string.Equals(originalFormat ?? "", "jpeg", StringComparison.OrdinalIgnoreCase))
				{
					return "jpeg";
				}
				else if (string.Equals(originalFormat ?? "", "webp", StringComparison.OrdinalIgnoreCase))
				{
					return "webp";
				}
				else if (string.Equals(originalFormat ?? "", "avif", StringComparison.OrdinalIgnoreCase))
				{
					return "avif";
				}
				return "png";
			}
			else
			{
				return targetFormat;
			}
		}

		/// <summary>
		/// Matching is by Guid, so any ImageFormat instance with a built-in Guid is recognized;
		/// Icon, Emf and other formats give Unsupported.
		/// </summary>
		public static PImageFormat GetRenraroImageFormatFromStandardImageFormat(ImageFormat fromFormat)
		{
			if (fromFormat is null) return PImageFormat.Unsupported;
			if (fromFormat.Guid == ImageFormat.Bmp.Guid) return PImageFormat.BMP;
			if (fromFormat.Guid == ImageFormat.Jpeg.Guid) return PImageFormat.JPG;
			if (fromFormat.Guid == ImageFormat.Gif.Guid) return PImageFormat.GIF;
			if (fromFormat.Guid == ImageFormat.Png.Guid) return PImageFormat.PNG;
			if (fromFormat.Guid == ImageFormat.Tiff.Guid) return PImageFormat.TIFF;
			return PImageFormat.Unsupported;
		}

		public static bool IsSupportedImageFile(string filePathOrExtension)
		{
			var imgFormat = GetImageFormat(filePathOrExtension);
			return IsSupportedImageFile(imgFormat);
		}

		/// <summary>
		/// Only rejects Unsupported and does not consult the active tables, so a format removed
		/// through UpdateLoadMappings still passes here.
		/// </summary>
		public static bool IsSupportedImageFile(PImageFormat imgFormat)
		{
			return imgFormat != PImageFormat.Unsupported;
		}

		/// <summary>
		/// The func decides whether lib handles the format for the given direction; Unsupported
		/// never throws here, and the thrown message is built from localized text naming the
		/// library, direction and format.
		/// </summary>
		internal static void CheckIfImageFormatIsSupported(PImageLibrary lib, PImageFormat format, bool isLoading, Func<PImageFormat, bool, bool> func)
		{
			if (format != PImageFormat.Unsupported && !func(format, isLoading))
			{
				string loadSaveStr = isLoading ? LOC.TEXT(LOC.ID.FILE_IO_LOADING) : LOC.TEXT(LOC.ID.FILE_IO_SAVING);
				string messageStr = LOC.TEXT(LOC.ID.PIMAGEIO_FORMAT_NOT_SUPPORTED, lib, loadSaveStr, format);
				throw new Exception(messageStr);
			}
		}
	}

	/// <summary>
	/// Wraps the underlying exception with a fixed message when a TIFF load fails.
	/// </summary>
	public class FailedToLoadImageAsTiffException : PDeveloperException
	{
		public FailedToLoadImageAsTiffException(Exception ex)
			: base("Failed to load image as TIFF. Most likely the image is not of the specified filetype.", ex)
		{
		}
	}
}
