using JetBrains.Annotations;

namespace Renraro
{
    /// <summary>
    /// Variant parameter naming style
    /// </summary>
    [PublicAPI]
    public enum VariantNaming
    {
        /// <summary>
        /// Named variants
        /// </summary>
        Named,

        /// <summary>
        /// Enumerated variants
        /// </summary>
        Enumerated
    }
}
