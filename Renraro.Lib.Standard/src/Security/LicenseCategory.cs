namespace Renraro.Security
{
    /// <summary>
    /// Lists the available categories that license options are grouped by
    /// </summary>
    public enum LicenseCategory
    {
        /// <summary>
        /// No category was set
        /// </summary>
        None = 0,
        /// <summary>
        /// Group: Editors
        /// </summary>
        RenraroBasics = 1,
        /// <summary>
        /// Group: Optional Modules
        /// </summary>
        RenraroModules = 2,
        /// <summary>
        /// Group: ERP integrations
        /// </summary>
        ERPModules = 3,
        /// <summary>
        /// Group: Portals
        /// </summary>
        Portals = 4,
        /// <summary>
        /// Group: Supplier portal
        /// </summary>
        SupplierPortal = 5,
        /// <summary>
        /// Group: Content store
        /// </summary>
        ContentStore = 6,
        /// <summary>
        /// Group: Connectors
        /// </summary>
        Connectors = 7,
        /// <summary>
        /// Group: Misc
        /// </summary>
        Legacy = 8
    }
}
