/*
 * Toolbar and menu tool that flips the boolean preference read by Preferences.a().u(). Its
 * a(object, EventArgs) handler writes the negated value through f(bool) between UndoManager p()
 * and q() calls. OnToolTipSettingChanged, subscribed in the constructor and removed in b8, updates
 * the checked state of every toolbar button and menu item of this tool.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using V.Core;

using Tool = V.Core.vc22_f;
using Preferences = V.Core.vc22_i;
using UndoManager = V.Core.UndoRedo.vc22_a;
using Translator = V.Lang.vc22_b;
using ToolbarButton = V.Forms.vc22_a;
using ToolMenuItem = V.Forms.vc22_o;

namespace V.Tools
{
	public class vc22_m : Tool
	{
		public vc22_m()
		{
			Preferences.a().g(OnToolTipSettingChanged);
		}
		public override void b8()
		{
			// Errors while unsubscribing are logged, so base.b8 still runs.
			try
			{
				Preferences.a().f(OnToolTipSettingChanged);

			}
			catch (Exception c7)
			{
				Console.Error.WriteLine(c7);
			}

			base.b8();
		}

		public override string d()
		{
			return "ShowToolTip";
		}
		public override bool h()
		{
			return true;
		}
		public override bool a()
		{
			return true;
		}
		public override bool e()
		{
			return true;
		}
		public override string b()
		{
			return Translator.a().f("showtooltip", "Show ToolTip");
		}

		public override Control j()
		{
			ToolbarButton control = (ToolbarButton)base.j();
			// Initial checked state comes from the preference; later changes arrive through
			// OnToolTipSettingChanged.
			control.b(Preferences.a().u());

			return control;
		}
		public override MenuItem i()
		{
			ToolMenuItem menuItem = (ToolMenuItem)base.i();
			menuItem.RadioCheck = true;
			menuItem.Checked = Preferences.a().u();

			return menuItem;
		}
		public override string[] c()
		{
			return new string[1] {
				Translator.a().f("edit", "Edit")
			};
		}
		public override Bitmap f()
		{
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ToolTip.png"));
		}
		public override string g()
		{
			return Translator.a().b("showtooltip", "Show ToolTip");
		}

		protected override void a(object obj, EventArgs e)
		{
			UndoManager.a().p();
			// Reads the current value and writes its opposite, so each call toggles it.
			Preferences.a().f(!Preferences.a().u());
			UndoManager.a().q();
		}

		private void OnToolTipSettingChanged(object sender, EventArgs e)
		{
			try
			{
				foreach (ToolbarButton toolbarItem in base.a)
				{
					toolbarItem.b(Preferences.a().u());
				}

				foreach (ToolMenuItem menuItem in base.b)
				{
					menuItem.Checked = Preferences.a().u();
				}
			}
			catch (Exception c7)
			{
				Console.Error.WriteLine(c7);
			}
		}
	}
}
