/*
 * Paints a simple horizontal progress bar in a cell from a percentage given as a number or as a
 * string. ProgressDrawConstants carries the padding, pen width, vertical placement and colours.
 * ProgressDrawing supplies preset constant sets for each editor kind and the two DrawProgress
 * overloads; the string overload parses its input and hands it to the numeric one. Nothing is
 * painted when the value is missing or cannot be turned into an integer percentage.
 */
using System;
using System.Drawing;

namespace Renraro.Drawing
{
    public class ProgressDrawConstants
    {
        public readonly int HorizontalSpace;
        public readonly int VerticalSpace;
        public readonly int PenWidth;
        public readonly VerticalAlignment VerticalAlignment;
        /// <summary>
        /// The fill colour is fixed; only the border colour can be chosen through the constructor.
        /// </summary>
        public readonly Color ProgressBarColor = Color.DodgerBlue;
        public readonly Color ProgressBarBorderColor = Color.DodgerBlue;

	    public ProgressDrawConstants(int horizontalSpace, int verticalSpace, int penWidth, VerticalAlignment verticalAlignment, Color? borderColor = null)
	    {
	        HorizontalSpace = horizontalSpace;
	        VerticalSpace = verticalSpace;
	        PenWidth = penWidth;
	        VerticalAlignment = verticalAlignment;
	        // A null border colour falls back to the same blue as the fill.
	        ProgressBarBorderColor = borderColor == null ? Color.DodgerBlue : borderColor.Value;
	    }
	}

	public static class ProgressDrawing
	{
        /// <summary>
        /// The inline preset pads 3 pixels on every side and pins the bar near the top of the cell.
        /// </summary>
        public static ProgressDrawConstants ProgressDrawConstantsForInlineEditor()
	    {
	        int horizontalSpace = 3;
	        int verticalSpace = 3;
            int penWidth = 1;
            VerticalAlignment verticalAlignment = VerticalAlignment.AlignTop;

            ProgressDrawConstants progressBarDrawConstants = new ProgressDrawConstants(horizontalSpace, verticalSpace, penWidth, verticalAlignment);

            return progressBarDrawConstants;
        }

        /// <summary>
        /// The explicit presets pad 5 pixels horizontally and none vertically and centre the bar;
        /// the validation variants differ only in border colour.
        /// </summary>
        public static ProgressDrawConstants ProgressDrawConstantsForExplicitEditor()
        {
            int horizontalSpace = 5;
            int verticalSpace = 0;
            int penWidth = 1;
            VerticalAlignment verticalAlignment = VerticalAlignment.AlignCenter;
            

            ProgressDrawConstants progressBarDrawConstants = new ProgressDrawConstants(horizontalSpace, verticalSpace, penWidth, verticalAlignment);

            return progressBarDrawConstants;
        }

        public static ProgressDrawConstants ProgressDrawConstantsForExplicitValidationWarnEditor()
        {
            int horizontalSpace = 5;
            int verticalSpace = 0;
            int penWidth = 1;
            VerticalAlignment verticalAlignment = VerticalAlignment.AlignCenter;


            ProgressDrawConstants progressBarDrawConstants = new ProgressDrawConstants(horizontalSpace, verticalSpace, penWidth, verticalAlignment, Color.Yellow);

            return progressBarDrawConstants;
        }

        public static ProgressDrawConstants ProgressDrawConstantsForExplicitValidationFailEditor()
        {
            int horizontalSpace = 5;
            int verticalSpace = 0;
            int penWidth = 1;
            VerticalAlignment verticalAlignment = VerticalAlignment.AlignCenter;


            ProgressDrawConstants progressBarDrawConstants = new ProgressDrawConstants(horizontalSpace, verticalSpace, penWidth, verticalAlignment, Color.Red);

            return progressBarDrawConstants;
        }

