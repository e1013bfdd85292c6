/*
 * Wraps one body of a native simulation as an editable document object, with the integer id in ma
 * as the key passed to the vc22_n calls that hold the body's real state. Property setters read and
 * write size, mass, inertia, initial motion, contact values, color and shapes. Most of them follow
 * one order: return if the value is unchanged, call gg, add undo records while
 * UndoRedo.vc22_a.holdGlobal.holding is set, stop evaluation with sim_EvalStop, write the native
 * value, then call gj and vc22_w.a starting from key 0. The nested gu and gv types expose the
 * body's kinematic sequences by index, and their edits are wrapped in the owner's fv/fy pair
 * instead of gg/gj. The other nested classes are undo records: each captures values when it is
 * built and swaps them with the live values each time it is applied, so one record serves both
 * undo and redo.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace V.Core
{
	/// <summary>
	/// Nothing about the body is stored in managed fields except its id, name, shape paths and the
	/// context-form sequence; the getters ask vc22_n every time, so a value read here always
	/// reflects the native state at that moment.
	/// </summary>
	[XmlType("DrawDynaObject")][TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
	public class vc22_t : vc22_b
	{
		//
		public event EventHandler f;
		/// <summary>
		/// Opens a change to a kinematic sequence: gg runs first, then f's subscribers are told.
		/// Callers pair it with fy once the native write is done, and the undo records gw, gx and
		/// gy use the same pair.
		/// </summary>
		public void fv()
		{
			gg();
			if(f!=null) f(this,EventArgs.Empty);
		}
		public event EventHandler mf;
		/// <summary>
		/// Closes the bracket opened by fv, in mirrored order: mf's subscribers are told first,
		/// then gj runs.
		/// </summary>
		public void fy()
		{
			if(mf!=null) mf(this,EventArgs.Empty);
			gj();
		}

		//
		protected int		ma = -1;
		/// <summary>
		/// Name backing field. XMLname writes it directly, with no confirmation and no undo record;
		/// only the name property adds those.
		/// </summary>
		protected string	mb = string.Empty;
		/// <summary>
		/// 2D shape path. A null value means no shape: aq then omits the remove-shape button and
		/// b(object,EventArgs) returns at once.
		/// </summary>
		protected string	mc = null;
		protected string	md = null;
		/// <summary>
		/// Sequence chosen by aq from document.selectedKey. al uses its time to set the selected
		/// key, and c(object,EventArgs) clears it when the form goes away.
		/// </summary>
		protected gu		me = null;
		[XmlElement("Name")][Browsable(false)]
		public string XMLname { get { return mb; } set { mb=value; } }

		//
		public vc22_t() {}
		public vc22_t(vc22_c owner) : base(owner) {}
		/// <summary>
		/// Removes the body from the simulation. Evaluation is stopped before sim_RemoveBody, the
		/// same order the setters use before a native write, and vc22_w.a is then called with the
		/// simulation's maximum time and -1 for the body. The owner argument is not read.
		/// </summary>
		public override void am(vc22_c owner)
		{
			vc22_n.sim_EvalStop();
			vc22_n.sim_RemoveBody(ma);
			vc22_w.a(vc22_n.sim_GetMaxTime(),-1,false,-1);
			Trace.WriteLine(GetType(),"destruct body");
		}

		//
		[XmlIgnore][Browsable(false)]
		public int id { get { return ma; } }

		#region Properties
		[Category("Data"),Lang.vc22_c("number","number","Data")]
		[MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual int number
		{
			get
			{
				// Returns the 1-based position in document.dynaObjects. IndexOf gives -1 for a
				// body not in the list, so such a body shows 0. A missing document, or an
				// exception that is written to the error stream, gives -1.
				try
				{
					if(document!=null)
						return document.dynaObjects.IndexOf(this)+1;
				}
				catch(Exception e) { Console.Error.WriteLine(e); }
				return -1;
			}
		}
		[Category("Data"),Lang.vc22_c("name","name","Data")]
		[MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public string name
		{
			get { return mb; }
			// When document.vl is false, or when document.os is set and this object is not a
			// vc22_e, the change goes ahead only if Forms.vc22_w.a().t() returns true. Otherwise
			// the assignment is dropped with no feedback to the caller.
			set
			{
				if(!document.vl || (!(this is vc22_e) && document.os))
					if(!Forms.vc22_w.a().t())
						return;
				if(mb==value) return;
				gg();
				// hc is built before mb changes, so it captures the old name. Applying it later
				// swaps the stored and the current name.
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hc(this));
				mb = value;
				gj();
			}
		}
		[XmlIgnore][Browsable(false)]
		public virtual string shapePath2d
		{
			get { return mc; }
			// Writes no native state when the path is unchanged. The assignment mc = value happens
			// inside the native call, so the field and the native shape change in the same
			// statement. The wait cursor covers only that call, and gl runs after gj.
			set
			{
				if(mc==value) return;
				gg();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hd(this));
				Cursor.Current = Cursors.WaitCursor;
				vc22_n.body_SetShape2D(ma,mc = value);
				Cursor.Current = Cursors.Default;
				gj();
				gl();
			}
		}
		[XmlIgnore][Browsable(false)]
		public virtual string shapePath3d
		{
			get { return md; }
			// Differs from the 2D path in three ways: it calls vc22_ac.a, it stops evaluation
			// before body_SetSurface, and it ends with vc22_w.a(0, ma, flag, -1), where flag is
			// false while an undo or redo is in progress and true otherwise.
			set
			{
				if(md==value) return;
				gg();
				vc22_ac.a();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new he(this));
				vc22_n.sim_EvalStop();
				Cursor.Current = Cursors.WaitCursor;
				vc22_n.body_SetSurface(ma,md = value);
				Cursor.Current = Cursors.Default;
				gj();
				vc22_w.a(0,ma,!UndoRedo.vc22_a.holdGlobal.undoing && !UndoRedo.vc22_a.holdGlobal.redoing,-1);
			}
		}
		[Category("Data"),Lang.vc22_c("length","length [m]","Data"),Utils.vc22_n(0.01,20)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double length
		{
			// The native size is returned as x, y and z; length is x, width is y and height is z.
			get
			{
				double x=0, y=0, z=0;
				vc22_n.body_GetSize(ma,out x,out y,out z);
				return x;
			}
			// Size setters share one sequence: confirmation guard, bounding, an early return when
			// unchanged, gg, vc22_ac.a, two undo snapshots, stop evaluation, write one axis while
			// keeping the other two, body_ToPlane, f8, gj and finally vc22_w.a from key 0.
			set
			{
				if(!document.vl || (!(this is vc22_e) && document.os))
					if(!Forms.vc22_w.a().t())
						return;
				// Utils.vc22_h.b is given the bounds 0.01 and 100, and the comparison below uses
				// its result, so any input that b maps onto the current length changes nothing and
				// records no undo.
				double nv=Utils.vc22_h.b(value,0.01,100);
				if(length==nv) return;
				gg();
				vc22_ac.a();
				// bj stores the initial position, rotation and velocities (hb) before ha stores
				// size, mass and inertia. body_ToPlane runs after the size write, and with the hb
				// snapshot an undo restores the pose together with the size.
				bj();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new ha(this));
				double y1=0, z1=0;
				vc22_n.sim_EvalStop();
				// The current size is read here so that width and height are written back
				// unchanged and only the x slot takes nv.
				double x1=0; vc22_n.body_GetSize(id,out x1,out y1,out z1);
				vc22_n.body_SetSize(ma,nv,y1,z1);
				// After the size write the body goes through body_ToPlane. f8 then calls
				// a(this,true), which is empty in this class and virtual, so a derived type can
				// update itself there before gj and vc22_w.a run.
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Data"),Lang.vc22_c("width","width [m]","Data"),Utils.vc22_n(0.01,10)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double width
		{
			get
			{
				double y=0, x=0, z=0;
				vc22_n.body_GetSize(ma,out x,out y,out z);
				return y;
			}
			// Same steps as the length setter; here the new value goes into the y slot and x and z
			// are read and kept.
			set
			{
				if(!document.vl || (!(this is vc22_e) && document.os))
					if(!Forms.vc22_w.a().t())
						return;
				double nv=Utils.vc22_h.b(value,0.01,100);
				if(width==nv) return;
				gg();
				vc22_ac.a();
				bj();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new ha(this));
				double x1=0, z1=0;
				vc22_n.sim_EvalStop();
				double y1=0; vc22_n.body_GetSize(id,out x1,out y1,out z1);
				vc22_n.body_SetSize(ma,x1,nv,z1);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Data"),Lang.vc22_c("height","height [m]","Data"),Utils.vc22_n(0.01,10)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double height
		{
			get
			{
				double z=0, x=0, y=0;
				vc22_n.body_GetSize(ma,out x,out y,out z);
				return z;
			}
			// Same steps as the length setter; here the new value goes into the z slot and x and y
			// are kept.
			set
			{
				if(!document.vl || (!(this is vc22_e) && document.os))
					if(!Forms.vc22_w.a().t())
						return;
				double nv=Utils.vc22_h.b(value,0.01,100);
				if(height==nv) return;
				gg();
				vc22_ac.a();
				bj();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new ha(this));
				double x1=0, y1=0;
				vc22_n.sim_EvalStop();
				double z1=0; vc22_n.body_GetSize(id,out x1,out y1,out z1);
				vc22_n.body_SetSize(ma,x1,y1,nv);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Data"),Lang.vc22_c("mass","mass [kg]","Data"),Utils.vc22_n(0.01,10000.0,1)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double mass
		{
			get
			{
				double x=0;
				vc22_n.body_GetMass(ma,out x);
				return x;
			}
			// Same order as the size setters, but the bounds are 0.01 and 1000000.0 and no other
			// native value has to be read first; ha captures the old mass along with size and
			// inertia.
			set
			{
				if(!document.vl || (!(this is vc22_e) && document.os))
					if(!Forms.vc22_w.a().t())
						return;
				double nv=Utils.vc22_h.b(value,0.01,1000000.0);
				if(mass==nv) return;
				gg();
				vc22_ac.a();
				bj();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new ha(this));
				vc22_n.sim_EvalStop();
				vc22_n.body_SetMass(ma,nv);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Data"),Lang.vc22_c("masstotal","total mass [kg]","Data")]
		[MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double massTotal
		{
			// Read-only total mass taken directly from body_GetMassTotal. No setter exists, so it
			// changes only through native state.
			get
			{
				double x=0;
				vc22_n.body_GetMassTotal(ma,out x);
				return x;
			}
		}
		[Category("Data"),Lang.vc22_c("inertiax","inertia-x [kgm^2]","Data"),Utils.vc22_n(10.0,20000.0,10)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double inertiax
		{
			get
			{
				double x=0, y=0, z=0;
				vc22_n.body_GetInertia(ma,out x,out y,out z);
				return x;
			}
			// The confirmation here is asked only when document.vl is false. The os flag and the
			// vc22_e test used by the size and name setters are not part of this check.
			set
			{
				if(!document.vl && !Forms.vc22_w.a().t())
					return;
				// Bounds passed to vc22_h.b are 0.00001 and 1.0e12, wider than the 10 to 20000
				// range declared in the attribute for the editor.
				double nv=Utils.vc22_h.b(value,0.00001,1.0e12);
				if(inertiax==nv) return;
				gg();
				vc22_ac.a();
				bj();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new ha(this));
				double y1=0, z1=0;
				vc22_n.sim_EvalStop();
				// Current inertia is read so that the y and z components pass through unchanged
				// and only x takes nv.
				double x1=0; vc22_n.body_GetInertia(id,out x1,out y1,out z1);
				vc22_n.body_SetInertia(ma,nv,y1,z1);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Data"),Lang.vc22_c("inertiay","inertia-y [kgm^2]","Data"),Utils.vc22_n(10.0,20000.0,10)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double inertiay
		{
			get
			{
				double y=0, x=0, z=0;
				vc22_n.body_GetInertia(ma,out x,out y,out z);
				return y;
			}
			// Same steps as inertiax, with the new value in the y component and x and z kept.
			set
			{
				if(!document.vl && !Forms.vc22_w.a().t())
					return;
				double nv=Utils.vc22_h.b(value,0.00001,1.0e12);
				if(inertiay==nv) return;
				gg();
				vc22_ac.a();
				bj();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new ha(this));
				double x1=0, z1=0;
				vc22_n.sim_EvalStop();
				double y1=0; vc22_n.body_GetInertia(id,out x1,out y1,out z1);
				vc22_n.body_SetInertia(ma,x1,nv,z1);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Data"),Lang.vc22_c("inertiaz","inertia-z [kgm^2]","Data"),Utils.vc22_n(10.0,20000.0,10)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double inertiaz
		{
			get
			{
				double z=0, x=0, y=0;
				vc22_n.body_GetInertia(ma,out x,out y,out z);
				return z;
			}
			// Same steps as inertiax, with the new value in the z component and x and y kept.
			set
			{
				if(!document.vl && !Forms.vc22_w.a().t())
					return;
				double nv=Utils.vc22_h.b(value,0.00001,1.0e12);
				if(inertiaz==nv) return;
				gg();
				vc22_ac.a();
				bj();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new ha(this));
				double x1=0, y1=0;
				vc22_n.sim_EvalStop();
				double z1=0; vc22_n.body_GetInertia(id,out x1,out y1,out z1);
				vc22_n.body_SetInertia(ma,x1,y1,nv);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Data"),Lang.vc22_c("inertiatotalx","total inertia-x [kgm^2]","Data")]
		[MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double inertiaTotalx
		{
			// Read-only total inertia from body_GetInertiaTotal; the x, y and z properties each
			// return one component of the same call.
			get
			{
				double x=0, y=0, z=0;
				vc22_n.body_GetInertiaTotal(ma,out x,out y,out z);
				return x;
			}
		}
		[Category("Data"),Lang.vc22_c("inertiatotaly","total inertia-y [kgm^2]","Data")]
		[MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double inertiaTotaly
		{
			get
			{
				double y=0, x=0, z=0;
				vc22_n.body_GetInertiaTotal(ma,out x,out y,out z);
				return y;
			}
		}
		[Category("Data"),Lang.vc22_c("inertiatotalz","total inertia-z [kgm^2]","Data")]
		[MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double inertiaTotalz
		{
			get
			{
				double z=0, x=0, y=0;
				vc22_n.body_GetInertiaTotal(ma,out x,out y,out z);
				return z;
			}
		}
		[Category("Dynamics"),Lang.vc22_c("v0","v (t=0s) [km/h]","Dynamics"),Utils.vc22_n(0.0,250.0,1)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double v0
		{
			// The native velocity magnitude goes through Utils.vc22_h.e before it is returned. The
			// setter applies vc22_h.d to the bounded value before storing it, so the two
			// conversions have to stay inverses of each other.
			get
			{
				double v=0;
				vc22_n.body_GetInitialLinearVelocitySize(ma,out v);
				return Utils.vc22_h.e(v);
			}
			// Unlike the data setters, there is no confirmation guard and no ha record; bj's
			// snapshot of initial pose and velocities is the undo state. g(false) calls
			// a(this,false) instead of f8's a(this,true), and body_ToPlane is not called.
			set
			{
				double nv=Utils.vc22_h.b(value,0.0,250);
				if(v0==nv) return;
				gg();
				vc22_ac.a();
				bj();
				vc22_n.sim_EvalStop();
				vc22_n.body_SetInitialLinearVelocitySize(ma,Utils.vc22_h.d(nv));
				g(false);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("vni0","vni (t=0s) [deg]","Dynamics"),Utils.vc22_n(-180,180,1)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double vni0
		{
			// The velocity direction is stored as a horizontal and a vertical angle. vni0 shows
			// the horizontal one through vc22_h.g, and the setter converts back with vc22_h.f.
			get
			{
				double vniHorz=0, vniVert=0;
				vc22_n.body_GetInitialLinearVelocityAngle(ma,out vniHorz,out vniVert);
				return Utils.vc22_h.g(vniHorz);
			}
			set
			{
				double nv=Utils.vc22_h.b(value,-180,180);
				if(vni0==nv) return;
				gg();
				vc22_ac.a();
				bj();
				double vniVert=0;
				vc22_n.sim_EvalStop();
				// Both angles are read so that the vertical angle is written back unchanged and
				// only the horizontal one takes the converted nv.
				double vniHorz=0; vc22_n.body_GetInitialLinearVelocityAngle(ma,out vniHorz,out vniVert);
				vc22_n.body_SetInitialLinearVelocityAngle(ma,Utils.vc22_h.f(nv),vniVert);
				g(false);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("vnz0","vnz (t=0s) [deg]","Dynamics"),Utils.vc22_n(-90,90,1)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double vnz0
		{
			// Vertical counterpart of vni0, bounded to -90 and 90 instead of -180 and 180.
			get
			{
				double vniVert=0, vniHorz=0;
				vc22_n.body_GetInitialLinearVelocityAngle(ma,out vniHorz,out vniVert);
				return Utils.vc22_h.g(vniVert);
			}
			set
			{
				double nv=Utils.vc22_h.b(value,-90,90);
				if(vnz0==nv) return;
				gg();
				vc22_ac.a();
				bj();
				double vniHorz=0;
				vc22_n.sim_EvalStop();
				// Both angles are read so that the horizontal angle is kept and only the vertical
				// one takes the converted nv.
				double vniVert=0; vc22_n.body_GetInitialLinearVelocityAngle(ma,out vniHorz,out vniVert);
				vc22_n.body_SetInitialLinearVelocityAngle(ma,vniHorz,Utils.vc22_h.f(nv));
				g(false);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("omega0x","omega-x (t=0s) [rad/s]","Dynamics"),Utils.vc22_n(-10.0,10.0)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double omega0x
		{
			// Initial angular velocity components are returned and stored as given, with no unit
			// conversion. The setters bound them with vc22_h.b to -10 and 10.
			get
			{
				double x=0, y=0, z=0;
				vc22_n.body_GetInitialAngularVelocity(ma,out x,out y,out z);
				return x;
			}
			set
			{
				double nv=Utils.vc22_h.b(value,-10,10);
				if(omega0x==nv) return;
				gg();
				vc22_ac.a();
				bj();
				double y1=0, z1=0;
				vc22_n.sim_EvalStop();
				// The current vector is read so that y and z are kept and only x takes nv. Like
				// v0, no body_ToPlane call follows; g(false) is used.
				double x1=0; vc22_n.body_GetInitialAngularVelocity(ma,out x1,out y1,out z1);
				vc22_n.body_SetInitialAngularVelocity(ma,nv,y1,z1);
				g(false);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("omega0y","omega-y (t=0s) [rad/s]","Dynamics"),Utils.vc22_n(-10.0,10.0)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double omega0y
		{
			get
			{
				double y=0, x=0, z=0;
				vc22_n.body_GetInitialAngularVelocity(ma,out x,out y,out z);
				return y;
			}
			set
			{
				double nv=Utils.vc22_h.b(value,-10,10);
				if(omega0y==nv) return;
				gg();
				vc22_ac.a();
				bj();
				double x1=0, z1=0;
				vc22_n.sim_EvalStop();
				// Keeps x and z and writes nv as the y component.
				double y1=0; vc22_n.body_GetInitialAngularVelocity(ma,out x1,out y1,out z1);
				vc22_n.body_SetInitialAngularVelocity(ma,x1,nv,z1);
				g(false);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("omega0z","omega-z (t=0s) [rad/s]","Dynamics"),Utils.vc22_n(-10.0,10.0)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double omega0z
		{
			get
			{
				double z=0, x=0, y=0;
				vc22_n.body_GetInitialAngularVelocity(ma,out x,out y,out z);
				return z;
			}
			set
			{
				double nv=Utils.vc22_h.b(value,-10,10);
				if(omega0z==nv) return;
				gg();
				vc22_ac.a();
				bj();
				double x1=0, y1=0;
				vc22_n.sim_EvalStop();
				// Keeps x and y and writes nv as the z component.
				double z1=0; vc22_n.body_GetInitialAngularVelocity(ma,out x1,out y1,out z1);
				vc22_n.body_SetInitialAngularVelocity(ma,x1,y1,nv);
				g(false);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("x0","x (t=0s) [m]","Dynamics"),Utils.vc22_n(-10.0,10.0,0.01,false)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double x0
		{
			// Shown positions are relative to document.vbm_x. With vbm_x = 5 and a native x of 12
			// this returns 7; setting 3 stores 3 + 5 = 8.
			get
			{
				double x=0, y=0, z=0;
				vc22_n.body_GetInitialPosition(ma,out x,out y,out z);
				return x-document.vbm_x;
			}
			set
			{
				// No bounding is applied to the value. The raw input is compared with the current
				// relative value, and the offset is added back before the native write.
				if(x0==value) return;
				gg();
				vc22_ac.a();
				bj();
				double y1=0, z1=0;
				vc22_n.sim_EvalStop();
				double x1=0; vc22_n.body_GetInitialPosition(ma,out x1,out y1,out z1);
				vc22_n.body_SetInitialPosition(ma,value+document.vbm_x,y1,z1);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("y0","y (t=0s) [m]","Dynamics"),Utils.vc22_n(-10.0,10.0,0.01,false)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double y0
		{
			get
			{
				double y=0, x=0, z=0;
				vc22_n.body_GetInitialPosition(ma,out x,out y,out z);
				return y-document.vbm_y;
			}
			set
			{
				// Same steps as x0 for y, with document.vbm_y as the offset.
				if(y0==value) return;
				gg();
				vc22_ac.a();
				bj();
				double y1=0, z1=0;
				vc22_n.sim_EvalStop();
				double x1=0; vc22_n.body_GetInitialPosition(ma,out x1,out y1,out z1);
				vc22_n.body_SetInitialPosition(ma,x1,value+document.vbm_y,z1);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("z0","z (t=0s) [m]","Dynamics"),Utils.vc22_n(-10.0,10.0,0.01,false)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double z0
		{
			get
			{
				double z=0, x=0, y=0;
				vc22_n.body_GetInitialPosition(ma,out x,out y,out z);
				return z-document.vbm_z;
			}
			set
			{
				// Same steps as x0 and y0 for z, with one difference: the write is followed by
				// g(false), not by body_ToPlane and f8.
				if(z0==value) return;
				gg();
				vc22_ac.a();
				bj();
				double y1=0, z1=0;
				vc22_n.sim_EvalStop();
				double x1=0; vc22_n.body_GetInitialPosition(ma,out x1,out y1,out z1);
				vc22_n.body_SetInitialPosition(ma,x1,y1,value+document.vbm_z);
				g(false);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("phi0","phi (t=0s) [deg]","Dynamics"),Utils.vc22_n(-180,180,1)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double phi0
		{
			get
			{
				// Rotation comes back as roll, pitch and phi in that order, and phi0 is the third
				// value shown through vc22_h.g.
				double phi=0, roll=0, pitch=0;
				vc22_n.body_GetInitialRotation(ma,out roll,out pitch,out phi);
				return Utils.vc22_h.g(phi);
			}
			set
			{
				double nv=Utils.vc22_h.b(value,-180,180);
				if(phi0==nv) return;
				gg();
				vc22_ac.a();
				bj();
				vc22_n.sim_EvalStop();
				// Roll and pitch are passed as 0, so setting phi0 also resets both of them to
				// zero. After that, body_ToPlane and f8 run as in the size setters.
				vc22_n.body_SetInitialRotation(ma,0,0,Utils.vc22_h.f(nv),0);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("roll0","roll (t=0s) [deg]","Dynamics"),Utils.vc22_n(-180,180,1)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double roll0
		{
			get
			{
				double roll=0, y=0, z=0;
				vc22_n.body_GetInitialRotation(ma,out roll,out y,out z);
				return Utils.vc22_h.g(roll);
			}
			set
			{
				double nv=Utils.vc22_h.b(value,-180,180);
				if(roll0==nv) return;
				gg();
				vc22_ac.a();
				bj();
				double y1=0, z1=0;
				vc22_n.sim_EvalStop();
				// The current rotation is read so that pitch and phi are kept and only roll takes
				// the converted nv. No body_ToPlane call follows.
				double x1=0; vc22_n.body_GetInitialRotation(ma,out x1,out y1,out z1);
				vc22_n.body_SetInitialRotation(ma,Utils.vc22_h.f(nv),y1,z1,0);
				g(false);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Dynamics"),Lang.vc22_c("pitch0","pitch (t=0s) [deg]","Dynamics"),Utils.vc22_n(-180,180,1)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double pitch0
		{
			get
			{
				double pitch=0, x=0, z=0;
				vc22_n.body_GetInitialRotation(ma,out x,out pitch,out z);
				return Utils.vc22_h.g(pitch);
			}
			set
			{
				double nv=Utils.vc22_h.b(value,-180,180);
				if(pitch0==nv) return;
				gg();
				vc22_ac.a();
				bj();
				double x1=0, z1=0;
				vc22_n.sim_EvalStop();
				// Keeps roll and phi and writes the converted nv as pitch, followed by g(false) as
				// for roll0.
				double y1=0; vc22_n.body_GetInitialRotation(ma,out x1,out y1,out z1);
				vc22_n.body_SetInitialRotation(ma,x1,Utils.vc22_h.f(nv),z1,0);
				g(false);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Contact"),Lang.vc22_c("staticfriction","friction - ground","Contact"),Utils.vc22_n(0.001,5)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double staticFriction
		{
			get
			{
				double v=0.5;
				vc22_n.body_GetStaticFriction(ma,out v);
				return v;
			}
			set
			{
				// Same confirmation rule as the inertia setters: it is checked only when
				// document.vl is false.
				if(!document.vl && !Forms.vc22_w.a().t())
					return;
				double v=Utils.vc22_h.b(value,0.001,20);
				if(staticFriction==v) return;
				gg();
				vc22_ac.a();
				// hf captures both static friction and static restitution, so the same record type
				// serves this setter and staticRestitution, and an undo restores both values
				// together.
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hf(this));
				vc22_n.sim_EvalStop();
				vc22_n.body_SetStaticFriction(ma,v);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Contact"),Lang.vc22_c("staticrestitution","restitution - ground","Contact"),Utils.vc22_n(0,1)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double staticRestitution
		{
			get
			{
				double v=0.05;
				vc22_n.body_GetStaticRestitution(ma,out v);
				return v;
			}
			set
			{
				if(!document.vl && !Forms.vc22_w.a().t())
					return;
				// Restitution is bounded to 0 and 1 and then follows the same steps as
				// staticFriction, including an hf record of both values.
				double v=Utils.vc22_h.b(value,0,1);
				if(staticRestitution==v) return;
				gg();
				vc22_ac.a();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hf(this));
				vc22_n.sim_EvalStop();
				vc22_n.body_SetStaticRestitution(ma,v);
				gj();
				vc22_w.a(0,ma);
			}
		}
		[Category("Misc"),Lang.vc22_c("adhesion","adhesion","Misc"),Utils.vc22_n(0.01,5)]
		[Editor(typeof(Utils.vc22_s),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual double adhesion
		{
			get
			{
				double v=0.78;
				vc22_n.body_GetAdhesion(ma,out v);
				return v;
			}
			set
			{
				// There is no confirmation guard here. hh stores only the adhesion value, and
				// evaluation is stopped before the native write.
				double v=Utils.vc22_h.b(value,0.01,20);
				if(adhesion==v) return;
				gg();
				vc22_ac.a();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hh(this));
				vc22_n.sim_EvalStop();
				vc22_n.body_SetAdhesion(ma,v);
				gj();
				vc22_w.a(0,ma);
			}
		}

		//
		[XmlIgnore][Browsable(false)]
		public override int priority { get { return ma; } }

		//
		[XmlIgnore][Browsable(false)]
		public override vc22_c container
		{
			get { return ld; }
			// Moving the body between containers: the old container is detached first, then the
			// new one is attached, and gd and vc22_w.a run once at the end. The third argument to
			// vc22_w.a is false during an undo or redo.
			set
			{
				if(ld==value) return;
				gn();
				vc22_n.sim_EvalStop();

				if(ld!=null)
				{
					// On the old container the body is reset to key 0. The old container's o, aa,
					// b and u methods and themeGlobal.f then get the same five handlers h, i, a, k
					// and j that the attach branch passes to s, w, a, i and g. After that the body
					// is disabled and taken out of the list.
					vc22_n.sim_ResetBody(ma,0);
					ld.o(new EventHandler(h));
					ld.aa(new EventHandler(i));
					ld.b(new Utils.vc22_x.ko(a));
					ld.u(new EventHandler(k));
					vc22_i.themeGlobal.f(new EventHandler(j));
					vc22_n.body_Disable(ma);
					ld.dynaObjects.Remove(this);
				}
				if((ld = value)!=null)
				{
					// Finds the first body whose priority is greater than this one's and inserts
					// before it. With priorities 1, 3, 7 and this body at 5, index stops at 2 and
					// the list becomes 1, 3, 5, 7; equal priorities end up before the new body.
					int index=0;
					foreach(vc22_b body in ld.dynaObjects)
					{
						if(body.priority>priority)
							break;
						index++;
					}
					// The body is enabled before it joins the list and its handlers are
					// registered, and sim_ResetBody to key 0 comes last, once the body is part of
					// the new container.
					vc22_n.body_Enable(ma);
					ld.dynaObjects.Insert(index,this);
					ld.s(new EventHandler(h));
					ld.w(new EventHandler(i));
					ld.a(new Utils.vc22_x.ko(a));
					ld.i(new EventHandler(k));
					vc22_i.themeGlobal.g(new EventHandler(j));
					vc22_n.sim_ResetBody(ma,0);
				}
				gd();
				vc22_w.a(0,ma,!UndoRedo.vc22_a.holdGlobal.undoing && !UndoRedo.vc22_a.holdGlobal.redoing,-1);
			}
		}

		//
		[XmlIgnore][Browsable(false)]
		public override bool selected
		{
			// Selection lives in the native simulation; only a native result of 1 counts as
			// selected.
			get { return vc22_n.body_IsSelected(ma)==1; }
			set
			{
				// gi and gl run before the change and gl and gh after it, so gl runs once on each
				// side of the native select or deselect call. The gt undo record is taken in
				// between, before the state flips.
				if(selected==value) return;
				gi();
				gl();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new gt(this));
				if(value) vc22_n.body_Select(ma);
				else vc22_n.body_Deselect(ma);
				gl();
				gh();
			}
		}

		//
		[XmlIgnore][Browsable(false)]
		public override RectangleF frame { get { return RectangleF.Empty; } set {} }

		//
		[XmlIgnore][Browsable(false)]
		public override int numHandles { get { return 0; } }

		[Category("Misc"),Lang.vc22_c("color","color","Misc")]
		[MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public virtual Color color
		{
			get
			{
				// Color channels are stored natively as doubles from 0 to 1 and scaled by 255 with
				// truncation here; a red value of 0.5 becomes (int)127.5 = 127.
				double r=0, g=0, b=0, a=0;
				vc22_n.body_GetColor(ma,out r,out g,out b,out a);
				return Color.FromArgb((int)(a*255),(int)(r*255),(int)(g*255),(int)(b*255));
			}
			set
			{
				if(color==value) return;
				gg();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new gz(this));
				// Each channel is divided by 255.0, so 255 is written as 1.0 and 0 as 0.0. gz is
				// built beforehand and captures the previous color through the getter.
				vc22_n.body_SetColor(ma,value.R/255.0,value.G/255.0,value.B/255.0,value.A/255.0);
				gl();
				gj();
			}
		}
		[Category("Misc"),Lang.vc22_c("aligntoplane","align to plane","Misc")]
		[Editor(typeof(Utils.vc22_o),typeof(UITypeEditor)),MergableProperty(true)]
		[XmlIgnore][Browsable(true)]
		public bool alignToPlane
		{
			get
			{
				int v=0;
				// The native flag is an int, where any nonzero value counts as true; the setter
				// writes 1 or 0.
				vc22_n.body_GetToPlane(ma,out v);
				return v!=0;
			}
			set
			{
				if(alignToPlane==value) return;
				gg();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hi(this));
				vc22_n.body_SetToPlane(ma,value?1:0);
				gj();
			}
		}
		#endregion

		//
		public virtual gu g(int key)
		{
			// Keys below the limit refer to kinematic sequences; the limit is 1 when the body has
			// kinematics and 0 otherwise. Without kinematics only negative keys pass, and with
			// kinematics a key of 0 passes too. Keys at or above the limit give null.
			if(key<(hasKinematics?1:0))
			{
				int seqId=-1;
				vc22_n.kinematicseq_GetIdFromKey(ma,key,out seqId);
				// A negative key always yields a gv, even when no sequence id was found. Key 0
				// yields one only if kinematicseq_GetIdFromKey reported an id of 0 or more. The gv
				// gets the simulation time of that key.
				if(key<0 || seqId>-1)
					return new gv(this,seqId,vc22_n.sim_TimeFromKey(key));
			}
			return null;
		}

		//
		[XmlIgnore][Browsable(false)]
		public virtual object[] sequences { get { return null; } }
		[XmlIgnore][Browsable(false)]
		public virtual object[] kinematicSequences
		{
			// Builds new gv wrappers on each call, one per native index from 0 to count - 1, all
			// with time 0.0. Callers get fresh instances each time. An exception is written to the
			// error stream and gives null instead of a partial array.
			get
			{
				try
				{
					ArrayList list = new ArrayList();
					int count = 0;
					vc22_n.kinematicseq_GetCount(ma,out count);
					for(int i=0; i<count; i++)
						list.Add(new gv(this,i,0.0));
					return list.ToArray();
				}
				catch(Exception e) { Console.Error.WriteLine(e); }
				return null;
			}
		}
		[XmlIgnore][Browsable(false)]
		public virtual bool hasKinematics
			{ get { int count=0; vc22_n.kinematicseq_GetCount(ma,out count); return count>0; } }
		public virtual int f9()
		{
			// Initializes kinematics only for a body whose native count is exactly 0 and returns
			// kinematicseq_Init's result; any other count returns -1 and changes nothing.
			int count=-1;
			vc22_n.kinematicseq_GetCount(ma,out count);
			if(count!=0) return -1;
			return vc22_n.kinematicseq_Init(ma);
		}

		//
		public override string ap(double posX, double posY, int key, bool suppress)
		{
			// Returns hover text. When suppressed it returns null. A hit key past the kinematic
			// keys (greater than sim_GetNumKeysKinematics() - 1) gives the body's state at that
			// key's time. Any other key, or an exception, falls through to the base class's a with
			// the same arguments.
			if(suppress) return null;
			try
			{
				if(document.hitKey>vc22_n.sim_GetNumKeysKinematics()-1)
				{
					double time=vc22_n.sim_TimeFromKey(document.hitKey);
					double distance=0;
					double x=0;
					double y=0;
					double phi=0;
					double vel=0;
					double vni=0;
					double omega=0;
					// All values come from one body_GetInfo call at the key's time. The positions
					// are shifted by document.vbm_x and vbm_y as in x0 and y0, angles go through
					// vc22_h.g, velocity through vc22_h.e, and omega is shown as stored, each with
					// two decimals.
					vc22_n.body_GetInfo(id,time,out distance,out x,out y,out phi,out vel,out vni,out omega);
					return
						string.Format(Lang.vc22_b.a().c("dynainfo",
						"{0}: {1}\n--------------------\n"+
						"time: {2} [s] / distance: {3} [m]\n"+
						"x: {4} [m] / y: {5} [m] / phi: {6} [deg]\n"+
						"v: {7} [km/h] / vni: {8} [deg] / omega: {9} [rad/s]"),
						this.number,this.name,
						time.ToString("f2"),
						distance.ToString("f2"),(x-document.vbm_x).ToString("f2"),
						(y-document.vbm_y).ToString("f2"),
						Utils.vc22_h.g(phi).ToString("f2"),
						Utils.vc22_h.e(vel).ToString("f2"),
						Utils.vc22_h.g(vni).ToString("f2"),
						omega.ToString("f2"));
				}
			}
			catch(Exception) {}
			return base.a(posX,posY,key,suppress);
		}

		//
		public virtual int a(double posX, double posY, int key, out int rank)
		{
			// rank is set to 0 before vc22_w.a, which tests this body alone (by ma) at the point
			// and key and returns the key it found, together with a rank.
			rank = 0;
			return vc22_w.a(posX,posY,key,ma,out rank);
		}
		public static int a(double posX, double posY, int key, IList bodies, out vc22_b hit)
		{
			// bestKey starts at the last kinematic key, N - 1, where N is
			// sim_GetNumKeysKinematics(). Any key above N - 1 counts as a simulation hit. With an
			// empty list the method returns N - 1 and hit stays null.
			int bestKey = vc22_n.sim_GetNumKeysKinematics()-1;
			int bestRank = 0;
			int rank = 0;
			hit = null;
			// Two passes: pass 0 tests only selected bodies, and pass 1 tests every body,
			// including the selected ones again. The loop stops after the first pass that produced
			// a hit, so selected bodies win whenever any of them is hit. Each item has to be a
			// vc22_t, since foreach casts it.
			for(int i=0; i<2; i++)
			{
				foreach(vc22_t mydyna in bodies)
				{
					if(!(i==0 && !mydyna.selected))
					{
						int hitKey = mydyna.a(posX,posY,key,out rank);
						// Until a simulation hit exists, bestKey takes each body's result, so if
						// nothing is hit the returned key is the last body's result. Example with
						// N = 10 and key 25: A returns 30 with rank 1 and becomes the hit. B then
						// returns 22 with rank 1; the ranks are equal and |22 - 25| = 3 is less
						// than |30 - 25| = 5, so B replaces A and 22 is returned.
						if(bestKey<vc22_n.sim_GetNumKeysKinematics())
						{
							if((bestKey=hitKey)>vc22_n.sim_GetNumKeysKinematics()-1)
							{
								bestRank = rank;
								hit = mydyna;
							}
						}
						else
						{
							if(hitKey>vc22_n.sim_GetNumKeysKinematics()-1)
							{
								if(bestRank<rank || (bestRank==rank && Math.Abs(bestKey-key)>Math.Abs(hitKey-key)))
								{
									bestKey		= hitKey;
									bestRank	= rank;
									hit			= mydyna;
								}
							}
						}
					}
				}
				if(hit!=null)
					break;
			}
			return bestKey;
		}

		//
		public override Cursor b(int handle)
		{
			// Handle 0 moves the initial position and handle 1 rotates it. Handles 2k and 2k + 1
			// belong to sequence k - 1: even handles move and odd handles rotate. Handle 2 gives
			// cursorMoveNeg and handle 3 gives cursorRotateNeg, both for sequence 0.
			if(handle==1) return vc22_b.cursorRotate;
			if(handle>1) return (handle%2!=0)?vc22_b.cursorRotateNeg:vc22_b.cursorMoveNeg;
			return vc22_b.cursorMove;
		}
		public override bool e(int handle)
		{
			return false;
		}
		public override int a(double posX, double posY)
		{
			// Asks vc22_w which handle of this body lies at the point; the handle numbering is the
			// one used by b(int), c and the a overloads.
			return vc22_w.i(posX,posY,id);
		}
		public override void ak(int handle, out double phi, out double pitch, out double x, out double y)
		{
			// For handles above 1 the position and rotation come from sequence handle/2 - 1 using
			// rotation slot 1. Handles 0 and 1 both report the initial pose. Roll is read but
			// thrown away in both cases.
			if(handle>1)
			{
				vc22_n.kinematicseq_GetPosition(id,handle/2-1,out x,out y);
				vc22_n.kinematicseq_GetRotation(id,handle/2-1,1,out _,out pitch,out phi);
			}
			else
			{
				double z=0.0;
				vc22_n.body_GetInitialPosition(id,out x,out y,out z);
				vc22_n.body_GetInitialRotation(id,out _,out pitch,out phi);
			}
		}
		public override void a(int handle,
								double angle, double arg2, double arg3, double arg4,
								bool relative, bool flag)
		{
			// Rotation is read from sequence slot 1 for handles above 1 and from the initial
			// rotation otherwise. The new phi is phi + angle when relative and angle itself when
			// not: phi 0.5 with angle 0.1 gives 0.6 relative and 0.1 absolute. Nothing is written
			// when it equals the current phi.
			double roll,pitch,phi;
			if(handle>1)
				vc22_n.kinematicseq_GetRotation(id,handle/2-1,1,out roll,out pitch,out phi);
			else
				vc22_n.body_GetInitialRotation(id,out roll,out pitch,out phi);
			if(phi!=(relative?phi+angle:angle))
			{
				if(handle>1)
				{
					// On a sequence handle the change is wrapped in fv/fy, and a gx snapshot of
					// that sequence's values is taken before kinematicseq_SetRotation. Roll and
					// pitch are written back as they were read.
					fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gv.gx(new gv(this,handle/2-1,0)));
					vc22_n.kinematicseq_SetRotation(id,handle/2-1,1,roll,pitch,relative?phi+angle:angle,flag?1:0);
					vc22_w.a(id);
					fy();
				}
				else
				{
					// On handle 0 or 1 the initial rotation goes through the same steps as phi0,
					// with bj for undo, but roll and pitch are kept instead of being zeroed, and
					// the flag argument reaches the native call.
					gg();
					vc22_ac.a();
					bj();
					vc22_n.sim_EvalStop();
					vc22_n.body_SetInitialRotation(id,roll,pitch,relative?phi+angle:angle,flag?1:0);
					vc22_n.body_ToPlane(id);
					f8();
					vc22_w.a(0,id);
					gj();
				}
			}
		}
		public override PointF c(int handle)
		{
			double x=0;
			double y=0;
			// Handles above 1 report sequence handle/2 - 1's position. Handles 0 and 1 both report
			// the initial position with z dropped; the values are narrowed to float.
			if(handle>1)
				vc22_n.kinematicseq_GetPosition(id,handle/2-1,out x,out y);
			else
			{
				double z=0.0;
				vc22_n.body_GetInitialPosition(id,out x,out y,out z);
			}
			return new PointF((float)x,(float)y);
		}
		public override void a(int handle, PointF point, bool flag)
		{
			// Handle 0 moves the initial position and keeps z as it was; body_ToPlane then runs,
			// as in x0. Handle 1 and odd handles above 1 are ignored here, since they are rotation
			// handles.
			if(handle==0)
			{
				double x,y,z;
				vc22_n.body_GetInitialPosition(id,out x,out y,out z);
				if(x!=point.X || y!=point.Y)
				{
					gg();
					vc22_ac.a();
					bj();
					vc22_n.sim_EvalStop();
					vc22_n.body_SetInitialPosition(id,point.X,point.Y,z);
					vc22_n.body_ToPlane(id);
					f8();
					vc22_w.a(0,id);
					gj();
				}
			}
			if(handle>1 && handle%2==0)
			{
				// Compares against c(handle) as float values, so a point that equals the current
				// position after narrowing causes no write and no undo record.
				if(c(handle)==point) return;
				// Here the gx snapshot is taken before fv, while the rotation path in a(int,
				// double...) calls fv first.
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new gv.gx(new gv(this,handle/2-1,0)));
				fv();
				vc22_n.kinematicseq_SetPosition(id,handle/2-1,point.X,point.Y);
				vc22_w.a(id);
				double t=0;
				// After the move, the sequence's native time is turned back into a key, and both
				// document.hitKey and document.selectedKey are set to it so that both follow the
				// moved sequence.
				vc22_n.kinematicseq_GetTime(id,handle/2-1,out t);
				document.hitKey = document.selectedKey = vc22_n.sim_KeyFromTime(t);
				fy();
			}
		}
		#region Operations
		/// <summary>
		/// Adds an hb record of the initial position, rotation and linear and angular velocity (and
		/// trailer angle for a vc22_r), but only while holding is set. Setters call it before their
		/// native write.
		/// </summary>
		public virtual void bj()
		{
			if(UndoRedo.vc22_a.holdGlobal.holding)
				UndoRedo.vc22_a.holdGlobal.a(new hb(this));
		}
		/// <summary>
		/// f8, g(bool) and a(vc22_t) all end in a(vc22_t, bool), which does nothing in this class.
		/// The update flag is true from f8 and false from the velocity, angular-velocity, z0, roll0
		/// and pitch0 setters.
		/// </summary>
		public virtual void f8()
			{ a(this,true); }
		public virtual void g(bool update)
			{ a(this,update); }
		public virtual void a(vc22_t body)
			{ a(body,true); }
		public virtual void a(vc22_t body, bool update) {}
		#endregion

		#region Handler
		/// <summary>
		/// Handlers registered with the container and the theme in the container setter. All are
		/// empty here and virtual, so registration and removal stay in one place while a derived
		/// type supplies the behavior.
		/// </summary>
		protected virtual void j(object sender, EventArgs args) {}
		protected virtual void h(object sender, EventArgs args) {}
		protected virtual void i(object sender, EventArgs args) {}
		protected virtual void a(object sender, Utils.vc22_x args) {}
		protected virtual void k(object sender, EventArgs args) {}
		#endregion

		//
		protected override object aq(Forms.vc22_q form, PointF point)
		{
			try
			{
				// me is set from the document's selected key through g(int), and may be null. The
				// second form.a call passes the inverse of isFirst only when a sequence exists.
				form.a(me = g(document.selectedKey));
				if(me!=null) form.a(!me.isFirst);
				// The remove-shape button is added only while a 2D shape is set, and its Click is
				// wired to b(object, EventArgs).
				if(shapePath2d!=null)
				{
					Forms.vc22_a btn=form.a(Lang.vc22_b.a().a("delshape","remove shape"),null,"");
					if(btn!=null) btn.Click+=new EventHandler(b);
				}
				if(me is gv)
				{
					// Only a gv gets the sequence fields. Each form.a call names one property of
					// me together with minimum, maximum, step, label and unit, and the z range is
					// centered on the current z, e.g. 3 gives -7 to 13.
					double z=(me as gv).z;
					// The last argument depends on the sequence type: a time sequence passes -1
					// for deltaT and 1 for deltaS, and a distance sequence passes the reverse.
					form.a(me,"deltaT",0,30,0.01,Lang.vc22_b.a().a("time","time"),Lang.vc22_b.a().a("sec","s"),me.isTimeSequence?-1:1);
					form.a(me,"deltaS",0,200,1,Lang.vc22_b.a().a("distance","distance"),Lang.vc22_b.a().a("metre","m"),me.isTimeSequence?1:-1);
					form.a(me,"brakeLag",0,5,0.01,Lang.vc22_b.a().a("brakelag","brake lag"),Lang.vc22_b.a().a("sec","s"));
					form.a(me,"aDecel",-15,15,0.01,Lang.vc22_b.a().a("acceleration","acceleration"),Lang.vc22_b.a().a("m/s2","m/s2"));
					form.a(me,"minVel",0,250,1,Lang.vc22_b.a().a("minvel","min. velocity"),Lang.vc22_b.a().a("km/h","km/h"));
					form.a(me,"maxVel",0,250,1,Lang.vc22_b.a().a("maxvel","max. velocity"),Lang.vc22_b.a().a("km/h","km/h"));
					form.a(me,"radius",-1000,1000,0.1,Lang.vc22_b.a().a("radius","radius"),Lang.vc22_b.a().a("metre","m"));
					form.a(me,"phi",-180,180,1,Lang.vc22_b.a().a("phi","phi"),Lang.vc22_b.a().a("deg","deg"));
					form.a(me,"roll",-180,180,1,Lang.vc22_b.a().a("roll","roll angle"),Lang.vc22_b.a().a("deg","deg"));
					form.a(me,"pitch",-90,90,1,Lang.vc22_b.a().a("pitch","pitch angle"),Lang.vc22_b.a().a("deg","deg"));
					form.a(me,"z",z-10,z+10,0.1,Lang.vc22_b.a().a("zref","z"),Lang.vc22_b.a().a("metre","m"));
					// While holding, an attached sequence gets a gx snapshot of its current
					// values, and the document gets a vc22_c.jy record. An unattached sequence
					// gets no gx here, since c() records its own when it is added.
					if(UndoRedo.vc22_a.holdGlobal.holding)
					{
						if(me.isAttached)
							UndoRedo.vc22_a.holdGlobal.a(new gv.gx(me as gv));
						UndoRedo.vc22_a.holdGlobal.a(new vc22_c.jy(document));
					}
				}
				else vc22_ac.a();
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			// Errors while the form is being filled are written to the error stream, and form.g()
			// is still returned with whatever was added up to that point.
			return form.g();
		}
		protected override void b(object sender, Forms.vc22_i item)
		{
			// Adds the sequence chosen in the form if it is not yet attached. Unlike e, this calls
			// p() without a matching q(); al is the member that calls q() when holding is still
			// set. fv is raised here but no fy follows in this method.
			fv();
			try
			{
				gu seq=item.b() as gu;
				if(seq!=null && !seq.isAttached)
				{
					UndoRedo.vc22_a.holdGlobal.p();
					if(seq is gv)
					{
						// A gv is added through its own c(), which sets up undo records and then
						// refreshes with vc22_w.a(id) and vc22_w.c(). Any other gu stops
						// evaluation first and refreshes from the sequence's time.
						seq.c();
						vc22_w.a(id);
						vc22_w.c();
					}
					else
					{
						vc22_n.sim_EvalStop();
						seq.c();
						vc22_w.a(seq.t,id);
					}
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
		}
		protected override void al(object sender, Forms.vc22_i item)
		{
			try
			{
				gu seq=item.b() as gu;
				if(seq!=null)
				{
					// The refresh depends on the type: a gv refreshes by body id, and any other
					// sequence refreshes from its own time.
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.q();
					if(seq is gv)
						vc22_w.a(id);
					else
						vc22_w.a(seq.t,id);
				}
				// The hit and selected keys both move to the key of me's time; for an attached gv
				// that time is read natively, otherwise it falls back to the stored time.
				if(me!=null)
					document.hitKey = document.selectedKey =
						vc22_n.sim_KeyFromTime(me.t);
				if(seq is gv)
					vc22_w.c();
				document.de();
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			// fy is outside the try block, so subscribers of mf and gj run even when the refresh
			// above throws.
			fy();
		}
		protected override void e(object sender, EventArgs args)
		{
			fv();
			try
			{
				// Deletes an attached sequence. d is read before a() runs because a gv's t falls
				// back to its stored time once a() has set its index to -1. The p() and q() calls
				// bracket the removal, and both keys are reset to 0 afterwards.
				if(sender is gu && (sender as gu).isAttached)
				{
					double d=(sender as gu).t;
					UndoRedo.vc22_a.holdGlobal.p();
					if(!(sender is gv)) vc22_n.sim_EvalStop();
					(sender as gu).a();
					document.hitKey = document.selectedKey = 0;
					UndoRedo.vc22_a.holdGlobal.q();
					if(sender is gv)
					{
						vc22_w.a(id);
						vc22_w.c();
					}
					else vc22_w.a(d,id);
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			fy();
		}
		/// <summary>
		/// The base handler runs first, and then me is cleared so that a later al does not act on a
		/// sequence from a closed form.
		/// </summary>
		protected override void c(object sender, EventArgs args) { base.c(sender,args); me = null; }
		protected virtual void b(object sender, EventArgs args)
		{
			// Removes the 2D shape inside a p()/q() pair; the shapePath2d setter adds the hd
			// record while holding. The current form is then refreshed through e() if it is a
			// vc22_q.
			if(shapePath2d==null) return;
			UndoRedo.vc22_a.holdGlobal.p();
			shapePath2d = null;
			UndoRedo.vc22_a.holdGlobal.q();
			if(Forms.vc22_w.a().f() is Forms.vc22_q)
				(Forms.vc22_w.a().f() as Forms.vc22_q).e();
		}

		//
		[XmlType("Sequence")][TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
		public class gu
		{
			//
			protected vc22_t mg = null;
			[XmlIgnore][Browsable(false)]
			public vc22_t dynaObject { get { return mg; } }
			[XmlIgnore][Browsable(false)]
			public virtual int id { get { return -1; } }
			[XmlIgnore][Browsable(false)]
			public virtual bool isAttached { get { return false; } }
			[XmlIgnore][Browsable(false)]
			public virtual bool isFirst { get { return false; } }
			[XmlIgnore][Browsable(false)]
			public virtual bool isLast { get { return false; } }
			[XmlIgnore][Browsable(false)]
			public virtual double t { get { return mh; } }
			protected double mh = 0.0;
			[XmlIgnore][Browsable(false)]
			public virtual bool isTimeSequence { get { return true; } }
			[XmlIgnore][Browsable(false)]
			public virtual double deltaT
			{
				get { return 0.0; }
				set {}
			}
			[XmlIgnore][Browsable(false)]
			public virtual double deltaS
			{
				get { return 0.0; }
				set {}
			}
			[XmlIgnore][Browsable(false)]
			public virtual int imageIndex { get { return 0; } }

			//
			public gu() {}
			public gu(vc22_t body, double time) { mg=body; mh=time; }
			public virtual void c() {}
			public virtual void a() {}
			/// <summary>
			/// Shows the length with three decimals and a localized unit: a time sequence of 1.5
			/// reads "1.500" followed by the seconds unit, a distance sequence uses deltaS and the
			/// metre unit.
			/// </summary>
			public override string ToString()
			{ return isTimeSequence ?
						deltaT.ToString("f3")+" "+Lang.vc22_b.a().a("sec","s") :
						deltaS.ToString("f3")+" "+Lang.vc22_b.a().a("metre","m"); }
		}

		//
		[XmlType("KinematicSequence")][TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
		public class gv : gu
		{
			//
			protected int mi = -1;
			/// <summary>
			/// Sets the index for deserialization. When the index is at or past mj's current
			/// sequence count, a sequence is inserted there: with a count of 2, id 2 inserts a new
			/// sequence, while id 1 reuses the existing one. The other XML setters need mj and mi
			/// to be valid.
			/// </summary>
			[XmlAttribute("id")][Browsable(false)]
			public int XMLid
			{
				get { return id; }
				set
				{
					int count=0;
					vc22_n.kinematicseq_GetCount(mj,out count);
					if((mi=value)>=count)
						vc22_n.kinematicseq_Insert(mj,mi);
				}
			}
			[XmlIgnore][Browsable(false)]
			public override int id { get { return mi; } }
			[XmlIgnore][Browsable(false)]
			public override bool isAttached { get { return id>-1; } }
			[XmlIgnore][Browsable(false)]
			public override double t
			{
				// For an attached sequence the native time is returned when kinematicseq_GetTime
				// reports success (a nonzero result); otherwise, or when detached, the time passed
				// to the constructor is returned.
				get
				{
					if(id>-1)
					{
						double x=mh;
						if(vc22_n.kinematicseq_GetTime(mg.id,id,out x)!=0)
							return x;
					}
					return mh;
				}
			}
			[XmlIgnore][Browsable(false)]
			public override bool isTimeSequence
			{
				// An attached sequence reads its own time/distance flag. A detached one looks up
				// the sequence at its stored time and reads that one's flag. When neither exists,
				// ts stays 1 and the result is true.
				get
				{
					int ts=1;
					if(id>-1)
						vc22_n.kinematicseq_GetLength(mg.id,id,out ts,out _,out _);
					else
					{
						int key=-1;
						vc22_n.kinematicseq_GetIdFromTime(mg.id,mh,out key);
						if(key>-1)
							vc22_n.kinematicseq_GetLength(mg.id,key,out ts,out _,out _);
					}
					return ts!=0;
				}
			}
			[XmlAttribute("ts")][Browsable(false)]
			public bool XMLts
			{
				get
				{
					int ts=1;
					vc22_n.kinematicseq_GetLength(dynaObject.id,id,out ts,out _,out _);
					return ts!=0;
				}
				// Changes only the time/distance flag: dt and ds are read first and written back
				// unchanged. It works on mj and mi, not on the owner.
				set
				{
					double dt=0;
					double ds=0;
					int id=mj;
					int ki=mi;
					int ts=0;
					vc22_n.kinematicseq_GetLength(id,ki,out ts,out dt,out ds);
					vc22_n.kinematicseq_SetLength(id,ki,value?1:0,dt,ds);
				}
			}
			[XmlIgnore][Browsable(false)]
			public override double deltaT
			{
				get
				{
					double dt=0.0;
					if(id>-1)
					{
						int ts=0;
						double ds=0;
						vc22_n.kinematicseq_GetLength(mg.id,id,out ts,out dt,out ds);
					}
					return dt;
				}
				// Only an attached sequence can change. Negative values become 0 through Math.Max.
				// The write passes 1 as the flag, so setting deltaT also turns a distance sequence
				// into a time sequence; ds is kept.
				set
				{
					if(id<0) return;
					double nv=Math.Max(value,0);
					if(deltaT==nv) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					double ds=0;
					int bodyId=mg.id;
					int ki=id;
					int ts=0;
					double dt=0;
					vc22_n.kinematicseq_GetLength(bodyId,ki,out ts,out dt,out ds);
					vc22_n.kinematicseq_SetLength(mg.id,id,1,nv,ds);
					mg.fy();
				}
			}
			[XmlAttribute("dt")][Browsable(false)]
			public double XMLdt
			{
				get
				{
					double dt=0.0;
					vc22_n.kinematicseq_GetLength(dynaObject.id,id,out _,out dt,out _);
					return dt;
				}
				// Keeps the stored flag and distance and replaces only dt, so unlike the deltaT
				// setter it does not change the sequence's type.
				set
				{
					int ts=1;
					double ds=0;
					int id=mj;
					int ki=mi;
					double dt=0;
					vc22_n.kinematicseq_GetLength(id,ki,out ts,out dt,out ds);
					vc22_n.kinematicseq_SetLength(id,ki,ts,value,ds);
				}
			}
			[XmlIgnore][Browsable(false)]
			public override double deltaS
			{
				get
				{
					double ds=0.0;
					if(id>-1)
					{
						int ts=0;
						double dt=0;
						vc22_n.kinematicseq_GetLength(mg.id,id,out ts,out dt,out ds);
					}
					return ds;
				}
				// Bounded to 0 and 200. The write passes 0 as the flag, so setting deltaS turns
				// the sequence into a distance sequence while keeping dt.
				set
				{
					if(id<0) return;
					double nv=Utils.vc22_h.b(value,0,200);
					if(deltaS==nv) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					double dt=0;
					int bodyId=mg.id;
					int ki=id;
					int ts=0;
					double ds=0;
					vc22_n.kinematicseq_GetLength(bodyId,ki,out ts,out dt,out ds);
					vc22_n.kinematicseq_SetLength(mg.id,id,0,dt,nv);
					mg.fy();
				}
			}
			[XmlAttribute("ds")][Browsable(false)]
			public double XMLds
			{
				get
				{
					double ds=0.0;
					int id=this.dynaObject.id;
					int ki=this.id;
					int ts=0;
					double dt=0;
					vc22_n.kinematicseq_GetLength(id,ki,out ts,out dt,out ds);
					return ds;
				}
				// Keeps the stored flag and dt and replaces only ds, by the same read-then-write
				// pattern as XMLdt.
				set
				{
					int ts=1;
					double dt=0;
					int id=mj;
					int ki=mi;
					double ds=0;
					vc22_n.kinematicseq_GetLength(id,ki,out ts,out dt,out ds);
					vc22_n.kinematicseq_SetLength(id,ki,ts,dt,value);
				}
			}
			[XmlIgnore][Browsable(false)]
			public double brakeLag
			{
				// A sequence with zero acceleration reports no brake lag. A detached one with
				// nonzero acceleration reports 0.2 without asking the native side.
				get
				{
					if(aDecel==0) return 0;
					if(id<0) return 0.2;
					double x=0;
					vc22_n.kinematicseq_GetBrakeLag(mg.id,id,out x);
					return x;
				}
				set
				{
					// Writes are ignored while the sequence is detached or its acceleration is
					// zero. Otherwise the value is bounded to 0 and 5 and wrapped in fv/fy with a
					// gx snapshot.
					if(id<0||aDecel==0) return;
					double nv=Utils.vc22_h.b(value,0,5);
					if(brakeLag==nv) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					vc22_n.kinematicseq_SetBrakeLag(mg.id,id,nv);
					mg.fy();
				}
			}
			[XmlElement("BrakeLag")][Browsable(false)]
			public double XMLbrakeLag
			{
				get { return brakeLag; }
				set
				{
					vc22_n.kinematicseq_SetBrakeLag(mj,mi,value);
				}
			}
			[XmlIgnore][Browsable(false)]
			public double aDecel
			{
				// Acceleration is read at the stored time mh; its sign selects the label in
				// ToString and the icon in imageIndex.
				get
				{
					double x=0;
					vc22_n.kinematicseq_GetAcceleration(mg.id,id,mh,out x);
					return x;
				}
				set
				{
					// Confirmation is needed only when mg.document.vl is false. No bounding is
					// applied, and zeroing it makes brakeLag, minVel and maxVel read as 0 and
					// refuse writes.
					if(!mg.document.vl && !Forms.vc22_w.a().t()) return;
					if(id<0) return;
					if(aDecel==value) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					vc22_n.kinematicseq_SetAcceleration(mg.id,id,value);
					mg.fy();
				}
			}
			[XmlElement("Acceleration")][Browsable(false)]
			public double XMLacceleration
			{
				get { return aDecel; }
				set
				{
					vc22_n.kinematicseq_SetAcceleration(mj,mi,value);
				}
			}
			[XmlIgnore][Browsable(false)]
			public double minVel
			{
				get
				{
					// Returns 0 for a sequence with zero acceleration. Otherwise the native
					// minimum, read at the stored time, goes through vc22_h.e like v0.
					if(aDecel==0) return 0;
					double x=0;
					double y=0;
					vc22_n.kinematicseq_GetMinMaxVelocity(mg.id,id,mh,out x,out y);
					return Utils.vc22_h.e(x);
				}
				set
				{
					// Rejected while detached or with zero acceleration. The maximum is read and
					// passed back unchanged, and only the minimum takes the vc22_h.d-converted nv.
					if(id<0||aDecel==0) return;
					double nv=Utils.vc22_h.b(value,0,250);
					if(minVel==nv) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					double y=250.0;
					double x=0;
					vc22_n.kinematicseq_GetMinMaxVelocity(mg.id,id,mh,out x,out y);
					vc22_n.kinematicseq_SetMinMaxVelocity(mg.id,id,Utils.vc22_h.d(nv),y);
					mg.fy();
				}
			}
			[XmlElement("MinVel")][Browsable(false)]
			public double XMLminVel
			{
				get { return minVel; }
				set
				{
					// Deserialization reads the maximum at time 0 and writes the converted minimum
					// next to it.
					double y=250.0;
					vc22_n.kinematicseq_GetMinMaxVelocity(mj,mi,0,out _,out y);
					vc22_n.kinematicseq_SetMinMaxVelocity(mj,mi,Utils.vc22_h.d(value),y);
				}
			}
			[XmlIgnore][Browsable(false)]
			public double maxVel
			{
				get
				{
					// Mirror of minVel: 0 when acceleration is zero, otherwise the native maximum
					// converted by vc22_h.e.
					if(aDecel==0) return 0;
					double x=250.0;
					vc22_n.kinematicseq_GetMinMaxVelocity(mg.id,id,mh,out _,out x);
					return Utils.vc22_h.e(x);
				}
				set
				{
					if(id<0||aDecel==0) return;
					double nv=Utils.vc22_h.b(value,0,250);
					if(maxVel==nv) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					// Keeps the native minimum and replaces only the maximum, after the same
					// acceleration and attachment checks as minVel.
					double x=0;
					double y=0;
					vc22_n.kinematicseq_GetMinMaxVelocity(mg.id,id,mh,out x,out y);
					vc22_n.kinematicseq_SetMinMaxVelocity(mg.id,id,x,Utils.vc22_h.d(nv));
					mg.fy();
				}
			}
			[XmlElement("MaxVel")][Browsable(false)]
			public double XMLmaxVel
			{
				get { return maxVel; }
				set
				{
					// Deserialization keeps the minimum read at time 0 and writes the converted
					// maximum.
					double x=0;
					vc22_n.kinematicseq_GetMinMaxVelocity(mj,mi,0,out x,out _);
					vc22_n.kinematicseq_SetMinMaxVelocity(mj,mi,x,Utils.vc22_h.d(value));
				}
			}
			[XmlIgnore][Browsable(false)]
			public double radius
			{
				get
				{
					// A detached sequence reports radius 0. The setter applies no bounding; the
					// -1000 to 1000 range is set only on the form field in aq.
					if(id<0)
						return 0.0;
					double x=0.0;
					vc22_n.kinematicseq_GetRadius(mg.id,id,out x);
					return x;
				}
				set
				{
					if(id<0) return;
					if(radius==value) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					vc22_n.kinematicseq_SetRadius(mg.id,id,value);
					mg.fy();
				}
			}
			[XmlElement("Radius")][Browsable(false)]
			public double XMLradius
			{
				get { return radius; }
				set
				{
					vc22_n.kinematicseq_SetRadius(mj,mi,value);
				}
			}
			[XmlIgnore][Browsable(false)]
			public double phi
			{
				get
				{
					// Sequence rotation is read from slot 0 here, while the handle methods of the
					// owner use slot 1. Phi is the third value and is shown through vc22_h.g.
					double v=0;
					vc22_n.kinematicseq_GetRotation(mg.id,id,0,out _,out _,out v);
					return Utils.vc22_h.g(v);
				}
				set
				{
					if(id<0) return;
					double nv=Utils.vc22_h.b(value,-180,180);
					if(phi==nv) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					double x=0;
					double y=0;
					// Roll and pitch are read and written back, and only phi takes the
					// vc22_h.f-converted nv.
					vc22_n.kinematicseq_GetRotation(mg.id,id,0,out x,out y,out _);
					vc22_n.kinematicseq_SetRotation(mg.id,id,0,x,y,Utils.vc22_h.f(nv),0);
					mg.fy();
				}
			}
			[XmlElement("Phi")][Browsable(false)]
			public double XMLphi
			{
				get { return phi; }
				set
				{
					double x,y;
					vc22_n.kinematicseq_GetRotation(mj,mi,0,out x,out y,out _);
					vc22_n.kinematicseq_SetRotation(mj,mi,0,x,y,Utils.vc22_h.f(value),0);
				}
			}
			[XmlIgnore][Browsable(false)]
			public double roll
			{
				get
				{
					double v=0;
					vc22_n.kinematicseq_GetRotation(mg.id,id,0,out v,out _,out _);
					return Utils.vc22_h.g(v);
				}
				set
				{
					if(id<0) return;
					double nv=Utils.vc22_h.b(value,-180,180);
					if(roll==nv) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					double x=0;
					double y=0;
					// Here x receives pitch and y receives phi, so the write keeps both and puts
					// the converted nv in the roll position.
					vc22_n.kinematicseq_GetRotation(mg.id,id,0,out _,out x,out y);
					vc22_n.kinematicseq_SetRotation(mg.id,id,0,Utils.vc22_h.f(nv),x,y,0);
					mg.fy();
				}
			}
			[XmlElement("Roll")][Browsable(false)]
			public double XMLroll
			{
				get { return roll; }
				set
				{
					double x,y;
					vc22_n.kinematicseq_GetRotation(mj,mi,0,out _,out x,out y);
					vc22_n.kinematicseq_SetRotation(mj,mi,0,Utils.vc22_h.f(value),x,y,0);
				}
			}
			[XmlIgnore][Browsable(false)]
			public double pitch
			{
				get
				{
					double v=0;
					vc22_n.kinematicseq_GetRotation(mg.id,id,0,out _,out v,out _);
					return Utils.vc22_h.g(v);
				}
				set
				{
					if(id<0) return;
					double nv=Utils.vc22_h.b(value,-180,180);
					if(pitch==nv) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					double x=0;
					double y=0;
					// x receives roll and y receives phi, which are written back around the
					// converted pitch.
					vc22_n.kinematicseq_GetRotation(mg.id,id,0,out x,out _,out y);
					vc22_n.kinematicseq_SetRotation(mg.id,id,0,x,Utils.vc22_h.f(nv),y,0);
					mg.fy();
				}
			}
			[XmlElement("Pitch")][Browsable(false)]
			public double XMLpitch
			{
				get { return pitch; }
				set
				{
					double x,y;
					vc22_n.kinematicseq_GetRotation(mj,mi,0,out x,out _,out y);
					vc22_n.kinematicseq_SetRotation(mj,mi,0,x,Utils.vc22_h.f(value),y,0);
				}
			}
			[XmlIgnore][Browsable(false)]
			public double z
			{
				get
				{
					// Z is read without an attachment check, and the setter writes the value
					// unbounded once the sequence is attached.
					double _z=0;
					vc22_n.kinematicseq_GetZ(mg.id,id,out _z);
					return _z;
				}
				set
				{
					if(id<0) return;
					if(z==value) return;
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					vc22_n.kinematicseq_SetZ(mg.id,id,value);
					mg.fy();
				}
			}
			[XmlElement("Z")][Browsable(false)]
			public double XMLz
			{
				get { return z; }
				set
				{
					vc22_n.kinematicseq_SetZ(mj,mi,value);
				}
			}
			[XmlElement("QX")][Browsable(false)]
			public double XMLqx
			{
				// QX to QW read and write the slot 0 rotation as a quaternion. Each setter reads
				// the other three components and writes all four back, so deserializing them one
				// by one changes one component at a time.
				get
				{
					double x=0;
					vc22_n.kinematicseq_GetRotationQ(dynaObject.id,id,0,out x,out _,out _,out _);
					return x;
				}
				set
				{
					double y=0;
					double z=0;
					double w=0;
					vc22_n.kinematicseq_GetRotationQ(mj,mi,0,out _,out y,out z,out w);
					vc22_n.kinematicseq_SetRotationQ(mj,mi,0,value,y,z,w);
				}
			}
			[XmlElement("QY")][Browsable(false)]
			public double XMLqy
			{
				get
				{
					double y=0;
					vc22_n.kinematicseq_GetRotationQ(dynaObject.id,id,0,out _,out y,out _,out _);
					return y;
				}
				set
				{
					double x=0;
					double z=0;
					double w=0;
					vc22_n.kinematicseq_GetRotationQ(mj,mi,0,out x,out _,out z,out w);
					vc22_n.kinematicseq_SetRotationQ(mj,mi,0,x,value,z,w);
				}
			}
			[XmlElement("QZ")][Browsable(false)]
			public double XMLqz
			{
				get
				{
					double z=0;
					vc22_n.kinematicseq_GetRotationQ(dynaObject.id,id,0,out _,out _,out z,out _);
					return z;
				}
				set
				{
					double x=0;
					double y=0;
					double w=0;
					vc22_n.kinematicseq_GetRotationQ(mj,mi,0,out x,out y,out _,out w);
					vc22_n.kinematicseq_SetRotationQ(mj,mi,0,x,y,value,w);
				}
			}
			[XmlElement("QW")][Browsable(false)]
			public double XMLqw
			{
				get
				{
					double w=0;
					vc22_n.kinematicseq_GetRotationQ(dynaObject.id,id,0,out _,out _,out _,out w);
					return w;
				}
				set
				{
					double x=0;
					double y=0;
					double z=0;
					vc22_n.kinematicseq_GetRotationQ(mj,mi,0,out x,out y,out z,out _);
					vc22_n.kinematicseq_SetRotationQ(mj,mi,0,x,y,z,value);
				}
			}
			[XmlIgnore][Browsable(false)]
			public override int imageIndex
			{
				get
				{
					// Picks an icon from the sign of the acceleration: 0 when it is zero, 1 when
					// it is negative and 2 when it is positive.
					if(aDecel==0) return 0;
					return aDecel<0?1:2;
				}
			}

			//
			static internal int mj = -1;
			public gv() {}
			public gv(vc22_t body, int seqId, double time) : base(body,time) { mi=seqId; }
			/// <summary>
			/// Adds this sequence at its stored time if it is not already attached. While holding,
			/// the sequence already present at that time is snapshotted first with gx; after
			/// kinematicseq_Add returns the new index, gw (insert) and a gx of the new sequence are
			/// recorded.
			/// </summary>
			public override void c()
			{
				if(id<0)
				{
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
					{
						int nextKi=0;
						double nextT=0;
						vc22_n.kinematicseq_GetIdFromTime(mg.id,mh,out nextKi);
						if(nextKi>-1)
						{
							vc22_n.kinematicseq_GetTime(mg.id,nextKi,out nextT);
							UndoRedo.vc22_a.holdGlobal.a(new gx(new gv(mg,nextKi,nextT)));
						}
					}
					mi = vc22_n.kinematicseq_Add(mg.id,mh);
					if(UndoRedo.vc22_a.holdGlobal.holding)
					{
						UndoRedo.vc22_a.holdGlobal.a(new gw(this));
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
					}
					mg.fy();
				}
			}
			/// <summary>
			/// Removes an attached sequence. While holding, it records its own values, a gw that
			/// removes again on redo, and a gx of the sequence just before it when there is one,
			/// all before the native removal. Afterwards mi is -1, so the object reads as detached.
			/// </summary>
			public override void a()
			{
				if(id>-1)
				{
					mg.fv();
					if(UndoRedo.vc22_a.holdGlobal.holding)
					{
						UndoRedo.vc22_a.holdGlobal.a(new gx(this));
						UndoRedo.vc22_a.holdGlobal.a(new gw(this,false));
						if(mi>0)
						{
							double t=0;
							vc22_n.kinematicseq_GetTime(mg.id,mi-1,out t);
							UndoRedo.vc22_a.holdGlobal.a(new gx(new gv(mg,mi-1,t)));
						}
					}
					vc22_n.kinematicseq_Remove(mg.id,id);
					mi = -1;
					mg.fy();
				}
			}
			/// <summary>
			/// Adds an action label to the base text: "brake" for negative and "accelerate" for
			/// positive acceleration, localized, or "-" for zero; e.g. "2.000 s: brake".
			/// </summary>
			public override string ToString()
			{ return
					(isTimeSequence?
						deltaT.ToString("f3")+" "+Lang.vc22_b.a().a("sec","s")
						:deltaS.ToString("f3")+" "+Lang.vc22_b.a().a("metre","m"))
					+": "+(aDecel!=0?
							Lang.vc22_b.a().a(aDecel<0?"brake":"accelerate",aDecel<0?"brake":"accelerate")
							:"-"); }

			//
			public class gw : UndoRedo.vc22_b
			{
				private gv sequence = null;
				private bool insert = true;
				private int seqId = -1;
				public gw(gv seq) { sequence=seq; insert=true; seqId=seq.id; }
				public gw(gv seq, bool insertOnRedo) { sequence=seq; insert=insertOnRedo; seqId=seq.id; }
				public void Dispose() { sequence = null; }
				string UndoRedo.vc22_b.a() { return b(); }
				/// <summary>
				/// Inserts when undo and insert differ and removes otherwise: a record made with
				/// insert = true removes on undo and inserts on redo, and one made with insert =
				/// false does the reverse. seqId was fixed when the record was built.
				/// </summary>
				public void a(bool undo)
				{
					sequence.dynaObject.fv();
					if(undo^insert)
					{
						vc22_n.kinematicseq_Insert(sequence.dynaObject.id,seqId);
						sequence.mi=seqId;
					}
					else
					{
						vc22_n.kinematicseq_Remove(sequence.dynaObject.id,seqId);
						sequence.mi=-1;
					}
					vc22_w.a(sequence.dynaObject.id);
					sequence.dynaObject.fy();
				}
				public string b() { return Lang.vc22_b.a().a("setseq","set sequence"); }
			}

			//
			public class gx : UndoRedo.vc22_b
			{
				/// <summary>
				/// Snapshot of one sequence's parameters, taken in the constructor. The quaternion
				/// is not stored; rotation is kept as roll, pitch and phi from slot 0.
				/// </summary>
				private gv sequence = null;
				private int ts = 1;
				private double dt = 0;
				private double ds = 0;
				private double lag = 0;
				private double accel = 0;
				private double vmin = 0;
				private double vmax = 250;
				private double rad = 0;
				private double rotRoll = 0;
				private double rotPitch = 0;
				private double rotPhi = 0;
				private double posZ = 0;
				public gx(gv seq)
				{
					sequence = seq;
					vc22_n.kinematicseq_GetLength(seq.dynaObject.id,seq.id,out ts,out dt,out ds);
					vc22_n.kinematicseq_GetBrakeLag(seq.dynaObject.id,seq.id,out lag);
					vc22_n.kinematicseq_GetAcceleration(seq.dynaObject.id,seq.id,seq.t,out accel);
					vc22_n.kinematicseq_GetMinMaxVelocity(seq.dynaObject.id,seq.id,seq.t,out vmin,out vmax);
					vc22_n.kinematicseq_GetRadius(seq.dynaObject.id,seq.id,out rad);
					vc22_n.kinematicseq_GetRotation(seq.dynaObject.id,seq.id,0,out rotRoll,out rotPitch,out rotPhi);
					vc22_n.kinematicseq_GetZ(seq.dynaObject.id,seq.id,out posZ);
				}
				public void Dispose() { sequence = null; }
				string UndoRedo.vc22_b.a() { return b(); }
				/// <summary>
				/// Reads all current values, writes the snapshot, and then keeps the values it
				/// read, so each application swaps the two states. Z is written first, then length,
				/// brake lag, acceleration, velocity limits, radius and rotation, all wrapped in
				/// fv/fy.
				/// </summary>
				public void a(bool undo)
				{
					int curTs=1;
					double curDt=0.0;
					double curDs=0.0;
					double curLag=0.0;
					double curAccel=0.0;
					double curVmin=0.0;
					double curVmax=250.0;
					double curRad=0.0;
					double curRoll=0.0;
					double curPitch=0.0;
					double curPhi=0.0;
					double curZ=0.0;
					sequence.dynaObject.fv();
					vc22_n.kinematicseq_GetLength(sequence.dynaObject.id,sequence.id,out curTs,out curDt,out curDs);
					vc22_n.kinematicseq_GetBrakeLag(sequence.dynaObject.id,sequence.id,out curLag);
					vc22_n.kinematicseq_GetAcceleration(sequence.dynaObject.id,sequence.id,sequence.t,out curAccel);
					vc22_n.kinematicseq_GetMinMaxVelocity(sequence.dynaObject.id,sequence.id,sequence.t,out curVmin,out curVmax);
					vc22_n.kinematicseq_GetRadius(sequence.dynaObject.id,sequence.id,out curRad);
					vc22_n.kinematicseq_GetRotation(sequence.dynaObject.id,sequence.id,0,out curRoll,out curPitch,out curPhi);
					vc22_n.kinematicseq_GetZ(sequence.dynaObject.id,sequence.id,out curZ);
					vc22_n.kinematicseq_SetZ(sequence.dynaObject.id,sequence.id,posZ);
					vc22_n.kinematicseq_SetLength(sequence.dynaObject.id,sequence.id,ts,dt,ds);
					vc22_n.kinematicseq_SetBrakeLag(sequence.dynaObject.id,sequence.id,lag);
					vc22_n.kinematicseq_SetAcceleration(sequence.dynaObject.id,sequence.id,accel);
					vc22_n.kinematicseq_SetMinMaxVelocity(sequence.dynaObject.id,sequence.id,vmin,vmax);
					vc22_n.kinematicseq_SetRadius(sequence.dynaObject.id,sequence.id,rad);
					vc22_n.kinematicseq_SetRotation(sequence.dynaObject.id,sequence.id,0,rotRoll,rotPitch,rotPhi,0);
					this.ts=curTs;
					this.dt=curDt;
					this.ds=curDs;
					this.lag=curLag;
					this.accel=curAccel;
					this.vmin=curVmin;
					this.vmax=curVmax;
					this.rad=curRad;
					this.rotRoll=curRoll;
					this.rotPitch=curPitch;
					this.rotPhi=curPhi;
					this.posZ=curZ;
					vc22_w.a(sequence.dynaObject.id);
					sequence.dynaObject.fy();
				}
				public string b() { return Lang.vc22_b.a().a("setseq","set sequence"); }
			}

			//
			public class gy : UndoRedo.vc22_b
			{
				protected vc22_t mo = null;
				public gy(vc22_t body) { mo=body; }
				public void Dispose() { mo = null; }
				string UndoRedo.vc22_b.a() { return b(); }
				/// <summary>
				/// Undo resets the body's kinematics and redo initializes it again, with the same
				/// fv/fy wrapping and refresh as the other sequence records.
				/// </summary>
				public void a(bool undo)
				{
					mo.fv();
					if(undo)
						vc22_n.kinematicseq_Reset(mo.id);
					else
						vc22_n.kinematicseq_Init(mo.id);
					vc22_w.a(mo.id);
					mo.fy();
				}
				public string b() { return Lang.vc22_b.a().a("setseq","set sequence"); }
			}
		}

		#region Undo
		public class gz : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private Color oldColor = Color.Empty;
			public gz(vc22_t target) { oldColor=(body=target).color; }
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Swaps the stored and the current color through the color property, so its setter's
			/// gg, gl and gj run on each application.
			/// </summary>
			public void a(bool undo)
			{
				Color c=body.color;
				body.color=oldColor;
				oldColor=c;
			}
			public string b() { return Lang.vc22_b.a().a("setcolor","set color"); }
		}

		//
		public class ha : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private double sizeX = 1;
			private double sizeY = 1;
			private double sizeZ = 1;
			private double bodyMass = 1000;
			private double inertiaX = 1000;
			private double inertiaY = 1000;
			private double inertiaZ = 1000;
			public ha(vc22_t target)
			{
				body=target;
				vc22_n.body_GetSize(body.id,out sizeX,out sizeY,out sizeZ);
				vc22_n.body_GetMass(body.id,out bodyMass);
				vc22_n.body_GetInertia(body.id,out inertiaX,out inertiaY,out inertiaZ);
			}
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Swaps size, mass and inertia with the stored ones after stopping evaluation, and
			/// refreshes with vc22_w.a(0, id, false, -1); body_ToPlane is not called here.
			/// </summary>
			public void a(bool undo)
			{
				double x=1;
				double y=1;
				double z=1;
				double mass=1000;
				double inertia_x=1000;
				double inertia_y=1000;
				double inertia_z=1000;
				vc22_n.sim_EvalStop();
				vc22_n.body_GetSize(body.id,out x,out y,out z);
				vc22_n.body_GetMass(body.id,out mass);
				vc22_n.body_GetInertia(body.id,out inertia_x,out inertia_y,out inertia_z);
				vc22_n.body_SetSize(body.id,sizeX,sizeY,sizeZ);
				vc22_n.body_SetMass(body.id,bodyMass);
				vc22_n.body_SetInertia(body.id,inertiaX,inertiaY,inertiaZ);
				sizeX=x;
				sizeY=y;
				sizeZ=z;
				bodyMass=mass;
				inertiaX=inertia_x;
				inertiaY=inertia_y;
				inertiaZ=inertia_z;
				vc22_w.a(0,body.id,false,-1);
			}
			public string b() { return Lang.vc22_b.a().a("setparams","set params"); }
		}

		//
		public class hb : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private double posX = 0;
			private double posY = 0;
			private double posZ = 0;
			private double rotRoll = 0;
			private double rotPitch = 0;
			private double rotPhi = 0;
			private double velX = 0;
			private double velY = 0;
			private double velZ = 0;
			private double omegaX = 0;
			private double omegaY = 0;
			private double omegaZ = 0;
			private double trailerAngle = 0;
			public hb(vc22_t target)
			{
				body=target;
				vc22_n.body_GetInitialPosition(body.id,out posX,out posY,out posZ);
				vc22_n.body_GetInitialRotation(body.id,out rotRoll,out rotPitch,out rotPhi);
				vc22_n.body_GetInitialLinearVelocity(body.id,out velX,out velY,out velZ);
				vc22_n.body_GetInitialAngularVelocity(body.id,out omegaX,out omegaY,out omegaZ);
				// The trailer angle is read only for a vc22_r. For other bodies it stays 0, and
				// the apply step leaves it untouched on the native side.
				if(body is vc22_r)
					vc22_n.car_GetSteeredTrailerInitialAngle(body.id,out trailerAngle);
			}
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Swaps the initial position, rotation and linear and angular velocities with the
			/// stored ones. Rotation is written with 0 as its last argument, and a vc22_r also gets
			/// its trailer angle swapped.
			/// </summary>
			public void a(bool undo)
			{
				double x=0;
				double y=0;
				double z=0;
				double roll=0;
				double pitch=0;
				double phi=0;
				double vx=0;
				double vy=0;
				double vz=0;
				double omegax=0;
				double omegay=0;
				double omegaz=0;
				double angle=0;
				vc22_n.sim_EvalStop();
				vc22_n.body_GetInitialPosition(body.id,out x,out y,out z);
				vc22_n.body_GetInitialRotation(body.id,out roll,out pitch,out phi);
				vc22_n.body_GetInitialLinearVelocity(body.id,out vx,out vy,out vz);
				vc22_n.body_GetInitialAngularVelocity(body.id,out omegax,out omegay,out omegaz);
				if(body is vc22_r)
				{
					vc22_n.car_GetSteeredTrailerInitialAngle(body.id,out angle);
					vc22_n.car_SetSteeredTrailerInitialAngle(body.id,trailerAngle);
				}
				vc22_n.body_SetInitialPosition(body.id,posX,posY,posZ);
				vc22_n.body_SetInitialRotation(body.id,rotRoll,rotPitch,rotPhi,0);
				vc22_n.body_SetInitialLinearVelocity(body.id,velX,velY,velZ);
				vc22_n.body_SetInitialAngularVelocity(body.id,omegaX,omegaY,omegaZ);
				this.posX=x;
				this.posY=y;
				this.posZ=z;
				this.rotRoll=roll;
				this.rotPitch=pitch;
				this.rotPhi=phi;
				this.velX=vx;
				this.velY=vy;
				this.velZ=vz;
				this.omegaX=omegax;
				this.omegaY=omegay;
				this.omegaZ=omegaz;
				this.trailerAngle=angle;
				vc22_w.a(0,body.id,false,-1);
			}
			public string b() { return Lang.vc22_b.a().a("setdyna","set dynamics"); }
		}

		//
		public class hc : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private string oldName = string.Empty;
			public hc(vc22_t target) { body=target; oldName=body.name; }
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Swaps names through the name property, so the setter's confirmation guard and its gg
			/// and gj also apply when this record runs.
			/// </summary>
			public void a(bool undo)
			{
				string name=body.name;
				body.name=oldName;
				oldName=name;
			}
			public string b() { return Lang.vc22_b.a().a("setname","set name"); }
		}

		//
		public class hd : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private string oldPath = null;
			public hd(vc22_t target) { body=target; oldPath=body.shapePath2d; }
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Swaps through the shapePath2d setter, so the native shape, the wait cursor and the
			/// gl refresh are handled there.
			/// </summary>
			public void a(bool undo)
			{
				string shapePath=body.shapePath2d;
				body.shapePath2d=oldPath;
				oldPath=shapePath;
			}
			public string b() { return Lang.vc22_b.a().a("setparams","set params"); }
		}

		//
		public class he : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private string oldPath = null;
			public he(vc22_t target) { body=target; oldPath=body.shapePath3d; }
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Swaps through the shapePath3d setter, which stops evaluation and refreshes from key
			/// 0 with the undo flag taken into account.
			/// </summary>
			public void a(bool undo)
			{
				string shapePath = body.shapePath3d;
				body.shapePath3d = oldPath;
				oldPath = shapePath;
			}
			public string b() { return Lang.vc22_b.a().a("setparams","set params"); }
		}

		//
		public class hf : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private double friction = 0.5;
			private double restitution = 0.05;
			public hf(vc22_t target) { body=target; vc22_n.body_GetStaticFriction(body.id,out friction); vc22_n.body_GetStaticRestitution(body.id,out restitution); }
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Swaps static friction and restitution together after stopping evaluation, matching
			/// the pair captured in the constructor.
			/// </summary>
			public void a(bool undo)
			{
				double curFriction=0.5;
				double curRestitution=0.05;
				vc22_n.sim_EvalStop();
				vc22_n.body_GetStaticFriction(body.id,out curFriction);
				vc22_n.body_GetStaticRestitution(body.id,out curRestitution);
				vc22_n.body_SetStaticFriction(body.id,this.friction);
				vc22_n.body_SetStaticRestitution(body.id,restitution);
				this.friction=curFriction;
				this.restitution=curRestitution;
				vc22_w.a(0,body.id,false,-1);
			}
			public string b() { return Lang.vc22_b.a().a("setparams","set params"); }
		}

		//
		public class hg : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private double friction = 0.5;
			private double restitution = 0.05;
			public hg(vc22_t target) { body=target; vc22_n.body_GetDynamicFriction(body.id,out friction); vc22_n.body_GetDynamicRestitution(body.id,out restitution); }
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Same swap as hf for the dynamic friction and restitution values.
			/// </summary>
			public void a(bool undo)
			{
				double curFriction=0.5;
				double curRestitution=0.05;
				vc22_n.sim_EvalStop();
				vc22_n.body_GetDynamicFriction(body.id,out curFriction);
				vc22_n.body_GetDynamicRestitution(body.id,out curRestitution);
				vc22_n.body_SetDynamicFriction(body.id,this.friction);
				vc22_n.body_SetDynamicRestitution(body.id,restitution);
				this.friction=curFriction;
				this.restitution=curRestitution;
				vc22_w.a(0,body.id,false,-1);
			}
			public string b() { return Lang.vc22_b.a().a("setparams","set params"); }
		}

		//
		public class hh : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private double oldAdhesion = 0.78;
			public hh(vc22_t target) { vc22_n.body_GetAdhesion((body=target).id,out oldAdhesion); }
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Swaps the stored adhesion with the native one after stopping evaluation, then
			/// refreshes from key 0.
			/// </summary>
			public void a(bool undo)
			{
				double v=0.78;
				vc22_n.sim_EvalStop();
				vc22_n.body_GetAdhesion(body.id,out v);
				vc22_n.body_SetAdhesion(body.id,oldAdhesion);
				oldAdhesion=v;
				vc22_w.a(0,body.id,false,-1);
			}
			public string b() { return Lang.vc22_b.a().a("setparams","set params"); }
		}

		//
		public class hi : UndoRedo.vc22_b
		{
			private vc22_t body = null;
			private bool oldAlign = true;
			public hi(vc22_t target) { oldAlign = (body = target).alignToPlane; }
			public void Dispose() { body = null; }
			string UndoRedo.vc22_b.a() { return b(); }
			/// <summary>
			/// Swaps through the alignToPlane property, which also calls gg and gj around the
			/// native write.
			/// </summary>
			public void a(bool undo)
			{
				bool v=body.alignToPlane;
				body.alignToPlane = this.oldAlign;
				oldAlign = v;
			}
			public string b() { return Lang.vc22_b.a().a("setparams","set params"); }
		}
		#endregion
	}
}
