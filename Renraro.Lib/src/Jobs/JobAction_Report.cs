/*
 * Holds the settings of a report job action as data that can be built from values or read from its
 * XML element, checked with Validate, written back with AsXElement, compared field by field and
 * cloned. Both constructors go through init, which copies the two lists and turns a feature id of
 * 0 into null, so every instance keeps those rules whatever its source. In the XML round trip the
 * enums are written by name and the Parameters document is written as text, and
 * getParametersFromXElement maps empty text back to null before parsing.
 */
using Renraro.Localization;
using Renraro.Model;
using Renraro.Pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    /// <summary>
    /// ReportId, ImageQuality and StreamFormat are nullable, so an incomplete definition can still
    /// be built and is rejected later by Validate rather than at construction.
    /// </summary>
    public class JobAction_Report : JobAction_Base
    {
        /// <summary>
        /// Element names under the job action element, used by AsXElement,
        /// getParametersFromXElement and the comparison. AsXElement writes Languages and
        /// ContextItemIDs with literal names equal to these values, so a rename must change both
        /// places.
        /// </summary>
        public const string CHILD_ELEMENT_NAME_LANGUAGES = "Languages";
        public const string CHILD_ELEMENT_NAME_CONTEXT_ITEM_IDS = "ContextItemIDs";
        public const string CHILD_ELEMENT_NAME_LEFT_FEATURE_ID = "LeftFeatureId";
        public const string CHILD_ELEMENT_NAME_RIGHT_FEATURE_ID = "RightFeatureId";
        public const string CHILD_ELEMENT_NAME_REPORT_ID = "ReportId";
        public const string CHILD_ELEMENT_NAME_REPORT_NAME = "ReportName";
        public const string CHILD_ELEMENT_NAME_IMAGE_QUALITY = "ImageQuality";
        public const string CHILD_ELEMENT_NAME_CUSTOM_DPI = "CustomDPI";
        public const string CHILD_ELEMENT_NAME_STREAM_FORMAT = "StreamFormat";
        public const string CHILD_ELEMENT_NAME_PARAMETERS= "Parameters";

        public override JobActionType ActionType => JobActionType.Report;
        /// <summary>
        /// Never null after construction, because init puts an empty list in place of null input.
        /// </summary>
        public List<string> Languages { get; private set; }
        public List<int> ContextItemIDs { get; private set; }
        /// <summary>
        /// Holds null rather than 0, because init maps 0 to null.
        /// </summary>
        public int? LeftFeatureId { get; private set; }
        public int? RightFeatureId { get; private set; }
        public int? ReportId { get; private set; }
        public string ReportName { get; private set; }
        public PdfImageQuality? ImageQuality { get; private set; }
        /// <summary>
        /// Validate requires it only when ImageQuality is Custom; with any other quality it is
        /// stored and written but not checked.
        /// </summary>
        public float? CustomDPI { get; private set; }
        public ExportStreamingFormat? StreamFormat { get; private set; }
        /// <summary>
        /// Written as the document's XML text inside the Parameters element and parsed again on
        /// load.
        /// </summary>
        public XDocument Parameters { get; private set; }

        /// <summary>
        /// Accepts any sequences; init copies them, so later changes to the caller's collections do
        /// not reach this instance.
        /// </summary>
        public JobAction_Report(
                    IEnumerable<string> languages,
                    IEnumerable<int> contextItemIDs,
                    int? leftFeatureId,
                    int? rightFeatureId,
                    int? reportId,
                    string reportName,
                    PdfImageQuality? imageQuality,
                    float? customDPI,
                    ExportStreamingFormat? streamFormat,
                    XDocument parameters)
        {
            init(
                languages,
                contextItemIDs,
                leftFeatureId,
                rightFeatureId,
                reportId,
                reportName,
                imageQuality,
                customDPI,
                streamFormat,
                parameters
            );
        }

        /// <summary>
        /// Decodes every field from the element first and then applies the same init rules as the
        /// value constructor; parse errors from getParametersFromXElement pass out of the
        /// constructor.
        /// </summary>
        public JobAction_Report(XElement jobActionXElement)
        {
            getParametersFromXElement(
                jobActionXElement,
                out List<string> languages,
                out List<int> contextItemIDs,
                out int? leftFeatureId,
                out int? rightFeatureId,
                out int? reportId,
                out string reportName,
                out PdfImageQuality? imageQuality,
                out float? customDPI,
                out ExportStreamingFormat? streamFormat,
                out XDocument parameters
            );

            init(
                languages,
                contextItemIDs,
                leftFeatureId,
                rightFeatureId,
                reportId,
                reportName,
                imageQuality,
                customDPI,
                streamFormat,
                parameters
            );
        }

        private void init(
                IEnumerable<string> languages,
                IEnumerable<int> contextItemIDs,
                int? leftFeatureId,
                int? rightFeatureId,
                int? reportId,
                string reportName,
                PdfImageQuality? imageQuality,
                float? customDPI,
                ExportStreamingFormat? streamFormat,
                XDocument parameters
            )
        {
            // Copying into new lists detaches the instance from the caller's collections, and null
            // becomes an empty list, so Validate sees a count of 0.
            Languages = languages != null ? new List<string>(languages) : new List<string>();
            ContextItemIDs = contextItemIDs != null ? new List<int>(contextItemIDs) : new List<int>();
            // Nullable comparison with 0: 0 becomes null, null stays null because null == 0 is
            // false, and 5 stays 5.
            LeftFeatureId = leftFeatureId == 0 ? null : leftFeatureId;
            RightFeatureId = rightFeatureId == 0 ? null : rightFeatureId;   
            // The remaining values are stored as given; ReportName may be null and Parameters
            // keeps the same XDocument reference.
            ReportId = reportId;
            ReportName = reportName;
            ImageQuality = imageQuality;
            CustomDPI = customDPI;
            StreamFormat = streamFormat;
            Parameters = parameters;
        }

        public override bool DoesProduceResult()
        {
            return true;
        }

        /// <summary>
        /// Checks the required settings in a fixed order and throws a JobValidationException with a
        /// localized message for the first one that is missing. A definition that lacks both
        /// languages and a report id therefore reports only the languages.
        /// </summary>
        public override void Validate()
        {
            if (this.Languages == null || Languages.Count==0)
                throw new JobValidationException(LOC.TEXT(LOC.ID.REPORT_LANGUAGES_DEFINITION_MISSING));

            if (this.ContextItemIDs == null || this.ContextItemIDs.Count == 0)
                throw new JobValidationException(LOC.TEXT(LOC.ID.REPORT_CONTEXT_DEFINITION_MISSING));

            if (this.ReportId == null)
                throw new JobValidationException(LOC.TEXT(LOC.ID.REPORT_REPORT_DOCUMENT_SELECTION_MISSING));

            if (this.ImageQuality == null)
                throw new JobValidationException(LOC.TEXT(LOC.ID.REPORT_PDF_DEFINITION_MISSING));

            // ImageQuality is non-null here because the previous check would have thrown. Custom
            // with CustomDPI null fails, while any other quality with CustomDPI null passes.
            if(this.ImageQuality.Value == PdfImageQuality.Custom)
            {
                if(this.CustomDPI == null)
                    throw new JobValidationException(LOC.TEXT(LOC.ID.REPORT_CUSTOM_DPI_DEFINITION_MISSING));
            }

            if (this.StreamFormat == null)
                throw new JobValidationException(LOC.TEXT(LOC.ID.REPORT_STREAM_FORMAT_DEFINITION_MISSING));

        }

        /// <summary>
        /// Builds the element through the base asXElement helper, with one child per field. Null
        /// ids and a null name give empty elements. ToString on a null ImageQuality or StreamFormat
        /// yields empty text, which getParametersFromXElement reads back as null.
        /// </summary>
        public override XElement AsXElement()
        {
            return this.asXElement(
                new XElement("Languages",
                    from i in Languages
                    select
                        new XElement("String", i)
                )
                ,
                new XElement("ContextItemIDs",
                    from i in ContextItemIDs
                    select
                        new XElement("Id", i)
                )
                ,
                new XElement(CHILD_ELEMENT_NAME_LEFT_FEATURE_ID, LeftFeatureId),
                new XElement(CHILD_ELEMENT_NAME_RIGHT_FEATURE_ID, RightFeatureId),
                new XElement(CHILD_ELEMENT_NAME_REPORT_ID, ReportId),
                new XElement(CHILD_ELEMENT_NAME_REPORT_NAME, ReportName),
                new XElement(CHILD_ELEMENT_NAME_IMAGE_QUALITY, ImageQuality.ToString()),
                new XElement(CHILD_ELEMENT_NAME_CUSTOM_DPI, CustomDPI),
                new XElement(CHILD_ELEMENT_NAME_STREAM_FORMAT, StreamFormat.ToString()),
                new XElement(CHILD_ELEMENT_NAME_PARAMETERS, Parameters?.ToString())
            );
        }

        /// <summary>
        /// Public and static, so an element can be decoded without building an instance. Languages,
        /// ContextItemIDs and ReportId are read with DoNotAllowNull and the other fields with
        /// AllowNull.
        /// </summary>
        public static void getParametersFromXElement(
                    XElement jobActionXElement,
                    out List<string> languages,
                    out List<int> contextItemIDs,
                    out int? leftFeatureId,
                    out int? rightFeatureId,
                    out int? reportId,
                    out string reportName,
                    out PdfImageQuality? imageQuality,
                    out float? customDPI,
                    out ExportStreamingFormat? streamFormat,
                    out XDocument parameters
                )
        {
            XDocumentUtil.GetListStringFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_LANGUAGES, NullHandling.DoNotAllowNull, out languages);
            XDocumentUtil.GetListIntFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_CONTEXT_ITEM_IDS, NullHandling.DoNotAllowNull, out contextItemIDs);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_LEFT_FEATURE_ID, NullHandling.AllowNull, out leftFeatureId);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_RIGHT_FEATURE_ID, NullHandling.AllowNull, out rightFeatureId);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_REPORT_ID, NullHandling.DoNotAllowNull, out reportId);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_REPORT_NAME, NullHandling.AllowNull, out reportName);

            string sImageQuality, sStreamFormat, sParameters;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_IMAGE_QUALITY, NullHandling.AllowNull, out sImageQuality);
            // Missing or empty text means no quality. Otherwise Enum.Parse converts the name
            // written by AsXElement and throws for a name that PdfImageQuality does not define.
            imageQuality = string.IsNullOrEmpty(sImageQuality) ? (PdfImageQuality?)null : (PdfImageQuality)Enum.Parse(typeof(PdfImageQuality), sImageQuality);

            XDocumentUtil.GetFloatFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_CUSTOM_DPI, NullHandling.AllowNull, out customDPI);

            XDocumentUtil.GetStringFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_STREAM_FORMAT, NullHandling.AllowNull, out sStreamFormat);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_PARAMETERS, NullHandling.AllowNull, out sParameters);
            // Non-empty text must be well-formed XML or XDocument.Parse throws. Because it is
            // parsed before StreamFormat, a bad document is reported ahead of a bad stream format.
            parameters = string.IsNullOrEmpty(sParameters) ? null : XDocument.Parse(sParameters);
            streamFormat = string.IsNullOrEmpty(sStreamFormat) ? (ExportStreamingFormat?)null : (ExportStreamingFormat)Enum.Parse(typeof(ExportStreamingFormat), sStreamFormat);
        }

        /// <summary>
        /// Runs the base comparison first, then compares every field in declaration order, passing
        /// each field's element name.
        /// </summary>
        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

            JobAction_Report typedOther = other as JobAction_Report;

            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_LANGUAGES, this.Languages, typedOther.Languages);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_CONTEXT_ITEM_IDS, this.ContextItemIDs, typedOther.ContextItemIDs);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_LEFT_FEATURE_ID, this.LeftFeatureId, typedOther.LeftFeatureId);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_RIGHT_FEATURE_ID, this.RightFeatureId, typedOther.RightFeatureId);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_REPORT_ID, this.ReportId, typedOther.ReportId);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_REPORT_NAME, this.ReportName, typedOther.ReportName);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_IMAGE_QUALITY, this.ImageQuality, typedOther.ImageQuality);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_CUSTOM_DPI, this.CustomDPI, typedOther.CustomDPI);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_STREAM_FORMAT, this.StreamFormat, typedOther.StreamFormat);
            // Documents are compared by their XML text, and a missing document counts as an empty
            // string, so two null documents match.
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_PARAMETERS, this.Parameters?.ToString()??"", typedOther.Parameters?.ToString()??"");
        }

        /// <summary>
        /// Goes through the value constructor, so init gives the clone its own lists and the same
        /// feature-id rules. The Parameters XDocument is passed by reference and is shared with the
        /// clone.
        /// </summary>
        public override object Clone()
        {
            var cloned = new JobAction_Report(
                                this.Languages,
                                this.ContextItemIDs,
                                this.LeftFeatureId,
                                this.RightFeatureId,
                                this.ReportId,
                                this.ReportName,
                                this.ImageQuality,
                                this.CustomDPI,
                                this.StreamFormat,
                                this.Parameters
                            );
            return cloned;
        }
    }
}
