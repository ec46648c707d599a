/*
 * Defines combinable visual states for a check box, plus a separate check result where None is
 * 255, outside the on and off values.
 */
using System;

namespace Renraro.Win
{
    [Flags()]
    public enum CheckState
    {
        UnChecked = 0,  //0000 0000
        Checked = 1,    //0000 0001
        Hover = 2,      //0000 0010
        Disabled = 4,   //0000 0100
        Inferred = 8,   //0000 1000
        Blank = 16,     //0001 0000
    }

    public enum CheckValue
    {
        None = 255,
        CheckedOff = 0,
        CheckedOn = 1,
    }
}
