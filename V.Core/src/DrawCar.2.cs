/*
 * Models a multi-axle road vehicle inside a keyframed 2D physics scene. DrawCar holds the per-axle
 * geometry, tire data and loads. CarKey stores the tire forces and trace points of each key, and
 * CarSequence stores the steering and braking inputs that take effect from a key onward. When
 * geometry or mass changes, InitTires rebuilds tire positions and DistributeFG splits the total
 * weight into per-tire normal forces; ApplyPhysics combines those with the active sequence's
 * inputs and hands the tire forces to ApplyForces. The Restore_* classes snapshot state and swap
 * it with the live values on Restore, so a second Restore reverses the first.
 */
namespace V.Core {
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using V.Lang;
    using V.Forms;
    using V.Core.Utils;
    using V.Core.Utils.ComponentModel;
    using V.Core.UndoRedo;

    /// <summary>
    /// Vehicle whose tire layout is built from per-axle track widths and wheelbases. Tire arrays
    /// are indexed 2*axle for the left wheel (positive local y) and 2*axle+1 for the right wheel,
    /// with axle 0 at the front. They are sized for c_maxNumAxles, but physics and drawing read
    /// only the first 2 * numAxles entries.
    /// </summary>
    [TypeConverter(typeof(DefaultTypeConverter))]
    /// <summary>
    /// car object.
    /// </summary>
    public class DrawCar: DrawDynaObject, IPropertySupported {
        /// <summary>
        /// Picks the preset dimensions in DefaultData and whether ComputeInertia uses the wheelbase
        /// formula (car, motorcycle) or the base class. ApplyData maps the database category text
        /// to a value, and unknown text becomes car.
        /// </summary>
        public enum VehicleType {
            car,
            truck,
            trailer,
            bus,
            motorcycle,
        }
        #region key
        /// <summary>
        /// a class for holding car keys.
        /// </summary>
        public class CarKey: DynaKey {
            /// <summary>
            /// Every per-tire array here has 2 * c_maxNumAxles = 10 slots, so a key never needs
            /// resizing when numAxles changes. ApplyPhysics fills only the first 2 * numAxles
            /// slots, with force angles built from tire steering angles in the car's local frame.
            /// </summary>
            public vector2[] Ftr = new vector2[2 * c_maxNumAxles];       // [2 * numAxles] traction force in previous key
            public vector2[] Fbr = new vector2[2 * c_maxNumAxles];       // [2 * numAxles] brake force in previous key
            /// <summary>
            /// ApplyPhysics stores a copy of the tire's local position when the tire force passes
            /// the visible-trace threshold, and null otherwise. It then transforms the whole array
            /// into the coordinate space the draw methods use.
            /// </summary>
            public vector2[] trace = new vector2[2 * c_maxNumAxles];     // [2 * numAxles] trace of a wheel(r = 0 if not)
            /// <summary>
            /// Written by Optimize, not by ApplyPhysics. It is true only for the trace points kept
            /// for drawing: run starts, points more than 20 units from the last kept point, and the
            /// last point before a gap. DrawTrace reads only these flags.
            /// </summary>
            public bool[] traceFlag = new bool[2 * c_maxNumAxles];      // [2 * numAxles] traceFlag[i] = trace[i] != null
            /// <summary>
            /// _themeGlobal_PostChange reuses this stored per-key value, not the current document
            /// friction, when it rebuilds traces after a theme change.
            /// </summary>
            public double[] friction = new double[2 * c_maxNumAxles];   // [2 * numAxles] friction at previous key
            /// <summary>
            /// c'tor
            /// </summary>
            /// <param name="key">0</param>
            public CarKey(int key)
                : base(key) {
            }
            /// <summary>
            /// c'tor
            /// </summary>
            /// <param name="key">0</param>
            /// <param name="offset">0</param>
            public CarKey(int key, double offset)
                : base(key, offset) {
            }
            /// <summary>
            /// linear interpolation
            /// </summary>
            /// <param name="offset">[0, 1], offset = 0 => this, offset = 1 => dynaKey</param>
            /// <param name="dynaKey"></param>
            /// <returns></returns>
            public override DynaKey Lerp(DynaKey dynaKey, double offset) {
                // An offset at or below 0 returns this same instance rather than a copy, so
                // callers must not modify the result. Otherwise a new key with this key number and
                // the given offset blends velocity, center of gravity, heading, angular velocity
                // and travelled distance. body is taken from this key without blending. The
                // per-tire force and trace arrays start fresh from the CarKey field initialisers.
                if (offset <= 0) return this;
                DynaKey key = new DrawCar.CarKey(key: this.key, offset: offset);
                key.v = this.v.lerp(dynaKey.v, offset);
                key.cog = this.cog.lerp(dynaKey.cog, offset);
                key.phi = VMath.Lerp(this.phi, dynaKey.phi, offset);
                key.omega = VMath.Lerp(this.omega, dynaKey.omega, offset);
                key.s = VMath.Lerp(this.s, dynaKey.s, offset);
                key.body = this.body;
                return key;
            }
        };    
        #endregion
        #region sequence
        /// <summary>
        /// a class for holding sequence data about car keys.
        /// </summary>
        public class CarSequence: Sequence {
            /// <summary>
            /// Percent per tire slot; the brakeAxle setters bound it to 0..100. The aDecel setter
            /// writes one shared percentage into all ten slots.
            /// </summary>
            protected double[] m_tireBrake = new double[2 * c_maxNumAxles]; // [2 * numAxles] braking in %
            /// <summary>
            /// Stored in radians. The steeringAxleN setters always write the left and right slot of
            /// an axle together, while XMLtirePhiN can set them one by one.
            /// </summary>
            protected double[] m_tirePhi = new double[2 * c_maxNumAxles];   // [2 * numAxles] steering wheel angle in rad;
            /// <summary>
            /// When false, CarSequence.Lerp treats the brake lag as 0. ApplyPhysics then points
            /// tireBrake forces along the tire heading as drive force, using the full static normal
            /// force instead of the speed-reduced one.
            /// </summary>
            protected bool m_braking = true;        // flag for braking
            /// <summary>
            /// The brakeLag setter bounds this to 0..5 s; XMLbrakeLag writes it unbounded.
            /// </summary>
            protected double m_brakeLag = 0.2;      // time in seconds for applying brakes
            protected double m_steeringTime = 1.0;  // time in seconds for applying steering wheel angle
            /// <summary>
            /// for the sake of xml-serialization
            /// </summary>
            public CarSequence()
                : base() {
            }
            /// <summary>
            /// c'tor
            /// </summary>
            /// <param name="dynaObject"></param>
            /// <param name="key"></param>
            /// <param name="bAdd"></param>
            public CarSequence(DrawDynaObject dynaObject, int key, bool bAdd)
                : base(dynaObject, key, bAdd) {
                // A new sequence starts with straight wheels and no braking on all ten slots,
                // including slots of axles the car does not have.
                for (int i = 0; i < 2 * c_maxNumAxles; ++i) {
                    m_tirePhi[i] = 0.0;
                    m_tireBrake[i] = 0.0;
                }
            }
            /// <summary>
            /// c'tor
            /// </summary>
            /// <param name="dynaObject"></param>
            /// <param name="key"></param>
            /// <param name="sequence"></param>
            /// <param name="bAdd"></param>
            public CarSequence(DrawDynaObject dynaObject, int key, Sequence sequence, bool bAdd)
                : base(dynaObject, key, sequence, bAdd) {
                // Copy constructor used by cloneSequence. The base constructor takes the shared
                // sequence data, and the loop copies the car-specific arrays element by element,
                // so the clone never shares array storage with its source.
                CarSequence seq = sequence as CarSequence;
                for (int i = 0; i < 2 * c_maxNumAxles; ++i) {
                    // A null or foreign sequence type gives a clone with zero steering and zero
                    // braking. Its timing settings then keep the field defaults.
                    m_tirePhi[i] = seq == null ? 0.0 : seq.m_tirePhi[i];
                    m_tireBrake[i] = seq == null ? 0.0 : seq.m_tireBrake[i];
                }
                if (seq != null) {
                    m_braking = seq.m_braking;
                    m_brakeLag = seq.m_brakeLag;
                    m_steeringTime = seq.m_steeringTime;
                }
            }
            /// <summary>
            /// Returns the live array, not a copy. Writes through it skip bounds and undo;
            /// Restore_Params relies on this to swap values in place.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public double[] tireBrake {
                get { return m_tireBrake; }
            }
            /// <summary>
            /// Live radian array; ApplyPhysics, DrawTire and Restore_Params read or write it
            /// directly.
            /// </summary>
            [Browsable(false)]
            [XmlIgnore]
            public double[] tirePhi {
                get { return m_tirePhi; }
            }

