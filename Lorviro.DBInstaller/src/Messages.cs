/*
 * List of header-and-text messages; AddMessage builds one, appends it and returns it.
 */
using System.Collections.Generic;

namespace Lorviro.DBInstaller;

public class Messages : List<Message>
{
    public Message AddMessage(string header, string text)
    {
        Message message = new Message(header, text);
        this.Add(message);
        return message;
    }
}
