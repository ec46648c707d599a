/*
 * Groups small environment settings: a read-only client API key, switches for multi-factor
 * authentication, an RTF path, table designer styles held as an XML document, and the application
 * server's functionality. Apart from the key, all are mutable property bags.
 */
using System;
using System.Xml.Linq;
using Renraro.Model.Admin;

namespace Renraro.Model
{
	/// <summary>
	/// The key clients of an environment authenticate with.
	/// </summary>
	public class ClientApiSecret
	{
		public ClientApiSecret(string key)
		{
			Key = key;
		}

		public string Key { get; }
	}

	public class MultiFactorAuthenticationSettings
	{
		public Guid? SmtpConnectionId { get; set; }
		public bool OnlyWebClient { get; set; }
		public bool UseMultiFactorAuthenticationRenraroClient { get; set; }
		public bool UseMultiFactorAuthenticationSupplierPortal { get; set; }
	}

	public class RtfPathSettings
	{
		public string RtfPath { get; set; }
	}

	public class TableDesignerStylesSettings
	{
		public XDocument TableDesignerStyles { get; set; }
	}

	public class ApplicationServerSettings
	{
		public ApplicationServerFunctionality ApplicationServerFunctionality { get; set; }
	}
}
