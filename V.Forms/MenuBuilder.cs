using System;
using System.Windows.Forms;

namespace V.Forms
{
	/// <summary>
	/// Builds menus from the paths the tools give.
	/// </summary>
	public class MenuBuilder
	{
		/// <summary>
		/// Adds item under path in menu: each entry of path names a submenu, found by its text or
		/// created; a null or empty path adds item at the top level. Without a menu nothing is added.
		/// </summary>
		public static void Add(Menu menu, string[] path, System.Windows.Forms.MenuItem item)
		{
			if (menu == null)
				return;
			Menu parent = menu;
			if (path != null)
			{
				foreach (string text in path)
				{
					Menu sub = null;
					foreach (System.Windows.Forms.MenuItem child in parent.MenuItems)
					{
						if (child.Text == text)
						{
							sub = child;
							break;
						}
					}
					if (sub == null)
					{
						sub = new MenuItem(text);
						parent.MenuItems.Add((MenuItem)sub);
					}
					parent = sub;
				}
			}
			parent.MenuItems.Add(item);
		}
	}
}
