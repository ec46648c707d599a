using System;

namespace Renraro
{
	/// <summary>
	/// Arguments of a MenuEventHandler.
	/// </summary>
	public class MenuEventArgs : EventArgs
	{
	}
}
