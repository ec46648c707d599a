/*
 * Holds the settings of a native report job action: context items, optional left and right feature
 * ids, a report id and an optional XML parameters document. Instances come from values or from a
 * serialized element, and both paths end in init, which copies the id list and maps a feature id
 * of 0 to null. Validate requires only context items and a report id. AsXElement and
 * getParametersFromXElement form the XML round trip, storing the parameters document as text.
 */
using Renraro.Localization;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Collections;

namespace Renraro.Jobs
{
    /// <summary>
    /// Unlike JobAction_Report, it carries no languages, image quality, DPI or stream format.
    /// </summary>
    public class JobAction_Report_Native : JobAction_Base
    {
        /// <summary>
        /// Shared by AsXElement, getParametersFromXElement and the comparison; AsXElement writes
        /// ContextItemIDs with a literal of the same value.
        /// </summary>
        public const string CHILD_ELEMENT_NAME_CONTEXT_ITEM_IDS = "ContextItemIDs";
        public const string CHILD_ELEMENT_NAME_LEFT_FEATURE_ID = "LeftFeatureId";
        public const string CHILD_ELEMENT_NAME_RIGHT_FEATURE_ID = "RightFeatureId";
        public const string CHILD_ELEMENT_NAME_REPORT_ID = "ReportId";
        public const string CHILD_ELEMENT_NAME_PARAMETERS = "Parameters";

        public override JobActionType ActionType => JobActionType.ReportNative;
        /// <summary>
        /// Declared as IEnumerable but set by init to a List, never to null.
        /// </summary>
        public IEnumerable<int> ContextItemIDs { get; private set; }
        public int? LeftFeatureId { get; private set; }
        public int? RightFeatureId { get; private set; }
        public int? ReportId { get; private set; }
        public XDocument Parameters { get; private set; }

        public JobAction_Report_Native(
                    IEnumerable<int> contextItemIDs,
                    int? leftFeatureId,
                    int? rightFeatureId,
                    int? reportId,
                    XDocument parameters)
        {
            init(
                contextItemIDs,
                leftFeatureId,
                rightFeatureId,
                reportId,
                parameters
            );
        }

        public JobAction_Report_Native(XElement jobActionXElement)
        {
            getParametersFromXElement(
                jobActionXElement,
                out List<int> contextItemIDs,
                out int? leftFeatureId,
                out int? rightFeatureId,
                out int? reportId,
                out XDocument parameters
            );

            init(
                contextItemIDs,
                leftFeatureId,
                rightFeatureId,
                reportId,
                parameters
            );
        }

        private void init(
                IEnumerable<int> contextItemIDs,
                int? leftFeatureId,
                int? rightFeatureId,
                int? reportId,
                XDocument parameters
            )
        {
            // new List copies the input, so the instance does not follow later changes to the
            // caller's sequence; null input gives an empty list.
            ContextItemIDs = contextItemIDs != null ? new List<int>(contextItemIDs) : new List<int>();
            // 0 and null both end up as null; any other id is kept, so 7 stays 7.
            LeftFeatureId = leftFeatureId == 0 ? null : leftFeatureId;
            RightFeatureId = rightFeatureId == 0 ? null : rightFeatureId;
            ReportId = reportId;
            Parameters = parameters;
        }

        public override bool DoesProduceResult()
        {
            return true;
        }

        /// <summary>
        /// Throws a JobValidationException with a localized message for the first missing setting:
        /// context items first, then the report id.
        /// </summary>
        public override void Validate()
        {
            // Any works on the IEnumerable type; an empty list fails the same way as null.
            if (this.ContextItemIDs == null || !this.ContextItemIDs.Any())
                throw new JobValidationException(LOC.TEXT(LOC.ID.REPORT_CONTEXT_DEFINITION_MISSING));

            if (this.ReportId == null)
                throw new JobValidationException(LOC.TEXT(LOC.ID.REPORT_REPORT_DOCUMENT_SELECTION_MISSING));
        }

        /// <summary>
        /// Each context id becomes an Id child. Null feature ids and a null report id give empty
        /// elements, and Parameters is stored as escaped XML text.
        /// </summary>
        public override XElement AsXElement()
        {
            return this.asXElement(
                new XElement("ContextItemIDs",
                    from i in ContextItemIDs
                    select
                        new XElement("Id", i)
                )
                ,
                new XElement(CHILD_ELEMENT_NAME_LEFT_FEATURE_ID, LeftFeatureId),
                new XElement(CHILD_ELEMENT_NAME_RIGHT_FEATURE_ID, RightFeatureId),
                new XElement(CHILD_ELEMENT_NAME_REPORT_ID, ReportId),
                new XElement(CHILD_ELEMENT_NAME_PARAMETERS, Parameters?.ToString())
            );
        }

        /// <summary>
        /// Public static decoder for the five values; context item ids and report id are read with
        /// DoNotAllowNull, the others with AllowNull.
        /// </summary>
        public static void getParametersFromXElement(
                    XElement jobActionXElement,
                    out List<int> contextItemIDs,
                    out int? leftFeatureId,
                    out int? rightFeatureId,
                    out int? reportId,
                    out XDocument parameters
                )
        {
            XDocumentUtil.GetListIntFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_CONTEXT_ITEM_IDS, NullHandling.DoNotAllowNull, out contextItemIDs);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_LEFT_FEATURE_ID, NullHandling.AllowNull, out leftFeatureId);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_RIGHT_FEATURE_ID, NullHandling.AllowNull, out rightFeatureId);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_REPORT_ID, NullHandling.DoNotAllowNull, out reportId);

            string sParameters;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, CHILD_ELEMENT_NAME_PARAMETERS, NullHandling.AllowNull, out sParameters);
            // Missing or empty text means no parameters; otherwise the text must be well-formed
            // XML or XDocument.Parse throws.
            parameters = string.IsNullOrEmpty(sParameters) ? null : XDocument.Parse(sParameters);
        }

        /// <summary>
        /// After the base comparison, compares the five fields, passing each field's element name.
        /// Parameters documents are compared as text, with null treated as an empty string.
        /// </summary>
        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

            JobAction_Report_Native typedOther = other as JobAction_Report_Native;

            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_CONTEXT_ITEM_IDS, this.ContextItemIDs, typedOther.ContextItemIDs);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_LEFT_FEATURE_ID, this.LeftFeatureId, typedOther.LeftFeatureId);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_RIGHT_FEATURE_ID, this.RightFeatureId, typedOther.RightFeatureId);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_REPORT_ID, this.ReportId, typedOther.ReportId);
            CompareHelper.ThrowIfValuesAreNotEqual(CHILD_ELEMENT_NAME_PARAMETERS, this.Parameters?.ToString()??"", typedOther.Parameters?.ToString() ?? "");
        }

        /// <summary>
        /// Rebuilds through the value constructor, so the clone gets its own list while the
        /// Parameters document is shared by reference.
        /// </summary>
        public override object Clone()
        {
            var cloned = new JobAction_Report_Native(
                                this.ContextItemIDs,
                                this.LeftFeatureId,
                                this.RightFeatureId,
                                this.ReportId,
                                this.Parameters
                            );
            return cloned;
        }
    }
}
