/*
 * Serialises reports and report templates to small XML documents and reads them back. Export
 * writes each value as a child element of a fixed root, Base64-encoding text that may itself hold
 * XML or binary data. Import checks the root name, then loops over a property enum, finds the
 * first element anywhere in the document with each local name, and maps its value onto a new
 * uninitialised object. Reports carry folder and template by name, which import resolves through
 * caller-supplied lookups; their ids are written but ignored when read. Any failure during import
 * surfaces as a single parse exception wrapping the cause.
 */
using System;
using System.Linq;
using System.Text;
using Renraro.Utils;
using System.Xml.Linq;

namespace Renraro.Report
{
    public static class ReportImportExportHelper
    {
        #region base64 functions

        /// <summary>
        /// Encodes as UTF-8 and then Base64, so any text, including markup, survives as a single
        /// text node; for example "ab" becomes "YWI=".
        /// </summary>
        private static string base64EncodeString(string input)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(input));
        }

        /// <summary>
        /// Throws for null or malformed Base64 input; an empty string decodes to an empty string.
        /// </summary>
        private static string base64DecodeString(string input)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(input));
        }

        #endregion

        /// <summary>
        /// The lookups are called with the report's template and folder ids; when either returns
        /// null, the matching name element is written empty. A null SuperQuery is written as the
        /// encoding of an empty string, which gives an empty element.
        /// </summary>
        public static XDocument GetReportExportXml(Report report, GetReportTemplate getTemplate, GetReportFolder getFolder)
        {
            var template = getTemplate(report.TemplateId);
            var folder = getFolder(report.FolderId);

            var xml = XDocumentUtility.BuildEmptyDocument(
                new XElement("Report",
                    new XElement("Id", report.Id),
                    new XElement("FolderId", report.FolderId),
                    new XElement("FolderName", folder?.Name),
                    new XElement("Name", report.Name),
                    new XElement("Visible", report.Visible),
                    new XElement("TemplateId", report.TemplateId),
                    new XElement("TemplateName", template?.Name),
                    new XElement("SuperQuery", base64EncodeString(report.SuperQuery != null ? report.SuperQuery.ToString() : ""))
                )
            );

            return xml;
        }

        /// <summary>
        /// Starts from an uninitialised report and fills only what the XML supplies. A missing
        /// Visible or SuperQuery element gives a null value that makes parsing throw, so both are
        /// required. A missing Name just leaves Name null.
        /// </summary>
        public static Report GetReportFromImportXml(string input, GetReportTemplateByName getTemplate, GetReportFolderByName getFolder) 
        {
            var report = Report.CreateReportUninitialized();


            try
            {
                var doc = XDocument.Parse(input, Statics.XDocumentLoadOptions);

                var rootName = doc.Root?.Name;

                // A document with no root gives null here and also fails this check; the
                // comparison is against the name with no namespace.
                if (rootName != "Report")
                {
                    throw new Exception(MSG.ReportImportExportHelper_RootElmIsNotNamedCorrectlyShouldBeReport());
                }

                foreach (ReportXmlProperties property in Enum.GetValues(typeof(ReportXmlProperties)))
                {
                    // Matches on local name anywhere in the tree, so namespaces are ignored and
                    // the first element in document order wins. Because SuperQuery is stored as
                    // Base64 text, its inner elements cannot be matched here.
                    var element = doc.Descendants().FirstOrDefault(n => n.Name.LocalName == property.ToString());
                    var value = element?.Value;
                    switch (property)
                    {
                        case ReportXmlProperties.Name:
                            report.Name = value;
                            break;
                        case ReportXmlProperties.Visible:
                            report.Visible = Boolean.Parse(value);
                            break;                        
                        // An empty element decodes to an empty string and leaves SuperQuery unset,
                        // which mirrors how export writes a null query.
                        case ReportXmlProperties.SuperQuery:                            
                            var superQueryString = base64DecodeString(value);
                            if (!string.IsNullOrEmpty(superQueryString))
                            {
                                report.SuperQuery = XDocument.Parse(superQueryString);    
                            }
                            break;                        
                        // The folder is resolved by name through the caller's lookup; a name that
                        // the lookup answers with null leaves FolderId null, and TemplateName
                        // below works the same way.
                        case ReportXmlProperties.FolderName:
                            ReportFolder folder = getFolder(value);
                            report.FolderId = folder?.Id;
                            break;
                        case ReportXmlProperties.TemplateName:
                            ReportTemplate template = getTemplate(value);
                            report.TemplateId = template?.Id;
                            break;
                        // Exported ids are read past and not applied to the imported report.
                        case ReportXmlProperties.Id:
                        case ReportXmlProperties.FolderId:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Wraps every failure, including the root-name check and Base64, boolean or XML
                // parse errors, so callers catch one exception type with the cause kept as the
                // inner exception.
                throw new ReportParseException(MSG.ReportImportExportHelper_ErrorReadingContentOfTheFile(), e);
            }

            return report;
        }

        /// <summary>
        /// On import, a null MasterReportFile or TableDesignerStyles written here comes back unset,
        /// while a null RichEditorStyles comes back as an empty string.
        /// </summary>
        public static XDocument GetReportTemplateExportXml(ReportTemplate template)
        {
            var xml = XDocumentUtility.BuildEmptyDocument(
                 new XElement("ReportTemplate",
                    new XElement("Id", template.Id),
                    new XElement("Name", template.Name),
                    new XElement("MasterReportFile", template.MasterReportFile != null ? Convert.ToBase64String(template.MasterReportFile) : ""),
                    new XElement("RichEditorStyles", base64EncodeString(template.RichEditorStyles ?? "")),
                    new XElement("TableDesignerStyles", base64EncodeString(template.TableDesignerStyles != null ? template.TableDesignerStyles.ToString() : ""))
                 )
             );

            return xml;
        }

        /// <summary>
        /// Follows the same pattern as report import. RichEditorStyles and TableDesignerStyles are
        /// required elements, since a null value fails the Base64 decode. MasterReportFile may be
        /// missing or empty.
        /// </summary>
        public static ReportTemplate GetReportTemplateFromImportXml(string input)
        {
            // The XML carries no stamps, so the new template keeps the current UTC time and
            // "(Unknown)" as its created and modified values from initNew.
            var template = ReportTemplate.CreateUninitialized();

            try
            {
                var doc = XDocument.Parse(input);

                var rootName = doc.Root?.Name;

                if (rootName != "ReportTemplate")
                {
                    throw new Exception(MSG.ReportImportExportHelper_RootElmIsNotNamedCorrectlyShouldBeReportTemplate());
                }

                foreach (ReportTemplateXmlProperties property in Enum.GetValues(typeof(ReportTemplateXmlProperties)))
                {
                    var element = doc.Descendants().FirstOrDefault(n => n.Name.LocalName == property.ToString());
                    var value = element?.Value;
                    switch (property)
                    {
                        case ReportTemplateXmlProperties.Name:
                            template.Name = value;
                            break;
                        case ReportTemplateXmlProperties.MasterReportFile:
                            if(!string.IsNullOrEmpty(value))
                            {
                                template.MasterReportFile = Convert.FromBase64String(value);
                            }
                            break;                        
                        // The value is stored even when empty.
                        case ReportTemplateXmlProperties.RichEditorStyles:
                            template.RichEditorStyles = base64DecodeString(value);
                            break;
                        case ReportTemplateXmlProperties.TableDesignerStyles:
                            var decoded = base64DecodeString(value);
                            if (!string.IsNullOrEmpty(decoded))
                            {
                                template.TableDesignerStyles = XDocument.Parse(decoded);
                            }
                            break;
                        // The exported id is not applied, so the template keeps the null Id it was
                        // created with.
                        case ReportTemplateXmlProperties.Id:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                throw new ReportTemplateParseException(MSG.ReportImportExportHelper_ErrorReadingContentOfTheFile(), e);
            }

            return template;
        }
    }
}
