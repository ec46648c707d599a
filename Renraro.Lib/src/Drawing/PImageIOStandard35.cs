using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Point = System.Drawing.Point;
using System.IO;
using System.Drawing.Imaging;
using System.Threading;

namespace Renraro.Drawing
{
    /// <summary>
    /// Loads images through the WPF imaging decoders.
    /// </summary>
    class PImageIOStandard35 : IPImageIO
    {
        public PImageLibrary LibraryId => PImageLibrary.NET;

        /// <summary>
        /// Format support checks and saving both go through this instance.
        /// </summary>
        PImageIOStandard saveStrategy = new PImageIOStandard();

        public bool IsSupportedImageFormat(PImageFormat format, bool isLoading)
        {
            return saveStrategy.IsSupportedImageFormat(format, isLoading);
        }

        public System.Drawing.Image LoadImageFromStream(PImageFormat format, Stream stream, out PImageIOOutputOptions outputOptions, PImageIOOptions options = null)
        {
            outputOptions = new PImageIOOutputOptions();
            PImageIOOptions.Initialize(options);

            // PreservePixelFormat keeps the decoded pixel format unconverted. The caller's stream
            // is not disposed here and must stay readable until the conversion below has read the
            // pixels.
            var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);

            if (decoder.Frames.Count == 0)
            {
                throw new PDeveloperException("Invalid Image with no frames.");
            }

            // Further frames of multi-frame images are ignored.
            var bitmapSourceImg = decoder.Frames[0]; // Use the first frame

            // Freeze the bitmap so that is safe to pass it the the UI thread and use it on both UI and background thread simultaneously.
            if (bitmapSourceImg.CanFreeze)
            {
                bitmapSourceImg.Freeze();
            }

            return convertBitmapSourceToImage(bitmapSourceImg);
        }


        public Task SaveImageToStreamAsync(Image image, Stream stream, PImageFormat format, PImageIOOptions options = null, CancellationToken cancellationToken = default)
        {
            // Saving is delegated to the standard strategy.
            return saveStrategy.SaveImageToStreamAsync(image, stream, format, options, cancellationToken);
        }

        private static Image convertBitmapSourceToImage(BitmapSource bitmapSourceImg)
        {
            Image img = null;

            try
            {
                using (var stream = new MemoryStream())
                {
                    // Encode as BMP and decode from that into a System.Drawing bitmap
                    var encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmapSourceImg));
                    encoder.Save(stream);

                    img = new Bitmap(stream);
                    // Copied while the stream is open, as the bitmap reads from it.
                    return PImaging.Copy(img);
                }
            }
            finally
            {
                // Disposes the stream-bound bitmap in every case; only the copy is returned.
                img?.Dispose();
            }
        }
    }
}
