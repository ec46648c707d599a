/*
 * Exposes the entitlements of a license certificate as typed, read-only properties. Each getter
 * looks up one LicenseType key through the inherited GetFeatureValueOrDefault and falls back to a
 * fixed default when the license carries no value for that key. The Category and DisplayName
 * attributes group the properties by feature area for a property grid. The class stores nothing
 * itself, so every read goes back to the feature data held by the base LicenseCertificate. Numeric
 * limits mostly come paired with separate Unlimited flags. Callers have to read both, because
 * nothing here reconciles them.
 */
using Renraro.Business.Sm.Security;
using Renraro.Persistence.Logic.SQL.Version;
using System;
using System.ComponentModel;

namespace Renraro.Security
{
    /// <summary>
    /// Adds no fields or constructor of its own. Every member below is a computed getter over the
    /// base certificate, so the class behaves correctly only once the base has its feature data
    /// loaded.
    /// </summary>
    public class LorviroLicense : LicenseCertificate, ILorviroLicense
    {
        #region Connectors

        /// <summary>
        /// All connector flags default to false, so a license that omits a connector key leaves
        /// that connector switched off. Each flag reads its own key, and none depends on another.
        /// </summary>
        [Category("Connectors"), DisplayName("Sana Connector")]
        public bool SanaConnector
        {
            get { return GetFeatureValueOrDefault(LicenseType.SanaConnector, defaultValue: false); }
        }

        [Category("Connectors"), DisplayName("Shopify Connector")]
        public bool ShopifyConnector
        {
            get { return GetFeatureValueOrDefault(LicenseType.ShopifyConnector, defaultValue: false); }
        }

        [Category("Connectors"), DisplayName("Ucommerce Connector")]
        public bool UcommerceConnector
        {
            get { return GetFeatureValueOrDefault(LicenseType.UcommerceConnector, defaultValue: false); }
        }

        [Category("Connectors"), DisplayName("Magento Connector")]
        public bool MagentoConnector
        {
            get { return GetFeatureValueOrDefault(LicenseType.MagentoConnector, defaultValue: false); }
        }

        [Category("Connectors"), DisplayName("Big Commerce Connector")]
        public bool BigCommerceConnector
        {
            get { return GetFeatureValueOrDefault(LicenseType.BigCommerceConnector, defaultValue: false); }
        }

        #endregion Connectors

        #region Portals

        /// <summary>
        /// The UI language, documents and audio/video flags below each read their own key and are
        /// not combined with this one. A caller that gates a portal sub-feature must also check
        /// RenraroAssetPortal itself.
        /// </summary>
        [Category("Portals"), DisplayName("Renraro Asset Portal")]
        public bool RenraroAssetPortal
        {
            get { return GetFeatureValueOrDefault(LicenseType.RenraroAssetPortal, defaultValue: false); }
        }

        [Category("Portals"), DisplayName("Renraro Asset Portal - UI Language")]
        public bool RenraroAssetPortalUILanguage
        {
            get { return GetFeatureValueOrDefault(LicenseType.RenraroAssetPortalUILanguage, defaultValue: false); }
        }

        [Category("Portals"), DisplayName("Renraro Asset Portal - Documents")]
        public bool RenraroAssetPortalDocuments
        {
            get { return GetFeatureValueOrDefault(LicenseType.RenraroAssetPortalDocuments, defaultValue: false); }
        }

        [Category("Portals"), DisplayName("Renraro Asset Portal - Audio/Video")]
        public bool RenraroAssetPortalAudioVideo
        {
            get { return GetFeatureValueOrDefault(LicenseType.RenraroAssetPortalAudioVideo, defaultValue: false); }
        }


        #endregion Portals

        #region Supplier Portal
        /// <summary>
        /// The supplier portal flag and its limits are independent keys, all defaulting to off or
        /// zero.
        /// </summary>
        [Category("Supplier Portal"), DisplayName("Renraro Supplier Portal")]
        public bool RenraroSupplierPortal
        {
            get { return GetFeatureValueOrDefault(LicenseType.RenraroSupplierPortal, defaultValue: false); }
        }

