using System;
namespace Renraro.Security
{
    /// <summary>
    /// String representation of all the different license options that exist.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// No license was set
        /// </summary>
        None = 0,
        /// <summary>
        /// Option for Portals
        /// </summary>
        UnlimitedReaders = 1,
        /// <summary>
        /// Option for Portals - not used anymore
        /// </summary>
        NumberOfRenraroReaders = 2,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedEditors = 3,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        NumberOfRenraroEditors = 4,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        NumberOfAdmins = 5,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedAdmins = 6,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        NumberOfLanguages = 7,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedLanguages = 8,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        NumberOfChannels = 9,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedChannels = 10,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        NumberOfCompanies = 11,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        UnlimitedCompanies = 12,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        NumberOfItems = 13,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        UnlimitedItems = 14,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        NumberOfSkus = 15,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedSkus = 16,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        NumberOfFeatures = 17,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedFeatures = 18,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        NumberOfDashboardWidgets = 19,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedDashboardWidgets = 20,
        /// <summary>
        /// Option for Renraro Cloud Hosted environments
        /// </summary>
        AssetStorage = 21,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedAssetStorage = 22,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        RenraroAPI = 23,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ActionMapping = 24,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        RenraroEcommerceAPI = 25,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        PrintPublishing = 26,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        TableDesigner = 27,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        FeatureDataSecurity = 28,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        Logging = 29,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        Deployment = 30,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        Scheduling = 31,
        /// <summary>
        /// Option for Renraro - previously used by Portal to read all data including Binaries from Database of Renraro
        /// </summary>
        BinaryStorageInTheCloud = 32,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ItemVersioning = 33,


        /// <summary>
        /// Option for Renraro
        /// </summary>
        ItemCreator = 34,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ItemTriggers = 35,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        FilteredValues = 36,
        
        /// <summary>
        /// Option for Renraro. The numeric values are the stored identity of each license option,
        /// so existing entries must keep their numbers. Retired options such as NumberOfReaders or
        /// Users stay listed rather than being removed or renumbered, so their values are never
        /// reused for something else. New options go at the end with the next free number, which
        /// here would be 68. The enum names also follow the option names, so renaming a member
        /// changes its string form too. Some names differ from the matching ILorviroLicense members:
        /// ActionMapping maps to Actions, AssetStorage maps to AssetStorageGB, and the
        /// DashboardWidgets options map to the Dashbord spelled properties. Keep that mapping in
        /// mind when searching for uses.
        /// </summary>
        LegacyImport = 37,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        SanaConnector = 38,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ShopifyConnector = 39,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UcommerceConnector = 40,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        MagentoConnector = 41,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        BigCommerceConnector = 42,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        RenraroAssetPortal = 43,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        RenraroAssetPortalUILanguage = 44,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        RenraroAssetPortalDocuments = 45,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        RenraroAssetPortalAudioVideo = 46,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        RenraroSupplierPortal = 47,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        NumberOfSuppliers = 48,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedSuppliers = 49,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        NumberOfSupplierItems = 50,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedSupplierItems = 51,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ContentStoreTenantId = 52,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ContentStoreTenantDomain = 53,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        NumberOfContentStores = 54,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        UnlimitedContentStores = 55,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ERPAddInForSAP = 56,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ERPAddInForNAV = 57,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ERPAddInForAX = 58,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ERPAddInForD365FO = 59,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ERPAddInForD365BC = 60,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        Release2ERPForNAV = 61,
        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        Release2ERPForAX = 62,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        Release2ERPForD365FO = 63,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        Release2ERPForD365BC = 64,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        ERPAddInForSAPB1 = 65,
        /// <summary>
        /// Option for Renraro
        /// </summary>
        Release2ERPForSAPB1 = 66,

        /// <summary>
        /// Option for Renraro - not used anymore
        /// </summary>
        Users = 67,
    }
}
