using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Lib.Exceptions;
using Renraro.Logging;
using Serilog;
using Svg.Skia;

namespace Renraro.Drawing;

/// <summary>
/// Rasterizes SVG streams into GDI+ images through Svg.Skia; it loads but never saves.
/// </summary>
internal class PImageIOSvg : IPImageIO
{
    /// <summary>
    /// The target bounds the SVG picture is scaled toward before rasterizing; the same factor is
    /// applied to width and height, so the aspect ratio is kept.
    /// </summary>
    private static readonly SizeF _defaultRasterSize = new SizeF(3072f, 3072f);

    private readonly ILogger _logger;

    public PImageLibrary LibraryId => PImageLibrary.Svg;

    /// <summary>
    /// Uses a logger from the shared factory when none is passed.
    /// </summary>
    public PImageIOSvg(ILogger logger = null)
    {
        _logger = logger ?? LoggerFactory.Instance.CreateLogger<PImageIOSvg>();
    }

    /// <summary>
    /// Only SVG loading is reported as supported; every format is refused for saving, which matches
    /// SaveImageToStreamAsync always throwing.
    /// </summary>
    public bool IsSupportedImageFormat(PImageFormat format, bool isLoading)
    {
        if (!isLoading)
        {
            return false;
        }

        return format == PImageFormat.SVG;
    }

    public Image LoadImageFromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions inputOptions = null)
    {
        ArgumentValidation.ThrowIfNull(stream, "stream");

        if (format != PImageFormat.SVG)
        {
            throw new NotSupportedException($"{nameof(PImageIOSvg)} does not support loading format '{format}'");
        }

        _logger.Information("Loading SVG from stream.");

        // This loader never produces output options, so callers always receive null.
        outputOptions = null;

        using (SKSvg svg = new SKSvg())
        {
            var picture = svg.Load(stream);
            // A null picture is reported as NotSupportedException instead of being returned.
            if (picture == null)
            {
                throw new NotSupportedException("Could not load stream as an SVG.");
            }

            // Not disposed: GDI+ reads from the stream behind the returned Image for the Image's
            // whole lifetime, and the Image keeps its PNG RawFormat.
            var memStream = new MemoryStream();
            {
                var scaleFactor = PImageCalc.CalcScaleFactor(new SizeF(picture.CullRect.Width, picture.CullRect.Height), _defaultRasterSize, PImageCalc.CalcFitMethod.Fit);

                _logger.Debug($"Saving SVG to memory stream (scale factor: {scaleFactor}).");

                // Encodes to PNG at quality 100 with the default background.
                svg.Save(memStream, default, SkiaSharp.SKEncodedImageFormat.Png, 100, scaleFactor, scaleFactor);
                memStream.Flush();
                // Rewinds to the start so Image.FromStream reads the PNG from its beginning, not
                // from the end position Save left.
                memStream.Seek(0L, SeekOrigin.Begin);

                _logger.Debug("Returning image from memory stream.");

                return Image.FromStream(memStream);
            }
        }
    }

    public Task SaveImageToStreamAsync(Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default)
    {
        throw new NotImplementedException($"{nameof(PImageIOSvg)} does not support saving");
    }
}
