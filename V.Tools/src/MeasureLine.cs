/*
 * Edits vc22_u objects in the view. Pressing on empty space creates one at the clicked point and
 * drags its point 2. Pressing on a hit point while exactly one object is selected drags that
 * point, and in every other case a drag passes pixel deltas to vc22_w.b. Mouse down picks the case
 * with two hit tests and sets mode, pointIndex and moveOffset for mouse move to use. Selection
 * changes are wrapped in UndoRedo p() and q() calls, and mouse up calls v(). While vc22_w.p() is
 * false, mouse move only chooses the cursor.
 */
using System.Windows.Forms;

namespace V.Tools
{
    using Core;

    // measure line tool
    public class MeasureLine : Core.vc22_f
    {
        // cursors
        protected System.Windows.Forms.Cursor selectCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
        protected System.Windows.Forms.Cursor createCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
        protected System.Windows.Forms.Cursor panCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));

        /// <summary>
        /// None sends the next drag to vc22_w.b; Move moves point pointIndex of the first selected
        /// object.
        /// </summary>
        protected Core.Selection mode = Core.Selection.None;

        // object types to be selected
        protected System.Type[] selectTypes = new System.Type[] { typeof(Core.vc22_u) };

        // mouse position
        protected System.Drawing.PointF lastPoint = System.Drawing.PointF.Empty;
        /// <summary>
        /// Pixel positions; lastPoint is the anchor for the next drag delta.
        /// </summary>
        protected System.Drawing.PointF currentPoint = System.Drawing.PointF.Empty;

        // distance to point when moving
        protected System.Drawing.PointF moveOffset = System.Drawing.PointF.Empty;

        // movable point index, -1 = none
        protected int pointIndex = -1;
        
        public MeasureLine()
        {
            // Matched by the call to ae in b8 with the same delegate.
            Core.vc22_w.af(updateButtons);
        }

        // destructor
        public override void b8()
        {
            try
            {
                Core.vc22_w.ae(updateButtons);

                this.selectCursor.Dispose();
                this.createCursor.Dispose();
                this.panCursor.Dispose();
            }
            catch(System.Exception e)
            {
                System.Console.Error.WriteLine(e);
            }

            base.b8();
        }

        // mode name
        public override string d() { return "MeasureLine"; }

        // show in toolbar
        public override bool h() { return true; }

        // uses views
        public override bool a() { return true; }

        public override bool e() { return true; }

        // label
        public override string b() { return Lang.vc22_b.a().f("measureline", "Create Measure Line"); }

        // show ribbon button
        public override System.Windows.Forms.Control j()
        {
            Forms.vc22_a rb = (Forms.vc22_a)base.j();
            rb.b(this == Core.vc22_w.h());

            return rb;
        }

        // show ribbon menu
        public override System.Windows.Forms.MenuItem i()
        {
            Forms.vc22_o mi = (Forms.vc22_o)base.i();
            mi.RadioCheck = true;
            mi.Checked = (this == Core.vc22_w.h());

            return mi;
        }

        // submenu entries
        public override string[] c() { return new string[] { Lang.vc22_b.a().f("tools", "Tools") }; }

        // toolbar image
        public override System.Drawing.Bitmap f() { return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.MeasureLine.png")); }

        // label
        public override string g() { return Lang.vc22_b.a().b("measureline", "Create Measure Line"); }

        public override bool l() { return true; }

        public override bool n() { return true; }

        // mouse button down event
        public override void a(object sender, Core.vc22_f.a args)
        {
            if (Core.vc22_w.i() == null)
                return;

            this.mode = Core.Selection.None;

            this.lastPoint.X = this.currentPoint.X = args.X;
            this.lastPoint.Y = this.currentPoint.Y = args.Y;
            // Cleared on every press so an offset from an earlier drag is never reused.
            this.moveOffset = System.Drawing.PointF.Empty;

            // Both hit tests are limited to selectTypes and both write pointIndex; the second
            // call's value is the one kept, and its fourth argument, false, is the only difference
            // from the first test.
            Core.vc22_b bd_move = Core.vc22_w.i().a(args.X, args.Y, true, true, out this.pointIndex, this.selectTypes);
            Core.vc22_b bd_first = Core.vc22_w.i().a(args.X, args.Y, true, false, out this.pointIndex, this.selectTypes);

            if ((args.inner.Button & MouseButtons.Right) > 0)
            {
                Core.vc22_w.a(this.panCursor);

                // With the right button, the bd_move hit is used when bd_first found nothing.
                if (bd_first == null)
                    bd_first = bd_move;
                if (bd_first != null)
                {
                    // The selection is replaced only when k() is false, inside its own undo group.
                    if (!bd_first.k())
                    {
                        Core.UndoRedo.vc22_a.a().p();
                        Core.vc22_w.i().a(bd_first, Core.Selection.Clear | Core.Selection.Add);
                        Core.UndoRedo.vc22_a.a().q();
                    }

                    // bd_first.a receives both the control point and its screen position.
                    if (bd_first.j())
                    {
                        bd_first.a(new System.Drawing.PointF(args.X, args.Y), (sender as System.Windows.Forms.Control).PointToScreen(new System.Drawing.Point(args.X, args.Y)));
                    }
                }
            }
            else if (bd_first != null || bd_move != null)
            {
                // Opens an undo group; in the bd_first branch a group is still open when mouse
                // down returns, and mouse move's q() or mouse up's v() handles it.
                Core.UndoRedo.vc22_a.a().p();

                if (bd_first == null)
                {
                    Core.vc22_w.i().a(bd_move, Core.Selection.Clear | Core.Selection.Add);
                    Core.UndoRedo.vc22_a.a().q();

                    Core.vc22_w.a(panCursor);
                }
                else
                {
                    // With several objects selected, pressing one narrows the selection to it,
                    // closes the current group and opens a new one for the drag.
                    if (Core.vc22_w.i().cg() > 1)
                    {
                        Core.vc22_w.i().a(bd_first, Core.Selection.Clear | Core.Selection.Add);
                        Core.UndoRedo.vc22_a.a().q();
                        Core.UndoRedo.vc22_a.a().p();
                    }

                    // Dragging a point needs exactly one selected object and a point hit;
                    // otherwise mode stays None and the drag goes to vc22_w.b.
                    if (Core.vc22_w.i().cg() == 1 && this.pointIndex > -1)
                    {
                        // moving point, save distance
                        double vx = 0, vy = 0;
                        Core.vc22_w.a(args.X, args.Y, out vx, out vy, true);

                        // moveOffset is the object point minus the converted press point. Example:
                        // c(pointIndex) of (10, 5) and a press converting to (9.5, 4) give (0.5,
                        // 1), and mouse move adds it back so the point does not jump to the
                        // cursor.
                        this.moveOffset = bd_first.c(this.pointIndex);
                        this.moveOffset.X -= (float)vx;
                        this.moveOffset.Y -= (float)vy;

                        this.mode = Core.Selection.Move;
                    }
                }
            }
            else
            {
                // create new measure
                double px = 0, py = 0;
                Core.vc22_w.a(args.X, args.Y, out px, out py, true);

                Core.UndoRedo.vc22_a.a().p();
                // The new object starts at the converted press point; its point 2 is dragged at
                // once, with an empty offset.
                bd_first = new Core.vc22_u(Core.vc22_w.i(), px, py);
                Core.vc22_w.i().a(bd_first, Core.Selection.Clear | Core.Selection.Add);
                Core.UndoRedo.vc22_a.a().q();

                this.mode = Core.Selection.Move;
                this.pointIndex = 2;
            }

            // Called after every press, whichever branch ran.
            Core.vc22_w.i().de();
        }

        // mouse button up event
        public override void d(object sender, Core.vc22_f.a args)
        {
            // v() is called before the null check, so it runs even when vc22_w.i() is null.
            Core.UndoRedo.vc22_a.a().v();

            if (Core.vc22_w.i() != null)
            {
                Core.vc22_w.i().de();
            }
        }

        // mouse move event
        public override void c(object sender, Core.vc22_f.a args)
        {
            if (Core.vc22_w.i() == null)
                return;

            // Shift comes from the event's own shift field when args.inner is a Forms.vc22_w.a,
            // otherwise from the current keyboard state; it is passed on to bd.a.
            bool shift = args.inner is Forms.vc22_w.a ? ((args.inner as Forms.vc22_w.a).shift) : ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);

            if (!Core.vc22_w.p())
            {
                int index = -1;
                // Same two hit tests as mouse down. A bd_first hit uses that object's cursor for
                // index, a bd_move-only hit gets selectCursor, and empty space gets createCursor.
                Core.vc22_b bd_move = Core.vc22_w.i().a(args.X, args.Y, true, true, out index, this.selectTypes);
                Core.vc22_b bd_first = Core.vc22_w.i().a(args.X, args.Y, true, false, out index, this.selectTypes);

                // mouse cursor
                Core.vc22_w.a(bd_first != null ? bd_first.b(index) : (bd_move != null ? this.selectCursor : this.createCursor));
                return;
            }
            
            if ((this.mode & Core.Selection.Move) > 0)
            {
                // move boundary object
                double vx = 0;
                double vy = 0;
                Core.vc22_w.a(args.X, args.Y, out vx, out vy, true);

                // for all selected
                foreach (Core.vc22_b bd in Core.vc22_w.i().b7())
                {
                    // The offset is left out when moveOffset is empty or when e(pointIndex) is
                    // true for the object.
                    if (!this.moveOffset.IsEmpty && !bd.e(this.pointIndex))
                    {
                        vx += this.moveOffset.X;
                        vy += this.moveOffset.Y;
                    }
                    bd.a(this.pointIndex, new System.Drawing.PointF((float)vx, (float)vy), shift);
                    Core.vc22_w.c();
                    // Only the first selected object is moved, so the offset is added once.
                    break;
                }

                // q() is called only while l() > 0.
                if (Core.UndoRedo.vc22_a.a().l() > 0) // if something has changed and group not closed
                {
                    Core.UndoRedo.vc22_a.a().q();
                }
            }
            else
            {
                this.currentPoint.X = args.X;
                this.currentPoint.Y = args.Y;

                // Passes the pixel delta since the last event: last (100, 50) and now (104, 47)
                // give dx 4 and dy -3.
                Core.vc22_w.b(this.lastPoint.X, this.lastPoint.Y, this.currentPoint.X - this.lastPoint.X, this.currentPoint.Y - this.lastPoint.Y);
                this.lastPoint = this.currentPoint;
                Core.vc22_w.c();
            }

            // Keeps lastPoint current in Move mode as well.
            this.lastPoint.X = args.X; 
            this.lastPoint.Y = args.Y;
        }

        // mouse wheel event
        public override void b(object sender, Core.vc22_f.a args)
        {
            // Unlike Measure there is no vc22_w.p() check, so wheel input is handled during a drag
            // too; a positive Delta passes -1.0.
            Core.vc22_w.a(args.X, args.Y, args.inner.Delta > 0 ? -1.0 : 1.0);
            Core.vc22_w.c();
        }
        
        // set/unset as active mode
        protected override void a(object sender, System.EventArgs args)
        {
            Core.vc22_w.a((Core.vc22_f)this);
        }

        // update buttons
        private void updateButtons(object sender, System.EventArgs args)
        {
            try
            {
                // Brings every button and menu item of this mode into line with whether this
                // instance is vc22_w.h().
                foreach (Forms.vc22_a rb in base.a)
                    rb.b(this == Core.vc22_w.h());
                foreach (Forms.vc22_o mi in base.b)
                    mi.Checked = (this == Core.vc22_w.h());
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine(e);
            }
        }
    }
}
