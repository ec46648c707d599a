/*
 * Connects Magick.NET to the image IO interface. A format counts as supported when its enum name
 * matches, ignoring case, a format that Magick.NET reports as readable or writable. Loading and
 * saving both run that check through PImageIO first, copy the caller's options, and hand the work
 * to a PImageHandlerIM that is disposed when the call ends.
 */
using ImageMagick;
using Microsoft.Extensions.Logging;
using Renraro.Lib.Exceptions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Drawing
{
    public class PImageIOImageMagick : IPImageIO
    {
        private static readonly HashSet<PImageFormat> suportedImageFormatsForLoading = new HashSet<PImageFormat>() { PImageFormat.BMP, PImageFormat.GIF, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.PNG, PImageFormat.TIF, PImageFormat.TIFF };
        private static readonly HashSet<PImageFormat> suportedImageFormatsForSaving = new HashSet<PImageFormat>() { PImageFormat.BMP, PImageFormat.GIF, PImageFormat.JPG, PImageFormat.JPEG, PImageFormat.PNG, PImageFormat.TIF, PImageFormat.TIFF };

        public PImageLibrary LibraryId { get { return PImageLibrary.ImageMagick; } }

        public bool IsSupportedImageFormat(PImageFormat format, bool isLoading)
        {
            // For example, PImageFormat.PNG matches the Magick.NET entry named PNG; if no name
            // matches, the format is reported as unsupported.
            var formatInfo = MagickNET.SupportedFormats.FirstOrDefault(imFormat => imFormat.Format.ToString().Equals(format.ToString() ?? "", StringComparison.OrdinalIgnoreCase));
            if (formatInfo is null) { return false; }


            // Saving depends only on write support and loading only on read support, so a format
            // may pass one check and fail the other.
            if (!isLoading)
            {
                return formatInfo.SupportsWriting;
            }

            return formatInfo.SupportsReading;
        }

        public Image LoadImageFromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions options = null)
        {
            PImageIO.CheckIfImageFormatIsSupported(LibraryId, format, true, IsSupportedImageFormat);

            // This is always a new default object, so callers get sRGB and no ICC data.
            outputOptions = new PImageIOOutputOptions();
            // The handler works on a copy of the options, or on defaults when the caller passes
            // null.
            var _options = PImageIOOptions.Initialize(options);
            using var imHandler = new PImageHandlerIM(stream, format, _options);
            return imHandler.ToImage(null, options);
        }

        public async Task SaveImageToStreamAsync(Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default)
        {
            PImageIO.CheckIfImageFormatIsSupported(LibraryId, format, false, IsSupportedImageFormat);

            var _options = PImageIOOptions.Initialize(options);
            using var imHandler = new PImageHandlerIM(image);
            await imHandler.ToStreamAsync(stream, format, _options, cancellationToken);
        }
    }
}
