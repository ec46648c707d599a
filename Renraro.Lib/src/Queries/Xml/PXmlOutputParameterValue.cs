/*
 * Holds one value of an output parameter, with an optional name and an optional selected flag. It
 * is filled either from XML, through overrides of the base class's attribute and value handlers,
 * or from a JSON object through FromPJSONQuery. Values read from either source are stored as
 * strings. WriteXml writes the value back as a Value element, and the getters convert it using the
 * XML format provider.
 */
using Newtonsoft.Json;
using Renraro.Data;
using Renraro.Queries.Xml;
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Renraro.API.AddIn;

namespace Renraro.Queries.Xml {
    public class PXmlOutputParameterValue : PXmlFragmentBase, IConfigurableParameterValue {

        public static string NAME = "Value";
        public string Name { get; private set; } = "";
        /// <summary>
        /// "selected" counts as true only for "yes", "1" or "true", in any letter case; any other
        /// text gives false, not null.
        /// </summary>
        private readonly string[] yes = { "yes", "1", "true" };

        public PXmlOutputParameterValue() : base(NAME, $"<{NAME} />") { }

        public PXmlOutputParameterValue(XElement xElement) : base(NAME, xElement) { }

        public static PXmlOutputParameterValue FromPJSONQuery(JsonTextReader reader) 
        {
			PXmlOutputParameterValue myPXmlOutputParameterValue = new();
            myPXmlOutputParameterValue.readFrompJSONQuery(reader);
			return myPXmlOutputParameterValue;
        }

        private void readFrompJSONQuery(JsonTextReader reader) 
        {
			// Reading stops at the first EndObject, so the reader is expected to sit at the start
			// of this value's object.
			while ( reader.Read() )
			{
				if ( reader.TokenType == Newtonsoft.Json.JsonToken.EndObject ) { break; }
				if ( reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName )
				{
					string pname = $"{reader.Value}".ToLower();
					// ReadAsString moves the reader onto the property's value, so the next Read in
					// the loop goes past it.
					string pvalue = reader.ReadAsString() ;
					switch (pname)
					{
                        case "name":
							Name = pvalue;
							break;
                        case "selected":
							// A JSON null gives a null pvalue, which matches no entry in yes, so
							// Selected becomes false.
							Selected = yes.Contains(pvalue?.ToLower());
							break;
                        case "value":
							Value = pvalue;
							break;
                        default:
							break;
                    }
				}
			}

		}

		public object? Value { get; set; } = null;
        public bool? Selected { get; private set; } = null;
        protected override void ProcessValue(string theValue)
        {
            Value = theValue;
        }

        public string ValueAsString()
        {
            return string.Format(SqlFormatProvider.FormatProviderXml, "{0}", Value);
        }

        protected override void ProcessAttribute(XAttribute xAttribute)
        {
            switch (xAttribute.Name.LocalName.ToLower())
            {
                case "name": Name = xAttribute.Value; break;
                case "selected": Selected = yes.Contains(xAttribute.Value.ToLower()); break;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // A value that is invalid or null writes nothing at all, not even an empty element.
            if (!IsValid || Value == null) return;

            writer.WriteStartElement(NAME);
            if (!String.IsNullOrEmpty(Name)) writer.WriteAttributeString("name", Name);
            // This writes "True" or "False", which ProcessAttribute reads back as true and false
            // because it lowercases the text.
            if (Selected.HasValue) writer.WriteAttributeString("selected", $"{Selected}");
            writer.WriteValue(ValueAsString());
            writer.WriteEndElement();
        }

        public string GetName() => Name;
        public object? GetValue() => Value;
        public T? GetValue<T>() where T : class
        {
            if (Value == null) return null;
            Type valueType = Value.GetType();
            // A DateTime is turned into a string with string.Format, so it is formatted the same
            // way as in ValueAsString.
            if (valueType == typeof(DateTime) && typeof(T) == typeof(string))
            {
                string s = string.Format(SqlFormatProvider.FormatProviderXml, "{0}", Value);
                return (T)Convert.ChangeType(s, typeof(string), null);
            }
            // If the conversion fails, Convert.ChangeType throws; the exception is not caught
            // here.
            return (T)Convert.ChangeType(Value, typeof(T), SqlFormatProvider.FormatProviderXml);
        }

        public bool TryGetValue<T>(out T result) where T : struct => PXmlParametersBase.TryGetValue<T>(Value, out result);

        /// <summary>
        /// When Selected was never set, the value counts as not selected.
        /// </summary>
        public bool IsSelected() => Selected.GetValueOrDefault();
    }
}
