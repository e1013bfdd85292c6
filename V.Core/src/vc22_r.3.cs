/*
 * Exposes the suspension values and tire names of a car, axle by axle, as editable properties,
 * plus two read-only arrays of the wheelbase and track values. The suspension properties keep no
 * fields of their own: each getter reads the stiffness and damping pair for one axle and side
 * through vc22_n.car_GetAxleSuspension on ma, and each setter writes the pair back with only its
 * own half changed. Every setter here first checks the same gate (document.vl, or vc22_w.a().t())
 * and then an inequality test, so a rejected or unchanged assignment has no side effects. An
 * accepted change runs a fixed sequence: gg, vc22_ac.a, holdGlobal records if a hold is active,
 * the update itself, gj, and finally vc22_w.a(0.0, ma).
 */
using vdrive;
using V.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using V.Core.Utils;
using vkit;
using System.Windows.Forms;
using vxio;
using vdrive.Properties;
using V.Core.UndoRedo;
using vxio.vc02_a;
using V.Lang;
using V.Core.Utils.ComponentModel;
using vxio.vc27_a;
using V.Core.Utils.UITypeEditor;
using System.Xml.Serialization;
using vframea;
using V.Core.Renderables;

namespace V.Core
{
	/// <summary>
	/// A car description wrapper for the simulator.
	/// Proper reflection support for XML serialization and property editing. 
	/// </summary>
	public partial class vc22_r : vc22_t, V.Core.Utils.ComponentModel.vc22_b
	{
        #region Suspension

