/*
 * Image size variants; Default shares value 1 with IconSmall, so the two compare equal.
 */
using Renraro.Model;

namespace Lorviro
{
    public enum ImageSize
    {
        None = 0,
        IconSmall = 1,
        IconLarge = 2,
        Preview = 3,
        Original = 4,
        PreviewSmall = 5,

        Default = IconSmall
    }
}
