/*
 * Places and drags DrawAxes objects, and pans and zooms the view with the mouse. OnMouseDown maps
 * the pointer into document coordinates and hit-tests only DrawAxes objects. It then selects what
 * it hit, arms a handle drag, or creates a new DrawAxes under the pointer. While the control has
 * capture, OnMouseMove either moves that handle or pans the renderer transform; without capture it
 * only picks a cursor. Selection changes sit inside Hold.holdGlobal Begin/Accept pairs, and
 * OnMouseUp cancels any Hold still open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using V.Forms;
using V.Core;
using V.Core.UndoRedo;
using V.Lang;
using Button = V.Forms.Button;
using MenuItem = V.Forms.MenuItem;

namespace V.Tools
{
    public class Axes : Tool
    {
        /// <summary>
        /// Zero unless OnMouseDown armed a handle drag. When it holds Selection.Translation, a
        /// captured move repositions m_handle; otherwise a captured move pans the view.
        /// </summary>
        protected Selection m_selectionMode;
        protected Cursor m_cursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
        protected Cursor m_cursorCreate = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
        protected Cursor m_cursorPan = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
        protected Type[] m_filter = new Type[] { typeof(DrawAxes) };
        /// <summary>
        /// Index 0 is the previous pointer position in control pixels, rewritten after each press
        /// and captured move. Index 1 takes the current position while panning, and both are
        /// converted in place to document coordinates there.
        /// </summary>
        protected PointF[] m_pointFirstLast = new PointF[2];
        /// <summary>
        /// Handle position minus grab point, in document coordinates. It is added back during a
        /// drag so the handle keeps its distance from the pointer; when empty, the pointer position
        /// is used as it is.
        /// </summary>
        protected PointF m_offset = PointF.Empty;
        /// <summary>
        /// Handle index from the last Hit in OnMouseDown, or 1 for a freshly created DrawAxes; -1
        /// prevents a handle drag.
        /// </summary>
        protected int m_handle = -1;
        public Axes(DocumentControl documentControl)
            : base(documentControl)
        {
            // Keeps the check marks of buttons and menu items in step with the control's active
            // tool; Dispose removes the handler again.
            documentControl.PostChangeTool += new EventHandler(_control_PostChangeTool);
        }
        public override void Dispose()
        {
            try
            {
                base.documentControl.PostChangeTool -= new EventHandler(_control_PostChangeTool);
                m_cursor.Dispose();
                m_cursorCreate.Dispose();
                m_cursorPan.Dispose();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            base.Dispose();
        }
        [Browsable(false)]
        public override bool hasControl { get { return true; } }
        [Browsable(false)]
        public override bool hasMenuItem { get { return true; } }
        [Browsable(false)]
        public override bool hasIcon { get { return true; } }
        [Browsable(false)]
        public override String name { get { return Language.languageGlobal.GetMenuItem("axes", "Create Local Axes"); } }
        [Browsable(false)]
        public override Control control
        {
            get
            {
                Button button = (Button)base.control;
                button.Checked = (base.documentControl.tool == this);
                return button;
            }
        }
        [Browsable(false)]
        public override System.Windows.Forms.MenuItem menuItem
        {
            get
            {
                MenuItem menuItem = (MenuItem)base.menuItem;
                menuItem.RadioCheck = true;
                menuItem.Checked = (base.documentControl.tool == this);
                return menuItem;
            }
        }
        [Browsable(false)]
        public override String[] menuItemPath { get { return new String[] { Language.languageGlobal.GetMenuItem("tools", "Tools") }; } }
        [Browsable(false)]
        public override Bitmap icon
        {
            get
            {
                return (Bitmap)Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Axes.png"));
            }
        }
        [Browsable(false)]
        public override String description { get { return Language.languageGlobal.GetToolTip("axes", "Create Local Axes"); } }
        public override void OnMouseDown(object sender, ToolEventArgs e)
        {
            PointF[] pts;
            DrawObject obj, xobj;
            m_selectionMode = 0;
            m_offset = PointF.Empty;

            pts = new PointF[] { new PointF(e.X, e.Y) };
            // Hit, selection and handle positions all work in document coordinates, not control
            // pixels.
            base.documentControl.renderer.transformInvert.TransformPoints(pts);
            obj = base.document.Hit(pts[0], true, true, out m_handle, m_filter);
            // The two hits differ only in their third argument; both write m_handle, so the handle
            // that is kept comes from this second call.
            xobj = base.document.Hit(pts[0], true, false, out m_handle, m_filter);
            // Right button: select what was hit and open its track-bar menu at the pointer's
            // screen position; nothing is created or dragged.
            if ((e.inner.Button & MouseButtons.Right) != 0)
            {
                base.documentControl.Cursor = m_cursorPan;
                if (xobj == null)
                    xobj = obj; //hit selection?
                if (xobj != null)
                {
                    if (!xobj.selected)
                    {
                        Hold.holdGlobal.Begin();
                        base.document.Select(xobj, Selection.ForceOverride);
                        Hold.holdGlobal.Accept();
                    }
                    if (xobj.HasTrackBarMenu())
                    {
                        xobj.TrackBarMenu(pts[0], base.documentControl.PointToScreen(new Point(e.X, e.Y)));
                    }
                }
            }
            else if (xobj != null || obj != null) //hit selection || hit draw object
            {
                Hold.holdGlobal.Begin();
                // Only the first Hit found something: select it, close the Hold and show the pan
                // cursor. No handle drag is armed, so a captured move pans.
                if (xobj == null)
                {
                    base.document.Select(obj, Selection.ForceOverride);
                    Hold.holdGlobal.Accept();
                    base.documentControl.Cursor = m_cursorPan;
                }
                else
                {
                    // With several objects selected, narrow the selection to the hit object and
                    // accept that step, then reopen a Hold for the drag that may follow.
                    if (base.document.selectionLength > 1)
                    {
                        base.document.Select(xobj, Selection.ForceOverride);
                        Hold.holdGlobal.Accept();
                        Hold.holdGlobal.Begin();
                    }

                    // Example: a handle at (10, 20) grabbed at (12, 23) gives m_offset (-2, -3),
                    // so a later pointer at (50, 60) puts the handle at (48, 57).
                    if (base.document.selectionLength == 1 && m_handle > -1)
                    {
                        m_offset = xobj.GetHandlePosition(m_handle);
                        m_offset.X -= pts[0].X; m_offset.Y -= pts[0].Y;
                        m_selectionMode = Selection.Translation;
                    }
                }
            }
            else
            {
                Hold.holdGlobal.Begin();
                xobj = new DrawAxes(base.document, pts[0].X, pts[0].Y);
                base.document.Select(xobj, Selection.ForceOverride);
                Hold.holdGlobal.Accept();

                m_selectionMode = Selection.Translation;
                // Handle 1 with an empty offset makes the following drag place handle 1 directly
                // under the pointer.
                m_handle = 1;
            }
            m_pointFirstLast[0].X = e.X; m_pointFirstLast[0].Y = e.Y;
            base.document.OnPostChangeSelection();
        }
        public override void OnMouseUp(object sender, ToolEventArgs e)
        {
            // Ends the press by cancelling any Hold still open, such as the one OnMouseDown leaves
            // open for a handle drag.
            Hold.holdGlobal.Cancel();
            base.document.OnPostChangeSelection();
        }
        public override void OnMouseMove(object sender, ToolEventArgs e)
        {
            PointF[] pts;
            int handle;
            DrawObject obj, xobj;
            Matrix matrix;

            pts = new PointF[] { new PointF(e.X, e.Y) };
            base.documentControl.renderer.transformInvert.TransformPoints(pts);
            if (!base.documentControl.capture)
            {
                handle = -1;
                obj = base.document.Hit(pts[0], true, true, out handle, m_filter);
                xobj = base.document.Hit(pts[0], true, false, out handle, m_filter);
                // Shows the object's handle cursor over the second Hit, the select cursor over the
                // first Hit only, and the create cursor over empty space.
                base.documentControl.Cursor = xobj != null ? xobj.GetHandleCursor(handle) : obj != null ? m_cursor : m_cursorCreate;

                return;
            }

            if ((m_selectionMode & Selection.Translation) != 0)
            {
                // Only the first selected object is moved; the break ends the loop after it.
                foreach (DrawObject o in base.document.selection)
                {
                    // The grab offset is skipped when it is empty or when the object reports this
                    // handle as absolute.
                    if (!m_offset.IsEmpty && o.IsHandleAbsolute(m_handle) == false)
                    {
                        pts[0].X += m_offset.X; pts[0].Y += m_offset.Y;
                    }
                    o.SetHandlePosition(m_handle, pts[0]);
                    break;
                }
                if (Hold.holdGlobal.actualRestoreListSize > 0)
                {
                    Hold.holdGlobal.Accept();
                }
                base.documentControl.Update();
            }
            else
            {
                // Pan: convert the previous and current pixel positions to document coordinates,
                // then shift the transform by their difference so the document point under the
                // pointer follows it.
                m_pointFirstLast[1].X = e.X; m_pointFirstLast[1].Y = e.Y;
                base.documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);
                matrix = base.documentControl.renderer.transform;
                matrix.Translate(m_pointFirstLast[1].X - m_pointFirstLast[0].X, m_pointFirstLast[1].Y - m_pointFirstLast[0].Y);
                base.documentControl.renderer.transform = matrix;
                base.documentControl.Invalidate();
            }
            m_pointFirstLast[0].X = e.X; m_pointFirstLast[0].Y = e.Y;
        }
        public override void OnMouseWheel(object sender, ToolEventArgs e)
        {
            PointF[] pts;
            float f;
            Matrix matrix;

            pts = new PointF[] { new PointF(e.X, e.Y) };
            // A positive delta zooms in by 10%; any other delta, zero included, zooms out by 10%.
            f = e.inner.Delta > 0 ? 1.1f : 0.9f;
            base.documentControl.renderer.transformInvert.TransformPoints(pts);
            matrix = base.documentControl.renderer.transform;
            // Translate, scale, translate back keeps the document point under the pointer fixed.
            // With the default prepend order, (100, 50) is moved to the origin, scaled in place
            // and moved back before the old transform applies, so it stays on the same pixel.
            matrix.Translate(pts[0].X, pts[0].Y);
            matrix.Scale(f, f);
            matrix.Translate(-pts[0].X, -pts[0].Y);
            base.documentControl.renderer.transform = matrix;
            base.documentControl.Invalidate();
        }
        protected override void _button_Click(object sender, EventArgs e)
        {
            base.documentControl.tool = this;
        }
        private void _control_PostChangeTool(object sender, EventArgs e)
        {
            try
            {
                foreach (Button button in m_buttons)
                {
                    button.Checked = (documentControl.tool == this);
                }
                foreach (MenuItem menuItem in m_menuItems)
                {
                    menuItem.Checked = (documentControl.tool == this);
                }
            }
            catch (Exception e1)
            {
                Console.Error.WriteLine(e1);
            }
        }
    }
}
