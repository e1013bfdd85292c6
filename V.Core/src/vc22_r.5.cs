/*
 * Maps a car's settings to and from XML, and pushes each loaded value into the simulation through
 * vc22_n. Every vc22_n call is keyed by this.ma, the id that the XMLid setter gets back from
 * vc22_n.sim_AddCar, so that setter has to run before the others. XmlSerializer reads attributes
 * before child elements, so the id attribute is applied before any element setter. Most getters
 * return a field, while the matching setter only passes the value to vc22_n and leaves that field
 * alone. Setters that change one part of a grouped vc22_n value (tire size, cargo, suspension,
 * body size) first read the whole group back, then write it with only that part replaced.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using V.Core;
using V.IO;
using V.Forms;
using V.Core.Utils;
using V.Core.Utils.ComponentModel;

namespace V.Core
{
	/// <summary>
	/// xml serializable car
	/// </summary>
	public partial class vc22_r : vc22_t, vc22_b
	{
		/// <summary>
		/// keeps the dependent inputs in step when the adhesion input changes
		/// </summary>
		protected override void al(object A_0, vc22_i A_1)
		{
			// The base handler runs first, so the adhesion read below is the value seen after
			// base.al has handled the change.
			base.al(A_0, A_1);
			try
			{
				// Only a change whose c() is "adhesion" triggers the update, and only when the
				// input sits on a parent control, because the sibling inputs are found through
				// that parent.
				if (A_1.c() == "adhesion" && A_1.Parent != null)
				{
					// The factor is never below 1. For example, adhesion 0.8 gives factor 1, so
					// the values are 9.81 and 100. Adhesion 1.2 gives 11.772 and 120.
					double factor = Math.Max(this.adhesion, 1.0);
					// Every sibling on the same parent is checked. Controls that are not vc22_i
					// are skipped by the null test after the as-cast.
					foreach (Control control in A_1.Parent.Controls)
					{
						vc22_i input = control as vc22_i;
						if (input != null)
						{
							// The match is exact, so only the input whose c() equals "aDecel" gets
							// 9.81 times the factor.
							if (input.c() == "aDecel")
							{
								input.b(9.81 * factor);
								input.Update();
							}
							// This is a prefix match, so each input whose c() starts with
							// "brakeAxle" gets the same value of 100 times the factor, whatever
							// follows the prefix.
							if (input.c().StartsWith("brakeAxle"))
							{
								input.b(100.0 * factor);
								input.Update();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from the loop is written to the error stream and swallowed, so the
				// adhesion change itself stands even if updating the siblings fails part way.
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// overriden
		/// </summary>
		public override void ac()
		{
			// Passes this car's id in ma together with pb to car_SetLeader. The id must already
			// exist, so this relies on XMLid having been set.
			vc22_n.car_SetLeader(this.ma, this.pb);
		}

		/// <summary>
		/// vehicle id
		/// </summary>
		[XmlAttribute("id")]
		[Browsable(false)]
		public int XMLid
		{
			get
			{
				return this.ma;
			}
			set
			{
				// The id stored is whatever sim_AddCar returns, which need not equal the value
				// read from XML. All later setters use this returned id.
				this.ma = vc22_n.sim_AddCar(value);
				// The same returned id is also copied into vc22_t.gv.mj and vc22_r.hp.pd in one
				// chained assignment.
				vc22_t.gv.mj = (vc22_r.hp.pd = this.ma);
			}
		}

		/// <summary>
		/// vehicle type
		/// </summary>
		[XmlAttribute("vehicleType")]
		[Browsable(false)]
		public CarType XMLvehicleType
		{
			get
			{
				return this.vehicleType;
			}
			set
			{
				// These preset values are only starting values. car_GetType overwrites both
				// through its out parameters.
				int variant = 2;
				int id = this.ma;
				int currentType = 0;
				// The current type and variant are read so that the variant can be kept. The
				// current type is read but not used afterwards.
				vc22_n.car_GetType(id, out currentType, out variant);
				// Resets the car to the defaults for the new type while keeping the variant just
				// read. This can overwrite values set earlier, so it needs to run before the
				// element setters, and as an attribute it does.
				vc22_n.car_SetDefault(this.ma, (int)value, variant);
			}
		}

		/// <summary>
		/// suspension type
		/// </summary>
		[XmlAttribute("suspensionType")]
		[Browsable(false)]
		public SuspensionType XMLsuspensionType
		{
			get
			{
				return this.suspensionType;
			}
			set
			{
				// Passes the enum's integer value straight to vc22_n. The suspensionType field
				// returned by the getter is not written here.
				vc22_n.car_SetSuspensionType(this.ma, (int)value);
			}
		}

		/// <summary>
		/// driver name
		/// </summary>
		[XmlElement("DriverName")]
		[Browsable(false)]
		public string XMLdriverName
		{
			get
			{
				return this.oz;
			}
			set
			{
				// The driver name is kept only on this object, and nothing is passed to vc22_n.
				this.oz = value;
			}
		}

		/// <summary>
		/// 2D shape
		/// </summary>
		[XmlElement("Shape2d")]
		[Browsable(false)]
		public string XMLshape2d
		{
			get
			{
				// The getter passes the stored path mc through configGlobal.a with true, while the
				// setter below uses false.
				return vc22_l.configGlobal.a(this.mc, true);
			}
			set
			{
				try
				{
					// A null value, as for a missing element, leaves mc and the shape unchanged.
					if (value != null)
					{
						// The first conversion uses the false flag. Its result is then used as
						// both of the first two arguments of the three-argument a.
						this.mc = vc22_l.configGlobal.a(value, false);
						// The directory list is given in order: vc22_w.deserializationDir first,
						// then configGlobal.rootPath.
						this.mc = vc22_l.configGlobal.a(this.mc, this.mc, new string[]
						{
							vc22_w.deserializationDir,
							vc22_l.configGlobal.rootPath
						});
						// The shape is handed to vc22_n only after both conversions succeed. If
						// either step throws, the catch below swallows it, mc may keep the first
						// step's result, and body_SetShape2D is not called.
						vc22_n.body_SetShape2D(this.ma, this.mc);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// 3d shape
		/// </summary>
		[XmlElement("Shape3d")]
		[Browsable(false)]
		public string XMLshape3d
		{
			get
			{
				// Same scheme as Shape2d, using md for the path and body_SetSurface for the call
				// to vc22_n.
				return vc22_l.configGlobal.a(this.md, true);
			}
			set
			{
				try
				{
					if (value != null)
					{
						// As in Shape2d, a null value is ignored, and exceptions are swallowed. If
						// the second conversion throws, md keeps the result of the first.
						this.md = vc22_l.configGlobal.a(value, false);
						this.md = vc22_l.configGlobal.a(this.md, this.md, new string[]
						{
							vc22_w.deserializationDir,
							vc22_l.configGlobal.rootPath
						});
						vc22_n.body_SetSurface(this.ma, this.md);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// car color
		/// </summary>
		[XmlElement("Color")]
		[Browsable(false)]
		public string XMLcolor
		{
			get
			{
				// Formats the stored color with ColorConverter, so a named color comes out as its
				// name and others as a component list.
				return new ColorConverter().ConvertToString(this.color);
			}
			set
			{
				// Semicolons are turned into commas before parsing, so "255;0;0" is read as
				// "255,0,0". A null value throws at Replace, since nothing guards it.
				Color color = (Color)new ColorConverter().ConvertFromString(value.Replace(";", ","));
				// Each channel is scaled from 0..255 to 0..1 before it is passed on. For example,
				// R=128 gives about 0.502 and A=255 gives 1.0. Alpha is passed as the fourth
				// value.
				vc22_n.body_SetColor(this.ma, (double)color.R / 255.0, (double)color.G / 255.0, (double)color.B / 255.0, (double)color.A / 255.0);
			}
		}

		/// <summary>
		/// axles
		/// </summary>
		[XmlElement("NumAxles")]
		[Browsable(false)]
		public int XMLnumAxles
		{
			get
			{
				return this.numAxles;
			}
			set
			{
				// Sets the axle count directly. The per-axle properties below address axles 1 to 5
				// by number.
				vc22_n.car_SetAxleCount(this.ma, value);
			}
		}

		/// <summary>
		/// ABS
		/// </summary>
		[XmlElement("ABSactive")]
		[Browsable(false)]
		public bool XMLABSactive
		{
			get
			{
				return this.ABSactive;
			}
			set
			{
				// The bool is sent as an integer: 1 when true, 0 when false.
				vc22_n.car_SetABS(this.ma, value ? 1 : 0);
			}
		}

		/// <summary>
		/// use brake curve
		/// </summary>
		[XmlElement("UseBrakeCurve")]
		[Browsable(false)]
		public bool XMLuseBrakeCurve
		{
			get
			{
				return this.useBrakeCurve;
			}
			set
			{
				// Same encoding as ABS: true becomes 1 and false becomes 0.
				vc22_n.car_SetBrakeCharacteristic(this.ma, value ? 1 : 0);
			}
		}

		/// <summary>
		/// COG Height [m]
		/// </summary>
		[XmlElement("COGheight")]
		[Browsable(false)]
		public double XMLcogHeight
		{
			get
			{
				return this.cogHeight;
			}
			set
			{
				// Passed straight through in metres. The cogHeight field is not updated here.
				vc22_n.car_SetCOGheight(this.ma, value);
			}
		}

		/// <summary>
		/// ground clearance in m
		/// </summary>
		[XmlElement("GroundClearance")]
		[Browsable(false)]
		public double XMLgroundClearance
		{
			get
			{
				return this.groundClearance;
			}
			set
			{
				// The ground clearance value goes to car_SetHeight, not to a clearance-specific
				// call.
				vc22_n.car_SetHeight(this.ma, value);
			}
		}

		/// <summary>
		/// overhang in m
		/// </summary>
		[XmlElement("Overhang")]
		[Browsable(false)]
		public double XMLoverhang
		{
			get
			{
				return this.overhang;
			}
			set
			{
				// Passed straight through in metres.
				vc22_n.car_SetOverhang(this.ma, value);
			}
		}

		/// <summary>
		/// distance from COG to front axle [m]
		/// </summary>
		[XmlElement("COGtoFrontAxle")]
		[Browsable(false)]
		public double XMLcogToFrontAxle
		{
			get
			{
				return this.cogToFrontAxle;
			}
			set
			{
				// Index 1 of car_SetAxleBase holds the distance from the COG to the front axle.
				// Each wheelbase below uses the index of its rear axle, so WheelBase12 uses 2 and
				// WheelBase45 uses 5.
				vc22_n.car_SetAxleBase(this.ma, 1, value);
			}
		}

		/// <summary>
		/// track width of axle 1 [m]
		/// </summary>
		[XmlElement("TrackAxle1")]
		[Browsable(false)]
		public double XMLtrackAxle1
		{
			get
			{
				return this.trackAxle1;
			}
			set
			{
				// car_SetAxleWidth takes the axle number from 1 to 5. Each TrackAxleN setter
				// passes its own N.
				vc22_n.car_SetAxleWidth(this.ma, 1, value);
			}
		}

		/// <summary>
		/// track width of axle 2 [m]
		/// </summary>
		[XmlElement("TrackAxle2")]
		[Browsable(false)]
		public double XMLtrackAxle2
		{
			get
			{
				return this.trackAxle2;
			}
			set
			{
				vc22_n.car_SetAxleWidth(this.ma, 2, value);
			}
		}

		/// <summary>
		/// track width of axle 3 [m]
		/// </summary>
		[XmlElement("TrackAxle3")]
		[Browsable(false)]
		public double XMLtrackAxle3
		{
			get
			{
				return this.trackAxle3;
			}
			set
			{
				vc22_n.car_SetAxleWidth(this.ma, 3, value);
			}
		}

		/// <summary>
		/// track width of axle 4 [m]
		/// </summary>
		[XmlElement("TrackAxle4")]
		[Browsable(false)]
		public double XMLtrackAxle4
		{
			get
			{
				return this.trackAxle4;
			}
			set
			{
				vc22_n.car_SetAxleWidth(this.ma, 4, value);
			}
		}

		/// <summary>
		/// track width of axle 5 [m]
		/// </summary>
		[XmlElement("TrackAxle5")]
		[Browsable(false)]
		public double XMLtrackAxle5
		{
			get
			{
				return this.trackAxle5;
			}
			set
			{
				vc22_n.car_SetAxleWidth(this.ma, 5, value);
			}
		}

		/// <summary>
		/// distance from axle 1 to axle 2 [m]
		/// </summary>
		[XmlElement("WheelBase12")]
		[Browsable(false)]
		public double XMLwheelBase12
		{
			get
			{
				return this.wheelBase12;
			}
			set
			{
				// Axle-base index 2 means the distance from axle 1 to axle 2.
				vc22_n.car_SetAxleBase(this.ma, 2, value);
			}
		}

		/// <summary>
		/// distance from axle 2 to axle 3 [m]
		/// </summary>
		[XmlElement("WheelBase23")]
		[Browsable(false)]
		public double XMLwheelBase23
		{
			get
			{
				return this.wheelBase23;
			}
			set
			{
				// Index 3 means axle 2 to axle 3, following the rear-axle numbering.
				vc22_n.car_SetAxleBase(this.ma, 3, value);
			}
		}

		/// <summary>
		/// distance from axle 3 to axle 4 [m]
		/// </summary>
		[XmlElement("WheelBase34")]
		[Browsable(false)]
		public double XMLwheelBase34
		{
			get
			{
				return this.wheelBase34;
			}
			set
			{
				// Index 4 means axle 3 to axle 4.
				vc22_n.car_SetAxleBase(this.ma, 4, value);
			}
		}

		/// <summary>
		/// distance from axle 4 to axle 5 [m]
		/// </summary>
		[XmlElement("WheelBase45")]
		[Browsable(false)]
		public double XMLwheelBase45
		{
			get
			{
				return this.wheelBase45;
			}
			set
			{
				// Index 5 means axle 4 to axle 5, the last axle these properties address.
				vc22_n.car_SetAxleBase(this.ma, 5, value);
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS1L")]
		[Browsable(false)]
		public double XMLtireMaxS1L
		{
			get
			{
				return this.maxSaxle1L;
			}
			set
			{
				// The value is passed through vc22_h.f before use. The third argument chooses the
				// side: 1 for the L properties and 0 for the R ones.
				vc22_n.car_SetAxleMaxSlip(this.ma, 1, 1, vc22_h.f(value));
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS1R")]
		[Browsable(false)]
		public double XMLtireMaxS1R
		{
			get
			{
				return this.maxSaxle1R;
			}
			set
			{
				// Right side of axle 1, so the side flag is 0.
				vc22_n.car_SetAxleMaxSlip(this.ma, 1, 0, vc22_h.f(value));
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS2L")]
		[Browsable(false)]
		public double XMLtireMaxS2L
		{
			get
			{
				return this.maxSaxle2L;
			}
			set
			{
				vc22_n.car_SetAxleMaxSlip(this.ma, 2, 1, vc22_h.f(value));
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS2R")]
		[Browsable(false)]
		public double XMLtireMaxS2R
		{
			get
			{
				return this.maxSaxle2R;
			}
			set
			{
				vc22_n.car_SetAxleMaxSlip(this.ma, 2, 0, vc22_h.f(value));
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS3L")]
		[Browsable(false)]
		public double XMLtireMaxS3L
		{
			get
			{
				return this.maxSaxle3L;
			}
			set
			{
				vc22_n.car_SetAxleMaxSlip(this.ma, 3, 1, vc22_h.f(value));
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS3R")]
		[Browsable(false)]
		public double XMLtireMaxS3R
		{
			get
			{
				return this.maxSaxle3R;
			}
			set
			{
				vc22_n.car_SetAxleMaxSlip(this.ma, 3, 0, vc22_h.f(value));
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS4L")]
		[Browsable(false)]
		public double XMLtireMaxS4L
		{
			get
			{
				return this.maxSaxle4L;
			}
			set
			{
				vc22_n.car_SetAxleMaxSlip(this.ma, 4, 1, vc22_h.f(value));
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS4R")]
		[Browsable(false)]
		public double XMLtireMaxS4R
		{
			get
			{
				return this.maxSaxle4R;
			}
			set
			{
				vc22_n.car_SetAxleMaxSlip(this.ma, 4, 0, vc22_h.f(value));
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS5L")]
		[Browsable(false)]
		public double XMLtireMaxS5L
		{
			get
			{
				return this.maxSaxle5L;
			}
			set
			{
				vc22_n.car_SetAxleMaxSlip(this.ma, 5, 1, vc22_h.f(value));
			}
		}

		/// <summary>
		/// longitudinal tire force in % [0..1]
		/// </summary>
		[XmlElement("TireMaxS5R")]
		[Browsable(false)]
		public double XMLtireMaxS5R
		{
			get
			{
				return this.maxSaxle5R;
			}
			set
			{
				// Last of the ten slip setters: axle 5, right side, flag 0.
				vc22_n.car_SetAxleMaxSlip(this.ma, 5, 0, vc22_h.f(value));
			}
		}

		/// <summary>
		/// tire diameter in m
		/// </summary>
		[XmlElement("TireLength1")]
		[Browsable(false)]
		public double XMLtireLength1
		{
			get
			{
				return this.tireLength1;
			}
			set
			{
				double width;
				double radius;
				vc22_n.car_GetAxleTire(this.ma, 1, out radius, out width);
				// The XML value is a diameter, but car_SetAxleTire takes a radius, so it is
				// halved: 0.65 becomes 0.325. The width just read is passed back unchanged.
				vc22_n.car_SetAxleTire(this.ma, 1, value / 2.0, width);
			}
		}

		/// <summary>
		/// tire width in m
		/// </summary>
		[XmlElement("TireWidth1")]
		[Browsable(false)]
		public double XMLtireWidth1
		{
			get
			{
				return this.tireWidth1;
			}
			set
			{
				double radius;
				double width;
				vc22_n.car_GetAxleTire(this.ma, 1, out radius, out width);
				// Keeps the radius read from car_GetAxleTire and replaces only the width. As a
				// result, the TireLength and TireWidth elements for an axle can load in either
				// order.
				vc22_n.car_SetAxleTire(this.ma, 1, radius, value);
			}
		}

		/// <summary>
		/// tire diameter in m
		/// </summary>
		[XmlElement("TireLength2")]
		[Browsable(false)]
		public double XMLtireLength2
		{
			get
			{
				return this.tireLength2;
			}
			set
			{
				double width;
				double radius;
				vc22_n.car_GetAxleTire(this.ma, 2, out radius, out width);
				// Axle 2 follows the same pattern: the diameter is halved to a radius and the
				// current width is kept.
				vc22_n.car_SetAxleTire(this.ma, 2, value / 2.0, width);
			}
		}

		/// <summary>
		/// tire width in m
		/// </summary>
		[XmlElement("TireWidth2")]
		[Browsable(false)]
		public double XMLtireWidth2
		{
			get
			{
				return this.tireWidth2;
			}
			set
			{
				double radius;
				double width;
				vc22_n.car_GetAxleTire(this.ma, 2, out radius, out width);
				vc22_n.car_SetAxleTire(this.ma, 2, radius, value);
			}
		}

		/// <summary>
		/// tire diameter in m
		/// </summary>
		[XmlElement("TireLength3")]
		[Browsable(false)]
		public double XMLtireLength3
		{
			get
			{
				return this.tireLength3;
			}
			set
			{
				double width;
				double radius;
				vc22_n.car_GetAxleTire(this.ma, 3, out radius, out width);
				vc22_n.car_SetAxleTire(this.ma, 3, value / 2.0, width);
			}
		}

		/// <summary>
		/// tire width in m
		/// </summary>
		[XmlElement("TireWidth3")]
		[Browsable(false)]
		public double XMLtireWidth3
		{
			get
			{
				return this.tireWidth3;
			}
			set
			{
				double radius;
				double width;
				vc22_n.car_GetAxleTire(this.ma, 3, out radius, out width);
				vc22_n.car_SetAxleTire(this.ma, 3, radius, value);
			}
		}

		/// <summary>
		/// tire diameter in m
		/// </summary>
		[XmlElement("TireLength4")]
		[Browsable(false)]
		public double XMLtireLength4
		{
			get
			{
				return this.tireLength4;
			}
			set
			{
				double width;
				double radius;
				vc22_n.car_GetAxleTire(this.ma, 4, out radius, out width);
				vc22_n.car_SetAxleTire(this.ma, 4, value / 2.0, width);
			}
		}

		/// <summary>
		/// tire width in m
		/// </summary>
		[XmlElement("TireWidth4")]
		[Browsable(false)]
		public double XMLtireWidth4
		{
			get
			{
				return this.tireWidth4;
			}
			set
			{
				double radius;
				double width;
				vc22_n.car_GetAxleTire(this.ma, 4, out radius, out width);
				vc22_n.car_SetAxleTire(this.ma, 4, radius, value);
			}
		}

		/// <summary>
		/// tire diameter in m
		/// </summary>
		[XmlElement("TireLength5")]
		[Browsable(false)]
		public double XMLtireLength5
		{
			get
			{
				return this.tireLength5;
			}
			set
			{
				double width;
				double radius;
				vc22_n.car_GetAxleTire(this.ma, 5, out radius, out width);
				vc22_n.car_SetAxleTire(this.ma, 5, value / 2.0, width);
			}
		}

		/// <summary>
		/// tire width in m
		/// </summary>
		[XmlElement("TireWidth5")]
		[Browsable(false)]
		public double XMLtireWidth5
		{
			get
			{
				return this.tireWidth5;
			}
			set
			{
				double radius;
				double width;
				vc22_n.car_GetAxleTire(this.ma, 5, out radius, out width);
				// Axle 5 width, with the radius kept, following the same pattern as axles 1 to 4.
				vc22_n.car_SetAxleTire(this.ma, 5, radius, value);
			}
		}

		/// <summary>
		/// tire 1
		/// </summary>
		[XmlElement("Tire1")]
		[Browsable(false)]
		public string XMLtire1
		{
			get
			{
				return this.pa[0];
			}
			set
			{
				// Tire strings are stored only in pa, at the tire number minus one, and are not
				// passed to vc22_n here.
				this.pa[0] = value;
			}
		}

		/// <summary>
		/// tire 2
		/// </summary>
		[XmlElement("Tire2")]
		[Browsable(false)]
		public string XMLtire2
		{
			get
			{
				return this.pa[1];
			}
			set
			{
				this.pa[1] = value;
			}
		}

		/// <summary>
		/// tire 3
		/// </summary>
		[XmlElement("Tire3")]
		[Browsable(false)]
		public string XMLtire3
		{
			get
			{
				return this.pa[2];
			}
			set
			{
				this.pa[2] = value;
			}
		}

		/// <summary>
		/// tire 4
		/// </summary>
		[XmlElement("Tire4")]
		[Browsable(false)]
		public string XMLtire4
		{
			get
			{
				return this.pa[3];
			}
			set
			{
				this.pa[3] = value;
			}
		}

		/// <summary>
		/// tire 5
		/// </summary>
		[XmlElement("Tire5")]
		[Browsable(false)]
		public string XMLtire5
		{
			get
			{
				return this.pa[4];
			}
			set
			{
				// Tire5 uses pa[4], the fifth slot.
				this.pa[4] = value;
			}
		}

		/// <summary>
		/// occupants in front
		/// </summary>
		[XmlElement("FrontOccupants")]
		[Browsable(false)]
		public double XMLfrontOccupants
		{
			get
			{
				return this.frontOccupants;
			}
			set
			{
				double rear;
				double roof;
				double front;
				double trunk;
				// Reads all four cargo values first, so that writing them back changes only the
				// front occupants.
				vc22_n.car_GetCargo(this.ma, out front, out rear, out roof, out trunk);
				// The front slot gets the new value, while rear, roof and trunk are the values
				// just read.
				vc22_n.car_SetCargo(this.ma, value, rear, roof, trunk);
			}
		}

		/// <summary>
		/// occupants in rear
		/// </summary>
		[XmlElement("RearOccupants")]
		[Browsable(false)]
		public double XMLrearOccupants
		{
			get
			{
				return this.rearOccupants;
			}
			set
			{
				double front;
				double roof;
				double rear;
				double trunk;
				vc22_n.car_GetCargo(this.ma, out front, out rear, out roof, out trunk);
				// The rear slot is replaced, and the other three keep the values read just before.
				vc22_n.car_SetCargo(this.ma, front, value, roof, trunk);
			}
		}

		/// <summary>
		/// roof cargo
		/// </summary>
		[XmlElement("RoofCargo")]
		[Browsable(false)]
		public double XMLroofCargo
		{
			get
			{
				return this.roofCargo;
			}
			set
			{
				double front;
				double rear;
				double roof;
				double trunk;
				vc22_n.car_GetCargo(this.ma, out front, out rear, out roof, out trunk);
				// The roof slot is replaced, and front, rear and trunk are kept.
				vc22_n.car_SetCargo(this.ma, front, rear, value, trunk);
			}
		}

		/// <summary>
		/// trunk cargo
		/// </summary>
		[XmlElement("TrunkCargo")]
		[Browsable(false)]
		public double XMLtrunkCargo
		{
			get
			{
				return this.trunkCargo;
			}
			set
			{
				double front;
				double rear;
				double trunk;
				double roof;
				vc22_n.car_GetCargo(this.ma, out front, out rear, out roof, out trunk);
				// The trunk slot is replaced, and front, rear and roof are kept.
				vc22_n.car_SetCargo(this.ma, front, rear, roof, value);
			}
		}

		/// <summary>
		/// suspension axle 1 left in N/m
		/// </summary>
		[XmlElement("Stiffness1L")]
		[Browsable(false)]
		public double XMLstiffness1L
		{
			get
			{
				return this.stiffness1L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 1, 1, out stiffness, out damping);
				// The side flag 1 means left, as for slip. The damping just read is written back,
				// so only the stiffness changes.
				vc22_n.car_SetAxleSuspension(this.ma, 1, 1, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 1 right in N/m
		/// </summary>
		[XmlElement("Stiffness1R")]
		[Browsable(false)]
		public double XMLstiffness1R
		{
			get
			{
				return this.stiffness1R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 1, 0, out stiffness, out damping);
				// Right side uses flag 0, and the current damping is kept.
				vc22_n.car_SetAxleSuspension(this.ma, 1, 0, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 2 left in N/m
		/// </summary>
		[XmlElement("Stiffness2L")]
		[Browsable(false)]
		public double XMLstiffness2L
		{
			get
			{
				return this.stiffness2L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 2, 1, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 2, 1, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 2 right in N/m
		/// </summary>
		[XmlElement("Stiffness2R")]
		[Browsable(false)]
		public double XMLstiffness2R
		{
			get
			{
				return this.stiffness2R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 2, 0, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 2, 0, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 3 left in N/m
		/// </summary>
		[XmlElement("Stiffness3L")]
		[Browsable(false)]
		public double XMLstiffness3L
		{
			get
			{
				return this.stiffness3L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 3, 1, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 3, 1, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 3 right in N/m
		/// </summary>
		[XmlElement("Stiffness3R")]
		[Browsable(false)]
		public double XMLstiffness3R
		{
			get
			{
				return this.stiffness3R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 3, 0, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 3, 0, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 4 left in N/m
		/// </summary>
		[XmlElement("Stiffness4L")]
		[Browsable(false)]
		public double XMLstiffness4L
		{
			get
			{
				return this.stiffness4L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 4, 1, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 4, 1, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 4 right in N/m
		/// </summary>
		[XmlElement("Stiffness4R")]
		[Browsable(false)]
		public double XMLstiffness4R
		{
			get
			{
				return this.stiffness4R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 4, 0, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 4, 0, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 5 left in N/m
		/// </summary>
		[XmlElement("Stiffness5L")]
		[Browsable(false)]
		public double XMLstiffness5L
		{
			get
			{
				return this.stiffness5L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 5, 1, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 5, 1, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 5 right in N/m
		/// </summary>
		[XmlElement("Stiffness5R")]
		[Browsable(false)]
		public double XMLstiffness5R
		{
			get
			{
				return this.stiffness5R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 5, 0, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 5, 0, value, damping);
			}
		}

		/// <summary>
		/// suspension axle 1 left in AU
		/// </summary>
		[XmlElement("Damping1L")]
		[Browsable(false)]
		public double XMLdamping1L
		{
			get
			{
				return this.damping1L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 1, 1, out stiffness, out damping);
				// The damping setters mirror the stiffness setters: they keep the stiffness just
				// read and replace the damping.
				vc22_n.car_SetAxleSuspension(this.ma, 1, 1, stiffness, value);
			}
		}

		/// <summary>
		/// suspension axle 1 right in AU
		/// </summary>
		[XmlElement("Damping1R")]
		[Browsable(false)]
		public double XMLdamping1R
		{
			get
			{
				return this.damping1R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 1, 0, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 1, 0, stiffness, value);
			}
		}

		/// <summary>
		/// suspension axle 2 left in AU
		/// </summary>
		[XmlElement("Damping2L")]
		[Browsable(false)]
		public double XMLdamping2L
		{
			get
			{
				return this.damping2L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 2, 1, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 2, 1, stiffness, value);
			}
		}

		/// <summary>
		/// suspension axle 2 right in AU
		/// </summary>
		[XmlElement("Damping2R")]
		[Browsable(false)]
		public double XMLdamping2R
		{
			get
			{
				return this.damping2R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 2, 0, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 2, 0, stiffness, value);
			}
		}

		/// <summary>
		/// suspension axle 3 left in AU
		/// </summary>
		[XmlElement("Damping3L")]
		[Browsable(false)]
		public double XMLdamping3L
		{
			get
			{
				return this.damping3L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 3, 1, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 3, 1, stiffness, value);
			}
		}

		/// <summary>
		/// suspension axle 3 right in AU
		/// </summary>
		[XmlElement("Damping3R")]
		[Browsable(false)]
		public double XMLdamping3R
		{
			get
			{
				return this.damping3R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 3, 0, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 3, 0, stiffness, value);
			}
		}

		/// <summary>
		/// suspension axle 4 left in AU
		/// </summary>
		[XmlElement("Damping4L")]
		[Browsable(false)]
		public double XMLdamping4L
		{
			get
			{
				return this.damping4L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 4, 1, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 4, 1, stiffness, value);
			}
		}

		/// <summary>
		/// suspension axle 4 right in AU
		/// </summary>
		[XmlElement("Damping4R")]
		[Browsable(false)]
		public double XMLdamping4R
		{
			get
			{
				return this.damping4R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 4, 0, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 4, 0, stiffness, value);
			}
		}

		/// <summary>
		/// suspension axle 5 left in AU
		/// </summary>
		[XmlElement("Damping5L")]
		[Browsable(false)]
		public double XMLdamping5L
		{
			get
			{
				return this.damping5L;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 5, 1, out stiffness, out damping);
				vc22_n.car_SetAxleSuspension(this.ma, 5, 1, stiffness, value);
			}
		}

		/// <summary>
		/// suspension axle 5 right in AU
		/// </summary>
		[XmlElement("Damping5R")]
		[Browsable(false)]
		public double XMLdamping5R
		{
			get
			{
				return this.damping5R;
			}
			set
			{
				double stiffness;
				double damping;
				vc22_n.car_GetAxleSuspension(this.ma, 5, 0, out stiffness, out damping);
				// Axle 5 right damping: side flag 0, with the stiffness kept.
				vc22_n.car_SetAxleSuspension(this.ma, 5, 0, stiffness, value);
			}
		}

		/// <summary>
		/// length in m
		/// </summary>
		[XmlElement("Length")]
		[Browsable(false)]
		public double XMLlength
		{
			get
			{
				return this.length;
			}
			set
			{
				double width;
				double height;
				double currentLength;
				// Reads the current size so that width and height can be passed back unchanged.
				// The current length is read but not used.
				vc22_n.body_GetSize(this.ma, out currentLength, out width, out height);
				// Only the length changes. Width and height are set to the values body_GetSize
				// returned.
				vc22_n.body_SetSize(this.ma, value, width, height);
			}
		}
	}
}
