using JetBrains.Annotations;

namespace Renraro
{
    /// <summary>
    /// Pre-configured Image Resolution options
    /// </summary>
    [PublicAPI]
    public enum ImageResolution
    {
        /// <summary>
        /// High resolution
        /// </summary>
        High = 0,

        /// <summary>
        /// Medium resolution
        /// </summary>
        Medium = 1,

        /// <summary>
        /// Low resolution
        /// </summary>
        Low = 2,

        /// <summary>
        /// Custom resolution
        /// </summary>
        Custom = 3,
    }
}
