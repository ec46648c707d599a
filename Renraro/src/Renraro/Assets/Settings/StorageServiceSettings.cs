/*
 * Holds a storage service's settings as an XML-serializable object: its API key, active flag,
 * connection string and log level. GetDefault builds an inactive instance with a new random key.
 * ToString writes it as indented XML and InitializeFromXml reads such text back, leaving
 * LocationPath unset because it is excluded from the XML.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Renraro.Assets.Settings
{
	[Serializable]
	public class StorageServiceSettings
	{
		public const string STORAGE_SERVICE_CONFIG_FILE_NAME = "StorageService.config";

		#region [ Private members ]

		Guid apiKey;
		bool active;
		string absConnectionString;

		LogType logLevel;
		string locationPath;
		#endregion

		#region [ Public properties ]

		public Guid ApiKey
		{
			get { return this.apiKey; }
			set { this.apiKey = value; }
		}

		public bool Active
		{
			get { return this.active; }
			set { this.active = value; }
		}

		public string AbsConnectionString
		{
			get { return this.absConnectionString; }
			set { this.absConnectionString = value; }
		}

		public LogType LogLevel
		{
			get { return this.logLevel; }
			set { this.logLevel = value; }
		}

		/// <summary>
		/// Not written by ToString nor read by InitializeFromXml, so it is null after loading until
		/// assigned.
		/// </summary>
		[XmlIgnore]
		public string LocationPath
		{
			get { return this.locationPath; }
			set { this.locationPath = value; }
		}
		#endregion

		#region [ Methods ]
		/// <summary>
		/// Each call creates a new random ApiKey, so two defaults built this way carry different
		/// keys.
		/// </summary>
		public static StorageServiceSettings GetDefault()
		{
			return new StorageServiceSettings
			{
				ApiKey = Guid.NewGuid(),
				Active = false,
				AbsConnectionString = "",
				LogLevel = LogType.Error,
				LocationPath = "",
			};
		}

		public override string ToString()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(StorageServiceSettings));
			StringWriter sw = new StringWriter();

			using (sw)
			{
				XmlTextWriter xtw = new XmlTextWriter(sw);
				xtw.Formatting = Formatting.Indented;

				using (xtw)
				{
					serializer.Serialize(xtw, this);
					return sw.ToString();
				}
			}
		}

		/// <summary>
		/// A null argument throws in StringReader, malformed XML throws from Deserialize, and a
		/// type mismatch yields null through the 'as' cast.
		/// </summary>
		public static StorageServiceSettings InitializeFromXml(string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(StorageServiceSettings));
				return serializer.Deserialize(reader) as StorageServiceSettings;
			}
		}
		#endregion
	}
}
