/*
 * Computes anchor offsets within a size and shrinks sizes to fit a bounding box. GetVectorTo pairs
 * one horizontal helper with one vertical helper for each alignment. Clamp runs the width step and
 * then the height step. The Size overload converts to SizeF first, so the result can carry
 * fractions. No state is kept between calls.
 */
using System;
using System.Drawing;

namespace Renraro.Extensions.Drawing
{
    public static class SizeFExtensions
    {
        /// <summary>
        /// Offset from the top-left corner to the anchor, with y growing downward. A 10×6 size
        /// gives (5, 6) for BottomCenter.
        /// </summary>
        public static SizeF GetVectorTo(this SizeF size, ContentAlignment positionOfPoint)
        {
            switch (positionOfPoint)
            {
                case ContentAlignment.BottomCenter:
                    return new SizeF(centerVector(size), bottomVector(size));
                case ContentAlignment.BottomLeft:
                    return new SizeF(leftVector(), bottomVector(size));
                case ContentAlignment.BottomRight:
                    return new SizeF(rightVector(size), bottomVector(size));
                case ContentAlignment.MiddleCenter:
                    return new SizeF(centerVector(size), middleVector(size));
                case ContentAlignment.MiddleLeft:
                    return new SizeF(leftVector(), middleVector(size));
                case ContentAlignment.MiddleRight:
                    return new SizeF(rightVector(size), middleVector(size));
                case ContentAlignment.TopCenter:
                    return new SizeF(centerVector(size), topVector());
                case ContentAlignment.TopLeft:
                    return new SizeF(leftVector(), topVector());
                case ContentAlignment.TopRight:
                    return new SizeF(rightVector(size), topVector());
            }
            // Zero or combined flags match no case and end up here.
            throw new ArgumentException("Illegal ContentAlignment");
        }

        /// <summary>
        /// The float result is not rounded: 3×5 clamped to 2×10 gives 2×3.333….
        /// </summary>
        public static SizeF Clamp(this Size originalSize, SizeF clampSize)
        {
            return ((SizeF)originalSize).Clamp(clampSize);
        }

        /// <summary>
        /// Clamps width first, then height, each step keeping the aspect ratio, and never enlarges.
        /// 200×100 clamped to 100×100 gives 100×50, and 100×300 clamped to 200×150 gives 50×150.
        /// </summary>
        public static SizeF Clamp(this SizeF originalSize, SizeF clampSize)
        {
            // Both steps only shrink and keep the ratio, so the height step can never push the
            // width back over its limit. A size already inside both limits comes back unchanged.
            return clampToHeight(clampToWidth(originalSize, clampSize.Width), clampSize.Height);
        }

        private static SizeF clampToHeight(this SizeF originalSize, float newHeight)
        {
            // A side equal to or below the limit passes through unchanged.
            if (!(originalSize.Height > newHeight))
            {
                return originalSize;
            }

            // A limit of zero gives a ratio of zero and collapses the size to 0×0.
            float ratio = newHeight / originalSize.Height;
            return new SizeF(originalSize.Width * ratio, newHeight);
        }

        private static SizeF clampToWidth(this SizeF originalSize, float newWidth)
        {
            if (!(originalSize.Width > newWidth))
            {
                return originalSize;
            }

            // A width of 200 against a limit of 100 gives a ratio of 0.5, so a height of 100
            // becomes 50.
            float ratio = newWidth / originalSize.Width;
            return new SizeF(newWidth, originalSize.Height * ratio);
        }

        /// <summary>
        /// Top and left are zero, while bottom and right are the full height and width.
        /// </summary>
        private static float topVector()
        {
            return 0;
        }

        private static float bottomVector(SizeF size)
        {
            return size.Height;
        }

        private static float leftVector()
        {
            return 0;
        }

        private static float rightVector(SizeF size)
        {
            return size.Width;
        }

        private static float centerVector(SizeF size)
        {
            // No rounding is done: a width of 7 gives 3.5.
            return size.Width / 2;
        }

        private static float middleVector(SizeF size)
        {
            return size.Height / 2;
        }
    }
}
