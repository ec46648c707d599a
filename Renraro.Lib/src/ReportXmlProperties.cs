namespace Renraro
{
    /// <summary>
    /// Report Xml Properties
    /// </summary>
    public enum ReportXmlProperties
    {
        /// <summary>
        /// id
        /// </summary>
        Id,

        /// <summary>
        /// folderId
        /// </summary>
        FolderId,

        /// <summary>
        /// folderName
        /// </summary>
        FolderName,

        /// <summary>
        /// name
        /// </summary>
        Name,

        /// <summary>
        /// visible
        /// </summary>
        Visible,

        /// <summary>
        /// templateId
        /// </summary>
        TemplateId,

        /// <summary>
        /// templateName
        /// </summary>
        TemplateName,

        /// <summary>
        /// superQuery
        /// </summary>
        SuperQuery
    }
}
