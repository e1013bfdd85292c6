/*
 * Defines the application's exception types, each overriding Message with fixed text; catching
 * VDX3DException catches all of them.
 */
using System;

namespace VDX3D
{
	/// <summary>
	/// Base type, whose message suggests turning on debug output.
	/// </summary>
	public class VDX3DException : ApplicationException
	{
		public override string Message
		{
			get
			{
				return "Generic application error. Enable\n" +
					"debug output for detailed information.";
			}
		}
	}

    /// <summary>
    /// Raised when no device works with the current desktop display mode.
    /// </summary>
    public class NoCompatibleDevicesException : VDX3DException
    {
		public override string Message
		{
			get
			{
				return
					"This application cannot run in a desktop\n"+
						"window with the current display settings.\n"+
						"Please change your desktop settings to a\n"+
						"16- or 32-bit display mode and re-run this\n"+
						"application.";
			}
		}
    }

	/// <summary>
	/// Warns that only a reduced reference device is installed, so nothing will be drawn.
	/// </summary>
	public class NullReferenceDeviceException : VDX3DException
	{
		public override string Message
		{
			get
			{
				return
					"Warning: Nothing will be rendered.\n"+
						"The reference rendering device was selected, but your\n"+
						"computer only has a reduced-functionality reference device\n"+
						"installed. Install the DirectX SDK to get the full\n"+
						"reference device.\n";
			}
		}
	}

	/// <summary>
	/// Signals that resetting the Direct3D device failed.
	/// </summary>
	public class ResetFailedException : VDX3DException
	{
		public override string Message
		{
			get
			{
				return "Could not reset the Direct3D device.";
			}
		}
	}
}
