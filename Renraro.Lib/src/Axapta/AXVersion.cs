using JetBrains.Annotations;

namespace Renraro.Axapta {
    /// <summary>
    /// Supported COM and BCL connector versions
    /// </summary>
    [PublicAPI]
    public enum AXVersion {
        /// <summary>AX 3.0 COM service pack 1</summary>
        AX30COMSP1 = 0,

        /// <summary>AX 3.0 COM service pack 2</summary>
        AX30COMSP2 = 1,

        /// <summary>AX 3.0 COM service pack 3</summary>
        AX30COMSP3 = 2,

        /// <summary>AX 3.0 COM service pack 4</summary>
        AX30COMSP4 = 3,

        /// <summary>AX 3.0 COM service pack 5</summary>
        AX30COMSP5 = 4,

        /// <summary>AX 4.0 BCL (.NET)</summary>
        AX40NET = 5,
    }
}
