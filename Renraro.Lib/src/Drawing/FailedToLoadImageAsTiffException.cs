/*
 * Wraps an underlying load failure in a PDeveloperException whose fixed message says the data was
 * probably not real TIFF.
 */
using System;

namespace Renraro.Drawing
{
    public class FailedToLoadImageAsTiffException : PDeveloperException
    {
        public FailedToLoadImageAsTiffException(Exception ex)
            : base("Failed to load image as TIFF. Most likely the image is not of the specified filetype.", ex)
        {
        }
    }
}
