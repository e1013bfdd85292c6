/*
 * Builds a new DrawPoly from an existing document path through clicks tracked by m_step: pick a
 * path, optionally offset it sideways by the cursor's distance, then cut it at a start point and
 * an end point. OnMouseMove previews each step through Draw, which paints on a cached Graphics of
 * the control and shows the distance, start offset or length in a tooltip. OnMouseDown advances
 * the step, and a right click finishes at any step. Dragging pans the view and the wheel zooms
 * around the cursor. Reset clears the path state when the tool changes or the global Hold reports
 * a change or disposal, and those handlers also free the cached Graphics.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using V.Core;
using V.Lang;
using V.Forms;
using V.Core.UndoRedo;

namespace V.Tools
{
public class CreatePolygonByPath: Tool
{
    /// <summary>
    /// Graphics created from the control on the first Draw and kept across mouse moves. It is
    /// recreated when the control's size no longer matches its visible clip, and it is disposed and
    /// set to null by the tool-change and Hold handlers.
    /// </summary>
    protected Graphics m_gcControl = null;
    /// <summary>
    /// Path picked at step 0. It stays null when the first pick's out flag is false; in that case
    /// the picked path goes straight into m_offsetPath.
    /// </summary>
    protected vector2[] m_originPath = null;
    /// <summary>
    /// Path that becomes the polygon: the offset copy of m_originPath after step 1, and the sliced
    /// result after each cut.
    /// </summary>
    protected vector2[] m_offsetPath = null;
    /// <summary>
    /// Start cut point chosen at step 2, drawn by Draw as a boxed cross.
    /// </summary>
    protected vector2 m_cross1 = null;
    /// <summary>
    /// End cut point chosen when the polygon is finished.
    /// </summary>
    protected vector2 m_cross2 = null;
    /// <summary>
    /// Click stage from 0 to 3; Reset returns it to 0. A right click is handled as stage 3 whatever
    /// this value is.
    /// </summary>
    protected int m_step = 0;

    protected Cursor m_cursor = new Cursor((Assembly.GetExecutingAssembly()).GetManifestResourceStream("V.Tools.Images.Select.cur"));
    protected Cursor m_cursorPan = new Cursor((Assembly.GetExecutingAssembly()).GetManifestResourceStream("V.Tools.Images.Pan.cur"));
    /// <summary>
    /// Limits Hit to DrawPoly objects when right-clicking.
    /// </summary>
    protected Type[] m_filter = new Type[] { typeof(DrawPoly) };
    protected ToolTip m_toolTip = new ToolTip();
    /// <summary>
    /// Index 0 holds the previous mouse position in screen pixels and index 1 the current one while
    /// panning. Both are inverse-transformed in place before their difference is applied.
    /// </summary>
    protected PointF[] m_pointFirstLast = new PointF[2];

    /// <summary>
    /// Subscribes to tool changes and to the global Hold so path state is dropped when either
    /// changes. Dispose removes the same handlers, which works with new delegate instances because
    /// delegates compare by target and method.
    /// </summary>
    public CreatePolygonByPath(DocumentControl documentControl): base(documentControl)
    {
        documentControl.PostChangeTool += new EventHandler(_control_PostChangeTool);

        Hold.holdGlobal.PostDisposed += new EventHandler(_holdGlobal_PostDisposed);
        Hold.holdGlobal.PostChange += new EventHandler(_holdGlobal_PostChange);
    }

    public override void Dispose()
    {
        // Exceptions during cleanup are written to standard error so base.Dispose still runs.
        try
        {
            documentControl.PostChangeTool -= new EventHandler(_control_PostChangeTool);
            Hold.holdGlobal.PostDisposed -= new EventHandler(_holdGlobal_PostDisposed);
            Hold.holdGlobal.PostChange -= new EventHandler(_holdGlobal_PostChange);

            m_cursor.Dispose();
            m_cursorPan.Dispose();
            m_toolTip.Dispose();
        }
        catch (Exception exception)
        {
            Console.Error.WriteLine(exception);
        }

        base.Dispose();
    }

    #region Properties

    [Browsable(false)]
    public override bool hasControl
    {
        get
        {
            return true;
        }
    }

    [Browsable(false)]
    public override bool hasMenuItem
    {
        get
        {
            return true;
        }
    }

    [Browsable(false)]
    public override bool hasIcon
    {
        get
        {
            return true;
        }
    }

    [Browsable(false)]
    public override string name
    {
        get
        {
            return Language.languageGlobal.GetMenuItem("createpolybypath", "Create Polygon By Path");
        }
    }

    [Browsable(false)]
    public override Control control
    {
        get
        {
            // Checked state is refreshed on each access so the button shows whether this tool is
            // the active one.
            V.Forms.Button button = (V.Forms.Button)(base.control);
            button.Checked = (documentControl.tool == this);

            return button;
        }
    }

    [Browsable(false)]
    public override System.Windows.Forms.MenuItem menuItem
    {
        get
        {
            // RadioCheck displays the item as one of a set of exclusive choices, with Checked set
            // from the active tool.
            V.Forms.MenuItem menuItem = (V.Forms.MenuItem)(base.menuItem);
            menuItem.RadioCheck = true;
            menuItem.Checked = (documentControl.tool == this);

            return menuItem;
        }
    }

    [Browsable(false)]
    public override string[] menuItemPath
    {
        get
        {
            return new string[] { Language.languageGlobal.GetMenuItem("tools", "Tools") };
        }
    }

    [Browsable(false)]
    public override Bitmap icon
    {
        get
        {
            return (Bitmap)Bitmap.FromStream((Assembly.GetExecutingAssembly()).GetManifestResourceStream("V.Tools.Images.PolygonOffset.png"));
        }
    }

    [Browsable(false)]
    public override string description
    {
        get
        {
            return Language.languageGlobal.GetToolTip("createpolybypath", "Create Polygon By Path");
        }
    }
    /// <summary>
    /// Returns false; this tool shows its hints through its own m_toolTip in OnMouseMove.
    /// </summary>
    [Browsable(false)]
    public override bool enableToolTip
    {
        get
        {
            return false;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// A right click at step 0 on a DrawPoly selects it and opens its track bar menu if it has one.
    /// Otherwise the click runs the stage in m_step, or stage 3 for any right click, and the press
    /// position is stored for panning.
    /// </summary>
    public override void OnMouseDown(object sender, ToolEventArgs e)
    {
        bool done = false;

        // Only at step 0 does a right click reach an object's menu; at later steps it finishes the
        // polygon.
        if ((e.inner.Button & MouseButtons.Right) != 0 && m_step == 0)
        {
            PointF[] pointf = { new PointF(e.X, e.Y) };

            int index = -1;

            documentControl.renderer.transformInvert.TransformPoints(pointf);
            // Hit is called with its third argument true and then false. The second result is
            // preferred and the first is the fallback.
            DrawObject selectedObject = document.Hit(pointf[0], true, true, out index, m_filter);
            DrawObject drawObject = document.Hit(pointf[0], true, false, out index, m_filter);

            if (drawObject == null)
            {
                drawObject = selectedObject;
            }

            if (drawObject != null)
            {
                if (!drawObject.selected)
                {
                    Hold.holdGlobal.Begin();
                    document.Select(drawObject, Selection.Set);
                    Hold.holdGlobal.Accept();
                }

                // done records whether a menu was shown; when it is true the stage switch below is
                // skipped.
                if (done = drawObject.HasTrackBarMenu())
                {
                    drawObject.TrackBarMenu(pointf[0], documentControl.PointToScreen(new Point(e.X, e.Y)));
                }
            }
        }

        if (!done)
        {
            PointF[] pointf = { new PointF(e.X, e.Y) };
            bool outDone = true;
            string outException = null;
            int outSegment = 0;
            double outOffsetDistance = 0, outSliceDistance = 0;
            vector2 cross = null;

            // The right button forces mode 3, which finishes the polygon from whatever has been
            // picked so far.
            int mode = ((e.inner.Button & MouseButtons.Right) != 0 ? 3 : m_step);
            switch (mode)
            {
            case 0:
                // GetPath receives the screen point, while distance and slice below get the
                // inverse-transformed point. A null path leaves m_step at 0.
                if ((m_originPath = document.GetPath(pointf[0], out outDone, out outException)) == null)
                { break; }
                m_step++;

                // With outDone true the path becomes the origin and the next click sets the
                // offset. Otherwise it is used unchanged as the offset path and m_step jumps from
                // 0 to 2, skipping the offset stage.
                if (outDone) { break; }
                m_offsetPath = m_originPath;
                m_originPath = null;
                m_step++;
                break;
            case 1:
                if (m_originPath == null)
                {
                    // Without an origin path, this click picks a path to use directly as the
                    // offset path.
                    if ((m_offsetPath = document.GetPath(pointf[0], out outDone, out outException)) == null)
                    { break; }
                    m_step++;
                }
                else
                {
                    documentControl.renderer.transformInvert.TransformPoints(pointf);

                    // When distance returns non-null, its out distance offsets the whole path. On
                    // null the origin path itself is reused.
                    m_offsetPath = (vector2.distance(new vector2(pointf[0]), m_originPath, 0, m_originPath.Length, out outSegment, out cross, out outOffsetDistance) != null)
                        ? vector2.offsetPath(m_originPath, outOffsetDistance)
                        : m_originPath;
                    m_step++;
                }
                break;
            case 2:
                if (m_offsetPath != null)
                {
                    documentControl.renderer.transformInvert.TransformPoints(pointf);

                    // The cut point and segment index from distance feed slice, which gets true
                    // for this start cut.
                    m_cross1 = vector2.distance(new vector2(pointf[0]), m_offsetPath, 0, m_offsetPath.Length, out outSegment, out cross, out outOffsetDistance);
                    m_offsetPath = vector2.slice(m_offsetPath, m_cross1, outSegment, true, out outSliceDistance);
                    m_step++;
                }
                else
                {
                    // Reaching stage 2 with no offset path restarts the tool.
                    Reset();
                }
                break;
            case 3:
                // A right click at step 0 picks the path under the cursor. Because m_step is not
                // above 1, the whole path becomes the polygon without offsetting or cutting.
                if (m_offsetPath == null)
                {
                    m_offsetPath = document.GetPath(pointf[0], out outDone, out outException);
                }
                if (m_offsetPath != null)
                {
                    // At step 2 the right click makes a single cut with the same flag as a start
                    // cut. At step 3 it is the end cut after m_cross1, and the flag is false.
                    if (m_step > 1)
                    {
                        documentControl.renderer.transformInvert.TransformPoints(pointf);

                        m_cross2 = vector2.distance(new vector2(pointf[0]), m_offsetPath, 0, m_offsetPath.Length, out outSegment, out cross, out outOffsetDistance);
                        m_offsetPath = vector2.slice(m_offsetPath, m_cross2, outSegment, (m_step == 2), out outSliceDistance);
                    }
                    // Only paths with at least two points become a DrawPoly, which is selected
                    // inside a Begin/Accept on the global Hold.
                    if (m_offsetPath.Length > 1)
                    {
                        Hold.holdGlobal.Begin();
                        document.Select(new DrawPoly(document, m_offsetPath, false), Selection.Set);
                        Hold.holdGlobal.Accept();
                    }
                }
                // Whether or not a polygon was made, the tool returns to step 0.
                Reset();
                documentControl.Cursor = m_cursorPan;
                break;
            }
        }

        if ((e.inner.Button & MouseButtons.Right) != 0)
        {
            documentControl.Cursor = m_cursorPan;
        }

        // Stored as the previous screen position so a following drag pans relative to it.
        m_pointFirstLast[0].X = (float)e.X;
        m_pointFirstLast[0].Y = (float)e.Y;

        document.OnPostChangeSelection();
    }

    public override void OnMouseUp(object sender, ToolEventArgs e)
    {
        // Any hold still open is cancelled on every release before selection listeners are
        // notified.
        Hold.holdGlobal.Cancel();

        document.OnPostChangeSelection();
    }

    /// <summary>
    /// Without mouse capture, this recomputes the preview for the current step, redraws the
    /// overlay, updates the cursor and tooltip, and returns. With capture at step 0 it pans the
    /// view by the drag since the last event.
    /// </summary>
    public override void OnMouseMove(object sender, ToolEventArgs e)
    {
        PointF[] pointf = { new PointF(e.X, e.Y) };

        if (!documentControl.capture)
        {
            bool useTangent = true;
            string exception = null;
            int outSegment = 0;
            double outOffsetDistance = 0, outSliceDistance = 0;
            vector2 cross = null;
            vector2[] slicedPath = null;
            // This switch mirrors OnMouseDown but only builds previews. Steps 2 and 3 slice into
            // slicedPath without replacing m_offsetPath, but they do update m_cross1 or m_cross2
            // so Draw shows the cut marker.
            switch (m_step)
            {
            case 0:
                // At step 0 the path under the cursor is picked on each move so Draw shows it
                // dashed; a null result clears it.
                m_originPath = document.GetPath(pointf[0], out useTangent, out exception);
                break;
            case 1:
                if (m_originPath == null)
                {
                    m_offsetPath = document.GetPath(pointf[0], out useTangent, out exception);
                }
                else
                {
                    documentControl.renderer.transformInvert.TransformPoints(pointf);

                    m_offsetPath = (vector2.distance(new vector2(pointf[0]), m_originPath, 0, m_originPath.Length, out outSegment, out cross, out outOffsetDistance) != null)
                        ? vector2.offsetPath(m_originPath, outOffsetDistance)
                        : m_originPath;
                }
                break;
            case 2:
                documentControl.renderer.transformInvert.TransformPoints(pointf);

                if (m_offsetPath != null)
                {
                    if ((m_cross1 = vector2.distance(new vector2(pointf[0]), m_offsetPath, 0, m_offsetPath.Length, out outSegment, out cross, out outOffsetDistance)) != null)
                    {
                        slicedPath = vector2.slice(m_offsetPath, m_cross1, outSegment, true, out outSliceDistance);
                    }
                }
                break;
            case 3:
                documentControl.renderer.transformInvert.TransformPoints(pointf);

                if (m_offsetPath != null)
                {
                    if ((m_cross2 = vector2.distance(new vector2(pointf[0]), m_offsetPath, 0, m_offsetPath.Length, out outSegment, out cross, out outOffsetDistance)) != null)
                    {
                        slicedPath = vector2.slice(m_offsetPath, m_cross2, outSegment, false, out outSliceDistance);
                    }
                }
                break;
            }

            Draw(e, outSegment, slicedPath);

            // The pan cursor shows when nothing is picked at step 0, and the select cursor at
            // every other time.
            documentControl.Cursor = (m_originPath == null && m_step == 0) ? m_cursorPan : m_cursor;
            m_toolTip.ShowAlways = true;
            m_toolTip.InitialDelay = 0;

            // Tooltip text is empty at step 0 with no path. At step 1 it shows the offset distance
            // when the offset path differs from the origin. When a slice was computed it shows the
            // start offset at step 2 or the length at step 3. Otherwise it shows GetPath's
            // message. Values are divided by 100 and shown with two decimals, so 1234 shows as
            // "12.34".
            exception = (m_originPath == null && m_step == 0) ? null
                : ((m_originPath != null && m_originPath != m_offsetPath && m_step == 1) ? String.Format(Language.languageGlobal.GetFormat("pathinfo1", "distance: {0} m"), (outOffsetDistance / 100).ToString("f2"))
                : (slicedPath != null) ? String.Format(Language.languageGlobal.GetFormat((m_step == 2) ? "pathinfo2" : "pathinfo3", (m_step == 2) ? "from begin: {0} m" : "length: {0} m"), (outSliceDistance / 100).ToString("f2"))
                : exception);
            m_toolTip.SetToolTip(documentControl, exception);
            // Returning here leaves m_pointFirstLast unchanged while hovering; only OnMouseDown
            // and panning moves set it.
            return;
        }
        else
        {
            if (m_step == 0)
            {
                // Both points are inverse-transformed in place, so the translation is in document
                // units. For example, when the transform only scales by 2, a 10-pixel drag
                // translates by 5.
                m_pointFirstLast[1].X = (float)e.X;
                m_pointFirstLast[1].Y = (float)e.Y;
                documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);

                Matrix matrix = documentControl.renderer.transform;
                matrix.Translate(m_pointFirstLast[1].X - m_pointFirstLast[0].X, m_pointFirstLast[1].Y - m_pointFirstLast[0].Y);
                documentControl.renderer.transform = matrix;
                documentControl.Invalidate();
            }
        }

        // Screen coordinates are stored again here, overwriting the transformed value, ready for
        // the next pan step.
        m_pointFirstLast[0].X = (float)e.X;
        m_pointFirstLast[0].Y = (float)e.Y;

        m_toolTip.SetToolTip(documentControl, null);
    }

    /// <summary>
    /// Zooms around the cursor: translating to the document point, scaling, and translating back
    /// keeps that point under the cursor. A positive delta scales by 1.1 and any other by 0.9, so
    /// two steps up give 1.21. Update paints at once, and OnMouseMove rebuilds the preview for the
    /// new view.
    /// </summary>
    public override void OnMouseWheel(object sender, ToolEventArgs e)
    {
        PointF[] pointf = { new PointF(e.X, e.Y) };

        float scale = ((e.inner.Delta > 0F) ? 1.1F : 0.9F);

        documentControl.renderer.transformInvert.TransformPoints(pointf);
        Matrix matrix = documentControl.renderer.transform;
        matrix.Translate(pointf[0].X, pointf[0].Y);
        matrix.Scale(scale, scale);
        matrix.Translate(-pointf[0].X, -pointf[0].Y);

        documentControl.renderer.transform = matrix;
        documentControl.Invalidate();
        documentControl.Update();

        OnMouseMove(sender, e);
    }

    /// <summary>
    /// Clears all picked and cut state and hides the tooltip. The cached Graphics is left to the
    /// event handlers.
    /// </summary>
    public override void Reset()
    {
        m_originPath = null;
        m_offsetPath = null;
        m_cross1 = null;
        m_cross2 = null;
        m_step = 0;
        m_toolTip.SetToolTip(documentControl, null);
    }

    /// <summary>
    /// Paints the preview straight onto the control: the origin path dashed at width 2, the offset
    /// path or slicedPath solid at width 3, connectors between their ends before step 2, and a
    /// marker at each cut point. Paths are stored in document coordinates and mapped to the screen
    /// with renderer.transform. Errors go to standard error instead of reaching the mouse handler.
    /// </summary>
    protected void Draw(ToolEventArgs e, int segment, vector2[] slicedPath)
    {
        try
        {
            if (m_gcControl == null)
            {
                m_gcControl = documentControl.CreateGraphics();
            }
            // A size mismatch means the control was resized, so the Graphics is recreated.
            if ((int)m_gcControl.VisibleClipBounds.Width != documentControl.Width || (int)m_gcControl.VisibleClipBounds.Height != documentControl.Height)
            {
                m_gcControl.Dispose();
                m_gcControl = documentControl.CreateGraphics();
            }
            // renderer.End is called with the cached Graphics before the overlay, so the overlay
            // is drawn after it on each move.
            documentControl.renderer.End(new PaintEventArgs(m_gcControl, documentControl.ClientRectangle));

            PointF[] _pointO = null, _pointP = null;

            if (m_originPath != null && m_originPath.Length > 1)
            {
                _pointO = vector2.toPointF(m_originPath);
                documentControl.renderer.transform.TransformPoints(_pointO);

                using (Pen penK = new Pen(Theme.themeGlobal.selectionColor, 2))
                {
                    penK.DashStyle = DashStyle.Dash;
                    m_gcControl.DrawLines(penK, _pointO);
                }
            }
            if (m_offsetPath != null && m_offsetPath.Length > 1)
            {
                // slicedPath, set only while hovering at step 2 or 3, replaces the stored offset
                // path in the preview.
                _pointP = vector2.toPointF(slicedPath != null ? slicedPath : m_offsetPath);
                documentControl.renderer.transform.TransformPoints(_pointP);

                using (Pen penP = new Pen(Theme.themeGlobal.selectionColor, 3))
                {
                    m_gcControl.DrawLines(penP, _pointP);
                }
            }
            // While the offset is being chosen, lines join the first points and the last points of
            // both paths. Both arrays exist here only when their path had more than one point.
            if (_pointO != null && _pointP != null && m_step < 2)
            {
                m_gcControl.DrawLine(Theme.themeGlobal.selectionPen, _pointO[0], _pointP[0]);
                m_gcControl.DrawLine(Theme.themeGlobal.selectionPen, _pointO[_pointO.Length - 1], _pointP[_pointP.Length - 1]);
            }

            if (m_cross1 != null)
            {
                PointF[] _point = { m_cross1.toPointF() };
                documentControl.renderer.transform.TransformPoints(_point);

                // The marker is a 12-pixel square centred on the point, from X-6 to X+6, crossed
                // by 20-pixel lines from -10 to +10.
                m_gcControl.DrawRectangle(Theme.themeGlobal.selectionPen, _point[0].X - 6, _point[0].Y - 6, 12, 12);
                m_gcControl.DrawLine(Theme.themeGlobal.selectionPen, _point[0].X - 10, _point[0].Y, _point[0].X + 10, _point[0].Y);
                m_gcControl.DrawLine(Theme.themeGlobal.selectionPen, _point[0].X, _point[0].Y - 10, _point[0].X, _point[0].Y + 10);
            }
            if (m_cross2 != null)
            {
                PointF[] _point = { m_cross2.toPointF() };
                documentControl.renderer.transform.TransformPoints(_point);

                m_gcControl.DrawRectangle(Theme.themeGlobal.selectionPen, _point[0].X - 6, _point[0].Y - 6, 12, 12);
                m_gcControl.DrawLine(Theme.themeGlobal.selectionPen, _point[0].X - 10, _point[0].Y, _point[0].X + 10, _point[0].Y);
                m_gcControl.DrawLine(Theme.themeGlobal.selectionPen, _point[0].X, _point[0].Y - 10, _point[0].X, _point[0].Y + 10);
            }
        }
        catch(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    protected override void _button_Click(object sender, EventArgs e)
    {
        documentControl.tool = this;
    }

    /// <summary>
    /// Syncs the checked state of every button and menu item, then resets. After a last
    /// renderer.End with the cached Graphics, it disposes that Graphics so the next Draw creates a
    /// new one.
    /// </summary>
    private void _control_PostChangeTool(object sender, EventArgs e)
    {
        try
        {
            foreach (V.Forms.Button button in m_buttons)
            {
                button.Checked = (documentControl.tool == this);
            }
            foreach (V.Forms.MenuItem menuItem in m_menuItems)
            {
                menuItem.Checked = (documentControl.tool == this);
            }

            Reset();

            if (m_gcControl != null)
            {
                documentControl.renderer.End(new PaintEventArgs(m_gcControl, documentControl.ClientRectangle));
                m_gcControl.Dispose();
                m_gcControl = null;
            }
        }
        catch (Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>
    /// A Hold disposal or change drops the picked paths and the cached Graphics, the same as a tool
    /// change.
    /// </summary>
    private void _holdGlobal_PostDisposed(object sender, EventArgs e)
    {
        Reset();

        if (m_gcControl != null)
        {
            documentControl.renderer.End(new PaintEventArgs(m_gcControl, documentControl.ClientRectangle));
            m_gcControl.Dispose();
            m_gcControl = null;
        }
    }

    private void _holdGlobal_PostChange(object sender, EventArgs e)
    {
        Reset();

        if (m_gcControl != null)
        {
            documentControl.renderer.End(new PaintEventArgs(m_gcControl, documentControl.ClientRectangle));
            m_gcControl.Dispose();
            m_gcControl = null;
        }
    }

    #endregion
}
}
