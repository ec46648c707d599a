using System;
using System.Xml.Linq;

namespace Renraro.Queries.Xml
{
    /// <summary>
    /// Base of the XML fragments. The constructor checks the element name (ignoring case) and, for a
    /// valid element, hands each attribute, then each child element, or else the text to the
    /// Process methods. Derived classes are therefore filled before their own constructor body runs.
    /// </summary>
    public abstract class PXmlFragmentBase
    {
        public bool IsValid { get; private set; }

        protected PXmlFragmentBase(string elementName, string xml) : this(elementName, XElement.Parse(xml, Statics.XDocumentLoadOptions))
        {
        }

        protected PXmlFragmentBase(string elementName, XElement xElement)
        {
            IsValid = xElement != null && string.Equals(xElement.Name.LocalName, elementName, StringComparison.OrdinalIgnoreCase);
            if (!IsValid)
            {
                return;
            }

            foreach (var xAttribute in xElement.Attributes())
            {
                ProcessAttribute(xAttribute);
            }

            if (xElement.HasElements)
            {
                foreach (var subElement in xElement.Elements())
                {
                    ProcessSubElement(subElement);
                }
            }
            else if (!xElement.IsEmpty)
            {
                ProcessValue(xElement.Value);
            }
        }

        protected virtual void ProcessAttribute(XAttribute xAttribute)
        {
        }

        protected virtual void ProcessSubElement(XElement xElement)
        {
        }

        protected virtual void ProcessValue(string theValue)
        {
        }
    }
}
