/*
 * Implements a drawing tool on top of vc22_f that hit-tests items of type vc22_aa under the
 * pointer, selects them and drags one of their handles. When a non-right press hits nothing, it
 * asks for an image file and places a new vc22_aa at the pressed world position. The handler a,
 * which reads the mouse button, sets dragMode, handleIndex, grabOffset and lastPoint, and the
 * handler c reads them, so a drag depends on a having run first. The constructor hands
 * OnActiveToolChanged to vc22_w.af, and b8 hands an equal delegate (same target and method) to
 * vc22_w.ae before disposing the three embedded cursors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace V.Tools {
    public class vc22_aq : V.Core.vc22_f {
        //FIELDS
        protected System.Windows.Forms.Cursor selectCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
        protected System.Windows.Forms.Cursor createCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
        protected System.Windows.Forms.Cursor panCursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
        /// <summary>
        /// Zero means no handle drag. a sets it to Selection.R or Selection.S only when exactly one
        /// item is selected and a handle was hit, and c branches on it.
        /// </summary>
        protected V.Core.Selection dragMode = 0;
        /// <summary>
        /// Limits every hit test in a and c to items of type vc22_aa.
        /// </summary>
        protected System.Type[] pickTypes = new System.Type[] { typeof(V.Core.vc22_aa) };
        /// <summary>
        /// Pixel position of the previous event, which c measures its deltas against.
        /// </summary>
        protected System.Drawing.PointF lastPoint = System.Drawing.PointF.Empty;
        protected System.Drawing.PointF currentPoint = System.Drawing.PointF.Empty;
        /// <summary>
        /// Handle position minus the pressed world point, so that c keeps the handle at the same
        /// offset from the pointer. It stays Empty unless a handle was grabbed.
        /// </summary>
        protected System.Drawing.PointF grabOffset = System.Drawing.PointF.Empty;
        /// <summary>
        /// -1 means no handle. Both hit tests in a write it through out, so the second call's value
        /// is the one that remains.
        /// </summary>
        protected int handleIndex = -1;


        //CONSTRUCTORS
        public vc22_aq() {
            // Must stay matched with the vc22_w.ae call in b8, which receives an equal delegate.
            V.Core.vc22_w.af(new System.EventHandler(this.OnActiveToolChanged));
        }


        //METHODS
        public override void b8() {
            // Errors from the ae call or from disposing the cursors are only logged, so base.b8
            // still runs.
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
                return "ClipArt";
            }
        }
        public override bool h => true;
        public override bool a => true;
        public override bool e => true;

        public override string b {
            get {
                return V.Lang.vc22_b.a().f("bitmap", "Bitmap");
            }
        }
        public override System.Windows.Forms.Control j {
            get {
                // Each read re-syncs the control with whether vc22_w.h() returns this very
                // instance; the object cast makes == a reference comparison.
                Forms.vc22_a button = (Forms.vc22_a)(base.j);
                button.b(V.Core.vc22_w.h() == (object)this);
                return button;
            }
        }
        public override System.Windows.Forms.MenuItem i {
            get {
                // Shown as a radio item, checked only while vc22_w.h() returns this instance.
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
                // Each read decodes a new Bitmap from the embedded stream instead of reusing one.
                return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ClipArt.png"));
            }
        }
        public override string g {
            get {
                return V.Lang.vc22_b.a().b("bitmap", "Bitmap");
            }
        }
        public override bool l {
            get {
                return true;
            }
        }



        //EVENTS
        public override void a(object sender, V.Core.vc22_f.a args) {
            // Without a vc22_w.i() object there is nothing to hit-test, so the event is ignored
            // and the drag state from the previous press is left untouched.
            if (V.Core.vc22_w.i() == null) {
                return;
            }
            // Clears the drag state left by any previous press. lastPoint and currentPoint both
            // start at the press pixel, so the first delta in c is measured from here.
            dragMode = 0;
            lastPoint.X = currentPoint.X = args.X;
            lastPoint.Y = currentPoint.Y = args.Y;
            grabOffset = System.Drawing.PointF.Empty;
            // The two hit tests differ only in the fourth argument. Keeping anyHit and selectedHit
            // apart lets the branches below prefer selectedHit and fall back to anyHit.
            V.Core.vc22_b anyHit = V.Core.vc22_w.i().a(args.X, args.Y, true, true, out this.handleIndex, this.pickTypes);
            V.Core.vc22_b selectedHit = V.Core.vc22_w.i().a(args.X, args.Y, true, false, out this.handleIndex, this.pickTypes);
            // Right button: show the pan cursor. If the item's k() is false, pass it to the
            // drawing's a with Selection.P between p() and q(). If its j() is true, hand it the
            // client point and the PointToScreen screen point.
            if ((args.inner.Button & System.Windows.Forms.MouseButtons.Right) != 0) {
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
                        selectedHit.a(new System.Drawing.PointF(args.X, args.Y), (sender as System.Windows.Forms.Control).PointToScreen(new System.Drawing.Point(args.X, args.Y)));
                    }
                }
            } else if (selectedHit != null || anyHit != null) {
                // p() is called before either branch. On the anyHit path it is closed by q() at
                // once. The selectedHit path may leave it open: c calls q() only while l() is
                // above zero, and d calls v().
                V.Core.UndoRedo.vc22_a.a().p();
                if (selectedHit == null) {
                    V.Core.vc22_w.i().a(anyHit, V.Core.Selection.P);
                    V.Core.UndoRedo.vc22_a.a().q();
                    V.Core.vc22_w.a(panCursor);
                } else {
                    // With more than one item counted in cg, selectedHit is passed with
                    // Selection.P and the p()/q() pair is closed and reopened. cg is read again
                    // below, after this call.
                    if (V.Core.vc22_w.i().cg > 1) {
                        V.Core.vc22_w.i().a(selectedHit, V.Core.Selection.P);
                        V.Core.UndoRedo.vc22_a.a().q();
                        V.Core.UndoRedo.vc22_a.a().p();
                    }
                    // Example: a handle at world (10, 20), pressed at world (9, 18), gives
                    // grabOffset (1, 2). Handle index 5 selects mode S, and any other handle index
                    // selects mode R.
                    if (V.Core.vc22_w.i().cg == 1 && this.handleIndex > -1) {
                        double worldX = 0, worldY = 0;
                        V.Core.vc22_w.a(args.X, args.Y, out worldX, out worldY, true);
                        grabOffset = selectedHit.c(this.handleIndex);
                        grabOffset.X -= (float)worldX;
                        grabOffset.Y -= (float)worldY;
                        dragMode = (this.handleIndex == 5) ? V.Core.Selection.S : V.Core.Selection.R;
                    }
                }
            } else {
                // Nothing was hit: unless t() on V.Forms.vc22_w.a() is true, ask for an image
                // file. Cancelling adds nothing.
                if (!V.Forms.vc22_w.a().t()) {
                    System.Windows.Forms.OpenFileDialog openDialog = new System.Windows.Forms.OpenFileDialog();
                    openDialog.Title = V.Lang.vc22_b.a().f("openproject", "Open...");
                    openDialog.Filter = "Image files (*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png|All files (*.*)|*.*";
                    openDialog.RestoreDirectory = true;
                    if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        double worldX, worldY;
                        worldX = 0;
                        worldY = 0;
                        // The press pixel is converted to world coordinates so the new vc22_aa
                        // lands where the pointer was.
                        V.Core.vc22_w.a(args.X, args.Y, out worldX, out worldY, true);
                        V.Core.UndoRedo.vc22_a.a().p();
                        V.Core.vc22_c drawing = V.Core.vc22_w.i();
                        V.Core.vc22_aa clipArt = new V.Core.vc22_aa(V.Core.vc22_w.i(), worldX, worldY, openDialog.FileName);
                        selectedHit = clipArt;
                        drawing.a(clipArt, V.Core.Selection.P);
                        V.Core.UndoRedo.vc22_a.a().q();
                        // Runs after the item is added and q() has run. It receives the sender
                        // control, the vc22_l result for the chosen file and the same world
                        // position.
                        V.Forms.vc22_w.a().a((sender as System.Windows.Forms.Control), V.Core.vc22_l.c().a(openDialog.FileName, true), worldX, worldY);
                        if (V.Core.vc22_w.a(true, true)) {
                            V.Core.vc22_w.d();
                        }
                    }
                }
                // Runs whether or not the dialog was shown or accepted.
                V.Core.vc22_w.e(false);
            }
            V.Core.vc22_w.i().de();
        }
        public override void d(object sender, V.Core.vc22_f.a args) {
            // v() is called unconditionally, even after a press that opened no p(). de() runs only
            // when vc22_w.i() exists.
            V.Core.UndoRedo.vc22_a.a().v();
            if (V.Core.vc22_w.i() != null) {
                V.Core.vc22_w.i().de();
            }
            if (V.Core.vc22_w.a(true, true)) {
                V.Core.vc22_w.d();
            }
        }
        public override void c(object sender, V.Core.vc22_f.a args) {
            if (V.Core.vc22_w.i() == null) {
                return;
            }
            // Shift is taken from the V.Forms.vc22_w.a args when args.inner is one; otherwise it
            // is taken from the live Form.ModifierKeys state.
            bool shift = (args.inner is V.Forms.vc22_w.a) ? (args.inner as V.Forms.vc22_w.a).shift : (((Form.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift));
            // When vc22_w.p() is false, only the cursor changes. It uses selectedHit's own cursor
            // for the hit handle, selectCursor when only anyHit was found, and createCursor over
            // empty space.
            if (!V.Core.vc22_w.p()) {
                int handle = -1;
                V.Core.vc22_b anyHit = V.Core.vc22_w.i().a(args.X, args.Y, true, true, out handle, this.pickTypes);
                // The local handle, not the handleIndex field, receives the hit result here, so
                // hovering never changes the handle being dragged.
                V.Core.vc22_b selectedHit = V.Core.vc22_w.i().a(args.X, args.Y, true, false, out handle, this.pickTypes);
                V.Core.vc22_w.a((selectedHit != null) ? selectedHit.b(handle) : ((anyHit != null) ? selectCursor : createCursor));
                return;
            }
            // Mode R passes the world point to the first item yielded by b7(). The point is
            // shifted by grabOffset when grabOffset is set and item.e(handleIndex) is false. The
            // loop breaks after one item, so only that item moves.
            if ((dragMode & V.Core.Selection.R) != 0) {
                double worldX = 0, worldY = 0;
                V.Core.vc22_w.a(args.X, args.Y, out worldX, out worldY, true);
                foreach (V.Core.vc22_b item in V.Core.vc22_w.i().b7()) {
                    if (!grabOffset.IsEmpty && !item.e(this.handleIndex)) {
                        worldX += grabOffset.X;
                        worldY += grabOffset.Y;
                    }
                    item.a(this.handleIndex, new System.Drawing.PointF((float)worldX, (float)worldY), shift);
                    V.Core.vc22_w.c();
                    break;
                }
                if (V.Core.UndoRedo.vc22_a.a().l() > 0) {
                    V.Core.UndoRedo.vc22_a.a().q();
                }
                lastPoint.X = args.X;
                lastPoint.Y = args.Y;
            } else if ((dragMode & V.Core.Selection.S) != 0) {
                currentPoint.X = args.X;
                currentPoint.Y = args.Y;
                foreach (V.Core.vc22_b item in V.Core.vc22_w.i().b7()) {
                    double newValue = 0;
                    newValue = item.ae() + (currentPoint.X - lastPoint.X) / 3d;
                    item.a(this.handleIndex, newValue, 0, 0, 0, false, shift);
                    lastPoint.X = (shift) ? (args.X + (float)((item.ae() - newValue) * 3)) : args.X;
                    V.Core.vc22_w.c();
                    break;
                }
                if (V.Core.UndoRedo.vc22_a.a().l() > 0) {
                    V.Core.UndoRedo.vc22_a.a().q();
                }
                lastPoint.Y = args.Y;
            } else {
                currentPoint.X = args.X;
                currentPoint.Y = args.Y;
                V.Core.vc22_w.b(lastPoint.X, lastPoint.Y, (currentPoint.X - lastPoint.X), (currentPoint.Y - lastPoint.Y));
                lastPoint = currentPoint;
                V.Core.vc22_w.c();
                lastPoint.X = args.X;
                lastPoint.Y = args.Y;
            }
        }
        public override void b(object sender, V.Core.vc22_f.a args) {
            // Any positive Delta maps to -1, and zero or negative maps to 1, so only the direction
            // counts and not the size.
            V.Core.vc22_w.a(args.X, args.Y, args.inner.Delta > 0 ? (-1) : (1));
            V.Core.vc22_w.c();
        }
        protected override void a(object sender, System.EventArgs args) {
            V.Core.vc22_w.a(this);
        }
        /// <summary>
        /// Sets every button in base.a and every menu item in base.b to match whether vc22_w.h()
        /// returns this instance. An element of another type fails the foreach cast inside the try
        /// and is only logged.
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
