using JetBrains.Annotations;

namespace Renraro {
    /// <summary>
    /// ReportTemplate Xml Properties
    /// </summary>
    [PublicAPI]
    public enum ReportTemplateXmlProperties {
        /// <summary>
        /// id
        /// </summary>
        Id,

        /// <summary>
        /// name
        /// </summary>
        Name,

        /// <summary>
        /// masterReportFile
        /// </summary>
        MasterReportFile,

        /// <summary>
        /// richEditorStyles
        /// </summary>
        RichEditorStyles,

        /// <summary>
        /// tableDesignerStyles
        /// </summary>
        TableDesignerStyles,
    }
}
