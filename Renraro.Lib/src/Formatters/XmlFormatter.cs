/*
 * Turns object graphs into XML and back by overriding the AnyFormatter hooks. Serialize and
 * Deserialize open an XmlTextWriter or XmlTextReader on the stream, keep it in a field and hand
 * over to the base class. The Write, Read and Object overrides act only on that field, so they
 * work only while one of those two calls is running. Because the reader and writer live in shared
 * fields, each instance can run one serialization or deserialization at a time. Objects become
 * elements with a full type name attribute, and leaf values become text elements.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Text;
using System.Linq;

namespace Renraro.Formatters
{
	/// <summary>
	/// Serializes object graphs into XML or deserializes XML into an object graph.
	/// </summary>
	/// <remarks>
	/// The XmlFormatter works similar to a BinaryFormatter, but instead of producing binary data on serialization, it produces readable XML. 
	/// It can parse the XML back into objects on deserialization.
	/// <para>
	/// Every object is written as an element with a type attribute containing the full type name.
	/// Leaf values are written as elements with text content. Values declared as Object are written as
	/// AnyType elements whose type attribute holds the type name of the value.
	/// </para>
	/// <para>
	/// Sub-dimensions of arrays are written as elements whose name is prefixed with "ArrayOf" once per dimension.
	/// </para>
	/// </remarks>
	public class XmlFormatter : AnyFormatter, IDisposable
	{
		/// <summary>
		/// Copied to the writer at the start of each Serialize, so a change takes effect on the
		/// next call.
		/// </summary>
		char indentChar = ' ';

		/// <summary>
		/// Indent character.
		/// </summary>
		public char IndentChar
		{
			get { return indentChar; }
			set { 
				if (indentChar == value)
					return;
				indentChar = value; 
			}
		}

		/// <summary>
		/// How many IndentChar characters are written per nesting level; the writer uses this only
		/// when Formatting is Indented.
		/// </summary>
		int indentation = 2;

		/// <summary>
		/// Number of indents.
		/// </summary>
		public int Indentation
		{
			get { return indentation; }
			set { 
				if (indentation == value)
					return;
				indentation = value; 
			}
		}

		/// <summary>
		/// None writes the whole document without line breaks.
		/// </summary>
		Formatting formatting = Formatting.None;

		/// <summary>
		/// Indent formatting while serializing.
		/// </summary>
		public Formatting Formatting
		{
			get { return formatting; }
			set { 
				if (formatting == value)
					return;
				formatting = value; 
			}
		}

        /// <summary>
        /// Disposes whichever writer and reader the most recent Serialize or Deserialize created,
        /// including a writer left open when the base Serialize threw before Close ran.
        /// </summary>
        public void Dispose()
        {
            if (writer != null)
            {
                writer.Dispose();
            }
            if (reader != null)
            {
                reader.Dispose();
            }
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Instantiates an XmlFormatter
        /// </summary>
        public XmlFormatter()	{ }

		XmlTextWriter writer;
		/// <summary>
		/// Serializes a System.Object into the specified System.IO.Stream.
		/// </summary>
		/// <param name="serializationStream">The System.IO.Stream to serialize WriteValue into.</param>
		/// <param name="graph">The object graph to serialize.</param>
		public override void Serialize(Stream serializationStream, object graph)
		{
			// A new writer is created for every call and kept in the field so the Write overrides
			// can reach it.
			writer = new XmlTextWriter(serializationStream, Encoding.UTF8);
			writer.IndentChar = IndentChar;
			writer.Indentation = Indentation;
			writer.Formatting = Formatting;

			base.Serialize(serializationStream, graph);
			// Close flushes the buffered XML out to the stream.
			writer.Close();
		}

		XmlTextReader reader;

		/// <summary>
		/// Deserializes XML from the specified System.IO.Stream into an object graph.
		/// </summary>
		/// <param name="serializationStream">The System.IO.Stream that contains the serialized data to deserialize.</param>
		/// <returns>The top object of the deserialized graph.</returns>
		public override object Deserialize(Stream serializationStream)
		{
			reader = new XmlTextReader(serializationStream);
			reader.WhitespaceHandling = WhitespaceHandling.Significant; // Have to use Significant instead of None due to http://support.microsoft.com/default.aspx?scid=kb;en-us;329977
			try
			{
				// The finally block closes the reader even when the base class throws partway
				// through the graph.
				return base.Deserialize(serializationStream);
			}
			finally
			{
				reader.Close();
			}
		}

		/// <summary>
		/// Reads one element header into entry and returns false when the next node is not a start
		/// element, which marks the end of the current object's children. For
		/// &lt;Age&gt;42&lt;/Age&gt; it sets Name "Age" and Value "42" and consumes the end tag.
		/// For &lt;Person type="..."&gt;, which has child elements, it sets Name and Type and
		/// leaves the reader on the first child; ReadObjectEnd later consumes &lt;/Person&gt;.
		/// </summary>
		public override bool ReadNext(Entry entry)
		{
			// IsStartElement skips whitespace, comments and processing instructions before testing
			// the node, so an end tag or the end of input gives false.
			if (!reader.IsStartElement())
			{
				return false;
			}

			reader.MoveToElement();
			entry.Name = reader.Name;
			if (reader.MoveToAttribute("type"))
			{
				// Positions the reader on the attribute's text so that reader.Value holds the type
				// name.
				reader.ReadAttributeValue();
				if (reader.Value == "AnyType")
				{
					entry.Type = typeof (object);
				}
				else
				{
					// Searches every loaded assembly and takes the first that resolves the full
					// type name; the Type stays null if none does. The name must be a full name
					// such as the FullName written by WriteObjectBegin.
					entry.Type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(reader.Value)).FirstOrDefault(t => t != null);
				}
				// Returns from the attribute to the element so ReadStartElement can consume the
				// start tag.
				reader.MoveToElement();
			}

			reader.ReadStartElement();
			// A text node means a leaf value; any other node is a child element or the end tag,
			// which are left for later calls.
			if (reader.NodeType == XmlNodeType.Text)
			{
				entry.Value = reader.ReadString();
				reader.ReadEndElement();
			}
			return true;
		}

		public override void ReadObjectEnd()
		{
			reader.ReadEndElement();
		}

		/// <summary>
		/// A null value writes nothing at all, so that member has no element in the output.
		/// </summary>
		public override void WriteValue(string name, object value)
		{
			if (value == null)
				return;

			// A value declared as Object is wrapped with its short runtime type name, for example
			// the int 5 becomes <AnyType type="Int32">5</AnyType>.
			if (name == typeof (object).Name)
			{
				name = "AnyType";
				writer.WriteStartElement(name);
				writer.WriteAttributeString("type", value.GetType().Name);
				writer.WriteString(convertToXmlString(value));
				writer.WriteEndElement();
			}
			else
			{
				writer.WriteElementString(name, convertToXmlString(value));
			}
		}

		/// <summary>
		/// A sub-dimension element gets one "ArrayOf" prefix per dimension and no type attribute.
		/// For example, 2 dimensions with Name "Item" gives &lt;ArrayOfArrayOfItem&gt;. Every other
		/// element carries the full type name that ReadNext resolves.
		/// </summary>
		public override void WriteObjectBegin(Entry entry)
		{
			if (entry.ArrayInfo.IsSubDimension)
			{
				writer.WriteStartElement(makeDimName(entry.ArrayInfo.GetDimensions()) + entry.Name);
			}
			else
			{
				writer.WriteStartElement(entry.Name);
				writer.WriteAttributeString("type", entry.Type.FullName);
			}
		}

		public override void WriteObjectEnd(Entry entry)
		{
			writer.WriteEndElement();
		}

        /// <summary>
        /// With nothing written between start and end, the writer emits a self-closing element, for
        /// example &lt;Name type="..." /&gt;.
        /// </summary>
        public override void WriteObjectEmpty(Entry entry)
		{
			WriteObjectBegin(entry);
			WriteObjectEnd(entry);
		}

        /// <summary>
        /// A dimension count of zero or less gives an empty prefix.
        /// </summary>
        private string makeDimName(int dimensions)
		{
			string makeName = "";
			for (int i = 0; i < dimensions; ++i)
			{
				makeName += "ArrayOf";
			}
			return makeName;
		}


		/// <summary>
		/// Matches exact runtime types only, so subclasses and enums fall through to ToString.
		/// XmlConvert gives culture-independent text: the double 1.5 always becomes "1.5" and the
		/// bool true becomes "true", where ToString would give "True".
		/// </summary>
		private string convertToXmlString(object anyType)
		{
			// special casing the ones that don't match casing in deserialize
			string convertedToString;
			if (typeof (Guid) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((Guid) anyType);
			}
			else if (typeof (DateTime) == anyType.GetType())
			{
				// Utc mode converts the time to UTC and writes it with a trailing Z.
				convertedToString = XmlConvert.ToString((DateTime) anyType, XmlDateTimeSerializationMode.Utc);
			}
			else if (typeof (TimeSpan) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((TimeSpan) anyType);
			}
			else if (typeof (double) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((double) anyType);
			}
			else if (typeof (float) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((float) anyType);
			}
			else if (typeof (ulong) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((ulong) anyType);
			}
			else if (typeof (uint) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((uint) anyType);
			}
			else if (typeof (ushort) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((ushort) anyType);
			}
			else if (typeof (byte) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((byte) anyType);
			}
			else if (typeof (long) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((long) anyType);
			}
			else if (typeof (int) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((int) anyType);
			}
			else if (typeof (short) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((short) anyType);
			}
			else if (typeof (sbyte) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((sbyte) anyType);
			}
			else if (typeof (decimal) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((decimal) anyType);
			}
			else if (typeof (char) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((char) anyType);
			}
			else if (typeof (bool) == anyType.GetType())
			{
				convertedToString = XmlConvert.ToString((bool) anyType);
			}
			else
			{
				// Strings, enums and all other types use their own ToString, which for a string is
				// the string itself.
				convertedToString = anyType.ToString();
			}
			return convertedToString;
		}
	}
}
