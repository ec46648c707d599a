/*
 * Describes how report data is exported: an output type, whether binaries are included, and one
 * parameter object per output type holding only that type's options. The outer object keeps all
 * four values as given. Validate checks that the parameters matching the chosen type are present,
 * and ToString flattens everything into one semicolon-separated line.
 */
using System;

namespace Renraro.Model
{
    public enum OutputType
    {
        Excel,
        Xml
    }

    public enum OutputBinaries
    {
        None,
        Include
    }

    public enum CaptionFormat
    {
        Name,
        NameAndLanguage
    }

    public enum FeatureMetadataFormat
    {
        None,
        Include
    }

    public enum OutputXmlSchema
    {
        Default
    }

    public class ExcelExportReportDataOutputParams
    {
        public CaptionFormat CaptionFormat { get; }

        public ExcelExportReportDataOutputParams(CaptionFormat captionFormat)
        {
            CaptionFormat = captionFormat;
        }
    }

    public class XmlExportReportDataOutputParams
    {
        public FeatureMetadataFormat FeatureMetadataFormat { get; }
        public OutputXmlSchema OutputXmlSchema { get; }

        public XmlExportReportDataOutputParams(FeatureMetadataFormat featureMetadataFormat, OutputXmlSchema outputXmlSchema)
        {
            FeatureMetadataFormat = featureMetadataFormat;
            OutputXmlSchema = outputXmlSchema;
        }
    }

    /// <summary>
    /// How report data is exported: Excel output needs the Excel parameters, Xml output the Xml ones.
    /// </summary>
    public class ExportReportDataOutputParams
    {
        public OutputType OutputType { get; }
        public OutputBinaries OutputBinaries { get; }
        public ExcelExportReportDataOutputParams ExcelOutputParams { get; }
        public XmlExportReportDataOutputParams XmlOutputParams { get; }

        public ExportReportDataOutputParams(OutputType outputType, OutputBinaries outputBinaries, ExcelExportReportDataOutputParams excelOutputParams, XmlExportReportDataOutputParams xmlOutputParams)
        {
            OutputType = outputType;
            OutputBinaries = outputBinaries;
            ExcelOutputParams = excelOutputParams;
            XmlOutputParams = xmlOutputParams;
        }

        /// <summary>
        /// Throws ArgumentException only when the parameters for the chosen output type are null;
        /// the other type's parameters are not checked and may be null or set. Example: Xml output
        /// with XmlOutputParams set and ExcelOutputParams null passes.
        /// </summary>
        public void Validate()
        {
            if (OutputType == OutputType.Excel && ExcelOutputParams == null)
                throw new ArgumentException("Excel output needs the Excel output parameters.");
            if (OutputType == OutputType.Xml && XmlOutputParams == null)
                throw new ArgumentException("Xml output needs the Xml output parameters.");
        }

        public override string ToString()
        {
            // Always gives five fields, empty where the nested parameters are null; e.g. Excel
            // output, no binaries, Name captions and no Xml parameters gives "Excel;None;Name;;".
            return $"{OutputType};{OutputBinaries};{ExcelOutputParams?.CaptionFormat};{XmlOutputParams?.FeatureMetadataFormat};{XmlOutputParams?.OutputXmlSchema}";
        }
    }
}
