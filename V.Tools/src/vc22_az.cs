/*
 * A command that opens a vc22_y window on the result of the document's bd(), shown modelessly and
 * owned by the main form. Unless vc22_ab.e() or t() is true, it first checks i(), bp() and do().
 * If any check fails, it shows a message instead of the window.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using V.Core;
using V.Forms;
using V.Lang;

namespace V.Tools
{
	public class vc22_az : V.Core.vc22_f
	{
		public vc22_az()
		{ }
		
		public override string d() {
			return "Diagram";
		}
		public override bool h() {
			return true;
		}
		
		public override bool a() {
			return true;
		}
		
		public override bool e() {
			return true;
		}
		
		public override string b() {
			return V.Lang.vc22_b.a().f("diagram", "Diagram");
		}
		
		public override string[] c() {
			return new string[]{ V.Lang.vc22_b.a().f("tools", "Tools")};
		}
		
		public override Bitmap f() {
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Diagram.png"));
		}
		public override string g() {
			return V.Lang.vc22_b.a().b("diagram", "Diagram");
		}
		
		protected override void a(object A_0, EventArgs A_1)
		{
			try
			{
				// Returns at once when u() is true and d() returns a non-null value.
				if(V.Forms.vc22_w.a().u() && V.Forms.vc22_w.a().d() != null) return;
				
				if(V.Core.vc22_ab.e() == false && V.Forms.vc22_w.a().t() == false)
				{
					if(V.Core.vc22_w.i() == null || V.Core.vc22_w.i().bp() == false || V.Core.vc22_w.i().@do() <= 0)
					{
						// The light-version text is chosen when i() exists and bp() is true, that
						// is when do() is zero or below; otherwise, including a null i(), the demo
						// text is shown.
						MessageBox.Show(V.Core.vc22_w.i() != null && V.Core.vc22_w.i().bp() ? V.Lang.vc22_b.a().a("lightfunction", "This function is not available in light version!") : V.Lang.vc22_b.a().a("demofunction", "This function is not available in demoversion!"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
				}
				
				if(V.Core.vc22_w.i() == null || V.Core.vc22_w.l() == null) return;
				
				// The cursor is reset after the catch, so an exception while building the window
				// still restores the default cursor.
				Cursor.Current = Cursors.WaitCursor;
				
				V.Forms.vc22_y c = new V.Forms.vc22_y((V.Forms.vc22_d.a)V.Core.vc22_w.i().bd(), -1);
				
				c.Owner = V.Core.vc22_w.l().TopLevelControl as Form;
				// Show is modeless, so the call returns while the window stays open.
				c.Show();
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
			
			Cursor.Current = Cursors.Default;
		}
	}
}
