namespace Renraro.Win
{
	/// <summary>
	/// The message channel an IMessageWire control exposes.
	/// </summary>
	public class MessageWire
	{
	}
}
