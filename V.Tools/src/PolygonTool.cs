/*
 * A mouse tool that draws a vc22_q point by point and edits existing ones. A left click on empty
 * space clears the selection and starts a path of two equal points, the second of which follows
 * the mouse. Later left clicks append points. A right click, or a click within 4 units on each
 * axis of the first point once more than 3 points exist, turns the points into a new vc22_q. A
 * press on a point of a single selected item enters Move mode, and later drags move that point
 * while keeping the grab offset.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using V.Core;

namespace V.Tools
{
	public class PolygonTool : vc22_f
	{
		protected Cursor selectCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
		protected Cursor createCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
		protected Cursor panCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
		/// <summary>
		/// Reset to None on each press, and set to Move only when a press grabs a point.
		/// </summary>
		protected Selection mode = Selection.None;
		protected Type[] pickTypes = new Type[] { typeof(vc22_q) };
		/// <summary>
		/// pointOffset holds the gap between the grabbed point and the converted press position, so
		/// the point does not jump to the cursor.
		/// </summary>
		protected PointF lastPoint = PointF.Empty, currentPoint = PointF.Empty, pointOffset = PointF.Empty;
		/// <summary>
		/// Both pick calls write this field; the second call's index is the one kept.
		/// </summary>
		protected int pointIndex = -1;
        public PolygonTool()
		{
			vc22_w.af(new EventHandler(OnActiveToolChanged));
			Core.UndoRedo.vc22_a.a().c(new EventHandler(OnUndo));
			Core.UndoRedo.vc22_a.a().g(new EventHandler(OnRedo));
			vc22_w.h(new EventHandler(OnViewChanged));
		}

		public override void b8()
		{
			try
			{
				vc22_w.ae(new EventHandler(OnActiveToolChanged));
				Core.UndoRedo.vc22_a.a().d(new EventHandler(OnUndo));
				Core.UndoRedo.vc22_a.a().f(new EventHandler(OnRedo));
				vc22_w.g(new EventHandler(OnViewChanged));
				selectCursor.Dispose();
				createCursor.Dispose();
				panCursor.Dispose();
			}
			catch (Exception ex) { Console.Error.WriteLine(ex); }
			base.b8();
		}

		public override string d()
		{
		    return "CreatePolygon";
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
			return Lang.vc22_b.a().f("createpoly", "Create Polygon");
		}

		public override Control j()
		{
			Forms.vc22_a button = (Forms.vc22_a)base.j();
			button.b(vc22_w.h() == this);
			return button;
		}

        public override MenuItem i()
        {
            Forms.vc22_o menuItem = (Forms.vc22_o)base.i();
            menuItem.RadioCheck = true;
            menuItem.Checked = vc22_w.h() == this;
            return menuItem;
        }

        public override string[] c()
        {
            return new string[] { Lang.vc22_b.a().f("tools", "Tools") };
        }

		public override Bitmap f()
		{
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Polygon.png"));
		}

		public override string g()
		{
			return Lang.vc22_b.a().b("createpoly", "Create Polygon");
		}

		public override bool l()
		{
			return true;
		}

		public override void a(object sender, vc22_f.a args)
		{
			mode = Selection.None;
			lastPoint.X = currentPoint.X = args.X;
			lastPoint.Y = currentPoint.Y = args.Y;
			pointOffset = PointF.Empty;
			if (vc22_w.i() == null)
			{
				return;
			}
			bool shift = args.inner is Forms.vc22_w.a ? (args.inner as Forms.vc22_w.a).shift :
				(Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			// A positive count means a path is in progress. The count includes the trailing point
			// that follows the mouse.
			int pointCount = vc22_n.helpers_GetScreenPointCount(-1);
			double X, Y;
			if (pointCount > 0)
			{
				X = 0.0;
				Y = 0.0;
				vc22_n.helpers_GetScreenPoint(0, out X, out Y);
				// The close test compares the first stored point with the raw mouse position,
				// before X and Y are overwritten by the vc22_w.a conversion. Example: first point
				// (200,150), mouse (203,147) and 5 points closes.
				bool close = (pointCount > 3 && Math.Abs(X - args.X) <= 4.0 && 
					Math.Abs(Y - args.Y) <= 4.0);
				vc22_w.a(args.X, args.Y, out X, out Y, true);
				vc22_w.d();
				if (close || ((args.inner.Button & MouseButtons.Right) != 0))
				{
					if (!close)
					{
						// On a right-click finish the trailing point is pinned to the click; when
						// closing it keeps its last moved position.
						vc22_n.helpers_SetScreenPoint(Math.Max(pointCount - 1, 0), X, Y, 0.0, 0, shift ? 1 : 0);
						vc22_w.a(panCursor);
					}
					Core.UndoRedo.vc22_a.a().p();
					// close is passed to the new vc22_q, and the points are cleared inside the
					// same p()/q() bracket.
					vc22_w.i().a(new vc22_q(vc22_w.i(), close), Selection.Replace);
					vc22_n.helpers_ClearScreenPoints();
					Core.UndoRedo.vc22_a.a().q();
				}
				else
				{
					// The new point becomes the trailing one, which fixes the previous trailing
					// point where it was.
					vc22_n.helpers_AddScreenPoint(X, Y, 0.0, 0, shift ? 1 : 0);
					vc22_w.b();
				}
				return;
			}
			vc22_b item = vc22_w.i().a(args.X, args.Y, true, true, out pointIndex, pickTypes);
			vc22_b subitem = vc22_w.i().a(args.X, args.Y, true, false, out pointIndex, pickTypes);
			// A right press selects the picked item if k() is false and hands the click to it when
			// j() is true; it never starts a path.
			if ((args.inner.Button & MouseButtons.Right) != 0)
			{
				vc22_w.a(panCursor);
				if (subitem == null)
				{
					subitem = item;
				}
				if (subitem != null)
				{
					if (!subitem.k())
					{
						Core.UndoRedo.vc22_a.a().p();
						vc22_w.i().a(subitem, Selection.Replace);
						Core.UndoRedo.vc22_a.a().q();
					}
					if (subitem.j() == true)
					{
						subitem.a(new PointF((float)args.X, (float)args.Y),
							(sender as Control).PointToScreen(new Point(args.X, args.Y)));
					}
				}
			}
			else if (subitem != null || item != null)//click on item
			{
				// For a point grab, the p() opened here or at the later p() stays open until the
				// move handler calls q() while l() is above 0, or release calls v().
				Core.UndoRedo.vc22_a.a().p();
				if (subitem == null)
				{
					vc22_w.i().a(item, Selection.Replace);
					Core.UndoRedo.vc22_a.a().q();
					vc22_w.a(panCursor);
				}
				else
				{
					// With several items selected, the pick replaces the selection and a new p()
					// is opened for a possible move.
					if (vc22_w.i().cg() > 1)
					{
						vc22_w.i().a(subitem, Selection.Replace);
						Core.UndoRedo.vc22_a.a().q();
						Core.UndoRedo.vc22_a.a().p();
					}
					if (vc22_w.i().cg() == 1 && pointIndex > -1)
					{
						Y = X = 0.0;
						vc22_w.a(args.X, args.Y, out X, out Y, true);
						// Example: grabbed point (10,20) and converted press (12,19) give offset
						// (-2,1); a drag converted to (15,25) then places the point at (13,26).
						pointOffset = subitem.c(pointIndex);
						pointOffset.X -= (float)X;
						pointOffset.Y -= (float)Y;
						mode = Selection.Move;
					}
				}
			}
			else
			{
				Core.UndoRedo.vc22_a.a().p();
				vc22_w.i().a(null, Selection.Clear);
				Core.UndoRedo.vc22_a.a().q();
				vc22_n.helpers_ClearScreenPoints();
				double x = 0.0, y = 0.0;
				vc22_w.a(args.X, args.Y, out x, out y, true);
				// The first copy is the fixed start; the second is the trailing point that the
				// move handler sets at index count-1.
				vc22_n.helpers_AddScreenPoint(x, y, 0.0, 0, shift ? 1 : 0);
				vc22_n.helpers_AddScreenPoint(x, y, 0.0, 0, shift ? 1 : 0);
				vc22_w.b();
			}
			vc22_w.i().de();
		}

		public override void d(object sender, vc22_f.a args)
		{
			Core.UndoRedo.vc22_a.a().v();
			if (vc22_w.i() != null)
            {
				vc22_w.i().de();
            }
			if (vc22_w.a(true, true))
			{
				vc22_w.d();
			}
		}

		public override void c(object sender, vc22_f.a args)
		{
			if (vc22_w.i() == null)
			{
				return;
			}
			bool shift = args.inner is Forms.vc22_w.a ? (args.inner as Forms.vc22_w.a).shift :
				(Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			int pointCount = vc22_n.helpers_GetScreenPointCount(-1);
			if (pointCount > 0)
			{
				double X = 0.0, Y = 0.0;
				vc22_n.helpers_GetScreenPoint(0, out X, out Y);
				bool close = (pointCount > 3 && Math.Abs(X - args.X) <= 4.0 &&
					Math.Abs(Y - args.Y) <= 4.0);
				vc22_w.a(args.X, args.Y, out X, out Y, true);
				// Setting the trailing point on every move keeps the preview edge on the cursor.
				vc22_n.helpers_SetScreenPoint(Math.Max(pointCount - 1, 0), X, Y, 0.0, 0, shift ? 1 : 0);
				vc22_w.b();
				// The select cursor shows that a click here would close the polygon.
				vc22_w.a(close ? selectCursor : createCursor);
				lastPoint.X = (float)args.X;
				lastPoint.Y = (float)args.Y;
				return;
			}
			else if (!vc22_w.p())
			{
				int subitemID;
				vc22_b item = vc22_w.i().a(args.X, args.Y, true, true, out subitemID, pickTypes);
				vc22_b subitem = vc22_w.i().a(args.X, args.Y, true, false, out subitemID, pickTypes);
				// The hover cursor comes from the picked subitem for that index, or is select over
				// an item, or create elsewhere.
				vc22_w.a(subitem != null ? subitem.b(subitemID) : item != null ? selectCursor : createCursor);
				return;
			}
			else if ((mode & Selection.Move) != 0)
			{
				double x = 0.0, y = 0.0;
				vc22_w.a(args.X, args.Y, out x, out y, true);
				// Because of the break, only the first item from b7() is moved.
				foreach (vc22_b item in vc22_w.i().b7())
				{
					// The offset is skipped when it is empty or e(pointIndex) returns true, which
					// puts the point on the converted cursor.
					if (!pointOffset.IsEmpty && !item.e(pointIndex))
					{
						x += pointOffset.X;
						y += pointOffset.Y;
					}
					item.a(pointIndex, new PointF((float)x, (float)y), shift);
					vc22_w.c();//refresh
					break;
				}
				if (Core.UndoRedo.vc22_a.a().l() > 0)
				{
					Core.UndoRedo.vc22_a.a().q();
				}
			}
			else
			{
				// Any other drag with vc22_w.p() true sends the offset from lastPoint to vc22_w.b.
				currentPoint.X = (float)args.X;
				currentPoint.Y = (float)args.Y;
				vc22_w.b(lastPoint.X, lastPoint.Y, currentPoint.X - lastPoint.X, currentPoint.Y - lastPoint.Y);
				vc22_w.c();
			}
			lastPoint.X = (float)args.X;
			lastPoint.Y = (float)args.Y;
		}

		public override void b(object sender, vc22_f.a args)
		{
			vc22_w.a(args.X, args.Y, args.inner.Delta > 0 ? -1.0 : 1.0);
			vc22_w.c();
		}

		public override void m()
		{
			// The points are cleared only if any exist; the status text is always reset, and mode
			// and pointIndex are left as they are.
			if (vc22_n.helpers_GetScreenPointCount(-1) > 0)
			{
				vc22_w.d();
				vc22_n.helpers_ClearScreenPoints();
			}
			vc22_w.a((string)null);
		}

        protected override void a(object sender, EventArgs args)
        {
            vc22_w.a(this);
        }

        void OnActiveToolChanged(object sender, EventArgs args)
		{
			try
			{
				foreach (Forms.vc22_a button in base.a)
				{
					button.b(vc22_w.h() == this);
				}
				foreach (Forms.vc22_o menuItem in base.b)
				{
					menuItem.Checked = vc22_w.h() == this;
				}
				m();
			}
			catch (Exception ex) { Console.Error.WriteLine(ex); }
		}

		void OnUndo(object sender, EventArgs args)
		{
			m();
		}

		void OnRedo(object sender, EventArgs args)
		{
			m();
		}

		void OnViewChanged(object sender, EventArgs args)
		{
			// The path is redrawn after a view change only while this tool is active and has
			// points.
			if (vc22_w.h() != this || vc22_n.helpers_GetScreenPointCount(-1) <= 0)
			{
				return;
			}
			vc22_w.b();
		}
	}
}
