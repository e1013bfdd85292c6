/*
 * Provides the document-view tools and a pop-up for choosing several undo or redo steps at once.
 * Pan and Measure take mouse events from a DocumentControl and map screen points into document
 * coordinates through the renderer's inverse transform. Pan changes the renderer transform, and
 * Measure draws a line and a distance readout on top. Both tools subscribe to PostChangeTool in
 * the constructor and unsubscribe in Dispose, so their buttons and menu items stay checked to
 * match whether they are the current tool. Exit closes the top-level form. UndoRedoListForm lists
 * the global hold's descriptions and runs as many steps as the user sweeps over.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;

using V.Core;
using UndoRedo = V.Core.UndoRedo;

using V.Lang;

namespace V.Tools {
  public class Pan : Tool {
    private System.Windows.Forms.Cursor m_cursor = new Cursor(Assembly.GetExecutingAssembly().
      GetManifestResourceStream("V.Tools.Images.Pan.cur"));
    /// <summary>
    /// Index 0 holds the previous pointer position and index 1 the current one, both as screen
    /// points. OnMouseMove converts them to document coordinates in place.
    /// </summary>
    private PointF[] m_pointFirstLast = new PointF[2];
    
    public Pan(DocumentControl documentControl): base(documentControl) {
      documentControl.PostChangeTool+= new EventHandler(_control_PostChangeTool);
    }
    
    public override void Dispose() {
      try {
        // A freshly built delegate still removes the handler added in the constructor, because
        // delegates compare equal by target and method.
        base.documentControl.PostChangeTool-= new EventHandler(_control_PostChangeTool);
        m_cursor.Dispose();
      } catch(Exception ex) {
        Console.Error.WriteLine(ex);
      }
      
      base.Dispose();
    }
    
    [Browsable(false)]
    public override bool hasControl {
      get { return true; }
    }
    [Browsable(false)]
    public override bool hasMenuItem {
      get { return true; }
    }
    [Browsable(false)]
    public override bool hasIcon {
      get { return true; }
    }
    
    [Browsable(false)]
    public override string name {
      get { return Language.languageGlobal.GetMenuItem("pan", "Pan"); }
    }
    
    [Browsable(false)]
    public override Control control {
      get {
        // Checked is refreshed on every get, so a newly created button matches the current tool.
        V.Forms.Button controlCurrrent= (V.Forms.Button) base.control;
        controlCurrrent.Checked= base.documentControl.tool== this;
        return controlCurrrent;
      }
    }
    [Browsable(false)]
    public override MenuItem menuItem {
      get {
        V.Forms.MenuItem itemCurrent= (V.Forms.MenuItem) base.menuItem;
        itemCurrent.RadioCheck= true;
        itemCurrent.Checked= base.documentControl.tool== this;
        return itemCurrent;
      }
    }
    [Browsable(false)]
    public override string[] menuItemPath {
      get { return new string[] { Language.languageGlobal.GetMenuItem("tools", "Tools") }; }
    }
    
    [Browsable(false)]
    public override Bitmap icon {
      // Each get decodes a new Bitmap from the embedded resource.
      get { return (Bitmap) Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.png")); }
    }
    [Browsable(false)]
    public override string description {
      get { return Language.languageGlobal.GetToolTip("pan", "Pan"); }
    }
    
    /// <summary>
    /// Only screen coordinates are stored here; the conversion happens per move.
    /// </summary>
    public override void OnMouseDown(object sender, ToolEventArgs e) {
      m_pointFirstLast[0].X= e.X;
      m_pointFirstLast[0].Y= e.Y;
    }
    public override void OnMouseMove(object sender, ToolEventArgs e) {
      base.documentControl.Cursor= m_cursor;
      
      // The view only pans while the control reports capture. Otherwise the move only sets the
      // cursor.
      if(base.documentControl.capture) {
        Matrix transformMatrix;
        
		    m_pointFirstLast[1].X= e.X;
        m_pointFirstLast[1].Y= e.Y;
        
        // Both points are mapped together, so the offset is in document units. Translate prepends
        // it to the existing transform. For example, at scale 2 a 10-pixel drag gives a 5-unit
        // offset, which moves the view 10 pixels again.
        base.documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);
        
        transformMatrix= base.documentControl.renderer.transform;
        
        transformMatrix.Translate(m_pointFirstLast[1].X- m_pointFirstLast[0].X, m_pointFirstLast[1].Y- m_pointFirstLast[0].Y);
        base.documentControl.renderer.transform= transformMatrix;
        base.documentControl.Invalidate();
        
        // TransformPoints overwrote index 0, so it is reset to the raw screen point that the next
        // move measures from.
        m_pointFirstLast[0].X= e.X;
        m_pointFirstLast[0].Y= e.Y;
      }
    }
    /// <summary>
    /// Zooms about the pointer. The pointer becomes document point p, and the prepended
    /// Translate(p), Scale and Translate(-p) leave p at the same screen spot. A positive Delta
    /// scales by 1.1 and any other value by 0.9, so one step in and one out gives 0.99, not 1.
    /// </summary>
    public override void OnMouseWheel(object sender, ToolEventArgs e) {
      PointF[] pointCurrent= new PointF[] { new PointF(e.X, e.Y) };
      float factorScale= e.inner.Delta> 0? 1.1f: 0.9f;
      Matrix transformMatrix;
      
      base.documentControl.renderer.transformInvert.TransformPoints(pointCurrent);
      transformMatrix= base.documentControl.renderer.transform;
      transformMatrix.Translate(pointCurrent[0].X, pointCurrent[0].Y);
      transformMatrix.Scale(factorScale, factorScale);
      transformMatrix.Translate(-pointCurrent[0].X, -pointCurrent[0].Y);
      base.documentControl.renderer.transform= transformMatrix;
      base.documentControl.Invalidate();
    }
    
    protected override void _button_Click(object sender, EventArgs e) {
      base.documentControl.tool= this;
    }
    /// <summary>
    /// Sets Checked on every button and menu item the base class created for this tool. Exceptions
    /// are logged rather than passed back to whoever raised the event.
    /// </summary>
    private void _control_PostChangeTool(object sender, EventArgs e) {
      try {
        foreach(V.Forms.Button buttonIter in m_buttons) buttonIter.Checked= base.documentControl.tool== this;
        foreach(V.Forms.MenuItem itemIter in m_menuItems) itemIter.Checked= base.documentControl.tool== this;
      } catch(Exception ex) {
        Console.Error.WriteLine(ex);
      }
    }
  }
  
  /// <summary>
  /// Draws a line from the press point to the cursor straight onto the control and shows its length
  /// in a tooltip.
  /// </summary>
  public class Measure: Tool {
    private System.Windows.Forms.Cursor m_cursor = new Cursor(Assembly.GetExecutingAssembly().
      GetManifestResourceStream("V.Tools.Images.Select.cur"));
    private ToolTip m_toolTip= new ToolTip();
    
    /// <summary>
    /// Non-null only while a measurement is in progress. It is created on press and disposed on
    /// release or Reset, and OnMouseMove draws nothing while it is null.
    /// </summary>
    private Graphics m_gcControl= null;
    /// <summary>
    /// Unlike Pan, the start point is kept in document coordinates, so it stays anchored when the
    /// wheel zooms during a drag.
    /// </summary>
    private PointF[] m_pointFirst= new PointF[1];
    
    public Measure(DocumentControl documentControl): base(documentControl) {
      documentControl.PostChangeTool+= new EventHandler(_control_PostChangeTool);
    }
    
    public override void Dispose() {
      try {
        base.documentControl.PostChangeTool-= new EventHandler(_control_PostChangeTool);
        m_cursor.Dispose();
        m_toolTip.Dispose();
      } catch(Exception ex) {
        Console.Error.WriteLine(ex);
      }
      
      base.Dispose();
    }
    
    [Browsable(false)]
    public override bool hasControl {
      get { return true; }
    }
    [Browsable(false)]
    public override bool hasMenuItem {
      get { return true; }
    }
    [Browsable(false)]
    public override bool hasIcon {
      get { return true; }
    }
    
    [Browsable(false)]
    public override string name {
      get { return Language.languageGlobal.GetMenuItem("measure", "Measure"); }
    }
    
    [Browsable(false)]
    public override Control control {
      get {
        V.Forms.Button controlCurrrent= (V.Forms.Button) base.control;
        controlCurrrent.Checked= base.documentControl.tool== this;
        return controlCurrrent;
      }
    }
    [Browsable(false)]
    public override MenuItem menuItem {
      get {
        V.Forms.MenuItem itemCurrent= (V.Forms.MenuItem) base.menuItem;
        itemCurrent.RadioCheck= true;
        itemCurrent.Checked= base.documentControl.tool== this;
        return itemCurrent;
      }
    }
    [Browsable(false)]
    public override string[] menuItemPath {
      get { return new string[] { Language.languageGlobal.GetMenuItem("tools", "Tools") }; }
    }
    
    [Browsable(false)]
    public override Bitmap icon {
      get { return (Bitmap) Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Measure.png")); }
    }
    [Browsable(false)]
    public override string description {
      get { return Language.languageGlobal.GetToolTip("measure", "Measure"); }
    }
    
    [Browsable(false)]
    public override bool enableToolTip {
      get { return false; }
    }
    
    public override void OnMouseDown(object sender, ToolEventArgs e) {
      m_pointFirst[0]= new PointF(e.X, e.Y);
      base.documentControl.renderer.transformInvert.TransformPoints(m_pointFirst);
      
      // A second press without a release reuses the existing Graphics.
      if(m_gcControl== null) m_gcControl= base.documentControl.CreateGraphics();
      
      m_toolTip.ShowAlways= true;
      m_toolTip.InitialDelay= 0;
      
      // Draws the initial zero-length line and readout at once. This only works because
      // m_gcControl was created just above.
      this.OnMouseMove(sender, e);
    }
    public override void OnMouseUp(object sender, ToolEventArgs e) {
      if(m_gcControl!= null) {
        // renderer.End gets the same Graphics that OnMouseMove drew with, so it runs before that
        // Graphics is disposed.
        base.documentControl.renderer.End(new PaintEventArgs(m_gcControl, base.documentControl.ClientRectangle));
        m_gcControl.Dispose();
        m_gcControl= null;
      }
      
      m_toolTip.SetToolTip(base.documentControl, null);
    }
    public override void OnMouseMove(object sender, ToolEventArgs e) {
      base.documentControl.Cursor= m_cursor;
      if(base.documentControl.capture&& m_gcControl!= null) {
        PointF[] pointCurrent;
        PointF[] pointDistance;
        double distanceX;
        double distanceY;
        
        pointCurrent= new PointF[] { new PointF(e.X, e.Y) };
        base.documentControl.renderer.transformInvert.TransformPoints(pointCurrent);
        
        // End runs before DrawLine, so the new line appears above whatever End paints.
        base.documentControl.renderer.End(new PaintEventArgs(m_gcControl, base.documentControl.ClientRectangle));
        
        pointDistance= new PointF[] { m_pointFirst[0], pointCurrent[0] };
        // Document units are divided by 100 and shown in metres. For example, a start of (0,0) and
        // a cursor at (300,400) give DX 3.00, DY 4.00 and D 5.00 under the "f2" format.
        distanceX= Math.Abs((double) pointDistance[0].X- pointDistance[1].X)/ 100d;
        distanceY= Math.Abs((double) pointDistance[0].Y- pointDistance[1].Y)/ 100d;
        
        m_toolTip.SetToolTip(base.documentControl, string.Format(Language.languageGlobal.GetFormat("measureinfo", "D: {0} m; DX: {1} m; DY: {2} m"),
          Math.Sqrt(distanceX* distanceX+ distanceY* distanceY).ToString("f2"),
          distanceX.ToString("f2"), distanceY.ToString("f2")));
        
        // The points are mapped back to screen with the current transform. This is a separate
        // array, so m_pointFirst keeps its document value.
        base.documentControl.renderer.transform.TransformPoints(pointDistance);
        m_gcControl.DrawLine(Theme.themeGlobal.selectionPen, pointDistance[0], pointDistance[1]);
      }
    }
    /// <summary>
    /// Applies the same zoom about the pointer as Pan.
    /// </summary>
    public override void OnMouseWheel(object sender, ToolEventArgs e) {
      PointF[] pointCurrent= new PointF[] { new PointF(e.X, e.Y) };
      float factorScale= e.inner.Delta> 0? 1.1f: 0.9f;
      Matrix transformMatrix;
      
      base.documentControl.renderer.transformInvert.TransformPoints(pointCurrent);
      transformMatrix= base.documentControl.renderer.transform;
      transformMatrix.Translate(pointCurrent[0].X, pointCurrent[0].Y);
      transformMatrix.Scale(factorScale, factorScale);
      transformMatrix.Translate(-pointCurrent[0].X, -pointCurrent[0].Y);
      base.documentControl.renderer.transform= transformMatrix;
      base.documentControl.Invalidate();
      // Update paints the invalidated area right away, so the line that OnMouseMove redraws lands
      // on the new view instead of being painted over later.
      base.documentControl.Update();
      
      this.OnMouseMove(sender, e);
    }
    /// <summary>
    /// Unlike OnMouseUp, this disposes the Graphics and clears the tooltip without calling
    /// renderer.End.
    /// </summary>
    public override void Reset() {
      try {
        if(m_gcControl!= null) { m_gcControl.Dispose(); m_gcControl= null; }
        m_toolTip.SetToolTip(base.documentControl, null);
      } catch(Exception ex) {
        Console.Error.WriteLine(ex);
      }
    }
    
    protected override void _button_Click(object sender, EventArgs e) {
      base.documentControl.tool= this;
    }
    private void _control_PostChangeTool(object sender, EventArgs e) {
      try {
        foreach(V.Forms.Button buttonIter in m_buttons) buttonIter.Checked= base.documentControl.tool== this;
        foreach(V.Forms.MenuItem itemIter in m_menuItems) itemIter.Checked= base.documentControl.tool== this;
      } catch(Exception ex) {
        Console.Error.WriteLine(ex);
      }
    }
  }
  
  /// <summary>
  /// Offers only a menu item, placed under the project menu.
  /// </summary>
  public class Exit: Tool {
    public Exit(DocumentControl documentControl) : base(documentControl) {
    }
    
    [Browsable(false)]
    public override bool hasMenuItem {
      get { return true; }
    }
    
    [Browsable(false)]
    public override string name {
      get { return Language.languageGlobal.GetMenuItem("exit", "Exit"); }
    }
    [Browsable(false)]
    public override string[] menuItemPath {
      get { return new string[] { Language.languageGlobal.GetMenuItem("project", "Project") }; }
    }
    
    /// <summary>
    /// Any failure is logged to the error stream, such as a top-level control that is not a Form.
    /// </summary>
    protected override void _menuItem_Click(object sender, EventArgs e) {
      try {
        ((Form) base.documentControl.TopLevelControl).Close();
      } catch(Exception ex) {
        Console.Error.WriteLine(ex);
      }
    }
  }
  
  
  public class UndoRedoListForm: Form {
    private Label m_label;
    private ListBox m_actionList;
    private ToolTip m_tooltip= new ToolTip();
    
    /// <summary>
    /// Chooses between the redo list and the undo list, and between the matching text keys; the
    /// constructor sets it.
    /// </summary>
    private bool m_bRedoing= true;
    
    public UndoRedoListForm(bool bRedoing) {
      // This call is required by the Windows Form Designer.
      InitializeComponent();
      
      m_bRedoing= bRedoing;
      
      // Update label
      m_label.Text= string.Format(Language.languageGlobal.GetFormat(m_bRedoing? "redoinfo": "undoinfo",
        m_bRedoing? "redo actions: {0}": "undo actions: {0}"), 0);
      
      // Fill action list
      string[] actionList= m_bRedoing? UndoRedo.Hold.holdGlobal.redoDescriptionList: UndoRedo.Hold.holdGlobal.undoDescriptionList;
      
      // A null list leaves the form empty at its designer height.
      if(actionList!= null) {
        // The height covers at most 20 rows plus the label plus 2 pixels. For example, 5 entries
        // with an ItemHeight of 13 and a 20-pixel label give 87.
        this.Height= System.Math.Min(actionList.Length, 20)* m_actionList.ItemHeight+ m_label.Height+ 2;
        
        foreach(string actionIter in actionList) m_actionList.Items.Add(actionIter);
      }
      
      // This handler is attached here rather than in InitializeComponent, and Dispose removes it.
      m_actionList.MouseWheel+= new MouseEventHandler(_actionList_MouseWheel);
    }
    protected override void Dispose(bool disposing) {
      if(disposing) {
        try {
          m_actionList.MouseWheel-= new MouseEventHandler(_actionList_MouseWheel);
          if(m_tooltip!= null) { m_tooltip.Dispose(); m_tooltip= null; }
        } catch(Exception ex) {
          Console.Error.WriteLine(ex);
        }
      }
      base.Dispose(disposing);
    }
    
    
    /// <summary>
    /// The list fills the form above a label docked at the bottom. MultiExtended selection lets the
    /// range highlighting mark several rows. Deactivate closes the form, so clicking elsewhere
    /// dismisses it.
    /// </summary>
    private void InitializeComponent() {
      this.m_label = new System.Windows.Forms.Label();
      this.m_actionList = new System.Windows.Forms.ListBox();
      this.SuspendLayout();
      
      // m_label
      this.m_label.BackColor = System.Drawing.SystemColors.Info;
      this.m_label.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.m_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_label.ForeColor = System.Drawing.SystemColors.InfoText;
      this.m_label.Location = new System.Drawing.Point(0, 178);
      this.m_label.Name = "m_label";
      this.m_label.Size = new System.Drawing.Size(98, 20);
      this.m_label.TabIndex = 0;
      this.m_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      
      // m_actionList
      this.m_actionList.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_actionList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_actionList.IntegralHeight = false;
      this.m_actionList.Name = "m_actionList";
      this.m_actionList.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.m_actionList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.m_actionList.Size = new System.Drawing.Size(98, 178);
      this.m_actionList.TabIndex = 1;
      this.m_actionList.KeyDown += new KeyEventHandler(_actionList_KeyDown);
      this.m_actionList.MouseUp += new MouseEventHandler(_actionList_MouseUp);
      this.m_actionList.MouseMove += new MouseEventHandler(_actionList_MouseMove);
      
      // UndoRedoListForm
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.BackColor = System.Drawing.SystemColors.Window;
      this.ClientSize = new System.Drawing.Size(98, 198);
      this.ControlBox = false;
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
        this.m_actionList,
        this.m_label});
      this.ForeColor = System.Drawing.SystemColors.WindowText;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "UndoRedoListForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Deactivate += new EventHandler(UndoRedoListForm_Deactivate);
      this.ResumeLayout(false);
    }
    
    private void UndoRedoListForm_Deactivate(object sender, EventArgs e) {
      this.Close();
    }
    private void _actionList_MouseUp(object sender, MouseEventArgs e) {
      try {
        // The row under the cursor plus one is the number of steps. IndexFromPoint gives -1 where
        // there is no item, which makes 0 steps. Releasing over the third row gives 3 calls.
        int indexCurrent= m_actionList.IndexFromPoint(m_actionList.PointToClient(Cursor.Position))+ 1;
        
        // The pop-up closes and the active form repaints before the steps run, so the list is gone
        // during the work.
        this.Close();
        if(Form.ActiveForm!= null) Form.ActiveForm.Update();
        System.Windows.Forms.Cursor.Current= Cursors.WaitCursor;
        
        for(; indexCurrent> 0; indexCurrent--) {
          if(m_bRedoing) UndoRedo.Hold.holdGlobal.Redo();
          else UndoRedo.Hold.holdGlobal.Undo();
        }
      } catch(Exception ex) {
        Console.Error.WriteLine(ex);
      }
      // This is outside the try block, so the wait cursor is cleared even after an exception.
      System.Windows.Forms.Cursor.Current= Cursors.Default;
    }
    private void _actionList_MouseMove(object sender, MouseEventArgs e) {
      try {
        // The handler reads Cursor.Position instead of its event arguments, because the KeyDown
        // path passes null.
        int indexCurrent= m_actionList.IndexFromPoint(m_actionList.PointToClient(Cursor.Position))+ 1;
        string strLabelText;
        
        // Nothing under the cursor leaves the selection and label as they were.
        if(indexCurrent== 0) return;
        strLabelText= string.Format(Language.languageGlobal.GetFormat(m_bRedoing? "redoinfo": "undoinfo",
            m_bRedoing? "redo actions: {0}": "undo actions: {0}"), indexCurrent);
        
        // Rows 0 to indexCurrent-1 become selected and the rest unselected. Only rows whose state
        // differs are changed.
        for(int indexIter= 0; indexIter< m_actionList.Items.Count; indexIter++) {
          if(m_actionList.GetSelected(indexIter)!= (indexIter< indexCurrent)) m_actionList.SetSelected(indexIter, indexIter< indexCurrent);
        }
        
        if(m_label.Text!= strLabelText) m_label.Text= strLabelText;
        
        // The tooltip shows the hovered row's text only when that text is wider than the list.
        string strTooltipText= indexCurrent> 0? m_actionList.GetItemText(m_actionList.Items[indexCurrent- 1]): "";
        using(Graphics gc= m_actionList.CreateGraphics()) {
          if(strTooltipText!= m_tooltip.GetToolTip(m_actionList)) {
            if(gc.MeasureString(strTooltipText, m_actionList.Font).Width> m_actionList.Width) {
              m_tooltip.SetToolTip(m_actionList, strTooltipText);
            } else {
              m_tooltip.SetToolTip(m_actionList, "");
            }
          }
        }
      } catch(Exception ex) {
        Console.Error.WriteLine(ex);
      }
    }
    private void _actionList_MouseWheel(object sender, MouseEventArgs e) {
      this._actionList_MouseMove(sender, e);
    }
    private void _actionList_KeyDown(object sender, KeyEventArgs e) {
      // Casting EventArgs.Empty to MouseEventArgs yields null, which works only because the
      // MouseMove handler never reads its arguments.
      this._actionList_MouseMove(sender, EventArgs.Empty as MouseEventArgs);
    }
  }
}
