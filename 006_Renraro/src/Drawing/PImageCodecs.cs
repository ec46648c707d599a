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
                case PImageFormat.Bmp:
                    codec = Bmp;
                    return true;
                case PImageFormat.Gif:
                    codec = Gif;
                    return true;
                case PImageFormat.Jpeg:
                // Both variants share one encoder. The quality or compression the names refer to
                // is not applied here.
                case PImageFormat.JpegQuality90:
                    codec = Jpeg;
                    return true;
                case PImageFormat.Png:
                    codec = Png;
                    return true;
                case PImageFormat.Tiff:
                case PImageFormat.TiffCCITT4:
                    codec = Tiff;
                    return true;
                default:
                    codec = null;
                    return false;
            }
        }
    }
}
