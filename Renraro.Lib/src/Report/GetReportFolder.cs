/*
 * Delegate returning a ReportFolder for a nullable integer id.
 */
namespace Renraro.Report
{
    public delegate ReportFolder GetReportFolder(int? id);
}
