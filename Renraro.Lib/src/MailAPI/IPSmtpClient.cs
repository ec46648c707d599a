namespace Renraro.MailAPI {
    /// <summary>
    /// Interface to enable test and mock implementations of PSmtpClient (which is in Renraro.Lib.Standard)
    /// </summary>
    public interface IPSmtpClient {
        string FromEmail { get; }
        string FromName { get; }
        string Host { get; }
        string Password { get; }
        int Port { get; }
        string UserName { get; }
        /// <summary>
        /// Host, Port, UseSSL and the credentials are exposed read-only so a mock can report the
        /// settings a real client would use.
        /// </summary>
        bool UseSSL { get; }
        /// <summary>
        /// Sends an email message using MimeKit
        /// </summary>
        /// <param name="toEmail">Recipient's email address</param>
        /// <param name="subject">Email subject</param>
        /// <param name="body">Email body content</param>
        /// <param name="isBodyHtml">Whether the body is HTML</param>
        /// <param name="ccEmail">CC recipient's email address (optional)</param>
        /// <param name="bccEmail">BCC recipient's email address (optional)</param>
        /// <param name="replyTo">Reply-To email address (optional)</param>
        /// <param name="attachments">Collection of attachments (optional)</param>
        void SendEmail(
            string toEmail,
            string subject,
            string body,
            bool isBodyHtml = false,
            string ccEmail = null,
            string bccEmail = null,
            string replyTo = null,
            MimeKit.AttachmentCollection attachments = null);
    } // end of IPSmtpClient interface
} // end of MailAPI namespace
