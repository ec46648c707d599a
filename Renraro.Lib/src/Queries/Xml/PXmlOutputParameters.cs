/*
 * Holds the output parameters read from an OutputParameters element, together with an optional
 * caption attribute. When it is written, the caption follows the base attributes. References in
 * the parameters are resolved one parameter at a time against a container list.
 */
using System.Xml.Linq;

namespace Renraro.Queries.Xml
{
    public class PXmlOutputParameters : PXmlParametersBase
    {
        public string Caption { get; set; } = "";

        public const string NAME = "OutputParameters";
        
        public PXmlOutputParameters() : base(NAME, $"<{NAME} />")
        {

        }

        public PXmlOutputParameters(XElement xElement) : base(NAME, xElement)
        {

        }

        protected override void ProcessAttribute(XAttribute xAttribute)
        {
            string lower = xAttribute.Name.LocalName.ToLower();
            if (lower == "caption")
            {
                Caption = xAttribute.Value;
            }
        }

        protected override void WriteAttributes(System.Xml.XmlWriter writer)
        {
            base.WriteAttributes(writer);
            // An empty caption is left out, so reading the XML back gives the same default "".
            if (!string.IsNullOrEmpty(Caption))
            {
                writer.WriteAttributeString("caption", Caption);
            }
        }


        /// <summary>
        /// Each parameter in Parameters resolves its own references against the same container
        /// list.
        /// </summary>
        public void ResolveParameterReferences(PXmlOutputParamsContainerList pXmlOutputParamsContainerList) 
        {
            foreach (PXmlOutputParameter param in Parameters)
            {
                param.ResolveParameterReferences(pXmlOutputParamsContainerList);
            }
        }

    }
}
