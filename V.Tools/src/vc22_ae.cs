/*
 * A text-placing tool that turns mouse presses, drags, wheel turns and typed keys into edits of
 * vc22_a text objects in whatever vc22_w.i() returns. A press picks a mode: with the right button
 * it grabs and pans, on a single selected object it drags a handle, and on empty space it stores a
 * start position in k and em. Moves then either set a hover cursor, move the handle, or pan, using
 * ee as the previous point. Key events feed characters and editing codes to the vc22_n text
 * editor. The first printable key creates the text object, and an undo item is recorded before
 * each later change.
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
	public class vc22_ae : V.Core.vc22_f
	{
		/// <summary>
		/// Loaded from embedded resources and disposed in b8, after the handlers attached in the
		/// constructor are removed.
		/// </summary>
		protected Cursor dw = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
		protected Cursor dy = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
		protected Cursor dz = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Text.cur"));
		
		protected Selection eb;
		/// <summary>
		/// Type filter passed to each hit test in a and c.
		/// </summary>
		protected Type[] ec = new Type[]{ typeof(V.Core.vc22_a) };
		
		/// <summary>
		/// ee holds the previous mouse point and eg the current one while panning; eh is the offset
		/// from the grabbed handle to the press point, left empty when no offset applies.
		/// </summary>
		protected PointF ee;
		protected PointF eg;
		protected PointF eh;
		
		/// <summary>
		/// ek is the handle index from the hit test, or 0 after a click on empty space; el stays -1
		/// until a text object is tied to the editor, and a key press while el is below zero
		/// creates one.
		/// </summary>
		protected int ek = -1;
		protected int el = -1;
		
		/// <summary>
		/// k and em hold the converted press position and are replaced by textm_NewLine on Enter; m
		/// is the text object being edited, null when none.
		/// </summary>
		protected double k;
		protected double em;
		
		protected V.Core.vc22_a m;
		
		public vc22_ae()
		{
			// Handlers go on both vc22_w.k() and vc22_w.j() so key events from either reach the
			// tool; b8 must remove each one.
			V.Core.vc22_w.af(new EventHandler(OnActiveToolChanged));
			
			V.Core.vc22_w.k().KeyPress += new KeyPressEventHandler(OnKeyPress);
			V.Core.vc22_w.j().KeyPress += new KeyPressEventHandler(OnKeyPress);
			
			V.Core.vc22_w.k().KeyDown += new KeyEventHandler(OnKeyDown);
			V.Core.vc22_w.j().KeyDown += new KeyEventHandler(OnKeyDown);
		}
		
		public override void b8()
		{
			try
			{
				// A new delegate over the same method matches the one added in the constructor, so
				// -= detaches it.
				V.Core.vc22_w.ae(new EventHandler(OnActiveToolChanged));
				
				V.Core.vc22_w.k().KeyPress -= new KeyPressEventHandler(OnKeyPress);
				V.Core.vc22_w.j().KeyPress -= new KeyPressEventHandler(OnKeyPress);
				
				V.Core.vc22_w.k().KeyDown -= new KeyEventHandler(OnKeyDown);
				V.Core.vc22_w.j().KeyDown -= new KeyEventHandler(OnKeyDown);
				
				dw.Dispose();
				dy.Dispose();
				dz.Dispose();
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
			
			base.b8();
		}
		
		public override string d() {
			return "CreateText";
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
			return V.Lang.vc22_b.a().f("createtext", "Text");
		}
		
		public override Control j() {
			Control l = base.j(); (l as V.Forms.vc22_a).b(V.Core.vc22_w.h() == this); return l;
		}
		public override MenuItem i() {
			MenuItem l = base.i(); l.RadioCheck = true; l.Checked = V.Core.vc22_w.h() == this; return l;
		}
		
		public override string[] c() {
			return new string[]{ V.Lang.vc22_b.a().f("tools", "Tools")};
		}
		
		public override Bitmap f() {
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Text.png"));
		}
		public override string g() {
			return V.Lang.vc22_b.a().b("createtext", "Text");
		}
		
		public override bool l() {
			return true;
		}
		public override bool n() {
			return true;
		}
		
		/// <summary>
		/// Mouse press: ends any open text edit, resets the per-drag state, then hit-tests twice at
		/// the same point; both calls write ek, so ek keeps the index from the second (down_object)
		/// query.
		/// </summary>
		public override void a(object A_0, V.Core.vc22_f.a A_1)
		{
			if(V.Core.vc22_w.i() == null) return;
			
			V.Core.vc22_n.textm_Done();
			
			eb = Selection.None;
			
			ee.X = eg.X = A_1.X;
			ee.Y = eg.Y = A_1.Y;

			eh = PointF.Empty;

			k = em = 0;
			m = null;

			el = -1;

			V.Core.vc22_b select_object = V.Core.vc22_w.i().a(A_1.X, A_1.Y, true, true, out ek, ec);
			V.Core.vc22_b down_object = V.Core.vc22_w.i().a(A_1.X, A_1.Y, true, false, out ek, ec);

			// Right button: show the pan cursor, fall back to the selected object when nothing is
			// directly under the mouse, select it whole if k() is false, and call its a with both
			// control and screen coordinates when j() is true.
			if((A_1.inner.Button & MouseButtons.Right) != 0)
			{
				V.Core.vc22_w.a(dy);
				
				down_object = down_object == null ? select_object : down_object;
				if(down_object != null)
				{
					if(!down_object.k())
					{
						V.Core.UndoRedo.vc22_a.a().p();
						V.Core.vc22_w.i().a(down_object, Selection.All);
						V.Core.UndoRedo.vc22_a.a().q();
					}
					
					if(down_object.j()) down_object.a(new PointF(A_1.X, A_1.Y), (A_0 as Control).PointToScreen(new Point(A_1.X, A_1.Y)));
				}
			}
			else if(down_object != null || select_object != null)
			{
				// On the select_object path this group is closed just below; on the down_object
				// path it stays open until c calls q() or release calls v().
				V.Core.UndoRedo.vc22_a.a().p();
				if(down_object == null)
				{
					// Only a selected object was hit: select it, store the converted point in k
					// and em, bind m and look up el from m.l() at that point.
					V.Core.vc22_w.i().a(select_object, Selection.All);
					V.Core.UndoRedo.vc22_a.a().q();
					
					V.Core.vc22_w.a(A_1.X, A_1.Y, out k, out em, true);
					
					el = V.Core.vc22_w.a((m = select_object as V.Core.vc22_a).l(), A_1.X, A_1.Y);
					
					V.Core.vc22_w.a(dy);
				}
				else
				{
					// With several objects selected, the selection is narrowed to the one pressed,
					// and q() then p() records the narrowing apart from the drag that follows.
					if(V.Core.vc22_w.i().cg() > 1)
					{
						V.Core.vc22_w.i().a(down_object, Selection.All);
						V.Core.UndoRedo.vc22_a.a().q();
						V.Core.UndoRedo.vc22_a.a().p();
					}
					
					// Handle drag needs exactly one selected object and a valid handle. Example:
					// handle at (10, 5) and press converted to (12, 8) give eh = (-2, -3); a move
					// to (20, 20) then places the handle at (18, 17), keeping its distance from
					// the pointer.
					if(V.Core.vc22_w.i().cg() == 1 && ek > -1)
					{
						V.Core.vc22_w.a(A_1.X, A_1.Y, out k, out em, true);
						
						eh = down_object.c(ek);
						
						eh.X -= (float)k;
						eh.Y -= (float)em;
						
						eb = Selection.Edit;
						
						el = V.Core.vc22_w.a((m = down_object as V.Core.vc22_a).l(), A_1.X, A_1.Y);
						
						V.Core.vc22_w.d();
					}
				}
			}
			else
			{
				// Empty space: clear the selection, store the converted point in k and em, pass it
				// with -1 to vc22_w.a, and set Edit mode with ek = 0 so moves take the Edit branch
				// of c.
				V.Core.UndoRedo.vc22_a.a().p();
				V.Core.vc22_w.i().a(null, Selection.Additive);
				V.Core.UndoRedo.vc22_a.a().q();
				
				V.Core.vc22_w.a(A_1.X, A_1.Y, out k, out em, true);
				
				V.Core.vc22_w.a(-1, k, em);
				V.Core.vc22_w.d();
				
				eb = Selection.Edit;
				
				ek = 0;
			}
			
			// Reached on every path that passed the null check.
			V.Core.vc22_w.i().de();
		}
		
		public override void d(object A_0, V.Core.vc22_f.a A_1)
		{
			// Release calls v() on the undo manager, then de() when a document exists.
			V.Core.UndoRedo.vc22_a.a().v();
			
			if(V.Core.vc22_w.i() != null) V.Core.vc22_w.i().de();
		}
		
		public override void c(object A_0, V.Core.vc22_f.a A_1)
		{
			if(V.Core.vc22_w.i() == null) return;
			
			// Shift comes from the vc22_w.a event when the inner event has that type, otherwise
			// from the live keyboard state.
			bool shift = A_1.inner is V.Forms.vc22_w.a ? (A_1.inner as V.Forms.vc22_w.a).shift : (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

			// When vc22_w.p() is false only the cursor changes: down_object.b(index) for a handle,
			// else dw over a selected object, else the text cursor dz.
			if(V.Core.vc22_w.p() == false)
			{
				int index = -1;
				
				V.Core.vc22_b select_object = V.Core.vc22_w.i().a(A_1.X, A_1.Y, true, true, out index, ec);
				V.Core.vc22_b down_object = V.Core.vc22_w.i().a(A_1.X, A_1.Y, true, false, out index, ec);
				
				V.Core.vc22_w.a(down_object != null ? down_object.b(index) : (select_object != null ? dw : dz));
				return;
			}
			
			if((eb & Selection.Edit) != Selection.None)
			{
				double x = 0;
				double y = 0;
				
				V.Core.vc22_w.a(A_1.X, A_1.Y, out x, out y, true);

				// Only the first object from b7() is moved, because of the break; eh is added
				// unless it is empty or e(ek) is true for that object.
				foreach(V.Core.vc22_b obj in V.Core.vc22_w.i().b7())
				{
					if(!eh.IsEmpty && obj.e(ek) == false)
					{
						x += eh.X;
						y += eh.Y;
					}

					obj.a(ek, new PointF((float)x, (float)y), shift);
					
					V.Core.vc22_w.c();
					break;
				}

				// Closes the group left open by the press once l() reports a recorded entry.
				if(V.Core.UndoRedo.vc22_a.a().l() > 0) V.Core.UndoRedo.vc22_a.a().q();
			}
			else
			{
				// Pans by the difference from the previous point; ee (100, 50) and pointer (104,
				// 47) pass dx 4 and dy -3.
				eg.X = A_1.X;
				eg.Y = A_1.Y;
				
				V.Core.vc22_w.b(ee.X, ee.Y, eg.X - ee.X, eg.Y - ee.Y);
				ee = eg;
				V.Core.vc22_w.c();
			}

			// Updated on both branches so each move measures from the one before.
			ee.X = A_1.X;
			ee.Y = A_1.Y;
		}
		
		public override void b(object A_0, V.Core.vc22_f.a A_1)
		{
			// Delta above zero maps to -1 and zero or below to +1, so a notch of 120 passes -1 and
			// one of -120 passes +1.
			V.Core.vc22_w.a(A_1.X, A_1.Y, A_1.inner.Delta > 0 ? -1d : +1d);
			V.Core.vc22_w.c();
		}

		protected override void a(object A_0, EventArgs A_1)
		{
			V.Core.vc22_w.a(this);
		}

		private void OnActiveToolChanged(object A_0, EventArgs A_1)
		{
			try
			{
				// When another tool becomes active while the editor is open, the edit is finished
				// and d() called; then every button and menu item of this tool shows whether it is
				// the active one.
				if(V.Core.vc22_w.h() != this && V.Core.vc22_n.textm_IsEditorActive() != 0)
				{
					V.Core.vc22_n.textm_Done();
					V.Core.vc22_w.d();
				}

				foreach(V.Forms.vc22_a button in base.a) button.b(V.Core.vc22_w.h() == this);
				foreach(V.Forms.vc22_o item in base.b) item.Checked = V.Core.vc22_w.h() == this;
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}

		private void OnKeyPress(object A_0, KeyPressEventArgs A_1)
		{
			try
			{
				// Characters below space, such as backspace 8 and carriage return 13, are left to
				// OnKeyDown.
				if(A_1.KeyChar < ' ') return;
				// While t() is true, only events of type V.Forms.vc22_w.d get through.
				if(V.Forms.vc22_w.a().t() && !(A_1 is V.Forms.vc22_w.d)) return;
				
				if(V.Core.vc22_n.textm_IsEditorActive() != 0 && V.Core.vc22_w.p() == false)
				{
					// No object bound yet: create a vc22_a at k, em, bind it to the editor through
					// its l(), select it and record an undo item, all inside one p()/q() pair.
					if(el < 0)
					{
						V.Core.UndoRedo.vc22_a.a().p();
						V.Core.vc22_n.textm_SelectEditorObject(el = (m = new V.Core.vc22_a(V.Core.vc22_w.i(), k, em, true)).l());
						V.Core.vc22_w.i().a(m, Selection.All);
						V.Core.UndoRedo.vc22_a.a().a(new V.Core.vc22_a.a(m));
						V.Core.UndoRedo.vc22_a.a().q();
					}
					else if(m != null)
					{
						V.Core.UndoRedo.vc22_a.a().p();
						V.Core.UndoRedo.vc22_a.a().a(new V.Core.vc22_a.a(m));
						V.Core.UndoRedo.vc22_a.a().q();
					}
					
					// gg() and gj() bracket each editor change on m.
					if(m != null) m.gg();
					
					// First argument -1 pushes the character itself; OnKeyDown instead sends codes
					// 0 to 5 with -1 as character.
					V.Core.vc22_n.textm_PushChar(-1, A_1.KeyChar);
					V.Core.vc22_w.d();

					if(m != null) m.gj();
				}
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
		
		private void OnKeyDown(object A_0, KeyEventArgs A_1)
		{
			try
			{
				if(V.Forms.vc22_w.a().t() && !(A_1 is V.Forms.vc22_w.l)) return;

				if(V.Core.vc22_n.textm_IsEditorActive() != 0 && V.Core.vc22_w.p() == false)
				{
					if(m != null) m.gg();
					
					// Left, Right, Home and End send codes 0 to 3; Back sends 4 and Delete 5,
					// after an undo item is recorded for m.
					switch(A_1.KeyCode)
					{
						case Keys.Left: V.Core.vc22_n.textm_PushChar(0, -1); V.Core.vc22_w.d(); break;
						case Keys.Right: V.Core.vc22_n.textm_PushChar(1, -1); V.Core.vc22_w.d(); break;
						case Keys.Home: V.Core.vc22_n.textm_PushChar(2, -1); V.Core.vc22_w.d(); break;
						case Keys.End: V.Core.vc22_n.textm_PushChar(3, -1); V.Core.vc22_w.d(); break;

						case Keys.Back:
						case Keys.Delete:
						{
							if(m != null)
							{
								V.Core.UndoRedo.vc22_a.a().p();
								V.Core.UndoRedo.vc22_a.a().a(new V.Core.vc22_a.a(m));
								V.Core.UndoRedo.vc22_a.a().q();
							}
							
							V.Core.vc22_n.textm_PushChar(A_1.KeyCode == Keys.Back ? 4 : 5, -1);
							V.Core.vc22_w.d();
							
							break;
						}
						// Enter closes the current object: gj() runs before m becomes null, so the
						// gj() after the switch is skipped. el returns to -1 and the selection is
						// cleared. textm_NewLine then supplies a new k and em, so the next
						// printable key creates a new object there.
						case Keys.Enter:
						{
							if(m != null) m.gj();
							el = -1;
							
							V.Core.UndoRedo.vc22_a.a().p();
							V.Core.vc22_w.i().a(m = null, Selection.Additive);
							V.Core.UndoRedo.vc22_a.a().q();
							
							V.Core.vc22_n.textm_NewLine(out k, out em);
							V.Core.vc22_w.d();
							
							break;
						}							
					}
					
					if(m != null) m.gj();
				}
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
	}
}
