using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
	/// <summary>
	/// The user32 calls of the library. user32 exists on Windows only; elsewhere the calls do
	/// nothing, since they only keep the window from flickering.
	/// </summary>
	internal static class Win32
	{
		internal const int WM_SETREDRAW = 0x000B;

		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		internal static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return IntPtr.Zero;
			return NativeSendMessage(hWnd, msg, wParam, lParam);
		}
	}
}
