/*
 * Places DrawBitmap objects loaded from image files and drags their handles, and pans and zooms
 * the view with the mouse. A press is hit-tested in document coordinates against DrawBitmap
 * objects only. A hit selects the object or arms a handle drag; a press on empty space asks for a
 * file and inserts the image at that point. Captured moves then drag the armed handle or pan the
 * renderer transform, and uncaptured moves only choose a cursor. Hold.holdGlobal Begin/Accept
 * pairs bracket selection and creation, and OnMouseUp cancels any Hold left open.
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
    public class ClipArt : Tool
    {
        /// <summary>
        /// Selection.Translation while a handle drag is armed, otherwise zero; OnMouseMove uses it
        /// to choose between moving a handle and panning.
        /// </summary>
        protected Selection m_selectionMode;
        protected Cursor m_cursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
        protected Cursor m_cursorCreate = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
        protected Cursor m_cursorPan = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
        /// <summary>
        /// Limits every Hit call to DrawBitmap objects.
        /// </summary>
        protected Type[] m_filter = new Type[] { typeof(DrawBitmap) };
        /// <summary>
        /// Slot 0 keeps the last pointer position in control pixels between events; slot 1 is
        /// filled during a pan, and both slots are turned into document coordinates for the
        /// translation.
        /// </summary>
        protected PointF[] m_pointFirstLast = new PointF[2];
        /// <summary>
        /// Offset from the grab point to the handle, in document coordinates, so a dragged handle
        /// does not jump under the pointer; empty means the pointer itself is used.
        /// </summary>
        protected PointF m_offset = PointF.Empty;
        /// <summary>
        /// Handle to drag, taken from the second Hit in OnMouseDown; a value of -1 leaves no drag
        /// armed.
        /// </summary>
        protected int m_handle = -1;
        public ClipArt(DocumentControl documentControl)
            : base(documentControl)
        {
            // Subscribed so the check marks follow tool changes; Dispose unsubscribes it.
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
        public override String name { get { return Language.languageGlobal.GetMenuItem("bitmap", "Bitmap"); } }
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
                return (Bitmap)Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ClipArt.png"));
            }
        }
        [Browsable(false)]
        public override String description { get { return Language.languageGlobal.GetToolTip("bitmap", "Bitmap"); } }
        public override void OnMouseDown(object sender, ToolEventArgs e)
        {
            PointF[] pts;
            DrawObject obj, xobj;
            m_selectionMode = 0;
            m_offset = PointF.Empty;

            pts = new PointF[] { new PointF(e.X, e.Y) };
            // The inverse renderer transform turns control pixels into the document coordinates
            // that Hit and handle positions use.
            base.documentControl.renderer.transformInvert.TransformPoints(pts);
            obj = base.document.Hit(pts[0], true, true, out m_handle, m_filter);
            // This call overwrites m_handle from the first Hit, so the stored handle belongs to
            // this result.
            xobj = base.document.Hit(pts[0], true, false, out m_handle, m_filter);
            // Right button only selects the hit object, if needed, and shows its track-bar menu at
            // the pointer's screen position.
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
                // The object was found only by the first Hit: select it and commit, leaving
                // m_selectionMode zero so dragging pans the view.
                if (xobj == null)
                {
                    base.document.Select(obj, Selection.ForceOverride);
                    Hold.holdGlobal.Accept();
                    base.documentControl.Cursor = m_cursorPan;
                }
                else
                {
                    // A multiple selection is reduced to the hit object and committed, and a fresh
                    // Hold is opened for the drag.
                    if (base.document.selectionLength > 1)
                    {
                        base.document.Select(xobj, Selection.ForceOverride);
                        Hold.holdGlobal.Accept();
                        Hold.holdGlobal.Begin();
                    }

                    // A drag needs exactly one selected object and a valid handle. Grabbing a
                    // handle at (30, 40) from (33, 44) stores (-3, -4), so the pointer at (70, 80)
                    // sets the handle to (67, 76).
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
                // Nothing hit: while the teacher player is active no dialog opens and the press
                // only releases capture.
                if (!Teacher.teacherGlobal.playerActive)
                {
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.Title = V.Lang.Language.languageGlobal.GetMenuItem("openproject", "Open...");
                    // Four choices: bmp, jpg, png and all files.
                    openFileDialog.Filter = "bmp files (*.bmp)|*.bmp|jpg files (*.jpg)|*.jpg|png files (*.png)|*.png|All files (*.*)|*.*";
                    openFileDialog.InitialDirectory = V.Core.Config.configGlobal.mySolutionsPath;
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        Hold.holdGlobal.Begin();
                        // The image is placed at the click point in document coordinates; creation
                        // and selection are committed together as one Hold step.
                        xobj = new DrawBitmap(base.document, pts[0].X, pts[0].Y, openFileDialog.FileName);
                        base.document.Select(xobj, Selection.ForceOverride);
                        Hold.holdGlobal.Accept();

                        // Reports the import to the teacher, with the path from
                        // DrawBitmap.BuildPath and the same document position.
                        Teacher.teacherGlobal.OnFormOpenBitmap(base.documentControl, DrawBitmap.BuildPath(openFileDialog.FileName, true), pts[0].X, pts[0].Y);
                    }
                }
                // Capture is released whether or not a file was chosen, and no drag is armed, so
                // following moves take the hover branch of OnMouseMove.
                base.documentControl.capture = false;
            }
            m_pointFirstLast[0].X = e.X; m_pointFirstLast[0].Y = e.Y;
            base.document.OnPostChangeSelection();
        }
        public override void OnMouseUp(object sender, ToolEventArgs e)
        {
            // Closes any Hold still open from the press, for example the one kept open for a
            // handle drag.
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
                // Handle cursor of the object from the second Hit, otherwise the select cursor
                // over the first Hit, otherwise the create cursor.
                base.documentControl.Cursor = xobj != null ? xobj.GetHandleCursor(handle) : obj != null ? m_cursor : m_cursorCreate;

                return;
            }

            if ((m_selectionMode & Selection.Translation) != 0)
            {
                // The break limits the move to the first selected object.
                foreach (DrawObject o in base.document.selection)
                {
                    // The offset is applied only when it is non-empty and the object does not
                    // report the handle as absolute.
                    if (!m_offset.IsEmpty && o.IsHandleAbsolute(m_handle) == false)
                    {
                        pts[0].X += m_offset.X; pts[0].Y += m_offset.Y;
                    }
                    o.SetHandlePosition(m_handle, pts[0]);
                    break;
                }
                // Commits the open Hold as soon as the move has put entries in its restore list.
                if (Hold.holdGlobal.actualRestoreListSize > 0)
                {
                    Hold.holdGlobal.Accept();
                }
                base.documentControl.Update();
            }
            else
            {
                // Pan: the document-space difference between the previous and current pointer
                // positions is applied as a translation, so the content moves with the pointer.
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
            // Deltas above zero zoom in by 10%; zero or negative deltas zoom out by 10%.
            f = e.inner.Delta > 0 ? 1.1f : 0.9f;
            base.documentControl.renderer.transformInvert.TransformPoints(pts);
            matrix = base.documentControl.renderer.transform;
            // Scaling between two opposite translations keeps the document point under the pointer
            // fixed. With prepend order, (200, 80) goes to the origin, is scaled there and returns
            // to (200, 80) before the old transform applies.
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
                // Checks every button and menu item this tool owns exactly when it is the active
                // tool; errors are only logged.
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
