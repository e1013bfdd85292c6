/*
 * A New Project command. k() asks whether to save unsaved changes, then resets the undo history,
 * both cameras and the document between the undo manager's k() and w(). a() runs k() and then
 * calls e(200).
 */
using System;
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
	public class vc22_f : V.Core.vc22_f
	{
		public vc22_f()
		{}
		
		public override string d() {
			return "FileNew";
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
			return V.Lang.vc22_b.a().f("newproject", "New");
		}
		
		public override string[] c() {
			return new string[]{ V.Lang.vc22_b.a().f("project", "Project")};
		}
		
		public override Bitmap f() {
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.FileNew.png"));
		}
		public override string g() {
			return V.Lang.vc22_b.a().b("newproject", "New Project");
		}
		
		/// <summary>
		/// Returns false for a null i() or l(), a cancelled prompt, or a failed save through
		/// vc22_a.a(false); otherwise true, even when a later step throws and is logged.
		/// </summary>
		public static bool k()
		{
			if(V.Core.vc22_w.i() == null || V.Core.vc22_w.l() == null) return false;
			
			Cursor.Current = Cursors.WaitCursor;
			
			try
			{
				// The prompt is skipped when u() is true or c8() returns true; answering No goes
				// straight on.
				if(V.Forms.vc22_w.a().u() == false && V.Core.vc22_w.i().c8() == false)
				{
					DialogResult r = MessageBox.Show(String.Format(V.Lang.vc22_b.a().c("savechanges", "Save changes to [{0}]?"), V.Core.vc22_w.i().d1() != null ? V.Core.vc22_w.i().d1() : "untitled"), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if(r == DialogResult.Cancel) return false; else if(r == DialogResult.Yes && vc22_a.a(false) == false) return false;
				}
				
				V.Forms.vc22_w.a().a(V.Core.vc22_w.l().TopLevelControl);
				
				// The w() in the finally pairs with this k() and runs even when a reset step
				// throws.
				V.Core.UndoRedo.vc22_a.a().k();
				
				try
				{
					V.Core.UndoRedo.vc22_a.a().b();
					V.Core.vc22_w.i().c2();
					
					// Both cameras, 1 and 0, are reset; the new vc22_c object is not stored.
					V.Core.vc22_n.wnd_CameraReset(1);
					V.Core.vc22_n.wnd_CameraReset(0);
					
					new V.Core.vc22_c();
					
					V.Core.vc22_w.i().bi();
					V.Core.vc22_w.i().de();
					V.Core.vc22_w.i().d6();
					V.Core.vc22_w.i().b(true);
					
					V.Core.vc22_w.r();
					V.Core.vc22_w.a(0d, -1);
				}
				finally
				{
					V.Core.UndoRedo.vc22_a.a().w();
				}
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
			
			Cursor.Current = Cursors.Default;
			
			return true;
		}
		
		protected override void a(object A_0, EventArgs A_1)
		{
			// Nothing happens when t() is true; k()'s result is ignored, so e(200) still runs
			// after a cancel when u() is false and a document exists.
			if(V.Forms.vc22_w.a().t()) return;
			
			k();
			
			try
			{
				if(V.Forms.vc22_w.a().u() == false && V.Core.vc22_w.i() != null) V.Core.vc22_w.i().e(200);
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
	}
}
