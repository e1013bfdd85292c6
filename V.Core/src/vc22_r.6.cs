/*
 * Maps car settings between XML and native state through the handle ma. On the vc22_r side, each
 * XML property's setter reads the current group of values from vc22_n (size, inertia, initial
 * pose, velocities, hitch parameters), replaces one component and writes the whole group back, so
 * the other components keep their values. Some getters return a field of the class, while others
 * query vc22_n directly. The nested hp class is one entry of a car sequence, addressed by pc
 * inside the sequence list of mg.id. Its editable properties share one order: bound the value,
 * compare it with the current value, call mg.fv(), record an hr undo entry if holdGlobal is
 * holding, write through vc22_n, then call mg.fy().
 */
using System.ComponentModel;
using System.Xml.Serialization;
using V.Core.Utils.ComponentModel;
using V.Core.UndoRedo;

namespace V.Core
{
	/// <summary>
	/// Generic cars
	/// </summary>
	public partial class vc22_r: vc22_t, Utils.ComponentModel.vc22_b
	{


		#region Serialization

		/// <summary>
		/// The getter returns the width field, but the setter writes through vc22_n: it reads
		/// length, width and height, then sets them back with only the second (width) replaced.
		/// </summary>
		[
		XmlElement("Width"),
		Browsable(false)
		]
		public double XMLwidth{
			get{return width;}
			set{
				vc22_n.body_GetSize(ma, out double lengthVal, out double widthVal, out double heightVal);
				vc22_n.body_SetSize(ma, lengthVal, value, heightVal);
			}
		}

		/// <summary>
		/// Same read-modify-write as XMLwidth, but only the third size value (height) is replaced.
		/// </summary>
		[
		XmlElement("Height"),
		Browsable(false)
		]
		public double XMLheight{
			get{return height;}
			set{
				vc22_n.body_GetSize(ma, out double lengthVal, out double widthVal, out double heightVal);
				vc22_n.body_SetSize(ma, lengthVal, widthVal, value);
			}
		}

		/// <summary>
		/// Mass is a single value, so the setter writes it directly without reading anything first.
		/// </summary>
		[
		XmlElement("Mass"),
		Browsable(false)
		]
		public double XMLmass{
			get{return mass;}
			set{
				vc22_n.body_SetMass(ma, value);
			}
		}
	
