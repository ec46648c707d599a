/*
 * Delegate returning a ReportFolder for the given folder name.
 */
namespace Renraro.Report
{
    public delegate ReportFolder GetReportFolderByName(string name);
}
