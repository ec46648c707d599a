using System;

namespace Renraro.Drawing
{
    /// <summary>
    /// Icon style bit flags; None is zero and the rest combine by OR.
    /// </summary>
    [Flags]
    public enum IconStyles : uint
    {
        None = 0x0,
        Open = 0x2,
        LinkOverlay = 0x8000,
        Selected = 0x10000
    }
}
