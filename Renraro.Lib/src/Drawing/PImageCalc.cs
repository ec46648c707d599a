/*
 * Works out the scale factor that fits one size inside another, and the size that results from
 * applying it. Integer sizes are widened to SizeF, and the float overload picks the factor for the
 * chosen fit method. Fit keeps the whole size inside the target, while FitWidth and FitHeight fill
 * one side. FitWidth and FitHeight can give up a scroll margin when the other side overflows.
 */
using System;
using System.Drawing;

namespace Renraro.Drawing
{
    public class PImageCalc
    {
        /// <summary>
        /// Defines how and if an image or document will fit inside a canvas.
        /// </summary>
        public enum CalcFitMethod
        {
            Fit, // Fits inside the canvas.
            FitWidth, // Fits the width of the canvas.
            FitHeight, // Fits the height of the canvas.
        }

        /// <summary>
        /// Fits currentSize entirely inside fitWithinSize while keeping its aspect ratio. For
        /// example, 200x100 into 100x100 gives a factor of 0.5 and a size of 100x50.
        /// </summary>
        public static Size CalcFitSize(Size currentSize, Size fitWithinSize)
        {
            var scaleFactor = CalcScaleFactor(currentSize, fitWithinSize);
            return CalcFitSize(currentSize, scaleFactor);
        }

        public static Size CalcFitSize(Size currentSize, float scaleFactor)
        {
            // Math.Round with no mode uses banker's rounding, so a scaled width of 2.5 becomes 2
            // and one of 3.5 becomes 4.
            return new Size((int)Math.Round(scaleFactor * currentSize.Width, 0),
                            (int)Math.Round(scaleFactor * currentSize.Height, 0));
        }

        public static SizeF CalcFitSize(SizeF currentSize, float scaleFactor)
        {
            return new SizeF(scaleFactor * currentSize.Width, scaleFactor * currentSize.Height);
        }

        public static float CalcScaleFactor(Size currentSize, Size fitWithinSize)
        {
            return CalcScaleFactor(currentSize, fitWithinSize, CalcFitMethod.Fit, 0);
        }

        public static float CalcScaleFactor(Size currentSize, Size fitWithinSize, CalcFitMethod fitMethod, int scrollMargin)
        {
            // The int scroll margin widens to float, so integer and float callers share one
            // calculation.
            return CalcScaleFactor((SizeF)currentSize, (SizeF)fitWithinSize, fitMethod, scrollMargin);
        }

        public static float CalcScaleFactor(SizeF currentSize, SizeF fitWithinSize, CalcFitMethod fitMethod = CalcFitMethod.Fit, float scrollMargin = 0)
        {
            switch (fitMethod)
            {
                // The division is float, so a zero width or height in currentSize gives an
                // infinite or NaN factor rather than an exception.
                case CalcFitMethod.Fit:
                    var fitHeightScaleFactor = fitWithinSize.Height / currentSize.Height;
                    var fitWidthScaleFactor = fitWithinSize.Width / currentSize.Width;
                    // The smaller ratio wins, so neither side overflows the target.
                    return Math.Min(fitHeightScaleFactor, fitWidthScaleFactor);
                case CalcFitMethod.FitWidth:
                    var fitWidthScaleFactorW = fitWithinSize.Width / currentSize.Width;
                    var docHeightInFitWidthW = currentSize.Height * fitWidthScaleFactorW;
                    // The margin is taken from the width only when the scaled height would
                    // overflow and need vertical scrolling. For 100x400 into 200x300 with a margin
                    // of 20, the width factor is 2 and the height becomes 800, which is more than
                    // 300, so the result is (200-20)/100 = 1.8.
                    return (scrollMargin > 0 && docHeightInFitWidthW > fitWithinSize.Height) ? (fitWithinSize.Width - scrollMargin) / currentSize.Width : fitWidthScaleFactorW;
                case CalcFitMethod.FitHeight:
                    var fitHeightScaleFactorH = fitWithinSize.Height / currentSize.Height;
                    var docWidthInFitHeightH = currentSize.Width * fitHeightScaleFactorH;
                    // This mirrors FitWidth: the margin is taken from the height only when the
                    // scaled width would overflow the target width.
                    return (scrollMargin > 0 && docWidthInFitHeightH > fitWithinSize.Width) ? (fitWithinSize.Height - scrollMargin) / currentSize.Height : fitHeightScaleFactorH;
                default:
                    // Only reached by an enum value outside the three named ones, which leaves the
                    // size unchanged.
                    return 1;
            }
        }
    }
}
