/*
 * Describes a job that runs one action, identified by number, over input items given as an
 * explicit id list, as query XML, or both. It also carries an optional logging interval and the id
 * of the user who ordered it. Both constructors end in init, which replaces a null id list or
 * query with empty ones, so later code can enumerate and stringify them without null checks.
 * AsXElement writes each value as a child element named after an ExecuteActionParameterType
 * member. getParametersFromXElement reads the same names back, and the XML constructor then turns
 * the query text into an XDocument.
 */
using Renraro.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class JobAction_ExecuteAction : JobAction_Base
    {
        public override JobActionType ActionType => JobActionType.ExecuteAction;

        /// <summary>
        /// Member names are used verbatim as XML element names for both writing and reading.
        /// Renaming one changes the stored format and stops elements written under the old name
        /// from being read.
        /// </summary>
        private enum ExecuteActionParameterType
        {
            ActionId,
            LogCommandForEveryXStep,
            InputItemIds,
            InputItemIdsFromQuery,
            ExecutingOrderedByUserId,
        }
        //Required Parameter
        public int? ActionId { get; private set; }
        public int? LogCommandForEveryXStep { get; private set; }
        public IEnumerable<int> InputItemIds { get; private set; }
        public XDocument InputItemIdsFromQuery { get; private set; }
        public string ExecutingOrderedByUserId { get; private set; }

        public JobAction_ExecuteAction(int? actionId, int? logCommandForEveryXStep, IEnumerable<int> inputItemIds, XDocument inputItemIdsFromQuery, string executingOrderedByUserId)
        {
            init(actionId, logCommandForEveryXStep, inputItemIds, inputItemIdsFromQuery, executingOrderedByUserId);
        }

        public JobAction_ExecuteAction(XElement jobActionXElement)
        {
            getParametersFromXElement(jobActionXElement, out var actionId, out var logCommandForEveryXStep, out var inputItemIds, out var inputItemIdsFromQuery, out var executingOrderedByUserId);

            // An empty XDocument is written as an empty string by AsXElement. This check turns
            // that back into an empty XDocument, because XDocument.Parse would throw on empty
            // text.
            var inputItemIdsFromQueryAsXDoc = string.IsNullOrEmpty(inputItemIdsFromQuery) ? new XDocument() : XDocument.Parse(inputItemIdsFromQuery);

            init(actionId, logCommandForEveryXStep, inputItemIds, inputItemIdsFromQueryAsXDoc, executingOrderedByUserId);
        }

        void init(int? actionId, int? logLineForEveryXStep, IEnumerable<int> inputItemIds, XDocument inputItemIdsFromQuery, string executingOrderedByUserId)
        {
            ActionId = actionId;
            LogCommandForEveryXStep = logLineForEveryXStep;
            // With these defaults, AsXElement can call Select and ToString on InputItemIds and
            // InputItemIdsFromQuery even when the caller passed null.
            InputItemIds = inputItemIds ?? new List<int>();
            InputItemIdsFromQuery = inputItemIdsFromQuery ?? new XDocument();
            ExecutingOrderedByUserId = executingOrderedByUserId;
        }

        public override void Validate()
        {
            // ActionId must be set and at least 1. LogCommandForEveryXStep may be absent, but when
            // given, 0 or a negative value is rejected.
            if (ActionId == null || ActionId < 1)
            {
                throw new JobValidationException(LOC.TEXT(LOC.ID.JOB_NEED_ACTION_ACTION_ID));
            }

            if (LogCommandForEveryXStep != null && LogCommandForEveryXStep < 1)
            {
                throw new JobValidationException(LOC.TEXT(LOC.ID.JOB_MUST_HAVE_A_VALUE_LARGER_THAN_OR_EQUAL_TO_ONE));
            }
        }

        public override bool DoesProduceResult()
        {
            return true;
        }

        public override XElement AsXElement()
        {
            // Null values such as an unset ActionId or LogCommandForEveryXStep produce empty child
            // elements, so all five children are always present.
            return asXElement(
                new XElement($"{ExecuteActionParameterType.ActionId}", ActionId),
                new XElement($"{ExecuteActionParameterType.LogCommandForEveryXStep}", LogCommandForEveryXStep),
                new XElement($"{ExecuteActionParameterType.InputItemIds}", InputItemIds.Select(i => new XElement("Id", i))),
                new XElement($"{ExecuteActionParameterType.InputItemIdsFromQuery}", InputItemIdsFromQuery.ToString()),
                new XElement($"{ExecuteActionParameterType.ExecutingOrderedByUserId}", ExecutingOrderedByUserId)
            );
        }

        public static void getParametersFromXElement(XElement jobActionXElement, out int? actionId, out int? logCommandForEveryXStep, out List<int> inputItemIds, out string inputItemIdsFromQuery, out string executingOrderedByUserId)
        {
            // Only ActionId is read with DoNotAllowNull; the other four children are read with
            // AllowNull.
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.ActionId}", NullHandling.DoNotAllowNull, out actionId);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.LogCommandForEveryXStep}", NullHandling.AllowNull, out logCommandForEveryXStep);
            XDocumentUtil.GetListIntFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.InputItemIds}", NullHandling.AllowNull, out inputItemIds);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.InputItemIdsFromQuery}", NullHandling.AllowNull, out inputItemIdsFromQuery);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, $"{ExecuteActionParameterType.ExecutingOrderedByUserId}", NullHandling.AllowNull, out executingOrderedByUserId);
        }

        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);
            var j = other as JobAction_ExecuteAction;
            CompareHelper.ThrowIfValuesAreNotEqual("ActionId", ActionId, j.ActionId);
            CompareHelper.ThrowIfValuesAreNotEqual("LogCommandForEveryXStep", LogCommandForEveryXStep, j.LogCommandForEveryXStep);
            // Item ids are compared as comma-joined text, so order matters: [1, 2] and [2, 1] give
            // "1,2" and "2,1" and count as different. InputItemIdsFromQuery and
            // ExecutingOrderedByUserId are not compared.
            CompareHelper.ThrowIfValuesAreNotEqual("InputItemIds", string.Join(",", InputItemIds), string.Join(",", j.InputItemIds));
        }

        public override object Clone()
        {
            // The copy shares the same InputItemIds sequence and query XDocument instances rather
            // than copies of them.
            return new JobAction_ExecuteAction(ActionId, LogCommandForEveryXStep, InputItemIds, InputItemIdsFromQuery, ExecutingOrderedByUserId);
        }
    }
}
