/*
 * Describes a license as a read-only set of properties: on/off feature entitlements, numeric
 * limits, and identifying details such as the holder, edition and dates. Callers can only read
 * these values; how they are loaded or checked is left to whatever implements the interface.
 */
using System;

namespace Renraro.Security
{
    public interface ILorviroLicense
    {
        /// <summary>
        /// The bool properties from here through BinaryStorageInTheCloud each expose one on/off
        /// entitlement; the interface has no setters, so only the implementer decides their values.
        /// </summary>
        bool ERPAddInForAX { get; }

        bool ERPAddInForD365BC { get; }

        bool ERPAddInForD365FO { get; }

        bool ERPAddInForNAV { get; }

        bool ERPAddInForSAP { get; }

        bool Release2ERPForAX { get; }

        bool Release2ERPForD365BC { get; }

        bool Release2ERPForD365FO { get; }

        bool Release2ERPForNAV { get; }

        bool SanaConnector { get; }

        bool ShopifyConnector { get; }

        bool UcommerceConnector { get; }

        bool MagentoConnector { get; }

        bool ShopwareConnector { get; }

        bool RenraroAssetPortal { get; }

        bool RenraroAssetPortalUILanguage { get; }

        bool RenraroAssetPortalDocuments { get; }

        bool RenraroAssetPortalAudioVideo { get; }

        bool RenraroSupplierPortal { get; }

        /// <summary>
        /// The int properties from here through NumberOfSuppliers carry counts rather than flags,
        /// and the interface puts no range on them.
        /// </summary>
        int TotalNumberOfActiveRenraroUsers { get; }

        int NumberOfChannels { get; }

        int NumberOfCompanies { get; }

        int NumberOfLanguages { get; }

        int NumberOfRenraroReaders { get; }

        int NumberOfRenraroEditors { get; }

        int NumberOfSuppliers { get; }

        bool Actions { get; }

        bool EnterpriseSecurity { get; }

        bool Logging { get; }

        bool RenraroAPI { get; }

        bool RenraroEcommerceAPI { get; }

        bool PrintPublishing { get; }

        bool TableDesigner { get; }

        bool Deployment { get; }

        bool Scheduling { get; }

        bool BinaryStorageInTheCloud { get; }

        /// <summary>
        /// Separate from TotalNumberOfActiveRenraroUsers; both counts are exposed.
        /// </summary>
        int Users { get; }

        /// <summary>
        /// The identifying strings (ID, LicenseVersion, LicenseHolderName, RenraroEdition) have no
        /// format imposed by this interface.
        /// </summary>
        string ID { get; }

        bool IsValid { get; }

        string LicenseVersion { get; }

        DateTime CreatedDate { get; }

        DateTime ExpirationDate { get; }

        string LicenseHolderName { get; }

        string RenraroEdition { get; }
    }
}
