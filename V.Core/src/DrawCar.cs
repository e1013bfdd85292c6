/*
 * Keeps a simulator vehicle body, identified by bodyID, in step with editable properties for the
 * property grid, and loads its parameters from a section token. Property getters read straight
 * from SimApi on every call. Setters follow one pattern: a lock check, a no-change early return,
 * BeginEdit, undo records when UndoManager.holdGlobal is holding, SimApi writes, EndEdit, and
 * reselection of the body. The constructor creates the body with sim_AddCar and then calls
 * ApplySection. Type changes, ApplySection with defaults and Delete each read or clear the
 * leader/trailer link so that a link survives only where the vehicle is a trailer type.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.IO;
using V.Core.Utils;
using V.Core.Utils.ComponentModel;
using V.Core.UndoRedo;
using V.Lang;
using V.Forms;

namespace V.Core
{
	/// <summary>
	/// The car class; also used for trucks, buses, motorcycles and trailers.
	/// </summary>
  [XmlType("DrawCar")]
  [TypeConverter(typeof(DrawCarConverter))]
  public partial class DrawCar : DrawMesh, ISupportsMerging
	{
		#region private fields

    protected string sDriverName = string.Empty;
    /// <summary>
    /// Holds one tire string per axle slot, indexes 0..4 for axles 1..5. There are five slots
    /// because numAxles and ApplySection limit the axle count to 1..5, and ApplySection applies
    /// slot n to axle n + 1 through ApplyAxleTires.
    /// </summary>
    protected string[] sAxleTires = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    private int nLastSelectedWheel = -1;

    #endregion

    #region public properties

		/// <summary>
		/// The name is held only in sDriverName and is never passed to SimApi, so DsDriverName is
		/// the only undo record this setter adds.
		/// </summary>
		[XmlIgnore]
    [Browsable(true)]
    [Category("Data")]
    [MergableProperty(true)]
    [LocalizedProperty("drivername", "driver name", "Data")]
    public string driverName
    {
      get
      {
        return this.sDriverName;
      }
      set
      {
        // Edits are ignored without notice when vl is clear or os is set, unless
        // DocWin.global().IsUnlocked() is true. The other setters in this class only test vl, so
        // os has no effect on them.
        if ((!this.document.vl || this.document.os) && !DocWin.global().IsUnlocked())
        {
          return;
        }
        if (this.sDriverName == value)
        {
          return;
        }
        this.BeginEdit();
        // The undo record is added before the assignment, while the old name is still in the
        // field.
        if (UndoManager.holdGlobal.holding)
        {
          UndoManager.holdGlobal.Add(new DsDriverName(this));
        }
        this.sDriverName = value;
        this.EndEdit();
      }
    }
    /// <summary>
    /// The getter returns the first out value of car_GetType, which is the vehicle type; the second
    /// out value is the suspension type and is thrown away here.
    /// </summary>
    [Category("Data")]
    [EditorAttribute(typeof(DrawCarTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [XmlIgnore]
    [LocalizedProperty("vehicletype", "type", "Data")]
    [Browsable(true)]
    [MergableProperty(true)]
    public CarType vehicleType
    {
      get
      {
        int num = 0;
        int num2 = 0;
        SimApi.car_GetType(this.bodyID, out num2, out num);
        return (CarType)num2;
      }
      set
      {
        if (!this.document.vl && !DocWin.global().IsUnlocked())
        {
          return;
        }
        if (this.vehicleType == value)
        {
          return;
        }
        this.BeginEdit();
        EditNotifier.Notify();
        // Body state and both the link and parameter records are stored before the type changes,
        // because car_SetCarType and body_ToPlane change the body itself.
        this.StoreBodyState();
        if (UndoManager.holdGlobal.holding)
        {
          UndoManager.holdGlobal.Add(new DsLeaderTrailer(this));
          UndoManager.holdGlobal.Add(new DsCarParams(this));
        }
        // The leader id is read before the type is set, so the link can be kept or dropped
        // afterwards; -1 means there is no leader.
        int num = -1;
        SimApi.sim_EvalStop();
        SimApi.car_GetLeader(this.bodyID, out num);
        SimApi.car_SetCarType(this.bodyID, (int)value);
        SimApi.body_ToPlane(this.bodyID);
        if (num > -1)
        {
          // A second link record is added only when a leader existed, because only then does the
          // code below change the link.
          if (UndoManager.holdGlobal.holding)
          {
            UndoManager.holdGlobal.Add(new DsLeaderTrailer(this));
          }
          // Only the three trailer types keep their leader. Example: a semitrailer towed by body 7
          // turned into a bus has its leader set to -1, its link updated, and body 7 reselected so
          // its view refreshes.
          if (this.vehicleType == CarType.SemiTrailer || this.vehicleType == CarType.SteeredTrailer || this.vehicleType == CarType.UnsteeredTrailer)
          {
            SimApi.car_SetLeader(this.bodyID, num);
            this.UpdateTrailerLink();
          }
          else
          {
            SimApi.car_SetLeader(this.bodyID, -1);
            this.UpdateTrailerLink();
            OpenGlControl.SelByRaySimpleNonQuery(0d, num);
          }
        }
        this.EndEdit();
        // Reselecting the body after EndEdit refreshes what is shown for it; every setter below
        // ends the same way.
        OpenGlControl.SelByRaySimpleNonQuery(0d, this.bodyID);
      }
    }
    [EditorAttribute(typeof(SuspensionTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Category("Suspension")]
    [LocalizedProperty("suspensiontype", "type", "Suspension")]
    [Browsable(true)]
    [MergableProperty(true)]
    [XmlIgnore]
    public SuspensionType suspensionType
    {
      get
      {
        // Reads the second out value of car_GetType. The value 2 here matches the suspension that
        // car_SetDefault and the numAxles setter always pass.
        int suspensionType = 2;
        int num = 0;
        SimApi.car_GetType(this.bodyID, out num, out suspensionType);
        return (SuspensionType)suspensionType;
      }
      set
      {
        if (!this.document.vl && !DocWin.global().IsUnlocked())
        {
          return;
        }
        if (this.suspensionType == value)
        {
          return;
        }
        this.BeginEdit();
        EditNotifier.Notify();
        if (UndoManager.holdGlobal.holding)
        {
          // Both the suspension record and the full parameter record are stored, because the
          // suspension change can alter other car parameters read back from SimApi.
          UndoManager.holdGlobal.Add(new DsCarSuspension(this));
          UndoManager.holdGlobal.Add(new DsCarParams(this));
        }
        SimApi.sim_EvalStop();
        SimApi.car_SetSuspensionType(this.bodyID, (int)value);
        this.EndEdit();
        OpenGlControl.SelByRaySimpleNonQuery(0d, this.bodyID);
      }
    }
    /// <summary>
    /// The axle count lives in the simulator; the getter asks car_GetAxleCount each time and
    /// returns 0 if the call leaves the out value unset.
    /// </summary>
    [XmlIgnore]
    [Browsable(true)]
    [MergableProperty(true)]
    [LocalizedProperty("numaxles", "num of axles", "Data")]
    [Category("Data")]
    public int numAxles
    {
      get
      {
        int result = 0;
        SimApi.car_GetAxleCount(this.bodyID, out result);
        return result;
      }
      set
      {
        if (!this.document.vl && !DocWin.global().IsUnlocked())
        {
          return;
        }
        // The request is limited to 1..5 before comparing, so asking for 7 on a five-axle car
        // changes nothing, and asking for 0 gives one axle.
        int num = value.Limit(1, 5);
        if (this.numAxles == num)
        {
          return;
        }
        this.BeginEdit();
        EditNotifier.Notify();
        this.StoreBodyState();
        if (UndoManager.holdGlobal.holding)
        {
          UndoManager.holdGlobal.Add(new DsCarParams(this));
        }
        // New axles copy the tire string of the axle before them. Example: going from 2 to 4 axles
        // copies slot 1 to slot 2, then slot 2 to slot 3, so axles 3 and 4 both get axle 2's tire.
        // Math.Max keeps i - 1 at 0 or above when the current count reads 0.
        if (num > this.numAxles)
        {
          for (int i = Math.Max(this.numAxles, 1); i < num; i++)
          {
            this.sAxleTires[i] = this.sAxleTires[i - 1];
          }
        }
        SimApi.sim_EvalStop();
        SimApi.car_SetAxleCount(this.bodyID, num);
        // A change in axle count always resets the suspension to 2, so a suspension chosen earlier
        // is lost, although the DsCarParams record above keeps it for undo.
        SimApi.car_SetSuspensionType(this.bodyID, 2);
        SimApi.body_ToPlane(this.bodyID);
        // The axle layout changes the body, so the trailer link is updated after body_ToPlane.
        this.UpdateTrailerLink();
        this.EndEdit();
        OpenGlControl.SelByRaySimpleNonQuery(0d, this.bodyID);
      }
    }
    /// <summary>
    /// ABS is stored in the simulator as an int; any value other than 0 reads as true, and the
    /// setter writes 1 or 0.
    /// </summary>
    [Category("Braking")]
    [XmlIgnore]
    [LocalizedProperty("absactive", "abs", "Braking")]
    [EditorAttribute(typeof(DrawCarBooleanEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Browsable(true)]
    [MergableProperty(true)]
    public bool ABSactive
    {
      get
      {
        int abs = 0;
        SimApi.car_GetABS(this.bodyID, out abs);
        return abs != 0;
      }
      set
      {
        if (!this.document.vl && !DocWin.global().IsUnlocked())
        {
          return;
        }
        if (this.ABSactive == value)
        {
          return;
        }
        this.BeginEdit();
        EditNotifier.Notify();
        if (UndoManager.holdGlobal.holding)
        {
          UndoManager.holdGlobal.Add(new DsCarParams(this));
        }
        SimApi.car_SetABS(this.bodyID, value ? 1 : 0);
        this.EndEdit();
        OpenGlControl.SelByRaySimpleNonQuery(0d, this.bodyID);
      }
    }

    /// <summary>
    /// Maps the brake characteristic int to a bool in the same way as ABSactive; no evaluation stop
    /// or body state is needed because the body geometry does not change.
    /// </summary>
    [LocalizedProperty("usebrakecurve", "use brake curve", "Braking")]
    [EditorAttribute(typeof(DrawCarBooleanEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Category("Braking")]
    [Browsable(true)]
    [XmlIgnore]
    [MergableProperty(true)]
    public bool useBrakeCurve
    {
      get
      {
        int brakeCharacteristic = 0;
        SimApi.car_GetBrakeCharacteristic(this.bodyID, out brakeCharacteristic);
        return brakeCharacteristic != 0;
      }
      set
      {
        if (!this.document.vl && !DocWin.global().IsUnlocked())
        {
          return;
        }
        if (this.useBrakeCurve == value)
        {
          return;
        }
        this.BeginEdit();
        EditNotifier.Notify();
        if (UndoManager.holdGlobal.holding)
        {
          UndoManager.holdGlobal.Add(new DsCarParams(this));
        }
        SimApi.car_SetBrakeCharacteristic(this.bodyID, value ? 1 : 0);
        this.EndEdit();
        OpenGlControl.SelByRaySimpleNonQuery(0d, this.bodyID);
      }
    }
    
    /// <summary>
    /// The slider covers 0.01..3, but the setter accepts up to 100 through Limit. A typed value of
    /// 5 is kept, while 0 becomes 0.01.
    /// </summary>
    [XmlIgnore]
    [Browsable(true)]
    [Category("Data")]
    [LocalizedProperty("cogheight", "c.g. height [m]", "Data")]
    [SliderParam(0.01, 3)]
    [EditorAttribute(typeof(DrawCarDoubleEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [MergableProperty(true)]
    public double cogHeight
    {
      get
      {
        double result = 0.0;
        SimApi.car_GetCOGheight(this.bodyID, out result);
        return result;
      }
      set
      {
        if (!this.document.vl && !DocWin.global().IsUnlocked())
        {
          return;
        }
        double num = value.Limit(0.01, 100.0);
        // The comparison is exact, after the limit is applied, so any change in the double,
        // however small, goes through the full edit path.
        if (this.cogHeight == num)
        {
          return;
        }
        this.BeginEdit();
        EditNotifier.Notify();
        this.StoreBodyState();
        if (UndoManager.holdGlobal.holding)
        {
          UndoManager.holdGlobal.Add(new DsCarParams(this));
        }
        SimApi.sim_EvalStop();
        SimApi.car_SetCOGheight(this.bodyID, num);
        SimApi.body_ToPlane(this.bodyID);
        this.UpdateTrailerLink();
        this.EndEdit();
        OpenGlControl.SelByRaySimpleNonQuery(0d, this.bodyID);
      }
    }
    
    /// <summary>
    /// Ground clearance uses car_GetHeight/car_SetHeight, not the body height; ApplySection sets it
    /// from the second field of the token's Height list.
    /// </summary>
    [EditorAttribute(typeof(DrawCarDoubleEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [LocalizedProperty("groundclearance", "ground clearance [m]", "Data")]
    [Browsable(true)]
    [Category("Data")]
    [XmlIgnore]
    [SliderParam(0.01, 1.0)]
    [MergableProperty(true)]
    public double groundClearance
    {
      get
      {
        double result = 0.0;
        SimApi.car_GetHeight(this.bodyID, out result);
        return result;
      }
      set
      {
        if (!this.document.vl && !DocWin.global().IsUnlocked())
        {
          return;
        }
        double num = value.Limit(0.01, 100.0);
        if (this.groundClearance == num)
        {
          return;
        }
        this.BeginEdit();
        EditNotifier.Notify();
        this.StoreBodyState();
        if (UndoManager.holdGlobal.holding)
        {
          UndoManager.holdGlobal.Add(new DsCarParams(this));
        }
        SimApi.sim_EvalStop();
        SimApi.car_SetHeight(this.bodyID, num);
        SimApi.body_ToPlane(this.bodyID);
        this.UpdateTrailerLink();
        this.EndEdit();
        OpenGlControl.SelByRaySimpleNonQuery(0d, this.bodyID);
      }
    }
    
    /// <summary>
    /// The front overhang belongs to the first axle; ApplySection derives it from length, rear
    /// overhang and wheelbases when the token does not give it.
    /// </summary>
    [XmlIgnore]
    [SliderParam(0.01, 10.0)]
    [Category("Axle 1")]
    [Browsable(true)]
    [MergableProperty(true)]
    [EditorAttribute(typeof(DrawCarDoubleEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [LocalizedProperty("overhang", "overhang [m]", "Axle 1")]
    public double overhang
    {
      get
      {
        double result = 0.0;
        SimApi.car_GetOverhang(this.bodyID, out result);
        return result;
      }
      set
      {
        if (!this.document.vl && !DocWin.global().IsUnlocked())
        {
          return;
        }
        double num = value.Limit(0.01, 100.0);
        if (this.overhang == num)
        {
          return;
        }
        this.BeginEdit();
        EditNotifier.Notify();
        this.StoreBodyState();
        if (UndoManager.holdGlobal.holding)
        {
          UndoManager.holdGlobal.Add(new DsCarParams(this));
        }
        SimApi.sim_EvalStop();
        SimApi.car_SetOverhang(this.bodyID, num);
        SimApi.body_ToPlane(this.bodyID);
        this.UpdateTrailerLink();
        this.EndEdit();
        OpenGlControl.SelByRaySimpleNonQuery(0d, this.bodyID);
      }
    }
    
    /// <summary>
    /// Stored as axle base index 1, while indexes 2 and up hold the wheelbases between neighbouring
    /// axles. Negative values are allowed, in -100..100.
    /// </summary>
    [Category("Axle 1")]
    [XmlIgnore]
    [Browsable(true)]
    [MergableProperty(true)]
    [EditorAttribute(typeof(DrawCarDoubleEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [LocalizedProperty("cogtofa", "cog to front axle [m]", "Axle 1")]
    [SliderParam(-10.0, 10.0, 0.01, false)]
    public double cogToFrontAxle
    {
      get
      {
        double result = 0.0;
        SimApi.car_GetAxleBase(this.bodyID, 1, out result);
        return result;
      }
      set
      {
        if (!this.document.vl && !DocWin.global().IsUnlocked())
        {
          return;
        }
        // The limit is symmetric, unlike the other distance setters, so the centre of gravity may
        // lie ahead of the front axle.
        double num = value.Limit(-100.0, 100.0);
        if (this.cogToFrontAxle == num)
        {
          return;
        }
        this.BeginEdit();
        EditNotifier.Notify();
        this.StoreBodyState();
        if (UndoManager.holdGlobal.holding)
        {
          UndoManager.holdGlobal.Add(new DsCarParams(this));
        }
        SimApi.sim_EvalStop();
        SimApi.car_SetAxleBase(this.bodyID, 1, num);
        SimApi.body_ToPlane(this.bodyID);
        this.UpdateTrailerLink();
        this.EndEdit();
        OpenGlControl.SelByRaySimpleNonQuery(0d, this.bodyID);
      }
    }
    #endregion

    #region constructor / destructor

    /// <summary>
    /// Creates no simulator body and sets no document; the fields keep their initializer values.
    /// </summary>
    public DrawCar()
    {
    }

    /// <summary>
    /// Creates the body of the vehicle.
    /// </summary>
    public DrawCar(
      SectionReader.Token secToken,
      SimDocument document,
      double x, 
      double y, 
      Color color)
    {
      this.sDriverName = string.Empty;
      this.sAxleTires = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
      this.nLastSelectedWheel = -1;
      // The null check comes before sim_AddCar, so a missing document throws before any simulator
      // body is created.
      if (document == null)
      {
        throw new ArgumentNullException("document", "document argument in DrawCar constructor is null");
      }
      // A negative id from sim_AddCar skips surface, position and color, but ApplySection still
      // runs with that id.
      if ((this.bodyID = SimApi.sim_AddCar(-1)) > -1)
      {
        // sShape is kept equal to the surface given to SimApi, so ApplySection can compare against
        // it and skip reloading an unchanged shape.
        SimApi.body_SetSurface(this.bodyID, this.sShape = Path.Combine(Config.configGlobal.shapesPath, "c - vehicles 3d/a - low/car/vw golf.vcm"));
        SimApi.body_SetInitialPosition(this.bodyID, x, y, 0.0);
        base.color = color;
      }
      // bApplyDefs is false, so ApplySection adds no undo records, calls no EndEdit and does not
      // change the leader; the whole creation is undone as one DrawCarUndoRedo record instead.
      this.ApplySection(secToken, document, false);
      // The document is stored only after ApplySection, which therefore reads the document
      // parameter rather than base.document.
      base.document = document;
      if (UndoManager.holdGlobal.holding)
      {
        UndoManager.holdGlobal.Add(new DrawCarUndoRedo(document, this));
      }
    }
    #endregion
    #region public methods
    /// <summary>
    /// Removes the vehicle and detaches its leader and trailer.
    /// </summary>
    override public void Delete()
    {
      this.DetachView();
      this.DetachSelection();
      // Leader and trailer links are cleared here only while undo is holding, each after its
      // DsLeaderTrailer record, so undo can restore them before DrawCarAdd re-adds the car.
      if (UndoManager.holdGlobal.holding)
      {
        SimApi.sim_EvalStop();
        if (this.leader != null)
        {
          UndoManager.holdGlobal.Add(new DsLeaderTrailer(this));
          // Both linked bodies are reset with sim_ResetBody before their link is set to -1.
          SimApi.sim_ResetBody(this.leader.id, 0.0);
          SimApi.car_SetLeader(this.id, -1);
        }
        if (this.trailer != null)
        {
          UndoManager.holdGlobal.Add(new DsLeaderTrailer(this.trailer));
          SimApi.sim_ResetBody(this.trailer.id, 0.0);
          SimApi.car_SetLeader(this.trailer.id, -1);
        }
        UndoManager.holdGlobal.Add(new DrawCarAdd(this));
      }
      // The document is cleared before DestroyBody releases the simulator body.
      base.document = null;
      this.DestroyBody();
    }

    /// <summary>
    /// Initializes the object to the default and applies the section token.
    /// </summary>
    /// <param name="secToken">the token that contains the section and its data</param>
    public void ApplySection(SectionReader.Token secToken, SimDocument document, bool bApplyDefs)
    {
      // Evaluation is stopped before any defaults or token values are written to the body.
      SimApi.sim_EvalStop();
      // Undo records and BeginEdit happen only when re-applying to an existing car under a holding
      // undo; the matching EndEdit is at the end of the bApplyDefs block.
      if (bApplyDefs && UndoManager.holdGlobal.holding)
      {
        this.BeginEdit();
        this.StoreBodyState();
        UndoManager.holdGlobal.Add(new DsLeaderTrailer(this));
        UndoManager.holdGlobal.Add(new DsCarParams(this));
        UndoManager.holdGlobal.Add(new DsMeshShape(this));
        UndoManager.holdGlobal.Add(new DsMeshSize(this));
      }
      // The leader is read before defaults are applied, so the link can be restored or dropped at
      // the end.
      int num = -1;
      SimApi.car_GetLeader(this.bodyID, out num);
      try
      {
        // On a locked document the token is ignored. The car gets type 0 with suspension 2, loses
        // its part name and tires, and the resulting default values are listed in a warning unless
        // the UI is quiet.
        if ((!document.vl || document.os) && !DocWin.global().IsUnlocked())
        {
          string text = string.Empty;
          this.sVehiclePart = string.Empty;
          SimApi.car_SetDefault(
            this.bodyID, 0, 2);
          text = text + string.Format(Local.Instance().GetFormat("defmass", "mass: {0} kg\n"), this.mass.ToString("f3"));
          text = text + string.Format(Local.Instance().GetFormat("defnumaxles", "number of axles: {0}\n"), this.numAxles.ToString());
          // An empty string fills the axle number slot of the format, since only a single track
          // width is reported here.
          text = text + string.Format(Local.Instance().GetFormat("deftrackwaxle", "track width {0}: {1} m\n"), "", this.trackAxle1.ToString("f3"));
          text = text + string.Format(Local.Instance().GetFormat("defcogtofa", "cog to front axle: {0} m\n"), this.cogToFrontAxle.ToString("f3"));
          text = text + string.Format(Local.Instance().GetFormat("defoverhang", "overhang: {0} m\n"), this.overhang.ToString("f3"));
          text = text + string.Format(Local.Instance().GetFormat("deflength", "length: {0} m\n"), this.length.ToString("f3"));
          text = text + string.Format(Local.Instance().GetFormat("defwidth", "width: {0} m\n"), this.width.ToString("f3"));
          text = text + string.Format(Local.Instance().GetFormat("defheight", "height: {0} m\n"), this.height.ToString("f3"));
          for (int i = 0; i < 5; i++)
          {
            this.sAxleTires[i] = string.Empty;
          }
          if (!DocWin.global().IsQuiet())
          {
            MessageBox.Show(text, document.osp ? Local.Instance().GetText("lightfunction", "This function is not available in light version!") : Local.Instance().GetText("demofunction", "This function is not available in demoversion!"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }
        else
        {
          string text2 = string.Empty;
          string text3 = Path.Combine(Config.configGlobal.shapesPath, "c - vehicles 3d/a - low/car/vw golf.vcm");
          // The vehicle class is trimmed and lower-cased, then matched against trailer, truck, bus
          // and motorcycle; any other class, including an empty one, falls through to type 0.
          string b = secToken.VehicleClass().Trim().ToLower();
          // A trailer is a semitrailer unless the first wheelbase is over 2.5 m, there is more
          // than one axle, and that wheelbase exceeds the front overhang. Example: wheelbases
          // "6.2;1.3", three axles and a 1.0 m overhang give SteeredTrailer. A parse error is
          // logged and leaves SemiTrailer.
          CarType carType = CarType.SemiTrailer;
          try
          {
            string[] array = secToken.Wheelbases().Split(new char[]
						{
							';'
						});
            double num2 = ((array != null) ? double.Parse(array[0]) : 0.0);
            if (num2 > 2.5 && secToken.AxleCount() > 1 && num2 > secToken.FrontOverhang())
            {
              carType = CarType.SteeredTrailer;
            }
          }
          catch (Exception ex)
          {
            Console.Error.WriteLine(ex);
          }
          if (string.Compare(b, "trailer") == 0)
          {
            SimApi.car_SetDefault(
              this.bodyID, (int)carType, 2);
            text3 = Path.Combine(Config.configGlobal.shapesPath, "c - vehicles 3d/a - low/trailer/semitrailer box.vcm");
          }
          else if (string.Compare(b, "truck") == 0)
          {
            SimApi.car_SetDefault(
              this.bodyID, 1, 2);
            text3 = Path.Combine(Config.configGlobal.shapesPath, "c - vehicles 3d/a - low/truck/iveco es.vcm");
          }
          else if (string.Compare(b, "bus") == 0)
          {
            SimApi.car_SetDefault(
              this.bodyID, 5, 2);
            text3 = Path.Combine(Config.configGlobal.shapesPath, "c - vehicles 3d/a - low/other/karosa.vcm");
          }
          else if (string.Compare(b, "motorcycle") == 0)
          {
            SimApi.car_SetDefault(
              this.bodyID, 6, 2);
            text3 = Path.Combine(Config.configGlobal.shapesPath, "c - vehicles 3d/a - low/bike/honda cbr 600.vcm");
          }
          else
          {
            SimApi.car_SetDefault(
              this.bodyID, 0, 2);
          }
          string s = this.sShape;
          string value;
          // cpath gets the token's shape file, the class default text3 and the root path. The
          // surface is set only when the result differs from sShape.
          if (s != (value = Config.configGlobal.cpath(secToken.ShapeFile(), text3, new string[] { Config.configGlobal.rootPath })))
          {
            SimApi.body_SetSurface(this.bodyID, this.sShape = value);
          }
          this.sVehiclePart = secToken.Make() + " / " + secToken.Model();
          // Each token value is applied only when it is positive; otherwise the value the car
          // already has is added to text2 for the warning shown at the end.
          if (secToken.Mass() > 0.0)
          {
            SimApi.body_SetMass(this.bodyID, secToken.Mass());
          }
          else
          {
            text2 += string.Format(Local.Instance().GetFormat("defmass", "mass: {0} kg\n"), this.mass.ToString("f3"));
          }
          if (secToken.AxleCount() > 0)
          {
            // The axle count is cast to int and limited to 1..5 before it is set, matching the
            // numAxles setter.
            SimApi.car_SetAxleCount(this.bodyID, ((int)secToken.AxleCount()).Limit(1, 5));
          }
          else
          {
            text2 += string.Format(Local.Instance().GetFormat("defnumaxles", "number of axles: {0}\n"), this.numAxles.ToString());
          }
          try
          {
            // A missing trailing entry reuses the last one: "1.6;1.8" gives 1.6 m on axle 1 and
            // 1.8 m on axles 2 to 5. Each axle has its own try, so one bad number skips only that
            // axle.
            string[] array2 = secToken.TrackWidths().Split(new char[]
						{
							';'
						});
            for (int j = 0; j < 5; j++)
            {
              try
              {
                double num3 = double.Parse(array2[Math.Min(j, array2.Length - 1)]);
                if (num3 > 0.0)
                {
						      	SimApi.car_SetAxleWidth(
						      		this.bodyID, j + 1, num3);
                }
                else
                {
                  // A zero width is reported for each of the five axle slots, even those beyond
                  // the current axle count.
                  text2 += string.Format(Local.Instance().GetFormat("deftrackwaxle", "track width {0}: {1} m\n"), j + 1, this.trackAxle[j].ToString("f3"));
                }
              }
              catch (Exception ex2)
              {
                Console.Error.WriteLine(ex2);
              }
            }
          }
          catch (Exception ex3)
          {
            Console.Error.WriteLine(ex3);
          }
          try
          {
            string[] array3 = secToken.Wheelbases().Split(new char[]
						{
							';'
						});
            // k = 0..3 fills wheelbases at axle base indexes 2..5, reusing the last list entry as
            // for track widths.
            for (int k = 0; k < 4; k++)
            {
              try
              {
                double num4 = double.Parse(array3[Math.Min(k, array3.Length - 1)]);
                if (num4 > 0.0)
                {
						      	SimApi.car_SetAxleBase(
						      		this.bodyID, k + 2, num4);
                }
                else
                {
						      	double num5;
						      	SimApi.car_GetAxleBase(
						      		this.bodyID, k + 2, out num5);
                  // A missing wheelbase is reported only if it lies within the car's axles. With
                  // two axles, only k = 0 (axles 1–2) can add a warning.
                  if (k < this.numAxles - 1)
                  {
                    text2 += string.Format(Local.Instance().GetFormat("defwheelbase", "wheelbase {0} - {1}: {2} m\n"), k + 1, k + 2, num5.ToString("f3"));
                  }
                }
              }
              catch (Exception ex4)
              {
                Console.Error.WriteLine(ex4);
              }
            }
          }
          catch (Exception ex5)
          {
            Console.Error.WriteLine(ex5);
          }
          if (secToken.CogToFrontAxle() > 0.0)
          {
          	SimApi.car_SetAxleBase(
          		this.bodyID, 1, secToken.CogToFrontAxle());
          }
          else
          {
            // Without a token value, the centre of gravity is set to half the first wheelbase: a
            // 2.6 m wheelbase gives 1.3 m. With a single axle the current value is kept and only
            // reported.
            if (this.numAxles > 1)
            {
              double num6 = 0.0;
			      	SimApi.car_GetAxleBase(
			      		this.bodyID, 2, out num6);
			      	SimApi.car_SetAxleBase(
			      		this.bodyID, 1, num6 / 2.0);
            }
            text2 += string.Format(Local.Instance().GetFormat("defcogtofa", "cog to front axle: {0} m\n"), this.cogToFrontAxle.ToString("f3"));
          }
          if (secToken.FrontOverhang() > 0.0)
          {
					SimApi.car_SetOverhang(
							this.bodyID, secToken.FrontOverhang());
          }
          else
          {
            // The front overhang is length minus rear overhang minus all wheelbases, and is
            // applied only when positive. Example: 4.5 − 0.9 − 2.6 gives 1.0 m.
            if (secToken.Length() > 0.0 && secToken.RearOverhang() > 0.0)
            {
              double num7 = 0.0;
              for (int l = 0; l < this.numAxles - 1; l++)
              {
                double num8 = 0.0;
				      	SimApi.car_GetAxleBase(
				      		this.bodyID, l + 2, out num8);
                num7 += num8;
              }
              num7 = secToken.Length() - secToken.RearOverhang() - num7;
              if (num7 > 0.0)
              {
						SimApi.car_SetOverhang(
								this.bodyID, num7);
              }
            }
            text2 += string.Format(Local.Instance().GetFormat("defoverhang", "overhang: {0} m\n"), this.overhang.ToString("f3"));
          }
          if (secToken.Length() > 0.0)
          {
            double num9 = 0.0;
            double num10 = 0.0;
            double num11 = this.height;
            // body_GetSize returns length, width and height in that order; only the length is
            // replaced, and the other two are passed back unchanged.
            SimApi.body_GetSize(this.bodyID, out num11, out num9, out num10);
            SimApi.body_SetSize(this.bodyID, secToken.Length(), num9, num10);
          }
          else
          {
            // Without a length, the length is the front and rear overhangs plus all wheelbases:
            // 0.9 + 1.0 + 2.6 gives 4.5 m. It is set only when both overhangs are given.
            if (secToken.FrontOverhang() > 0.0 && secToken.RearOverhang() > 0.0)
            {
              double num12 = 0.0;
              for (int m = 0; m < this.numAxles - 1; m++)
              {
                double num13 = 0.0;
				      	SimApi.car_GetAxleBase(
				      		this.bodyID, m + 2, out num13);
                num12 += num13;
              }
              num12 = secToken.FrontOverhang() + secToken.RearOverhang() + num12;
              if (num12 > 0.0)
              {
                double num14 = 0.0;
                double num15 = 0.0;
                double num16 = this.height;
                SimApi.body_GetSize(this.bodyID, out num16, out num14, out num15);
                SimApi.body_SetSize(this.bodyID, num12, num14, num15);
              }
            }
            text2 += string.Format(Local.Instance().GetFormat("deflength", "length: {0} m\n"), this.length.ToString("f3"));
          }
          try
          {
            // Only the first field of the width list is used, and the length and height read back
            // from the body are kept.
            double num17 = double.Parse(secToken.Width().Split(new char[]
						{
							';'
						})[0]);
            if (num17 > 0.0)
            {
              double num18 = 0.0;
              double num19 = 0.0;
              double num20 = this.length;
              SimApi.body_GetSize(this.bodyID, out num18, out num20, out num19);
              SimApi.body_SetSize(this.bodyID, num18, num17, num19);
            }
            else
            {
              text2 += string.Format(Local.Instance().GetFormat("defwidth", "width: {0} m\n"), this.width.ToString("f3"));
            }
          }
          catch (Exception ex6)
          {
            Console.Error.WriteLine(ex6);
          }
          try
          {
            // The first Height field is the body height; the block below reads the second field of
            // the same list as ground clearance. Example: "1.45;0.15".
            double num21 = double.Parse(secToken.Height().Split(new char[]
						{
							';'
						})[0]);
            if (num21 > 0.0)
            {
              double num22 = 0.0;
              double num23 = 0.0;
              double num24 = this.width;
              SimApi.body_GetSize(this.bodyID, out num22, out num23, out num24);
              SimApi.body_SetSize(this.bodyID, num22, num23, num21);
            }
            else
            {
              text2 += string.Format(Local.Instance().GetFormat("defheight", "height: {0} m\n"), this.height.ToString("f3"));
            }
          }
          catch (Exception ex7)
          {
            Console.Error.WriteLine(ex7);
          }
          try
          {
            string[] array4 = secToken.Height().Split(new char[]
						{
							';'
						});
            if (array4.Length > 1)
            {
              double num25 = double.Parse(array4[1]);
              if (num25 > 0.0)
              {
						SimApi.car_SetHeight(
								this.bodyID, num25);
              }
            }
          }
          catch (Exception ex8)
          {
            Console.Error.WriteLine(ex8);
          }
          try
          {
            string[] array5 = secToken.Tires().Split(new char[]
						{
							';'
						});
            // Tire slots reuse the last list entry in the same way. Each slot is applied at once,
            // and one exception stops all the slots after it.
            for (int n = 0; n < 5; n++)
            {
              this.sAxleTires[n] = array5[Math.Min(n, array5.Length - 1)];
              this.ApplyAxleTires(n + 1);
            }
          }
          catch (Exception ex9)
          {
            Console.Error.WriteLine(ex9);
          }
          // Every value that fell back to a default is listed in one warning, unless the UI is
          // quiet.
          if (text2.Length > 0 && !DocWin.global().IsQuiet())
          {
            MessageBox.Show(text2, Local.Instance().GetText("defvalues", "This values not defined; assuming"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }
      }
      catch (Exception ex10)
      {
        // Any exception left over is logged, and the body is still placed and the leader still
        // handled below.
        Console.Error.WriteLine(ex10);
      }
      SimApi.body_ToPlane(this.bodyID);
      // When re-applying, a trailer type keeps the leader read at the start. Any other type is
      // unlinked and its former leader reselected, as in the vehicleType setter.
      if (bApplyDefs)
      {
        if (num > -1)
        {
          if (UndoManager.holdGlobal.holding)
          {
            UndoManager.holdGlobal.Add(new DsLeaderTrailer(this));
          }
          if (this.vehicleType != CarType.SemiTrailer && this.vehicleType != CarType.SteeredTrailer && this.vehicleType != CarType.UnsteeredTrailer)
          {
			    	SimApi.car_SetLeader(
			    		this.bodyID, -1);
            this.UpdateTrailerLink();
            OpenGlControl.SelByRaySimpleNonQuery(0.0, num);
          }
          else
          {
			    	SimApi.car_SetLeader(
			    		this.bodyID, num);
            this.UpdateTrailerLink();
          }
        }
        // EndEdit runs whenever bApplyDefs is true, pairing with the BeginEdit above when undo was
        // holding.
        this.EndEdit();
        OpenGlControl.SelByRaySimpleNonQuery(0.0, this.bodyID);
      }
    }
    #endregion
  }
}
