/*
 * A delete command that, from its button, menu or the plain Delete key, ends any text edit and
 * removes selected items inside one undo group. Pressing Ctrl+Alt+Shift+T calls vc22_o.k()
 * instead. The key handler is attached in the constructor and detached in b8.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using V.Core;
using V.Core.UndoRedo;
using V.Forms;
using V.Lang;

namespace V.Tools
{
	public class vc22_av : V.Core.vc22_f
	{
		public vc22_av()
		{
			try
			{
				V.Core.vc22_w.k().KeyDown += new KeyEventHandler(OnKeyDown);
				V.Core.vc22_w.j().KeyDown += new KeyEventHandler(OnKeyDown);
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
		
		public override void b8()
		{
			try
			{
				V.Core.vc22_w.k().KeyDown -= new KeyEventHandler(OnKeyDown);
				V.Core.vc22_w.j().KeyDown -= new KeyEventHandler(OnKeyDown);
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
			
			base.b8();
		}
		
		public override string d() {
			return "Delete";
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
			return V.Lang.vc22_b.a().f("delete", "Delete Selection");
		}
		
		public override string[] c() {
			return new string[]{ V.Lang.vc22_b.a().f("edit", "Edit")};
		}
		
		public override Bitmap f() {
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Delete.png"));
		}
		public override string g() {
			return V.Lang.vc22_b.a().b("delete", "Delete Selection");
		}
		
		protected override void a(object A_0, EventArgs A_1)
		{
			// textm_Done runs before p(), so the text edit ends outside the group; q() sits after
			// the catch, so the group is closed even when a step throws.
			V.Core.vc22_n.textm_Done();
			
			V.Core.UndoRedo.vc22_a.a().p();
			
			try
			{
				if(V.Core.vc22_w.i() != null)
				{
					V.Core.vc22_w.i().bi();
					V.Core.vc22_ac.a();
					
					foreach(V.Core.vc22_b obj in V.Core.vc22_w.i().b7())
					{
						// bi() is called only on objects whose bp() returns true.
						if(obj.bp()) obj.bi();
					}
					
					V.Core.vc22_w.i().de();
					
					// d() runs only when vc22_w.a(true, true) returns true.
					if(V.Core.vc22_w.a(true, true)) V.Core.vc22_w.d();
				}
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
			
			V.Core.UndoRedo.vc22_a.a().q();
		}
		
		private void OnKeyDown(object A_0, KeyEventArgs A_1)
		{
			try
			{
				// Keys are ignored while u() is true or the text editor is active, so Delete then
				// edits text instead of removing objects.
				if(V.Forms.vc22_w.a().u()) return;
				
				if(V.Core.vc22_n.textm_IsEditorActive() != 0) return;
				
				// Delete acts only with no Ctrl, Alt or Shift held.
				if(V.Core.vc22_w.p() == false && A_1.Control == false && A_1.Alt == false && A_1.Shift == false && A_1.KeyCode == Keys.Delete)
				{
					a(A_0, EventArgs.Empty);
				}
				
				if(V.Core.vc22_w.p() == false && A_1.Control && A_1.Alt && A_1.Shift && A_1.KeyCode == Keys.T)
				{
					vc22_o.k();
				}
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
	}
}