        /// <summary>
        /// Zero is both the default and a possible licensed value, so a count of 0 alone does not
        /// show whether the key was present. The count is read separately from UnlimitedSuppliers,
        /// and a license may set both.
        /// </summary>
        [Category("Supplier Portal"), DisplayName("Renraro Supplier Portal - Number of Suppliers")]
        public int NumberOfSuppliers
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfSuppliers, defaultValue: 0); }
        }

        [Category("Supplier Portal"), DisplayName("Renraro Supplier Portal - Unlimited number of Suppliers")]
        public bool UnlimitedSuppliers
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedSuppliers, defaultValue: false); }
        }

        /// <summary>
        /// Same pattern as the supplier count. It defaults to 0 and is paired with
        /// UnlimitedSupplierItems, which this getter does not consult.
        /// </summary>
        [Category("Supplier Portal"), DisplayName("Renraro Supplier Portal - Number of items")]
        public int NumberOfSupplierItems
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfSupplierItems, defaultValue: 0); }
        }

        [Category("Supplier Portal"), DisplayName("Renraro Supplier Portal - Unlimited number of items")]
        public bool UnlimitedSupplierItems
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedSupplierItems, defaultValue: false); }
        }
        #endregion

        #region Content Store
        /// <summary>
        /// Turns the string stored under ContentStoreTenantId into a Guid, or returns null when
        /// there is no usable value.
        /// </summary>
        [Category("Content Store"), DisplayName("Renraro Content Store Tenant identifier")]
        public Guid? ContentStoreTenantId
        {
            get
            {
                // The default passed here is null, so a license without the key reaches the blank
                // check below instead of parsing.
                string tenantName = GetFeatureValueOrDefault<string>(LicenseType.ContentStoreTenantId, null);
                // A null, blank or malformed value gives null rather than an exception. For
                // example, a well-formed GUID string returns that Guid, while text that TryParse
                // rejects returns null. The value is parsed again on every read.
                if (!String.IsNullOrWhiteSpace(tenantName) && Guid.TryParse(tenantName, out Guid tenantId))
                {
                    return tenantId;
                }

                return null;
            }
        }

        /// <summary>
        /// Unlike ContentStoreTenantId, this falls back to an empty string rather than null, so
        /// callers should test for emptiness rather than null.
        /// </summary>
        [Category("Content Store"), DisplayName("Renraro Content Store Service Name")]
        public string ContentStoreTenantDomain
        {
            get { return GetFeatureValueOrDefault(LicenseType.ContentStoreTenantDomain, defaultValue: ""); }
        }


        /// <summary>
        /// Defaults to 0. The count is read independently of UnlimitedContentStores below.
        /// </summary>
        [Category("Content Store"), DisplayName("Renraro Content Store - Number of Content Stores")]
        public int NumberOfContentStores
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfContentStores, defaultValue: 0); }
        }

        [Category("Content Store"), DisplayName("Renraro Content Store - Number of Content Stores")]
        public bool UnlimitedContentStores
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedContentStores, defaultValue: false); }
        }

        #endregion

        #region Other ERP
        /// <summary>
        /// Each ERP backend has two separate flags, an add-in flag and a release-to-ERP flag, and
        /// all of them default to false. No property here derives one from the other, so licensing
        /// the add-in does not imply licensing the release.
        /// </summary>
        [Category("ERP Modules"), DisplayName("ERP AddIn for AX")]
        public bool ERPAddInForAX
        {
            get { return GetFeatureValueOrDefault(LicenseType.ERPAddInForAX, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("ERP AddIn for D365BC")]
        public bool ERPAddInForD365BC
        {
            get { return GetFeatureValueOrDefault(LicenseType.ERPAddInForD365BC, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("ERP AddIn for D365FO")]
        public bool ERPAddInForD365FO
        {
            get { return GetFeatureValueOrDefault(LicenseType.ERPAddInForD365FO, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("ERP AddIn for NAV")]
        public bool ERPAddInForNAV
        {
            get { return GetFeatureValueOrDefault(LicenseType.ERPAddInForNAV, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("ERP AddIn For SAP")]
        public bool ERPAddInForSAP
        {
            get { return GetFeatureValueOrDefault(LicenseType.ERPAddInForSAP, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("Release to ERP for AX")]
        public bool Release2ERPForAX
        {
            get { return GetFeatureValueOrDefault(LicenseType.Release2ERPForAX, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("Release to ERP for D365BC")]
        public bool Release2ERPForD365BC
        {
            get { return GetFeatureValueOrDefault(LicenseType.Release2ERPForD365BC, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("Release to ERP for D365FO")]
        public bool Release2ERPForD365FO
        {
            get { return GetFeatureValueOrDefault(LicenseType.Release2ERPForD365FO, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("Release to ERP for NAV")]
        public bool Release2ERPForNAV
        {
            get { return GetFeatureValueOrDefault(LicenseType.Release2ERPForNAV, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("ERP AddIn for SAP Business One")]
        public bool ERPAddInForSAPB1
        {
            get { return GetFeatureValueOrDefault(LicenseType.ERPAddInForSAPB1, defaultValue: false); }
        }

        [Category("ERP Modules"), DisplayName("Release to ERP for SAP Business One")]
        public bool Release2ERPForSAPB1
        {
            get { return GetFeatureValueOrDefault(LicenseType.Release2ERPForSAPB1, defaultValue: false); }
        }
        #endregion

        #region Renraro Basics

        /// <summary>
        /// Derived from the reader and editor settings rather than read from its own key. For that
        /// reason it is excluded from XML serialization and hidden from the property grid.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public int TotalNumberOfActiveRenraroUsers
        {
            get
            {
                // Either unlimited flag makes the total int.MaxValue, so any int user count
                // compares as within the limit. For example, UnlimitedReaders true with 5 editors
                // gives int.MaxValue, while 5 readers plus 10 editors with neither flag gives 15.
                // Administrators are not included in this total.
                if (UnlimitedEditors || UnlimitedReaders)
                {
                    return int.MaxValue;
                }
                return NumberOfRenraroReaders + NumberOfRenraroEditors;
            }
        }

        /// <summary>
        /// Channel, language, reader and editor limits default to 0 or false. A license that omits
        /// these keys therefore grants none of them.
        /// </summary>
        [Category("Renraro Basics"), DisplayName("Number of channels")]
        public int NumberOfChannels
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfChannels, defaultValue: 0); }
        }

        [Category("Renraro Basics"), DisplayName("Unlimited channels")]
        public bool UnlimitedChannels
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedChannels, defaultValue: false); }
        }

        [Category("Renraro Basics"), DisplayName("Number of languages")]
        public int NumberOfLanguages
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfLanguages, defaultValue: 0); }
        }

        [Category("Renraro Basics"), DisplayName("Unlimited languages")]
        public bool UnlimitedLanguages
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedLanguages, defaultValue: false); }
        }

        [Category("Renraro Basics"), DisplayName("Number of Readers")]
        public int NumberOfRenraroReaders
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfRenraroReaders, defaultValue: 0); }
        }

        [Category("Renraro Basics"), DisplayName("Unlimited readers")]
        public bool UnlimitedReaders
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedReaders, defaultValue: false); }
        }

        [Category("Renraro Basics"), DisplayName("Number of editors")]
        public int NumberOfRenraroEditors
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfRenraroEditors, defaultValue: 0); }
        }

        [Category("Renraro Basics"), DisplayName("Unlimited editors")]
        public bool UnlimitedEditors
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedEditors, defaultValue: false); }
        }

        [Category("Renraro Basics"), DisplayName("Number of administrators")]
        public int NumberOfAdmins
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfAdmins, defaultValue: 0); }
        }

        /// <summary>
        /// From here on, administrators, SKUs, features and dashboard widgets default to unlimited
        /// (true). A license that omits these flags places no cap on them, whatever the paired
        /// count reads.
        /// </summary>
        [Category("Renraro Basics"), DisplayName("Unlimited administrators")]
        public bool UnlimitedAdmins
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedAdmins, defaultValue: true); }
        }

        [Category("Renraro Basics"), DisplayName("Number of SKUs")]
        public int NumberOfSkus
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfSkus, defaultValue: 0); }
        }

        [Category("Renraro Basics"), DisplayName("Unlimited SKUs")]
        public bool UnlimitedSkus
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedSkus, defaultValue: true); }
        }

        [Category("Renraro Basics"), DisplayName("Number of features")]
        public int NumberOfFeatures
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfFeatures, defaultValue: 0); }
        }

        [Category("Renraro Basics"), DisplayName("Unlimited features")]
        public bool UnlimitedFeatures
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedFeatures, defaultValue: true); }
        }

        [Category("Renraro Basics"), DisplayName("Number of dashboard widgets")]
        public int NumberOfDashbordWidgets
        {
            get { return GetFeatureValueOrDefault(LicenseType.NumberOfDashboardWidgets, defaultValue: 0); }
        }

        [Category("Renraro Basics"), DisplayName("Unlimited dashboard widgets")]
        public bool UnlimitedDashbordWidgets
        {
            get { return GetFeatureValueOrDefault(LicenseType.UnlimitedDashboardWidgets, defaultValue: true); }
        }

        /// <summary>
        /// Reads the AssetStorage key, in gigabytes according to its display name. It has no
        /// matching unlimited flag in this class, so 0 is what callers see when the key is absent.
        /// </summary>
        [Category("Renraro Basics"), DisplayName("Asset storage capacity (Gigabytes)")]
        public int AssetStorageGB
        {
            get { return GetFeatureValueOrDefault(LicenseType.AssetStorage, defaultValue: 0); }
        }

        #endregion

        #region Renraro Modules

        /// <summary>
        /// Reads the ActionMapping key. This is the one property in this region whose name differs
        /// from its key, which matters when searching for where a key is used.
        /// </summary>
        [Category("Renraro Modules"), DisplayName("Actions")]
        public bool Actions
        {
            get { return GetFeatureValueOrDefault(LicenseType.ActionMapping, defaultValue: false); }
        }

        /// <summary>
        /// The enterprise security, logging, API, publishing, table designer, deployment,
        /// scheduling and cloud storage modules all default to false. Each is enabled only when the
        /// license sets it.
        /// </summary>
        [Category("Renraro Modules"), DisplayName("Enterprise Security")]
        public bool FeatureDataSecurity
        {
            get { return GetFeatureValueOrDefault(LicenseType.FeatureDataSecurity, defaultValue: false); }
        }

        [Category("Renraro Modules"), DisplayName("Logging")]
        public bool Logging
        {
            get { return GetFeatureValueOrDefault(LicenseType.Logging, defaultValue: false); }
        }

        [Category("Renraro Modules"), DisplayName("Renraro API")]
        public bool RenraroAPI
        {
            get { return GetFeatureValueOrDefault(LicenseType.RenraroAPI, defaultValue: false); }
        }

        [Category("Renraro Modules"), DisplayName("Renraro Ecommerce API")]
        public bool RenraroEcommerceAPI
        {
            get { return GetFeatureValueOrDefault(LicenseType.RenraroEcommerceAPI, defaultValue: false); }
        }

        [Category("Renraro Modules"), DisplayName("Print Publishing")]
        public bool PrintPublishing
        {
            get { return GetFeatureValueOrDefault(LicenseType.PrintPublishing, defaultValue: false); }
        }

        [Category("Renraro Modules"), DisplayName("Table Designer")]
        public bool TableDesigner
        {
            get { return GetFeatureValueOrDefault(LicenseType.TableDesigner, defaultValue: false); }
        }

        [Category("Renraro Modules"), DisplayName("Deployment")]
        public bool Deployment
        {
            get { return GetFeatureValueOrDefault(LicenseType.Deployment, defaultValue: false); }
        }

        [Category("Renraro Modules"), DisplayName("Scheduling")]
        public bool Scheduling
        {
            get { return GetFeatureValueOrDefault(LicenseType.Scheduling, defaultValue: false); }
        }

        /// <summary>
        /// Shown as Asset Cloud in the grid but backed by the BinaryStorageInTheCloud key.
        /// </summary>
        [Category("Renraro Modules"), DisplayName("Asset Cloud")]
        public bool BinaryStorageInTheCloud
        {
            get { return GetFeatureValueOrDefault(LicenseType.BinaryStorageInTheCloud, defaultValue: false); }
        }

        /// <summary>
        /// These last modules default to true, so they stay enabled unless the license explicitly
        /// sets them false. This is the opposite of the modules above.
        /// </summary>
        [Category("Renraro Modules"), DisplayName("Item Versioning (Staging)")]
        public bool ItemVersioning
        {
            get { return GetFeatureValueOrDefault(LicenseType.ItemVersioning, defaultValue: true); }
        }

        [Category("Renraro Modules"), DisplayName("Item Creator")]
        public bool ItemCreator
        {
            get { return GetFeatureValueOrDefault(LicenseType.ItemCreator, defaultValue: true); }
        }

        [Category("Renraro Modules"), DisplayName("Item Triggers")]
        public bool ItemTriggers
        {
            get { return GetFeatureValueOrDefault(LicenseType.ItemTriggers, defaultValue: true); }
        }

        [Category("Renraro Modules"), DisplayName("Filtered Values")]
        public bool FilteredValues
        {
            get { return GetFeatureValueOrDefault(LicenseType.FilteredValues, defaultValue: true); }
        }

        [Category("Renraro Modules"), DisplayName("Legacy Import")]
        public bool LegacyImport
        {
            get { return GetFeatureValueOrDefault(LicenseType.LegacyImport, defaultValue: true); }
        }

        #endregion
    }
}
