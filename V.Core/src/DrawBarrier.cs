/*
 * Models a barrier as a dynamic body that slides under friction. Its mass, length, width and
 * height come from a vehicles data row, and any size or mass that is not positive falls back to a
 * default and is reported to the user. Each physics step applies one friction force at each of
 * four body corners, opposing that corner's motion. Changes to friction go through the global hold
 * so they can be undone, then trigger a physics recompute. The nested restore class swaps a stored
 * friction value with the current one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using V.Forms;
using V.Lang;
using V.Core.UndoRedo;
using V.Core.Utils.ComponentModel;

namespace V.Core
{
    [TypeConverter(typeof(DefaultTypeConverter))] 
    public class DrawBarrier : DrawDynaObject
    {
        #region private & protected data members

        /// <summary>
        /// The effective friction coefficient is the smaller of this value and the document's
        /// friction, so raising it above the document value has no effect on the motion.
        /// </summary>
        protected double m_friction = 0.78;

        #endregion //private & protected data members

        #region constructor

        public DrawBarrier() : base() 
        {
            // Deformation is switched off before the defaults are loaded.
            m_deform = false;
            DefaultData();
        }
        public DrawBarrier(DB.vehiclesRow data, Document document, double x, double y, Color color) : base() {
            m_deform = false;

            if ( document == null ) {
                throw new ArgumentNullException("document", "document argument in DrawBarrier constructor is null");
            }
            // The starting position goes into key 0 before Init and ApplyData run.
            dynaKey(0).cog = new vector2(x, y);
            this.color = color;
            Init(document);
            // bUpdate is false here, so no undo records are written and no physics update is
            // requested while the object is still being built.
            ApplyData(data, document, false);
            this.document = document;
            // While a hold is open, the creation is recorded so it can be undone.
            if ( Hold.holdGlobal.holding ) {
                Hold.holdGlobal.Put(new Restore_New(this));
            }
            Invalidate();
        }

        #endregion //constructor

        public override void Init (Document document) 
        {
            // Defaults are reloaded only when id is 0; otherwise the values already set are kept.
            if ( id == 0 ) {
                DefaultData();
            }
            base.Init(document);
        }

        public void ApplyData(DB.vehiclesRow data, Document document, bool bUpdate) {
            // Undo records for parameters and name are written only when an existing object is
            // updated during an open hold, and only after OnPreChange.
            if ( bUpdate && Hold.holdGlobal.holding ) {
                OnPreChange();
                Hold.holdGlobal.Put(new DrawDynaObject.Restore_Params(this));
                Hold.holdGlobal.Put(new DrawDynaObject.Restore_Name(this));
            }
            try {
                string strDefaults = String.Empty;
                // Every field is reset first, so a value that is not positive keeps its default.
                // For example, data.mass = 0 leaves 100000 kg and adds "mass: 100000.000 kg" to
                // the warning.
                DefaultData();
                m_name = data.model;
                if ( data.mass > 0 ) {
                    m_mass = data.mass;
                } else {
                    strDefaults += string.Format(Language.languageGlobal.GetFormat("defmass", "mass: {0} kg\n"), m_mass.ToString("f3"));
                }
                if ( data.length > 0 ) {
                    m_bodySize.x = data.length;
                } else {
                    strDefaults += string.Format(Language.languageGlobal.GetFormat("deflength", "length: {0} m\n"), m_bodySize.x.ToString("f3"));
                }
                try {
                    // The width field holds semicolon-separated values and only the first is used,
                    // so "1.8;2.0" gives 1.8. If parsing fails, the error is logged, the default
                    // width 1 stays, and nothing about width is added to the warning.
                    double width = Double.Parse(data.width.Split(";".ToCharArray())[0]);
                    if ( width > 0 ) {
                        m_bodySize.y = width;
                    } else {
                        strDefaults += string.Format(Language.languageGlobal.GetFormat("defwidth", "width: {0} m\n"), m_bodySize.y.ToString("f3"));
                    }
                } catch ( Exception e ) {
                    Console.Error.WriteLine(e);
                }
                if ( data.height > 0 ) {
                    m_height = data.height;
                } else {
                    strDefaults += string.Format(Language.languageGlobal.GetFormat("defheight", "height: {0} m\n"), m_height.ToString("f3"));
                }
                // The warning box is skipped while the teacher mode is active.
                if ( strDefaults.Length > 0 && !V.Forms.Teacher.teacherGlobal.active ) {
                    MessageBox.Show(strDefaults, Language.languageGlobal.GetExpresion("defvalues", "This values not defined; assuming"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            } catch ( Exception e ) {
                Console.Error.WriteLine(e);
            }
            // Inertia and body are rebuilt after mass and sizes are final, even if an exception
            // was logged above.
            m_inertia = ComputeInertia();
            InitBody();
            // Only on an update are the post-change step, the reset of validKeyToRecursive and the
            // physics recompute run.
            if ( bUpdate ) {
                OnPostChange();
                validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }

        /// <summary>
        /// The defaults are 100000 kg and 5 m × 1 m × 1 m with an empty name, and inertia is
        /// recomputed from them.
        /// </summary>
        protected void DefaultData() {
            m_name = String.Empty;
            m_mass = 100000;
            m_bodySize.x = 5; // длина
            m_bodySize.y = 1; // ширина
            m_height = 1;
            m_inertia = ComputeInertia();
        }

        #region drawObject properties

        /// <summary>
        /// Overridden only to hide the value from the property grid and XML; the base result is
        /// returned unchanged.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override double massTotal {
            get {
                return base.massTotal;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override double inertiaTotal {
            get {
                return base.inertiaTotal;
            }
        }

        /// <summary>
        /// Ignored by XML; the value is saved through XMLfriction instead.
        /// </summary>
        [XmlIgnore]
        [Browsable(true), Category("Dynamics"), MergableProperty(true)]
        [TranslateAttribute("barrierfriction", "friction", "Dynamics")]
        public double friction {
            get {
                return m_friction;
            }
            set {
                // Setting an equal value returns early, with no undo record and no physics
                // recompute.
                if ( m_friction == value ) return;
                OnPreChange();
                // Collisions are held before the friction changes.
                document.collisionManager.HoldCollisions();
                if ( Hold.holdGlobal.holding ) {
                    Hold.holdGlobal.Put(new Restore_BarrierParams(this));
                }
                m_friction = value;
                OnPostChange();
                validKeyToRecursive = 0;
                document.UpdatePhysics();
            }
        }

        #endregion //drawObject properties

        #region internal mechanics
        
        public override void ApplyPhysics(DynaKey srcKey, DynaKey dstKey, double dt) {
            base.ApplyPhysics(srcKey, dstKey, dt);
            vector2[] F = {
                              vector2.empty,
                              vector2.empty,
                              vector2.empty,
                              vector2.empty
                          };
            // The four offsets below are the corners relative to the centre of gravity. The rear
            // corners lie at x = -length + distCOGtoFront. For example, length 5 and
            // distCOGtoFront 2.5 give x = -2.5 and 2.5, with y = ±0.5 for width 1.
            double _w_2 = m_bodySize.y / 2;
            vector2[] r = {
                              new vector2(-m_bodySize.x + distCOGtoFront, _w_2),
                              new vector2(distCOGtoFront, _w_2),
                              new vector2(distCOGtoFront, -_w_2),
                              new vector2(-m_bodySize.x + distCOGtoFront, -_w_2)
                          };
            // Each corner's velocity is the body velocity rotated by -phi plus r.normal times
            // omega. Its unit direction is negated and scaled by min(friction, document.friction)
            // × massTotal × g / 4. For example, 0.7 × 100000 × 9.81 / 4 = 171675 per corner.
            for ( int i = 0; i < 4; i++ ) {
                F[i] = -(
                           (
                             srcKey.v.transform(-srcKey.phi)
                             + r[i].normal * srcKey.omega
                           ).normalize()
                        ) * ( 
                              Math.Min(friction, document.friction)
                              * massTotal * document.g 
                              / 4
                            );
            }
            ApplyForces(srcKey, dstKey, dt, true, null, null, r, F);
            // s grows by the distance the centre of gravity moved in this step.
            dstKey.s = srcKey.s + (dstKey.cog - srcKey.cog).r;
        }

        #endregion //internal mechanics

        #region trackbar menu

        public override bool HasTrackBarMenu() {
            return true;
        }

        /// <summary>
        /// Holds the start position and adds a remove-shape button only when a shape exists. It
        /// then adds sliders for the initial speed, angles, rotation rate and friction. The undo
        /// records are written once, when the menu opens. trackBarMenu.param is returned even if an
        /// exception was logged.
        /// </summary>
        protected override object InitTrackBarMenu(TrackBarListForm trackBarMenu, PointF pt) {
            try {
                HoldStartPosition();
                if ( m_shape != null ) {
                    Forms.Button btn = trackBarMenu.AddButton(V.Lang.Language.languageGlobal.GetExpresion("delshape", "remove shape"), null, "");
                    if ( btn != null ) btn.Click += new EventHandler(_delshape_button_Click);
                }
                trackBarMenu.AddTrackBar(this, "v0", 0, 250, 1, Language.languageGlobal.GetExpresion("v0", "v (t=0s)"), Language.languageGlobal.GetExpresion("km/h", "km/h"));
                trackBarMenu.AddTrackBar(this, "vni0", -180, 180, 1, Language.languageGlobal.GetExpresion("vni0", "vni (t=0s)"), Language.languageGlobal.GetExpresion("deg", "deg"));
                trackBarMenu.AddTrackBar(this, "omega0", -10, 10, 0.1, Language.languageGlobal.GetExpresion("omega0", "omega (t=0s)"), Language.languageGlobal.GetExpresion("rad/s", "rad/s"));
                trackBarMenu.AddTrackBar(this, "phi0", -180, 180, 1, Language.languageGlobal.GetExpresion("phi0", "phi (t=0s)"), Language.languageGlobal.GetExpresion("deg", "deg"));
                // The friction slider runs from 0.01 to 1 in steps of 0.01.
                trackBarMenu.AddTrackBar(this, "friction", 0.01, 1, 0.01, Language.languageGlobal.GetExpresion("friction", "friction"), "");
                document.collisionManager.HoldCollisions();
                if ( Hold.holdGlobal.holding ) {
                    Hold.holdGlobal.Put(new DrawDynaObject.Restore_Dynamics(this));
                    Hold.holdGlobal.Put(new DrawBarrier.Restore_BarrierParams(this));
                }
            } catch ( Exception e ) {
                Console.Error.WriteLine(e);
            }
            return trackBarMenu.param;
        }
        #endregion //trackbar menu

        #region xml serialization properties
        /// <summary>
        /// Writes the field directly, without undo records, collision hold or physics update, and
        /// maps it to the "Friction" element.
        /// </summary>
        [Browsable(false)]
        [XmlElement("Friction")]
        public double XMLfriction {
            get {
                return m_friction;
            }
            set {
                m_friction = value;
            }
        }
        #endregion //xml serialization properties

        #region undo redo

        public class Restore_BarrierParams : IRestore, IDisposable {
            // data
            private DrawBarrier m_drawObject = null;
            /// <summary>
            /// Filled by the constructor with the barrier's friction at the time of recording.
            /// </summary>
            private double m_friction = 0.78;

            public Restore_BarrierParams(DrawBarrier drawObject) {
                m_drawObject = drawObject;
                m_friction = m_drawObject.friction;
            }
            public void Dispose() {
                m_drawObject = null;
            }

            #region IRestore Members

            public string description {
                get {
                    return V.Lang.Language.languageGlobal.GetExpresion("setparams", "set params");
                }
            }

            /// <summary>
            /// Swaps the current and stored friction, so the same record serves both undo and redo;
            /// bUndo is not used. The assignment goes through the friction setter, so the physics
            /// is recomputed.
            /// </summary>
            public void Restore(bool bUndo) {
                double ftmp = m_drawObject.friction;
                m_drawObject.friction = m_friction;
                m_friction = ftmp;
            }

            #endregion
        }

        #endregion //undo redo
    }
}
