/*
 * Declares the option enums of a standard items import. Aliases share numbers, so once stored they
 * can't be told apart. In NewItemHandling, CreateNew and GenerateIds are 0, IgnoreNew and Update
 * are 1, and ThrowException is 2. In EmptyDataTableHandling, AllowEmpty and SetAsEmpty are 0,
 * AlwaysDoImport is 1 and ThrowException is 2.
 */
namespace Renraro.Model
{
    // Settings of a standard items import. Names in one group with the same value are other names
    // of the same setting.

    public enum NewItemHandling
    {
        CreateNew,
        GenerateIds = CreateNew,
        IgnoreNew,
        Update = IgnoreNew,
        ThrowException
    }

    public enum EmptyCellHandling
    {
        Ignore
    }

    public enum MultiValueHandling
    {
        ReplaceAllValues
    }

    public enum UnknownSelectableValueHandling
    {
        AddAsNewChoice,
        AutoCreate = AddAsNewChoice,
        CreateNew = AddAsNewChoice,
        CreateUnknown = AddAsNewChoice,
        /// <summary>
        /// ShouldBeKnown is 1, since the four other names are all 0.
        /// </summary>
        ShouldBeKnown
    }

    public enum AmbiguousSelectableValueHandling
    {
        FailIfFromDifferentTables
    }

    public enum ValidationViolationHandling
    {
        RejectWholeItem,
        ShouldBeValid,
        Import,
        ImportWithoutValidatingFreeformatFeatures = Import
    }

    public enum BinaryCantRetrieveHandling
    {
        ReportAsItemValidationMessage
    }

    public enum AlreadyExistingBinariesHandling
    {
        Replace
    }

    public enum EmptyDataTableHandling
    {
        AllowEmpty,
        SetAsEmpty = AllowEmpty,
        AlwaysDoImport,
        ThrowException
    }

    public enum ReadExistingSelectableValuesHandling
    {
        FromTablesSpecified
    }
}
