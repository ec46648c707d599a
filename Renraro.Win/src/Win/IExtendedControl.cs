/*
 * Lets a control report whether scrolling should go to its parent.
 */
namespace Renraro.Win
{
    public interface IExtendedControl
    {
        bool ShouldParseScrollToParent();
    }
}
