/*
 * Creates and edits DrawMeasureLine objects. A left press on empty space creates a line at that
 * point and drags its handle 2, a press on a handle of the single selected line drags that handle,
 * and other drags pan the view. m_selectionMode, m_handle and m_offset carry the press result from
 * OnMouseDown into OnMouseMove, which either moves the handle or translates the view. A right
 * press selects the line under the cursor and opens its track bar menu, and the wheel zooms around
 * the cursor.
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
public class MeasureLine: Tool
{
    /// <summary>
    /// DragHandle while a handle drag is active; None makes captured moves pan the view.
    /// </summary>
    protected Selection m_selectionMode = Selection.None;
    protected Cursor m_cursor = new Cursor((Assembly.GetExecutingAssembly()).GetManifestResourceStream("V.Tools.Images.Select.cur"));
    protected Cursor m_cursorCreate = new Cursor((Assembly.GetExecutingAssembly()).GetManifestResourceStream("V.Tools.Images.Create.cur"));
    protected Cursor m_cursorPan = new Cursor((Assembly.GetExecutingAssembly()).GetManifestResourceStream("V.Tools.Images.Pan.cur"));
    /// <summary>
    /// Hit only considers DrawMeasureLine objects.
    /// </summary>
    protected Type[] m_filter = new Type[] { typeof(DrawMeasureLine) };
    protected PointF[] m_pointFirstLast = new PointF[2];
    /// <summary>
    /// Handle position minus press point, in document units. It is added to the cursor during a
    /// drag so the handle keeps its distance instead of jumping to the cursor. It stays empty when
    /// the press created the line.
    /// </summary>
    protected PointF m_offset = PointF.Empty;
    /// <summary>
    /// Handle index from the last Hit in OnMouseDown, or 2 for a newly created line.
    /// </summary>
    protected int m_handle = -1;

    public MeasureLine(DocumentControl documentControl): base(documentControl)
    {
        documentControl.PostChangeTool += new EventHandler(_control_PostChangeTool);
    }

    public override void Dispose()
    {
        // Exceptions while unsubscribing or freeing cursors go to standard error so base.Dispose
        // still runs.
        try
        {
            documentControl.PostChangeTool -= new EventHandler(_control_PostChangeTool);

            m_cursor.Dispose();
            m_cursorCreate.Dispose();
            m_cursorPan.Dispose();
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
            return Language.languageGlobal.GetMenuItem("measureline", "Create Measure Line");
        }
    }

    [Browsable(false)]
    public override Control control
    {
        get
        {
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
            return (Bitmap)Bitmap.FromStream((Assembly.GetExecutingAssembly()).GetManifestResourceStream("V.Tools.Images.MeasureLine.png"));
        }
    }

    [Browsable(false)]
    public override string description
    {
        get
        {
            return Language.languageGlobal.GetToolTip("measureline", "Create Measure Line");
        }
    }

    #endregion

    #region Methods

    public override void OnMouseDown(object sender, ToolEventArgs e)
    {
        // Cleared on each press, so a drag pans unless a handle is found below.
        m_selectionMode = Selection.None;
        m_offset = PointF.Empty;

        PointF[] pointf = { new PointF(e.X, e.Y) };

        documentControl.renderer.transformInvert.TransformPoints(pointf);
        DrawObject selectedObject = document.Hit(pointf[0], true, true, out m_handle, m_filter);
        // Both Hit calls write m_handle, and the second call's value is the one kept.
        DrawObject drawObject = document.Hit(pointf[0], true, false, out m_handle, m_filter);

        if ((e.inner.Button & MouseButtons.Right) != 0)
        {
            documentControl.Cursor = m_cursorPan;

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

                if (drawObject.HasTrackBarMenu())
                {
                    drawObject.TrackBarMenu(pointf[0], documentControl.PointToScreen(new Point(e.X, e.Y)));
                }
            }
        }
        else if (drawObject != null || selectedObject != null)
        {
            // A Hold is opened before the selection changes; OnMouseUp cancels whatever is still
            // open on release.
            Hold.holdGlobal.Begin();
            // Only the selected-object hit matched, so it is selected and the mode stays None,
            // which makes the drag pan.
            if (drawObject == null)
            {
                document.Select(selectedObject, Selection.Set);
                Hold.holdGlobal.Accept();
                documentControl.Cursor = m_cursorPan;
            }
            else
            {
                // With several objects selected, the selection narrows to this one and a new Hold
                // opens for the drag.
                if (document.selectionLength > 1)
                {
                    document.Select(drawObject, Selection.Set);
                    Hold.holdGlobal.Accept();
                    Hold.holdGlobal.Begin();
                }
                if (document.selectionLength == 1 && m_handle > -1)
                {
                    // For example, a handle at (100, 50) and a press at (97, 52) give an offset of
                    // (3, -2), which is added back to each cursor position.
                    m_offset = drawObject.GetHandlePosition(m_handle);
                    m_offset.X -= pointf[0].X;
                    m_offset.Y -= pointf[0].Y;

                    m_selectionMode = Selection.DragHandle;
                }
            }
        }
        else
        {
            // Empty space creates a new line at the press point and commits it before the drag
            // starts.
            Hold.holdGlobal.Begin();
            document.Select(drawObject = new DrawMeasureLine(document, pointf[0].X, pointf[0].Y), Selection.Set);
            Hold.holdGlobal.Accept();

            m_selectionMode = Selection.DragHandle;
            m_handle = 2;
        }

        m_pointFirstLast[0].X = (float)e.X;
        m_pointFirstLast[0].Y = (float)e.Y;

        document.OnPostChangeSelection();
    }

    public override void OnMouseUp(object sender, ToolEventArgs e)
    {
        Hold.holdGlobal.Cancel();

        document.OnPostChangeSelection();
    }

    public override void OnMouseMove(object sender, ToolEventArgs e)
    {
        PointF[] pointf = { new PointF(e.X, e.Y) };
        documentControl.renderer.transformInvert.TransformPoints(pointf);

        if (!documentControl.capture)
        {
            int handle = -1;
            DrawObject selectedObject = document.Hit(pointf[0], true, true, out handle, m_filter);
            DrawObject drawObject = document.Hit(pointf[0], true, false, out handle, m_filter);

            // Hover cursor: the hit object's handle cursor, the select cursor over a selected
            // object, and the create cursor otherwise.
            documentControl.Cursor = (drawObject != null) ? drawObject.GetHandleCursor(handle) : (selectedObject != null) ? m_cursor : m_cursorCreate;
            return;
        }
        else
        {
            if ((((int)m_selectionMode) & (int)Selection.DragHandle) != 0)
            {
                // Only the first object in the selection is moved; the loop breaks after it.
                foreach (DrawObject drawObject in document.selection)
                {
                    // The offset is skipped when it is empty and for handles the object reports as
                    // absolute.
                    if (!m_offset.IsEmpty && !drawObject.IsHandleAbsolute(m_handle))
                    {
                        pointf[0].X += m_offset.X;
                        pointf[0].Y += m_offset.Y;
                    }
                    drawObject.SetHandlePosition(m_handle, pointf[0]);
                    break;
                }
                // Accept runs only when the hold has recorded something to restore.
                if (Hold.holdGlobal.actualRestoreListSize > 0)
                {
                    Hold.holdGlobal.Accept();
                }

                documentControl.Update();
            }
            else
            {
                // Pans by the drag since the last event; both points are converted to document
                // units in place.
                m_pointFirstLast[1].X = (float)e.X;
                m_pointFirstLast[1].Y = (float)e.Y;
                documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);

                Matrix matrix = documentControl.renderer.transform;
                matrix.Translate(m_pointFirstLast[1].X - m_pointFirstLast[0].X, m_pointFirstLast[1].Y - m_pointFirstLast[0].Y);
                documentControl.renderer.transform = matrix;
                documentControl.Invalidate();
            }
        }

        // Screen coordinates are stored for the next pan step.
        m_pointFirstLast[0].X = (float)e.X;
        m_pointFirstLast[0].Y = (float)e.Y;
    }

    /// <summary>
    /// Scales by 1.1 for a positive delta and 0.9 otherwise, translating around the document point
    /// under the cursor so that point stays in place, then invalidates the control for a repaint.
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
    }

    protected override void _button_Click(object sender, EventArgs e)
    {
        documentControl.tool = this;
    }

    /// <summary>
    /// Keeps button and menu check marks in step with the active tool; this tool has no path state
    /// to reset.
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
        }
        catch (Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    #endregion
}
}