        /// <summary>
        /// Uses the same values as the explicit preset.
        /// </summary>
        public static ProgressDrawConstants ProgressDrawConstantsForSelectableEditor()
        {
            int horizontalSpace = 5;
            int verticalSpace = 0;
            int penWidth = 1;
            VerticalAlignment verticalAlignment = VerticalAlignment.AlignCenter;


            ProgressDrawConstants progressBarDrawConstants = new ProgressDrawConstants(horizontalSpace, verticalSpace, penWidth, verticalAlignment);

            return progressBarDrawConstants;
        }

        static private bool tryGetCurrentValue(string valueAsString, out double value)
        {
            value = 0;

            if (!string.IsNullOrEmpty(valueAsString))
            {
                try
                {
                    value = Convert.ToDouble(valueAsString);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            return false;
        }

        public static void DrawProgress(Rectangle clipRectangle, Graphics graphics, Color backColor, string progressValueAsString, ProgressDrawConstants progressDrawConstants)
        {
            double? progressValue = null;
            double value;

            // Unreadable text leaves the value null, which makes the numeric overload return
            // without painting.
            if (!string.IsNullOrEmpty(progressValueAsString) && tryGetCurrentValue(progressValueAsString, out value))
            {
                progressValue = value;
            }

            DrawProgress(clipRectangle, graphics, backColor, progressValue, progressDrawConstants);
        }

        public static void DrawProgress(Rectangle clipRectangle, Graphics graphics, Color backColor, double? progressValue, ProgressDrawConstants progressDrawConstants)
        {
            // Padding is removed from both sides, and PenWidth − 1 more to balance the equal shift
            // applied to x and y below.
            int width = clipRectangle.Width - (progressDrawConstants.HorizontalSpace * 2);
            int height = clipRectangle.Height - (progressDrawConstants.VerticalSpace * 2);

            width = width - (progressDrawConstants.PenWidth - 1);
            height = height - (progressDrawConstants.PenWidth - 1);

            // The bar is never taller than 10 pixels, whatever the cell height.
            if (height > 10)
            {
                height = 10;
            }

            int x = clipRectangle.Left + progressDrawConstants.HorizontalSpace;
            // Top alignment uses a fixed 4-pixel offset rather than VerticalSpace. Example with
            // the explicit preset in a 100×20 cell at the origin: width 90, height capped to 10, x
            // = 5, y = (20 − 10) / 2 = 5.
            int y = progressDrawConstants.VerticalAlignment == VerticalAlignment.AlignCenter
                ? clipRectangle.Y + (clipRectangle.Height - height) / 2
                : clipRectangle.Y + 4;

            x = (x + progressDrawConstants.PenWidth) - 1;
            y = (y + progressDrawConstants.PenWidth) - 1;

            int? currentResult;

            try
            {
                // Boxing the nullable into Convert.ToInt32(object) rounds to the nearest integer
                // with ties to even (36.5 becomes 36); NaN or out-of-range values throw and are
                // treated as missing.
                currentResult = progressValue == null ? (int?)null : Convert.ToInt32(progressValue);
            }
            catch (Exception)
            {
                currentResult = null;
            }

            // A missing value skips all painting, including the background, so the cell keeps
            // whatever was drawn there before.
            if (currentResult == null)
            {                
                return;
            }

            Rectangle borderRectangle = new Rectangle(x, y, width, height);
            // Values of 100 or more fill the whole bar; below that, integer division truncates, so
            // width 90 at 37 gives 33 pixels.
            int boxWidth = currentResult.Value >= 100 ? width : (width * currentResult.Value) / 100;
            Rectangle fillRectangle = new Rectangle(x, y, boxWidth, height);
            using (Pen borderPen = new Pen(progressDrawConstants.ProgressBarBorderColor, (float)progressDrawConstants.PenWidth))
            {                

                using (Brush backbrush = new SolidBrush(backColor))
                using (Brush boxBrush = new SolidBrush(progressDrawConstants.ProgressBarColor))
                {
                    // The background goes first, then the fill, and the border last so it stays
                    // visible over the fill.
                    graphics.FillRectangle(backbrush, borderRectangle);
                    graphics.FillRectangle(boxBrush, fillRectangle);
                    graphics.DrawRectangle(borderPen, borderRectangle);
                }
            }
        }
    }
}
