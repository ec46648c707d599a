/*
 * Delegate returning a ReportTemplate for a nullable integer id.
 */
namespace Renraro.Report
{
    public delegate ReportTemplate GetReportTemplate(int? id);
}
