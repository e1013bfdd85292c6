using System;
using System.Windows.Forms;

namespace V.Forms
{
	/// <summary>
	/// Menu bar of a form.
	/// </summary>
	public class MainMenu : System.Windows.Forms.MainMenu
	{
		public MainMenu()
		{
		}

		/// <summary>
		/// The top-level entries.
		/// </summary>
		public Menu.MenuItemCollection Items
		{
			get { return MenuItems; }
		}
	}
}
