namespace Renraro.Model.ImporterSupplierItems
{
    /// <summary>
    /// How a supplier items import treats items that lack mandatory values.
    /// </summary>
    public enum MandatoryValuesHandling
    {
        RejectItem,
        AllowMissing
    }
}
