namespace Lorviro.DBInstaller;

/// <summary>
/// One warning for the summary pages: a short header and its text.
/// </summary>
public class Message
{
    public Message(string header, string text)
    {
        Header = header;
        Text = text;
    }

    public string Header { get; }

    public string Text { get; }
}
