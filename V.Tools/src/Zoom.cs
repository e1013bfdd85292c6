/*
 * Zooms the document view. Dragging with the button held scales the view about the press point,
 * one 10% step per move event, and the wheel scales about the cursor. The press stores its screen
 * position and the matching document point. Each captured move compares the new and previous
 * positions in document coordinates, prepends a translate-scale-translate to the renderer's
 * transform and invalidates the control. The tool's button and menu item are checked while it is
 * the active tool.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using V.Core;
using V.Lang;

namespace V.Tools
{
    public class Zoom : V.Core.Tool
    {
        #region Fields
        /// <summary>
        /// Zoom cursor loaded from an embedded resource, set on every move and disposed in Dispose.
        /// </summary>
        private System.Windows.Forms.Cursor m_cursor = new System.Windows.Forms.Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Zoom.cur"));
        /// <summary>
        /// [0] is the previous and [1] the current mouse position. Both are converted to document
        /// coordinates in place during a drag, so [0] is written back in screen coordinates
        /// afterwards.
        /// </summary>
        private PointF[]                    m_pointFirstLast = new PointF[2];
        /// <summary>
        /// The zoom centre: the press point in document coordinates, fixed for the whole drag.
        /// </summary>
        private PointF[]                    m_pointCenter    = new PointF[1];
        #endregion
        
        #region Constructors and Destructor
        public  Zoom(DocumentControl documentControl)  : base(documentControl)
        {
            // Keeps the check marks in step with the active tool. The handler is removed again in
            // Dispose.
            documentControl.PostChangeTool += new EventHandler(_control_PostChangeTool);
        }

        public override void Dispose()
        {
            try
            {
              base.documentControl.PostChangeTool -= new EventHandler(_control_PostChangeTool);
              m_cursor        .Dispose();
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
                return V.Lang.Language.languageGlobal.GetMenuItem("zoom", "Zoom");
            }
        }

        [Browsable(false)]
        override public System.Windows.Forms.Control control
        {
            get
            {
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
                return (Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Zoom.png"));
            }
        }

        [Browsable(false)]
        override public string description
        {
            get
            {
                return V.Lang.Language.languageGlobal.GetToolTip("zoom", "Zoom");
            }
        }
        #endregion

        #region Mouse Methods
        /// <summary>
        /// Records the press in screen coordinates and, converted through the inverse transform, as
        /// the zoom centre.
        /// </summary>
        public override void OnMouseDown(object sender, ToolEventArgs e)
        {
        m_pointFirstLast[0].X =
            m_pointCenter   [0].X = e.X;
        m_pointFirstLast[0].Y =
            m_pointCenter   [0].Y = e.Y;

          base.documentControl.renderer.transformInvert.TransformPoints(m_pointCenter);
        }

        public override void OnMouseMove(object sender, ToolEventArgs e)
        {
            ((Control)base.documentControl).Cursor = m_cursor;

          // Only a captured drag zooms; a plain move just sets the cursor.
          if (base.documentControl.capture)
          {
              m_pointFirstLast[1].X = e.X;
              m_pointFirstLast[1].Y = e.Y;
          base.documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);
              // A move to a greater document Y zooms in by 1.1. Anything else, including no
              // vertical change, zooms out by 0.9. The size of the move is not used, so three
              // downward events give 1.1^3, about 1.33.
              float rat = (m_pointFirstLast[1].Y > m_pointFirstLast[0].Y) ? 1.1f : 0.9f;
                          
                      System.Drawing.Drawing2D.Matrix matrix = base.documentControl.renderer.transform;
                      // Translating to the centre, scaling and translating back, each prepended,
                      // keeps the press point at the same screen position.
                      matrix.Translate(m_pointCenter[0].X, m_pointCenter[0].Y);
                      matrix.Scale(rat, rat);
                      matrix.Translate(-m_pointCenter[0].X, -m_pointCenter[0].Y);
                      base.documentControl.renderer.transform = matrix;
              ((Control)base.documentControl).Invalidate();
              // Written back in screen coordinates, since the inverse transform above overwrote
              // [0].
              m_pointFirstLast[0].X = e.X;
              m_pointFirstLast[0].Y = e.Y;
          }
        }

        /// <summary>
        /// Same 10% step as a drag, centred on the document point under the cursor.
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
        }
        #endregion 

        #region Protected Methods
        /// <summary>
        /// Makes this the active tool. PostChangeTool then updates the check marks.
        /// </summary>
        protected override void _button_Click(object sender, EventArgs e)
        {
            base.documentControl.tool = this;
        }
        #endregion

        #region Control Actions
        /// <summary>
        /// After any tool change, each entry in the base's m_buttons and m_menuItems is checked
        /// only when this is the active tool. Errors go to standard error.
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
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
        }
        #endregion
    }
}
