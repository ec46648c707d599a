/*
 * Holds the image quality choice for PDF output and renders it as text. CustomDPI is used only
 * when the quality is Custom.
 */
using System;

namespace Renraro.Pdf;

/// <summary>
/// The desired PDF output options.
/// </summary>
public class PdfOutputOptions
{
    /// <summary>
    /// Gets or sets the desired PDF image quality.
    /// </summary>
    public PdfImageQuality ImageQuality { get; set; } = PdfImageQuality.High;

    /// <summary>
    /// Gets or sets the custom DPI (if image quality is set to <see cref="PdfImageQuality.Custom"/>). Default value is 150.
    /// </summary>
    public float CustomDPI { get; set; } = 150;

    /// <summary>
    /// Gives the bare quality name, such as High, or for Custom the DPI as well, such as Custom
    /// (150 DPI) with the default value. A value outside the named cases, such as an integer cast
    /// to PdfImageQuality, throws.
    /// </summary>
    public override string ToString()
    {
        switch (ImageQuality)
        {
            case PdfImageQuality.High:
            case PdfImageQuality.Medium:
            case PdfImageQuality.Low:
            case PdfImageQuality.Original:
                return ImageQuality.ToString();
            case PdfImageQuality.Custom:
                return $"{ImageQuality} ({CustomDPI} DPI)";
            default:
                throw new Exception($"Unknown image quality: {ImageQuality}");
        }

    }
}