            [XmlIgnore]
            [Browsable(false)]
            public bool braking {
                get { return m_braking; }
                set {
                    // An unchanged value returns at once, so a repeated write queues no undo
                    // record. Otherwise a Restore_Params snapshot of the whole sequence is queued
                    // before the assignment while Hold.holdGlobal is holding; the remaining
                    // sequence setters follow the same order.
                    if (m_braking == value) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_braking = value;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeLag {
                get { return m_brakeLag; }
                set {
                    // VMath.Interval is called with bounds 0 and 5 s, matching the brake lag track
                    // bar in InitTrackBarMenu. The following comparison uses that result, so an
                    // input that maps to the stored value queues no undo record.
                    double val = VMath.Interval(value, 0.0, 5.0);
                    if (m_brakeLag == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_brakeLag = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double steeringTime {
                get { return m_steeringTime; }
                set {
                    // Bounds 0 and 10 s, matching the steering time track bar. A value of 0 makes
                    // CarSequence.Lerp apply the full steering angle at once.
                    double val = VMath.Interval(value, 0.0, 10.0);
                    if (m_steeringTime == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_steeringTime = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double steeringAxle1 {
                // Reports the mean of the left and right angles in degrees; 0.1 and 0.2 rad give
                // 0.15 rad, about 8.59 deg. Writing that same mean back returns early and leaves
                // the two angles unequal.
                get { return VMath.ToDeg(0.5 * (m_tirePhi[0] + m_tirePhi[1])); }
                set {
                    // Bounds -90..90 deg. Both wheels of axle 1 then get the same radian angle, so
                    // any left/right difference loaded from XML is replaced.
                    double val = VMath.Interval(value, -90.0, 90.0);
                    if (steeringAxle1 == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tirePhi[0] = m_tirePhi[1] = VMath.ToRad(val);
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double steeringAxle2 {
                // Same scheme as steeringAxle1, for slots 2 and 3 (axle 2).
                get { return VMath.ToDeg(0.5 * (m_tirePhi[2] + m_tirePhi[3])); }
                set {
                    double val = VMath.Interval(value, -90.0, 90.0);
                    if (steeringAxle2 == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tirePhi[2] = m_tirePhi[3] = VMath.ToRad(val);
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double steeringAxle3 {
                // Same scheme, for slots 4 and 5 (axle 3).
                get { return VMath.ToDeg(0.5 * (m_tirePhi[4] + m_tirePhi[5])); }
                set {
                    double val = VMath.Interval(value, -90.0, 90.0);
                    if (steeringAxle3 == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tirePhi[4] = m_tirePhi[5] = VMath.ToRad(val);
                }
            }

            [Browsable(false)]
            [XmlIgnore]
            public double steeringAxle4 {
                // Same scheme, for slots 6 and 7 (axle 4).
                get { return VMath.ToDeg(0.5 * (m_tirePhi[6] + m_tirePhi[7])); }
                set {
                    double val = VMath.Interval(value, -90.0, 90.0);
                    if (steeringAxle4 == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tirePhi[6] = m_tirePhi[7] = VMath.ToRad(val);
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double steeringAxle5 {
                // Same scheme, for slots 8 and 9 (axle 5).
                get { return VMath.ToDeg(0.5 * (m_tirePhi[8] + m_tirePhi[9])); }
                set {
                    double val = VMath.Interval(value, -90.0, 90.0);
                    if (steeringAxle5 == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tirePhi[8] = m_tirePhi[9] = VMath.ToRad(val);
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double aDecel {
                // Sums braking percent times static normal force over the car's existing tires,
                // then multiplies by document friction and divides by total mass, giving a
                // deceleration in m/s2. Because DistributeFG splits exactly massTotal * g, all
                // tires at 50 % with friction 0.8 and g 9.81 give 0.5 * 0.8 * 9.81 = 3.924. The
                // result is 0 when the owner is not a DrawCar.
                get {
                    double Fd = 0.0;
                    DrawCar car = dynaObject as DrawCar;
                    if (car != null) {
                        for (int i = 0; i < car.numAxles * 2; ++i) {
                            Fd += m_tireBrake[i] / 100 * car.tireFn[i];
                        }
                        Fd *= car.document.friction / car.massTotal;
                    }
                    return Fd;
                }
                // Inverse of the getter for equal braking on every tire: 3.924 / 9.81 / 0.8 = 0.5,
                // passed through VMath.Interval with bounds 0 and 1 and scaled, gives 50 % in all
                // ten slots. This setter queues no undo record itself; InitTrackBarMenu may queue
                // one when the menu opens.
                set {
                    for (int i = 0; i < 2 * c_maxNumAxles; ++i) {
                        m_tireBrake[i] = VMath.Interval(value / dynaObject.document.g / dynaObject.document.friction, 0.0, 1.0) * 100.0;
                    }
                }
            }

            [Browsable(false)]
            [XmlIgnore]
            public double brakeAxle1L {
                get { return m_tireBrake[0]; }
                set {
                    // Bounds 0..100 percent, the track bar range; slot 0 is axle 1 left. The
                    // equality test and undo handling match the steering setters.
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle1L == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[0] = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeAxle1R {
                get { return m_tireBrake[1]; }
                set {
                    // Slot 1, axle 1 right, with the same bounds and undo handling as brakeAxle1L.
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle1R == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[1] = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeAxle2L {
                get { return m_tireBrake[2]; }
                set {
                    // Slots 2 and 3 below belong to axle 2; the pattern repeats up to slots 8 and
                    // 9 for axle 5.
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle2L == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[2] = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeAxle2R {
                get { return m_tireBrake[3]; }
                set {
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle2R == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[3] = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeAxle3L {
                get { return m_tireBrake[4]; }
                set {
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle3L == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[4] = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeAxle3R {
                get { return m_tireBrake[5]; }
                set {
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle3R == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[5] = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeAxle4L {
                get { return m_tireBrake[6]; }
                set {
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle4L == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[6] = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeAxle4R {
                get { return m_tireBrake[7]; }
                set {
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle4R == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[7] = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeAxle5L {
                get { return m_tireBrake[8]; }
                set {
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle5L == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[8] = val;
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public double brakeAxle5R {
                get { return m_tireBrake[9]; }
                set {
                    double val = VMath.Interval(value, 0.0, 100.0);
                    if (brakeAxle5R == val) return;
                    if (Hold.holdGlobal.holding) {
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    }
                    m_tireBrake[9] = val;
                }
            }

            /// <summary>
            /// Produces the inputs in effect at a key after this sequence started. prevSeq, when
            /// not null, must be a CarSequence, because it is cast directly.
            /// </summary>
            public override Sequence Lerp(Sequence prevSeq, int key, double offset) {
                // t is the time elapsed since this sequence's key, never negative.
                double t = Math.Max(dynaObject.document.GetTimeFromKey(key - this.key, offset), 0.0);
                // A released brake (braking false) has no lag, so its ramp fraction below becomes
                // 1 at once.
                double lag = m_braking ? m_brakeLag : 0.0;
                // Once both the steering ramp and the brake lag have elapsed, this instance is
                // returned unchanged and nothing is allocated.
                if (lag <= t && m_steeringTime <= t) return this;
                // The blended result is a fresh CarSequence for the same object at the queried
                // key, created with bAdd false.
                CarSequence carSequence = new DrawCar.CarSequence(dynaObject: dynaObject, key: key, bAdd: false);
                // Steering fraction is t / steeringTime capped at 1, or 1 at once when
                // steeringTime is 0. With steeringTime 1.0 s and t 0.25 s the fraction is 0.25, a
                // quarter of the way from prevSeq's angles toward this sequence's. A null prevSeq
                // is passed on to VMath.Lerp as is.
                VMath.Lerp(
                    prevSeq == null ? null : ((CarSequence)prevSeq).m_tirePhi,
                    m_tirePhi,
                    carSequence.m_tirePhi,
                    Math.Min(m_steeringTime == 0.0 ? 1.0 : t / m_steeringTime, 1.0));

                // The brake fraction uses the lag the same way: lag 0.2 s with t 0.1 s gives 0.5.
                // At t 0.25 s the brake fraction caps at 1 while steering may still be ramping,
                // which is why this path runs until both ramps are done.
                VMath.Lerp(
                    prevSeq == null ? null : ((CarSequence)prevSeq).m_tireBrake,
                    m_tireBrake,
                    carSequence.m_tireBrake,
                    Math.Min(lag == 0.0 ? 1.0 : t / lag, 1.0));

                // Timing settings are copied rather than blended, so the temporary result reports
                // the same ramp times as this sequence.
                carSequence.m_braking = m_braking;
                carSequence.m_brakeLag = m_brakeLag;
                carSequence.m_steeringTime = m_steeringTime;
                return carSequence;
            }

            #region xml serialization
            /// <summary>
            /// Serialization accessors write the fields directly, skipping bounds and undo. If an
            /// element is absent from the XML, the field keeps its initialiser: braking true, lag
            /// 0.2 s, steering time 1.0 s.
            /// </summary>
            [XmlElement("Braking")]
            [Browsable(false)]
            public bool XMLbraking {
                get { return m_braking; }
                set { m_braking = value; }
            }
            [Browsable(false)]
            [XmlElement("BrakeLag")]
            public double XMLbrakeLag {
                get { return m_brakeLag; }
                set { m_brakeLag = value; }
            }
            [Browsable(false)]
            [XmlElement("SteeringTime")]
            public double XMLsteeringTime {
                get { return m_steeringTime; }
                set { m_steeringTime = value; }
            }
            /// <summary>
            /// Braking percent per slot, saved as stored; TireBrake0 to TireBrake9 follow the tire
            /// slot order.
            /// </summary>
            [XmlElement("TireBrake0")]
            [Browsable(false)]
            public double XMLtireBrake0 {
                get { return m_tireBrake[0]; }
                set { m_tireBrake[0] = value; }
            }
            [XmlElement("TireBrake1")]
            [Browsable(false)]
            public double XMLtireBrake1 {
                get { return m_tireBrake[1]; }
                set { m_tireBrake[1] = value; }
            }
            [XmlElement("TireBrake2")]
            [Browsable(false)]
            public double XMLtireBrake2 {
                get { return m_tireBrake[2]; }
                set { m_tireBrake[2] = value; }
            }
            [XmlElement("TireBrake3")]
            [Browsable(false)]
            public double XMLtireBrake3 {
                get { return m_tireBrake[3]; }
                set { m_tireBrake[3] = value; }
            }
            [XmlElement("TireBrake4")]
            [Browsable(false)]
            public double XMLtireBrake4 {
                get { return m_tireBrake[4]; }
                set { m_tireBrake[4] = value; }
            }
            [XmlElement("TireBrake5")]
            [Browsable(false)]
            public double XMLtireBrake5 {
                get { return m_tireBrake[5]; }
                set { m_tireBrake[5] = value; }
            }
            [XmlElement("TireBrake6")]
            [Browsable(false)]
            public double XMLtireBrake6 {
                get { return m_tireBrake[6]; }
                set { m_tireBrake[6] = value; }
            }
            [XmlElement("TireBrake7")]
            [Browsable(false)]
            public double XMLtireBrake7 {
                get { return m_tireBrake[7]; }
                set { m_tireBrake[7] = value; }
            }
            [XmlElement("TireBrake8")]
            [Browsable(false)]
            public double XMLtireBrake8 {
                get { return m_tireBrake[8]; }
                set { m_tireBrake[8] = value; }
            }
            [XmlElement("TireBrake9")]
            [Browsable(false)]
            public double XMLtireBrake9 {
                get { return m_tireBrake[9]; }
                set { m_tireBrake[9] = value; }
            }
            /// <summary>
            /// Steering angles are saved in degrees and converted back to radians on load.
            /// </summary>
            [XmlElement("TirePhi0")]
            [Browsable(false)]
            public double XMLtirePhi0 {
                get { return VMath.ToDeg(m_tirePhi[0]); }
                set { m_tirePhi[0] = VMath.ToRad(value); }
            }
            [Browsable(false)]
            [XmlElement("TirePhi1")]
            public double XMLtirePhi1 {
                get { return VMath.ToDeg(m_tirePhi[1]); }
                set { m_tirePhi[1] = VMath.ToRad(value); }
            }
            [Browsable(false)]
            [XmlElement("TirePhi2")]
            public double XMLtirePhi2 {
                get { return VMath.ToDeg(m_tirePhi[2]); }
                set { m_tirePhi[2] = VMath.ToRad(value); }
            }
            [XmlElement("TirePhi3")]
            [Browsable(false)]
            public double XMLtirePhi3 {
                get { return VMath.ToDeg(m_tirePhi[3]); }
                set { m_tirePhi[3] = VMath.ToRad(value); }
            }
            [XmlElement("TirePhi4")]
            [Browsable(false)]
            public double XMLtirePhi4 {
                get { return VMath.ToDeg(m_tirePhi[4]); }
                set { m_tirePhi[4] = VMath.ToRad(value); }
            }
            [Browsable(false)]
            [XmlElement("TirePhi5")]
            public double XMLtirePhi5 {
                get { return VMath.ToDeg(m_tirePhi[5]); }
                set { m_tirePhi[5] = VMath.ToRad(value); }
            }
            [XmlElement("TirePhi6")]
            [Browsable(false)]
            public double XMLtirePhi6 {
                get { return VMath.ToDeg(m_tirePhi[6]); }
                set { m_tirePhi[6] = VMath.ToRad(value); }
            }
            [XmlElement("TirePhi7")]
            [Browsable(false)]
            public double XMLtirePhi7 {
                get { return VMath.ToDeg(m_tirePhi[7]); }
                set { m_tirePhi[7] = VMath.ToRad(value); }
            }
            [XmlElement("TirePhi8")]
            [Browsable(false)]
            public double XMLtirePhi8 {
                get { return VMath.ToDeg(m_tirePhi[8]); }
                set { m_tirePhi[8] = VMath.ToRad(value); }
            }
            [XmlElement("TirePhi9")]
            [Browsable(false)]
            public double XMLtirePhi9 {
                get { return VMath.ToDeg(m_tirePhi[9]); }
                set { m_tirePhi[9] = VMath.ToRad(value); }
            }
            #endregion
            #region undo - redo
            /// <summary>
            /// Undo record for one CarSequence. The constructor snapshots braking, both ramp times
            /// and all ten steering and braking slots, and Restore swaps the snapshot with the live
            /// values.
            /// </summary>
            public class Restore_Params : IRestore, IDisposable {
                private CarSequence m_sequence;
                //
                private double[] m_tireBrake = new double[2 * c_maxNumAxles];
                private double[] m_tirePhi = new double[2 * c_maxNumAxles];
                private bool m_braking = true;
                private double m_brakeLag = 0.2;
                private double m_steeringTime = 1.0;
                /// <summary>
                /// Must be created before the change it guards; every CarSequence setter builds it
                /// ahead of its assignment.
                /// </summary>
                public Restore_Params(CarSequence sequence) {
                    m_sequence = sequence;
                    m_braking = m_sequence.braking;
                    m_brakeLag = m_sequence.brakeLag;
                    m_steeringTime = m_sequence.steeringTime;
                    for (int i = 0; i < 2 * c_maxNumAxles; ++i) {
                        m_tirePhi[i] = m_sequence.tirePhi[i];
                        m_tireBrake[i] = m_sequence.tireBrake[i];
                    }
                }
                /// <summary>
                /// Drops the references. Restore must not run afterwards, because it dereferences
                /// m_sequence.
                /// </summary>
                public void Dispose() {
                    m_sequence = null;
                    m_tirePhi = null;
                    m_tireBrake = null;
                }
                public string description { get { return Language.languageGlobal.GetExpresion("setseq", "set sequence"); } }
                /// <summary>
                /// bUndo is not read, because the same swap serves undo and redo. Scalar settings
                /// go back through the public setters, and array slots are swapped directly in the
                /// live arrays. The owner's valid physics key is then taken from the collision
                /// manager for this sequence's key before document physics is recomputed.
                /// </summary>
                public void Restore(bool bUndo) {
                    bool braking = m_sequence.braking;
                    m_sequence.braking = m_braking;
                    m_braking = braking;
                    double val = m_sequence.brakeLag;
                    m_sequence.brakeLag = m_brakeLag;
                    m_brakeLag = val;
                    val = m_sequence.steeringTime;
                    m_sequence.steeringTime = m_steeringTime;
                    m_steeringTime = val;
                    for (int i = 0; i < 2 * c_maxNumAxles; ++i) {
                        val = m_sequence.tirePhi[i];
                        m_sequence.tirePhi[i] = m_tirePhi[i];
                        m_tirePhi[i] = val;
                        val = m_sequence.tireBrake[i];
                        m_sequence.tireBrake[i] = m_tireBrake[i];
                        m_tireBrake[i] = val;
                    }
                    m_sequence.dynaObject.validKeyToRecursive = m_sequence.dynaObject.document.collisionManager.ValidPhysicsKey(m_sequence.dynaObject, m_sequence.key);
                    m_sequence.dynaObject.document.UpdatePhysics();
                }
            }
            #endregion
        };    
        #endregion
        #region undo - redo
        /// <summary>
        /// opetions for undo/redo
        /// </summary>
        public class Restore_CarParams: IRestore, IDisposable {
            /// <summary>
            /// Undo record for the geometry, axle, ABS and tire settings of one DrawCar. The
            /// constructor reads each public property, and Restore swaps each one with the live
            /// value through the same property.
            /// </summary>
            DrawCar m_drawObject;
            //
            private VehicleType m_vehicleType = VehicleType.car;
            private bool m_ABSactive = false;
            private int m_numAxles = 2;
            private double m_overhang = 0.83;
            private double m_cogToFrontAxle = 1.12;
            private double m_trackAxle1 = 1.47;
            private double m_trackAxle2 = 1.47;
            private double m_trackAxle3 = 1.47;
            private double m_trackAxle4 = 1.47;
            private double m_trackAxle5 = 1.47;
            private double m_wheelBase12 = 2.54;
            private double m_wheelBase23 = 2.54;
            private double m_wheelBase34 = 2.54;
            private double m_wheelBase45 = 2.54;
            private double m_maxSaxle1L = 10.0;
            private double m_maxSaxle1R = 10.0;
            private double m_maxSaxle2L = 10.0;
            private double m_maxSaxle2R = 10.0;
            private double m_maxSaxle3L = 10.0;
            private double m_maxSaxle3R = 10.0;
            private double m_maxSaxle4L = 10.0;
            private double m_maxSaxle4R = 10.0;
            private double m_maxSaxle5L = 10.0;
            private double m_maxSaxle5R = 10.0;
            private double m_tireLength = 0.62;
            private double m_tireWidth = 0.17;
            /// <summary>
            /// Reads through the public properties, so slip limits are captured in degrees,
            /// matching the degree setters Restore writes through.
            /// </summary>
            public Restore_CarParams(DrawCar drawObject) {
                m_drawObject = drawObject;
                m_vehicleType = m_drawObject.vehicleType;
                m_numAxles = m_drawObject.numAxles;
                m_ABSactive = m_drawObject.ABSactive;
                m_overhang = m_drawObject.overhang;
                m_cogToFrontAxle = m_drawObject.cogToFrontAxle;
                m_trackAxle1 = m_drawObject.trackAxle1;
                m_trackAxle2 = m_drawObject.trackAxle2;
                m_trackAxle3 = m_drawObject.trackAxle3;
                m_trackAxle4 = m_drawObject.trackAxle4;
                m_trackAxle5 = m_drawObject.trackAxle5;
                m_wheelBase12 = m_drawObject.wheelBase12;
                m_wheelBase23 = m_drawObject.wheelBase23;
                m_wheelBase34 = m_drawObject.wheelBase34;
                m_wheelBase45 = m_drawObject.wheelBase45;
                m_maxSaxle1L = m_drawObject.maxSaxle1L;
                m_maxSaxle1R = m_drawObject.maxSaxle1R;
                m_maxSaxle2L = m_drawObject.maxSaxle2L;
                m_maxSaxle2R = m_drawObject.maxSaxle2R;
                m_maxSaxle3L = m_drawObject.maxSaxle3L;
                m_maxSaxle3R = m_drawObject.maxSaxle3R;
                m_maxSaxle4L = m_drawObject.maxSaxle4L;
                m_maxSaxle4R = m_drawObject.maxSaxle4R;
                m_maxSaxle5L = m_drawObject.maxSaxle5L;
                m_maxSaxle5R = m_drawObject.maxSaxle5R;
                m_tireLength = m_drawObject.tireLength;
                m_tireWidth = m_drawObject.tireWidth;
            }
            public void Dispose() {
                m_drawObject = null;
            }
            public string description { get { return Language.languageGlobal.GetExpresion("setparams", "set params"); } }
            /// <summary>
            /// Each assignment goes through a DrawCar setter, so a value that differs runs the full
            /// setter path (bounds, OnPreChange, collision hold, rebuilds, UpdatePhysics), while
            /// equal values return early. vehicleType and numAxles are restored before the per-axle
            /// values.
            /// </summary>
            public void Restore(bool bUndo) {
                VehicleType vehicleType = m_drawObject.vehicleType;
                m_drawObject.vehicleType = m_vehicleType;
                m_vehicleType = vehicleType;
                // The numAxles setter bounds the count to 1..c_maxNumAxles and reallocates the
                // tire positions before the track and wheelbase values that follow are restored.
                int numAxles = m_drawObject.numAxles;
                m_drawObject.numAxles = m_numAxles;
                m_numAxles = numAxles;
                bool ABSactive = m_drawObject.ABSactive;
                m_drawObject.ABSactive = m_ABSactive;
                m_ABSactive = ABSactive;
                double overhang = m_drawObject.overhang;
                m_drawObject.overhang = m_overhang;
                m_overhang = overhang;
                double cogToFrontAxle = m_drawObject.cogToFrontAxle;
                m_drawObject.cogToFrontAxle = m_cogToFrontAxle;
                m_cogToFrontAxle = cogToFrontAxle;
                double trackAxle1 = m_drawObject.trackAxle1;
                m_drawObject.trackAxle1 = m_trackAxle1;
                m_trackAxle1 = trackAxle1;
                double trackAxle2 = m_drawObject.trackAxle2;
                m_drawObject.trackAxle2 = m_trackAxle2;
                m_trackAxle2 = trackAxle2;
                double trackAxle3 = m_drawObject.trackAxle3;
                m_drawObject.trackAxle3 = m_trackAxle3;
                m_trackAxle3 = trackAxle3;
                double trackAxle4 = m_drawObject.trackAxle4;
                m_drawObject.trackAxle4 = m_trackAxle4;
                m_trackAxle4 = trackAxle4;
                double trackAxle5 = m_drawObject.trackAxle5;
                m_drawObject.trackAxle5 = m_trackAxle5;
                m_trackAxle5 = trackAxle5;
                double wheelBase12 = m_drawObject.wheelBase12;
                m_drawObject.wheelBase12 = m_wheelBase12;
                m_wheelBase12 = wheelBase12;
                double wheelBase23 = m_drawObject.wheelBase23;
                m_drawObject.wheelBase23 = m_wheelBase23;
                m_wheelBase23 = wheelBase23;
                double wheelBase34 = m_drawObject.wheelBase34;
                m_drawObject.wheelBase34 = m_wheelBase34;
                m_wheelBase34 = wheelBase34;
                double wheelBase45 = m_drawObject.wheelBase45;
                m_drawObject.wheelBase45 = m_wheelBase45;
                m_wheelBase45 = wheelBase45;
                double maxSaxle1L = m_drawObject.maxSaxle1L;
                m_drawObject.maxSaxle1L = m_maxSaxle1L;
                m_maxSaxle1L = maxSaxle1L;
                double maxSaxle1R = m_drawObject.maxSaxle1R;
                m_drawObject.maxSaxle1R = m_maxSaxle1R;
                m_maxSaxle1R = maxSaxle1R;
                double maxSaxle2L = m_drawObject.maxSaxle2L;
                m_drawObject.maxSaxle2L = m_maxSaxle2L;
                m_maxSaxle2L = maxSaxle2L;
                double maxSaxle2R = m_drawObject.maxSaxle2R;
                m_drawObject.maxSaxle2R = m_maxSaxle2R;
                m_maxSaxle2R = maxSaxle2R;
                double maxSaxle3L = m_drawObject.maxSaxle3L;
                m_drawObject.maxSaxle3L = m_maxSaxle3L;
                m_maxSaxle3L = maxSaxle3L;
                double maxSaxle3R = m_drawObject.maxSaxle3R;
                m_drawObject.maxSaxle3R = m_maxSaxle3R;
                m_maxSaxle3R = maxSaxle3R;
                double maxSaxle4L = m_drawObject.maxSaxle4L;
                m_drawObject.maxSaxle4L = m_maxSaxle4L;
                m_maxSaxle4L = maxSaxle4L;
                double maxSaxle4R = m_drawObject.maxSaxle4R;
                m_drawObject.maxSaxle4R = m_maxSaxle4R;
                m_maxSaxle4R = maxSaxle4R;
                double maxSaxle5L = m_drawObject.maxSaxle5L;
                m_drawObject.maxSaxle5L = m_maxSaxle5L;
                m_maxSaxle5L = maxSaxle5L;
                double maxSaxle5R = m_drawObject.maxSaxle5R;
                m_drawObject.maxSaxle5R = m_maxSaxle5R;
                m_maxSaxle5R = maxSaxle5R;
                double tireLength = m_drawObject.tireLength;
                m_drawObject.tireLength = m_tireLength;
                m_tireLength = tireLength;
                double tireWidth = m_drawObject.tireWidth;
                m_drawObject.tireWidth = m_tireWidth;
                m_tireWidth = tireWidth;
            }
        }
        /// <summary>
        /// Undo record for driverName alone; Restore swaps the stored name with the live one
        /// through the driverName setter.
        /// </summary>
        public class Restore_DriverName: IRestore, IDisposable {
            DrawCar m_drawObject;
            //
            private string m_driverName = string.Empty;
            public Restore_DriverName(DrawCar drawObject) {
                m_drawObject = drawObject;
                m_driverName = m_drawObject.driverName;
            }
            public void Dispose() {
                m_drawObject = null;
            }
            public string description { get { return Language.languageGlobal.GetExpresion("setname", "set name"); } }
            public void Restore(bool bUndo) {
                string driverName = m_drawObject.driverName;
                m_drawObject.driverName = m_driverName;
                m_driverName = driverName;
            }
        }
        /// <summary>
        /// Undo record for the four load masses. Each restored value goes through its setter, which
        /// rebuilds body and tires and reruns physics, so one Restore can cause up to four
        /// rebuilds.
        /// </summary>
        public class Restore_Cargo: IRestore, IDisposable {
            DrawCar m_drawObject;
            //
            private double m_frontOccupants;
            private double m_rearOccupants;
            private double m_roofCargo;
            private double m_trunkCargo;
            public Restore_Cargo(DrawCar drawObject) {
                m_drawObject = drawObject;
                m_frontOccupants = m_drawObject.frontOccupants;
                m_rearOccupants = m_drawObject.rearOccupants;
                m_roofCargo = m_drawObject.roofCargo;
                m_trunkCargo = m_drawObject.trunkCargo;
            }
            public void Dispose() {
                m_drawObject = null;
            }
            public string description { get { return Language.languageGlobal.GetExpresion("setcargo", "set cargo"); } }
            public void Restore(bool bUndo) {
                double val = m_drawObject.frontOccupants;
                m_drawObject.frontOccupants = m_frontOccupants;
                m_frontOccupants = val;
                val = m_drawObject.rearOccupants;
                m_drawObject.rearOccupants = m_rearOccupants;
                m_rearOccupants = val;
                val = m_drawObject.roofCargo;
                m_drawObject.roofCargo = m_roofCargo;
                m_roofCargo = val;
                val = m_drawObject.trunkCargo;
                m_drawObject.trunkCargo = m_trunkCargo;
                m_trunkCargo = val;
            }
        }
        #endregion
        //
        #region members
        public const int c_maxNumAxles = 5;
        /// <summary>
        /// Read by DefaultData to pick preset dimensions. ApplyData sets it before calling
        /// DefaultData.
        /// </summary>
        protected VehicleType m_vehicleType = VehicleType.car;
        /// <summary>
        /// When true and the sequence brakes, ApplyPhysics trims brake force instead of lateral
        /// force on odd source keys during the friction circle step.
        /// </summary>
        protected bool m_ABSactive = false;
        /// <summary>
        /// Used axle count, kept to 1..c_maxNumAxles by its setter and by ApplyData. InitTires
        /// sizes m_tirePos to 2 * m_numAxles, so tire positions must be rebuilt after this changes.
        /// </summary>
        protected int m_numAxles = 2;
        /// <summary>
        /// Distance from the front axle to the front of the body. InitTires places axle 1 at
        /// distCOGtoFront - m_overhang along local x.
        /// </summary>
        protected double m_overhang = 0.83;
        /// <summary>
        /// How far the front axle lies ahead of the center of gravity on an unloaded car; DrawBody
        /// draws its heading marker at this x.
        /// </summary>
        protected double m_cogToFrontAxle = 1.12;
        //
        protected double[] m_trackAxle = new double[c_maxNumAxles];  // [c_maxNumAxles] track. left wheel to right wheel of an axile
        /// <summary>
        /// m_wheelBase[i] is the gap from axle i+1 to axle i+2; only the first numAxles - 1 entries
        /// affect tire positions and inertia.
        /// </summary>
        protected double[] m_wheelBase = new double[c_maxNumAxles - 1]; // [c_maxNumAxles - 1] distance from an axile to another axile
        //
        //  front left
        //  .-------.   ^ x
        //  |   0   |   |
        //  |       | y <
        //  '-------'
        //  rear right
        protected vector2[] m_tireBody = new vector2[4]; // [4] vertices of a tire
        /// <summary>
        /// Null until InitTires runs. After that it holds exactly 2 * numAxles entries in local car
        /// coordinates, with x forward and y to the left.
        /// </summary>
        protected vector2[] m_tirePos = null; // [2 * c_maxNumAxles] tire position
        /// <summary>
        /// x is the tire length along its heading and y its width, both in meters.
        /// </summary>
        protected vector2 m_tireSize = new vector2(0.62, 0.17);
        //
        protected double[] m_tireMaxS = new double[2 * c_maxNumAxles];  // [2 * c_maxNumAxles] maximal slip angle in rad
        /// <summary>
        /// Static normal force per tire from DistributeFG, which writes only the first 2 * numAxles
        /// entries; DefaultData zeroes all ten.
        /// </summary>
        protected double[] m_tireFn = new double[2 * c_maxNumAxles];    // [2 * c_maxNumAxles] normal forces in N
        //
        protected double m_frontOccupants = 0.0;
        protected double m_rearOccupants = 0.0;
        protected double m_roofCargo = 0.0;
        protected double m_trunkCargo = 0.0;
        //
        protected string m_driverName = string.Empty;
        #endregion
        #region c'tors
        /// <summary>
        /// only for xml serialization
        /// </summary>
        public DrawCar() {
            // Parameterless constructor for XmlSerializer; it fills every field with the preset of
            // the initial type before the XML accessors overwrite them.
            DefaultData();
        }
        /// <summary>
        /// c'tor
        /// </summary>
        /// <param name="data"></param>
        /// <param name="document"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="color"></param>
        public DrawCar(DB.vehiclesRow data, Document document, double x, double y, Color color) {
            // The document is required up front, because Init and ApplyData use the passed
            // instance for g and the tire layout before this.document is assigned.
            if (document == null) throw new ArgumentNullException("document", "document argument in DrawCar constructor is null");
            // Key 0 is the start position, so the center of gravity is placed at the given point
            // there.
            dynaKey(0).cog = new vector2(x, y);
            this.color = color;
            // Init resets defaults when id is 0 and builds the tires. ApplyData then applies the
            // database row without undo records or a physics restart, because bUpdate is false.
            Init(document);
            ApplyData(data, document, false);
            //
            this.document = document;
            // While holding, a Restore_New record for this object is queued only after it is fully
            // set up.
            if (Hold.holdGlobal.holding) {
                Hold.holdGlobal.Put(new DrawObject.Restore_New(this));
            }
            Invalidate();
        }
        #endregion
        #region methods
        /// <summary>
        /// 
        /// </summary>
        /// <param name="document"></param>
        public override void Init(Document document) {
            // DefaultData runs only when id is 0; any other id keeps the current field values.
            // Tires are built after base initialisation.
            if (this.id == 0) DefaultData();
            base.Init(document);
            InitTires(document);
        }
        /// <summary>
        /// 
        /// </summary>
        public void InitTires(Document document) {
            // Builds a tire rectangle centered on its own origin, with length along x and width
            // along y. DrawTire later rotates it by the steering angle and moves it to each tire
            // position.
            m_tireBody[0] = new vector2(-0.5 * m_tireSize.x, 0.5 * m_tireSize.y);
            m_tireBody[1] = new vector2(0.5 * m_tireSize.x, 0.5 * m_tireSize.y);
            m_tireBody[2] = new vector2(0.5 * m_tireSize.x, -0.5 * m_tireSize.y);
            m_tireBody[3] = new vector2(-0.5 * m_tireSize.x, -0.5 * m_tireSize.y);
            //
            m_tirePos = new vector2[2 * m_numAxles];
            // Axle 1 sits at distCOGtoFront - m_overhang, with the left tire at +half track. For
            // the unloaded default car, distCOGtoFront is 1.12 + 0.83 = 1.95, so axle 1 lands at x
            // 1.12 with y ±0.735.
            m_tirePos[0] = new vector2(distCOGtoFront - m_overhang, 0.5 * m_trackAxle[0]);
            m_tirePos[1] = new vector2(distCOGtoFront - m_overhang, -0.5 * m_trackAxle[0]);
            // Each further axle is one wheelbase behind the previous one; default car axle 2 is at
            // 1.12 - 2.54 = -1.42. After the loop, the whole weight massTotal * g is split from
            // local x 0, the center of gravity.
            for (int i = 1; i < m_numAxles; ++i) {
                m_tirePos[2 * i] = new vector2(m_tirePos[2 * i - 2].x - m_wheelBase[i - 1], 0.5 * m_trackAxle[i]);
                m_tirePos[2 * i + 1] = new vector2(m_tirePos[2 * i - 1].x - m_wheelBase[i - 1], -0.5 * m_trackAxle[i]);
            }
            //
            DistributeFG(0.0, massTotal * document.g, 0, m_numAxles - 1);
        }
        /// <summary>
        /// Splits force Fg among axles leftAxle..rightAxle by the lever rule around centerX,
        /// recursively. Axles with x below centerX form one group and the rest another. Each group
        /// acts at the midpoint of its first and last axle and gets the share that balances moments
        /// about centerX. Positive wheelbases make x fall with axle index, so each group is a
        /// contiguous index range.
        /// </summary>
        protected void DistributeFG(double centerX, double Fg, int leftAxle, int rightAxle) {
            try {
                // The recursion ends on a single axle, which gives half to each tire; 7261 N on
                // one axle gives 3630.5 N per tire.
                if (leftAxle == rightAxle) {
                    m_tireFn[2 * leftAxle] = m_tireFn[2 * leftAxle + 1] = 0.5 * Fg;
                    return;
                }
                // Start values outside the index range mark a group as empty until an axle joins
                // it.
                int minLeft = m_numAxles, maxLeft = -1, minRight = m_numAxles, maxRight = -1;
                for (int i = leftAxle; i <= rightAxle; ++i) {
                    // An axle exactly at centerX joins the front-side group.
                    if (m_tirePos[2 * i].x < centerX) {
                        minLeft = Math.Min(minLeft, i);
                        maxLeft = Math.Max(maxLeft, i);
                    }
                    else {
                        minRight = Math.Min(minRight, i);
                        maxRight = Math.Max(maxRight, i);
                    }
                }
                // Default car with Fg 12988 N (1323.95 kg at g 9.81): axle 2 at -1.42 is behind
                // and axle 1 at 1.12 is in front, so dxLeft is 1.42 and dxRight is 1.12. Axle 2
                // gets 12988 * 1.12 / 2.54 ≈ 5727 N, axle 1 gets ≈ 7261 N, and the two sum back to
                // Fg.
                if (maxLeft > -1 && maxRight > -1) {
                    double xLeft = 0.5 * (m_tirePos[2 * minLeft].x + m_tirePos[2 * maxLeft].x);
                    double xRight = 0.5 * (m_tirePos[2 * minRight].x + m_tirePos[2 * maxRight].x);
                    double dxLeft = Math.Abs(xLeft - centerX);
                    double dxRight = Math.Abs(xRight - centerX);
                    DistributeFG(xLeft, Fg * dxRight / (dxRight + dxLeft), minLeft, maxLeft);
                    DistributeFG(xRight, Fg * dxLeft / (dxRight + dxLeft), minRight, maxRight);
                }
                else {
                    // When all axles lie on one side of centerX, the range is re-centered on the
                    // midpoint of its outer axles and split again with the same force, which
                    // separates it into two groups.
                    DistributeFG(0.5 * (m_tirePos[2 * leftAxle].x + m_tirePos[2 * rightAxle].x),
                        Fg, leftAxle, rightAxle);
                }
            }
            catch (Exception exc) {
                // Any exception is written to standard error, and tire forces not yet assigned
                // keep their previous values.
                Console.Error.WriteLine(exc);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public void ApplyData(DB.vehiclesRow data, Document document, bool bUpdate) {
            // Base parameters, car parameters and name are recorded only when an existing car is
            // updated while holding; the constructor path passes bUpdate false.
            if (bUpdate && Hold.holdGlobal.holding) {
                OnPreChange();
                Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                Hold.holdGlobal.Put(new Restore_CarParams(this));
                Hold.holdGlobal.Put(new DrawDynaObject.Restore_Name(this));
            }
            try {
                string message = string.Empty;
                // Category matching ignores surrounding spaces and case; any text other than
                // truck, trailer, bus or motorcycle selects car.
                string category = data.category.Trim().ToLower();
                m_vehicleType = VehicleType.car;
                if (category.CompareTo("truck") == 0) m_vehicleType = VehicleType.truck;
                if (category.CompareTo("trailer") == 0) m_vehicleType = VehicleType.trailer;
                if (category.CompareTo("bus") == 0) m_vehicleType = VehicleType.bus;
                if (category.CompareTo("motorcycle") == 0) m_vehicleType = VehicleType.motorcycle;
                // DefaultData must follow the type choice. It fills every dimension with that
                // type's preset, and the positive row values below then replace them.
                DefaultData();
                // The display name joins manufacturer and model with " / ".
                m_name = data.manufacturer + " / " + data.model;
                //
                // mass
                if (data.mass > 0) {
                    // A row mass of 0 or less keeps the preset and adds it to the warning text.
                    m_mass = data.mass;
                }
                else {
                    message += String.Format(Language.languageGlobal.GetFormat("defmass", "mass: {0} kg\n"), m_mass.ToString("f3"));
                }
                //
                // num axles
                if (data.numAxles > 0) {
                    // The row's axle count goes through VMath.Interval with bounds 1 and
                    // c_maxNumAxles.
                    m_numAxles = VMath.Interval((int)data.numAxles, 1, c_maxNumAxles);
                }
                else {
                    message += String.Format(Language.languageGlobal.GetFormat("defnumaxles", "number of axles: {0}\n"), m_numAxles.ToString());
                }
                //
                // track
                try {
                    // Only the first ';'-separated field is used, parsed with the current
                    // culture's number format, and applied to all five axles. A parse failure is
                    // logged and keeps the preset without a warning line.
                    double track = double.Parse(data.axles.Split(";".ToCharArray())[0]);
                    if (track > 0.0)
                        for (int i = 0; i < c_maxNumAxles; ++i)
                            m_trackAxle[i] = track;
                    else
                        message += String.Format(Language.languageGlobal.GetFormat("deftrackwaxle", "track width: {0} m\n"), m_trackAxle[0].ToString("f3"));
                }
                catch (Exception exc) {
                    Console.Error.WriteLine(exc);
                }
                //
                //  wheel base
                try {
                    // Each of the four wheelbase slots takes the matching field, and slots past
                    // the end of the list reuse the last field, so "2.8;1.3" gives 2.8, 1.3, 1.3,
                    // 1.3. A warning line is added only for a non-positive value on a wheelbase
                    // the car actually has.
                    string[] s = data.whlBase.Split(";".ToCharArray());
                    for (int i = 0; i < c_maxNumAxles - 1; ++i) {
                        try {
                            double val = double.Parse(s[Math.Min(i, s.Length - 1)]);
                            if (val > 0.0) m_wheelBase[i] = val;
                            else if (i < m_numAxles - 1) message += String.Format(Language.languageGlobal.GetFormat("defwheelbase", "wheelbase {0} - {1}: {2} m\n"), i + 1, i + 2, m_wheelBase[i].ToString("f3"));
                        }
                        catch (Exception exc) {
                            Console.Error.WriteLine(exc);
                        }
                    }
                }
                catch (Exception exc) {
                    Console.Error.WriteLine(exc);
                }
                //
                // COG to front axle
                if (data.cogToFA > 0)
                    m_cogToFrontAxle = data.cogToFA;
                else {
                    // The fallback puts the center of gravity halfway along the first wheelbase,
                    // so 2.54 gives 1.27. A single-axle vehicle keeps the preset.
                    m_cogToFrontAxle = m_numAxles > 1 ? 0.5 * m_wheelBase[0] : m_cogToFrontAxle;
                    message += String.Format(Language.languageGlobal.GetFormat("defcogtofa", "cog to front axle: {0} m\n"), m_cogToFrontAxle.ToString("f3"));
                }
                //
                //  overhang
                if (data.overFront > 0)
                    m_overhang = data.overFront;
                else {
                    // Derives the front overhang as length minus rear overhang minus all used
                    // wheelbases: 4.38 - 1.01 - 2.54 = 0.83. A non-positive result keeps the
                    // preset, and the warning line is added either way.
                    if (data.length > 0 && data.overBack > 0) {
                        double over = 0.0;
                        for (int i = 0; i < m_numAxles - 1; ++i)
                            over += m_wheelBase[i];
                        over = data.length - data.overBack - over;
                        if (over > 0) m_overhang = over;
                    }
                    message += String.Format(Language.languageGlobal.GetFormat("defoverhang", "overhang: {0} m\n"), m_overhang.ToString("f3"));
                }
                //
                // length
                if (data.length > 0)
                    m_bodySize.x = data.length;
                else {
                    // Derives body length as both overhangs plus the used wheelbases: 0.83 + 1.01
                    // + 2.54 = 4.38.
                    if (data.overFront > 0 && data.overBack > 0) {
                        double off = 0.0;
                        for (int i = 0; i < m_numAxles - 1; ++i)
                            off += m_wheelBase[i];
                        off = data.overFront + data.overBack + off;
                        if (off > 0) m_bodySize.x = off;
                    }
                    message += String.Format(Language.languageGlobal.GetFormat("deflength", "length: {0} m\n"), m_bodySize.x.ToString("f3"));
                }
                //
                // width
                try {
                    // Width, like track, takes only the first ';'-separated field.
                    double wgt = double.Parse(data.width.Split(";".ToCharArray())[0]);
                    if (wgt > 0)
                        m_bodySize.y = wgt;
                    else
                        message += String.Format(Language.languageGlobal.GetFormat("defwidth", "width: {0} m\n"), m_bodySize.y.ToString("f3"));
                }
                catch (Exception exc) {
                    Console.Error.WriteLine(exc);
                }
                //
                //  height
                if (data.height > 0)
                    m_height = data.height;
                else
                    message += String.Format(Language.languageGlobal.GetFormat("defheight", "height: {0} m\n"), m_height.ToString("f3"));
                // All missing values are reported together in one warning box, which is skipped
                // while Forms.Teacher.teacherGlobal is active.
                if (message.Length > 0 && !Forms.Teacher.teacherGlobal.active) {
                    MessageBox.Show(message, Language.languageGlobal.GetExpresion("defvalues", "This values not defined; assuming"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception exc) {
                // A failure anywhere above, such as a null category, is logged, and the rebuild
                // steps below still run with whatever values were set.
                Console.Error.WriteLine(exc);
            }
            // Inertia, body outline and tires are rebuilt only after all dimensions are known.
            // Tires come last, because their positions depend on overhang, cog distance and
            // wheelbases.
            m_inertia = ComputeInertia();
            InitBody();
            InitTires(document);
            // Only updates of an existing car restart physics, resetting validKeyToRecursive to 0
            // before UpdatePhysics.
            if (bUpdate) {
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        protected void DefaultData() {
            // Resets the name and every dimension to the preset for m_vehicleType, with the
            // default branch also covering car. Every preset uses two axles, the same track on all
            // five slots and the same wheelbase on all four. Mass is reset, but occupants and
            // cargo are left as they are.
            m_name = string.Empty;
            switch (m_vehicleType) {
                default:
                    m_mass = 1323.95;
                    m_cogToFrontAxle = 1.12;
                    m_overhang = 0.83;
                    m_bodySize.x = 4.38;
                    m_bodySize.y = 1.71;
                    m_height = 1.69;
                    m_numAxles = 2;
                    m_tireSize.x = 0.62;
                    m_tireSize.y = 0.17;
                    for (int i = 0; i < c_maxNumAxles; ++i)
                        m_trackAxle[i] = 1.47;
                    for (int i = 0; i < c_maxNumAxles - 1; ++i)
                        m_wheelBase[i] = 2.54;
                    break;
                case VehicleType.truck:
                    m_mass = 4619.88;
                    m_cogToFrontAxle = 1.46;
                    m_overhang = 1.14;
                    m_bodySize.x = 6.24;
                    m_bodySize.y = 2.5;
                    m_height = 2.3;
                    m_numAxles = 2;
                    m_tireSize.x = 0.75;
                    m_tireSize.y = 0.22;
                    for (int i = 0; i < c_maxNumAxles; ++i)
                        m_trackAxle[i] = 2.1;
                    for (int i = 0; i < c_maxNumAxles - 1; ++i)
                        m_wheelBase[i] = 2.93;
                    break;
                case VehicleType.trailer:
                    m_mass = 2708.62;
                    m_cogToFrontAxle = 0.97;
                    m_overhang = 3.63;
                    m_bodySize.x = 7.96;
                    m_bodySize.y = 2.5;
                    m_height = 3.77;
                    m_numAxles = 2;
                    m_tireSize.x = 0.75;
                    m_tireSize.y = 0.22;
                    for (int i = 0; i < c_maxNumAxles; ++i)
                        m_trackAxle[i] = 2.1;
                    for (int i = 0; i < c_maxNumAxles - 1; ++i)
                        m_wheelBase[i] = 1.31;
                    break;
                case VehicleType.bus:
                    m_mass = 6668.9;
                    m_cogToFrontAxle = 1.76;
                    m_overhang = 2.23;
                    m_bodySize.x = 10.68;
                    m_bodySize.y = 2.5;
                    m_height = 3.21;
                    m_numAxles = 2;
                    m_tireSize.x = 0.75;
                    m_tireSize.y = 0.22;
                    for (int i = 0; i < c_maxNumAxles; ++i)
                        m_trackAxle[i] = 2.1;
                    for (int i = 0; i < c_maxNumAxles - 1; ++i)
                        m_wheelBase[i] = 2.93;
                    break;
                case VehicleType.motorcycle:
                    m_mass = 209.63;
                    m_cogToFrontAxle = 0.84;
                    m_overhang = 0.31;
                    m_bodySize.x = 2.17;
                    m_bodySize.y = 0.8;
                    m_height = 1.18;
                    m_numAxles = 2;
                    m_tireSize.x = 0.7;
                    m_tireSize.y = 0.17;
                    // With a 0.01 m motorcycle track, the left and right tire of an axle nearly
                    // coincide.
                    for (int i = 0; i < c_maxNumAxles; ++i)
                        m_trackAxle[i] = 0.01;
                    for (int i = 0; i < c_maxNumAxles - 1; ++i)
                        m_wheelBase[i] = 1.42;
                    break;
            }
            // Slip limits and normal forces are reset on all ten slots; normal forces stay 0 until
            // InitTires runs DistributeFG.
            for (int i = 0; i < 2 * c_maxNumAxles; ++i) {
                m_tireMaxS[i] = VMath.ToRad(10.0);
                m_tireFn[i] = 0.0;
            }
            // Inertia is computed from the preset mass and wheelbases just set.
            m_inertia = ComputeInertia();
        }
        #endregion
        #region properties
        /// <summary>
        /// 
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override double distCOGtoFront {
            // Starts from cogToFrontAxle + overhang (the unloaded distance, held in distCOGtoRear)
            // and adds the load-weighted shift of each load's lever arm. With no load the sum is
            // 0. Default car with 150 kg of front occupants: CD = 2.19 - 1.95 = 0.24 and xF = 0.24
            // - 0.381 = -0.141, so the shift is -0.141 * 150 / 1473.95 ≈ -0.0143. The result is ≈
            // 1.936, moving every tire about 1.4 cm toward negative x.
            get {
                double distCOGtoRear = m_cogToFrontAxle + m_overhang;
                try {
                    double wheelBase = 0.0;
                    for (int i = 0; i < m_numAxles - 1; ++i)
                        wheelBase += m_wheelBase[i];
                    double CD = m_bodySize.x / 2 - distCOGtoRear;
                    double xF = CD - 0.15 * wheelBase;
                    double xR = CD + 0.2 * wheelBase;
                    double xA1 = 1.1 * wheelBase - m_cogToFrontAxle;
                    return (xF * m_frontOccupants + xR * m_rearOccupants + CD * m_roofCargo + xA1 * m_trunkCargo) / massTotal + distCOGtoRear;
                }
                catch (Exception exc) {
                    // On an exception the unloaded distance is returned.
                    Console.Error.WriteLine(exc);
                }
                return distCOGtoRear;
            }
        }
        //
        [XmlIgnore]
        [Browsable(false)]
        public VehicleType vehicleType {
            get {
                return m_vehicleType;
            }
            // Changes only the type; dimensions are not reset to the new preset. Inertia is
            // recomputed only while holding, and tires are not rebuilt.
            set {
                if (m_vehicleType == value) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_vehicleType = value;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        [Category("Data")]
        [Translate("drivername", "driver name", "Data")]
        public string driverName {
            get {
                return m_driverName;
            }
            set {
                // Display data only, so there is no collision hold, tire rebuild or physics rerun.
                if (m_driverName == value) return;
                OnPreChange();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_DriverName(this));
                }
                m_driverName = value;
                OnPostChange();
            }
        }
        [Translate("mass", "mass [kg]", "Data")]
        [Category("Data")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public override double mass {
            get {
                return m_mass;
            }
            set {
                // Bounds 0.01..1e6 kg. Tires are rebuilt because normal forces scale with
                // massTotal, and InitBody runs as well.
                double val = VMath.Interval(value, 0.01, 1e6);
                if (m_mass == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                }
                m_mass = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitBody();
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("masstotal", "total mass [kg]", "Data")]
        [Category("Data")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public override double massTotal {
            get {
                // Vehicle mass plus the four loads. It is the weight source in InitTires and the
                // divisor in distCOGtoFront and aDecel, while ComputeInertia uses mass without the
                // loads.
                return m_mass + m_frontOccupants + m_rearOccupants + m_roofCargo + m_trunkCargo;
            }
        }
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        [Category("Data")]
        [Translate("numaxles", "num of axles", "Data")]
        public int numAxles {
            get {
                return m_numAxles;
            }
            set {
                // Bounds 1..c_maxNumAxles. InitTires then reallocates tirePos for the new count
                // and redistributes the weight; base and car undo records are both queued.
                int val = VMath.Interval(value, 1, c_maxNumAxles);
                if (m_numAxles == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_numAxles = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        //
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        [Category("ABS")]
        [Translate("absactive", "active", "ABS")]
        public bool ABSactive {
            get {
                return m_ABSactive;
            }
            set {
                // No geometry depends on this flag, so only the physics is rerun.
                if (m_ABSactive == value) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_ABSactive = value;
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        //
        [Translate("overhang", "overhang [m]", "Axle 1")]
        [Category("Axle 1")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double overhang {
            get {
                return m_overhang;
            }
            set {
                // Bounds 0.01..100 m. With no load, distCOGtoFront - m_overhang equals
                // cogToFrontAxle, so the overhang does not move the tires of an unloaded car;
                // InitBody rebuilds the outline.
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_overhang == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_overhang = val;
                InitBody();
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("cogtofa", "cog to front axle [m]", "Axle 1")]
        [Category("Axle 1")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double cogToFrontAxle {
            get {
                return m_cogToFrontAxle;
            }
            set {
                // Unlike the other geometry setters, this one admits negative values (-100..100
                // m). A negative value puts axle 1 behind the center of gravity, and both body and
                // tires are rebuilt.
                double val = VMath.Interval(value, -1e2, 1e2);
                if (m_cogToFrontAxle == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_cogToFrontAxle = val;
                InitBody();
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        //
        [XmlIgnore]
        [Browsable(false)]
        public double[] trackAxle {
            // Live array of all five track widths in meters.
            get {
                return m_trackAxle;
            }
        }
        [Translate("trackaxle1", "track width [m]", "Axle 1")]
        [Category("Axle 1")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double trackAxle1 {
            get {
                return m_trackAxle[0];
            }
            set {
                // Bounds 0.01..100 m. Only lateral tire positions depend on it, so only InitTires
                // runs. Tracks of axles beyond numAxles can be set and are kept for when the count
                // grows.
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_trackAxle[0] == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_trackAxle[0] = val;
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("trackaxle2", "track width [m]", "Axle 2")]
        [Category("Axle 2")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double trackAxle2 {
            get {
                return m_trackAxle[1];
            }
            set {
                // Same handling for axle 2; axles 3 to 5 follow below.
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_trackAxle[1] == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_trackAxle[1] = val;
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("trackaxle3", "track width [m]", "Axle 3")]
        [Category("Axle 3")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double trackAxle3 {
            get {
                return m_trackAxle[2];
            }
            set {
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_trackAxle[2] == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_trackAxle[2] = val;
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("trackaxle4", "track width [m]", "Axle 4")]
        [Category("Axle 4")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double trackAxle4 {
            get {
                return m_trackAxle[3];
            }
            set {
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_trackAxle[3] == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_trackAxle[3] = val;
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("trackaxle5", "track width [m]", "Axle 5")]
        [Category("Axle 5")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double trackAxle5 {
            get {
                return m_trackAxle[4];
            }
            set {
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_trackAxle[4] == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_trackAxle[4] = val;
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        //
        [XmlIgnore]
        [Browsable(false)]
        public double[] wheelBase {
            // Live array of the four gaps between consecutive axles.
            get { return m_wheelBase; }
        }
        [Translate("wheelbase12", "wheelbase 1 - 2 [m]", "Axle 2")]
        [Category("Axle 2")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double wheelBase12 {
            get { return m_wheelBase[0]; }
            set {
                // Bounds 0.01..100 m, which keeps axle x positions strictly falling with index, as
                // DistributeFG's grouping relies on. Wheelbase enters car and motorcycle inertia,
                // so the base Restore_Params record is queued as well.
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_wheelBase[0] == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_wheelBase[0] = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("wheelbase23", "wheelbase 2 - 3 [m]", "Axle 3")]
        [Category("Axle 3")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double wheelBase23 {
            get { return m_wheelBase[1]; }
            set {
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_wheelBase[1] == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_wheelBase[1] = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("wheelbase34", "wheelbase 3 - 4 [m]", "Axle 4")]
        [Category("Axle 4")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double wheelBase34 {
            get { return m_wheelBase[2]; }
            set {
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_wheelBase[2] == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_wheelBase[2] = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("wheelbase45", "wheelbase 4 - 5 [m]", "Axle 5")]
        [Category("Axle 5")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double wheelBase45 {
            get { return m_wheelBase[3]; }
            set {
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_wheelBase[3] == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_wheelBase[3] = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        //
        [XmlIgnore]
        [Browsable(false)]
        public double[] tireMaxS {
            // Live array of slip limits in radians.
            get { return m_tireMaxS; }
        }
        [XmlIgnore]
        [Translate("maxsaxle1l", "max slip angle - left [deg]", "Axle 1")]
        [Category("Axle 1")]
        [Browsable(true)]
        [MergableProperty(true)]
        public double maxSaxle1L {
            get {
                return VMath.ToDeg(m_tireMaxS[0]);
            }
            set {
                // Entered in degrees, bounded to 0.01..50 and stored in radians. The lower bound
                // keeps the ratio ta / tireMaxS finite in ApplyPhysics, and the early-return test
                // compares degrees after a radian round trip.
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle1L == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[0] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("maxsaxle1r", "max slip angle - right [deg]", "Axle 1")]
        [Category("Axle 1")]
        [Browsable(true)]
        [MergableProperty(true)]
        [XmlIgnore]
        public double maxSaxle1R {
            get { return VMath.ToDeg(m_tireMaxS[1]); }
            set {
                // Same handling for slot 1; slots 2 to 9 follow below.
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle1R == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[1] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("maxsaxle2l", "max slip angle - left [deg]", "Axle 2")]
        [Category("Axle 2")]
        [Browsable(true)]
        [MergableProperty(true)]
        [XmlIgnore]
        public double maxSaxle2L {
            get { return VMath.ToDeg(m_tireMaxS[2]); }
            set {
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle2L == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[2] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [XmlIgnore]
        [Translate("maxsaxle2r", "max slip angle - right [deg]", "Axle 2")]
        [Category("Axle 2")]
        [Browsable(true)]
        [MergableProperty(true)]
        public double maxSaxle2R {
            get { return VMath.ToDeg(m_tireMaxS[3]); }
            set {
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle2R == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[3] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [XmlIgnore]
        [Translate("maxsaxle3l", "max slip angle - left [deg]", "Axle 3")]
        [Category("Axle 3")]
        [Browsable(true)]
        [MergableProperty(true)]
        public double maxSaxle3L {
            get { return VMath.ToDeg(m_tireMaxS[4]); }
            set {
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle3L == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[4] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [XmlIgnore]
        [Translate("maxsaxle3r", "max slip angle - right [deg]", "Axle 3")]
        [Category("Axle 3")]
        [Browsable(true)]
        [MergableProperty(true)]
        public double maxSaxle3R {
            get { return VMath.ToDeg(m_tireMaxS[5]); }
            set {
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle3R == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[5] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("maxsaxle4l", "max slip angle - left [deg]", "Axle 4")]
        [Category("Axle 4")]
        [Browsable(true)]
        [MergableProperty(true)]
        [XmlIgnore]
        public double maxSaxle4L {
            get { return VMath.ToDeg(m_tireMaxS[6]); }
            set {
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle4L == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[6] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("maxsaxle4r", "max slip angle - right [deg]", "Axle 4")]
        [Category("Axle 4")]
        [Browsable(true)]
        [MergableProperty(true)]
        [XmlIgnore]
        public double maxSaxle4R {
            get { return VMath.ToDeg(m_tireMaxS[7]); }
            set {
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle4R == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[7] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [XmlIgnore]
        [Translate("maxsaxle5l", "max slip angle - left [deg]", "Axle 5")]
        [Category("Axle 5")]
        [Browsable(true)]
        [MergableProperty(true)]
        public double maxSaxle5L {
            get { return VMath.ToDeg(m_tireMaxS[8]); }
            set {
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle5L == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[8] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("maxsaxle5r", "max slip angle - right [deg]", "Axle 5")]
        [Category("Axle 5")]
        [Browsable(true)]
        [MergableProperty(true)]
        [XmlIgnore]
        public double maxSaxle5R {
            get { return VMath.ToDeg(m_tireMaxS[9]); }
            set {
                double val = VMath.Interval(value, 0.01, 50.0);
                if (maxSaxle5R == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireMaxS[9] = VMath.ToRad(val);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        //
        [Browsable(false)]
        [XmlIgnore]
        public vector2[] tirePos {
            // Live array from the last InitTires call; its length follows numAxles as it was then.
            get { return m_tirePos; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public vector2[] tireBody {
            get { return m_tireBody; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public vector2 tireSize {
            // Returns the stored vector; tireLength and tireWidth are the edit path.
            get { return m_tireSize; }
        }
        [Translate("tirelength", "length [m]", "Tire")]
        [Category("Tire")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double tireLength {
            get {
                return m_tireSize.x;
            }
            set {
                // Bounds 0.01..100 m. InitTires rebuilds the tire rectangle DrawTire draws.
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_tireSize.x == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireSize.x = val;
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("tirewidth", "width [m]", "Tire")]
        [Category("Tire")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double tireWidth {
            get {
                return m_tireSize.y;
            }
            set {
                double val = VMath.Interval(value, 0.01, 1e2);
                if (m_tireSize.y == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Restore_CarParams(this));
                }
                m_tireSize.y = val;
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        public double[] tireFn {
            // Live normal-force array in N, written by DistributeFG.
            get {
                return m_tireFn;
            }
        }
        [Translate("frontoccupants", "front occupants [kg]", "Occupants, Cargo")]
        [Category("Occupants, Cargo")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double frontOccupants {
            get {
                return m_frontOccupants;
            }
            set {
                // Bounds 0..1e6 kg. The value changes massTotal and distCOGtoFront, so body and
                // tires are rebuilt and the weight redistributed. Inertia is recomputed only while
                // holding; the three load setters below work the same way.
                double val = VMath.Interval(value, 0.0, 1e6);
                if (m_frontOccupants == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_Cargo(this));
                }
                m_frontOccupants = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitBody();
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("rearoccupants", "rear occupants [kg]", "Occupants, Cargo")]
        [Category("Occupants, Cargo")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double rearOccupants {
            get {
                return m_rearOccupants;
            }
            set {
                double val = VMath.Interval(value, 0.0, 1e6);
                if (m_rearOccupants == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_Cargo(this));
                }
                m_rearOccupants = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitBody();
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("roofcargo", "roof cargo [kg]", "Occupants, Cargo")]
        [Category("Occupants, Cargo")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double roofCargo {
            get {
                return m_roofCargo;
            }
            set {
                double val = VMath.Interval(value, 0.0, 1e6);
                if (m_roofCargo == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_Cargo(this));
                }
                m_roofCargo = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitBody();
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        [Translate("trunkcargo", "trunk cargo [kg]", "Occupants, Cargo")]
        [Category("Occupants, Cargo")]
        [XmlIgnore]
        [Browsable(true)]
        [MergableProperty(true)]
        public double trunkCargo {
            get {
                return m_trunkCargo;
            }
            set {
                double val = VMath.Interval(value, 0.0, 1e6);
                if (m_trunkCargo == val) return;
                OnPreChange();
                document.collisionManager.HoldCollisions();
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                    Hold.holdGlobal.Put(new Restore_Cargo(this));
                }
                m_trunkCargo = val;
                if (Hold.holdGlobal.holding) {
                    m_inertia = ComputeInertia();
                }
                InitBody();
                InitTires(document);
                OnPostChange();
                this.validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }
        #endregion
        #region physics
        /// <summary>
        /// 
        /// </summary>
        /// <param name="srcKey"></param>
        /// <param name="dstKey"></param>
        /// <param name="dt"></param>
        public override void ApplyPhysics(DynaKey srcKey, DynaKey dstKey, double dt) {
            // Advances one step from srcKey to dstKey. The base class runs first; then each
            // existing tire gets a brake or drive force and a lateral force from the inputs in
            // effect at srcKey, limited by the friction circle. dstKey must be a CarKey and the
            // sequence at srcKey a CarSequence, since both are cast directly.
            base.ApplyPhysics(srcKey, dstKey, dt);
            CarSequence sequence = (CarSequence)this.sequence(srcKey.key, srcKey.offset);
            CarKey carKey = (CarKey)dstKey;
            //
            for (int i = 0; i < 2 * numAxles; ++i) {
                // Velocity of the tire contact point in car coordinates: body velocity rotated
                // into the car frame, plus omega times the normal of the tire position for the
                // rotational part.
                vector2 v = srcKey.v.transform(-srcKey.phi) + tirePos[i].normal * srcKey.omega;
                // alpha is the angle between the contact-point velocity and the steered tire
                // heading, normalised by VMath.PhiToNegPI0PI.
                double alpha = VMath.PhiToNegPI0PI(v.phi - sequence.tirePhi[i]);
                // The lateral magnitude is min(ta / tireMaxS, 1) × μ × Fn: with a limit of 10 deg,
                // ta 5 deg gives half of μFn. The force points 90 deg from the heading, to heading
                // - π/2 when alpha is in (0, π) and to heading + π/2 otherwise.
                double ta = VMath.PhiTo0PI2(alpha);
                // Grip normal force is the static tireFn, reduced when the contact point moves
                // slowly. With tireFn 3000 N, |v| 0.1 m/s, delta_t 0.04 s and g 9.81 it is 0.1 *
                // 3000 / 0.04 / 9.81 ≈ 764.5 N; at higher speed Math.Min keeps 3000 N, and a
                // stationary tire gets 0.
                double Fn = Math.Min(tireFn[i], (v * tireFn[i] / document.delta_t / document.g).r);
                // The brake magnitude is brake percent × μ × (Fn while braking, otherwise the
                // static tireFn). While braking it points against the rolling direction: heading +
                // π when |alpha| ≤ π/2, and the heading itself when the tire rolls backward.
                // Otherwise it points along the heading as drive force.
                carKey.friction[i] = document.friction;
                //
                carKey.Fbr[i] = vector2.polar(sequence.tireBrake[i] / 100 * carKey.friction[i]
                    * (sequence.braking ? Fn : tireFn[i]),
                    sequence.tirePhi[i] + (sequence.braking ? (Math.Abs(alpha) > 0.5 * Math.PI ? 0.0 : Math.PI) : 0.0));
                //
                carKey.Ftr[i] = vector2.polar(Math.Min(ta / tireMaxS[i], 1.0) * carKey.friction[i] * Fn,
                    sequence.tirePhi[i] + ((alpha > 0 && alpha < Math.PI) ? -0.5 * Math.PI : 0.5 * Math.PI));
                //
                //  friction circle criteria
                //
                double phiFtr = carKey.Ftr[i].phi;
                // Both directions are saved before trimming, so the friction circle step changes
                // magnitudes only.
                double phiFbr = carKey.Fbr[i].phi;
                // The squared radius of the friction circle, (μ·Fn)².
                double mu2FNs = carKey.friction[i] * Fn * carKey.friction[i] * Fn;
                // Frmax has length μ·Fn at angle ta; its x and y parts cap brake and lateral force
                // in the locked-brake step further down.
                vector2 Frmax = vector2.polar(carKey.friction[i] * Fn, ta);
                // Handles a combined force outside the friction circle. Without braking, without
                // ABS, or on even source keys, the lateral force is cut to what remains after the
                // brake force. With ABS while braking on odd keys, the brake force is cut instead,
                // and the lateral force keeps its value. With μFn 1000, Fbr 1000 and Ftr 500, an
                // even key gives Ftr 0, and an odd key gives Fbr √(1e6 - 2.5e5) ≈ 866 with Ftr
                // kept at 500.
                if ((carKey.Ftr[i].r2 + carKey.Fbr[i].r2) > mu2FNs) {
                    //
                    if (!sequence.braking || !ABSactive || ((srcKey.key % 2) == 0))
                        carKey.Ftr[i] = vector2.polar(Math.Sqrt(Math.Max(mu2FNs - carKey.Fbr[i].r2, 0.0)), phiFtr);
                    //
                    else {
                        carKey.Fbr[i] = vector2.polar(Math.Sqrt(Math.Max(mu2FNs - carKey.Ftr[i].r2, 0.0)), phiFbr);
                        // Below 0.1 μFn, the assignment inside the next expression first sets the
                        // brake force to that floor, then the lateral force takes the remaining
                        // circle.
                        if (carKey.Fbr[i].r < (0.1 * carKey.friction[i] * Fn))
                            carKey.Ftr[i] = vector2.polar(Math.Sqrt(Math.Max(mu2FNs - (carKey.Fbr[i] = vector2.polar(0.1 * carKey.friction[i] * Fn, phiFbr)).r2, 0.0)), phiFtr);
                    }
                }
                // While braking, a brake force above Frmax.x is replaced by Frmax.x as brake
                // magnitude and Frmax.y as lateral magnitude, keeping the saved directions. The
                // trace test then marks the tire when the final force exceeds μ × tireFn ×
                // visibleTrace / 100; with μ 0.8, tireFn 3000 N and visibleTrace 80, the threshold
                // is 1920 N.
                if (sequence.braking && (carKey.Fbr[i].r > Frmax.x)) {
                    carKey.Fbr[i] = vector2.polar(Frmax.x, phiFbr);
                    carKey.Ftr[i] = vector2.polar(Frmax.y, phiFtr);
                }
                //
                //  trace
                //
                carKey.trace[i] = (carKey.Ftr[i] + carKey.Fbr[i]).r > carKey.friction[i] * tireFn[i] * Theme.themeGlobal.visibleTrace / 100.0
                    ? new vector2(tirePos[i]) : null;
            }
            // Forces are passed in car-local form with the tire positions as application points,
            // the brake and lateral arrays as two force sets.
            ApplyForces(
                srcKey: srcKey,
                dstKey: carKey,
                dt: dt,
                bLocal: true,
                center: null,
                force: null,
                centers: tirePos,
                forces: new vector2[][] { carKey.Fbr, carKey.Ftr });
            //
            carKey.trace = vector2.transform(carKey.trace, carKey.phi, carKey.cog, new vector2(100.0, -100.0));
            // The trace points were moved into drawing coordinates with the same phi, cog and
            // (100, -100) arguments DrawTire uses. s adds the straight-line distance the center of
            // gravity moved during this step.
            carKey.s = srcKey.s + (carKey.cog - srcKey.cog).r;
        }
        /// <summary>
        /// clone method
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public override DynaKey newKey(int key) {
            // Factory hooks through which the base class creates car-specific keys and sequences.
            return new CarKey(key);
        }
        /// <summary>
        /// clone method
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bAdd"></param>
        /// <returns></returns>
        public override Sequence newSequence(int key, bool bAdd) {
            // A new sequence with straight wheels and no braking.
            return new CarSequence(this, key, bAdd);
        }
        /// <summary>
        /// clone method
        /// </summary>
        /// <param name="key"></param>
        /// <param name="sequence"></param>
        /// <param name="bAdd"></param>
        /// <returns></returns>
        public override Sequence cloneSequence(int key, Sequence sequence, bool bAdd) {
            // A copy of an existing sequence at another key; the CarSequence copy constructor's
            // comment covers a non-car source.
            return new CarSequence(this, key, sequence, bAdd);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override double ComputeInertia() {
            // Cars and motorcycles with two or more axles use 0.1269 × body length × total
            // wheelbase × mass, loads excluded. For the default car that is 0.1269 × 4.38 × 2.54 ×
            // 1323.95 ≈ 1869 kg·m². Trucks, trailers, buses, single-axle vehicles and exceptions
            // fall back to the base formula.
            try {
                if (vehicleType == VehicleType.car || vehicleType == VehicleType.motorcycle) {
                    if (numAxles > 1) {
                        double wheelBase = 0.0;
                        for (int i = 0; i < m_numAxles - 1; ++i)
                            wheelBase += m_wheelBase[i];
                        return 0.1269 * bodySize.x * wheelBase * mass;
                    }
                }
            }
            catch (Exception exc) {
                Console.Error.WriteLine(exc);
            }
            return base.ComputeInertia();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="drawingStyle"></param>
        public void DrawTrace(IRenderer renderer, DrawingStyle drawingStyle) {
            try {
                // Skips all work when the theme trace colour is fully transparent.
                if (Theme.themeGlobal.traceColor.A == 0) return;
                for (int i = 0; i < 2 * numAxles; ++i) {
                    // popr is the open start of a segment. A flagged key with nothing open opens
                    // one, and the next flagged key closes it with a line. If the key after that
                    // is flagged too, a bridging line joins them so consecutive runs connect. With
                    // flags at keys 3, 8, 9 and 10, the lines drawn are 3-8, 8-9 and 9-10.
                    vector2 popr = null;
                    // k stops at numKeys - 2 because key k + 1 is read.
                    for (int k = 0; k < document.numKeys - 1; ++k) {
                        bool traced = ((CarKey)dynaKey(k)).traceFlag[i];
                        bool tracedNext = ((CarKey)dynaKey(k + 1)).traceFlag[i];
                        if (popr == null) {
                            popr = traced ? ((CarKey)dynaKey(k)).trace[i] : null;
                        }
                        else {
                            if (traced) {
                                vector2 pr1 = ((CarKey)dynaKey(k)).trace[i];
                                renderer.DrawLine(Theme.themeGlobal.tracePen, (float)popr.x, (float)popr.y, (float)pr1.x, (float)pr1.y);
                                if (tracedNext) {
                                    vector2 pr2 = ((CarKey)dynaKey(k + 1)).trace[i];
                                    renderer.DrawLine(Theme.themeGlobal.tracePen, (float)pr1.x, (float)pr1.y, (float)pr2.x, (float)pr2.y);
                                }
                                popr = null;
                            }
                        }
                    }
                }
            }
            catch (Exception exc) {
                Console.Error.WriteLine(exc);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="drawingStyle"></param>
        /// <param name="dynaKey"></param>
        public override void DrawBody(IRenderer renderer, DrawingStyle drawingStyle, DynaKey dynaKey) {
            // A small triangle at x = cogToFrontAxle, tip 0.3 m further forward, marks the heading
            // on top of the base body. The selection pen wins over the active or hit colour pen,
            // which wins over the inactive pen.
            vector2[] tire = new vector2[3] { new vector2(cogToFrontAxle, 0.2), new vector2(cogToFrontAxle + 0.3, 0.0),
                new vector2(cogToFrontAxle, -0.2) };
            //
            Pen pen = ((drawingStyle & DrawingStyle.Selection) != 0) ? Theme.themeGlobal.selectionPen
                : ((drawingStyle & (DrawingStyle.ActiveObject | DrawingStyle.HitObject)) != 0) ? colorPen
                : colorPenInactive;
            base.DrawBody(renderer, drawingStyle, dynaKey);
            // The marker is transformed with heading and cog like DrawTire, so it moves with the
            // body.
            renderer.DrawPolygon(pen, vector2.toPointF(vector2.transform(tire, dynaKey.phi, dynaKey.cog, new vector2(100.0, -100.0))));
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="drawingStyle"></param>
        public void DrawTire(IRenderer renderer, DrawingStyle drawingStyle, DynaKey dynaKey) {
            // Uses the sequence returned for the drawn key and offset, so each tire shows that
            // sequence's steering angle.
            CarSequence sequence = this.sequence(dynaKey.key, dynaKey.offset) as CarSequence;
            Pen pen = ((drawingStyle & DrawingStyle.Selection) != 0) ? Theme.themeGlobal.selectionPen
                : ((drawingStyle & (DrawingStyle.ActiveObject | DrawingStyle.HitObject)) != 0) ? Theme.themeGlobal.tirePen
                : Theme.themeGlobal.tirePenInactive;
            vector2 vphi = new vector2(100.0, -100.0);
            // Each tire rectangle is rotated by its steering angle about its own center and moved
            // to its local position. It is then carried into drawing coordinates with the body
            // heading and cog.
            for (int i = 0; i < 2 * numAxles; ++i)
                renderer.DrawPolygon(pen,
                    vector2.toPointF(
                        vector2.transform(
                           vector2.transform(tireBody, sequence.tirePhi[i], tirePos[i]),
                           dynaKey.phi, dynaKey.cog, vphi)));
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="drawingStyle"></param>
        /// <param name="key"></param>
        /// <param name="offsetToPrevKey"></param>
        public override void Draw(IRenderer renderer, DrawingStyle drawingStyle, int key, double offsetToPrevKey) {
            // Returns early when Cull returns true for this key.
            if (Cull(renderer, key, 0.0)) return;
            // For key > 0 the key is blended toward the previous key by offsetToPrevKey, where 0
            // gives the key itself; key 0 is drawn unblended. Tires and the velocity direction are
            // drawn over the body.
            DynaKey dynaKey = key > 0 ? this.dynaKey(key).Lerp(this.dynaKey(key - 1), offsetToPrevKey) : this.dynaKey(key);
            this.DrawBody(renderer, drawingStyle, dynaKey);
            this.DrawTire(renderer, drawingStyle, dynaKey);
            this.DrawBodyVdir(renderer, drawingStyle, dynaKey);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="drawingStyle"></param>
        public override void Draw(IRenderer renderer, DrawingStyle drawingStyle) {
            // Two base passes with masked styles, the inactive flag first and then the selection
            // and active flags. When the object is active, the trace is drawn between the passes,
            // so it lies under the active drawing.
            base.Draw(renderer, drawingStyle & DrawingStyle.InactiveObject);
            if ((drawingStyle & DrawingStyle.ActiveObject) != 0) {
                DrawTrace(renderer, drawingStyle);
            }
            base.Draw(renderer, drawingStyle & (DrawingStyle.Selection | DrawingStyle.ActiveObject));
        }
        /// <summary>
        /// 
        /// </summary>
        public override void Optimize() {
            // Thins trace points into the flags DrawTrace uses. For each tire, a run opens at a
            // key whose point and next point both exist. Later points are flagged only when
            // farther than 20 units from the last flagged one or when the next point is missing,
            // and a flagged point ends the run. With points at keys 3-10, 5 units apart and none
            // at 11, the flags land on 3, 8 (25 units), 9 (new run) and 10 (end).
            try {
                for (int i = 0; i < 2 * numAxles; ++i) {
                    vector2 pt1 = null;
                    for (int k = 0; k < document.numKeys - 1; ++k) {
                        vector2 pt2 = ((CarKey)dynaKey(k)).trace[i];
                        vector2 pt3 = ((CarKey)dynaKey(k + 1)).trace[i];
                        // The assignment inside the test sets pt1 to pt2 only when pt3 exists; the
                        // flag records whether it did.
                        if (pt1 == null) {
                            ((CarKey)dynaKey(k)).traceFlag[i] = (pt1 = pt3 == null ? null : pt2) != null;
                        }
                        else {
                            // Reached only when the previous key had a following point, so pt2 is
                            // not null here.
                            if (((CarKey)dynaKey(k)).traceFlag[i] = ((pt2 - pt1).r > 20.0 || pt3 == null)) {
                                pt1 = null;
                            }
                        }
                    }
                }
            }
            catch (Exception exc) {
                Console.Error.WriteLine(exc);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void _themeGlobal_PostChange(object sender, EventArgs e) {
            // After the base handler, trace points for keys 1 onward are rebuilt from the forces
            // stored in each key, using the current visibleTrace threshold and current tire
            // positions and normal forces. Optimize then reflags them, so the drawing follows the
            // new threshold without rerunning physics.
            base._themeGlobal_PostChange(sender, e);
            try {
                vector2 vphi = new vector2(100.0, -100.0);
                for (int k = 1; k < document.numKeys; ++k) {
                    CarKey dstKey = (CarKey)dynaKey(k);
                    for (int i = 0; i < 2 * numAxles; ++i)
                        dstKey.trace[i] = (dstKey.Ftr[i] + dstKey.Fbr[i]).r > dstKey.friction[i] * tireFn[i] * Theme.themeGlobal.visibleTrace / 100.0
                            ? new vector2(tirePos[i]) : null;
                    // Same transform ApplyPhysics applies, so the points land in drawing
                    // coordinates.
                    dstKey.trace = vector2.transform(dstKey.trace, dstKey.phi, dstKey.cog, vphi);
                }
                Optimize();
            }
            catch (Exception exc) {
                Console.Error.WriteLine(exc);
            }
        }
        #endregion
        #region IPropertySupported Members
        /// <summary>
        /// Hides per-axle properties for axles the car lacks: category "Axle 3" gives digit 3 at
        /// index 5 and is shown only when numAxles is 3 or more. Other categories, a null
        /// descriptor and unparsable text all return true.
        /// </summary>
        public bool PropertySupport(PropertyDescriptor propertyDescriptor) {
            try {
                if (propertyDescriptor != null && propertyDescriptor.Category != null
                    && propertyDescriptor.Category.StartsWith("Axle")) {
                        return int.Parse(propertyDescriptor.Category.Substring(5 /*Axle*/, 1)) <= numAxles;
                }
            }
            catch (Exception exc) {
                Console.Error.WriteLine(exc);
            }
            return true;
        }

        #endregion
        #region track bar menu
        public override bool HasTrackBarMenu() {
            return true;
        }
        /// <summary>
        /// The base call returns the sequence being edited. For a CarSequence the menu gets
        /// steering time, one steering slider per existing axle, a brake/accelerate toggle, brake
        /// lag, deceleration, two brake sliders per existing axle and document friction. The slider
        /// names spell CarSequence and Document property names exactly, so renaming those
        /// properties requires matching changes here.
        /// </summary>
        protected override object InitTrackBarMenu(TrackBarListForm trackBarMenu, PointF pt) {
            try {
                CarSequence sequence = base.InitTrackBarMenu(trackBarMenu, pt) as CarSequence;
                if (sequence != null) {
                    trackBarMenu.AddTrackBar(sequence, "steeringTime", 0.0, 10.0, 0.01, Language.languageGlobal.GetExpresion("steeringtime", "steering time"), Language.languageGlobal.GetExpresion("sec", "s"));
                    for (int i = 0; i < numAxles; ++i) {
                        trackBarMenu.AddTrackBar(sequence, String.Format("steeringAxle{0}", (i + 1)), -90.0, 90.0, 1.0, String.Format(Language.languageGlobal.GetFormat("steering", "steering {0}"), (i + 1)), Language.languageGlobal.GetExpresion("deg", "deg"));
                    }
                    V.Forms.Button button = trackBarMenu.AddButton(Language.languageGlobal.GetExpresion(sequence.braking ? "brake" : "accelerate", sequence.braking ? "brake" : "accelerate"), sequence, string.Empty);
                    if (button != null) ((Control)button).Click += new EventHandler(_a_button_Click);
                    trackBarMenu.AddTrackBar(sequence, "brakeLag", 0.0, 5.0, 0.01, Language.languageGlobal.GetExpresion("brakelag", "brake lag"), Language.languageGlobal.GetExpresion("sec", "s"));
                    // The deceleration range ends at document.g, which aDecel maps to 100 %
                    // braking at friction 1.
                    trackBarMenu.AddTrackBar(sequence, "aDecel", 0.0, document.g, 0.01, Language.languageGlobal.GetExpresion("acceleration", "acceleration"), Language.languageGlobal.GetExpresion("m/s2", "m/s2"));
                    for (int i = 0; i < numAxles; ++i) {
                        trackBarMenu.AddTrackBar(sequence, String.Format("brakeAxle{0}L", (i + 1)), 0.0, 100.0, 1.0, String.Format(Language.languageGlobal.GetFormat("axleleft", "axle {0} left"), (i + 1)), Language.languageGlobal.GetExpresion("percent", "%"));
                        trackBarMenu.AddTrackBar(sequence, String.Format("brakeAxle{0}R", (i + 1)), 0.0, 100.0, 1.0, String.Format(Language.languageGlobal.GetFormat("axleright", "axle {0} right"), (i + 1)), Language.languageGlobal.GetExpresion("percent", "%"));
                    }
                    trackBarMenu.AddTrackBar(document, "friction", 0.01, 1.0, 0.01, Language.languageGlobal.GetExpresion("friction", "friction"), String.Empty);
                }
                // While holding, document physics settings are recorded, and sequence settings
                // only for a sequence already in sequences.
                if (Hold.holdGlobal.holding) {
                    Hold.holdGlobal.Put(new Document.Restore_PhysicsParams(document));
                    if (sequences.Contains(sequence)) {
                        Hold.holdGlobal.Put(new CarSequence.Restore_Params(sequence));
                    }
                }
            }
            catch (Exception exc) {
                Console.Error.WriteLine(exc);
            }
            // Returns trackBarMenu.param even after an exception.
            return trackBarMenu.param;
        }
        /// <summary>
        /// Toggles braking for the menu's sequence, read from the button's Tag. A sequence not yet
        /// in sequences begins an undo group first, and AddToSequences then stores it. A sequence
        /// before document.startKey also resets the start position and restarts physics from key 0;
        /// otherwise the collision manager picks the valid physics key for the sequence's key.
        /// </summary>
        private void _a_button_Click(object sender, EventArgs e) {
            OnPreChange();
            try {
                System.Windows.Forms.Button button = sender as System.Windows.Forms.Button;
                if (button != null) {
                    CarSequence sequence = (CarSequence)button.Tag;
                    if (!sequences.Contains(sequence)) Hold.holdGlobal.Begin();
                    sequence.braking = !sequence.braking;
                    // The button label follows the new state, brake or accelerate.
                    button.Text = Language.languageGlobal.GetExpresion(sequence.braking ? "brake" : "accelerate", sequence.braking ? "brake" : "accelerate");
                    sequence.AddToSequences();
                    //
                    if (sequence.key < document.startKey) {
                        if (Hold.holdGlobal.holding) {
                            Hold.holdGlobal.Put(new DrawDynaObject.Restore_Dynamics(this));
                        }
                        RestoreStartPosition();
                        Hold.holdGlobal.Accept();
                        this.validKeyToRecursive = 0;
                    }
                    else {
                        Hold.holdGlobal.Accept();
                        this.validKeyToRecursive = document.collisionManager.ValidPhysicsKey(this, sequence.key);
                    }
                    document.UpdatePhysics();
                    document.OnPostChangeSelection();
                }
            }
            catch (Exception exc) {
                Console.Error.WriteLine(exc);
            }
            OnPostChange();
        }
        #endregion
        #region xml serialization
        /// <summary>
        /// Serialization accessors assign raw fields without bounds, undo, tire rebuilds or physics
        /// reruns, so tire positions and normal forces need InitTires afterwards. vehicleType is
        /// written as an attribute and the rest as elements.
        /// </summary>
        [XmlAttribute("vehicleType")]
        [Browsable(false)]
        public VehicleType XMLvehicleType {
            get {
                return m_vehicleType;
            }
            set {
                m_vehicleType = value;
            }
        }
        [XmlElement("DriverName")]
        [Browsable(false)]
        public string XMLdriverName {
            get {
                return m_driverName;
            }
            set {
                m_driverName = value;
            }
        }
        /// <summary>
        /// Stored as read; the numAxles setter's 1..c_maxNumAxles bound does not apply on this
        /// path.
        /// </summary>
        [XmlElement("NumAxles")]
        [Browsable(false)]
        public int XMLnumAxles {
            get {
                return m_numAxles;
            }
            set {
                m_numAxles = value;
            }
        }
        [XmlElement("ABSactive")]
        [Browsable(false)]
        public bool XMLABSactive {
            get {
                return m_ABSactive;
            }
            set {
                m_ABSactive = value;
            }
        }
        [XmlElement("Overhang")]
        [Browsable(false)]
        public double XMLoverhang {
            get {
                return m_overhang;
            }
            set {
                m_overhang = value;
            }
        }
        [XmlElement("COGtoFrontAxle")]
        [Browsable(false)]
        public double XMLcogToFrontAxle {
            get {
                return m_cogToFrontAxle;
            }
            set {
                m_cogToFrontAxle = value;
            }
        }
        //
        [XmlElement("TrackAxle1")]
        [Browsable(false)]
        public double XMLtrackAxle1 {
            get {
                return m_trackAxle[0];
            }
            set {
                m_trackAxle[0] = value;
            }
        }
        [XmlElement("TrackAxle2")]
        [Browsable(false)]
        public double XMLtrackAxle2 {
            get {
                return m_trackAxle[1];
            }
            set {
                m_trackAxle[1] = value;
            }
        }
        [XmlElement("TrackAxle3")]
        [Browsable(false)]
        public double XMLtrackAxle3 {
            get {
                return m_trackAxle[2];
            }
            set {
                m_trackAxle[2] = value;
            }
        }
        [XmlElement("TrackAxle4")]
        [Browsable(false)]
        public double XMLtrackAxle4 {
            get {
                return m_trackAxle[3];
            }
            set {
                m_trackAxle[3] = value;
            }
        }
        [XmlElement("TrackAxle5")]
        [Browsable(false)]
        public double XMLtrackAxle5 {
            get {
                return m_trackAxle[4];
            }
            set {
                m_trackAxle[4] = value;
            }
        }
        //
        [XmlElement("WheelBase12")]
        [Browsable(false)]
        public double XMLwheelBase12 {
            get { return m_wheelBase[0]; }
            set { m_wheelBase[0] = value; }
        }
        [XmlElement("WheelBase23")]
        [Browsable(false)]
        public double XMLwheelBase23 {
            get { return m_wheelBase[1]; }
            set { m_wheelBase[1] = value; }
        }
        [XmlElement("WheelBase34")]
        [Browsable(false)]
        public double XMLwheelBase34 {
            get { return m_wheelBase[2]; }
            set { m_wheelBase[2] = value; }
        }
        [XmlElement("WheelBase45")]
        [Browsable(false)]
        public double XMLwheelBase45 {
            get { return m_wheelBase[3]; }
            set { m_wheelBase[3] = value; }
        }
        //
        //
        [XmlElement("TireMaxS0")]
        [Browsable(false)]
        public double XMLtireMaxS0 {
            // Slip limits are saved in degrees and converted to radians for m_tireMaxS.
            get {
                return VMath.ToDeg(m_tireMaxS[0]);
            }
            set {
                m_tireMaxS[0] = VMath.ToRad(value);
            }
        }
        [XmlElement("TireMaxS1")]
        [Browsable(false)]
        public double XMLtireMaxS1 {
            get {
                return VMath.ToDeg(m_tireMaxS[1]);
            }
            set {
                m_tireMaxS[1] = VMath.ToRad(value);
            }
        }
        [XmlElement("TireMaxS2")]
        [Browsable(false)]
        public double XMLtireMaxS2 {
            get {
                return VMath.ToDeg(m_tireMaxS[2]);
            }
            set {
                m_tireMaxS[2] = VMath.ToRad(value);
            }
        }
        [XmlElement("TireMaxS3")]
        [Browsable(false)]
        public double XMLtireMaxS3 {
            get {
                return VMath.ToDeg(m_tireMaxS[3]);
            }
            set {
                m_tireMaxS[3] = VMath.ToRad(value);
            }
        }
        [XmlElement("TireMaxS4")]
        [Browsable(false)]
        public double XMLtireMaxS4 {
            get {
                return VMath.ToDeg(m_tireMaxS[4]);
            }
            set {
                m_tireMaxS[4] = VMath.ToRad(value);
            }
        }
        [XmlElement("TireMaxS5")]
        [Browsable(false)]
        public double XMLtireMaxS5 {
            get {
                return VMath.ToDeg(m_tireMaxS[5]);
            }
            set {
                m_tireMaxS[5] = VMath.ToRad(value);
            }
        }
        [XmlElement("TireMaxS6")]
        [Browsable(false)]
        public double XMLtireMaxS6 {
            get {
                return VMath.ToDeg(m_tireMaxS[6]);
            }
            set {
                m_tireMaxS[6] = VMath.ToRad(value);
            }
        }
        [XmlElement("TireMaxS7")]
        [Browsable(false)]
        public double XMLtireMaxS7 {
            get {
                return VMath.ToDeg(m_tireMaxS[7]);
            }
            set {
                m_tireMaxS[7] = VMath.ToRad(value);
            }
        }
        [XmlElement("TireMaxS8")]
        [Browsable(false)]
        public double XMLtireMaxS8 {
            get {
                return VMath.ToDeg(m_tireMaxS[8]);
            }
            set {
                m_tireMaxS[8] = VMath.ToRad(value);
            }
        }
        [XmlElement("TireMaxS9")]
        [Browsable(false)]
        public double XMLtireMaxS9 {
            get {
                return VMath.ToDeg(m_tireMaxS[9]);
            }
            set {
                m_tireMaxS[9] = VMath.ToRad(value);
            }
        }
        //
        [XmlElement("TireLength")]
        [Browsable(false)]
        public double XMLtireLength {
            get {
                return m_tireSize.x;
            }
            set {
                m_tireSize.x = value;
            }
        }
        [XmlElement("TireWidth")]
        [Browsable(false)]
        public double XMLtireWidth {
            get {
                return m_tireSize.y;
            }
            set {
                m_tireSize.y = value;
            }
        }
        /// <summary>
        /// Loads in kg; massTotal and distCOGtoFront pick them up the next time they are read.
        /// </summary>
        [XmlElement("FrontOccupants")]
        [Browsable(false)]
        public double XMLfrontOccupants {
            get {
                return m_frontOccupants;
            }
            set {
                m_frontOccupants = value;
            }
        }
        [XmlElement("RearOccupants")]
        [Browsable(false)]
        public double XMLrearOccupants {
            get {
                return m_rearOccupants;
            }
            set {
                m_rearOccupants = value;
            }
        }
        [XmlElement("RoofCargo")]
        [Browsable(false)]
        public double XMLroofCargo {
            get {
                return m_roofCargo;
            }
            set {
                m_roofCargo = value;
            }
        }
        [XmlElement("TrunkCargo")]
        [Browsable(false)]
        public double XMLtrunkCargo {
            get {
                return m_trunkCargo;
            }
            set {
                m_trunkCargo = value;
            }
        }
        #endregion
    }
}
