using System.Collections;
using JetBrains.Annotations;

namespace Renraro.Axapta {
    /// <summary>
    /// Axapta conversion options for connector calls
    /// </summary>
    /// <remarks>For AX30 &amp; AX40, the default value is None.</remarks>
    [PublicAPI]
    public enum AXConversion {
        /// <summary>
        /// No conversion is performed
        /// </summary>
        None,

        /// <summary>
        /// Every <seealso cref="IList" /> input will be enumerated and each input will be replaced with an <c>IAASArray</c> where supported by the <c>Connector</c>.
        /// This is typically the desired option where the destination is Axapta, as the native AIF mechanism keeps all objects within a single session
        /// </summary>
        ContainerToArray,
    }
}
