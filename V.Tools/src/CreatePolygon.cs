/*
 * Lets the user draw a polygon or open polyline by clicking vertices on the document control, and
 * also select, reshape, pan and zoom existing DrawPoly objects. A first left click on empty space
 * starts a chain in m_points, kept in document coordinates, whose last entry follows the mouse.
 * OnMouseMove redraws that chain straight onto the Graphics held in m_gcControl. A click near the
 * first vertex, or a right click, turns the chain into a DrawPoly inside one global undo hold.
 * Clicks on existing objects select them or grab a handle, and later drags move that handle or pan
 * the view. A tool change, or any change or disposal of the global hold, drops an unfinished
 * chain.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using V.Core;
using V.Lang;

namespace V.Tools
{
    public class CreatePolygon : V.Core.Tool
    {
        #region Fields
        /// <summary>
        /// Set to Transform after a left click grabs a handle of the single selected object,
        /// otherwise Clear, so a captured drag pans the view instead.
        /// </summary>
        protected Selection           m_selectionMode;
        /// <summary>
        /// Graphics on the document control used to draw the unfinished chain. It is created on the
        /// first vertex and disposed, after renderer.End, whenever the chain ends or is dropped. It
        /// is null when no chain is being drawn.
        /// </summary>
        protected Graphics            m_gcControl;
        /// <summary>
        /// The three cursors are loaded once per tool from embedded resources and disposed in
        /// Dispose.
        /// </summary>
        protected System.Windows.Forms.Cursor m_cursor       = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
        protected System.Windows.Forms.Cursor m_cursorCreate = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
        protected System.Windows.Forms.Cursor m_cursorPan    = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
        /// <summary>
        /// Restricts every hit test of this tool to DrawPoly objects.
        /// </summary>
        protected Type[]              m_filter               = new Type[] { typeof(DrawPoly) };
        /// <summary>
        /// Screen positions for panning: [0] is the last mouse position and [1] the current one.
        /// Both are converted to document coordinates in place while panning, so [0] is written
        /// back in screen coordinates after each move.
        /// </summary>
        protected PointF[]            m_pointFirstLast       = new PointF[2];
        /// <summary>
        /// Document-space distance from the click to the grabbed handle. It is added back while
        /// dragging so the handle keeps its offset from the cursor.
        /// </summary>
        protected PointF              m_offset               = PointF.Empty;
        /// <summary>
        /// Handle index from the last hit test in OnMouseDown, -1 when no handle was hit.
        /// </summary>
        protected int                 m_handle               = -1;
        /// <summary>
        /// vector2 vertices in document coordinates. While a chain is open its last entry is the
        /// point following the mouse, so n fixed vertices give n + 1 entries. An empty list means
        /// no chain is open.
        /// </summary>
        protected ArrayList           m_points               = new ArrayList();
        #endregion

        #region Constructors and Destructor
        /// <summary>
        /// Subscribes to tool changes and to the global undo hold so an open chain is dropped when
        /// either changes. Dispose removes the same handlers.
        /// </summary>
        public  CreatePolygon(DocumentControl documentControl) : base(documentControl)
        {
            documentControl.PostChangeTool += new EventHandler(_control_PostChangeTool);
          V.Core.UndoRedo.Hold.holdGlobal.PostDisposed += new EventHandler(_holdGlobal_PostDisposed);
          V.Core.UndoRedo.Hold.holdGlobal.PostChange   += new EventHandler(_holdGlobal_PostChange);
        }

        /// <summary>
        /// Handlers are removed with new delegates, which match the added ones because delegate
        /// equality compares target and method. A failure is written to standard error and
        /// base.Dispose still runs.
        /// </summary>
        public override void Dispose()
        {
            try
            {
              base.documentControl.PostChangeTool -= new EventHandler(_control_PostChangeTool);
            V.Core.UndoRedo.Hold.holdGlobal.PostDisposed -= new EventHandler(_holdGlobal_PostDisposed);
            V.Core.UndoRedo.Hold.holdGlobal.PostChange   -= new EventHandler(_holdGlobal_PostChange);
                                    
                                                   m_cursor      .Dispose();
                                                   m_cursorCreate.Dispose();
                                                   m_cursorPan   .Dispose();
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
            base.Dispose();
        }
        #endregion

        #region Properties
        [Browsable(false)]
        override public bool hasControl
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        override public bool hasMenuItem
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        override public bool hasIcon
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        override public string name
        {
            get
            {
                return V.Lang.Language.languageGlobal.GetMenuItem("createpoly", "Create Polygon");
            }
        }

        [Browsable(false)]
        override public System.Windows.Forms.Control control
        {
            get
            {
                // Checked mirrors whether this is the document control's active tool each time the
                // button is fetched.
                V.Forms.Button button   = (V.Forms.Button)base.control;
                               button.Checked = base.documentControl.tool == this;
                               
                return button;
            }
        }

        [Browsable(false)]
        override public System.Windows.Forms.MenuItem menuItem
        {
            get
            {
                V.Forms.MenuItem menuItem   = (V.Forms.MenuItem)base.menuItem;
                                // The document control holds a single active tool, so the check is
                                // shown as a radio mark.
                                menuItem.RadioCheck = true;
                                menuItem.Checked    = base.documentControl.tool == this;
                                
                return menuItem;
            }
        }

        [Browsable(false)]
        override public string[] menuItemPath
        {
            get
            {
                return new String[] { V.Lang.Language.languageGlobal.GetMenuItem("tools", "Tools") };
            }
        }

        [Browsable(false)]
        override public Bitmap icon
        {
            get
            {
                // Each read builds a new Bitmap from the embedded resource stream.
                return (Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Polygon.png"));
            }
        }

        [Browsable(false)]
        override public string description
        {
            get
            {
                return V.Lang.Language.languageGlobal.GetToolTip("createpoly", "Create Polygon");
            }
        }
        #endregion

        #region Mouse Methods
        /// <summary>
        /// With a chain open, a press adds a vertex or finishes the chain. Otherwise it hit-tests
        /// DrawPoly objects to select one, open its track-bar menu or grab a handle. On empty space
        /// it clears the selection and starts a chain.
        /// </summary>
        public override void OnMouseDown(object sender, ToolEventArgs e)
        {
            m_selectionMode    = Selection.Clear;
            m_offset           = PointF.Empty;
            // pt is the click in document coordinates, found through the inverse view transform.
            PointF[] pt        = new PointF[] { new PointF(e.X, e.Y) };
                     base.documentControl.renderer.transformInvert.TransformPoints(pt);
            
            if (m_points.Count > 0)
            {
                // The first vertex is taken back to screen coordinates so the closing test works
                // in pixels at any zoom.
                PointF[] ptFirst = new PointF[] { ((vector2)m_points[0]).toPointF() };
                         base.documentControl.renderer.transform.TransformPoints(ptFirst);
                         
                // Closing needs more than three entries, which means at least three fixed vertices
                // plus the moving point. The click must also be within 4 pixels of the first
                // vertex on both axes. For example, a first vertex at screen (100,100) and a click
                // at (103,97) close the chain.
                bool     closed  = m_points.Count > 3 && (Math.Abs(ptFirst[0].X - e.X) <= 4 && Math.Abs(ptFirst[0].Y - e.Y) <= 4);
                if (closed || (e.inner.Button & MouseButtons.Right) != 0)
                {
                    // On closing, the moving point, which sits near the first vertex, is dropped.
                    // On a right click it becomes the last vertex at the click position, and the
                    // DrawPoly is left open.
                    if (closed) m_points.RemoveAt(m_points.Count - 1);
                    else
                    {
                                         m_points[m_points.Count - 1] = new vector2(pt[0]);
                        ((Control)base.documentControl).Cursor = m_cursorPan;
                    }
                    // Creating and selecting the DrawPoly inside one Begin/Accept pair makes it a
                    // single undo step.
                    V.Core.UndoRedo.Hold.holdGlobal.Begin();
                    base.document.Select(new DrawPoly(base.document, (vector2[])m_points.ToArray(typeof(vector2)), closed), Selection.Replace);
                    V.Core.UndoRedo.Hold.holdGlobal.Accept();
                    
                    m_points.Clear();
                }
                else m_points.Add(new vector2(pt[0]));
                // Returning here skips the pan start position and the selection notification
                // below.
                return;
            }
            else
            {
                // Both hit tests are limited to DrawPoly by m_filter and differ only in their
                // third argument. m_handle keeps the handle found by the second call.
                DrawObject hitSelected    = base.document.Hit(pt[0], true , true, out m_handle, m_filter);
                DrawObject hitNotSelected = base.document.Hit(pt[0], true, false, out m_handle, m_filter);
                if ((e.inner.Button & MouseButtons.Right) != 0)
                {
                    ((Control)base.documentControl).Cursor = m_cursorPan;
                    // A right click falls back to the other hit, selects it if needed, and opens
                    // its track-bar menu at the click's screen position.
                    if (hitNotSelected == null) hitNotSelected = hitSelected;
                    if (hitNotSelected != null)
                    {
                        if (!hitNotSelected.selected)
                        {
                            V.Core.UndoRedo.Hold.holdGlobal.Begin();
                            base.document.Select(hitNotSelected, Selection.Replace);
                            V.Core.UndoRedo.Hold.holdGlobal.Accept();
                        }
                        if (hitNotSelected.HasTrackBarMenu())
                        hitNotSelected.TrackBarMenu(pt[0], ((Control)base.documentControl).PointToScreen(new Point(e.X, e.Y)));
                    }
                }
                else if (hitNotSelected != null || hitSelected != null)
                {
                    // This hold stays open in the Transform case so a handle drag can be accepted
                    // in OnMouseMove. OnMouseUp cancels whatever is still pending.
                    V.Core.UndoRedo.Hold.holdGlobal.Begin();
                    if (hitNotSelected == null)
                    {
                        base.document.Select(hitSelected, Selection.Replace);
                        V.Core.UndoRedo.Hold.holdGlobal.Accept();
                                  ((Control)base.documentControl).Cursor = m_cursorPan;
                    }
                    else
                    {
                        // With several objects selected, the hit object alone becomes the
                        // selection in its own undo step, and a new hold is opened for the drag.
                        if (base.document.selectionLength > 1)
                        {
                            base.document.Select(hitNotSelected, Selection.Replace);
                            V.Core.UndoRedo.Hold.holdGlobal.Accept();
                            V.Core.UndoRedo.Hold.holdGlobal.Begin();
                        }
                        // A handle is grabbed only when exactly one object is selected. For
                        // example, a handle at (50,50) clicked at (48,47) gives m_offset (2,3).
                        if (base.document.selectionLength == 1 && m_handle > -1)
                        {
                            m_offset    = hitNotSelected.GetHandlePosition(m_handle);
                            m_offset.X -= pt[0].X;
                            m_offset.Y -= pt[0].Y;
                            m_selectionMode = Selection.Transform;
                        }
                    }
                }
                else
                {
                    // On empty space the selection is cleared and Update repaints the control at
                    // once, so the chain is drawn over the fresh image.
                    V.Core.UndoRedo.Hold.holdGlobal.Begin();
                    base.document.Select(null, Selection.Select);
                    V.Core.UndoRedo.Hold.holdGlobal.Accept();
                    ((Control)base.documentControl).Update();
                    
                    // Two equal points start the chain: the first vertex and the moving point.
                    // They are added after Accept, so if that Accept raises PostChange,
                    // _holdGlobal_PostChange cannot clear them.
                    m_points.Add(new vector2(pt[0]));
                    m_points.Add(new vector2(pt[0]));
                    
                    // The Graphics is kept across clicks until the chain ends.
                    if (m_gcControl == null) m_gcControl = ((Control)base.documentControl).CreateGraphics();
                }
            }
            
            // Start position for a pan drag in OnMouseMove.
            m_pointFirstLast[0].X = e.X;
            m_pointFirstLast[0].Y = e.Y;
            
            base.document.OnPostChangeSelection();
        }

        /// <summary>
        /// Cancels any hold left open by OnMouseDown, such as a handle grab. The Graphics is
        /// released only when no chain is open, so it survives the mouse-up after each vertex.
        /// </summary>
        public override void OnMouseUp(object sender, ToolEventArgs e)
        {
          V.Core.UndoRedo.Hold.holdGlobal.Cancel();
            if (m_gcControl != null && m_points.Count == 0)
            {
                base.documentControl.renderer.End(new PaintEventArgs(m_gcControl, ((Control)base.documentControl).ClientRectangle));
                m_gcControl.Dispose();
                m_gcControl = null;
            }
            
            base.document.OnPostChangeSelection();
        }

        public override void OnMouseMove(object sender, ToolEventArgs e)
        {
            PointF[] pt = new PointF[] { new PointF(e.X, e.Y) };
                     base.documentControl.renderer.transformInvert.TransformPoints(pt);

            // With a chain open, each move redraws the chain through the current mouse position.
            if (m_points.Count > 0)
            {
                if (m_gcControl != null)
                {
                    // A Graphics whose visible clip no longer matches the control size is
                    // replaced, so drawing covers a resized control.
                    if ((int)m_gcControl.VisibleClipBounds.Width  != ((Control)base.documentControl).Width || 
                        (int)m_gcControl.VisibleClipBounds.Height != ((Control)base.documentControl).Height)
                    {
                        m_gcControl.Dispose();
                        m_gcControl = ((Control)base.documentControl).CreateGraphics();
                    }
                    // renderer.End is called with this Graphics before the chain is drawn again,
                    // as it is whenever the Graphics is released.
                    base.documentControl.renderer.End(new PaintEventArgs(m_gcControl, ((Control)base.documentControl).ClientRectangle));
                    
                    // The moving point follows the mouse. The whole chain is then taken to screen
                    // coordinates and drawn as connected lines with the theme's selection pen.
                    m_points[m_points.Count - 1] = new vector2(pt[0]);
                    PointF[] ptArray = vector2.toPointF((vector2[])m_points.ToArray(typeof(vector2)));
                             base.documentControl.renderer.transform.TransformPoints(ptArray);
                             
                    // The cursor then shows m_cursor where a click would close the chain, using
                    // the same more-than-three-entries and 4-pixel test as OnMouseDown.
                    m_gcControl.DrawLines(V.Core.Theme.themeGlobal.selectionPen, ptArray);
                    
                    ((Control)base.documentControl).Cursor = (m_points.Count > 3 && 
                                 (Math.Abs(ptArray[0].X - ptArray[ptArray.Length - 1].X) <= 4 && Math.Abs(ptArray[0].Y - ptArray[ptArray.Length - 1].Y) <= 4)) ? 
                                 m_cursor : m_cursorCreate;
                }
                
                m_pointFirstLast[0].X = e.X;
                m_pointFirstLast[0].Y = e.Y; 
            }
            else
            {
                // Without capture only the cursor changes: the handle cursor over the first hit,
                // m_cursor over the other hit, or the create cursor over empty space.
                if (!base.documentControl.capture)
                {
                    int      handle;
                    DrawObject hitSelected    = base.document.Hit(pt[0], true , true, out handle, m_filter);
                    DrawObject hitNotSelected = base.document.Hit(pt[0], true, false, out handle, m_filter);
                    ((Control)base.documentControl).Cursor = (hitNotSelected != null) ? hitNotSelected.GetHandleCursor(handle) : 
                                    (hitSelected != null) ? m_cursor : m_cursorCreate;
                }
                else
                {
                  // In a handle drag only the first selected object is moved, and m_offset is
                  // added unless that handle is absolute.
                  if ((m_selectionMode & Selection.Transform) != 0)
                  {
                      foreach (DrawObject drawObject in base.document.selection)
                      {
                          if (!m_offset.IsEmpty && !drawObject.IsHandleAbsolute(m_handle))
                          {
                                pt[0].X += m_offset.X;
                                pt[0].Y += m_offset.Y;
                          }
                          drawObject.SetHandlePosition(m_handle, pt[0]);
                          break;
                      }
                        // The drag is accepted into the undo history only once the hold has
                        // recorded something to restore.
                        if (V.Core.UndoRedo.Hold.holdGlobal.actualRestoreListSize > 0)
                        {
                            V.Core.UndoRedo.Hold.holdGlobal.Accept();
                        }
                        ((Control)base.documentControl).Update();
                    }
                    else
                    {
                        // To pan, the last and current screen positions are converted to document
                        // coordinates and the view is translated by their difference. Because
                        // Translate prepends, a 10-pixel drag at 2x zoom moves 5 document units,
                        // which appear as the same 10 pixels.
                        m_pointFirstLast[1].X = e.X;
                        m_pointFirstLast[1].Y = e.Y;
                                 base.documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);
                        System.Drawing.Drawing2D.Matrix matrix = base.documentControl.renderer.transform;
                        matrix.Translate(m_pointFirstLast[1].X - m_pointFirstLast[0].X, m_pointFirstLast[1].Y - m_pointFirstLast[0].Y);
                        base.documentControl.renderer.transform = matrix;
                        ((Control)base.documentControl).Invalidate();
                    }
                }         
                // Written back in screen coordinates, since the pan step overwrote [0] with
                // document coordinates.
                m_pointFirstLast[0].X = e.X;
                m_pointFirstLast[0].Y = e.Y; 
            }
        }

        /// <summary>
        /// Each wheel event zooms 10% in or out about the document point under the cursor. It
        /// translates to that point, scales and translates back, all prepended to the view
        /// transform, so the point keeps its screen position.
        /// </summary>
        public override void OnMouseWheel(object sender, ToolEventArgs e)
        {
            PointF[] pt = new PointF[] { new PointF(e.X, e.Y) };
            float   rat = (e.inner.Delta > 0) ? 1.1f : 0.9f;
                     base.documentControl.renderer.transformInvert.TransformPoints(pt);
            System.Drawing.Drawing2D.Matrix matrix = base.documentControl.renderer.transform;
            matrix.Translate(pt[0].X, pt[0].Y);
            matrix.Scale(rat, rat);
            matrix.Translate(-pt[0].X, -pt[0].Y); 
            base.documentControl.renderer.transform = matrix;
            ((Control)base.documentControl).Invalidate();
            
            // With a chain open, the control is repainted and the chain is redrawn at the new
            // scale by replaying the event as a move.
            if (m_points.Count > 0)
            {
                ((Control)base.documentControl).Update();
                OnMouseMove(sender, e);
            }
        }
        #endregion 

        #region Public Methods
        /// <summary>
        /// Drops the open chain and its Graphics without calling renderer.End. Exceptions are
        /// written to standard error.
        /// </summary>
        public override void Reset()
        {
            try
            {
                if (m_gcControl != null)
                {
                    m_gcControl.Dispose();
                    m_gcControl = null;
                }
                
                m_points.Clear();
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
        }
        #endregion 

        #region Protected Methods
        /// <summary>
        /// Clicking the toolbar button makes this the active tool. PostChangeTool then updates the
        /// check marks.
        /// </summary>
        protected override void _button_Click(object sender, EventArgs e)
        {
            base.documentControl.tool = this;
        }
        #endregion

        #region Control Actions
        /// <summary>
        /// Runs after any tool change. It checks the base's buttons and menu items only when this
        /// tool is active, and it abandons an open chain, calling renderer.End before disposing the
        /// Graphics.
        /// </summary>
        private void _control_PostChangeTool(object sender, EventArgs e)
        {
            try
            {
                foreach (V.Forms.Button button in base.m_buttons)
                {
                    button.Checked = base.documentControl.tool == this;
                }
                foreach (V.Forms.MenuItem menuItem in base.m_menuItems)
                {
                    menuItem.Checked = base.documentControl.tool == this;
                }
                
                m_points.Clear();
                if (m_gcControl != null)
                {
                    base.documentControl.renderer.End(new PaintEventArgs(m_gcControl, ((Control)base.documentControl).ClientRectangle));
                    m_gcControl.Dispose();
                    m_gcControl = null;
                }
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
        }
        
        /// <summary>
        /// Any disposal of the global undo hold abandons the open chain in the same way.
        /// </summary>
        private void _holdGlobal_PostDisposed(object sender,EventArgs e)
        {
            m_points.Clear();
                if (m_gcControl != null)
                {
                    base.documentControl.renderer.End(new PaintEventArgs(m_gcControl, ((Control)base.documentControl).ClientRectangle));
                    m_gcControl.Dispose();
                    m_gcControl = null;
                }
        }

        /// <summary>
        /// Every change of the global undo hold abandons the open chain in the same way, which is
        /// why OnMouseDown adds new points only after its Accept.
        /// </summary>
        private void _holdGlobal_PostChange(object sender,EventArgs e)
        {
            m_points.Clear();
                if (m_gcControl != null)
                {
                    base.documentControl.renderer.End(new PaintEventArgs(m_gcControl, ((Control)base.documentControl).ClientRectangle));
                    m_gcControl.Dispose();
                    m_gcControl = null;
                }
        }
        #endregion
    }
}
