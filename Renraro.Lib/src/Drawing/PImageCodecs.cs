/*
 * Maps image formats to GDI+ encoder descriptors. The static constructor runs before the class is
 * first used and fills the five read-only fields from the installed encoder list. TryGetCodec then
 * returns one of those fields for a PImageFormat value. Nothing writes the fields after that, so
 * every lookup sees the same encoders.
 */
using System.Drawing.Imaging;

namespace Renraro.Drawing
{
    public class PImageCodecs
    {
        public static readonly ImageCodecInfo Bmp;
        public static readonly ImageCodecInfo Jpeg;
        public static readonly ImageCodecInfo Gif;
        public static readonly ImageCodecInfo Tiff;
        public static readonly ImageCodecInfo Png;

        /// <summary>
        /// Private so the class cannot be instantiated, since all of its members are static.
        /// </summary>
        private PImageCodecs()
        {
        }

        /// <summary>
        /// Scans the GDI+ encoders once by MIME type. A format with no installed encoder leaves its
        /// field null.
        /// </summary>
        static PImageCodecs()
        {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo codec in encoders)
            {
                // The MIME string must match exactly, including case, so any other encoder is
                // skipped. If two encoders report the same type, the later one in the list wins.
                switch (codec.MimeType)
                {
                    case "image/jpeg":
                        Jpeg = codec;
                        break;
                    case "image/bmp":
                        Bmp = codec;
                        break;
                    case "image/gif":
                        Gif = codec;
                        break;
                    case "image/tiff":
                        Tiff = codec;
                        break;
                    case "image/png":
                        Png = codec;
                        break;
                }
            }
        }

        /// <summary>
        /// True means the format is known, but codec can still be null when no encoder was found.
        /// </summary>
        public static bool TryGetCodec(PImageFormat format, out ImageCodecInfo codec)
        {
            switch (format)
            {
                case PImageFormat.BMP:
                    codec = Bmp;
                    return true;
                case PImageFormat.GIF:
                    codec = Gif;
                    return true;
                case PImageFormat.JPG:
                // Both spellings share one encoder.
                case PImageFormat.JPEG:
                    codec = Jpeg;
                    return true;
                case PImageFormat.PNG:
                    codec = Png;
                    return true;
                case PImageFormat.TIFF:
                case PImageFormat.TIF:
                    codec = Tiff;
                    return true;
                // Any other value, including an undefined enum number, returns false with a null
                // codec.
                default:
                    codec = null;
                    return false;
            }
        }
    }
}
