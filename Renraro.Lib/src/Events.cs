using JetBrains.Annotations;

namespace Renraro
{
    /// <summary>
    /// Menu event handler
    /// </summary>
    /// <param name="obj">Event sender, typically an instance of <see cref="Document"/></param>
    /// <param name="args">Arguments</param>
    [PublicAPI]
    public delegate void MenuEventHandler(object obj, MenuEventArgs args);

    /// <summary>
    /// Status delegate, typically display progress
    /// </summary>
    /// <param name="position">Current position</param>
    /// <param name="length">Total length/max</param>
    [PublicAPI]
    public delegate void ProcessStatusDelegate(long position, long length);
}
