/*
 * Holds four nullable ids, set only through the factory methods, Clone or SetId, because the
 * constructor and init are private. Equality is checked field by field through ComparisonHelper.
 * ThrowExceptionIfNotSameSupplierPortalSetting raises on the first difference, and
 * IsSameTaskGlobalSetting turns that exception into false.
 */
using System;

namespace Renraro.SupplierPortal
{
    public class SupplierPortalSetting : ICloneable
    {
        public int? Id { get; private set; }
        public int? ProductFeatureId { get; private set; }
        public int? SupplierKeyFeatureId { get; private set; }
        public int? CategoryFeatureId { get; private set; }

        /// <summary>
        /// Resets all four ids to null, and the factory that takes values then overwrites them
        /// through init.
        /// </summary>
        private SupplierPortalSetting() 
        {
            initToDefaults();
        }

        private void initToDefaults()
        {
            Id = null;
            ProductFeatureId = null;
            SupplierKeyFeatureId = null;
            CategoryFeatureId = null;
        }

        private void init(int? id, int? productFeatureId, int? supplierKeyFeatureId, int? categoryFeatureId)
        {
            Id = id;
            ProductFeatureId = productFeatureId;
            SupplierKeyFeatureId = supplierKeyFeatureId;
            CategoryFeatureId = categoryFeatureId;
        }

        public static SupplierPortalSetting CreateSupplierPortalSettingWithDefaults()
        {
            var supplierPortalSetting = new SupplierPortalSetting();
            return supplierPortalSetting;
        }

        public static SupplierPortalSetting CreateSupplierPortalSetting(int? id, int? productFeatureId, int? supplierKeyFeatureId, int? categoryFeatureId)
        {
            var supplierPortalSetting = new SupplierPortalSetting();
            supplierPortalSetting.init(id, productFeatureId, supplierKeyFeatureId, categoryFeatureId);
            return supplierPortalSetting;
        }

        /// <summary>
        /// Checks Id, ProductFeatureId, SupplierKeyFeatureId and CategoryFeatureId in that order
        /// and stops at the first mismatch. For example, Id 5 against null throws about Id before
        /// the other fields are looked at. other must not be null.
        /// </summary>
        public void ThrowExceptionIfNotSameSupplierPortalSetting(SupplierPortalSetting other)
        {
            ComparisonHelper.ThrowIfValuesAreNotEqual(this.Id, other.Id);
            ComparisonHelper.ThrowIfValuesAreNotEqual(this.ProductFeatureId, other.ProductFeatureId);
            ComparisonHelper.ThrowIfValuesAreNotEqual(this.SupplierKeyFeatureId, other.SupplierKeyFeatureId);
            ComparisonHelper.ThrowIfValuesAreNotEqual(this.CategoryFeatureId, other.CategoryFeatureId);
        }

        /// <summary>
        /// Only SupplierPortalComparisonException is caught, so any other exception, such as one
        /// from a null other, still propagates.
        /// </summary>
        public bool IsSameTaskGlobalSetting(SupplierPortalSetting other)
        {
            try
            {
                this.ThrowExceptionIfNotSameSupplierPortalSetting(other);
                return true;
            }
            catch (SupplierPortalComparisonException)
            {
                return false;
            }
        }

        public object Clone()
        {
            // Copies the four values into a new instance. The ids are value types, so the clone
            // shares nothing with this one.
            var newSupplierPortalSetting = new SupplierPortalSetting();
            newSupplierPortalSetting.init(this.Id, this.ProductFeatureId, this.SupplierKeyFeatureId, this.CategoryFeatureId);
            return newSupplierPortalSetting;
        }

        public SupplierPortalSetting CloneSupplierPortalSetting()
        {
            var clone = this.Clone() as SupplierPortalSetting;
            return clone;
        }

        public void SetId(int? id)
        {
            Id = id;
        }
    }
}
