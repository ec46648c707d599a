/*
 * Download states, from no output through not started and downloading to completed.
 */
namespace Renraro.Jobs
{
    public enum DownloadStatus
    {
        NoOutput,
        NotStarted,
        Downloading,
        Completed,
    }
}
