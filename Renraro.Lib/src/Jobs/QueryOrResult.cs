/*
 * Selects between a query and its result.
 */
namespace Renraro.Jobs
{
    public enum QueryOrResult
    {
        Query,
        Result
    }
}
