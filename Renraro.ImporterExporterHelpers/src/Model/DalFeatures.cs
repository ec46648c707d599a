namespace Lorviro.Dal
{
    /// <summary>
    /// A feature of the session's feature cache: its id and name.
    /// </summary>
    public interface ICFeature
    {
        int ID { get; }
        string Name { get; }
    }

    /// <summary>
    /// The session's feature cache.
    /// </summary>
    public interface ICFeatures
    {
        /// <summary>
        /// The feature with this name, or with this id when the text is a number.
        /// </summary>
        ICFeature GetCFeatureByNameOrId(string featureNameOrId);
    }

    /// <summary>
    /// The company's supplier features: the feature holding supplier identifiers and the one holding
    /// the supplier's item keys.
    /// </summary>
    public interface ICCompany
    {
        ICFeature SP_SupplierIdentifierFeature { get; }
        ICFeature SP_SupplierKeyFeature { get; }
    }
}
