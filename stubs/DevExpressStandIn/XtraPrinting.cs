// Stand-in for the commercial control library (not served), written for running this project here.
// Printing-system pieces 011's extensions use: PDF export options and a document's list of pages.
using System.Collections.ObjectModel;

namespace DevExpress.XtraPrinting
{
    public enum PdfJpegImageQuality { Lowest, Medium, Highest }

    public class PdfExportOptions
    {
        public PdfJpegImageQuality ImageQuality { get; set; }
    }

    /// <summary>One page of a document.</summary>
    public class Page { }

    /// <summary>A document's pages in order.</summary>
    public class PageList : Collection<Page> { }
}
