using System;
using System.Windows.Forms;

namespace shell
{
	/// <summary>
	/// Set-up of the shell components (the mail library) for the main window, and the hardware
	/// licence key.
	/// </summary>
	public class Shell
	{
		/// <summary>
		/// Loads the mail library and resolves its functions into Mail's function pointers.
		/// </summary>
		public static void Init(IntPtr hWnd)
		{
			if (Mail.hlibMAPI != IntPtr.Zero) return;
			IntPtr hlib = Module.LoadLibraryW("MAPI32.DLL");
			if (hlib == IntPtr.Zero) throw new DllNotFoundException("MAPI32.DLL");
			Mail.hlibMAPI = hlib;
			Mail.lpfnMAPILogon = Module.GetProcAddress(hlib, "MAPILogon");
			Mail.lpfnMAPILogoff = Module.GetProcAddress(hlib, "MAPILogoff");
			Mail.lpfnMAPIFreeBuffer = Module.GetProcAddress(hlib, "MAPIFreeBuffer");
			Mail.lpfnMAPIAddress = Module.GetProcAddress(hlib, "MAPIAddress");
			Mail.lpfnMAPISendMail = Module.GetProcAddress(hlib, "MAPISendMail");
		}

		/// <summary>
		/// Ends an open mail session and unloads the mail library.
		/// </summary>
		public static void Deinit(IntPtr hWnd)
		{
			if (Mail.hlibMAPI == IntPtr.Zero) return;
			try
			{
				Mail.Logoff(hWnd);
			}
			finally
			{
				Module.FreeLibrary(Mail.hlibMAPI);
				Mail.hlibMAPI = IntPtr.Zero;
				Mail.lpfnMAPILogon = IntPtr.Zero;
				Mail.lpfnMAPILogoff = IntPtr.Zero;
				Mail.lpfnMAPIFreeBuffer = IntPtr.Zero;
				Mail.lpfnMAPIAddress = IntPtr.Zero;
				Mail.lpfnMAPISendMail = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Stand-in for the hardware licence key: the key device is not here, so every slot is
		/// empty (a zero pointer) and the licence check stays with the signature.
		/// </summary>
		public static IntPtr ReadKeyData(int slot)
		{
			return IntPtr.Zero;
		}
	}
}
