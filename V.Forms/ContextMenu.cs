using System;

namespace V.Forms
{
	/// <summary>
	/// Shortcut menu of V.Forms menu items.
	/// </summary>
	public class ContextMenu : System.Windows.Forms.ContextMenu
	{
		public ContextMenu()
		{
		}
	}
}
