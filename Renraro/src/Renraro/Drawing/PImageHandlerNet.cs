/*
 * Holds one System.Drawing image, plus an optional watermark image, that is loaded on construction
 * from an Image, a file or a stream, then changed in place and written out. Every transform
 * (fit-mode resize, crop, smart fit, background fill, DPI change) builds a new Bitmap, disposes
 * the old one and stores the new one in the image field. Fit-mode resizes capture the old width
 * and resolution first and rescale the resolution afterwards in updateDensity. Each save path
 * first calls runBeforeSave, which flattens the held image onto a solid color when the target
 * format lacks transparency, so later saves see the flattened image.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Renraro.Localization;
using Renraro.Logging;
using Renraro.Utils;

namespace Renraro.Drawing
{
    public class PImageHandlerNet : IPImageHandler
    {
        /// <summary>
        /// Fallback resolution: used by SetDpi for a non-positive request and by updateDensity when
        /// the previous resolution was zero.
        /// </summary>
        private const int DEFAULT_DENSITY_PPI = 72;

        private ILogger _logger;

        /// <summary>
        /// Replaced by each transform after the previous instance is disposed, so any reference
        /// taken to it earlier becomes invalid.
        /// </summary>
        private Image image;
        /// <summary>
        /// Stays null until a LoadWatermark call succeeds; while it is null, AddWatermark returns
        /// false.
        /// </summary>
        private Image watermarkImage;

        public int Width
        {
            get { return image.Width; }
        }

        public int Height
        {
            get { return image.Height; }
        }

        /// <summary>
        /// Reads the current image, so the value changes after Resize, crop or SetDpi rescale the
        /// resolution.
        /// </summary>
        public float WidthDpi
        {
            get { return image.HorizontalResolution; }
        }

        public float HeightDpi
        {
            get { return image.VerticalResolution; }
        }

        public PImageHandlerType ImageHandlerType
        {
            get { return PImageHandlerType.NET; }
        }

        /// <summary>
        /// Only sets the logger, falling back to one from the shared factory; the public
        /// constructors chain here, and Clone assigns both images afterwards through an object
        /// initializer.
        /// </summary>
        private PImageHandlerNet(ILogger logger = null)
        {
            _logger = logger ?? LoggerFactory.Instance.CreateLogger<PImageHandlerNet>();
        }

        public PImageHandlerNet(Image image, ILogger logger = null) : this(logger)
        {
            // The caller's Image is copied, so disposing this handler leaves the caller's object
            // alone and later edits never reach it.
            this.image = duplicate(image);

            _logger.LogDebug($"{ImageHandlerType} image handler was intialized.");
            _logger.LogInformation($"Loaded from Image.");
        }

        public PImageHandlerNet(string filePath, PImageIOOptions loadOptions = null, ILogger logger = null) : this(logger)
        {
            image = PImageIO.FromFile(filePath, loadOptions);

            _logger.LogDebug($"{ImageHandlerType} image handler was intialized.");
            _logger.LogInformation($"Loaded from file: '{filePath}'.");
        }

        public PImageHandlerNet(Stream stream, PImageFormat format, PImageIOOptions loadOptions = null,
            ILogger logger = null) : this(logger)
        {
            image = PImageIO.FromStream(format, stream, loadOptions);

            _logger.LogDebug($"{ImageHandlerType} image handler was intialized.");
            _logger.LogInformation($"Loaded from stream in '{format}' format.");
        }

        public void Dispose()
        {
            image?.Dispose();
            watermarkImage?.Dispose();
        }

        /// <summary>
        /// Returns false and sets a localized error when copying throws; the watermark is copied,
        /// so the caller keeps its own image.
        /// </summary>
        public bool LoadWatermark(Image image, out string error)
        {
            error = null;
            
            // The previous watermark is released before loading. The field is reset to null, so a
            // failed load leaves no watermark.
            watermarkImage?.Dispose();

            try
            {
                watermarkImage = null;
                watermarkImage = duplicate(image);

                _logger.LogInformation($"Watermark image loaded from Image.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        /// <summary>
        /// Loads through PImageIO.FromFile without load options, unlike the constructor that takes
        /// a path.
        /// </summary>
        public bool LoadWatermark(string filePath, out string error)
        {
            error = null;
            
            watermarkImage?.Dispose();

            try
            {
                watermarkImage = null;
                watermarkImage = PImageIO.FromFile(filePath);

                _logger.LogInformation($"Watermark image loaded from file: '{filePath}'.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        public bool LoadWatermark(Stream stream, PImageFormat format, out string error)
        {
            error = null;
            
            watermarkImage?.Dispose();

            try
            {
                watermarkImage = null;
                watermarkImage = PImageIO.FromStream(format, stream);

                _logger.LogInformation($"Watermark image loaded from stream in '{format}' format.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        public bool LoadWatermark(byte[] bytes, PImageFormat format, out string error)
        {
            error = null;
            
            watermarkImage?.Dispose();

            try
            {
                watermarkImage = null;
                watermarkImage = PImageIO.FromBytes(format, bytes);

                _logger.LogInformation($"Watermark image loaded from byte[] in '{format}' format.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        /// <summary>
        /// All four LoadWatermark overloads report failure with this same localized text, with the
        /// exception message as its argument.
        /// </summary>
        private static string getWatermarkLoadError(Exception ex)
        {
            return LOC.TEXT(LOC.ID.WATERMARK_IS_ENABLED_BUT_COULD_NOT_BE_READ_FROM_FILE, ex.Message);
        }

        /// <summary>
        /// A non-positive range or a missing watermark returns false before the main image is
        /// touched.
        /// </summary>
        public bool AddWatermark(int watermarkRange = 1)
        {
            if (watermarkRange <= 0 || watermarkImage == null)
                return false;

            // Draws when the range is 1 or either side reaches the range: with range 500, a
            // 400x600 image gets the watermark (600 ≥ 500), while a 400x300 image is skipped and
            // false is returned.
            if (watermarkRange == 1 || image.Width >= watermarkRange || image.Height >= watermarkRange)
            {
                // The watermark's destination rectangle inside the image comes from
                // PImageFitter.CalcSourcePlaceInTarget, using the watermark and image sizes.
                RectangleF sourceRectangle =
                    PImageFitter.CalcSourcePlaceInTarget(watermarkImage.Size, image.Size);

                using (Graphics g = Graphics.FromImage(image))
                {
                    // Draws straight onto the held image, so the watermark stays in every later
                    // save.
                    g.DrawImage(watermarkImage, sourceRectangle);
                    g.Flush();
                }

                _logger.LogInformation("Watermark image added to the original image.");
                return true;
            }

            return false;
        }

        public async Task ToFileAsync(string filePath, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default)
        {
            // The output format is taken from the file path, and it decides whether runBeforeSave
            // flattens the image.
            PImageFormat imgFormat = PImageIO.GetImageFormat(filePath);
            runBeforeSave(saveOptions, imgFormat);

            await PImageIO.ToFileAsync(image, filePath, saveOptions, cancellationToken);

            _logger.LogInformation($"Written to file: '{filePath}'.");
        }

        public byte[] ToBytes(PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default)
        {
            // Synchronous wrapper: runs ToBytesAsync on the thread pool and blocks on Result, so a
            // failure comes out wrapped in an AggregateException.
            Task<byte[]> task = Task<byte[]>.Run(() => ToBytesAsync(format, saveOptions, cancellationToken), cancellationToken);
            return task.Result;
        }

        public async Task<byte[]> ToBytesAsync(PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default)
        {
            // The log line sits in the finally block, so it is written whether or not encoding
            // succeeded.
            try
            {
                runBeforeSave(saveOptions, format);
                return await PImageIO.ToBytesAsync(image, format, saveOptions, cancellationToken);
            }
            finally
            {
                _logger.LogInformation($"Written to bytes array in format '{format}'.");
            }
        }

        public async Task ToStreamAsync(Stream stream, PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default)
        {
            runBeforeSave(saveOptions, format);
            await PImageIO.ToStreamAsync(image, stream, format, saveOptions, cancellationToken);

            _logger.LogInformation($"Written to stream in format '{format}'.");
        }

        /// <summary>
        /// Encodes nothing: it applies the same flattening as a save and then returns a copy of the
        /// held image.
        /// </summary>
        public Image ToImage(ImageFormat imgFormat = null, PImageIOOptions saveOptions = null)
        {
            saveOptions = PImageIOOptions.Initialize(saveOptions);
            try
            {
                PImageFormat format = PImageIO.GetRenraroImageFormatFromStandardImageFormat(imgFormat);
                // When the requested ImageFormat maps to Unsupported, the format is detected from
                // the held image, and that format drives the flattening decision.
                if (format == PImageFormat.Unsupported)
                {
                    imgFormat = GraphicsUtils.GetImageFormatFromImage(image);
                    format = PImageIO.GetRenraroImageFormatFromStandardImageFormat(imgFormat);
                }

                runBeforeSave(saveOptions, format);

                // The caller owns and must dispose the returned copy; the handler keeps its own
                // image.
                return duplicate(image);
            }
            finally
            {
                _logger.LogInformation($"Written to Image.");
            }
        }

        public void Resize(Size fitSize, ImageFit imgFit, Color canvasColor, bool usePoi = false, int? poiX = null,
            int? poiY = null)
        {
            // Dispatches on the fit mode; any value without a case throws an exception with
            // localized text.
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
                default:
                    var errMsg = LOC.TEXT(LOC.ID.PIMAGEIMAGING_NOT_SUPPORTED_EXCEPTION, imgFit, ImageHandlerType);
                    throw new Exception(errMsg);
            }
        }

        /// <summary>
        /// Returns early when the size already matches, or when keepOriginalIfSmaller is set and
        /// both sides are smaller than the target: 300x200 into 800x600 stays as it is, but 300x700
        /// into 800x600 is scaled because its height is not smaller.
        /// </summary>
        public void Resize(Size newSize, PImageSizing sizing = PImageSizing.KeepAspectRatio,
            bool keepOriginalIfSmaller = true)
        {
            if (image.Width == newSize.Width && image.Height == newSize.Height)
            {
                return;
            }

            if (keepOriginalIfSmaller && image.Width < newSize.Width && image.Height < newSize.Height)
            {
                return;
            }

            if (sizing == PImageSizing.KeepAspectRatio)
            {
                // With KeepAspectRatio, the target becomes the size that PImageCalc.CalcFitSize
                // computes from the current and requested sizes.
                newSize = PImageCalc.CalcFitSize(image.Size, newSize);
            }

            // Resolution is scaled by the width ratio on both axes, which keeps the printed width:
            // 1000 px at 300 DPI resized to 500 px gives ratio 0.5 and 150 DPI, still about 3.33
            // inches.
            float ratio = newSize.Width / (float) image.Width;

            // A 0x0 target keeps this 1x1 bitmap, which then replaces the image.
            Image newImage = new Bitmap(1, 1);
            if (!newSize.IsEmpty)
            {
                newImage = new Bitmap(newSize.Width, newSize.Height);
                ((Bitmap) newImage).SetResolution(image.HorizontalResolution * ratio, image.VerticalResolution * ratio);

                // The Tag is carried over, because the new Bitmap starts without one.
                newImage.Tag = image.Tag;

                using (var g = Graphics.FromImage(newImage))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // Scales the whole source into the whole destination with high-quality bicubic
                    // interpolation.
                    g.DrawImage(image, new Rectangle(0, 0, newSize.Width, newSize.Height),
                        new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                    g.Flush();
                }
            }

            // The old image is disposed only after drawing from it is finished.
            image?.Dispose();
            image = newImage;
        }

        /// <summary>
        /// Order matters: the background fill comes first, so transparent pixels are flattened
        /// before scaling; the watermark goes onto the final size; and a positive dpi, applied
        /// last, replaces the resolution the resize set. A fully transparent backgroundColor skips
        /// the fill.
        /// </summary>
        public void ConvertImage(Size fitSize, ImageFit fit, Color backgroundColor, Color canvasColor,
            float dpi = 0, bool usePoi = false, int? poiX = null, int? poiY = null,
            bool addWatermark = false, int watermarkRange = 1)
        {
            addColorBackgroundImage(backgroundColor);
            Resize(fitSize, fit, canvasColor, usePoi, poiX, poiY);

            if (addWatermark)
                AddWatermark(watermarkRange);

            if (dpi > 0)
                SetDpi(dpi);
        }

        /// <summary>
        /// A null image is ignored. Otherwise the image is copied into a new Bitmap, the resolution
        /// is set on both axes, and the old image is disposed.
        /// </summary>
        public void SetDpi(float newDpi)
        {
            if (image == null)
            {
                return;
            }

            // Catches zero and negative values, so SetDpi(0) on a 96 DPI image gives 72 DPI.
            if (newDpi <= float.Epsilon)
            {
                newDpi = DEFAULT_DENSITY_PPI;
            }

            // Returns without copying when both axes already have the requested value.
            if (image.HorizontalResolution == newDpi && image.VerticalResolution == newDpi)
            {
                return;
            }

            var newImage = new Bitmap(image);
            newImage.SetResolution(newDpi, newDpi);

            image.Dispose();
            image = newImage;
            _logger.LogInformation($"Image resolution updated to '{newDpi}' DPI.");
        }

        /// <summary>
        /// Both images are duplicated, so disposing either handler leaves the other one usable.
        /// </summary>
        public IPImageHandler Clone()
        {
            return
                new PImageHandlerNet(null)
                {
                    image = duplicate(image),
                    watermarkImage = watermarkImage == null ? null : duplicate(watermarkImage)
                };
        }

        /// <summary>
        /// PImageFitter.GetRegionOfInterestUsingPoi derives a region of interest from the point of
        /// interest. CropToFit then picks the source region, cropIt scales that region to exactly
        /// newSize, and updateDensity rescales the resolution. The width and resolution are
        /// captured before cropIt replaces the image.
        /// </summary>
        private void crop(Size newSize, bool usePoi = false, int? poiX = null, int? poiY = null)
        {
            if (image.Width == newSize.Width && image.Height == newSize.Height)
            {
                return;
            }

            int prevWidth = image.Width;
            float prevHRez = image.HorizontalResolution, prevVRez = image.VerticalResolution;

            RectangleF regionOfInterest =
                PImageFitter.GetRegionOfInterestUsingPoi(image.Width, image.Height, newSize.Width, newSize.Height, usePoi, poiX, poiY);

            PImageFitter pImageFitter = new PImageFitter(image.Width, image.Height, regionOfInterest);
            pImageFitter.CropToFit(newSize.Width, newSize.Height);

            cropIt(newSize, pImageFitter.SourceRegion);

            _logger.LogInformation(
                $"Image cropped to x:{pImageFitter.SourceRegion.X}, y:{pImageFitter.SourceRegion.Y}, width:{pImageFitter.SourceRegion.Width}, height:{pImageFitter.SourceRegion.Height}.");
            _logger.LogInformation($"Image scaled to x:0, y:0, width:{newSize.Width}, height:{newSize.Height}.");

            updateDensity(prevWidth, prevHRez, prevVRez);
        }

        /// <summary>
        /// The output is always exactly newSize; the source region is a RectangleF in pixels and
        /// may have fractional edges.
        /// </summary>
        private void cropIt(Size newSize, RectangleF sourceRegion)
        {
            InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic;        

            Image newImage = new Bitmap(newSize.Width, newSize.Height)
            {
                Tag = image.Tag
            };

            using (Graphics g = Graphics.FromImage(newImage))
            {
                g.InterpolationMode = interpolationMode;
                g.DrawImage(image, new RectangleF(0, 0, newSize.Width, newSize.Height), sourceRegion, GraphicsUnit.Pixel);
                g.Flush();
            }

            // Disposes the source image only after it has been drawn into the new one.
            image?.Dispose();
            image = newImage;
        }

        /// <summary>
        /// Same flow as crop, except PImageFitter.SmartFit chooses the source region.
        /// </summary>
        private void smart(Size newSize, bool usePoi = false, int? poiX = null, int? poiY = null)
        {
            if (image.Width == newSize.Width && image.Height == newSize.Height)
            {
                return;
            }

            int prevWidth = image.Width;
            float prevHRez = image.HorizontalResolution, prevVRez = image.VerticalResolution;

            RectangleF regionOfInterest =
                PImageFitter.GetRegionOfInterestUsingPoi(image.Width, image.Height, newSize.Width, newSize.Height, usePoi, poiX, poiY);

            PImageFitter pImageFitter = new PImageFitter(image.Width, image.Height, regionOfInterest);
            pImageFitter.SmartFit(newSize.Width, newSize.Height);

            cropIt(newSize, pImageFitter.SourceRegion);

            _logger.LogInformation(
                $"Image cropped to x:{pImageFitter.SourceRegion.X}, y:{pImageFitter.SourceRegion.Y}, width:{pImageFitter.SourceRegion.Width}, height:{pImageFitter.SourceRegion.Height}.");
            _logger.LogInformation($"Image scaled to x:0, y:0, width:{newSize.Width}, height:{newSize.Height}.");

            updateDensity(prevWidth, prevHRez, prevVRez);
        }

        /// <summary>
        /// keepOriginalIfSmaller is false here, so smaller images are enlarged as well.
        /// updateDensity then sets the same width-ratio resolution that Resize already applied,
        /// except that a zero original resolution becomes 72.
        /// </summary>
        private void fit(Size newSize)
        {
            if (image.Width == newSize.Width && image.Height == newSize.Height)
            {
                return;
            }

            int prevWidth = image.Width;
            float prevHRez = image.HorizontalResolution, prevVRez = image.VerticalResolution;

            Resize(newSize, PImageSizing.KeepAspectRatio, false);

            _logger.LogInformation($"Image resized using Fit fit to width:{newSize.Width}, height:{newSize.Height}.");

            updateDensity(prevWidth, prevHRez, prevVRez);
        }

        /// <summary>
        /// Stretch sizing ignores the aspect ratio, so the result is exactly newSize.
        /// </summary>
        private void exact(Size newSize)
        {
            if (image.Width == newSize.Width && image.Height == newSize.Height)
            {
                return;
            }

            int prevWidth = image.Width;
            float prevHRez = image.HorizontalResolution, prevVRez = image.VerticalResolution;

            Resize(newSize, PImageSizing.Stretch, false);

            _logger.LogInformation($"Image resized using Exact fit to width:{newSize.Width}, height:{newSize.Height}.");

            updateDensity(prevWidth, prevHRez, prevVRez);
        }

        /// <summary>
        /// A zero alpha means no fill. Otherwise a solid bitmap of the same size and resolution is
        /// created, the current image is drawn over it, and it replaces the current image.
        /// </summary>
        private void addColorBackgroundImage(Color backgroundColor)
        {
            if (backgroundColor.A == 0)
            {
                return;
            }

            var newImage = makeBackgroundImage(image.Width, image.Height, backgroundColor);
            newImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            addImage(newImage, image);

            image?.Dispose();
            image = newImage;
        }

        /// <summary>
        /// Clear fills every pixel of the new bitmap with the color.
        /// </summary>
        private static Bitmap makeBackgroundImage(int width, int height, Color color)
        {
            var backgroundImage = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(backgroundImage);
            graphics.Clear(color);

            return backgroundImage;
        }        

        /// <summary>
        /// Draws imageToAdd onto toImage in the rectangle computed by
        /// PImageFitter.CalcSourcePlaceInTarget; in addColorBackgroundImage both images have the
        /// same size.
        /// </summary>
        private static void addImage(Image toImage, Image imageToAdd)
        {
            RectangleF sourceRectangle = PImageFitter.CalcSourcePlaceInTarget(imageToAdd.Size, toImage.Size);
            using (Graphics g = Graphics.FromImage(toImage))
            {
                g.DrawImage(imageToAdd, sourceRectangle);
                g.Flush();
            }
        }

        /// <summary>
        /// Resolution and Tag are set from the source, so the copy keeps both.
        /// </summary>
        private static Bitmap duplicate(Image image)
        {
            Bitmap duplicate = new Bitmap(image);
            duplicate.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            duplicate.Tag = image.Tag;

            return duplicate;
        }

        /// <summary>
        /// The Bitmap cast holds because every caller runs after cropIt or Resize, and each of
        /// these stores a new Bitmap.
        /// </summary>
        private void updateDensity(int originalImgWidth, float originalHRez, float originalVRez)
        {
            // If the old resolution was zero on either axis, both axes are set to 72 PPI rather
            // than scaling a zero.
            if (originalHRez < float.Epsilon || originalVRez < float.Epsilon)
            {
                ((Bitmap) image).SetResolution(DEFAULT_DENSITY_PPI, DEFAULT_DENSITY_PPI);
                _logger.LogInformation($"Image density updated to resolution '{DEFAULT_DENSITY_PPI}' PPI.");
            }
            else
            {
                // The width ratio scales both axes: 2000 px at 300x300 cropped to 500 px gives a
                // scale of 0.25, so 75x75 PPI.
                float imageScale = (float)image.Width / originalImgWidth;
                float x = imageScale * originalHRez;
                float y = imageScale * originalVRez;
                ((Bitmap)image).SetResolution(x, y);
                _logger.LogInformation($"Image density updated to resolution x:{x}, y:{y} PPI.");
            }
        }

        /// <summary>
        /// Only formats outside PImaging's transparency set are flattened, so Unsupported and JPEG
        /// trigger it. The user's back color is used when its alpha is non-zero, otherwise the
        /// default background color. A null format skips flattening.
        /// </summary>
        private void runBeforeSave(PImageIOOptions saveOptions, PImageFormat? format = null)
        {
            // The options are normalized through Initialize before BackColor is read.
            saveOptions = PImageIOOptions.Initialize(saveOptions);
            if (format != null && !PImaging.ImageFormatSupportTransparency((PImageFormat)format))
            {
                if (saveOptions.BackColor.A != 0)
                {
                    addColorBackgroundImage(saveOptions.BackColor);
                }
                else
                {
                    addColorBackgroundImage(PImageIOOptions.DEFAULT_BACKGROUND_COLOR_FOR_IMAGES_WHICH_DO_NOT_SUPPORT_TRANSPARENCY);
                }
            }
        }
    }
}
