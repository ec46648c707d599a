using System.Collections.Specialized;

namespace Renraro.Lib.Utils
{
	public static class SettingsUtils
	{
		/// <summary>
		/// The integer under key, or defaultValue when the key is absent or not an integer.
		/// </summary>
		public static int GetIntegerSettingOrDefault(NameValueCollection settings, string key, int defaultValue)
		{
			return int.TryParse(settings?[key], out int value) ? value : defaultValue;
		}
	}
}
