/*
 * Converts object graphs to and from SOAP text with SoapFormatter, passing bytes through UTF-8 in
 * both directions, and forwards the XML calls to PXmlSerializer.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Soap;
using System.Reflection;
using System.Text;

namespace Renraro.Formatters
{
    [Obfuscation(Feature= "warn-on-reflection", Exclude= true)]
    public static class Serializer
    {
        public static string SerializeToSoap(object graph)
        {
            SoapFormatter formatter = new SoapFormatter();
            // The simple assembly format writes assembly names without version details, so the
            // text can be read back where assembly versions differ.
            formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;

            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, graph);

            // ToArray copies only the written bytes, not the unused part of the stream's buffer.
            string text= Encoding.UTF8.GetString(stream.ToArray());
            stream.Close();

            return text;
        }

        public static object DeserializeFromSoap(string soapFormat)
        {
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(soapFormat));

            SoapFormatter formatter = new SoapFormatter();
            // The same setting on reading lets types bind even when assembly versions differ.
            formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
            
            object graph = formatter.Deserialize(stream);
            stream.Close();

            return graph;
        }

        /// <summary>
        /// XmlSerializer round trip (see PXmlSerializer).
        /// </summary>
        public static string SerializeToXml(object graph)
        {
            return PXmlSerializer.SerializeToXml(graph);
        }

        public static object DeserializeFromXml(string xml, Type type)
        {
            return PXmlSerializer.DeserializeFromXml(xml, type);
        }
    }
}
