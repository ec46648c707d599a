/*
 * Reads the secret key, issuer and audience from app settings once, at construction; the
 * multi-factor audience is a fixed string and the supplier audience derives from the base
 * audience.
 */
using System.Collections.Generic;
using System.Configuration;

namespace Renraro.Authentication
{
    public class RenraroTokenGeneratorConfiguration : IRenraroTokenGeneratorConfiguration, IRenraroTokenConfiguration
    {
        public RenraroTokenGeneratorConfiguration()
        {
            SecretKey = ConfigurationManager.AppSettings["Renraro:SecretKey"];
            Issuer = ConfigurationManager.AppSettings["Renraro:Issuer"];
            Audience = ConfigurationManager.AppSettings["Renraro:Audience"];
        }

        public string SecretKey { get; }
        public string Issuer { get; }
        public string Audience { get; }
        public string MfaAudience => "Renraro.Web.Client.MultiFactorAuthentication";
        /// <summary>
        /// With a missing Audience setting, this yields just ".Supplier".
        /// </summary>
        public string SupplierAudience => Audience + ".Supplier";
        /// <summary>
        /// Builds a new three-element array on each read, and keeps any null setting as a null
        /// entry.
        /// </summary>
        public IEnumerable<string> ValidAudiences => new[] { Audience, MfaAudience, SupplierAudience };
    }
}
