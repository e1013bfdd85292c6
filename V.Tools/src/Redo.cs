/*
 * Offers redo as an Edit-menu entry and a toolbar button with a drop-down part, both enabled only
 * while the global hold's redo list is non-empty. The constructor subscribes to the hold's
 * PostDisposed and PostChange events so those enabled states follow the list, and Dispose
 * unsubscribes them. Clicking the main button or the menu item calls the hold's Redo; pushing the
 * drop-down part while the teacher is inactive opens a list form under the button instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using V.Core;
using V.Core.UndoRedo;
using V.Forms;
using V.Lang;

namespace V.Tools
{
	/// <summary>
	/// Summary description for Redo.
	/// </summary>
	public class Redo : Tool
	{
		public Redo(DocumentControl documentControl)
			:
			base(documentControl)
		{
			Hold.holdGlobal.PostDisposed += new EventHandler(_holdGlobal_PostDisposed);
			Hold.holdGlobal.PostChange += new EventHandler(_holdGlobal_PostChange);
		}

        public override void Dispose()
		{
            try
            {
                // A new delegate for the same method on this instance compares equal to the one
                // added, so this removes the constructor's subscription; without it the static
                // hold would keep referencing this tool and keep updating its controls.
                Hold.holdGlobal.PostDisposed -= new EventHandler(_holdGlobal_PostDisposed);
                Hold.holdGlobal.PostChange -= new EventHandler(_holdGlobal_PostChange);
            }
            catch (Exception x)
            {
                Console.Error.WriteLine(x);
            }

			base.Dispose();
		}

		[Browsable(false)]
		public override bool hasControl
		{
			get
			{
				return true;
			}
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
		public override bool hasIcon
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
				return Language.languageGlobal.GetMenuItem("redo", "Redo");
			}
		}

		[Browsable(false)]
		public override Control control
		{
			get
			{
				Forms.Button button = base.control as Forms.Button;

				// Width is a 24-pixel icon area plus the drop-down part, height 24.
				button.Size = new Size(24 + Forms.Button.DropDownButtonWidth, 24);

				button.DropDownButton = true;
				// Initial state only; later changes come from the two hold event handlers.
				button.Enabled = Hold.holdGlobal.redoListSize > 0;

				return button;
			}
		}

		[Browsable(false)]
		public override System.Windows.Forms.MenuItem menuItem
		{
			get
			{
				Forms.MenuItem item = base.menuItem as Forms.MenuItem;

				item.Enabled = Hold.holdGlobal.redoListSize > 0;

				return item;
			}
		}

		[Browsable(false)]
		public override string[] menuItemPath
		{
			get
			{
				return new string[1]{Language.languageGlobal.GetMenuItem("edit", "Edit")};
			}
		}

		[Browsable(false)]
		public override Bitmap icon
		{
			get
			{
				return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Redo.png")) as Bitmap;
			}
		}

		[Browsable(false)]
		public override string description
		{
			get
			{
				return Language.languageGlobal.GetToolTip("redo", "Redo");
			}
		}

		private void _holdGlobal_PostDisposed(object sender, EventArgs e)
		{
			try
			{
				// Re-evaluates every created button and menu item; the same update runs on
				// PostChange.
				foreach(Forms.Button i in m_buttons)
				{
					i.Enabled = Hold.holdGlobal.redoListSize > 0;
				}								

				foreach(Forms.MenuItem i in m_menuItems)
				{
					i.Enabled = Hold.holdGlobal.redoListSize > 0;
				}								
			}
			catch(Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}

		private void _holdGlobal_PostChange(object sender, EventArgs e)
		{
			try
			{
				foreach(Forms.Button i in m_buttons)
				{
					i.Enabled = Hold.holdGlobal.redoListSize > 0;
				}								

				foreach(Forms.MenuItem i in m_menuItems)
				{
					i.Enabled = Hold.holdGlobal.redoListSize > 0;
				}								
			}
			catch(Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}

		protected override void _button_Click(object sender, EventArgs e)
		{
			try
			{
				Forms.Button button = sender as Forms.Button;

				// Only a press on the drop-down part while the teacher is inactive opens the list;
				// any other click falls through to a plain redo.
				if(button.DropDownPushed && !Teacher.teacherGlobal.active)
				{
					UndoRedoListForm form = new UndoRedoListForm(true);

					// Places the form at the button's bottom-left corner, one pixel lower, in
					// screen coordinates.
					form.Location = button.PointToScreen(new Point(0, button.Height+1));

					form.Show();
				}
				else
				{
					_menuItem_Click(sender, e);
				}
			}
			catch(Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}

		protected override void _menuItem_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			
			Hold.holdGlobal.Redo();
				
			Cursor.Current = Cursors.Default;
		}
	}
}
