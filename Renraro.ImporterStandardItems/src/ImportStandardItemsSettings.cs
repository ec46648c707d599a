/*
 * Concrete settings type that adds the standard-items options to CommonImportSettings as get-only
 * auto-properties, which together satisfy IImportStandardItemsSettings.
 */
using Renraro.ImporterCommon;
using Renraro.Model;

namespace Renraro.ImporterStandardItems
{
    public class ImportStandardItemsSettings : CommonImportSettings, IImportStandardItemsSettings
    {
        public string BaseFeatureName { get; }
        public KeyFeatureColumn KeyFeatureColumn { get; }
        public EmptyDataTableHandling EmptyDataTableHandling { get; }
        public OperatingMode OperatingMode { get; }
        public ImportDateFormat DateFormat { get; }
        public NumberFormatParams NumberFormat { get; }
    }
}
