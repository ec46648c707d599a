namespace Renraro
{
    /// <summary>
    /// How a standard items import runs. FullImport commits; Quick, FullValidate and ZeroValidate
    /// only validate. ImportAll and RecordItemsAsSnapshot are other names of FullImport.
    /// </summary>
    public enum OperatingMode
    {
        FullImport,
        ImportAll = FullImport,
        RecordItemsAsSnapshot = FullImport,
        Quick,
        FullValidate,
        ZeroValidate,
        ImportAllExceptBinaries,
        ImportBaseItemsOnly
    }
}
