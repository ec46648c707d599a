using JetBrains.Annotations;

namespace Renraro
{
    /// <summary>
    /// Pre-configured streaming export format options
    /// </summary>
    [PublicAPI]
    public enum ExportStreamingFormat
    {
        /// <summary>
        /// Portable document format
        /// </summary>
        Pdf = 1,

        /// <summary>
        /// Renraro Ax based add in output
        /// </summary>
        AddInOutput = 2,

        /// <summary>
        /// Html component
        /// </summary>
        Html = 3,

        /// <summary>
        /// Mht component
        /// </summary>
        Mht = 4,

        /// <summary>
        /// Rtf component
        /// </summary>
        Rtf = 5,

        /// <summary>
        /// Spreadsheet component 97-2003 format
        /// </summary>
        Xls = 6,

        /// <summary>
        /// Spreadsheet 2007-2010 format
        /// </summary>
        Xlsx = 7,

        /// <summary>
        /// Csv component
        /// </summary>
        Csv = 8,

        /// <summary>
        /// Text component
        /// </summary>
        Text = 9,

        /// <summary>
        /// Word component
        /// </summary>
        Word = 10,

        /// <summary>
        /// Native report document format. Do not use this option, unless you require custom post processing or if you want to further build on the documents.
        /// </summary>
        Native = 11,

        /// <summary>
        /// Jpeg component
        /// </summary>
        /// <see cref="Jpg" />
        Jpeg = 12,

        /// <summary>
        /// Png component
        /// </summary>
        Png = 13,

        /// <summary>
        /// MemoryBmp component
        /// </summary>
        MemoryBmp = 14,

        /// <summary>
        /// Bmp component
        /// </summary>
        Bmp = 15,

        /// <summary>
        /// Emf component
        /// </summary>
        Emf = 16,

        /// <summary>
        /// Wmf component
        /// </summary>
        Wmf = 17,

        /// <summary>
        /// Gif component
        /// </summary>
        Gif = 18,

        /// <summary>
        /// Tiff component
        /// </summary>
        Tiff = 19,

        /// <summary>
        /// Exif component
        /// </summary>
        Exif = 20,

        /// <summary>
        /// Icon component
        /// </summary>
        Icon = 21,

        /// <summary>
        /// Jpg component
        /// </summary>
        /// <see cref="Jpeg" />
        Jpg = 22,
    }
}
