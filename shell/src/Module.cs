/*
 * Declares the Win32 entry points that other classes call directly. Shell.Init uses LoadLibraryW
 * and GetProcAddress to fill Mail's function pointers, and Deinit releases the library with
 * FreeLibrary.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

/// <summary>
/// Raw Win32 declarations used by Window and Mail; handles are declared as int in some signatures,
/// so callers narrow them.
/// </summary>
internal class Module
{
	[DllImport("user32.dll")]
	public static extern int SetForegroundWindow(int hWnd);

	[DllImport("user32.dll")]
	public static extern int PostMessageW(int hWnd, UInt32 Msg, UInt32 wParam, Int32 lParam);

	/// <summary>
	/// Unlike PostMessageW, this waits until the target window has handled the message.
	/// </summary>
	[DllImport("user32.dll")]
	public static extern int SendMessageW(int hWnd, UInt32 Msg, UInt32 wParam, Int32 lParam);

	/// <summary>
	/// The result is negative when the key is down at the time of the call.
	/// </summary>
	[DllImport("user32")]
    public static extern Int16 GetAsyncKeyState(int vKey);

	[DllImport("user32.dll")]
	public static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

	[DllImport("gdi32.dll")]
	public static extern UInt32 GetPixel(IntPtr hdc, int nXPos, int nYPos);

	/// <summary>
	/// Each DC returned here must be given back through ReleaseDC.
	/// </summary>
	[DllImport("user32.dll")]
	public static extern IntPtr GetWindowDC(IntPtr hWndCtrl);

	[DllImport("user32.dll")]
	public static extern IntPtr GetDesktopWindow();

	// Mail
	[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
	public static extern IntPtr LoadLibraryW(string szDLL);

	[DllImport("kernel32.dll")]
	public static extern int FreeLibrary(IntPtr hLibrary);

	/// <summary>
	/// Ansi, because GetProcAddress accepts only narrow-character export names.
	/// </summary>
	[DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
	public static extern IntPtr GetProcAddress(IntPtr hLibrary, string procName);
}
