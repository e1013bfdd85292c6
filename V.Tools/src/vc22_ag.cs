/*
 * Menu command that shows an item with the Activate image and, when run, calls e(true) on
 * vc22_w.i(). The constructor passes UpdateEnabled to vc22_w.b, and b8 passes a new delegate for
 * the same method to vc22_w.a before base cleanup; the two delegates compare equal because they
 * share target and method. Every item built by i() is kept in base.b, so UpdateEnabled can
 * recompute the enabled state of all of them.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using V.Core;
using V.Forms;
using V.Lang;
using vc22_w = V.Core.vc22_w;

namespace V.Tools
{
	public class vc22_ag : vc22_f
	{
		public vc22_ag()
		{
			vc22_w.b(new EventHandler(this.UpdateEnabled));
		}

		public override void b8()
		{
			try { vc22_w.a(new EventHandler(this.UpdateEnabled)); } catch(Exception err) { Console.Error.WriteLine(err); }

			base.b8();
		}

		public override string d() { return "FileActivateOLP"; }
		public override bool a() { return true; }
		public override bool e() { return true; }

		public override string b() { return vc22_b.a().f("olp_activate", "Activate"); }

		public override MenuItem i()
		{
			vc22_o item = new vc22_o();
			item.Text = this.b();
			item.a(this.f());
			// This is the same rule UpdateEnabled applies, so change both together.
			item.Enabled = !vc22_ab.e() && vc22_w.i() != null && vc22_w.i().a1();
			item.Disposed += new EventHandler(this.p);
			item.Click += new EventHandler(this.d);
			base.b.Add(item);

			return item;
		}

		public override string[] c() { return new string[]{ vc22_b.a().f("project", "Project"), vc22_b.a().f("olp_project", "One License Project") }; }

		public override Bitmap f() { return (Bitmap)(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Activate.png"))); }

		protected override void a(object sender, EventArgs e)
		{
            if (V.Forms.vc22_w.a().t())
                return;

			try
			{
				// A failure inside e(true) is shown to the user as a warning box, while any other
				// error is only logged.
				if (!V.Forms.vc22_w.a().u() && vc22_w.i() != null)
				  try { vc22_w.i().e(true); } catch(Exception err) { MessageBox.Show(err.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
			}
			catch(Exception err) { Console.Error.WriteLine(err); }		
		}

		private void UpdateEnabled(object sender, EventArgs e)
		{
			try
			{
                foreach(vc22_o item in base.b)
                    item.Enabled = !vc22_ab.e() && vc22_w.i() != null && vc22_w.i().a1();
            }
            catch (Exception err) { Console.Error.WriteLine(err); }
		}
	} // end of public class vc22_ag : vc22_f
} // end of namespace V.Tools
