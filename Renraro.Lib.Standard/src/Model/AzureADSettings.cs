namespace Renraro.Model
{
    /// <summary>
    /// Entra ID (Azure AD) application settings for federated login.
    /// </summary>
    public class AzureADSettings
    {
        public bool Active { get; set; }
        public string TenantID { get; set; }
        public string ClientID { get; set; }
        public string ClientSecret { get; set; }
        public string GroupPrefix { get; set; }
        public bool SimpleIntegration { get; set; }
    }
}
