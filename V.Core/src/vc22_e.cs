/*
 * Models a barrier body in a simulation document, keeping its geometry, mass, contact and
 * start-state values in the vc22_n simulation rather than in fields. The constructor gets an id
 * from sim_AddBarrier, stores it in ma, sets the start position and colour, then calls a(p,
 * document, false) to apply a parameter set. The editable property setters mostly run the same
 * sequence: return early on no change or when the document flags deny edits, call gg, vc22_ac.a
 * and bj, add undo entries while holdGlobal.holding is set, call sim_EvalStop, write to vc22_n,
 * then call gj and vc22_w.a(0, ma). The XML properties write straight to vc22_n with no undo or
 * refresh, except dynamic friction and restitution, which are kept in backup fields until ac()
 * applies them. The nested hj and hk undo entries swap their stored values with the live ones on
 * each call, so one object serves undo and redo alike.
 */
using V.Core.Utils;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using V.Core.Utils.ComponentModel;
using V.Lang;
using V.Core.UndoRedo;


namespace V.Core
{
    /// <summary>
    /// Simple barrier constructed on the plane Z=0
    /// </summary>
    [TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
    [XmlType("DrawBarrier")]
    public class vc22_e : vc22_t, V.Core.Utils.ComponentModel.vc22_b
    {
        /// <summary>
        /// Receives the DynamicFriction value during deserialization, because that XML setter
        /// writes here and not to the simulation; ac() copies it into the body only while
        /// contactManual is false. It stays 0.5 when the XML has no DynamicFriction element.
        /// </summary>
        double dynamicFrictionBak = 0.5;
        /// <summary>
        /// Counterpart of dynamicFrictionBak for DynamicRestitution; it is written by
        /// XMLdynamicRestitution, applied by ac() under the same condition, and stays 0.05 if the
        /// element is absent.
        /// </summary>
        double dynamicRestitutionBak = 0.05;

        #region constructors

        /// <summary>
        /// parameterless constructor for serialization purpose
        /// </summary>
        public vc22_e()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public vc22_e(vc22_j.jr p, vc22_c document, double x, double y, Color color)
        {
            // The null check runs before sim_AddBarrier, so a null document creates no simulation
            // body.
            if (document == null) throw new ArgumentNullException("document", "document argument in DrawBarrier constructor is null");
            // Passing -1 here differs from the XMLid setter, which passes a stored id. A negative
            // result skips position and colour, but a() below still runs with that negative ma.
            if ((this.ma = vc22_n.sim_AddBarrier(-1)) > -1)
            {
                // The start position lies on Z = 0, so only x and y come from the caller.
                vc22_n.body_SetInitialPosition(this.ma, x, y, 0);
                this.color = color;
            }
            // update is false, so a() records no undo entries and does not call gj or vc22_w.a at
            // its end. a() uses its own document parameter, which is why the field can be assigned
            // on the next line.
            this.a(p, document, false);
            this.document = document;
            // Only while an undo group is held is a vc22_b.gp entry wrapping the new barrier added
            // to it.
            if (V.Core.UndoRedo.vc22_a.holdGlobal.holding) V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gp(this));
        }
        #endregion


        #region methods

        /// <summary>
        /// Applies parameter set p to the barrier. It resets the barrier with barrier_SetDefault,
        /// then copies in the 3D surface, mass, length, width and height from p. Any size or mass
        /// that p leaves at zero or below keeps its default, and a line naming it is added to msg.
        /// Those lines are shown in one warning dialog. With update true the call also records undo
        /// entries first and refreshes through gj and vc22_w.a at the end; the constructor passes
        /// false.
        /// </summary>
        public void a(vc22_j.jr p, vc22_c document, bool update)
        {
            // sim_EvalStop comes before any change to the body, in the same order the property
            // setters use.
            vc22_n.sim_EvalStop();
            // The hj snapshot is taken before barrier_SetDefault so it captures the old size,
            // mass, inertia, COG height and level. Undoing then brings those back, not the
            // defaults.
            if (update && V.Core.UndoRedo.vc22_a.holdGlobal.holding)
            {
                this.gg();
                this.bj();
                V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_e.hj(this));
                V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_t.hc(this));
            }
            try
            {
                // msg collects one line per value that fell back to its default; it stays empty
                // when p supplies all four.
                string msg = string.Empty;
                this.mb = p.c();
                // Because the defaults are written first, the this.mass, this.length, this.width
                // and this.height read in the else branches report default values, not earlier
                // ones.
                vc22_n.barrier_SetDefault(this.ma);
                // The 3D surface is loaded under the same condition the setters use to allow
                // edits: document.vl or vc22_w.a().t().
                if ((document.vl || V.Forms.vc22_w.a().t()))
                {
                    string path3d = vc22_l.configGlobal.a(p.ak(), null, new string[] { vc22_l.configGlobal.rootPath });
                    // body_SetSurface runs only when the resolved path differs from md, so an
                    // unchanged shape is not reloaded. Assigning md inside the call keeps the
                    // field and the simulation equal.
                    if (this.md != path3d)
                        vc22_n.body_SetSurface(this.ma, this.md = path3d);
                }

                // A mass of 0 or less is not written; instead a line with the default mass to
                // three decimals is added, e.g. "mass: 1200.000 kg" when the default is 1200.
                if (p.a2() > 0) vc22_n.body_SetMass(this.ma, p.a2()); else msg += string.Format(V.Lang.vc22_b.a().c("defmass", "mass: {0} kg\n"), this.mass.ToString("f3"));
                if (p.a9() > 0)
                {
                    // body_SetSize takes all three sizes at once, so the current ones are read
                    // first and only the length is replaced.
                    double l = 0, w = 0, h = 0; vc22_n.body_GetSize(this.ma, out l, out w, out h);
                    vc22_n.body_SetSize(this.ma, p.a9(), w, h);
                }
                else msg += string.Format(V.Lang.vc22_b.a().c("deflength", "length: {0} m\n"), this.length.ToString("f3"));
                // p.aa() is a ';'-separated string and only its first entry counts: "2.5;3" sets a
                // width of 2.5 m. Double.Parse uses the current culture. If the text does not
                // parse, the exception is logged, the width stays at its default and no width line
                // is added to msg.
                try
                {
                    // The string is split and parsed again inside the branch, so both parses must
                    // give the same value.
                    if ((Double.Parse(p.aa().Split(new char[] { ';' })[0])) > 0)
                    {
                        double l = 0, w = 0, h = 0; vc22_n.body_GetSize(this.ma, out l, out w, out h);
                        vc22_n.body_SetSize(this.ma, l, (Double.Parse(p.aa().Split(new char[] { ';' })[0])), h);
                    }
                    else msg += string.Format(V.Lang.vc22_b.a().c("defwidth", "width: {0} m\n"), this.width.ToString("f3"));
                }
                catch (Exception e) { Console.Error.WriteLine(e); }
                // Height follows the width rule: it uses the first ';'-separated entry of p.au()
                // and replaces only the third size component.
                try
                {
                    if ((Double.Parse(p.au().Split(new char[] { ';' })[0])) > 0)
                    {
                        double l = 0, w = 0, h = 0; vc22_n.body_GetSize(this.ma, out l, out w, out h);
                        vc22_n.body_SetSize(this.ma, l, w, (Double.Parse(p.au().Split(new char[] { ';' })[0])));
                    }
                    else msg += string.Format(V.Lang.vc22_b.a().c("defheight", "height: {0} m\n"), this.height.ToString("f3"));
                }
                catch (Exception e) { Console.Error.WriteLine(e); }

                // The dialog appears only when at least one value defaulted and vc22_w.a().u() is
                // false. Otherwise the defaults are applied without notice.
                if (msg.Length > 0 && !V.Forms.vc22_w.a().u())
                    System.Windows.Forms.MessageBox.Show(msg, V.Lang.vc22_b.a().a("defvalues", "This values not defined; assuming"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (Exception e) { Console.Error.WriteLine(e); }

            // body_ToPlane runs after the sizes are set, and it also runs when the try block above
            // ended in an exception.
            vc22_n.body_ToPlane(this.ma);
            // The refresh runs only for updates; the constructor gets its values without it.
            if (update) { this.gj(); vc22_w.a(0, this.ma); }
        }

        /// <summary>
        /// Path to VRML file of the barrier
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override string shapePath3d
        {
            get { return md; }
            // Assigning the current path returns at once, so no undo entry is added for it.
            // Otherwise hj and vc22_t.he entries are recorded before the surface changes, and the
            // last call passes false to vc22_w.a while an undo or redo is running.
            set
            {
                if (md == value) return;
                this.gg();
                vc22_ac.a();
                this.bj();
                if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                {
                    V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_e.hj(this));
                    V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_t.he(this));
                }
                vc22_n.sim_EvalStop();

                // The wait cursor is shown only for the body_SetSurface call, and the default
                // cursor is restored right after it.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                vc22_n.body_SetSurface(this.ma, this.md = value);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                this.gj();
                vc22_w.a(0, this.ma, !V.Core.UndoRedo.vc22_a.holdGlobal.undoing && !V.Core.UndoRedo.vc22_a.holdGlobal.redoing, -1);
            }
        }

