using System;
using System.Drawing;

namespace Renraro.Drawing
{
    /// <summary>
    /// Works out a source rectangle and scale factor so that a source image, optionally limited to
    /// a region of interest, can be drawn into a target size without stretching.
    /// </summary>
    public class PImageFitter
    {
        private SizeF source;
        private RectangleF sourceROI;
        private RectangleF sourceRegion;
        public float scaleFactor = 1f;

        public PImageFitter(float sourceWidth, float sourceHeight) 
            : this(sourceWidth, sourceHeight, RectangleF.Empty)
        {
        }


        public PImageFitter(float sourceWidth, float sourceHeight, RectangleF sourceRegionOfInterest)
        {
            source = new SizeF(sourceWidth, sourceHeight);
            // RectangleF.Empty means "no ROI", and the whole source is used; an ROI at the origin
            // with zero size is treated the same way.
            if (sourceRegionOfInterest == RectangleF.Empty)
            {
                sourceROI = new RectangleF(0f, 0f, sourceWidth, sourceHeight);
            }
            else
            {
                sourceROI = sourceRegionOfInterest;
            }
        }

        
        /// <summary>
        /// In case we want to trim down the original image. Then we have the recommended source region. Typically after <see cref="CropToFit"/>.
        /// </summary>
        public RectangleF SourceRegion
        {
            get { return sourceRegion; }
        }


        public float ScaleFactor
        {
            get { return scaleFactor; }
        }

        public static RectangleF GetRegionOfInterestUsingPoi(
                                    float sourceWidth, 
                                    float sourceHeight, 
                                    float targetWidth,
                                    float targetHeight,
                                    bool usePoi = false,
                                    int? poiX = null, 
                                    int? poiY = null)
        {
            // Any missing, disabled or out-of-range POI (percentages from 0 to 100) falls back to
            // the full source rectangle, before the target sizes are checked.
            if (!(usePoi && poiX != null && poiY != null && poiX >= 0 && poiY >= 0 && poiX <= 100 && poiY <= 100))
            {
                return new RectangleF(0f, 0f, sourceWidth, sourceHeight);
            }

            if (targetWidth < Single.Epsilon)
            {
                throw new Exception("Invalid target width. It must be >0");
            }
            if (targetHeight < Single.Epsilon)
            {
                throw new Exception("Invalid target height. It must be >0");
            }

            // Max gives cover scaling: the target is filled, and the overflowing axis is cropped.
            var scaleFactor = Math.Max(targetWidth / sourceWidth, targetHeight / sourceHeight);

            // This equals source minus target/scale, so the crop on the covering axis is 0; for
            // example, 400×200 into 100×100 gives scale 0.5, crop 200×0.
            var cropWidthUnscaled = Math.Abs((targetWidth / scaleFactor) - sourceWidth);
            var cropHeightUnscaled = Math.Abs((targetHeight / scaleFactor) - sourceHeight);

            // The resulting visible area has the target's aspect ratio in source pixels; in the
            // example above, 200×200.
            float unscaledWidth = sourceWidth - cropWidthUnscaled;
            float unscaledHeight = sourceHeight - cropHeightUnscaled;

            float focalPointX = sourceWidth * poiX.Value / 100;
            float focalPointY = sourceHeight * poiY.Value / 100;

            // The window is centred on the POI, then clamped below, so it stays within the source;
            // for example, POI x=90% gives focal 360, left 260, clamped to 200.
            var left = focalPointX - unscaledWidth / 2;
            var top = focalPointY - unscaledHeight / 2;

            if (left < 0)
                left = 0;
            else if (left > cropWidthUnscaled)
                left = cropWidthUnscaled;

            if (top < 0)
                top = 0;
            else if (top > cropHeightUnscaled)
                top = cropHeightUnscaled;

            return new RectangleF(left, top, unscaledWidth, unscaledHeight);
        }
        
        

