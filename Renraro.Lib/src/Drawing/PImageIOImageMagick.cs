/*
 * Loads and saves images through ImageMagick behind the IPImageIO interface, handing the actual
 * decoding and encoding to PImageHandlerIM. Format support is checked at runtime against the
 * formats Magick.NET reports. Both load and save clone the options before using them, so the
 * caller's instance is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ImageMagick;
using Serilog;

namespace Renraro.Drawing
{
    public class PImageIOImageMagick : IPImageIO
    {
        private static readonly HashSet<PImageFormat> suportedImageFormatsForLoading = new HashSet<PImageFormat>() { PImageFormat.BMP, PImageFormat.GIF, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.PNG, PImageFormat.TIF, PImageFormat.TIFF };
        private static readonly HashSet<PImageFormat> suportedImageFormatsForSaving = new HashSet<PImageFormat>() { PImageFormat.BMP, PImageFormat.GIF, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.PNG, PImageFormat.TIF, PImageFormat.TIFF };

        public PImageLibrary LibraryId => PImageLibrary.ImageMagick;

        public bool IsSupportedImageFormat(PImageFormat format, bool isLoading)
        {
            // Formats are matched by enum name, ignoring case, so JPG matches a Magick.NET format
            // named Jpg.
            var imgfFormat = MagickNET.SupportedFormats.FirstOrDefault(imFormat => imFormat.Format.ToString().Equals(format.ToString() ?? "", StringComparison.OrdinalIgnoreCase));

            // A format that Magick.NET does not list is reported as unsupported for both reading
            // and writing.
            if (imgfFormat == null)
                return false;

            return isLoading ? imgfFormat.SupportsReading : imgfFormat.SupportsWriting;
        }

        /// <summary>
        /// Loads Image from stream.
        /// </summary>
        /// <param name="format">Image format.</param>
        /// <param name="stream">Input stream.</param>
        /// <param name="outputOptions">It provides to the caller details about the loaded image.</param>
        /// <param name="options">Image IO options.</param>
        /// <returns>Image instance.</returns>
        public System.Drawing.Image LoadImageFromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions options = null)
        {
            PImageIO.CheckIfImageFormatIsSupported(LibraryId, format, true, IsSupportedImageFormat);
            outputOptions = new PImageIOOutputOptions();
            var io = PImageIOOptions.Initialize(options);
            // The output options are returned with their defaults (RGB and no ICC data), since
            // nothing in this method fills them in; the handler is disposed after ToImage returns
            // the image.
            using (var imHandler = new PImageHandlerIM(stream, format, io, (ILogger)null))
                return imHandler.ToImage(null, io);
        }

        public async Task SaveImageToStreamAsync(System.Drawing.Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default)
        {
            PImageIO.CheckIfImageFormatIsSupported(LibraryId, format, false, IsSupportedImageFormat);
            var io = PImageIOOptions.Initialize(options);
            // The handler wraps the caller's image for encoding and is disposed once the async
            // write completes.
            using (var imHandler = new PImageHandlerIM(image, (ILogger)null))
                await imHandler.ToStreamAsync(stream, format, io, cancellationToken);
        }
    }
}
