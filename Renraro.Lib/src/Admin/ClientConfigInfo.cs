/*
 * Holds a client's connection settings and moves them to and from XML through PXmlSerializer. The
 * connection string is kept in clear in memory, but it crosses the XML boundary only through
 * ConnectionStringEncrypted, which passes it through the static Crypto. Because Crypto is shared
 * by every instance, it must be set before saving or loading; while it is null, the value is
 * written and read as is.
 */
using System;
using System.Xml.Serialization;
using Renraro.Formatters;
using Renraro.Security;
using System.IO;

namespace Renraro.Admin
{
	[XmlRoot("ClientConnectionConfiguration")]
	[Serializable]
	public class ClientConfigInfo
	{
		public static Crypto Crypto;

		public ClientConfigInfo()
		{

		}

		[XmlIgnore]
		public string ConnectionString { get; set; } = "";

		[XmlElement("ConnectionString", typeof(string))]
		public string ConnectionStringEncrypted
		{
			get
			{
				// An empty string stays empty in both directions, so it is never handed to Crypto.
				if (this.ConnectionString == "") return this.ConnectionString;
				if (Crypto == null) return this.ConnectionString;

				return Crypto.EncryptToBase64(this.ConnectionString);
			}
			set
			{
				if (value == "")
				{
					this.ConnectionString = "";
					return;
				}
				if (Crypto == null)
				{
					this.ConnectionString = value;
					return;
				}

				this.ConnectionString = Crypto.DecryptFromBase64(value);
			}
		}

		[XmlElement("WebServiceUrl", typeof(string))]
		public string WebServiceUrl { get; set; } = "";

		[XmlElement("HostName", typeof(string))]
		public string HostName { get; set; } = "";
		
		[XmlElement("RibbonColor", typeof(string))]
		public string RibbonColor { get; set; } = "";

		/// <summary>
		/// Get or set (Load()) information as XML.
		/// </summary>
		[XmlIgnore]
		public string AsXml
		{
			get
			{
				return PXmlSerializer.SerializeToXml(this);
			}
			set
			{
				// Parses into a temporary instance and then copies its four values in, so this
				// object keeps its identity.
				ClientConfigInfo tmp = CreateFromString(value);
				this.Load(tmp);
			}
		}

		public void SaveTo(Stream stream)
		{
			PXmlSerializer.SerializeToXml(this, stream);
		}
		/// <summary>
		/// Copies only these four settings. A new setting must be added here too, or the AsXml
		/// setter will drop it.
		/// </summary>
		public void Load(ClientConfigInfo configInfo)
		{
			this.ConnectionString = configInfo.ConnectionString;
			this.WebServiceUrl = configInfo.WebServiceUrl;
			this.HostName = configInfo.HostName;
			this.RibbonColor = configInfo.RibbonColor;
		}

		public static ClientConfigInfo CreateFrom(string filePath)
		{
			using (StreamReader r = new StreamReader(filePath))
			{
				string s = r.ReadToEnd();
				return CreateFromString(s);
			}
		}

		public static ClientConfigInfo CreateFromString(string xml)
		{
			return (ClientConfigInfo)PXmlSerializer.DeserializeFromXml(xml, typeof(ClientConfigInfo));
		}
	}
}
