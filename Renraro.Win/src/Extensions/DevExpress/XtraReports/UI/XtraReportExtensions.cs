/*
 * Stores per-report settings as string entries in the report's Extensions dictionary: a report
 * file path, and rich editor CSS taken from a ReportTemplate. Each setter removes its key when
 * given null, and otherwise adds or replaces the entry.
 */
namespace Renraro.Extensions.DevExpress.XtraReports.UI
{
    using System;
    using System.Collections.Generic;
    using global::DevExpress.XtraReports.UI;
    using Renraro.Report;

    public static class XtraReportExtensions
    {
        // Constants
        private const String REPORT_EXTENSIONS_FILEPATH_KEY = @"ReportFilePath";
        /// <summary>
        /// This key is public so other code can read the stored CSS entry directly.
        /// </summary>
        public const String REPORT_EXTENSIONS_RICH_CSS      = @"RICH_CSS";

        public static String GetReportFilePath(this XtraReport report)
        {
            // TryGetValue always assigns its out argument, so this initial empty string is never
            // returned.
            var reportPath = "";
            report.Extensions.TryGetValue(REPORT_EXTENSIONS_FILEPATH_KEY, out reportPath);
            return reportPath;
        }
        public static void SetReportFilePath(this XtraReport report, String reportFilePath)
        {
            if (null == reportFilePath)
            {
                if (report.Extensions.ContainsKey(REPORT_EXTENSIONS_FILEPATH_KEY))
                {
                    report.Extensions.Remove(REPORT_EXTENSIONS_FILEPATH_KEY);
                }
                return;
            }
            report.Extensions[REPORT_EXTENSIONS_FILEPATH_KEY] = reportFilePath;
        }

        public static String GetRichEditorCss(this XtraReport report)
        {
            String css;
            report.Extensions.TryGetValue(REPORT_EXTENSIONS_RICH_CSS, out css);
            return css;
        }
        /// <summary>
        /// A null template removes the CSS entry. Otherwise the template's RichEditorStyles is
        /// stored.
        /// </summary>
        public static void SetRichEditorCss(this XtraReport report, ReportTemplate template)
        {
            if (null == template)
            {
                if (report.Extensions.ContainsKey(REPORT_EXTENSIONS_RICH_CSS))
                {
                    report.Extensions.Remove(REPORT_EXTENSIONS_RICH_CSS);
                }
                return;
            }
            report.Extensions[REPORT_EXTENSIONS_RICH_CSS] = template.RichEditorStyles;
        }
    }
}
