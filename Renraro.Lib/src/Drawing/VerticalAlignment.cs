/*
 * Vertical placement choice: top, or centred in the available height.
 */
namespace Renraro.Drawing
{
    public enum VerticalAlignment
    {
        AlignTop,
        AlignCenter
    }
}
