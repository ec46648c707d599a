/*
 * Holds format capability tables and image helpers: a GDI+ bitmap copy, watermarking, choice of
 * preview format, and resize-and-convert to bytes. The last two delegate decoding, processing and
 * encoding to PImageHandler. It also resolves a target fit size and parses fit names.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using WebSupergoo.ImageGlue;

using Renraro.Services.MediaLibrary.Imaging;
using System.Collections.Generic;
using Renraro;
using Renraro.Services.MediaLibrary.Utils;
using System.Threading;
using Renraro.Util;

namespace Renraro.Drawing
{
    public class PImaging
    {
        /// <summary>
        /// JPG, JPEG, EPS, PDF and SVG are absent here. PImageIOStandard uses this set to decide
        /// whether to flatten transparency before saving.
        /// </summary>
        private static readonly HashSet<PImageFormat> imgFormatsWhichSupportTransparency = new HashSet<PImageFormat>
         { PImageFormat.AVIF, PImageFormat.BMP, PImageFormat.GIF, PImageFormat.PNG, PImageFormat.TIF, PImageFormat.TIFF, PImageFormat.WEBP, PImageFormat.PSD };

        private static readonly HashSet<PImageFormat> imgFormatsWhichSupportCmyk = new HashSet<PImageFormat>
            { PImageFormat.TIF, PImageFormat.TIFF, PImageFormat.EPS, PImageFormat.PSD, PImageFormat.PDF };
        /// <summary>
        /// Of the formats in PImageIO's maps, only PSD is absent from this set.
        /// </summary>
        private static readonly HashSet<PImageFormat> imgFormatsWhichSupportIccProfile = new HashSet<PImageFormat>
            { PImageFormat.TIF, PImageFormat.TIFF, PImageFormat.EPS, PImageFormat.PDF, PImageFormat.AVIF, PImageFormat.BMP, PImageFormat.GIF, PImageFormat.PNG, PImageFormat.WEBP, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.SVG};

        public static bool ImageFormatSupportTransparency(PImageFormat imgFormat) => imgFormatsWhichSupportTransparency.Contains(imgFormat);
        public static bool ImageFormatSupportCmyk(PImageFormat imgFormat) => imgFormatsWhichSupportCmyk.Contains(imgFormat);

        public static bool ImageFormatSupportIccProfile(PImageFormat imgFormat) => imgFormatsWhichSupportIccProfile.Contains(imgFormat);

        // Persistent copy
        static internal Bitmap Copy(Image image)
        {
            // new Bitmap(image) draws the pixels into a fresh bitmap with no link to the source
            // stream. The resolution is applied again so the copy matches the source DPI, and Tag
            // is shared by reference.
            var safeImage = new Bitmap(image);
            safeImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            safeImage.Tag = image.Tag; // transfer user's custom data

            return safeImage;
        }

		public static async Task<Stream> AddWatermarkToImageAsync(Stream imgData, PImageFormat imgFormat, Bitmap watermarkImage, int watermarkRange = 1, int quality = 100, 
            TiffCompression tiffCompression = TiffCompression.Lzw, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Returns the very same input stream when the range is zero or less, the watermark is
			// null, or AddWatermark reports no change. Otherwise it returns a new MemoryStream
			// that the caller must dispose. Errors reported by LoadWatermark are not checked.
			if (watermarkRange <= 0 || watermarkImage == null)
				return imgData;

			using (var imageHandler = PImageHandler.GetImageHandler(imgData, imgFormat, null))
			{
				string errors;
				imageHandler.LoadWatermark(watermarkImage, out errors);
				if(!imageHandler.AddWatermark(watermarkRange))
					return imgData;
                var ops = new PImageIOOptions { TiffCompression = tiffCompression, Quality = quality };
                var newImgData = new MemoryStream();
				await imageHandler.ToStreamAsync(newImgData, imgFormat, ops, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
				return newImgData;
			}
		}

        /// <summary>
        /// Only JPG and JPEG keep their own format; everything else, including Unsupported,
        /// previews as PNG. The string overload goes through GetImageFormat, so "photo.jpeg" gives
        /// JPG and "gif" gives PNG.
        /// </summary>
        public static PImageFormat GetPreviewImageFormat(PImageFormat orgImageFormat)
        {
            if(orgImageFormat == PImageFormat.JPG
            || orgImageFormat == PImageFormat.JPEG)
            {
                return orgImageFormat;
            }
            
            return PImageFormat.PNG; // all other format will be saved in PNG format (because they will likely contain transparency inside them)
        }

        public static PImageFormat GetPreviewImageFormat(string originalFormat)        
        {
            return GetPreviewImageFormat(PImageIO.GetImageFormat(originalFormat));
        }

		public static async Task<byte[]> GetConvertedImageBytes(byte[] sourceImageData, Size fitSize, ImageFit fit, PImageFormat sourceImgFormat, PImageFormat targetFormat,
			Color backgroundColor, Color canvasColor, float dpi = 0, bool usePoi = false, int? poiX=null, int? poiY=null, int quality = 100, 
            TiffCompression tiffCompression = TiffCompression.Lzw, 
            ColorProfile colorProf = default(ColorProfile),  CancellationToken cancellationToken = default(CancellationToken))
		{
			// [#22563][#23605][PFN-3868]:  effect of overlay is visible/invisible depending on colour needing adjustment for sources with index palettes (e.g. GIFs)
            var imageOptions = PImageIOOptions.GetImageIOOptionsForSpecialFormats(sourceImgFormat, fitSize);
            // Load options depend on the source format and fit size. The image is converted on a
            // transparent back colour so its transparency survives resizing, and backgroundColor
            // goes only into the save options, where PImageIOStandard uses its alpha to decide
            // whether to flatten.
            using (var imageHandler = PImageHandler.GetImageHandler(sourceImageData, sourceImgFormat, imageOptions))
			{
				imageHandler.ConvertImage(fitSize, fit: fit, backColor: Color.Transparent, canvasColor: canvasColor,
										  dpi: dpi, usePoi: usePoi, poiX: poiX, poiY: poiY, rotateBasedOnMetadata: false, angle: 1);

				var options = new PImageIOOptions { TiffCompression = tiffCompression, TargetImageColorProfile = colorProf, BackColor = backgroundColor, Quality = quality };

				return await imageHandler.ToBytesAsync(targetFormat, options, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			}
		}

        /// <summary>
        /// A default (0x0) fitSize means no target: the image's own size is used with Fit, and the
        /// fit argument is ignored. Example: an 800x600 image with default fitSize and fit Fill
        /// gives 800x600 with Fit.
        /// </summary>
        public static void DetermineImageSizeAndFit(int imgWidth, int imgHeight, out Size newFitSize, out ImageFit newFit, Size fitSize = default(Size), ImageFit fit = ImageFit.Fit)
        {
            if (fitSize != default(Size))
            {
                newFitSize = fitSize;
                newFit = fit;
            }
            else
            {
                newFitSize = new Size(imgWidth, imgHeight);
                newFit = ImageFit.Fit;
            }
        }

        /// <summary>
        /// Matching ignores case; null, empty or unknown text gives ImageFit.None. Enum.TryParse
        /// also accepts numeric strings, mapping them to the enum value with that number.
        /// </summary>
        public static ImageFit ConvertToFit(string fitStr)
        {
            ImageFit fit;
            if (!Enum.TryParse((fitStr ?? ""), ignoreCase: true, out fit))
                fit = ImageFit.None;
            return fit;
        }
    }
}
