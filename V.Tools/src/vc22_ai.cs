/*
 * Menu command whose item calls i(0) on vc22_w.i() when run. The constructor hands UpdateEnabled
 * to vc22_w.b, and b8 hands an equal delegate to vc22_w.a before base cleanup. Items built by i()
 * are added to base.b, and UpdateEnabled walks that list to refresh each one.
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
	public class vc22_ai : vc22_f
	{
		public vc22_ai()
		{
			vc22_w.b(new EventHandler(this.UpdateEnabled));
		}

		public override void b8()
		{
			try { vc22_w.a(new EventHandler(this.UpdateEnabled)); } catch(Exception err) { Console.Error.WriteLine(err); }

			base.b8();
		}

		public override string d() { return "FilePayOLP"; }
		public override bool a() { return true; }
		public override bool e() { return true; }

		public override string b() { return vc22_b.a().f("olp_pay", "Pay (without diagram and protocol) - 4 EUR"); }

		public override MenuItem i()
		{
			vc22_o item = new vc22_o();
			item.Text = this.b();
			item.a(this.f());
			// Enabled only when vc22_ab.e() is false, vc22_w.i() exists and its a1() is true;
			// UpdateEnabled repeats the same test.
			item.Enabled = !vc22_ab.e() && vc22_w.i() != null && vc22_w.i().a1();
			item.Disposed += new EventHandler(this.p);
			item.Click += new EventHandler(this.d);			
			base.b.Add(item);

			return item;
		}

		public override string[] c() { return new string[]{ vc22_b.a().f("project", "Project"), vc22_b.a().f("olp_project", "One License Project") }; }

		public override Bitmap f() { return (Bitmap)(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Dollar.png"))); }

		protected override void a(object sender, EventArgs e)
		{
            // When t() is true the command does nothing at all.
            if (V.Forms.vc22_w.a().t())
                return;

			try
			{
                // Passes 0 to i(); an exception from that call becomes a warning box showing its
                // message.
                if (!V.Forms.vc22_w.a().u() && vc22_w.i() != null)
				  try { vc22_w.i().i(0); } catch(Exception err) { MessageBox.Show(err.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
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
	} // end of public class vc22_ai : vc22_f
} // end of namespace V.Tools
