/*
 * Delegate returning a ReportTemplate for the given template name.
 */
namespace Renraro.Report
{
    public delegate ReportTemplate GetReportTemplateByName(string name);
}
