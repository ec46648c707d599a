/*
 * Two-valued switch telling drawing code whether to draw a border.
 */
namespace Renraro.Drawing
{
    public enum DrawBorder
    {
        DoDraw,
        DoNotDraw
    }
}
