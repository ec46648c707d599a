/*
 * PDF image quality presets, the original images, or a custom setting.
 */
namespace Renraro.Pdf
{
    public enum PdfImageQuality
    {
        Low,
        Medium,
        High,
        Original,
        Custom
    }
}
