/*
 * Implements a drawing tool on top of vc22_f that hit-tests items of type vc22_m, selects them and
 * drags one handle at a time. When a non-right press hits nothing, it creates a new vc22_m at the
 * pressed world point and goes straight into dragging that item's handle 0. The handler a sets
 * dragMode, handleIndex, grabOffset and lastPoint, and c reads them, so a drag needs a to run
 * first. The constructor hands OnActiveToolChanged to vc22_w.af, and b8 hands an equal delegate to
 * vc22_w.ae before disposing the embedded cursors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace V.Tools {
    public class vc22_j : V.Core.vc22_f {
        //FIELDS
        protected System.Windows.Forms.Cursor selectCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
        protected System.Windows.Forms.Cursor createCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
        protected System.Windows.Forms.Cursor panCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
        /// <summary>
        /// Only zero or Selection.R. This tool never sets S, so c has just a handle-drag path and a
        /// no-drag path.
        /// </summary>
        protected V.Core.Selection dragMode = 0;
        /// <summary>
        /// Limits every hit test in a and c to items of type vc22_m.
        /// </summary>
        protected System.Type[] pickTypes = new System.Type[] { typeof(V.Core.vc22_m) };
        protected System.Drawing.PointF lastPoint = System.Drawing.PointF.Empty;
        protected System.Drawing.PointF currentPoint = System.Drawing.PointF.Empty;
        /// <summary>
        /// Stays Empty for a newly created point, so c places that point's handle 0 directly on the
        /// pointer.
        /// </summary>
        protected System.Drawing.PointF grabOffset = System.Drawing.PointF.Empty;
        /// <summary>
        /// -1 means no handle. It is written by both hit tests in a, or set to 0 by hand when a
        /// point is created.
        /// </summary>
        protected int handleIndex = -1;

        
        //CONSTRUCTORS
        public vc22_j() {
            V.Core.vc22_w.af(new System.EventHandler(this.OnActiveToolChanged));
        }


        //METHODS
        public override void b8() {
            // Failures are only logged, so base.b8 still runs.
            try {
                V.Core.vc22_w.ae(new System.EventHandler(this.OnActiveToolChanged));
                selectCursor.Dispose();
                createCursor.Dispose();
                panCursor.Dispose();
            } catch (System.Exception ex) {
                Console.Error.WriteLine(ex);
            }
            base.b8();
        }



        //PROPERTIES
        public override string d {
            get {
                return "CreatePoint";
            }
        }
        public override bool h => true;
        public override bool a => true;
        public override bool e => true;

        public override string b {
            get {
                return V.Lang.vc22_b.a().f("createpoint", "Create Point");
            }
        }
        public override System.Windows.Forms.Control j {
            get {
                Forms.vc22_a button = (Forms.vc22_a)(base.j);
                // Re-syncs the control with whether vc22_w.h() returns this very instance,
                // compared by reference.
                button.b(V.Core.vc22_w.h() == (object)this);
                return button;
            }
        }
        public override System.Windows.Forms.MenuItem i {
            get {
                Forms.vc22_o menuItem = (Forms.vc22_o)(base.i);
                menuItem.RadioCheck = true;
                menuItem.Checked = (V.Core.vc22_w.h() == (object)this);
                return menuItem;
            }
        }
        public override string[] c {
            get {
                return new string[] { V.Lang.vc22_b.a().f("tools", "Tools") };
            }
        }


        public override System.Drawing.Bitmap f {
            get {
                // Each read decodes a new Bitmap from the embedded stream.
                return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.CreatePoint.png"));
            }
        }
        public override string g {
            get {
                return V.Lang.vc22_b.a().b("createpoint", "Create Point");
            }
        }
        public override bool l {
            get {
                return true;
            }
        }
        public override bool n {
            get {
                return true;
            }
        }


        //EVENTS
        public override void a(object sender, V.Core.vc22_f.a args) {
            // Without a vc22_w.i() object the event is ignored and the previous drag state is
            // kept.
            if (V.Core.vc22_w.i() == null) {
                return;
            }
            // Clears the previous drag state and anchors both points at the press pixel, which is
            // where c's first delta starts.
            dragMode = 0;
            lastPoint.X = currentPoint.X = args.X;
            lastPoint.Y = currentPoint.Y = args.Y;
            grabOffset = System.Drawing.PointF.Empty;
            // The two tests differ only in the fourth argument, and the second one's handle is
            // what stays in handleIndex.
            V.Core.vc22_b anyHit = V.Core.vc22_w.i().a(args.X, args.Y, true, true, out this.handleIndex, this.pickTypes);
            V.Core.vc22_b selectedHit = V.Core.vc22_w.i().a(args.X, args.Y, true, false, out this.handleIndex, this.pickTypes);

            // Right button: show the pan cursor and fall back to anyHit. An item whose k() is
            // false is passed with Selection.P between p() and q(). An item whose j() is true gets
            // both the client point and the screen point.
            if ((args.inner.Button & MouseButtons.Right) != 0) {
                V.Core.vc22_w.a(panCursor);
                if (selectedHit == null) {
                    selectedHit = anyHit;
                }
                if (selectedHit != null) {
                    if (!selectedHit.k()) {
                        V.Core.UndoRedo.vc22_a.a().p();
                        V.Core.vc22_w.i().a(selectedHit, V.Core.Selection.P);
                        V.Core.UndoRedo.vc22_a.a().q();
                    }
                    if (selectedHit.j()) {
                        selectedHit.a(new System.Drawing.PointF(args.X, args.Y),(sender as System.Windows.Forms.Control).PointToScreen(new System.Drawing.Point(args.X, args.Y)));
                    }
                }
            } else if (selectedHit != null || anyHit != null) {
                // p() opens first. The anyHit path closes it with q() at once, while the
                // selectedHit path may leave it open for c and d.
                V.Core.UndoRedo.vc22_a.a().p();
                if (selectedHit == null) {
                    V.Core.vc22_w.i().a(anyHit, V.Core.Selection.P);
                    V.Core.UndoRedo.vc22_a.a().q();
                    V.Core.vc22_w.a(panCursor);
                } else {
                    // With cg above 1, selectedHit is passed with Selection.P and the p()/q() pair
                    // is closed and reopened before cg is read again.
                    if (V.Core.vc22_w.i().cg > 1) {
                        V.Core.vc22_w.i().a(selectedHit, V.Core.Selection.P);
                        V.Core.UndoRedo.vc22_a.a().q();
                        V.Core.UndoRedo.vc22_a.a().p();
                    }
                    // Every grabbed handle index gives mode R here. Example: a handle at world (4,
                    // 4), pressed at world (3, 5), gives grabOffset (1, -1).
                    if (V.Core.vc22_w.i().cg == 1 && this.handleIndex > -1) {
                        double worldX = 0, worldY = 0;
                        V.Core.vc22_w.a(args.X, args.Y, out worldX, out worldY, true);
                        grabOffset = selectedHit.c(this.handleIndex);
                        grabOffset.X -= (float)worldX;
                        grabOffset.Y -= (float)worldY;
                        dragMode = V.Core.Selection.R;
                    }
                }
            } else {
                // Nothing was hit: the new vc22_m is added with Selection.P inside a p()/q() pair.
                // dragMode R and handleIndex 0 are then set by hand, because no hit test produced
                // them, so the following c calls move handle 0 of this point.
                double worldX = 0, worldY = 0;
                V.Core.vc22_w.a(args.X, args.Y, out worldX, out worldY, true);
                V.Core.UndoRedo.vc22_a.a().p();
                V.Core.vc22_c drawing = V.Core.vc22_w.i();
                V.Core.vc22_m point = new V.Core.vc22_m(V.Core.vc22_w.i(), worldX, worldY);
                selectedHit = point;
                drawing.a(point, V.Core.Selection.P);
                V.Core.UndoRedo.vc22_a.a().q();
                dragMode = V.Core.Selection.R;
                this.handleIndex = 0;
            }
            V.Core.vc22_w.i().de();
        }
        public override void d(object sender, V.Core.vc22_f.a args) {
            // Unlike vc22_aq, this d never calls vc22_w.a(true, true) or vc22_w.d().
            V.Core.UndoRedo.vc22_a.a().v();
            if (V.Core.vc22_w.i() != null) {
                V.Core.vc22_w.i().de();
            }
        }
        public override void c(object sender, V.Core.vc22_f.a args) {
            if (V.Core.vc22_w.i() == null) {
                return;
            }
            // When vc22_w.p() is false, only the cursor is chosen: the hit item's cursor for its
            // handle, else selectCursor for anyHit, else createCursor.
            if (!V.Core.vc22_w.p()) {
                int handle = -1;
                V.Core.vc22_b anyHit = V.Core.vc22_w.i().a(args.X, args.Y, true, true, out handle, this.pickTypes);
                V.Core.vc22_b selectedHit = V.Core.vc22_w.i().a(args.X, args.Y, true, false, out handle, this.pickTypes);
                V.Core.vc22_w.a((selectedHit != null) ? selectedHit.b(handle) : ((anyHit != null) ? selectCursor : createCursor));
                return;
            } else if ((dragMode & V.Core.Selection.R) != 0) {
                double worldX = 0, worldY = 0;
                V.Core.vc22_w.a(args.X, args.Y, out worldX, out worldY, true);
                foreach (V.Core.vc22_b item in V.Core.vc22_w.i().b7()) {
                    if (!grabOffset.IsEmpty && !item.e(this.handleIndex)) {
                        worldX += grabOffset.X;
                        worldY += grabOffset.Y;
                    }
                    item.a(this.handleIndex, new System.Drawing.PointF((float)worldX, (float)worldY), false);
                    V.Core.vc22_w.c();
                    break;
                }
                // q() runs only while l() is above zero.
                if (V.Core.UndoRedo.vc22_a.a().l() > 0) {
                    V.Core.UndoRedo.vc22_a.a().q();
                }
            } else {
                // No handle drag: vc22_w.b receives the previous pixel position and the pixel
                // delta since the last event.
                currentPoint.X = args.X;
                currentPoint.Y = args.Y;
                V.Core.vc22_w.b(lastPoint.X, lastPoint.Y, (currentPoint.X - lastPoint.X), (currentPoint.Y - lastPoint.Y));
                lastPoint = currentPoint;
                V.Core.vc22_w.c();
            }
            // Both moving branches reach this point, so the next delta is measured from this
            // event. The cursor-only branch returns earlier and leaves lastPoint alone.
            lastPoint.X = args.X;
            lastPoint.Y = args.Y;
        }
        public override void b(object sender, V.Core.vc22_f.a args) {
            // Only the sign of Delta matters: positive gives -1, and zero or negative gives 1.
            V.Core.vc22_w.a(args.X, args.Y, (args.inner.Delta > 0) ? (-1) : (1));
            V.Core.vc22_w.c();
        }
        protected override void a(object sender, System.EventArgs args) {
            V.Core.vc22_w.a(this);
        }
        /// <summary>
        /// Sets every button in base.a and every menu item in base.b to match whether vc22_w.h()
        /// returns this instance. Any failure, including a foreach cast, is only logged.
        /// </summary>
        void OnActiveToolChanged(object sender, EventArgs args) {
            try {
                foreach (V.Forms.vc22_a button in base.a) {
                    button.b(V.Core.vc22_w.h() == (object)this);
                }
                foreach (V.Forms.vc22_o menuItem in base.b) {
                    menuItem.Checked = (V.Core.vc22_w.h() == (object)this);
                }
            } catch (System.Exception ex) {
                Console.Error.WriteLine(ex);
            }
        }
    }
}
