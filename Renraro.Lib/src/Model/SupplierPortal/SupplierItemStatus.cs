namespace Renraro.Model.SupplierPortal
{
    /// <summary>
    /// Status of a supplier item on the supplier portal.
    /// </summary>
    public enum SupplierItemStatus
    {
        Draft,
        Submitted,
        Approved,
        Rejected
    }
}
