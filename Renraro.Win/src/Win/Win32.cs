namespace Renraro.Win
{
	/// <summary>
	/// Window message numbers compared with Message.Msg.
	/// </summary>
	public static class Win32
	{
		public const uint WM_MOUSEWHEEL = 0x020A;
		public const uint WM_MOUSEHWHEEL = 0x020E;
	}
}
