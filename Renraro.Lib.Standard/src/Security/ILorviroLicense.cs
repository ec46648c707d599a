namespace Renraro.Security
{
    /// <summary>
    /// Interface for access to all lisence information. This information exist once per certificate.
    /// </summary>
    public interface ILorviroLicense
    {
        #region IERPAddIns

        /// <summary>
        /// True if ERP add-in for AX is enabled. This license is deprecated.
        /// </summary>
        bool ERPAddInForAX { get; }
        /// <summary>
        /// True if ERP add-in for D365 BC is enabled.
        /// </summary>
        bool ERPAddInForD365BC { get; }
        /// <summary>
        /// True if ERP add-in for D365 FO is enabled.
        /// </summary>
        bool ERPAddInForD365FO { get; }
        /// <summary>
        /// True if ERP add-in for NAV is enabled.
        /// </summary>
        bool ERPAddInForNAV { get; }
        /// <summary>
        /// ERP add-in for SAP is enabled.
        /// </summary>
        bool ERPAddInForSAP { get; }
     
        /// <summary>
        /// True if Release2ERP for AX is enabled. This license is deprecated.
        /// </summary>
        bool Release2ERPForAX { get; }
        /// <summary>
        /// True if Release2ERP for D365 BC is enabled.
        /// </summary>
        bool Release2ERPForD365BC { get; }
        /// <summary>
        /// True if Release2ERP for D365 FO is enabled.
        /// </summary>
        bool Release2ERPForD365FO { get; }
        /// <summary>
        /// True if Release2ERP for NAV is enabled.
        /// </summary>
        bool Release2ERPForNAV { get; }

        /// <summary>
        /// True if ERP add-in for SAP Business One is enabled. 
        /// </summary>
        bool ERPAddInForSAPB1 { get; }

        /// <summary>
        /// True if Release2ERP for SAP Business One is enabled.
        /// </summary>
        bool Release2ERPForSAPB1 { get; }

        #endregion

        #region IConnectors

        /// <summary>
        /// True if the Sana Connector is available
        /// </summary>
        bool SanaConnector { get; }

        /// <summary>
        /// True if the Shopify Connector is available
        /// </summary>
        bool ShopifyConnector { get; }

        /// <summary>
        /// True if the Ucommerce Connector is available
        /// </summary>
        bool UcommerceConnector { get; }

        /// <summary>
        /// True if the Magento Connector is available
        /// </summary>
        bool MagentoConnector { get; }

        /// <summary>
        /// True if the BigCommerce Connector is available
        /// </summary>
        bool BigCommerceConnector { get; }

        #endregion

        #region IRenraroportals

        /// <summary>
        /// True if the basic Asset Portal is available
        /// </summary>
        bool RenraroAssetPortal { get; }

        /// <summary>
        /// True if the user interface language can be changed in Asset Portal
        /// </summary>
        bool RenraroAssetPortalUILanguage { get; }
        /// <summary>
        /// True if documents can be uploaded in Asset Portal
        /// </summary>
        bool RenraroAssetPortalDocuments { get; }
        /// <summary>
        /// True if audio/video files can be uploaded in Asset Portal
        /// </summary>
        bool RenraroAssetPortalAudioVideo { get; }
        /// <summary>
        /// True if the Supplier Portal is available
        /// </summary>
        bool RenraroSupplierPortal { get; }

        #endregion

        #region ISupplierPortal

        /// <summary>
        /// The number of Suppliers allowed in the Supplier Portal
        /// </summary>
        int NumberOfSuppliers { get; }
        /// <summary>
        /// True if all the Suppliers are allowed
        /// </summary>
        bool UnlimitedSuppliers { get; }
        /// <summary>
        /// The number of Supplier Items allowed in the Supplier Portal
        /// </summary>
        int NumberOfSupplierItems { get; }
        /// <summary>
        /// True if all the Supplier Items are allowed
        /// </summary>
        bool UnlimitedSupplierItems { get; }

        #endregion

        #region IContentStore

        /// <summary>
        /// The ID of the content store tenant. This license is deprecated.
        /// </summary>
        System.Guid? ContentStoreTenantId { get; }
        /// <summary>
        /// The domain of the content store tenant. This license is deprecated.
        /// </summary>
        string ContentStoreTenantDomain { get; }
        /// <summary>
        /// The number of content stories allowed in the system. This license is deprecated.
        /// </summary>
        int NumberOfContentStores { get; }
        /// <summary>
        /// True if all the content stories are allowed. This license is deprecated.
        /// </summary>
        bool UnlimitedContentStores { get; }

        #endregion

        #region IRenrarolicense

        /// <summary>
        /// Number of all the active Renraro users combined (admins, editors and readers). This license is deprecated.
        /// </summary>
        int TotalNumberOfActiveRenraroUsers { get; }
        /// <summary>
        /// The number of channels allowed in the system
        /// </summary>
        int NumberOfChannels { get; }
        /// <summary>
        /// True if all the channels are allowed
        /// </summary>
        bool UnlimitedChannels { get; }
        /// <summary>
        /// The number of languages allowed in the system
        /// </summary>
        int NumberOfLanguages { get; }
        /// <summary>
        /// True if all the languages are allowed
        /// </summary>
        bool UnlimitedLanguages { get; }
        /// <summary>
        /// The number of active users who can read. This license is deprecated.
        /// </summary>
        int NumberOfRenraroReaders { get; }
        /// <summary>
        /// True if all active users can read. This license is deprecated.
        /// </summary>
        bool UnlimitedReaders { get; }
        /// <summary>
        /// The number of active users who can edit
        /// </summary>
        int NumberOfRenraroEditors { get; }
        /// <summary>
        /// True if all active users can edit
        /// </summary>
        bool UnlimitedEditors { get; }
        /// <summary>
        /// The number of active users who are administrators
        /// </summary>
        int NumberOfAdmins { get; }
        /// <summary>
        /// True if all active users are administrators
        /// </summary>
        bool UnlimitedAdmins { get; }
        /// <summary>
        /// The number of SKUs is allowed
        /// </summary>
        int NumberOfSkus { get; }
        /// <summary>
        /// True if all SKUs are allowed
        /// </summary>
        bool UnlimitedSkus { get; }
        /// <summary>
        /// The number of Features is allowed
        /// </summary>
        int NumberOfFeatures { get; }
        /// <summary>
        /// True if all Features are allowed
        /// </summary>
        bool UnlimitedFeatures { get; }
        /// <summary>
        /// The number of Dashboard Widgets is allowed. This license is deprecated.
        /// </summary>
        int NumberOfDashbordWidgets { get; }
        /// <summary>
        /// True if all Dashboard Widgets are allowed. This license is deprecated.
        /// </summary>
        bool UnlimitedDashbordWidgets { get; }
        /// <summary>
        /// True if actions mapping are available
        /// </summary>
        bool Actions { get; }
        /// <summary>
        /// True feature-level data security is available
        /// </summary>
        bool FeatureDataSecurity { get; }
        /// <summary>
        /// True if logging for actions is available
        /// </summary>
        bool Logging { get; }
        /// <summary>
        /// True if Renraro API is available
        /// </summary>
        bool RenraroAPI { get; }
        /// <summary>
        /// True if the E-commerce API is avaialable
        /// </summary>
        bool RenraroEcommerceAPI { get; }
        /// <summary>
        /// True if the ability to define output templates is available
        /// </summary>
        bool PrintPublishing { get; }
        /// <summary>
        /// True if the ability to create <see cref="Renraro.Models.TableDesign"/> is available
        /// </summary>
        bool TableDesigner { get; }
        /// <summary>
        /// True if the deployment feature is available
        /// </summary>
        bool Deployment { get; }
        /// <summary>
        /// True if the scheduling is available
        /// </summary>
        bool Scheduling { get; }
        /// <summary>
        /// True if you need to store read your data from a database hosted by Renraro for use in an external portal. This license is deprecated.
        /// </summary>
        bool BinaryStorageInTheCloud { get; }
        /// <summary>
        /// The number of GB that are allowed for storing assets (only relevant for cloud-hosted instances)
        /// </summary>
        int AssetStorageGB { get; }
        
        /// <summary>
        /// True if the item creator is allowed
        /// </summary>
        bool ItemCreator { get; }

        /// <summary>
        /// True if the item triggers are allowed
        /// </summary>
        bool ItemTriggers { get; }

        /// <summary>
        /// True if the filtered values are allowed
        /// </summary>
        bool FilteredValues { get; }

        /// <summary>
        /// True if the item versioning is allowed
        /// </summary>
        bool ItemVersioning { get; }

        /// <summary>
        /// True if legacy import is allowed
        /// </summary>
        bool LegacyImport { get; }
        #endregion

        #region ICertificate

        /// <summary>
        /// The unique ID of the certificate
        /// </summary>
        string ID { get; }
        /// <summary>
        /// Indicates if the certificate is valid. A certificate is not valid if 'ValidFrom' or 'ValidTo' is invalid.
        /// </summary>
        bool IsValid { get; }
        /// <summary>
        /// The version of the LorviroLicense, independent of the version of the Renraro system
        /// </summary>
        string LicenseVersion { get; }
        /// <summary>
        /// The name of the license holder.
        /// </summary>
        string LicenseHolderName { get; }
        /// <summary>
        /// The edition of Renraro that the license is for
        /// </summary>
        string RenraroEdition { get; }
        /// <summary>
        /// The minimum Renraro version that the license is for
        /// </summary>
        string MinimumRenraroVersion { get; }
        /// <summary>
        /// The maximum Renraro version that the license is for
        /// </summary>
        string MaximumRenraroVersion { get; }
        /// <summary>
        /// The date and time that the certificate was created.
        /// </summary>
        System.DateTime CreatedDate { get; }
        /// <summary>
        /// The date and time that the certificate will expire.
        /// </summary>
        System.DateTime ExpirationDate { get; }
        /// <summary>
        /// The date and time from when the certificate is valid
        /// </summary>
        System.DateTime ValidFrom { get; }
        /// <summary>
        /// The date and time to when the certificate is valid
        /// </summary>
        System.DateTime ValidTo { get; }
        /// <summary>
        /// The Renraro system will continue working for a couple of days after the certificate has expired, i.e. the number of days in the grace period
        /// </summary>
        int GracePeriodInDays { get; }

        #endregion
    }
}
