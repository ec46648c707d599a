/*
 * Picks which image handler implementation to build from a process-wide setting, then creates it
 * from an Image, a file path, a stream or a byte array. The setting starts as ImageMagick and is
 * read on every factory call, so ChangeDefaultImageHandler only affects handlers created
 * afterwards.
 */
using System.Drawing;
using System.IO;
using Microsoft.Extensions.Logging;

namespace Renraro.Drawing
{
    public abstract class PImageHandler
    {
        public const PImageHandlerType DEFAULT_IMAGE_HANDLER_TYPE = PImageHandlerType.ImageMagick;
        /// <summary>
        /// Shared by all callers. It is initialized with its own literal, not from
        /// DEFAULT_IMAGE_HANDLER_TYPE, so changing that constant does not change the starting
        /// selection.
        /// </summary>
        private static PImageHandlerType selectedImageHandlerType = PImageHandlerType.ImageMagick;

        public static void ChangeDefaultImageHandler(PImageHandlerType newImageHandlerType)
        {
            selectedImageHandlerType = newImageHandlerType;
        }

        public static PImageHandlerType GetSelectedImageHandlerType()
        {
            return selectedImageHandlerType;
        }

        public static IPImageHandler GetImageHandler(
            Image image)
        {
            switch (selectedImageHandlerType)
            {
                case PImageHandlerType.NET:
                    return new PImageHandlerNet(image, null);

                case PImageHandlerType.ImageMagick:
                // Any value other than NET, including integers cast to the enum that match no
                // member, falls through to ImageMagick.
                default:
                    return new PImageHandlerIM(image, null);
            }
        }


        public static IPImageHandler GetImageHandler(
            string filePath,
            PImageIOOptions loadOptions = null)
        {
            switch (selectedImageHandlerType)
            {
                case PImageHandlerType.NET:
                    return new PImageHandlerNet(filePath, loadOptions, null);

                case PImageHandlerType.ImageMagick:
                default:
                    return new PImageHandlerIM(filePath, loadOptions, null);
            }
        }


        public static IPImageHandler GetImageHandler(Stream stream, PImageFormat format, PImageIOOptions loadOptions = null)
        {
            switch (selectedImageHandlerType)
            {
                case PImageHandlerType.NET:
                    return new PImageHandlerNet(stream, format, loadOptions, null);

                case PImageHandlerType.ImageMagick:
                default:
                    return new PImageHandlerIM(stream, format, loadOptions, null);
            }
        }


        public static IPImageHandler GetImageHandler(byte[] bytes, PImageFormat format, PImageIOOptions loadOptions = null)
        {
            // The bytes are wrapped in a MemoryStream and handed to the stream overload, so the
            // same handler selection applies.
            var stream = new MemoryStream(bytes);
            return GetImageHandler(stream, format, loadOptions);
        }
    }
}
