/*
 * A New command listed under Project, then One License Project. Its menu item is enabled only
 * while vc22_ab.e() is false. OnStateChanged, added in the constructor and removed in b8, keeps
 * the item in step. a(Form) follows the save prompt and reset steps of the plain New command. It
 * first requires a vc22_s dialog to return OK, and tells vc22_c whether vc22_ab.e() is false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using V.Lang;
using V.Core;
using V.Core.UndoRedo;
using V.Forms;

namespace V.Tools
{
	public class vc22_q : V.Core.vc22_f
	{
		public vc22_q()
		{
			V.Core.vc22_w.b(new EventHandler(OnStateChanged));
		}
		
		public override void b8()
		{
			try
			{
				V.Core.vc22_w.a(new EventHandler(OnStateChanged));
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
			
			base.b8();
		}

		public override string d() {
			return "FileNewOLP";
		}
		public override bool a() {
			return true;
		}
		
		public override bool e() {
			return true;
		}
		
		public override string b() {
			return V.Lang.vc22_b.a().f("olp_new", "New");
		}
		
		/// <summary>
		/// The item is built here rather than by base.i() and added to base.b so OnStateChanged can
		/// reach it; Disposed goes to p and Click to d.
		/// </summary>
		public override MenuItem i() {
			V.Forms.vc22_o o = new V.Forms.vc22_o();
			
			o.Text = b();
			o.a(f());

			o.Enabled = !V.Core.vc22_ab.e();
			o.Disposed += new EventHandler(p);
			o.Click += new EventHandler(d);
			
			base.b.Add(o);
			
			return o;
		}
		
		public override string[] c() {
			return new string[]{ V.Lang.vc22_b.a().f("project", "Project"), V.Lang.vc22_b.a().f("olp_project", "One License Project")};
		}

		public override Bitmap f() {
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.FileNew.png"));
		}
		
		/// <summary>
		/// Returns false for a null document or control, a cancelled prompt, a failed save, or any
		/// dialog result other than OK; otherwise true, even when a reset step throws and is
		/// logged.
		/// </summary>
		public static bool a(Form A_0)
		{
			if(V.Core.vc22_w.i() == null || V.Core.vc22_w.l() == null) return false;
			
			Cursor.Current = Cursors.WaitCursor;
			
			try
			{
				if(V.Forms.vc22_w.a().u() == false && V.Core.vc22_w.i().c8() == false)
				{
					DialogResult r = MessageBox.Show(String.Format(V.Lang.vc22_b.a().c("savechanges", "Save changes to [{0}]?"), V.Core.vc22_w.i().d1() != null ? V.Core.vc22_w.i().d1() : "untitled"), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if(r == DialogResult.Cancel) return false; else if(r == DialogResult.Yes && vc22_a.a(false) == false) return false;
				}
				
				// The dialog is modal with A_0 as owner; a(object, EventArgs) passes null.
				if(new V.Forms.vc22_s((V.Forms.vc22_s.a)V.Core.vc22_w.i()).ShowDialog(A_0) != DialogResult.OK) return false;
				
				V.Core.UndoRedo.vc22_a.a().k();
				
				try
				{
					V.Core.UndoRedo.vc22_a.a().b();
					V.Core.vc22_w.i().c2();

					V.Core.vc22_n.wnd_CameraReset(1);
					V.Core.vc22_n.wnd_CameraReset(0);
					
					// The flag is true exactly when vc22_ab.e() is false.
					new V.Core.vc22_c(V.Core.vc22_ab.e() == false);
					
					V.Core.vc22_w.i().bi();
					V.Core.vc22_w.i().de();
					V.Core.vc22_w.i().d6();
					V.Core.vc22_w.i().b(true);
					
					V.Core.vc22_w.r();
					V.Core.vc22_w.a(0d, -1);
				}
				finally
				{
					// Pairs with the k() above and runs even when a reset step throws.
					V.Core.UndoRedo.vc22_a.a().w();
				}
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
			
			Cursor.Current = Cursors.Default;
			
			return true;
		}
		
		protected override void a(object A_0, EventArgs A_1)
		{
			if(V.Forms.vc22_w.a().t()) return;
			
			a(null);
			
			try
			{
				if(V.Forms.vc22_w.a().u() == false && V.Core.vc22_w.i() != null) V.Core.vc22_w.i().e(200);
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
		
		private void OnStateChanged(object A_0, EventArgs A_1)
		{
			try
			{
				// Applies the same enable rule as i() to every item in base.b.
				foreach(V.Forms.vc22_o item in base.b) item.Enabled = !V.Core.vc22_ab.e();
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
	}
}
