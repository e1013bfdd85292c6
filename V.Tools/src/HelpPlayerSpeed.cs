/*
 * Builds a Help-menu entry with four speed sub-items labelled 1, 1/2, 1/4 and 1/8 that set the
 * shared teacher's playerSpeed to 1, 2, 4 and 8. Each click handler stores its value and then
 * calls UpdateMenuStates, which re-derives every check mark from playerSpeed rather than from the
 * clicked item.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using V.Core;
using V.Lang;

namespace V.Tools
{
	/// <summary>
	/// Summary description for HelpPlayerSpeed.
	/// </summary>
	public class HelpPlayerSpeed : Tool
	{
		public HelpPlayerSpeed(DocumentControl documentControl)
			:
			base(documentControl)
		{
		}

		[Browsable(false)]
		public override bool hasMenuItem
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		public override string name
		{
			get
			{
				return Language.languageGlobal.GetMenuItem("helpplayerspeed", "Player Speed");
			}
		}

		[Browsable(false)]
		public override MenuItem menuItem
		{
			get
			{
				MenuItem menuItem = base.menuItem as MenuItem;

				menuItem.MenuItems.Add(new Forms.MenuItem("1", new EventHandler(_menuItem1_Click)));
				menuItem.MenuItems.Add(new Forms.MenuItem("1/2", new EventHandler(_menuItem2_Click)));
				menuItem.MenuItems.Add(new Forms.MenuItem("1/4", new EventHandler(_menuItem4_Click)));
				menuItem.MenuItems.Add(new Forms.MenuItem("1/8", new EventHandler(_menuItem8_Click)));

				// Sets the initial check marks from the current playerSpeed before the menu is
				// handed out.
				UpdateMenuStates();

				return menuItem;
			}
		}

		[Browsable(false)]
		public override string[] menuItemPath
		{
			get
			{
				return new string[1]{Language.languageGlobal.GetMenuItem("help", "Help")};
			}
		}

		protected void UpdateMenuStates()
		{
			try
			{
				foreach(MenuItem menuItem in m_menuItems)
				{
					// The expected speed doubles per sub-item in order, so the first maps to 1,
					// the second to 2, the third to 4 and the fourth to 8; this matches the click
					// handlers only while the Add calls above keep that order.
					int speed = 1;

					foreach(MenuItem menuSubItem in menuItem.MenuItems)
					{
						menuSubItem.Checked = Forms.Teacher.teacherGlobal.playerSpeed == speed;
						speed *= 2;
					}
				}
			}
			catch(Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}

		private void _menuItem1_Click(object sender, EventArgs e)
		{
			Forms.Teacher.teacherGlobal.playerSpeed = 1;

			UpdateMenuStates();
		}

		private void _menuItem2_Click(object sender, EventArgs e)
		{
			Forms.Teacher.teacherGlobal.playerSpeed = 2;

			UpdateMenuStates();
		}

		private void _menuItem4_Click(object sender, EventArgs e)
		{
			Forms.Teacher.teacherGlobal.playerSpeed = 4;

			UpdateMenuStates();
		}

		private void _menuItem8_Click(object sender, EventArgs e)
		{
			Forms.Teacher.teacherGlobal.playerSpeed = 8;

			UpdateMenuStates();
		}
	}
}
