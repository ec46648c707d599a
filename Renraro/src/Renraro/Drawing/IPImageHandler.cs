/*
 * Wraps one loaded image for editing and output. It exposes pixel size, DPI and handler type, and
 * writes the image to a file, bytes, a stream or a System.Drawing Image. Each watermark loader
 * takes an Image, path, stream or bytes and returns a bool with an error string. AddWatermark
 * takes a range that defaults to 1. Resize, ConvertImage and SetDpi change the image, and Clone
 * returns another handler.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Drawing
{
    public interface IPImageHandler : IDisposable
    {
        int Width { get; }

        int Height { get; }

        float WidthDpi { get; }

        float HeightDpi { get; }

        PImageHandlerType ImageHandlerType { get; }

        Task ToFileAsync(String filePath, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default);
        byte[] ToBytes(PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default);
        Task<byte[]> ToBytesAsync(PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default);

        Task ToStreamAsync(Stream stream, PImageFormat format, PImageIOOptions saveOptions = null, CancellationToken cancellationToken = default);

        System.Drawing.Image ToImage(ImageFormat imgFormat = null, PImageIOOptions saveOptions = null);





        bool LoadWatermark(System.Drawing.Image image, out string error);
        bool LoadWatermark(string filePath, out string error);
        bool LoadWatermark(Stream stream, PImageFormat format, out string error);
        bool LoadWatermark(byte[] bytes, PImageFormat format, out string error);
        bool AddWatermark(int watermarkRange = 1);



        /// <summary>
        /// This overload fits by ImageFit onto a canvas color with an optional point of interest.
        /// The next one sizes by PImageSizing and by default keeps the original when it is smaller.
        /// </summary>
        void Resize(Size fitSize, ImageFit imgFit, Color canvasColor, bool usePoi = false, int? poiX = null, int? poiY = null);
        void Resize(Size newSize, PImageSizing sizing = PImageSizing.KeepAspectRatio, bool keepOriginalIfSmaller = true);

        /// <summary>
        /// Does fitting, colors, DPI and an optional watermark in one call; dpi defaults to 0.0 and
        /// watermarking is off by default.
        /// </summary>
        void ConvertImage(Size fitSize, ImageFit fit, Color backgroundColor,
            Color canvasColor, float dpi = 0.0f, bool usePoi = false, int? poiX = null, int? poiY = null, bool addWatermark = false, int watermarkRange = 1);

        void SetDpi(float newDpi);

        IPImageHandler Clone();







    }

    /// <summary>
    /// Fit, FitExact, FitCrop and FitSmart reuse the values of the first four members, so each pair
    /// compares equal.
    /// </summary>
    public enum PImageSizing
    {
        KeepAspectRatio = 0,
        Stretch = 1,
        Crop = 2,
        Smart = 3,

        Fit = KeepAspectRatio,
        FitExact = Stretch,
        FitCrop = Crop,
        FitSmart = Smart
    }
}
