/*
 * Maps a resolution in dpi to PDF export options by choosing the JPEG image quality. Up to 72
 * gives Lowest. 150 gives Medium, matched within 0.001 because dpi is a float. Anything else, such
 * as 96 or 300, gives Highest.
 */
namespace Renraro.Extensions.DevExpress.XtraPrinting
{
    using System;
    using global::DevExpress.XtraPrinting;

    public static class PdfExportOptionsExtensions
    {
        public static PdfExportOptions ToPdfExportOptions(this Single dpi)
        {
            var options  = new global::DevExpress.XtraPrinting.PdfExportOptions();
            if (dpi <= 72f)
            {
                options.ImageQuality = PdfJpegImageQuality.Lowest;
            }
            else if (Math.Abs(dpi - 150f) < 0.001f)
            {
                options.ImageQuality = PdfJpegImageQuality.Medium;
            }
            else
            {
                options.ImageQuality = PdfJpegImageQuality.Highest;
            }
            return options;
        }
    }
}
