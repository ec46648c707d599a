using System;

namespace Renraro.Lib.Utils
{
    /// <summary>
    /// The address of an HTTP endpoint together with how a client for it is set up.
    /// </summary>
    public class UriConnectionString
    {
        public UriConnectionString(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }

        /// <summary>
        /// Null leaves the client's default timeout.
        /// </summary>
        public TimeSpan? RequestTimeout { get; set; }

        public bool DisableServerCertificateValidation { get; set; }
    }
}
