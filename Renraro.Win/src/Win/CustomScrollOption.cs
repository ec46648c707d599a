/*
 * Chooses when scrolling is handed on to a parent control.
 */
namespace Renraro.Win
{
    public enum CustomScrollOption
    {
        Disabled = 0,
        AlwaysPassToParent = 1,
        OnlyPassToParentIfNotFocused = 2
    }
}
