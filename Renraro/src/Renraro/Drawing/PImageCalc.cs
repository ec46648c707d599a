using System;
using System.Drawing;
using static Renraro.Drawing.PImageCalc;

namespace Renraro.Drawing
{
    /// <summary>
    /// Static scale and fit calculations shared by the image viewers and PImageFitter.
    /// </summary>
    public class PImageCalc
    {
        /// <summary>
        /// Get the size of an image, with aspect ratio retained, so the resulting image will fill one of the width/height dimensions, and
        /// flex within the other dimension, to preserve aspect ratio.
        /// </summary>
        /// <param name="currentSize">Image size.</param>
        /// <param name="fitWithinSize">Fit to size.</param>
        public static Size CalcFitSize(Size currentSize, Size fitWithinSize)
        {
            // Uses the Fit method with no scroll margin, so both dimensions end up inside
            // fitWithinSize.
            var factor = CalcScaleFactor(currentSize, fitWithinSize);
            return CalcFitSize(currentSize, factor);
        }

        public static Size CalcFitSize(Size currentSize, float scaleFactor)
        {
            // Each dimension is rounded separately, so the aspect ratio can drift by up to half a
            // pixel; for example, 0.5 × 301×201 gives 151×101 (150.5 and 100.5 both round to
            // even... 150×100 under banker's rounding).
            return new Size((int)Math.Round(scaleFactor * currentSize.Width, 0), (int)Math.Round(scaleFactor * currentSize.Height, 0));
        }

        public static SizeF CalcFitSize(SizeF currentSize, float scaleFactor)
        {
            return new SizeF(scaleFactor * currentSize.Width, scaleFactor * currentSize.Height);
        }

        /// <summary>
        /// Calculates the result of scaling an image size to fit within some given size.
        /// </summary>
        public static float CalcScaleFactor(Size currentSize, Size fitWithinSize)
        {
            return CalcScaleFactor(currentSize, fitWithinSize, CalcFitMethod.Fit, 0);
        }

        /// <summary>
        /// Calculates the result of scaling an image size to fit within some given size.
        /// </summary>
        /// <param name="scrollMargin">Override if scrolling needed. E.g. in image thumbnail table we don't want scrolling, but in image viewer we want (while annotating).</param>
        public static float CalcScaleFactor(
            Size currentSize, 
            Size fitWithinSize, 
            PImageCalc.CalcFitMethod fitMethod,
            int scrollMargin)
        {
            // The int overload widens its arguments and delegates here, so the two overloads
            // cannot diverge.
            return CalcScaleFactor((SizeF)currentSize, (SizeF)fitWithinSize, fitMethod, (float)scrollMargin);
        }

        public static float CalcScaleFactor(
            SizeF currentSize,
            SizeF fitWithinSize,
            CalcFitMethod fitMethod = CalcFitMethod.Fit,
            float scrollMargin = 0)
        {
            float wRatio, hRatio;
            switch (fitMethod)
            {
                case CalcFitMethod.Fit:
                    // Float division means a zero source width gives Infinity or NaN rather than
                    // an exception.
                    wRatio = fitWithinSize.Width / currentSize.Width;
                    hRatio = fitWithinSize.Height / currentSize.Height;
                    // The smaller ratio is taken so the other side is never exceeded; for example,
                    // 400×200 into 100×100 gives min(0.25, 0.5) = 0.25.
                    return Math.Min(wRatio, hRatio);

                case CalcFitMethod.FitWidth:
                    wRatio = fitWithinSize.Width / currentSize.Width;
                    float hSize = currentSize.Height * wRatio;
                    // The scroll margin is applied only when the scaled height overflows, which is
                    // when a vertical scrollbar will take up part of the width.
                    if (scrollMargin > 0 && hSize > fitWithinSize.Height)
                    {
                        // vertical scrollbar will show, so lower the wRatio
                        wRatio = (fitWithinSize.Width - scrollMargin) / currentSize.Width;
                    }
                    return wRatio;

                case CalcFitMethod.FitHeight:
                    hRatio = fitWithinSize.Height / currentSize.Height;
                    float wSize = currentSize.Width * hRatio;
                    if (scrollMargin > 0 && wSize > fitWithinSize.Width)
                    {
                        // horiz scrollbar will show, so lower the hRatio
                        hRatio = (fitWithinSize.Height - scrollMargin) / currentSize.Height;
                    }
                    return hRatio;

                default:
                    // Any enum value outside the three cases leaves the image unscaled.
                    return 1f;
            }
        }

        public enum CalcFitMethod
        {
            Fit,
            FitWidth,
            FitHeight,
        }

    }
}
