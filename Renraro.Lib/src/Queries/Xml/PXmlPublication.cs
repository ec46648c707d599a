/*
 * Models a publication element made of a language list, an execute mode, a block of output
 * parameters and a list of global parameter containers. An instance is built either from XML,
 * through the attribute and sub-element overrides, or from explicit arguments starting from an
 * empty element. Both constructors finish by handing the publication to the container list's
 * Apply, so the list reflects the publication's state. The Apply overloads copy recognized
 * parameter ids into the typed properties and then rebuild the container list. WriteXml and ToXml
 * serialize the publication, and Clone copies it by serializing and parsing again.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Renraro.Data;

namespace Renraro.Queries.Xml
{
    public class PXmlPublication : PXmlFragmentBase, ICloneable
    {
        /// <summary>
        /// Used both as the base fragment's element name and as the start element written by
        /// WriteXml.
        /// </summary>
        public static string NAME = "Publication";
        /// <summary>
        /// C# runs these initializers before the base constructor call, so both properties already
        /// hold empty defaults while the fragment is being processed.
        /// </summary>
        public PXmlPublicationOutputParameters Parameters { get; private set; } = new PXmlPublicationOutputParameters();
        public PXmlOutputParamsContainerList OutputParamsContainerList { get; private set; } = PXmlOutputParamsContainerList.CreateEmpty();
        public PXmlPublication(XElement xElement) : base(NAME, xElement)
        {
            this.OutputParamsContainerList.Apply(this);
        }

        /// <summary>
        /// Defaults are English, PDF, no template, medium resolution, no save path, single-page
        /// layout and ShowOptions.
        /// </summary>
        public PXmlPublication() : this("EN", null, "pdf", "", ImageResolution.Medium, null, false, SuperQueryResultExecute.ShowOptions)
        {
        }

        public PXmlPublication(string languages, ExportStreamingFormat? exportStreamingFormat, string outputFormat, string templateChoice, ImageResolution imageResolution, string saveToPath, bool bookletLayout, SuperQueryResultExecute execute)
            :base(NAME, "<" + NAME + " />")
        {
            // A null list becomes "EN", and spaces around entries are trimmed, so " EN, DE "
            // becomes "EN,DE".
            this.Languages = String.Join(",", (languages ?? "EN").Split(',').Select(v => v.Trim()));
            this.Execute = execute;
            
            this.Parameters.ExportStreamingFormat = exportStreamingFormat;
            this.Parameters.OutputFormatLegacy = outputFormat ?? "pdf";
            this.Parameters.TemplateChoice = templateChoice ?? string.Empty;
            this.Parameters.ImageResolution = imageResolution;
            this.Parameters.SaveToPath = saveToPath;
            this.Parameters.BookletPages = bookletLayout ? 4 : 1;
            this.Parameters.ExcludeEmptyReports = false;
            
            this.OutputParamsContainerList.Apply(this);
        }
        
        public string Languages { get; private set; }

        public SuperQueryResultExecute Execute { get; set; }

        public object Clone()
        {
            // Serializing and parsing again gives a copy that shares no objects with this
            // instance.
            return new PXmlPublication(XElement.Parse(this.ToXml(), Statics.XDocumentLoadOptions));
        }

        protected override void ProcessAttribute(XAttribute xAttribute)
        {
            // Attribute names are matched ignoring case; unknown attributes are ignored, and an
            // execute value that does not parse leaves Execute unchanged.
            var name = xAttribute.Name.LocalName.ToLower();
            switch (name)
            {
                case "languages":
                    this.Languages = String.Join(",", xAttribute.Value.Split(',').Select(v => v.Trim()).ToArray());
                    return;
                
                case "execute":
                    if (EnumHelper.EnumTryParse(xAttribute.Value, out SuperQueryResultExecute execute, true))
                    {
                        this.Execute = execute;
                    }
                    break;
            }
        }

        protected override void ProcessSubElement(XElement xElement)
        {
            var name = xElement.Name.LocalName.ToLower();

            // OutputParameters replaces the whole parameter block, while GlobalParameters is
            // merged into the existing container list.
            if (name == "OutputParameters".ToLower())
            {
                this.Parameters = new PXmlPublicationOutputParameters(xElement);
                return;
            }

            if (name == "GlobalParameters".ToLower())
            {
                var container = new PXmlOutputParamsContainerList(xElement);
                this.OutputParamsContainerList.Apply(container);
            }
        }

        public void Apply(PXmlOutputParamsContainerList outputParamsContainerList)
        {
            foreach (var paramValue in outputParamsContainerList.Values)
            {
                Apply(paramValue.Parameters);
            }
        }

        public void Apply(System.Collections.Generic.IEnumerable<PXmlOutputParameter> parameters)
        {
            foreach (var paramValue in parameters)
            {
                // Ids here are matched with case; unrecognized ids change no property and only
                // reach the container list below.
                if (paramValue.Id == "Languages")
                {
                    // Languages is built from the parameter's list of values rather than from its
                    // inline value, joined with commas.
                    this.Languages = String.Join(",", paramValue.Values.Select(v => v.Value.ToString()));
                }
                else if (paramValue.Id == "ImageResolution")
                {
                    // Values that fail to parse fall back to Medium resolution, one booklet page,
                    // false for excluding empty reports, and no streaming format.
                    this.Parameters.ImageResolution = EnumHelper.EnumTryParse(paramValue.InlineValue.ToString(), out ImageResolution imageResolution, true) ? imageResolution : ImageResolution.Medium;
                }
                else if (paramValue.Id == "TemplateChoice")
                {
                    this.Parameters.TemplateChoice = paramValue.InlineValue.ToString();
                }
                else if (paramValue.Id == "OutputFormat")
                {
                    this.Parameters.OutputFormatLegacy = paramValue.InlineValue.ToString();
                }
                else if (paramValue.Id == "ExportStreamingFormat")
                {
                    this.Parameters.ExportStreamingFormat = EnumHelper.EnumTryParse(paramValue.InlineValue?.ToString() ?? "", out ExportStreamingFormat exportStreamingFormat, true) ? exportStreamingFormat : (ExportStreamingFormat?)null;
                }
                else if (paramValue.Id == "BookletPages")
                {
                    this.Parameters.BookletPages = Int32.TryParse(paramValue.InlineValue.ToString(), out int val) ? val : 1;
                }
                else if (paramValue.Id == "ExcludeEmptyReports")
                {
                    this.Parameters.ExcludeEmptyReports = Boolean.TryParse(paramValue.InlineValue.ToString(), out bool val) ? val : false;
                }
            }

            // The container list is rebuilt from nothing: first from the publication's updated
            // state, then from the raw parameters.
            this.OutputParamsContainerList = PXmlOutputParamsContainerList.CreateEmpty();
            this.OutputParamsContainerList.Apply(this);
            this.OutputParamsContainerList.Apply(parameters, "");
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(NAME);
            // A null language list and an Undefined execute mode leave their attributes out.
            if (this.Languages != null)
            {
                writer.WriteAttributeString("languages", this.Languages);
            }
            if (this.Execute != SuperQueryResultExecute.Undefined)
            {
                writer.WriteAttributeString("execute", this.Execute.ToString());
            }

            this.Parameters.WriteXml(writer);
            this.OutputParamsContainerList.WriteXml(writer);

            writer.WriteEndElement();
        }

        public string ToXml()
        {
            var ps = Statics.PClauseXmlSettings;
            var sb = new StringBuilder();
            // The using blocks dispose the XmlWriter before the builder is read, which flushes any
            // buffered output into it.
            using (var swt = new System.IO.StringWriter(sb))
            using (var xmlWriter = XmlWriter.Create(swt, ps))
            {
                this.WriteXml(xmlWriter);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the full XML text, not a short summary.
        /// </summary>
        public override string ToString()
        {
            return this.ToXml();
        }
    }
}
