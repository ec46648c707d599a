/*
 * Job kind; DataHandling aliases JobHandling, so both equal zero.
 */
namespace Renraro.Jobs
{
    public enum JobKind
    {
        JobHandling,
        System,
        DataHandling = JobHandling
    }
}
