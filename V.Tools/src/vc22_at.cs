/*
 * An interactive tool labelled "Axes" that creates, picks and drags vc22_x objects through the
 * object returned by vc22_w.i(). When no handle is being dragged, it passes pointer movement to
 * vc22_w instead. The handler a(object, vc22_f.a) looks at the pressed button and at what lies
 * under the pointer, then sets selection, handleIndex, dragOffset and lastPoint. Method c reads
 * those fields on later events, so a drag depends on a(object, vc22_f.a) having run first. Menu
 * items are checked, and buttons receive through b, whether vc22_w.h() is this instance.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using V.Core;
using UndoManager = V.Core.UndoRedo.vc22_a;
using ToolButton = V.Forms.vc22_a;
using ToolMenuItem = V.Forms.vc22_o;
using ViewMouseEventArgs = V.Forms.vc22_w.a;
using Strings = V.Lang.vc22_b;

namespace V.Tools
{
    public class vc22_at : vc22_f
    {
        /// <summary>
        /// The cursors are loaded from embedded resources once per instance and disposed in b8, so
        /// no handler may set them after b8 has run.
        /// </summary>
        protected Cursor selectCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
        protected Cursor createCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
        protected Cursor panCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
        /// <summary>
        /// Reset to vc22_a at the start of a(object, vc22_f.a), and only its handle-drag paths add
        /// vc22_h. Method c tests that flag to choose between moving a handle and passing pointer
        /// deltas to vc22_w.b.
        /// </summary>
        protected Selection selection = Selection.vc22_a;
        protected Type[] pickTypes = { typeof(vc22_x) };
        /// <summary>
        /// The view position of the previous event; c measures each delta from it and then moves it
        /// to the current pointer.
        /// </summary>
        protected System.Drawing.PointF lastPoint = PointF.Empty;
        protected System.Drawing.PointF currentPoint = PointF.Empty;
        /// <summary>
        /// The handle position minus the pointer's converted position at press time. For example, a
        /// handle at (10, 5) grabbed at (9, 4.5) gives (1, 0.5), so a later pointer at (12, 7)
        /// places the handle at (13, 7.5) and keeps the grab distance.
        /// </summary>
        protected System.Drawing.PointF dragOffset = PointF.Empty;
        /// <summary>
        /// Both pick calls write this value, so the result of the second call is the one kept. Drag
        /// setup requires a value above -1, and creating an object sets it to 1.
        /// </summary>
        protected int handleIndex = -1;

        /// <summary>
        /// The handler passed to vc22_w.af here is passed to vc22_w.ae in b8, which keeps the
        /// pairing balanced.
        /// </summary>
        public vc22_at()
        {
            vc22_w.af(OnToolChanged);
        }

        public override void b8()
        {
            try
            {
                // Errors are printed rather than thrown, so base.b8 still runs even if a dispose
                // fails.
                vc22_w.ae(OnToolChanged);
                selectCursor.Dispose();
                createCursor.Dispose();
                panCursor.Dispose();
            }
            catch (Exception ex) { Console.Error.WriteLine(ex); }

            base.b8();
        }

        public override string d()
        {
            return "Axes";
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
            return Strings.a().f("axes", "Create Local Axes");
        }

        public override Control j()
        {
            // Applies the same comparison that OnToolChanged applies later, so a control created
            // while this tool is current starts in the matching state.
            ToolButton button = (ToolButton)base.j();
            button.b(vc22_w.h() == this);
            return button;
        }

        public override MenuItem i()
        {
            ToolMenuItem item = (ToolMenuItem)base.i();
            // RadioCheck makes WinForms draw a radio dot instead of a check mark.
            item.RadioCheck = true;
            item.Checked = vc22_w.h() == this;
            return item;
        }

        public override string[] c()
        {
            return new string[] { Strings.a().f("tools", "Tools") };
        }

        public override Bitmap f()
        {
            // Decodes a new Bitmap on every call, so each caller gets its own image.
            return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Axes.png"));
        }

        public override string g()
        {
            return Strings.a().b("axes", "Create Local Axes");
        }

        public override bool l()
        {
            return true;
        }

        public override bool n()
        {
            return true;
        }

        public override void a(object A_0, vc22_f.a A_1)
        {
            if (vc22_w.i() == null)
            {
                return;
            }

            selection = Selection.vc22_a;
            lastPoint.X = currentPoint.X = A_1.X;
            lastPoint.Y = currentPoint.Y = A_1.Y;
            dragOffset = PointF.Empty;
            // The two picks differ only in the fourth argument. The result "picked" takes priority
            // over "hit" in every branch below.
            vc22_b hit = vc22_w.i().a(A_1.X, A_1.Y, true, true, out handleIndex, pickTypes);
            vc22_b picked = vc22_w.i().a(A_1.X, A_1.Y, true, false, out handleIndex, pickTypes);

            // On a right press, a picked or hit object is passed to a(…, vc22_d) when k() is
            // false. Its a method then receives both the view point and the same point converted
            // to screen coordinates.
            if ((A_1.inner.Button & MouseButtons.Right) != 0)
            {
                vc22_w.a(panCursor);

                if (picked == null)
                {
                    picked = hit;
                }
                if (picked != null)
                {
                    if (!picked.k())
                    {
                        UndoManager.a().p();
                        vc22_w.i().a(picked, Selection.vc22_d);
                        UndoManager.a().q();
                    }

                    if (picked.j())
                    {
                        picked.a(new System.Drawing.PointF(A_1.X, A_1.Y), (A_0 as Control).PointToScreen(new Point(A_1.X, A_1.Y)));
                    }
                }
            }
            else if (picked != null || hit != null)
            {
                UndoManager.a().p();

                // Something was hit but nothing was picked. The hit object is passed to a(…,
                // vc22_d) and selection stays vc22_a, so further movement goes to the delta branch
                // of c.
                if (picked == null)
                {
                    vc22_w.i().a(hit, Selection.vc22_d);
                    UndoManager.a().q();
                    vc22_w.a(panCursor);
                }
                else
                {
                    // When cg() is above 1, the picked object is passed to a(…, vc22_d), and q and
                    // p bracket the call again, before the single-item check below.
                    if (vc22_w.i().cg() > 1)
                    {
                        vc22_w.i().a(picked, Selection.vc22_d);
                        UndoManager.a().q();
                        UndoManager.a().p();
                    }

                    // Drag setup runs only when cg() is exactly 1 and a handle index was reported.
                    if (vc22_w.i().cg() == 1 && handleIndex > -1)
                    {
                        double x = 0;
                        double y = 0;
                        vc22_w.a(A_1.X, A_1.Y, out x, out y, true);
                        dragOffset = picked.c(handleIndex);
                        dragOffset.X -= (float)x;
                        dragOffset.Y -= (float)y;
                        selection = Selection.vc22_h;
                    }
                }
            }
            else
            {
                // Nothing is under the pointer, so a new vc22_x is built at the converted
                // position.
                double x = 0, y = 0;
                vc22_w.a(A_1.X, A_1.Y, out x, out y, true);
                UndoManager.a().p();
                picked = new vc22_x(vc22_w.i(), x, y);
                vc22_w.i().a(picked, Selection.vc22_d);
                UndoManager.a().q();
                selection = Selection.vc22_h;
                // With handleIndex 1 and dragOffset empty, handle 1 of the new object follows the
                // pointer exactly in c.
                handleIndex = 1;
            }

            // Runs on every path that passed the null check at the top.
            vc22_w.i().de();
        }

        public override void d(object A_0, vc22_f.a A_1)
        {
            // Called even when vc22_w.i() is null; only de depends on the null check.
            UndoManager.a().v();

            if (vc22_w.i() != null)
            {
                vc22_w.i().de();
            }
        }

        public override void c(object A_0, vc22_f.a A_1)
        {
            if (vc22_w.i() == null)
            {
                return;
            }

            // Takes the shift flag from the event when it carries one, otherwise from the live
            // keyboard state.
            bool shift = A_1.inner is ViewMouseEventArgs ? (A_1.inner as ViewMouseEventArgs).shift : (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

            // When vc22_w.p() is false, this method only chooses a cursor. A picked object
            // supplies its own cursor for the index, a hit gives selectCursor, and empty space
            // gives createCursor.
            if (!vc22_w.p())
            {
                int index = -1;
                vc22_b hit = vc22_w.i().a(A_1.X, A_1.Y, true, true, out index, pickTypes);
                vc22_b picked = vc22_w.i().a(A_1.X, A_1.Y, true, false, out index, pickTypes);

                vc22_w.a((picked != null) ? picked.b(index) : ((hit != null) ? selectCursor : createCursor));
                return;
            }

            if ((selection & Selection.vc22_h) != 0)
            {
                double x = 0, y = 0;
                vc22_w.a(A_1.X, A_1.Y, out x, out y, true);
                // Only the first item of b7() is moved, because the loop breaks; an empty sequence
                // moves nothing.
                foreach (vc22_b body in vc22_w.i().b7())
                {
                    if (!dragOffset.IsEmpty && !body.e(handleIndex))
                    {
                        x += dragOffset.X;
                        y += dragOffset.Y;
                    }

                    body.a(handleIndex, new PointF((float)x, (float)y), shift);
                    vc22_w.c();
                    break;
                }

                // q is called only when l() returns a positive value.
                if (UndoManager.a().l() > 0)
                {
                    UndoManager.a().q();
                }
            }
            else
            {
                currentPoint.X = A_1.X;
                currentPoint.Y = A_1.Y;
                // Sends the start point and the delta. For example, last (100, 50) and current
                // (110, 45) send (100, 50, 10, -5).
                vc22_w.b((double)lastPoint.X, (double)lastPoint.Y, (double)(currentPoint.X - lastPoint.X), (double)(currentPoint.Y - lastPoint.Y));
                lastPoint = currentPoint;
                vc22_w.c();
            }

            // Both branches end with lastPoint at this event's position.
            lastPoint.X = A_1.X;
            lastPoint.Y = A_1.Y;
        }

        public override void b(object A_0, vc22_f.a A_1)
        {
            // A positive wheel Delta sends -1, and zero or a negative Delta sends +1.
            vc22_w.a(A_1.X, A_1.Y, A_1.inner.Delta > 0 ? -1D : +1D);
            vc22_w.c();
        }

        protected override void a(object A_0, EventArgs A_1)
        {
            vc22_w.a(this);
        }

        private void OnToolChanged(object A_0, EventArgs A_1)
        {
            // Errors are printed so that a failing control does not interrupt the tool change.
            try
            {
                foreach (ToolButton button in base.a)
                {
                    button.b(vc22_w.h() == this);
                }
                foreach (ToolMenuItem item in base.b)
                {
                    item.Checked = vc22_w.h() == this;
                }
            }
            catch (Exception ex) { Console.Error.WriteLine(ex); }
        }
    }
}