        /// <summary>
        /// Adjusts image resizing, so it can be resized to fit inside a specific area, without stretching it.
        /// This function alters the area from which we can copy data from, within the image.
        /// </summary>
        /// <param name="targetWidth">The target image width (w), in pixels.</param>
        /// <param name="targetHeight">The target image height (h), in pixels.</param>
        /// <remarks>The result when resizing looks like so:
        /// - if the source image has dimensions w = h, resizing to a target of w = h, image fills the entire area.
        /// - if the source image has dimensions w = h, resizing to a target of w > h, image is centered inside the area, and the space left
        ///   and right of the image (vertical bars) are filled in with the image background color.
        /// - if the source image has dimensions w = h, resizing to a target of w &lt; h, image is centered inside the area, and the space above
        ///   and under the image (horizontal bars) are filled in with the image background color.
        /// - if the source image has dimensions w &gt; h, resizing to a target of w &gt; h, the image is cropped horizontally, and its width
        ///   sides removed. The vertical is resized to fit the target height. <b>This is default</b> for resizing.
        /// - if the source image has dimensions w &gt; h, resizing to a target of w = h, the image is cropped horizontally, and its width
        ///   sides removed. The vertical is resized to fit the target height.
        /// - if the source image has dimensions w &gt; h, resizing to a target of w &lt; h, the image is cropped vertically, and its height
        ///   top and bottom are removed. The left and right horizontal are resized to fit the target width.
        /// - if the source image has dimensions w &lt; h, resizing to a target of w &gt; h, the image is cropped vertically, and its height
        ///   top and bottom are removed. The left and right horizontal are resized to fit the target width.
        /// - if the source image has dimensions w &lt; h, resizing to a target of w = h, the image is cropped vertically, and its height
        ///   top and bottom are removed. The left and right horizontal are resized to fit the target width.
        /// - if the source image has dimensions w &lt; h, resizing to a target of w &lt; h, the image is cropped horizontally, and its width
        ///   sides removed. The vertical is resized to fit the target height. <b>This is default</b> for resizing.
        /// </remarks>
        public void CropToFit(float targetWidth, float targetHeight)
        {
            // The ROI must fit inside the target (shrink), but the whole source must still cover
            // it (grow); the larger factor wins, so the region never leaves blank bars.
            var shrinkFactor = Math.Min(targetWidth / sourceROI.Width, targetHeight / sourceROI.Height);
            var growFactor = Math.Max(targetWidth / source.Width, targetHeight / source.Height);

            var factor = Math.Max(shrinkFactor, growFactor);
            this.scaleFactor = factor;

            sourceRegion = new RectangleF()
            {
                Width = targetWidth / factor,
                Height = targetHeight / factor,
                X = Math.Max(0, Math.Min(source.Width - targetWidth / factor, sourceROI.X - (targetWidth - (sourceROI.Width * factor)) / (2 * factor))),
                Y = Math.Max(0, Math.Min(source.Height - targetHeight / factor, sourceROI.Y - (targetHeight - (sourceROI.Height * factor)) / (2 * factor)))
            };
        }


        /// <summary>
        /// Same as CropToFit but all pixel positions and dimensions are integer and thus not anti aliased.
        /// </summary>
        public void CropToFitInt(int targetWidth, int targetHeight)
        {
            var shrinkFactor = Math.Min(targetWidth / sourceROI.Width, targetHeight / sourceROI.Height);
            var growFactor = Math.Max(targetWidth / source.Width, targetHeight / source.Height);

            var factor = Math.Max(shrinkFactor, growFactor);
            this.scaleFactor = factor;

            // Height is taken from the rounded width and the target aspect, so the region keeps
            // the target's proportions after rounding.
            var optAspectRatio = ((float)targetWidth) / targetHeight;
            var newWidth = (int)Math.Round(targetWidth / factor);
            var newHeight = (int)Math.Round(newWidth / optAspectRatio);

            var newX = (int)Math.Round(Math.Max(0, Math.Min(source.Width - newWidth, sourceROI.X - (targetWidth - (sourceROI.Width * factor)) / (2 * factor))));
            var newY = (int)Math.Round(Math.Max(0, Math.Min(source.Height - newHeight, sourceROI.Y - (targetHeight - (sourceROI.Height * factor)) / (2 * factor))));

            sourceRegion = new RectangleF(newX, newY, newWidth, newHeight);
        }

