/*
 * Supplies process-wide default values for the standard-items importer's options, one public
 * static field per option, from command timeout through operating mode. None of the fields is
 * readonly or const, so code anywhere can reassign them, and each assignment changes what every
 * later reader sees.
 */
using Renraro.Model;
using Renraro.ImporterCommon;

namespace Renraro.ImporterStandardItems
{
    public static class StandardItemsImportDefaults
    {
        /// <summary>
        /// Static field initializers run in textual order when the type is first initialized,
        /// before any of these fields is read.
        /// </summary>
        public static int CommandTimeout = 300;
        public static ValidationViolationHandling ValidationViolationHandling = ValidationViolationHandling.RejectWholeItem;
        public static NewItemHandling NewItemHandling = NewItemHandling.GenerateIds;
        public static EmptyCellHandling EmptyCellHandling = EmptyCellHandling.Ignore;
        public static UnknownSelectableValueHandling UnknownSelectableValueHandling = UnknownSelectableValueHandling.AddAsNewChoice;
        public static AmbiguousSelectableValueHandling AmbiguousSelectableValueHandling = AmbiguousSelectableValueHandling.FailIfFromDifferentTables;
        public static MultiValueHandling MultiValueHandling = MultiValueHandling.ReplaceAllValues;
        public static BinaryCantRetrieveHandling BinaryCantRetrieveHandling = BinaryCantRetrieveHandling.ReportAsItemValidationMessage;
        public static AlreadyExistingBinariesHandling AlreadyExistingBinariesHandling = AlreadyExistingBinariesHandling.Replace;
        public static ReadExistingSelectableValuesHandling ReadExistingSelectableValuesHandling = ReadExistingSelectableValuesHandling.FromTablesSpecified;
        public static ImportDateFormat DateFormat = ImportDateFormat.DateTimeWithSeconds;
        /// <summary>
        /// Built once by that initializer rather than on each read.
        /// </summary>
        public static NumberFormatParams NumberFormat = new NumberFormatParams(".", ",");
        public static EmptyDataTableHandling EmptyDataTableHandling = EmptyDataTableHandling.SetAsEmpty;
        public static OperatingMode OperatingMode = OperatingMode.RecordItemsAsSnapshot;
    }
}
