/*
 * Floating-point counterpart of the Rectangle helpers, without rounding. GetPoint adds the
 * alignment offset to the location; ConvertToTopLeft subtracts it from the given point and ignores
 * the rectangle's own location.
 */
using System.Drawing;

namespace Renraro.Extensions.Drawing
{
    public static class RectangleFExtensions
    {
        public static PointF GetPoint(this RectangleF rect, ContentAlignment positionOfInterest)
        {
            return rect.Location + rect.Size.GetVectorTo(positionOfInterest);
        }

        public static PointF ConvertToTopLeft(this RectangleF rect, ContentAlignment positonOfPoint, PointF point)
        {
            return point - rect.Size.GetVectorTo(positonOfPoint);
        }
    }
}
