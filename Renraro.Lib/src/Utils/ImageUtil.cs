using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Renraro.Utils
{
    public static class ImageUtil
    {
        public static byte[] ImageToByteArray(Image image, ImageFormat imageFormat)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, imageFormat);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The image is copied into a new Bitmap, so it does not depend on the bytes' stream.
        /// </summary>
        public static Image ByteArrayToImage(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            using (var image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// Resizes to the given size. With KeepAspectRatio the image fits within the size keeping its
        /// proportions; without AllowUpsizing it never grows beyond its own size.
        /// </summary>
        public static Bitmap ResizeImage(Image image, Size size, ResizeOptions options)
        {
            double scaleX = (double)size.Width / image.Width;
            double scaleY = (double)size.Height / image.Height;
            if (options.HasFlag(ResizeOptions.KeepAspectRatio))
                scaleX = scaleY = Math.Min(scaleX, scaleY);
            if (!options.HasFlag(ResizeOptions.AllowUpsizing))
            {
                scaleX = Math.Min(scaleX, 1);
                scaleY = Math.Min(scaleY, 1);
            }
            int width = Math.Max(1, (int)Math.Round(image.Width * scaleX));
            int height = Math.Max(1, (int)Math.Round(image.Height * scaleY));

            var result = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }
    }
}