        /// <summary>
        /// Adjusts image resizing, so it can be resized to fit inside a specific area, without stretching it.
        /// This function alters the area from which we can copy data from, within the image.
        /// This "SmartFit" function uses the complete image, rather than its ROI.
        /// </summary>
        /// <param name="targetWidth">The target image width (w), in pixels.</param>
        /// <param name="targetHeight">The target image height (h), in pixels.</param>
        /// <remarks>The result when resizing looks like so:
        /// - if the source image has dimensions w = h, resizing to a target of w = h, image fills the entire area.
        /// - if the source image has dimensions w = h, resizing to a target of w > h, image is centered inside the area, and the space left
        ///   and right of the image (vertical bars) are filled in with the image background color.
        /// - if the source image has dimensions w = h, resizing to a target of w &lt; h, image is centered inside the area, and the space above
        ///   and under the image (horizontal bars) are filled in with the image background color.
        /// - if the source image has dimensions w &gt; h, resizing to a target of w &gt; h, the image is cropped horizontally, and its width
        ///   sides removed. The vertical is resized to fit the target height. <b>This is default</b> for resizing.
        /// - if the source image has dimensions w &gt; h, resizing to a target of w = h, the image is cropped horizontally, and its width
        ///   sides removed. The vertical is resized to fit the target height.
        /// - if the source image has dimensions w &gt; h, resizing to a target of w &lt; h, the image is cropped vertically, and its height
        ///   top and bottom are removed. The left and right horizontal are resized to fit the target width.
        /// - if the source image has dimensions w &lt; h, resizing to a target of w &gt; h, the image is cropped vertically, and its height
        ///   top and bottom are removed. The left and right horizontal are resized to fit the target width.
        /// - if the source image has dimensions w &lt; h, resizing to a target of w = h, the image is cropped vertically, and its height
        ///   top and bottom are removed. The left and right horizontal are resized to fit the target width.
        /// - if the source image has dimensions w &lt; h, resizing to a target of w &lt; h, the image is cropped horizontally, and its width
        ///   sides removed. The vertical is resized to fit the target height. <b>This is default</b> for resizing.
        /// </remarks>
        public void SmartFit(float targetWidth, float targetHeight)
        {
            // resize
            var wRatio = targetWidth / source.Width;
            var hRatio = targetHeight / source.Height;
            // The averaged factor is neither fit nor cover; for example, a 200×100 source into
            // 100×100 gives ratios 0.5 and 1, factor 0.75, and a width of 133.3 that is centred
            // and cropped.
            var factor = (wRatio + hRatio)/ 2;
            this.scaleFactor = factor;

            sourceRegion = new RectangleF();

            // When the height ratio is larger, the full height is kept and the width is cropped
            // around the centre; otherwise the full width is kept and the height is cropped.
            if (hRatio > wRatio)
            {
                // more can fit horizontally
                sourceRegion.Y = 0;
                sourceRegion.Height = source.Height;
                sourceRegion.Width = (targetWidth / factor);
                sourceRegion.X = (source.Width - sourceRegion.Width)/2 ;
            }
            else
            {
                // more can fit vertically
                sourceRegion.X = 0;
                sourceRegion.Width = source.Width;
                sourceRegion.Height = (targetHeight / factor);
                sourceRegion.Y = (source.Height - sourceRegion.Height)/2;
            }
        }
        
        /// <summary>
        /// Same as SmartFit but all pixel positions and dimensions are integer and thus not anti aliased.
        /// </summary>
        public void SmartFitInt(float targetWidth, float targetHeight)
        {
            // resize
            var wRatio = targetWidth / source.Width;
            var hRatio = targetHeight / source.Height;

            var factor = (wRatio + hRatio) / 2;
            this.scaleFactor = factor;

            sourceRegion = new RectangleF();


            if (hRatio > wRatio)
            {
                // more can fit horizontally
                sourceRegion.Y = 0; 
                sourceRegion.Height = (float)Math.Round(source.Height);
                sourceRegion.Width = (float)Math.Round(targetWidth / factor);
                sourceRegion.X = (float)Math.Round((source.Width - sourceRegion.Width) / 2);
            }
            else
            {
                // more can fit vertically
                sourceRegion.X = 0;
                sourceRegion.Width = (float)Math.Round(source.Width);
                sourceRegion.Height = (float)Math.Round(targetHeight / factor);
                sourceRegion.Y = (float)Math.Round((source.Height - sourceRegion.Height) / 2);
            }


        }
        
        
        /// <summary>
        /// Given source and target sizes, calculates the location of the source, when drawn within the target area.
        /// Useful for drawing source region in middle of a bottom row, like in Task Board preview.
        /// Assumes source is smaller than target.
        /// The source is not scaled up, but location calculated for down scaling if needed.
        /// This function is based on same logic as <see cref="PImageCalc.CalcScaleFactor(SizeF, SizeF, PImageCalc.CalcFitMethod, float)"/>.
        /// </summary>
        public static RectangleF CalcSourcePlaceInTarget(SizeF source, SizeF target)
        {
            RectangleF result = new RectangleF();

            // target size
            SizeF sizeFinal;
            // Only when the source is strictly smaller in both dimensions is it kept at its size;
            // otherwise it is scaled down with Fit.
            if (source.Width < target.Width && source.Height < target.Height)
            {
#pragma warning disable IDE0017 // Simplify object initialization
                sizeFinal = new SizeF(source.Width, source.Height);
#pragma warning restore IDE0017 // Simplify object initialization
            }
            else
            {
                float sF = PImageCalc.CalcScaleFactor(new SizeF(source.Width, source.Height), new SizeF(target.Width, target.Height), PImageCalc.CalcFitMethod.Fit, 0);
                sizeFinal = PImageCalc.CalcFitSize(new SizeF(source.Width, source.Height), sF);
            }

            result.X = 0;
            // Anchored to the bottom-left corner of the target.
            result.Y = target.Height - sizeFinal.Height;
            result.Width = sizeFinal.Width;
            result.Height = sizeFinal.Height;
            return result;
        }
        
       
    }
}
