/*
 * Answers format capability questions from fixed sets, and drives IPImageHandler instances through
 * load, transform and encode. AddWatermarkToImageAsync returns either a newly encoded stream or
 * the untouched input stream. GetConvertedImageBytes decodes, converts and encodes inside nested
 * telemetry spans. The remaining helpers pick a preview format, fill in default size and fit, and
 * parse fit names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Assets;

namespace Renraro.Drawing
{
    public class PImaging
    {
        /// <summary>
        /// Some formats do not support Alpha (all the formats like PNG support it)
        /// </summary>
        private static readonly HashSet<PImageFormat> imgFormatsWhichSupportTransparency =
            new HashSet<PImageFormat> { PImageFormat.AVIF, PImageFormat.BMP, PImageFormat.GIF, PImageFormat.PNG, PImageFormat.TIF, PImageFormat.TIFF, PImageFormat.WEBP, PImageFormat.PSD };

        /// <summary>
        /// Formats reported as able to hold CMYK data; membership is the only test used.
        /// </summary>
        private static readonly HashSet<PImageFormat> imgFormatsWhichSupportCmyk =
            new HashSet<PImageFormat> { PImageFormat.TIF, PImageFormat.TIFF, PImageFormat.EPS, PImageFormat.PSD, PImageFormat.PDF };

        /// <summary>
        /// Formats reported as able to carry an ICC profile.
        /// </summary>
        private static readonly HashSet<PImageFormat> imgFormatsWhichSupportIccProfile =
            new HashSet<PImageFormat> { PImageFormat.TIF, PImageFormat.TIFF, PImageFormat.EPS, PImageFormat.PDF, PImageFormat.AVIF, PImageFormat.BMP, PImageFormat.GIF, PImageFormat.PNG, PImageFormat.WEBP, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.SVG };

        /// <summary>
        /// Any format not in the set returns false, including JPEG, JPG and Unsupported, which is
        /// why the handler flattens those before saving.
        /// </summary>
        public static bool ImageFormatSupportTransparency(PImageFormat imgFormat)
        {
            return imgFormatsWhichSupportTransparency.Contains(imgFormat);
        }

        public static bool ImageFormatSupportCmyk(PImageFormat imgFormat)
        {
            return imgFormatsWhichSupportCmyk.Contains(imgFormat);
        }

        public static bool ImageFormatSupportIccProfile(PImageFormat imgFormat)
        {
            return imgFormatsWhichSupportIccProfile.Contains(imgFormat);
        }

        #region Alien blood

        /// <summary>
        /// Copies the pixels and sets the copy's resolution and Tag from the source.
        /// </summary>
        internal static Bitmap Copy(Image image)
        {
            Bitmap duplicate = new Bitmap(image);
            duplicate.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            duplicate.Tag = image.Tag;

            return duplicate;
        }

        /// <summary>
        /// Add watermark to image
        /// </summary>
        public static async Task<(Stream modifiedStream, bool watermarkWasAdded)>
            AddWatermarkToImageAsync(Stream imgData, PImageFormat imgFormat, Bitmap watermarkImage,
                int watermarkRange = 1, int quality = 100, TiffCompression tiffCompression = TiffCompression.LZW, CancellationToken cancellationToken = default)
        {
            // Nothing to do here
            if (watermarkRange <= 0 || watermarkImage == null)
                return (imgData, false);

            // The handler is disposed when the method returns, on both the early-return path and
            // the encoded path.
            using (IPImageHandler imageHandler = PImageHandler.GetImageHandler(imgData, imgFormat))
            {
                // The load error is discarded: if the load fails, the watermark stays null,
                // AddWatermark returns false, and the original stream comes back.
                imageHandler.LoadWatermark(watermarkImage, out _);

                bool watermarkWasAdded = imageHandler.AddWatermark(watermarkRange);

                // The caller gets the same input stream object back, with the flag false.
                if (!watermarkWasAdded)
                    return (imgData, false);

                PImageIOOptions bytesIoOptions = new PImageIOOptions
                {
                    TiffCompression = tiffCompression,
                    Quality = quality
                };

                // The caller owns the new MemoryStream and must dispose it.
                var result = new MemoryStream();
                await imageHandler.ToStreamAsync(result, imgFormat, bytesIoOptions, cancellationToken);

                return (result, watermarkWasAdded);
            }
        }

        /// <summary>
        /// Only JPEG and PNG are kept; PImageFormat.JPG is a separate member, so it maps to PNG
        /// like every other format.
        /// </summary>
        public static PImageFormat GetPreviewImageFormat(PImageFormat orgImageFormat)
        {
            switch (orgImageFormat)
            {
                case PImageFormat.JPEG:
                case PImageFormat.PNG:
                    return orgImageFormat;
                default:
                    //all other formats are converted using PNG  
                    return PImageFormat.PNG;
            }
        }

        public static PImageFormat GetPreviewImageFormat(string originalFormat)
        {
            // The string is mapped through PImageIO.GetImageFormat first, so any string it does
            // not recognize ends up handled by the default branch.
            PImageFormat imageFormat = PImageIO.GetImageFormat(originalFormat);
            return GetPreviewImageFormat(imageFormat);
        }

        public static async Task<byte[]> GetConvertedImageBytes(byte[] sourceImageData, Size fitSize, ImageFit fit, PImageFormat sourceImgFormat, PImageFormat targetFormat, Color backgroundColor, Color canvasColor, float dpi = 0, bool usePoi = false, int? poiX = null, int? poiY = null, int quality = 100, TiffCompression tiffCompression = TiffCompression.LZW, ColorProfile colorProf = ColorProfile.Original, CancellationToken cancellationToken = default)
        {
            // Load options come from the source format and the fit size and are passed to the
            // decoder.
            var loadOptions = PImageIOOptions.GetImageIOOptionsForSpecialFormats(sourceImgFormat, fitSize);
            using (var conversionSpan = AssetsTelemetry.StartSpan("ImageConversion"))
            {
                // The byte count is read with a null-conditional operator, so null input data
                // leaves the tag value null and does not throw here.
                conversionSpan
                    .SetTag("image.source_format", sourceImgFormat.ToString() ?? "")
                    .SetTag("image.target_format", targetFormat.ToString() ?? "")
                    .SetTag("image.source_bytes", sourceImageData?.Length)
                    .SetTag("image.fit_size", $"{fitSize.Width}x{fitSize.Height}")
                    .SetTag("image.fit", fit.ToString() ?? "")
                    .SetTag("image.quality", quality);
                AssetsTelemetry.AddProcessTags(conversionSpan.Activity);

                IPImageHandler imageHandler;
                using (var decodeSpan = AssetsTelemetry.StartSpan("ImageConversion.Decode"))
                {
                    // The handler is created inside the decode span but disposed by the using
                    // block after it, once encoding is done.
                    imageHandler = PImageHandler.GetImageHandler(sourceImageData, sourceImgFormat, loadOptions);
                    decodeSpan
                        .SetTag("image.handler", imageHandler.ImageHandlerType.ToString() ?? "")
                        .SetTag("image.source_size", $"{imageHandler.Width}x{imageHandler.Height}")
                        .SetTag("image.source_megapixels", Math.Round((double)imageHandler.Width * imageHandler.Height / 1000000, 1));
                }

                using (imageHandler)
                {
                    // Transparent has zero alpha, so ConvertImage skips its background fill. In
                    // the handler, the user's backgroundColor is applied only through BackColor in
                    // runBeforeSave, and only for target formats outside the transparency set.
                    using (AssetsTelemetry.StartSpan("ImageConversion.Transform"))
                        imageHandler.ConvertImage(fitSize, fit, Color.Transparent, canvasColor, dpi, usePoi, poiX, poiY);
                    // Transparent is used as backColor since we use a background image which has the color specified by the user
                    // Remember background is drawn using the ConvertImage function

                    PImageIOOptions bytesIoOptions = new PImageIOOptions
                    {
                        TiffCompression = tiffCompression,
                        TargetImageColorProfile = colorProf, // Cmyk conversion needs this
                        BackColor = backgroundColor, // Other formats need this
                        Quality = quality
                    };

                    // The encoded length is tagged on both the encode span and the outer
                    // conversion span.
                    using (var encodeSpan = AssetsTelemetry.StartSpan("ImageConversion.Encode"))
                    {
                        var bytes = await imageHandler.ToBytesAsync(targetFormat, bytesIoOptions, cancellationToken);
                        encodeSpan.SetTag("image.target_bytes", bytes?.Length);
                        conversionSpan.SetTag("image.target_bytes", bytes?.Length);
                        return bytes;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Determine size and fit if it is not already specified.
        /// </summary>
        /// <param name="imgWidth">Width of original image in pixels</param>
        /// <param name="imgHeight">Height of original image in pixels</param>
        /// <param name="newFitSize">Output: New size</param>
        /// <param name="newFit">Output: New fit method</param>
        /// <param name="fitSize">Size specified by user (is previously.. parsed from queryparameters, if dimensions weren't specified by user whole struct have default values i.e. w:0 h:0)</param>
        /// <param name="fit">Fit specified by user</param>
        public static void DetermineImageSizeAndFit(int imgWidth, int imgHeight, out Size newFitSize, out ImageFit newFit,
            Size fitSize = default, ImageFit fit = ImageFit.Exact)
        {
            // Only 0x0 counts as unspecified, so 800x0 passes through unchanged with the given
            // fit.
            if (fitSize != default(Size))
            {
                newFitSize = fitSize;
                newFit = fit;
            }
            else
            {
                //if no size is defined, we just use the original image size
                newFitSize = new Size(imgWidth, imgHeight);
                // Exact at the original size; the handler's exact fit then returns at once because
                // the sizes already match.
                newFit = ImageFit.Exact;
            }
        }

        public static ImageFit ConvertToFit(string fitStr)
        {
            // Parsing ignores case; null becomes an empty string, which fails and falls back to
            // Fit. Numeric strings also parse, as Enum.TryParse accepts them.
            return Enum.TryParse(fitStr??"", true, out ImageFit fit) ? fit : ImageFit.Fit;
        }
    }
}
