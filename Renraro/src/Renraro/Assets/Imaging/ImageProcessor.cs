/*
 * Converts stored image bytes into resized or re-encoded outputs, builds a 1024-pixel preview with
 * smaller variants, reads pixel size and DPI, and sniffs a format from header bytes. Conversion
 * first asks IsConversionUnchanged whether the source can be returned untouched, then resolves the
 * point of interest and hands the work to PImaging, with a source format chosen by
 * getImageOutputFormatBasedOnSize. Preview generation decodes the original once, records size and
 * DPI, shrinks it to the 1024 box, and cuts the 640, 320 and 94 variants from that preview rather
 * than from the original. GetImageSizeFromPreviewSize defines the square tier boxes that
 * getBestImageSize and GetImageSourceSizeBasedOnImageFitSize use to map a requested box onto a
 * tier. The class holds no mutable state; DEFAULT_DPI is the only shared value.
 */
using Renraro.Assets.MediaService;
using Renraro.Drawing;
using Renraro.Model.Binaries;
using Lorviro;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Assets.Imaging
{
    public static class ImageProcessor
    {
        #region Private Constants & Properties

        /// <summary>
        /// Default DPI for images. This value will be used if the image does not have any defined DPI. Common values are 72, 96, or 150.
        /// </summary>
        private const float DEFAULT_DPI = 150F;

        #endregion Private Constants & Properties

        #region Public Methods

        /// <summary>
        /// Returns either the caller's own array, when nothing would change, or the task from
        /// PImaging.GetConvertedImageBytes. focusPointX/Y act as a fallback point of interest when
        /// the poiX/poiY pair is missing or outside 0..100, and usePoi is overwritten, so a request
        /// with no valid pair anywhere is converted with the point of interest off.
        /// </summary>
        public static Task<byte[]> GetConvertedImageBytesAsync(byte[] sourceData, int sourceHeight, int sourceWidth, string sourceFileExtension, Size fitSize, ImageFit fit, PImageFormat targetFormat,
                                                               Color backgroundColor, Color canvasColor, int? focusPointX, int? focusPointY,
                                                               float dpi = 0F, bool usePoi = false, int? poiX = null, int? poiY = null, int quality = 100, TiffCompression tiffCompression = TiffCompression.LZW, ColorProfile colorProf = ColorProfile.Original, CancellationToken cancellationToken = default)
        {
            // Computed before the pass-through check but only used when converting: the
            // extension's own format when the fit box resolves to Original, otherwise PImaging's
            // preview format for it.
            var newFormat = getImageOutputFormatBasedOnSize(sourceHeight, sourceWidth, sourceFileExtension, fitSize);

            // If the source image already matches the target (same format, same size, no background change,
            // default quality/dpi/colorprofile) return the source as-is without any processing.
            if (IsConversionUnchanged(sourceHeight, sourceWidth, sourceFileExtension,
                                      fitSize, targetFormat, backgroundColor, dpi, quality, colorProf))
            {
                // This is the source array itself, not a copy, so caller and result share it.
                return Task.FromResult(sourceData);
            }

            // Passed as poiInUse, so the explicit poiX/poiY pair is eligible here; it still wins
            // only when both values lie in 0..100.
            bool checkXYCenter = true;
            // The inputs are passed by value before the out parameters are written, so reusing the
            // same variables works. Example: usePoi true, poiX 150, poiY 20, focus 40/60 gives
            // 40/60; with the focus point null as well, usePoi becomes false and both coordinates
            // null.
            UpdatePoiData(focusPointX, focusPointY, usePoi, checkXYCenter, poiX, poiY, out usePoi, out poiX, out poiY);

            // Both the size-derived newFormat and the requested targetFormat go to PImaging, which
            // decides how they are combined.
            return PImaging.GetConvertedImageBytes(sourceData, fitSize, fit, newFormat, targetFormat,
                                                   backgroundColor, canvasColor,
                                                   dpi, usePoi, poiX, poiY, quality, tiffCompression, colorProf, cancellationToken);
        }

        /// <summary>
        /// Determines whether image conversion would result in no change (pass-through).
        /// Returns true if the source image matches all target conversion parameters,
        /// meaning the original bytes can be returned without processing.
        /// </summary>
        public static bool IsConversionUnchanged(
            int sourceHeight, int sourceWidth, string sourceFileExtension,
            Size fitSize, PImageFormat targetFormat, Color backgroundColor,
            float dpi, int quality, ColorProfile colorProf)
        {
            // The format comes from the extension only, not from the bytes; GetImageRawFormat is
            // the header-based check.
            PImageFormat sourceFormat = PImageIO.GetImageFormat(sourceFileExtension);

            // Only BMP/JPEG/PNG are safe for pass-through
            if (!isPassThroughFormat(sourceFormat)) return false;
            // Example: a .jpeg source with a JPG target passes because both normalize to JPG; a
            // PNG source with a JPG target returns false.
            if (getNormalizedFormat(sourceFormat) != getNormalizedFormat(targetFormat)) return false;

            // Target size must match source dimensions
            if (fitSize.Width != sourceWidth || fitSize.Height != sourceHeight)
                return false;

            // No upscale/downscale: verify source matches its computed destination size
            var destSize = GetImageSourceSizeBasedOnImageFitSize(sourceHeight, sourceWidth, fitSize);
            // With fitSize already equal to the source size, the chosen tier always covers the
            // source, so this holds exactly when either side exceeds 320. Example: 330x100 maps to
            // the 640 tier, which is above the large icon, so Original; 300x300 maps to the 320
            // tier, which is not, so false.
            if (destSize != ImageSize.Original) return false;

            // No background change: Alpha must be 0 (transparent background)
            if (backgroundColor.A != 0) return false;

            // Default encoder settings only
            if (!(dpi <= 0f)) return false;
            // Together with the dpi test above, whose negated form also rejects NaN, any encoder
            // setting other than the defaults of GetConvertedImageBytesAsync forces a real
            // conversion.
            if (quality != 100) return false;
            if (colorProf != ColorProfile.Original) return false;

            return true;
        }

        /// <summary>
        /// Only these four values qualify; TIFF, GIF, WEBP and any other format go through
        /// conversion even when nothing else differs.
        /// </summary>
        private static bool isPassThroughFormat(PImageFormat format)
        {
            return format == PImageFormat.BMP
                || format == PImageFormat.JPEG
                || format == PImageFormat.JPG
                || format == PImageFormat.PNG;
        }

        /// <summary>
        /// Normalizes JPEG and JPG to the same format key for comparison purposes.
        /// Both represent the same JPEG format and should be treated as equivalent.
        /// </summary>
        private static PImageFormat getNormalizedFormat(PImageFormat format)
        {
            // Either spelling of JPEG therefore compares equal; every other format is returned
            // unchanged.
            if (format == PImageFormat.JPEG)
                return PImageFormat.JPG;
            return format;
        }

        /// <summary>
        /// Delegates to PImaging unchanged; the defaults are an empty Size and ImageFit.Exact, and
        /// their meaning is decided there.
        /// </summary>
        public static void DetermineImageSizeAndFit(int sourceWidth, int sourceHeight, out Size newFitSize, out ImageFit newFit, Size fitSize = new Size(), ImageFit fit = ImageFit.Exact)
        {
            PImaging.DetermineImageSizeAndFit(sourceWidth, sourceHeight, out newFitSize, out newFit, fitSize, fit);
        }

        /// <summary>
        /// Picks the smallest tier whose square box holds fitSize, then upgrades to Original when
        /// that tier is larger than the 320 large-icon box and at least as big as the source on
        /// both axes. Example: an 800x600 fit gives Preview (1024) for a 2000x1500 source, because
        /// 1024 &lt; 1500, but Original for an 800x600 source.
        /// </summary>
        public static ImageSize GetImageSourceSizeBasedOnImageFitSize(int originalImageHeight, int originalImageWidth, Size fitSize)
        {
            // A fit box larger than 1024 on either side already yields Original here and is kept
            // as is.
            ImageSize imgSize = getBestImageSize(fitSize);

            Size previewImageSize = GetImageSizeFromPreviewSize(imgSize);
            // Tiers up to the large icon stay tiers even when they exceed the source: a 200x200
            // fit on a 100x100 source stays IconLarge, because 320 is not greater than 320.
            Size largeIconSize = GetImageSizeFromPreviewSize(ImageSize.IconLarge);
            if ((previewImageSize.Height > largeIconSize.Height)
                && (previewImageSize.Width > largeIconSize.Width)
                && (previewImageSize.Height >= originalImageHeight)
                && (previewImageSize.Width >= originalImageWidth))
            {
                imgSize = ImageSize.Original;
            }

            return imgSize;
        }

        /// <summary>
        /// Reads the POI flag and coordinates from the request parameters, resolves them through
        /// the value overload and writes the outcome back. When UsePoi is null or false nothing is
        /// written, so any existing PoiX/PoiY values stay on the object.
        /// </summary>
        public static void UpdatePoiData(int? poiXRef, int? poiYRef, IBinaryRequestParameters parameters)
        {
            bool usePoi = parameters.UsePoi != null && parameters.UsePoi.Value;
            if (!usePoi)
            {
                return;
            }
            // --
            bool poiInUse = parameters.PoiInUse;
            int? poiX = parameters.PoiX;
            int? poiY = parameters.PoiY;

            bool usePoiFinal;
            int? poiXFinal, poiYFinal;

            UpdatePoiData(poiXRef, poiYRef, usePoi, poiInUse, poiX, poiY, out usePoiFinal, out poiXFinal, out poiYFinal);

            parameters.UsePoi = usePoiFinal;
            // PoiInUse mirrors the final UsePoi, so after one call an enabled request marks its
            // stored coordinates, possibly copied from the reference pair, as eligible on the next
            // call.
            parameters.PoiInUse = usePoiFinal;
            parameters.PoiX = poiXFinal;
            parameters.PoiY = poiYFinal;
        }

        /// <summary>
        /// Resolution order: the explicit poiX/poiY when poiInUse is set and both lie in 0..100,
        /// else poiXRef/poiYRef when both lie in 0..100, else the point of interest is turned off.
        /// Pairs are never mixed: a valid X with an invalid Y discards the whole pair. Example:
        /// poiInUse true, poiX 50, poiY 101, refs 10/90 gives 10/90.
        /// </summary>
        public static void UpdatePoiData(int? poiXRef, int? poiYRef, bool usePoi, bool poiInUse, int? poiX, int? poiY,
                                         out bool usePoiFinal, out int? poiXFinal, out int? poiYFinal)
        {
            usePoiFinal = usePoi;
            // The outputs start as null so the early return for usePoi false yields no
            // coordinates, with usePoiFinal left false from the input.
            poiXFinal = null;
            poiYFinal = null;

            if (!usePoi)
            {
                return;
            }
            // --
            var poiXY = poiInUse && poiX.HasValue && (poiX >= 0 && poiX <= 100)
                            && poiY.HasValue && (poiY >= 0 && poiY <= 100);

            // Comparisons on int? are false for null, so both the HasValue tests and the range
            // tests reject a missing value; the bounds are inclusive, so 0 and 100 are accepted.
            var poiXYRef = poiXRef.HasValue && (poiXRef >= 0 && poiXRef <= 100)
                            && poiYRef.HasValue && (poiYRef >= 0 && poiYRef <= 100);

            if (poiXY)
            {
                poiXFinal = poiX;
                poiYFinal = poiY;
            }
            else if (poiXYRef)
            {
                poiXFinal = poiXRef;
                poiYFinal = poiYRef;
            }
            else
            {
                // No valid pair on either side: the point of interest is switched off even though
                // it was requested, and the coordinates are cleared.
                usePoiFinal = false;
                poiXFinal = null;
                poiYFinal = null;
            }
        }

        /// <summary>
        /// Runs the async version on the thread pool and blocks on Result, so a failure or
        /// cancellation surfaces as an AggregateException rather than the inner exception.
        /// </summary>
        public static byte[] MakePreviewImageBytes(IPImageHandler imgHandler, PImageFormat format, ImageSize fitSize
                                                  , CancellationToken cancellationToken = default(CancellationToken))
        {
            var taskMakeImg = Task.Run(() => MakePreviewImageBytesAsync(imgHandler, format, fitSize, cancellationToken), cancellationToken);
            return taskMakeImg.Result;
        }

        /// <summary>
        /// Resizes a clone, not the handler passed in, so one source handler can feed several sizes
        /// in a row; the clone is disposed once its bytes are produced. The output is always
        /// converted to the sRGB profile, and Original or any unmapped tier gets the 1024 box.
        /// </summary>
        public static async Task<byte[]> MakePreviewImageBytesAsync(IPImageHandler imgHandler, PImageFormat format, ImageSize fitSize
                                                                   , CancellationToken cancellationToken = default(CancellationToken))
        {
            Size previewSize = GetImageSizeFromPreviewSize(fitSize);
            // -
            PImageIOOptions outputOptions = new PImageIOOptions
            {
                TargetImageColorProfile = ColorProfile.sRGB
            };

            using (var imgHandlerClone = imgHandler.Clone())
            {
                // KeepAspectRatio fits the image inside the square box: a 2000x1000 image asked
                // for the 640 tier comes out about 640x320.
                imgHandlerClone.Resize(previewSize, PImageSizing.KeepAspectRatio, false);

                return await imgHandlerClone.ToBytesAsync(format, outputOptions, cancellationToken);
            }
        }

        /// <summary>
        /// The imgSize tier only chooses the format the bytes are decoded as; the resize uses
        /// fitSize. The handler is disposed on return, so the Image from ToImage has to stand on
        /// its own.
        /// </summary>
        public static Image MakePreviewImage(byte[] data, string fileExtension, Size fitSize, ImageSize imgSize
                                            , CancellationToken cancellationToken = default(CancellationToken))
        {
            using (var previewHandler = GetPreviewImageHandler(data, fileExtension, imgSize))
            {
                previewHandler.Resize(fitSize, PImageSizing.KeepAspectRatio, false);
                return previewHandler.ToImage(null, null);
            }
        }

        /// <summary>
        /// Returns a resized clone that the caller owns and must dispose; the input handler is not
        /// resized.
        /// </summary>
        public static IPImageHandler MakePreviewImage(IPImageHandler imgHandler, Size fitSize)
        {
            IPImageHandler previewHandler = imgHandler.Clone();
            previewHandler.Resize(fitSize, PImageSizing.KeepAspectRatio, false);
            return previewHandler;
        }

        /// <summary>
        /// Same as the Size overload, but the box comes from the tier table, so Original maps to
        /// 1024x1024.
        /// </summary>
        public static IPImageHandler MakePreviewImage(IPImageHandler imgHandler, ImageSize imgSize)
        {
            Size previewSize = GetImageSizeFromPreviewSize(imgSize);

            IPImageHandler previewHandler = imgHandler.Clone();
            previewHandler.Resize(previewSize, PImageSizing.KeepAspectRatio, false);
            return previewHandler;
        }

        /// <summary>
        /// Null data returns null instead of throwing. For any tier other than Original the bytes
        /// are decoded with the preview format PImaging derives from the extension's format, the
        /// same helper this class uses when encoding previews; Original bytes use the extension's
        /// own format.
        /// </summary>
        public static IPImageHandler GetPreviewImageHandler(byte[] data, string fileExtension, ImageSize previewSize)
        {
            if (data == null)
            {
                return null;
            }

            var fileFormat = PImageIO.GetImageFormat(fileExtension);
            // -
            if (previewSize != ImageSize.Original)
            {
                fileFormat = PImaging.GetPreviewImageFormat(fileFormat);
            }
            // -
            return PImageHandler.GetImageHandler(data, fileFormat, (PImageIOOptions)null);
        }

        /// <summary>
        /// Always returns an object carrying the data type: null or empty bytes, or a non-image
        /// type, give one with only BinaryDatatype set. Unlike TryGeneratePreviewsAsync it keeps
        /// partial results, so the dimensions can be filled while the preview arrays are null.
        /// </summary>
        public static async Task<ImagePreviewData> GenerateMetaImagesAsync(BinaryDataType dataType, string fileExtension, byte[] originalBytes, CancellationToken cancellationToken = default(CancellationToken))
        {
            var result = new ImagePreviewData() { BinaryDatatype = dataType };
            if (originalBytes == null || originalBytes.Length == 0 || dataType != BinaryDataType.Image)
            {
                return result;
            }
            // --
            var previewAndMetadata = await getImagePreviewAndOtherParamsAsync(dataType, fileExtension, originalBytes, cancellationToken);

            // Get image dimensions
            result.Height = previewAndMetadata.Height;
            // previewAndMetadata cannot be null here, since the helper returns null only for empty
            // input, which was returned on above. Width, Height and DPI stay 0 when the extension
            // is unsupported or no handler was created.
            result.Width = previewAndMetadata.Width;
            result.HeightDpi = previewAndMetadata.HeightDpi;
            result.WidthDpi = previewAndMetadata.WidthDpi;

            // -use te preview image to create other image sizes
            result.BytesPreviewLarge = previewAndMetadata.bytesPreviewLarge;
            // Null when the extension is unsupported or decoding produced no handler; the three
            // smaller variants are then skipped too.
            if (result.BytesPreviewLarge != null)
            {
                // The large preview was encoded in this preview format, so it has to be decoded
                // with the same one.
                var fileFormat = PImaging.GetPreviewImageFormat(fileExtension);
                // -
                using (IPImageHandler imgHandler = PImageHandler.GetImageHandler(result.BytesPreviewLarge, fileFormat, (PImageIOOptions)null))
                {
                    // Each variant is cut from the 1024 preview, not from the original, and these
                    // calls never resize the shared handler, so every variant is scaled from the
                    // full preview.
                    result.BytesPreviewSmall = await getPreviewImageBytesAsync(fileExtension, imgHandler, ImageSize.PreviewSmall, cancellationToken);
                    result.BytesIconLarge = await getPreviewImageBytesAsync(fileExtension, imgHandler, ImageSize.IconLarge, cancellationToken);
                    result.BytesIconSmall = await getPreviewImageBytesAsync(fileExtension, imgHandler, ImageSize.IconSmall, cancellationToken);
                }
            }
            return result;
        }


        /// <summary>
        /// Generates all image preview variants from the original image.
        /// 
        /// Generates:
        /// - BytesPreview (large preview, ~1024px)
        /// - BytesPreviewSmall (~640px)
        /// - BytesIconLarge (~320px)
        /// - BytesIconSmall (~94px)
        /// - Width, Height, WidthDpi, HeightDpi metadata
        /// </summary>
        /// <param name="dataType">The binary data type</param>
        /// <param name="fileExtension">File extension (e.g., "jpg", "png")</param>
        /// <param name="originalBytes">Original file bytes to generate previews from</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Generated ImagePreviewData with all variants, or null if generation fails</returns>
        public static async Task<ImagePreviewData> TryGeneratePreviewsAsync(BinaryDataType dataType, string fileExtension, byte[] originalBytes, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Non-image types get an empty object, not null; null is kept for an image whose four
            // variants could not all be produced.
            if (dataType != BinaryDataType.Image)
            {
                return new ImagePreviewData();
            }

            // Generate large preview and extract metadata (Width, Height, DPI)
            var previewAndMetadata = await getImagePreviewAndOtherParamsAsync(dataType, fileExtension, originalBytes, cancellationToken);

            // The null-conditional covers empty input, for which the helper returns null.
            byte[] bytesPreviewLarge = previewAndMetadata?.bytesPreviewLarge;
            byte[] bytesPreviewSmall = null;
            byte[] bytesIconLarge = null;
            byte[] bytesIconSmall = null;

            // Create smaller variants from the large preview
            if (bytesPreviewLarge != null)
            {
                var fileFormat = PImaging.GetPreviewImageFormat(fileExtension);

                using (IPImageHandler imgHandler = PImageHandler.GetImageHandler(bytesPreviewLarge, fileFormat, (PImageIOOptions)null))
                {
                    bytesPreviewSmall = await getPreviewImageBytesAsync(fileExtension, imgHandler, ImageSize.PreviewSmall, cancellationToken);
                    bytesIconLarge = await getPreviewImageBytesAsync(fileExtension, imgHandler, ImageSize.IconLarge, cancellationToken);
                    bytesIconSmall = await getPreviewImageBytesAsync(fileExtension, imgHandler, ImageSize.IconSmall, cancellationToken);
                }
            }

            // Return null if any variant is missing (generation failed)
            if (bytesPreviewLarge != null && bytesPreviewSmall != null && bytesIconLarge != null && bytesIconSmall != null)
            {
                // All-or-nothing: a non-null result always carries all four arrays plus the
                // metadata, even though the large preview alone may have existed.
                return new ImagePreviewData
                {
                    BytesPreviewLarge = bytesPreviewLarge,
                    BytesPreviewSmall = bytesPreviewSmall,
                    BytesIconLarge = bytesIconLarge,
                    BytesIconSmall = bytesIconSmall,
                    Width = previewAndMetadata.Width,
                    Height = previewAndMetadata.Height,
                    WidthDpi = previewAndMetadata.WidthDpi,
                    HeightDpi = previewAndMetadata.HeightDpi
                };
            }

            // Reached when the input is empty, the extension is unsupported, no handler was
            // created, or any variant came back null.
            return null;
        }

        /// <summary>
        /// None gives an empty string, and any value not listed, IconSmall included, falls through
        /// to BytesIconSmall.
        /// </summary>
        public static string GetImageFieldName(ImageSize imageSize)
        {
            switch (imageSize)
            {
                case ImageSize.Original:
                    return "Bytes";

                case ImageSize.Preview:
                    return "BytesPreview";

                case ImageSize.PreviewSmall:
                    return "BytesPreviewSmall";

                case ImageSize.IconLarge:
                    return "BytesIconLarge";

                case ImageSize.None:
                    return String.Empty;

                default: // case ImageSize.IconSmall:
                    return "BytesIconSmall";
            }
        }

        /// <summary>
        /// Same mapping as GetImageFieldName but to BlobColumn; there is no None case, so None,
        /// like any unlisted value, resolves to BytesIconSmall.
        /// </summary>
        public static BlobColumn GetImageColumn(ImageSize imageSize)
        {
            switch (imageSize)
            {
                case ImageSize.Original:
                    return BlobColumn.Bytes;

                case ImageSize.Preview:
                    return BlobColumn.BytesPreview;

                case ImageSize.PreviewSmall:
                    return BlobColumn.BytesPreviewSmall;

                case ImageSize.IconLarge:
                    return BlobColumn.BytesIconLarge;

                case ImageSize.IconSmall:
                default:
                    return BlobColumn.BytesIconSmall;
            }
        }

        /// <summary>
        /// Square tier boxes in pixels: IconSmall 94, IconLarge 320, PreviewSmall 640, and 1024 for
        /// Preview, Original, None and anything else. getBestImageSize and isSmallerThan rely on
        /// the boxes growing in this order.
        /// </summary>
        public static Size GetImageSizeFromPreviewSize(ImageSize previewSize)
        {
            switch (previewSize)
            {
                case ImageSize.IconSmall:
                    return new Size(94, 94);

                case ImageSize.IconLarge:
                    return new Size(320, 320);

                case ImageSize.PreviewSmall:
                    return new Size(640, 640);

                default: // case ImageSize.Preview:
                    return new Size(1024, 1024);
            }
        }

        /// <summary>
        /// Decodes the stream in the given format, resizes it with fit on a white background, and
        /// re-encodes it in the same format without output options. A null stream returns null.
        /// </summary>
        public static async Task<byte[]> GetImageBytesFromStream(Stream stream, PImageFormat format, Size fitSize, ImageFit fit
                                                                , CancellationToken cancellationToken = default(CancellationToken))
        {
            if (stream != null)
            {
                using (IPImageHandler pih = PImageHandler.GetImageHandler(stream, format, (PImageIOOptions)null))
                {
                    pih.Resize(fitSize, fit, Color.White, false, null, null);

                    return await pih.ToBytesAsync(format, null, cancellationToken);
                }
            }
            return null;
        }

        /// <summary>
        /// Detects the format from header bytes instead of the extension. Inputs under 20 bytes are
        /// Unsupported before any check runs. The checks run in a fixed order and the first match
        /// wins; SVG has no fixed header, so it is tested last by looking for a closing tag near
        /// the end.
        /// </summary>
        public static PImageFormat GetImageRawFormat(byte[] bytes)
        {
            // Serves as both the minimum length and the tail window for the SVG test; the widest
            // fixed-offset sample needs 13 bytes, so 20 covers every sample taken below.
            int bytesLenForCheck = 20;

            bool isPng() { byte[] pngBytes = { 0x89, 0x50, 0x4E, 0x47 }; return getSample(bytes, 0, pngBytes.Length).SequenceEqual(pngBytes); };
            bool isTiff() { byte[] i = { 0x4D, 0x4D, 0x00, 0x2A }; byte[] ii = { 0x49, 0x49, 0x2A, 0x00 }; return getSample(bytes, 0, i.Length).SequenceEqual(i) || getSample(bytes, 0, ii.Length).SequenceEqual(ii); };
            bool isGif() { byte[] gifBytes = { 0x47, 0x49, 0x46, 0x38 }; return getSample(bytes, 0, gifBytes.Length).SequenceEqual(gifBytes); };
            bool isPsd() { byte[] psdBytes = { 0x38, 0x42, 0x50, 0x53 }; return getSample(bytes, 0, psdBytes.Length).SequenceEqual(psdBytes); };
            // Needs two matches: a four-byte prefix and a four-byte block at offset 8, with the
            // four bytes between them ignored.
            bool isWebp() { byte[] w = { 0x52, 0x49, 0x46, 0x46 }; byte[] b = { 0x57, 0x45, 0x42, 0x50 }; return getSample(bytes, 0, w.Length).SequenceEqual(w) && getSample(bytes, 8, b.Length).SequenceEqual(b); };
            bool isJpg() { byte[] jpgBytes = { 0xFF, 0xD8, 0xFF }; return getSample(bytes, 0, jpgBytes.Length).SequenceEqual(jpgBytes); };
            // The first three bytes must match the zero prefix and eight bytes must match at
            // offset 4; byte 3 is not checked.
            bool isAvif() { byte[] i = { 0x00, 0x00, 0x00 }; byte[] a = { 0x66, 0x74, 0x79, 0x70, 0x61, 0x76, 0x69, 0x66 }; return getSample(bytes, 0, i.Length).SequenceEqual(i) && getSample(bytes, 4, a.Length).SequenceEqual(a); };
            bool isBmp() { byte[] bmpBytes = { 0x42, 0x4D }; return getSample(bytes, 0, bmpBytes.Length).SequenceEqual(bmpBytes); };
            bool isPdf() { byte[] pdfBytes = { 0x25, 0x50, 0x44, 0x46, 0x2D }; return getSample(bytes, 0, pdfBytes.Length).SequenceEqual(pdfBytes); };
            // Accepts either of two headers, one of 13 bytes and one of 4 bytes.
            bool isEps() { byte[] epsBytes = { 0x25, 0x21, 0x50, 0x53, 0x2D, 0x41, 0x64, 0x6F, 0x62, 0x65, 0x2D, 0x33, 0x2E }; byte[] epsBytes2 = { 0xC5, 0xD0, 0xD3, 0xC6 }; return getSample(bytes, 0, epsBytes.Length).SequenceEqual(epsBytes) || getSample(bytes, 0, epsBytes2.Length).SequenceEqual(epsBytes2); };
            // Only the last 20 bytes are decoded as UTF-8, so the closing tag must end inside
            // them; trailing whitespace or a comment after it can push it out of the window. A
            // multi-byte character cut at the window start decodes to a replacement character
            // without affecting the search.
            bool isSvg() { string strBody = Encoding.UTF8.GetString(bytes, bytes.Length - bytesLenForCheck, bytesLenForCheck); return strBody.Contains("</svg>"); };

            // Evaluated before any local function runs, so none of them sees a null or short
            // array.
            if (bytes == null || bytes.Length < bytesLenForCheck) return PImageFormat.Unsupported;
            if (isPng()) return PImageFormat.PNG;
            if (isTiff()) return PImageFormat.TIFF;
            if (isGif()) return PImageFormat.GIF;
            if (isPsd()) return PImageFormat.PSD;
            if (isWebp()) return PImageFormat.WEBP;
            if (isJpg()) return PImageFormat.JPG;
            if (isAvif()) return PImageFormat.AVIF;
            // Only two bytes are matched here, so the longer signatures above are given the first
            // chance to claim the data.
            if (isBmp()) return PImageFormat.BMP;
            if (isPdf()) return PImageFormat.PDF;
            if (isEps()) return PImageFormat.EPS;
            if (isSvg()) return PImageFormat.SVG;

            return PImageFormat.Unsupported;
        }

        /// <summary>
        /// Reads image dimensions and DPI info.
        /// </summary>
        public static ImageDimensions GetImageDimensions(BinaryDataType dataType, string fileExtension, byte[] binData)
        {
            // Empty input returns null; every other path returns an object, possibly with all
            // values at zero.
            if (binData.Length == 0)
            {
                return null;
            }

            // The instance is the private ImagePreviewMetadata subtype; callers see only the
            // ImageDimensions members, and the preview bytes stay unset.
            ImagePreviewMetadata imageData = new ImagePreviewMetadata();
            var fileFormat = PImageIO.GetImageFormat(fileExtension);

            if (dataType == BinaryDataType.Image && canMakePreviewImage(fileExtension))
            {
                Size imgSize = GetImageSizeFromPreviewSize(ImageSize.Preview);
                // Input options are built for the 1024 box in the same way as in
                // getImagePreviewAndOtherParamsAsync, so both read the image with the same
                // settings.
                var inputOptions = PImageIOOptions.GetImageIOOptionsForSpecialFormats(fileFormat, imgSize);

                using (IPImageHandler imgHandler = PImageHandler.GetImageHandler(binData, fileFormat, inputOptions))
                {
                    if (imgHandler != null)
                    {
                        imageData.Width = imgHandler.Width;
                        imageData.Height = imgHandler.Height;
                        // A non-positive horizontal DPI becomes 150, and a non-positive vertical
                        // DPI copies the horizontal one. Example: 0/0 gives 150/150, 300/0 gives
                        // 300/300, 0/72 gives 150/72.
                        imageData.WidthDpi = imgHandler.WidthDpi <= 0 ? (int)Math.Ceiling(DEFAULT_DPI) : imgHandler.WidthDpi;
                        imageData.HeightDpi = imgHandler.HeightDpi <= 0 ? imageData.WidthDpi : imgHandler.HeightDpi;
                    }
                }
            }

            return imageData;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Example: a 2000x1500 source with an 800x600 box resolves to Preview, so PImaging's
        /// preview format is used; an 800x600 source with the same box resolves to Original and
        /// keeps its own format.
        /// </summary>
        private static PImageFormat getImageOutputFormatBasedOnSize(int height, int width, string fileExtension, Size fitSize)
        {
            ImageSize imgSize = GetImageSourceSizeBasedOnImageFitSize(height, width, fitSize);

            PImageFormat sourceFormat = PImageIO.GetImageFormat(fileExtension);
            if (imgSize != ImageSize.Original)
            {
                return PImaging.GetPreviewImageFormat(sourceFormat);
            }
            // -
            return sourceFormat;
        }

        private static bool canMakePreviewImage(string filePathOrExtension)
        {
            // Rejects null or empty input before asking PImageIO, which receives a path or bare
            // extension as given.
            return !String.IsNullOrEmpty(filePathOrExtension) && PImageIO.IsSupportedImageFile(filePathOrExtension);
        }

        /// <summary>
        /// Encodes the handler as it stands, without cloning or resizing it, in the preview format
        /// for the extension and converted to sRGB, so the caller must resize it first.
        /// </summary>
        private static Task<byte[]> getLargePreviewImageDataAsync(string fileExtension, IPImageHandler previewImgHandler
                                                                 , CancellationToken cancellationToken = default(CancellationToken))
        {
            PImageFormat format = PImaging.GetPreviewImageFormat(fileExtension);
            PImageIOOptions outputOptions = new PImageIOOptions
            {
                TargetImageColorProfile = ColorProfile.sRGB
            };
            return previewImgHandler.ToBytesAsync(format, outputOptions, cancellationToken);
        }

        /// <summary>
        /// Routes a tier request through MakePreviewImageBytesAsync with the preview format, so the
        /// caller's handler is cloned rather than resized.
        /// </summary>
        private static Task<byte[]> getPreviewImageBytesAsync(string fileExtension, IPImageHandler previewImgHandler, ImageSize imgSize
                                                            , CancellationToken cancellationToken = default(CancellationToken))
        {
            PImageFormat format = PImaging.GetPreviewImageFormat(fileExtension);
            return MakePreviewImageBytesAsync(previewImgHandler, format, imgSize, cancellationToken);
        }

        /// <summary>
        /// Decodes the original once to produce both the metadata and the 1024 preview. For the
        /// Image type, size and DPI are read before the resize so they describe the original, and
        /// errors propagate. For any other type with a supported extension only the preview is made
        /// and load errors are absorbed. Empty input returns null, and an unsupported extension
        /// returns an empty object.
        /// </summary>
        private static async Task<ImagePreviewMetadata> getImagePreviewAndOtherParamsAsync(BinaryDataType dataType, string fileExtension, byte[] binData
                                                                                            , CancellationToken cancellationToken)
        {
            if (binData.Length == 0)
            {
                return null;
            }

            ImagePreviewMetadata imageMetadata = new ImagePreviewMetadata();
            var fileFormat = PImageIO.GetImageFormat(fileExtension);

            if (dataType == BinaryDataType.Image && canMakePreviewImage(fileExtension))
            {
                Size imgSize = GetImageSizeFromPreviewSize(ImageSize.Preview);
                var inputOptions = PImageIOOptions.GetImageIOOptionsForSpecialFormats(fileFormat, imgSize);

                using (IPImageHandler imgHandler = PImageHandler.GetImageHandler(binData, fileFormat, inputOptions))
                {
                    if (imgHandler != null)
                    {
                        imageMetadata.Width = imgHandler.Width;
                        imageMetadata.Height = imgHandler.Height;
                        imageMetadata.WidthDpi = imgHandler.WidthDpi <= 0 ? (int)Math.Ceiling(DEFAULT_DPI) : imgHandler.WidthDpi;
                        imageMetadata.HeightDpi = imgHandler.HeightDpi <= 0 ? imageMetadata.WidthDpi : imgHandler.HeightDpi;

                        imgHandler.Resize(imgSize, PImageSizing.KeepAspectRatio, false);
                        imageMetadata.bytesPreviewLarge = await getLargePreviewImageDataAsync(fileExtension, imgHandler, cancellationToken);
                    }
                }
            }
            else if (canMakePreviewImage(fileExtension))
            {
                try
                {
                    using (IPImageHandler imgHandler = PImageHandler.GetImageHandler(binData, fileFormat, (PImageIOOptions)null))
                    {
                        if (imgHandler != null)
                        {
                            imgHandler.Resize(GetImageSizeFromPreviewSize(ImageSize.Preview), PImageSizing.KeepAspectRatio, false);
                            imageMetadata.bytesPreviewLarge = await getLargePreviewImageDataAsync(fileExtension, imgHandler, cancellationToken);
                        }
                    }
                }
                catch (FailedToLoadImageAsTiffException)
                {
                    imageMetadata.bytesPreviewLarge = null; // flawed TIFF - fallback to replacement image
                }
                catch (Exception ex)
                {
                    // If this call returns instead of throwing, the exception is dropped and
                    // bytesPreviewLarge stays null.
                    PException.ThrowIfCriticalException(ex);
                }
            }

            return imageMetadata;
        }

        /// <summary>
        /// Tries tiers from 94 upward and returns the first whose box holds size on both axes; a
        /// box larger than 1024 on either side is Original. Example: 640x641 fails the 640 test on
        /// height and becomes Preview.
        /// </summary>
        private static ImageSize getBestImageSize(Size size)
        {
            if (isSmallerThan(size, ImageSize.IconSmall)) return ImageSize.IconSmall;
            if (isSmallerThan(size, ImageSize.IconLarge)) return ImageSize.IconLarge;
            if (isSmallerThan(size, ImageSize.PreviewSmall)) return ImageSize.PreviewSmall;
            if (isSmallerThan(size, ImageSize.Preview)) return ImageSize.Preview;
            return ImageSize.Original;
        }

        /// <summary>
        /// Inclusive on both axes: equal sizes count as fitting, so 320x320 gives IconLarge, not
        /// PreviewSmall.
        /// </summary>
        private static bool isSmallerThan(Size smallerSize, ImageSize thanSize)
        {
            Size size = GetImageSizeFromPreviewSize(thanSize);
            return smallerSize.Height <= size.Height && smallerSize.Width <= size.Width;
        }

        /// <summary>
        /// Copies lenght bytes from startPos into a new array; Array.Copy throws if the range runs
        /// past the end, which the 20-byte minimum in GetImageRawFormat rules out for every call
        /// made there.
        /// </summary>
        private static byte[] getSample(byte[] bytes, int startPos, int lenght)
        {
            byte[] pngBytesFromBin = new byte[lenght];
            Array.Copy(bytes, startPos, pngBytesFromBin, 0, lenght);
            return pngBytesFromBin;
        }

        #endregion Private Methods

        #region Inner classes

        /// <summary>
        /// Holds pixel size and DPI; the instances GetImageDimensions returns are
        /// ImagePreviewMetadata objects.
        /// </summary>
        public class ImageDimensions
        {
            public int Height { get; set; }

            public int Width { get; set; }

            public float HeightDpi { get; set; }

            public float WidthDpi { get; set; }
        }

        /// <summary>
        /// Carries the 1024 preview bytes alongside the dimensions from
        /// getImagePreviewAndOtherParamsAsync to its two public callers.
        /// </summary>
        private class ImagePreviewMetadata : ImageDimensions
        {
            public byte[] bytesPreviewLarge { get; set; }
        }

        #endregion Inner classes
    }
}
