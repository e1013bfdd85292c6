/*
 * Selects objects, drags a handle of the single selected object, pans the view by dragging empty
 * space, and zooms with the mouse wheel. OnMouseDown maps the pointer into document coordinates
 * through the renderer's inverse transform and hit-tests with m_filter. It updates the selection
 * and selectedKey inside a hold on the global UndoRedo and records m_selectionMode, m_offset and
 * m_handle. OnMouseMove reads that state only while the control has capture, and without capture
 * it only picks a cursor. OnMouseUp cancels whatever hold remains. The button and menu check marks
 * follow documentControl.tool through the PostChangeTool subscription.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using V.Core;
using UndoRedo = V.Core.UndoRedo;

namespace V.Tools
{
    /// <summary>Selects and moves.</summary>
    public class Select : V.Core.Tool
    {
        /// <summary>Mouse cursor.</summary>
        protected Cursor m_cursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
        /// <summary>Pan cursor.</summary>
        protected Cursor m_cursorPan = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
        /// <summary>Hitfilter.</summary>
        protected Type[] m_filter = new Type[] { typeof(DrawCollision), typeof(DrawCar), typeof(DrawBarrier) };
        /// <summary>Selection mode.</summary>
        protected Selection m_selectionMode = Selection.None;
        /// <summary>Positions.</summary>
        protected PointF[] m_pointFirstLast = new PointF[2];
        /// <summary>Hit offset.</summary>
        protected PointF m_offset = PointF.Empty;
        /// <summary>Handle index.</summary>
        protected int m_handle = -1;

        public Select(DocumentControl documentControl) : base(documentControl)
        {
            // Removed again in Dispose.
            documentControl.PostChangeTool += new EventHandler(_control_PostChangeTool);
        }
        /// <summary>Bye.</summary>
        public override void Dispose()
        {
            try
            {
                documentControl.PostChangeTool -= new EventHandler(_control_PostChangeTool);
                m_cursor.Dispose();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            base.Dispose();
        }

        /// <summary>True if tool has custom button in toolbar.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool hasControl { get { return true; } }

        /// <summary>True if tool has custom item in menu.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool hasMenuItem { get { return true; } }

        /// <summary>True if tool has own icon.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool hasIcon { get { return true; } }

        /// <summary>Custom button or item text.</summary>
        [System.ComponentModel.Browsable(false)]
        public override string name { get { return Lang.Language.languageGlobal.GetMenuItem("select", "Select And Move"); } }


        /// <summary>Custom toolbar button.</summary>
        [System.ComponentModel.Browsable(false)]
        public override Control control {
            get
            {
                Forms.Button button = (Forms.Button)base.control;
                // Recomputed on every access, so the button shows whether this tool is the current
                // one.
                button.Checked = documentControl.tool == this;
                return button;
            }
        }

        /// <summary>Custom menu item.</summary>
        [System.ComponentModel.Browsable(false)]
        public override System.Windows.Forms.MenuItem menuItem {
            get
            {
                Forms.MenuItem menuItem = (Forms.MenuItem)base.menuItem;
                menuItem.RadioCheck = true;
                // Radio-style check that is true only while this is the current tool.
                menuItem.Checked = documentControl.tool == this;
                return menuItem;
            }
        }

        /// <summary>Path in menu.</summary>
        [System.ComponentModel.Browsable(false)]
        public override string[] menuItemPath { get { return new string[] { Lang.Language.languageGlobal.GetMenuItem("edit", "Edit") }; } }

        /// <summary>Icon.</summary>
        [System.ComponentModel.Browsable(false)]
        public override Bitmap icon { get { return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.png")); } }

        /// <summary>Button or menu description.</summary>
        [System.ComponentModel.Browsable(false)]
        public override string description { get { return Lang.Language.languageGlobal.GetToolTip("select", "Select And Move"); } }

        /// <summary>True if it needs mouse move & wheel and key press & repeat events.</summary>
        [System.ComponentModel.Browsable(false)]
        public override bool isDynaTool { get { return true; } }

        /// <summary>Mouse down handler.</summary>
        public override void OnMouseDown(object sender, ToolEventArgs e)
        {
            // Mode and offset are reset on every press, so a previous drag never carries over.
            m_selectionMode = Selection.None;
            m_offset = PointF.Empty;

            PointF[] point = new PointF[] { new PointF(e.X, e.Y) };
            documentControl.renderer.transformInvert.TransformPoints(point);

            DrawObject selected = document.Hit(point[0], true, true, out m_handle, m_filter); // The selected object.
            // This second call overwrites m_handle, so the handle index used below comes from this
            // hit test.
            DrawObject selected1stUnselected = document.Hit(point[0], true, false, out m_handle, m_filter); // The selected object even if the object isn't selected.

            if (selected1stUnselected != null || selected != null)
            {
                UndoRedo.Hold.holdGlobal.Begin();

                // Only the first hit test found something: the selection is reset to that object,
                // its hitKey becomes selectedKey, and the hold is accepted.
                if (selected1stUnselected == null) {
                    document.Select(selected, Selection.ResetAdd);
                    document.selectedKey = document.hitKey;
                    UndoRedo.Hold.holdGlobal.Accept();
                }
                else if (document.selectionLength == 1 && m_handle > -1)
                {
                    // A move starts only for a DrawCollision or when the hit key is already the
                    // selected key. Otherwise the press just switches selectedKey.
                    if (selected1stUnselected is DrawCollision || document.selectedKey == document.hitKey) {
                        // The handle of one selected object has been hit.
                        m_offset = selected1stUnselected.GetHandlePosition(m_handle);
                        m_offset.X -= point[0].X;
                        m_offset.Y -= point[0].Y;
                        m_selectionMode = Selection.Move;
                    } else {
                        document.selectedKey = document.hitKey;
                        UndoRedo.Hold.holdGlobal.Accept();
                    }
                }
            }
            else if (document.selectionLength != 0)
            {
                // Clicking empty space while something is selected clears the selection, and
                // clears selectedKey too if a collision was selected, then shows the pan cursor.
                UndoRedo.Hold.holdGlobal.Begin();

                if (document.collisionManager.selectedCollision != null)
                    document.selectedKey = 0;
                // Clear current selection.
                document.Select(null, Selection.Reset);
				
				UndoRedo.Hold.holdGlobal.Accept();

                documentControl.Cursor = m_cursorPan;
            }

            // Starting point for panning, kept in screen pixels.
            m_pointFirstLast[0].X = e.X;
            m_pointFirstLast[0].Y = e.Y;

            document.OnPostChangeSelection();

            // A right click cancels the hold and any move, so nothing gets dragged. NearestKey
            // gets the raw event coordinates, while TrackBarMenu gets the document point and the
            // screen point.
            if ((e.inner.Button & MouseButtons.Right) != 0) {
                m_selectionMode = Selection.None;
                UndoRedo.Hold.holdGlobal.Cancel();
                DrawObject drawObject;
                document.NearestKey(new PointF((float)e.X, (float)e.Y), out drawObject);
                if (drawObject != null && drawObject.HasTrackBarMenu())
                    drawObject.TrackBarMenu(point[0], documentControl.PointToScreen(new Point(e.X, e.Y)));
            }
        }

        /// <summary>Mouse up handler.</summary>
        public override void OnMouseUp(object sender, ToolEventArgs e)
        {
            // Ends any hold still open from OnMouseDown, such as a press that hit an object
            // without starting a move.
            UndoRedo.Hold.holdGlobal.Cancel();
            document.OnPostChangeSelection();
        }

        /// <summary>Mouse move handler.</summary>
        public override void OnMouseMove(object sender, ToolEventArgs e)
        {
            PointF[] point = new PointF[] { new PointF(e.X, e.Y) };
            documentControl.renderer.transformInvert.TransformPoints(point);

            // Show the active handle or pan by draging with mouse.
            if (!documentControl.capture)
            {
                int handle = -1;
                DrawObject selected = document.Hit(point[0], true, true, out handle, m_filter); // The selected object.
                DrawObject selected1stUnselected = document.Hit(point[0], true, false, out handle, m_filter); // The selected object even if the object isn't selected.
                // With no hit from the second test, the select cursor shows if anything is hit or
                // selected, and the pan cursor otherwise. On a hit, the handle's own cursor shows
                // under the same rule that starts a move, and the select cursor otherwise.
                documentControl.Cursor = selected1stUnselected == null ? (selected != null || document.selectionLength > 0 ? m_cursor : m_cursorPan) : (selected1stUnselected is DrawCollision || document.selectedKey == document.hitKey ? selected1stUnselected.GetHandleCursor(handle) : m_cursor);
                return;
            }

            if ((m_selectionMode & Selection.Move) != 0)
            {
                // Only the first selected object is moved, because of the break below. The offset
                // is added unless that handle is absolute.
                foreach (DrawObject drawObject in document.selection)
                {
                    if (!m_offset.IsEmpty && !drawObject.IsHandleAbsolute(m_handle))
                    {
                        point[0].X += m_offset.X;
                        point[0].Y += m_offset.Y;
                    }
                    drawObject.SetHandlePosition(m_handle, point[0]);
                    break;
                }
                // Each drag step with recorded changes is accepted, so the hold is closed on the
                // step's changes.
                if (UndoRedo.Hold.holdGlobal.actualRestoreListSize > 0)
                    UndoRedo.Hold.holdGlobal.Accept();
                // Update repaints at once rather than waiting for a later paint.
                documentControl.Update();
                return;
            }

            // Pan by draging with mouse.
            if (document.selectionLength == 0)
            {
                m_pointFirstLast[1].X = e.X;
                m_pointFirstLast[1].Y = e.Y;
                documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);

                Matrix matrix = documentControl.renderer.transform;
                matrix.Translate(m_pointFirstLast[1].X - m_pointFirstLast[0].X, m_pointFirstLast[1].Y - m_pointFirstLast[0].Y);
                documentControl.renderer.transform = matrix;
                documentControl.Invalidate();

                // Index 0 was overwritten by the conversion, so it is reset to screen pixels for
                // the next step.
                m_pointFirstLast[0].X = e.X;
                m_pointFirstLast[0].Y = e.Y;
            }
        }

        /// <summary>Mouse wheel handler.</summary>
        public override void OnMouseWheel(object sender, ToolEventArgs e)
        {
            PointF[] point = new PointF[] { new PointF(e.X, e.Y) };
            // Positive delta zooms by 1.1, and any other delta, including zero, by 0.9.
            float factor = e.inner.Delta > 0 ? 1.1f : 0.9f;
            documentControl.renderer.transformInvert.TransformPoints(point);

            Matrix matrix = documentControl.renderer.transform;
            // Translate, scale, translate back keeps the document point under the cursor fixed on
            // screen, so zooming centres on the pointer.
            matrix.Translate(point[0].X, point[0].Y);
            matrix.Scale(factor, factor);
            matrix.Translate(-point[0].X, -point[0].Y);
            documentControl.renderer.transform = matrix;
            documentControl.Invalidate();
        }

        /// <summary>Button or menu item click handler.</summary>
        protected override void _button_Click(object sender, EventArgs e)
        {
            // Setting the tool raises PostChangeTool, which updates the check marks.
            documentControl.tool = this;
        }

        /// <summary>Updates checked state after tool change.</summary>
        private void _control_PostChangeTool(object sender, EventArgs e)
        {
            try
            {
                // Each button and menu item made for this tool is set checked only when this tool
                // is current.
                foreach (Forms.Button button in m_buttons)
                    button.Checked = documentControl.tool == this;
                foreach (Forms.MenuItem menuItem in m_menuItems)
                    menuItem.Checked = documentControl.tool == this;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }
    }
}
