using System.Xml;
using System.Xml.Linq;

namespace Renraro
{
    public static class Statics
    {
        /// <summary>
        /// Whitespace is kept when loading into XDocument, whereas the XmlReader settings below
        /// drop it.
        /// </summary>
        public static LoadOptions XDocumentLoadOptions
        {
            get
            {
                return LoadOptions.PreserveWhitespace;
            }
        }

        /// <summary>
        /// Fragment conformance lets one reader read several top-level elements without an XML
        /// declaration.
        /// </summary>
        static readonly XmlReaderSettings xmlReaderSettings = new XmlReaderSettings
        {
            ConformanceLevel = ConformanceLevel.Fragment,		// we do not have a xml header
            IgnoreWhitespace = true,
            IgnoreComments = true
        };
        public static XmlReaderSettings XmlReaderSettings
        {
            get
            {
                return xmlReaderSettings;
            }
        }

        /// <summary>
        /// One shared instance: changing a property changes it for every later caller.
        /// CheckCharacters off means characters outside the XML range are written without a check.
        /// </summary>
        static readonly XmlWriterSettings xmlSettings = new XmlWriterSettings
        {
            OmitXmlDeclaration = false,
            ConformanceLevel = ConformanceLevel.Document,       // have a xml header - this works
                                                                // fragment does not work - shows <data>..</data>\r\n
                                                                //                            <data>..</data>
                                                                // the real thing lokks like this:
                                                                //                            <data>..</data><data>..</data>
            Indent = true,                                      // nested content has a tab indent
            IndentChars = "\t",
            CheckCharacters = false,
            CloseOutput = false,
            Encoding = Constants.UTF8WithoutByteOrderMarker
        };
        public static XmlWriterSettings XmlSettings
        {
            get
            {
                return xmlSettings;
            }
        }

        /// <summary>
        /// Same as XmlSettings except that no XML declaration is written.
        /// </summary>
        static readonly XmlWriterSettings pClauseXmlSettings;
        public static XmlWriterSettings PClauseXmlSettings
        {
            get
            {
                return pClauseXmlSettings;
            }
        }

        /// <summary>
        /// Runs before the first use of any member of Statics, so PClauseXmlSettings is set by the
        /// time it is read.
        /// </summary>
        static Statics()
        {
            pClauseXmlSettings = new XmlWriterSettings();
            pClauseXmlSettings.OmitXmlDeclaration = true;
            pClauseXmlSettings.ConformanceLevel = ConformanceLevel.Document;       // have a xml header - this works
            // fragment does not work - shows <data>..</data>\r\n
            //                            <data>..</data>
            // the real thing lokks like this:
            //                            <data>..</data><data>..</data>
            pClauseXmlSettings.Indent = true;                                      // nested content has a tab indent
            pClauseXmlSettings.IndentChars = "\t";
            pClauseXmlSettings.CheckCharacters = false;
            pClauseXmlSettings.CloseOutput = false;
            pClauseXmlSettings.Encoding = Constants.UTF8WithoutByteOrderMarker;
        }

    }
}
