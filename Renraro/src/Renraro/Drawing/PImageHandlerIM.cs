/*
 * Wraps a single Magick.NET image behind IPImageHandler so it can be loaded, resized, watermarked,
 * given a density and written back out. Loading always goes through getFromStream, except for the
 * Image constructor. That method either lets ImageMagick decode the stream or hands it to another
 * IPImageIO loader and converts the resulting Bitmap. The second route records the source colour
 * space and ICC profile in fields, and init fills those fields from the image only when the loader
 * has not. Saving runs runBeforeSave, which sets quality, TIFF compression, colour profile
 * conversion, background flattening and density on the working image in place, then encodes with
 * ImageMagick or passes a Bitmap to another writer. Load and write emit telemetry spans, and
 * resource-limit errors are rethrown as TimeoutException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ImageMagick;
using ImageMagick.Factories;
using Renraro.Localization;
using Microsoft.Extensions.Logging;
using Renraro.Logging;

namespace Renraro.Drawing
{
    /// <summary>
    /// Each instance owns mImage and watermarkImage and releases both in Dispose. Transforms and
    /// saves change mImage in place, so use Clone first when the unmodified image is still needed.
    /// </summary>
    public class PImageHandlerIM : IPImageHandler
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Used to turn pixels per centimetre into pixels per inch: pixels per metre (X * 100)
        /// divided by inches per metre.
        /// </summary>
        private const float INCHES_IN_A_METER = 39.37f;
        /// <summary>
        /// Fallback density, used when the image has no usable density and when SetDpi receives
        /// zero or a negative value.
        /// </summary>
        private const int DEFAULT_DENSITY_PPI = 72;
        /// <summary>
        /// Replaces a requested PNG quality of exactly 100 in getQualityForFormat.
        /// </summary>
        internal const int DEFAULT_PNG_QUALITY = 75;

        /// <summary>
        /// The working image that every resize, watermark, colour and save step reads and modifies;
        /// it is set once by init.
        /// </summary>
        private MagickImage mImage;
        /// <summary>
        /// Null until a LoadWatermark call succeeds. AddWatermark scales this image in place, so a
        /// second AddWatermark starts from the already scaled copy.
        /// </summary>
        private MagickImage watermarkImage;
        /// <summary>
        /// Format given at load time. runBeforeSave uses it when a save passes no format or
        /// PImageFormat.Unsupported.
        /// </summary>
        private PImageFormat originalFormat;
        /// <summary>
        /// Colour data of the source image, kept separately from mImage so save-time conversion
        /// knows where the pixels came from even after the image was altered.
        /// </summary>
        private ImageMagick.ColorProfile originalColorProfile;
        private ColorSpace originalColorSpace;
        /// <summary>
        /// Guards updateOriginalColorDataInfo, so values written by imageIOGetFromStream are not
        /// overwritten by init.
        /// </summary>
        private bool originalColorInfoWasUpdated;

        /// <summary>
        /// 0 or 1, switched with Interlocked.Exchange so the ImageMagick log handler is attached at
        /// most once per process.
        /// </summary>
        private static int magickCacheLoggingEnabled;

        /// <summary>
        /// Magick.NET reports sizes as uint, and they are cast to int for the interface.
        /// </summary>
        public int Width { get { return (int)mImage.Width; } }
        public int Height { get { return (int)mImage.Height; } }
        /// <summary>
        /// Density converted to dots per inch through getDensityDPI; a null density gives 0.
        /// Example: 28.35 px/cm gives 28.35 * 100 / 39.37, about 72.
        /// </summary>
        public float WidthDpi 
        { 
            get 
            {
                SizeF densityDPI = getDensityDPI(mImage.Density);
                if (densityDPI == SizeF.Empty)
                    return 0;
                return densityDPI.Width;
            } 
        }

        /// <summary>
        /// Same conversion as WidthDpi, using the vertical density.
        /// </summary>
        public float HeightDpi 
        { 
            get 
            {
                SizeF densityDPI = getDensityDPI(mImage.Density);
                if (densityDPI == SizeF.Empty)
                    return 0;
                return densityDPI.Height;
            } 
        }

        public PImageHandlerType ImageHandlerType
        {
            get { return PImageHandlerType.ImageMagick; }
        }


        /// <summary>
        /// Shared by every constructor. When no logger is passed, one is created from the library's
        /// logger factory.
        /// </summary>
        private PImageHandlerIM(ILogger logger = null)
        {
            _logger = logger ?? Renraro.Logging.LoggerFactory.Instance.CreateLogger<PImageHandlerIM>();
        }

        /// <summary>
        /// The Image is cast to Bitmap, so any other Image subtype fails the cast. The handler
        /// format comes from the Magick format of the converted image, and an unmapped format
        /// becomes Unsupported.
        /// </summary>
        public PImageHandlerIM(Image image, ILogger logger = null)
            : this(logger)
        {
            MagickFactory magickFactory = new MagickFactory();
            MagickImage magickImage     = new MagickImage(magickFactory.Image.Create((Bitmap) image));
            PImageFormat imgFormat      = getRenraroImageFormat(magickImage.Format);

            init(magickImage, imgFormat);
            _logger.LogDebug("Loaded from Image.");
        }

        /// <summary>
        /// The format is taken from the path through PImageIO.GetImageFormat. The file stream is
        /// closed as soon as init returns, so all decoding happens inside init.
        /// </summary>
        public PImageHandlerIM(string filePath, PImageIOOptions loadOptions = null, ILogger logger = null)
            : this(logger)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                PImageFormat format = PImageIO.GetImageFormat(filePath); 
                init(fs, format, loadOptions);
                _logger.LogDebug($"Loaded from file: '{filePath}'.");
            }
        }

        /// <summary>
        /// The caller keeps ownership of the stream; it is read but not disposed here.
        /// </summary>
        public PImageHandlerIM(Stream stream, PImageFormat format, PImageIOOptions loadOptions = null, ILogger logger = null)
            : this(logger)
        {
            init(stream, format, loadOptions);
            _logger.LogDebug($"Loaded from stream in '{format}' format.");
        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream that lives only for the duration of init.
        /// </summary>
        public PImageHandlerIM(byte[] bytes, PImageFormat format, PImageIOOptions loadOptions = null, ILogger logger = null)
            : this(logger)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                init(ms, format, loadOptions);
                _logger.LogDebug($"Loaded from byte[] in '{format}' format.");
            }
        }

        /// <summary>
        /// Null-conditional calls let Dispose run when no watermark was ever loaded.
        /// </summary>
        public void Dispose()
        {
            mImage?.Dispose();
            watermarkImage?.Dispose();
        }

        /// <summary>
        /// getFromStream may already set the original colour fields before init(MagickImage) runs.
        /// </summary>
        private void init(Stream stream, PImageFormat format, PImageIOOptions loadOptions = null)
        {
            MagickImage magickImage = getFromStream(stream, format, loadOptions);
            init(magickImage, format);
        }

        /// <summary>
        /// updateOriginalColorDataInfo must run after mImage is assigned because it reads the
        /// colour profile and space from that image.
        /// </summary>
        private void init(MagickImage image, PImageFormat format)
        {
            mImage                      = image;
            originalFormat              = format;

            updateOriginalColorDataInfo();
            _logger.LogDebug($"{ImageHandlerType} image handler was intialized.");
        }

        /// <summary>
        /// Sets the process-wide ImageMagick time limit, so it affects every handler. TimeSpan.Zero
        /// sets the limit to 0. Other values are truncated to whole seconds: 2.9 s becomes 2, and
        /// 500 ms becomes 0. When the limit is hit during load or save, the error surfaces as
        /// TimeoutException.
        /// </summary>
        public static void SetResourceLimits(TimeSpan timeLimit)
        {
            if (timeLimit == TimeSpan.Zero)
            {
                ResourceLimits.Time = 0;
                return;
            }
            
            ResourceLimits.Time = (ulong) timeLimit.TotalSeconds;
        }


        /// <summary>
        /// Disposes any previous watermark first, so a failed load leaves watermarkImage null.
        /// Errors come back through the out string rather than as exceptions.
        /// </summary>
        public bool LoadWatermark(Image image, out string error)
        {
            error = null;
            watermarkImage?.Dispose();
            watermarkImage = null;
            try
            {
                MagickFactory magickFactory = new MagickFactory();
                watermarkImage = new MagickImage(magickFactory.Image.Create((Bitmap) image));
                _logger.LogDebug("Watermark image loaded from Image.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        /// <summary>
        /// The try also covers opening the file, so a missing or locked file is reported through
        /// error as well.
        /// </summary>
        public bool LoadWatermark(string filePath, out string error)
        {
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    PImageFormat format = PImageIO.GetImageFormat(filePath); 
                    return LoadWatermark(fs, format, out error);
                }
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        /// <summary>
        /// Delegates to the stream overload with an in-memory stream.
        /// </summary>
        public bool LoadWatermark(byte[] bytes, PImageFormat format, out string error)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return LoadWatermark(ms, format, out error);
            }
        }

        /// <summary>
        /// Replaces any current watermark. A failure leaves no watermark and a localized message in
        /// error.
        /// </summary>
        public bool LoadWatermark(Stream stream, PImageFormat format, out string error)
        {
            error = null;
            watermarkImage?.Dispose();
            watermarkImage = null;
            try
            {
                // Loading through a non-ImageMagick loader writes colour data into the fields
                // below, so the main image's values are kept and put back afterwards.
                ColorSpace savedColorSpace                  = originalColorSpace;
                ImageMagick.ColorProfile savedColorProfile  = originalColorProfile;
                bool savedColorInfoWasUpdated               = originalColorInfoWasUpdated;
                try
                {
                    // imageIOGetFromStream attaches originalColorProfile to any loaded image that
                    // has no profile of its own. Clearing it here keeps the main image's profile
                    // from being embedded in the watermark.
                    originalColorProfile = null;
                    watermarkImage = getFromStream(stream, format);
                }
                finally
                {
                    // Restores the values in finally, so a throwing loader still leaves the main
                    // image's colour data intact.
                    originalColorSpace          = savedColorSpace;
                    originalColorProfile        = savedColorProfile;
                    originalColorInfoWasUpdated = savedColorInfoWasUpdated;
                }
                _logger.LogDebug($"Watermark image loaded from stream in '{format}' format.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }            
        }

        /// <summary>
        /// Wraps the exception message in the localized parse-error text.
        /// </summary>
        private static string getWatermarkLoadError(Exception ex)
        {
            return LOC.TEXT(LOC.ID.FILE_COULD_NOT_BE_PARSED_ERROR,ex.Message);
        }

        /// <summary>
        /// Returns false when watermarkRange is 0 or negative, or when no watermark is loaded. A
        /// range of 1 always applies the watermark; otherwise one side must reach the range.
        /// Example: range 500 with a 400x600 image applies it (600 &gt;= 500), but a 400x300 image
        /// returns false.
        /// </summary>
        public bool AddWatermark(int watermarkRange = 1)
        {
            if (watermarkRange <= 0 || watermarkImage == null)
                return false;

            if (watermarkRange == 1 || mImage.Width >= (uint)watermarkRange || mImage.Height >= (uint)watermarkRange)
            {
                Size imageSize      = new Size((int)mImage.Width, (int)mImage.Height);
                Size watermarkSize  = new Size((int)watermarkImage.Width, (int)watermarkImage.Height);

                // PImageFitter decides the rectangle inside the image where the watermark goes;
                // only its floored values are used below.
                RectangleF destRect = PImageFitter.CalcSourcePlaceInTarget(watermarkSize, imageSize);

                // For better quality we round down (instead of plain round)
                int x               = (int)Math.Floor(destRect.X);
                // Example: X 10.6 gives 10 and a width of 99.9 gives 99.
                int y               = (int)Math.Floor(destRect.Y);
                uint width          = (uint)Math.Floor(destRect.Width);
                uint height         = (uint)Math.Floor(destRect.Height);

                // Scale watermark to fit within destRect (keeping its aspect ratio)
                MagickGeometry geometry = new MagickGeometry(0, 0, width, height) { IgnoreAspectRatio = false };
                // Scale keeps the aspect ratio within width x height and changes watermarkImage
                // itself.
                watermarkImage.Scale(geometry);
                _logger.LogDebug($"Watermark image scaled to {geometry} with IgnoreAspectRatio = {geometry.IgnoreAspectRatio}.");

                // Place the watermark at given x,y coordinates
                CompositeOperator compositeOp = CompositeOperator.Over;
                mImage.Composite(watermarkImage, x, y, compositeOp);
                _logger.LogDebug($"Watermark image added to the original image at x:{x} y:{y} with operator '{compositeOp}'.");
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// The target format comes from the path's extension through PImageIO.GetImageFormat.
        /// FileMode.Create creates or truncates the file before encoding starts.
        /// </summary>
        public async Task ToFileAsync(string filePath, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            PImageFormat format = PImageIO.GetImageFormat(filePath); 
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                await ToStreamAsync(fs, format, saveOptions, cancellationToken);
                _logger.LogDebug($"Written to file: '{filePath}'.");
            }
        }

        /// <summary>
        /// Runs the async version on the thread pool and blocks on Result, so failures surface
        /// wrapped in AggregateException. A token that is already cancelled cancels the task before
        /// it starts.
        /// </summary>
        public byte[] ToBytes(PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            Task<byte[]> result = Task.Run<byte[]>( () => ToBytesAsync(format, saveOptions, cancellationToken), cancellationToken );
            return result.Result;
        }

        /// <summary>
        /// ToArray copies the buffer out before the MemoryStream is disposed.
        /// </summary>
        public async Task<byte[]> ToBytesAsync(PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    await ToStreamAsync(ms, format, saveOptions, cancellationToken);
                    return ms.ToArray();
                }
            }
            finally
            {
                _logger.LogDebug($"Written to bytes array in format '{format}'.");
            }
        }

        /// <summary>
        /// The writer chosen for the format decides the path. ImageMagick writers encode mImage
        /// directly. Any other writer gets a Bitmap from ToImage together with the inferred source
        /// colour profile. Both paths run runBeforeSave, which changes mImage, so a later save sees
        /// the quality, colour and background changes made by an earlier one.
        /// </summary>
        public async Task ToStreamAsync(Stream stream, PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                saveOptions = PImageIOOptions.Initialize(saveOptions);
                IPImageIO ioSave = PImageIO.CreatePImageIOFromFormat(format, false);
                if (!(ioSave is PImageIOImageMagick))
                {
                    // Set before ToImage so the external writer learns the source colour profile
                    // implied by originalColorSpace.
                    saveOptions.OriginalImageColorProfile = getColorProfileFromOriginalColorSpace();
                    cancellationToken.ThrowIfCancellationRequested();
                    // Passing null keeps the Bitmap in the format mapped from the image's current
                    // Magick format; ToImage runs runBeforeSave itself.
                    Image image = ToImage(null, saveOptions);
                    cancellationToken.ThrowIfCancellationRequested();
                    await ioSave.SaveImageToStreamAsync(image, stream, format, saveOptions, cancellationToken); 
                    _logger.LogDebug($"Written to stream in format '{mImage.Format}' ({format}) by {ioSave.LibraryId}.");
                }
                else
                {

                    // Resolved before runBeforeSave, so a format ImageMagick cannot write throws
                    // before the image is modified.
                    MagickFormat mfFmt = getMagickFormat(format, false, true);
                    using (Renraro.Assets.AssetsTelemetry.StartSpan("ImageMagick.PrepareSave"))
                    {
                        runBeforeSave(saveOptions, format);
                    }
                    // WriteAsync encodes using mImage.Format, so this must be set before writing.
                    mImage.Format = mfFmt;
                    _logger.LogDebug($"Image format updated to '{mfFmt}' ({format}).");
                    
                    cancellationToken.ThrowIfCancellationRequested();
                    using (var span = Renraro.Assets.AssetsTelemetry.StartSpan("ImageMagick.Write"))
                    {
                        // Tags record the settings as they stand after runBeforeSave, that is,
                        // what is actually encoded.
                        span.SetTag("magick.format", mImage.Format.ToString())
                            .SetTag("magick.quality", (long)mImage.Quality)
                            .SetTag("magick.depth", (long)mImage.Depth)
                            .SetTag("magick.colorspace", mImage.ColorSpace.ToString())
                            .SetTag("magick.has_alpha", mImage.HasAlpha);
                        // span.Activity can be null when nothing listens; addMagickEnvironmentTags
                        // returns early in that case.
                        addMagickEnvironmentTags(span.Activity);
                        await mImage.WriteAsync(stream, cancellationToken);
                    }
                    _logger.LogDebug($"Written to stream in format '{mImage.Format}' ({format}).");
                }
            }
            catch (ImageMagick.MagickResourceLimitErrorException ex)
            {
                throw new TimeoutException("Timeout processing the request", ex);
            }
        }

        /// <summary>
        /// With no imgFormat, the target is the mapping of the image's current Magick format (Tiff
        /// for unmapped ones). useImageMagickOriginalFormat picks the ToBitmapWithDensity overload
        /// that takes no format. A CMYK image is transformed to sRGB in place before conversion, so
        /// mImage stays sRGB afterwards.
        /// </summary>
        public Image ToImage(ImageFormat imgFormat = null, PImageIOOptions saveOptions = null)
        {
            saveOptions = PImageIOOptions.Initialize(saveOptions);
            bool useImageMagickOriginalFormat;
            if (imgFormat == null)
            {
                imgFormat = getImageFormat();
                useImageMagickOriginalFormat = true;
            }
            else
            {
                useImageMagickOriginalFormat = imgFormat.Equals(getImageFormat());
            }

            // If this maps to Unsupported, runBeforeSave falls back to originalFormat.
            PImageFormat pimgFormat = PImageIO.GetRenraroImageFormatFromStandardImageFormat(imgFormat);
            // Applies quality, colour, background and density to mImage before the Bitmap is
            // built.
            runBeforeSave(saveOptions, pimgFormat);

            try
            {
                if (mImage.ColorSpace == ColorSpace.CMYK)
                {
                    mImage.TransformColorSpace(ColorProfiles.SRGB);
                }
                return useImageMagickOriginalFormat ? mImage.ToBitmapWithDensity() : mImage.ToBitmapWithDensity(imgFormat);
            }
            finally
            {
                _logger.LogDebug($"Written to Image with format '{imgFormat}'.");
            }
        }


        /// <summary>
        /// canvasColor is used only by AspectRatio, and the point of interest only by Crop and
        /// Smart. An unlisted ImageFit throws a localized exception.
        /// </summary>
        public void Resize(Size fitSize, ImageFit imgFit, Color canvasColor, bool usePoi = false, int? poiX = null, int? poiY = null)
        {
            switch (imgFit)
            {
                case ImageFit.Exact:
                    exact(fitSize);
                    break;
                case ImageFit.Fit:
                    fit(fitSize);
                    break;
                case ImageFit.Crop:
                    crop(fitSize, usePoi, poiX, poiY);
                    break;
                case ImageFit.Smart:
                    smart(fitSize, usePoi, poiX, poiY);
                    break;
                case ImageFit.AspectRatio:
                    aspectRatio(fitSize, canvasColor);
                    break;
                default:
                    string strMsg = LOC.TEXT(LOC.ID.UNSUPPORTED_OP_FOR_IMG_LIB_ERROR, imgFit, ImageHandlerType);
                    throw new Exception(strMsg);
            }
        }

        /// <summary>
        /// Returns unchanged when the size already matches. With keepOriginalIfSmaller it also
        /// returns when both sides are strictly smaller: 800x600 into 1000x1000 is kept, but
        /// 800x1200 is resized. KeepAspectRatio first shrinks the box with PImageCalc.CalcFitSize;
        /// other sizing stretches to exactly newSize. This overload uses Resize, while the ImageFit
        /// overload uses Scale.
        /// </summary>
        public void Resize(Size newSize, PImageSizing sizing = PImageSizing.KeepAspectRatio, bool keepOriginalIfSmaller = true)
        {
            if (mImage.Width == (uint)newSize.Width && mImage.Height == (uint)newSize.Height)
                return;

            if (keepOriginalIfSmaller && mImage.Width < (uint)newSize.Width && mImage.Height < (uint)newSize.Height)
                return;

            if (sizing == PImageSizing.KeepAspectRatio)
            {
                Size origSize = new Size((int)mImage.Width, (int)mImage.Height);
                newSize       = PImageCalc.CalcFitSize(origSize, newSize);
            }

            MagickGeometry geometry = new MagickGeometry(0, 0, (uint) newSize.Width, (uint) newSize.Height) { IgnoreAspectRatio = sizing != PImageSizing.KeepAspectRatio };
            mImage.Resize(geometry);
            _logger.LogDebug($"Image resized to '{geometry}' with IgnoreAspectRatio '{geometry.IgnoreAspectRatio}'.");
            // Sets the page geometry to the requested size at offset 0,0.
            resetPageSize(geometry);
        }

        /// <summary>
        /// Flattens onto the background first, so transparency is resolved before resizing. The
        /// watermark is then added at the final size, and density is set last. AddWatermark's
        /// result is ignored, so a missing watermark just skips that step. A dpi of 0 leaves the
        /// density unchanged.
        /// </summary>
        public void ConvertImage(Size fitSize, ImageFit fit, Color backgroundColor, Color canvasColor, float dpi = 0, bool usePoi = false, 
            int? poiX = null, int? poiY = null, bool addWatermark = false, int watermarkRange = 1)
        {
            // A fully transparent backgroundColor makes addColorBackgroundImage return at once,
            // keeping the alpha channel.
            addColorBackgroundImage(backgroundColor); // Every image resize uses background color.

            Resize(fitSize, fit, canvasColor, usePoi, poiX, poiY);

            if (addWatermark)
                AddWatermark(watermarkRange);
                
            if(dpi > 0)
                SetDpi(dpi);
        }

        /// <summary>
        /// Returns when there is no image. Zero or negative values become 72. The early return
        /// compares exact values: 72x72 px/in with newDpi 72 is left alone, while 28.35 px/cm is
        /// replaced by 72 px/in.
        /// </summary>
        public void SetDpi(float newDpi)
        {
            if (mImage == null)
                return;

            if (newDpi <= float.Epsilon)
                newDpi = DEFAULT_DENSITY_PPI;

            // If already PixelsPerInch with same DPI nothing changed
            if (mImage.Density.Units == DensityUnit.PixelsPerInch && mImage.Density.X == newDpi && mImage.Density.Y == newDpi)
                return;

            mImage.Density = new Density(newDpi, DensityUnit.PixelsPerInch);
            _logger.LogDebug($"Image density updated to '{newDpi}' DPI.");
        }


        /// <summary>
        /// Copies both images and the ICC profile bytes, so the clone shares no Magick objects with
        /// this handler. Fields are set in the initializer, so the clone keeps the recorded
        /// original colour data rather than re-reading it from the cloned image.
        /// </summary>
        public IPImageHandler Clone()
        {
            return new PImageHandlerIM(null)
            {
                mImage                      = (MagickImage) mImage.Clone(),
                watermarkImage              = (MagickImage) watermarkImage?.Clone(),
                originalFormat              = originalFormat,
                originalColorSpace          = this.originalColorSpace,
                originalColorInfoWasUpdated = this.originalColorInfoWasUpdated,
                originalColorProfile        = originalColorProfile == null ? null : new ImageMagick.ColorProfile(originalColorProfile.ToByteArray()),
            };
        }

 #region Resize private methods
        /// <summary>
        /// PImageFitter turns the optional point of interest into a region of interest, and
        /// CropToFitInt picks SourceRegion. The image is cropped to that region and scaled to
        /// exactly newSize. IgnoreAspectRatio = true absorbs any small ratio difference left by
        /// rounding the region.
        /// </summary>
        private void crop(Size newSize, bool usePoi = false, int? poiX = null, int? poiY = null)
        {
            if (mImage.Width == (uint)newSize.Width && mImage.Height == (uint)newSize.Height)
                return;

            RectangleF POI       = PImageFitter.GetRegionOfInterestUsingPoi(mImage.Width, mImage.Height, newSize.Width, newSize.Height, usePoi, poiX, poiY);
            PImageFitter fitter  = new PImageFitter(mImage.Width, mImage.Height, POI);
            fitter.CropToFitInt(newSize.Width, newSize.Height);
            // Math.Round defaults to banker's rounding: 10.5 becomes 10 and 11.5 becomes 12.
            MagickGeometry geometry = new MagickGeometry((int)Math.Round(fitter.SourceRegion.X), (int)Math.Round(fitter.SourceRegion.Y), (uint)Math.Round(fitter.SourceRegion.Width), (uint)Math.Round(fitter.SourceRegion.Height));
            mImage.Crop(geometry);
            _logger.LogDebug($"Image cropped to {geometry}.");
            geometry = new MagickGeometry(0, 0, (uint) newSize.Width, (uint) newSize.Height) { IgnoreAspectRatio = true };
            mImage.Scale(geometry);
            _logger.LogDebug($"Image scaled to {geometry} with IgnoreAspectRatio = {geometry.IgnoreAspectRatio}.");
            // Sets the page to the final size at offset 0,0.
            resetPageSize(geometry);
        }

        /// <summary>
        /// Same crop-then-scale sequence as crop, except SmartFitInt chooses the source region.
        /// </summary>
        private void smart(Size newSize, bool usePoi = false, int? poiX = null, int? poiY = null)
        {
            if (mImage.Width == (uint)newSize.Width && mImage.Height == (uint)newSize.Height)
                return;

            RectangleF POI        = PImageFitter.GetRegionOfInterestUsingPoi(mImage.Width, mImage.Height, newSize.Width, newSize.Height, usePoi, poiX, poiY);
            PImageFitter fitter   = new PImageFitter(mImage.Width, mImage.Height, POI);
            fitter.SmartFitInt(newSize.Width, newSize.Height);
            MagickGeometry geometry = new MagickGeometry((int)Math.Round(fitter.SourceRegion.X), (int)Math.Round(fitter.SourceRegion.Y), (uint)Math.Round(fitter.SourceRegion.Width), (uint)Math.Round(fitter.SourceRegion.Height));
            mImage.Crop(geometry);
            _logger.LogDebug($"Image cropped to {geometry}.");
            geometry = new MagickGeometry(0, 0, (uint) newSize.Width, (uint) newSize.Height) { IgnoreAspectRatio = true };
            mImage.Scale(geometry);
            _logger.LogDebug($"Image scaled to {geometry} with IgnoreAspectRatio = {geometry.IgnoreAspectRatio}.");
            resetPageSize(geometry);
        }

        /// <summary>
        /// Shrinks or enlarges to fit inside newSize keeping the ratio, so one side may end up
        /// shorter than the box; nothing is padded.
        /// </summary>
        private void fit(Size newSize)
        {
            if (mImage.Width == (uint)newSize.Width && mImage.Height == (uint)newSize.Height)
                return;

            Size origSize        = new Size((int) mImage.Width, (int) mImage.Height);
            newSize              = PImageCalc.CalcFitSize(origSize, newSize);

            MagickGeometry geometry = new MagickGeometry(0, 0, (uint) newSize.Width, (uint) newSize.Height) { IgnoreAspectRatio = false };
            mImage.Scale(geometry);
            _logger.LogDebug($"Image scaled to {geometry} with IgnoreAspectRatio = {geometry.IgnoreAspectRatio}.");
            resetPageSize(geometry);
        }

        /// <summary>
        /// Stretches to exactly newSize; the aspect ratio may change.
        /// </summary>
        private void exact(Size newSize)
        {
            if (mImage.Width == (uint)newSize.Width && mImage.Height == (uint)newSize.Height)
                return;

            MagickGeometry geometry = new MagickGeometry(0, 0, (uint) newSize.Width, (uint) newSize.Height) { IgnoreAspectRatio = true };
            mImage.Scale(geometry);
            _logger.LogDebug($"Image scaled to {geometry} with IgnoreAspectRatio = {geometry.IgnoreAspectRatio}.");
            resetPageSize(geometry);
        }

        /// <summary>
        /// Fits inside newSize keeping the ratio, then pads the centred result with canvasColor.
        /// Example: 400x200 into 300x300 scales to 300x150, and Extent adds 75 rows above and
        /// below.
        /// </summary>
        private void aspectRatio(Size newSize, Color canvasColor)
        {
            if (mImage.Width == (uint)newSize.Width && mImage.Height == (uint)newSize.Height)
                return;

            // Resize the image in a way that it fits to a new span rectangle
            // IgnoreAspectRatio = false ==> maintains the aspect and fits within the specified rectangle.
            MagickGeometry geometry = new MagickGeometry(0, 0, (uint) newSize.Width, (uint) newSize.Height) { IgnoreAspectRatio = false };
            mImage.Scale(geometry);
            _logger.LogDebug($"Image scaled to {geometry} with IgnoreAspectRatio = {geometry.IgnoreAspectRatio}.");

            if (mImage.Width != (uint)newSize.Width || mImage.Height != (uint)newSize.Height)
            {
                // If the image was resized to fit the new span then this also means that there is empty canvas left to fill

                // The empty canvas will be filled with the required canvas color (typically black or white)
                MagickColor canvas = MagickColor.FromRgba(canvasColor.R, canvasColor.G, canvasColor.B, canvasColor.A);
                
                // Extent pads the centered image to the required span with the canvas color
                mImage.Extent((uint)newSize.Width, (uint)newSize.Height, Gravity.Center, canvas);
                _logger.LogDebug($"Image extended to {newSize.Width}x{newSize.Height} with gravity '{Gravity.Center}' and canvas color {canvasColor.Name}.");
            }
            // The page is set to the requested box, which matches the padded size.
            resetPageSize(geometry);
        }
#endregion

        /// <summary>
        /// Returns SizeF.Empty for a null density. Pixels per centimetre are converted to per inch:
        /// 118.11 px/cm gives 11811 / 39.37, about 300. Inch and Undefined units pass through
        /// unchanged.
        /// </summary>
        internal static SizeF getDensityDPI (Density density)
        {
            // https://www.howtogeek.com/351533/how-to-convert-dpi-to-dots-per-cm/
            // https://www.pixelto.net/dpi-to-pixel-calculator/2.12-dpcm
            if (density == null)
                return SizeF.Empty; 

            if (density.Units == DensityUnit.PixelsPerCentimeter)
                return new SizeF((float)(density.X * 100d) / INCHES_IN_A_METER, (float)(density.Y * 100d) / INCHES_IN_A_METER);
            else // Density.Units == DensityUnit.PixelsPerInch || Density.Units == DensityUnit.Undefined
                return new SizeF((float)density.X, (float)density.Y);
        }

        private static MagickFormat getMagickFormat (PImageFormat imageFormat, bool validateReadability = false, bool validateWritability = false)
        {
            // Matches enum names case-insensitively, for example PImageFormat.JPG to
            // MagickFormat.Jpg; the first supported format with that name wins.
            IMagickFormatInfo imgFormat = MagickNET.SupportedFormats.FirstOrDefault( format => format.Format.ToString().Equals(imageFormat.ToString(), StringComparison.OrdinalIgnoreCase) );
            // Each failed check throws a localized Exception naming the format: not supported, not
            // readable, or not writable, depending on the flags requested.
            if (imgFormat == null)
            {
                string strMsg = LOC.TEXT(LOC.ID.UNSUPPORTED_FILE_FORMAT_ERROR, imageFormat);
                throw new Exception(strMsg);
            }

            if (validateReadability && !imgFormat.SupportsReading)
            {
                string strMsg = LOC.TEXT(LOC.ID.UNREADABLE_FILE_FORMAT_ERROR, imageFormat);
                throw new Exception(strMsg);
            }

            if (validateWritability && !imgFormat.SupportsWriting)
            {
                string strMsg = LOC.TEXT(LOC.ID.UNWRITABLE_FILE_FORMAT_ERROR, imageFormat);
                throw new Exception(strMsg);
            }

            return imgFormat.Format;
        }

        // Once per process, and only while the trace source is listened to, routes ImageMagick
        // cache log entries as events onto the current activity.
        private static void enableMagickCacheLoggingWhenTraced()
        {
            // No listener means no flag is set, so a later load made while tracing is active can
            // still enable logging.
            if (!Renraro.Assets.AssetsTelemetry.ActivitySource.HasListeners())
                return;

            // Exchange returns the previous value; only the first caller sees 0 and goes on.
            if (Interlocked.Exchange(ref magickCacheLoggingEnabled, 1) == 1)
                return;

            // Restricts ImageMagick logging, process-wide, to cache events.
            MagickNET.SetLogEvents(LogEventTypes.Cache);
            // The handler is never removed and serves every handler instance for the life of the
            // process.
            MagickNET.Log += (sender, e) =>
            {
                // Events go to whichever activity is current on the thread raising the log; with
                // none, the entry is dropped.
                Activity act = Activity.Current;
                if (act == null)
                    return;

                ActivityTagsCollection tags = new ActivityTagsCollection
                {
                    { "magick.event_type", e.EventType.ToString() },
                    { "magick.message", e.Message }
                };
                // A default timestamp makes ActivityEvent stamp the event with the current time.
                act.AddEvent(new ActivityEvent("magick.log", default(DateTimeOffset), tags));
            };
        }

        /// <summary>
        /// Limits are converted for readability and truncated: 2147483648 bytes of memory gives
        /// 2048 MB, and an area of 25,500,000 pixels gives 25 megapixels.
        /// </summary>
        private static void addMagickEnvironmentTags(Activity activity)
        {
            if (activity == null)
                return;

            activity.SetTag("magick.version", MagickNET.Version);
            activity.SetTag("magick.features", MagickNET.Features);
            activity.SetTag("magick.limit.memory_mb", (long)(ResourceLimits.Memory / (1024UL * 1024UL)));
            activity.SetTag("magick.limit.area_megapixels", (long)(ResourceLimits.Area / 1000000UL));
            activity.SetTag("magick.limit.thread", (long)ResourceLimits.Thread);
            activity.SetTag("magick.limit.time_s", (long)ResourceLimits.Time);
        }

        /// <summary>
        /// Normalises TIF and JPEG aliases before picking a loader. With an ImageMagick loader the
        /// stream is decoded directly and loadOptions is not used; any other loader goes through
        /// imageIOGetFromStream. ImageMagick resource-limit errors are rethrown as
        /// TimeoutException.
        /// </summary>
        private MagickImage getFromStream(Stream stream, PImageFormat format, PImageIOOptions loadOptions = null)
        {
            enableMagickCacheLoggingWhenTraced();
            try
            {
                format = updatePImageFormat(format);
                IPImageIO ioLoad = PImageIO.CreatePImageIOFromFormat(format, true);
                if (ioLoad is PImageIOImageMagick)
                {
                    return new MagickImage(stream);
                }
                else
                {
                    return imageIOGetFromStream(stream, format, loadOptions, ioLoad);
                }
            }
            catch (ImageMagick.MagickResourceLimitErrorException ex)
            {
                throw new TimeoutException("Timeout processing the request", ex);
            }
        }

        /// <summary>
        /// The external loader yields a System.Drawing Image plus output options, which is
        /// converted to a MagickImage through a Bitmap. The Image is disposed in finally once the
        /// conversion is done. When output options exist, the colour space and ICC data are
        /// recorded in the fields and the flag is set so init keeps them; without options, init
        /// reads the colour data from the converted image.
        /// </summary>
        private MagickImage imageIOGetFromStream(Stream stream, PImageFormat format, PImageIOOptions loadOptions, IPImageIO ioLoad)
        {
            Image image                         = PImageIO.FromStream(format, stream, out PImageIOOutputOptions ioOutputOptions, loadOptions);
            try
            {
                _logger.LogDebug($"Loaded from stream to Image in format '{format}' by {ioLoad.LibraryId}.");
                MagickFactory magickFactory     = new MagickFactory();
                MagickImage image2              = new MagickImage(magickFactory.Image.Create((Bitmap) image));
                _logger.LogDebug($"Image loaded as native '{ImageHandlerType}' image in format '{image2.Format}'.");

                if (ioOutputOptions != null)
                {
                    // For ImageGlue the colour space is read from the converted image; other
                    // loaders report a profile that is mapped to a colour space, plus optional raw
                    // ICC bytes.
                    if (ioLoad is PImageIOImageGlue)
                    {
                        originalColorSpace = image2.ColorSpace;
                    }
                    else
                    {
                        originalColorSpace = getImageMagickColorSpaceFromRenraroColorProfile(ioOutputOptions.OriginalImageColorProfile);
                        if (ioOutputOptions.OriginalImageColorProfileIccData != null)
                        {
                            originalColorProfile = new ImageMagick.ColorProfile(ioOutputOptions.OriginalImageColorProfileIccData);
                        }
                    }

                    // Undefined means nothing was learned, so the converted image's colour space
                    // is left as it is.
                    if (image2.ColorSpace != originalColorSpace && originalColorSpace != ColorSpace.Undefined)
                    {
                        ColorSpace prevColorSpace = image2.ColorSpace;
                        image2.ColorSpace         = originalColorSpace;
                        _logger.LogDebug($"Image color space restored from '{prevColorSpace}' to '{originalColorSpace}'.");
                    }
                    // An embedded profile already on the converted image takes precedence over the
                    // recorded one.
                    if (image2.GetColorProfile() == null && originalColorProfile != null)
                    {
                        image2.SetProfile(originalColorProfile);
                        _logger.LogDebug($"Image color profile '{originalColorProfile.Description}' added from original image.");
                    }
                    originalColorInfoWasUpdated   = true;
                }

                return image2;
            }
            finally
            {
                image?.Dispose();
            }
        }

        /// <summary>
        /// Maps aliases to the names the loaders use: TIF to TIFF and JPEG to JPG; every other
        /// format passes through.
        /// </summary>
        private PImageFormat updatePImageFormat(PImageFormat format)
        {
            if (format == PImageFormat.TIF)
                return PImageFormat.TIFF;
            else if (format == PImageFormat.JPEG)
                return PImageFormat.JPG;
            else
                return format;
        }

        /// <summary>
        /// Replaces the page geometry with the given size and offset, so later steps and writers
        /// use the new canvas instead of the one before resizing.
        /// </summary>
        private void resetPageSize(MagickGeometry imgGeometry)
        {
            mImage.Page = imgGeometry;
            _logger.LogDebug($"Image page reset to {imgGeometry}.");
        }

       /// <summary>
       /// Any null density, Undefined units, or zero X or Y becomes 72 px/in; for example, 300 with
       /// Undefined units is replaced. runBeforeSave applies this, so every save writes a defined
       /// density.
       /// </summary>
       internal static Density checkDensityIsDefined(Density density)
        {
            if (density == null || density.Units == DensityUnit.Undefined || density.X < double.Epsilon || density.Y < double.Epsilon )
                return new Density(DEFAULT_DENSITY_PPI, DensityUnit.PixelsPerInch);
            return density;
        }

        /// <summary>
        /// A colour with partial alpha is used as given. Remove composites transparent pixels onto
        /// BackgroundColor, and Off then drops the channel. Turning alpha off alone would expose
        /// whatever colour the transparent pixels store, so the order matters.
        /// </summary>
        private void addColorBackgroundImage(Color backgroundColor)
        {
            // With transparent background
            if (backgroundColor.A == 0)
                return;
            
            mImage.BackgroundColor = MagickColor.FromRgba(backgroundColor.R, backgroundColor.G, backgroundColor.B, backgroundColor.A);
            _logger.LogDebug($"Background color set to '{backgroundColor.Name}'.");
            mImage.Alpha(AlphaOption.Remove);
            _logger.LogDebug($"Alpha channel removed.");
            mImage.Alpha(AlphaOption.Off);
            _logger.LogDebug($"Alpha channel turned off.");

            // !!! The above code is removing the Alpha channel and replacing it with the background color
        }

        /// <summary>
        /// Only PNG at exactly 100 is changed, to 75; for example, PNG at 90 or JPG at 100 pass
        /// through.
        /// </summary>
        internal static int getQualityForFormat(int quality, PImageFormat? format)
        {
            if (format == PImageFormat.PNG && quality == 100)
                return DEFAULT_PNG_QUALITY;
            return quality;
        }

        /// <summary>
        /// Values outside 1 to 100, including 0, leave the image's existing quality untouched.
        /// </summary>
        private void setQuality(int quality)
        {
            if (quality <= 0 || quality > 100 || mImage.Quality == (uint)quality)
                return;
            
            mImage.Quality = (uint) quality;
            _logger.LogDebug($"Image quality updated to '{quality}'.");
        }

        /// <summary>
        /// None and any unlisted value map to NoCompression; the setting is written only when it
        /// differs.
        /// </summary>
        private void setCompression(TiffCompression compression)
        {
            CompressionMethod compressionMethod;
            switch(compression)
            {
                case TiffCompression.LZW:
                    compressionMethod = CompressionMethod.LZW;
                    break;
                case TiffCompression.ZIP:
                    compressionMethod = CompressionMethod.Zip;
                    break;
                case TiffCompression.None:
                default:
                    compressionMethod = CompressionMethod.NoCompression;
                    break;
            }

            if (mImage.Settings.Compression != compressionMethod)
            {
                mImage.Settings.Compression = compressionMethod;
                _logger.LogDebug($"Image compression updated to '{compressionMethod}' ({compression}).");
            }
        }

        /// <summary>
        /// Fills the colour fields from mImage only when no loader has set them yet.
        /// </summary>
        private void updateOriginalColorDataInfo()
        {
            if (originalColorInfoWasUpdated == false)
            {
                originalColorProfile       = (ImageMagick.ColorProfile) mImage.GetColorProfile();
                originalColorSpace         = mImage.ColorSpace;
                originalColorInfoWasUpdated   = true;
            }
        }

        /// <summary>
        /// Does nothing without a format. A CMYK source with target Original quietly switches to
        /// sRGB when the format cannot hold CMYK, while an explicit CMYK target for such a format
        /// throws. A target of Original skips conversion. Otherwise the pixels are transformed from
        /// the recorded or guessed source profile to the target profile, and ICC/ICM data is
        /// stripped when the format cannot embed it.
        /// </summary>
        private void updateColorProfile(PImageIOOptions saveOptions, PImageFormat? format = null)
        {
            // CMYK -> RGB
            if (!format.HasValue)
                return;
            
            if (originalColorSpace == ColorSpace.CMYK && saveOptions.TargetImageColorProfile == ColorProfile.Original && !PImaging.ImageFormatSupportCmyk(format.Value))
            {
                // This writes to the caller's options object, so the switch to sRGB stays on it.
                saveOptions.TargetImageColorProfile = ColorProfile.sRGB;
                _logger.LogDebug($"Image target color profile changed from '{originalColorSpace}' to '{saveOptions.TargetImageColorProfile}'. The change is because the " +
                    $"target image format '{format}' does not support '{originalColorSpace}' color profile and the target color profile was not set explicitly.");
            }

            if (saveOptions.TargetImageColorProfile == ColorProfile.CMYK && !PImaging.ImageFormatSupportCmyk(format.Value))
            {
                string strMsg = LOC.TEXT(LOC.ID.CMYK_COLOR_PROFILE_NOT_SUPPORTED_ERROR, format, ColorProfile.CMYK);
                throw new Exception(strMsg);
            }

            // Returning here also keeps Original away from getColorProfile, which would throw
            // NotSupportedException for it.
            if (saveOptions.TargetImageColorProfile == ColorProfile.Original)
                return;
            
            ImageMagick.ColorProfile colorProfile = getColorProfile(saveOptions.TargetImageColorProfile);

            // Tests the recorded source profile, not the profile currently on mImage. With one
            // recorded, TransformColorSpace uses the image's embedded profile as the source.
            if (originalColorProfile != null)
            {
                mImage.TransformColorSpace(colorProfile);
                _logger.LogDebug($"Image colors transformed from '{originalColorProfile.Description}' to '{colorProfile.Description}' color profile.");
            }
            else
            {
                // With no recorded profile, a source profile is guessed from originalColorSpace,
                // for example CMYK gives Coated FOGRA39.
                ImageMagick.ColorProfile origColorProfile = getImageMagickColorProfileFromOriginalColorSpace();
                _logger.LogDebug($"Image has no embedded color profile, so the original color profile was matched from color space '{mImage.ColorSpace}' to " +  
                    $"'{origColorProfile.Description}' color profile.");
                mImage.TransformColorSpace(origColorProfile, colorProfile);
                _logger.LogDebug($"Image colors transformed from '{origColorProfile.Description}' to '{colorProfile.Description}' color profile.");
            }

            // Conversion may have embedded the target profile, which this strips for formats that
            // cannot carry it.
            if (!PImaging.ImageFormatSupportIccProfile(format.Value))
            {
                removeColorProfile();
            }
        }

        /// <summary>
        /// Maps the library's profile choice to an ImageMagick profile. ProPhoto is read from an
        /// embedded assembly resource, and CMYK uses Coated FOGRA39. Original and any other value
        /// throw NotSupportedException.
        /// </summary>
        private ImageMagick.ColorProfile getColorProfile(ColorProfile colorProfile)
        {
            switch (colorProfile)
            {
                case ColorProfile.AdobeRGB1998:
                    return ColorProfiles.AdobeRGB1998;
                    
                case ColorProfile.ProPhoto:
                    {
                        // ProPhotoRGB can be downloaded from http://www.color.org/ProPhotoRGB.zip
                        Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ColorProfile.ProPhoto.icm");
                        return new ImageMagick.ColorProfile(stream);
                    }

                case ColorProfile.sRGB:
                    return ColorProfiles.SRGB;

                case ColorProfile.CMYK:
                    return ColorProfiles.CoatedFOGRA39;

                default:
                    string strMsg = LOC.TEXT(LOC.ID.COLOR_PROFILE_NOT_SUPPORTED_ERROR, colorProfile);
                    throw new NotSupportedException(strMsg);
            }
        }

        /// <summary>
        /// CMYK maps to Coated FOGRA39 and linear RGB to Adobe RGB 1998; Undefined, scRGB and any
        /// other space fall back to sRGB.
        /// </summary>
        private ImageMagick.ColorProfile getImageMagickColorProfileFromOriginalColorSpace()
        {
            switch (originalColorSpace)
            {
                case ColorSpace.CMYK:
                    return getColorProfile(ColorProfile.CMYK);
                case ColorSpace.RGB:
                    return getColorProfile(ColorProfile.AdobeRGB1998);
                case ColorSpace.Undefined:
                case ColorSpace.scRGB:
                default:
                    return getColorProfile(ColorProfile.sRGB);
            }
        }

        /// <summary>
        /// Same mapping as above but returns the enum. For other spaces it picks ProPhoto when the
        /// recorded profile's description contains "ProPhoto" in any case, and sRGB otherwise.
        /// </summary>
        private ColorProfile getColorProfileFromOriginalColorSpace()
        {
            switch (originalColorSpace)
            {
                case ColorSpace.CMYK:
                    return ColorProfile.CMYK;
                case ColorSpace.RGB:
                    return ColorProfile.AdobeRGB1998;
                case ColorSpace.Undefined:
                case ColorSpace.scRGB:
                default:
                {
                    string desc = originalColorProfile?.Description ?? "";
                    if (desc.IndexOf("ProPhoto", StringComparison.OrdinalIgnoreCase) >= 0) 
                        return ColorProfile.ProPhoto;
                    return ColorProfile.sRGB;
                }
            }
        }

        /// <summary>
        /// Adobe RGB and ProPhoto both map to linear RGB, so only the kept ICC bytes tell them
        /// apart.
        /// </summary>
        private ColorSpace getImageMagickColorSpaceFromRenraroColorProfile(ColorProfile renraroColorProfile)
        {
            switch (renraroColorProfile)
            {
                case ColorProfile.CMYK:
                    return ColorSpace.CMYK;
                case ColorProfile.AdobeRGB1998:
                    return ColorSpace.RGB;
                case ColorProfile.ProPhoto:
                    return ColorSpace.RGB;
                case ColorProfile.sRGB:
                default:
                    return ColorSpace.sRGB;
            }
        }

        /// <summary>
        /// Profiles can be stored under either name, so both are checked and removed.
        /// </summary>
        private void removeColorProfile()
        {
            if (mImage.HasProfile("icc"))
            {
                mImage.RemoveProfile("icc");
                _logger.LogDebug($"Image 'ICC' color profile was removed from the image.");
            }
            
            if (mImage.HasProfile("icm"))
            {
                mImage.RemoveProfile("icm");
                _logger.LogDebug($"Image 'ICM' color profile was removed from the image.");
            }
        }

        /// <summary>
        /// Changes mImage in this order: quality, TIFF compression or removal of the tiff:37724
        /// profile for other formats, colour conversion, background flattening, then density. A
        /// missing or Unsupported format falls back to originalFormat.
        /// </summary>
        private void runBeforeSave(PImageIOOptions saveOptions, PImageFormat? format = null)
        {
            saveOptions = PImageIOOptions.Initialize(saveOptions);
            if (!format.HasValue || format == PImageFormat.Unsupported)
            {
                format = originalFormat;
            }

            setQuality(getQualityForFormat(saveOptions.Quality, format));
            if (format == PImageFormat.TIFF || format == PImageFormat.TIF)
            {
                setCompression(saveOptions.TiffCompression);
            }
            else if (mImage.HasProfile("tiff:37724"))
            {
                // Removing photoshop layer info which may conflict with
                mImage.RemoveProfile("tiff:37724");
                _logger.LogDebug($"Image 'tiff:37724' color profile was removed from the image.");
            }

            updateColorProfile(saveOptions, format);
            // An opaque or partly transparent BackColor always flattens; otherwise formats without
            // transparency are flattened onto the default colour.
            if (saveOptions.BackColor.A != 0)
            {
                // Used specifically when the caller requires a New Background Color in the Output Image
                addColorBackgroundImage(saveOptions.BackColor);
            }
            else if (format.HasValue && !PImaging.ImageFormatSupportTransparency(format.Value))
            {
                // The background is necessary for formats which do not support transparency
                // because the transparent area would otherwise become black; so we set the background to white
                addColorBackgroundImage(PImageIOOptions.DEFAULT_BACKGROUND_COLOR_FOR_IMAGES_WHICH_DO_NOT_SUPPORT_TRANSPARENCY);
            }

            // Ensures the written file always carries a density, 72 px/in when none was defined.
            mImage.Density = checkDensityIsDefined(mImage.Density);
        }

        /// <summary>
        /// Collapses ImageMagick format variants into the library's formats, for example Png8 and
        /// Png64 become PNG; anything unlisted becomes Unsupported.
        /// </summary>
        private static PImageFormat getRenraroImageFormat(MagickFormat format)
        {
            switch (format)
            {
                case MagickFormat.Jpg:
                case MagickFormat.Jpeg:
                    return PImageFormat.JPG;
                case MagickFormat.Png:
                case MagickFormat.Png00:
                case MagickFormat.Png8:
                case MagickFormat.Png24:
                case MagickFormat.Png32:
                case MagickFormat.Png48:
                case MagickFormat.Png64:
                    return PImageFormat.PNG;
                case MagickFormat.Tif:
                case MagickFormat.Tiff:
                case MagickFormat.Tiff64:
                    return PImageFormat.TIFF;
                case MagickFormat.Bmp:
                case MagickFormat.Bmp2:
                case MagickFormat.Bmp3:
                    return PImageFormat.BMP;
                case MagickFormat.Gif:
                case MagickFormat.Gif87:
                    return PImageFormat.GIF;
                case MagickFormat.Avif:
                    return PImageFormat.AVIF;
                case MagickFormat.Eps:
                case MagickFormat.Epi:
                case MagickFormat.Eps2:
                case MagickFormat.Eps3:
                case MagickFormat.Epsf:
                    return PImageFormat.EPS;
                case MagickFormat.Pdf:
                case MagickFormat.Pdfa:
                    return PImageFormat.PDF;
                case MagickFormat.Psd:
                    return PImageFormat.PSD;
                case MagickFormat.Svg:
                case MagickFormat.Svgz:
                    return PImageFormat.SVG;
                case MagickFormat.WebP:
                    return PImageFormat.WEBP;
                default:
                    return PImageFormat.Unsupported;
            }
        }

        /// <summary>
        /// Maps the image's current Magick format to a System.Drawing format for ToImage. Formats
        /// without a mapping, such as WebP or PSD, fall back to Tiff.
        /// </summary>
        private ImageFormat getImageFormat()
        {
            switch (mImage.Format)
            {
                case MagickFormat.Jpg:
                case MagickFormat.Jpeg:
                    return ImageFormat.Jpeg;
                case MagickFormat.Png:
                case MagickFormat.Png00:
                case MagickFormat.Png8:
                case MagickFormat.Png24:
                case MagickFormat.Png32:
                case MagickFormat.Png48:
                case MagickFormat.Png64:
                    return ImageFormat.Png;
                case MagickFormat.Tif:
                case MagickFormat.Tiff:
                case MagickFormat.Tiff64:
                    return ImageFormat.Tiff;
                case MagickFormat.Bmp:
                case MagickFormat.Bmp2:
                case MagickFormat.Bmp3:
                    return ImageFormat.Bmp;
                case MagickFormat.Gif:
                case MagickFormat.Gif87:
                    return ImageFormat.Gif;
                case MagickFormat.Ico:
                case MagickFormat.Icon:
                    return ImageFormat.Icon;
                case MagickFormat.Emf:
                    return ImageFormat.Emf;
                case MagickFormat.Wmf:
                    return ImageFormat.Wmf;
                default:
                    return ImageFormat.Tiff;
            }
        }
    }
}
