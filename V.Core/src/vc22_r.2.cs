/*
 * Exposes, as double properties, a car's tire dimensions for axles 2 to 5, four occupant and cargo
 * masses, and left and right suspension stiffness for axles 1 to 4. None of these values is kept
 * in a field: each getter reads the car identified by ma through the static calls on V.vc22_n, and
 * each setter writes back through them. Every setter follows the same sequence. It checks the
 * document.vl / vc22_w.a().t() guard, bounds the input with vc22_h.b and returns early when
 * nothing changes. It then calls gg and vc22_ac.a, adds undo records while holdGlobal.holding is
 * set, does a read-modify-write of the whole value group, and finishes with gj and vc22_w.a(0,
 * ma).
 */
using System.ComponentModel;
using System.Xml.Serialization;
using V.Core.Utils.ComponentModel;
using System.Drawing.Design;
using V.Core.Utils;
using V.Core.UndoRedo;
using V.Forms;
using V.Lang;

namespace V.Core
{
    /// <summary> Extended Car with 5 axles support.</summary>
    public partial class vc22_r:vc22_t, Utils.ComponentModel.vc22_b
    {
        /// <summary>
        /// The length of axle 2 is stored as half its value: the setter writes value2 / 2 into the
        /// first slot and the getter doubles that slot. For example, assigning 0.64 stores 0.32 and
        /// reading gives 0.64 again. XmlIgnore and Browsable(false) keep it out of serialization
        /// and the property grid.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double tireLength2
        {
            get
            {                
                double width1, width2;
                // The second output is read only because the call fills both values; the length
                // depends on the first alone.
                V.vc22_n.car_GetAxleTire(ma, 2, out width1, out width2);
                return width1 + width1;
            }
            set
            {
                // Unless document.vl is true or vc22_w.a().t() returns true, the assignment is
                // silently dropped: no exception, no undo entry, no refresh.
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                // From here on only the value returned by vc22_h.b for the bounds 0.01 and 100 is
                // used, so a read-back may differ from what the caller assigned.
                double value2 = vc22_h.b(value, 0.01, 100);
                // This compares against the doubled getter value, and halving then doubling is
                // exact for normal doubles. Re-assigning the current length therefore returns here
                // before gg, the undo record or the refresh.
                if (tireLength2 == value2) return;
                gg();
                vc22_ac.a();
                
                // The undo record is built before car_SetAxleTire runs, and only while
                // holdGlobal.holding is true; otherwise this edit leaves nothing in holdGlobal.
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));

                double width1, width2;

                // Both values are fetched first because car_SetAxleTire always takes the pair, so
                // the second slot can be written back exactly as read.
                V.vc22_n.car_GetAxleTire(ma, 2, out width1, out width2);
                V.vc22_n.car_SetAxleTire(ma, 2, value2/2, width2);
                
                // gj and then vc22_w.a(0, ma) run only after the new pair has been written, so
                // both see the updated tire data.
                gj();
                
