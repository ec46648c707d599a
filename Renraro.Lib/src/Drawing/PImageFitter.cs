using System;
using System.Drawing;

namespace Renraro.Drawing
{
    /* Calculates fit, fill, crop, etc. of a source image into a destination image. */
    public class PImageFitter
    {
        private SizeF source;
        private RectangleF sourceROI;

        /// <summary>
        /// Passing RectangleF.Empty makes the whole source the region of interest.
        /// </summary>
        public PImageFitter(float sourceWidth, float sourceHeight)
            : this(sourceWidth, sourceHeight, RectangleF.Empty)
        {
        }

        private RectangleF sourceRegion;

        /// <summary>
        /// Stays 1 until one of the fit methods has run.
        /// </summary>
        public float scaleFactor = 1;

        public float ScaleFactor
        {
            get { return scaleFactor; }
        }

        /// <summary>
        /// Determine region of interest which centered on POI X,Y.
        /// </summary>
        /// <param name="sourceWidth">Original image width</param>
        /// <param name="sourceHeight">Original image height</param>
        /// <param name="targetWidth">Current image width</param>
        /// <param name="targetHeight">Current image height</param>
        /// <param name="usePoi">Whether the POI is used at all</param>
        /// <param name="poiX">POI X in percent of the source width (0-100)</param>
        /// <param name="poiY">POI Y in percent of the source height (0-100)</param>
        /// <returns>Centered RectangleF</returns>
        public static RectangleF GetRegionOfInterestUsingPoi(float sourceWidth, float sourceHeight, float targetWidth, float targetHeight, bool usePoi = false, int? poiX = null, int? poiY = null)
        {
            // USE THE WHOLE IMAGE AS REGION OF INTEREST (usePoi = false, no Poi's are set, or poi's are invalid
            if (!usePoi || poiX is null || poiY is null || poiX < 0 || poiY < 0 || poiX > 100 || poiY > 100)
            {
                return new RectangleF(0, 0, sourceWidth, sourceHeight);
            }

            if(targetWidth < float.Epsilon)
            {
                throw new Exception("Invalid target width. It must be >0");
            }

            if(targetHeight < float.Epsilon)
            {
                throw new Exception("Invalid target height. It must be >0");
            }

            // Fill scale: the larger ratio makes the scaled source cover the target. Example:
            // source 1000x500, target 200x200 gives max(0.2, 0.4) = 0.4.
            float scaleFactor = Math.Max(targetWidth / sourceWidth, targetHeight / sourceHeight);
            // xWidth/xHeight are the source pixels left over outside the output region. Above,
            // 200/0.4 = 500, so xWidth = 500 and xHeight = 0, giving an output of 500x500.
            float xWidth = Math.Abs(targetWidth / scaleFactor - sourceWidth);
            float xHeight = Math.Abs(targetHeight / scaleFactor - sourceHeight);
            float outputWidth = sourceWidth - xWidth;
            float outputHeight = sourceHeight - xHeight;
            // Converts percent to source pixels. poiX 50 on a 1000 wide source gives 500.
            float poiXPercentage = sourceWidth * (int)poiX / 100;
            float poiYPercentage = sourceHeight * (int)poiY / 100;
            // Centres the region on the POI. Above, x = 500 - 250 = 250.
            float x = poiXPercentage - outputWidth / 2;
            float y = poiYPercentage - outputHeight / 2;

            // Clamping x to [0, xWidth] keeps x + outputWidth within the source width. Y follows
            // the same rule.
            if (x < 0)
            {
                x = 0;
            }
            else if (x > xWidth)
            {
                x = xWidth;
            }

            if (y < 0)
            {
                y = 0;
            }
            else if (y > xHeight)
            {
                y = xHeight;
            }

            return new RectangleF(x, y, outputWidth, outputHeight);
        }

        public PImageFitter(float sourceWidth, float sourceHeight, RectangleF sourceRegionOfInterest)
        {
            source = new SizeF(sourceWidth, sourceHeight);

            if (sourceRegionOfInterest == RectangleF.Empty) // Check for null or empty rectangle to set default region of interest.
                sourceROI = new RectangleF(0, 0, sourceWidth, sourceHeight);
            else
                sourceROI = sourceRegionOfInterest;
        }

        /// <summary>
        /// Empty until CropToFit, CropToFitInt, SmartFit or SmartFitInt has run.
        /// </summary>
        public RectangleF SourceRegion
        {
            get { return this.sourceRegion; }
        }

        public void CropToFit(float targetWidth, float targetHeight)
        {
            // fitScale fits the ROI inside the target, and fillScale makes the whole source cover
            // it. The larger one wins, so the target is never left uncovered.
            float fitScale = Math.Min(targetWidth / sourceROI.Width, targetHeight / sourceROI.Height);
            float fillScale = Math.Max(targetWidth / source.Width, targetHeight / source.Height);
            float scaleFactor = Math.Max(fitScale, fillScale);

            this.scaleFactor = scaleFactor;
            // X is ROI.X minus half the difference between region and ROI width, centring the ROI.
            // Example: ROI x=100 w=200, target 300, scale 1 gives X = 100 - 50 = 50. Both edges are
            // clamped, so the region stays inside the source.
            this.sourceRegion = new RectangleF() { Width = targetWidth / scaleFactor, Height = targetHeight / scaleFactor, X = Math.Max(0, Math.Min(source.Width - targetWidth / scaleFactor, sourceROI.X - (targetWidth - sourceROI.Width * scaleFactor) / (2 * scaleFactor))), Y = Math.Max(0, Math.Min(source.Height - targetHeight / scaleFactor, sourceROI.Y - (targetHeight - sourceROI.Height * scaleFactor) / (2 * scaleFactor))) };
        }

