/*
 * Extends a vehicle object of the document with per-wheel axle arrays, trailer coupling and a
 * panel for editing sequences, keeping most values in the native simulation reached through vc22_n
 * by passing this.ma. Reads go straight to vc22_n. Each coupling or hitch setter stops evaluation,
 * adds undo entries for this car and every trailer behind it, changes the native data, then
 * re-evaluates dependents and redraws. The leader and trailer links form a chain, and undo
 * recording follows it until it ends or returns to its start. The panel built in aq adds inputs
 * bound to this car and to the chosen sequence, plus buttons whose click handlers switch drive
 * mode, coupling and hitch state on the sequence held in the button's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace V.Core
{
    using Utils.ComponentModel;
    using Utils;
    using Forms;
    using Lang;

    public partial class vc22_r : vc22_t, Utils.ComponentModel.vc22_b
    {
        #region Axle Properties
        /// <summary>
        /// Ten per-wheel tire values ordered axle 1 left, axle 1 right, and so on up to axle 5
        /// right. The entry for axle n sits at 2*(n-1), plus 1 for the right side, so axle 3 right
        /// is index 5. Each read builds a new array, so writing into it leaves the car unchanged.
        /// </summary>
        [XmlIgnore,
         Browsable(false)]
        public double[] tireMaxS
        {
            get
            {
                return new double[10] {
                    base.maxSaxle1L, base.maxSaxle1R, base.maxSaxle2L, base.maxSaxle2R, base.maxSaxle3L,
                    base.maxSaxle3R, base.maxSaxle4L, base.maxSaxle4R, base.maxSaxle5L, base.maxSaxle5R
                };
            }
        }

        /// <summary>
        /// Per-wheel spring stiffness in the same ten-slot left/right order as tireMaxS, rebuilt on
        /// every read.
        /// </summary>
        [XmlIgnore,
         Browsable(false)]
        public double[] stiffness
        {
            get
            {
                return new double[10] {
                    base.stiffness1L, base.stiffness1R, base.stiffness2L, base.stiffness2R, base.stiffness3L,
                    base.stiffness3R, base.stiffness4L, base.stiffness4R, base.stiffness5L, base.stiffness5R
                };
            }
        }
        
        /// <summary>
        /// Per-wheel damping in the same ten-slot order as tireMaxS; the array is built fresh on
        /// each read, so edits to it are not written back.
        /// </summary>
        [XmlIgnore,
         Browsable(false)]
        public double[] damping 
        {
            get
            {
                return new double[10] {
                    base.damping1L, base.damping1R, base.damping2L, base.damping2R, base.damping3L,
                    base.damping3R, base.damping4L, base.damping4R, base.damping5L, base.damping5R
                };
            }
        }
        #endregion

        #region Trailer Properties
        /// <summary>
        /// The car this one is coupled behind, held in the native simulation rather than in a
        /// field.
        /// </summary>
        [XmlIgnore,
         Browsable(false)]
        public vc22_r leader
        {
            get
            {
                int leaderid = -1;
                vc22_n.car_GetLeader(this.ma, out leaderid);
                // The leader id from vc22_n is resolved through document.l, and the cast gives
                // null whenever the object found is not a vc22_r.
                return this.document.l(leaderid) as vc22_r;
            }
            set
            {
                // Goes ahead only when value differs from the current leader and either value is
                // null, which detaches, or value has no trailer yet and this car is not already
                // one of its leaders. A car therefore tows at most one trailer and no coupling
                // loop can form; any other value is ignored silently.
                if (!(!(this.leader != value) || (value != null && (value.trailer != null || value.b(this)))))
                {
                    this.gg();
                    vc22_ac.a();
                    // Undo entries for the whole chain are added before the native link changes,
                    // and the hx entry only while the global hold is active.
                    this.bj();
                    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new hx(this));
                    int leaderid;
                    // Evaluation is stopped before the old leader id is read and the new one is
                    // written; the old id is kept so the former tow car can be redrawn as well.
                    vc22_n.sim_EvalStop();
                    vc22_n.car_GetLeader(this.ma, out leaderid);
                    // A null value writes -1 as the leader id.
                    vc22_n.car_SetLeader(this.ma, value != null ? value.id : -1);
                    // Every change of coupling resets the steered-trailer initial angle to zero.
                    vc22_n.car_SetSteeredTrailerInitialAngle(this.ma, 0.0);
                    this.a((vc22_t)null);
                    this.gj();
                    // This car is redrawn, and the former leader too when there was one; leaderid
                    // below 0 skips the second call.
                    vc22_w.a(0, this.ma);
                    if (leaderid > -1)
                        vc22_w.a(0, leaderid);
                }
            }
        }
        /// <summary>
        /// The car coupled behind this one, resolved from the native trailer id the same way leader
        /// resolves its id, and null when the lookup yields no vc22_r.
        /// </summary>
        [XmlIgnore,
         Browsable(false)]
        public vc22_r trailer
        {
            get 
            {
                int trailerid = -1;
                vc22_n.car_GetTrailer(this.ma, out trailerid);
                return this.document.l(trailerid) as vc22_r;
            }
        }
        /// <summary>
        /// Leader shown in the property grid as the text "number: name"; the setter takes the same
        /// format.
        /// </summary>
        [XmlIgnore,
         Browsable(true),
         Category("Trailer"),
         MergableProperty(true),
         V.Lang.vc22_c("leadername", "leader name", "Trailer"),
         Editor(typeof(V.Core.Utils.vc22_g), typeof(System.Drawing.Design.UITypeEditor))]
        public string leaderName
        {
            get
            {
                vc22_r r = this.leader;
                // Without a leader the grid shows an empty string.
                return r != null ? string.Format("{0}: {1}", r.number, r.name) : string.Empty;
            }
            set
            {
                // Scans document objects for the first vc22_r whose "number: name" text equals
                // value; when two cars give the same text, the one met first wins. An empty or
                // unmatched string falls through and detaches this car.
                foreach (vc22_t h in this.document.dynaObjects)
                {
                    vc22_r r = h as vc22_r;
                    if (r != null && string.Format("{0}: {1}", r.number, r.name) == value)
                    {
                        this.leader = r;
                        return;
                    }
                }
                this.leader = null;
            }
        }
        /// <summary>
        /// Hitch overhang is the second of five native hitch parameters, which car_GetHitchParams
        /// and car_SetHitchParams always move together with drawbar length, height and the two
        /// lateral offsets.
        /// </summary>
        [XmlIgnore,
         Browsable(true),
         Category("Trailer"),
         MergableProperty(true),
         V.Lang.vc22_c("hitchoverhang", "hitch overhang [m]", "Trailer"),
         Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
        [V.Core.Utils.vc22_n(-3, 3, 0.01, false)]
        public double hitchOverhang 
        {
            get
            {
                double r = 0, d = 0, h = 0, ho = 0, hl = 0;
                vc22_n.car_GetHitchParams(this.ma, out r, out d, out h, out ho, out hl);
                return d;
            }
            set 
            {
                // The value is passed through vc22_h.b with bounds -100 and 100, and nothing
                // happens unless the result differs from the current overhang.
                double d = V.Core.Utils.vc22_h.b(value, -100, 100);
                if (this.hitchOverhang != d)
                {
                    // All hitch setters keep this order: undo entries for the chain via bj plus an
                    // hu entry while holding, stop evaluation, read all five parameters, write
                    // them back with one replaced, body_ToPlane, re-evaluate dependents and
                    // redraw.
                    this.gg();
                    vc22_ac.a();
                    this.bj();
                    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                    double r, old, h, ho, hl;
                    vc22_n.sim_EvalStop();
                    // The set call takes the full parameter set in the order drawbar length,
                    // overhang, height, trailer offset, leader offset, so reading all five first
                    // keeps the four untouched values.
                    vc22_n.car_GetHitchParams(this.ma, out r, out old, out h, out ho, out hl);
                    vc22_n.car_SetHitchParams(this.ma, r, d, h, ho, hl);
                    vc22_n.body_ToPlane(this.ma);
                    this.a((vc22_t)null);
                    this.gj();
                    vc22_w.a(0, this.ma);
                }
            }
        }
        /// <summary>
        /// Hitch height is the third native hitch parameter.
        /// </summary>
        [XmlIgnore,
         Browsable(true),
         Category("Trailer"),
         MergableProperty(true),
         V.Lang.vc22_c("hitchheight", "hitch height [m]", "Trailer"),
         Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
        [V.Core.Utils.vc22_n(-3, 3, 0.01, false)]
        public double hitchHeight 
        {
            get
            {
                double r = 0, d = 0, h = 0, ho = 0, hl = 0;
                vc22_n.car_GetHitchParams(this.ma, out r, out d, out h, out ho, out hl);
                return h;
            }
            set
            {
                // Passed through vc22_h.b with bounds -100 and 100, as for hitchOverhang.
                double d = V.Core.Utils.vc22_h.b(value, -100, 100);
                if (this.hitchHeight != d)
                {
                    this.gg();
                    vc22_ac.a();
                    this.bj();
                    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                    double r, o, old, ho, hl;
                    vc22_n.sim_EvalStop();
                    vc22_n.car_GetHitchParams(this.ma, out r, out o, out old, out ho, out hl);
                    // Only the height slot is replaced; the other four are the values just read.
                    vc22_n.car_SetHitchParams(this.ma, r, o, d, ho, hl);
                    vc22_n.body_ToPlane(this.ma);
                    this.a((vc22_t)null);
                    this.gj();
                    vc22_w.a(0, this.ma);
                }
            }
        }
        /// <summary>
        /// Lateral hitch offset on the trailer side, the fourth native hitch parameter.
        /// </summary>
        [XmlIgnore,
         Browsable(true),
         Category("Trailer"),
         MergableProperty(true),
         V.Lang.vc22_c("hitchoffset", "hitch y-offset - trailer [m]", "Trailer"),
         Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
        [V.Core.Utils.vc22_n(-5, 5)]
        public double hitchOffset 
        {
            get
            {
                double r = 0, d = 0, h = 0, ho = 0, hl = 0;
                vc22_n.car_GetHitchParams(this.ma, out r, out d, out h, out ho, out hl);
                return ho;
            }
            set
            {
                // Bounds here are -5 and 5, matching the range attribute.
                double d = V.Core.Utils.vc22_h.b(value, -5, 5);
                if (this.hitchOffset != d)
                {
                    this.gg();
                    vc22_ac.a();
                    this.bj();
                    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                    double r, o, h, old, hl;
                    vc22_n.sim_EvalStop();
                    vc22_n.car_GetHitchParams(this.ma, out r, out o, out h, out old, out hl);
                    vc22_n.car_SetHitchParams(this.ma, r, o, h, d, hl);
                    vc22_n.body_ToPlane(this.ma);
                    this.a((vc22_t)null);
                    this.gj();
                    vc22_w.a(0, this.ma);
                }
            }
        }
        /// <summary>
        /// Lateral hitch offset on the tow car side, the fifth native hitch parameter.
        /// </summary>
        [XmlIgnore,
         Browsable(true),
         Category("Trailer"),
         MergableProperty(true),
         V.Lang.vc22_c("hitchoffsetleader", "hitch y-offset - tow car [m]", "Trailer"),
         Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
        [V.Core.Utils.vc22_n(-5, 5)]
        public double hitchOffsetLeader 
        {
            get
            {
                double r = 0, d = 0, h = 0, ho = 0, hl = 0;
                vc22_n.car_GetHitchParams(this.ma, out r, out d, out h, out ho, out hl);
                return hl;
            }
            set 
            {
                // Bounds -5 and 5, like hitchOffset.
                double d = V.Core.Utils.vc22_h.b(value, -5, 5);
                if (this.hitchOffsetLeader != d)
                {
                    this.gg();
                    vc22_ac.a();
                    this.bj();
                    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                    double r, o, h, ho, old;
                    vc22_n.sim_EvalStop();
                    vc22_n.car_GetHitchParams(this.ma, out r, out o, out h, out ho, out old);
                    vc22_n.car_SetHitchParams(this.ma, r, o, h, ho, d);
                    vc22_n.body_ToPlane(this.ma);
                    this.a((vc22_t)null);
                    this.gj();
                    vc22_w.a(0, this.ma);
                }
            }
        }
        /// <summary>
        /// Length of drawbar length.
        /// </summary>
        [XmlIgnore,
         Browsable(true),
         Category("Trailer"),
         MergableProperty(true),
         V.Lang.vc22_c("drawbarlength", "drawbar length [m]", "Trailer"),
         Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 20)]
        public double drawbarLength
        {
            get
            {
                double r = 0, d = 0, h = 0, ho = 0, hl = 0;
                vc22_n.car_GetHitchParams(this.ma, out r, out d, out h, out ho, out hl);
                return r;
            }
            // Drawbar length is the first native hitch parameter.
            set
            {
                // The lower bound of 0.01 passed to vc22_h.b keeps the length above zero.
                double d = V.Core.Utils.vc22_h.b(value, 0.01, 100);
                if (this.drawbarLength != d)
                {
                    this.gg();
                    vc22_ac.a();
                    this.bj();
                    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                    double r, o, h, ho, hl;
                    vc22_n.sim_EvalStop();
                    vc22_n.car_GetHitchParams(this.ma, out r, out o, out h, out ho, out hl);
                    vc22_n.car_SetHitchParams(this.ma, d, o, h, ho, hl);
                    vc22_n.body_ToPlane(this.ma);
                    this.a((vc22_t)null);
                    this.gj();
                    vc22_w.a(0, this.ma);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the base class entry for key when there is one. Otherwise it asks vc22_n for the
        /// car sequence id at key and wraps it in a new hp with the time that key maps to.
        /// </summary>
        public override vc22_t.gu g(int key)
        {
            vc22_t.gu u = base.g(key);
            if(u != null)
                return u;
            int id = -1;
            vc22_n.carseq_GetIdFromKey(this.ma, key, out id);
            return new hp(this, id, vc22_n.sim_TimeFromKey(key));
        }

        #region CarSequences Property
        [XmlIgnore,
         Browsable(false)]
        public override object[] sequences
        {
            // Builds one hp per native car sequence, indexed 0 to count-1 with time 0.0. A count
            // of zero gives an empty array, and any exception is logged and gives null instead of
            // an array.
            get
            {
                try
                {
                    List<hp> list = new List<hp>();
                    int count = 0;
                    vc22_n.carseq_GetCount(this.ma, out count);
                    for (int i = 0; i < count; i++)
                        list.Add(new hp(this, i, 0.0));
                    return list.ToArray();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Fills initial position and orientation at keytime <paramref name="key"/>.
        /// </summary>
        /// <param name="key">Keytime for info.</param>
        /// <param name="heading">(out) Heading angle in tow direction [rad].</param>
        /// <param name="yaw">(out) Yaw angle referring to tow direction as x-axis [rad].</param>
        /// <param name="posX">(out) X-Position [m].</param>
        /// <param name="posY">(out) Y-Position [m].</param>
        public override void ak(int key, out double heading, out double yaw, out double posX, out double posY)
        {
            // Keys above 1 map to kinematic sequence entries by integer division: keys 2 and 3
            // give entry 0, keys 4 and 5 give entry 1. Keys 0 and 1 use the initial body pose.
            if (key > 1)
            {
                vc22_n.kinematicseq_GetPosition(this.ma, (key / 2) - 1, out posX, out posY);
                double z;
                // Only yaw and heading are passed on; z is discarded.
                vc22_n.kinematicseq_GetRotation(this.ma, (key / 2) - 1, 1, out z, out yaw, out heading);
            }
            else
            {
                double z;
                vc22_n.body_GetInitialRotation(this.ma, out z, out yaw, out heading);
                // A coupled semitrailer or unsteered trailer reports hitch point 0 as its start
                // instead of its own initial body position, so its start follows the tow car.
                // Steered trailers and uncoupled cars use the body position.
                if (this.leader != null && (this.vehicleType == CarType.SemiTrailer || this.vehicleType == CarType.UnsteeredTrailer))
                    vc22_n.car_GetHitchPoint(this.ma, 0, out posX, out posY, out z);
                else
                    vc22_n.body_GetInitialPosition(this.ma, out posX, out posY, out z);
            }
        }

        #region Evaluate Methods And Serialize Members Handling
        /// <summary>
        /// Records the state of this car and its trailers for undo.
        /// </summary>
        public override void bj()
        {
            // Nothing is recorded unless the global hold is active.
            if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
            {
                vc22_r first = this;
                vc22_r r = this;
                // Walks this car and then each trailer behind it, passing a new hb for each to
                // holdGlobal.a. The comparison with first ends the walk if the trailer links ever
                // lead back to this car.
                while (r != null)
                {
                    V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_t.hb(r));
                    if ((r = r.trailer) == first)
                        break;
                }
            }
        }

        /// <summary>
        /// Evalutates changes for this and dependent objects.
        /// </summary>
        public override void a(vc22_t source, bool full)
        {
            // Evaluation is stopped before the native dependency update. The source id is -1 when
            // source is null, and full is passed as 1 or 0.
            vc22_n.sim_EvalStop();
            vc22_n.body_UpdateDependencies(this.ma, source != null ? source.id : -1, 1, full ? 1 : 0);
        }

        /// <summary>
        /// Test if <paramref name="car"/> was the leader car.
        /// </summary>
        /// <param name="car">Leader car candidate.</param>
        /// <returns>True if <paramref name="car"/> is the leader object, otherwise false.</returns>
        public bool b(vc22_r car)
        {
            // A null car gives false without a native call.
            return car != null && vc22_n.car_IsLeader(this.ma, car.id) != 0;
        }

        /// <summary>
        /// Initialises the tire radius and width of an axle from its tire size string.
        /// </summary>
        /// <param name="axle">The axle to update.</param>
        public void i(int axle)
        {
            // Any exception, such as an axle number outside the stored strings, is caught and
            // logged, and the axle tire stays unchanged.
            try
            {
                // axle counts from 1, so its string is the entry at axle - 1; a null entry leaves
                // the tire unchanged.
                string tireIni = pa[axle - 1];
                if (tireIni != null)
                {
                    // Normalises the text: trims it, upper-cases it, removes spaces, and turns
                    // commas into dots and backslashes into slashes, so "205/55 r16" becomes
                    // "205/55R16".
                    tireIni = tireIni.Trim().ToUpper().Replace(" ", "").Replace(",", ".").Replace("\\", "/");
                    if (tireIni.Length > 0)
                    {
                        // Matches optional leading letters, width A, an optional "/" with aspect
                        // ratio B, then letters or hyphens, then rim diameter C. A string that
                        // does not match leaves the axle unchanged.
                        Regex reg = new Regex(@"^[A-Z]*(?<A>\d+[.]?\d*)(/(?<B>\d+[.]?\d*))?[A-Z-]+(?<C>\d+[.]?\d*)");
                        if (reg.IsMatch(tireIni))
                        {
                            Match m = reg.Match(tireIni);
                            double W = double.Parse(m.Result("${A}"), CultureInfo.InvariantCulture);
                            double R = double.Parse(m.Result("${C}"), CultureInfo.InvariantCulture);
                            // When there is no aspect ratio, 82 is used, and a width under 40 is
                            // taken as inches and converted to millimetres.
                            double AR = 82;
                            if (m.Result("${B}").Length > 0)
                                AR = double.Parse(m.Result("${B}"), CultureInfo.InvariantCulture);
                            else
                                if (W < 40)
                                    W *= 25.4;
                            // Radius in metres is half of the rim diameter (inches to mm) plus two
                            // sidewalls of W*AR percent. For "205/55R16": (406.4 + 205*0.55*2)*0.5
                            // = 315.95 mm, giving 0.31595 m, width 0.205 m. For "7.50-16": W
                            // becomes 190.5 mm and radius (406.4 + 190.5*0.82*2)*0.5 = 359.41 mm.
                            vc22_n.car_SetAxleTire(this.ma, axle, (((R * 25.4) + (W * AR * 0.01 * 2.0)) * 0.5) * 0.001, W * 0.001);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Returns false only for axle or suspension properties whose axle number exceeds numAxles,
        /// and for Trailer properties on types other than the three trailer types. Everything else
        /// gives true, including null descriptors and parse failures.
        /// </summary>
        public bool a(PropertyDescriptor descriptor)
        {
            try
            {
                if (descriptor != null && descriptor.Category != null)
                {
                    // Axle categories carry the axle number as the single character at index 5, so
                    // "Axle 3" gives 3; only one digit is read.
                    if (descriptor.Category.StartsWith("Axle"))
                        return int.Parse(descriptor.Category.Substring(5, 1)) <= this.numAxles;
                    else if(descriptor.Category == "Suspension")
                    {
                        // The axle digit follows the prefix, at index 7 after "damping" and at
                        // index 9 after "stiffness", so "stiffness4R" gives 4. Other suspension
                        // names fall through to true.
                        if (descriptor.Name.StartsWith("damping"))
                            return int.Parse(descriptor.Name.Substring(7, 1)) <= this.numAxles;
                        else if (descriptor.Name.StartsWith("stiffness"))
                            return int.Parse(descriptor.Name.Substring(9, 1)) <= this.numAxles;
                    }
                    else if (descriptor.Category.StartsWith("Trailer"))
                    {
                        return this.vehicleType == CarType.SemiTrailer
                            || this.vehicleType == CarType.SteeredTrailer
                            || this.vehicleType == CarType.UnsteeredTrailer;
                    }
                }
            }
            catch(Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return true;
        }
        #endregion

        public override bool j() { return true; }

        /// <summary>
        /// Create parameter set.
        /// </summary>
        /// <param name="panel">Target panel for the input controls.</param>
        /// <param name="point">Mouse location.</param>
        /// <returns>Input control object.</returns>
        protected override object aq(V.Forms.vc22_q panel, PointF point)
        {
            // Adds inputs for the sequence the base call returns for point and always returns
            // panel.g(). When there is no sequence, or an exception is logged, nothing more is
            // added.
            try
            {
                hp sequence = base.aq(panel, point) as hp;
                // Only a sequence that is not the first gets an hs for its interval inputs.
                hs interval = sequence != null && sequence.isFirst == false ? new hs(sequence) : null;
                if (sequence != null)
                {
                    if (this.vehicleType == CarType.SemiTrailer
                        || this.vehicleType == CarType.SteeredTrailer
                        || this.vehicleType == CarType.UnsteeredTrailer)
                    {
                        // An uncoupled trailer gets an attach button only if some other car has no
                        // trailer, is not led by this car and overlaps this car in 2D at the
                        // selected key's time. OnAttachClick repeats this same test, and at most
                        // one button is added.
                        if (this.leader == null)
                        {
                            foreach (vc22_t r in this.document.dynaObjects)
                            {
                                vc22_r h = r as vc22_r;
                                if (h != this && h != null && h.trailer == null && !h.b(this) && vc22_n.body_TestOverlap2D(this.ma, h.id, vc22_n.sim_TimeFromKey(this.document.selectedKey)) != 0)
                                {
                                    V.Forms.vc22_a j = panel.a(V.Lang.vc22_b.a().a("attach", "attach"), null, "");
                                    if (j == null)
                                        break;
                                    j.Click += new EventHandler(this.OnAttachClick);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A coupled trailer gets a detach button instead.
                            V.Forms.vc22_a h = panel.a(V.Lang.vc22_b.a().a("detach", "detach"), null, "");
                            if (h != null)
                                h.Click += new EventHandler(this.OnDetachClick);
                        }
                    }
                    if (interval != null)
                    {
                        // deltaT and deltaS receive opposite signs in their last argument, swapped
                        // by isTimeSequence.
                        panel.a(interval, "deltaT", 0.0, vc22_n.sim_GetMaxTime(), 0.01, V.Lang.vc22_b.a().a("time", "time"), V.Lang.vc22_b.a().a("sec", "s"), interval.isTimeSequence ? -1 : 1);
                        panel.a(interval, "deltaS", 0.0, 200.0, 1.0, V.Lang.vc22_b.a().a("distance", "distance"), V.Lang.vc22_b.a().a("metre", "m"), interval.isTimeSequence ? 1 : -1);
                    }
                    panel.a(this, "v0", 0.0, 250.0, 1.0, V.Lang.vc22_b.a().a("v0", "v (t=0s)"), V.Lang.vc22_b.a().a("km/h", "km/h"));
                    panel.a(this, "vni0", -180.0, 180.0, 1.0, V.Lang.vc22_b.a().a("vni0", "vni (t=0s)"), V.Lang.vc22_b.a().a("deg", "deg"));
                    panel.a(this, "omega0z", -10.0, 10.0, 0.1, V.Lang.vc22_b.a().a("omega0z", "omega-z (t=0s)"), V.Lang.vc22_b.a().a("rad/s", "rad/s"));
                    panel.a(this, "phi0", -180.0, 180.0, 1.0, V.Lang.vc22_b.a().a("phi0", "phi (t=0s)"), V.Lang.vc22_b.a().a("deg", "deg"));
                    panel.a(sequence, "steeringTime", 0.0, 10.0, 0.01, V.Lang.vc22_b.a().a("steeringtime", "steering time"), V.Lang.vc22_b.a().a("sec", "s"));
                    
                    // One steering input per axle, numbered from 1.
                    for (int index = 0; index < this.numAxles; index++)
                        panel.a(sequence, string.Format("steeringAxle{0}", index + 1), -90.0, 90.0, 1.0, string.Format(V.Lang.vc22_b.a().c("steering", "steering {0}"), index + 1), V.Lang.vc22_b.a().a("deg", "deg"));

                    // The label names the current drive mode, which OnDriveModeClick cycles.
                    V.Forms.vc22_a button = panel.a(V.Lang.vc22_b.a().a(sequence.braking ? "brake" : sequence.backward ? "accelbackward" : "accelerate", sequence.braking ? "brake" : sequence.backward ? "accelerate - backward" : "accelerate"), sequence, "");
                    if (button != null)
                        button.Click += new EventHandler(this.OnDriveModeClick);

                    // Braking limits scale with adhesion but never drop below 1. Adhesion 1.2
                    // allows up to 11.772 m/s2 and 120 percent, while 0.8 still allows 9.81 m/s2
                    // and 100 percent.
                    double maxBrake = Math.Max(this.adhesion, 1.0);
                    panel.a(sequence, "brakeLag", 0.0, 5.0, 0.01, V.Lang.vc22_b.a().a("brakelag", "brake lag"), V.Lang.vc22_b.a().a("sec", "s"));
                    panel.a(sequence, "aDecel", 0.0, 9.81 * maxBrake, 0.01, V.Lang.vc22_b.a().a("acceleration", "acceleration"), V.Lang.vc22_b.a().a("m/s2", "m/s2"));
                    for (int index = 0; index < this.numAxles; index++)
                    {
                        double w = 0.0;
                        vc22_n.car_GetAxleWidth(this.ma, (index + 1), out w);
                        // Axles reported wider than 0.1 m get separate left and right brake
                        // inputs; narrower ones get a single input.
                        if (w > 0.1)
                        {
                            panel.a(sequence, string.Format("brakeAxle{0}L", index + 1), 0.0, 100.0 * maxBrake, 1.0, string.Format(V.Lang.vc22_b.a().c("axleleft", "axle {0} left"), index + 1), V.Lang.vc22_b.a().a("percent", "%"));
                            panel.a(sequence, string.Format("brakeAxle{0}R", index + 1), 0.0, 100.0 * maxBrake, 1.0, string.Format(V.Lang.vc22_b.a().c("axleright", "axle {0} right"), index + 1), V.Lang.vc22_b.a().a("percent", "%"));
                        }
                        else
                            panel.a(sequence, string.Format("brakeAxle{0}", index + 1), 0.0, 100.0 * maxBrake, 1.0, string.Format(V.Lang.vc22_b.a().c("axle", "axle {0}"), index + 1), V.Lang.vc22_b.a().a("percent", "%"));
                    }
                    panel.a(this, "adhesion", 0.01, 5.0, 0.01, V.Lang.vc22_b.a().a("adhesion", "adhesion"), "", this.document.frictionIntervals);

                    // The hitch button appears only for trailer types that have a leader, and its
                    // label names what the next click will do.
                    if (this.leader != null && (this.vehicleType == CarType.SemiTrailer
                        || this.vehicleType == CarType.SteeredTrailer
                        || this.vehicleType == CarType.UnsteeredTrailer))
                    {
                        button = panel.a(V.Lang.vc22_b.a().a(sequence.hitchBreaked? "hitchconnect" : "hitchdisconnect", sequence.hitchBreaked ? "hitch - connect" : "hitch - disconnect"), sequence, "");
                        if (button != null)
                            button.Click += new EventHandler(this.OnHitchClick);
                    }
                    // While holding, adds entries for this object, its trailer chain, the interval
                    // and sequence when the sequence is attached, and finally the document.
                    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                    {
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_t.hh(this));
                        this.bj();
                        if (sequence.isAttached)
                        {
                            if (interval != null)
                                V.Core.UndoRedo.vc22_a.holdGlobal.a(new hs.ht(interval));
                            V.Core.UndoRedo.vc22_a.holdGlobal.a(new hp.hr(sequence));
                        }
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_c.jy(this.document));
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return panel.g();
        }

        #region Event Handling
        /// <summary>
        /// Cycles the drive mode of the sequence in the button's Tag from accelerate to accelerate
        /// backward to brake and back to accelerate, then updates the label and redraws from the
        /// sequence time.
        /// </summary>
        private void OnDriveModeClick(object sender, EventArgs args)
        {
            this.fv();
            try
            {
                System.Windows.Forms.Button button = sender as System.Windows.Forms.Button;
                if (button != null)
                {
                    hp obj = (hp)button.Tag;
                    if (obj != null)
                    {
                        bool isNotAttached = !obj.isAttached;
                        // For a sequence that is not attached, evaluation is stopped and obj.c()
                        // is called between holdGlobal.p() and q() around the mode change.
                        if (isNotAttached)
                        {
                            V.Core.UndoRedo.vc22_a.holdGlobal.p();
                            vc22_n.sim_EvalStop();
                            obj.c();
                        }
                        // braking set means the next mode is accelerate, with both flags false.
                        if (obj.braking)
                        {
                            obj.braking = false;
                            obj.backward = false;
                        }
                        else if (obj.backward)
                        {
                            obj.braking = true;
                            obj.backward = false;
                        }
                        else
                        {
                            obj.braking = false;
                            obj.backward = true;
                        }
                        if (isNotAttached)
                            V.Core.UndoRedo.vc22_a.holdGlobal.q();
                        button.Text = V.Lang.vc22_b.a().a(obj.braking ? "brake" : obj.backward ? "accelbackward" : "accelerate", obj.braking ? "brake" : obj.backward ? "accelerate - backward" : "accelerate");
                        vc22_w.a(obj.t, this.ma);
                    }
                    this.document.de();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            this.fy();
        }

        /// <summary>
        /// Couples this car behind the first car that passes the same test used to show the attach
        /// button, and makes no change when none passes.
        /// </summary>
        private void OnAttachClick(object sender, EventArgs args)
        {
            V.Core.UndoRedo.vc22_a.holdGlobal.p();
            try
            {
                foreach (vc22_t r in this.document.dynaObjects)
                {
                    vc22_r h = r as vc22_r;
                    if (h != this && h != null && h.trailer == null && !h.b(this) && vc22_n.body_TestOverlap2D(this.ma, h.id, vc22_n.sim_TimeFromKey(this.document.selectedKey)) != 0)
                    {
                        this.leader = h;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            // After q(), the active form is refreshed when it is a vc22_q.
            V.Core.UndoRedo.vc22_a.holdGlobal.q();
            if (V.Forms.vc22_w.a().f() as V.Forms.vc22_q != null)
                (V.Forms.vc22_w.a().f() as V.Forms.vc22_q).e();
        }

        /// <summary>
        /// Removes the coupling by setting leader to null between holdGlobal.p() and q(), then
        /// refreshes the active vc22_q form.
        /// </summary>
        private void OnDetachClick(object sender, EventArgs args)
        {
            V.Core.UndoRedo.vc22_a.holdGlobal.p();
            this.leader = null;
            V.Core.UndoRedo.vc22_a.holdGlobal.q();
            if (V.Forms.vc22_w.a().f() as V.Forms.vc22_q != null)
                (V.Forms.vc22_w.a().f() as V.Forms.vc22_q).e();
        }

        /// <summary>
        /// Toggles hitchBreaked on the sequence in the button's Tag; an unattached sequence goes
        /// through obj.c() first, as in OnDriveModeClick.
        /// </summary>
        private void OnHitchClick(object sender, EventArgs args)
        {
            this.fv();
            try
            {
                System.Windows.Forms.Button button = sender as System.Windows.Forms.Button;
                if (button != null)
                {
                    hp obj = (hp)button.Tag;
                    if (obj != null)
                    {
                        if (!obj.isAttached)
                        {
                            V.Core.UndoRedo.vc22_a.holdGlobal.p();
                            vc22_n.sim_EvalStop();
                            obj.c();
                            obj.hitchBreaked = !obj.hitchBreaked;
                            V.Core.UndoRedo.vc22_a.holdGlobal.q();
                        }
                        else
                            obj.hitchBreaked = !obj.hitchBreaked;
                        // When a steered trailer is released, its axle 1 steering from one
                        // integration step before the sequence time is stored, through vc22_h.g,
                        // as steeringAxle1 with zero steering time.
                        if (this.vehicleType == CarType.SteeredTrailer
                            && obj.hitchBreaked == true)
                        {
                            double st = 0.0;
                            vc22_n.car_GetAxleSteering(this.ma, 1, obj.t - vc22_n.sim_GetIntegrationStep(), out st);
                            obj.steeringTime = 0.0;
                            obj.steeringAxle1 = V.Core.Utils.vc22_h.g(st);
                        }
                        // The label then names the opposite action for the next click.
                        button.Text = V.Lang.vc22_b.a().a(obj.hitchBreaked ? "hitchconnect" : "hitchdisconnect", obj.hitchBreaked ? "hitch - connect" : "hitch - disconnect");
                        vc22_w.a(obj.t, this.ma);
                    }
                    this.document.de();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            this.fy();
            if (V.Forms.vc22_w.a().f() as V.Forms.vc22_q != null)
                (V.Forms.vc22_w.a().f() as V.Forms.vc22_q).e();
        }
        #endregion 
    }
}
