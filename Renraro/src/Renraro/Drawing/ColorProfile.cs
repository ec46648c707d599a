/*
 * Color profiles an output image can be given; Original is 0.
 */
using Renraro.Drawing;

namespace Renraro.Drawing
{
    public enum ColorProfile
    {
        Original = 0,
        CMYK,
        sRGB,
        AdobeRGB1998,
        ProPhoto
    }

   
}
