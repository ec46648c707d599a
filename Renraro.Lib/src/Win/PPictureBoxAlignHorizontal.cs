/*
 * Horizontal image alignment in a picture box: left or middle.
 */
namespace Renraro.Win
{
    public enum PPictureBoxAlignHorizontal
    {
        Left,
        Middle
    }
}
