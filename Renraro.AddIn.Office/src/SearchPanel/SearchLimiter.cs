/*
 * Picks whether a search is narrowed by a search string or by item IDs.
 */
namespace Renraro.AddIn.Office.SearchPanel
{
    public enum SearchLimiter
    {
        BySearchString,
        ByItemIDs
    }
}
