/*
 * A track object built from a chain of points, with four steering parameters and an optional lead
 * target, is kept in a track module reached through static vc22_n calls keyed by the integer id in
 * sm. The object stores almost no data itself: each property getter reads the module and each
 * setter writes to it. When a target is set, a setter first calls sim_EvalStop and finishes by
 * calling vc22_w.a with that target's id. The nested classes jk, jl, jm and jn are undo entries
 * that swap or replay the target, the parameters, and point inserts and removals. For XML loading,
 * parameter and target values are staged in xml* fields and written to the module only when ac
 * runs.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using V.Lang;
using V.Forms;
using V.Core.UndoRedo;
using V.Core.Utils;
using V.Core.Utils.ComponentModel;

namespace V.Core
{
  /// <summary>
  /// DrawTrack class
  /// </summary>
  [XmlTypeAttribute("DrawTrack")]
  [TypeConverterAttribute(typeof(V.Core.Utils.ComponentModel.vc22_c))]
  public class vc22_h : vc22_b
  {
    /// <summary>
    /// DrawTrack XML element class
    /// </summary>
    [XmlTypeAttribute("TrackPoint")]
    [TypeConverterAttribute(typeof(V.Core.Utils.ComponentModel.vc22_c))]
    public class jj
    {
      /// <summary>
      /// x position [m]
      /// </summary>
      [XmlAttributeAttribute("x")]
      public double x = 0.0;
      /// <summary>
      /// y position [m]
      /// </summary>
      [XmlAttributeAttribute("y")]
      public double y = 0.0;

      /// <summary>
      /// constructor
      /// </summary>
      public jj()
      {
      }

      /// <summary>
      /// constructor
      /// </summary>
      /// <param name="id">track id</param>
      /// <param name="index">track point index</param>
      public jj(int id, int index)
      {
        // Fills x and y from the module's stored point at this index. The XMLtrackPoints getter
        // builds one such element for each index from 0 up to the point count.
        vc22_n.trackm_GetPoint(id, index, out x, out y);
      }

      /// <summary>
      /// set point position
      /// </summary>
      /// <param name="id">track id</param>
      /// <param name="index">track point index</param>
      public void a(int id, int index)
      {
        // Writes this element's coordinates back to the module at the given index. The
        // XMLtrackPoints setter calls this with indices 0, 1, 2 and so on, in array order.
        vc22_n.trackm_SetPoint(id, index, x, y);
      }
    }

    /// <summary>
    /// DrawTrack undo/redo action class
    /// </summary>
    public class jk : V.Core.UndoRedo.vc22_b
    {
      /// <summary>
      /// track
      /// </summary>
      private vc22_h track = null;
      /// <summary>
      /// target
      /// </summary>
      private V.Core.vc22_t previousTarget = null;

      /// <summary>
      /// constructor
      /// </summary>
      /// <param name="track">DrawTrack instance</param>
      public jk(vc22_h track)
      {
        // The entry must be built before the trace body changes, so that previousTarget holds the
        // old target. The target setter and the context menu both create it ahead of any change.
        this.track = track;
        this.previousTarget = this.track.target;
      }

      /// <summary>
      /// IDisposable.Dispose implementation
      /// </summary>
      public void Dispose()
      {
        this.track = null;
        this.previousTarget = null;
      }

      /// <summary>
      /// undo item name getter
      /// </summary>
      public string b()
      {
        return V.Lang.vc22_b.a().a("setparams", "set params");
      }

      /// <summary>
      /// undo item name
      /// </summary>
      string V.Core.UndoRedo.vc22_b.a()
      {
        return this.b();
      }

      /// <summary>
      /// undo/redo implementation
      /// </summary>
      /// <param name="undoing">actual action</param>
      public void a(bool undoing)
      {
        // The undoing flag is not read, because one swap serves both directions. After an undo,
        // previousTarget holds the target that was just replaced, so the next call (a redo)
        // restores it. Assigning track.target runs the full target setter, including its event
        // rewiring and its evaluation calls.
        Core.vc22_t current = this.track.target;
        this.track.target = this.previousTarget;
        this.previousTarget = current;
      }
    }

    /// <summary>
    /// DrawTrack undo/redo action class
    /// </summary>
    public class jl : V.Core.UndoRedo.vc22_b
    {
      /// <summary>
      /// track
      /// </summary>
      private vc22_h track = null;
      /// <summary>
      /// max. steering angle [deg]
      /// </summary>
      private double maxAngle = V.Core.Utils.vc22_h.f(25.0);
      /// <summary>
      /// max. steering angle velocity [deg/s]
      /// </summary>
      private double maxAngleVelocity = V.Core.Utils.vc22_h.f(40.0);
      /// <summary>
      /// steering look ahead time [s]
      /// </summary>
      private double prediction = 0.5;
      /// <summary>
      /// track offset [m]
      /// </summary>
      private double offset = 0.0;

      /// <summary>
      /// constructor
      /// </summary>
      /// <param name="track">DrawTrack instance</param>
      public jl(vc22_h track)
      {
        this.track = track;
        // Takes a snapshot of all four parameters as they stand at construction. The out arguments
        // overwrite the field initializers, so those defaults matter only if this call does not
        // assign them. Setters create this entry before trackm_SetParams, so the snapshot holds
        // the values from before the edit.
        vc22_n.trackm_GetParams(track.id, out this.maxAngle, out this.maxAngleVelocity, out this.prediction, out this.offset);
      }

      /// <summary>
      /// IDisposable.Dispose implementation
      /// </summary>
      public void Dispose()
      {
        this.track = null;
      }

      /// <summary>
      /// undo item name getter
      /// </summary>
      public string b()
      {
        return V.Lang.vc22_b.a().a("setparams", "set params");
      }

      /// <summary>
      /// undo item name
      /// </summary>
      string V.Core.UndoRedo.vc22_b.a()
      {
        return this.b();
      }

      /// <summary>
      /// undo/redo implementation
      /// </summary>
      /// <param name="undoing">actual action</param>
      public void a(bool undoing)
      {
        // These starting values are replaced by the out arguments of trackm_GetParams below. They
        // only satisfy definite assignment.
        double currentAngle = V.Core.Utils.vc22_h.f(25.0);
        double currentVelocity = V.Core.Utils.vc22_h.f(40.0);
        double currentPrediction = 0.5;
        double currentOffset = 0.0;
        // Evaluation is stopped only when the track follows a target, which matches the vc22_w.a
        // call made at the end under the same condition.
        if (this.track.target != null)
          vc22_n.sim_EvalStop();
        // Reads the live values first, then writes the snapshot, then keeps the live values as the
        // new snapshot. Repeated calls therefore toggle between the two parameter sets, and one
        // method serves both undo and redo.
        vc22_n.trackm_GetParams(this.track.id, out currentAngle, out currentVelocity, out currentPrediction, out currentOffset);
        vc22_n.trackm_SetParams(this.track.id, this.maxAngle, this.maxAngleVelocity, this.prediction, this.offset);
        this.maxAngle = currentAngle;
        this.maxAngleVelocity = currentVelocity;
        this.prediction = currentPrediction;
        this.offset = currentOffset;
        // With no target, nothing follows the parameter swap. With a target, vc22_w.a is called
        // with 0.0 and the target's id.
        if (this.track.target != null)
          vc22_w.a(0.0, this.track.target.id, false, -1L);
      }
    }

    /// <summary>
    /// DrawTrack undo/redo action class
    /// </summary>
    public class jm : V.Core.UndoRedo.vc22_b
    {
      /// <summary>
      /// track
      /// </summary>
      private vc22_h track = null;
      /// <summary>
      /// point index
      /// </summary>
      private int index = 1;
      /// <summary>
      /// x position
      /// </summary>
      private double x = 0.0;
      /// <summary>
      /// y position
      /// </summary>
      private double y = 0.0;

      /// <summary>
      /// constructor
      /// </summary>
      /// <param name="track">DrawTrack instance</param>
      /// <param name="index">point index</param>
      /// <param name="x">x position</param>
      /// <param name="y">y position</param>
      public jm(vc22_h track, int index, double x, double y)
      {
        // Stores the insert index and world position given by OnInsertPointClick, which passes sn
        // and the coordinates of the right-click location.
        this.track = track;
        this.index = index;
        this.x = x;
        this.y = y;
      }

      /// <summary>
      /// IDisposable.Dispose implementation
      /// </summary>
      public void Dispose()
      {
        this.track = null;
      }

      /// <summary>
      /// undo item name getter
      /// </summary>
      public string b()
      {
        return V.Lang.vc22_b.a().a("setpos", "set position");
      }

      /// <summary>
      /// undo item name
      /// </summary>
      string V.Core.UndoRedo.vc22_b.a()
      {
        return this.b();
      }

      /// <summary>
      /// undo/redo implementation
      /// </summary>
      /// <param name="undoing">actual action</param>
      public void a(bool undoing)
      {
        if (this.track.target != null)
          vc22_n.sim_EvalStop();
        // Undo removes index + 1 and redo inserts at index. For example, with index 2, redo
        // inserts a point at index 2 and undo removes the point at index 3.
        if (undoing)
          vc22_n.trackm_RemovePoint(this.track.id, this.index + 1);
        else
          vc22_n.trackm_InsertPoint(this.track.id, this.index, this.x, this.y);
        // With a target, vc22_w.a is called for that target. Without one, gl is called instead, as
        // in the other point edits.
        if (this.track.target != null)
          vc22_w.a(0.0, this.track.target.id, false, -1L);
        else
          this.track.gl();
      }
    }

    /// <summary>
    /// DrawTrack undo/redo action class
    /// </summary>
    public class jn : V.Core.UndoRedo.vc22_b
    {
      /// <summary>
      /// track
      /// </summary>
      private vc22_h track = null;
      /// <summary>
      /// point index
      /// </summary>
      private int index = 1;
      /// <summary>
      /// x position
      /// </summary>
      private double x = 0.0;
      /// <summary>
      /// y position
      /// </summary>
      private double y = 0.0;

      /// <summary>
      /// constructor
      /// </summary>
      /// <param name="track">DrawTrack instance</param>
      /// <param name="index">point index</param>
      /// <param name="x">x position</param>
      /// <param name="y">y position</param>
      public jn(vc22_h track, int index, double x, double y)
      {
        // OnRemovePointClick passes sn as the index, and the coordinates it read from the point at
        // sn - 1.
        this.track = track;
        this.index = index;
        this.x = x;
        this.y = y;
      }

      /// <summary>
      /// IDisposable.Dispose implementation
      /// </summary>
      public void Dispose()
      {
        this.track = null;
      }

      /// <summary>
      /// undo item name getter
      /// </summary>
      public string b()
      {
        return V.Lang.vc22_b.a().a("setpos", "set position");
      }

      /// <summary>
      /// undo item name
      /// </summary>
      string V.Core.UndoRedo.vc22_b.a()
      {
        return this.b();
      }

      /// <summary>
      /// undo/redo implementation
      /// </summary>
      /// <param name="undoing">actual action</param>
      public void a(bool undoing)
      {
        if (this.track.target != null)
          vc22_n.sim_EvalStop();
        // Redo removes index, and undo inserts the stored point at index - 1. For example, with sn
        // = 3, redo removes point 3 and undo inserts the recorded coordinates at index 2.
        if (!undoing)
          vc22_n.trackm_RemovePoint(this.track.id, this.index);
        else
          vc22_n.trackm_InsertPoint(this.track.id, this.index - 1, this.x, this.y);
        if (this.track.target != null)
          vc22_w.a(0.0, this.track.target.id, false, -1L);
        else
          this.track.gl();
      }
    }

    /// <summary>
    /// id
    /// </summary>
    protected int sm = -1;
    /// <summary>
    /// handle index
    /// </summary>
    protected int sn = -1;
    /// <summary>
    /// position
    /// </summary>
    protected vc22_p so = vc22_p.a();
    /// <summary>
    /// lead target id
    /// </summary>
    private int xmlTarget = -1;
    /// <summary>
    /// max. steering angle [deg]
    /// </summary>
    private double xmlMaxAngle = V.Core.Utils.vc22_h.f(25.0);
    /// <summary>
    /// max. steering angle velocity [deg/s]
    /// </summary>
    private double xmlMaxAngleVelocity = V.Core.Utils.vc22_h.f(40.0);
    /// <summary>
    /// steering look ahead time [s]
    /// </summary>
    private double xmlPrediction = 0.5;
    /// <summary>
    /// track offset [m]
    /// </summary>
    private double xmlOffset = 0.0;

    /// <summary>
    /// constructor
    /// </summary>
    public vc22_h()
    {
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="document">Document instance</param>
    public vc22_h(V.Core.vc22_c document)
    {
      // The argument is checked before trackm_AddTrack, so a null document does not add a track to
      // the module.
      if (document == null)
        throw new ArgumentNullException("document", "document argument in DrawTrack constructor is null");
      // The returned id goes into sm, which every later module call uses. The parameterless
      // constructor leaves sm at -1 until the XMLid setter assigns it.
      this.sm = vc22_n.trackm_AddTrack(-1, 1);
      this.document = document;
      // The gp undo entry is recorded only while holdGlobal.holding is true, and after sm is
      // valid.
      if (Core.UndoRedo.vc22_a.holdGlobal.holding)
        Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gp(this));
      this.gl();
    }

    /// <summary>
    /// Recycle implementation
    /// </summary>
    public override void bi()
    {
      // Clearing target comes before document is set to null, because the target getter resolves
      // the id through this.document.
      this.gl();
      this.go();
      this.target = null;
      if (Core.UndoRedo.vc22_a.holdGlobal.holding)
        Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gq(this));
      // Assigning null goes through the document setter, which calls trackm_Disable for this
      // track.
      this.document = null;
      this.gk();
    }

    /// <summary>
    /// Dispose override
    /// </summary>
    public override void a(V.Core.vc22_c document)
    {
      // Evaluation is stopped before the track is removed from the module. vc22_w.a is then called
      // with sim_GetMaxTime() and -1 instead of a target id.
      vc22_n.sim_EvalStop();
      vc22_n.trackm_RemoveTrack(this.sm);
      vc22_w.a(vc22_n.sim_GetMaxTime(), -1, false, -1L);
      Trace.WriteLine(this.GetType(), "destruct trackm");
    }

    /// <summary>
    /// id getter
    /// </summary>
    [XmlIgnore]
    [BrowsableAttribute(false)]
    public int id
    {
      get
      {
        // This is the module key for the track, and it is also written to XML as the id attribute.
        return this.sm;
      }
    }

    /// <summary>
    /// render priority getter
    /// </summary>
    [XmlIgnore]
    [BrowsableAttribute(false)]
    public override int priority
    {
      get
      {
        // The offset keeps track priorities apart. For example, id 3 gives 9003 and id 4 gives
        // 9004.
        return 9000 + this.sm;
      }
    }

    /// <summary>
    /// Document setter
    /// </summary>
    [BrowsableAttribute(false)]
    [XmlIgnore]
    public override vc22_c document
    {
      get
      {
        return base.document;
      }
      set
      {
        // Returning early on an unchanged value avoids repeated enable or disable calls.
        if (base.document == value)
          return;
        // A track without a document is disabled in the module, and attaching a document enables
        // it again.
        if (value == null)
          vc22_n.trackm_Disable(this.sm);
        else
          vc22_n.trackm_Enable(this.sm);
        base.document = value;
      }
    }

    /// <summary>
    /// selected setter
    /// </summary>
    [XmlIgnore]
    [BrowsableAttribute(false)]
    public override bool selected
    {
      get
      {
        // The module reports selection as an integer, and any nonzero value counts as selected.
        return !(vc22_n.trackm_IsSelected(this.sm) == 0);
      }
      set
      {
        // An unchanged value returns before any undo entry is recorded.
        if (this.selected == value)
          return;
        this.gi();
        this.gl();
        // The gt entry is recorded before trackm_Select or trackm_Deselect changes the state.
        if (Core.UndoRedo.vc22_a.holdGlobal.holding)
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gt(this));
        if (value)
          vc22_n.trackm_Select(this.sm);
        else
          vc22_n.trackm_Deselect(this.sm);
        this.gl();
        this.gh();
      }
    }

    /// <summary>
    /// lead target
    /// </summary>
    [BrowsableAttribute(false)]
    [XmlIgnore]
    public vc22_t target
    {
      get
      {
        // The target is not stored in this object. Each read takes the trace body id from the
        // module and resolves it with document.l, so this.document must not be null here.
        return this.document.l(vc22_n.trackm_GetTraceBody(this.sm));
      }
      set
      {
        // An equal target returns at once, so no undo entry is recorded and evaluation is not
        // restarted.
        if (this.target == value)
          return;
        this.gg();
        vc22_ac.a();
        // The jk entry is built here, while the trace body still holds the old target, so it
        // captures that target.
        if (Core.UndoRedo.vc22_a.holdGlobal.holding)
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_h.jk(this));
        // The old id is saved before trackm_SetTraceBody, because this.target reads the module and
        // changes with it.
        int previousId = vc22_n.trackm_GetTraceBody(this.sm);
        // This block works on the old target, because the trace body has not been updated yet. The
        // three handlers are passed to its w, i and f.
        if (this.target != null)
        {
          this.target.w(new EventHandler(this.OnTargetRemoved));
          this.target.i(new EventHandler(this.OnTargetHighlighted));
          this.target.f(new EventHandler(this.OnTargetDataChanged));
        }
        // Evaluation is stopped before the trace body is changed. A null value is stored as -1.
        vc22_n.sim_EvalStop();
        vc22_n.trackm_SetTraceBody(this.sm, value != null ? value.id : -1);
        // Now this.target resolves to the new target, which receives the same three handlers
        // through p, r and n.
        if (this.target != null)
        {
          this.target.p(new EventHandler(this.OnTargetRemoved));
          this.target.r(new EventHandler(this.OnTargetHighlighted));
          this.target.n(new EventHandler(this.OnTargetDataChanged));
        }
        this.gj();
        // vc22_w.a is called for the previous target id, then for the new one. The third argument
        // is true only when the change comes from neither an undo nor a redo.
        if (previousId > -1)
          vc22_w.a(0.0, previousId, !Core.UndoRedo.vc22_a.holdGlobal.undoing && !Core.UndoRedo.vc22_a.holdGlobal.redoing, -1L);
        if (value != null)
          vc22_w.a(0.0, value.id, !Core.UndoRedo.vc22_a.holdGlobal.undoing && !Core.UndoRedo.vc22_a.holdGlobal.redoing, -1L);
      }
    }

    /// <summary>
    /// target name getter
    /// </summary>
    [XmlIgnore]
    [MergablePropertyAttribute(true)]
    [Editor(typeof(V.Core.Utils.vc22_y), typeof(UITypeEditor))]
    [Category("Data")]
    [V.Lang.vc22_c("target", "target", "Data")]
    [BrowsableAttribute(true)]
    public string targetName
    {
      get
      {
        // The display text is "number: name". For example, number 4 and name "Car" give "4: Car".
        Core.vc22_t vc22_t = this.target;
        if (vc22_t == null)
          return string.Empty;
        else
          return string.Format("{0}: {1}", vc22_t.number, vc22_t.name);
      }
      set
      {
        // The first object in dynaObjects whose formatted text equals value becomes the target. If
        // none matches, including for an empty string, the target is cleared.
        foreach (Core.vc22_t vc22_t in this.document.dynaObjects)
        {
          if (string.Format("{0}: {1}", vc22_t.number, vc22_t.name) == value)
          {
            this.target = vc22_t;
            return;
          }
        }
        this.target = null;
      }
    }

    /// <summary>
    /// maxAngle setter
    /// </summary>
    [BrowsableAttribute(true)]
    [MergablePropertyAttribute(true)]
    [V.Lang.vc22_c("trackmaxangle", "max. steering angle [deg]", "Data")]
    [Category("Data")]
    [Editor(typeof(Core.Utils.vc22_s), typeof(UITypeEditor))]
    [V.Core.Utils.vc22_n(0.0, 90.0)]
    [XmlIgnore]
    public double maxAngle
    {
      get
      {
        // All four parameters come back in one call, and only the angle is returned, after passing
        // through vc22_h.g.
        double angle = V.Core.Utils.vc22_h.f(25.0);
        V.Core.Utils.vc22_h.f(40.0);
        double velocity = 0.0;
        double lookAhead = 0.0;
        double trackOffset = 0.0;
        vc22_n.trackm_GetParams(this.sm, out angle, out velocity, out lookAhead, out trackOffset);
        return V.Core.Utils.vc22_h.g(angle);
      }
      set
      {
        // The setter continues only if document.vl is true or V.Forms.vc22_w.a().t() returns true.
        // Otherwise the assignment is ignored.
        if (!this.document.vl && !V.Forms.vc22_w.a().t())
          return;
        // The value is passed through vc22_h.b with bounds 0 and 90, matching the vc22_n attribute
        // on this property.
        double clamped = Core.Utils.vc22_h.b(value, 0.0, 90.0);
        // This compares against the getter's output. An unchanged value records no undo entry and
        // makes no module call.
        if (this.maxAngle == clamped)
          return;
        this.gg();
        if (this.target != null)
          vc22_ac.a();
        // The jl entry is created before trackm_SetParams, so its snapshot holds the parameters
        // from before this edit.
        if (Core.UndoRedo.vc22_a.holdGlobal.holding)
        {
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_h.jl(this));
        }
        V.Core.Utils.vc22_h.f(25.0);
        double velocity = V.Core.Utils.vc22_h.f(40.0);
        double lookAhead = 0.5;
        double trackOffset = 0.0;
        if (this.target != null)
          vc22_n.sim_EvalStop();
        int trackId = this.sm;
        double angle = 0.0;
        // All four current values are read and written back, with only the angle replaced. This is
        // how the other three values are kept.
        vc22_n.trackm_GetParams(trackId, out angle, out velocity, out lookAhead, out trackOffset);
        // The new angle is stored through vc22_h.f, and the getter passes the stored value through
        // vc22_h.g. A value written here therefore reads back through that pair of calls.
        vc22_n.trackm_SetParams(this.sm, Core.Utils.vc22_h.f(clamped), velocity, lookAhead, trackOffset);
        this.gj();
        if (this.target != null)
          vc22_w.a(0.0, this.target.id);
      }
    }

    /// <summary>
    /// maxAngleVelocity setter
    /// </summary>
    [BrowsableAttribute(true)]
    [MergablePropertyAttribute(true)]
    [V.Lang.vc22_c("trackmaxvelocity", "max. steering velocity [deg/s]", "Data")]
    [Category("Data")]
    [Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
    [V.Core.Utils.vc22_n(0.0, 500.0)]
    [XmlIgnore]
    public double maxAngleVelocity
    {
      get
      {
        V.Core.Utils.vc22_h.f(25.0);
        double velocity = V.Core.Utils.vc22_h.f(40.0);
        double angle = 0.0;
        double lookAhead = 0.0;
        double trackOffset = 0.0;
        vc22_n.trackm_GetParams(this.sm, out angle, out velocity, out lookAhead, out trackOffset);
        return V.Core.Utils.vc22_h.g(velocity);
      }
      set
      {
        if (!this.document.vl && !V.Forms.vc22_w.a().t())
          return;
        // The bounds passed to vc22_h.b here are 0 and 10000. The vc22_n attribute and the
        // context-menu slider use 0 to 500.
        double clamped = Core.Utils.vc22_h.b(value, 0.0, 10000.0);
        if (this.maxAngleVelocity == clamped)
          return;
        this.gg();
        if (this.target != null)
          vc22_ac.a();
        if (Core.UndoRedo.vc22_a.holdGlobal.holding)
        {
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_h.jl(this));
        }
        double angle = V.Core.Utils.vc22_h.f(25.0);
        V.Core.Utils.vc22_h.f(40.0);
        double lookAhead = 0.5;
        double trackOffset = 0.0;
        if (this.target != null)
          vc22_n.sim_EvalStop();
        int trackId = this.sm;
        double velocity = 0.0;
        vc22_n.trackm_GetParams(trackId, out angle, out velocity, out lookAhead, out trackOffset);
        // Only the velocity slot is replaced, and like the angle it is stored through vc22_h.f.
        vc22_n.trackm_SetParams(this.sm, angle, Core.Utils.vc22_h.f(clamped), lookAhead, trackOffset);
        this.gj();
        if (this.target != null)
          vc22_w.a(0.0, this.target.id);
      }
    }

    /// <summary>
    /// prediction setter
    /// </summary>
    [BrowsableAttribute(true)]
    [Category("Data")]
    [MergablePropertyAttribute(true)]
    [Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
    [V.Lang.vc22_c("trackprediction", "look ahead duration [s]", "Data")]
    [V.Core.Utils.vc22_n(0.0, 30.0)]
    [XmlIgnore]
    public double prediction
    {
      get
      {
        V.Core.Utils.vc22_h.f(25.0);
        V.Core.Utils.vc22_h.f(40.0);
        double lookAhead = 0.5;
        int trackId = this.sm;
        double angle = 0.0;
        double velocity = 0.0;
        double trackOffset = 0.0;
        vc22_n.trackm_GetParams(trackId, out angle, out velocity, out lookAhead, out trackOffset);
        return lookAhead;
      }
      set
      {
        if (!this.document.vl && !V.Forms.vc22_w.a().t())
          return;
        // The look-ahead value is bounded to 0 to 30 and is stored without passing through
        // vc22_h.f.
        double clamped = Core.Utils.vc22_h.b(value, 0.0, 30.0);
        if (this.prediction == clamped)
          return;
        this.gg();
        if (this.target != null)
          vc22_ac.a();
        if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
          V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_h.jl(this));
        double angle = V.Core.Utils.vc22_h.f(25.0);
        double velocity = V.Core.Utils.vc22_h.f(40.0);
        double trackOffset = 0.0;
        if (this.target != null)
          vc22_n.sim_EvalStop();
        int trackId = this.sm;
        double lookAhead = 0.0;
        vc22_n.trackm_GetParams(trackId, out angle, out velocity, out lookAhead, out trackOffset);
        // The three other parameters are written back unchanged from the read just above.
        vc22_n.trackm_SetParams(this.sm, angle, velocity, clamped, trackOffset);
        this.gj();
        if (this.target != null)
          vc22_w.a(0.0, this.target.id);
      }
    }

    /// <summary>
    /// offset setter
    /// </summary>
    [BrowsableAttribute(true)]
    [MergablePropertyAttribute(true)]
    [Category("Data")]
    [Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
    [V.Lang.vc22_c("trackoffset", "offset [m]", "Data")]
    [V.Core.Utils.vc22_n(-5.0, 5.0)]
    [XmlIgnore]
    public double offset
    {
      get
      {
        V.Core.Utils.vc22_h.f(25.0);
        V.Core.Utils.vc22_h.f(40.0);
        double trackOffset = 0.0;
        int trackId = this.sm;
        double angle = 0.0;
        double velocity = 0.0;
        double lookAhead = 0.0;
        vc22_n.trackm_GetParams(trackId, out angle, out velocity, out lookAhead, out trackOffset);
        return trackOffset;
      }
      set
      {
        if (!this.document.vl && !V.Forms.vc22_w.a().t())
          return;
        // The bounds passed to vc22_h.b here are -10 and 10. The vc22_n attribute and the menu
        // slider use -5 to 5.
        double clamped = Core.Utils.vc22_h.b(value, -10.0, 10.0);
        if (this.offset == clamped)
          return;
        this.gg();
        if (this.target != null)
          vc22_ac.a();
        if (Core.UndoRedo.vc22_a.holdGlobal.holding)
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_h.jl(this));
        double angle = V.Core.Utils.vc22_h.f(25.0);
        double velocity = V.Core.Utils.vc22_h.f(40.0);
        double lookAhead = 0.5;
        if (this.target != null)
          vc22_n.sim_EvalStop();
        int trackId = this.sm;
        double trackOffset = 0.0;
        vc22_n.trackm_GetParams(trackId, out angle, out velocity, out lookAhead, out trackOffset);
        // The offset is stored as given, like the look-ahead value, with no call to vc22_h.f.
        vc22_n.trackm_SetParams(this.sm, angle, velocity, lookAhead, clamped);
        this.gj();
        if (this.target != null)
          vc22_w.a(0.0, this.target.id);
      }
    }

    /// <summary>
    /// label text of a handle
    /// </summary>
    public override string a(double x, double y, int handle, bool extended)
    {
      // Any exception from the module is ignored, and control falls through to the base label.
      try
      {
        int count = vc22_n.trackm_GetPointCount(this.sm);
        // Only point handles 1 through the point count get a coordinate label. Handle 0 and any
        // out-of-range index use the base text.
        if (handle >= 1 && handle <= count)
        {
          double posX = 0.0;
          double posY = 0.0;
          vc22_n.trackm_GetHandlePosition(this.sm, handle, out posX, out posY);
          // Coordinates are shown relative to the document's vbm_x and vbm_y, with two decimals.
          // For example, a handle at x 12.5 with vbm_x 2.0 shows "x: 10.50 m".
          return string.Format("x: {0} m; y: {1} m", (posX - this.document.vbm_x).ToString("f2"), (posY - this.document.vbm_y).ToString("f2"));
        }
      }
      catch (Exception)
      {
      }
      return base.a(x, y, handle, extended);
    }

    /// <summary>
    /// handle cursor
    /// </summary>
    public override Cursor b(int handle)
    {
      // Handle 0 gets the NoMove2D cursor, and every other handle gets SizeAll.
      if (handle != 0)
        return Cursors.SizeAll;
      return Cursors.NoMove2D;
    }

    /// <summary>
    /// handle position
    /// </summary>
    public override PointF c(int handle)
    {
      double posX = 0.0;
      double posY = 0.0;
      // The module position is narrowed from double to float for the PointF.
      vc22_n.trackm_GetHandlePosition(this.sm, handle, out posX, out posY);
      return new PointF((float) posX, (float) posY);
    }

    /// <summary>
    /// move handle
    /// </summary>
    public override void a(int handle, System.Drawing.PointF position, bool snap)
    {
      int count = vc22_n.trackm_GetPointCount(this.sm);
      // The accepted range is 0 to count inclusive, so handle 0 can also be moved. Any other value
      // is ignored.
      if (handle >= 0 && handle <= count)
      {
        // Comparing with the current position avoids recording an undo entry when the handle has
        // not moved.
        if (this.c(handle) == position)
          return;
        if (this.target != null)
          vc22_ac.a();
        // The gs entry for this handle is recorded before trackm_SetHandlePosition moves it. The
        // snap flag is sent as 1 or 0.
        if (Core.UndoRedo.vc22_a.holdGlobal.holding)
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gs(this, handle));
        this.gf();
        if (this.target != null)
        {
          vc22_n.sim_EvalStop();
          vc22_n.trackm_SetHandlePosition(this.sm, handle, position.X, position.Y, snap ? 1 : 0);
          // As in the target setter, the third argument is true only outside undo and redo.
          vc22_w.a(0.0, this.target.id, !Core.UndoRedo.vc22_a.holdGlobal.undoing && !Core.UndoRedo.vc22_a.holdGlobal.redoing, -1L);
        }
        else
        {
          vc22_n.trackm_SetHandlePosition(this.sm, handle, position.X, position.Y, snap ? 1 : 0);
          this.gl();
        }
        this.ge();
      }
    }

    /// <summary>
    /// hit test against a rectangle
    /// </summary>
    public override bool a(RectangleF rect)
    {
      // Both hit tests are handled by vc22_w.b with this track's id.
      return vc22_w.b(rect, this.sm);
    }

    /// <summary>
    /// hit test against a point
    /// </summary>
    public override int a(double x, double y)
    {
      return vc22_w.b(x, y, this.sm, false);
    }

    /// <summary>
    /// target removed event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="args">event args</param>
    private void OnTargetRemoved(object sender, EventArgs args)
    {
      // Clearing the target runs the target setter, which hands the handlers back to the removed
      // target and records a jk entry when holding.
      this.target = null;
    }

    /// <summary>
    /// target hilighted event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="args">event args</param>
    private void OnTargetHighlighted(object sender, EventArgs args)
    {
      this.gg();
    }
    
    /// <summary>
    /// target data changed event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="args">event args</param>
    private void OnTargetDataChanged(object sender, EventArgs args)
    {
      this.gj();
    }

    /// <summary>
    /// iSelectable.j implementation
    /// </summary>
    public override bool j()
    {
      return true;
    }

    /// <summary>
    /// iSelectable.a implementation
    /// </summary>
    protected override object a(V.Forms.vc22_q menu, PointF location)
    {
      try
      {
        double worldX = 0.0;
        double worldY = 0.0;
        // The click location is converted to world coordinates and saved in so, and the handle
        // under the click is saved in sn. OnInsertPointClick and OnRemovePointClick read these two
        // fields later.
        vc22_w.a((double) location.X, (double) location.Y, out worldX, out worldY, true);
        this.so = new vc22_p(worldX, worldY);
        this.sn = vc22_w.b((double) location.X, (double) location.Y, this.sm, true);
        // The first button shows the current target's text, or "---" when there is none. Clicking
        // it cycles through the targets.
        V.Forms.vc22_a targetButton = menu.a(this.target != null ? this.targetName : "---", null, "");
        if (targetButton != null)
          targetButton.Click += new System.EventHandler(this.OnTargetButtonClick);
        V.Forms.vc22_a insertButton = menu.a(V.Lang.vc22_b.a().a("trackinsertpt", "insert point"), null, "");
        if (insertButton != null)
          insertButton.Click += new EventHandler(this.OnInsertPointClick);
        // Remove point is offered only for a handle above 1 and only when the track has more than
        // two points, so removal leaves at least two.
        if (this.sn > 1 && vc22_n.trackm_GetPointCount(this.sm) > 2)
        {
          V.Forms.vc22_a removeButton = menu.a(V.Lang.vc22_b.a().a("trackremovept", "remove point"), null, "");
          if (removeButton != null)
            removeButton.Click += new System.EventHandler(this.OnRemovePointClick);
        }
        // These sliders edit the four properties by name. Their ranges match the vc22_n attributes
        // on maxAngle, prediction and offset.
        menu.a(this, "maxAngle", 0.0, 90.0, 1.0, V.Lang.vc22_b.a().a("trackmaxangle", "max. steering angle"), V.Lang.vc22_b.a().a("deg", "deg"));
        menu.a(this, "maxAngleVelocity", 0.0, 500.0, 1.0, V.Lang.vc22_b.a().a("trackmaxvelocity", "max. steering velocity"), V.Lang.vc22_b.a().a("deg/s", "deg/s"));
        menu.a(this, "prediction", 0.0, 30.0, 0.1, V.Lang.vc22_b.a().a("trackprediction", "look ahead duration"), V.Lang.vc22_b.a().a("sec", "s"));
        menu.a(this, "offset", -5.0, 5.0, 0.1, V.Lang.vc22_b.a().a("trackoffset", "offset"), V.Lang.vc22_b.a().a("metre", "m"));
        vc22_ac.a();
        // Target and parameter snapshots are recorded when the menu opens, before any menu edit
        // changes them.
        if (Core.UndoRedo.vc22_a.holdGlobal.holding)
        {
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_h.jk(this));
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_h.jl(this));
        }
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e);
      }
      // menu.g() is returned even if building the menu threw, after the error is written to the
      // console.
      return menu.g();
    }

    /// <summary>
    /// iSelectable.a implementation
    /// </summary>
    protected override void a(object sender, V.Forms.vc22_i item)
    {
      vc22_w.c();
      this.document.de();
    }

    /// <summary>
    /// target property dialog button click event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="args">event args</param>
    private void OnTargetButtonClick(object sender, EventArgs args)
    {
      this.gg();
      try
      {
        // The handler acts only when the sender is a Button, because it writes the new target text
        // back to that button.
        Button button = sender as Button;
        if (button != null)
        {
          // Candidates are the objects of type vc22_r that document.a returns. A null array leaves
          // the target unchanged.
          vc22_b[] candidates = this.document.a(typeof (V.Core.vc22_r));
          if (candidates != null)
          {
            if (this.target != null)
            {
              // Each click moves to the next candidate. For example, with [A, B, C], B moves to C,
              // C moves to null, and null then moves to A.
              for (int i = 0; i < candidates.Length; ++i)
              {
                if (this.target == candidates[i])
                {
                  // An entry that is not a vc22_t becomes null through the as cast, which clears
                  // the target.
                  this.target = i < candidates.Length - 1 ? candidates[i + 1] as V.Core.vc22_t : null;
                  break;
                }
              }
            }
            else if (candidates.Length > 0)
              this.target = candidates[0] as V.Core.vc22_t;
          }
          button.Text = this.target != null ? this.targetName : "---";
          this.document.de();
        }
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e);
      }
      this.gj();
    }

    /// <summary>
    /// sub-menu insert point event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="args">event args</param>
    private void OnInsertPointClick(object sender, EventArgs args)
    {
      // A handle index below 1 means no usable handle was under the right-click, so nothing is
      // inserted.
      if (this.sn < 1)
        return;
      // The insert runs between holdGlobal.p and holdGlobal.q. q is reached even when the module
      // call throws, because the exception is caught inside.
      Core.UndoRedo.vc22_a.holdGlobal.p();
      this.gg();
      try
      {
        if (Core.UndoRedo.vc22_a.holdGlobal.holding)
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_h.jm(this, this.sn, this.so.x, this.so.y));
        if (this.target != null)
        {
          vc22_n.sim_EvalStop();
          // The new point goes in at index sn, using the world position saved when the menu
          // opened.
          vc22_n.trackm_InsertPoint(this.sm, this.sn, this.so.x, this.so.y);
          vc22_w.a(0.0, this.target.id);
        }
        else
        {
          vc22_n.trackm_InsertPoint(this.sm, this.sn, this.so.x, this.so.y);
          this.gl();
        }
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e);
      }
      this.gj();
      Core.UndoRedo.vc22_a.holdGlobal.q();
      // If the current object from V.Forms.vc22_w.a().f() is a vc22_q, its e() is called after the
      // edit.
      if (V.Forms.vc22_w.a().f() is V.Forms.vc22_q)
        (V.Forms.vc22_w.a().f() as V.Forms.vc22_q).e();
    }

    /// <summary>
    /// sub-menu remove point event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="args">event args</param>
    private void OnRemovePointClick(object sender, EventArgs args)
    {
      if (this.sn < 1)
        return;
      Core.UndoRedo.vc22_a.holdGlobal.p();
      this.gg();
      try
      {
        if (Core.UndoRedo.vc22_a.holdGlobal.holding)
        {
          double pointX = 0.0;
          double pointY = 0.0;
          // The coordinates recorded for undo come from the point at sn - 1, while the removal
          // below targets sn.
          vc22_n.trackm_GetPoint(this.sm, this.sn - 1, out pointX, out pointY);
          Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_h.jn(this, this.sn, pointX, pointY));
        }
        if (this.target != null)
        {
          vc22_n.sim_EvalStop();
          // This removes the point at index sn from the module.
          vc22_n.trackm_RemovePoint(this.sm, this.sn);
          vc22_w.a(0.0, this.target.id);
        }
        else
        {
          vc22_n.trackm_RemovePoint(this.sm, this.sn);
          this.gl();
        }
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e);
      }
      this.gj();
      Core.UndoRedo.vc22_a.holdGlobal.q();
      if (V.Forms.vc22_w.a().f() is V.Forms.vc22_q)
        (V.Forms.vc22_w.a().f() as V.Forms.vc22_q).e();
    }

    /// <summary>
    /// aus diesem XML-Dokument lesen
    /// </summary>
    public override void ac()
    {
      // The xml* fields are filled by the XML attribute setters. This call writes them to the
      // module together and then sets the trace body. Angle and velocity were already passed
      // through vc22_h.f when staged.
      vc22_n.trackm_SetParams(this.sm, this.xmlMaxAngle, this.xmlMaxAngleVelocity, this.xmlPrediction, this.xmlOffset);
      // The staged target id is written directly. A missing attribute leaves -1, which means no
      // target.
      vc22_n.trackm_SetTraceBody(this.sm, this.xmlTarget);
    }

    /// <summary>
    /// XML-Attribut id getter
    /// </summary>
    [XmlAttributeAttribute("id")]
    [BrowsableAttribute(false)]
    public int XMLid
    {
      get
      {
        return this.sm;
      }
      set
      {
        // Deserialization adds a track under the id read from XML, using 0 as the second argument
        // where the document constructor uses 1.
        this.sm = vc22_n.trackm_AddTrack(value, 0);
      }
    }

    /// <summary>
    /// XML-Attribut trackPoints getter
    /// </summary>
    [XmlElementAttribute("TrackPoint")]
    [BrowsableAttribute(false)]
    public V.Core.vc22_h.jj[] XMLtrackPoints
    {
      get
      {
        try
        {
          ArrayList points = new ArrayList();
          // The point count is read from the module on every loop pass, and each element reads its
          // own point.
          for (int i = 0; i < vc22_n.trackm_GetPointCount(this.sm); ++i)
            points.Add(new V.Core.vc22_h.jj(this.sm, i));
          return (V.Core.vc22_h.jj[]) points.ToArray(typeof (V.Core.vc22_h.jj));
        }
        catch (Exception e)
        {
          Console.Error.WriteLine(e);
        }
        // Null is returned only after an exception, which is written to the console first.
        return null;
      }
      set
      {
        // A null array leaves the module's points unchanged. Otherwise the points are written in
        // array order, starting at index 0.
        if (value != null)
        {
          int index = 0;
          foreach (V.Core.vc22_h.jj point in value)
            point.a(this.sm, index++);
        }
      }
    }

    /// <summary>
    /// XML-Attribut maxAngle getter
    /// </summary>
    [XmlAttributeAttribute("maxAngle")]
    [BrowsableAttribute(false)]
    public double XMLmaxAngle
    {
      get
      {
        double angle = V.Core.Utils.vc22_h.f(25.0);
        V.Core.Utils.vc22_h.f(40.0);
        double velocity = 0.0;
        double lookAhead = 0.0;
        double trackOffset = 0.0;
        vc22_n.trackm_GetParams(this.sm, out angle, out velocity, out lookAhead, out trackOffset);
        return V.Core.Utils.vc22_h.g(angle);
      }
      set
      {
        // This only stages the value, passed through vc22_h.f. The module is updated later, when
        // ac runs.
        this.xmlMaxAngle = V.Core.Utils.vc22_h.f(value);
      }
    }

    /// <summary>
    /// XML-Attribut maxAngleVelocity getter
    /// </summary>
    [XmlAttributeAttribute("maxAngleVelocity")]
    [BrowsableAttribute(false)]
    public double XMLmaxAngleVelocity
    {
      get
      {
        V.Core.Utils.vc22_h.f(25.0);
        double velocity = V.Core.Utils.vc22_h.f(40.0);
        double angle = 0.0;
        double lookAhead = 0.0;
        double trackOffset = 0.0;
        vc22_n.trackm_GetParams(this.sm, out angle, out velocity, out lookAhead, out trackOffset);
        return V.Core.Utils.vc22_h.g(velocity);
      }
      set
      {
        this.xmlMaxAngleVelocity = V.Core.Utils.vc22_h.f(value);
      }
    }

    /// <summary>
    /// XML-Attribut prediction getter
    /// </summary>
    [BrowsableAttribute(false)]
    [XmlAttributeAttribute("prediction")]
    public double XMLprediction
    {
      get
      {
        V.Core.Utils.vc22_h.f(25.0);
        V.Core.Utils.vc22_h.f(40.0);
        double lookAhead = 0.5;
        int trackId = this.sm;
        double angle = 0.0;
        double velocity = 0.0;
        double trackOffset = 0.0;
        vc22_n.trackm_GetParams(trackId, out angle, out velocity, out lookAhead, out trackOffset);
        return lookAhead;
      }
      set
      {
        // The staged look-ahead value is stored as read and applied in ac.
        this.xmlPrediction = value;
      }
    }

    /// <summary>
    /// XML-Attribut offset getter
    /// </summary>
    [BrowsableAttribute(false)]
    [XmlAttributeAttribute("offset")]
    public double XMLoffset
    {
      get
      {
        V.Core.Utils.vc22_h.f(25.0);
        V.Core.Utils.vc22_h.f(40.0);
        double trackOffset = 0.0;
        int trackId = this.sm;
        double angle = 0.0;
        double velocity = 0.0;
        double lookAhead = 0.0;
        vc22_n.trackm_GetParams(trackId, out angle, out velocity, out lookAhead, out trackOffset);
        return trackOffset;
      }
      set
      {
        // The staged offset is stored as read and applied in ac.
        this.xmlOffset = value;
      }
    }

    /// <summary>
    /// XML-Attribut target getter
    /// </summary>
    [BrowsableAttribute(false)]
    [XmlAttributeAttribute("target")]
    public int XMLtarget
    {
      get
      {
        // A track with no target serializes as -1, which the setter and ac treat as no target.
        if (this.target == null)
          return -1;
        else
          return this.target.id;
      }
      set
      {
        // Only the id is staged here. It cannot be resolved to an object yet, so ac writes it
        // straight to the trace body.
        this.xmlTarget = value;
      }
    }
  }
}
