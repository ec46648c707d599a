/*
 * Finds the point of an integer rectangle at a given alignment position, with the offset rounded
 * to whole pixels. It also works the other way: given a point, it finds the top-left corner a
 * rectangle of this size would need so that the alignment position lands on that point.
 */
using System.Drawing;

namespace Renraro.Extensions.Drawing
{
    public static class RectangleExtensions
    {
        public static Point GetPoint(this Rectangle rect, ContentAlignment positonOfPoint)
        {
            SizeF sizeOfInterest = ((SizeF)rect.Size).GetVectorTo(positonOfPoint);
            return rect.Location + Size.Round(sizeOfInterest);
        }

        public static Point ConvertToTopLeft(this Rectangle rect, ContentAlignment positonOfPoint, Point point)
        {
            SizeF sizeOfInterest = ((SizeF)rect.Size).GetVectorTo(positonOfPoint);
            return point - Size.Round(sizeOfInterest);
        }
    }
}