        #region stiffness4R
        /// <summary>
        /// axle 4 spring stiffness right
        /// [N/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("stiffness4r", "stiffness - axle 4 right [N/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 100000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double stiffness4R
        {
            // No copy is kept in this class: every read calls car_GetAxleSuspension for axle 4
            // with side argument 0 and drops the damping that comes back alongside. Throughout the
            // file the side argument is 0 for the right-hand properties and 1 for the left-hand
            // ones.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 4, 0, out stiffness, out damping);
                return stiffness;
            }
            set
            {
                // An assignment is accepted only when the document's vl flag is set or
                // vc22_w.a().t() returns true. Otherwise the setter returns without an error, so a
                // caller cannot tell from the setter that the value was ignored.
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    // The incoming value is passed to vc22_h.b with the bounds 0.1 and 1e10. Only
                    // the result v is compared and written after this; the raw value is not used
                    // again.
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    // The test reads the current stiffness through the getter. If v equals the
                    // stored value, none of the steps below run: no holdGlobal records, no
                    // sim_EvalStop and no vc22_w.a call. The comparison is exact double equality,
                    // so a value that differs only in its last bit still counts as a change.
                    if (this.stiffness4R != v)
                    {
                        // gg runs before anything is recorded or changed, and gj runs only after
                        // the new value is in place. Every setter in the file keeps this bracket,
                        // and any step that alters the car sits between the two calls.
                        gg();
                        vc22_ac.a();
                        // While holdGlobal is holding, an hb object and an hu object are built
                        // from this and passed to holdGlobal.a before the value changes. Anything
                        // they read from the car when they are constructed therefore sees the old
                        // stiffness. Outside a hold, nothing is recorded.
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        // sim_EvalStop is called after the records are taken and before the axle
                        // data is read and rewritten.
                        vc22_n.sim_EvalStop();
                        // The pair is read again because car_SetAxleSuspension takes stiffness and
                        // damping together, and passing back the damping just read leaves it
                        // unchanged. Example: with damping 3000 on axle 4 right and v = 25000, the
                        // next call receives (ma, 4, 0, 25000, 3000).
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 4, 0, out stiffness, out damping);
                        vc22_n.car_SetAxleSuspension(ma, 4, 0, v, damping);
                        // Each suspension edit in the file passes 0 to car_SetSuspensionType after
                        // writing the values, whatever type the car had before.
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        // This call is reached only when the value actually changed. It passes 0.0
                        // together with ma.
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region stiffness5L
        /// <summary>
        /// axle 5 spring stiffness left
        /// [N/m]
        /// </summary>      
        [XmlIgnore()]
        [V.Lang.vc22_c("stiffness5l", "stiffness - axle 5 left [N/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 100000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double stiffness5L
        {
            // Same lookup as stiffness4R, but for axle 5 with side argument 1, which matches
            // "left" in the label.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 5, 1, out stiffness, out damping);
                return stiffness;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    // Reading this.stiffness5L here costs one car_GetAxleSuspension call, and the
                    // write path below makes a second one. An accepted assignment therefore reads
                    // axle 5 left twice before it writes.
                    if (this.stiffness5L != v)
                    {
                        gg();
                        vc22_ac.a();
                        // The hb record comes before the hu record here too. Both are constructed
                        // before sim_EvalStop and before the write.
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 5, 1, out stiffness, out damping);
                        // Only the stiffness slot takes v, and damping is written back as it was
                        // just read. The call touches side 1 only, so axle 5 right keeps its own
                        // values.
                        vc22_n.car_SetAxleSuspension(ma, 5, 1, v, damping);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region stiffness5R
        /// <summary>
        /// axle 5 spring stiffness right
        /// [N/m]
        /// </summary>      
        [XmlIgnore()]
        [V.Lang.vc22_c("stiffness5r", "stiffness - axle 5 right [N/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 100000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double stiffness5R
        {
            // Axle 5 with side argument 0; the stiffness is the first out value and is what the
            // property returns.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 5, 0, out stiffness, out damping);
                return stiffness;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    // An unchanged value stops here, so repeated assignments of the same number,
                    // for example from a multi-object edit, add no holdGlobal records.
                    if (this.stiffness5R != v)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 5, 0, out stiffness, out damping);
                        // Example: with damping 2800 stored for axle 5 right and v = 60000, the
                        // car receives (ma, 5, 0, 60000, 2800), and the damping stays 2800.
                        vc22_n.car_SetAxleSuspension(ma, 5, 0, v, damping);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region damping1L
        /// <summary>
        /// axle 1 spring damping left
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping1l", "damping - axle 1 left [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping1L
        {
            // The damping properties read the same pair as the stiffness ones but return the
            // second out value. The axle numbers passed to vc22_n start at 1, while the tire
            // properties below index pa from 0.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 1, 1, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    // Damping is passed through vc22_h.b with the same 0.1 and 1e10 as the
                    // stiffness setters.
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    // The comparison uses the damping getter, so a change to axle 1 left stiffness
                    // elsewhere has no effect on this test.
                    if (this.damping1L != v)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 1, 1, out stiffness, out damping);
                        // Here the roles swap: stiffness is passed through as read, and v goes
                        // into the damping slot. Example: stiffness 40000 and v = 2500 give
                        // car_SetAxleSuspension(ma, 1, 1, 40000, 2500).
                        vc22_n.car_SetAxleSuspension(ma, 1, 1, stiffness, v);
                        // The suspension type is reset to 0 on damping edits as well as on
                        // stiffness edits.
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region damping1R
        /// <summary>
        /// axle 1 spring damping right
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping1r", "damping - axle 1 right [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping1R
        {
            // Axle 1, side argument 0; the property returns the damping, and the stiffness read
            // with it is discarded.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 1, 0, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    if (this.damping1R != v)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 1, 0, out stiffness, out damping);
                        // Writes only side 0 of axle 1. The left-hand damping set through
                        // damping1L is not touched.
                        vc22_n.car_SetAxleSuspension(ma, 1, 0, stiffness, v);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        // The same final call as in the other setters, made once per accepted
                        // change.
                        vc22_w.a(0.0,ma);
                    }
                }
            }
        }
        #endregion
        #region damping2L
        /// <summary>
        /// axle 2 spring damping left
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping2l", "damping - axle 2 left [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping2L
        {
            // Axle 2, side argument 1. No value is cached, so a change made to the car by other
            // code shows up on the next read.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 2, 1, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    if (this.damping2L != v)
                    {
                        // The same gg / vc22_ac.a / hold / write / gj order as the stiffness
                        // setters. The undo-style records are taken before the write, so their
                        // order relative to the write matters.
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 2, 1, out stiffness, out damping);
                        // The stiffness from the read just above is written back unchanged, and v
                        // replaces only the damping of axle 2 left.
                        vc22_n.car_SetAxleSuspension(ma, 2, 1, stiffness, v);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region damping2R
        /// <summary>
        /// axle 2 spring damping right
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping2r", "damping - axle 2 right [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping2R
        {
            // Axle 2, side argument 0.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 2, 0, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    // A no-op assignment ends here, before gg, so gj is not called either and the
                    // gg/gj pair is never left half run.
                    if (this.damping2R != v)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 2, 0, out stiffness, out damping);
                        // Example: stiffness 35000 and v = 1800 for axle 2 right give the call
                        // (ma, 2, 0, 35000, 1800).
                        vc22_n.car_SetAxleSuspension(ma, 2, 0, stiffness, v);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion

        #region damping3L
        /// <summary>
        /// axle 3 spring damping left
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping3l", "damping - axle 3 left [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping3L
        {
            // Axle 3, side argument 1; the property returns the damping half of the pair.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 3, 1, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    if (this.damping3L != v)
                    {
                        gg();
                        vc22_ac.a();
                        // With no hold active, the change is applied without any holdGlobal
                        // record.
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 3, 1, out stiffness, out damping);
                        // The call writes v into axle 3 left damping and passes the stiffness
                        // through as it was read.
                        vc22_n.car_SetAxleSuspension(ma, 3, 1, stiffness, v);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region damping3R
        /// <summary>
        /// axle 3 spring damping right
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping3r", "damping - axle 3 right [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping3R
        {
            // Axle 3, side argument 0.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 3, 0, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    if (this.damping3R != v)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        // sim_EvalStop precedes the read and write for axle 3 right, as in every
                        // suspension setter here.
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 3, 0, out stiffness, out damping);
                        // The damping of axle 3 right becomes v, and the stiffness returned by the
                        // read above is written back unchanged.
                        vc22_n.car_SetAxleSuspension(ma, 3, 0, stiffness, v);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region damping4L
        /// <summary>
        /// axle 4 spring damping left
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping4l", "damping - axle 4 left [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping4L
        {
            // Axle 4, side argument 1.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 4, 1, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    // The getter is called here, so an accepted assignment reads axle 4 left twice
                    // before it writes.
                    if (this.damping4L != v)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 4, 1, out stiffness, out damping);
                        // Only the damping slot changes for axle 4 left.
                        vc22_n.car_SetAxleSuspension(ma, 4, 1, stiffness, v);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region damping4R
        /// <summary>
        /// axle 4 spring damping right
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping4r", "damping - axle 4 right [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping4R
        {
            // Axle 4, side argument 0.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 4, 0, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    // 1.0E10 is the same number written as 10000000000.0 in the other setters, so
                    // the bounds here match theirs.
                    double v = vc22_h.b(value, 0.1, 1.0E10);
                    if (this.damping4R != v)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 4, 0, out stiffness, out damping);
                        // Example: stiffness 50000 and v = 3200 give (ma, 4, 0, 50000, 3200) for
                        // axle 4 right.
                        vc22_n.car_SetAxleSuspension(ma, 4, 0, stiffness, v);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region damping5L
        /// <summary>
        /// axle 5 spring damping left
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping5l", "damping - axle 5 left [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping5L
        {
            // Axle 5, side argument 1, returning the damping.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 5, 1, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    if (this.damping5L != v)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        // The evaluation stop comes after the holdGlobal records and before the
                        // read for axle 5 left.
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 5, 1, out stiffness, out damping);
                        // Axle 5 left damping takes v, and its stiffness is written back as read.
                        vc22_n.car_SetAxleSuspension(ma, 5, 1, stiffness, v);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #region damping5R
        /// <summary>
        /// axle 5 spring damping right
        /// [Ns/m]
        /// </summary>
        [XmlIgnore()]
        [V.Lang.vc22_c("damping5r", "damping - axle 5 right [Ns/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [V.Core.Utils.vc22_n(0.01, 10000.0, 10)]
        [Browsable(true), CategoryAttribute("Suspension"), MergableProperty(true)]
        public double damping5R
        {
            // Axle 5, side argument 0. The last damping property, completing axles 1 to 5 on both
            // sides.
            get
            {
                double stiffness, damping;
                vc22_n.car_GetAxleSuspension(ma, 5, 0, out stiffness, out damping);
                return damping;
            }
            set
            {
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    double v = vc22_h.b(value, 0.1, 10000000000.0);
                    if (this.damping5R != v)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hb(this));
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        vc22_n.sim_EvalStop();
                        double stiffness, damping;
                        vc22_n.car_GetAxleSuspension(ma, 5, 0, out stiffness, out damping);
                        // The damping of axle 5 right becomes v, and the stiffness is passed
                        // through unchanged. The type reset to 0 follows.
                        vc22_n.car_SetAxleSuspension(ma, 5, 0, stiffness, v);
                        vc22_n.car_SetSuspensionType(ma, 0);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Tires
        #region tire1
        /// <summary>
        /// tire 1
        /// </summary>
		[V.Lang.vc22_c("tire1", "tire", "Axle 1")]
		[Editor(typeof(vc22_u), typeof(UITypeEditor))]
		[Browsable(true), CategoryAttribute("Axle 1"), MergableProperty(true)]
        [XmlIgnore()]
		public string tire1
		{
			// Tire names are stored in pa at the axle number minus one, so tire1 reads pa[0]. The
			// getter returns the stored entry with no further processing.
			get
			{				
				return pa[0];
			}
			set
			{
                // The tire setters use the same gate as the suspension setters but do not pass the
                // value through vc22_h.b: the string is stored exactly as given.
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    // String != compares contents, so assigning an equal name is a no-op. null and
                    // an empty string count as different values.
                    if (this.tire1 != value)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            // For tires only an hu record is taken, not the hb record that the
                            // suspension setters add, and no sim_EvalStop call is made before the
                            // change.
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        // The name is stored in pa before i is called with the 1-based axle
                        // number, so i runs with the new name already in place. For example, tire1
                        // pairs pa[0] with i(1).
                        pa[0] = value;
                        i(1);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
			}
		}
        #endregion
        #region tire2
        /// <summary>
        /// tire 2
        /// </summary>
		[V.Lang.vc22_c("tire2", "tire", "Axle 2")]
		[Editor(typeof(vc22_u), typeof(UITypeEditor))]
		[Browsable(true), CategoryAttribute("Axle 2"), MergableProperty(true)]
        [XmlIgnore()]
		public string tire2
		{
			// tire2 reads pa[1].
			get
			{
				return pa[1];
			}
			set
			{
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    if (this.tire2 != value)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        pa[1] = value;
                        // i receives 2 for axle 2, one more than the pa index written just above.
                        i(2);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
			}
		}
        #endregion
        #region tire3
        /// <summary>
        /// tire 3
        /// </summary>
        [V.Lang.vc22_c("tire3", "tire", "Axle 3")]
		[Editor(typeof(vc22_u), typeof(UITypeEditor))]
		[Browsable(true), CategoryAttribute("Axle 3"), MergableProperty(true)]
        [XmlIgnore()]
		public string tire3
		{
			get
			{
				// tire3 reads pa[2].
				return pa[2];
			}
			set
			{
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    if (this.tire3 != value)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        // The new name goes into pa[2], and i(3) follows for axle 3.
                        pa[2] = value;
                        i(3);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
			}
		}
        #endregion
        #region tire4
        /// <summary>
        /// tire 4
        /// </summary>
		[V.Lang.vc22_c("tire4", "tire", "Axle 4")]
		[Editor(typeof(vc22_u), typeof(UITypeEditor))]
		[Browsable(true), CategoryAttribute("Axle 4"), MergableProperty(true)]
        [XmlIgnore()]
		public string tire4
		{
			get
			{
				// tire4 reads pa[3].
				return pa[3];
			}
			set
			{
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    if (this.tire4 != value)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        pa[3] = value;
                        // i(4) follows the write to pa[3], keeping the same index-plus-one rule.
                        i(4);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
			}
		}
        #endregion
        #region tire5
        /// <summary>
        /// tire 5
        /// </summary>
		[V.Lang.vc22_c("tire5", "tire", "Axle 5")]
		[Editor(typeof(vc22_u), typeof(UITypeEditor))]
		[Browsable(true), CategoryAttribute("Axle 5"), MergableProperty(true)]
        [XmlIgnore()]
		public string tire5
		{
			get
			{
				// tire5 reads pa[4], the last of the five axle slots.
				return pa[4];
			}
			set
			{				
                if (((vc22_b)this).document.vl || V.Forms.vc22_w.a().t())
                {
                    if (this.tire5 != value)
                    {
                        gg();
                        vc22_ac.a();
                        if (vc22_a.holdGlobal.holding)
                        {
                            vc22_a.holdGlobal.a(new hu(this));
                        }
                        // After pa[4] is written, i(5) and gj run, and then the same vc22_w.a(0.0,
                        // ma) call that ends the suspension setters.
                        pa[4] = value;
                        i(5);
                        gj();
                        vc22_w.a(0.0, ma);
                    }
                }
			}
		}
        #endregion
        #endregion

        /// <summary>
        /// A read-only property hidden from both XML serialization and the property grid. Each read
        /// builds a new four-element array, so writing into the returned array changes nothing on
        /// the car.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public double[] wheelBase
        {
            get
            {
                // Index k holds the property whose name pairs axles k+1 and k+2. For example,
                // index 0 is wheelBase12 and index 3 is wheelBase45. Each element is a copy of
                // that property's value at the moment of the read.
                return new double[] { wheelBase12, wheelBase23, wheelBase34, wheelBase45 };
            }
        }

        /// <summary>
        /// Also read-only and hidden. Each read returns a fresh array, so two reads never share an
        /// array.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public double[] trackAxle
        {
            get
            {
                // Five elements, where index k is trackAxle(k+1). For example, index 0 is
                // trackAxle1 and index 4 is trackAxle5, which gives one more entry than wheelBase.
                return new double[] { trackAxle1, trackAxle2, trackAxle3, trackAxle4, trackAxle5 };
            }
        }

    }
}
