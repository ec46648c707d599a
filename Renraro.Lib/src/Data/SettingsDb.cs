using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Renraro.Model;
using Renraro.Security;

namespace Renraro.Data
{
	/// <summary>
	/// Settings objects stored one per row of the Settings table (per environment or global), as
	/// JSON. The row access is left to the schema-specific subclasses; values of sensitive rows are
	/// stored encrypted by DataProtection and decrypted here.
	/// </summary>
	public abstract class SettingsDb
	{
		/// <summary>
		/// Settings class (by name, as some live in other assemblies) and the row type it is stored
		/// under.
		/// </summary>
		private static readonly Dictionary<string, SettingType> settingTypes = new Dictionary<string, SettingType>
		{
			["ClientApiSecret"] = SettingType.ClientApiSecret,
			["TranslationSettings"] = SettingType.Translation,
			["AzureADSettings"] = SettingType.AzureAD,
			["MultiFactorAuthenticationSettings"] = SettingType.MultiFactorAuthentication,
			["RtfPathSettings"] = SettingType.RtfPath,
			["TableDesignerStylesSettings"] = SettingType.TableDesignerStyles,
			["ApplicationServerSettings"] = SettingType.ApplicationServerFunctionality,
		};

		protected DbUtils _dbu;

		protected SettingsDb(IRenraroConnectionStringSettings connectionStringSettings)
		{
			_dbu = new DbUtils(connectionStringSettings);
		}

		protected abstract (string value, bool sensitive)? getRow(SettingType type, Guid? environmentId);

		protected abstract void upsert(SettingType type, Guid? environmentId, string value);

		/// <summary>
		/// Types holding secrets (keys, client secrets).
		/// </summary>
		public static bool IsSensitive(SettingType type)
		{
			return type == SettingType.ClientApiSecret || type == SettingType.Translation || type == SettingType.AzureAD;
		}

		public T Get<T>() where T : class => get<T>(null);

		public T GetForEnvironment<T>(Guid environmentId) where T : class => get<T>(environmentId);

		public void Save<T>(T settings) where T : class => upsert(typeOf<T>(), null, JsonConvert.SerializeObject(settings));

		public void SaveForEnvironment<T>(Guid environmentId, T settings) where T : class
			=> upsert(typeOf<T>(), environmentId, JsonConvert.SerializeObject(settings));

		/// <summary>
		/// Null when there is no row or its value is NULL.
		/// </summary>
		private T get<T>(Guid? environmentId) where T : class
		{
			var row = getRow(typeOf<T>(), environmentId);
			if (row?.value == null)
			{
				return null;
			}
			string json = row.Value.sensitive ? DataProtection.Decrypt(row.Value.value) : row.Value.value;
			return JsonConvert.DeserializeObject<T>(json);
		}

		private static SettingType typeOf<T>()
		{
			if (!settingTypes.TryGetValue(typeof(T).Name, out SettingType type))
			{
				throw new PDeveloperException($"'{typeof(T).Name}' is not a settings type");
			}
			return type;
		}
	}
}
