/*
 * Configuration key names; LogPath uses a dot separator, while CommandTimeout uses a colon.
 */
namespace Renraro.Lib.Utils
{
    public static class SettingsNames
    {
        public const string LogPath = "Renraro.LogPath";
        public const string CommandTimeout = "Renraro:CommandTimeout";
    }
}
