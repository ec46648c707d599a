using System.Xml.Linq;

namespace Renraro.AddIn.Office.SearchPanel
{
    public static class XElementExtensions
    {
        /// <summary>
        /// The attribute's value as an int, or the default when the attribute is missing or not an int.
        /// </summary>
        public static int AttributeValueAsIntOrDefault(this XElement element, string name, int @default)
        {
            return int.TryParse((string)element.Attribute(name), out var value) ? value : @default;
        }
    }
}
