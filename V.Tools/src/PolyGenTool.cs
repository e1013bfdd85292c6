/*
 * A mouse tool that builds a vc22_q from a path of clicks, using the integer stage. Left clicks
 * pass the click and the stage to vc22_w.a, first with flag 1 and then with flag 0, and raise the
 * stage when it accepts. A right click, or a left click once stage is 3, finishes the path: if
 * vc22_w.a accepts the point and more than one screen point exists, a new vc22_q replaces the
 * selection. Moves show hover distances while vc22_w.p() is false. m() drops the screen points and
 * resets stage; it runs on undo, redo and each tool change.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using V.Core;

namespace V.Tools
{
    public class PolyGenTool : vc22_f
	{
		protected Cursor selectCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
		protected Cursor panCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
		protected Cursor rotateCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Rotate.cur"));
		/// <summary>
		/// Limits both pick calls to vc22_q items.
		/// </summary>
		protected Type[] pickTypes = new Type[] { typeof(vc22_q) };
		protected PointF lastPoint = PointF.Empty, currentPoint = PointF.Empty, startPoint = PointF.Empty;
		/// <summary>
		/// Ranges from 0 to 3. Clicks raise it, m() sets it back to 0, and at 3 a left click takes
		/// the same finishing case as a right click.
		/// </summary>
		protected int stage = 0;
        public PolyGenTool()
		{
            vc22_w.af(new EventHandler(OnActiveToolChanged));
			// Undo and redo both call m(), so any half-built path is dropped when history changes.
			Core.UndoRedo.vc22_a.a().c(new EventHandler(OnUndo));
			Core.UndoRedo.vc22_a.a().g(new EventHandler(OnRedo));
			vc22_w.h(new EventHandler(OnViewChanged));
		}

		public override void b8()
		{
			try
			{
				// Each removal uses a new delegate, which matches the one added in the constructor
				// by target and method.
				vc22_w.ae(new EventHandler(OnActiveToolChanged));
				Core.UndoRedo.vc22_a.a().d(new EventHandler(OnUndo));
				Core.UndoRedo.vc22_a.a().f(new EventHandler(OnRedo));
				vc22_w.g(new EventHandler(OnViewChanged));
				selectCursor.Dispose();
				panCursor.Dispose();
				rotateCursor.Dispose();
			}
			catch (Exception ex) { Console.Error.WriteLine(ex); }
            base.b8();
        }

        public override string d()
		{
		    return "CreatePolygonByPath";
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
			return Lang.vc22_b.a().f("createpolybypath", "Create Polygon By Path");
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
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.PolygonOffset.png"));
		}

		public override string g()
		{
			return Lang.vc22_b.a().b("createpolybypath", "Create Polygon By Path");
		}

		public override bool o()
		{
			return false;
		}

        public override void a(object sender, vc22_f.a args)
        {
            lastPoint.X = currentPoint.X = startPoint.X = args.X;
            lastPoint.Y = currentPoint.Y = startPoint.Y = args.Y;
            if (vc22_w.i() == null)
            {
                return;
            }
            bool click = false;
            if ((args.inner.Button & MouseButtons.Right) != 0 && stage == 0)
            {
                // The second pick passes false as its fourth argument. Its result is used, and the
                // first pick is the fallback.
                vc22_b item = vc22_w.i().a(args.X, args.Y, true, true, out _, pickTypes);
                vc22_b subitem = vc22_w.i().a(args.X, args.Y, true, false, out _, pickTypes);
                if (subitem == null)
                {
                    subitem = item;
                }
                if (subitem != null)
                {
                    // The selection is replaced only when k() is false, between UndoRedo p() and
                    // q().
                    if (!subitem.k())
                    {
                        Core.UndoRedo.vc22_a.a().p();
                        vc22_w.i().a(subitem, Selection.Replace);
                        Core.UndoRedo.vc22_a.a().q();
                    }
                    // The assignment records j(). When it is true, the click is passed to the item
                    // with control and screen coordinates, and the staged handling below is
                    // skipped.
                    if (click = subitem.j())
                    {
                        subitem.a(new PointF((float)args.X, (float)args.Y),
                            (sender as Control).PointToScreen(new Point(args.X, args.Y)));
                    }
                }
            }
            if (!click)
            {
                // A right click always goes to case 3 whatever the stage; a left click goes to the
                // case equal to the stage.
                int ID = (args.inner.Button & MouseButtons.Right) != 0 ? 3 : stage;
                switch (ID)
                {
                    case 0:
                        bool pointAdded = true;
                        // Example: at stage 0, a first call returning 2 raises stage to 1 and the
                        // pre-increment makes it 2 for the flag-0 call; a return of 1 gives stage
                        // 1. A return of 0 or less keeps stage 0 and pointAdded true, so nothing
                        // is reset.
                        int result = vc22_w.a(args.X, args.Y, stage, 1, out _, out _, out _);
                        if (result > 0)
                        {
                            if (result > 1)
                            {
                                stage++;
                            }
                            pointAdded = vc22_w.a(args.X, args.Y, ++stage, 0, out _, out _, out _) > 0;
                        }
                        vc22_w.b();
                        // If the flag-0 call rejects the point, m() drops the screen points and
                        // sets stage back to 0.
                        if (!pointAdded)
                        {
                            m();
                        }
                        break;
                    case 1:
                    case 2:
                        // Short-circuits: if the first call fails, stage is not raised and
                        // pointInserted is false, so the path is reset.
                        bool pointInserted = vc22_w.a(args.X, args.Y, stage, 1, out _, out _, out _) > 0 ? 
                            vc22_w.a(args.X, args.Y, ++stage, 0, out _, out _, out _) > 0 : false;
                        vc22_w.b();
                        if (!pointInserted)
                        {
                            m();
                        }
                        break;
                    case 3:
                        vc22_w.d();
                        if (vc22_w.a(args.X, args.Y, stage, 0, out _, out _, out _) > 0)
                        {
                            // With one screen point or none, the finishing click only discards the
                            // path.
                            if (vc22_n.helpers_GetScreenPointCount(-1) > 1)
                            {
                                Core.UndoRedo.vc22_a.a().p();
                                vc22_w.i().a(new vc22_q(vc22_w.i(), false), Selection.Replace);
                                Core.UndoRedo.vc22_a.a().q();
                            }
                        }
                        // Points are cleared and stage reset whether or not a vc22_q was made.
                        vc22_n.helpers_ClearScreenPoints();
                        m();
                        vc22_w.a(panCursor);
                        break;
                }
            }
            // A right press always ends with the rotate cursor, replacing the pan cursor set in
            // case 3.
            if ((args.inner.Button & MouseButtons.Right) != 0)
            {
                vc22_w.a(rotateCursor);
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
			// Release leaves stage and the screen points alone, so a path in progress survives it.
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
			// Shift comes from the vc22_w.a event args when inner is that type, else from the
			// current keyboard modifiers.
			bool shift = args.inner is Forms.vc22_w.a ? (args.inner as Forms.vc22_w.a).shift :
				(Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			// While vc22_w.p() is false the move is only a preview: stage is passed by value, so
			// it never changes here.
			if (!vc22_w.p())
			{
                int subitemID = -1;
                double distance = 0.0, additionalDistance = 0.0;
                // The pan cursor shows only when stage is 0 and the call returns below 1;
                // otherwise the select cursor shows.
                vc22_w.a(vc22_w.a(args.X, args.Y, stage, 0, out subitemID, out distance, out additionalDistance) < 1 && stage == 0 ? panCursor : selectCursor);
 
                vc22_w.b();
                // Ids 0 to 3 choose a localized message with distances to two decimals; any other
                // id clears the text.
                switch (subitemID)
                {
                    case 0:
                        vc22_w.a(string.Format(Lang.vc22_b.a().c("roadinfo5", "from center: {0} m\nfrom border: {1} m"),
                            distance.ToString("f2"), additionalDistance.ToString("f2")));
                        break;
                    case 1:
                        vc22_w.a(string.Format(Lang.vc22_b.a().c("pathinfo1", "distance: {0} m"),
                            distance.ToString("f2")));
                        break;
                    case 2:
                        vc22_w.a(string.Format(Lang.vc22_b.a().c("pathinfo2", "from begin: {0} m"),
                            distance.ToString("f2")));
                        break;
                    case 3:
                        vc22_w.a(string.Format(Lang.vc22_b.a().c("pathinfo3", "length: {0} m"),
                            distance.ToString("f2")));
                        break;
                    default:
                        vc22_w.a((string)null);
                        break;
                }
                return;
            }
            else if (stage == 0)
            {
                // The view follows drags only at stage 0, so a drag while a path is being built
                // moves nothing.
                currentPoint.X = (float)args.X;
                currentPoint.Y = (float)args.Y;

                if ((args.inner.Button & MouseButtons.Right) != 0)
                {
                    // The right button anchors at the press point, while the step is measured from
                    // lastPoint as in the pan branch.
                    vc22_w.a(startPoint.X, startPoint.Y, currentPoint.X - lastPoint.X, currentPoint.Y - lastPoint.Y, shift);
                }
                else
                {
                    vc22_w.b(lastPoint.X, lastPoint.Y, currentPoint.X - lastPoint.X, currentPoint.Y - lastPoint.Y);
                }
                vc22_w.c();
            }
            // lastPoint advances at every stage, so a later drag starts from the current position
            // instead of an old one.
            lastPoint.X = (float)args.X;
            lastPoint.Y = (float)args.Y;
            vc22_w.a((string)null);
        }

		public override void b(object sender, vc22_f.a args)
		{
			// There is no vc22_w guard here, so the wheel step of -1.0 or 1.0 is sent at any
			// stage.
			vc22_w.a(args.X, args.Y, args.inner.Delta > 0 ? -1.0 : 1.0);
			vc22_w.c();
		}

		public override void m()
		{
			// vc22_w.d() and the clearing run only when points exist; stage and the status text
			// are reset on every call.
			if (vc22_n.helpers_GetScreenPointCount(-1) > 0)
			{
				vc22_w.d();
				vc22_n.helpers_ClearScreenPoints();
			}
			stage = 0;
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
				// Switching tools in either direction also discards any path in progress.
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
