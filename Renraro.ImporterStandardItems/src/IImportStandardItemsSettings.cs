/*
 * Extends ICommonImportSettings with read-only options for base feature name, key column,
 * empty-table handling, operating mode, and date and number formats.
 */
using Renraro.ImporterCommon;
using Renraro.Model;

namespace Renraro.ImporterStandardItems
{
    public interface IImportStandardItemsSettings : ICommonImportSettings
    {
        string BaseFeatureName { get; }
        KeyFeatureColumn KeyFeatureColumn { get; }
        EmptyDataTableHandling EmptyDataTableHandling { get; }
        OperatingMode OperatingMode { get; }
        ImportDateFormat DateFormat { get; }
        NumberFormatParams NumberFormat { get; }
    }
}
