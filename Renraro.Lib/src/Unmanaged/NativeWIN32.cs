/*
 * Declares user32 calls for enumerating windows, sending messages and reading window class names
 * and titles, with two wrappers that return those texts as strings.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Renraro.Unmanaged
{
	/// <summary>
	/// The user32 calls PNative and WindowFinder use (Windows only).
	/// </summary>
	internal static class NativeWIN32
	{
		/// <summary>
		/// The callback returns true to keep enumerating and false to stop.
		/// </summary>
		public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc callback, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int processId);

		[DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
		private static extern int getClassName(IntPtr hWnd, StringBuilder className, int maxCount);

		[DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Auto)]
		private static extern int getWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

		/// <summary>
		/// Reads into a 256-character buffer, so longer class names come back cut short. The
		/// returned length is ignored, so a failed call gives an empty string.
		/// </summary>
		public static string GetClassName(IntPtr hWnd)
		{
			var sb = new StringBuilder(256);
			getClassName(hWnd, sb, sb.Capacity);
			return sb.ToString();
		}

		public static string GetWindowText(IntPtr hWnd)
		{
			// Same pattern as GetClassName, with a 1024-character buffer for the window title.
			var sb = new StringBuilder(1024);
			getWindowText(hWnd, sb, sb.Capacity);
			return sb.ToString();
		}
	}

	/// <summary>
	/// Window messages sent through NativeWIN32.SendMessage.
	/// </summary>
	internal enum Msgs
	{
		WM_SETREDRAW = 0x000B
	}
}
