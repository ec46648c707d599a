using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Linq;

namespace Renraro.Utils
{
  /// <summary>
  /// This class contains general methods for using the XDocument. These methods are not related to any particular entities, that is concrete XML structure we are currently processing/exporting/importing. General purpose of this class is to provide common functionality, which can be used in other places in the application without concern in the particular structure, we're going to process
  /// </summary>
  public static class XDocumentUtility
  {
    public static XDeclaration CreateXDeclaration()
    {
      // The standalone value "yes" is cleared by the save and string helpers below before writing.
      return new XDeclaration("1.0", "utf-8", "yes");
    }

    public static XDocument BuildEmptyDocument(params Object[] content)
    {
      return new XDocument(CreateXDeclaration(), content);
    }

    public static XDocument BuildEmptyResponse(params Object[] content)
    {
      XDocument xResponse = new XDocument(CreateXDeclaration(), new XElement("Response", content));

      return xResponse;
    }

    public static XDocument BuildEmptyResponseResult(params Object[] content)
    {
      XDocument xResponse = new XDocument(CreateXDeclaration(), new XElement("Response", new XElement("Result", content)));
      
      return xResponse;
    }

    public static XDocument BuildErrorResponse(Exception exception)
    {
      // Only the first inner exception is included, and it has no stack trace. A null exception
      // argument throws.
      XDocument xResponse = BuildEmptyResponse(new XElement("Error", new XElement("Exception", exception.GetType()), new XElement("Message", exception.Message), new XElement("StackTrace", exception.StackTrace), exception.InnerException == null ? null : new XElement("InnerException", new XElement("Exception", exception.InnerException.GetType()), new XElement("Message", exception.InnerException.Message))));

      return xResponse;
    }

    public static XDocument BuildSuccessResponse(params Object[] content)
    {
      XDocument xResponse = BuildEmptyResponse(new XElement("Result", content));

      return xResponse;
    }

    public static void SaveXDocumentToFile(XDocument xDocument, string fullFilePath)
    {
      Lib.Exceptions.ArgumentValidation.ThrowIfNull(xDocument, nameof(xDocument));
      Lib.Exceptions.ArgumentValidation.ThrowIfNullOrWhitespace(fullFilePath, nameof(fullFilePath));

      if (xDocument.Declaration != null)
        xDocument.Declaration.Standalone = null;  //Prevents the [standalone="yes"] string to be output in the document.

      using (var writer = XmlWriter.Create(fullFilePath, getDefaultWriterSettings()))
        xDocument.WriteTo(writer);
    }

    static XmlWriterSettings getDefaultWriterSettings()
    {
      // Uses UTF-8 without a BOM, two-space indentation and CRLF line endings, replacing any
      // newlines in text content as well.
      return new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, IndentChars = "  ", NewLineChars = "\r\n", NewLineHandling = NewLineHandling.Replace };
    }

    public static string GetXDocumentAsUtf8EncodedString(XDocument xDocument)
    {
      if (xDocument.Declaration != null)
        xDocument.Declaration.Standalone = null;  //Prevents the [standalone="yes"] string to be output in the document.

      using (var utf8StringWriter = new Utf8StringWriter())
      {
        // The declaration written here reports utf-8 because the writer reports that encoding,
        // although the returned .NET string is UTF-16 in memory.
        xDocument.Save(utf8StringWriter);
        return utf8StringWriter.ToString();
      }
    }

    public static string GetXDocumentAsUtf16EncodedString(XDocument xDocument)
    {
      if (xDocument.Declaration != null)
        xDocument.Declaration.Standalone = null;  //Prevents the [standalone="yes"] string to be output in the document.

      using (var stringWriter = new StringWriter())
      {
        // A plain StringWriter reports UTF-16, so the declaration reads encoding="utf-16".
        xDocument.Save(stringWriter);
        return stringWriter.ToString();
      }
    }

    public static XDocument LoadXDocumentFromFile(string fullFilePath)
    {
      XDocument xDocument = XDocument.Load(fullFilePath);

      return xDocument;
    }

    public static XDocument CreateXDocumentFromByteArray(Byte[] xmlByteArray)
    {
      using (MemoryStream memoryStream = new MemoryStream(xmlByteArray))
      using (XmlReader xReader = XmlReader.Create(memoryStream))
      {
        XDocument xDoc = XDocument.Load(xReader);
        return xDoc;
      }
    }

    /// <summary>
    /// Removes all attributes by the provided Name.
    /// </summary>
    public static void RemoveAttributesByName(XDocument xDocument, string name)
    {
      foreach (XElement xElement in xDocument.Descendants())
      {
        foreach (XAttribute xAttribute in xElement.Attributes().ToList())
        {
          // The match is on local name only, so attributes of that name in any namespace are
          // removed.
          if (xAttribute.Name.LocalName == name)
          {
            xAttribute.Remove();
          }
        }
      }
    }

  }
}
