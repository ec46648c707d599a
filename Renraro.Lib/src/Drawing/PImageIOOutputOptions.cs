/*
 * Carries details about a loaded image back to the caller: its color profile, which defaults to
 * RGB, and its embedded ICC bytes. Clone copies the byte array, so a clone never shares the
 * buffer.
 */
using System.Linq;

namespace Renraro.Drawing
{
    public class PImageIOOutputOptions
    {
        public ColorProfile OriginalImageColorProfile = ColorProfile.RGB;
        public byte[] OriginalImageColorProfileIccData;

        /// <summary>
        /// A null input gives a fresh instance with defaults; otherwise the result is an
        /// independent copy.
        /// </summary>
        internal static PImageIOOutputOptions Initialize(PImageIOOutputOptions inOptions)
        {
            return inOptions == null ? new PImageIOOutputOptions() : inOptions.Clone();
        }
        public PImageIOOutputOptions Clone()
        {
            var options = new PImageIOOutputOptions()
            {
                OriginalImageColorProfile = OriginalImageColorProfile,
                OriginalImageColorProfileIccData = OriginalImageColorProfileIccData?.ToArray()
            };

            return options;
        }
    }
}