		/// <summary>
		/// The inertia setters read all three components and replace one of them: first for X,
		/// second for Y, third for Z.
		/// </summary>
		[
		XmlElement("InertiaX"),
		Browsable(false)
		]
		public double XMLinertiaX{
			get{return inertiax;}
			set{
				vc22_n.body_GetInertia(ma, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInertia(ma, value, yVal, zVal);
			}
		}

		[
		XmlElement("InertiaY"),
		Browsable(false)
		]
		public double XMLinertiaY{
			get{return inertiay;}
			set{
				vc22_n.body_GetInertia(ma, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInertia(ma, xVal, value, zVal);
			}
		}

		[
		XmlElement("InertiaZ"),
		Browsable(false)
		]
		public double XMLinertiaZ{
			get{return inertiaz;}
			set{
				vc22_n.body_GetInertia(ma, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInertia(ma, xVal, yVal, value);
			}
		}

		/// <summary>
		/// Unlike width or mass, the initial-position getters read vc22_n rather than a field, so
		/// they always report the native value.
		/// </summary>
		[
		XmlElement("X0"),
		Browsable(false)
		]
		public double XMLx0{
			get{
				vc22_n.body_GetInitialPosition(ma, out double xVal, out double yVal, out double zVal);
				return xVal;
			}
			set{
				vc22_n.body_GetInitialPosition(ma, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialPosition(ma, value, yVal, zVal);
			}
		}

		[
		XmlElement("Y0"),
		Browsable(false)
		]
		public double XMLy0{
			get{
				// Out arguments bind by position, not by name: zVal receives the first component
				// and xVal the second, so this returns the Y value.
				vc22_n.body_GetInitialPosition(ma, out double zVal, out double xVal, out double yVal);
				return xVal;
			}
			set{
				vc22_n.body_GetInitialPosition(ma, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialPosition(ma, xVal, value, zVal);
			}
		}

		[
		XmlElement("Z0"),
		Browsable(false)
		]
		public double XMLz0{
			get{
				// With the same positional binding, yVal holds the third component, so this
				// returns Z.
				vc22_n.body_GetInitialPosition(ma, out double zVal, out double xVal, out double yVal);
				return yVal;
			}
			set{
				vc22_n.body_GetInitialPosition(ma, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialPosition(ma, xVal, yVal, value);
			}
		}

		[
		XmlElement("Phi0"),
		Browsable(false)
		]
		public double XMLphi0{
			get{return phi0;}
			set{
					vc22_n.body_GetInitialRotation(ma, out double xVal, out double yVal, out double zVal);
					// The new angle passes through vc22_h.f and replaces the third rotation
					// component; the fifth argument is always 0 in these rotation setters.
					vc22_n.body_SetInitialRotation(ma, xVal, yVal, Utils.vc22_h.f(value), 0);
			}
		}

		[
		XmlElement("Roll0"),
		Browsable(false)
		]
		public double XMLroll0{
			get{return roll0;}
			set{
					// zVal, xVal and yVal here are the first, second and third components, so the
					// converted value replaces the first one.
					vc22_n.body_GetInitialRotation(ma, out double zVal, out double xVal, out double yVal);
					vc22_n.body_SetInitialRotation(ma, Utils.vc22_h.f(value), xVal, yVal, 0);
			}
		}

		[
		XmlElement("Pitch0"),
		Browsable(false)
		]
		public double XMLpitch0{
			get{return pitch0;}
			set{
					// The converted value replaces the second component, and the first and third
					// are passed through.
					vc22_n.body_GetInitialRotation(ma, out double xVal, out double zVal, out double yVal);
					vc22_n.body_SetInitialRotation(ma, xVal, Utils.vc22_h.f(value), yVal, 0);
			}
		}


		[
		XmlElement("VX0"),
		Browsable(false)
		]
		public double XMLvx0{
			get{
				vc22_n.body_GetInitialLinearVelocity(ma, out double xVal, out double yVal, out double zVal);
				// Getters pass the native velocity through vc22_h.e, and setters pass the XML
				// value through vc22_h.d before writing it.
				return Utils.vc22_h.e(xVal);
			}
			set{
				vc22_n.body_GetInitialLinearVelocity(ma, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialLinearVelocity(ma, Utils.vc22_h.d(value), yVal, zVal);
			}
		}

		[
		XmlElement("VY0"),
		Browsable(false)
		]
		public double XMLvy0{
			get{

				// Positional binding again: xVal is the second component, so this returns the Y
				// velocity.
				vc22_n.body_GetInitialLinearVelocity(ma, out double zVal, out double xVal, out double yVal);
				return Utils.vc22_h.e(xVal);
			}
			set{
				vc22_n.body_GetInitialLinearVelocity(ma, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialLinearVelocity(ma, xVal, Utils.vc22_h.d(value), zVal);
			}
		}

		[
		XmlElement("VZ0"),
		Browsable(false)
		]
		public double XMLvz0{
			get{
				vc22_n.body_GetInitialLinearVelocity(ma, out double zVal, out double xVal, out double yVal);
				// yVal is the third out value here, which makes this the Z velocity.
				return Utils.vc22_h.e(yVal);
			}
			set{
				vc22_n.body_GetInitialLinearVelocity(ma, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialLinearVelocity(ma, xVal, yVal, Utils.vc22_h.d(value));
			}
		}

		#region 4D

		[
		XmlElement("Q0X"),
		Browsable(false)
		]
		public double XMLq0x{
			get{
				vc22_n.body_GetInitialRotationQ(ma, out double xVal, out double yVal, out double zVal, out double qVal);
				return xVal;
			}
			set{
				// qVal is bound first here, so value replaces the first quaternion component and
				// the remaining three keep their order; Q0Y and Q0Z move qVal to the second and
				// third slots in the same way.
				vc22_n.body_GetInitialRotationQ(ma, out double qVal, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialRotationQ(ma, value, xVal, yVal, zVal);
			}
		}

		[
		XmlElement("Q0Y"),
		Browsable(false)
		]
		public double XMLq0y{
			get{
				vc22_n.body_GetInitialRotationQ(ma, out double xVal, out double yVal, out double zVal, out double qVal);
				return yVal;
			}
			set{
				vc22_n.body_GetInitialRotationQ(ma, out double xVal, out double qVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialRotationQ(ma, xVal, value, yVal, zVal);
			}
		}

		[
		XmlElement("Q0Z"),
		Browsable(false)
		]
		public double XMLq0z{
			get{
				vc22_n.body_GetInitialRotationQ(ma, out double xVal, out double yVal, out double zVal, out double qVal);
				return zVal;
			}
			set{
				vc22_n.body_GetInitialRotationQ(ma, out double xVal, out double yVal, out double qVal, out double zVal);
				vc22_n.body_SetInitialRotationQ(ma, xVal, yVal, value, zVal);
			}
		}

		[
		XmlElement("Q0W"),
		Browsable(false)
		]
		public double XMLq0w{
			get{
				vc22_n.body_GetInitialRotationQ(ma, out double xVal, out double yVal, out double zVal, out double qVal);
				return qVal;
			}
			set{
				vc22_n.body_GetInitialRotationQ(ma, out double xVal, out double yVal, out double zVal, out double qVal);
				vc22_n.body_SetInitialRotationQ(ma, xVal, yVal, zVal, value);
			}
		}

		[
		XmlElement("V4X0"),
		Browsable(false)
		]
		public double XMLv4x0{
			get{
				vc22_n.body_GetInitialLinearVelocity4(ma, out double xVal, out double yVal, out double zVal, out double wVal);
				return xVal;
			}
			set{
				// Same positional pattern as the quaternion setters: wVal takes the slot being
				// replaced, so the V4 setters keep the other three components.
				vc22_n.body_GetInitialLinearVelocity4(ma, out double wVal, out double xVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialLinearVelocity4(ma, value, xVal, yVal, zVal);
			}
		}

		[
		XmlElement("V4Y0"),
		Browsable(false)
		]
		public double XMLv4y0{
			get{
				vc22_n.body_GetInitialLinearVelocity4(ma, out double xVal, out double yVal, out double zVal, out double wVal);
				return yVal;
			}
			set{
				vc22_n.body_GetInitialLinearVelocity4(ma, out double xVal, out double wVal, out double yVal, out double zVal);
				vc22_n.body_SetInitialLinearVelocity4(ma, xVal, value, yVal, zVal);
			}
		}

		[
		XmlElement("V4Z0"),
		Browsable(false)
		]
		public double XMLv4z0{
			get{
				vc22_n.body_GetInitialLinearVelocity4(ma, out double xVal, out double yVal, out double zVal, out double wVal);
				return zVal;
			}
			set{
				vc22_n.body_GetInitialLinearVelocity4(ma, out double xVal, out double yVal, out double wVal, out double zVal);
				vc22_n.body_SetInitialLinearVelocity4(ma, xVal, yVal, value, zVal);
			}
		}

		[
		XmlElement("V4W0"),
		Browsable(false)
		]
		public double XMLv4w0{
			get{
				vc22_n.body_GetInitialLinearVelocity4(ma, out double xVal, out double yVal, out double zVal, out double wVal);
				return wVal;
			}
			set{
				vc22_n.body_GetInitialLinearVelocity4(ma, out double xVal, out double yVal, out double zVal, out double wVal);
				vc22_n.body_SetInitialLinearVelocity4(ma, xVal, yVal, zVal, value);
			}
		}

		#endregion

		[
		XmlElement("OmegaX0"),
		Browsable(false)
		]
		public double XMLomegax0{
			get{return omega0x;}
			set{
					// zVal, xVal and yVal are the first, second and third components, so value
					// replaces the first angular velocity component.
					vc22_n.body_GetInitialAngularVelocity(ma, out double zVal, out double xVal, out double yVal);
					vc22_n.body_SetInitialAngularVelocity(ma, value, xVal, yVal);
			}
		}

		[
		XmlElement("OmegaY0"),
		Browsable(false)
		]
		public double XMLomegay0{
			get{return omega0y;}
			set{
					// Here zVal is the second out value, so value replaces the second component.
					vc22_n.body_GetInitialAngularVelocity(ma, out double xVal, out double zVal, out double yVal);
					vc22_n.body_SetInitialAngularVelocity(ma, xVal, value, yVal);
			}
		}

		[
		XmlElement("OmegaZ0"),
		Browsable(false)
		]
		public double XMLomegaz0{
			get{return omega0z;}
			set{
					vc22_n.body_GetInitialAngularVelocity(ma, out double xVal, out double yVal, out double zVal);
					vc22_n.body_SetInitialAngularVelocity(ma, xVal, yVal, value);
			}
		}

		[
		XmlElement("StaticFriction"),
		Browsable(false)
		]
		public double XMLstaticFriction{
			get{return staticFriction;}
			// Friction, restitution and adhesion are single values written directly, with no read
			// beforehand.
			set{vc22_n.body_SetStaticFriction(ma, value);}
		}

		[
		XmlElement("StaticRestitution"),
		Browsable(false)
		]
		public double XMLstaticRestitution{
			get{return staticRestitution;}
			set{vc22_n.body_SetStaticRestitution(ma, value);}
		}

		[
		XmlElement("Adhesion"),
		Browsable(false)
		]
		public double XMLadhesion{
			get{return adhesion;}
			set{vc22_n.body_SetAdhesion(ma, value);}
		}

		[
		XmlElement("DrawbarLength"),
		Browsable(false)
		]
		public double XMLdrawbarLength{
			// The five hitch parameters are set together, so each setter below reads all five and
			// replaces one by position.
			get{
				vc22_n.car_GetHitchParams(ma, out double drawbarLengthVal, out double hitchOverhangVal, out double hitchHeightVal, out double hitchOffsetVal, out double hitchOffsetLeaderVal);
				return drawbarLengthVal;
			}
			set{
				// hoval (second, overhang) and hoval2 (fourth, offset) are different slots, so
				// don't swap them.
				vc22_n.car_GetHitchParams(ma, out double dlval, out double hoval, out double hhval, out double hoval2, out double hol2val);
				vc22_n.car_SetHitchParams(ma, value, hoval, hhval, hoval2, hol2val);
			}
		}

		[
		XmlElement("HitchOverhang"),
		Browsable(false)
		]
		public double XMLhitchOverhang{
			get{
				vc22_n.car_GetHitchParams(ma, out double drawbarLengthVal, out double hitchOverhangVal, out double hitchHeightVal, out double hitchOffsetVal, out double hitchOffsetLeaderVal);
				return hitchOverhangVal;
			}
			set{
				vc22_n.car_GetHitchParams(ma, out double dlval, out double hoval, out double hhval, out double hoval2, out double hol2val);
				vc22_n.car_SetHitchParams(ma, dlval, value, hhval, hoval2, hol2val);
			}
		}

		[
		XmlElement("HitchHeight"),
		Browsable(false)
		]
		public double XMLhitchHeight{
			get{
				vc22_n.car_GetHitchParams(ma, out double drawbarLengthVal, out double hitchOverhangVal, out double hitchHeightVal, out double hitchOffsetVal, out double hitchOffsetLeaderVal);
				return hitchHeightVal;
			}
			set{
				vc22_n.car_GetHitchParams(ma, out double dlval, out double hoval, out double hhval, out double hoval2, out double hol2val);
				vc22_n.car_SetHitchParams(ma, dlval, hoval, value, hoval2, hol2val);
			}
		}

		[
		XmlElement("HitchOffset"),
		Browsable(false)
		]
		public double XMLhitchOffset{
			get{
				vc22_n.car_GetHitchParams(ma, out double drawbarLengthVal, out double hitchOverhangVal, out double hitchHeightVal, out double hitchOffsetVal, out double hitchOffsetLeaderVal);
				return hitchOffsetVal;
			}
			set{
				vc22_n.car_GetHitchParams(ma, out double dlval, out double hoval, out double hhval, out double hoval2, out double hol2val);
				vc22_n.car_SetHitchParams(ma, dlval, hoval, hhval, value, hol2val);
			}
		}

		[
		XmlElement("HitchOffsetLeader"),
		Browsable(false)
		]
		public double XMLhitchOffsetLeader{
			get{
				vc22_n.car_GetHitchParams(ma, out double drawbarLengthVal, out double hitchOverhangVal, out double hitchHeightVal, out double hitchOffsetVal, out double hitchOffsetLeaderVal);
				return hitchOffsetLeaderVal;
			}
			set{
				vc22_n.car_GetHitchParams(ma, out double dlval, out double hoval, out double hhval, out double hoval2, out double hol2val);
				vc22_n.car_SetHitchParams(ma, dlval, hoval, hhval, hoval2, value);
			}
		}

		[
		XmlElement("SteeredInitialAngle"),
		Browsable(false)
		]
		public double XMLsteeredInitialAngle{
			get{
				vc22_n.car_GetSteeredTrailerInitialAngle(ma, out double ang);
				// The getter passes the native angle through vc22_h.g, and the setter passes its
				// value through vc22_h.f.
				return Utils.vc22_h.g(ang);
			}
			set{vc22_n.car_SetSteeredTrailerInitialAngle(ma, Utils.vc22_h.f(value));}
		}

		[
		XmlElement("LeaderID"),
		Browsable(false)
		]
		public int XMLleaderID{
			get{
				int id=-1;
				// car_GetLeader writes id through its out parameter.
				vc22_n.car_GetLeader(ma, out id);
				return id;
			}
			set{
				// The setter only stores the value in pb and doesn't call vc22_n, so the leader in
				// native state is not changed here.
				pb=value;
			}
		}

		[
		XmlElement("AlignToPlane"),
		Browsable(false)
		]
		public bool XMLalignToPlane{
			get{return alignToPlane;}
			// The native call takes an int, so true becomes 1 and false becomes 0.
			set{vc22_n.body_SetToPlane(ma, value ? 1 : 0);}
		}

		[
		XmlElement("Sequence"),
		Browsable(false)
		]
		public object[] XMLsequences{
			// Only the getter has an effect: the sequences are written to XML, but an assigned
			// array is ignored by the empty setter.
			get{return sequences;}
			set{}
		}

		[
		XmlElement("KinematicSequence"),
		Browsable(false)
		]
		public object[] XMLkinematicSequences{
			get{return kinematicSequences;}
			set{}
		}

		#endregion

		[XmlType("CarSequence")]
		[TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
		public partial class hp: vc22_t.gu
		{
		


			#region Constructors


			/// <summary>
			/// XmlSerializer requires a public parameterless constructor; an instance built this
			/// way keeps pc at -1 and is detached.
			/// </summary>
			public hp(): base()
			{
			}

			public hp(vc22_t body, int sequenceId, double time): base(body, time)
			{
				// Stores the index of this entry within the body's sequence list, which makes
				// isAttached true when it is 0 or more.
				pc=sequenceId;
			}

			#endregion



			#region Properties

			[Browsable(false)]
			[XmlIgnore]
			public override int id{
				get{return pc;}
			}

			[Browsable(false)]
			[XmlIgnore]
			public override bool isAttached{
				get{return id>-1;}
			}

			[Browsable(false)]
			[XmlIgnore]
			public override bool isFirst{
				get{return id==0;}
			}

			[Browsable(false)]
			[XmlIgnore]
			public override bool isLast{
				get{
					
					int count=0, seqId=0;

					// carseq_GetCount reports how many entries the sequence list of mg.id holds.
					vc22_n.carseq_GetCount(mg.id, out count);

					if (id>-1) seqId=id;
					else vc22_n.carseq_GetIdFromTime(mg.id, mh, out seqId);

					// Example: with count 3, index 2 gives 2>=2, true. With count 0, any index of
					// 0 or more is at least -1, so it also counts as last.
					return seqId>=count-1;

				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public override double t{
				get{
					if (id>-1){
						double time;
						// A zero return from carseq_GetTime is treated as failure, and the code
						// falls back to mh.
						if(vc22_n.carseq_GetTime(mg.id, id, out time)!=0) return time;
					}
					return mh;
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public override bool isTimeSequence{
				get{
					// Type defaults to 1, so the first entry (id 0) and detached entries report
					// true. Otherwise the type comes from the segment before this entry, id-1.
					int type=1;
					if (id>0) vc22_n.carseq_GetLength(mg.id, id-1, out type, out double len, out double rad);
					return type!=0;
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public override double deltaT{
				get{
					// Reads the length value of the segment before this entry; the first entry and
					// detached entries give 0.0.
					double l=0.0; if (id>0) vc22_n.carseq_GetLength(mg.id, id-1, out int type, out l, out double rad);
					return l;
				}
				// Assignments are ignored; the value can only be read from native state.
				set{
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public override double deltaS{
				get{
					// Takes the third value of the same carseq_GetLength call used by deltaT.
					double r=0.0; if (id>0) vc22_n.carseq_GetLength(mg.id, id-1, out int type, out double len, out r);
					return r;
				}
				set{
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public double steeringTime{
				get{
					// Detached entries report a fixed 1.0 without querying native state.
					if (id<0) return 1.0;
					double sv=0.000;
					vc22_n.carseq_GetSteeringTime(mg.id, id, out sv);
					return sv;
				}
				set{
					if (id<0) return;
					else{
						// The value passes through vc22_h.b with bounds 0 and 10 before
						// comparison, so the check below uses the bounded value.
						double v=Utils.vc22_h.b(value, 0.0, 10.0);
						// If the value is unchanged, nothing is written and no undo entry is
						// recorded.
						if (steeringTime!=v){
							mg.fv();
							// The hr entry is created before carseq_SetSteeringTime runs, while
							// the native value is still the old one.
							if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hr(this));
							vc22_n.carseq_SetSteeringTime(mg.id, id, v);
							mg.fy();
						}
					}
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public double brakeLag{
				get{
					// Detached entries report a fixed 0.2.
					if (id<0) return 0.2;
					double brt=0.000;
					vc22_n.carseq_GetBrakeLag(mg.id, id, out brt);
					return brt;
				}
				set{
					if (id<0) return;
					else{
						// Bounds here are 0 and 5; after that the change steps match steeringTime.
						double v=Utils.vc22_h.b(value, 0.0, 5.0);
						if (brakeLag!=v){
							mg.fv();
							if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hr(this));
							vc22_n.carseq_SetBrakeLag(mg.id, id, v);
							mg.fy();
						}
					}
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public bool braking{
				get{
					// Unlike steeringTime, the getter also queries when id is -1, passing mh along
					// with the id. Mode 0 means braking is true.
					vc22_n.carseq_GetBrakeMode(mg.id, id, mh, out int val);
					return val==0;
				}
				set{
					if (id<0){
						return;
					} else {
						if (braking!=value){
							mg.fv();					
							if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hr(this));
							// The mapping is inverted: true is written as 0 and false as 1, which
							// matches the getter.
							vc22_n.carseq_SetBrakeMode(mg.id, id, (value ? 0 : 1));
							mg.fy();
						}
					}
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public bool backward{
				get{
					vc22_n.carseq_GetBackwardMode(mg.id, id, mh, out int val);
					// Any nonzero mode means backward; the setter writes 1 for true and 0 for
					// false.
					return val!=0;
				}
				set{
					if (id<0){
						return;
					} else {
						if (backward!=value){
							mg.fv();					
							if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hr(this));
							vc22_n.carseq_SetBackwardMode(mg.id, id, (value ? 1 : 0));
							mg.fy();
						}
					}
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public bool hitchBreaked{
				get{
					// A nonzero hitch state means broken; it is written back as 1 or 0.
					vc22_n.carseq_GetHitchState(mg.id, id, mh, out int val);
					return val!=0;
				}
				set{
					if (id<0){ 
						return;
					} else {
						if (hitchBreaked!=value){
							mg.fv();
							if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hr(this));
							vc22_n.carseq_SetHitchState(mg.id, id, (value ? 1 : 0));
							mg.fy();
						}
					}
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public double steeringAxle1{
				get{
					// Axle index 0 selects the first axle; steeringAxle2 uses index 1.
					vc22_n.carseq_GetAxleSteering(mg.id, id, mh, 0, out double val);
					return Utils.vc22_h.g(val);
				}
				set{
					if (id<0){
						return;
					} else {
						// The value is bounded to -90..90 before comparison, and only the vc22_h.f
						// form is stored.
						double v=Utils.vc22_h.b(value, -90.0, 90.0);
						if (steeringAxle1!=v){
							mg.fv();
							if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hr(this));
							vc22_n.carseq_SetAxleSteering(mg.id, id, 0, Utils.vc22_h.f(v));
							mg.fy();
						}
					}
				}
			}

			[Browsable(false)]
			[XmlIgnore]
			public double steeringAxle2{
				get{
					vc22_n.carseq_GetAxleSteering(mg.id, id, mh, 1, out double val);
					return Utils.vc22_h.g(val);
				}
				set{
					if (id<0){
						return;
					} else {
						double v=Utils.vc22_h.b(value, -90.0, 90.0);
						if (steeringAxle2!=v){
							mg.fv();
							if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new hr(this));
							vc22_n.carseq_SetAxleSteering(mg.id, id, 1, Utils.vc22_h.f(v));
							mg.fy();
						}
					}
				}
			}

			#endregion


			#region Variables

			/// <summary>
			/// -1 marks a detached entry: isAttached is false, t falls back to mh, and every setter
			/// returns early.
			/// </summary>
			protected int pc=-1;



			#endregion
		}
	}
}
