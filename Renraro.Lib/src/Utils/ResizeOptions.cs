/*
 * Resize flags: aspect ratio keeping and upsizing combine by OR; None is zero.
 */
using System;

namespace Renraro.Utils
{
    [Flags]
    public enum ResizeOptions
    {
        None = 0x0,
        KeepAspectRatio = 0x1,
        AllowUpsizing = 0x2
    }
}
