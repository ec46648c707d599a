/*
 * Reads and writes an XML block of installer settings, with nested AD integration, Azure AD and
 * multi-factor authentication parts. Settings59 parses the whole string in its constructor. It
 * finds each setting as the first descendant whose local name matches an enum member name, then
 * hands the ADIntegration element's markup to ADIntegrationSettings59, which builds the Azure AD
 * and MFA objects from their own elements. Writing runs the other way: each class emits an
 * XElement, and Settings59 stores nested documents as escaped text content, so reading parses that
 * text a second time. Missing or unparsable values fall back to defaults, but malformed XML throws
 * from XDocument.Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Renraro.Model;
using Renraro.Model.Admin;
using Renraro.Utils;

#nullable enable

namespace Lorviro.DBInstaller.Models;

internal class Settings59
{
	public string RtfPath { get; set; } = string.Empty;
	public XDocument? TableDesignerStyles { get; set; }
	public ApplicationServerFunctionality ApplicationServerFunctionality { get; set; }
	public SpecsSqlFetchKind SpecsSqlFetchKind { get; set; } = SpecsSqlFetchKind.JoinToGetSpecs;
	public ADIntegrationSettings59? ADIntegration { get; set; }

	/// <summary>
	/// All parsing happens in this constructor, so an instance is loaded from the string as it is
	/// created.
	/// </summary>
	public Settings59(string settingsAsXml)
	{
		readXml(settingsAsXml);
	}

	protected void readXml(string settingsAsXml)
	{
		var document = XDocument.Parse(settingsAsXml);
		foreach (SettingType settingType in Enum.GetValues(typeof(SettingType)).Cast<SettingType>())
		{
			// Matching uses the local name only, so namespaces are ignored. Descendants searches
			// the whole tree and takes the first match in document order; nested documents written
			// by GetAsXDocument are escaped text, not elements, so their names are never matched
			// here.
			var element = document.Descendants().FirstOrDefault(n => n.Name.LocalName == settingType.ToString());
			switch (settingType)
			{
				case SettingType.RtfPath:
					// A missing element yields null here, replacing the empty-string default.
					RtfPath = element?.Value!;
					break;

				case SettingType.TableDesignerStyles:
					// The element's text is itself a serialized document and is parsed again;
					// missing or empty text gives null, while text that is not well-formed XML
					// throws.
					TableDesignerStyles = string.IsNullOrEmpty(element?.Value) ? null : XDocument.Parse(element!.Value);
					break;

				case SettingType.ApplicationServerFunctionality:
					// Missing or non-integer text casts 0; text "3" gives the enum value 3 even
					// when no named member has that number.
					ApplicationServerFunctionality = (ApplicationServerFunctionality)(int.TryParse(element?.Value, out var applicationServerFunctionality) ? applicationServerFunctionality : 0);
					break;

				case SettingType.SpecsSqlFetchKind:
					// Enum.TryParse accepts a member name or a numeric string; on failure the
					// current value, JoinToGetSpecs unless changed, stays.
					if (Enum.TryParse<SpecsSqlFetchKind>(element?.Value, out var specsSqlFetchKind))
					{
						SpecsSqlFetchKind = specsSqlFetchKind;
					}

					break;

				case SettingType.ADIntegration:
					// The nested parser looks for AzureAD and MultiFactorAuthentication inside the
					// markup it is given. Writing stores that markup as text content (see
					// GetAsXDocument), so that text is parsed; nested or empty elements are passed whole.
					ADIntegration = element != null ? new ADIntegrationSettings59(element.HasElements || string.IsNullOrEmpty(element.Value) ? element.ToString() : element.Value) : null;
					break;
			}
		}
	}

	public virtual XDocument GetAsXDocument()
	{
		// Each value is written in the form readXml reads back: the functionality as its integer,
		// the fetch kind as its name, and the styles and AD integration as escaped markup text. A
		// null ADIntegration becomes an empty element, which readXml turns into an instance with
		// both parts null rather than null.
		XDocument result = XDocumentUtility.BuildEmptyDocument(
			new XElement("Settings",
				new XElement("RtfPath", RtfPath),
				new XElement("TableDesignerStyles", TableDesignerStyles?.ToString() ?? ""),
				new XElement("ApplicationServerFunctionality", (int)ApplicationServerFunctionality),
				new XElement("SpecsSqlFetchKind", SpecsSqlFetchKind),
				new XElement("ADIntegration", ADIntegration?.GetAsXElement().ToString() ?? "")
			)
		);

		return result;
	}
}

internal class ADIntegrationSettings59
{
	public AzureADSettings59? AzureAD { get; set; }
	public MultiFactorAuthenticationSettings59? MultiFactorAuthentication { get; set; }

	/// <summary>
	/// The markup's descendants are searched by name; a missing AzureAD or
	/// MultiFactorAuthentication element leaves that property null.
	/// </summary>
	public ADIntegrationSettings59(string adIntegrationSettingsAsXml)
	{
		if (adIntegrationSettingsAsXml == null)
		{
			return;
		}

		var document = XDocument.Parse(adIntegrationSettingsAsXml);

		foreach (ADIntegrationType type in Enum.GetValues(typeof(ADIntegrationType)).Cast<ADIntegrationType>())
		{
			// The whole matching element, not its text, is passed on, since each nested parser
			// searches for its own child elements.
			string? settingsAsXml = document.Descendants().FirstOrDefault(n => n.Name.LocalName == type.ToString())?.ToString();

			if (settingsAsXml != null)
			{
				switch (type)
				{
					case ADIntegrationType.AzureAD:
						AzureAD = new AzureADSettings59(settingsAsXml);
						break;

					case ADIntegrationType.MultiFactorAuthentication:
						MultiFactorAuthentication = new MultiFactorAuthenticationSettings59(settingsAsXml);
						break;
				}
			}
		}
	}

	public XElement GetAsXElement()
	{
		// Only non-null parts are emitted, so with neither set the result is an empty
		// ADIntegration element.
		List<XElement> descendants = new List<XElement>();
		XElement? element = null;

		if (AzureAD != null)
		{
			descendants.Add(AzureAD.GetAsXElement());
		}

		if (MultiFactorAuthentication != null)
		{
			descendants.Add(MultiFactorAuthentication.GetAsXElement());
		}

		element = new XElement("ADIntegration", descendants);
		return element;
	}
}

internal class AzureADSettings59
{
	private enum AzureADSettingsType
	{
		Active,
		ClientID,
		ClientSecret,
		TenantID,
		SimpleIntegration,
		GroupPrefix
	}

	/// <summary>
	/// Defaults to true, and stays true if the element holds text that bool.TryParse rejects.
	/// </summary>
	public bool Active { get; set; } = true;
	public string? ClientID { get; set; }
	public string? ClientSecret { get; set; }
	public string? TenantID { get; set; }
	public string? GroupPrefix { get; set; }
	public bool SimpleIntegration { get; set; }

	public AzureADSettings59()
	{
	}

	public AzureADSettings59(string azureADSettingsAsXml)
	{
		if (azureADSettingsAsXml == null)
		{
			return;
		}

		var document = XDocument.Parse(azureADSettingsAsXml);

		foreach (AzureADSettingsType type in Enum.GetValues(typeof(AzureADSettingsType)).Cast<AzureADSettingsType>())
		{
			// The root AzureAD element is also among the descendants but matches no enum name, so
			// only child values are read.
			string? valueAsString = document.Descendants().FirstOrDefault(n => n.Name.LocalName == type.ToString())?.Value;

			if (valueAsString != null)
			{
				switch (type)
				{
					case AzureADSettingsType.Active:
						Active = bool.TryParse(valueAsString, out bool active) ? active : true;
						break;

					case AzureADSettingsType.ClientID:
						ClientID = valueAsString;
						break;

					case AzureADSettingsType.ClientSecret:
						ClientSecret = valueAsString;
						break;

					case AzureADSettingsType.TenantID:
						TenantID = valueAsString;
						break;

					case AzureADSettingsType.SimpleIntegration:
						// This is an exact, case-sensitive comparison: XElement writes bools as
						// "true" or "false", so written values round-trip, but "True" reads as
						// false.
						SimpleIntegration = valueAsString == "true";
						break;

					case AzureADSettingsType.GroupPrefix:
						GroupPrefix = valueAsString;
						break;
				}
			}
		}
	}

	/// <summary>
	/// Null strings produce empty elements, so after a round trip ClientID, ClientSecret, TenantID
	/// and GroupPrefix read back as empty strings instead of null.
	/// </summary>
	public XElement GetAsXElement()
	{
		return new XElement(nameof(ADIntegrationType.AzureAD),
			new XElement(nameof(AzureADSettingsType.Active), Active),
			new XElement(nameof(AzureADSettingsType.ClientID), ClientID),
			new XElement(nameof(AzureADSettingsType.ClientSecret), ClientSecret),
			new XElement(nameof(AzureADSettingsType.TenantID), TenantID),
			new XElement(nameof(AzureADSettingsType.SimpleIntegration), SimpleIntegration),
			new XElement(nameof(AzureADSettingsType.GroupPrefix), GroupPrefix)
		);
	}
}

internal class MultiFactorAuthenticationSettings59
{
	public enum MultiFactorAuthenticationSettingsType
	{
		/// <summary>
		/// This member names the root element only; reading has no case for it, so the matching
		/// root is skipped.
		/// </summary>
		MultiFactorAuthentication,
		SmtpConnectionId,
		OnlyWebClient,
		UseMultiFactorAuthenticationRenraroClient,
		UseMultiFactorAuthenticationSupplierPortal,
	}

	public Guid? SmtpConnectionId { get; set; }

	public bool OnlyWebClient { get; set; } = true;

	public bool UseMultiFactorAuthenticationRenraroClient { get; set; } = true;

	public bool UseMultiFactorAuthenticationSupplierPortal { get; set; } = false;

	public MultiFactorAuthenticationSettings59(string multiFactorAuthenticationSettingsAsXml)
	{
		if (multiFactorAuthenticationSettingsAsXml == null)
		{
			return;
		}

		var document = XDocument.Parse(multiFactorAuthenticationSettingsAsXml);

		foreach (MultiFactorAuthenticationSettingsType type in Enum.GetValues(typeof(MultiFactorAuthenticationSettingsType)).Cast<MultiFactorAuthenticationSettingsType>())
		{
			string? valueAsString = document.Descendants().FirstOrDefault(n => n.Name.LocalName == type.ToString())?.Value;

			if (valueAsString != null)
			{
				switch (type)
				{
					case MultiFactorAuthenticationSettingsType.SmtpConnectionId:
						// Empty or invalid text leaves SmtpConnectionId null; a null id is written
						// as an empty element and so reads back as null.
						if (Guid.TryParse(valueAsString, out Guid guid))
						{
							SmtpConnectionId = guid;
						}
						break;

					case MultiFactorAuthenticationSettingsType.OnlyWebClient:
						OnlyWebClient = bool.TryParse(valueAsString, out bool onlyWebClient) ? onlyWebClient : true;
						break;

					case MultiFactorAuthenticationSettingsType.UseMultiFactorAuthenticationRenraroClient:
						UseMultiFactorAuthenticationRenraroClient = bool.TryParse(valueAsString, out bool useMultiFactorAuthenticationRenraroClient) ? useMultiFactorAuthenticationRenraroClient : true;
						break;

					case MultiFactorAuthenticationSettingsType.UseMultiFactorAuthenticationSupplierPortal:
						// Unparsable text gives true here, although the property's default is
						// false.
						UseMultiFactorAuthenticationSupplierPortal = bool.TryParse(valueAsString, out bool useMultiFactorAuthenticationSupplierPortal) ? useMultiFactorAuthenticationSupplierPortal : true;
						break;
				}
			}
		}
	}

	public XElement GetAsXElement()
	{
		// Child order differs from the enum, which does not matter because reading finds each
		// value by name.
		return new XElement($"{MultiFactorAuthenticationSettingsType.MultiFactorAuthentication}",
			new XElement($"{MultiFactorAuthenticationSettingsType.SmtpConnectionId}", SmtpConnectionId),
			new XElement($"{MultiFactorAuthenticationSettingsType.UseMultiFactorAuthenticationRenraroClient}", UseMultiFactorAuthenticationRenraroClient),
			new XElement($"{MultiFactorAuthenticationSettingsType.UseMultiFactorAuthenticationSupplierPortal}", UseMultiFactorAuthenticationSupplierPortal),
			new XElement($"{MultiFactorAuthenticationSettingsType.OnlyWebClient}", OnlyWebClient)
		);
	}
}
