/*
 * Holds a media service's settings as an XML-serializable object and converts it to and from XML
 * text. GetDefault builds an inactive instance with empty paths and connection strings and an
 * Error log level. ToString writes the public properties as indented XML and InitializeFromXml
 * reads such text back. LocationPath is left out of the XML, so it has to be set again after every
 * load.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Renraro.Assets.Settings
{
	[Serializable]
	public class MediaServiceSettings
	{
		/// <summary>
		/// Const members are not serialized, so this name never appears in the XML output.
		/// </summary>
		public const string MEDIA_SERVICE_CONFIG_FILE_NAME = "MediaService.config";

		#region [ Private members ]

		Guid id;
		bool isActive;
		string name;

		int watermarkRange;
		string watermarkPath;
		string noImageImagePath;

		string httpCacheability;

		string dbConnectionString;
		string absConnectionString;
		string storageServiceUrl;
		string storageServiceKey;

		/// <summary>
		/// These initializers also apply to instances the serializer creates, so elements missing
		/// from the XML keep these values; GetDefault repeats them explicitly.
		/// </summary>
		int readTimeoutInMs = 5000;
		int writeTimeoutInMs = 5000;
		int minimumDiskSpaceInMb = 100;
		/// <summary>
		/// 300000 ms equals five minutes.
		/// </summary>
		int cacheRecheckDelayInMs = 300000;

		string cacheRelativePath = "Cache";

		LogType logLevel;

		string locationPath;
		#endregion

		#region [ Public properties ]

		public Guid ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		public bool IsActive
		{
			get { return this.isActive; }
			set { this.isActive = value; }
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public int WatermarkRange
		{
			get { return this.watermarkRange; }
			set { this.watermarkRange = value; }
		}

		public string WatermarkPath
		{
			get { return this.watermarkPath; }
			set { this.watermarkPath = value; }
		}

		public string NoImageImagePath
		{
			get { return this.noImageImagePath; }
			set { this.noImageImagePath = value; }
		}

		public string HttpCacheability
		{
			get { return this.httpCacheability; }
			set { this.httpCacheability = value; }
		}

        /// <summary>
        /// The XML element is named after this property, not after the dbConnectionString field
        /// behind it.
        /// </summary>
        public string RenraroDBConnectionString
        {
            get { return this.dbConnectionString; }
            set { this.dbConnectionString = value; }
        }

		public string AbsConnectionString
		{
			get { return this.absConnectionString; }
			set { this.absConnectionString = value; }
		}

		public string StorageServiceUrl
		{
			get { return this.storageServiceUrl; }
			set { this.storageServiceUrl = value; }
		}

		public string StorageServiceKey
		{
			get { return this.storageServiceKey; }
			set { this.storageServiceKey = value; }
		}


		public int ReadTimeoutInMs
		{
			get { return this.readTimeoutInMs; }
			set { this.readTimeoutInMs = value; }
		}

		public int WriteTimeoutInMs
		{
			get { return this.writeTimeoutInMs; }
			set { this.writeTimeoutInMs = value; }
		}

		public int MinimumDiskSpaceInMb
		{
			get { return this.minimumDiskSpaceInMb; }
			set { this.minimumDiskSpaceInMb = value; }
		}

		public int CacheRecheckDelayInMs
		{
			get { return this.cacheRecheckDelayInMs; }
			set { this.cacheRecheckDelayInMs = value; }
		}

		public string CacheRelativePath
		{
			get { return this.cacheRelativePath; }
			set { this.cacheRelativePath = value; }
		}

		/// <summary>
		/// Serialized as the LogType member's name, so renaming a member stops older XML from
		/// loading.
		/// </summary>
		public LogType LogLevel
		{
			get { return this.logLevel; }
			set { this.logLevel = value; }
		}

		/// <summary>
		/// Skipped by XmlSerializer: ToString omits it and InitializeFromXml leaves it null, so it
		/// must be assigned after loading.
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
		/// Every call builds a new object with a fresh random ID, inactive, with empty strings and
		/// a log level of Error.
		/// </summary>
		public static MediaServiceSettings GetDefault()
		{
			return new MediaServiceSettings
			{
				ID = Guid.NewGuid(),
				IsActive = false,
				Name = "Default",
				WatermarkRange = 0,
				WatermarkPath = "",
				NoImageImagePath = "",
				HttpCacheability = "Server",
                RenraroDBConnectionString = "",
                AbsConnectionString = "",
				StorageServiceUrl = "",
				StorageServiceKey = "",
				ReadTimeoutInMs = 5000,
				WriteTimeoutInMs = 5000,
				MinimumDiskSpaceInMb = 100,
				CacheRecheckDelayInMs = 300000,
				CacheRelativePath = "Cache",
				LogLevel = LogType.Error,
				LocationPath = "",
			};
		}

		public override string ToString()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(MediaServiceSettings));
			StringWriter sw = new StringWriter();

			using (sw)
			{
				XmlTextWriter xtw = new XmlTextWriter(sw);
				xtw.Formatting = Formatting.Indented;

				using (xtw)
				{
					serializer.Serialize(xtw, this);
					// The text is taken inside both using blocks, and the writers are disposed
					// only after the value is captured.
					return sw.ToString();
				}
			}
		}

		/// <summary>
		/// Expects XML shaped like ToString's output; a null string throws in StringReader,
		/// malformed XML throws from Deserialize, and the 'as' cast yields null instead of throwing
		/// on a type mismatch.
		/// </summary>
		public static MediaServiceSettings InitializeFromXml(string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(MediaServiceSettings));
				return serializer.Deserialize(reader) as MediaServiceSettings;
			}
		}
		#endregion
	}
}
