/*
 * Visual pane presets, with Default first and a Custom option.
 */
namespace Renraro.Win;

public enum PaneStyle
{
    Default,
    Custom,
    OutlookHeadline,
    OutlookHeadlineXtra,
    OutlookDivider,
    OutlookDividerLighter,
    OutlookNavigationPane,
    White
}
