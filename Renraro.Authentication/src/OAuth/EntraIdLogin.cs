/*
 * IsAvailable reports whether the settings are active and carry a tenant, client id and secret.
 * Create builds an AzureWebLogin from those three without checking them, so IsAvailable should be
 * called first.
 */
using Renraro.Model;

namespace Renraro.Authentication.OAuth;

public static class EntraIdLogin
{
    public const string CallbackPath = @"oauth/entra/callback";

    public static bool IsAvailable(AzureADSettings settings)
    {
        return settings != null
            && settings.Active
            && !string.IsNullOrWhiteSpace(settings.TenantID)
            && !string.IsNullOrWhiteSpace(settings.ClientID)
            && !string.IsNullOrWhiteSpace(settings.ClientSecret);
    }

    public static AzureWebLogin Create(AzureADSettings settings)
    {
        return new AzureWebLogin(settings.TenantID, settings.ClientID, settings.ClientSecret);
    }
}
