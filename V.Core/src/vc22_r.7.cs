/*
 * Implements undo/redo commands for a car (vc22_r) and its driving sequences. It also defines hs,
 * a view of one sequence's length that writes through vc22_n. Each command takes a snapshot of
 * values from vc22_n or the owning object when it is built. Except for hq, which inserts or
 * removes a sequence depending on the undo flag, each command's a(bool) ignores the flag and swaps
 * the snapshot with the current values, so one call undoes and the next redoes. Sequence edits are
 * bracketed by fv() and fy() on the car object, and every command except hv ends by calling
 * vc22_w.a with a time and the car id.
 */
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace V.Core
{
	using V.Core.UndoRedo;
	using V.Core.Utils;
	using V.Core.Utils.ComponentModel;
	using V.Lang;
	
	public partial class vc22_r : vc22_t, Utils.ComponentModel.vc22_b
	{
		#region internal classes for undo
		/// <summary>
		/// UNDO/REDO sequence stuff
		/// </summary>
		public partial class hp : gu
		{
			#region xml serialization

			/// <summary>
			/// xml serialization overrides
			/// </summary>
			[XmlElement("Brake5R"), Browsable(false)]
			public double XMLbrake5R
			{
				get
				{
					// The getter returns brakeAxle5R as it is, with no scaling.
					return brakeAxle5R;
				}
				set
				{
					// The setter divides by 100 before writing, so an XML value of 50 becomes 0.5;
					// it targets axle index 4 with side argument 0, the pair hr maps to slot 9 (9
					// >> 1 = 4, 1 - 9 % 2 = 0), and passes the static pd and pc as the ids.
					vc22_n.carseq_SetAxleRatio(pd, pc, 4, 0, value/100.0);
				}
			}

			/// <summary>
			/// Starts at -1 and is the first id argument of the XMLbrake5R setter.
			/// </summary>
			internal static int pd = -1;

			#endregion
			#region undo-redo classes
			/// <summary>
			/// change entire sequence to disabled/enabled
			/// </summary>
			public class hq : UndoRedo.vc22_b
			{
				#region private variables

				private hp sequence = null;
				/// <summary>
				/// True when the command records an insertion; a(bool) combines it with the undo
				/// flag to choose between insert and remove.
				/// </summary>
				private bool insert = true;
				/// <summary>
				/// The id and time are copied at construction, so a(bool) can re-insert the
				/// sequence after pc was set to -1 and still pass the original time to vc22_w.a.
				/// </summary>
				private int sequenceId = -1;
				private double time = 0.0;

				#endregion
				#region constructors

				/// <summary>
				/// Records an insertion.
				/// </summary>
				public hq(hp owner)
				{
					sequence = owner;
					insert = true;
					sequenceId = owner.id;
					time = ((gu)owner).t;
				}
				/// <summary>
				/// Passing false for doInsert records a removal, which reverses the mapping in
				/// a(bool).
				/// </summary>
				public hq(hp owner, bool doInsert)
				{
					sequence = owner;
					insert = doInsert;
					sequenceId = owner.id;
					time = ((gu)owner).t;
				}

				/// <summary>
				/// Only drops the reference to the owner; the sequence itself is untouched.
				/// </summary>
				public void Dispose()
				{
					sequence = null;
				}

				#endregion
				#region interface methods
				/// <summary>
				/// name of the undo operation
				/// </summary>
				/// <returns>name of the undo operation</returns>
				public string b()
				{
					return V.Lang.vc22_b.a().a("setseq", "set sequence");
				}
				/// <summary>
				/// The explicit interface member forwards to b(), so callers through the interface
				/// and direct callers get the same text.
				/// </summary>
				string UndoRedo.vc22_b.a()
				{
					return this.b();
				}
				/// <summary>
				/// undo/redo interface method
				/// </summary>
				/// <param name="undo">how to execute</param>
				public void a(bool undo)
				{
					// Evaluation is stopped before the sequence list is changed.
					vc22_n.sim_EvalStop();
					sequence.dynaObject.fv();
					// undo ^ insert is true for redo of an insertion (false ^ true) and for undo
					// of a removal (true ^ false); the other two cases remove the sequence.
					if (undo ^ insert)
					{
						vc22_n.carseq_Insert( sequence.dynaObject.id, sequenceId);
						// pc mirrors whether the sequence is in the list: its id after insertion,
						// -1 after removal.
						sequence.pc = sequenceId;
					}
					else 
					{
						vc22_n.carseq_Remove( sequence.dynaObject.id, sequenceId);
						sequence.pc = -1;
					}
					sequence.dynaObject.fy();
					vc22_w.a(time, sequence.dynaObject.id, false, -1);
				}

				#endregion
			}

			/// <summary>
			/// change sequence parameters
			/// </summary>
			public class hr : UndoRedo.vc22_b
			{
				#region private variables

				private hp sequence = null;
				private double steeringTime = 1.0;
				private double brakeLag = 0.2;
				private bool braking = true;
				private bool backward = false;
				private bool hitchBreaked = false;
				private int loop = 1;
				private double time = 0.0;
				private double step = 0.0;
				/// <summary>
				/// One steering value per axle, indices 0 to 4.
				/// </summary>
				private double[] axleSteering = new double[5];
				/// <summary>
				/// Two ratios per axle: slot l holds axle l &gt;&gt; 1 and side 1 - l % 2, so slot
				/// 0 is axle 0 side 1, slot 1 is axle 0 side 0 and slot 9 is axle 4 side 0.
				/// </summary>
				private double[] axleRatio = new double[10];

				#endregion
				#region constructors

				public hr(hp owner)
				{
					sequence = owner;
					steeringTime = owner.steeringTime;
					brakeLag = owner.brakeLag;
					braking = owner.braking;
					backward = owner.backward;
					hitchBreaked = owner.hitchBreaked;
					// Length arrives as loop, time and step; the axle getters take the sequence
					// time t, while the matching setters in a(bool) take no time.
					vc22_n.carseq_GetLength( owner.dynaObject.id, owner.id, out loop, out time, out step);
					for (int k = 0; k < 5; ++k)
						vc22_n.carseq_GetAxleSteering( owner.dynaObject.id, owner.id, ((gu)owner).t, k, out axleSteering[k]);
					for (int l = 0; l < 10; ++l)
						vc22_n.carseq_GetAxleRatio( owner.dynaObject.id, owner.id, ((gu)owner).t, l >> 1, 1 - l%2, out axleRatio[l]);
				}

				public void Dispose()
				{
					sequence = null;
					axleSteering = null;
					axleRatio = null;
				}

				#endregion
				#region interface methods
				/// <summary>
				/// name of the undo operation
				/// </summary>
				/// <returns>name of the undo operation</returns>
				public string b()
				{
					return V.Lang.vc22_b.a().a("setseq", "set sequence");
				}
				string UndoRedo.vc22_b.a()
				{
					return this.b();
				}
				/// <summary>
				/// undo/redo interface method
				/// </summary>
				/// <param name="undo">how to execute</param>
				public void a(bool undo)
				{
					// The undo flag is not used: each call reads the current values, writes the
					// stored ones and keeps what it read, so successive calls alternate between
					// the two states.
					int currentLoop = 1;
					double currentTime = 0.0;
					double currentStep = 0.0;

					sequence.dynaObject.fv();
					// The current length must be read before the stored one is written; in the
					// other order the value needed for the next swap would be lost.
					vc22_n.carseq_GetLength( sequence.dynaObject.id, sequence.id, out currentLoop, out currentTime, out currentStep);
					vc22_n.carseq_SetLength( sequence.dynaObject.id, sequence.id, loop, time, step);
					loop = currentLoop;
					time = currentTime;
					step = currentStep;
					// The flags and times on the hp object are swapped through a temporary in the
					// same read, write, keep order.
					bool flag = sequence.braking;
					sequence.braking = braking;
					braking = flag;
					flag = sequence.backward;
					sequence.backward = backward;
					backward = flag;
					flag = sequence.hitchBreaked;
					sequence.hitchBreaked = hitchBreaked;
					hitchBreaked = flag;
					double value = sequence.steeringTime;
					sequence.steeringTime = steeringTime;
					steeringTime = value;
					value = sequence.brakeLag;
					sequence.brakeLag = brakeLag;
					brakeLag = value;
					for (int p = 0; p < 5; ++p)
					{
						double steering = 0.0;
						// The current steering is read at the sequence time t before the stored
						// value overwrites it.
						vc22_n.carseq_GetAxleSteering( sequence.dynaObject.id, sequence.id, ((gu)sequence).t, p, out steering); 
						vc22_n.carseq_SetAxleSteering( sequence.dynaObject.id, sequence.id, p, axleSteering[p]);
						axleSteering[p] = steering;
					}
					for (int r = 0; r < 10; ++r)
					{
						double ratio = 0.0;
						// Slot r maps to axle r >> 1 and side 1 - r % 2, as in the constructor, so
						// each slot goes back to the entry it was read from.
						vc22_n.carseq_GetAxleRatio( sequence.dynaObject.id, sequence.id, ((gu)sequence).t, r >> 1, 1 - r%2, out ratio);
						vc22_n.carseq_SetAxleRatio( sequence.dynaObject.id, sequence.id, r >> 1, 1 - r%2, axleRatio[r]);
						axleRatio[r] = ratio;
					}
					// fy closes the edit opened by fv, then vc22_w.a is called with the sequence
					// time and car id.
					sequence.dynaObject.fy();
					vc22_w.a( ((gu)sequence).t, sequence.dynaObject.id, false, -1);
				}

				#endregion
			}

			#endregion
		}

		/// <summary>
		/// UNDO/REDO single position stuff
		/// </summary>
		[XmlType("CarSequenceLength"), TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
		public class hs : gu
		{
			#region interface methods
			public override void c()
			{
				// Delegates to the owning hp.
				pi.c();
			}

			public override void a()
			{
				pi.a();
			}
			#endregion
			#region public accessors
			[XmlIgnore, Browsable(false)]
			public override int id
			{
				get
				{
					// One less than the owner's id, e.g. owner id 3 gives 2; owner id 0 gives -1,
					// which the members below treat as having no sequence.
					return pi.id - 1;
				}
			}
			[XmlIgnore, Browsable(false)]
			public override bool isAttached
			{
				get
				{
					return pi.isAttached;
				}
			}
			[XmlIgnore, Browsable(false)]
			public override bool isFirst
			{
				get
				{
					return pi.isFirst;
				}
			}
			[XmlIgnore, Browsable(false)]
			public override bool isLast
			{
				get
				{
					return pi.isLast;
				}
			}
			[XmlIgnore, Browsable(false)]
			public override double t
			{
				get
				{
					if (this.id > -1)
					{
						double t = ((gu)pi).t;
						// The value from carseq_GetTime is used only when the call returns
						// non-zero; otherwise, or when id is negative, the owner's time is
						// returned.
						if (vc22_n.carseq_GetTime(mg.id, this.id, out t) != 0)
							return t;
					}
					return ((gu)pi).t;
				}
			}
			[XmlIgnore, Browsable(false)]
			public override bool isTimeSequence
			{
				get
				{
					// loop starts at 1, so when neither the own id nor the lookup from time mh
					// finds a sequence, the property returns true.
					int loop = 1;
					double time;
					double step;
					if (this.id > -1)
						vc22_n.carseq_GetLength(mg.id, this.id, out loop, out time, out step);
					else
					{
						int sequenceId = -1;
						// Without an own id, the sequence id is looked up from time mh on the car
						// mg.
						vc22_n.carseq_GetIdFromTime(mg.id, mh, out sequenceId);
						if (sequenceId > -1)
							vc22_n.carseq_GetLength(mg.id, sequenceId, out loop, out time, out step);
					}
					// Any non-zero loop counts; the deltaT setter writes loop 1 and the deltaS
					// setter writes loop 0.
					return loop != 0;
				}
			}
			[XmlIgnore, Browsable(false)]
			public override double deltaT
			{
				get
				{
					// Returns 0 when id is negative.
					double time = 0.0;
					if (this.id > -1)
					{
						int loop;
						double step;
						vc22_n.carseq_GetLength(mg.id, this.id, out loop, out time, out step);
					}
					return time;
				}
				set
				{  
					// Writes are ignored without a valid id.
					if (this.id < 0)
						return;
					// The value passes through vc22_h.b with 0 and sim_GetMaxTime() as the other
					// arguments; if the result equals the current deltaT, nothing changes and no
					// undo record is made.
					double v = Utils.vc22_h.b(value, 0.0, vc22_n.sim_GetMaxTime());
					if (this.deltaT == v)
						return;
					mg.fv();
					// The ht record is created before SetLength because its constructor reads the
					// length; created afterwards it would hold the new value and undo nothing.
					if (UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new ht(this));
					int loop;
					double time;
					double step;
					vc22_n.carseq_GetLength(mg.id, this.id, out loop, out time, out step);
					// Setting a time switches the sequence to loop 1 and keeps the current step.
					vc22_n.carseq_SetLength(mg.id, this.id, 1, v, step);
					mg.fy();
				}
			}

			[XmlIgnore, Browsable(false)]
			public override double deltaS
			{
				get
				{
					double step = 0.0;
					if (this.id > -1)
					{
						int loop;
						double time;
						vc22_n.carseq_GetLength(mg.id, this.id, out loop, out time, out step);
					}
					return step;
				}
				set
				{  
					if (id < 0)
						return;
					// Bounds here are 0 and 200 rather than the simulation time.
					double v = Utils.vc22_h.b( value, 0.0, 200.0 );
					if (this.deltaS == v)
						return;
					mg.fv();
					// begin undo stuff
					if (UndoRedo.vc22_a.holdGlobal.holding)
						UndoRedo.vc22_a.holdGlobal.a(new ht(this)); 
					int loop;
					double time;
					double step;
					vc22_n.carseq_GetLength(mg.id, this.id, out loop, out time, out step);
					// Setting a step switches to loop 0 and keeps the current time, e.g. time 4.0
					// and step 1.0 with v of 2.5 become loop 0, time 4.0, step 2.5.
					vc22_n.carseq_SetLength(mg.id, this.id, 0, time, v);
					mg.fy();
				}
			}

			#endregion
			#region constructors
			/// <summary>
			/// Every member above reads pi, directly or through id; the parameterless constructor
			/// leaves it null, so those members need an instance built from an hp.
			/// </summary>
			protected hp pi = null;
			
			public hs()
			{
			}
			/// <summary>
			/// The base is given the owner's dynaObject and time.
			/// </summary>
			public hs(hp owner) : base(owner.dynaObject, ((gu)owner).t)
			{
				pi = owner;
			}
			#endregion
			#region undo-redo classes

			public class ht : UndoRedo.vc22_b
			{
				#region private variables

				private hs sequence = null;
				private int loop = 1;
				private double time = 0.0;
				private double step = 0.0;

				#endregion
				#region constructors

				public ht(hs owner)
				{
					sequence = owner;
					// The snapshot is taken here, which is why the setters build this record
					// before changing the length.
					vc22_n.carseq_GetLength( owner.dynaObject.id, owner.id, out loop, out time, out step);
				}

				public void Dispose()
				{
					sequence = null;
				}

				#endregion
				#region interface methods
				/// <summary>
				/// name of the undo operation
				/// </summary>
				/// <returns>name of the undo operation</returns>
				public string b()
				{
					return V.Lang.vc22_b.a().a("setseq", "set sequence");
				}

				string UndoRedo.vc22_b.a()
				{
					return this.b();
				}
				
				/// <summary>
				/// undo/redo interface method
				/// </summary>
				/// <param name="undo">how to execute</param>
				public void a(bool undo)
				{
					// Swaps like hr: the current length is read, the stored one written and the
					// read values kept for the next call.
					int currentLoop = 1;
					double currentTime = 0.0;
					double currentStep = 0.0;

					sequence.dynaObject.fv();
					vc22_n.carseq_GetLength( sequence.dynaObject.id, sequence.id, out currentLoop, out currentTime, out currentStep);
					vc22_n.carseq_SetLength( sequence.dynaObject.id, sequence.id, loop, time, step);
					loop = currentLoop;
					time = currentTime;
					step = currentStep;
					sequence.dynaObject.fy();
					// Uses hs.t, which may come from carseq_GetTime instead of the owner's time.
					vc22_w.a(sequence.t, sequence.dynaObject.id, false, -1);
				}

				#endregion
			}

            #endregion
		}
		#endregion
		#region undo-redo methods

		public class hu : UndoRedo.vc22_b
		{
			#region private variables

			private vc22_r car = null;
			private int carType = 0;
			private int carModel = 2;
			private double sizeX = 1.0;
			private double sizeY = 1.0;
			private double sizeZ = 1.0;
			private double mass = 1000;
			private double inertiaX = 1000;
			private double inertiaY = 1000;
			private double inertiaZ = 1000;
			private int axleCount = 2;
			private int abs = 0;
			private int brakeCharacteristic = 0;
			private double overhang = 0.83;
			private double cogHeight = 0.5;
			private double height = 0.2;
			/// <summary>
			/// Per-axle arrays use index k for axle k + 1, since the car_ axle calls count axles
			/// from 1.
			/// </summary>
			private double[] axleWidth = new double[5];
			private double[] axleBase = new double[5];
			private double[] tireA = new double[5];
			private double[] tireB = new double[5];
			/// <summary>
			/// Ten slots: slot l is axle (l &gt;&gt; 1) + 1 and side 1 - l % 2, e.g. slot 3 is axle
			/// 2 side 0.
			/// </summary>
			private double[] maxSlip = new double[10];
			private double[] suspensionA = new double[10];
			private double[] suspensionB = new double[10];
			private double hitch1 = 0;
			private double hitch2 = 0;
			private double hitch3 = 0;
			private double hitch4 = 0;
			private double hitch5 = 0;
			/// <summary>
			/// Axle names come from car.pa rather than from vc22_n and are swapped in place in
			/// a(bool).
			/// </summary>
			private string[] axleNames = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

			#endregion
			#region constructors

			public hu(vc22_r owner)
			{
				car = owner;
				vc22_n.car_GetType( owner.id, out carType, out carModel);
				vc22_n.body_GetSize( owner.id, out sizeX, out sizeY, out sizeZ);
				vc22_n.body_GetMass( owner.id, out mass);
				vc22_n.body_GetInertia( owner.id, out inertiaX, out inertiaY, out inertiaZ);
				vc22_n.car_GetAxleCount( owner.id, out axleCount);
				vc22_n.car_GetABS( owner.id, out abs);
				vc22_n.car_GetBrakeCharacteristic( owner.id, out brakeCharacteristic);
				vc22_n.car_GetOverhang( owner.id, out overhang);
				vc22_n.car_GetCOGheight( owner.id, out cogHeight);
				vc22_n.car_GetHeight( owner.id, out height);
				vc22_n.car_GetHitchParams( owner.id, out hitch1, out hitch2, out hitch3, out hitch4, out hitch5);
				for (int k = 0; k < 5; ++k)
				{
					vc22_n.car_GetAxleWidth( owner.id, k + 1, out axleWidth[k]);
					vc22_n.car_GetAxleBase( owner.id, k + 1, out axleBase[k]);
					vc22_n.car_GetAxleTire( owner.id, k + 1, out tireA[k], out tireB[k]);
					axleNames[k] = owner.pa[k];
				}
				for (int l = 0; l < 10; ++l)
				{
					vc22_n.car_GetAxleMaxSlip( owner.id, (l >> 1) + 1, 1 - l%2, out maxSlip[l]);
					vc22_n.car_GetAxleSuspension( owner.id, (l >> 1) + 1, 1 - l%2, out suspensionA[l], out suspensionB[l]);
				}
			}

			public void Dispose()
			{
				car = null;
				axleWidth = null;
				axleBase = null;
				tireA = null;
				tireB = null;
				maxSlip = null;
				suspensionA = null;
				suspensionB = null;
				axleNames = null;
			}

			#endregion
			#region interface methods

			/// <summary>
			/// name of the undo operation
			/// </summary>
			/// <returns>name of the undo operation</returns>
			public string b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}
			string UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			/// <summary>
			/// undo/redo interface method
			/// </summary>
			/// <param name="undo">how to execute</param>
			public void a(bool undo)
			{
				// Locals collect the car's current values; once the stored values are written they
				// become the new snapshot, so the next call reverses this one.
				int currentType = 0;
				int currentModel = 2;
				double currentSizeX = 1.0;
				double currentSizeY = 1.0;
				double currentSizeZ = 1.0;
				double currentMass = 1000;
				double currentInertiaX = 1000;
				double currentInertiaY = 1000;
				double currentInertiaZ = 1000;
				int currentAxleCount = 2;
				int currentAbs = 0;
				int currentBrake = 0;
				double currentOverhang = 0.83;
				double currentCogHeight = 0.5;
				double currentHeight = 0.2;
				double[] currentAxleWidth = new double[5];
				double[] currentAxleBase = new double[5];
				double[] currentTireA = new double[5];
				double[] currentTireB = new double[5];
				double[] currentMaxSlip = new double[10];
				double[] currentSuspensionA = new double[10];
				double[] currentSuspensionB = new double[10];
				double currentHitch1 = 0.0;
				double currentHitch2 = 0.0;
				double currentHitch3 = 0.0;
				double currentHitch4 = 0.0;
				double currentHitch5 = 0.0;

				// Evaluation is stopped before the car is modified.
				vc22_n.sim_EvalStop();
				// get car values
				vc22_n.car_GetType( car.id, out currentType, out currentModel);
				vc22_n.body_GetSize( car.id, out currentSizeX, out currentSizeY, out currentSizeZ);
				vc22_n.body_GetMass( car.id, out currentMass);
				vc22_n.body_GetInertia( car.id, out currentInertiaX, out currentInertiaY, out currentInertiaZ);
				vc22_n.car_GetAxleCount( car.id, out currentAxleCount);
				vc22_n.car_GetABS( car.id, out currentAbs);
				vc22_n.car_GetBrakeCharacteristic( car.id, out currentBrake);
				vc22_n.car_GetOverhang( car.id, out currentOverhang);
				vc22_n.car_GetCOGheight( car.id, out currentCogHeight);
				vc22_n.car_GetHeight( car.id, out currentHeight);
				vc22_n.car_GetHitchParams( car.id, out currentHitch1, out currentHitch2, out currentHitch3, out currentHitch4, out currentHitch5);
				for (int ar = 0; ar < 5; ++ar)
				{
					vc22_n.car_GetAxleWidth( car.id, ar + 1, out currentAxleWidth[ar]);
					vc22_n.car_GetAxleBase( car.id, ar + 1, out currentAxleBase[ar]);
					vc22_n.car_GetAxleTire( car.id, ar + 1, out currentTireA[ar], out currentTireB[ar]);
				}
				for (int ar = 0; ar < 10; ++ar)
				{
					vc22_n.car_GetAxleMaxSlip( car.id, ( ar>>1 ) + 1, 1 - ar%2, out currentMaxSlip[ar]);
					vc22_n.car_GetAxleSuspension( car.id, ( ar>>1 ) + 1, 1 - ar%2, out currentSuspensionA[ar], out currentSuspensionB[ar]);
				}
				// set undo values
				vc22_n.car_SetDefault( car.id, carType, carModel);
				// car_SetDefault with the stored type and model runs just before this, and every
				// other stored value is written after it.
				vc22_n.car_SetAxleCount( car.id, axleCount);
				vc22_n.car_SetABS( car.id, abs);
				vc22_n.car_SetBrakeCharacteristic( car.id, brakeCharacteristic);
				vc22_n.car_SetOverhang( car.id, overhang);
				vc22_n.car_SetCOGheight( car.id, cogHeight);
				vc22_n.car_SetHeight( car.id, height);
				vc22_n.car_SetHitchParams( car.id, hitch1, hitch2, hitch3, hitch4, hitch5);
				for (int ar = 0; ar < 5; ++ar)
				{
					vc22_n.car_SetAxleWidth( car.id, ar + 1, axleWidth[ar]);
					vc22_n.car_SetAxleBase( car.id, ar + 1, axleBase[ar]);
					vc22_n.car_SetAxleTire( car.id, ar + 1, tireA[ar], tireB[ar]);
					// Names are swapped entry by entry in car.pa, while the numeric arrays are
					// replaced as a whole further down.
					string str = car.pa[ar];
					car.pa[ar] = axleNames[ar];
					axleNames[ar] = str;
				}
				for (int ar = 0; ar < 10; ++ar)
				{
					vc22_n.car_SetAxleMaxSlip( car.id, ( ar>>1 ) + 1, 1 - ar%2, maxSlip[ar]);
					vc22_n.car_SetAxleSuspension( car.id, ( ar>>1 ) + 1, 1 - ar%2, suspensionA[ar], suspensionB[ar]);
				}
				// Body size, mass and inertia are written last, after the axle setup.
				vc22_n.body_SetSize( car.id, sizeX, sizeY, sizeZ);
				vc22_n.body_SetMass( car.id, mass);
				vc22_n.body_SetInertia( car.id, inertiaX, inertiaY, inertiaZ);
				carType = currentType;
				carModel = currentModel;
				sizeX = currentSizeX;
				sizeY = currentSizeY;
				sizeZ = currentSizeZ;
				mass = currentMass;
				inertiaX = currentInertiaX;
				inertiaY = currentInertiaY;
				inertiaZ = currentInertiaZ;
				axleCount = currentAxleCount;
				abs = currentAbs;
				brakeCharacteristic = currentBrake;
				overhang = currentOverhang;
				cogHeight = currentCogHeight;
				height = currentHeight;
				// The fields take over the freshly filled local arrays without copying, since
				// those arrays are new on each call.
				axleWidth = currentAxleWidth;
				axleBase = currentAxleBase;
				tireA = currentTireA;
				tireB = currentTireB;
				maxSlip = currentMaxSlip;
				suspensionA = currentSuspensionA;
				suspensionB = currentSuspensionB;
				hitch1 = currentHitch1;
				hitch2 = currentHitch2;
				hitch3 = currentHitch3;
				hitch4 = currentHitch4;
				hitch5 = currentHitch5;
				// Called with time 0.0, not a sequence time.
				vc22_w.a(0.0, car.id, false, -1);
			}

			#endregion
		}

		public class hv : UndoRedo.vc22_b
		{
			#region private variables

			private vc22_r car = null;
			private string driverName = string.Empty;

			#endregion
			#region constructors

			public hv(vc22_r owner)
			{
				// Keeps the owner and its current driver name in one expression.
				driverName = (car = owner).driverName;
			}

			public void Dispose()
			{
				car = null;
			}

			#endregion
			#region interface methods

			/// <summary>
			/// name of the undo operation
			/// </summary>
			/// <returns>name of the undo operation</returns>
			public string b()
			{
				return V.Lang.vc22_b.a().a("setname", "set name");
			}
			string UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			/// <summary>
			/// undo/redo interface method
			/// </summary>
			/// <param name="undo">how to execute</param>
			public void a(bool undo)
			{
				// Only the name is swapped; unlike the other commands this makes no vc22_n or
				// vc22_w calls.
				string drname = car.driverName;
				car.driverName = driverName;
				driverName = drname;
			}

			#endregion
		}

		public class hw : UndoRedo.vc22_b
		{
			#region private variables

			private vc22_r car = null;
			private double cargo1 = 0.0;
			private double cargo2 = 0.0;
			private double cargo3 = 0.0;
			private double cargo4 = 0.0;

			#endregion
			#region constructors

			public hw(vc22_r owner)
			{
				car = owner;
				// All four cargo values are captured at construction.
				vc22_n.car_GetCargo( owner.id, out cargo1, out cargo2, out cargo3, out cargo4);
			}

			public void Dispose()
			{
				car = null;
			}

			#endregion
			#region interface methods

			/// <summary>
			/// name of the undo operation
			/// </summary>
			/// <returns>name of the undo operation</returns>
			public string b()
			{
				return V.Lang.vc22_b.a().a("setcargo", "set cargo");
			}
			string UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			/// <summary>
			/// undo/redo interface method
			/// </summary>
			/// <param name="undo">how to execute</param>
			public void a(bool undo)
			{
				double s = 0.0;
				double t = 0.0;
				double u = 0.0;
				double v = 0.0;

				vc22_n.sim_EvalStop();
				// Same swap: the current cargo is read into s, t, u and v, the stored cargo is
				// written, and the read values are kept.
				vc22_n.car_GetCargo( car.id, out s, out t, out u, out v);
				vc22_n.car_SetCargo( car.id, cargo1, cargo2, cargo3, cargo4);
				cargo1 = s;
				cargo2 = t;
				cargo3 = u;
				cargo4 = v;
				vc22_w.a(0.0, car.id, false, -1);
			}

			#endregion
		}

		/// <summary>
		/// change of the leading car
		/// </summary>
		public class hx : UndoRedo.vc22_b
		{
			#region private variables

			private vc22_r car = null;
			private int leaderId = -1;

			#endregion
			#region constructors

			public hx(vc22_r owner)
			{
				// Stores the owner and reads its current leader id.
				vc22_n.car_GetLeader((car = owner).id, out leaderId);
			}

			public void Dispose()
			{
				car = null;
			}

			#endregion
			#region interface methods

			/// <summary>
			/// name of the undo operation
			/// </summary>
			/// <returns>name of the undo operation</returns>
			public string b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}
			string UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			/// <summary>
			/// undo/redo interface method
			/// </summary>
			/// <param name="undo">how to execute</param>
			public void a(bool undo)
			{
				int leader = -1;

				vc22_n.sim_EvalStop();
				// The current leader is read before the stored one is set, and vc22_w.a is called
				// for this car in either case.
				vc22_n.car_GetLeader( car.id, out leader);
				vc22_n.car_SetLeader( car.id, leaderId);
				vc22_w.a(0.0, car.id, false, -1);
				// leaderId takes the previous leader for the next call; if that leader exists (id
				// > -1) vc22_w.a is called for it too, e.g. stored 5, current 7: leader set to 5,
				// cars and 7 both passed to vc22_w.a, 7 kept. An unchanged leader skips this.
				if (leaderId != leader)
				{
					if ( (leaderId = leader) > -1 )
						vc22_w.a( 0.0, leaderId, false, -1 );
				}
			}

			#endregion
		}

		#endregion
	}
}
