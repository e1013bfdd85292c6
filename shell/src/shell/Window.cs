/*
 * Thin static helpers that pass window handles, cast to int, and messages to the Win32 calls in
 * Module. PickColor reads one screen pixel through the desktop window's device context, releases
 * that context, and returns 0 when the window or context is unavailable.
 */
using System;
using System.Windows.Forms;

namespace shell
{
	public class Window
	{
		public static void BringToFront(IntPtr hWnd)
		{
			Module.SetForegroundWindow((int)hWnd.ToInt64());
		}

		public static void MessageNoWait(IntPtr hWnd, int Msg, int wParam, int lParam)
		{
			Module.PostMessageW((int)hWnd.ToInt64(), (UInt32)Msg, (UInt32)wParam, lParam);
		}

		public static void MessageWait(IntPtr hWnd, int Msg, int wParam, int lParam)
		{
			Module.SendMessageW((int)hWnd.ToInt64(), (UInt32)Msg, (UInt32)wParam, lParam);
		}

		public static Int16 AsyncKeyState(int key)
		{
			return Module.GetAsyncKeyState(key);
		}

		public static int PickColor(int x, int y)
		{
			IntPtr desktop, dc;
			UInt32 color;

			desktop = Module.GetDesktopWindow();

			if ((desktop != IntPtr.Zero)&&
				((dc = Module.GetWindowDC(desktop)) != IntPtr.Zero))
			{
				// GetPixel returns a COLORREF, with red in the low byte, then green, then blue.
				color = Module.GetPixel(dc, x, y);
				Module.ReleaseDC(desktop, dc);
				return (int)color;
			}

			return 0;
		}
	}
}
