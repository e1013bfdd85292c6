using System;
using System.Drawing;

namespace V.Forms
{
	/// <summary>
	/// Colours shared by the V.Forms controls.
	/// </summary>
	public class ControlColors
	{
		/// <summary>
		/// Fill of a selected or checked item.
		/// </summary>
		public static Color selectedFill
		{
			get { return Color.FromArgb(182, 189, 210); }
		}

		/// <summary>
		/// Border of a selected or checked item.
		/// </summary>
		public static Color selectedBorder
		{
			get { return Color.FromArgb(10, 36, 106); }
		}
	}
}