        public void CropToFitInt(int targetWidth, int targetHeight)
        {
            float fitScale = Math.Min(targetWidth / sourceROI.Width, targetHeight / sourceROI.Height);
            float fillScale = Math.Max(targetWidth / source.Width, targetHeight / source.Height);
            float scaleFactor = Math.Max(fitScale, fillScale);

            this.scaleFactor = scaleFactor;

            // Calc aspect ratio to preserve
            float aspectRatio = (float)targetWidth / (float)targetHeight;

            // Height comes from the rounded width through the target aspect ratio, so both sides
            // keep that ratio after rounding. Example: target 300x200, scale 0.7 gives width 429
            // and height round(429 / 1.5) = 286.
            int regionWidth = (int)Math.Round(targetWidth / scaleFactor);
            int regionHeight = (int)Math.Round(regionWidth / aspectRatio);
            int poiX = (int)Math.Round(Math.Max(0, Math.Min(source.Width - regionWidth, sourceROI.X - (targetWidth - sourceROI.Width * scaleFactor) / (2 * scaleFactor))));
            int poiY = (int)Math.Round(Math.Max(0, Math.Min(source.Height - regionHeight, sourceROI.Y - (targetHeight - sourceROI.Height * scaleFactor) / (2 * scaleFactor))));

            sourceRegion = new RectangleF(poiX, poiY, regionWidth, regionHeight);
        }

        public void SmartFit(float targetWidth, float targetHeight)
        {
            float scaleFactorW = targetWidth / source.Width;
            float scaleFactorH = targetHeight / source.Height;
            // The average of the two ratios is used. Example: source 1000x500, target 200x200
            // gives (0.2 + 0.4) / 2 = 0.3.
            float scaleFactor = (scaleFactorW + scaleFactorH) / 2f;
            this.scaleFactor = scaleFactor;
            this.sourceRegion = new RectangleF();

            //If source image is wider than the target proportions
            if (scaleFactorH > scaleFactorW)
            {
                this.sourceRegion.Y = 0;
                this.sourceRegion.Height = source.Height;
                // Full height is kept and the width is cropped and centred. Above, width 200/0.3 =
                // 666.67 and X = (1000 - 666.67) / 2 = 166.67.
                this.sourceRegion.Width = targetWidth / scaleFactor;
                this.sourceRegion.X = (source.Width - this.sourceRegion.Width) / 2;
            }
            else //Source image is taller than the target proportions
            {
                this.sourceRegion.X = 0;
                this.sourceRegion.Width = source.Width;
                this.sourceRegion.Height = targetHeight / scaleFactor;
                this.sourceRegion.Y = (source.Height - this.sourceRegion.Height) / 2;
            }
        }

        public void SmartFitInt(float targetWidth, float targetHeight)
        {
            float scaleFactorW = targetWidth / source.Width;
            float scaleFactorH = targetHeight / source.Height;
            float scaleFactor = (scaleFactorW + scaleFactorH) / 2f;
            this.scaleFactor = scaleFactor;
            this.sourceRegion = new RectangleF();

            //If source image is wider than the target proportions
            if (scaleFactorH > scaleFactorW)
            {
                this.sourceRegion.Y = 0;
                this.sourceRegion.Height = (float)Math.Round(source.Height);
                this.sourceRegion.Width = (float)Math.Round(targetWidth / scaleFactor);
                // X is computed from the already rounded width.
                this.sourceRegion.X = (float)Math.Round((source.Width - this.sourceRegion.Width) / 2);
            }
            else //Source image is taller than the target proportions
            {
                this.sourceRegion.X = 0;
                this.sourceRegion.Width = (float)Math.Round(source.Width);
                this.sourceRegion.Height = (float)Math.Round(targetHeight / scaleFactor);
                this.sourceRegion.Y = (float)Math.Round((source.Height - this.sourceRegion.Height) / 2);
            }
        }

        public static RectangleF CalcSourcePlaceInTarget(SizeF source, SizeF target)
        {
            RectangleF dest = new RectangleF();
            SizeF sizeScaled;

            //Resize effect
            if (source.Width < target.Width && source.Height < target.Height)
            {
                sizeScaled = new SizeF(source.Width, source.Height);
            }
            else
            {
                var scaleFactor = PImageCalc.CalcScaleFactor(new SizeF((float)source.Width, (float)source.Height), new SizeF(target.Width, target.Height), PImageCalc.CalcFitMethod.Fit, 0f);
                sizeScaled = PImageCalc.CalcFitSize(new SizeF((float)source.Width, (float)source.Height), scaleFactor);
            }

            dest.X = 0; //The source is aligned to the left edge of the target.
            dest.Y = target.Height - sizeScaled.Height; //The source's bottom is aligned to the target's bottom.

            dest.Width = sizeScaled.Width;
            dest.Height = sizeScaled.Height;

            return dest;
        }
    }
}
