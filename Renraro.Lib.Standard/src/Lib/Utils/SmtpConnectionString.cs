namespace Renraro.Lib.Utils
{
    /// <summary>
    /// The settings of an SMTP server, held as a connection string by SmtpConnectionStringParser.
    /// </summary>
    public class SmtpConnectionString
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string FromAddress { get; set; }
        public string FromName { get; set; }
        public bool UseSSL { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
