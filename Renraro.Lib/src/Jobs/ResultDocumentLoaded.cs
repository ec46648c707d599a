/*
 * Two-state load flag for a result document, with explicit values 0 and 1.
 */
namespace Renraro.Jobs
{
    public enum ResultDocumentLoaded
    {
        NotLoaded = 0,
        Loaded = 1,
    }
}
