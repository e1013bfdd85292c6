/*
 * Implements a select-and-move tool for the editor's view, on top of the vc22_f tool base, and
 * builds a popup menu for its toolbar button. A mouse press (a) hit-tests the current document
 * vc22_w.i() against the types in hf. The press then either selects an object, grabs one of its
 * handles, or prepares a view pan or rotation. It records this in hb, hc–he, hg, hh and hi. Mouse
 * moves (c) read that state to drag a knot handle, turn a vector handle, or pan/rotate the view,
 * and mouse up (d) ends it. Edits are bracketed by undo-manager p()/q() calls. Menu handlers
 * locate their target model, entry or contact from the clicked item's position in the menu tree
 * that the button handler built.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using V.Core;

namespace V.Tools
{
	public class vc22_ao : V.Core.vc22_f
	{
		#region Member Variables

		/// <summary>
		/// Cursors are loaded from embedded resources once per instance and disposed in b8. gy is
		/// the general select cursor, gz the cursor set when a click clears the selection, and ha
		/// the cursor set when a right press lands on no object.
		/// </summary>
		protected Cursor gy = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
		protected Cursor gz = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
		protected Cursor ha = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Rotate.cur"));

		/// <summary>
		/// Drag mode chosen on mouse down: None, SelectedKnot (even handle index) or SelectedVector
		/// (odd handle index). The move handler tests it with bit masks.
		/// </summary>
		protected Selection hb                = Selection.None;
		/// <summary>
		/// Previous pointer position in screen pixels. Mouse moves compute deltas as hd minus hc
		/// and then advance hc, so each delta is incremental.
		/// </summary>
		protected PointF    hc                = PointF.Empty;
		protected PointF    hd                = PointF.Empty;
		/// <summary>
		/// Press point in screen pixels, or the pivot returned by the motion when a vector handle
		/// is grabbed. A right-drag view rotation is centred on it.
		/// </summary>
		protected PointF    he                = PointF.Empty;
		/// <summary>
		/// Type filter handed to every hit test, so only objects of these five types can be picked.
		/// </summary>
		protected Type[]    hf                = new Type[] { typeof(V.Core.vc22_t), typeof(V.Core.vc22_ac), typeof(V.Core.vc22_r), typeof(V.Core.vc22_e), typeof(V.Core.vc22_s) };
		/// <summary>
		/// Offset of the grabbed handle from the pointer, in the same space as c(hh). It is added
		/// back on every move so the handle keeps its distance from the cursor instead of jumping
		/// to it. Empty means no offset.
		/// </summary>
		protected PointF    hg                = PointF.Empty;
		/// <summary>
		/// Handle index from the last hit test; -1 means none. Odd values are rotated, even values
		/// are moved as points.
		/// </summary>
		protected int       hh                = -1;
		/// <summary>
		/// Angle offset for a vector drag: the handle's angle minus the pointer's angle around the
		/// pivot at press time.
		/// </summary>
		protected double    hi                = 0.0;
		protected double    hj                = 0.0;

		#endregion
		#region Construction and Disposal

		/// <summary>
		/// The delegates created here are matched in b8 by new delegates for the same instance
		/// methods. Delegate equality is by target and method, so the -= calls there remove these
		/// subscriptions.
		/// </summary>
		public vc22_ao()
		{
			V.Core.vc22_w.af(new EventHandler(this.OnToolChanged));
			V.Core.vc22_w.k().KeyDown += new KeyEventHandler(this.OnKeyDown);
			V.Core.vc22_w.j().KeyDown += new KeyEventHandler(this.OnKeyDown);
		}

		/// <summary>
		/// Unsubscribes and disposes the cursors. Any exception is only logged, so base.b8 still
		/// runs.
		/// </summary>
		public override void b8()
		{
			try
			{
				V.Core.vc22_w.ae(new EventHandler(this.OnToolChanged));
				V.Core.vc22_w.k().KeyDown -= new KeyEventHandler(this.OnKeyDown);
				V.Core.vc22_w.j().KeyDown -= new KeyEventHandler(this.OnKeyDown);

				this.gy.Dispose();
				this.gz.Dispose();
				this.ha.Dispose();
			}
			catch (Exception error)
			{
				Console.Error.WriteLine(error);
			}

			base.b8();
		}

		#endregion

		#region Instance Properties

		public override string d()
		{
			return "Select";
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
			return V.Lang.vc22_b.a().f("select", "Select And Move");
		}

		/// <summary>
		/// Widens the base button by vc22_a.a() and sets e(true), which the button click handler
		/// requires before it shows the popup menu. The pressed state mirrors whether this tool is
		/// the current one, vc22_w.h().
		/// </summary>
		public override Control j()
		{
			V.Forms.vc22_a rc = (V.Forms.vc22_a)base.j();
			rc.Size = new Size(24 + V.Forms.vc22_a.a(), 24);
			rc.e(true);
			rc.b(V.Core.vc22_w.h() == this);
			return rc;
		}

		/// <summary>
		/// Radio-style menu item, checked while this tool is current; OnToolChanged keeps it in
		/// sync later.
		/// </summary>
		public override MenuItem i()
		{
			V.Forms.vc22_o rc = (V.Forms.vc22_o)base.i();
			rc.RadioCheck = true;
			rc.Checked = V.Core.vc22_w.h() == this;
			return rc;
		}

		public override string[] c()
		{
			return new String[] { V.Lang.vc22_b.a().f("edit", "Edit") };
		}

		#endregion
		#region State (Protected Virtual Methods)

		/// <summary>
		/// Creates a new Bitmap from the embedded resource on each call.
		/// </summary>
		public override Bitmap f()
		{
			return (Bitmap)System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.png"));
		}

		public override String g()
		{
			return V.Lang.vc22_b.a().b("select", "Select And Move");
		}

		public override bool p()
		{
			return true;
		}

		public override void a(Object sender, V.Core.vc22_f.a e)
		{
			// Every press starts with no drag mode and no grab offset. The previous, current and
			// pivot points are all set to the press position.
			this.hb     = Selection.None;
			this.hc.X   = this.hd.X = this.he.X = e.X;
			this.hc.Y   = this.hd.Y = this.he.Y = e.Y;
			this.hg     = PointF.Empty;

			if(V.Core.vc22_w.i() == null)
				return;

			// Two hit tests that differ only in the fourth argument. Both write hh, so after this
			// line hh holds the handle index from the second test (mdl2).
			V.Core.vc22_b mdl = V.Core.vc22_w.i().a(e.X, e.Y, true, true, out this.hh, this.hf);
			V.Core.vc22_b mdl2 = V.Core.vc22_w.i().a(e.X, e.Y, true, false, out this.hh, this.hf);

			if(mdl2 != null || mdl != null)
			{
				// Opens an undo group. The branches that only select close it with q(). In the
				// handle-grab branch no q() is called here; the move handler calls q() when l() >
				// 0, and mouse up calls v().
				V.Core.UndoRedo.vc22_a.a().p();

				// Only the first test found something: select that object, set f to b6(), and
				// close the group.
				if (mdl2 == null)
				{
					V.Core.vc22_w.i().a(mdl, Selection.Selected);
					V.Core.vc22_w.i().f(V.Core.vc22_w.i().b6());
					V.Core.UndoRedo.vc22_a.a().q();
				}
				else if (V.Core.vc22_w.i().cg() == 1 && this.hh > -1)
				{
					if (mdl2 is V.Core.vc22_ac || V.Core.vc22_w.i().ef() == V.Core.vc22_w.i().b6())
					{
					    double x_offset = 0.0;
					    double y_offset = 0.0;

					    V.Core.vc22_w.a(e.X, e.Y, out x_offset, out y_offset, false);
					    // Grab offset = handle position minus pointer. Example: handle at (10, 5),
					    // pointer at (9.5, 5.2) gives hg = (0.5, -0.2). A later pointer at (12, 6)
					    // then places the handle at (12.5, 5.8).
					    this.hg = mdl2.c(this.hh);
					    this.hg.X -= (float)x_offset;
					    this.hg.Y -= (float)y_offset;

						if(this.hh % 2 == 1)
						{
							double pivotX = 0.0;
							double pivotY = 0.0;

							// For odd (vector) handles, the motion returns the current angle into
							// hi (with hj) and the pivot point, and the pivot replaces he.
							mdl2.a(this.hh, out this.hi, out this.hj, out pivotX, out pivotY);

							this.he.X = (float)pivotX;
							this.he.Y = (float)pivotY;
							// Stores the angle offset. Example: pivot (0, 0), handle angle 0.5
							// rad, pointer at (1, 1): atan2 = 0.785, so hi = -0.285. Moving the
							// pointer to (0, 1) gives 1.571 - 0.285 = 1.286, which turns the
							// handle by the same 0.785 as the pointer.
							this.hi -= Math.Atan2(y_offset - pivotY, x_offset - pivotX);

							this.hb = Selection.SelectedVector;
						}
						else
						{
							this.hb = Selection.SelectedKnot;
						}
					}
					else
					{
                        // The object is not a vc22_ac and ef() differs from b6(): no handle is
                        // grabbed, f is set to b6(), and the undo group is closed.
                        V.Core.vc22_w.i().f(V.Core.vc22_w.i().b6());
						V.Core.UndoRedo.vc22_a.a().q();
					}
				}
			}
			else if (V.Core.vc22_w.i().cg() != 0)
			{
				V.Core.UndoRedo.vc22_a.a().p();

                if (V.Core.vc22_n.collision_GetSelected() > -1)
                {
                    V.Core.vc22_w.i().f(0);
                }
				V.Core.vc22_w.i().a(null, Selection.Unselected);

				V.Core.UndoRedo.vc22_a.a().q();

				V.Core.vc22_w.a(this.gz);
			}

			// Runs for every press while a document exists, whichever branch was taken.
			V.Core.vc22_w.i().de();

			// 2097152 is the MouseButtons.Right flag. A right press cancels any handle drag and
			// calls v(). If the object under the pointer answers j() true, it gets the client and
			// screen points; otherwise the rotate cursor is set for a view rotation in the move
			// handler.
			if(((int)e.inner.Button & 2097152) != 0)
			{
				this.hb = Selection.None;
				V.Core.UndoRedo.vc22_a.a().v();
				V.Core.vc22_w.i().a(e.X, e.Y, out mdl);

				if (mdl != null && mdl.j())
				{
					mdl.a(new PointF((float)e.X, (float)e.Y), (sender as Control).PointToScreen(new Point(e.X, e.Y)));
				}
				else
				{
					V.Core.vc22_w.a(this.ha);
				}
			}
		}

		public override void d(Object sender, V.Core.vc22_f.a e)
		{
			// Mouse up calls v() even when no drag happened, then de() if a document is open.
			V.Core.UndoRedo.vc22_a.a().v();
			
			if(V.Core.vc22_w.i() != null)
				V.Core.vc22_w.i().de();
		}

		public override void c(Object sender, V.Core.vc22_f.a e)
		{
			if(V.Core.vc22_w.i() == null)
				return;

			// Modifier state comes from the event's inner args when they are a vc22_w.a, otherwise
			// from the live keyboard state.
			Boolean ctrl = ((e.inner as V.Forms.vc22_w.a) != null) ? (e.inner as V.Forms.vc22_w.a).ctrl : (Control.ModifierKeys & Keys.Control) == Keys.Control;
			Boolean shift = ((e.inner as V.Forms.vc22_w.a) != null) ? (e.inner as V.Forms.vc22_w.a).shift : (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

			// While vc22_w.p() is false the pointer only hovers: this block picks a cursor from
			// fresh hit tests and returns without editing anything.
			if(V.Core.vc22_w.p() == false)
			{
				int ki = -1;
				V.Core.vc22_b simCollision = V.Core.vc22_w.i().a(e.X, e.Y, true, true, out ki, this.hf);
				V.Core.vc22_b motion = V.Core.vc22_w.i().a(e.X, e.Y, true, false, out ki, this.hf);

				// With Ctrl held, handle 1 is treated as handle 0, matching the drag-time switch
				// below.
				if(ki == 1)
				{
					if(ctrl)
						ki = 0;
				}

				if(ki == 0)
				{
					if(V.Core.vc22_w.i().ef() < 0 || ctrl)
						if(motion is V.Core.vc22_t)
						{
							V.Core.vc22_w.a(ctrl ? V.Core.vc22_b.cursorMoveNeg : this.gy);
							return;
						}
				}

				// Over an object: its own cursor for handle ki when it is a vc22_ac or ef() equals
				// b6(), else gy. Over nothing: gy if the first test hit or something is selected,
				// otherwise gz.
				V.Core.vc22_w.a(motion != null ? ((motion is V.Core.vc22_ac || V.Core.vc22_w.i().ef() == V.Core.vc22_w.i().b6()) ? motion.b(ki) : this.gy) :
					      simCollision != null || V.Core.vc22_w.i().cg() > 0 ? this.gy : 
					      this.gz);
				return;
			}
			else
			{
				// Pressing Ctrl during a drag of handle 1 turns it into a knot drag of handle 0.
				if(this.hh == 1)
				{
					if(ctrl)
					{
						this.hb = Selection.SelectedKnot;
						this.hh = 0;
					}
				}
			}

			// Both drag loops end with break, so only the first element of b7() is edited; an
			// empty array does nothing.
			if((this.hb & Selection.SelectedKnot) != 0)
			{
			    double x_offset = 0.0;
			    double y_offset = 0.0;

			    V.Core.vc22_w.a(e.X, e.Y, out x_offset, out y_offset, false);

                V.Core.vc22_b[] motions = V.Core.vc22_w.i().b7();
                for(int i = 0; i < motions.Length; i++)
                {
                    V.Core.vc22_b motion = motions[i];

                    // Handle 0 on a vc22_t, with ef() < 0 or Ctrl held: without Ctrl the loop
                    // stops and nothing moves. With Ctrl, the drag is redirected to a new or
                    // existing entry of that motion.
                    if(this.hh == 0)
                    {
                        if(V.Core.vc22_w.i().ef() < 0 || ctrl)
                            if (motion is V.Core.vc22_t)
                            {
                                if (ctrl == false)
                                    break;

                                // Ctrl with ef() < 0 adds a new entry and then drags the handle
                                // of that entry.
                                if (V.Core.vc22_w.i().ef() < 0)
                                {
                                    V.Core.UndoRedo.vc22_a.a().p();

                                    if (V.Core.UndoRedo.vc22_a.a().e())
                                    {
                                        V.Core.UndoRedo.vc22_a.a().a(new V.Core.vc22_t.h.b(motion as V.Core.vc22_t));
                                    }

                                    // The new entry's index maps to an even handle index. Example:
                                    // f9() returns 3, so hh = 3 * 2 + 2 = 8. hg is cleared so the
                                    // handle follows the pointer exactly.
                                    if ((this.hh = (motion as V.Core.vc22_t).f9()) > -1)
                                    {
                                        this.hh = this.hh * 2 + 2;
                                        this.hg = PointF.Empty;
                                    }
                                }
                                else
                                {
                                    // With ef() >= 0, fetches entry ef(). Only a vc22_t.h whose
                                    // b() is false is used. After c() and a vc22_w.a(fu())
                                    // refresh, its handle d() * 2 + 2 is grabbed with a fresh
                                    // offset (d() = 2 gives hh = 6).
                                    V.Core.vc22_t.k kin = (motion as V.Core.vc22_t).g(V.Core.vc22_w.i().ef());

                                    if (kin is V.Core.vc22_t.h && !kin.b())
                                    {
                                        V.Core.UndoRedo.vc22_a.a().p();

                                        kin.c();
                                        V.Core.vc22_w.a((motion as V.Core.vc22_t).fu());

                                        this.hg = motion.c(this.hh = kin.d() * 2 + 2);
                                        this.hg.X -= (float)x_offset;
                                        this.hg.Y -= (float)y_offset;
                                    }
                                }
                            }
                    }

                    // The grab offset is applied unless the motion answers e(hh) true for this
                    // handle.
                    if (this.hg.IsEmpty == false)
                        if (motion.e(this.hh) == false)
                        {
                            x_offset += this.hg.X;
                            y_offset += this.hg.Y;
                        }

                    motion.a(this.hh, new PointF((float)x_offset, (float)y_offset), false);
                    V.Core.vc22_w.c();
                    break;
                }
                // Closes the undo group once l() reports pending records, and returns.
                if(V.Core.UndoRedo.vc22_a.a().l() > 0)
                {
                    V.Core.UndoRedo.vc22_a.a().q();
                    return;
                }
			}
			else if((this.hb & Selection.SelectedVector) != 0)
			{
                this.hd.X = e.X;
                this.hd.Y = e.Y;

                double x = 0.0;
                double y = 0.0;
                double appliedX = 0.0;
                double appliedY = 0.0;
                double ignoredX = 0.0;
                double ignoredY = 0.0;

                V.Core.vc22_b[] motions = V.Core.vc22_w.i().b7();
                for(int i = 0; i < motions.Length; i++)
                {
                    V.Core.vc22_b motion = motions[i];

                    if(motion is V.Core.vc22_ac)
                    {
                        motion.a(this.hh, out x, out y, out ignoredX, out ignoredY);

                        // Pointer motion is scaled differently per axis: 100 px per unit
                        // horizontally, 300 px vertically. Example: 50 px right and 30 px down
                        // adds 0.5 to x and 0.1 to y.
                        x += (this.hd.X - this.hc.X) / 100.0;
                        y += (this.hd.Y - this.hc.Y) / 300.0;

                        motion.a(this.hh, x, y, 0.0, 0.0, false, shift);
                        // Reads back the values the motion actually accepted, which can differ
                        // from x and y when shift is passed.
                        motion.a(this.hh, out appliedX, out appliedY, out ignoredX, out ignoredY);

                        // With Shift, the part of the delta that was not applied stays pending: if
                        // appliedX is 0.2 below x, hc.X is set to 20 px behind hd.X, so the next
                        // move adds those 20 px again. Without Shift the remainder is dropped.
                        this.hc.X = shift ? this.hd.X + (float)((appliedX - x) * 100.0) : this.hd.X;
                        this.hc.Y = shift ? this.hd.Y + (float)((appliedY - y) * 300.0) : this.hd.Y;
                    }
                    else
                    {
                        double i_x = 0;
                        double i_y = 0;
                        V.Core.vc22_w.a(this.hd.X, this.hd.Y, out i_x, out i_y, false);

                        // Rotates handle hh around the pivot he to the pointer's angle plus the
                        // stored offset hi, so the handle keeps its press-time angle relative to
                        // the pointer.
                        motion.a(this.hh, Math.Atan2(i_y - this.he.Y, i_x - this.he.X) + 
                                 this.hi, 0.0, this.he.X, this.he.Y, false, shift);
                        this.hc = this.hd;
                    }

                    V.Core.vc22_w.c();
                    break;
                }
                if(V.Core.UndoRedo.vc22_a.a().l() > 0)
                {
                    V.Core.UndoRedo.vc22_a.a().q();
                    return;
                }
            }
			else if(V.Core.vc22_w.i().cg() == 0)
			{
                this.hd.X = e.X;
                this.hd.Y = e.Y;

                if(((int)e.inner.Button & 2097152) != 0)
				{
					V.Core.vc22_w.a(this.he.X, this.he.Y, this.hd.X - this.hc.X, this.hd.Y - this.hc.Y, shift);
				}
				else
				{
				    V.Core.vc22_w.b(this.hc.X, this.hc.Y, this.hd.X - this.hc.X, this.hd.Y - this.hc.Y);
				}
				
				this.hc = this.hd;
				V.Core.vc22_w.c();
			}
		}

		public override void b(Object sender, V.Core.vc22_f.a e)
		{
			// Each wheel notch sends a fixed step at the pointer position: -1.0 for positive
			// Delta, 1.0 otherwise, including zero.
			V.Core.vc22_w.a(e.X, e.Y, e.inner.Delta > 0 ? -1.0 : 1.0);
			V.Core.vc22_w.c();
		}


		#endregion
		#region Private Helper Methods

		/// <summary>
		/// Finds the model whose "bl(): f4()" label equals the item text, the same format the
		/// button handler uses for model items. With duplicate labels the first in be() order wins.
		/// Null input, no match or an exception yields null.
		/// </summary>
		protected V.Core.vc22_t b(MenuItem miModel)
		{
			try
			{
				if(miModel != null && V.Core.vc22_w.i() != null)
					foreach(V.Core.vc22_t mdl in V.Core.vc22_w.i().be())
						if(miModel.Text == mdl.bl() + ": " + mdl.f4())
							return mdl;
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}

			return null;
		}

		/// <summary>
		/// Maps an entry item to its object by position under its model item. The index addresses
		/// fz() first, then continues into bc(). Example: fz() has 3 items and bc() 2; item index 4
		/// becomes bc()[1]. The "0.000 s" placeholder (index fz().Length with bc() null) yields
		/// null.
		/// </summary>
		protected V.Core.vc22_t.k a(MenuItem miKin)
		{
			try
			{
				if(miKin != null && V.Core.vc22_w.i() != null)
				{
					V.Core.vc22_t mdl = this.b(miKin.Parent as MenuItem);

					if(mdl != null)
					{
						int kinIndex = miKin.Index;
						object[] kins = mdl.fz();

						if(kins != null)
						{
							if(kinIndex < kins.Length)
							{
								if(kins[kinIndex] is V.Core.vc22_t.k)
									return kins[kinIndex] as V.Core.vc22_t.k;
							}
							else
							{
								kinIndex -= kins.Length;
								kins = mdl.bc();
							}
						}
						else
							kins = mdl.bc();

						if(kins != null && kinIndex < kins.Length)
							if(kins[kinIndex] is V.Core.vc22_t.k)
								return kins[kinIndex] as V.Core.vc22_t.k;
					}
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}

			return null;
		}

		/// <summary>
		/// The sender is an action item; its parent is the entry item, whose parent is the model
		/// item. The selection and key change share one undo group, and q() still runs after a
		/// logged exception.
		/// </summary>
		private void SelectKinematic(object sender, EventArgs e)
		{
			V.Core.UndoRedo.vc22_a.a().p();

			try
			{
				if(sender is MenuItem && (sender as MenuItem).Parent as MenuItem != null)
				{
					MenuItem miModel = (sender as MenuItem).Parent as MenuItem;
					V.Core.vc22_t mdl = this.b(miModel.Parent as MenuItem);
					V.Core.vc22_t.k kin = this.a(miModel);

					V.Core.vc22_w.i().a(mdl, Selection.Selected);
					// The placeholder entry has no object, so key 0 is used.
					int key = (kin != null) ? V.Core.vc22_n.sim_KeyFromTime(kin.e()) : 0;
					V.Core.vc22_w.i().f(key);
					V.Core.vc22_w.i().j(key);
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}

			V.Core.UndoRedo.vc22_a.a().q();
		}

		private void RemoveKinematic(object sender, EventArgs e)
		{
			V.Core.UndoRedo.vc22_a.a().p();

			try
			{
				if(sender is MenuItem && (sender as MenuItem).Parent as MenuItem != null)
				{
					MenuItem miModel = (sender as MenuItem).Parent as MenuItem;
					V.Core.vc22_t.k kin = this.a(miModel);

					// Only entries whose b() is true are removed; other entries have no Delete
					// item in the menu.
					if(kin != null && kin.b())
					{
						V.Core.vc22_t mdl = kin.bb();

						if(mdl != null)
						{
							// The removal is bracketed by fv() and fy() on the owning model.
							mdl.fv();
							// The time is read before kin.a() runs, because it is needed
							// afterwards for the refresh of non-h entries.
							double time = kin.e();

							// For entries that are not vc22_t.h, the simulation evaluation is
							// stopped and vc22_ac.a() runs before the entry is removed.
							if(kin is V.Core.vc22_t.h == false)
							{
								V.Core.vc22_n.sim_EvalStop();
								V.Core.vc22_ac.a();
							}

							kin.a();

							V.Core.vc22_w.i().f(0);
							V.Core.vc22_w.i().j(0);

							if(kin is V.Core.vc22_t.h)
							{
								V.Core.vc22_w.a(mdl.fu());
								V.Core.vc22_w.c();
							}
							else
							{
								V.Core.vc22_w.a(time, mdl.fu());
							}

							mdl.fy();
						}
					}
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}

			V.Core.UndoRedo.vc22_a.a().q();
		}

		private void RemoveEdits(object sender, EventArgs e)
		{
			V.Core.UndoRedo.vc22_a.a().p();

			try
			{
				if(sender is MenuItem)
				{
					MenuItem miModel = (sender as MenuItem).Parent as MenuItem;
					V.Core.vc22_t mdl = this.b(miModel);

					if(mdl != null)
					{
						mdl.fv();
					
						V.Core.vc22_n.sim_EvalStop();
						V.Core.vc22_ac.a();

						object[] kins = mdl.bc();

						// Walks bc() backwards but stops at index 1, so the first entry is always
						// kept. This matches the menu, which offers no Delete on the first edit
						// and shows Remove Dynamics only when there is more than one.
						if(kins != null)
							for(int i = kins.Length - 1; i > 0; i--)
								if(kins[i] is V.Core.vc22_t.k)
									(kins[i] as V.Core.vc22_t.k).a();

						V.Core.vc22_w.i().f(0);
						V.Core.vc22_w.i().j(0);

						V.Core.vc22_w.a(0.0, mdl.fu());

						mdl.fy();
					}
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}

			V.Core.UndoRedo.vc22_a.a().q();
		}

		private void RemoveKinematics(object sender, EventArgs e)
		{
			V.Core.UndoRedo.vc22_a.a().p();

			try
			{
				if(sender is MenuItem)
				{
					MenuItem miModel = (sender as MenuItem).Parent as MenuItem;
					V.Core.vc22_t mdl = this.b(miModel);

					if(mdl != null)
					{
						mdl.fv();

						object[] kins = mdl.fz();

						// Unlike RemoveEdits, this loop goes down to index 0, so every fz() entry
						// is removed.
						if(kins != null)
							for(int i = kins.Length - 1; i >= 0; i--)
								if(kins[i] is V.Core.vc22_t.k)
									(kins[i] as V.Core.vc22_t.k).a();

						V.Core.vc22_w.i().f(0);
						V.Core.vc22_w.i().j(0);

						V.Core.vc22_w.a(mdl.fu());
						V.Core.vc22_w.c();

						mdl.fy();
					}
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}

			V.Core.UndoRedo.vc22_a.a().q();
		}

		/// <summary>
		/// Runs as two separate undo groups, edits first, each resolving the model again from the
		/// same sender.
		/// </summary>
		private void RemoveAll(object sender, EventArgs e)
		{
			this.RemoveEdits(sender, e);
			this.RemoveKinematics(sender, e);
		}

		private void ShowEditWindow(object sender, EventArgs e)
		{
			try
			{
				if(sender is MenuItem && (sender as MenuItem).Parent as MenuItem != null)
				{
					MenuItem miModel = (sender as MenuItem).Parent as MenuItem;
					V.Core.vc22_t mdl = this.b(miModel.Parent as MenuItem);
					V.Core.vc22_t.k kin = this.a(miModel);

					try
					{
						// Selection is committed in its own undo group; finally closes it even if
						// the key lookup throws.
						V.Core.UndoRedo.vc22_a.a().p();
						V.Core.vc22_w.i().a(mdl, Selection.Selected);
						int key = (kin != null) ? V.Core.vc22_n.sim_KeyFromTime(kin.e()) : 0;
						V.Core.vc22_w.i().f(key);
						V.Core.vc22_w.i().j(key);
					}
					finally
					{
						V.Core.UndoRedo.vc22_a.a().q();
					}

					if(mdl != null)
					{
						// The window opens at the top-right corner of the active form's top-level
						// control. Nothing opens when no form is active.
						Form mw = Form.ActiveForm;

						if(mw != null && mw.TopLevelControl != null)
							mdl.a(PointF.Empty, new Point(mw.TopLevelControl.Right, mw.TopLevelControl.Top));
					}
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}
		}

		private void SelectContact(object sender, EventArgs e)
		{
			V.Core.UndoRedo.vc22_a.a().p();

			try
			{
				if(V.Core.vc22_w.i() != null)
				{
					// Subtracts 2 because the contact submenu begins with "Reset All" and a
					// separator. Example: the item at index 4 is contact 2.
					long eccID = V.Core.vc22_n.collision_GetEEScontactID(((sender as MenuItem).Parent as MenuItem).Index - 2);
					V.Core.vc22_ac ec = new V.Core.vc22_ac(eccID);

					V.Core.vc22_w.i().a(ec, Selection.Selected);
					int key = V.Core.vc22_n.sim_KeyFromTime(ec.y());
					V.Core.vc22_w.i().f(key);
					V.Core.vc22_w.i().j(key);
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}

			V.Core.UndoRedo.vc22_a.a().q();
		}

		private void ShowContactWindow(object sender, EventArgs e)
		{
			try
			{
				Form mw = Form.ActiveForm;

				if(mw != null && mw.TopLevelControl != null)
				{
					// Same index mapping as SelectContact. Selection happens in an undo group
					// before the contact window opens beside the active form.
					long eccID = V.Core.vc22_n.collision_GetEEScontactID(((sender as MenuItem).Parent as MenuItem).Index - 2);
					V.Core.vc22_ac ec = new V.Core.vc22_ac(eccID);

					try
					{
						V.Core.UndoRedo.vc22_a.a().p();
						V.Core.vc22_w.i().a(ec, Selection.Selected);
						int key = V.Core.vc22_n.sim_KeyFromTime(ec.y());
						V.Core.vc22_w.i().f(key);
						V.Core.vc22_w.i().j(key);
					}
					finally
					{
						V.Core.UndoRedo.vc22_a.a().q();
					}

					ec.a(PointF.Empty, new Point(mw.TopLevelControl.Right, mw.TopLevelControl.Top));
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}
		}

		private void ResetContact(object sender, EventArgs e)
		{
			V.Core.UndoRedo.vc22_a.a().p();
		
			try
			{
				// Builds a vc22_ac for the contact ID and calls au() on it inside an undo group.
				long eccID = V.Core.vc22_n.collision_GetEEScontactID(((sender as MenuItem).Parent as MenuItem).Index - 2);
				new V.Core.vc22_ac(eccID).au();
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}
		
			V.Core.UndoRedo.vc22_a.a().q();
		}

		private void ResetAllContacts(object sender, EventArgs e)
		{
			try
			{
				if(V.Core.vc22_w.i() != null)
				{
					try
					{
						// c1() runs before the undo group opens. The finally block closes the
						// group and removes manual EES data from time 0. It then calls
						// vc22_w.a(0.0, -1), ea() and de() even if stopping the evaluation throws.
						V.Core.vc22_w.i().c1();
						
						V.Core.UndoRedo.vc22_a.a().p();

						V.Core.vc22_n.sim_EvalStop();
						V.Core.vc22_ac.a();
					}
					finally
					{
						V.Core.UndoRedo.vc22_a.a().q();
						V.Core.vc22_n.collision_RemoveManualEESfromTime(0.0);
						V.Core.vc22_w.a(0.0, -1);
						V.Core.vc22_w.i().ea();
						V.Core.vc22_w.i().de();
					}
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}
		}

		#endregion
		#region Event Handlers

		protected override void a(object sender, EventArgs e)
		{
			// A click always makes this the current tool. The menu is built only if the document
			// has models, the sender is a vc22_a with e() true, and vc22_w.a().u() is false.
			V.Core.vc22_w.a(this);

			try
			{
				if(V.Core.vc22_w.i() != null && V.Core.vc22_w.i().be().Count > 0)
				{
					V.Forms.vc22_a ctrl = (sender) as V.Forms.vc22_a;

					if(ctrl != null && ctrl.e() && 
					   V.Forms.vc22_w.a().u() == false)
					{
						V.Forms.vc22_p refmenuts = new V.Forms.vc22_p();
						V.Forms.vc22_o mdlmenits = null;
						V.Forms.vc22_o kinmenits = null;
						V.Forms.vc22_o kinactmenits = null;

						// Give Models
						foreach(V.Core.vc22_t mdl in V.Core.vc22_w.i().be())
						{
							// The label format here must stay identical to the one b(MenuItem)
							// compares against, or the menu handlers cannot find the model.
							refmenuts.MenuItems.Add(mdlmenits = new V.Forms.vc22_o(mdl.bl() + ": " + mdl.f4()));

							mdlmenits.Checked = mdl.k();

							// Give Kinematics
							object[] kins = mdl.fz();

							if(kins != null)
							{
								foreach(object kin in kins)
								{
									if(kin is V.Core.vc22_t.k)
									{
										mdlmenits.MenuItems.Add(kinmenits = new V.Forms.vc22_o(kin.ToString()));
										V.Core.vc22_t.h motionKin = kin as V.Core.vc22_t.h;
										if(motionKin != null)
											kinmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images." + new String[]{"Reaction","Decel","Accel"}[(int)motionKin.j()] + ".png")));

										kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objselect", "Select"), new EventHandler(this.SelectKinematic)));
										kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.png")));
										kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objedit", "Edit"), new EventHandler(this.ShowEditWindow)));
										kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Report.png")));
										kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objdelete", "Delete"), new EventHandler(this.RemoveKinematic)));
										kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Delete.png")));
									}
								}
							}

							// Give Edits
							object[] edits = mdl.bc();
							// More than one edit is needed before dynamics can be removed, because
							// the first edit is never deleted.
							bool hasEdits = edits != null ? edits.Length > 1 : false;

							if(edits != null)
							{
								bool isFirst = true;

								foreach(object edit in edits)
								{
									if(edit is V.Core.vc22_t.k)
									{
										mdlmenits.MenuItems.Add(kinmenits = new V.Forms.vc22_o(edit.ToString()));
										V.Core.vc22_r.d dynEdit = edit as V.Core.vc22_r.d;
										if(dynEdit != null)
											kinmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images." + (isFirst ? "Start" : new String[]{"Reaction","Decel","Accel"}[(int)dynEdit.j()]) + ".png")));

										kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objselect", "Select"), new EventHandler(this.SelectKinematic)));
										kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.png")));
										kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objedit", "Edit"), new EventHandler(this.ShowEditWindow)));
										kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Report.png")));
										if(isFirst == false)
										{
											kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objdelete", "Delete"), new EventHandler(this.RemoveKinematic)));
											kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Delete.png")));
										}
										isFirst = false;
									}
								}
							}
							else
							{
								// A placeholder entry at time zero when the model has no edits;
								// selecting it uses key 0.
								mdlmenits.MenuItems.Add(kinmenits = new V.Forms.vc22_o("0.000 " + V.Lang.vc22_b.a().a("sec", "s") + ": -"));
								kinmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Start.png")));
								kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objselect", "Select"), new EventHandler(this.SelectKinematic)));
								kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.png")));
								kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objedit", "Edit"), new EventHandler(this.ShowEditWindow)));
								kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Report.png")));
							}

							// The removal section appears only when there is something to remove:
							// f6() for kinematics, hasEdits for dynamics, and both for Remove All.
							if(hasEdits == true || mdl.f6())
							{
								mdlmenits.MenuItems.Add(new V.Forms.vc22_o("-"));

								if(mdl.f6())
								{
									mdlmenits.MenuItems.Add(kinmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("seqremovekin", "Remove Kinematics"), new EventHandler(this.RemoveKinematics)));
									kinmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Delete.png")));
								}

								if(hasEdits == true)
								{
									mdlmenits.MenuItems.Add(kinmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("seqremovedyn", "Remove Dynamics"), new EventHandler(this.RemoveEdits)));
									kinmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Delete.png")));
								}

								if(hasEdits == true  &&  mdl.f6() == true)
								{
									mdlmenits.MenuItems.Add(kinmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("seqremoveall", "Remove All"), new EventHandler(this.RemoveAll)));
									kinmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Delete.png")));
								}
							}
						}

						// Give Contacts
						object[] eecs = V.Core.vc22_ac.c();

						if(eecs != null  &&  eecs.Length > 0)
						{
							// A separator is added only when model items precede the contact
							// submenu.
							if(refmenuts.MenuItems.Count > 0)
								refmenuts.MenuItems.Add(new V.Forms.vc22_o("-"));

							refmenuts.MenuItems.Add(mdlmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("contact", "contact - EES [km/h]")));
							mdlmenits.MenuItems.Add(kinmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("resetall", "Reset All"), new EventHandler(this.ResetAllContacts)));
							kinmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Delete.png")));
							mdlmenits.MenuItems.Add(new V.Forms.vc22_o("-"));

							foreach(V.Core.vc22_ac ec in eecs)
							{
								// Contact items show a1() and ad() to two decimals; their order
								// determines the index used by the contact handlers.
								mdlmenits.MenuItems.Add(kinmenits = new V.Forms.vc22_o(String.Format("{0} / {1}", ec.a1().ToString("f2"), ec.ad().ToString("f2"))));
								kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objselect", "Select"), new EventHandler(this.SelectContact)));
								kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.png")));
								kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objedit", "Edit"), new EventHandler(this.ShowContactWindow)));
								kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Report.png")));

								// Contacts with h() true get a distinct icon and a Reset item.
								if(ec.h() == true)
								{
									kinmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ContactUser.png")));
									kinmenits.MenuItems.Add(kinactmenits = new V.Forms.vc22_o(V.Lang.vc22_b.a().f("objreset", "Reset"), new EventHandler(this.ResetContact)));
									kinactmenits.a(System.Drawing.Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Delete.png")));
								}
							}
						}

						// Show Menu
						refmenuts.Show(ctrl, new Point(0, ctrl.Height));
					}
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}
		}

		protected override void d(object sender, EventArgs e)
		{
			V.Core.vc22_w.a(this);
		}

		private void OnToolChanged(object sender, EventArgs e)
		{
			try
			{
				// Keeps every button and menu item created for this tool in step with whether it
				// is the current tool.
				foreach(V.Forms.vc22_a ctrl in base.a)
					ctrl.b(V.Core.vc22_w.h() == this);

				foreach(V.Forms.vc22_o mi in base.b)
					mi.Checked = V.Core.vc22_w.h() == this;
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Keys are ignored while vc22_w.a().u() is true.
				if(V.Forms.vc22_w.a().u() == true)
					return;

				// Plain Escape, with no modifiers and while vc22_w.p() is false, calls textm_Done
				// and re-activates this tool.
				if(V.Core.vc22_w.p() == false && e.Control == false && e.Alt == false && e.Shift == false && e.KeyCode == Keys.Escape)
				{
					V.Core.vc22_n.textm_Done();
					V.Core.vc22_w.a(this);
				}
			}
			catch(Exception error)
			{
				Console.Error.WriteLine(error);
			}
		}

		#endregion
	}
}
