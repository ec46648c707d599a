/*
 * Keeps output parameters read from an XML fragment in a collection keyed by id, ignoring case,
 * and writes them back out under the same element name. ProcessSubElement turns each child element
 * into a parameter and keeps only valid ones with an id. Find, Set, SetValue and RemoveAll change
 * the collection, and the typed getters convert a parameter's inline value. WriteXml writes the
 * element only when the fragment is valid, and subclasses add attributes through WriteAttributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Renraro.Data;

namespace Renraro.Queries.Xml
{
    public class PXmlParametersBase : PXmlFragmentBase
    {
        private readonly string parametersElementName;
        /// <summary>
        /// Keys compare ignoring case, so "Foo" and "FOO" refer to the same parameter.
        /// </summary>
        private readonly Dictionary<string, PXmlOutputParameter> parameters = new Dictionary<string, PXmlOutputParameter>(StringComparer.OrdinalIgnoreCase);
        public PXmlParametersBase(string parametersElementName, string xml) : base(parametersElementName, xml)
        {
            this.parametersElementName = parametersElementName;
        }
        public PXmlParametersBase(string parametersElementName, XElement xElement) : base(parametersElementName, xElement)
        {
            this.parametersElementName = parametersElementName;
        }

        public void WriteXml(XmlWriter writer)
        {
            // An invalid fragment writes nothing at all, not even an empty element.
            if (!this.IsValid)
            {
                return;
            }
            writer.WriteStartElement(this.parametersElementName);
            this.WriteAttributes(writer);
            foreach (var parameter in this.parameters.Values)
            {
                parameter.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        public List<PXmlOutputParameter> Parameters
        {
            // Returns a new list on each call, so adding to or removing from it does not change
            // the collection.
            get { return this.parameters.Values.ToList(); }
        }

        public int RemoveAll(Func<PXmlOutputParameter, bool> condition)
        {
            // The ids are copied into a list first, because removing entries while enumerating
            // Values would throw; the returned count is the number removed.
            var ids = new List<string>(this.parameters.Values.Where(condition).Select(v => v.Id));

            foreach (var id in ids)
            {
                this.parameters.Remove(id);
            }
            return ids.Count;
        }

        public PXmlOutputParameter Find(string findId, bool createIfMissing)
        {
            PXmlOutputParameter result;
            if (this.parameters.TryGetValue(findId, out result))
            {
                return result;
            }
            if (createIfMissing == false)
            {
                return null;
            }

            // A missing id gets a new empty Parameter element carrying that id, stored under the
            // requested key.
            result = new PXmlOutputParameter(XElement.Parse("<Parameter id='" + findId + "' />"));
            parameters.Add(findId, result);
            return result;
        }

        public void Set(PXmlOutputParameter parameter)
        {
            // Replaces any existing entry whose id matches, ignoring case, or adds a new one.
            this.parameters[parameter.Id] = parameter;
        }

        protected override void ProcessSubElement(XElement xElement)
        {
            var po = new PXmlOutputParameter(xElement);
            // Elements that fail to parse as a valid parameter, or have no id, are dropped without
            // error.
            if (po.IsValid == false || string.IsNullOrEmpty(po.Id))
            {
                return;
            }
            // When ids repeat, the later element replaces the earlier one.
            if (this.parameters.ContainsKey(po.Id))
            {
                this.parameters[po.Id] = po;
                return;
            }
            this.parameters.Add(po.Id, po);
        }

        /// <summary>
        /// This hook writes no attributes here, so the element gets only the attributes a subclass
        /// adds.
        /// </summary>
        protected virtual void WriteAttributes(XmlWriter writer)
        {
        }

        public T GetValue<T>(string name) where T : class
        {
            var param = this.Find(name, false);
            if (param != null)
            {
                // Converts with the current culture; a value that cannot be converted throws
                // rather than returning null.
                return (T)Convert.ChangeType(param.InlineValue, typeof(T));
            }
            return default(T);
        }

        /// <summary>
        /// Returns false both when the parameter is absent and when its value cannot be converted,
        /// leaving result at its default.
        /// </summary>
        public bool TryGetValue<T>(string name, out T result) where T: struct
        {
            result = default(T);
            var param = this.Find(name, false);
            if (param == null)
            {
                return false;
            }
            return TryGetValue(param.InlineValue, out result);
        }
      
        public static bool TryGetValue<T>(object value, out T result) where T : struct
        {
            result = default(T);
            if (value == null)
            {
                return false;
            }
            bool ok;
            try
            {
                if (typeof(T).IsEnum)
                {
                    // Enum values are parsed from their text form, ignoring case.
                    ok = EnumHelper.EnumTryParse(value?.ToString() ??"", out result, true);
                    return ok;
                }


                // check supporting advanced date variables
                if (typeof(T) == typeof(DateTime) && value is string)
                {
                    // A string that parses as a date-variable expression is resolved to the
                    // current time in its time-zone type plus its offset, so the result depends on
                    // when this is called.
                    if (SystemDateVariableExpressionParser.TryParseDateVariableValue(value, out var dateVariableValue))
                    {
                        var d = Renraro.Data.DateTimeUtil.NowInTimeZoneTypeTime(dateVariableValue.TimeZoneType);
                        d = SystemDateVariableExpressionParser.ApplyOffset(d, dateVariableValue);
                        result = (T)Convert.ChangeType(d, typeof(T));
                        ok = true;
                        return ok;
                    }
                }

                // Reads values with the invariant culture, which the XML format is written in, rather than the current culture.
                result = (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                ok = true;
            }
            catch
            {
                // Any exception from conversion reports false; result stays at its default because
                // the assignment never completed.
                ok = false;
            }
            return ok;
        }

        public void SetValue(string name, object value)
        {
            var param = this.Find(name, true);
            
            if (value is bool boolValue)
            {
                if (boolValue == false)
                {
                    // we don't need to write false boolean values in the xml
                    value = null;
                }
            }

            if (value != null)
            {
                param.InlineValue = value;
                return;
            }

            // A null or false value removes the entry; Find may just have created it, so
            // SetValue("x", false) on an absent "x" leaves the collection unchanged.
            this.parameters.Remove(param.Id);
        }
    }
}
