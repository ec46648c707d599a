/*
 * Holds the settings for a job that runs an AI template on a feature: feature and template ids, a
 * language, an optional logging interval, input item ids given both as a list and as a query
 * document, and the ordering user's id. Both constructors set these once through init, either from
 * direct values or after reading back the XML that AsXElement writes, so both paths get the same
 * null defaults. Validate checks the ids and the interval before use.
 * ThrowExceptionIfNotSameJobAction and Clone let callers compare and copy actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Renraro.Localization;
using Renraro.Model;

namespace Renraro.Jobs
{
    public class JobAction_ExecuteAiTemplate : JobAction_Base
    {
        public override JobActionType ActionType { get { return JobActionType.ExecuteAiTemplate; } }
        
        #region Properties

        public int? FeatureId { get; private set; }
        public int? TemplateId { get; private set; }
        public string Language { get; private set; }
        public int? LogCommandForEveryXStep { get; private set; }
        public IEnumerable<int> InputItemIds { get; private set; }
        public XDocument InputItemIdsFromQuery { get; private set; }
        public string ExecutingOrderedByUserId { get; private set; }

        #endregion // Properties

        #region Constructors
        /// <summary>
        /// Builds the action straight from values; nothing is checked until Validate is called.
        /// </summary>
        public JobAction_ExecuteAiTemplate(int? featureId, int? templateId, string language, int? logCommandForEveryXStep, IEnumerable<int> inputItemIds, XDocument inputItemIdsFromQuery, string executingOrderedByUserId)
        {
            init(featureId, templateId, language, logCommandForEveryXStep, inputItemIds, inputItemIdsFromQuery, executingOrderedByUserId);
        }

        /// <summary>
        /// Rebuilds an action from the XML shape that AsXElement produces.
        /// </summary>
        public JobAction_ExecuteAiTemplate(XElement jobActionXElement)
        {
            int? featureId;
            int? templateId;
            string language;
            int? logCommandForEveryXStep;
            List<int> inputItemIds;
            string inputItemIdsFromQuery;
            string executingOrderedByUserId;
            getParametersFromXElement(jobActionXElement, out featureId, out templateId, out language, out logCommandForEveryXStep, out inputItemIds, out inputItemIdsFromQuery, out executingOrderedByUserId);
            // The query travels as XML text. A null or empty string becomes an empty document.
            // Malformed text makes XDocument.Parse throw, so a bad element fails here during
            // construction rather than later.
            var inputItemIdsAsXDocument = String.IsNullOrEmpty(inputItemIdsFromQuery) ? new XDocument() : XDocument.Parse(inputItemIdsFromQuery);
            init(featureId, templateId, language, logCommandForEveryXStep, inputItemIds, inputItemIdsAsXDocument, executingOrderedByUserId);
        }

        /// <summary>
        /// Shared by both constructors; the parameter named logLineForEveryXStep fills
        /// LogCommandForEveryXStep.
        /// </summary>
        private void init(int? featureId, int? templateId, string language, int? logLineForEveryXStep, IEnumerable<int> inputItemIds, XDocument inputItemIdsFromQuery, string executingOrderedByUserId)
        {
            FeatureId = featureId;
            TemplateId = templateId;
            Language = language;
            LogCommandForEveryXStep = logLineForEveryXStep;
            // Null inputs become empty objects because AsXElement and the comparison enumerate
            // InputItemIds and call ToString on the document; string.Join would throw on a null
            // sequence.
            InputItemIds = inputItemIds ?? new List<int>();
            InputItemIdsFromQuery = inputItemIdsFromQuery ?? new XDocument();
            ExecutingOrderedByUserId = executingOrderedByUserId;
        }

        #endregion // Constructors
        #region Validation

        public override void Validate()
        {
            // Ids must be at least 1: null or 0 throws, 1 passes.
            if (FeatureId == null || FeatureId < 1)
                throw new JobValidationException(LOC.TEXT((LOC.ID)(1282))); // FeatureId must be positive.
            if (TemplateId == null || TemplateId < 1)
                throw new JobValidationException(LOC.TEXT((LOC.ID)(1283))); // TemplateId must be positive.
            // The interval may be left null, but if it is set it must be at least 1, so 0 or -5 is
            // rejected while 1 and 10 pass.
            if (LogCommandForEveryXStep != null)
            {
                if (LogCommandForEveryXStep.Value < 1)
                    throw new JobValidationException(LOC.TEXT((LOC.ID)(1284))); // LogCommandForEveryXStep must be positive, or NULL.
            }
        }

        public override bool DoesProduceResult()
        {
            return false;
        }

        #endregion // Validation

        #region AsXElement, Parameters, Validate

        /// <summary>
        /// The member names become the XML element names in both AsXElement and
        /// getParametersFromXElement. Renaming a member changes the stored format, and XML written
        /// before the rename would no longer be found.
        /// </summary>
        enum ExecuteActionParameterType { FeatyreId, TemplateId, Language, LogCommandForEveryXStep, InputItemIds, InputItemIdsFromQuery, ExecutingOrderedByUserId }
        
        public override XElement AsXElement()
        {
            return asXElement(
                    new XElement($"{ExecuteActionParameterType.FeatyreId}", FeatureId),
                    new XElement($"{ExecuteActionParameterType.TemplateId}", TemplateId),
                    new XElement($"{ExecuteActionParameterType.Language}", Language),
                    new XElement($"{ExecuteActionParameterType.LogCommandForEveryXStep}", LogCommandForEveryXStep),
                    new XElement($"{ExecuteActionParameterType.InputItemIds}", (from i in InputItemIds select new XElement("Id", i))),
                    new XElement($"{ExecuteActionParameterType.InputItemIdsFromQuery}", InputItemIdsFromQuery.ToString()),
                    new XElement($"{ExecuteActionParameterType.ExecutingOrderedByUserId}", ExecutingOrderedByUserId)
                );
        }

        public static void getParametersFromXElement(XElement jobActionXElement, out int? featureId, out int? templateId, out string language, out int? logCommandForEveryXStep, out List<int> inputItemIds, out string inputItemIdsFromQuery, out string executingOrderedByUserId)
        {
            // Feature id, template id and language are read as required; the remaining four allow
            // null.
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.FeatyreId}", NullHandling.DoNotAllowNull, out featureId);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.TemplateId}", NullHandling.DoNotAllowNull, out templateId);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.Language}", NullHandling.DoNotAllowNull, out language);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.LogCommandForEveryXStep}", NullHandling.AllowNull, out logCommandForEveryXStep);
            XDocumentUtil.GetListIntFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.InputItemIds}", NullHandling.AllowNull, out inputItemIds);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.InputItemIdsFromQuery}", NullHandling.AllowNull, out inputItemIdsFromQuery);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.ExecutingOrderedByUserId}", NullHandling.AllowNull, out executingOrderedByUserId);
        }

        #endregion // AsXElement, Parameters, Validate

        #region ThrowIfNotSameJobAction, Clone

        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);

            var otherExecuteAiTemplateAction = other as JobAction_ExecuteAiTemplate;

            CompareHelper.ThrowIfValuesAreNotEqual("FeatureId", FeatureId, otherExecuteAiTemplateAction.FeatureId);
            CompareHelper.ThrowIfValuesAreNotEqual("TemplateId", TemplateId, otherExecuteAiTemplateAction.TemplateId);
            CompareHelper.ThrowIfValuesAreNotEqual("Language", Language, otherExecuteAiTemplateAction.Language);
            CompareHelper.ThrowIfValuesAreNotEqual("LogCommandForEveryXStep", LogCommandForEveryXStep, otherExecuteAiTemplateAction.LogCommandForEveryXStep);
            // Item lists are compared as comma-joined text, so order matters: 3,7 and 7,3 differ.
            // The query document and the ordering user are not part of this comparison.
            CompareHelper.ThrowIfValuesAreNotEqual("InputItemIds", string.Join(",", InputItemIds), string.Join(",", otherExecuteAiTemplateAction.InputItemIds));
        }

        public override object Clone()
        {
            // init stores the references it is given, so the clone shares the same InputItemIds
            // list and query document with the original.
            return new JobAction_ExecuteAiTemplate(FeatureId, TemplateId, Language, LogCommandForEveryXStep, InputItemIds, InputItemIdsFromQuery, ExecutingOrderedByUserId);
        }

        #endregion // ThrowIfNotSameJobAction, Clone
    }

}
