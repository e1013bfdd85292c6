using System;
using System.Windows.Forms;

namespace shell
{
	public class Mail
	{
		// global variables
		public static IntPtr hlibMAPI;
		/// <summary>
		/// Session handle from logon; zero while logged off.
		/// </summary>
		public static UInt32 lhSession;

		// function pointers
		public static IntPtr lpfnMAPILogon;
		public static IntPtr lpfnMAPILogoff;
		public static IntPtr lpfnMAPIFreeBuffer;
		public static IntPtr lpfnMAPIAddress;
		public static IntPtr lpfnMAPISendMail;

		/// <summary>
		/// Every handle and function pointer starts at zero, so a zero value means the library is
		/// not loaded or no session is open.
		/// </summary>
		static Mail()
		{
			hlibMAPI = IntPtr.Zero;
			lhSession = 0;
			lpfnMAPILogon = IntPtr.Zero;
			lpfnMAPILogoff = IntPtr.Zero;
			lpfnMAPIFreeBuffer = IntPtr.Zero;
			lpfnMAPIAddress = IntPtr.Zero;
			lpfnMAPISendMail = IntPtr.Zero;
		}
	}
}
