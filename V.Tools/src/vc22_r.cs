/*
 * Menu command for the bill preview entry, placed under the two localized names returned by c().
 * Its items are enabled only when vc22_ab.e() is false, vc22_w.i() exists and bp() is true. That
 * test runs when i() builds an item and again for every item in base.b whenever UpdateEnabled
 * runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using V.Core;
using V.Forms;
using V.Lang;
using vc22_w = V.Core.vc22_w;

namespace V.Tools
{
	public class vc22_r : vc22_f
	{
		public vc22_r()
		{
			vc22_w.b(new EventHandler(this.UpdateEnabled));
		}

		public override void b8()
		{
			try { vc22_w.a(new EventHandler(this.UpdateEnabled)); } catch(Exception err) { Console.Error.WriteLine(err); }

			base.b8();
		}

		public override string d() { return "FilePrintBillPreviewOLP"; }
		public override bool a() { return true; }

		public override string b() { return vc22_b.a().f("olp_printbillpreview", "Print Bill Preview..."); }

		public override MenuItem i()
		{
			vc22_o item = new vc22_o();
			item.Text = this.b();
			item.a(this.f());
			// Uses bp() instead of the a1() test used by the pay and activate commands.
			item.Enabled = !vc22_ab.e() && vc22_w.i() != null && vc22_w.i().bp();
			item.Disposed += new EventHandler(this.p);
			item.Click += new EventHandler(this.d);
			base.b.Add(item);

			return item;
		}

		public override string[] c() { return new string[] { vc22_b.a().f("project", "Project"), vc22_b.a().f("olp_project", "One License Project") }; }

		private void UpdateEnabled(object sender, EventArgs e)
		{
			try
			{
                foreach(vc22_o item in base.b)
                    item.Enabled = !vc22_ab.e() && vc22_w.i() != null && vc22_w.i().bp();
            }
            catch (Exception err) { Console.Error.WriteLine(err); }
		}
	} // end of public class vc22_r : vc22_f
} // end of namespace V.Tools
