/*
 * Holds one working System.Drawing image and an optional watermark image, and applies resize,
 * crop, background, watermark and resolution changes to the working image in place. Each
 * constructor or watermark loader gets its bitmap through PImageIO or by copying a caller's Image.
 * Each transforming step draws into a new Bitmap, disposes the old one and swaps the field. The
 * crop, smart, fit and exact paths record the original width and resolution first, so
 * updateDensity can rescale the pixel density by the width change afterwards. Every save path
 * first calls runBeforeSave, which may flatten the working image onto a solid background, and that
 * flattening stays on the handler's image.
 */
using Renraro.Localization;
using Renraro.Logging;
using Renraro.Utils;
using Serilog;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Drawing
{
    /// <summary>
    ///  Image handler based on .NET System/Drawing api.<br/>
    /// This class uses .NET framework api for image loading, writing and size/resolution adjustment.
    /// </summary>
    public class PImageHandlerNet : IPImageHandler
    {
        /// <summary>
        /// Fallback density, used when the original resolution is below Single.Epsilon or when
        /// SetDpi receives a value that is not positive.
        /// </summary>
        private const int DEFAULT_DENSITY_PPI = 72;

        #region Private Members

        /// <summary>
        /// Taken from the constructor argument, or created by LoggerFactory when none is passed.
        /// </summary>
        private ILogger _logger;
        /// <summary>
        /// Working image that the handler owns; every resize, crop, background or dpi step replaces
        /// it with a new bitmap and disposes the previous one.
        /// </summary>
        private Image image;
        /// <summary>
        /// Optional overlay owned by the handler; it stays null until a LoadWatermark overload
        /// succeeds, and AddWatermark does nothing while it is null.
        /// </summary>
        private Image watermarkImage;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Image width.
        /// </summary>
        public Int32 Width { get { return image.Width; } }

        /// <summary>
        /// Image heigth.
        /// </summary>
        public Int32 Height { get { return image.Height; } }

        /// <summary>
        /// Dpi in width direction.
        /// </summary>
        public Single WidthDpi { get { return image.HorizontalResolution; } }

        /// <summary>
        /// Dpi in height direction.
        /// </summary>
        public Single HeightDpi { get { return image.VerticalResolution; } }

        /// <summary>
        /// Image handler type.
        /// </summary>
        public PImageHandlerType ImageHandlerType { get { return PImageHandlerType.NET; } }

        #endregion Public Properties

        /// <summary>
        /// Shared by all public constructors and by Clone, so every instance gets a logger before
        /// any image is assigned.
        /// </summary>
        private PImageHandlerNet(ILogger logger = null)
        {
            _logger = logger ?? LoggerFactory.Instance.CreateLogger<PImageHandlerNet>();
        }

        #region Constructors

        /// <summary>
        /// Create an image handler from Image.
        /// Original image is copied; it is neither disposed nor changed by the handler.
        /// </summary>
        /// <param name="image">Original image.</param>
        /// <param name="logger">Optional image logger.</param>
        public PImageHandlerNet(Image image, ILogger logger = null) : this(logger)
        {
            // Works on a copy so the caller keeps ownership of the passed Image and can dispose it
            // independently.
            this.image = duplicate(image);

            _logger.Debug($"{ImageHandlerType} image handler was intialized.");
            _logger.Information($"Loaded from Image.");
        }

        /// <summary>
        /// Create an image handler from the original image file.
        /// </summary>
        /// <param name="filePath">Path to the image file.</param>
        /// <param name="loadOptions"></param>
        /// <param name="logger">Optional image logger.</param>
        public PImageHandlerNet(String filePath, PImageIOOptions loadOptions = null, ILogger logger = null) : this(logger)
        {
            // Loading is delegated to PImageIO; any exception it throws propagates out of the
            // constructor.
            this.image = PImageIO.FromFile(filePath, loadOptions);

            _logger.Debug($"{ImageHandlerType} image handler was intialized.");
            _logger.Information($"Loaded from file: '{filePath}'.");
        }

        /// <summary>
        /// Create an image handler from the original image stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="loadOptions"></param>
        /// <param name="format">Stream input format.</param>
        /// <param name="logger">Optional image logger.</param>
        public PImageHandlerNet(Stream stream, PImageFormat format, PImageIOOptions loadOptions = null, ILogger logger = null) : this(logger)
        {
            // The format argument tells PImageIO how to decode the stream; the handler does not
            // dispose the stream.
            this.image = PImageIO.FromStream(format, stream, loadOptions);

            _logger.Debug($"{ImageHandlerType} image handler was intialized.");
            _logger.Information($"Loaded from stream in '{format}' format.");
        }

        #endregion Constructors

        /// <summary>
        /// Dispose bewmory used for the image.
        /// </summary>
        public void Dispose()
        {
            // Both images are owned by the handler; the watermark may be null if none was ever
            // loaded.
            this.image?.Dispose();
            this.watermarkImage?.Dispose();
        }


        #region Watermark

        /// <summary>
        /// Copies the caller's image as the watermark. The previous watermark is disposed before
        /// the attempt, so on failure the handler has no watermark, and error holds a localized
        /// message that includes the exception text.
        /// </summary>
        public Boolean LoadWatermark(Image image, out String error)
        {
            error = null;
            this.watermarkImage?.Dispose();
            this.watermarkImage = null;
            try
            {
                // The copy means the caller may dispose its Image after this call.
                this.watermarkImage = duplicate(image);
                _logger.Information($"Watermark image loaded from Image.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        /// <summary>
        /// Same contract as the other overloads: returns false with a localized error instead of
        /// throwing, and leaves no watermark after a failure.
        /// </summary>
        public Boolean LoadWatermark(String filePath, out String error)
        {
            error = null;
            this.watermarkImage?.Dispose();
            this.watermarkImage = null;
            try
            {
                // Null options make PImageIO use its defaults for the watermark.
                this.watermarkImage = PImageIO.FromFile(filePath,null);
                _logger.Information($"Watermark image loaded from file: '{filePath}'.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        /// <summary>
        /// Decodes the watermark from the stream in the given format; failures are reported through
        /// error and the return value rather than an exception.
        /// </summary>
        public Boolean LoadWatermark(Stream stream, PImageFormat format, out String error)
        {
            error = null;
            this.watermarkImage?.Dispose();
            this.watermarkImage = null;
            try
            {
                this.watermarkImage = PImageIO.FromStream(format, stream, null);
                _logger.Information($"Watermark image loaded from stream in '{format}' format.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        /// <summary>
        /// Decodes the watermark from a byte array in the given format, following the same
        /// dispose-first, report-through-error pattern.
        /// </summary>
        public Boolean LoadWatermark(Byte[] bytes, PImageFormat format, out String error)
        {
            error = null;
            this.watermarkImage?.Dispose();
            this.watermarkImage = null;
            try
            {
                this.watermarkImage = PImageIO.FromBytes(format, bytes, null);
                _logger.Information($"Watermark image loaded from byte[] in '{format}' format.");
                return true;
            }
            catch (Exception ex)
            {
                error = getWatermarkLoadError(ex);
                return false;
            }
        }

        /// <summary>
        /// Shared by all LoadWatermark overloads so their error text comes from the same localized
        /// resource.
        /// </summary>
        private static String getWatermarkLoadError(Exception ex)
        {
            return LOC.TEXT(LOC.ID.ImageHandler_LoadWatermark_Error, ex.Message);
        }

        /// <summary>
        /// Add watermark to the image.
        /// </summary>
        /// <returns>The function will return true if the operation succeeded, false otherwise.</returns>
        public Boolean AddWatermark(Int32 watermarkRange = 1)
        {
            // A range of zero or less, or no loaded watermark, returns false without touching the
            // image.
            if (watermarkRange <= 0 || this.watermarkImage == null)
            {
                return false;
            }

            // The image must reach the range in at least one dimension. For example, with range
            // 300 a 200x400 image is watermarked because its height is 400, while a 200x250 image
            // is not. A range of 1 always passes.
            if (watermarkRange == 1 ||
                this.image.Width >= watermarkRange ||
                this.image.Height >= watermarkRange)
            {
                // PImageFitter computes where the watermark sits on the image; it is drawn
                // directly onto the working image, so the change is permanent.
                RectangleF rec = PImageFitter.CalcSourcePlaceInTarget(this.watermarkImage.Size, image.Size);

                using (Graphics graphics = Graphics.FromImage(this.image))
                {
                    graphics.DrawImage(this.watermarkImage, rec);
                    graphics.Flush();
                }

                _logger.Information($"Watermark image added to the original image.");
                return true;
            }

            return false;
        }

        #endregion Watermark

        #region Public API

        /// <summary>
        /// The output format comes from the file extension and decides whether runBeforeSave
        /// flattens the image onto a background before writing.
        /// </summary>
        public async Task ToFileAsync(String filePath, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default)
        {
            PImageFormat format = PImageIO.GetImageFormat(filePath); //format based on extension
            this.runBeforeSave(saveOptions, format);

            await PImageIO.ToFileAsync(image, filePath, saveOptions);
            _logger.Information($"Written to file: '{filePath}'.");
        }

        public Byte[] ToBytes(PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default)
        {
            // Runs the async version on the thread pool and blocks on Result, so any failure
            // surfaces as an AggregateException.
            return Task.Run(() => ToBytesAsync(format, saveOptions, cancellationToken), cancellationToken).Result;
        }

        /// <summary>
        /// runBeforeSave changes the working image itself, so later saves and ToImage calls see the
        /// flattened result too.
        /// </summary>
        public async Task<Byte[]> ToBytesAsync(PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default)
        {
            try
            {
                this.runBeforeSave(saveOptions, format);
                return await PImageIO.ToBytesAsync(image, format, saveOptions);
            }
            finally
            {
                //for exceptions too
                _logger.Information($"Written to bytes array in format '{format}'.");
            }
        }
        /// <summary>
        /// Same order as the other save paths: flatten for the target format if needed, then write
        /// the working image to the caller's stream, which stays open.
        /// </summary>
        public async Task ToStreamAsync(Stream stream, PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default)
        {
            this.runBeforeSave(saveOptions, format);
            await PImageIO.ToStreamAsync(image, stream, format, saveOptions);
            _logger.Information($"Written to stream in format '{format}'.");
        }

        /// <summary>
        /// Returns a new copy that the caller owns, after applying the same pre-save flattening as
        /// the other outputs. The handler keeps its own image.
        /// </summary>
        public Image ToImage(ImageFormat imgFormat = null, PImageIOOptions saveOptions = null)
        {
            saveOptions = PImageIOOptions.Initialize(saveOptions);

            try
            {
                // The requested System.Drawing format is mapped to PImageFormat to decide whether
                // transparency must be removed.
                PImageFormat format = PImageIO.GetRenraroImageFormatFromStandardImageFormat(imgFormat);

                if (format == PImageFormat.Unsupported)
                {
                    //image loded using "Image.FromStream(stream);" or "Image.FromFile(filePath)";
                    format = PImageIO.GetRenraroImageFormatFromStandardImageFormat(image.GetImageFormatFromImage());
                }

                // Options were already initialized above, so runBeforeSave receives a non-null
                // instance.
                this.runBeforeSave(saveOptions, format);
                return duplicate(image);
            }
            finally
            {
                _logger.Information($"Written to Image.");
            }
        }

        #endregion Public API

        #region Resize

        /// <summary>
        /// Dispatches on the fit mode. Exact stretches, Fit keeps the aspect ratio, and Crop and
        /// Smart cut a source region chosen by PImageFitter, optionally around a point of interest.
        /// None or an unknown mode throws with a localized message.
        /// </summary>
        public void Resize(Size fitSize, ImageFit imgFit, Color canvasColor, Boolean usePoi = false, Int32? poiX = null, Int32? poiY = null)
        {
            switch (imgFit)
            {
                case ImageFit.Exact:
                    this.exact(fitSize);
                    break;
                case ImageFit.Fit:
                    this.fit(fitSize);
                    break;
                case ImageFit.Crop:
                    this.crop(fitSize, usePoi, poiX, poiY);
                    break;
                case ImageFit.Smart:
                    this.smart(fitSize, usePoi, poiX, poiY);
                    break;
                case ImageFit.None:
                default:
                    throw new Exception(LOC.TEXT(LOC.ID.ImageHandler_NotSupported_FitMethodParameter, imgFit, ImageHandlerType));
            }
        }

        /// <summary>
        /// Plain resize. It returns early when the size already matches, or when
        /// keepOriginalIfSmaller is set and the image is smaller in both dimensions. An image
        /// smaller in only one dimension is still resized.
        /// </summary>
        public void Resize(Size newSize, PImageSizing sizing = PImageSizing.KeepAspectRatio, Boolean keepOriginalIfSmaller = true)
        {
            if (this.image.Width == newSize.Width && this.image.Height == newSize.Height)
                return;

            if (keepOriginalIfSmaller && this.image.Width < newSize.Width && this.image.Height < newSize.Height)
                return;


            if (sizing == PImageSizing.KeepAspectRatio)
            {
                // With KeepAspectRatio the target becomes a size computed by PImageCalc from the
                // original and requested sizes, so the returned bitmap can be smaller than
                // requested.
                newSize = PImageCalc.CalcFitSize(this.image.Size, newSize);
            }

            // The width ratio scales both resolutions. For example, a 1000 px wide image at 96 dpi
            // resized to 500 px gets 0.5 * 96 = 48 dpi.
            float ratio = (float)newSize.Width / (float)this.image.Width;
            // If the computed size is empty this 1x1 bitmap becomes the working image.
            Image newImage = new Bitmap(1, 1);

            if (!newSize.IsEmpty)
            {
                newImage = new Bitmap(newSize.Width, newSize.Height);
                ((Bitmap)newImage).SetResolution(this.image.HorizontalResolution * ratio, this.image.VerticalResolution * ratio);
                newImage.Tag = this.image.Tag;

                using (Graphics graph = Graphics.FromImage(newImage))
                {
                    graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // The whole source rectangle is drawn into the whole target, so with Stretch
                    // the aspect ratio can change.
                    graph.DrawImage(this.image, new Rectangle(0, 0, newSize.Width, newSize.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                    graph.Flush();
                }
            }

            // The old image is disposed only after it has been drawn into the new one.
            this.image?.Dispose();
            this.image = newImage;
        }

        #endregion Resize

        #region Convert

        /// <summary>
        /// Steps run in a fixed order. The background is applied to the original first, then the
        /// resize; the watermark is added afterwards so it is placed on the final size, and dpi
        /// comes last so it overrides the density the resize step set. A dpi of zero or less keeps
        /// that computed density.
        /// </summary>
        public void ConvertImage(Size fitSize, ImageFit fit, Color backgroundColor, Color canvasColor, Single dpi = 0.0f, Boolean usePoi = false, Int32? poiX = null, Int32? poiY = null, Boolean addWatermark = false, Int32 watermarkRange = 1)
        {
            this.addColorBackgroundImage(backgroundColor);
            this.Resize(fitSize, fit, canvasColor, usePoi, poiX, poiY);

            if (addWatermark)
            {
                this.AddWatermark(watermarkRange);
            }

            if (dpi > 0)
            {
                this.SetDpi(dpi);
            }
        }

        #endregion Convert

        #region Dpi

        /// <summary>
        /// A non-positive value (at or below Single.Epsilon) is replaced by 72. If both resolutions
        /// already equal the target, nothing changes.
        /// </summary>
        public void SetDpi(Single newDpi)
        {
            if (this.image == null)
            {
                return;
            }

            if (newDpi <= Single.Epsilon)
            {
                newDpi = DEFAULT_DENSITY_PPI;
            }

            if (this.image.HorizontalResolution == newDpi && this.image.VerticalResolution == newDpi)
            {
                return;
            }

            // A copy is needed because SetResolution is called on the Bitmap type; the original is
            // disposed after the copy exists.
            Bitmap newImage = new Bitmap(this.image);
            newImage.SetResolution(newDpi, newDpi);
            this.image?.Dispose();
            this.image = newImage;

            _logger.Information($"Image resolution updated to '{newDpi}' DPI.");
        }

        #endregion Dpi


        /// <summary>
        /// Create a copy of this image handler.
        /// </summary>
        /// <returns></returns>
        public IPImageHandler Clone()
        {
            // The private constructor gives the clone its own logger, and both images are copied
            // so the clone and the original can be disposed independently.
            return new PImageHandlerNet
            {
                image = duplicate(image),
                watermarkImage = watermarkImage != null ? duplicate(watermarkImage) : null
            };
        }

        #region Private API

        #region Resize

        /// <summary>
        /// Crop without distortion the image to fit canvas, and resize the rest of it to match the canvas.
        /// </summary>
        /// <param name="newSize"></param>
        /// <returns></returns>
        private void crop(Size newSize, Boolean usePoi = false, Int32? poiX = null, Int32? poiY = null)
        {
            // The original width and resolutions are captured before cropIt replaces the image,
            // because updateDensity needs them afterwards.
            if (image.Width == newSize.Width && image.Height == newSize.Height) { return; }

            Int32 originalImgWidth = image.Width;
            float originalHRez = image.HorizontalResolution;
            float originalVRez = image.VerticalResolution;

            // PImageFitter produces a region of interest, around the point when usePoi is set, and
            // CropToFit turns it into SourceRegion, the part of the original that is scaled to
            // fill newSize.
            RectangleF poiRect = PImageFitter.GetRegionOfInterestUsingPoi(this.image.Width, this.image.Height,
                                                                         newSize.Width, newSize.Height,
                                                                         usePoi, poiX, poiY);

            PImageFitter fitter = new PImageFitter(this.image.Width, this.image.Height, poiRect);
            fitter.CropToFit(newSize.Width, newSize.Height);

            cropIt(newSize, fitter.SourceRegion);
            _logger.Information($"Image cropped to x:{fitter.SourceRegion.X}, y:{fitter.SourceRegion.Y}, width:{fitter.SourceRegion.Width}, height:{fitter.SourceRegion.Height}.");
            _logger.Information($"Image scaled to x:{0}, y:{0}, width:{newSize.Width}, height:{newSize.Height}.");

            this.updateDensity(originalImgWidth, originalHRez, originalVRez);
        }

        /// <summary>
        /// Draws sourceRegion of the current image, scaled with bicubic interpolation, over the
        /// entire newSize canvas, then swaps it in. The new bitmap's resolution is left for the
        /// caller to correct through updateDensity.
        /// </summary>
        private void cropIt(Size newSize, RectangleF sourceRegion)
        {
            InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic;

            Image new_image = new Bitmap(newSize.Width, newSize.Height);
            new_image.Tag = this.image.Tag; //tag is for solving problems creating thumbnails
            using (Graphics gr = Graphics.FromImage(new_image))
            {
                gr.InterpolationMode = interpolationMode;
                gr.DrawImage(this.image, new RectangleF(0, 0, newSize.Width, newSize.Height), sourceRegion, GraphicsUnit.Pixel);
                gr.Flush();
            }

            this.image?.Dispose();
            this.image = new_image;
        }

        /// <summary>
        /// Smart fit - crop/zoom when image is too small, fitting when it is not too samll.
        /// Smart fit to 200 x 800: idea-fit to canvas and not zoom original image if its original size (both width or both height) is greater than 200 * 0.65
        /// </summary>
        /// <param name="newSize"></param>
        /// <param name="usePoi"></param>
        /// <param name="poiX"></param>
        /// <param name="poiY"></param>
        private void smart(Size newSize, Boolean usePoi = false, Int32? poiX = null, Int32? poiY = null)
        {
            if (image.Width == newSize.Width && image.Height == newSize.Height) { return; }

            Int32 originalImgWidth = image.Width;
            float originalHRez = image.HorizontalResolution;
            float originalVRez = image.VerticalResolution;

            RectangleF poiRect = PImageFitter.GetRegionOfInterestUsingPoi(this.image.Width, this.image.Height,
                                                                         newSize.Width, newSize.Height,
                                                                         usePoi, poiX, poiY);


            // Same flow as crop, except SmartFit chooses the source region as described in the
            // summary above.
            PImageFitter fitter = new PImageFitter((float)this.image.Width, (float)this.image.Height, poiRect);
            fitter.SmartFit(newSize.Width, newSize.Height);

            cropIt(newSize, fitter.SourceRegion);
            _logger.Information($"Image cropped to x:{fitter.SourceRegion.X}, y:{fitter.SourceRegion.Y}, width:{fitter.SourceRegion.Width}, height:{fitter.SourceRegion.Height}.");
            _logger.Information($"Image scaled to x:{0}, y:{0}, width:{newSize.Width}, height:{newSize.Height}.");

            this.updateDensity(originalImgWidth, originalHRez, originalVRez);
        }

        /// <summary>
        /// Delegates to Resize with keepOriginalIfSmaller false, so images smaller than the target
        /// are enlarged too.
        /// </summary>
        private void fit(Size newSize)
        {
            if (image.Width == newSize.Width && image.Height == newSize.Height) { return; }

            Int32 originalImgWidth = image.Width;
            float originalHRez = image.HorizontalResolution;
            float originalVRez = image.VerticalResolution;

            // Resize already rescales the resolution, but updateDensity below overwrites it using
            // the values captured before the resize.
            this.Resize(newSize, PImageSizing.KeepAspectRatio, keepOriginalIfSmaller: false);

            _logger.Information($"Image resized using Fit fit to width:{newSize.Width}, height:{newSize.Height}.");
            this.updateDensity(originalImgWidth, originalHRez, originalVRez);
        }

        /// <summary>
        /// Stretches the image to exactly newSize without preserving the aspect ratio, then
        /// recomputes the density from the width change.
        /// </summary>
        private void exact(Size newSize)
        {
            if (image.Width == newSize.Width && image.Height == newSize.Height) { return; }

            Int32 originalImgWidth = image.Width;
            float originalHRez = image.HorizontalResolution;
            float originalVRez = image.VerticalResolution;

            this.Resize(newSize, PImageSizing.Stretch, false);

            _logger.Information($"Image resized using Exact fit to width:{newSize.Width}, height:{newSize.Height}.");
            this.updateDensity(originalImgWidth, originalHRez, originalVRez);
        }

        #endregion Resize

        /// <summary>
        /// A fully transparent color (alpha 0) leaves the image unchanged. Otherwise a filled
        /// bitmap of the same size and resolution is created, the current image is drawn over it,
        /// and it replaces the current image.
        /// </summary>
        private void addColorBackgroundImage(Color backgroundColor)
        {
            if (backgroundColor.A == 0)
            {
                return;
            }

            Bitmap backImage = makeBackgroundImage(this.image.Width, this.image.Height, backgroundColor);
            backImage.SetResolution(this.image.HorizontalResolution, this.image.VerticalResolution);
            addImage(backImage, this.image);

            this.image?.Dispose();
            this.image = backImage;
        }

        #region Static Helpers

        /// <summary>
        /// Returns a bitmap of the requested size filled entirely with the given color.
        /// </summary>
        private static Bitmap makeBackgroundImage(int width, int height, Color color)
        {
            Bitmap backImage = new Bitmap(width, height);
            var g = Graphics.FromImage(backImage);
            g.Clear(color);
            return backImage;
        }

        /// <summary>
        /// Draws imageToAdd onto toImage at the rectangle PImageFitter computes from the two sizes.
        /// </summary>
        private static void addImage(Image toImage, Image imageToAdd)
        {
            RectangleF rec = PImageFitter.CalcSourcePlaceInTarget(imageToAdd.Size, toImage.Size);

            using (Graphics graphics = Graphics.FromImage(toImage))
            {
                graphics.DrawImage(imageToAdd, rec);
                graphics.Flush();
            }
        }

        /// <summary>
        /// Besides the pixels, the resolution and Tag are set explicitly on the copy, so it matches
        /// the source in both.
        /// </summary>
        private static Bitmap duplicate(Image image)
        {
            Bitmap retVal = new Bitmap(image);
            retVal.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            retVal.Tag = image.Tag;
            return retVal;
        }

        #endregion Static Helpers

        /// <summary>
        /// When the original has no usable resolution, 72 PPI is set. Otherwise density scales with
        /// the width change: a 1000 px image at 300 PPI cropped to 500 px wide gives 0.5 * 300 =
        /// 150 PPI on both axes.
        /// </summary>
        private void updateDensity(Int32 originalImgWidth, float originalHRez, float originalVRez)
        {
            if (originalHRez < Single.Epsilon ||
                originalVRez < Single.Epsilon)
            {
                ((Bitmap)image).SetResolution(DEFAULT_DENSITY_PPI, DEFAULT_DENSITY_PPI);
                _logger.Information($"Image density updated to resolution '{DEFAULT_DENSITY_PPI}' PPI.");
            }
            else
            {
                // Only the width ratio is used, so the horizontal and vertical resolutions scale
                // by the same factor even when the height changed differently.
                float sizeFactor = (float)image.Width / (float)originalImgWidth;

                float newHRez = sizeFactor * originalHRez;
                float newVRez = sizeFactor * originalVRez;

                ((Bitmap)image).SetResolution(newHRez, newVRez);
                _logger.Information($"Image density updated to resolution x:{newHRez}, y:{newVRez} PPI.");
            }
        }


        /// <summary>
        /// Only formats that PImaging reports as lacking transparency get a background. The
        /// options' BackColor is used when it is not fully transparent; otherwise the library's
        /// default color for such formats is used. Nothing changes when format is null.
        /// </summary>
        private void runBeforeSave(PImageIOOptions saveOptions, PImageFormat? format = null)
        {
            saveOptions = PImageIOOptions.Initialize(saveOptions);

            if(format != null && PImaging.ImageFormatSupportTransparency(format.Value) == false)
            {
                if(saveOptions.BackColor.A != 0)
                {
                    this.addColorBackgroundImage(saveOptions.BackColor);

                }else
                {
                    this.addColorBackgroundImage(PImageIOOptions.DEFAULT_BACKGROUND_COLOR_FOR_IMAGES_WHICH_DO_NOT_SUPPORT_TRANSPARENCY);
                }
            }
        }

        #endregion Private API
    }
}