                vc22_w.a(0, ma);
            }            
        }

        /// <summary>
        /// Unlike the length, the width in the second slot is returned and stored without scaling.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public double tireWidth2
        {
            get
            {                
                double width1, width2;
                V.vc22_n.car_GetAxleTire(ma, 2, out width1, out width2);
                return width2;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0.01, 100);
                // The early return fires for a second assignment of the same bounded width, so
                // repeated edits add no undo entries.
                if (tireWidth2 == value2) return;
                gg();
                vc22_ac.a();
     
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));

                double width1, width2;

                V.vc22_n.car_GetAxleTire(ma, 2, out width1, out width2);
                // The first slot is written back unchanged, so the length survives a width edit.
                // With length 0.64 and a new width of 0.2, the pair (0.32, 0.2) is written.
                V.vc22_n.car_SetAxleTire(ma, 2, width1, value2);

                gj();
                
                vc22_w.a(0, ma);
            }      
        }

        #region Axles 3-5
        /// <summary>
        /// Same half-length scheme as axle 2, with axle index 3 passed literally in the getter, the
        /// read and the write; a copy for another axle must change all three.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public double tireLength3
        {
            get
            {
                double width1, width2;
                V.vc22_n.car_GetAxleTire(ma, 3, out width1, out width2);
                return width1 + width1;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0.01, 100);
                // Goes through the getter, so the doubled length is compared with the bounded
                // input before any side effect.
                if (tireLength3 == value2) return;
                gg();
                vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));

                double width1, width2;

                V.vc22_n.car_GetAxleTire(ma, 3, out width1, out width2);
                // Halving here mirrors the width1 + width1 in the getter; changing one without the
                // other breaks the round trip.
                V.vc22_n.car_SetAxleTire(ma, 3, value2 / 2, width2);

                gj();
                
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Width for axle 3, read and written as is in the second slot.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double tireWidth3
        {
            get
            {
                double width1, width2;
                V.vc22_n.car_GetAxleTire(ma, 3, out width1, out width2);
                return width2;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0.01, 100);
                if (tireWidth3 == value2) return;
                gg();
                vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));

                double width1, width2;

                V.vc22_n.car_GetAxleTire(ma, 3, out width1, out width2);
                // Keeps the stored half-length of axle 3 while replacing the width.
                V.vc22_n.car_SetAxleTire(ma, 3, width1, value2);

                gj();
                
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Axle 4 length, stored halved in the first slot like the others.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public double tireLength4
        {
            get
            {
                double width1, width2;
                V.vc22_n.car_GetAxleTire(ma, 4, out width1, out width2);
                return width1 + width1;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0.01, 100);
                if (tireLength4 == value2) return;
                gg();
                vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));

                double width1, width2;

                // The read supplies the current width so the write below leaves it untouched.
                V.vc22_n.car_GetAxleTire(ma, 4, out width1, out width2);
                V.vc22_n.car_SetAxleTire(ma, 4, value2 / 2, width2);

                gj();
                
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Axle 4 width, second slot, no scaling.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double tireWidth4
        {
            get
            {
                double width1, width2;
                V.vc22_n.car_GetAxleTire(ma, 4, out width1, out width2);
                return width2;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0.01, 100);
                if (tireWidth4 == value2) return;
                gg();
                vc22_ac.a();
                
                // hu is recorded here, as in every tire setter; the cargo setters use hw instead.
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));

                double width1, width2;

                V.vc22_n.car_GetAxleTire(ma, 4, out width1, out width2);
                V.vc22_n.car_SetAxleTire(ma, 4, width1, value2);

                gj();
                
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Axle 5 length, using index 5 in all three calls.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public double tireLength5
        {
            get
            {
                double width1, width2;
                V.vc22_n.car_GetAxleTire(ma, 5, out width1, out width2);
                return width1 + width1;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0.01, 100);
                if (tireLength5 == value2) return;
                gg();
                vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));

                double width1, width2;

                V.vc22_n.car_GetAxleTire(ma, 5, out width1, out width2);
                // Setting 1.0 stores 0.5 in the first slot and keeps the current width.
                V.vc22_n.car_SetAxleTire(ma, 5, value2 / 2, width2);

                gj();
                
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Axle 5 width, second slot.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public double tireWidth5
        {
            get
            {
                double width1, width2;
                V.vc22_n.car_GetAxleTire(ma, 5, out width1, out width2);
                return width2;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0.01, 100);
                if (tireWidth5 == value2) return;
                gg();
                vc22_ac.a();
                
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));

                double width1, width2;

                V.vc22_n.car_GetAxleTire(ma, 5, out width1, out width2);
                // The axle 5 half-length is written back as read, so only the width changes.
                V.vc22_n.car_SetAxleTire(ma, 5, width1, value2);

                gj();
                
                vc22_w.a(0, ma);
            }
        }
        #endregion

        #region DF

        /// <summary>
        /// Shown in the grid under "Occupants, Cargo" with the vc22_s editor. The vc22_n attribute
        /// gets 0, 1e+3 and 1, while the setter bounds values to 0 and 1e+6. XmlIgnore keeps it out
        /// of serialization.
        /// </summary>
        [MergableProperty(true)]
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(0, 1e+3, 1)]
        [V.Lang.vc22_c("frontoccupants", "front occupants [kg]", "Occupants, Cargo")]
        [Category("Occupants, Cargo")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        public double frontOccupants
        {
            get
            {
                double fo, ro, rc, tc;
                // car_GetCargo returns four values, and the four properties map to them in order:
                // front occupants, rear occupants, roof cargo, trunk cargo.
                V.vc22_n.car_GetCargo(ma, out fo, out ro, out rc, out tc);
                return fo;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                // Zero is the lower bound, so a negative mass never reaches car_SetCargo.
                double value2 = vc22_h.b(value, 0, 1e+6);
                if (frontOccupants == value2) return;
                gg();
                vc22_ac.a();
                // Cargo setters add a bj call after vc22_ac.a, and they record hw rather than hu.
                bj();
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hw(this));
                double fo, ro, rc, tc;
                // sim_EvalStop runs before the cargo is read or written, so the change never lands
                // between those steps while evaluation is still going.
                V.vc22_n.sim_EvalStop();
                V.vc22_n.car_GetCargo(ma, out fo, out ro, out rc, out tc);
                // All four masses are written at once. Only the first is replaced; the other three
                // go back exactly as just read.
                V.vc22_n.car_SetCargo(ma, value2, ro, rc, tc);
                // body_ToPlane(ma) runs after the cargo write and before f8, gj and vc22_w.a, so
                // those later calls work on the updated car.
                V.vc22_n.body_ToPlane(ma);
                f8();
                gj();
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Rear occupants are the second car_GetCargo output; the attributes and bounds match those
        /// of frontOccupants.
        /// </summary>
        [MergableProperty(true)]
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(0, 1e+3, 1)]
        [V.Lang.vc22_c("rearoccupants", "rear occupants [kg]", "Occupants, Cargo")]
        [Category("Occupants, Cargo")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        public double rearOccupants
        {
            get
            {
                double fo, ro, rc, tc;
                V.vc22_n.car_GetCargo(ma, out fo, out ro, out rc, out tc);
                return ro;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0, 1e+6);
                // An equal bounded mass returns early, so neither sim_EvalStop nor body_ToPlane
                // runs for a no-op assignment.
                if (rearOccupants == value2) return;
                gg();
                vc22_ac.a();
                bj();
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hw(this));
                double fo, ro, rc, tc;
                V.vc22_n.sim_EvalStop();
                V.vc22_n.car_GetCargo(ma, out fo, out ro, out rc, out tc);
                // Only the second argument changes; front occupants, roof cargo and trunk cargo
                // are passed through.
                V.vc22_n.car_SetCargo(ma, fo, value2, rc, tc);
                V.vc22_n.body_ToPlane(ma);
                f8();
                gj();
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Roof cargo is the third output of car_GetCargo.
        /// </summary>
        [MergableProperty(true)]
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(0, 1e+3, 1)]
        [V.Lang.vc22_c("roofcargo", "roof cargo [kg]", "Occupants, Cargo")]
        [Category("Occupants, Cargo")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        public double roofCargo
        {
            get
            {
                double fo, ro, rc, tc;
                V.vc22_n.car_GetCargo(ma, out fo, out ro, out rc, out tc);
                return rc;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0, 1e+6);
                if (roofCargo == value2) return;
                gg();
                vc22_ac.a();
                // bj sits in the same place for every cargo setter, between vc22_ac.a and the hw
                // undo record.
                bj();
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hw(this));
                double fo, ro, rc, tc;
                V.vc22_n.sim_EvalStop();
                V.vc22_n.car_GetCargo(ma, out fo, out ro, out rc, out tc);
                // The third argument carries the new roof mass, and the rest are kept.
                V.vc22_n.car_SetCargo(ma, fo, ro, value2, tc);
                V.vc22_n.body_ToPlane(ma);
                f8();
                gj();
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Trunk cargo is the fourth and last output of car_GetCargo.
        /// </summary>
        [MergableProperty(true)]
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(0, 1e+3, 1)]
        [V.Lang.vc22_c("trunkcargo", "trunk cargo [kg]", "Occupants, Cargo")]
        [Category("Occupants, Cargo")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        public double trunkCargo
        {
            get
            {
                double fo, ro, rc, tc;
                V.vc22_n.car_GetCargo(ma, out fo, out ro, out rc, out tc);
                return tc;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 0, 1e+6);
                if (trunkCargo == value2) return;
                gg();
                vc22_ac.a();
                bj();
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hw(this));
                double fo, ro, rc, tc;
                // As in the other cargo setters, evaluation is stopped before the
                // read-modify-write.
                V.vc22_n.sim_EvalStop();
                V.vc22_n.car_GetCargo(ma, out fo, out ro, out rc, out tc);
                // The fourth argument is replaced; with fo=70, ro=0, rc=0, tc=0 and a new value of
                // 20, the call writes (70, 0, 0, 20).
                V.vc22_n.car_SetCargo(ma, fo, ro, rc, value2);
                V.vc22_n.body_ToPlane(ma);
                f8();
                gj();
                vc22_w.a(0, ma);
            }
        }

        #endregion

        #region Suspension

        /// <summary>
        /// Side index 1 goes with the L property and 0 with the R property. The getter returns only
        /// the first output r, whichever side is asked for. The vc22_n attribute gets 1e-2, 1e+5
        /// and 10, while the setter bounds values to 1e-1 and 1e+10.
        /// </summary>
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(1e-2, 1e+5, 10)]
        [V.Lang.vc22_c("stiffness1l", "stiffness - axle 1 left [N/m]", "Suspension")]
        [Category("Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [MergableProperty(true)]
        public double stiffness1L
        {
            get
            {
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 1, 1, out r, out l);
                return r;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                // The lower bound 1e-1 keeps zero and negative stiffness from being written.
                double value2 = vc22_h.b(value, 1e-1, 1e+10);
                if (stiffness1L == value2) return;
                gg();
                vc22_ac.a();
                // Two undo records are added, hb and then hu, each behind its own holding check,
                // and both are created before the suspension changes.
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hb(this));
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                // Evaluation is stopped before the suspension read and write, as with cargo.
                V.vc22_n.sim_EvalStop();
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 1, 1, out r, out l);
                // The new stiffness goes into the first slot, and the second output l is written
                // back as read.
                V.vc22_n.car_SetAxleSuspension(ma, 1, 1, value2, l);
                // Any stiffness edit passes 0 to car_SetSuspensionType, whatever type the car had
                // before.
                V.vc22_n.car_SetSuspensionType(ma, 0);
                gj();
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Right side of axle 1, selected by side index 0; the rest matches stiffness1L.
        /// </summary>
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(1e-2, 1e+5, 10), MergableProperty(true)]
        [V.Lang.vc22_c("stiffness1r", "stiffness - axle 1 right [N/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [Category("Suspension")]
        public double stiffness1R
        {
            get
            {
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 1, 0, out r, out l);
                return r;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 1e-1, 1e+10);
                // When the bounded value equals the current r for side 0, neither undo record nor
                // the suspension type change happens.
                if (stiffness1R == value2) return;
                gg();
                vc22_ac.a();
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hb(this));
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                V.vc22_n.sim_EvalStop();
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 1, 0, out r, out l);
                // Only the first slot for axle 1, side 0 changes.
                V.vc22_n.car_SetAxleSuspension(ma, 1, 0, value2, l);
                V.vc22_n.car_SetSuspensionType(ma, 0);
                gj();
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Axle 2, side index 1.
        /// </summary>
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(1e-2, 1e+5, 10), MergableProperty(true)]
        [V.Lang.vc22_c("stiffness2l", "stiffness - axle 2 left [N/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [Category("Suspension")]
        public double stiffness2L
        {
            get
            {
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 2, 1, out r, out l);
                return r;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 1e-1, 1e+10);
                if (stiffness2L == value2) return;
                gg();
                vc22_ac.a();
                // hb and hu are recorded in the same order as for axle 1.
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hb(this));
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                V.vc22_n.sim_EvalStop();
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 2, 1, out r, out l);
                // The new value replaces r and l is kept, followed by the type reset below.
                V.vc22_n.car_SetAxleSuspension(ma, 2, 1, value2, l);
                V.vc22_n.car_SetSuspensionType(ma, 0);
                gj();
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Axle 2, side index 0.
        /// </summary>
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(1e-2, 1e+5, 10), MergableProperty(true)]
        [V.Lang.vc22_c("stiffness2r", "stiffness - axle 2 right [N/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [Category("Suspension")]
        public double stiffness2R
        {
            get
            {
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 2, 0, out r, out l);
                return r;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 1e-1, 1e+10);
                if (stiffness2R == value2) return;
                gg();
                vc22_ac.a();
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hb(this));
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                V.vc22_n.sim_EvalStop();
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 2, 0, out r, out l);
                // Writes the first slot of axle 2, side 0.
                V.vc22_n.car_SetAxleSuspension(ma, 2, 0, value2, l);
                V.vc22_n.car_SetSuspensionType(ma, 0);
                gj();
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Axle 3, side index 1.
        /// </summary>
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(1e-2, 1e+5, 10), MergableProperty(true)]
        [V.Lang.vc22_c("stiffness3l", "stiffness - axle 3 left [N/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [Category("Suspension")]
        public double stiffness3L
        {
            get
            {
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 3, 1, out r, out l);
                return r;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 1e-1, 1e+10);
                if (stiffness3L == value2) return;
                gg();
                vc22_ac.a();
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hb(this));
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                // sim_EvalStop precedes the read so the l written back matches the stopped state.
                V.vc22_n.sim_EvalStop();
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 3, 1, out r, out l);
                V.vc22_n.car_SetAxleSuspension(ma, 3, 1, value2, l);
                V.vc22_n.car_SetSuspensionType(ma, 0);
                gj();
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Axle 3, side index 0.
        /// </summary>
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(1e-2, 1e+5, 10), MergableProperty(true)]
        [V.Lang.vc22_c("stiffness3r", "stiffness - axle 3 right [N/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [Category("Suspension")]
        public double stiffness3R
        {
            get
            {
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 3, 0, out r, out l);
                return r;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 1e-1, 1e+10);
                if (stiffness3R == value2) return;
                gg();
                vc22_ac.a();
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hb(this));
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                V.vc22_n.sim_EvalStop();
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 3, 0, out r, out l);
                V.vc22_n.car_SetAxleSuspension(ma, 3, 0, value2, l);
                // After a right-side edit on axle 3 the suspension type is also set to 0.
                V.vc22_n.car_SetSuspensionType(ma, 0);
                gj();
                vc22_w.a(0, ma);
            }
        }

        /// <summary>
        /// Axle 4, side index 1, the last stiffness property here, with the same guard, bounds and
        /// undo records.
        /// </summary>
        [XmlIgnore]
        [Browsable(true)]
        [Utils.vc22_n(1e-2, 1e+5, 10), MergableProperty(true)]
        [V.Lang.vc22_c("stiffness4l", "stiffness - axle 4 left [N/m]", "Suspension")]
        [Editor(typeof(vc22_s), typeof(UITypeEditor))]
        [Category("Suspension")]
        public double stiffness4L
        {
            get
            {
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 4, 1, out r, out l);
                return r;
            }
            set
            {
                if (!((vc22_b)this).document.vl && !V.Forms.vc22_w.a().t()) return;
                double value2 = vc22_h.b(value, 1e-1, 1e+10);
                if (stiffness4L == value2) return;
                gg();
                vc22_ac.a();
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hb(this));
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hu(this));
                V.vc22_n.sim_EvalStop();
                double r, l;
                V.vc22_n.car_GetAxleSuspension(ma, 4, 1, out r, out l);
                // The value goes into the first slot of axle 4, side 1.
                V.vc22_n.car_SetAxleSuspension(ma, 4, 1, value2, l);
                // As in every stiffness setter, the type is set to 0 before gj and vc22_w.a(0, ma)
                // run.
                V.vc22_n.car_SetSuspensionType(ma, 0);
                gj();
                vc22_w.a(0, ma);
            }
        }
        #endregion
    }
}
