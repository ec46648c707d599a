/*
 * Reads and writes one output parameter. The element goes to the base class, and the overrides
 * below handle its id attribute, its child value elements and its text. WriteXml turns the result
 * back into XML, and ResolveParameterReferences fills an empty parameter from the global parameter
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Renraro.Data;

namespace Renraro.Queries.Xml
{
    /// <summary>
    /// A parameter: &lt;Parameter id="..."&gt; with either an inline value or a list of &lt;Value&gt; elements.
    /// </summary>
    public class PXmlOutputParameter : PXmlFragmentBase
    {
        public const string NAME = "Parameter";

        private readonly List<PXmlOutputParameterValue> values = new List<PXmlOutputParameterValue>();

        public PXmlOutputParameter(XElement xElement) : base(NAME, xElement)
        {
        }

        public string Id { get; private set; }

        public object InlineValue { get; set; }

        public IEnumerable<PXmlOutputParameterValue> Values => values;

        protected override void ProcessAttribute(XAttribute xAttribute)
        {
            // Attribute names are compared case-insensitively, so both id and ID set Id; every
            // other attribute is dropped.
            if (xAttribute.Name.LocalName.Equals("id", StringComparison.OrdinalIgnoreCase))
            {
                Id = xAttribute.Value;
            }
        }

        protected override void ProcessSubElement(XElement xElement)
        {
            // Every child element is read as a value whatever its name. Elements that are not
            // IsValid are dropped and keep no place in the order.
            var value = new PXmlOutputParameterValue(xElement);
            if (value.IsValid)
            {
                values.Add(value);
            }
        }

        protected override void ProcessValue(string theValue)
        {
            InlineValue = theValue;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(NAME);
            writer.WriteAttributeString("id", Id);
            // Values take precedence: when any value is present, an inline value is not written at
            // all.
            if (values.Any())
            {
                foreach (var value in values)
                {
                    value.WriteXml(writer);
                }
            }
            else if (InlineValue != null)
            {
                writer.WriteValue(string.Format(SqlFormatProvider.FormatProviderXml, "{0}", InlineValue));
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// A parameter without any value refers to the global parameter with the same id: it takes
        /// that parameter's inline value and values (the last container holding the id wins).
        /// </summary>
        public void ResolveParameterReferences(PXmlOutputParamsContainerList pXmlOutputParamsContainerList)
        {
            if (InlineValue != null || values.Any())
            {
                return;
            }

            var referenced = pXmlOutputParamsContainerList.Values
                .Select(container => container.Find(Id, false))
                .LastOrDefault(parameter => parameter != null && parameter != this);
            if (referenced != null)
            {
                InlineValue = referenced.InlineValue;
                // AddRange copies references, so both parameters then hold the same value objects.
                // If the referenced parameter has no values either, this one stays without values.
                values.AddRange(referenced.values);
            }
        }
    }
}
