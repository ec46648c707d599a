/*
 * Serializes with an XmlSerializer built for the runtime type, so a derived object writes its own
 * members. Deserialization needs the target type passed in. In both serialize methods obj must not
 * be null, because GetType is called on it.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Renraro.Utils;

namespace Renraro.Formatters
{
	/// <summary>
	/// XmlSerializer round trip of an object (honours its [XmlRoot]/[XmlElement]/[XmlIgnore]).
	/// </summary>
	public static class PXmlSerializer
	{
		public static string SerializeToXml(object obj)
		{
			using (var writer = new Utf8StringWriter())
			{
				new XmlSerializer(obj.GetType()).Serialize(writer, obj);
				return writer.ToString();
			}
		}

		public static void SerializeToXml(object obj, Stream stream)
		{
			new XmlSerializer(obj.GetType()).Serialize(stream, obj);
		}

		public static object DeserializeFromXml(string xml, Type type)
		{
			using (var reader = new StringReader(xml))
			{
				return new XmlSerializer(type).Deserialize(reader);
			}
		}
	}
}
