/*
 * Carries the settings for exporting a report's data: the report fields handled by
 * JobAction_Report plus an output parameter set that holds an output type, a binaries option, and
 * Excel or XML sub-settings. An action is built either from values or from an XElement. AsXElement
 * writes the same child element names that getParametersFromXElement reads back, so an action
 * survives a round trip. Comparison checks the base fields first and then the output settings in
 * string form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Renraro.Model;
using Renraro.Pdf;

namespace Renraro.Jobs
{
	/// <summary>
	/// Export report data job action.
	/// </summary>
	public class JobAction_ExportReportData : JobAction_Report
	{
		/// <summary>
		/// The job action type.
		/// </summary>
		public override JobActionType ActionType => JobActionType.ExportReportData;

		/// <summary>
		/// Export report data output parameters.
		/// </summary>
		public ExportReportDataOutputParams OutputParams { get; private set; }

		/// <summary>
		/// Create an instance of the <see cref="JobAction_ExportReportData"/> class.
		/// </summary>
		public JobAction_ExportReportData(List<string> languages, List<int> contextItemIDs, int? leftFeatureId, int? rightFeatureId, int? reportId, string reportName, PdfImageQuality? imageQuality, float? customDPI, ExportStreamingFormat? streamFormat, XDocument parameters, ExportReportDataOutputParams exportReportDataOutputParams)
			: base(languages, contextItemIDs, leftFeatureId, rightFeatureId, reportId, reportName, imageQuality, customDPI, streamFormat, parameters)
		{
			// Stored as given; only the XElement constructor below calls Validate on the output
			// settings.
			OutputParams = exportReportDataOutputParams;
		}

		/// <summary>
		/// Create an instance of the <see cref="JobAction_ExportReportData"/> class from <see cref="XElement"/>.
		/// </summary>
		public JobAction_ExportReportData(XElement jobActionXElement)
			: base(jobActionXElement)
		{
			// The base constructor has already read the report fields from the same element, so
			// only the export-specific children are parsed here.
			getParametersFromXElement(jobActionXElement, out OutputType outputType, out OutputBinaries outputBinaries, out ExcelExportReportDataOutputParams excelExportReportDataOutputParams, out XmlExportReportDataOutputParams xmlExportReportDataOutputParams);
			OutputParams = new ExportReportDataOutputParams(outputType, outputBinaries, excelExportReportDataOutputParams, xmlExportReportDataOutputParams);

			// Validation runs on the assembled parameters, so a badly formed element makes
			// construction throw rather than producing an unchecked action.
			OutputParams.Validate();
		}

		/// <summary>
		/// Create an <see cref="XElement"/> from the job action.
		/// </summary>
		public override XElement AsXElement()
		{
			// CaptionFormat, FeatureMetadataFormat and OutputXmlSchema become empty elements when
			// their sub-settings are null. The reader parses them only for the matching output
			// type, so the empty elements are never parsed.
			return asXElement(
					new XElement("Languages", Languages.Select(i => new XElement("String", i))),
					new XElement("ContextItemIDs", ContextItemIDs.Select(i => new XElement("Id", i))),
					new XElement("LeftFeatureId", LeftFeatureId),
					new XElement("RightFeatureId", RightFeatureId),
					new XElement("ReportId", ReportId),
					new XElement("ReportName", ReportName),
					new XElement("ImageQuality", ImageQuality.ToString()),
					new XElement("CustomDPI", CustomDPI),
					new XElement("StreamFormat", StreamFormat.ToString()),
					new XElement("Parameters", Parameters?.ToString()),
					new XElement("OutputType", OutputParams.OutputType.ToString()),
					new XElement("OutputBinaries", OutputParams.OutputBinaries.ToString()),
					new XElement("CaptionFormat", OutputParams.ExcelOutputParams?.CaptionFormat.ToString()),
					new XElement("FeatureMetadataFormat", OutputParams.XmlOutputParams?.FeatureMetadataFormat.ToString()),
					new XElement("OutputXmlSchema", OutputParams.XmlOutputParams?.OutputXmlSchema.ToString())
				);
		}

		/// <summary>
		/// Get job action specific parameters from <see cref="XElement"/>.
		/// </summary>
		public static void getParametersFromXElement(XElement jobActionXElement, out OutputType outputType, out OutputBinaries outputBinaries, out ExcelExportReportDataOutputParams excelExportReportDataOutputParams, out XmlExportReportDataOutputParams xmlExportReportDataOutputParams)
		{
			XDocumentUtil.GetStringFromChildElement(jobActionXElement, "OutputType", NullHandling.DoNotAllowNull, out string outputTypeString);
			// Enum.Parse matches names case-sensitively and throws ArgumentException for an
			// unknown name; for example "Excel" gives OutputType.Excel.
			outputType = (OutputType)Enum.Parse(typeof(OutputType), outputTypeString);

			XDocumentUtil.GetStringFromChildElement(jobActionXElement, "OutputBinaries", NullHandling.DoNotAllowNull, out string outputBinariesString);
			outputBinaries = (OutputBinaries)Enum.Parse(typeof(OutputBinaries), outputBinariesString);

			// At most one sub-setting is filled, chosen by the output type. Any other type leaves
			// both null.
			excelExportReportDataOutputParams = null;
			xmlExportReportDataOutputParams = null;

			// Output types without a case here read no further elements.
			switch (outputType)
			{
				case Model.OutputType.Excel:
					// For Excel only the caption format is needed; a missing or unknown value
					// throws.
					XDocumentUtil.GetStringFromChildElement(jobActionXElement, "CaptionFormat", NullHandling.DoNotAllowNull, out string captionFormat);
					CaptionFormat CaptionFormat = (CaptionFormat)Enum.Parse(typeof(CaptionFormat), captionFormat);

					excelExportReportDataOutputParams = new ExcelExportReportDataOutputParams(CaptionFormat);
					break;

				case Model.OutputType.Xml:
					// XML output needs both the feature metadata format and the schema, read as
					// separate children.
					XDocumentUtil.GetStringFromChildElement(jobActionXElement, "FeatureMetadataFormat", NullHandling.DoNotAllowNull, out string featureMetadataFormat);
					FeatureMetadataFormat featureMetadataFormatEnum = (FeatureMetadataFormat)Enum.Parse(typeof(FeatureMetadataFormat), featureMetadataFormat);

					XDocumentUtil.GetStringFromChildElement(jobActionXElement, "OutputXmlSchema", NullHandling.DoNotAllowNull, out string outputXmlSchema);
					OutputXmlSchema OutputXmlSchema = (OutputXmlSchema)Enum.Parse(typeof(OutputXmlSchema), outputXmlSchema);

					xmlExportReportDataOutputParams = new XmlExportReportDataOutputParams(featureMetadataFormatEnum, OutputXmlSchema);
					break;
			}
		}

		/// <summary>
		/// Comparing two export report data job actions parameters.
		/// </summary>
		public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
		{
			// Shared report fields are compared by the base class before the export-specific
			// settings.
			base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

			JobAction_ExportReportData castedOther = other as JobAction_ExportReportData;
			// The settings are compared through their ToString text, with null mapped to an empty
			// string, so two actions that both lack output settings count as equal.
			CompareHelper.ThrowIfValuesAreNotEqual(nameof(OutputParams), OutputParams?.ToString() ?? "", castedOther.OutputParams?.ToString() ?? "");
		}

		/// <summary>
		/// Create an exact clone of the job action.
		/// </summary>
		public override object Clone()
		{
			// The same Languages, ContextItemIDs, Parameters and OutputParams references are
			// passed to the constructor; this method makes no copies of them itself.
			return new JobAction_ExportReportData(
				this.Languages,
				this.ContextItemIDs,
				this.LeftFeatureId,
				this.RightFeatureId,
				this.ReportId,
				this.ReportName,
				this.ImageQuality,
				this.CustomDPI,
				this.StreamFormat,
				this.Parameters,
				this.OutputParams
			);
		}
	}
}