        /// <summary>
        /// Total mass of the barrier
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override double massTotal
        {
            // The total mass is read from the simulation on each access and is not cached.
            get { double r = 0; vc22_n.body_GetMassTotal(this.ma, out r); return r; }
        }

        /// <summary>
        /// Total inertia of the barrier around x axis
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override double inertiaTotalx
        {
            // body_GetInertiaTotal returns three components; this getter keeps the first,
            // inertiaTotaly the second and inertiaTotalz the third.
            get { double r = 0; double Y, Z; vc22_n.body_GetInertiaTotal(this.ma, out r, out Y, out Z); return r; }
        }

        /// <summary>
        /// Total inertia of the barrier around y axis
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override double inertiaTotaly
        {
            get { double r = 0; double X, Z; vc22_n.body_GetInertiaTotal(this.ma, out X, out r, out Z); return r; }
        }

        /// <summary>
        /// Total inertia of the barrier around z axis
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override double inertiaTotalz
        {
            get { double r = 0; double X, Y; vc22_n.body_GetInertiaTotal(this.ma, out X, out Y, out r); return r; }
        }

        /// <summary>
        /// c.g. height of the barrier; measured in coordinate system of the barrier's sprung parts
        /// </summary>
        [Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor)), V.Core.Utils.vc22_n(0.01, 3), Category("Data"),
        XmlIgnore, Browsable(true), MergableProperty(true), V.Lang.vc22_c("cogheight", "c.g. height [m]", "Data")]
        public double cogHeight
        {
            // The getter reads the simulation directly, so it reflects undo, redo and a() without
            // any field to keep in step.
            get { double r = 0; vc22_n.barrier_GetCOGheight(this.ma, out r); return r; }
            set
            {
                // Edits are ignored unless document.vl or vc22_w.a().t() holds, the same condition
                // a() uses to load the 3D surface.
                if (!document.vl && !V.Forms.vc22_w.a().t()) return;

                // Both the comparison and the write use wert, not value, so an input that vc22_h.b
                // maps to the current height changes nothing.
                double wert = V.Core.Utils.vc22_h.b(value, 0.01, 100);
                // Returning on an equal value keeps a no-op edit out of the undo history.
                if (this.cogHeight == wert) return;

                this.gg();
                vc22_ac.a();
                this.bj();
                // The hj snapshot must be taken before barrier_SetCOGheight so that undo restores
                // the old height.
                if (V.Core.UndoRedo.vc22_a.holdGlobal.holding) V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_e.hj(this));
                vc22_n.sim_EvalStop();

                vc22_n.barrier_SetCOGheight(this.ma, wert);
                // body_ToPlane is run again after the COG height changes, as a() does after
                // sizing; the level setter does not do this.
                vc22_n.body_ToPlane(this.ma);
                // f8, gj and vc22_w.a run in this order after each COG height change.
                this.f8(); this.gj(); vc22_w.a(0, this.ma);
            }
        }

        /// <summary>
        /// level of the sprung part of the barrier (simulates the rest of the vehicle)
        /// </summary>
        [Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor)), V.Core.Utils.vc22_n(2, 30), Category("Data"),
        XmlIgnore, Browsable(true), MergableProperty(true), V.Lang.vc22_c("blevel", "level", "Data")]
        public double level
        {
            // level is read from barrier_GetLevel and is also saved and restored by hj.
            get { double r = 0; vc22_n.barrier_GetLevel(this.ma, out r); return r; }
            set
            {
                // level uses the same edit gate as cogHeight.
                if (!document.vl && !V.Forms.vc22_w.a().t()) return;

                // vc22_h.b is called here with 2 and 30, the same pair as the vc22_n attribute on
                // this property.
                double wert = V.Core.Utils.vc22_h.b(value, 2, 30);
                if (this.level == wert) return;

                this.gg();
                vc22_ac.a();
                this.bj();
                if (V.Core.UndoRedo.vc22_a.holdGlobal.holding) V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_e.hj(this));
                vc22_n.sim_EvalStop();

                vc22_n.barrier_SetLevel(this.ma, wert);
                // Like cogHeight, the order is f8, then gj, then vc22_w.a.
                this.f8(); this.gj(); vc22_w.a(0, this.ma);
            }
        }

        /// <summary>
        /// manual setup of the contact points
        /// </summary>
        [Editor(typeof(V.Core.Utils.vc22_o), typeof(UITypeEditor)), Category("Contact"),
        XmlIgnore, MergableProperty(true), V.Lang.vc22_c("contactmanual", "manual", "Contact"), Browsable(true)]
        public bool contactManual
        {
            // A body_GetAutoEES result of 0 means manual; any other value reads as automatic.
            get { int r = 0; vc22_n.body_GetAutoEES(this.ma, out r); return r == 0; }
            set
            {
                // This setter has no document.vl check, so the contact mode can change even when
                // the other Data and Contact values are locked.
                if (this.contactManual == value) return;

                this.gg();
                vc22_ac.a();
                // The hk entry captures the mode and the current dynamic friction and restitution
                // before body_SetAutoEES changes them.
                if (V.Core.UndoRedo.vc22_a.holdGlobal.holding) V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_e.hk(this));
                vc22_n.sim_EvalStop();

                // true is written as 0 and false as 1, the inverse of the getter's test. The third
                // argument is 1 here, while XMLcontactManual passes 0.
                vc22_n.body_SetAutoEES(this.ma, value ? 0 : 1, 1);

                this.gj(); vc22_w.a(0, this.ma);
            }
        }

        /// <summary>
        /// The getter's 0.5 start value matches dynamicFrictionBak. The setter uses the shared edit
        /// gate, runs vc22_h.b with 0.001 and 20, and records a vc22_t.hg entry, not hj.
        /// </summary>
        [Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor)), V.Core.Utils.vc22_n(0.001, 5), Category("Contact"),
        XmlIgnore, MergableProperty(true), V.Lang.vc22_c("dynamicfriction", "friction - vehicle", "Contact"), Browsable(true)]
        public virtual double dynamicFriction
        {
            get { double r = 0.5; vc22_n.body_GetDynamicFriction(this.ma, out r); return r; }
            set
            {
                if (!document.vl && !V.Forms.vc22_w.a().t()) return;

                double wert = V.Core.Utils.vc22_h.b(value, 0.001, 20);
                if (this.dynamicFriction == wert) return;

                this.gg();
                vc22_ac.a();
                if (V.Core.UndoRedo.vc22_a.holdGlobal.holding) V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_t.hg(this));
                vc22_n.sim_EvalStop();

                vc22_n.body_SetDynamicFriction(this.ma, wert);
                this.gj(); vc22_w.a(0, this.ma);
            }
        }

        /// <summary>
        /// Restitution works like dynamicFriction, with vc22_h.b given 0 and 1 and the same
        /// vc22_t.hg undo entry.
        /// </summary>
        [Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor)), V.Core.Utils.vc22_n(0, 1), Category("Contact"),
        XmlIgnore, MergableProperty(true), V.Lang.vc22_c("dynamicrestitution", "restitution - vehicle", "Contact"), Browsable(true)]
        public virtual double dynamicRestitution
        {
            get { double r = 0.05; vc22_n.body_GetDynamicRestitution(this.ma, out r); return r; }
            set
            {
                if (!document.vl && !V.Forms.vc22_w.a().t()) return;

                double wert = V.Core.Utils.vc22_h.b(value, 0.000, 1);
                if (this.dynamicRestitution == wert) return;

                this.gg();
                vc22_ac.a();
                if (V.Core.UndoRedo.vc22_a.holdGlobal.holding) V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_t.hg(this));
                vc22_n.sim_EvalStop();

                vc22_n.body_SetDynamicRestitution(this.ma, wert);
                this.gj(); vc22_w.a(0, this.ma);
            }
        }


        /// <summary>
        /// Returns a per-property flag: for "level" it is true only when no 3D shape path is set;
        /// for "dynamicFriction" and "dynamicRestitution" it is true only in manual contact mode.
        /// For any other name, a null descriptor, or an exception (which is logged), it returns
        /// true.
        /// </summary>
        public bool a(PropertyDescriptor descriptor)
        {
            try
            {
                if (descriptor != null)
                {
                    if (descriptor.Name == "level") return (this.shapePath3d == null);
                    if (descriptor.Name == "dynamicFriction" || descriptor.Name == "dynamicRestitution") return this.contactManual;
                }
            }
            catch (Exception e) { Console.Error.WriteLine(e); }
            return true;
        }

        /// <summary>
        /// Always returns true for a barrier.
        /// </summary>
        public override bool j()
        {
            return true;
        }


        /// <summary>
        /// Fills arrows with entries for the current selection and returns arrows.g(), including
        /// after a logged exception. The object from this.g for the document's selectedKey is
        /// stored both in me and in o. A "remove shape" item wired to b is added when a 2D or 3D
        /// shape path is set. A vc22_t.gv selection gets eleven entries, and otherwise the
        /// barrier's own five start values are listed.
        /// </summary>
        protected override object aq(V.Forms.vc22_q arrows, PointF point)
        {
            try
            {
                V.Forms.vc22_q p = arrows;
                Object o = this.me = this.g(this.document.selectedKey);

                p.a(o);
                // me.isFirst is read only when o is not null, so no selection does not dereference
                // me.
                if (o != null) p.a(!this.me.isFirst);
                if (this.shapePath2d != null || this.shapePath3d != null)
                {
                    V.Forms.vc22_a del = p.a(V.Lang.vc22_b.a().a("delshape", "remove shape"), null, "");
                    // p.a may return null for the item, in which case no Click handler is
                    // attached.
                    if (del != null) del.Click += new EventHandler(b);
                }

                if (o is vc22_t.gv)
                {
                    // The z entry below is centred on the current z: z = 2 gives bounds of -8 and
                    // 12.
                    double ZrefKS0 = ((o as vc22_t.gv).z);
                    // The last argument depends on isTimeSequence with opposite signs for deltaT
                    // and deltaS: a time sequence gives deltaT -1 and deltaS 1, and any other
                    // sequence the reverse.
                    p.a(o, "deltaT", 0, 30, 0.01, V.Lang.vc22_b.a().a("time", "time"), V.Lang.vc22_b.a().a("sec", "s"), ((o as vc22_t.gv).isTimeSequence) ? -1 : 1);
                    p.a(o, "deltaS", 0, 200, 1, V.Lang.vc22_b.a().a("distance", "distance"), V.Lang.vc22_b.a().a("metre", "m"), ((o as vc22_t.gv).isTimeSequence) ? 1 : -1);
                    p.a(o, "brakeLag", 0, 5, 0.01, V.Lang.vc22_b.a().a("brakelag", "brake lag"), V.Lang.vc22_b.a().a("sec", "s"));
                    p.a(o, "aDecel", -15, 15, 0.01, V.Lang.vc22_b.a().a("acceleration", "acceleration"), V.Lang.vc22_b.a().a("m/s2", "m/s2"));
                    p.a(o, "minVel", 0, 250, 1, V.Lang.vc22_b.a().a("minvel", "min. velocity"), V.Lang.vc22_b.a().a("km/h", "km/h"));
                    p.a(o, "maxVel", 0, 250, 1, V.Lang.vc22_b.a().a("maxvel", "max. velocity"), V.Lang.vc22_b.a().a("km/h", "km/h"));
                    p.a(o, "radius", -1000, 1000, 0.1, V.Lang.vc22_b.a().a("radius", "radius"), V.Lang.vc22_b.a().a("metre", "m"));
                    p.a(o, "phi", -180, 180, 1, V.Lang.vc22_b.a().a("phi", "phi"), V.Lang.vc22_b.a().a("deg", "deg"));
                    p.a(o, "roll", -180, 180, 1, V.Lang.vc22_b.a().a("roll", "roll angle"), V.Lang.vc22_b.a().a("deg", "deg"));
                    p.a(o, "pitch", -90, 90, 1, V.Lang.vc22_b.a().a("pitch", "pitch angle"), V.Lang.vc22_b.a().a("deg", "deg"));
                    p.a(o, "z", ZrefKS0 - 10, ZrefKS0 + 10, 0.1, V.Lang.vc22_b.a().a("zref", "z"), V.Lang.vc22_b.a().a("metre", "m"));
                    // For a gv selection the undo entries are an attachment entry, added only when
                    // isAttached, and a document entry (vc22_c.jy).
                    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                    {
                        if ((o as vc22_t.gv).isAttached) V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_t.gv.gx(o as vc22_t.gv));
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_c.jy(document));
                    }
                }
                else
                {
                    // The barrier's start speed, direction, yaw rate, heading and adhesion are
                    // offered; adhesion also receives document.frictionIntervals.
                    p.a(this, "v0", 0, 250, 1, V.Lang.vc22_b.a().a("v0", "v (t=0s)"), V.Lang.vc22_b.a().a("km/h", "km/h"));
                    p.a(this, "vni0", -180, 180, 1, V.Lang.vc22_b.a().a("vni0", "vni (t=0s)"), V.Lang.vc22_b.a().a("deg", "deg"));
                    p.a(this, "omega0z", -10, 10, 0.1, V.Lang.vc22_b.a().a("omega0z", "omega-z (t=0s)"), V.Lang.vc22_b.a().a("rad/s", "rad/s"));
                    p.a(this, "phi0", -180, 180, 1, V.Lang.vc22_b.a().a("phi0", "phi (t=0s)"), V.Lang.vc22_b.a().a("deg", "deg"));
                    p.a(this, "adhesion", 0.01, 5, 0.01, V.Lang.vc22_b.a().a("adhesion", "adhesion"), "", this.document.frictionIntervals);
                    vc22_ac.a();
                    // The order is vc22_t.hh, then bj and an hj snapshot, then the document entry,
                    // all added before any entry is edited.
                    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
                    {
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_t.hh(this));
                        this.bj(); V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_e.hj(this));
                        V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_c.jy(document));
                    }
                }
            }
            catch (Exception e) { Console.Error.WriteLine(e); }
            return arrows.g();
        }


        /// <summary>
        /// Clears both shape paths between holdGlobal.p() and holdGlobal.q(), then calls e() on the
        /// active vc22_q when vc22_w.a().f() is one. It returns at once when no shape is set.
        /// Setting shapePath3d to null runs its setter, which records undo entries and calls
        /// body_SetSurface with null.
        /// </summary>
        protected override void b(object sender, EventArgs e)
        {
            if (shapePath2d == null && this.shapePath3d == null) return;
            V.Core.UndoRedo.vc22_a.holdGlobal.p();
            this.shapePath2d = null;
            this.shapePath3d = null;
            V.Core.UndoRedo.vc22_a.holdGlobal.q();
            if (V.Forms.vc22_w.a().f() is V.Forms.vc22_q) ((V.Forms.vc22_w.a().f() as V.Forms.vc22_q)).e();
        }

        /// <summary>
        /// applies the stored dynamic friction and restitution
        /// </summary>
        public override void ac()
        {
            // The backups only reach the simulation in automatic contact mode. In manual mode the
            // live friction and restitution are left as they are, and the values stored from XML
            // are not used.
            if (!contactManual)
            {
                vc22_n.body_SetDynamicFriction(this.ma, dynamicFrictionBak);
                vc22_n.body_SetDynamicRestitution(this.ma, dynamicRestitutionBak);
            }
        }
        #endregion
        #region properties for serialization


        /// <summary>
        /// xml.identifikator of the body
        /// </summary>
        [XmlAttribute("id"), Browsable(false)]
        public int XMLid
        {
            // Because it is an XML attribute, XmlSerializer assigns it before the element
            // properties below, and all of those pass ma to vc22_n.
            get { return this.ma; }
            // The deserialized id is passed to sim_AddBarrier, and the result is stored in ma and
            // in the static vc22_t.gv.mj.
            set { this.ma = vc22_n.sim_AddBarrier(value); vc22_t.gv.mj = this.ma; }
        }

        /// <summary>
        /// xml. 2d shape of the body
        /// </summary>
        [XmlElement("Shape2d"), Browsable(false)]
        public string XMLshape2d
        {
            // The getter passes mc to configGlobal.a with true and the setter passes the incoming
            // text with false, so the written path and the kept path can differ.
            get { return vc22_l.configGlobal.a(mc, true); }
            set
            {
                try
                {
                    // A missing Shape2d element leaves mc unchanged. Any exception while resolving
                    // or applying the path is swallowed without logging, unlike elsewhere in this
                    // class.
                    if (value != null)
                    {
                        this.mc = vc22_l.configGlobal.a(value, false);
                        // The second configGlobal.a call is given deserializationDir and rootPath,
                        // in that order.
                        this.mc = vc22_l.configGlobal.a(this.mc, this.mc, new string[] { vc22_w.deserializationDir, vc22_l.configGlobal.rootPath });
                        vc22_n.body_SetShape2D(this.ma, this.mc);
                    }
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// xml. 3d shape of the body
        /// </summary>
        [XmlElement("Shape3d"), Browsable(false)]
        public string XMLshape3d
        {
            // Same scheme as XMLshape2d, but for md and body_SetSurface; it bypasses the undo and
            // cursor handling of the shapePath3d setter.
            get { return vc22_l.configGlobal.a(md, true); }
            set
            {
                try
                {
                    if (value != null)
                    {
                        this.md = vc22_l.configGlobal.a(value, false);
                        this.md = vc22_l.configGlobal.a(this.md, this.md, new string[] { vc22_w.deserializationDir, vc22_l.configGlobal.rootPath });
                        vc22_n.body_SetSurface(this.ma, this.md);
                    }
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// xml. color of the body
        /// </summary>
        [XmlElement("Color"), Browsable(false)]
        public string XMLcolor
        {
            get { return (new ColorConverter()).ConvertToString(this.color); }
            set
            {
                // Semicolons become commas before ColorConverter parses, so "255;0;0" is read as
                // "255,0,0".
                Color color = (Color)(new ColorConverter()).ConvertFromString(value.Replace(";", ","));
                // Each 0-255 channel is scaled to 0-1: R = 255 gives 1.0 and 128 gives about
                // 0.502.
                vc22_n.body_SetColor(ma, (double)color.R / 255.0, (double)color.G / 255.0, (double)color.B / 255.0, (double)color.A / 255.0);
            }
        }
        /// <summary>
        /// xml. c.g. height [m]
        /// </summary>
        [XmlElement("COGheight"), Browsable(false)]
        public double XMLcogHeight
        {
            get { return cogHeight; }
            // Deserialization writes straight to the simulation, skipping the edit gate, the
            // vc22_h.b call and undo used by cogHeight.
            set { vc22_n.barrier_SetCOGheight(this.ma, (double)value); }
        }

        /// <summary>
        /// xml. level [m]
        /// </summary>
        [XmlElement("Level"), Browsable(false)]
        public double XMLlevel
        {
            get { return level; }
            // Like XMLcogHeight, this setter skips the gate, the vc22_h.b call and undo of the
            // level property.
            set { vc22_n.barrier_SetLevel(ma, (double)value); }
        }

        /// <summary>
        /// xml. length [m]
        /// </summary>
        [XmlElement("Length"), Browsable(false)]
        public double XMLlength
        {
            get { return length; }
            // The size setters read all three sizes first and replace one; here the length is the
            // first component.
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetSize(this.ma, out x, out y, out z); vc22_n.body_SetSize(this.ma, value, y, z); }
        }

        /// <summary>
        /// xml. width [m]
        /// </summary>
        [XmlElement("Width"), Browsable(false)]
        public double XMLwidth
        {
            get { return width; }
            // The width is the second component of body_GetSize and body_SetSize.
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetSize(this.ma, out x, out y, out z); vc22_n.body_SetSize(this.ma, x, value, z); }
        }
        /// <summary>
        /// xml. height [m]
        /// </summary>
        [XmlElement("Height"), Browsable(false)]
        public double XMLheight
        {
            get { return height; }
            // The height is the third component of body_GetSize and body_SetSize.
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetSize(this.ma, out x, out y, out z); vc22_n.body_SetSize(this.ma, x, y, value); }
        }

        /// <summary>
        /// xml. mass [kg]
        /// </summary>
        [XmlElement("Mass"), Browsable(false)]
        public double XMLmass
        {
            get { return mass; }
            // The mass is written as read, with no check for values of 0 or below, unlike a().
            set { vc22_n.body_SetMass(this.ma, (double)value); }
        }
        /// <summary>
        /// xml. inertia around x axis [kg*m]
        /// </summary>
        [XmlElement("InertiaX"), Browsable(false)]
        public double XMLinertiaX
        {
            get { return inertiax; }
            // The inertia setters read, replace one component and write back, like the size
            // setters.
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInertia(ma, out x, out y, out z); vc22_n.body_SetInertia(ma, (double)value, y, z); }
        }
        /// <summary>
        /// xml. inertia around y axis [kg*m]
        /// </summary>
        [XmlElement("InertiaY"), Browsable(false)]
        public double XMLinertiaY
        {
            get { return inertiay; }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInertia(this.ma, out x, out y, out z); vc22_n.body_SetInertia(this.ma, x, (double)value, z); }
        }

        /// <summary>
        /// xml. inertia around z axis [kg*m]
        /// </summary>
        [XmlElement("InertiaZ"), Browsable(false)]
        public double XMLinertiaZ
        {
            get { return inertiaz; }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInertia(this.ma, out x, out y, out z); vc22_n.body_SetInertia(this.ma, x, y, (double)value); }
        }


        /// <summary>
        /// xml. X in gf
        /// </summary>
        [XmlElement("X0"), Browsable(false)]
        public double XMLx0
        {
            // Reads the first component of the start position; XMLy0 and XMLz0 read the second and
            // third.
            get { double r = 0; double s, t; vc22_n.body_GetInitialPosition(ma, out r, out s, out t); return r; }
            // Start position components are set by read-modify-write so the other two are kept.
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialPosition(ma, out x, out y, out z); vc22_n.body_SetInitialPosition(ma, (double)value, y, z); }
        }

        /// <summary>
        /// xml. Y in gf
        /// </summary>
        [XmlElement("Y0"), Browsable(false)]
        public double XMLy0
        {
            get { double r = 0; double s, t; vc22_n.body_GetInitialPosition(ma, out s, out r, out t); return r; }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialPosition(ma, out x, out y, out z); vc22_n.body_SetInitialPosition(ma, x, (double)value, z); }
        }

        /// <summary>
        /// xml. Z in gf
        /// </summary>
        [XmlElement("Z0"), Browsable(false)]
        public double XMLz0
        {
            get { double r = 0; double s, t; vc22_n.body_GetInitialPosition(ma, out s, out t, out r); return r; }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialPosition(ma, out x, out y, out z); vc22_n.body_SetInitialPosition(ma, x, y, (double)value); }
        }

        /// <summary>
        /// xml. Heading in gf [°]
        /// </summary>
        [XmlElement("Phi0"), Browsable(false)]
        public double XMLphi0
        {
            get { return phi0; }
            // The value goes through vc22_h.f and is written as the third rotation component with
            // a trailing 0; roll and pitch use the first and second components.
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialRotation(ma, out x, out y, out z); vc22_n.body_SetInitialRotation(ma, x, y, V.Core.Utils.vc22_h.f((double)value), 0); }
        }

        /// <summary>
        /// xml. Roll in gf [°]
        /// </summary>
        [XmlElement("Roll0"), Browsable(false)]
        public double XMLroll0
        {
            get { return roll0; }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialRotation(ma, out x, out y, out z); vc22_n.body_SetInitialRotation(ma, V.Core.Utils.vc22_h.f((double)value), y, z, 0); }
        }
        /// <summary>
        /// xml. Pitch in gf [°]
        /// </summary>
        [XmlElement("Pitch0"), Browsable(false)]
        public double XMLpitch0
        {
            get { return pitch0; }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialRotation(ma, out x, out y, out z); vc22_n.body_SetInitialRotation(ma, x, V.Core.Utils.vc22_h.f((double)value), z, 0); }
        }
        /// <summary>
        /// xml. vx in gf [km/h]
        /// </summary>
        [XmlElement("VX0"), Browsable(false)]
        public double XMLvx0
        {
            // The getter applies vc22_h.e to the stored value and the setter applies vc22_h.d
            // before writing, so saved and loaded numbers pass through this pair.
            get { double x = 0; double s, t; vc22_n.body_GetInitialLinearVelocity(ma, out x, out s, out t); return V.Core.Utils.vc22_h.e(x); }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialLinearVelocity(ma, out x, out y, out z); vc22_n.body_SetInitialLinearVelocity(ma, V.Core.Utils.vc22_h.d((double)value), y, z); }
        }

        /// <summary>
        /// xml. vy in gf
        /// </summary>
        [XmlElement("VY0"), Browsable(false)]
        public double XMLvy0
        {
            get { double y = 0; double s, t; vc22_n.body_GetInitialLinearVelocity(ma, out s, out y, out t); return V.Core.Utils.vc22_h.e(y); }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialLinearVelocity(ma, out x, out y, out z); vc22_n.body_SetInitialLinearVelocity(ma, x, V.Core.Utils.vc22_h.d((double)value), z); }
        }

        /// <summary>
        /// xml. vz in gf
        /// </summary>
        [XmlElement("VZ0"), Browsable(false)]
        public double XMLvz0
        {
            get { double z = 0; double s, t; vc22_n.body_GetInitialLinearVelocity(ma, out s, out t, out z); return V.Core.Utils.vc22_h.e(z); }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialLinearVelocity(ma, out x, out y, out z); vc22_n.body_SetInitialLinearVelocity(ma, x, y, V.Core.Utils.vc22_h.d((double)value)); }
        }

        /// <summary>
        /// xml. initial q variable x
        /// </summary>
        [XmlElement("Q0X"), Browsable(false)]
        public double XMLq0x
        {
            get { double r = 0; double s, t, w; vc22_n.body_GetInitialRotationQ(ma, out r, out s, out t, out w); return r; }
            // The local names do not match the components: ab receives the component being
            // replaced and is dropped, and y, z and aa keep the other three.
            set { double y = 0, z = 0, aa = 0; double ab; vc22_n.body_GetInitialRotationQ(ma, out ab, out y, out z, out aa); vc22_n.body_SetInitialRotationQ(ma, (double)value, y, z, aa); }
        }
        /// <summary>
        /// xml. initial q variable y
        /// </summary>
        [XmlElement("Q0Y"), Browsable(false)]
        public double XMLq0y
        {
            get { double r = 0; double s, t, w; vc22_n.body_GetInitialRotationQ(ma, out s, out r, out t, out w); return r; }
            // Here y holds the first component, ab the replaced second one, and z and aa the third
            // and fourth.
            set { double y = 0, z = 0, aa = 0; double ab; vc22_n.body_GetInitialRotationQ(ma, out y, out ab, out z, out aa); vc22_n.body_SetInitialRotationQ(ma, y, (double)value, z, aa); }
        }

        /// <summary>
        /// xml. initial q variable z
        /// </summary>
        [XmlElement("Q0Z"), Browsable(false)]
        public double XMLq0z
        {
            get { double r = 0; double s, t, w; vc22_n.body_GetInitialRotationQ(ma, out s, out t, out r, out w); return r; }
            // ab receives the third component, which value replaces.
            set { double y = 0, z = 0, aa = 0; double ab; vc22_n.body_GetInitialRotationQ(ma, out y, out z, out ab, out aa); vc22_n.body_SetInitialRotationQ(ma, y, z, (double)value, aa); }
        }

        /// <summary>
        /// xml. initial q variable w
        /// </summary>
        [XmlElement("Q0W"), Browsable(false)]
        public double XMLq0w
        {
            get { double r = 0; double s, t, w; vc22_n.body_GetInitialRotationQ(ma, out s, out t, out w, out r); return r; }
            // ab receives the fourth component, which value replaces.
            set { double y = 0, z = 0, aa = 0; double ab; vc22_n.body_GetInitialRotationQ(ma, out y, out z, out aa, out ab); vc22_n.body_SetInitialRotationQ(ma, y, z, aa, (double)value); }
        }

        /// <summary>
        /// xml. vx4 in gf
        /// </summary>
        [XmlElement("V4X0"), Browsable(false)]
        public double XMLv4x0
        {
            get { double r = 0; double s, t, w; vc22_n.body_GetInitialLinearVelocity4(ma, out r, out s, out t, out w); return r; }
            // The V4 properties use the same four-value read-modify-write as the Q0 ones, with the
            // same ab naming.
            set { double y = 0, z = 0, aa = 0; double ab; vc22_n.body_GetInitialLinearVelocity4(ma, out ab, out y, out z, out aa); vc22_n.body_SetInitialLinearVelocity4(ma, (double)value, y, z, aa); }
        }

        /// <summary>
        /// xml. vy4 in gf
        /// </summary>
        [XmlElement("V4Y0"), Browsable(false)]
        public double XMLv4y0
        {
            get { double r = 0; double s, t, w; vc22_n.body_GetInitialLinearVelocity4(ma, out s, out r, out t, out w); return r; }
            set { double y = 0, z = 0, aa = 0; double ab; vc22_n.body_GetInitialLinearVelocity4(ma, out y, out ab, out z, out aa); vc22_n.body_SetInitialLinearVelocity4(ma, y, (double)value, z, aa); }
        }

        /// <summary>
        /// xml. vz4 in gf
        /// </summary>
        [XmlElement("V4Z0"), Browsable(false)]
        public double XMLv4z0
        {
            get { double r = 0; double s, t, w; vc22_n.body_GetInitialLinearVelocity4(ma, out s, out t, out r, out w); return r; }
            set { double y = 0, z = 0, aa = 0; double ab; vc22_n.body_GetInitialLinearVelocity4(ma, out y, out z, out ab, out aa); vc22_n.body_SetInitialLinearVelocity4(ma, y, z, (double)value, aa); }
        }

        /// <summary>
        /// xml. vw4 in gf
        /// </summary>
        [XmlElement("V4W0"), Browsable(false)]
        public double XMLv4w0
        {
            get { double r = 0; double s, t, w; vc22_n.body_GetInitialLinearVelocity4(ma, out s, out t, out w, out r); return r; }
            set { double y = 0, z = 0, aa = 0; double ab; vc22_n.body_GetInitialLinearVelocity4(ma, out y, out z, out aa, out ab); vc22_n.body_SetInitialLinearVelocity4(ma, y, z, aa, (double)value); }
        }

        /// <summary>
        /// xml. omegax in gf [1/s]
        /// </summary>
        [XmlElement("OmegaX0"), Browsable(false)]
        public double XMLomegax0
        {
            get { return omega0x; }
            // The omega setters use the three-component read-modify-write; the getters return
            // omega0x, omega0y and omega0z.
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialAngularVelocity(ma, out x, out y, out z); vc22_n.body_SetInitialAngularVelocity(ma, (double)value, y, z); }
        }

        /// <summary>
        /// xml. omegay in gf [1/s]
        /// </summary>
        [XmlElement("OmegaY0"), Browsable(false)]
        public double XMLomegay0
        {
            get { return omega0y; }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialAngularVelocity(ma, out x, out y, out z); vc22_n.body_SetInitialAngularVelocity(ma, x, (double)value, z); }
        }

        /// <summary>
        /// xml. omegaz in gf [1/s]
        /// </summary>
        [XmlElement("OmegaZ0"), Browsable(false)]
        public double XMLomegaz0
        {
            get { return omega0z; }
            set { double x = 0, y = 0, z = 0; vc22_n.body_GetInitialAngularVelocity(ma, out x, out y, out z); vc22_n.body_SetInitialAngularVelocity(ma, x, y, (double)value); }
        }

        /// <summary>
        /// xml. friction coefficient
        /// </summary>
        [XmlElement("StaticFriction"), Browsable(false)]
        public double XMLstaticFriction
        {
            get { return staticFriction; }
            // Written straight to the simulation with no gate or undo.
            set { vc22_n.body_SetStaticFriction(ma, (double)value); }
        }

        /// <summary>
        /// xml. restitution coefficient
        /// </summary>
        [XmlElement("StaticRestitution"), Browsable(false)]
        public double XMLstaticRestitution
        {
            get { return staticRestitution; }
            set { vc22_n.body_SetStaticRestitution(ma, (double)value); }
        }

        /// <summary>
        /// xml. friction coefficient
        /// </summary>
        [XmlElement("DynamicFriction"), Browsable(false)]
        public double XMLdynamicFriction
        {
            get { return dynamicFriction; }
            // The getter returns the live simulation value, but the setter only stores the backup;
            // the simulation changes when ac() runs in automatic mode.
            set { this.dynamicFrictionBak = (double)value; }
        }

        /// <summary>
        /// xml. restitution coefficient
        /// </summary>
        [XmlElement("DynamicRestitution"), Browsable(false)]
        public double XMLdynamicRestitution
        {
            get { return dynamicRestitution; }
            // As with friction, the setter fills dynamicRestitutionBak, which ac() applies.
            set { this.dynamicRestitutionBak = (double)value; }
        }

        /// <summary>
        /// xml. adhesion coefficient
        /// </summary>
        [XmlElement("Adhesion"), Browsable(false)]
        public double XMLadhesion
        {
            get { return adhesion; }
            set { vc22_n.body_SetAdhesion(this.ma, (double)value); }
        }

        /// <summary>
        /// xml. Manual ODE contact point setup
        /// </summary>
        [XmlElement("ContactManual"), Browsable(false)]
        public bool XMLcontactManual
        {
            get { return contactManual; }
            // Uses the same inversion as contactManual (true gives 0), but passes 0 as the third
            // argument.
            set { vc22_n.body_SetAutoEES(this.ma, (bool)value ? 0 : 1, 0); }
        }


        /// <summary>
        /// xml. Vertically to road plane
        /// </summary>
        [XmlElement("AlignToPlane"), Browsable(false)]
        public bool XMLalignToPlane
        {
            get { return this.alignToPlane; }
            // true is written as 1 and false as 0.
            set { vc22_n.body_SetToPlane(ma, (bool)value ? 1 : 0); }
        }


        /// <summary>
        /// xml. array of local maneuver sequences and parameter variations
        /// </summary>
        [XmlElement("KinematicSequence"), Browsable(false)]
        public Object[] XMLkinematicSequences
        {
            get { return kinematicSequences; }
            // The setter discards the value, so deserializing leaves kinematicSequences as it was;
            // only the getter is used for output.
            set { return; }
        }


        #endregion

        /// <summary>
        /// Undo entry that holds a barrier's size, mass, inertia, COG height and level. The
        /// constructor copies the current values, and each a() call swaps them with the live ones.
        /// The field initial values are overwritten in the constructor; MK_den receives the mass
        /// and MK_z the level.
        /// </summary>
        public class hj : V.Core.UndoRedo.vc22_b
        {
            vc22_e _body = null;
            double sizeX = 1;
            double sizeY = 1;
            double sizeZ = 1;
            double MK_z = 30;
            double MK_den = 100;
            double inx = 100;
            double iny = 100;
            double inz = 100;
            double cogHoehe = 0.5;

            /// <summary>
            /// construktor
            /// </summary>
            public hj(vc22_e body)
            {
                this._body = body;
                // All five values are read from the simulation using body.id at the moment the
                // entry is created.
                vc22_n.body_GetSize(body.id, out sizeX, out sizeY, out sizeZ);
                vc22_n.body_GetMass(body.id, out MK_den);
                vc22_n.body_GetInertia(body.id, out inx, out iny, out inz);
                vc22_n.barrier_GetCOGheight(body.id, out cogHoehe);
                vc22_n.barrier_GetLevel(body.id, out MK_z);
            }

            public void Dispose()
            {
                // After Dispose, _body is null, so a() must not be called again.
                this._body = null;
            }
            public string name
            {
                // The displayed name comes from V.Lang.vc22_b.a().a with the key "setparams".
                get { return V.Lang.vc22_b.a().a("setparams", "set params"); }
            }

            string V.Core.UndoRedo.vc22_b.a() { return this.name; }

            /// <summary>
            /// isUndo is ignored: a() reads the live values into locals, writes the stored ones,
            /// then keeps the locals, so each call flips the state. If the stored COG is 0.5 and
            /// the live one 0.8, after one call the body has 0.5 and the entry holds 0.8; the next
            /// call puts 0.8 back. The COG height and level are written before size, mass and
            /// inertia.
            /// </summary>
            public void a(bool isUndo)
            {
                double aa = 1;
                double bb = 1;
                double cc = 1;
                double mz = 30;
                double memD = 100;
                double inxx = 100;
                double inyy = 100;
                double inzz = 100;
                double coghi = 0.5;
                vc22_n.sim_EvalStop();
                vc22_n.body_GetSize(this._body.id, out aa, out bb, out cc);
                vc22_n.body_GetMass(this._body.id, out memD);
                vc22_n.body_GetInertia(this._body.id, out inxx, out inyy, out inzz);
                vc22_n.barrier_GetCOGheight(this._body.id, out coghi);
                vc22_n.barrier_GetLevel(this._body.id, out mz);
                vc22_n.barrier_SetCOGheight(this._body.id, cogHoehe);
                vc22_n.barrier_SetLevel(this._body.id, MK_z);
                vc22_n.body_SetSize(this._body.id, sizeX, sizeY, sizeZ);
                vc22_n.body_SetMass(this._body.id, MK_den);
                vc22_n.body_SetInertia(this._body.id, inx, iny, inz);
                sizeX = aa;
                sizeY = bb;
                sizeZ = cc;
                MK_z = mz;
                MK_den = memD;
                inx = inxx;
                iny = inyy;
                inz = inzz;
                cogHoehe = coghi;
                // false is passed to vc22_w.a here, as the shapePath3d setter does during undo or
                // redo.
                vc22_w.a(0, this._body.id, false, -1);
            }
        }

        /// <summary>
        /// Undo entry for the contact mode, which also carries the dynamic friction and restitution
        /// to restore when automatic mode returns. _wasManual holds the mode to apply on the next
        /// a() call.
        /// </summary>
        public class hk : V.Core.UndoRedo.vc22_b
        {
            vc22_e _body;
            bool _wasManual;
            double _ZuFa = 0.5;
            double _ZuKo = 0.05;

            /// <summary>
            /// construktor
            /// </summary>
            public hk(vc22_e body)
            {
                // The defaults are reset first, and then the values depend on the current mode.
                this._body = null; this._wasManual = true; this._ZuFa = 0.5; this._ZuKo = 0.05;
                // In manual mode the document's defaultContactFriction and defaultContactK are
                // stored; in automatic mode the body's live friction and restitution are read
                // instead.
                if ((this._wasManual = (this._body = body).contactManual))
                {
                    // The cast to vc22_b reaches the document through that type.
                    _ZuFa = ((vc22_b)this._body).document.defaultContactFriction;
                    _ZuKo = ((vc22_b)this._body).document.defaultContactK;
                }
                else { vc22_n.body_GetDynamicFriction(this._body.id, out _ZuFa); vc22_n.body_GetDynamicRestitution(this._body.id, out _ZuKo); }
            }

            public void Dispose()
            {
                this._body = null;
            }
            public string name
            {
                get { return V.Lang.vc22_b.a().a("setparams", "set params"); }
            }
            string V.Core.UndoRedo.vc22_b.a() { return this.name; }

            /// <summary>
            /// The stored mode is applied, and friction and restitution are restored only when that
            /// mode is automatic. Example: an automatic body with friction 0.7 is switched to
            /// manual. Undo sets automatic, writes 0.7 back and stores true; redo sets manual and
            /// stores false. _ZuFa and _ZuKo keep their values from construction.
            /// </summary>
            public void a(bool isUndo)
            {
                // The mode is read before body_SetAutoEES so the next call can toggle back to it.
                bool isManual = _body.contactManual;
                vc22_n.sim_EvalStop();
                vc22_n.body_SetAutoEES(this._body.id, _wasManual ? 0 : 1, 1);
                if (!this._wasManual) { vc22_n.body_SetDynamicFriction(this._body.id, _ZuFa); vc22_n.body_SetDynamicRestitution(this._body.id, _ZuKo); }
                this._wasManual = isManual;
                vc22_w.a(0, this._body.id, false, -1);
            }
        }
    }
}
