/*
 * Wraps Simple MAPI functions that are loaded at run time rather than imported: the static fields
 * hold the library handle, a session handle and the function pointers that Shell.Init fills and
 * Shell.Deinit clears. Send triggers that loading when needed, builds one To recipient and a
 * message, and calls MAPISendMail through a delegate. Logoff ends a session only when a session
 * handle and the logoff pointer are both set.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace shell
{
	public class Mail
	{
		// global variables
		public static IntPtr hlibMAPI;
		public static UInt32 lhSession;

		// function pointers
		public static IntPtr lpfnMAPILogon;
		public static IntPtr lpfnMAPILogoff;
		public static IntPtr lpfnMAPIFreeBuffer;
		public static IntPtr lpfnMAPIAddress;
		public static IntPtr lpfnMAPISendMail;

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

		private const uint MAPI_TO = 1;
		private const uint MAPI_LOGON_UI = 0x1;
		private const uint MAPI_DIALOG = 0x8;
		private const uint MAPI_USER_ABORT = 1;

		/// <summary>
		/// Sequential ANSI layout makes these classes marshal field by field as the ANSI MAPI
		/// structures, with each string copied out as an unmanaged ANSI string.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiRecipDesc
		{
			public uint ulReserved;
			public uint ulRecipClass;
			public string lpszName;
			public string lpszAddress;
			public uint ulEIDSize;
			public IntPtr lpEntryID;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiMessage
		{
			public uint ulReserved;
			public string lpszSubject;
			public string lpszNoteText;
			public string lpszMessageType;
			public string lpszDateReceived;
			public string lpszConversationID;
			public uint flFlags;
			public IntPtr lpOriginator;
			public uint nRecipCount;
			public IntPtr lpRecips;
			public uint nFileCount;
			public IntPtr lpFiles;
		}

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint MAPISendMail(UInt32 lhSession, IntPtr ulUIParam, MapiMessage lpMessage, uint flFlags, uint ulReserved);
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint MAPILogoff(UInt32 lhSession, IntPtr ulUIParam, uint flFlags, uint ulReserved);

		/// <summary>
		/// Opens the mail program's window with a new message to the address, filled with subject
		/// and body, for the user to send.
		/// </summary>
		public static void Send(IntPtr hWnd, string to, string subject, string body)
		{
			if (lpfnMAPISendMail == IntPtr.Zero) Shell.Init(hWnd);
			MapiRecipDesc recip = new MapiRecipDesc();
			recip.ulRecipClass = MAPI_TO;
			recip.lpszName = to;
			// The "SMTP:" prefix gives MAPI the address type, while the bare address serves as the
			// display name.
			recip.lpszAddress = "SMTP:" + to;
			// MapiMessage holds only a pointer to the recipient array, so the single recipient is
			// written into unmanaged memory by hand.
			IntPtr recips = Marshal.AllocHGlobal(Marshal.SizeOf(recip));
			try
			{
				Marshal.StructureToPtr(recip, recips, false);
				MapiMessage message = new MapiMessage();
				message.lpszSubject = subject;
				message.lpszNoteText = body;
				message.nRecipCount = 1;
				message.lpRecips = recips;
				MAPISendMail send = (MAPISendMail)Marshal.GetDelegateForFunctionPointer(lpfnMAPISendMail, typeof(MAPISendMail));
				// Passing the current session, possibly 0, with MAPI_LOGON_UI lets MAPI log on and
				// prompt if needed; MAPI_DIALOG opens the compose window instead of sending
				// silently.
				uint error = send(lhSession, hWnd, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
				// A user who closes the compose window yields MAPI_USER_ABORT, which is treated as
				// a normal outcome, not an error.
				if (error != 0 && error != MAPI_USER_ABORT) throw new InvalidOperationException("MAPISendMail: " + error);
			}
			finally
			{
				// DestroyStructure releases the ANSI strings that StructureToPtr allocated before
				// the block itself is freed.
				Marshal.DestroyStructure(recips, typeof(MapiRecipDesc));
				Marshal.FreeHGlobal(recips);
			}
		}

		/// <summary>
		/// Ends the session, if one is open.
		/// </summary>
		internal static void Logoff(IntPtr hWnd)
		{
			if (lhSession == 0 || lpfnMAPILogoff == IntPtr.Zero) return;
			MAPILogoff logoff = (MAPILogoff)Marshal.GetDelegateForFunctionPointer(lpfnMAPILogoff, typeof(MAPILogoff));
			logoff(lhSession, hWnd, 0, 0);
			// Clearing the handle makes later Logoff calls return at the first check.
			lhSession = 0;
		}
	}
}
