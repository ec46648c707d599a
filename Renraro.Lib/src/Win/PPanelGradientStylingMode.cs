/*
 * How a panel gradient is styled: not at all, by mode, or by angle.
 */
namespace Renraro.Win
{
    public enum PPanelGradientStylingMode
    {
        None,
        GradientMode,
        GradientAngle,
    }
}
