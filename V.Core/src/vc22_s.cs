/*
 * Presents a native multibody, created and queried through vc22_n and addressed by the handle kept
 * in ma, as a document object. Its height, mass, contact values, seat-belt flags and leader
 * vehicle can be edited in the property grid. Nearly all state is read from and written to the
 * native side on demand. The managed side keeps only qn, the il list of enabled sub-bodies that aj
 * rebuilds, and savedLeaderId. The height, mass, friction, restitution, leader and belt setters
 * follow largely one sequence: a gate on document.vl, the new value, an early return when it is
 * unchanged, gg and vc22_ac.a, an undo record while holdGlobal is holding, sim_EvalStop, the
 * native write, then gj and vc22_w.a. The XML properties and the nested ig, ih, ii, ij and ik
 * types copy bodies, joints, no-contact pairs and the surface out and back in, and the nested im,
 * io, ip, iq, ir and it undo steps each snapshot one kind of value and swap it with the live one.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using V.Core.UndoRedo;
using V.Core.Utils;
using V.Core.Utils.ComponentModel;
using V.Forms;
using V.Lang;


namespace V.Core
{
	[XmlType("DrawMultiBody")]
	[TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
	public class vc22_s : vc22_t
	{
		/// <summary>
		/// Filled only by aj with one il per enabled body; subBodies hands out this same list, so a
		/// caller holding it sees every rebuild.
		/// </summary>
		protected ArrayList	qn				= new ArrayList();		// list of body objects
		/// <summary>
		/// Written by the XMLleaderID setter and applied later by ac(); -1 stands for no leader.
		/// </summary>
		private int			savedLeaderId	= -1;					// seat belt leader (XML only)

		/// <summary>
		/// Used by XmlSerializer; the native multibody is created later, when the XMLid attribute
		/// is assigned.
		/// </summary>
		public vc22_s()
		{
		}

		public vc22_s(vc22_j.jr entry, vc22_c doc, double x, double y, Color bodyColor)
		{
			qn				= new ArrayList();
			savedLeaderId	= -1;
			// The null check comes before the native call, so a null doc creates no native
			// multibody.
			if (doc == null)
			{
				throw new ArgumentNullException("document", "document argument in DrawMultiBody constructor is null");
			}
			// entry.c() supplies a path with forward slashes, which become backslashes before it
			// is joined to configGlobal.rootPath; the id argument is -1 here, where XMLid passes a
			// stored id. Position, plane alignment and colour are applied only when the returned
			// handle is above -1, e.g. a handle of 0 is accepted.
			if ((ma = vc22_n.sim_AddMultiBody(-1, Path.Combine(vc22_l.configGlobal.rootPath, (mb = entry.c()).Replace('/', '\\')))) > -1)
			{
				// The start position is (x, y) with z at 0; assigning color also runs aj through
				// the color setter.
				vc22_n.body_SetInitialPosition(ma, x, y, 0);
				vc22_n.body_ToPlane(ma);
				color = bodyColor;
			}
			// Runs the attach path of the document setter whether or not the native add returned a
			// handle above -1.
			document = doc;
			// gp is recorded only while the global hold is active, after the object has been
			// attached.
			if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
			{
				V.Core.UndoRedo.vc22_a.holdGlobal.a(new gp(this));
			}
		}

		/// <summary>
		/// Removal path: gl and go run first; while holding, the leader link is recorded as ir and
		/// undone before gq is recorded, and document = null then detaches the object before gk.
		/// </summary>
		public override void bi()
		{
			gl();
			go();
			if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
			{
				vc22_n.sim_EvalStop();
				if (leader != null)
				{
					// The same handler a that the leader setter hands to p is handed to w here.
					leader.w(new EventHandler(a));
					// ir is constructed while the leader is still set, so it captures that leader
					// for restoring.
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new ir(this));
					vc22_n.sim_ResetBody(leader.id, 0);
					vc22_n.mbody_SetLeader(id, -1);
				}
				V.Core.UndoRedo.vc22_a.holdGlobal.a(new gq(this));
			}
			// Detaching through the document setter disables every native body and leaves qn
			// empty; see that setter.
			document = null;
			gk();
		}

		/// <summary>
		/// Stops evaluation, removes the native multibody for ma, then calls vc22_w.a with
		/// sim_GetMaxTime(), -1, false and -1.
		/// </summary>
		public override void am(vc22_c doc)
		{
			vc22_n.sim_EvalStop();
			vc22_n.sim_RemoveMultiBody(ma);
			vc22_w.a(vc22_n.sim_GetMaxTime(), -1, false, -1);
			Trace.WriteLine(GetType(), "destruct multibody");
		}

		/// <summary>
		/// The shape paths, length, width, inertia and initial angular rate overrides below are
		/// hidden from the grid and from XML, return null or 0 and discard assigned values.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public override string shapePath2d
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override string shapePath3d
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override double length
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override double width
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[Category("Data")]
		[XmlIgnore]
		[V.Core.Utils.vc22_n(0.5, 5.0)]
		[EditorAttribute(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[V.Lang.vc22_c("height", "height [m]", "Data")]
		[Browsable(true)]
		[MergableProperty(true)]
		public override double height
		{
			get
			{
				// Read straight from the native multibody each time; nothing is cached.
				return vc22_n.mbody_GetHeight(ma);
			}
			set
			{
				// With document.vl false or document.os true, the change goes on only if
				// vc22_w.a().t() returns true; document must be set, since both flags are read
				// from it.
				if (!document.vl || document.os)
				{
					if (!V.Forms.vc22_w.a().t())
					{
						return;
					}
				}
				// vc22_h.b receives the bounds 0.5 and 5.0, matching the vc22_n attribute; its
				// result is the value that is compared and written.
				double newHeight = V.Core.Utils.vc22_h.b(value, 0.5, 5.0);
				// An unchanged value returns before gg, the undo record and the native write.
				if (height == newHeight)
				{
					return;
				}
				// gg, vc22_ac.a and bj run, and io is recorded, before mbody_SetHeight, so io
				// captures the old height.
				gg();
				vc22_ac.a();
				bj();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new io(this));
				}
				vc22_n.sim_EvalStop();
				// The third argument is 1 here, where XMLheight passes 0; body_ToPlane and f8
				// follow, the same tail as the pose loader a(string).
				vc22_n.mbody_SetHeight(ma, newHeight, 1);
				vc22_n.body_ToPlane(ma);
				f8();
				// gj and vc22_w.a(0.0, ma) end each of the numeric, leader and belt setters and
				// the pose loader.
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		[Browsable(true)]
		[V.Lang.vc22_c("mass", "mass [kg]", "Data")]
		[V.Core.Utils.vc22_n(1.0, 500.0, 1.0)]
		[XmlIgnore]
		[MergableProperty(true)]
		[EditorAttribute(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[Category("Data")]
		public override double mass
		{
			get
			{
				// The multibody's mass as mbody_GetMass reports it; massTotal returns the same
				// value.
				return vc22_n.mbody_GetMass(ma);
			}
			set
			{
				if (!document.vl || document.os)
				{
					if (!V.Forms.vc22_w.a().t())
					{
						return;
					}
				}
				// vc22_h.b receives the bounds 1.0 and 1000000.0 here.
				double newMass = V.Core.Utils.vc22_h.b(value, 1.0, 1000000.0);
				if (mass == newMass)
				{
					return;
				}
				gg();
				vc22_ac.a();
				// ip stores each body's own mass, so undo restores the per-body masses rather than
				// a single total.
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new ip(this));
				}
				vc22_n.sim_EvalStop();
				vc22_n.mbody_SetMass(ma, newMass);
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override double massTotal
		{
			get
			{
				return mass;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override double inertiax
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override double inertiay
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override double inertiaz
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override double inertiaTotalx
		{
			get
			{
				return 0;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override double inertiaTotaly
		{
			get
			{
				return 0;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override double inertiaTotalz
		{
			get
			{
				return 0;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override double omega0x
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override double omega0y
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public override double omega0z
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[Browsable(true)]
		[MergableProperty(true)]
		[V.Core.Utils.vc22_n(0.001, 5.0)]
		[EditorAttribute(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[Category("Contact")]
		[XmlIgnore]
		[V.Lang.vc22_c("staticfriction", "friction - ground", "Contact")]
		public override double staticFriction
		{
			get
			{
				// Averages over enabled bodies only: two enabled bodies with 0.6 and 0.9 give
				// 0.75, and a disabled third is skipped. With none enabled, the sum of 0 is
				// returned instead of dividing by zero. The body count is read again from
				// mbody_GetBodyCount on every pass.
				double sum = 0;
				int count = 0;
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						double x = 0;
						vc22_n.body_GetStaticFriction(bodyId, out x);
						sum += x;
						count++;
					}
				}
				if (count == 0)
				{
					return sum;
				}
				return sum / count;
			}
			set
			{
				// Only vl is tested here, not os; document must be set.
				if (!document.vl && !V.Forms.vc22_w.a().t())
				{
					return;
				}
				// vc22_h.b receives the bounds 0.001 and 20.
				double newValue = V.Core.Utils.vc22_h.b(value, 0.001, 20);
				if (staticFriction == newValue)
				{
					return;
				}
				gg();
				vc22_ac.a();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					// im snapshots all five contact values of every body, so the same record type
					// serves friction, restitution and adhesion.
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new im(this));
				}
				vc22_n.sim_EvalStop();
				// The same value goes to each enabled body; disabled bodies keep theirs, and the
				// getter's average ignores them.
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						vc22_n.body_SetStaticFriction(bodyId, newValue);
					}
				}
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		[V.Lang.vc22_c("staticrestitution", "restitution - ground", "Contact")]
		[MergableProperty(true)]
		[EditorAttribute(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[V.Core.Utils.vc22_n(0.0, 1.0)]
		[Browsable(true)]
		[XmlIgnore]
		[Category("Contact")]
		public override double staticRestitution
		{
			get
			{
				// Averaged over enabled bodies in the same way as staticFriction, with 0 when none
				// is enabled.
				double sum = 0;
				int count = 0;
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						double x = 0;
						vc22_n.body_GetStaticRestitution(bodyId, out x);
						sum += x;
						count++;
					}
				}
				if (count == 0)
				{
					return sum;
				}
				return sum / count;
			}
			set
			{
				if (!document.vl && !V.Forms.vc22_w.a().t())
				{
					return;
				}
				// vc22_h.b receives the bounds 0 and 1.
				double newValue = V.Core.Utils.vc22_h.b(value, 0, 1);
				if (staticRestitution == newValue)
				{
					return;
				}
				gg();
				vc22_ac.a();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new im(this));
				}
				vc22_n.sim_EvalStop();
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						vc22_n.body_SetStaticRestitution(bodyId, newValue);
					}
				}
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		[V.Core.Utils.vc22_n(0.001, 5.0)]
		[XmlIgnore]
		[Browsable(true)]
		[Category("Contact")]
		[EditorAttribute(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[MergableProperty(true)]
		[V.Lang.vc22_c("dynamicfriction", "friction - vehicle", "Contact")]
		public virtual double dynamicFriction
		{
			get
			{
				// Same averaging as the other contact values; this property and dynamicRestitution
				// are new virtual members here, not overrides.
				double sum = 0;
				int count = 0;
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						double x = 0;
						vc22_n.body_GetDynamicFriction(bodyId, out x);
						sum += x;
						count++;
					}
				}
				if (count == 0)
				{
					return sum;
				}
				return sum / count;
			}
			set
			{
				if (!document.vl && !V.Forms.vc22_w.a().t())
				{
					return;
				}
				// vc22_h.b receives the bounds 0.001 and 20.
				double newValue = V.Core.Utils.vc22_h.b(value, 0.001, 20);
				if (dynamicFriction == newValue)
				{
					return;
				}
				gg();
				vc22_ac.a();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new im(this));
				}
				vc22_n.sim_EvalStop();
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						vc22_n.body_SetDynamicFriction(bodyId, newValue);
					}
				}
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		[V.Lang.vc22_c("dynamicrestitution", "restitution - vehicle", "Contact")]
		[Category("Contact")]
		[MergableProperty(true)]
		[EditorAttribute(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[XmlIgnore]
		[Browsable(true)]
		[V.Core.Utils.vc22_n(0.0, 1.0)]
		public virtual double dynamicRestitution
		{
			get
			{
				// Same enabled-only average, returning 0 when no body is enabled.
				double sum = 0;
				int count = 0;
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						double x = 0;
						vc22_n.body_GetDynamicRestitution(bodyId, out x);
						sum += x;
						count++;
					}
				}
				if (count == 0)
				{
					return sum;
				}
				return sum / count;
			}
			set
			{
				if (!document.vl && !V.Forms.vc22_w.a().t())
				{
					return;
				}
				// vc22_h.b receives the bounds 0 and 1.
				double newValue = V.Core.Utils.vc22_h.b(value, 0, 1);
				if (dynamicRestitution == newValue)
				{
					return;
				}
				gg();
				vc22_ac.a();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new im(this));
				}
				vc22_n.sim_EvalStop();
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						vc22_n.body_SetDynamicRestitution(bodyId, newValue);
					}
				}
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		[Browsable(true)]
		[V.Lang.vc22_c("adhesion", "adhesion", "Misc")]
		[V.Core.Utils.vc22_n(0.01, 5.0)]
		[EditorAttribute(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[XmlIgnore]
		[MergableProperty(true)]
		[Category("Misc")]
		public override double adhesion
		{
			get
			{
				// Same enabled-only average, returning 0 when no body is enabled.
				double sum = 0;
				int count = 0;
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						double x = 0;
						vc22_n.body_GetAdhesion(bodyId, out x);
						sum += x;
						count++;
					}
				}
				if (count == 0)
				{
					return sum;
				}
				return sum / count;
			}
			set
			{
				// vc22_h.b receives the bounds 0.01 and 20.0; aq also edits this property by its
				// name "adhesion".
				double newValue = V.Core.Utils.vc22_h.b(value, 0.01, 20.0);
				if (adhesion == newValue)
				{
					return;
				}
				gg();
				vc22_ac.a();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new im(this));
				}
				vc22_n.sim_EvalStop();
				for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
				{
					int bodyId;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						vc22_n.body_SetAdhesion(bodyId, newValue);
					}
				}
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override vc22_c document
		{
			get
			{
				return ld;
			}
			set
			{
				// Assigning the same document returns at once, so this object is never inserted
				// into dynaObjects twice by a repeat assignment.
				if (ld == value)
				{
					return;
				}
				// gn runs and evaluation stops before either the detach or the attach touches
				// native state.
				gn();
				vc22_n.sim_EvalStop();
				// Detaching resets the body at time 0, then calls o, aa, b and u on the old
				// document and themeGlobal.f, with the same h, i, ko, k and j that attaching
				// passes to s, w, a, i and themeGlobal.g.
				if (ld != null)
				{
					vc22_n.sim_ResetBody(ma, 0);
					ld.o(h);
					ld.aa(i);
					ld.b(new V.Core.Utils.vc22_x.ko(((vc22_t)this).a));
					ld.u(k);
					vc22_i.themeGlobal.f(j);
					// Every body, then the multibody itself, is disabled first; aj then finds no
					// enabled body, so qn is empty before this object leaves dynaObjects.
					for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
					{
						vc22_n.body_Disable(vc22_n.mbody_GetBodyID(ma, bodyIndex));
					}
					vc22_n.body_Disable(ma);
					aj();
					ld.dynaObjects.Remove(this);
				}
				// ld is replaced before the null test, so assigning null leaves ld null after the
				// detach.
				if ((ld = value) != null)
				{
					// insertAt stops at the first object with a higher priority, which keeps
					// dynaObjects ordered; with priorities 1, 2, 2, 5 and an own priority of 2,
					// insertAt becomes 3, after the equal ones.
					int insertAt = 0;
					foreach (vc22_b dynaObject in ld.dynaObjects)
					{
						if (dynaObject.priority > priority)
						{
							break;
						}
						insertAt++;
					}
					// The multibody and then each body are enabled before aj, because aj lists
					// only enabled bodies.
					vc22_n.body_Enable(ma);
					for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
					{
						vc22_n.body_Enable(vc22_n.mbody_GetBodyID(ma, bodyIndex));
					}
					aj();
					ld.dynaObjects.Insert(insertAt, this);
					ld.s(h);
					ld.w(i);
					ld.a(new V.Core.Utils.vc22_x.ko(((vc22_t)this).a));
					ld.i(k);
					vc22_i.themeGlobal.g(j);
					vc22_n.sim_ResetBody(ma, 0d);
				}
				gd();
				// The third argument is true unless the global hold is undoing or redoing.
				vc22_w.a(0.0, ma, !V.Core.UndoRedo.vc22_a.holdGlobal.undoing && !V.Core.UndoRedo.vc22_a.holdGlobal.redoing, -1);
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public virtual ArrayList subBodies
		{
			get
			{
				// Returns qn itself, not a copy.
				return qn;
			}
		}

		[XmlIgnore]
		[Browsable(true)]
		[V.Lang.vc22_c("color", "color", "Misc")]
		[Category("Misc")]
		[MergableProperty(true)]
		public override Color color
		{
			get
			{
				return base.color;
			}
			set
			{
				// An equal colour returns before aj; on a change, aj rebuilds qn because each il
				// takes its tint from this colour.
				if (base.color == value)
				{
					return;
				}
				base.color = value;
				aj();
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public vc22_r leader
		{
			get
			{
				// Reads the native leader id and looks it up with document.l; an id of -1 or an
				// object that is not a vc22_r gives null. document must be set.
				int leaderId = -1;
				vc22_n.mbody_GetLeader(ma, out leaderId);
				return document.l(leaderId) as vc22_r;
			}
			set
			{
				if (!document.vl && !V.Forms.vc22_w.a().t())
				{
					return;
				}
				// Each read of leader does one native query and one lookup.
				if (leader == value)
				{
					return;
				}
				gg();
				// Handler a goes to the old leader through w here and to the new one through p
				// below.
				if (leader != null)
				{
					leader.w(new EventHandler(a));
				}
				vc22_ac.a();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new ir(this));
				}
				// oldLeaderId is read after the ir record and is used only for the final vc22_w.a
				// call on the previous leader.
				int oldLeaderId = -1;
				vc22_n.sim_EvalStop();
				vc22_n.mbody_GetLeader(ma, out oldLeaderId);
				// A null leader is stored natively as -1.
				vc22_n.mbody_SetLeader(ma, (value == null) ? -1 : value.id);
				if (value != null)
				{
					value.p(new EventHandler(a));
				}
				gj();
				vc22_w.a(0.0, ma);
				// The previous leader also gets vc22_w.a when there was one, that is, when its id
				// is above -1.
				if (oldLeaderId > -1)
				{
					vc22_w.a(0.0, oldLeaderId);
				}
			}
		}

		[XmlIgnore]
		[Category("Seat Belt")]
		[V.Lang.vc22_c("seatbelt_vehicle", "vehicle", "Seat Belt")]
		[MergableProperty(true)]
		[EditorAttribute(typeof(V.Core.Utils.vc22_t), typeof(UITypeEditor))]
		[Browsable(true)]
		public string leaderName
		{
			get
			{
				// Shows the leader as "number: name", e.g. number 3 named Car gives "3: Car"; with
				// no leader, the empty string.
				vc22_r current = leader;
				if (current == null)
				{
					return string.Empty;
				}
				return $"{current.number}: {current.name}";
			}
			set
			{
				// Takes the first vc22_r in dynaObjects whose label equals value, so of two
				// vehicles with the same label the earlier one wins. No match, including the empty
				// string, sets the leader to null.
				foreach (vc22_t dynaObject in document.dynaObjects)
				{
					vc22_r vehicle;
					if ((vehicle = dynaObject as vc22_r) != null && string.Format("{0}: {1}", vehicle.number, vehicle.name) == value)
					{
						leader = vehicle;
						return;
					}
				}
				leader = null;
			}
		}

		[Browsable(true)]
		[XmlIgnore]
		[Category("Seat Belt")]
		[V.Lang.vc22_c("seatbelt_shoulder", "shoulderbelt", "Seat Belt")]
		[EditorAttribute(typeof(V.Core.Utils.vc22_o), typeof(UITypeEditor))]
		[MergableProperty(true)]
		public bool shoulderBelt
		{
			get
			{
				// All three belt flags share one native int: bit 1 is shoulder, bit 2 is lap and
				// bit 4 is right side.
				int beltType = 0;
				vc22_n.mbody_GetBeltType(ma, out beltType);
				return (beltType & 1) != 0;
			}
			set
			{
				if (!document.vl && !V.Forms.vc22_w.a().t())
				{
					return;
				}
				if (shoulderBelt == value)
				{
					return;
				}
				gg();
				vc22_ac.a();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					// it stores the whole belt int, so undo restores all three bits together.
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new it(this));
				}
				int beltType = 0;
				vc22_n.sim_EvalStop();
				vc22_n.mbody_GetBeltType(ma, out beltType);
				// Clears only this bit and ORs in the new value; type 3 with value false gives (3
				// & ~1) | 0 = 2, and the lap bit stays set.
				vc22_n.mbody_SetBeltType(ma, (beltType & ~1) | (value ? 1 : 0));
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		[V.Lang.vc22_c("seatbelt_lap", "lapbelt", "Seat Belt")]
		[Category("Seat Belt")]
		[Browsable(true)]
		[XmlIgnore]
		[EditorAttribute(typeof(V.Core.Utils.vc22_o), typeof(UITypeEditor))]
		[MergableProperty(true)]
		public bool lapBelt
		{
			get
			{
				int beltType = 0;
				vc22_n.mbody_GetBeltType(ma, out beltType);
				return (beltType & 2) != 0;
			}
			set
			{
				if (!document.vl && !V.Forms.vc22_w.a().t())
				{
					return;
				}
				if (lapBelt == value)
				{
					return;
				}
				gg();
				vc22_ac.a();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new it(this));
				}
				int beltType = 0;
				vc22_n.sim_EvalStop();
				vc22_n.mbody_GetBeltType(ma, out beltType);
				// From 7, clearing the lap bit gives (7 & ~2) | 0 = 5.
				vc22_n.mbody_SetBeltType(ma, (beltType & ~2) | (value ? 2 : 0));
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		[XmlIgnore]
		[Category("Seat Belt")]
		[EditorAttribute(typeof(V.Core.Utils.vc22_o), typeof(UITypeEditor))]
		[V.Lang.vc22_c("seatbelt_right", "right side", "Seat Belt")]
		[MergableProperty(true)]
		[Browsable(true)]
		public bool rightBelt
		{
			get
			{
				int beltType = 0;
				vc22_n.mbody_GetBeltType(ma, out beltType);
				return (beltType & 4) != 0;
			}
			set
			{
				if (!document.vl && !V.Forms.vc22_w.a().t())
				{
					return;
				}
				if (rightBelt == value)
				{
					return;
				}
				gg();
				vc22_ac.a();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new it(this));
				}
				int beltType = 0;
				vc22_n.sim_EvalStop();
				vc22_n.mbody_GetBeltType(ma, out beltType);
				// From 3, setting the right side gives (3 & ~4) | 4 = 7.
				vc22_n.mbody_SetBeltType(ma, (beltType & ~4) | (value ? 4 : 0));
				gj();
				vc22_w.a(0.0, ma);
			}
		}

		/// <summary>
		/// Rebuilds qn from the native bodies; any exception goes to Console.Error and leaves qn as
		/// far as it got.
		/// </summary>
		protected void aj()
		{
			try
			{
				qn.Clear();
				int bodyIndex = 0;
				// number counts enabled bodies only, so sub-bodies are numbered 1, 2, 3 without
				// gaps even when a disabled body lies between them.
				int number = 0;
				int count;
				for (count = vc22_n.mbody_GetBodyCount(ma); bodyIndex < count; bodyIndex++)
				{
					int bodyId;
					IntPtr namePtr;
					if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
					{
						// The name arrives as a native pointer and becomes a string through
						// Marshal.PtrToStringAuto.
						vc22_n.mbody_GetBodyName(ma, bodyIndex, out namePtr);
						qn.Add(new il(this, bodyId, number = number + 1, Marshal.PtrToStringAuto(namePtr), color));
					}
				}
				// Each sub-body's colour becomes vc22_h.a(Color.White, its colour, shade * 50 /
				// count), using integer division; with four sub-bodies the third argument runs 12,
				// 25, 37, 50. With qn empty the loop never runs, so no division by zero happens.
				int shade = 0;
				foreach (il subBody in qn)
				{
					subBody.color = V.Core.Utils.vc22_h.a(Color.White, subBody.color, (shade = shade + 1) * 50 / qn.Count);
				}
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}

		public override string ap(double x, double y, int index, bool flag)
		{
			return null;
		}

		/// <summary>
		/// Loads a pose file into the native multibody. iq saves every body's rotation before
		/// mbody_LoadPose, and body_ToPlane and f8 follow as in the height setter.
		/// </summary>
		public void a(string posePath)
		{
			gg();
			vc22_ac.a();
			bj();
			if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
			{
				V.Core.UndoRedo.vc22_a.holdGlobal.a(new iq(this));
			}
			vc22_n.sim_EvalStop();
			vc22_n.mbody_LoadPose(ma, posePath);
			vc22_n.body_ToPlane(ma);
			f8();
			gj();
			vc22_w.a(0.0, ma);
		}

		/// <summary>
		/// Handed to leaders through p and w; when called, it clears the leader through the
		/// property, which runs its gate, its undo record and the refresh.
		/// </summary>
		protected void a(object sender, EventArgs e)
		{
			leader = null;
		}

		public override bool j()
		{
			return true;
		}

		/// <summary>
		/// Fills the editor either for the item g(document.selectedKey) returns, when that is a
		/// vc22_t.gv, or with this object's own start values. An exception goes to Console.Error,
		/// and editor.g() is returned in either case.
		/// </summary>
		protected override object aq(V.Forms.vc22_q editor, PointF point)
		{
			try
			{
				me = g(document.selectedKey);
				editor.a((object)me);
				if (me != null)
				{
					// editor.a receives the negation of isFirst only when me is not null.
					editor.a(!me.isFirst);
				}
				double zRef;
				if (me is vc22_t.gv)
				{
					zRef = ((vc22_t.gv)me).z;
					// deltaT and deltaS take opposite flags from isTimeSequence: 1 and -1 when it
					// is false, -1 and 1 when it is true.
					editor.a(me, "deltaT", 0, 30, 0.01, V.Lang.vc22_b.a().a("time", "time"), V.Lang.vc22_b.a().a("sec", "s"), (!me.isTimeSequence) ? 1 : -1, new V.Forms.vc22_i.a[0]);
					editor.a(me, "deltaS", 0, 200, 1.0, V.Lang.vc22_b.a().a("distance", "distance"), V.Lang.vc22_b.a().a("metre", "m"), (!me.isTimeSequence) ? (-1) : 1, new V.Forms.vc22_i.a[0]);
					editor.a(me, "brakeLag", 0, 5, 0.01, V.Lang.vc22_b.a().a("brakelag", "brake lag"), V.Lang.vc22_b.a().a("sec", "s"), new V.Forms.vc22_i.a[0]);
					editor.a(me, "aDecel", -15, 15, 0.01, V.Lang.vc22_b.a().a("acceleration", "acceleration"), V.Lang.vc22_b.a().a("m/s2", "m/s2"), new V.Forms.vc22_i.a[0]);
					editor.a(me, "minVel", 0, 250, 1, V.Lang.vc22_b.a().a("minvel", "min. velocity"), V.Lang.vc22_b.a().a("km/h", "km/h"), new V.Forms.vc22_i.a[0]);
					editor.a(me, "maxVel", 0, 250, 1, V.Lang.vc22_b.a().a("maxvel", "max. velocity"), V.Lang.vc22_b.a().a("km/h", "km/h"), new V.Forms.vc22_i.a[0]);
					editor.a(me, "radius", -1000, 1000, 0.1, V.Lang.vc22_b.a().a("radius", "radius"), V.Lang.vc22_b.a().a("metre", "m"), new V.Forms.vc22_i.a[0]);
					editor.a(me, "phi", -180, 180, 1, V.Lang.vc22_b.a().a("phi", "phi"), V.Lang.vc22_b.a().a("deg", "deg"), new V.Forms.vc22_i.a[0]);
					editor.a(me, "roll", -180, 180, 1, V.Lang.vc22_b.a().a("roll", "roll angle"), V.Lang.vc22_b.a().a("deg", "deg"), new V.Forms.vc22_i.a[0]);
					editor.a(me, "pitch", -90, 90, 1, V.Lang.vc22_b.a().a("pitch", "pitch angle"), V.Lang.vc22_b.a().a("deg", "deg"), new V.Forms.vc22_i.a[0]);
					// The z range is centred on the current z; a z of 2 gives -8 to 12.
					editor.a(me, "z", zRef - 10.0, zRef + 10.0, 0.1, V.Lang.vc22_b.a().a("zref", "z"), V.Lang.vc22_b.a().a("metre", "m"), new V.Forms.vc22_i.a[0]);
					if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
					{
						// While holding, gx is recorded only for an attached item, and jy for the
						// document in every case.
						if (me.isAttached)
						{
							V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_t.gv.gx((vc22_t.gv)me));
						}
						V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_c.jy(document));
					}
				}
				else
				{
					editor.a(this, "v0", 0, 250, 1, V.Lang.vc22_b.a().a("v0", "v (t=0s)"), V.Lang.vc22_b.a().a("km/h", "km/h"), new V.Forms.vc22_i.a[0]);
					editor.a(this, "vni0", -180, 180, 1, V.Lang.vc22_b.a().a("vni0", "vni (t=0s)"), V.Lang.vc22_b.a().a("deg", "deg"), new V.Forms.vc22_i.a[0]);
					editor.a(this, "vnz0", -90, 90, 1, V.Lang.vc22_b.a().a("vnz0", "vnz (t=0s)"), V.Lang.vc22_b.a().a("deg", "deg"), new V.Forms.vc22_i.a[0]);
					editor.a(this, "phi0", -180, 180, 1, V.Lang.vc22_b.a().a("phi0", "phi (t=0s)"), V.Lang.vc22_b.a().a("deg", "deg"), new V.Forms.vc22_i.a[0]);
					// The adhesion row passes document.frictionIntervals where the other rows pass
					// an empty array.
					editor.a(this, "adhesion", 0.01, 5, 0.01, V.Lang.vc22_b.a().a("adhesion", "adhesion"), "",
						document.frictionIntervals);
					vc22_ac.a();
					// im is recorded before bj and before jy.
					if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
					{
						V.Core.UndoRedo.vc22_a.holdGlobal.a(new im(this));
						bj();
						V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_c.jy(document));
					}
				}
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
			return editor.g();
		}

		public override void ac()													// restore seat belt leader
		{
			// savedLeaderId is set only by the XMLleaderID setter. Looking the leader up needs
			// document set and the leader already present in it; when found, it receives handler a
			// through p.
			vc22_n.mbody_SetLeader(ma, savedLeaderId);
			if (leader != null)
			{
				leader.p(new EventHandler(a));
			}
		}

		[XmlAttribute("id")]
		[Browsable(false)]
		public int XMLid
		{
			get
			{
				// Written as an XML attribute, and XmlSerializer reads attributes before child
				// elements, so the setter fills ma before Bodies, Joints and the other elements
				// below use it.
				return ma;
			}
			set
			{
				// sim_AddMultiBody receives the stored id and a null path; the handle also goes to
				// the static vc22_t.gv.mj.
				ma = vc22_n.sim_AddMultiBody(value, null);
				vc22_t.gv.mj = ma;
			}
		}

		[XmlArray("Bodies")]
		[Browsable(false)]
		public ig[] XMLbodies
		{
			get
			{
				// Snapshots enabled bodies only; on an exception the getter returns null.
				try
				{
					ArrayList arrayList = new ArrayList();
					for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(ma); bodyIndex++)
					{
						int bodyId;
						if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(ma, bodyIndex)) != 0)
						{
							arrayList.Add(new ig(ma, bodyId));
						}
					}
					return (ig[])arrayList.ToArray(typeof(ig));
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
				}
				return null;
			}
			set
			{
				// When reading XML, each ig adds its body to ma through a(ma); a null array does
				// nothing.
				if (value != null)
				{
					ig[] bodies = value;
					for (int i = 0; i < bodies.Length; i++)
					{
						bodies[i].a(ma);
					}
				}
			}
		}

		[Browsable(false)]
		[XmlArray("Joints")]
		public ih[] XMLjoints
		{
			get
			{
				try
				{
					ArrayList arrayList = new ArrayList();
					// Saves by index only the joints that mbody_IsJointEnabled reports as nonzero.
					for (int jointIndex = 0; jointIndex < vc22_n.mbody_GetJointCount(ma); jointIndex++)
					{
						if (vc22_n.mbody_IsJointEnabled(ma, jointIndex) != 0)
						{
							arrayList.Add(new ih(ma, jointIndex));
						}
					}
					return arrayList.ToArray(typeof(ih)) as ih[];
				}
				catch (Exception x)
				{
					Console.Error.WriteLine(x);
				}
				return null;
			}
			set
			{
				if (value != null)
				{
					ih[] joints = value;
					for (int i = 0; i < joints.Length; i++)
					{
						joints[i].a(ma);
					}
				}
			}
		}

		[Browsable(false)]
		[XmlArray("NoContacts")]
		public ii[] XMLnoContacts
		{
			get
			{
				try
				{
					ArrayList arrayList = new ArrayList();
					// Every no-contact pair is saved; unlike bodies and joints, no enabled test is
					// made.
					for (int contactIndex = 0; contactIndex < vc22_n.mbody_GetNoContactCount(ma); contactIndex++)
					{
						arrayList.Add(new ii(ma, contactIndex));
					}
					return (ii[])arrayList.ToArray(typeof(ii));
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
				}
				return null;
			}
			set
			{
				if (value != null)
				{
					ii[] noContacts = value;
					for (int i = 0; i < noContacts.Length; i++)
					{
						noContacts[i].a(ma);
					}
				}
			}
		}

		[XmlElement("Surface")]
		[Browsable(false)]
		public ij XMLsurface
		{
			get
			{
				// Builds a fresh ij snapshot on every read.
				return new ij(ma);
			}
			set
			{
				// A missing Surface element leaves the native surface as it is.
				value?.a(ma);
			}
		}

		[XmlElement("Color")]
		[Browsable(false)]
		public string XMLcolor
		{
			get
			{
				return new ColorConverter().ConvertToString(base.color);
			}
			set
			{
				// Semicolons become commas before parsing; each channel is scaled to 0..1 for the
				// native body, so R 255 gives 1.0 and 51 gives 0.2. base.color is not written
				// here.
				Color color = (Color)new ColorConverter().ConvertFromString(value.Replace(";", ","));
				vc22_n.body_SetColor(ma, color.R / 255.0, color.G / 255.0, color.B / 255.0, color.A / 255.0);
			}
		}

		[Browsable(false)]
		[XmlElement("Height")]
		public double XMLheight
		{
			get
			{
				return vc22_n.mbody_GetHeight(ma);
			}
			set
			{
				// The third argument is 0 here, against the 1 the height property passes, and no
				// body_ToPlane follows.
				vc22_n.mbody_SetHeight(ma, value, 0);
			}
		}

		[XmlElement("ReferenceHeight")]
		[Browsable(false)]
		public double XMLrefHeight
		{
			get
			{
				return vc22_n.mbody_GetRefHeight(ma);
			}
			set
			{
				vc22_n.mbody_SetRefHeight(ma, value);
			}
		}

		[Browsable(false)]
		[XmlElement("X0")]
		public double XMLx0
		{
			get
			{
				// Each position element reads all three native components and writes one back, so
				// X0, Y0 and Z0 can arrive in any order.
				vc22_n.body_GetInitialPosition(ma, out double x, out _, out _);
				return x;
			}
			set
			{
				vc22_n.body_GetInitialPosition(ma, out _, out double y, out double z);
				vc22_n.body_SetInitialPosition(ma, value, y, z);
			}
		}

		[XmlElement("Y0")]
		[Browsable(false)]
		public double XMLy0
		{
			get
			{
				vc22_n.body_GetInitialPosition(ma, out _, out double y, out _);
				return y;
			}
			set
			{
				vc22_n.body_GetInitialPosition(ma, out double x, out _, out double z);
				vc22_n.body_SetInitialPosition(ma, x, value, z);
			}
		}

		[XmlElement("Z0")]
		[Browsable(false)]
		public double XMLz0
		{
			get
			{
				vc22_n.body_GetInitialPosition(ma, out _, out _, out double z);
				return z;
			}
			set
			{
				vc22_n.body_GetInitialPosition(ma, out var x, out var y, out _);
				vc22_n.body_SetInitialPosition(ma, x, y, value);
			}
		}

		[Browsable(false)]
		[XmlElement("Phi0")]
		public double XMLphi0
		{
			get
			{
				// Returns the base phi0, while the setter passes the value through vc22_h.f and
				// keeps the other two rotation components; Roll0 and Pitch0 work the same way.
				return phi0;
			}
			set
			{
				vc22_n.body_GetInitialRotation(ma, out double x, out double y, out _);
				vc22_n.body_SetInitialRotation(ma, x, y, V.Core.Utils.vc22_h.f(value), 0);
			}
		}

		[XmlElement("Roll0")]
		[Browsable(false)]
		public double XMLroll0
		{
			get
			{
				return roll0;
			}
			set
			{
				vc22_n.body_GetInitialRotation(ma, out _, out double y, out double z);
				vc22_n.body_SetInitialRotation(ma, V.Core.Utils.vc22_h.f(value), y, z, 0);
			}
		}

		[Browsable(false)]
		[XmlElement("Pitch0")]
		public double XMLpitch0
		{
			get
			{
				return pitch0;
			}
			set
			{
				vc22_n.body_GetInitialRotation(ma, out double x, out _, out double z);
				vc22_n.body_SetInitialRotation(ma, x, V.Core.Utils.vc22_h.f(value), z, 0);
			}
		}

		[Browsable(false)]
		[XmlElement("VX0")]
		public double XMLvx0
		{
			get
			{
				vc22_n.body_GetInitialLinearVelocity(ma, out var x, out _, out _);
				// Velocities pass through vc22_h.e when saved and vc22_h.d when loaded, and the
				// other two components are kept.
				return V.Core.Utils.vc22_h.e(x);
			}
			set
			{
				vc22_n.body_GetInitialLinearVelocity(ma, out _, out double y, out double z);
				vc22_n.body_SetInitialLinearVelocity(ma, V.Core.Utils.vc22_h.d(value), y, z);
			}
		}

		[Browsable(false)]
		[XmlElement("VY0")]
		public double XMLvy0
		{
			get
			{
				vc22_n.body_GetInitialLinearVelocity(ma, out _, out var y, out _);
				return V.Core.Utils.vc22_h.e(y);
			}
			set
			{
				vc22_n.body_GetInitialLinearVelocity(ma, out var x, out _, out var z);
				vc22_n.body_SetInitialLinearVelocity(ma, x, V.Core.Utils.vc22_h.d(value), z);
			}
		}

		[Browsable(false)]
		[XmlElement("VZ0")]
		public double XMLvz0
		{
			get
			{
				vc22_n.body_GetInitialLinearVelocity(ma, out _, out _, out var z);
				return V.Core.Utils.vc22_h.e(z);
			}
			set
			{
				vc22_n.body_GetInitialLinearVelocity(ma, out var x, out var y, out _);
				vc22_n.body_SetInitialLinearVelocity(ma, x, y, V.Core.Utils.vc22_h.d(value));
			}
		}

		[XmlElement("Q0X")]
		[Browsable(false)]
		public double XMLq0x
		{
			get
			{
				// Each quaternion element rewrites one of the four native components and keeps the
				// other three.
				vc22_n.body_GetInitialRotationQ(ma, out var x, out double _, out double _, out _);
				return x;
			}
			set
			{
				vc22_n.body_GetInitialRotationQ(ma, out _, out double y, out double z, out double w);
				vc22_n.body_SetInitialRotationQ(ma, value, y, z, w);
			}
		}

		[XmlElement("Q0Y")]
		[Browsable(false)]
		public double XMLq0y
		{
			get
			{
				vc22_n.body_GetInitialRotationQ(ma, out _, out var y, out _, out _);
				return y;
			}
			set
			{
				vc22_n.body_GetInitialRotationQ(ma, out var x, out _, out var z, out var w);
				vc22_n.body_SetInitialRotationQ(ma, x, value, z, w);
			}
		}

		[XmlElement("Q0Z")]
		[Browsable(false)]
		public double XMLq0z
		{
			get
			{
				vc22_n.body_GetInitialRotationQ(ma, out _, out _, out var z, out _);
				return z;
			}
			set
			{
				vc22_n.body_GetInitialRotationQ(ma, out var x, out var y, out _, out var w);
				vc22_n.body_SetInitialRotationQ(ma, x, y, value, w);
			}
		}

		[XmlElement("Q0W")]
		[Browsable(false)]
		public double XMLq0w
		{
			get
			{
				vc22_n.body_GetInitialRotationQ(ma, out _, out _, out _, out var w);
				return w;
			}
			set
			{
				vc22_n.body_GetInitialRotationQ(ma, out var x, out var y, out var z, out _);
				vc22_n.body_SetInitialRotationQ(ma, x, y, z, value);
			}
		}

		[XmlElement("V4X0")]
		[Browsable(false)]
		public double XMLv4x0
		{
			get
			{
				// The four-component velocity is saved and loaded one component at a time, like
				// the quaternion.
				vc22_n.body_GetInitialLinearVelocity4(ma, out var x, out double _, out double _, out _);
				return x;
			}
			set
			{
				vc22_n.body_GetInitialLinearVelocity4(ma, out _, out double y, out double z, out double w);
				vc22_n.body_SetInitialLinearVelocity4(ma, value, y, z, w);
			}
		}

		[XmlElement("V4Y0")]
		[Browsable(false)]
		public double XMLv4y0
		{
			get
			{
				vc22_n.body_GetInitialLinearVelocity4(ma, out _, out double y, out _, out _);
				return y;
			}
			set
			{
				vc22_n.body_GetInitialLinearVelocity4(ma, out var x, out _, out var z, out var w);
				vc22_n.body_SetInitialLinearVelocity4(ma, x, value, z, w);
			}
		}

		[Browsable(false)]
		[XmlElement("V4Z0")]
		public double XMLv4z0
		{
			get
			{
				vc22_n.body_GetInitialLinearVelocity4(ma, out _, out _, out var z, out _);
				return z;
			}
			set
			{
				vc22_n.body_GetInitialLinearVelocity4(ma, out var x, out var y, out _, out var w);
				vc22_n.body_SetInitialLinearVelocity4(ma, x, y, value, w);
			}
		}

		[XmlElement("V4W0")]
		[Browsable(false)]
		public double XMLv4w0
		{
			get
			{
				vc22_n.body_GetInitialLinearVelocity4(ma, out _, out _, out _, out var w);
				return w;
			}
			set
			{
				vc22_n.body_GetInitialLinearVelocity4(ma, out var x, out var y, out var z, out _);
				vc22_n.body_SetInitialLinearVelocity4(ma, x, y, z, value);
			}
		}

		[Browsable(false)]
		[XmlElement("LeaderID")]
		public int XMLleaderID
		{
			get
			{
				// Saves the live native leader id, -1 when there is none.
				vc22_n.mbody_GetLeader(ma, out int leaderId);
				return leaderId;
			}
			set
			{
				// Only stored here, since the leader may not be loaded yet; ac() applies it.
				savedLeaderId = value;
			}
		}

		[Browsable(false)]
		[XmlElement("SeatBeltType")]
		public int XMLseatBeltType
		{
			get
			{
				vc22_n.mbody_GetBeltType(ma, out int beltType);
				return beltType;
			}
			set
			{
				// The whole belt int, with bits 1, 2 and 4 as the belt properties use them.
				vc22_n.mbody_SetBeltType(ma, value);
			}
		}

		[XmlElement("AlignToPlane")]
		[Browsable(false)]
		public bool XMLalignToPlane
		{
			get
			{
				return alignToPlane;
			}
			set
			{
				vc22_n.body_SetToPlane(ma, value ? 1 : 0);
			}
		}

		[Browsable(false)]
		[XmlElement("KinematicSequence")]
		public object[] XMLkinematicSequences
		{
			get
			{
				return kinematicSequences;
			}
			set
			{
			}
		}

		[XmlType("Body")]
		[TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
		public class ig
		{
			[XmlAttribute("id")]
			public int id = -1;

			[XmlAttribute("name")]
			public string name = null;

			[XmlAttribute("x")]
			public double x = 1;

			[XmlAttribute("y")]
			public double y = 1;

			[XmlAttribute("z")]
			public double z = 1;

			[XmlAttribute("w")]
			public double w = 2;

			[XmlAttribute("mass")]
			public double mass = 10;

			[XmlAttribute("px")]
			public double px = 0;

			[XmlAttribute("py")]
			public double py = 0;

			[XmlAttribute("pz")]
			public double pz = 0;

			[XmlAttribute("qx")]
			public double qx = 0;

			[XmlAttribute("qy")]
			public double qy = 0;

			[XmlAttribute("qz")]
			public double qz = 0;

			[XmlAttribute("qw")]
			public double qw = 1;

			[XmlAttribute("sx")]
			public double sx = 1;

			[XmlAttribute("sy")]
			public double sy = 1;

			[XmlAttribute("sz")]
			public double sz = 1;

			[XmlAttribute("sf")]
			public double sf = 0.8;

			[XmlAttribute("sr")]
			public double sr = 0.1;

			[XmlAttribute("df")]
			public double df = 0.2;

			[XmlAttribute("dr")]
			public double dr = 0.1;

			[XmlAttribute("adhesion")]
			public double adhesion = 0.78;

			[XmlAttribute("sit")]
			public int sit = 0;

			[XmlAttribute("belt")]
			public int belt = 0;

			[XmlAttribute("bx")]
			public double bx = 0;

			[XmlAttribute("by")]
			public double by = 0;

			[XmlAttribute("bz")]
			public double bz = 0;

			public ig()
			{
			}

			public ig(int multibodyId, int bodyId)
			{
				// id is set to bodyId inside the call; the name arrives as a native pointer and is
				// converted with PtrToStringAuto.
				vc22_n.mbody_GetBodyParams(multibodyId, id = bodyId, out IntPtr namePtr, out x, out y, out z, out w, out mass, out px, out py, out pz, out qx, out qy, out qz, out qw, out sx, out sy, out sz, out sf, out sr, out df, out dr, out adhesion, out sit, out belt, out bx, out by, out bz);
				name = Marshal.PtrToStringAuto(namePtr);
			}

			public void a(int multibodyId)
			{
				// Hands every field, id included, to mbody_AddBody in the same order
				// mbody_GetBodyParams filled them.
				vc22_n.mbody_AddBody(multibodyId, id, name, x, y, z, w, mass, px, py, pz, qx, qy, qz, qw, sx, sy, sz, sf, sr, df, dr, adhesion, sit, belt, bx, by, bz);
			}
		}

		[TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
		[XmlType("Joint")]
		public class ih
		{
			[XmlAttribute("name")]
			public string name = null;

			[XmlAttribute("id0")]
			public int id0 = -1;

			[XmlAttribute("id1")]
			public int id1 = -1;

			[XmlAttribute("type")]
			public int type = 0;

			[XmlAttribute("a0x")]
			public double a0x = 0;

			[XmlAttribute("a0y")]
			public double a0y = 0;

			[XmlAttribute("a0z")]
			public double a0z = 0;

			[XmlAttribute("a1x")]
			public double a1x = 0;

			[XmlAttribute("a1y")]
			public double a1y = 0;

			[XmlAttribute("a1z")]
			public double a1z = 0;

			[XmlAttribute("d0x")]
			public double d0x = 0;

			[XmlAttribute("d0y")]
			public double d0y = 0;

			[XmlAttribute("d0z")]
			public double d0z = 0;

			[XmlAttribute("d1x")]
			public double d1x = 0;

			[XmlAttribute("d1y")]
			public double d1y = 0;

			[XmlAttribute("d1z")]
			public double d1z = 0;

			[XmlAttribute("q0x")]
			public double q0x = 0;

			[XmlAttribute("q0y")]
			public double q0y = 0;

			[XmlAttribute("q0z")]
			public double q0z = 0;

			[XmlAttribute("q0w")]
			public double q0w = 1;

			[XmlAttribute("q1x")]
			public double q1x = 0;

			[XmlAttribute("q1y")]
			public double q1y = 0;

			[XmlAttribute("q1z")]
			public double q1z = 0;

			[XmlAttribute("q1w")]
			public double q1w = 1;

			[XmlAttribute("lo0")]
			public double lo0 = 0;

			[XmlAttribute("lo1")]
			public double lo1 = 0;

			[XmlAttribute("hi0")]
			public double hi0 = 0;

			[XmlAttribute("hi1")]
			public double hi1 = 0;

			public ih()
			{
			}

			public ih(int multibodyId, int jointIndex)
			{
				// The joint index is used only to read the joint; on load, joints are added in
				// file order through mbody_AddJoint.
				vc22_n.mbody_GetJointParams(multibodyId, jointIndex, out IntPtr namePtr, out id0, out id1, out type, out a0x, out a0y, out a0z, out a1x, out a1y, out a1z, out d0x, out d0y, out d0z, out d1x, out d1y, out d1z, out q0x, out q0y, out q0z, out q0w, out q1x, out q1y, out q1z, out q1w, out lo0, out lo1, out hi0, out hi1);
				name = Marshal.PtrToStringAuto(namePtr);
			}

			public void a(int multibodyId)
			{
				vc22_n.mbody_AddJoint(multibodyId, name, id0, id1, type, a0x, a0y, a0z, a1x, a1y, a1z, d0x, d0y, d0z, d1x, d1y, d1z, q0x, q0y, q0z, q0w, q1x, q1y, q1z, q1w, lo0, lo1, hi0, hi1);
			}
		}

		[TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
		[XmlType("NoContact")]
		public class ii
		{
			[XmlAttribute("id0")]
			public int id0 = -1;

			[XmlAttribute("id1")]
			public int id1 = -1;

			public ii()
			{
			}

			public ii(int multibodyId, int contactIndex)
			{
				vc22_n.mbody_GetNoContactParams(multibodyId, contactIndex, out id0, out id1);
			}

			public void a(int multibodyId)
			{
				vc22_n.mbody_AddNoContact(multibodyId, id0, id1);
			}
		}

		[TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
		[XmlType("Surface")]
		public class ij
		{
			[XmlAttribute("path")]
			public string path = null;

			[XmlElement("OffsetMatrix")]
			public ik[] matrices = null;

			public ij()
			{
			}

			public ij(int multibodyId)
			{
				vc22_n.mbody_GetSurfacePath(multibodyId, out IntPtr pathPtr);
				// configGlobal.a receives true when the path is saved and false when it is loaded.
				path = vc22_l.configGlobal.a(Marshal.PtrToStringAuto(pathPtr), true);
				try
				{
					ArrayList arrayList = new ArrayList();
					for (int bodyIndex = 0; bodyIndex < vc22_n.mbody_GetBodyCount(multibodyId); bodyIndex++)
					{
						int bodyId;
						if (vc22_n.body_IsEnabled(bodyId = vc22_n.mbody_GetBodyID(multibodyId, bodyIndex)) != 0)
						{
							arrayList.Add(new ik(multibodyId, bodyId));
						}
					}
					// On an exception matrices stays null, and a(multibodyId) then applies only
					// the path.
					matrices = (ik[])arrayList.ToArray(typeof(ik));
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
				}
			}

			public void a(int multibodyId)
			{
				// The path is applied before the matrices.
				if (path != null)
				{
					vc22_n.mbody_SetSurfacePath(multibodyId, vc22_l.configGlobal.a(path, false));
				}
				if (matrices != null)
				{
					ik[] array = matrices;
					for (int i = 0; i < array.Length; i++)
					{
						array[i].a(multibodyId);
					}
				}
			}

			[TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
			[XmlType("OffsetMatrix")]
			public class ik
			{
				[XmlAttribute("id")]
				public int id = -1;

				[XmlAttribute("m00")]
				public double m00 = 1;

				[XmlAttribute("m01")]
				public double m01 = 0;

				[XmlAttribute("m02")]
				public double m02 = 0;

				[XmlAttribute("m03")]
				public double m03 = 0;

				[XmlAttribute("m10")]
				public double m10 = 0;

				[XmlAttribute("m11")]
				public double m11 = 1;

				[XmlAttribute("m12")]
				public double m12 = 0;

				[XmlAttribute("m13")]
				public double m13 = 0;

				[XmlAttribute("m20")]
				public double m20 = 0;

				[XmlAttribute("m21")]
				public double m21 = 0;

				[XmlAttribute("m22")]
				public double m22 = 1;

				[XmlAttribute("m23")]
				public double m23 = 0;

				[XmlAttribute("m30")]
				public double m30 = 0;

				[XmlAttribute("m31")]
				public double m31 = 0;

				[XmlAttribute("m32")]
				public double m32 = 0;

				[XmlAttribute("m33")]
				public double m33 = 1;

				public ik()
				{
				}

				public ik(int multibodyId, int bodyId)
				{
					// id is set to bodyId inside the call, and a(multibodyId) writes the matrix
					// back to that same id.
					vc22_n.mbody_GetOffsetMatrix(multibodyId, id = bodyId, out m00, out m01, out m02, out m03, out m10, out m11, out m12, out m13, out m20, out m21, out m22, out m23, out m30, out m31, out m32, out m33);
				}

				public void a(int multibodyId)
				{
					vc22_n.mbody_SetOffsetMatrix(multibodyId, id, m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
				}
			}
		}

		[XmlType("DrawSubBody")]
		[TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
		public class il : vc22_t
		{
			protected vc22_s qp = null;

			protected Color b = Color.Black;

			/// <summary>
			/// The 1-based number aj assigns; -1 until the constructor sets it.
			/// </summary>
			protected int c = -1;

			public il(vc22_s owner, int bodyId, int bodyNumber, string bodyName, Color bodyColor)
			{
				qp = owner;
				ma = bodyId;
				c = bodyNumber;
				mb = bodyName;
				b = bodyColor;
			}

			[Browsable(false)]
			[XmlIgnore]
			public override int number
			{
				get
				{
					return c;
				}
			}

			[XmlIgnore]
			[Browsable(false)]
			public override Color color
			{
				get
				{
					return b;
				}
				set
				{
					b = value;
				}
			}

			[XmlIgnore]
			[Browsable(false)]
			public override vc22_c document
			{
				get
				{
					return qp.document;
				}
				set
				{
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public vc22_s multibody
			{
				get
				{
					return qp;
				}
			}
		}

		/// <summary>
		/// Undo step for the five contact values of every body. It snapshots them when constructed,
		/// and each call to a swaps the live values with the stored ones, so the same object serves
		/// both undo and redo.
		/// </summary>
		public class im : V.Core.UndoRedo.vc22_b
		{
			private vc22_t target = null;

			private double[] savedParams = null;

			public im(vc22_t owner)
			{
				int count = vc22_n.mbody_GetBodyCount((target = owner).id);
				// Five doubles per body: static friction, static restitution, dynamic friction,
				// dynamic restitution, adhesion; body 2's adhesion sits at 2 * 5 + 4 = 14. All
				// bodies are read, enabled or not, and with no bodies the array stays null.
				savedParams = ((count > 0) ? new double[count * 5] : null);
				if (savedParams == null)
				{
					return;
				}
				for (int i = 0; i < count; i++)
				{
					int bodyId;
					vc22_n.body_GetStaticFriction(bodyId = vc22_n.mbody_GetBodyID(target.id, i), out savedParams[i * 5]);
					vc22_n.body_GetStaticRestitution(bodyId, out savedParams[i * 5 + 1]);
					vc22_n.body_GetDynamicFriction(bodyId, out savedParams[i * 5 + 2]);
					vc22_n.body_GetDynamicRestitution(bodyId, out savedParams[i * 5 + 3]);
					vc22_n.body_GetAdhesion(bodyId, out savedParams[i * 5 + 4]);
				}
			}

			public void Dispose()
			{
				target = null;
				savedParams = null;
			}

			public String b()
			{
				// The localised "setparams" label, defaulting to "set params", which every undo
				// step here returns; the explicit interface member a forwards to it.
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}

			String V.Core.UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			/// <summary>
			/// state is not read: current values are read first, the saved ones written, and then
			/// the current ones kept, so a second call reverses the first.
			/// </summary>
			public void a(bool state)
			{
				vc22_n.sim_EvalStop();
				int count = vc22_n.mbody_GetBodyCount(target.id);
				double[] current = ((count > 0) ? new double[count * 5] : null);
				if (current != null)
				{
					for (int i = 0; i < count; i++)
					{
						int bodyId = vc22_n.mbody_GetBodyID(target.id, i);
						vc22_n.body_GetStaticFriction(bodyId, out current[i * 5]);
						vc22_n.body_GetStaticRestitution(bodyId, out current[i * 5 + 1]);
						vc22_n.body_GetDynamicFriction(bodyId, out current[i * 5 + 2]);
						vc22_n.body_GetDynamicRestitution(bodyId, out current[i * 5 + 3]);
						vc22_n.body_GetAdhesion(bodyId, out current[i * 5 + 4]);
					}
				}
				if (savedParams != null)
				{
					for (int j = 0; j < count; j++)
					{
						int bodyId = vc22_n.mbody_GetBodyID(target.id, j);
						vc22_n.body_SetStaticFriction(bodyId, savedParams[j * 5]);
						vc22_n.body_SetStaticRestitution(bodyId, savedParams[j * 5 + 1]);
						vc22_n.body_SetDynamicFriction(bodyId, savedParams[j * 5 + 2]);
						vc22_n.body_SetDynamicRestitution(bodyId, savedParams[j * 5 + 3]);
						vc22_n.body_SetAdhesion(bodyId, savedParams[j * 5 + 4]);
					}
				}
				savedParams = current;
				vc22_w.a(0.0, target.id, false, -1);
			}
		}

		/// <summary>
		/// Undo step for the multibody height, swapped on each call and written with the same third
		/// argument of 1 as the height property.
		/// </summary>
		public class io : V.Core.UndoRedo.vc22_b
		{
			private vc22_t target = null;

			private double savedHeight = 1;

			public io(vc22_t owner)
			{
				savedHeight = vc22_n.mbody_GetHeight((target = owner).id);
			}

			public void Dispose()
			{
				target = null;
			}

			public String b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}

			String V.Core.UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			public void a(bool state)
			{
				vc22_n.sim_EvalStop();
				double height = vc22_n.mbody_GetHeight(target.id);
				vc22_n.mbody_SetHeight(target.id, savedHeight, 1);
				savedHeight = height;
				vc22_w.a(0.0, target.id, false, -1);
			}
		}

		/// <summary>
		/// Undo step holding one mass per body, read with mbody_GetBodyMass and written back with
		/// mbody_SetBodyMass on each swap.
		/// </summary>
		public class ip : V.Core.UndoRedo.vc22_b
		{
			private vc22_t target = null;

			private double[] savedMasses = null;

			public ip(vc22_t owner)
			{
				int count = vc22_n.mbody_GetBodyCount((target = owner).id);
				savedMasses = ((count > 0) ? new double[count] : null);
				if (savedMasses == null)
				{
					return;
				}
				for (int i = 0; i < count; i++)
				{
					savedMasses[i] = vc22_n.mbody_GetBodyMass(target.id, i);
				}
			}

			public void Dispose()
			{
				target = null;
				savedMasses = null;
			}

			public String b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}

			String V.Core.UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			public void a(bool state)
			{
				vc22_n.sim_EvalStop();
				int count = vc22_n.mbody_GetBodyCount(target.id);
				double[] current = ((count > 0) ? new double[count] : null);
				if (current != null)
				{
					for (int i = 0; i < count; i++)
					{
						current[i] = vc22_n.mbody_GetBodyMass(target.id, i);
					}
				}
				if (savedMasses != null)
				{
					for (int j = 0; j < count; j++)
					{
						vc22_n.mbody_SetBodyMass(target.id, j, savedMasses[j]);
					}
				}
				savedMasses = current;
				vc22_w.a(0.0, target.id, false, -1);
			}
		}

		/// <summary>
		/// Undo step for body rotations: four doubles per body, in the order mbody_GetBodyRotationQ
		/// returns them, swapped on each call.
		/// </summary>
		public class iq : V.Core.UndoRedo.vc22_b
		{
			private vc22_t target = null;

			private double[] savedRotations = null;

			public iq(vc22_t owner)
			{
				int count = vc22_n.mbody_GetBodyCount((target = owner).id);
				savedRotations = ((count > 0) ? new double[count * 4] : null);
				if (savedRotations == null)
				{
					return;
				}
				for (int i = 0; i < count; i++)
				{
					vc22_n.mbody_GetBodyRotationQ(target.id, i, out savedRotations[i * 4], out savedRotations[i * 4 + 1], out savedRotations[i * 4 + 2], out savedRotations[i * 4 + 3]);
				}
			}

			public void Dispose()
			{
				target = null;
				savedRotations = null;
			}

			public String b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}

			String V.Core.UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			public void a(bool state)
			{
				vc22_n.sim_EvalStop();
				int count = vc22_n.mbody_GetBodyCount(target.id);
				double[] current = ((count > 0) ? new double[count * 4] : null);
				if (current != null)
				{
					for (int i = 0; i < count; i++)
					{
						vc22_n.mbody_GetBodyRotationQ(target.id, i, out current[i * 4], out current[i * 4 + 1], out current[i * 4 + 2], out current[i * 4 + 3]);
					}
				}
				if (savedRotations != null)
				{
					for (int j = 0; j < count; j++)
					{
						vc22_n.mbody_SetBodyRotationQ(target.id, j, savedRotations[j * 4], savedRotations[j * 4 + 1], savedRotations[j * 4 + 2], savedRotations[j * 4 + 3]);
					}
				}
				savedRotations = current;
				vc22_w.a(0.0, target.id, false, -1);
			}
		}

		/// <summary>
		/// Undo step for the leader link; it swaps the leader through the property, not the native
		/// call.
		/// </summary>
		public class ir : V.Core.UndoRedo.vc22_b
		{
			private vc22_s multibody = null;

			private vc22_r savedLeader = null;

			public ir(vc22_s owner)
			{
				savedLeader = (multibody = owner).leader;
			}

			public void Dispose()
			{
				multibody = null;
				savedLeader = null;
			}

			public String b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}

			String V.Core.UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			public void a(bool state)
			{
				vc22_r current = multibody.leader;
				// Runs the full leader setter, so the vl gate, the handler rewiring through w and
				// p and the refresh all run again.
				multibody.leader = savedLeader;
				savedLeader = current;
			}
		}

		/// <summary>
		/// Undo step for the whole belt int; the initial 3 is replaced by the native value in the
		/// constructor.
		/// </summary>
		public class it : V.Core.UndoRedo.vc22_b
		{
			private vc22_s multibody = null;

			private int savedBeltType = 3;

			public it(vc22_s owner)
			{
				vc22_n.mbody_GetBeltType((multibody = owner).id, out savedBeltType);
			}

			public void Dispose()
			{
				multibody = null;
			}

			public String b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}

			String V.Core.UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			public void a(bool state)
			{
				vc22_n.sim_EvalStop();
				vc22_n.mbody_GetBeltType(multibody.id, out int type);
				vc22_n.mbody_SetBeltType(multibody.id, savedBeltType);
				savedBeltType = type;
				vc22_w.a(0.0, multibody.id, false, -1);
			}
		}
	}
}
