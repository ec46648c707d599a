using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Renraro.Utils
{
    /// <summary>
    /// Stateless helpers for converting between System.Drawing colours and hex codes, and for
    /// mapping a GDI+ image back to a known ImageFormat.
    /// </summary>
    public static class GraphicsUtils
    {
        /// <summary>
        /// Converts a color HEX code (no ending "#" needed) to a Color object.
        /// </summary>
        /// <param name="colorHexCodeWithoutHash">Color HEX code. Don't include ending "#".</param>
        /// <returns>Color</returns>
        public static Color GetColorFromHexCode(string colorHexCodeWithoutHash)
        {
            // Null or empty is rejected before Trim, since Trim on null would throw a
            // NullReferenceException instead of this message.
            if (string.IsNullOrEmpty(colorHexCodeWithoutHash))
            {
                throw new Exception("Invalid color HEX code '" + colorHexCodeWithoutHash + "'.");
            }
            // Leading and trailing '#' characters and whitespace are stripped, so "#FF8800" and
            // "FF8800" are both accepted despite the parameter name.
            colorHexCodeWithoutHash = colorHexCodeWithoutHash.Trim().Trim('#');
            // Only 6 digits (RRGGBB) or 8 digits (AARRGGBB) pass; short forms such as "F80" are
            // rejected here.
            if (colorHexCodeWithoutHash.Length != 6 && colorHexCodeWithoutHash.Length != 8)
            {
                throw new Exception("Invalid color HEX code '" + colorHexCodeWithoutHash + "'.");
            }
            // Convert the color code to ARGB; six digits are opaque
            int argb = Convert.ToInt32(colorHexCodeWithoutHash, 16);
            
            // Convert the ARGB value to .NET Framework Color
            Color color = Color.FromArgb(colorHexCodeWithoutHash.Length == 6 ? unchecked((int)0xFF000000) | argb : argb);

            return color;
        }


        /// <summary>
        /// Translates a color to color HEX code (without "#").
        /// </summary>
        /// <param name="color">Input color.</param>
        /// <param name="withAlpha">Include the alpha part?</param>
        /// <param name="alphaFirst">Position at beginning?</param>
        /// <returns>Hex code.</returns>
        public static string GetColorHexCodeFromColor(Color color, bool withAlpha = false, bool alphaFirst = true)
        {
            // Each channel is formatted as two uppercase hex digits, so red 255, green 8, blue 0
            // gives "FF0800".
            string strRGB = $"{color.R:X2}" + $"{color.G:X2}" + $"{color.B:X2}";
            string strAlpha = withAlpha ? $"{color.A:X2}" : "";
            // With withAlpha false, strAlpha is empty and both branches return the same six-digit
            // RGB string.
            if (alphaFirst)
            {
                return strAlpha + strRGB;
            }
            return strRGB + strAlpha;
        }

        


        /// <summary>
        /// For an existing image, this function tries to determine the ImageFormat object, which can 
        /// be used at later time to encode the image again using the same compression as it was read.
        /// </summary>
        /// <param name="img">Image object to get encoder information from.</param>
        /// <returns>ImageFormat object or null if unknown encoder information.</returns>
        public static ImageFormat GetImageFormatFromImage(Image img)
        {

            // The image's RawFormat GUID is matched against the installed GDI+ decoders; the
            // format description string is then used to pick a static ImageFormat.
            var encoder = ImageCodecInfo.GetImageDecoders().FirstOrDefault(decoder => decoder.FormatID == img.RawFormat.Guid);
            if (encoder == null)
            {
                return null;
            }

            switch (encoder.FormatDescription)
            {
                case "BMP":
                    return ImageFormat.Bmp;
                case "JPEG":
                    return ImageFormat.Jpeg;
                case "TIFF":
                    return ImageFormat.Tiff;
                case "GIF":
                    return ImageFormat.Gif;
                case "PNG":
                    return ImageFormat.Png;
            }

            // Decoders with other descriptions, such as ICO, give null just like an unknown GUID.
            return null;
        }


      
    }
}
