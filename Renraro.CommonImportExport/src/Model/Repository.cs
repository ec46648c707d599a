namespace Lorviro.Api.Queries
{
    /// <summary>
    /// The item repository an import or export works on; CommonLimits keeps limits for these two.
    /// </summary>
    public enum Repository
    {
        Master,
        Supplier
    }
}
