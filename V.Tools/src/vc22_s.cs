/*
 * Menu command for printing the bill, with the Print image and the same bp()-based enabled test as
 * the preview command. The constructor passes UpdateEnabled to vc22_w.b, and b8 passes an equal
 * delegate to vc22_w.a before base cleanup. i() records each built item in base.b so UpdateEnabled
 * can refresh all of them.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using V.Core;
using V.Forms;
using V.Lang;
using vc22_w = V.Core.vc22_w;

namespace V.Tools
{
	public class vc22_s : vc22_f
	{
		public vc22_s()
		{
			vc22_w.b(new EventHandler(this.UpdateEnabled));
		}

		public override void b8()
		{
			try { vc22_w.a(new EventHandler(this.UpdateEnabled)); } catch(Exception err) { Console.Error.WriteLine(err); }

			base.b8();
		}

		public override string d() { return "FilePrintBillOLP"; }
		public override bool a() { return true; }
		public override bool e() { return true; }

		public override string b() { return vc22_b.a().f("olp_printbill", "Print Bill..."); }

		public override MenuItem i()
		{
			vc22_o item = new vc22_o();
			item.Text = this.b();
			item.a(this.f());
			// Keep this in step with the test in UpdateEnabled below.
			item.Enabled = !vc22_ab.e() && vc22_w.i() != null && vc22_w.i().bp();
			item.Disposed += new EventHandler(this.p);
			item.Click += new EventHandler(this.d);
			base.b.Add(item);

			return item;
		}

		public override string[] c() { return new string[] { vc22_b.a().f("project", "Project"), vc22_b.a().f("olp_project", "One License Project") }; }

		public override Bitmap f() { return (Bitmap)(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Print.png"))); }

		private void UpdateEnabled(object sender, EventArgs e)
		{
			try
			{
                // An error partway through is logged and leaves the remaining items with their old
                // state.
                foreach(vc22_o item in base.b)
                    item.Enabled = !vc22_ab.e() && vc22_w.i() != null && vc22_w.i().bp();
            }
            catch (Exception err) { Console.Error.WriteLine(err); }
		}
	} // end of public class vc22_s : vc22_f
} // end of namespace V.Tools
