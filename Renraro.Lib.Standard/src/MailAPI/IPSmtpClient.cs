/*
 * A contract for sending mail over SMTP. It exposes the connection, login and OAuth
 * client-credential settings as read-only properties, with the sender address the only settable
 * one, and sends one message with an optional HTML body, CC, BCC, reply-to and MimeKit
 * attachments.
 */
using Duende.IdentityModel.Client;
using MimeKit;

namespace Renraro.MailAPI
{
    public interface IPSmtpClient
    {
        public string FromEmail { get; set; }
        public string FromName { get; }
        public string Host { get; }
        public string Password { get; }
        public int Port { get; }
        public string UserName { get; }
        public string ClientId { get; }
        public string ClientSecret { get; }
        public string AuthUrl { get; }
        public string Scope { get; }
        /// <summary>
        /// Duende IdentityModel's choice of sending the client id and secret either in an
        /// authorization header or in the request body.
        /// </summary>
        public ClientCredentialStyle ClientCredentialStyle { get; }
        public bool UseSSL { get; }
        void SendEmail(string toEmail, string subject, string body, bool isBodyHtml = false, string ccEmail = null, string bccEmail = null, string replyTo = null, AttachmentCollection attachments = null);
    }
}
