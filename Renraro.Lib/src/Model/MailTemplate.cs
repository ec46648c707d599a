namespace Renraro.Model
{
    /// <summary>
    /// Subject and body of an e-mail template (Liquid text).
    /// </summary>
    public class MailTemplate
    {
        public string Subject { get; }
        public string Body { get; }
        public bool IsHtml { get; }

        public MailTemplate(string subject, string body, bool isHtml)
        {
            Subject = subject;
            Body = body;
            IsHtml = isHtml;
        }
    }
}
