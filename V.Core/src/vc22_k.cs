/*
 * Models a camera in a document, with almost all of its state (position, angles, time, type, trace
 * body, selection) held in a camera module reached through static vc22_n calls keyed by the handle
 * in of; only the name and film name live in fields here. Most property setters follow one
 * pattern: return if the value is unchanged, call an opening method (gf, gg or gi), record an undo
 * entry when the global hold is active, write through vc22_n, then call closing methods such as
 * gl, ge, gj or gh. On XML load, the XMLid setter creates the camera, the other XML setters only
 * buffer values in the loaded fields, and ac() later pushes them into the module; the XML getters
 * read live values instead. The nested classes hm, hn and ho snapshot parameters, target or names,
 * and swap them on each a call, so one call serves both undo and redo.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Diagnostics;
using System.Xml.Serialization;

using V.Core.Utils;
using V.Core.Utils.ComponentModel;
using V.Forms;
using V.Lang;

namespace V.Core
{
	/// <summary>
	/// Camera drawable object.
	/// </summary>
	[XmlType("DrawCamera")]
	[TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
	public class vc22_k : vc22_b
	{
		/// <summary>
		/// Camera handle returned by cameram_AddCamera and passed to every vc22_n call; stays -1
		/// until the constructor or the XMLid setter creates the camera.
		/// </summary>
		protected int of = -1;

		/// <summary>
		/// Name and film name are kept only in these fields, not in the camera module, so they
		/// change without any vc22_n call.
		/// </summary>
		protected string og = "camera";
		protected string oh = null;

		/// <summary>
		/// Values buffered by the XML setters and applied by ac(); loadedPhi and loadedPsi are
		/// stored already converted by vc22_h.f.
		/// </summary>
		int loadedTarget = -1;
		double loadedT = 0, loadedX = 0, loadedY = 0, loadedZ = 0, loadedPhi = 0, loadedPsi = 0;
		int loadedType = 0;

		/// <summary>
		/// Creates no camera; when the XML serializer uses this constructor, the XMLid setter
		/// creates it.
		/// </summary>
		public vc22_k()
		{
		}

		/// <summary>
		/// Construct camera.
		/// </summary>
		public vc22_k(vc22_c A_0, double A_1, double A_2)
		{
			// Checked before cameram_AddCamera, so no camera is created for a null document.
			if(A_0 == null)
				throw new ArgumentNullException("document", "document argument in DrawCamera constructor is null");
			
			// Passes -1 as the first argument, where the XMLid setter passes the saved id; A_1 and
			// A_2 are the starting values.
			of = vc22_n.cameram_AddCamera(-1, A_1, A_2);

			// Goes through the document override, which calls cameram_Enable because the value is
			// not null.
			document = A_0;

			// store state
			if(UndoRedo.vc22_a.holdGlobal.holding)
			   UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gp(this));

			gl();
		}

		/// <summary>
		/// Dispose object.
		/// </summary>
		public override void bi()
		{
			// The teardown order is gl, go, clearing the target, the removal undo entry, detaching
			// the document, then gk.
			gl();

			go();

			// The target setter detaches the targetInc listener and, when holding, records an hn
			// entry before the gq entry below.
			target = null;

			// store state
			if(UndoRedo.vc22_a.holdGlobal.holding)
				UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gq(this));

			// Through the override this calls cameram_Disable, so the camera stays in the module
			// but is disabled.
			document = null;

			gk();
		}

		/// <summary>
		/// Destruct object.
		/// </summary>
		public override void a(vc22_c A_0)
		{
			// Evaluation is stopped before the camera is removed, and vc22_w.a is called
			// afterwards with the simulation's maximum time.
			vc22_n.sim_EvalStop();

			vc22_n.cameram_RemoveCamera(of);
			vc22_w.a(vc22_n.sim_GetMaxTime(), -1, false, -1);
		
			Trace.WriteLine(GetType(), "destruct cameram");
		}

		/// <summary>
		/// Unique number.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public int id
		{
			get{return of;}
		}

		/// <summary>
		/// Gets priority of object.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override int priority
		{
			// Offsets the handle by 8000, so a camera with handle 3 reports priority 8003.
			get{return 8000 + of;}
		}

		/// <summary>
		/// Number of this camera object.
		/// </summary>
		[V.Lang.vc22_c("number", "number", "Data")]
		[Category("Data")]
		[XmlIgnore]
		[Browsable(true)]
		[MergableProperty(true)]
		public virtual int number
		{
			// Counts this camera and every camera before it in drawObjects, then adds the
			// dynaObjects count. With 4 dynamic objects and this being the second camera, the
			// result is 4 + 2 = 6. If this object is missing from drawObjects, IndexOf gives -1,
			// the loop does not run, and cams stays 1. It returns -1 with no document or after a
			// logged exception.
			get
			{
				try
				{
					if(document != null)
					{
						// change number if there are more cameras
						int cams = 1;
						for(int i = document.drawObjects.IndexOf(this) - 1; i > -1; i--)
							if(document.drawObjects.b(i) is vc22_k)
								cams++;
						return document.dynaObjects.Count + cams;
					}
				}
				catch(Exception e)
				{
					Console.Error.WriteLine(e);
				}
				
				return -1;
			}
		}

		/// <summary>
		/// Name of this camera object.
		/// </summary>
		[V.Lang.vc22_c("name", "name", "Data")]
		[Category("Data")]
		[XmlIgnore]
		[Browsable(true)]
		[MergableProperty(true)]
		public string name
		{
			get{return og;}
			set
			{
				// The equality check keeps a no-op assignment from recording an undo entry.
				if(og == value) return;
			
				// gg runs before the undo snapshot and the write, and gj runs after it; the ho
				// snapshot stores both name and filmName.
				gg();

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new ho(this));

				og = value;
			
				gj();
			}
		}

		/// <summary>
		/// Name of film from camera.
		/// </summary>
		[V.Lang.vc22_c("filmname", "name", "Film")]
		[Category("Film")]
		[XmlIgnore]
		[Browsable(true)]
		[MergableProperty(true)]
		[Editor(typeof(Utils.vc22_a), typeof(UITypeEditor))]
		public string filmName
		{
			get{return oh;}
			set
			{
				// Same sequence as the name setter; ho restores both strings together.
				if(oh == value) return;
			
				gg();

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new ho(this));

				oh = value;
			
				gj();
			}
		}

		/// <summary>
		/// Document with object.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override vc22_c document
		{
			get
			{
				return base.document;
			}
			set
			{
				// The reference check stops reassignment of the same document from repeating the
				// enable call.
				if(ReferenceEquals(document, value)) return;

				// The module state changes before base.document, so a null document always
				// disables the camera and a non-null one enables it.
				if(value == null)
					vc22_n.cameram_Disable(of);
				else
					vc22_n.cameram_Enable(of);

				base.document = value;
			}
		}

		/// <summary>
		/// Is this camera selected?
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override bool selected
		{
			get{return vc22_n.cameram_IsSelected(of) != 0;}
			set
			{
				// The change is bracketed by gi and gl before and gl and gh after; the gt entry
				// records the prior selection state.
				if(selected == value) return;
				gi();
				gl();

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gt(this));

				if(value)
					vc22_n.cameram_Select(of);
				else
					vc22_n.cameram_Deselect(of);
	
				gl();
				gh();
			}
		}

		/// <summary>
		/// Time of camera settings validity.
		/// </summary>
		[V.Lang.vc22_c("filmtime", "time [s]", "Film")]
		[Category("Film")]
		[MergableProperty(true)]
		[XmlIgnore]
		[Browsable(true)]
		[Editor(typeof(Utils.vc22_s), typeof(UITypeEditor))]
		[Utils.vc22_n(-30.0, 300.0, 0.01)]
		public double t
		{
			get{return vc22_n.cameram_GetTime(of);}
			set
			{
				// Clamped to the simulation's time range before the comparison; for example, with
				// min 0 and max 10, 12 becomes 10, and if t is already 10 nothing happens. The
				// attribute range only limits the editor.
				double val = Math.Min(Math.Max(value, vc22_n.sim_GetMinTime()), vc22_n.sim_GetMaxTime());
				if(t == val) return;
			
				gf();

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hm(this));

				vc22_n.cameram_SetTime(of, val);

				// switch to key at nearest location
				document.selectedKey = document.hitKey = vc22_n.sim_KeyFromTime(t);

				gl();

				ge();
			}
		}

		/// <summary>
		/// X position.
		/// </summary>
		[V.Lang.vc22_c("x", "x [m]", "Data")]
		[Category("Data")]
		[MergableProperty(true)]
		[XmlIgnore]
		[Browsable(true)]
		[Editor(typeof(Utils.vc22_s), typeof(UITypeEditor))]
		[Utils.vc22_n(-10.0, 10.0, 0.01, false)]
		public double x
		{
			get
			{
				double x = 0, y = 0, z = 0;
				vc22_n.cameram_GetHandlePosition(of, 0, out x, out y, out z);
				// The module stores handle 0 in absolute coordinates and the document's vbm offset
				// is subtracted for display. With vbm_x 2 and a stored 5, x reads 3, and setting x
				// to 4 stores 6.
				return x - document.vbm_x;
			}
			set
			{
				if(x == value) return;

				gf();

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hm(this));

				// The current handle position is read so the other two coordinates are written
				// back unchanged.
				double px = 0, py = 0, pz = 0;
				vc22_n.cameram_GetHandlePosition(of, 0, out px, out py, out pz);
				vc22_n.cameram_SetHandlePosition(of, 0, value + document.vbm_x, py, pz);

				gl();

				ge();
			}
		}

		/// <summary>
		/// Y position.
		/// </summary>
		[V.Lang.vc22_c("y", "y [m]", "Data")]
		[Category("Data")]
		[MergableProperty(true)]
		[XmlIgnore]
		[Browsable(true)]
		[Editor(typeof(Utils.vc22_s), typeof(UITypeEditor))]
		[Utils.vc22_n(-10.0, 10.0, 0.01, false)]
		public double y
		{
			get
			{
				double x = 0, y = 0, z = 0;
				vc22_n.cameram_GetHandlePosition(of, 0, out x, out y, out z);
				return y - document.vbm_y;
			}
			set
			{
				if(y == value) return;

				gf();

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hm(this));

				double px = 0, py = 0, pz = 0;
				vc22_n.cameram_GetHandlePosition(of, 0, out px, out py, out pz);
				vc22_n.cameram_SetHandlePosition(of, 0, px, value + document.vbm_y, pz);

				gl();

				ge();
			}
		}

		/// <summary>
		/// Z position.
		/// </summary>
		[V.Lang.vc22_c("z", "z [m]", "Data")]
		[Category("Data")]
		[MergableProperty(true)]
		[XmlIgnore]
		[Browsable(true)]
		[Editor(typeof(Utils.vc22_s), typeof(UITypeEditor))]
		[Utils.vc22_n(-10.0, 10.0, 0.01, false)]
		public double z
		{
			get
			{
				double x = 0, y = 0, z = 0;
				vc22_n.cameram_GetHandlePosition(of, 0, out x, out y, out z);
				return z - document.vbm_z;
			}
			set
			{
				if(z == value) return;

				gf();
				
				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hm(this));
				
				double px = 0, py = 0, pz = 0;
				vc22_n.cameram_GetHandlePosition(of, 0, out px, out py, out pz);
				vc22_n.cameram_SetHandlePosition(of, 0, px, py, value + document.vbm_z);

				gl();

				ge();
			}
		}

		/// <summary>
		/// Angle phi.
		/// </summary>
		[V.Lang.vc22_c("phi", "phi [deg]", "Data")]
		[Category("Data")]
		[MergableProperty(false)]
		[XmlIgnore]
		[Browsable(true)]
		[Editor(typeof(Utils.vc22_s), typeof(UITypeEditor))]
		[Utils.vc22_n(-180.0, 180, 1)]
		public double phi
		{
			get
			{
				// A Dynamic camera with a target reports both angles as 0 and ignores any
				// assignment to them.
				if(target != null && type == CameraType.Dynamic)
					return 0;
				
				double phi = 0, psi = 0;
				vc22_n.cameram_GetAngle(of, out phi, out psi);
				// The stored angle is passed through vc22_h.b and then vc22_h.g for display, while
				// the setter converts back only with vc22_h.f.
				return Utils.vc22_h.g(Utils.vc22_h.b(phi));
			}
			set
			{
				if(target != null && type == CameraType.Dynamic)
					return;

				if(phi == value) return;

				gf();

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hm(this));
				
				double curPhi = 0, curPsi = 0;
				vc22_n.cameram_GetAngle(of, out curPhi, out curPsi);
				// The current psi is kept and 0 is passed as the third argument; the control-point
				// setter passes 1 there when its A_6 is set.
				vc22_n.cameram_SetAngle(of, Utils.vc22_h.f(value), curPsi, 0);

				gl();

				ge();
			}
		}

		/// <summary>
		/// Angle psi.
		/// </summary>
		[V.Lang.vc22_c("psi", "psi [deg]", "Data")]
		[Category("Data")]
		[MergableProperty(false)]
		[XmlIgnore]
		[Browsable(true)]
		[Editor(typeof(Utils.vc22_s), typeof(UITypeEditor))]
		[Utils.vc22_n(-90.0, 90.0, 1)]
		public double psi
		{
			get
			{
				if(target != null && type == CameraType.Dynamic)
					return 0;
				
				double phi = 0, psi = 0;
				vc22_n.cameram_GetAngle(of, out phi, out psi);
				return Utils.vc22_h.g(Utils.vc22_h.b(psi));
			}
			set
			{
				if(target != null && type == CameraType.Dynamic)
					return;

				if(psi == value) return;

				gf();
				
				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hm(this));
				
				double curPhi = 0, curPsi = 0;
				vc22_n.cameram_GetAngle(of, out curPhi, out curPsi);
				vc22_n.cameram_SetAngle(of, curPhi, Utils.vc22_h.f(value), 0);

				gl();

				ge();
			}
		}

		/// <summary>
		/// Camera type.
		/// </summary>
		[V.Lang.vc22_c("cameratype", "type", "Data")]
		[Category("Data")]
		[MergableProperty(false)]
		[XmlIgnore]
		[Browsable(true)]
		[Editor(typeof(Utils.vc22_q), typeof(UITypeEditor))]
		public CameraType type
		{
			// The module returns an integer that is cast directly to CameraType, and the setter
			// writes it back as an int.
			get{return (CameraType)vc22_n.cameram_GetType(of);}
			set
			{
				if(type == value) return;
			
				gf();

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hm(this));

				vc22_n.cameram_SetType(of, (int)value);

				gl();

				ge();
			}
		}

		/// <summary>
		/// Dynamic object observed by this camera.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public vc22_t target
		{
			// Resolved on every read from the module's trace body id through document.l, so no
			// reference is cached here.
			get{return document.l(vc22_n.cameram_GetTraceBody(of));}
			set
			{
				if(ReferenceEquals(target, value)) return;

				gg();

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hn(this));
				
				// remove listener
				if(target != null) target.w(new System.EventHandler(targetInc));

				// -1 means no target, the same convention XMLtarget and ac() use.
				vc22_n.cameram_SetTraceBody(of, value != null ? value.id : -1);

				// incorporate target
				if(target != null) target.p(new System.EventHandler(targetInc));

				gj();

				vc22_w.d();
			}
		}

		/// <summary>
		/// Name of dynaObject observed by this camera.
		/// </summary>
		[V.Lang.vc22_c("target", "target", "Data")]
		[Category("Data")]
		[MergableProperty(true)]
		[XmlIgnore]
		[Browsable(true)]
		[Editor(typeof(Utils.vc22_j), typeof(UITypeEditor))]
		public string targetName
		{
			get
			{
				vc22_t obj = target;
				// Uses the format "number: name", e.g. "2: car"; the setter matches this exact
				// text.
				return obj == null ? string.Empty : string.Format("{0}: {1}", obj.number, obj.name);
			}
			set
			{
				// The first dynamic object whose formatted text matches wins; if nothing matches,
				// the target is cleared.
				foreach(vc22_t obj in document.dynaObjects)
					if(string.Format("{0}: {1}", obj.number, obj.name) == value)
					{
						target = obj;
						return;
					}

				// do not set, if not exists
				target = null;
			}
		}

		/// <summary>
		/// Info about object.
		/// </summary>
		public override string a(double A_0, double A_1, int A_2, bool A_3)
		{
			try
			{
				// if it is not a center, convert into position
				if(A_2 == 0)
				{
					double x = 0, y = 0, z = 0;
					vc22_n.cameram_GetHandlePosition(of, A_2, out x, out y, out z);

					return string.Format("x: {0} m; y: {1} m; z: {2} m",
						(x - document.vbm_x).ToString("f2"),
						(y - document.vbm_y).ToString("f2"),
						(z - document.vbm_z).ToString("f2"));
				}
			}
			catch(Exception)
			{
			}
			
			return base.a(A_0, A_1, A_2, A_3);
		}
		
		/// <summary>
		/// Cursor object should show when it is dragged.
		/// </summary>
		/// <returns>Cursor in bmp format.</returns>
		public override Cursor b(int A_0)
		{
			// Handle 0 or lower shows the move cursor; higher handles show the rotate cursor.
			return A_0 <= 0 ? cursorMove : cursorRotate;
		}

		/// <summary>
		/// Get value saying if it is possible to rotate object.
		/// </summary>
		/// <returns>True - it is possible to rotate object.</returns>
		public override bool e(int A_0)
		{
			// Rotation is always refused here; angles change through the control-point setter.
			return false;
		}

		/// <summary>
		/// Get control points from object.
		/// </summary>
		public override void a(int A_0, out double A_1, out double A_2, out double A_3, out double A_4)
		{
			// A_0 is ignored. It returns handle 0's x and y in A_3 and A_4, and the raw module
			// angles, without vc22_h conversion, in A_1 and A_2; z is dropped.
			double z = 0;
			vc22_n.cameram_GetHandlePosition(of, 0, out A_3, out A_4, out z);
			vc22_n.cameram_GetAngle(of, out A_1, out A_2);
		}

		/// <summary>
		/// Set control points in object.
		/// </summary>
		public override void a(int A_0, double A_1, double A_2, double A_3, double A_4, bool A_5, bool A_6)
		{
			gf();

			// store state
			if(UndoRedo.vc22_a.holdGlobal.holding)
				UndoRedo.vc22_a.holdGlobal.a(new hm(this));

			double phi = 0, psi = 0;
			vc22_n.cameram_GetAngle(of, out phi, out psi);
			// When A_5 is true the values are relative, so phi 30 with A_1 10 gives 40; when it is
			// false they are absolute. A_6 becomes the 1/0 third argument. A_3 and A_4 are not
			// used.
			vc22_n.cameram_SetAngle(of, A_5 ? phi + A_1 : A_1, A_5 ? psi + A_2 : A_2, A_6 ? 1 : 0);

			gl();

			ge();
		}

		/// <summary>
		/// Gets coordinates of control point object.
		/// </summary>
		/// <param name="A_0">Number of control point.</param>
		/// <returns>Coordinates of control point.</returns>
		public override PointF c(int A_0)
		{
			double x = 0, y = 0, z = 0;
			vc22_n.cameram_GetHandlePosition(of, A_0, out x, out y, out z);
			// z is dropped and the values are narrowed to float for the 2D point.
			return new PointF((float)x, (float)y);
		}

		/// <summary>
		/// Sets coordinates of control point object.
		/// </summary>
		/// <param name="A_0">Number of control point.</param>
		/// <param name="A_1">Coordinates of control point.</param>
		/// <param name="A_2">If true, video memory update.</param>
		public override void a(int A_0, PointF A_1, bool A_2)
		{
			// Only handle 0 can be moved; other indices do nothing. Here the undo entry is
			// recorded before gf, and z is kept unchanged.
			if(A_0 == 0)
			{
				if(c(A_0) == A_1) return;

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hm(this));

				gf();

				double x = 0, y = 0, z = 0;
				vc22_n.cameram_GetHandlePosition(of, A_0, out x, out y, out z);
				vc22_n.cameram_SetHandlePosition(of, A_0, A_1.X, A_1.Y, z);

				gl();

				ge();
			}
		}

		/// <summary>
		/// Hit with camera.
		/// </summary>
		public override int a(double A_0, double A_1)
		{
			// The hit test is delegated to vc22_w with this camera's handle.
			return vc22_w.a(A_0, A_1, of);
		}
		
		/// <summary>
		/// Target was changed.
		/// </summary>
		void targetInc(object A_0, System.EventArgs A_1)
		{
			// Goes through the target setter, so the listener is detached and an hn undo entry is
			// recorded when holding.
			target = null;
		}

		/// Getting a value saying if this object supports properties.
		public override bool j()
		{
			return true;
		}

		/// <summary>
		/// Get parameters for selected object.
		/// </summary>
		protected override object a(V.Forms.vc22_q A_0, PointF A_1)
		{
			try
			{
				// Builds the panel: a target button showing "---" when there is no target, a type
				// button labelled from the localization key "ct_" plus the lowercase type name,
				// and sliders for t, phi, psi and z. The z slider spans the current z ±5, so z 1.2
				// gives -3.8 to 6.2.
				V.Forms.vc22_a listBut = A_0.a(target != null ? targetName : "---", null, "");
				if(listBut != null) listBut.Click += new System.EventHandler(but_Click);

				V.Forms.vc22_a typeBut = A_0.a(V.Lang.vc22_b.a().a("ct_" + type.ToString().ToLower(), type.ToString().ToLower()), null, "");
				if(typeBut != null) typeBut.Click += new System.EventHandler(typeBut_Click);

				A_0.a(this, "t", vc22_n.sim_GetMinTime(), vc22_n.sim_GetMaxTime(), 0.01, V.Lang.vc22_b.a().a("time", "time"), V.Lang.vc22_b.a().a("sec", "s"));
				A_0.a(this, "phi", -180, 180, 1, V.Lang.vc22_b.a().a("phi", "phi"), V.Lang.vc22_b.a().a("deg", "deg"));
				A_0.a(this, "psi", -90, 90, 1, V.Lang.vc22_b.a().a("psi", "psi"), V.Lang.vc22_b.a().a("deg", "deg"));
				A_0.a(this, "z", z - 5, z + 5, 0.1, V.Lang.vc22_b.a().a("zref", "z"), V.Lang.vc22_b.a().a("metre", "m"));

				// store state
				if(UndoRedo.vc22_a.holdGlobal.holding)
				{
					// When holding, target, parameters and document state are snapshotted so edits
					// made in the panel can be undone.
					UndoRedo.vc22_a.holdGlobal.a(new hn(this));
					UndoRedo.vc22_a.holdGlobal.a(new hm(this));

					UndoRedo.vc22_a.holdGlobal.a(new vc22_c.jy(document));
				}
			}
			catch(Exception e)
			{
				Console.Error.WriteLine(e);
			}

			// Runs even after a logged exception, so the panel is always returned.
			return A_0.g();
		}

		/// <summary>
		/// New property from list received.
		/// </summary>
		protected override void a(object A_0, V.Forms.vc22_i A_1)
		{
			// Any property change from the list calls vc22_w.c and then document.de.
			vc22_w.c();
			document.de();
		}

		/// <summary>
		/// New target from list received.
		/// </summary>
		void but_Click(object A_0, System.EventArgs A_1)
		{
			gg();
			
			try
			{
				Button but = A_0 as Button;
				if(but != null)
				{
					// get next target
					if(target != null)
					{
						// Cycles through dynaObjects: no target goes to the first object, each
						// object goes to the next, and the last goes back to none, e.g. none, 0,
						// 1, 2, none. A target not found in the list is left unchanged.
						for(int i = 0; i < document.dynaObjects.Count; i++)
							if((object)target == document.dynaObjects.b(i))
							{
								target = i < document.dynaObjects.Count - 1 ? document.dynaObjects.b(i + 1) as vc22_t : null;
								break;
							}
					}
					else if(document.dynaObjects.Count > 0)
						target = document.dynaObjects.b(0) as vc22_t;
		
					// The label is refreshed from the new target so the button shows the current
					// choice.
					but.Text = target != null ? targetName : "---";

					document.de();
				}
			}
			catch(Exception e)
			{
				Console.Error.WriteLine(e);
			}
			
			gj();
		}

		/// <summary>
		/// Change camera type.
		/// </summary>
		void typeBut_Click(object A_0, System.EventArgs A_1)
		{
			gg();
			
			try
			{
				Button but = A_0 as Button;
				if(but != null)
				{
					// Static switches to Dynamic, and any other type switches to Static; the label
					// is rebuilt with the same localization key scheme.
					type = type == CameraType.Static ? CameraType.Dynamic : CameraType.Static;
					but.Text = V.Lang.vc22_b.a().a("ct_" + type.ToString().ToLower(), type.ToString().ToLower());

					document.de();
				}
			}
			catch(Exception e)
			{
				Console.Error.WriteLine(e);
			}
			
			gj();
		}

		/// <summary>
		/// Update parameters.
		/// </summary>
		public override void ac()
		{
			// Applies the buffered XML values to the handle created by the XMLid setter, setting
			// the trace body before the other parameters.
			vc22_n.cameram_SetTraceBody(of, loadedTarget);
			vc22_n.cameram_SetParams(of, loadedT, loadedX, loadedY, loadedZ, loadedPhi, loadedPsi, loadedType);
		}
		
		[Browsable(false)]
		[XmlAttribute("id")]
		public int XMLid
		{
			set
			{
				// Each assignment creates a camera in the module, passing the saved id and zero
				// positions; the returned handle becomes of.
				of = vc22_n.cameram_AddCamera(value, 0, 0);
			}
			get{return of;}
		}
		
		[Browsable(false)]
		[XmlAttribute("name")]
		public string XMLname
		{
			// Writes the field directly, with no undo entry or gg/gj bracketing, as suits loading.
			set{og = value;}
			get{return og;}
		}
		
		[Browsable(false)]
		[XmlAttribute("film")]
		public string XMLfilm
		{
			set{oh = value;}
			get{return oh;}
		}
		
		[Browsable(false)]
		[XmlAttribute("t")]
		public double XMLt
		{
			set{loadedT = value;}
			get
			{
				// Each XML getter fetches the full parameter set and returns one field of it, so
				// saving reads live module values rather than the loaded fields.
				double t = 0, x = 0, y = 0, z = 0, phi = 0, psi = 0;
				int type = 0;
				vc22_n.cameram_GetParams(of, out t, out x, out y, out z, out phi, out psi, out type);
				return t;
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("x")]
		public double XMLx
		{
			set{loadedX = value;}
			get
			{
				double t = 0, x = 0, y = 0, z = 0, phi = 0, psi = 0;
				int type = 0;
				vc22_n.cameram_GetParams(of, out t, out x, out y, out z, out phi, out psi, out type);
				return x;
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("y")]
		public double XMLy
		{
			set{loadedY = value;}
			get
			{
				double t = 0, x = 0, y = 0, z = 0, phi = 0, psi = 0;
				int type = 0;
				vc22_n.cameram_GetParams(of, out t, out x, out y, out z, out phi, out psi, out type);
				return y;
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("z")]
		public double XMLz
		{
			set{loadedZ = value;}
			get
			{
				double t = 0, x = 0, y = 0, z = 0, phi = 0, psi = 0;
				int type = 0;
				vc22_n.cameram_GetParams(of, out t, out x, out y, out z, out phi, out psi, out type);
				return z;
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("phi")]
		public double XMLphi
		{
			// Converted with vc22_h.f on load and vc22_h.g on save, unlike the phi property
			// getter, which also applies vc22_h.b.
			set{loadedPhi = Utils.vc22_h.f(value);}
			get
			{
				double t = 0, x = 0, y = 0, z = 0, phi = 0, psi = 0;
				int type = 0;
				vc22_n.cameram_GetParams(of, out t, out x, out y, out z, out phi, out psi, out type);
				return Utils.vc22_h.g(phi);
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("psi")]
		public double XMLpsi
		{
			set{loadedPsi = Utils.vc22_h.f(value);}
			get
			{
				double t = 0, x = 0, y = 0, z = 0, phi = 0, psi = 0;
				int type = 0;
				vc22_n.cameram_GetParams(of, out t, out x, out y, out z, out phi, out psi, out type);
				return Utils.vc22_h.g(psi);
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("type")]
		public int XMLtype
		{
			set{loadedType = value;}
			get
			{
				double t = 0, x = 0, y = 0, z = 0, phi = 0, psi = 0;
				int type = 0;
				vc22_n.cameram_GetParams(of, out t, out x, out y, out z, out phi, out psi, out type);
				return type;
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("target")]
		public int XMLtarget
		{
			set{loadedTarget = value;}
			// Saves the target's id, or -1 when there is none, which is the value ac() passes to
			// cameram_SetTraceBody.
			get{return target != null ? target.id : -1;}
		}

		/// <summary>
		/// Change position.
		/// </summary>
		public class hm : UndoRedo.vc22_b
		{
			/// <summary>
			/// Snapshot of every module parameter, taken at construction; setters create it before
			/// writing, so it holds the values from before the change.
			/// </summary>
			vc22_k cam = null;
			double t = 0, x = 0, y = 0, z = 0, phi = 0, psi = 0;
			int type = 0;

			public hm(vc22_k A_0)
			{
				cam = A_0;
				vc22_n.cameram_GetParams(cam.id, out t, out x, out y, out z, out phi, out psi, out type);
			}

			public void Dispose()
			{
				cam = null;
			}

			/// <summary>
			/// Name of action.
			/// </summary>
			public string b()
			{
				return V.Lang.vc22_b.a().a("setpos", "set position");
			}

			string UndoRedo.vc22_b.a()
			{
				return b();
			}

			/// <summary>
			/// Actions to undo/redo.
			/// </summary>
			public void a(bool A_0)
			{
				// A_0 is ignored. The current parameters are read, the stored ones applied, and
				// the read ones kept, so successive calls alternate between undo and redo.
				double bt = 0, bx = 0, by = 0, bz = 0, bphi = 0, bpsi = 0;
				int btype = 0;
				cam.gg();
				vc22_n.cameram_GetParams(cam.id, out bt, out bx, out by, out bz, out bphi, out bpsi, out btype);
				vc22_n.cameram_SetParams(cam.id, t, x, y, z, phi, psi, type);
				t = bt;
				x = bx;
				y = by;
				z = bz;
				phi = bphi;
				psi = bpsi;
				type = btype;
				// vc22_w.d runs between applying the parameters and the closing gj.
				vc22_w.d();
				cam.gj();
			}
		}

		/// <summary>
		/// Change target.
		/// </summary>
		public class hn : UndoRedo.vc22_b
		{
			vc22_k cam = null;
			vc22_t target = null;

			public hn(vc22_k A_0)
			{
				// Stores the target reference that is current when the entry is created.
				target = (cam = A_0).target;
			}

			public void Dispose()
			{
				cam = null;
				target = null;
			}

			/// <summary>
			/// Name of action.
			/// </summary>
			public string b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}

			string UndoRedo.vc22_b.a()
			{
				return b();
			}

			/// <summary>
			/// Actions to undo/redo.
			/// </summary>
			public void a(bool A_0)
			{
				// Swaps through the target setter, so listener rewiring, gg/gj and vc22_w.d all
				// happen again.
				vc22_t bet = cam.target;
				cam.target = target;
				target = bet;
			}
		}

		/// <summary>
		/// Change name.
		/// </summary>
		public class ho : UndoRedo.vc22_b
		{
			vc22_k cam = null;
			string n = string.Empty, f = string.Empty;

			public ho(vc22_k A_0)
			{
				// Both strings are captured because the name and filmName setters both record ho.
				cam = A_0;
				n = cam.name;
				f = cam.filmName;
			}

			public void Dispose()
			{
				cam = null;
			}

			/// <summary>
			/// Name of action.
			/// </summary>
			public string b()
			{
				return V.Lang.vc22_b.a().a("setname", "set name");
			}

			string UndoRedo.vc22_b.a()
			{
				return b();
			}

			/// <summary>
			/// Actions to undo/redo.
			/// </summary>
			public void a(bool A_0)
			{
				// Swaps each string through its setter, which skips an unchanged value and
				// brackets a changed one with gg/gj.
				string bn = cam.name;
				cam.name = n;
				n = bn;

				bn = cam.filmName;
				cam.filmName = f;
				f = bn;
			}
		}
	}
}
