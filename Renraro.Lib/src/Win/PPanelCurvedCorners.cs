/*
 * Flags for which panel corners are curved; each four-character name marks, from left, TopLeft,
 * BottomLeft, BottomRight, TopRight, so T__T is 0x9, both top corners.
 */
using System;

namespace Renraro.Win
{
    [Flags]
    public enum PPanelCurvedCorners
    {
        None = ____,
        TopRight = ___T,
        BottomRight = __B_,
        BottomLeft = _B__,
        TopLeft = T___,

        All = TopLeft | TopRight | BottomRight | BottomLeft,

        ____ = 0x0,
        T__T = 0x9,
        _BB_ = 0x6,
        TB__ = 0xC,
        __BT = 0x3,

        T___ = 0x8,
        ___T = 0x1,
        __B_ = 0x2,
        _B__ = 0x4,

        T_B_ = 0xA,
        _B_T = 0x5,
        TB_T = 0xD,
        T_BT = 0xB,

        TBB_ = 0xE,
        _BBT = 0x7
    }
}
