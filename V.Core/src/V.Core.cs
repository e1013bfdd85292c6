/*
 * Wraps one road held by the native Sim layer as an editable drawing object: almost every property
 * reads or writes Sim through the road's id, and the class itself keeps only that id, a segment
 * index and a clicked point. Most edits follow the same order: Pause snapshots the global cross
 * points, an undo action is recorded while UndoMan.holdGlobal is holding, then OnModifying, the
 * Sim call, clearing of the cross marker, SimCore.UpdateFocus, OnInvalidate and OnModify. Handle
 * numbers depend on the Sim point count n: 0..n are road handles, n+1 is the cross marker, n+2 and
 * n+3 are the left and right lane widths, and higher numbers are cross points. The nested undo
 * classes store a state and swap it with the current one on Restore, and the XML members save and
 * reload the road.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using V.Lang;
using V.Core.UndoRedo;
using V.Core.Utils;
using V.Core.Utils.ComponentModel;
using V.Forms;

namespace V.Core
{
  // road.
  // a road is a single line on screen.
  [XmlType("DrawRoad"), TypeConverter(typeof(ExpandableObjectExConverter))]
  public class DrawRoad : DrawObject
  {
    // constants
    public const double c_maxRadius = 20000.0;
    /// <summary>
    /// Upper bound used by the lane setters' clamp, the range attributes and the property grid.
    /// </summary>
    public const double c_maxLaneWidth = 30.0;
    /// <summary>
    /// Weld with checkLen merges only when the vector read at point p-1 is at most this long.
    /// </summary>
    public const double c_minSegLength = 1.0;
    
    // data
    protected int    id    = -1;
    /// <summary>
    /// Segment found nearest the click in LayoutControl; length, radius and OnDeletePoint work on
    /// it, and it stays -1 until then.
    /// </summary>
    protected int    index = -1;
    /// <summary>
    /// Click position in sim coordinates from LayoutControl; while uiActive the orientation setter
    /// rotates around it.
    /// </summary>
    protected Vector clkPt = Vector.Zero(); // remember clicked point.

    //
    // construction/destruction
    //

    public DrawRoad()
    {
    }
    
    /// <summary>
    /// Registers a new road with Sim, passing -1 as the id (XMLid passes a stored id instead), then
    /// attaches it to the document.
    /// </summary>
    public DrawRoad(Doc document, double leftWidth, double rightWidth): base()
    {
      // The check runs before any Sim call, so a null document leaves no road registered.
      if(document == null) throw new ArgumentNullException(
        "document", "document argument in DrawRoad constructor is null");
      
      // Called before roadm_AddRoad so the cross snapshot holds the state from before this road
      // existed.
      Pause();

      id = Sim.roadm_AddRoad(-1, leftWidth, rightWidth);
      
      // Goes through the document setter, which enables the road in Sim when the document changes.
      this.document = document;

      // Adding the road is recorded for undo only while the global hold is active.
      if(UndoMan.holdGlobal.holding)
        UndoMan.holdGlobal.Add(new AddDrawObject(this));
      
      OnInvalidate();
    }
    
    /// <summary>
    /// Detaches the road from its document without removing it from Sim; the document setter
    /// disables it, and roadm_RemoveRoad runs only in OnDestruct.
    /// </summary>
    public override void Destruct()
    {
      // Invalidates once while still attached and once after detaching, so both states get
      // repainted.
      OnInvalidate();
      // Deselects through the selected setter, which records a SetSelection entry while holding.
      selected = false;
      Pause();

      if(UndoMan.holdGlobal.holding)
        UndoMan.holdGlobal.Add(new DelDrawObject(this));
      
      this.document = null;

      OnInvalidate();
    }
    
    /// <summary>
    /// Stops evaluation before removing the road from Sim, then refreshes the simulation state
    /// using Sim's maximum time.
    /// </summary>
    public override void OnDestruct(Doc document)
    {
      Sim.sim_EvalStop();
      Sim.roadm_RemoveRoad(id);
      SimCore.UpdateSimulateState(Sim.sim_GetMaxTime(), -1, false, -1L);
      Trace.WriteLine(GetType(), "destruct road");
    }
    
    //
    // document object members
    //
    
    [XmlIgnore, Browsable(false)]
    public override int priority
    {
      // Priority is 7000 plus the Sim id, for example id 5 gives 7005.
      get { return(7000+id); }
    }
    
    [XmlIgnore, Browsable(false)]
    public override Doc document
    {
      get { return(base.document); }
      set
      {
        // Returning on an unchanged document avoids a second enable or disable and a redundant
        // focus update.
        if(base.document == value) return;
        
        // Null disables the road in Sim, any document enables it; the Sim id stays the same in
        // both cases.
        if(value == null)
        {
          Sim.roadm_Disable(id);
        }
        else
        {
          Sim.roadm_Enable(id);
        }
        
        base.document = value;
        
        // UpdateFocus gets true only during undo or redo; every mutator below passes the same
        // flag.
        SimCore.UpdateFocus(
          UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);
      }
    }

    [XmlIgnore, Browsable(false)]
    public override bool selected
    {
      // Selection is stored in Sim rather than in a field; any nonzero result means selected.
      get { return(Sim.roadm_IsSelected(id) != 0); }
      set
      {
        // An unchanged value returns before any undo entry or callback.
        if(selected == value) return;
        
        // OnDeselect runs before the change and OnSelect after it, with invalidation on both sides
        // so the old and new highlight repaint.
        OnDeselect();
        OnInvalidate();
        
        if(UndoMan.holdGlobal.holding)
          UndoMan.holdGlobal.Add(new DrawObject.SetSelection(this));
      
        if(value)
        {
          Sim.roadm_Select(id);
        }
        else
        {
          Sim.roadm_Deselect(id);
        }

        // The cross marker is cleared on every selection change.
        cross = null;
        OnInvalidate();
        OnSelect();
      }
    }

    //
    //
    //
    
    // road data
    [LocalizableProperty("leftlane", "left lane [m]", "Data"),
    Editor(typeof(DoubleWithUnitEditor), typeof(UITypeEditor)), 
    DoubleRangeAttribute(0.1, c_maxLaneWidth),
    Browsable(true), MergableProperty(true),
    Category("Data"),
    XmlIgnore]
    public double leftLane
    {
      get
      {
        // Sim returns both widths together; only the left one is used here.
        double left = 0, right = 0;
        Sim.roadm_GetLaneWidth(id, out left, out right);
        return(left);
      }

      set
      {
        // Clamps to 0.1..c_maxLaneWidth, for example 0.05 becomes 0.1 and 45 becomes 30, and
        // compares after clamping so an input that clamps to the current width does nothing.
        double lane_min = 0.1, lane_max = c_maxLaneWidth;
        double val = Math.Min(Math.Max(value, lane_min), lane_max);
        
        if(leftLane == val) return;

        Pause();

        if(UndoMan.holdGlobal.holding)
          UndoMan.holdGlobal.Add(new SetProperty(this));

        OnModifying();
        
        // Re-reads the current widths because roadm_SetLaneWidth sets both, and the right one must
        // stay unchanged.
        double left = 0, right = 0;
        Sim.roadm_GetLaneWidth(id, out left, out right);
        Sim.roadm_SetLaneWidth(id, val, right);
        // Any geometry change discards the cross marker.
        cross = null;
        
        SimCore.UpdateFocus(
          UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);

        OnInvalidate();
        OnModify();
      }
    }

    [LocalizableProperty("rightlane", "right lane [m]", "Data"),
    Editor(typeof(DoubleWithUnitEditor), typeof(UITypeEditor)), 
    DoubleRangeAttribute(0.1, c_maxLaneWidth),
    Browsable(true), MergableProperty(true),
    Category("Data"),
    XmlIgnore]
    public double rightLane
    {
      get
      {
        // Mirrors leftLane: only the right width from the pair is used.
        double left = 0, right = 0;
        Sim.roadm_GetLaneWidth(id, out left, out right);
        return(right);
      }

      set
      {	
        // Same clamp and early return as leftLane; for example 0 becomes 0.1.
        double lane_min = 0.1, lane_max = c_maxLaneWidth;
        double val = Math.Min(Math.Max(value, lane_min), lane_max);
        
        if(rightLane == val) return;

        Pause();

        if(UndoMan.holdGlobal.holding)
          UndoMan.holdGlobal.Add(new SetProperty(this));

        OnModifying();

        // Reads both widths so the left one is written back unchanged.
        double left = 0, right = 0;
        Sim.roadm_GetLaneWidth(id, out left, out right);
        Sim.roadm_SetLaneWidth(id, left, val);
        cross = null;
        
        SimCore.UpdateFocus(
          UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);

        OnInvalidate();
        OnModify();
      }
    }
    
    [Browsable(false), XmlIgnore]
    public Vector cross
    {
      get
      {
        // Sim stores the marker as a point plus a count; a count of 0 means no marker and gives
        // null.
        double cx = 0, cy = 0;
        int n = 0;
        Sim.roadm_GetCross(id, out cx, out cy, out n);
        if(n == 0)
          return(null);
        else
          return(new Vector(cx, cy));
      }
      set
      {
        // Null is written as (0, 0) with count 0; any vector is written with count 1.
        if(value == null)
          Sim.roadm_SetCross(id, 0.0, 0.0, 0);
        else
          Sim.roadm_SetCross(id, value.x, value.y, 1);
      }
    }
    
    [Browsable(false), XmlIgnore]
    public double length
    {
      get
      {
        // Length of the segment at index, the segment chosen in LayoutControl.
        double l = 0, r = 0;
        Sim.roadm_GetLengthAndRadius(id, index, out l, out r);
        return(l);
      }
      set
      {
        // Unlike the lane setters there is no Pause or undo record here; LayoutControl records
        // SetPosition and SetProperty entries before the grid edits.
        OnModifying();
        Sim.roadm_SetLength(id, index, value);
        cross = null;
        
        SimCore.UpdateFocus(
          UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);

        OnInvalidate();
        OnModify();
      }
    }
    
    [Browsable(false), XmlIgnore]
    public double radius
    {
      get
      {
        double l = 0, r = 0;
        Sim.roadm_GetLengthAndRadius(id, index, out l, out r);
        // The sign is flipped between Sim and callers in both directions: a Sim radius of 50 reads
        // as -50, and setting 20 stores -20.
        return(-r);
      }
      set
      {
        OnModifying();
        Sim.roadm_SetRadius(id, index, -value);
        cross = null;
        
        SimCore.UpdateFocus(
          UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);
          
        OnInvalidate();
        OnModify();
      }
    }

    // generic for all things
    [Browsable(false), XmlIgnore]
    public override double orientation
    {
      get
      {
        // Sim gives radians; MathUtil converts them to north-based degrees.
        double o = 0;
        Sim.roadm_GetOrientation(id, out o);
        return(MathUtil.RadToNorthDeg(o));
      }
      set
      {
        // An unchanged angle returns before any Sim call.
        if(orientation == value)
          return;
        
        // While uiActive the road rotates around the clicked point; otherwise around road point 0
        // read from Sim.
        if(uiActive)
        {
          // The SetPos overload used here ignores point, Z and both flags and passes only R, X and
          // Y to roadm_SetOrientation.
          SetPos(1, value, 0.0, clkPt.x, clkPt.y, false, false);
          return;
        }
        
        double vx = 0, vy = 0;
        double rx, ry;
        
        Sim.roadm_GetPoint(id, 0, out vx, out vy, out rx, out ry);        
        SetPos(1, value, 0.0, vx, vy, false, false);        
      }
    }
    
    /// <summary>
    /// Picks the text from the handle number, checked in this order. With n = 4: point 9 and up
    /// read cross point point-8, 6 and 7 give the lane widths, 2..4 give segment point-1, and 0 or
    /// the cross handle 5 (while a marker is set) give details for the segment under the cursor
    /// when not measuring.
    /// </summary>
    public override string GetInfo(
      double sx, double sy, int point, bool measure)
    {
      try
      {
        int n = Sim.roadm_GetPointCount(id);
        
        if(point > n+4)
        {
          double r1 = 0, r2 = 0;
          // The two radii are printed smaller first.
          Sim.roadm_GetCrossPointInfo(point-n-4, out r1, out r2);
          return(String.Format(
            Catalog.Instance().GetMessage("roadinfo4", "radius: {0} m / {1} m"),
            Math.Min(r1, r2).ToString("f2"),
            Math.Max(r1, r2).ToString("f2")));
        }
        
        if(point == n+2)
        {
          return(String.Format(
            Catalog.Instance().GetMessage("roadinfo1", "width of lane: {0} m"),
            leftLane.ToString("f2")));
        }
        
        if(point == n+3)
        {
          // The right width is printed with its sign flipped.
          return(String.Format(
            Catalog.Instance().GetMessage("roadinfo1", "width of lane: {0} m"),
            (-rightLane).ToString("f2")));
        }
        
        if(point > 1 && point <= n)
        {
          double l = 0, r = 0;
          // Handle point maps to segment point-1, for example handle 3 reports segment 2.
          Sim.roadm_GetLengthAndRadius(id, point-1, out l, out r);
          return(String.Format(
            Catalog.Instance().GetMessage(
              "roadinfo2", "length: {0} m; radius: {1} m"),
            l.ToString("f2"), (-r).ToString("f2")));
        }
        
        if(!measure && (point == 0 || IsCross(point)))
        {
          int i = -1;
          double h = 0, dh = 0, d = 0;
          double X = 0, Y = 0;
          
          // Converts the screen position to sim coordinates; Sim then returns the segment index i,
          // distance from the center h, from the segment start dh and from the road start d.
          SimCore.GetSimOffsetPos(sx, sy, out X, out Y, true);
          
          if(Sim.roadm_GetSegmentInfo(
            id, X, Y, out i, out h, out dh, out d) != 0)
          {
            double l = 0, r = 0;
            Sim.roadm_GetLengthAndRadius(id, i, out l, out r);
            return(String.Format(
              Catalog.Instance().GetMessage("roadinfo3",
                "length: {0} m; radius: {1} m\n"+
                "from center: {2} m\n"+
                "from begin of segment: {3} m\n"+
                "from begin: {4} m"),
              l.ToString("f2"),
              (-r).ToString("f2"),
              h.ToString("f2"),
              dh.ToString("f2"),
              d.ToString("f2")));
          }
        }
      }
      catch(Exception)
      {
      }

      // Reached when no case matched, when Sim found no segment, or when any step threw an
      // exception.
      return(base.GetInfo(sx, sy, point, measure));
    }
    
    /// <summary>
    /// Moves and rotates the whole road: R is converted to radians and X, Y are passed to
    /// roadm_SetOrientation, while point, Z, addP and addR are not used; the undo entry is recorded
    /// for handle 0.
    /// </summary>
    public override void SetPos(
      int point, double R, double Z, double X, double Y,
      bool addP, bool addR)
    {
      Pause();

      if(UndoMan.holdGlobal.holding)
        UndoMan.holdGlobal.Add(new DrawObject.SetPosition(this, 0));

      OnModifying();

      Sim.roadm_SetOrientation(
        id, MathUtil.NorthDegToRad(R), X, Y);
        
      cross = null;
      SimCore.UpdateFocus(
        UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);
        
      OnInvalidate();
      OnModify();
    }

    public override Cursor GetCursor(int point)
    {
      // With n = 4: 8 gets cursorSelect, 9 and up SizeAll, 6 and 7 HSplit, 5 VSplit, 0 NoMove2D,
      // and the rest SizeAll.
      int n = Sim.roadm_GetPointCount(id);
      
      if(point > n+3)
      {
        if(point-n-4 == 0)
          return(cursorSelect);
        else
          return(Cursors.SizeAll);
      }

      if(point == n+2 || point == n+3)
      {
        return(Cursors.HSplit);
      }

      if(point == n+1)
      {
        return(Cursors.VSplit);
      }

      if(point == 0)
      {
        return(Cursors.NoMove2D);
      }
      
      return(Cursors.SizeAll);
    }
    
    public override PointF GetPos(int p)
    {
      double x = 0, y = 0;
      // Sim computes the handle position in doubles; it is narrowed to float for PointF.
      Sim.roadm_GetHandlePosition(id, p, out x, out y);
      return(new PointF((float)x, (float)y));
    }
    
    public override void SetPos(int point, PointF p, bool roundedFx)
    {
      // Handles three ranges: road handles 0..n, lane-width handles n+2 and n+3, and cross points
      // above n+3; n+1 is not handled.
      int n = Sim.roadm_GetPointCount(id);
      
      if(point >= 0 && point <= n)
      {
        // Returning when nothing moved keeps a click without a drag out of the undo history.
        if(GetPos(point) == p)
          return;

        Pause();

        if(UndoMan.holdGlobal.holding)
          UndoMan.holdGlobal.Add(new DrawObject.SetPosition(this, point));

        OnModifying();

        // roundedFx is passed to Sim as 1 or 0.
        Sim.roadm_SetHandlePosition(id, point, p.X, p.Y, roundedFx ? 1 : 0);
        cross = null;
        
        SimCore.UpdateFocus(
          UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);
          
        OnInvalidate();
        OnModify();
      }
      
      // integration of width of lane in mouse manipulation
      if(point == n+2 || point == n+3)
      {
        double d = 0;
        int i = -1;
        // Lanes change only when Sim reports a nonzero result. The left handle takes the positive
        // part of d and the right handle the size of the negative part: d = 2.5 on n+2 gives 2.5,
        // and d = -1.2 on n+3 gives 1.2. The lane setters clamp and record undo.
        if(Sim.roadm_DistanceToCenter(id, p.X, p.Y, out d, out i) != 0)
        {
          if(point == n+2) leftLane  = Math.Max(d, 0);
          if(point == n+3) rightLane = Math.Abs(Math.Min(d, 0));
        }
      }
      
      if(point > n+3)
      {
        // A cross point is moved with only Pause's snapshot as its undo record.
        Pause();
        OnModifying();
        Sim.roadm_SetHandlePosition(id, point, p.X, p.Y, roundedFx ? 1 : 0);
        cross = null;

        SimCore.UpdateFocus(
          UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);

        OnInvalidate();
        OnModify();
      }
    }

    public override int GetPoint(double x, double y)
    {
      // Hit testing is delegated to SimCore using this road's id.
      return(SimCore.FindHandlePoint(x, y, id));
    }
    
    //
    //
    //
    
    public void Pause()
    {
      // While holding, records a SaveCrossData snapshot of every cross point in Sim (its count
      // call takes no road id), so cross points changed by an edit to this road can be restored.
      if(UndoMan.holdGlobal.holding)
        UndoMan.holdGlobal.Add(new SaveCrossData());
    }
    
    //
    // cross stuff
    //

    public bool IsCross(int p)
    {
      // True only for handle n+1 and only while a cross marker is set.
      int n = Sim.roadm_GetPointCount(id);
      return(cross != null && p == n+1);
    }
    
    public int MergeCross(int point)
    {
      // On the cross handle, splits at the crossing's segment i+1 at the crossing point and
      // returns the new handle; otherwise, on a failed split or on an exception, returns point
      // unchanged.
      try
      {
        if(IsCross(point))
        {
          int i = -1;
          double cx = 0, cy = 0;
          
          Sim.roadm_GetCrossInfo(id, out i, out cx, out cy);
          
          if((i = SplitAt(i+1, cx, cy)) > -1)
            return(i);
        }
      }
      catch(Exception e) { Console.Error.WriteLine(e); }

      return(point);
    }
    
    //
    //
    //

    public int SplitAt(int point, double x, double y) // return index of new point
    {
      // Accepts points 2..n and records a SplitAction with the same arguments. Returns the index
      // Sim gives the new point, or -1 when out of range or when an exception is caught.
      try
      {
        if(point > 1 && point <= Sim.roadm_GetPointCount(id))
        {
          Pause();
          
          if(UndoMan.holdGlobal.holding)
            UndoMan.holdGlobal.Add(new SplitAction(this, point, x, y));

          OnModifying();
            
          point = Sim.roadm_Split(id, point, x, y);
          cross = null;
          
          SimCore.UpdateFocus(
          UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);
          
          OnInvalidate();
          OnModify();
          return(point);
        }
      }
      catch(Exception e) { Console.Error.WriteLine(e); }
      
      return(-1);
    }
    
    public void UnsplitAt(int point)
    {
      try
      {
        // The range is narrower than SplitAt's, 2..n-2, and no Pause or undo entry is recorded;
        // SplitAction.Restore calls this with redo set.
        if(point > 1 && point < Sim.roadm_GetPointCount(id) - 1)
        {
          OnModifying();
          cross = null;
          
          Sim.roadm_Unsplit(id, point);
          
          SimCore.UpdateFocus(
            UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);

          OnInvalidate();
          OnModify();
        }
      }
      catch(Exception e) { Console.Error.WriteLine(e); }
    }
    
    public void Weld(int p, bool checkLen)
    {
      try
      {
        // Accepts 2..n-1. Point p-1 is read as a vector (x, y) whose length is tested, and (x_,
        // y_) are stored so WeldAction can unweld.
        if(p > 1 && p < Sim.roadm_GetPointCount(id))
        {
          double x, y, x_, y_;
        
          Sim.roadm_GetPoint(id, p-1, out x, out y, out x_, out y_);
          
          Vector v = new Vector(x, y);
          
          // With checkLen true, (0.6, 0.8) has length 1.0 and is welded, while (3, 4) has length 5
          // and is left alone.
          if(!checkLen || v.Magnitude() <= c_minSegLength)
          {
            Pause();
          
            if(UndoMan.holdGlobal.holding)
              UndoMan.holdGlobal.Add(new WeldAction(this, p, x_, y_));

            OnModifying();

            Sim.roadm_Weld(id, p);
            cross = null;
            
            SimCore.UpdateFocus(
              UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);
            
            OnInvalidate();
            OnModify();
          }
        }
      }
      catch(Exception e) { Console.Error.WriteLine(e); }
    }
    
    public void Unweld(int point, double x, double y)
    {
      try
      {
        // Accepts 2..n and records no undo entry; WeldAction.Restore calls it with redo set.
        if(point > 1 && point <= Sim.roadm_GetPointCount(id))
        {
          OnModifying();
          
          Sim.roadm_Unweld(id, point, x, y);
          cross = null;
          
          SimCore.UpdateFocus(
            UndoMan.holdGlobal.undoing || UndoMan.holdGlobal.redoing);

          OnInvalidate();
          OnModify();
        }
      }
      catch(Exception e) { Console.Error.WriteLine(e); }
    }

    // EditObject interface
    // editing in a control
    
    public override bool IsControl()
    {
      // Returning true makes the road editable through the property grid built in LayoutControl.
      return(true);
    }
    
    protected override object LayoutControl(
      VPropertyGrid propertyGrid, PointF pt)
    {
      try
      {
        // Converts the click to sim coordinates and finds the nearest segment, which becomes index
        // for length, radius and point deletion.
        double x = 0, y = 0;
        SimCore.GetSimOffsetPos(pt.X, pt.Y, out x, out y, true);
        clkPt = new Vector(x, y);
        
        index = -1;
        double d = 0;
        Sim.roadm_DistanceToCenter(id, clkPt.x, clkPt.y, out d, out index);

        // Deletion is offered only for interior points, the same range that OnDeletePoint checks.
        propertyGrid.SetDeleteEnabled(
          index > 1 && index < Sim.roadm_GetPointCount(id) - 1);
        
        propertyGrid.AddProperty(
          this, "leftLane", 0, c_maxLaneWidth, 0.1,
          Catalog.Instance().GetString("leftlane", "left lane"),
          Catalog.Instance().GetString("metre", "m"));

        propertyGrid.AddProperty(
          this, "rightLane", 0, c_maxLaneWidth, 0.1,
          Catalog.Instance().GetString("rightlane", "right lane"),
          Catalog.Instance().GetString("metre", "m"));

        propertyGrid.AddProperty(
          this, "length", 1, 500, 1,
          Catalog.Instance().GetString("length", "length"),
          Catalog.Instance().GetString("metre", "m"));
        
        // The radius entry appears only when index is greater than 1.
        if(index > 1)
        {
          propertyGrid.AddProperty(
            this, "radius", -1000, 1000, 0.1,
            Catalog.Instance().GetString("radius", "radius"),
            Catalog.Instance().GetString("metre", "m"));
        }

        propertyGrid.AddProperty(
          this, "orientation", -180, 180, 1,
          Catalog.Instance().GetString("orientation", "orientation"),
          Catalog.Instance().GetString("deg", "deg"));

        Pause();
        
        // Records the state of handle index+1, the whole position and the lane widths before the
        // grid edits anything, since the length and radius setters record nothing themselves.
        if(UndoMan.holdGlobal.holding)
        {
          if(index > 0 && index < Sim.roadm_GetPointCount(id))
            UndoMan.holdGlobal.Add(new DrawObject.SetPosition(this, index+1));
            
          UndoMan.holdGlobal.Add(new DrawObject.SetPosition(this, 0));
          UndoMan.holdGlobal.Add(new SetProperty(this));
        }
      }
      catch(Exception e) { Console.Error.WriteLine(e); }

      // The grid's object is returned even when an exception was caught above.
      return(propertyGrid.GetObject());
    }

    protected override void ControlPropertyChanged(
      object sender, VPropertyItem changedItem)
    {
      // After a grid edit, refocuses the active object and refreshes the active form's property.
      SimCore.FocusOnActiveObject();
      if(SimCore.GetActiveForm() != null)
        SimCore.GetActiveForm().updateActiveProperty();
    }
    
    protected override void OnDeletePoint(object sender, EventArgs e)
    {
      try
      {
        // Welds point index+1 without the length check, between ResetStack and PopResetStack on
        // the global undo hold.
        if(index > 1 && index < Sim.roadm_GetPointCount(id) - 1)
        {
          UndoMan.holdGlobal.ResetStack();
          
          Weld(index+1, false);
          
          UndoMan.holdGlobal.PopResetStack();
          
          if(SimCore.GetActiveForm() != null)
            SimCore.GetActiveForm().updateActiveProperty();
        }
      }
      catch(Exception ex) { Console.Error.WriteLine(ex); }
    }

    protected override void OnDelete(object sender, EventArgs e)
    {
      // Runs the base deletion first; the scene is rebuilt only when DeleteSelectedObjects returns
      // true.
      base.OnDelete(sender, e);
      if(SimCore.DeleteSelectedObjects(true, true))
        SimCore.InitScene();
    }
    
    // serialization

    [XmlAttribute("id"), Browsable(false)]
    public int XMLid
    {
      get { return(id); }
      set
      {
        // Registers the road with Sim under the stored id and zero lane widths; the other XML
        // members address the road by id, so they depend on this having been set.
        id = Sim.roadm_AddRoad(value, 0, 0);
      }
    }
    
    [XmlAttribute("leftLane"), Browsable(false)]
    public double XMLleftLane
    {
      get
      {
        // Writes go straight to Sim without clamping, undo or invalidation.
        double left = 0, right = 0;
        Sim.roadm_GetLaneWidth(id, out left, out right);
        return(left);
      }
      set
      {
        double left = 0, right = 0;
        Sim.roadm_GetLaneWidth(id, out left, out right);
        Sim.roadm_SetLaneWidth(id, value, right);
      }
    }

    [XmlAttribute("rightLane"), Browsable(false)]
    public double XMLrightLane
    {
      get
      {
        // Writes go straight to Sim without clamping, undo or invalidation, keeping the left
        // width.
        double left = 0, right = 0;
        Sim.roadm_GetLaneWidth(id, out left, out right);
        return(right);
      }
      set
      {
        double left = 0, right = 0;
        Sim.roadm_GetLaneWidth(id, out left, out right);
        Sim.roadm_SetLaneWidth(id, left, value);
      }
    }

    [XmlElement("RoadPoint"), Browsable(false)]
    public XMLRoadPoint[] XMLroadPoints
    {
      get
      {
        try
        {
          ArrayList points = new ArrayList();
          
          // One entry per Sim point in index order; null is returned if an exception is caught.
          for(int i=0; i<Sim.roadm_GetPointCount(id); i++)
          {
            points.Add(new XMLRoadPoint(id, i));
          }
          
          return((XMLRoadPoint[])points.ToArray(typeof(XMLRoadPoint)));
        }
        catch(Exception e) { Console.Error.WriteLine(e); }
        
        return(null);
      }
      
      set
      {
        if(value != null)
        {
          // Points are restored by their position in the array; a null array changes nothing.
          int i = 0;
          foreach(XMLRoadPoint p in value)
            p.Restore(id, i++);
        }
      }
    }

    //
    // XMLRoadPoint helper class
    //
    
    [XmlType("RoadPoint"), TypeConverter(typeof(ExpandableObjectExConverter))]
    public class XMLRoadPoint
    {
      /// <summary>
      /// Coordinates of one road point as stored in the XML.
      /// </summary>
      [XmlAttribute("x")] public double x = 0;
      [XmlAttribute("y")] public double y = 0;

      public XMLRoadPoint()
      {
      }
      
      public XMLRoadPoint(int objId, int point)
      {
        // The two extra values from roadm_GetPoint are not kept.
        double rx = 0, ry = 0;
        Sim.roadm_GetPoint(objId, point, out x, out y, out rx, out ry);
      }

      public void Restore(int objId, int point)
      {
        // Writes the stored coordinates back to Sim at the given point.
        Sim.roadm_SetPoint(objId, point, x, y);
      }
    }
    
    [XmlType("CrossPoint"), TypeConverter(typeof(ExpandableObjectExConverter))]
    public class XMLCrossPoint
    {
      /// <summary>
      /// Three values per cross point, filled only by the constructor below.
      /// </summary>
      [XmlAttribute("x")] public double x = 0;
      [XmlAttribute("y")] public double y = 0;
      [XmlAttribute("d")] public double d = 0;
      
      public XMLCrossPoint()
      {
      }
      
      public XMLCrossPoint(double x, double y, double d)
      {
        this.x = x;
        this.y = y;
        this.d = d;
      }
    }
    
    
    //
    // hold changes
    //

    public class SetProperty : UndoAction
    {
      /// <summary>
      /// Lane widths captured at construction. Restore swaps them with the current ones, so the
      /// same entry serves both undo and redo: stored 3/3 and current 4/3 become current 3/3 and
      /// stored 4/3.
      /// </summary>
      private DrawRoad object_ = null;
      /// <summary>
      /// These defaults are overwritten by the constructor.
      /// </summary>
      private double   left_   = 3;
      private double   right_  = 3;      

      public SetProperty(DrawRoad object_)
      {
        this.object_ = object_;
        left_  = object_.leftLane;
        right_ = object_.rightLane;
      }
      
      public void Dispose()
      {
        object_ = null;
      }
      
      public string Text
      {
        get { return(Catalog.Instance().GetString("setparams", "set params")); }
      }
      
      public void Restore(bool redo)
      {
        double tmp = 0;

        tmp = object_.leftLane;
        // Goes through the leftLane setter, so the value is clamped and, while holding, another
        // undo entry is recorded.
        object_.leftLane  = left_;
        left_ = tmp;

        tmp = object_.rightLane;
        object_.rightLane = right_;
        right_ = tmp;          
      }
    }
    
    public class SplitAction : UndoAction
    {
      /// <summary>
      /// Stored split point and position; Restore unsplits when redo is set and splits again
      /// otherwise.
      /// </summary>
      private DrawRoad object_   = null;
      private int      index_    = 1;
      private double   x_        = 0.0;
      private double   y_        = 0.0;
      
      public SplitAction(DrawRoad object_, int index, double x, double y)
      {
        this.object_ = object_;
        index_       = index;
        x_           = x;
        y_           = y;
      }
      
      public void Dispose()
      {
        object_ = null;
      }
      
      public string Text
      {
        get { return(Catalog.Instance().GetString("setpos", "set position")); }
      }
      
      public void Restore(bool redo)
      {
        if(redo) object_.UnsplitAt(index_);
        else object_.SplitAt(index_, x_, y_);
      }
    }
    
    public class WeldAction : UndoAction
    {
      /// <summary>
      /// Stored weld point and the coordinates read in Weld; Restore unwelds with them when redo is
      /// set and welds without the length check otherwise.
      /// </summary>
      private DrawRoad object_   = null;
      private int      index_    = 1;
      private double   x_        = 0.0;
      private double   y_        = 0.0;
      
      public WeldAction(DrawRoad object_, int index, double x, double y)
      {
        this.object_ = object_;
        index_       = index;
        x_           = x;
        y_           = y;
      }
      
      public void Dispose()
      {
        object_ = null;
      }
      
      public string Text
      {
        get { return(Catalog.Instance().GetString("setpos", "set position")); }
      }
      
      public void Restore(bool redo)
      {
        if(redo) object_.Unweld(index_, x_, y_);
        else object_.Weld(index_, false);
      }
    }

    public class SaveCrossData : UndoAction
    {
      /// <summary>
      /// A flat array with three doubles per cross point: two points give six entries, point i at
      /// i*3..i*3+2; null when Sim has no cross points.
      /// </summary>
      private double[] cross_ = null;
      
      public SaveCrossData()
      {
        int n = Sim.roadm_GetCrossPointCount();
        cross_ = n > 0 ? new double[n*3] : null;
        
        if(cross_ != null)
        {
          for(int i=0; i<n; i++)
          {
            Sim.roadm_GetCrossPoint(
              i, out cross_[i*3+0], out cross_[i*3+1], out cross_[i*3+2]);
          }
        }
      }
      
      public void Dispose()
      {
        cross_ = null;
      }
      
      public string Text
      {
        get { return(Catalog.Instance().GetString("setpos", "set position")); }
      }
      
      public void Restore(bool redo)
      {
        // Takes a snapshot of the current cross points before overwriting them, so the next
        // Restore can swap back.
        int n = Sim.roadm_GetCrossPointCount();
        double[] tmp = n > 0 ? new double[n*3] : null;
        
        if(tmp != null)
        {
          for(int i=0; i<n; i++)
          {
            Sim.roadm_GetCrossPoint(
              i, out tmp[i*3+0], out tmp[i*3+1], out tmp[i*3+2]);
          }
        }

        // With a null stored snapshot the Sim cross points are left as they are, but the current
        // snapshot is still kept for the next call.
        if(cross_ != null)
        {
          Sim.roadm_ClearCrossPoints();
          for(int i=0; i<cross_.Length/3; i++)
          {
            Sim.roadm_AddCrossPoint(
              cross_[i*3+0], cross_[i*3+1], cross_[i*3+2]);
          }
          Sim.roadm_UpdateCrossPoints();
        }

        cross_ = tmp;

        // The focus update and scene rebuild run whether or not any cross points were replaced.
        SimCore.UpdateFocus(true);
        SimCore.InitScene();
      }
    }
  }
}
