/*
 * Holds the options of a standard items import behind an interface with a cloning method. The
 * class takes every value once, through its constructor, and exposes it through get-only
 * properties, so changing a setting means building a new instance. The clone does this by passing
 * each current value back through the constructor, giving Mappings a new ImportMappings built from
 * the current one. Apart from Mappings, nothing here replaces a null setting with a default.
 */
using Renraro.Model.ImporterCommon;

namespace Renraro.Model.ImporterStandardItems
{
    /// <summary>
    /// Settings of a standard items import. A null setting is one the import fills from its defaults.
    /// </summary>
    public interface IImportStandardItemsSettings
    {
        string BaseFeatureName { get; }
        KeyColumnName KeyColumnName { get; }
        int? HeaderRow { get; }
        int? FirstDataRow { get; }
        ImportMappings Mappings { get; }
        int? CommandTimeout { get; }
        NewItemHandling? NewItemHandling { get; }
        EmptyCellHandling? EmptyCellHandling { get; }
        MultiValueHandling? MultiValueHandling { get; }
        UnknownSelectableValueHandling? UnknownSelectableValueHandling { get; }
        AmbiguousSelectableValueHandling? AmbiguousSelectableValueHandling { get; }
        ValidationViolationHandling? ValidationViolationHandling { get; }
        BinaryCantRetrieveHandling? BinaryCantRetrieveHandling { get; }
        AlreadyExistingBinariesHandling? AlreadyExistingBinariesHandling { get; }
        EmptyDataTableHandling? EmptyDataTableHandling { get; }
        ReadExistingSelectableValuesHandling? ReadExistingSelectableValuesHandling { get; }
        OperatingMode? OperatingMode { get; }
        ImportDateFormat? DateFormat { get; }
        NumberFormatParams NumberFormat { get; }

        /// <summary>
        /// Returns the interface type, so a caller holding only IImportStandardItemsSettings can
        /// copy settings without knowing the concrete class.
        /// </summary>
        IImportStandardItemsSettings CloneAsImportStandardItemsSettings();
    }

    /// <summary>
    /// Read-only settings; values are fixed once constructed.
    /// </summary>
    public class ImportStandardItemsSettings : IImportStandardItemsSettings
    {
        public string BaseFeatureName { get; }
        public KeyColumnName KeyColumnName { get; }
        /// <summary>
        /// Both rows are nullable, and nothing here checks that either is positive or that
        /// FirstDataRow comes after HeaderRow.
        /// </summary>
        public int? HeaderRow { get; }
        public int? FirstDataRow { get; }
        public ImportMappings Mappings { get; }
        /// <summary>
        /// A null value leaves the timeout unset, and no range is enforced here.
        /// </summary>
        public int? CommandTimeout { get; }
        public NewItemHandling? NewItemHandling { get; }
        public EmptyCellHandling? EmptyCellHandling { get; }
        public MultiValueHandling? MultiValueHandling { get; }
        public UnknownSelectableValueHandling? UnknownSelectableValueHandling { get; }
        public AmbiguousSelectableValueHandling? AmbiguousSelectableValueHandling { get; }
        public ValidationViolationHandling? ValidationViolationHandling { get; }
        public BinaryCantRetrieveHandling? BinaryCantRetrieveHandling { get; }
        public AlreadyExistingBinariesHandling? AlreadyExistingBinariesHandling { get; }
        public EmptyDataTableHandling? EmptyDataTableHandling { get; }
        public ReadExistingSelectableValuesHandling? ReadExistingSelectableValuesHandling { get; }
        public OperatingMode? OperatingMode { get; }
        public ImportDateFormat? DateFormat { get; }
        public NumberFormatParams NumberFormat { get; }

        /// <summary>
        /// Parameters are positional. headerRow, firstDataRow and commandTimeout are all int?, so
        /// swapping two of them still compiles and assigns the wrong values. The clone call must
        /// list its arguments in this same order, and a new setting has to be added to both.
        /// </summary>
        public ImportStandardItemsSettings(string baseFeatureName, KeyColumnName keyColumnName, int? headerRow, int? firstDataRow, ImportMappings mappings,
            int? commandTimeout, NewItemHandling? newItemHandling, EmptyCellHandling? emptyCellHandling, MultiValueHandling? multiValueHandling,
            UnknownSelectableValueHandling? unknownSelectableValueHandling, AmbiguousSelectableValueHandling? ambiguousSelectableValueHandling,
            ValidationViolationHandling? validationViolationHandling, BinaryCantRetrieveHandling? binaryCantRetrieveHandling,
            AlreadyExistingBinariesHandling? alreadyExistingBinariesHandling, EmptyDataTableHandling? emptyDataTableHandling,
            ReadExistingSelectableValuesHandling? readExistingSelectableValuesHandling, OperatingMode? operatingMode, ImportDateFormat? dateFormat,
            NumberFormatParams numberFormat)
        {
            BaseFeatureName = baseFeatureName;
            KeyColumnName = keyColumnName;
            HeaderRow = headerRow;
            FirstDataRow = firstDataRow;
            // A null mappings argument becomes an empty ImportMappings, so Mappings is never null
            // on this class and the clone can always hand it to the ImportMappings constructor.
            Mappings = mappings ?? new ImportMappings();
            CommandTimeout = commandTimeout;
            NewItemHandling = newItemHandling;
            EmptyCellHandling = emptyCellHandling;
            MultiValueHandling = multiValueHandling;
            UnknownSelectableValueHandling = unknownSelectableValueHandling;
            AmbiguousSelectableValueHandling = ambiguousSelectableValueHandling;
            ValidationViolationHandling = validationViolationHandling;
            BinaryCantRetrieveHandling = binaryCantRetrieveHandling;
            AlreadyExistingBinariesHandling = alreadyExistingBinariesHandling;
            EmptyDataTableHandling = emptyDataTableHandling;
            ReadExistingSelectableValuesHandling = readExistingSelectableValuesHandling;
            OperatingMode = operatingMode;
            DateFormat = dateFormat;
            // Unlike Mappings, NumberFormat is kept as given and may be null.
            NumberFormat = numberFormat;
        }

        /// <summary>
        /// The mappings list is copied; mappings, key column name and number format are immutable and shared.
        /// </summary>
        public IImportStandardItemsSettings CloneAsImportStandardItemsSettings()
        {
            // Every setting except Mappings is passed through unchanged, nulls included, so the
            // copy leaves exactly the same settings unset as the original.
            return new ImportStandardItemsSettings(BaseFeatureName, KeyColumnName, HeaderRow, FirstDataRow, new ImportMappings(Mappings),
                CommandTimeout, NewItemHandling, EmptyCellHandling, MultiValueHandling, UnknownSelectableValueHandling, AmbiguousSelectableValueHandling,
                ValidationViolationHandling, BinaryCantRetrieveHandling, AlreadyExistingBinariesHandling, EmptyDataTableHandling,
                ReadExistingSelectableValuesHandling, OperatingMode, DateFormat, NumberFormat);
        }
    }
}
