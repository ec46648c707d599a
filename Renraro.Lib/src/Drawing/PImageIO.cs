/*
 * Chooses which imaging library reads or writes each image format and routes loads and saves
 * through it. Two static format-to-library maps, which can be replaced at run time, drive
 * CreatePImageIOFromFormat, and the stream, file and byte helpers call it to get an IPImageIO. The
 * supported-format string arrays are rebuilt from those maps whenever one is replaced. Loading
 * rewinds the stream and, on failure, lets createPImageIO_WhenFirstAttemptFailed either throw a
 * clearer exception or supply one fallback loader for a single retry; saving has no such retry.
 * Helpers also turn file extensions into PImageFormat values and pick output formats for the "web"
 * target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using System.Drawing;
using System.Drawing.Imaging;

using Renraro.Drawing;
using Renraro.Localization;

namespace Renraro.Drawing
{
    public abstract class PImageIO
    {
        /// <summary>
        /// Special image type - it is for web purposes, and if not all formats are supported then the image should be saved as '.png'
        /// </summary>
        public const string SPECIAL_FORMAT_IMAGE_TYPE_FOR_WEB = "web";

        /// <summary>
        /// Lower-case enum names of the keys in the selected load map, such as "jpeg" or "svg".
        /// They are rebuilt only by updateSupportedImageFormatsForLoadingOrSaving, so they reflect
        /// a replaced map only after UpdateLoadMappings runs.
        /// </summary>
        public static string[] SupportedImageFormatsForLoading { get; private set; }
        public static string[] SupportedImageFormatsForSaving { get; private set; }


        /// <summary>
        /// Default load map. SVG goes to the Svg library here but to ImageMagick in the save map,
        /// and EPS, PSD and PDF go to ImageGlue in both maps. JPG and JPEG, and TIF and TIFF, are
        /// all keys, although GetImageFormat only ever yields JPG and TIFF.
        /// </summary>
        private static Dictionary<PImageFormat, PImageLibrary> imageLibraryVsImageFormatForLoadingMapping = new Dictionary<PImageFormat, PImageLibrary>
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
            { PImageFormat.EPS, PImageLibrary.ImageGlue },
            { PImageFormat.PSD, PImageLibrary.ImageGlue },
            { PImageFormat.PDF, PImageLibrary.ImageGlue },
        };

        private static Dictionary<PImageFormat, PImageLibrary> imageLibraryVsImageFormatForSavingMapping = new Dictionary<PImageFormat, PImageLibrary>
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
            { PImageFormat.EPS, PImageLibrary.ImageGlue },
            { PImageFormat.PSD, PImageLibrary.ImageGlue },
            { PImageFormat.PDF, PImageLibrary.ImageGlue },
        };

        /// <summary>
        /// Live maps read by CreatePImageIOFromFormat. They start as the defaults and then hold
        /// whatever dictionary UpdateLoadMappings or UpdateSaveMappings last received, stored by
        /// reference rather than copied.
        /// </summary>
        private static Dictionary<PImageFormat, PImageLibrary> selectedLoadMappings = imageLibraryVsImageFormatForLoadingMapping;
        private static Dictionary<PImageFormat, PImageLibrary> selectedSaveMappings = imageLibraryVsImageFormatForSavingMapping;

        /// <summary>
        /// Fills both supported-format arrays before any static member is used, so a caller never
        /// reads them unset.
        /// </summary>
        static PImageIO()
        {
            updateSupportedImageFormatsForLoadingOrSaving();
            updateSupportedImageFormatsForLoadingOrSaving();
        }

		/// <summary>
		/// Passing null restores the default load map. Because the dictionary is kept by reference,
		/// later edits by the caller change which library is chosen, but they do not change
		/// SupportedImageFormatsForLoading until the next Update call.
		/// </summary>
		public static void UpdateLoadMappings(Dictionary<PImageFormat, PImageLibrary> loadMappings)
		{
            selectedLoadMappings = loadMappings	?? imageLibraryVsImageFormatForLoadingMapping;
            updateSupportedImageFormatsForLoadingOrSaving();
		}

		public static void UpdateSaveMappings(Dictionary<PImageFormat, PImageLibrary> saveMappings)
		{
            selectedSaveMappings = saveMappings		?? imageLibraryVsImageFormatForSavingMapping;
            updateSupportedImageFormatsForLoadingOrSaving();
		}

		/// <summary>
		/// Returns a copy, so a caller can edit it and hand it back through UpdateLoadMappings or
		/// UpdateSaveMappings without altering the live map in the meantime.
		/// </summary>
		public static Dictionary<PImageFormat, PImageLibrary> GetSelectedSaveLoadMappings(bool isLoading)
		{
			if(!isLoading)
            {
				return new Dictionary<PImageFormat, PImageLibrary>(selectedSaveMappings);
            }
            else
            {
				return new Dictionary<PImageFormat, PImageLibrary>(selectedLoadMappings);
            }
        }

        public static IPImageIO CreatePImageIOFromFormat(PImageFormat format, bool isLoading)
        {
            Dictionary<PImageFormat, PImageLibrary> selectedMappings = isLoading ? selectedLoadMappings : selectedSaveMappings;
            IPImageIO imageLibrary = getImageLibraryForFormat(format, selectedMappings);
            return imageLibrary;
        }

        /// <summary>
        /// A null map, or a format missing from it, falls back to the GDI+-based PImageIOStandard,
        /// and so do NET and any unlisted library value. Each call creates a new instance. Example
        /// with the default maps: SVG gives PImageIOSvg when loading and PImageIOImageMagick when
        /// saving, while Unsupported is not a key and gives PImageIOStandard.
        /// </summary>
        public static IPImageIO getImageLibraryForFormat(PImageFormat format, Dictionary<PImageFormat, PImageLibrary> mappings)
        {
            if(mappings == null || !mappings.ContainsKey(format))
            {
                return new PImageIOStandard();
            }

            switch(mappings[format])
            {
                case PImageLibrary.ImageGlue: return new PImageIOImageGlue();
                case PImageLibrary.ImageMagick: return new PImageIOImageMagick();
                case PImageLibrary.Svg: return new PImageIOSvg(null);
                case PImageLibrary.NET:
                default:				        return new PImageIOStandard();
            }
        }

        /// <summary>
        /// The format comes only from the file extension, not from the file contents. The file
        /// stream closes as soon as FromStream returns, so the returned image must not depend on
        /// it; PImageIOStandard returns a bitmap copy that is not tied to the stream.
        /// </summary>
        public static Image FromFile(string filePath, PImageIOOptions inputOptions = null)
        {
            PImageFormat imgFormat = PImageIO.GetImageFormat(filePath);
            using (var imageStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                return FromStream(imgFormat, imageStream, inputOptions);
            }
        }

        public static Image FromBytes(PImageFormat format, byte[] bytes, PImageIOOptions inputOptions = null)
        {
            using (var imageStream = new MemoryStream(bytes))
            {
                return FromStream(format, imageStream, inputOptions);
            }
        }

        public static Image FromStream(PImageFormat format, Stream stream, PImageIOOptions inputOptions = null)
        {
            PImageIOOutputOptions _;
            return FromStream(format, stream, out _, inputOptions);
        }

        /// <summary>
        /// The stream must be seekable, because Position is set before each attempt. It is rewound
        /// before the retry because the failed loader may already have read part of it. If
        /// createPImageIO_WhenFirstAttemptFailed throws, or the second load fails, that exception
        /// reaches the caller.
        /// </summary>
        public static Image FromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions inputOptions = null)
        {
			stream.Position = 0;

			IPImageIO imageIO = PImageIO.CreatePImageIOFromFormat(format, isLoading: true);
            try
			{
				return imageIO.LoadImageFromStream(format, stream, out outputOptions, inputOptions);
			}
            catch (Exception ex)
			{
				imageIO = createPImageIO_WhenFirstAttemptFailed(ex, format, isLoading: true);
				stream.Position = 0;
				return imageIO.LoadImageFromStream(format, stream, out outputOptions, inputOptions);
			}
		}


        /// <summary>
        /// FileMode.Create truncates any existing file. An unrecognised extension gives
        /// PImageFormat.Unsupported, and that value is passed on to the save.
        /// </summary>
        public static async Task ToFileAsync(Image image, string filePath, PImageIOOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            PImageFormat format = PImageIO.GetImageFormat(filePath);
            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                await ToStreamAsync(image, fs, format, options, cancellationToken);
            }
        }

        public static async Task<byte[]> ToBytesAsync(Image image, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            using (var ms = new MemoryStream())
            {
                // ToArray runs only after the save task has finished, so the returned buffer holds
                // the whole encoded output.
                await ToStreamAsync(image, ms, format, options, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Unlike loading, saving has no fallback: an exception from the chosen library's save goes
        /// straight to the caller.
        /// </summary>
        public static Task ToStreamAsync(Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            IPImageIO imageIO = PImageIO.CreatePImageIOFromFormat(format, isLoading: false);
            return imageIO.SaveImageToStreamAsync(image, stream, format, options, cancellationToken);
        }


        /// <summary>
        /// Text that contains a dot is treated as a path and its last extension is used; text
        /// without a dot is taken as the extension itself. Matching ignores case. Examples:
        /// "a/photo.JpEg" gives JPG, "png" gives PNG, "pic.tar.gz" gives Unsupported via "GZ", and
        /// null or "" gives Unsupported.
        /// </summary>
        public static PImageFormat GetImageFormat(string filePathOrExtension)
        {
            if (String.IsNullOrEmpty(filePathOrExtension))
                return PImageFormat.Unsupported;

            string ext;
            if (filePathOrExtension.IndexOf('.') != -1)
                ext = Path.GetExtension(filePathOrExtension).TrimStart('.').ToUpperInvariant();
            else
                ext = filePathOrExtension.ToUpperInvariant();

            switch (ext)
            {
                case "AVIF": return PImageFormat.AVIF;
                case "BMP": return PImageFormat.BMP;
                case "EPS": return PImageFormat.EPS;
                case "GIF": return PImageFormat.GIF;
                case "JPEG": case "JPG": return PImageFormat.JPG;
                case "PNG": return PImageFormat.PNG;
                case "PSD": return PImageFormat.PSD;
                case "PDF": return PImageFormat.PDF;
                case "SVG": return PImageFormat.SVG;
                case "TIFF": case "TIF": return PImageFormat.TIFF;
                case "WEBP": return PImageFormat.WEBP;
                default:
                    return PImageFormat.Unsupported;
            }
        }

        /// <summary>
        /// Only the five GDI+ built-in formats map. Every other value sets null and returns false,
        /// which PImageIOStandard.saveIt turns into a PDeveloperException when no codec is found.
        /// </summary>
        public static bool TryGetStandardImageFormat(PImageFormat fromFormat, out System.Drawing.Imaging.ImageFormat standardImageFormat)
        {
            switch (fromFormat)
            {
                case PImageFormat.BMP: standardImageFormat = System.Drawing.Imaging.ImageFormat.Bmp; return true;
                case PImageFormat.GIF: standardImageFormat = System.Drawing.Imaging.ImageFormat.Gif; return true;
                case PImageFormat.JPG: case PImageFormat.JPEG: standardImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg; return true;
                case PImageFormat.PNG: standardImageFormat = System.Drawing.Imaging.ImageFormat.Png; return true;
                case PImageFormat.TIFF: case PImageFormat.TIF: standardImageFormat = System.Drawing.Imaging.ImageFormat.Tiff; return true;
                default:
                    standardImageFormat = null; return false;
            }
        }

        public static bool IsSpecialFormatForWeb(string format)
        {
            return (format ?? "").Equals(SPECIAL_FORMAT_IMAGE_TYPE_FOR_WEB, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// An empty target with a known original keeps the original. For "web", jpg, jpeg, webp and
        /// avif originals keep their own lower-case spelling, and everything else, including a null
        /// original, becomes "png". Any other target is returned unchanged. Examples:
        /// ("web","JPEG") gives "jpeg", ("web","gif") gives "png", ("png","gif") gives "png", and
        /// (null,null) gives null.
        /// </summary>
        public static string ResolveTargetFormat(string targetFormat, string originalFormat)
        {
            if (string.IsNullOrWhiteSpace(targetFormat) && !string.IsNullOrWhiteSpace(originalFormat))
            {
                return originalFormat;
            }

            if (IsSpecialFormatForWeb(targetFormat))     // for web targets - there are only these types: jpg, png, webp, avif
            {
                if (string.Equals((originalFormat ?? ""), "jpg", StringComparison.OrdinalIgnoreCase))
                {
                    return "jpg";
                }
                if (string.Equals((originalFormat ?? ""), "jpeg", StringComparison.OrdinalIgnoreCase))
                {
                    return "jpeg";
                }
                if (string.Equals((originalFormat ?? ""), "webp", StringComparison.OrdinalIgnoreCase))
                {
                    return "webp";
                }
                if (string.Equals((originalFormat ?? ""), "avif", StringComparison.OrdinalIgnoreCase))
                {
                    return "avif";
                }
                return "png";
            }

            return targetFormat;
        }

        /// <summary>
        /// Only BMP, JPEG, GIF, PNG and TIFF map back, with JPEG returned as JPG; any other format
        /// object, or null, gives Unsupported.
        /// </summary>
        public static PImageFormat GetRenraroImageFormatFromStandardImageFormat(System.Drawing.Imaging.ImageFormat fromFormat)
        {
            if (fromFormat == null)
                return PImageFormat.Unsupported;

            if (fromFormat == System.Drawing.Imaging.ImageFormat.Bmp) return PImageFormat.BMP;
            if (fromFormat == System.Drawing.Imaging.ImageFormat.Jpeg) return PImageFormat.JPG;
            if (fromFormat == System.Drawing.Imaging.ImageFormat.Gif) return PImageFormat.GIF;
            if (fromFormat == System.Drawing.Imaging.ImageFormat.Png) return PImageFormat.PNG;
            if (fromFormat == System.Drawing.Imaging.ImageFormat.Tiff) return PImageFormat.TIFF;

            return PImageFormat.Unsupported;
        }

        /// <summary>
        /// Classifies the first load failure by its exception text. For TIF/TIFF, a missing load
        /// module becomes FailedToLoadImageAsTiffException, and the protected-memory message
        /// selects PImageIOStandard35 for the retry. An ArgumentException or ImageGlue exception
        /// saying "Parameter is not valid" is rewrapped with an out-of-memory message, and this
        /// last rule also applies to other formats. Returning a loader happens in only that one
        /// TIFF case; every other path throws, and an unmatched exception is thrown again. The
        /// checks match fixed English substrings, so they only fire when the message contains that
        /// exact text.
        /// </summary>
        internal static IPImageIO createPImageIO_WhenFirstAttemptFailed(Exception ex, PImageFormat format, bool isLoading)
        {
            if (format == PImageFormat.TIF || format == PImageFormat.TIFF)
            {
                if (ex.Message.Contains("Failed to load image TIFF, no appropriate load module:"))
                {
                    // e.g. an image was saved as tiff but it has png/jpg format (so Standard.NET & ImageGlue 33.1 was not able to load the image)
                    throw new FailedToLoadImageAsTiffException(ex);
                }

                if (ex.Message.Contains("Attempted to read or write protected memory. This is often an indication that other memory is corrupt."))
                {
                    // Most likely an EPS image is stored as tiff image, while ImageGlue 33.1 was not fully initialized (we need 33.3) for it to work (ImageLibrary = 'ImageGlue_33.3')
                    // So we divert here to Standard.NET 3.5
                    return new PImageIOStandard35();
                }

                // tiff image might have a different color profile (like unknown) ? '... In GDI+, there is no .NET wrapper available for IColorTransform ... ' 
                // Separations not supported yet... possibly handled by GetImageRaster
                if ((ex is ArgumentException || ex is WebSupergoo.ImageGlue.Internal.IGException) && ex.Message.Contains("Parameter is not valid"))
                {
                    throw new Exception("There is no enough memory to load the image into memory.", ex);
                }

            }
            else
            {
                // error with other formats (bmp, png, gif, jpg, jpeg)
                if ((ex is ArgumentException || ex is WebSupergoo.ImageGlue.Internal.IGException) && ex.Message.Contains("Parameter is not valid"))
                {
                    // usually when image is not PNG but has png extension
                    throw new Exception("There is no enough memory to load the image into memory.", ex);
                }
            }

            throw ex;
        }


        /// <summary>
        /// True for any extension GetImageFormat recognises. It does not check whether a mapped
        /// library can actually load or save that format.
        /// </summary>
        public static bool IsSupportedImageFile(string filePathOrExtension)
        {
            var format = GetImageFormat(filePathOrExtension);
            return IsSupportedImageFile(format);
        }

        public static bool IsSupportedImageFile(PImageFormat imgFormat)
        {
            return imgFormat != PImageFormat.Unsupported;
        }

        /// <summary>
        /// Unsupported is let through without asking func, so the library call goes ahead. For any
        /// other format, func, usually the library's IsSupportedImageFormat, decides, and a refusal
        /// throws a localised message naming the library, the action and the format.
        /// </summary>
        internal static void CheckIfImageFormatIsSupported(PImageLibrary lib, PImageFormat format, bool isLoading, Func<PImageFormat, bool, bool> func)
        {
            if (format != PImageFormat.Unsupported)
            {
                if (!func(format, isLoading))
                {
                    string typeOfAction = isLoading ? LOC.TEXT(LOC.ID.TEXT_1135_LOADING) : LOC.TEXT(LOC.ID.TEXT_1138_SAVING);
                    throw new Exception(LOC.TEXT(LOC.ID.TEXT_1134_LIBRARY_1_DOESNT_SUPPORT_TYPEOFACTION_OF_F_IMAGES, lib, typeOfAction, format));
                }
            }
        }

        /// <summary>
        /// Names come from the enum values, so both "jpg" and "jpeg" appear; their order follows
        /// the dictionary's enumeration.
        /// </summary>
        private static void updateSupportedImageFormatsForLoadingOrSaving()
        {
            SupportedImageFormatsForLoading = selectedLoadMappings.Keys.Select(f => $"{f}".ToLower()).ToArray();
            SupportedImageFormatsForSaving = selectedSaveMappings.Keys.Select(f => $"{f}".ToLower()).ToArray();
        }

        protected PImageIO() { }
    }
}
