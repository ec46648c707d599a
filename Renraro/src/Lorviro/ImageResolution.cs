/*
 * Image resolution choices, from high to low, plus custom and original.
 */
using Renraro.Model;

namespace Lorviro
{
    public enum ImageResolution
    {
        High,
        Medium,
        Low,
        Custom,
        Original
    }
}
