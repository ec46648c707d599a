/*
 * Icon size choices with explicit uint values; Large is zero, the default.
 */
namespace Renraro.Drawing
{
    public enum IconSize :uint
    {
        Large = 0x0,
        Small = 0x1,
        Shell = 0x4
    }
}
