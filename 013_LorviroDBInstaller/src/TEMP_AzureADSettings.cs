// TEMPORARY (installer helper): remove once AzureADSettings lives in 009 (see /tmp/requests/installer.md)
namespace Renraro.Model
{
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
