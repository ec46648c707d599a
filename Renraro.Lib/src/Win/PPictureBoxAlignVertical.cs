/*
 * Vertical image alignment in a picture box: top or middle.
 */
namespace Renraro.Win
{
    public enum PPictureBoxAlignVertical
    {
        Top,
        Middle
    }
}
