/*
 * Reads typed values from named child elements of an XML element. Every reader first looks the
 * child up by name and applies a NullHandling choice: ThrowError throws when the child is missing,
 * and AllowNull yields null. The scalar readers go through GetStringFromChildElement and then
 * parse its text. The list and dictionary readers do their own lookup and walk the child's own
 * children. Results come back through out parameters, except for GetNullableEnumFromChildElement,
 * which returns its value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Jobs;

public static class XDocumentUtil
{
    /// <summary>
    /// Only a missing child counts as absent here. A present but empty child yields an empty
    /// string, which the typed readers below then test with IsNullOrEmpty.
    /// </summary>
    public static void GetStringFromChildElement(XElement element, string childElementName, NullHandling nullHandling, out string result)
    {
        if (element.Element(childElementName) == null)
        {
            if (nullHandling == NullHandling.ThrowError)
                throw new Exception("There is no child element named '" + childElementName + "' in Job Action element!");
            result = null;
            return;
        }

        result = element.Element(childElementName).Value;
    }

    /// <summary>
    /// A missing or empty child gives default(T), the enum's zero value, so it can't be told apart
    /// from an explicit zero member. Matching is case-sensitive, and an unknown name makes
    /// Enum.Parse throw.
    /// </summary>
    public static void GetEnumFromChildElement<T>(XElement element, string childElementName, NullHandling nullHandling, out T result)
        where T : struct
    {
        var value = string.Empty;
        GetStringFromChildElement(element, childElementName, nullHandling, out value);

        if (string.IsNullOrEmpty(value))
            result = default(T);
        else
            result = (T)Enum.Parse(typeof(T), value);
    }

    /// <summary>
    /// Missing or empty text gives null. Any other text must be in a form Guid.Parse accepts, or it
    /// throws a FormatException.
    /// </summary>
    public static void GetGuidFromChildElement(XElement element, string childElementName, NullHandling nullHandling, out Guid? result)
    {
        var value = string.Empty;
        GetStringFromChildElement(element, childElementName, nullHandling, out value);

        if (string.IsNullOrEmpty(value))
            result = null;
        else
            result = Guid.Parse(value);
    }

    /// <summary>
    /// A present container yields its direct children named Id, in document order, each converted
    /// with Convert.ToInt32. For example,
    /// &lt;Ids&gt;&lt;Id&gt;3&lt;/Id&gt;&lt;Id&gt;7&lt;/Id&gt;&lt;/Ids&gt; gives [3, 7]. A
    /// container with no Id children gives an empty list, not null, and non-numeric text throws.
    /// </summary>
    public static void GetListIntFromChildElement(XElement element, string childElementName, NullHandling nullHandling, out List<int> result)
    {
        if (element.Element(childElementName) == null)
        {
            if (nullHandling == NullHandling.ThrowError)
                throw new Exception("There is no child element named '" + childElementName + "' in Job Action element!");
            result = null;
            return;
        }

        result = element.Element(childElementName)?.Elements("Id").Select(e => Convert.ToInt32(e.Value)).ToList();
    }

    /// <summary>
    /// Same shape as the integer list, but takes the text of children named String unchanged, so an
    /// empty &lt;String/&gt; adds an empty string.
    /// </summary>
    public static void GetListStringFromChildElement(XElement element, string childElementName, NullHandling nullHandling, out List<string> result)
    {
        if (element.Element(childElementName) == null)
        {
            if (nullHandling == NullHandling.ThrowError)
                throw new Exception("There is no child element named '" + childElementName + "' in Job Action element!");
            result = null;
            return;
        }

        result = element.Element(childElementName)?.Elements("String").Select(e => e.Value).ToList();
    }

    /// <summary>
    /// Each direct child becomes one entry, keyed by its element name and valued by its text. Two
    /// children with the same name make ToDictionary throw. A namespaced child's key is the full
    /// XName text, with the namespace in braces.
    /// </summary>
    public static void GetKeyValueDictionaryFromChildElement(XElement element, string childElementName, NullHandling nullHandling, out Dictionary<string, string> result)
    {
        if (element.Element(childElementName) == null)
        {
            if (nullHandling == NullHandling.ThrowError)
                throw new Exception("There is no child element named '" + childElementName + "' in Job Action element!");
            result = null;
            return;
        }

        result = element.Element(childElementName)?.Elements()
            .ToDictionary(k => k.Name?.ToString() ?? "", v => v.Value);
    }

    /// <summary>
    /// With AllowNull, a missing or empty child yields null. With ThrowError, a missing child
    /// throws at once, and an empty one reaches getIntFromXElement and fails there, so an empty
    /// value never becomes zero.
    /// </summary>
    public static void GetIntegerFromChildElement(XElement element, string childElementName, NullHandling nullHandling, out int? result)
    {
        var stringResult = string.Empty;
        GetStringFromChildElement(element, childElementName, nullHandling, out stringResult);
        if (string.IsNullOrEmpty(stringResult) && nullHandling == NullHandling.AllowNull)
            result = null;
        else
            result = getIntFromXElement(element, childElementName, stringResult);
    }

    public static void GetBoolFromChildElement(XElement element, string childElementName, NullHandling nullHandling, out bool? result)
    {
        var stringResult = string.Empty;
        GetStringFromChildElement(element, childElementName, nullHandling, out stringResult);
        if (string.IsNullOrEmpty(stringResult) && nullHandling == NullHandling.AllowNull)
            result = null;
        else
            result = getBoolFromString(element, childElementName, stringResult);
    }

    /// <summary>
    /// bool.TryParse accepts True or False in any letter case. Any other text throws, and the
    /// message quotes the element's raw text.
    /// </summary>
    static bool getBoolFromString(XElement element, string childElementName, string stringResult)
    {
        var result = false;
        var parsed = bool.TryParse(stringResult, out result);

        if (!parsed)
            throw new Exception("Error reading '" + childElementName + "' as an integer. Element value was '" + (stringResult != null ? element.Element(childElementName).Value : "(null)") + "'");
        return result;
    }


    /// <summary>
    /// int.TryParse here uses the current culture. A failed parse throws, and the message carries
    /// the raw element text.
    /// </summary>
    static int getIntFromXElement(XElement element, string childElementName, string stringResult)
    {
        int result;
        var parsed = int.TryParse(stringResult, out result);

        if (!parsed)
            throw new Exception("Error reading '" + childElementName + "' as an integer. Element value was '" + (stringResult != null ? element.Element(childElementName).Value : "(null)") + "'");
        return result;
    }

    /// <summary>
    /// Follows the same null rules as GetIntegerFromChildElement, but parses the text as a float.
    /// </summary>
    public static void GetFloatFromChildElement(XElement element, string childElementName, NullHandling nullHandling, out float? result)
    {
        var stringResult = string.Empty;
        GetStringFromChildElement(element, childElementName, nullHandling, out stringResult);
        if (string.IsNullOrEmpty(stringResult) && nullHandling == NullHandling.AllowNull)
            result = null;
        else
            result = getFloatFromXElement(element, childElementName, stringResult);
    }

    /// <summary>
    /// The invariant culture makes stored values read the same on every machine. Float plus
    /// AllowThousands reads "1,234.5" as 1234.5 and "1e3" as 1000, while a comma decimal such as
    /// "1,5" reads as 15.
    /// </summary>
    static float getFloatFromXElement(XElement element, string childElementName, string stringResult)
    {
        float result;
        var parsed = float.TryParse(stringResult, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);

        if (!parsed)
            throw new Exception("Error reading '" + childElementName + "' as an float. Element value was '" + (stringResult != null ? element.Element(childElementName).Value : "(null)") + "'");
        return result;
    }

    /// <summary>
    /// Always reads with AllowNull, so a missing or empty child gives null instead of throwing.
    /// Parsing ignores letter case and also takes numeric text. Any other text throws an
    /// ArgumentException naming the enum type.
    /// </summary>
    public static TEnum? GetNullableEnumFromChildElement<TEnum>(XElement element, string childElementName) where TEnum : struct, Enum
    {
        var value = string.Empty;
        GetStringFromChildElement(element, childElementName, NullHandling.AllowNull, out value);

        if (string.IsNullOrEmpty(value))
            return null;

        if (!Enum.TryParse<TEnum>(value, ignoreCase: true, out var parsedValue))
        {
            throw new ArgumentException($"'{value}' cannot be interpreted as a value of {typeof(TEnum).Name}.");
        }

        return parsedValue;
    }
    
}
