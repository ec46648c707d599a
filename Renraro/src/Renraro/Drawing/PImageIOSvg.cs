using Renraro.Drawing;
using Microsoft.Extensions.Logging;
using Renraro.Logging;
using Renraro.Utils;
using Svg.Skia;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Lib.Exceptions;

namespace Renraro.Drawing
{
    /// <summary>
    /// Loads SVG by rasterising it to PNG with SkiaSharp; saving is not supported.
    /// </summary>
    internal class PImageIOSvg : IPImageIO
    {
        private readonly ILogger _logger;
        
        public PImageIOSvg(ILogger logger = null)
        {
            _logger = logger ?? LoggerFactory.Instance.CreateLogger<PImageIOSvg>();
        }
        
        public PImageLibrary LibraryId => PImageLibrary.Svg;

        public bool IsSupportedImageFormat(PImageFormat format, bool isLoading)
        {
            // Saving is never supported, so every format gives false when isLoading is false.
            if (!isLoading)
            {
                return false;
            }

            switch (format)
            {
                // we can only load SVG files, so that is all we support
                case PImageFormat.SVG:
                    return true;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Upper bound for the rasterised bitmap; System.Drawing cannot load an SVG bitmap larger
        /// than 3072x3072 on Windows.
        /// </summary>
        private static readonly SizeF _defaultRasterSize = new SizeF(3072, 3072);
        
        public Image LoadImageFromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions inputOptions = null)
        {
            ArgumentValidation.ThrowIfNull(stream, nameof(stream));

            if (format != PImageFormat.SVG)
            {
                throw new NotSupportedException($"{nameof(PImageIOSvg)} does not support loading format '{format}'");
            }

            _logger.LogDebug("Loading SVG from stream.");
            
            // Output options are always null here, unlike the ImageMagick loader, so callers must
            // handle null.
            outputOptions = null;
            
            using (var svg = new SKSvg())
            {
                var picture = svg.Load(stream);
                if (picture is null)
                {
                    throw new NotSupportedException("Could not load stream as an SVG.");
                }
                
                var memStream = new MemoryStream();
                {
                    // determine how much we are allowed to scale so that desired size is achieved, but we do not upscale a small source picture
                    // I.e. if our default raster size is 3072x3072 and our source SVG is 2048x2048, then we do not scale it up to be rasterized to 3072x3072
                    // That is because on Windows, System.Drawing.Image.FromStream always throws an exception when the SVG bitmap is larger than 3072x3072, see https://github.com/dotnet/runtime/issues/33229
                    var sourceSize = new SizeF(picture.CullRect.Width, picture.CullRect.Height);
                    // With Fit, the scale is chosen so the picture fits inside 3072x3072.
                    var scaleFactor = PImageCalc.CalcScaleFactor(sourceSize, _defaultRasterSize, PImageCalc.CalcFitMethod.Fit);

                    _logger.LogDebug($"Saving SVG to memory stream (scale factor: {scaleFactor}).");
                    // Empty colour keeps a transparent background; quality 100 and the same factor
                    // on both axes keep the aspect ratio.
                    svg.Save(memStream, SkiaSharp.SKColors.Empty, SkiaSharp.SKEncodedImageFormat.Png, 100, scaleFactor, scaleFactor);
                    
                    memStream.Flush();
                    // The stream is rewound because Save leaves its position at the end and
                    // FromStream reads from the current position.
                    memStream.Seek(0, SeekOrigin.Begin);

                    _logger.LogDebug("Returning image from memory stream.");
                    // The memory stream is left open, because GDI+ may keep reading from the
                    // stream behind an Image for the Image's lifetime.
                    return Image.FromStream(memStream);
                }
            }
        }


        public Task SaveImageToStreamAsync(Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException($"{nameof(PImageIOSvg)} does not support saving");
        }
    }
}
