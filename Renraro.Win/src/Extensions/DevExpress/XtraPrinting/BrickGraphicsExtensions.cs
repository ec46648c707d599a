/*
 * Redraws an existing brick tree into another BrickGraphics at a shifted position. A panel adds
 * its own Location to the running offset and recurses into its children. A composite recurses with
 * the offset unchanged. Any other Brick is drawn at the offset plus its Location, and other
 * BrickBase objects are skipped.
 */
namespace Renraro.Extensions.DevExpress.XtraPrinting
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using global::DevExpress.XtraPrinting;

    public static class BrickGraphicsExtensions
    {

        public static void DrawBricks(this BrickGraphics graph, IEnumerable<BrickBase> bricks, PointF offset)
        {
            drawBricks(bricks, graph, offset);
        }

        static void drawBricks(BrickBase brick, BrickGraphics graph, PointF offset)
        {
            var realBrick = brick as Brick;
            var panelBrick = brick as PanelBrick;
            var compositeBrick = brick as CompositeBrick;
            
            if (panelBrick != null)
            {
                drawBricks(panelBrick, graph, offset);
            }
            else if (compositeBrick != null)
            {
                drawBricks(compositeBrick.InnerBricks, graph, offset);
            }
            else if (realBrick != null)
            {
                drawBrick(realBrick, graph, offset);
            }
        }

        static void drawBricks(IEnumerable<BrickBase> brickCollection, BrickGraphics graph, PointF offset)
        {
            foreach (var item in brickCollection)
                drawBricks(item, graph, offset);
        }

        static void drawBricks(PanelBrick brick, BrickGraphics graph, PointF offset)
        {
            if (brick == null)
                return;
            // Children of a panel are placed relative to it. A panel at (10,20) under offset (5,5)
            // gives (15,25), so a child at (2,3) is drawn at (17,28).
            var myOffset = PointF.Add(offset, new SizeF(brick.Location.X, brick.Location.Y));
            drawBricks(brick.Bricks.Cast<BrickBase>(), graph, myOffset);
        }

        static void drawBrick(Brick brick, BrickGraphics graph, PointF offset)
        {
            if (brick == null)
                return;
            var myOffset	= PointF.Add(offset, new SizeF(brick.Location.X, brick.Location.Y));
            var rect		= new RectangleF(myOffset, brick.Rect.Size);
            var b			= graph.DrawBrick(brick, rect);
            // Copying Value carries over the tag that Find and the page-number lookup compare
            // against, so those lookups still work on the newly drawn brick.
            b.Value			= brick.Value;
        }
    }
}
