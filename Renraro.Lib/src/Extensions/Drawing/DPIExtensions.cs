/*
 * Converts lengths between pixels, inches and millimetres, always going through inches. Pixels
 * relate to inches by the dots-per-inch value, and inches relate to millimetres by a fixed factor.
 * The SizeF versions convert width and height separately with the single-value methods.
 */
using System;
using System.Drawing;

namespace Renraro.Extensions.Drawing
{
    public static class DPIExtensions
    {
        /// <summary>
        /// Inches per millimetre; its reciprocal, about 25.4, converts back.
        /// </summary>
        private const float MM_TO_INCHES = 0.0393701F;


        public static SizeF PixelsToMM(this SizeF pixels, float dpi)
        {
            // Example: 96 pixels at 96 dpi is 1 inch, which is about 25.4 mm.
            return new SizeF(InchesToMM(PixelsToInches(pixels.Width, dpi)), InchesToMM(PixelsToInches(pixels.Height, dpi)));
        }

        public static Single PixelsToMM(this Single pixels, Single dpi)
        {
            return InchesToMM(PixelsToInches(pixels, dpi));
        }

        public static SizeF MMToPixels(this SizeF millimeters, float dpi)
        {
            return new SizeF(MMToPixels(millimeters.Width, dpi), MMToPixels(millimeters.Height, dpi));
        }

        public static Single MMToPixels(this Single millimeters, Single dpi)
        {
            return InchesToPixels(MMToInches(millimeters), dpi);
        }

        public static SizeF PixelsToInches(this SizeF pixels, float dpi)
        {
            return new SizeF(PixelsToInches(pixels.Width, dpi), PixelsToInches(pixels.Height, dpi));
        }

        /// <summary>
        /// A dpi of zero gives an infinite result, or NaN for zero pixels, because float division
        /// does not throw.
        /// </summary>
        public static Single PixelsToInches(this Single pixels, Single dpi)
        {
            return pixels / dpi;
        }

        public static SizeF InchesToPixels(this SizeF inches, float dpi)
        {
            return new SizeF(inches.Width * dpi, inches.Height * dpi);
        }

        public static Single InchesToPixels(this Single inches, Single dpi)
        {
            return inches * dpi;
        }

        public static Single MMToInches(float millimeters)
        {
            return millimeters * MM_TO_INCHES;
        }

        public static Single InchesToMM(float inches)
        {
            return inches * (1F / MM_TO_INCHES);
        }
    }
}
