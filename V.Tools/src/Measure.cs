/*
 * Lets the user drag a line over the view and shows its length and its X and Y differences while
 * dragging. The line is drawn with ControlPaint.DrawReversibleLine, where drawing the same line
 * twice removes it. So mouse down draws it, each move draws it at the old spot and then at the new
 * one, and mouse up or m draws it once more to erase it. Endpoints are kept in control pixels and
 * converted through vc22_w.a only to compute the displayed distances.
 */
using System.Windows.Forms;

namespace V.Tools
{
    using Core;

    // measure tool
    public class Measure : Core.vc22_f
    {
        /// <summary>
        /// Loaded from an embedded resource once per instance and disposed in b8.
        /// </summary>
        System.Windows.Forms.Cursor selectCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));

        /// <summary>
        /// Control-pixel coordinates of the drag; both equal the press position until the mouse
        /// moves.
        /// </summary>
        System.Drawing.Point startPoint = System.Drawing.Point.Empty;
        System.Drawing.Point endPoint = System.Drawing.Point.Empty;

        /// <summary>
        /// True from mouse down until mouse up or m; it guards against drawing or erasing the line
        /// an extra time.
        /// </summary>
        bool dragging = false;
        
        public Measure()
        {
            // Each of these three calls has a counterpart in b8 taking the same delegate; keep the
            // pairs matched when adding or removing one.
            Core.vc22_w.af(updateButtons);
            Core.vc22_w.j(redraw);
            Core.vc22_w.h(redraw);
        }

        // destructor
        public override void b8()
        {
            try
            {
                Core.vc22_w.ae(updateButtons);
                Core.vc22_w.i(redraw);
                Core.vc22_w.g(redraw);

                this.selectCursor.Dispose();
            }
            catch(System.Exception e)
            {
                System.Console.Error.WriteLine(e);
            }

            base.b8();
        }

        // mode name
        public override string d() { return "Measure"; }

        // show in toolbar
        public override bool h() { return true; }

        // uses views
        public override bool a() { return true; }

        public override bool e() { return true; }

        // label
        public override string b() { return Lang.vc22_b.a().f("measure", "Measure"); }

        // show ribbon button
        public override System.Windows.Forms.Control j()
        {
            Forms.vc22_a rb = (Forms.vc22_a)base.j();
            // The button shows as pressed only while this instance is vc22_w.h().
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
        public override System.Drawing.Bitmap f() { return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Measure.png")); }

        // label
        public override string g() { return Lang.vc22_b.a().b("measure", "Measure"); }

        public override bool o() { return false; }

        // draw rubberband line
        void drawRubberband()
        {
            if (Core.vc22_w.l() == null)
                return;

            System.Drawing.Point ls1 = System.Drawing.Point.Empty;
            System.Drawing.Point ls2 = System.Drawing.Point.Empty;
            // Clamps both ends into the bounds of vc22_w.l(): with Left 0 and Right 200, an X of
            // 250 becomes 199, so the line stays within that control.
            ls1.X = System.Math.Min(System.Math.Max(this.startPoint.X, Core.vc22_w.l().Left), Core.vc22_w.l().Right - 1);
            ls1.Y = System.Math.Min(System.Math.Max(this.startPoint.Y, Core.vc22_w.l().Top), Core.vc22_w.l().Bottom - 1);
            ls2.X = System.Math.Min(System.Math.Max(this.endPoint.X, Core.vc22_w.l().Left), Core.vc22_w.l().Right - 1);
            ls2.Y = System.Math.Min(System.Math.Max(this.endPoint.Y, Core.vc22_w.l().Top), Core.vc22_w.l().Bottom - 1);

            // Points are converted to screen coordinates because DrawReversibleLine draws on the
            // screen.
            ControlPaint.DrawReversibleLine(Core.vc22_w.l().PointToScreen(ls1), Core.vc22_w.l().PointToScreen(ls2), System.Drawing.SystemColors.Highlight);
        }

        // mouse button down event
        public override void a(object sender, Core.vc22_f.a args)
        {
            // A second press during a drag is ignored, so the visible line is not drawn twice and
            // left behind.
            if (this.dragging == true)
                return;

            this.startPoint.X = this.endPoint.X = args.X;
            this.startPoint.Y = this.endPoint.Y = args.Y;
            
            // Draws a zero-length line at the press point so the first move has a line to erase.
            drawRubberband();
            
            this.dragging = true;
            Core.vc22_w.a((string)null);
        }

        // mouse button up event
        public override void d(object sender, Core.vc22_f.a args)
        {
            if (this.dragging == false)
                return;

            // Drawing the same line a second time erases it.
            drawRubberband();

            this.dragging = false;
            Core.vc22_w.a((string)null);
        }

        // mouse move event
        public override void c(object sender, Core.vc22_f.a args)
        {
            Core.vc22_w.a(this.selectCursor);

            // The drag branch depends on vc22_w.p(), not on the dragging field.
            if (Core.vc22_w.p())
            {
                // Erase at the old end, move the end, then draw again; doing these steps in
                // another order would leave stale lines on screen.
                drawRubberband();
                this.endPoint.X = args.X;
                this.endPoint.Y = args.Y;
                drawRubberband();

                Core.vc22_p s = Core.vc22_p.a(); // start point
                Core.vc22_p e = Core.vc22_p.a(); // end point
                Core.vc22_w.a(this.startPoint.X, this.startPoint.Y, out s.x, out s.y, true);
                Core.vc22_w.a(this.endPoint.X, this.endPoint.Y, out e.x, out e.y, true);

                // DX and DY are end minus start after conversion, shown with two decimals: start
                // (1, 2) and end (4, 6) show DX 3.00 and DY 4.00.
                Core.vc22_w.a(string.Format(Lang.vc22_b.a().c("measureinfo", "D: {0} m; DX: {1} m; DY: {2} m"), Core.vc22_p.g(e, s).c().ToString("f2"), (e.x - s.x).ToString("f2"), (e.y - s.y).ToString("f2")));
            }
        }

        // mouse wheel event
        public override void b(object sender, Core.vc22_f.a args)
        {
            // Wheel input is ignored while vc22_w.p() is true; otherwise a positive Delta passes
            // -1.0 and any other Delta passes 1.0.
            if (Core.vc22_w.p())
                return;

            Core.vc22_w.a(args.X, args.Y, args.inner.Delta > 0 ? -1.0 : 1.0);
            Core.vc22_w.c();
        }

        // finalize mode
        public override void m()
        {
            // Erases a line left from an unfinished drag before the mode ends.
            if (this.dragging == true)
            {
                drawRubberband();
                this.dragging = false;
            }

            Core.vc22_w.a((string)null);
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
                // Brings every button and menu item created for this mode into line with whether
                // this instance is vc22_w.h().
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
        
        private void redraw(object sender, System.EventArgs args)
        {
            // Outside a drag there is no line on screen, so nothing is drawn.
            if (this.dragging == true)
            {
                drawRubberband();
            }
        }
    }
}
