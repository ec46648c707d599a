/*
 * Exposes a publication's output settings as typed properties over the parameters of the base
 * parameter set. Each getter reads its parameter by id and falls back to a fixed value:
 * ExportStreamingFormat to null, ImageResolution to Medium, BookletPages to 1 and
 * ExcludeEmptyReports to false. Each setter writes the same id.
 */
using System.Xml.Linq;

namespace Renraro.Queries.Xml
{
    /// <summary>
    /// The output settings of a publication, kept as parameters (ids as in PXmlPublication.Apply).
    /// A missing or unreadable parameter reads as its default.
    /// </summary>
    public class PXmlPublicationOutputParameters : PXmlOutputParameters
    {
        public PXmlPublicationOutputParameters()
        {
        }

        public PXmlPublicationOutputParameters(XElement xElement) : base(xElement)
        {
        }

        public ExportStreamingFormat? ExportStreamingFormat
        {
            get => TryGetValue("ExportStreamingFormat", out ExportStreamingFormat value) ? value : (ExportStreamingFormat?)null;
            set => SetValue("ExportStreamingFormat", value);
        }

        /// <summary>
        /// The property name differs from its parameter id: it reads and writes the OutputFormat
        /// parameter.
        /// </summary>
        public string OutputFormatLegacy
        {
            get => GetValue<string>("OutputFormat");
            set => SetValue("OutputFormat", value);
        }

        public string TemplateChoice
        {
            get => GetValue<string>("TemplateChoice");
            set => SetValue("TemplateChoice", value);
        }

        public string SaveToPath
        {
            get => GetValue<string>("SaveToPath");
            set => SetValue("SaveToPath", value);
        }

        public ImageResolution ImageResolution
        {
            get => TryGetValue("ImageResolution", out ImageResolution value) ? value : ImageResolution.Medium;
            set => SetValue("ImageResolution", value);
        }

        public int BookletPages
        {
            get => TryGetValue("BookletPages", out int value) ? value : 1;
            set => SetValue("BookletPages", value);
        }

        public bool ExcludeEmptyReports
        {
            // True only when a bool was read and that bool is true.
            get => TryGetValue("ExcludeEmptyReports", out bool value) && value;
            set => SetValue("ExcludeEmptyReports", value);
        }
    }
}
