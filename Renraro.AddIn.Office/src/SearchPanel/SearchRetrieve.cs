/*
 * Picks either all features, in one of three modes, or only specified features.
 */
namespace Renraro.AddIn.Office.SearchPanel
{
    public enum SearchRetrieve
    {
        AllFeatues_ViewList,
        AllFeatues_ViewLookup,
        AllFeatues_Config,
        SpecifiedFeatures
    }
}
