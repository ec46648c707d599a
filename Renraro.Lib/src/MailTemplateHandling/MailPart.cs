/*
 * Names the part of a mail: its subject or its body.
 */
namespace Renraro.MailTemplateHandling
{
    public enum MailPart
    {
        Subject,
        Body
    }
}
