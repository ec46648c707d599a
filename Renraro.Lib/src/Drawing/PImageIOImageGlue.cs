/*
 * Loads and saves images through the ImageGlue library behind the IPImageIO interface. The static
 * constructor runs once per type: it installs the redistribution license and caps image size
 * before any load or save. On loading, the stream is read into an XImage, and its color space and
 * ICC profile go into the output options. The image is then drawn onto a canvas sized from the
 * cloned options and returned as a Bitmap carrying the source resolution. On saving, the Bitmap is
 * wrapped, and its color space comes from the target or original profile. Export settings are set
 * per format, and the encoded bytes are written to the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Utils;

namespace Renraro.Drawing
{
    internal class PImageIOImageGlue : IPImageIO
    {
        /// <summary>
        /// Both sets list the same formats; IsSupportedImageFormat picks one depending on whether
        /// the call loads or saves.
        /// </summary>
        private static readonly HashSet<PImageFormat> suportedImageFormatsForLoading = new HashSet<PImageFormat>() { PImageFormat.BMP, PImageFormat.GIF, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.PNG, PImageFormat.EPS, PImageFormat.PSD, PImageFormat.PDF, PImageFormat.TIF, PImageFormat.TIFF };
        private static readonly HashSet<PImageFormat> suportedImageFormatsForSaving = new HashSet<PImageFormat>() { PImageFormat.BMP, PImageFormat.GIF, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.PNG, PImageFormat.EPS, PImageFormat.PSD, PImageFormat.PDF, PImageFormat.TIF, PImageFormat.TIFF };


        /// <summary>
        /// PImageIO.CheckIfImageFormatIsSupported receives this identifier along with
        /// IsSupportedImageFormat when validating a format.
        /// </summary>
        public PImageLibrary LibraryId => PImageLibrary.ImageGlue;

        /// <summary>
        /// A static constructor runs before the first use of the type, so the license and size cap
        /// are in place before any XImage or Canvas is created here.
        /// </summary>
        static PImageIOImageGlue()
        {
            // Multiple calls of installing license will start failing after 64 calls.
            WebSupergoo.ImageGlue7.XSettings.InstallRedistributionLicense("YOUR_IMAGEGLUE_LICENSE_KEY");
            // Considering 32 bit images, maximum image size is: 23000 x 23000, i.e. 2.07 Gb.
            // Also if you load a 23000 x 23000 image, it will get SizeParams.MaxSize set to 23000.
            WebSupergoo.ImageGlue7.XSettings.Config.MaxSize = 23000;
        }

        /// <summary>
        /// Passed as a delegate to PImageIO.CheckIfImageFormatIsSupported by both the load and the
        /// save paths.
        /// </summary>
        public bool IsSupportedImageFormat(PImageFormat format, bool isLoading)
        {
            return isLoading
                ? suportedImageFormatsForLoading.Contains(format)
                : suportedImageFormatsForSaving.Contains(format);
        }

        public System.Drawing.Image LoadImageFromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions options = null)
        {
            // The format is validated before any options are cloned or the stream is read.
            PImageIO.CheckIfImageFormatIsSupported(LibraryId, format, true, IsSupportedImageFormat);
            outputOptions = new PImageIOOutputOptions();
            // The options are cloned (or created when null) because createCanvasWithImage changes
            // Width, Height and BackColor on them, and those changes must not reach the caller's
            // instance.
            var io = PImageIOOptions.Initialize(options);
            // ImageGlue picks its decoder from the enum name passed as a string, such as "PNG".
            using (var img = WebSupergoo.ImageGlue7.XImage.FromStream(format.ToString(), stream))
            {
                // Detect original image color profile.
                updateOutputOptions(img, outputOptions);
                // The canvas is disposed once the Bitmap has been taken from it; the returned
                // Bitmap belongs to the caller.
                using (var canvas = createCanvasWithImage(img, io))
                {
                    var outputImage = canvas.ToBitmap();

                    // Here we set the image resolution, needed because of https://helpcenter.verisk.com/articles/imageglue-bitmap-issues-fixed-6-0-3-and-later
                    // And https://helpcenter.verisk.com/articles/imageglue-incorrect-bitmap-dpi
                    if (img.HRes != 0 && img.VRes != 0)
                        outputImage.SetResolution((float)img.HRes, (float)img.VRes);

                    // The Bitmap is returned from inside both using blocks; the XImage and the
                    // canvas are disposed as control leaves them.
                    return outputImage;
                }
            }
        }

        /// <summary>
        /// Any color space other than grayscale, CMYK included, is reported as RGB.
        /// </summary>
        private void updateOutputOptions(WebSupergoo.ImageGlue7.XImage img, PImageIOOutputOptions outputOptions)
        {
            switch (img.ColorSpace)
            {
                case WebSupergoo.ImageGlue7.ColorSpaceType.Grayscale:
                    outputOptions.OriginalImageColorProfile = ColorProfile.Gray;
                    break;
                case WebSupergoo.ImageGlue7.ColorSpaceType.Rgb:
                case WebSupergoo.ImageGlue7.ColorSpaceType.YCbCr:
                default:
                    outputOptions.OriginalImageColorProfile = ColorProfile.RGB;
                    break;
            }

            // The ICC bytes are set only when the image embeds a profile; otherwise the field
            // stays null.
            if (img.HasColorProfile)
                outputOptions.OriginalImageColorProfileIccData = img.ColorProfile;
        }

        public async Task SaveImageToStreamAsync(System.Drawing.Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default)
        {
            PImageIO.CheckIfImageFormatIsSupported(LibraryId, format, false, IsSupportedImageFormat);

            // The cast throws InvalidCastException when the Image is not a Bitmap, such as a
            // metafile.
            using (var img = WebSupergoo.ImageGlue7.XImage.FromBitmap((System.Drawing.Bitmap)image))
                await saveImageToStreamAsync(img, stream, format, options, cancellationToken);
        }

        private async Task saveImageToStreamAsync(WebSupergoo.ImageGlue7.XImage image, Stream stream, PImageFormat format, PImageIOOptions options, CancellationToken cancellationToken)
        {
            var io = PImageIOOptions.Initialize(options);
            using (var canvas = new WebSupergoo.ImageGlue7.Canvas(image, true))
            {
                // When the target is Original, the profile stored in OriginalImageColorProfile is
                // used instead; it defaults to RGB unless the caller set it.
                var colProf = io.TargetImageColorProfile != ColorProfile.Original
                                    ? io.TargetImageColorProfile
                                    : io.OriginalImageColorProfile;

                // The canvas color space is set before encoding, so the output is converted to
                // grayscale or RGB.
                canvas.Color.ColorSpace = getColorSpaceTypeFromColorProfile(colProf);

                // The source resolution is carried into the export so the saved file keeps its
                // DPI.
                var xexport = new WebSupergoo.ImageGlue7.XExport() { HRes = image.HRes, VRes = image.VRes };
                // BMP, EPS and PDF have no case here, so they are encoded with the default export
                // settings.
                switch (format)
                {
                    case PImageFormat.JPG:
                    case PImageFormat.JPEG:
                        xexport.Quality = Convert.ToDouble(io.Quality);
                        break;

                    case PImageFormat.PNG:
                        xexport.UseAlpha = io.PngUseAlpha;
                        break;

                    case PImageFormat.GIF:
                        xexport.Dither = io.GifDither;
                        xexport.UseAlpha = io.GifUseAlpha;
                        break;

                    case PImageFormat.TIFF:
                    case PImageFormat.TIF:
                        xexport.UseAlpha = io.TiffUseAlpha;
                        xexport.Compression = getTiffCompressionString(io.TiffCompression);
                        // Only TIFF copies the canvas color space into the export settings
                        // explicitly.
                        xexport.ColorSpace = canvas.Color.ColorSpace;
                        break;

                    case PImageFormat.PSD:
                        xexport.UseAlpha = io.PsdUseAlpha;
                        break;
                }

                // Cancellation is checked only before encoding; GetAs itself cannot be
                // interrupted, and the token then goes to WriteAsync.
                cancellationToken.ThrowIfCancellationRequested();
                // The whole encoded image is built as one byte array in memory before any of it is
                // written.
                var content = canvas.GetAs(format.ToString(), xexport);
                await stream.WriteAsync(content, 0, content.Length, cancellationToken);
            }
        }

        /// <summary>
        /// CMYK and Original both map to RGB, so this path never produces a CMYK canvas.
        /// </summary>
        private WebSupergoo.ImageGlue7.ColorSpaceType getColorSpaceTypeFromColorProfile(ColorProfile colProf)
        {
            switch (colProf)
            {
                case ColorProfile.Gray:
                    return WebSupergoo.ImageGlue7.ColorSpaceType.Grayscale;
                case ColorProfile.RGB:
                case ColorProfile.CMYK:
                case ColorProfile.Original:
                default:
                    return WebSupergoo.ImageGlue7.ColorSpaceType.Rgb;
            }
        }

        /// <summary>
        /// Converts the enum to the compression name ImageGlue expects; Uncompressed and any
        /// unlisted value give "none".
        /// </summary>
        private string getTiffCompressionString(TiffCompression tiffCompression)
        {
            switch (tiffCompression)
            {
                case TiffCompression.Lzw:
                    return "lzw";
                case TiffCompression.Flate:
                    return "deflate";
                case TiffCompression.Uncompressed:
                default:
                    return "none";
            }
        }

        /// <summary>
        /// The attribute lets the catch blocks below also see corrupted-state exceptions, such as
        /// access violations raised in native code, and wrap them.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private static WebSupergoo.ImageGlue7.Canvas createCanvasWithImage(WebSupergoo.ImageGlue7.XImage img, PImageIOOptions options)
        {
            try
            {
                // ImageGlue frames are 1-based. The current frame is saved and frame 1 is
                // selected, so the width and height passed to UpdateSize come from the first
                // frame.
                long curFrame = img.Frame;
                img.Frame = 1;

                // A zero Width or Height takes the image's own size, and unless StretchToExactSize
                // is set the result is fitted to the image's aspect ratio. For example, a 400x200
                // image with Width 100 and Height 0 becomes 100x200, then gets a factor of
                // min(200/200, 100/400) = 0.25, giving 100x50.
                options.UpdateSize(img.Width, img.Height);

                // PDF pages get PdfBackgroundColor, which defaults to white, instead of BackColor,
                // which defaults to fully transparent.
                if (img.Format == WebSupergoo.ImageGlue7.XImageLoadOptions.ModuleType.PDF)
                    options.BackColor = options.PdfBackgroundColor; // Make PDF images respect Canvas.

                var canvas = new WebSupergoo.ImageGlue7.Canvas(options.Width,
                                                               options.Height,
                                                               new WebSupergoo.ImageGlue7.XColor(options.BackColor));

                try
                {
                    // Copying the source color space to the canvas keeps grayscale and other
                    // spaces intact when drawing.
                    canvas.Color.ColorSpace = img.ColorSpace;
                }
                catch (Exception err)
                {
                    // The error message lists every ColorSpaceType name so the caller sees which
                    // spaces are accepted.
                    var colorSpacesSupported = EnumUtils.GetValuesAsJoinedString(typeof(WebSupergoo.ImageGlue7.ColorSpaceType), ", ");
                    throw new Exception("The image color space type is not supported. Supported color space types: " + colorSpacesSupported + ". Error: " + err.Message, err);
                }

                // A multi-frame GIF draws every frame onto one canvas, using the overload without
                // a target size.
                if (img.Format == WebSupergoo.ImageGlue7.XImageLoadOptions.ModuleType.GIF && img.FrameCount > 1)
                {
                    mergeFrames(img, canvas); // Gif multi-frame images = need to merge all frames together.
                }
                else if (img.Format == WebSupergoo.ImageGlue7.XImageLoadOptions.ModuleType.PDF)
                {
                    var drawOpts = new WebSupergoo.ImageGlue7.DrawOptions(true);
                    // options.Frame is 0-based while ImageGlue frames are 1-based, so Frame 0
                    // selects the first page.
                    img.Frame = options.Frame + 1;
                    // PDF and PSD are drawn scaled to the fitted Width and Height computed by
                    // UpdateSize.
                    canvas.DrawImage(img, options.Width, options.Height, drawOpts);
                }
                else if (img.Format == WebSupergoo.ImageGlue7.XImageLoadOptions.ModuleType.PSD)
                {
                    var drawOpts = new WebSupergoo.ImageGlue7.DrawOptions(true);
                    canvas.DrawImage(img, options.Width, options.Height, drawOpts);
                }
                else
                {
                    var drawOpts = new WebSupergoo.ImageGlue7.DrawOptions(true) { TiffAlphaChannel = 0 };
                    // Other formats use the overload without a target size.
                    canvas.DrawImage(img, drawOpts);
                }

                // The earlier frame is restored only if one was set (non-zero) and drawing left a
                // different frame selected.
                if (curFrame != 0 && curFrame != img.Frame)
                    img.Frame = curFrame;

                // The caller must dispose the returned canvas.
                return canvas;
            }
            catch (Exception err)
            {
                // Every failure is wrapped here, including the color-space exception above, so its
                // message appears nested inside this one.
                throw new Exception("ImageGlue returned an error: '" + err.Message + "'", err);
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private static void mergeFrames(WebSupergoo.ImageGlue7.XImage img, WebSupergoo.ImageGlue7.Canvas canvas)
        {
            try
            {
                var drawOpts = new WebSupergoo.ImageGlue7.DrawOptions(true);
                // Frames run from 1 to FrameCount inclusive and are drawn in order onto the same
                // canvas, so later frames are painted over earlier ones; img.Frame is left on the
                // last frame.
                for (long frame = 1; frame <= img.FrameCount; frame++)
                {
                    img.Frame = frame;
                    canvas.DrawImage(img, drawOpts);
                }
            }
            catch (Exception err)
            {
                throw new Exception("ImageGlue returned an error: '" + err.Message + "'", err);
            }
        }
    }
}
