/*
 * An interactive tool labelled "Camera" that creates and edits vc22_k objects through the object
 * returned by vc22_w.i(). It converts pointer positions using an elevation, so they land at that
 * height. On a press, a(object, vc22_f.a) chooses one of three movement modes stored in selection,
 * and c carries out that mode on later events: moving handle positions (vc22_h), adjusting two
 * values on handle 1 by pointer distance (vc22_e), or passing raw deltas to vc22_w.b. State set at
 * press time (elevation, dragOffset, handleIndex, lastPoint) is read by c, so a press must come
 * before a drag. Buttons and menu items follow whether vc22_w.h() returns this instance.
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
    public class vc22_h : vc22_f
    {
        protected Cursor selectCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
        protected Cursor createCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
        /// <summary>
        /// These cursors are disposed in b8, so none of them may be used after that call.
        /// </summary>
        protected Cursor panCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
        /// <summary>
        /// Reset to vc22_a on each press. Method c checks vc22_h first and then vc22_e, so when
        /// both flags are set the position drag wins.
        /// </summary>
        protected Selection selection = Selection.vc22_a;
        /// <summary>
        /// Restricts every pick call to vc22_k objects.
        /// </summary>
        protected Type[] pickTypes = { typeof(vc22_k) };
        protected System.Drawing.PointF lastPoint = PointF.Empty;
        protected System.Drawing.PointF currentPoint = PointF.Empty;
        protected System.Drawing.PointF dragOffset = PointF.Empty;
        /// <summary>
        /// Height used for each coordinate conversion. It is set to 2 on every press and replaced
        /// with the picked vc22_k's height plus vc22_w.i().ch() during drag setup.
        /// </summary>
        protected double elevation = 0D;
        /// <summary>
        /// The second pick call on a press sets this, creating an object sets it to 0, and c uses
        /// it for every edit.
        /// </summary>
        protected int handleIndex = -1;

        public vc22_h()
        {
            // Paired with the vc22_w.ae call in b8.
            vc22_w.af(OnToolChanged);
        }

        public override void b8()
        {
            try
            {
                // Exceptions are printed so base.b8 is always reached.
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
            return "Camera";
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
            return Strings.a().f("createcamera", "Create Camera");
        }

        public override Control j()
        {
            // Created controls start in the same state that OnToolChanged keeps them in later.
            ToolButton button = (ToolButton)base.j();
            button.b(vc22_w.h() == this);
            return button;
        }

        public override MenuItem i()
        {
            ToolMenuItem item = (ToolMenuItem)base.i();
            // RadioCheck shows a radio dot on the menu item.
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
            // Returns a newly decoded Bitmap on each call.
            return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Camera.png"));
        }

        public override string g()
        {
            return Strings.a().b("createcamera", "Create Camera");
        }

        public override bool l()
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
            // The default height used when nothing is picked, including when a new object is
            // created.
            elevation = 2D;

            // The "picked" result is preferred over "hit". The handle index kept is the one from
            // the second call.
            vc22_b hit = vc22_w.i().a(A_1.X, A_1.Y, true, true, out handleIndex, pickTypes);
            vc22_b picked = vc22_w.i().a(A_1.X, A_1.Y, true, false, out handleIndex, pickTypes);

            // A right press sends the object, by view point and by screen point, to its a method
            // when j() is true. Before that, the object is passed to a(…, vc22_d) if k() is false.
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

                // Only a hit exists, so selection remains vc22_a and movement falls to the delta
                // branch.
                if (picked == null)
                {
                    vc22_w.i().a(hit, Selection.vc22_d);
                    UndoManager.a().q();
                    vc22_w.a(panCursor);
                }
                else
                {
                    // With more than one item, picked is passed to a(…, vc22_d) and q then p run
                    // again.
                    if (vc22_w.i().cg() > 1)
                    {
                        vc22_w.i().a(picked, Selection.vc22_d);
                        UndoManager.a().q();
                        UndoManager.a().p();
                    }

                    if (vc22_w.i().cg() == 1 && handleIndex > -1)
                    {
                        if (picked as vc22_k != null)
                        {
                            // For example, i() = 1.5 and ch() = 0.5 give an elevation of 2.0. The
                            // pointer is then converted at that height, so dragOffset matches the
                            // handle's own plane.
                            elevation = (picked as vc22_k).i() + vc22_w.i().ch();
                        }
                        double x = 0, y = 0;
                        vc22_w.a(A_1.X, A_1.Y, out x, out y, true, elevation);
                        dragOffset = picked.c(handleIndex);
                        dragOffset.X -= (float)x;
                        dragOffset.Y -= (float)y;
                        // Handle 1 enters the value-adjust mode, and every other handle is moved
                        // by position.
                        selection = (handleIndex == 1) ? Selection.vc22_e : Selection.vc22_h;
                    }
                }
            }
            else
            {
                // Empty space creates a vc22_k at the default elevation, and handle 0 then follows
                // the pointer with no offset.
                double x = 0, y = 0;
                vc22_w.a(A_1.X, A_1.Y, out x, out y, true, elevation);
                UndoManager.a().p();
                picked = new vc22_k(vc22_w.i(), x, y);
                vc22_w.i().a(picked, Selection.vc22_d);
                UndoManager.a().q();
                selection = Selection.vc22_h;
                handleIndex = 0;
            }

            // Reached on every path after the null check.
            vc22_w.i().de();
        }

        public override void d(object A_0, vc22_f.a A_1)
        {
            // Runs before the null check, so v is called even without vc22_w.i().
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

            // The event's own shift flag wins; otherwise the current keyboard modifiers are read.
            bool shift = A_1.inner is ViewMouseEventArgs ? (A_1.inner as ViewMouseEventArgs).shift : (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

            // When vc22_w.p() is false, only the cursor changes: the picked object's cursor, then
            // selectCursor for a hit, then createCursor.
            if (!vc22_w.p())
            {
                int index = -1;
                vc22_b hit = vc22_w.i().a(A_1.X, A_1.Y, true, true, out index, pickTypes);
                vc22_b picked = vc22_w.i().a(A_1.X, A_1.Y, true, false, out index, pickTypes);

                vc22_w.a((picked != null) ? picked.b(index) : ((hit != null) ? selectCursor : createCursor));
            }
            else if ((selection & Selection.vc22_h) != 0)
            {
                double x = 0, y = 0;
                // Uses the elevation fixed at press time, so a drag stays at that height.
                vc22_w.a(A_1.X, A_1.Y, out x, out y, true, elevation);

                foreach (vc22_b body in vc22_w.i().b7())
                {
                    if (!dragOffset.IsEmpty && !body.e(handleIndex))
                    {
                        x += dragOffset.X;
                        y += dragOffset.Y;
                    }

                    // Shift is passed as false here, so it affects only the value-adjust branch.
                    body.a(handleIndex, new PointF((float)x, (float)y), false);
                    vc22_w.c();
                    break;
                }

                if (UndoManager.a().l() > 0)
                {
                    UndoManager.a().q();
                }
                // Resetting lastPoint keeps a later delta from counting this movement.
                lastPoint.X = A_1.X;
                lastPoint.Y = A_1.Y;
            }
            else if ((selection & Selection.vc22_e) != 0)
            {
                currentPoint.X = A_1.X;
                currentPoint.Y = A_1.Y;
                double horizontal = 0;
                double vertical = 0;
                double appliedHorizontal = 0;
                double appliedVertical = 0;
                foreach (vc22_b body in vc22_w.i().b7())
                {
                    double unusedFirst = 0;
                    double unusedSecond = 0;
                    // Reads the current values for the handle before they are changed.
                    body.a(handleIndex, out horizontal, out vertical, out unusedFirst, out unusedSecond);
                    // 100 pixels change the horizontal value by 1 and 300 pixels change the
                    // vertical value by 1. For example, 30 px right adds 0.3 and 30 px down adds
                    // 0.1.
                    horizontal += (currentPoint.X - lastPoint.X) / 100D;
                    vertical += (currentPoint.Y - lastPoint.Y) / 300D;
                    body.a(handleIndex, horizontal, vertical, 0D, 0D, false, shift);
                    // Reads back what the body stored, which can differ from what was requested
                    // when shift is passed.
                    body.a(handleIndex, out appliedHorizontal, out appliedVertical, out unusedFirst, out unusedSecond);
                    // With shift held, the gap between the stored and requested values is carried
                    // into lastPoint. For example, if 0.35 was requested and 0.25 stored,
                    // lastPoint.X = X + (0.25 − 0.35) × 100 = X − 10, so the next move counts
                    // those 10 px again.
                    lastPoint.X = shift ? A_1.X + (float)((appliedHorizontal - horizontal) * 100D) : A_1.X;
                    lastPoint.Y = shift ? A_1.Y + (float)((appliedVertical - vertical) * 300D) : A_1.Y;
                    vc22_w.c();
                    break;
                }

                // q runs only when l() is positive.
                if (UndoManager.a().l() > 0)
                {
                    UndoManager.a().q();
                }
            }
            else
            {
                currentPoint.X = A_1.X;
                currentPoint.Y = A_1.Y;
                // Sends lastPoint and the pointer's change. For example, from (40, 40) to (43, 38)
                // it sends (40, 40, 3, -2).
                vc22_w.b((double)lastPoint.X, (double)lastPoint.Y, (double)(currentPoint.X - lastPoint.X), (double)(currentPoint.Y - lastPoint.Y));
                lastPoint = currentPoint;
                vc22_w.c();
                lastPoint.X = A_1.X;
                lastPoint.Y = A_1.Y;
            }
        }

        public override void b(object A_0, vc22_f.a A_1)
        {
            // A positive Delta maps to -1, and zero or a negative Delta maps to +1.
            vc22_w.a(A_1.X, A_1.Y, A_1.inner.Delta > 0 ? -1D : +1D);
            vc22_w.c();
        }

        protected override void a(object A_0, EventArgs A_1)
        {
            vc22_w.a(this);
        }

        private void OnToolChanged(object A_0, EventArgs A_1)
        {
            // Failures are printed rather than allowed to break the change notification.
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
