/*
 * A road editing tool that turns mouse input into creating, selecting, dragging and reshaping
 * vc22_z elements, or into panning and wheel zooming of the view. Mouse down decides the mode by
 * hit-testing under the cursor: it grabs a point of an existing element, selects without grabbing,
 * or creates a new vc22_z. It then records selection, pointIndex and dragOffset, which the later
 * move, wheel and up handlers read. So a press must come before the move and release it applies
 * to. Each edit is wrapped between UndoManager.a().p() and q() calls.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using V.Core;
using UndoManager = V.Core.UndoRedo.vc22_a;

namespace V.Tools {
  /// <summary>
  /// Defines the road tool that allows to creation and modification of the road
  /// </summary>
  public class vc22_af : vc22_f {
    /// <summary>
    /// Cursors come from embedded resources and are disposed in b8.
    /// </summary>
    protected Cursor selectCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
    protected Cursor createCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
    protected Cursor panCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
    /// <summary>
    /// Reset on every mouse down; the Move flag is set only when a point is grabbed or a road is
    /// created.
    /// </summary>
    protected Selection selection = Selection.None;
    /// <summary>
    /// Passed to every hit test, so only vc22_z elements are found.
    /// </summary>
    protected Type[] roadTypes = new Type[] { typeof(vc22_z) };
    protected PointF lastPoint = PointF.Empty;
    protected PointF currentPoint = PointF.Empty;
    /// <summary>
    /// Offset from the converted cursor position to the grabbed point, so the point keeps its
    /// distance from the cursor. Example: a point at (10,20) clicked at (12,23) gives (-2,-3);
    /// dragging to (50,50) then places it at (48,47).
    /// </summary>
    protected PointF dragOffset = PointF.Empty;
    /// <summary>
    /// -1 while no point is grabbed; filled by the hit tests' out parameter, or set to 2 for a
    /// newly created road.
    /// </summary>
    protected int pointIndex = -1;

    /// <summary>
    /// Initializes a new instance of the vc22_af class.
    /// </summary>
    public vc22_af() {
      // b8 passes equal delegates (same target and method) to the matching removal calls.
      vc22_w.ah(new EventHandler(this.OnEditorEvent));
      vc22_w.af(new EventHandler(this.OnActiveToolChanged));
      vc22_w.h(new EventHandler(this.OnEditorReloaded));
    }

    /// <summary>
    /// Releases all resources used
    /// </summary>
    public override void b8() {
      // Failures are only logged, so base.b8() still runs.
      try {
        vc22_w.ag(new EventHandler(this.OnEditorEvent));
        vc22_w.ae(new EventHandler(this.OnActiveToolChanged));
        vc22_w.g(new EventHandler(this.OnEditorReloaded));
        this.selectCursor.Dispose();
        this.createCursor.Dispose();
        this.panCursor.Dispose();
      }
      catch (Exception ex) {
        Console.Error.WriteLine(ex);
      }
      base.b8();
    }

    #region Properties

    /// <summary>
    /// Gets the unique identifier of the tool
    /// </summary>
    public override string d {
      get { return "Road"; }
    }

    public override bool h {
      get { return true; }
    }

    public override bool a {
      get { return true; }
    }

    public override bool e {
      get { return true; }
    }

    /// <summary>
    /// Gets the name of the tool
    /// </summary>
    public override string b {
      get { return V.Lang.vc22_b.a().f("road", "Road"); }
    }

    /// <summary>
    /// Gets the button of the tool
    /// </summary>
    public override Control j {
      get {
        V.Forms.vc22_a result = base.j as V.Forms.vc22_a;
        // The button's state is set from whether vc22_w.h() returns this tool.
        result.b(vc22_w.h() == this);
        return result;
      }
    }

    /// <summary>
    /// Gets the menu item of the tool
    /// </summary>
    public override MenuItem i {
      get {
        V.Forms.vc22_o result = base.i as V.Forms.vc22_o;

        result.RadioCheck = true;
        result.Checked = vc22_w.h() == this;

        return result;
      }
    }

    /// <summary>
    /// Gets the collection of main menu items which the tool should be listed under
    /// </summary>
    public override string[] c {
      get { return new string[] { V.Lang.vc22_b.a().f("tools", "Tools") }; }
    }

    /// <summary>
    /// Gets the icon of the tool
    /// </summary>
    public override Bitmap f {
      // Each read creates a new Bitmap from the resource stream.
      get { return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Road.png")) as Bitmap; }
    }

    /// <summary>
    /// Gets the description of the tool
    /// </summary>
    public override string g {
      get { return V.Lang.vc22_b.a().b("road", "Road"); }
    }

    public override bool l {
      get { return true; }
    }

    #endregion

    /// <summary>
    /// Exceptions are logged and swallowed, so event handlers calling this keep running.
    /// </summary>
    private void RefreshView(bool rebuildLines) {
      try {
        if (rebuildLines)
          vc22_n.roadm_BuildCrossScreenLines();

        vc22_w.b();
      }
      catch (Exception ex) {
        Console.Error.WriteLine(ex);
      }
    }

    #region Mouse events handling

    /// <summary>
    /// Handles mouse down event
    /// </summary>
    public override void a(object sender, vc22_f.a args) {
      this.selection = Selection.None;
      this.lastPoint.X = this.currentPoint.X = args.X;
      this.lastPoint.Y = this.currentPoint.Y = args.Y;
      this.dragOffset = PointF.Empty;

      if (vc22_w.i() == null)
        return;

      // Both hit tests write pointIndex; the second call, which differs only in its fourth
      // argument, overwrites it, so pointIndex follows the nearest hit.
      vc22_b exact = vc22_w.i().a(args.X, args.Y, true, true, out this.pointIndex, this.roadTypes);
      vc22_b nearest = vc22_w.i().a(args.X, args.Y, true, false, out this.pointIndex, this.roadTypes);

      // Right button: prefers nearest and falls back to exact, selects the element only when its k
      // is false, and calls its a with view and screen coordinates when j is true.
      if ((args.inner.Button & System.Windows.Forms.MouseButtons.Right) != 0) {
        vc22_w.a(this.panCursor);

        if (nearest == null)
          nearest = exact;
        if (nearest != null) {
          if (!nearest.k) {
            UndoManager.a().p();
            vc22_w.i().a(nearest, Selection.Auto);
            UndoManager.a().q();
          }
          if (nearest.j)
            nearest.a(new PointF(args.X, args.Y), (sender as Control).PointToScreen(new Point(args.X, args.Y)));
        }
      }
      else if (nearest != null || exact != null) {
        UndoManager.a().p();

        // Only an exact hit: the element is selected but Move stays off, so dragging pans the
        // view.
        if (nearest == null) {
          vc22_w.i().a(exact, Selection.Auto);
          UndoManager.a().q();
          vc22_w.a(this.panCursor);
        }
        else {
          // When cg() exceeds 1, nearest is selected and the undo bracket is closed and reopened
          // before the grab check below.
          if (vc22_w.i().cg() > 1) {
            vc22_w.i().a(nearest, Selection.Auto);
            UndoManager.a().q();
            UndoManager.a().p();
          }

          // A point is grabbed only when cg() is exactly 1 and the hit returned a point index.
          if (vc22_w.i().cg() == 1 && this.pointIndex > -1) {
            double dx = 0;
            double dy = 0;
            vc22_w.a(args.X, args.Y, out dx, out dy, true);

            this.dragOffset = nearest.c(this.pointIndex);
            this.dragOffset.X -= (float)dx;
            this.dragOffset.Y -= (float)dy;

            this.selection = Selection.Move;
          }
        }
      }
      else {
        // Empty space: a new vc22_z is created at the converted position and selected, and Move
        // starts at index 2, so the same drag reshapes it.
        double x = 0;
        double y = 0;
        vc22_w.a(args.X, args.Y, out x, out y, true);

        UndoManager.a().p();

        vc22_z rd = new vc22_z(vc22_w.i(), x, y);
        nearest = rd;
        vc22_w.i().a(rd, Selection.Auto);

        UndoManager.a().q();

        this.selection = Selection.Move;
        this.pointIndex = 2;
      }

      vc22_w.i().de();
    }

    /// <summary>
    /// Handles mouse up event
    /// </summary>
    public override void d(object sender, vc22_f.a args) {
      try {
        // The first vc22_z among b7() gets a(pointIndex, true) in its own undo bracket. The
        // finally block runs even if this throws.
        if (vc22_w.i() != null && (this.selection & Selection.Move) != 0) {
          foreach (vc22_b element in vc22_w.i().b7()) {
            if (element is vc22_z) {
              UndoManager.a().p();
              ((vc22_z)element).a(this.pointIndex, true);
              UndoManager.a().q();
              break;
            }
          }
        }
      }
      finally {
        UndoManager.a().v();

        if (vc22_w.i() != null)
          vc22_w.i().de();

        if (vc22_w.a(true, true))
          vc22_w.d();
      }
    }

    /// <summary>
    /// Handles mouse move event
    /// </summary>
    public override void c(object sender, vc22_f.a args) {
      if (vc22_w.i() == null)
        return;

      // Shift comes from the custom event args when present, otherwise from the global keyboard
      // state.
      bool shiftPressed = args.inner is V.Forms.vc22_w.a ?
        (args.inner as V.Forms.vc22_w.a).shift :
        (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

      // While vc22_w.p() is false, the first vc22_z is updated with the cursor position and lines
      // are rebuilt. The cursor becomes the nearest element's b(index), else select for an exact
      // hit, else create. The return skips the lastPoint update.
      if (!vc22_w.p()) {
        double dx = 0;
        double dy = 0;
        vc22_w.a(args.X, args.Y, out dx, out dy, true);

        foreach (vc22_b element in vc22_w.i().b7()) {
          if (element is vc22_z) {
            (element as vc22_z).a(new vc22_p(dx, dy));
            this.RefreshView(true);
            break;
          }
        }

        int judgeIndex = -1;
        vc22_b exact = vc22_w.i().a(args.X, args.Y, true, true, out judgeIndex, this.roadTypes);
        vc22_b nearest = vc22_w.i().a(args.X, args.Y, true, false, out judgeIndex, this.roadTypes);

        vc22_w.a(nearest == null ? exact == null ? this.createCursor : this.selectCursor : nearest.b(judgeIndex));

        return;
      }

      if ((this.selection & Selection.Move) != 0) {
        double X = 0;
        double Y = 0;
        vc22_w.a(args.X, args.Y, out X, out Y, true);

        // Only the first element of b7() is moved. pointIndex is remapped through g when
        // rd.a(pointIndex) is true, and dragOffset is added only when it is non-empty and
        // e(pointIndex) is false.
        foreach (vc22_b element in vc22_w.i().b7()) {
          vc22_z rd = element as vc22_z;
          if ((rd != null) && rd.a(this.pointIndex))
            this.pointIndex = rd.g(this.pointIndex);

          if (!this.dragOffset.IsEmpty && !element.e(this.pointIndex)) {
            X += this.dragOffset.X;
            Y += this.dragOffset.Y;
          }

          element.a(this.pointIndex, new PointF((float)X, (float)Y), shiftPressed);
          vc22_w.c();
          break;
        }

        // q() is called only when l() is positive.
        if (UndoManager.a().l() > 0)
          UndoManager.a().q();
      }
      else {
        // Pans by the screen delta since the last event. Example: last (100,100), current (105,98)
        // passes 5 and -2.
        this.currentPoint.X = args.X;
        this.currentPoint.Y = args.Y;

        vc22_w.b(this.lastPoint.X, this.lastPoint.Y, this.currentPoint.X - this.lastPoint.X, this.currentPoint.Y - this.lastPoint.Y);
        vc22_w.c();
      }

      // Updated after both dragging and panning, so each move uses the previous event as its base.
      this.lastPoint.X = args.X;
      this.lastPoint.Y = args.Y;
    }

    /// <summary>
    /// Handles mouse wheel event
    /// </summary>
    public override void b(object sender, vc22_f.a args) {
      // When p() is true and index 0 of a moved element is grabbed, each wheel notch changes that
      // element's ae by 5 (up) or -5 (down), and dragOffset is recomputed from lastPoint so the
      // next drag does not jump.
      if (vc22_w.i() != null && vc22_w.p() && (this.selection & Selection.Move) != 0 && this.pointIndex == 0) {
        foreach (vc22_b element in vc22_w.i().b7()) {
          double X = 0;
          double Y = 0;
          vc22_w.a(this.lastPoint.X, this.lastPoint.Y, out X, out Y, true);

          element.a(this.pointIndex, element.ae + (args.inner.Delta > 0 ? 5 : -5), 0, X, Y, false, false);

          this.dragOffset = element.c(this.pointIndex);
          this.dragOffset.X -= (float)X;
          this.dragOffset.Y -= (float)Y;

          if (UndoManager.a().l() > 0)
            UndoManager.a().q();

          break;
        }

        vc22_w.c();
      }
      else {
        // Otherwise vc22_w.a gets -1 for wheel up and +1 for wheel down, at the cursor position.
        vc22_w.a(args.X, args.Y, args.inner.Delta > 0 ? -1.0 / 1.0 : +1.0 / 1.0);
        vc22_w.c();
      }
    }

    #endregion

    public override void h(object sender, EventArgs args) {
      try {
        // Acts only while this tool is the one vc22_w.h() returns; only the first vc22_z gets
        // a(null).
        if (vc22_w.h() == this && vc22_w.i() != null) {
          foreach (vc22_b element in vc22_w.i().b7()) {
            if (element is vc22_z) {
              (element as vc22_z).a(null);
              vc22_w.d();
              break;
            }
          }
        }
      }
      catch (Exception ex) {
        Console.Error.WriteLine(ex);
      }
    }

    /// <summary>
    /// Handles button/menu item click event
    /// </summary>
    protected override void a(object sender, EventArgs args) {
      vc22_w.a(this);
    }

    private void OnEditorEvent(object sender, EventArgs args) {
    }

    /// <summary>
    /// Updates the checked state of the tool's buttons and menu items when the active tool changes
    /// </summary>
    private void OnActiveToolChanged(object sender, EventArgs args) {
      try {
        foreach (V.Forms.vc22_a furnButton in base.a)
          furnButton.b(vc22_w.h() == this);

        foreach (V.Forms.vc22_o furnMenuItem in base.b)
          furnMenuItem.Checked = vc22_w.h() == this;
      }
      catch (Exception ex) {
        Console.Error.WriteLine(ex);
      }

      // Outside the try, so it runs even when updating the buttons fails.
      vc22_w.d();
    }

    private void OnEditorReloaded(object sender, EventArgs args) {
      // Lines are rebuilt only while this tool is the one vc22_w.h() returns.
      if (vc22_w.h() == this)
        this.RefreshView(true);
    }
  }
}
