/*
 * Builds an XML description of the current simulation and shows it as a report. For each entry of
 * the object collection from vc22_w.i().be(), FillReport passes the same item to AppendBody,
 * AppendVehicle and AppendLevel, each of which returns at once when its type does not match. It
 * then adds the collisions and global settings to a Protocol root. ShowReport runs that document
 * through an XSLT stylesheet into a temporary file and opens it in a viewer through
 * ReportDocument, which deletes the file in its ai override. The click handler a checks simulation
 * status and edition, then shows either a choice menu or the plain report. OnStatusChanged enables
 * the tool's buttons and menu items when sim_EvalStatus() is 1 or more. Each level catches its own
 * exceptions and writes them to Console.Error, so a failure leaves a partly filled report instead
 * of an error dialog.
 */
namespace V.Tools
{
	using System;
	using System.Xml;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Xml.Xsl;
	using System.Diagnostics;
	using System.Text;
	using System.IO;

	public class vc22_t : V.Core.vc22_f
	{
		/// <summary>
		/// Passes OnStatusChanged to vc22_w.l when the tool is created. b8 later passes an equal
		/// delegate (same method, same instance) to vc22_w.k.
		/// </summary>
		public vc22_t()
		{
			V.Core.vc22_w.l(new System.EventHandler(OnStatusChanged));
		}

		public override void b8()
		{
			//Undocking events
			try
			{
				// The new EventHandler compares equal to the one built in the constructor, so no
				// stored reference to the original delegate is needed.
				V.Core.vc22_w.k(new System.EventHandler(OnStatusChanged));
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
			// This sits outside the try, so base.b8 still runs when the call above throws.
			base.b8();
		}

		public override string d() { return "Report"; }

		public override bool h() { return true; }

		public override bool a() { return true; }

		public override bool e() { return true; }

		public override string b() { return V.Lang.vc22_b.a().f("report","Report"); }

		/// <summary>
		/// Casts the control from base.j() to vc22_a, which throws if the base returns another
		/// control type. The width is 24 plus vc22_a.a() and the height is 24. The e(true) call
		/// here is what the click handler later reads back through button.e() to decide whether to
		/// show the two-entry menu.
		/// </summary>
		public override System.Windows.Forms.Control j()
		{
			V.Forms.vc22_a button = (V.Forms.vc22_a)base.j();
			button.Size = new Size(24+V.Forms.vc22_a.a(),24);
			button.e(true);
			return button;
		}

		public override string[] c() { return new string[]{V.Lang.vc22_b.a().f("tools","Tools")}; }

		public override System.Drawing.Bitmap f()
		{
			// The resource name must match the default namespace plus the Images folder path. If
			// the name is missing, the stream is null and Image.FromStream throws. The stream
			// stays open, as GDI+ needs for the life of the bitmap.
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Report.png"));
		}

		public override string g() { return V.Lang.vc22_b.a().b("report","Report"); }

		/// <summary>
		/// Aggregate out data into the current xml node of the report
		/// </summary>
		/// <param name="parent">The xml node to aggregate into</param>
		/// <param name="body">The object wtih the dynamical sequences</param>
		protected void AppendKinematicSequences(System.Xml.XmlNode parent,V.Core.vc22_t body)
		{
			// A null body adds nothing. Otherwise one KinematicSequence child is appended to
			// parent for each element of body.fz().
			if (body == null)
				return;
			try
			{
				XmlDocument doc = parent.OwnerDocument;
				// Each element is cast both to vc22_t.h and to vc22_t.k. A cast failure is caught
				// by the outer catch and stops the loop, but nodes already appended stay in the
				// document.
				object[] arr = body.fz();
				if (arr !=null)
				{
					V.Core.vc22_t.h seq;
					V.Core.vc22_t.k step;
					double velocity;
					double distance;
					for (int i = 0;i<arr.Length;i++)
					{
						seq = (V.Core.vc22_t.h)arr[i];
						step = (V.Core.vc22_t.k)seq;
						XmlNode node = parent.AppendChild(doc.CreateElement("KinematicSequence"));
						// Velocity passes through vc22_h.e before formatting, while distance is
						// written unconverted. Both are sampled at the sequence time step.e().
						velocity = V.Core.Utils.vc22_h.e(V.Core.vc22_n.body_GetLinearVelocitySize(body.fu(),step.e()));
						distance = V.Core.vc22_n.body_GetDistance(body.fu(),step.e());

						// "f3" gives three decimals and uses the current culture, so the decimal
						// separator follows the user's regional settings.
						node.Attributes.Append(doc.CreateAttribute("t")).Value = step.e().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("s")).Value = distance.ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("v")).Value = velocity.ToString("f3");
						// dt and ds use opposite conditions, so exactly one of them is put in
						// parentheses. For example, with f() true, h()=1.5 and g()=2.25, dt is
						// "1.500" and ds is "(2.250)".
						node.Attributes.Append(doc.CreateAttribute("dt")).Value = string.Format(!step.f() ? "({0})" : "{0}",step.h().ToString("f3"));
						node.Attributes.Append(doc.CreateAttribute("ds")).Value = string.Format(step.f() ? "({0})" : "{0}",step.g().ToString("f3"));
						// The type comes from the sign of aj(): negative gives "brake", positive
						// gives "accelerate", and zero gives "-". The lookup key and fallback text
						// are the same word.
						node.Attributes.Append(doc.CreateAttribute("type")).Value = seq.aj() != 0 ? V.Lang.vc22_b.a().a(seq.aj() < 0 ? "brake" : "accelerate",seq.aj() < 0 ? "brake" : "accelerate") : "-";
						node.Attributes.Append(doc.CreateAttribute("brakelag")).Value = seq.u().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("a")).Value = seq.aj().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("minvel")).Value = seq.aa().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("maxvel")).Value = seq.s().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("radius")).Value = seq.o().ToString("f3");

						node.Attributes.Append(doc.CreateAttribute("roll")).Value = seq.v().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("pitch")).Value = seq.n().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("phi")).Value = seq.w().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("z")).Value = seq.q().ToString("f3");
					}
				}
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <summary>
		/// Aggregate in some attributes of an object into the report
		/// </summary>
		/// <param name="node">The xml node to aggregate</param>
		/// <param name="body">The object to aggregate from</param>
		protected void AppendBody(System.Xml.XmlNode node,V.Core.vc22_t body)
		{
			// AppendBody writes attributes onto the DynaObject node itself. The vc22_s branch
			// returns early, so only other bodies get the size, inertia and end-state attributes
			// and the Dynamics children.
			if (body == null)
				return;
			try
			{
				XmlDocument doc = node.OwnerDocument;
				XmlAttributeCollection coll = node.Attributes;
				// All end-state values are sampled at sim_GetMaxTime(). The out variables are
				// preset to 0, so any value a native call leaves unset is reported as 0.
				double t = V.Core.vc22_n.sim_GetMaxTime();
				double x = 0;
				double y = 0;
				double z = 0;
				double roll = 0;
				double pitch = 0;
				double phi = 0;
				double rateRoll = 0;
				double ratePitch = 0;
				double ratePhi = 0;
				double vni = 0;
				double vnz = 0;
				double velocity = V.Core.vc22_n.body_GetLinearVelocitySize(body.fu(),t);

				V.Core.vc22_n.body_GetRotation(body.fu(),t,out roll,out pitch,out phi);
				V.Core.vc22_n.body_GetAngularVelocity(body.fu(),t,out rateRoll,out ratePitch,out ratePhi);
				V.Core.vc22_n.body_GetLinearVelocityAngle(body.fu(),t,out vni,out vnz);
				// vc22_s bodies read their position through mbody_GetPosition; every other body
				// uses body_GetPosition.
				if (body is V.Core.vc22_s)
					V.Core.vc22_n.mbody_GetPosition(body.fu(),t,out x,out y,out z);
				else
					V.Core.vc22_n.body_GetPosition(body.fu(),t,out x,out y,out z);

				coll.Append(doc.CreateAttribute("number")).Value = body.bl().ToString();
				coll.Append(doc.CreateAttribute("name")).Value = body.f4();
				coll.Append(doc.CreateAttribute("height")).Value = body.bi().ToString("f3");
				coll.Append(doc.CreateAttribute("mass")).Value = body.bk().ToString("f3");
				coll.Append(doc.CreateAttribute("masstotal")).Value = body.@as().ToString("f3");
				coll.Append(doc.CreateAttribute("x0")).Value = body.f1().ToString("f3");
				coll.Append(doc.CreateAttribute("y0")).Value = body.f0().ToString("f3");
				coll.Append(doc.CreateAttribute("z0")).Value = body.f2().ToString("f3");
				coll.Append(doc.CreateAttribute("roll0")).Value = body.f7().ToString("f3");
				coll.Append(doc.CreateAttribute("pitch0")).Value = body.fx().ToString("f3");
				coll.Append(doc.CreateAttribute("phi0")).Value = body.ga().ToString("f3");
				coll.Append(doc.CreateAttribute("v0")).Value = body.f3().ToString("f3");
				coll.Append(doc.CreateAttribute("vni0")).Value = body.ft().ToString("f3");
				coll.Append(doc.CreateAttribute("vnz0")).Value = body.gb().ToString("f3");
				// End positions are written relative to vc22_w.i().ci(), cj() and ch().
				// AppendDynamics subtracts the same three values, so both tables share one origin.
				coll.Append(doc.CreateAttribute("xe")).Value = (x-V.Core.vc22_w.i().ci()).ToString("f3");
				coll.Append(doc.CreateAttribute("ye")).Value = (y-V.Core.vc22_w.i().cj()).ToString("f3");
				coll.Append(doc.CreateAttribute("ze")).Value = (z-V.Core.vc22_w.i().ch()).ToString("f3");
				coll.Append(doc.CreateAttribute("friction")).Value = body.bf().ToString("f3");
				coll.Append(doc.CreateAttribute("k")).Value = body.ba().ToString("f3");
				coll.Append(doc.CreateAttribute("adhesion")).Value = body.bn().ToString("f3");

				// For vc22_s, the second friction and k values come from the subtype, and the end
				// orientation and velocity are written as "-". Only kinematic sequences follow.
				// AppendDynamics would also return immediately for this type.
				if (body is V.Core.vc22_s)
				{
					coll.Append(doc.CreateAttribute("friction2")).Value = (body as V.Core.vc22_s).o().ToString("f3");
					coll.Append(doc.CreateAttribute("k2")).Value = (body as V.Core.vc22_s).ah().ToString("f3");
					coll.Append(doc.CreateAttribute("rolle")).Value = "-";
					coll.Append(doc.CreateAttribute("pitche")).Value = "-";
					coll.Append(doc.CreateAttribute("phie")).Value = "-";
					coll.Append(doc.CreateAttribute("ve")).Value = "-";
					coll.Append(doc.CreateAttribute("vnie")).Value = "-";
					coll.Append(doc.CreateAttribute("vnze")).Value = "-";
					AppendKinematicSequences(node,body);
					return;
				}
				// A vc22_e adds friction2 and k2 only when its a1() is false. In the other case
				// these attributes are absent, not written as "-".
				if (body is V.Core.vc22_e && !(body as V.Core.vc22_e).a1())
				{
					coll.Append(doc.CreateAttribute("friction2")).Value = (body as V.Core.vc22_e).q().ToString("f3");
					coll.Append(doc.CreateAttribute("k2")).Value = (body as V.Core.vc22_e).ai().ToString("f3");
				}

				coll.Append(doc.CreateAttribute("length")).Value = body.bm().ToString("f3");
				coll.Append(doc.CreateAttribute("width")).Value = body.bb().ToString("f3");
				coll.Append(doc.CreateAttribute("inertiax")).Value = body.bh().ToString("f3");
				coll.Append(doc.CreateAttribute("inertiay")).Value = body.a8().ToString("f3");
				coll.Append(doc.CreateAttribute("inertiaz")).Value = body.bg().ToString("f3");
				coll.Append(doc.CreateAttribute("inertiatotalx")).Value = body.au().ToString("f3");
				coll.Append(doc.CreateAttribute("inertiatotaly")).Value = body.av().ToString("f3");
				coll.Append(doc.CreateAttribute("inertiatotalz")).Value = body.aw().ToString("f3");
				coll.Append(doc.CreateAttribute("omega0x")).Value = body.a6().ToString("f3");
				coll.Append(doc.CreateAttribute("omega0y")).Value = body.a9().ToString("f3");
				coll.Append(doc.CreateAttribute("omega0z")).Value = body.a7().ToString("f3");

				// Angles pass through vc22_h.g, and the speed goes through vc22_h.e, the same as
				// in the sequence and dynamics rows. The angular rates further down are written
				// unconverted.
				coll.Append(doc.CreateAttribute("rolle")).Value = V.Core.Utils.vc22_h.g(roll).ToString("f3");
				coll.Append(doc.CreateAttribute("pitche")).Value = V.Core.Utils.vc22_h.g(pitch).ToString("f3");
				coll.Append(doc.CreateAttribute("phie")).Value = V.Core.Utils.vc22_h.g(phi).ToString("f3");

				coll.Append(doc.CreateAttribute("ve")).Value = V.Core.Utils.vc22_h.e(velocity).ToString("f3");
				coll.Append(doc.CreateAttribute("vnie")).Value = V.Core.Utils.vc22_h.g(vni).ToString("f3");
				coll.Append(doc.CreateAttribute("vnze")).Value = V.Core.Utils.vc22_h.g(vnz).ToString("f3");

				coll.Append(doc.CreateAttribute("omegaex")).Value = rateRoll.ToString("f3");
				coll.Append(doc.CreateAttribute("omegaey")).Value = ratePitch.ToString("f3");
				coll.Append(doc.CreateAttribute("omegaez")).Value = ratePhi.ToString("f3");
				// The order of these calls fixes the order of child elements: all
				// KinematicSequence nodes come before any Dynamics node.
				AppendKinematicSequences(node,body);
				AppendDynamics(node,body);
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		protected void AppendDynamics(System.Xml.XmlNode parent,V.Core.vc22_t body)
		{
			// Bodies of type vc22_s get no dynamics table.
			if (body == null)
				return;
			if (body is V.Core.vc22_s)
				return;
			try
			{
				XmlDocument doc = parent.OwnerDocument;
				// The first sample time is ca() rounded up to two decimals by adding 0.005 before
				// rounding. For example, ca()=1.234 gives 1.239, which rounds to 1.24.
				double t = Math.Round(V.Core.vc22_w.i().ca()+0.005,2);
				double maxTime = V.Core.vc22_w.i().aa();
				// The step is at least 0.01, so a zero or negative p() cannot make the loop run
				// forever. For example, start 1.24, maxTime 1.27 and p()=0.004 give rows near
				// 1.24, 1.25 and 1.26. maxTime itself is excluded.
				double tdelta = Math.Max(V.Core.vc22_w.i().p(),0.01);

				// If the rounded start is already at or past maxTime, no Dynamics rows are
				// written. The sum t += tdelta gathers floating-point error, so the last row near
				// maxTime may or may not appear.
				while (t < maxTime)
				{
					XmlNode node = parent.AppendChild(doc.CreateElement("Dynamics"));
					XmlAttributeCollection coll = node.Attributes;
					double x = 0;
					double y = 0;
					double z = 0;
					double roll = 0;
					double pitch = 0;
					double phi = 0;
					double vni = 0;
					double vnz = 0;

					double v = V.Core.Utils.vc22_h.e(V.Core.vc22_n.body_GetLinearVelocitySize(body.fu(),t));
					double s = V.Core.vc22_n.body_GetDistance(body.fu(),t);
					V.Core.vc22_n.body_GetRotation(body.fu(),t,out roll,out pitch,out phi);
					V.Core.vc22_n.body_GetLinearVelocityAngle(body.fu(),t,out vni,out vnz);
					V.Core.vc22_n.body_GetPosition(body.fu(),t,out x,out y,out z);

					coll.Append(doc.CreateAttribute("t")).Value = t.ToString("f3");
					coll.Append(doc.CreateAttribute("s")).Value = s.ToString("f3");
					coll.Append(doc.CreateAttribute("v")).Value = v.ToString("f3");
					coll.Append(doc.CreateAttribute("roll")).Value = V.Core.Utils.vc22_h.g(roll).ToString("f3");
					coll.Append(doc.CreateAttribute("pitch")).Value = V.Core.Utils.vc22_h.g(pitch).ToString("f3");
					coll.Append(doc.CreateAttribute("phi")).Value = V.Core.Utils.vc22_h.g(phi).ToString("f3");
					coll.Append(doc.CreateAttribute("vni")).Value = V.Core.Utils.vc22_h.g(vni).ToString("f3");
					coll.Append(doc.CreateAttribute("vnz")).Value = V.Core.Utils.vc22_h.g(vnz).ToString("f3");
					coll.Append(doc.CreateAttribute("x")).Value = (x-V.Core.vc22_w.i().ci()).ToString("f3");
					coll.Append(doc.CreateAttribute("y")).Value = (y-V.Core.vc22_w.i().cj()).ToString("f3");
					coll.Append(doc.CreateAttribute("z")).Value = (z-V.Core.vc22_w.i().ch()).ToString("f3");

					t += tdelta;
				}
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <summary>
		/// Aggregate out data into the current xml node of the report
		/// </summary>
		/// <param name="parent">The xml node to aggregate into</param>
		/// <param name="vehicle">The object wtih the dynamical sequences</param>
		protected void AppendVehicleSequences(System.Xml.XmlNode parent,V.Core.vc22_r vehicle)
		{
			// The header children come first. There is one Column per count a(), which is the same
			// value AppendVehicle writes as numaxles, and twice as many BrakeColumn elements.
			if (vehicle == null)
				return;
			try
			{
				XmlDocument doc = parent.OwnerDocument;
				// The vehicle is also used as a vc22_t to reach bc() and fu(). If it is not one,
				// the cast throws and the catch below ends the method with nothing appended.
				V.Core.vc22_t body = (V.Core.vc22_t)vehicle;
				for (int i = 0;i<vehicle.a();i++)
				{
					int id = i+1;
					parent.AppendChild(doc.CreateElement("Column")).Attributes.Append(doc.CreateAttribute("id")).Value = id.ToString();
				}
				for (int i = 0;i<vehicle.a()*2;i++)
				{
					// Sides alternate starting with left. For example, a()=2 gives Column ids 1
					// and 2, then BrakeColumns left, right, left, right.
					parent.AppendChild(doc.CreateElement("BrakeColumn")).Attributes.Append(doc.CreateAttribute("side")).Value = V.Lang.vc22_b.a().a(i % 2 == 0 ? "left" : "right", i % 2 == 0 ? "left" : "right");
				}
				object[] arr = body.bc();
				double maxTime = V.Core.vc22_w.i().aa();
				if (arr !=null)
				{
					V.Core.vc22_r.d seq;
					V.Core.vc22_t.k step;
					double velocity;
					double distance;
					for (int i = 0;i<arr.Length;i++)
					{
						seq = (V.Core.vc22_r.d)arr[i];
						step = (V.Core.vc22_t.k)seq;
						XmlNode node = parent.AppendChild(doc.CreateElement("Sequence"));
						velocity = V.Core.Utils.vc22_h.e(V.Core.vc22_n.body_GetLinearVelocitySize(body.fu(),step.e()));
						distance = V.Core.vc22_n.body_GetDistance(body.fu(),step.e());

						node.Attributes.Append(doc.CreateAttribute("t")).Value = step.e().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("s")).Value = distance.ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("v")).Value = velocity.ToString("f3");
						// When step.k() is true, both dt and ds are "-". Otherwise they follow the
						// same one-in-parentheses rule as the kinematic rows.
						node.Attributes.Append(doc.CreateAttribute("dt")).Value = step.k() ? "-" : string.Format(!step.f() ? "({0})" : "{0}",step.h().ToString("f3"));
						node.Attributes.Append(doc.CreateAttribute("ds")).Value = step.k() ? "-" : string.Format(step.f() ? "({0})" : "{0}",step.g().ToString("f3"));
						// Unlike the body sequences, brake versus accelerate comes from the flag
						// a2(), not from the sign of a6(). Only a zero a6() gives "-".
						node.Attributes.Append(doc.CreateAttribute("type")).Value = seq.a6() != 0 ? V.Lang.vc22_b.a().a(seq.a2() ? "brake" : "accelerate",seq.a2() ? "brake" : "accelerate") : "-";
						node.Attributes.Append(doc.CreateAttribute("brakelag")).Value = seq.aj().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("steeringtime")).Value = seq.ao().ToString("f3");
						node.Attributes.Append(doc.CreateAttribute("a")).Value = seq.a6().ToString("f3");
						// The trailer-disconnection label is written only when a4() is true.
						// Otherwise the attribute exists with an empty value.
						node.Attributes.Append(doc.CreateAttribute("tdisconnect")).Value = seq.a4() ? V.Lang.vc22_b.a().a("tdisconnect", "trailer disconnection") : "";
						// am() must hold at least a() values and ar() at least 2·a(). A shorter
						// array throws IndexOutOfRangeException, which ends all remaining rows
						// through the outer catch.
						for (int j = 0; j < vehicle.a(); j++)
						{
							XmlNode phnode = node.AppendChild(doc.CreateElement("Phi"));
							phnode.Attributes.Append(doc.CreateAttribute("value")).Value = seq.am()[j].ToString("f3");
						}
						for (int j = 0; j < vehicle.a()*2; j++)
						{
							XmlNode bnode = node.AppendChild(doc.CreateElement("Brake"));
							bnode.Attributes.Append(doc.CreateAttribute("value")).Value = seq.ar()[j].ToString("f3");
						}

						// When i() is true and the sequence starts before maxTime, an extra row
						// shows the state at maxTime. That row has "-" for the step fields and
						// carries this sequence's acceleration, Phi and Brake values. If step.e()
						// is at or past maxTime, no extra row is added.
						if (step.i() && step.e() < maxTime)
						{
							node = parent.AppendChild(doc.CreateElement("Sequence"));
							velocity = V.Core.Utils.vc22_h.e(V.Core.vc22_n.body_GetLinearVelocitySize(body.fu(),maxTime));
							distance = V.Core.vc22_n.body_GetDistance(body.fu(),maxTime);

							node.Attributes.Append(doc.CreateAttribute("t")).Value = maxTime.ToString("f3");
							node.Attributes.Append(doc.CreateAttribute("s")).Value = distance.ToString("f3");
							node.Attributes.Append(doc.CreateAttribute("v")).Value = velocity.ToString("f3");
							node.Attributes.Append(doc.CreateAttribute("dt")).Value = "-";
							node.Attributes.Append(doc.CreateAttribute("ds")).Value = "-";
							node.Attributes.Append(doc.CreateAttribute("type")).Value = "-";
							node.Attributes.Append(doc.CreateAttribute("brakelag")).Value = "-";
							node.Attributes.Append(doc.CreateAttribute("steeringtime")).Value = "-";
							node.Attributes.Append(doc.CreateAttribute("a")).Value = seq.a6().ToString("f3");
							node.Attributes.Append(doc.CreateAttribute("tdisconnect")).Value = "";
							for (int j = 0; j < vehicle.a(); j++)
							{
								XmlNode phnode = node.AppendChild(doc.CreateElement("Phi"));
								phnode.Attributes.Append(doc.CreateAttribute("value")).Value = seq.am()[j].ToString("f3");
							}
							for (int j = 0; j < vehicle.a()*2; j++)
							{
								XmlNode bnode = node.AppendChild(doc.CreateElement("Brake"));
								bnode.Attributes.Append(doc.CreateAttribute("value")).Value = seq.ar()[j].ToString("f3");
							}
						}
					}
				}
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <summary>
		/// Aggregate in some attributes of an object into the report
		/// </summary>
		/// <param name="parent">The xml node to aggregate</param>
		/// <param name="vehicle">The object to aggregate from</param>
		protected void AppendVehicle(System.Xml.XmlNode parent,V.Core.vc22_r vehicle)
		{
			// These attributes go onto the same DynaObject node that AppendBody filled.
			// XmlAttributeCollection.Append replaces an attribute of the same name, so the
			// cogheight written here is overwritten when AppendLevel also runs for the object.
			if (vehicle == null)
				return;
			try
			{
				XmlDocument doc = parent.OwnerDocument;
				XmlAttributeCollection coll = parent.Attributes;

				coll.Append(doc.CreateAttribute("driver")).Value = vehicle.c1();
				coll.Append(doc.CreateAttribute("numaxles")).Value = vehicle.a().ToString();
				// dx().ToString() serves as both the lookup key and the fallback, so the value's
				// text form becomes the localized label.
				coll.Append(doc.CreateAttribute("abs")).Value = V.Lang.vc22_b.a().a(vehicle.dx().ToString(),vehicle.dx().ToString());
				coll.Append(doc.CreateAttribute("overfront")).Value = vehicle.ei().ToString("f3");
				coll.Append(doc.CreateAttribute("cogtofa")).Value = vehicle.c8().ToString("f3");
				coll.Append(doc.CreateAttribute("cogheight")).Value = vehicle.dg().ToString("f3");
				coll.Append(doc.CreateAttribute("frontoccupants")).Value = vehicle.dh().ToString("f3");
				coll.Append(doc.CreateAttribute("rearoccupants")).Value = vehicle.cd().ToString("f3");
				coll.Append(doc.CreateAttribute("roofcargo")).Value = vehicle.dc().ToString("f3");
				coll.Append(doc.CreateAttribute("trunkcargo")).Value = vehicle.ct().ToString("f3");
				// Only the three trailer types get drawbar and hitch attributes.
				if ((vehicle.a5() == V.Core.CarType.Trailer || vehicle.a5() == V.Core.CarType.DrawbarTrailer || vehicle.a5() == V.Core.CarType.SemiTrailer))
				{
					coll.Append(doc.CreateAttribute("drawbarlength")).Value = vehicle.ej().ToString("f3");
					coll.Append(doc.CreateAttribute("hitchoverhang")).Value = vehicle.c2().ToString("f3");
					coll.Append(doc.CreateAttribute("hitchheight")).Value = vehicle.e5().ToString("f3");
					coll.Append(doc.CreateAttribute("hitchoffset")).Value = vehicle.cz().ToString("f3");
					coll.Append(doc.CreateAttribute("hitchoffsetleader")).Value = vehicle.d8().ToString("f3");
				}

				double[] arr = vehicle.i();
				// There are a()-1 WheelBase entries, each linking neighbouring indices. For
				// example, a()=3 gives (1,2) from arr[0] and (2,3) from arr[1]. An a() of 0 or 1
				// gives none.
				for(int i = 0;i<vehicle.a()-1;i++)
				{
					XmlNode node = parent.AppendChild(doc.CreateElement("WheelBase"));
					node.Attributes.Append(doc.CreateAttribute("id1")).Value = (i+1).ToString();
					node.Attributes.Append(doc.CreateAttribute("id2")).Value = (i+2).ToString();
					node.Attributes.Append(doc.CreateAttribute("value")).Value = arr[i].ToString("f3");
				}
				arr = vehicle.cx();
				for(int i = 0;i<vehicle.a();i++)
				{
					XmlNode node = parent.AppendChild(doc.CreateElement("TrackAxle"));
					node.Attributes.Append(doc.CreateAttribute("id")).Value = (i+1).ToString();
					node.Attributes.Append(doc.CreateAttribute("value")).Value = arr[i].ToString("f3");
				}
				// The co(), fa() and cc() arrays hold left and right values interleaved per index:
				// left at 2i and right at 2i+1. For example, index 1 reads arr[2] and arr[3].
				arr = vehicle.co();
				for(int i = 0;i<vehicle.a();i++)
				{
					XmlNode node = parent.AppendChild(doc.CreateElement("MaxS"));
					node.Attributes.Append(doc.CreateAttribute("id")).Value = (i+1).ToString();
					node.Attributes.Append(doc.CreateAttribute("valueL")).Value = arr[i*2].ToString("f3");
					node.Attributes.Append(doc.CreateAttribute("valueR")).Value = arr[i*2+1].ToString("f3");
				}
				arr = vehicle.fa();
				for(int i = 0;i<vehicle.a();i++)
				{
					XmlNode node = parent.AppendChild(doc.CreateElement("Stiffness"));
					node.Attributes.Append(doc.CreateAttribute("id")).Value = (i+1).ToString();
					node.Attributes.Append(doc.CreateAttribute("valueL")).Value = arr[i*2].ToString("f3");
					node.Attributes.Append(doc.CreateAttribute("valueR")).Value = arr[i*2+1].ToString("f3");
				}
				arr = vehicle.cc();
				for(int i = 0;i<vehicle.a();i++)
				{
					XmlNode node = parent.AppendChild(doc.CreateElement("Damping"));
					node.Attributes.Append(doc.CreateAttribute("id")).Value = (i+1).ToString();
					node.Attributes.Append(doc.CreateAttribute("valueL")).Value = arr[i*2].ToString("f3");
					node.Attributes.Append(doc.CreateAttribute("valueR")).Value = arr[i*2+1].ToString("f3");
				}
				// The sequence table is appended after the geometry children, so it follows
				// WheelBase, TrackAxle, MaxS, Stiffness and Damping in the output.
				AppendVehicleSequences(parent,vehicle);
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <summary>
		/// Aggregate in some attributes of an object into the report
		/// </summary>
		/// <param name="node">The xml node to aggregate</param>
		/// <param name="body">The object to aggregate from</param>
		protected void AppendLevel(System.Xml.XmlNode node,V.Core.vc22_e body)
		{
			if (body == null)
				return;
			try
			{
				XmlDocument doc = node.OwnerDocument;
				XmlAttributeCollection coll = node.Attributes;

				// This runs after AppendVehicle in FillReport, so for an object that is both
				// types, this cogheight value is the one kept.
				coll.Append(doc.CreateAttribute("level")).Value = body.z().ToString("f3");
				coll.Append(doc.CreateAttribute("cogheight")).Value = body.l().ToString("f3");
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <summary>
		/// Aggregate the collisions into the report
		/// </summary>
		/// <param name="parent">The xml node to aggregate</param>
		protected void AppendCollisions(System.Xml.XmlNode parent)
		{
			try
			{
				// order numbers the Collision nodes from 1 in the order that vc22_ac.c() returns
				// them.
				int order = 1;
				object[] arr = V.Core.vc22_ac.c();
				if (arr !=null)
				{
					V.Core.vc22_ac col;
					for (int i = 0;i<arr.Length;i++)
					{
						// The cast is outside the inner try, so a wrong element type ends the
						// whole loop through the outer catch. The inner try only isolates errors
						// while filling one collision, and it leaves that node partly filled.
						col = (V.Core.vc22_ac)arr[i];
						try
						{
							XmlDocument doc = parent.OwnerDocument;
							XmlNode node = parent.AppendChild(doc.CreateElement("Collision"));
							XmlAttributeCollection coll = node.Attributes;

							coll.Append(doc.CreateAttribute("type")).Value = col.h() ? V.Lang.vc22_b.a().a("manual","manual") : V.Lang.vc22_b.a().a("auto","auto");
							// The counter advances when this attribute is written. A collision
							// that fails at the first attribute does not use up a number, while
							// one that fails later does.
							coll.Append(doc.CreateAttribute("order")).Value = (order++).ToString();
							coll.Append(doc.CreateAttribute("x")).Value = col.r().ToString("f3");
							coll.Append(doc.CreateAttribute("y")).Value = col.q().ToString("f3");
							coll.Append(doc.CreateAttribute("z")).Value = col.s().ToString("f3");
							coll.Append(doc.CreateAttribute("t")).Value = col.y().ToString("f3");
							coll.Append(doc.CreateAttribute("depth")).Value = col.ai().ToString("f3");
							coll.Append(doc.CreateAttribute("k")).Value = col.f().ToString("f3");
							coll.Append(doc.CreateAttribute("friction")).Value = col.a0().ToString("f3");
							coll.Append(doc.CreateAttribute("phi")).Value = col.al().ToString("f3");
							coll.Append(doc.CreateAttribute("psi")).Value = col.a7().ToString("f3");
							coll.Append(doc.CreateAttribute("impulse")).Value = col.ao().ToString("f3");
							coll.Append(doc.CreateAttribute("edef")).Value = col.a6().ToString("f3");
							coll.Append(doc.CreateAttribute("name1")).Value = col.g();
							coll.Append(doc.CreateAttribute("name2")).Value = col.e();
							coll.Append(doc.CreateAttribute("dv")).Value = col.x().ToString("f3");
							coll.Append(doc.CreateAttribute("dv1")).Value = col.ap().ToString("f3");
							coll.Append(doc.CreateAttribute("dv2")).Value = col.w().ToString("f3");
							// The bracketed second value is added only when it is positive. For
							// example, a1()=12.5 and az()=3 give "12.500 (3.000)", while az()=0
							// gives "12.500".
							coll.Append(doc.CreateAttribute("EES1")).Value = col.a1().ToString("f3") + (col.az() > 0 ? string.Format(" ({0})",col.az().ToString("f3")) : "");
							coll.Append(doc.CreateAttribute("EES2")).Value = col.ad().ToString("f3") + (col.p() > 0 ? string.Format(" ({0})",col.p().ToString("f3")) : "");
							coll.Append(doc.CreateAttribute("v1in")).Value = col.@as().ToString("f3");
							coll.Append(doc.CreateAttribute("v2in")).Value = col.ar().ToString("f3");
							coll.Append(doc.CreateAttribute("v1out")).Value = col.aq().ToString("f3");
							coll.Append(doc.CreateAttribute("v2out")).Value = col.an().ToString("f3");
							coll.Append(doc.CreateAttribute("omega1in")).Value = col.ah().ToString("f3");
							coll.Append(doc.CreateAttribute("omega2in")).Value = col.ax().ToString("f3");
							coll.Append(doc.CreateAttribute("omega1out")).Value = col.t().ToString("f3");
							coll.Append(doc.CreateAttribute("omega2out")).Value = col.aa().ToString("f3");
							coll.Append(doc.CreateAttribute("deform1")).Value = col.ab().ToString("f3");
							coll.Append(doc.CreateAttribute("deform2")).Value = col.i().ToString("f3");
							coll.Append(doc.CreateAttribute("GEV1")).Value = col.o().ToString("f3");
							coll.Append(doc.CreateAttribute("GEV2")).Value = col.ay().ToString("f3");

						}
						catch (Exception x)
						{
							Console.Error.WriteLine(x);
						}
					}
				}
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <summary>
		/// Fill the report document
		/// </summary>
		/// <param name="root">The root element of the report</param>
		/// <param name="report">True to include report</param>
		/// <param name="dynamics">True to include dynamics</param>
		protected void FillReport(System.Xml.XmlElement root,bool report,bool dynamics)
		{
			try
			{
				XmlDocument doc = root.OwnerDocument;
				XmlAttributeCollection coll = root.Attributes;
				// Every item gets a DynaObject element, even when none of the three casts matches
				// and the element stays empty.
				for (int i = 0;i<V.Core.vc22_w.i().be().Count;i++)
				{
					XmlNode node = root.AppendChild(doc.CreateElement("DynaObject"));
					AppendBody(node,V.Core.vc22_w.i().be().b(i) as V.Core.vc22_t);
					AppendVehicle(node,V.Core.vc22_w.i().be().b(i) as V.Core.vc22_r);
					AppendLevel(node,V.Core.vc22_w.i().be().b(i) as V.Core.vc22_e);
				}
				// Collisions are appended to the root after all objects, and the root attributes
				// are set afterwards.
				AppendCollisions(root);
				coll.Append(doc.CreateAttribute("license")).Value = V.Core.vc22_ab.h();
				coll.Append(doc.CreateAttribute("step")).Value = V.Core.vc22_w.i().ed().ToString("f3");
				coll.Append(doc.CreateAttribute("detecttime")).Value = V.Core.vc22_w.i().cb().ToString("f3");
				coll.Append(doc.CreateAttribute("defaultcontactk")).Value = V.Core.vc22_w.i().b0().ToString("f3");
				coll.Append(doc.CreateAttribute("defaultcontactfriction")).Value = V.Core.vc22_w.i().ad().ToString("f3");

				if (report)
				{
					// The attribute is added with no value, giving an empty string. Only its
					// presence tells the stylesheet which section to render.
					coll.Append(doc.CreateAttribute("report"));
				}

				if (dynamics)
				{
					coll.Append(doc.CreateAttribute("dynamics"));
				}

				Color back1 = V.Core.vc22_i.a().z();
				Color back2 = V.Core.vc22_i.a().au();
				Color pen1 = V.Core.vc22_i.a().j();
				Color pen2 = V.Core.vc22_i.a().ag();
				// Colours become six uppercase hex digits RRGGBB, with alpha dropped. For example,
				// R=255, G=128, B=0 gives "FF8000".
				coll.Append(doc.CreateAttribute("color1")).Value = back1.R.ToString("X2")+back1.G.ToString("X2")+back1.B.ToString("X2");
				coll.Append(doc.CreateAttribute("color2")).Value = back2.R.ToString("X2")+back2.G.ToString("X2")+back2.B.ToString("X2");
				coll.Append(doc.CreateAttribute("color3")).Value = pen1.R.ToString("X2")+pen1.G.ToString("X2")+pen1.B.ToString("X2");
				coll.Append(doc.CreateAttribute("color4")).Value = pen2.R.ToString("X2")+pen2.G.ToString("X2")+pen2.B.ToString("X2");

				// A title is written only when h() holds something other than whitespace, and it
				// is stored trimmed.
				if (V.Core.vc22_w.i().h()!=null && V.Core.vc22_w.i().h().Trim().Length>0)
				{
					coll.Append(doc.CreateAttribute("title")).Value = V.Core.vc22_w.i().h().Trim();
				}
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <summary>
		/// Create report
		/// </summary>
		/// <param name="report">True to include report</param>
		/// <param name="dynamics">True to include dynamics</param>
		protected void ShowReport(bool report,bool dynamics)
		{
			try
			{
				// The wait cursor is reset in the finally below, whichever path the report takes.
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				try
				{
					// Path.GetTempFileName creates an empty file, which the transform then writes
					// into. ReportDocument later deletes it.
					string tmpFileName = Path.GetTempFileName();
					XmlDocument doc = new XmlDocument();
					XslTransform proc = new XslTransform();
					XmlTextWriter writer = new XmlTextWriter(tmpFileName, Encoding.UTF8);

					// The Protocol element declares the schema namespaces and becomes the root
					// that FillReport fills.
					doc.LoadXml("<?xml version='1.0' encoding='utf-8' ?>"+
								"<Protocol xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'/>");
					FillReport(doc.DocumentElement,report,dynamics);
					// The stylesheet path is the string from vc22_b.a().d with default
					// "lang/english/report.xslt", placed relative to the executable's folder.
					proc.Load(Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath),V.Lang.vc22_b.a().d("report","lang/english/report.xslt")));
					proc.Transform(doc.DocumentElement.CreateNavigator(), null, writer, null);
					// The writer is flushed and closed before the viewer opens the file, so the
					// file is complete when it is read.
					writer.Flush();
					writer.Close();

					try
					{
						// If the ReportDocument constructor or the viewer throws, the catch falls
						// back to opening the temporary file in IExplore.exe.
						V.Forms.vc22_g viewer = new V.Forms.vc22_g(new ReportDocument(V.Core.vc22_w.i(),tmpFileName));
						// TopLevelControl as Form gives null when the top-level control is not a
						// Form, and the viewer is then shown without an owner.
						viewer.Owner = V.Core.vc22_w.l().TopLevelControl as Form;
						viewer.Show();
					}
					catch (Exception f)
					{
						Console.Error.WriteLine(f);
						Process.Start("IExplore.exe",tmpFileName);
					}
				}
				catch (Exception x)
				{
					Console.Error.WriteLine(x);
				}
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Show the report with only report attribute
		/// </summary>
		/// <param name="sender">Its an event</param>
		/// <param name="args">Its an event</param>
		private void OnReportClick(object sender,System.EventArgs args)
		{
			try
			{
				// This is the handler for the first entry of the menu built in a.
				ShowReport(true,false);
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <summary>
		/// Show the report with only dynamics attribute
		/// </summary>
		/// <param name="sender">Its an event</param>
		/// <param name="args">Its an event</param>
		private void OnDynamicsClick(object sender,System.EventArgs args)
		{
			try
			{
				// This is the handler for the second menu entry, "Vehicle dynamics", so the root
				// carries only the dynamics flag.
				ShowReport(false,true);
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <param name="sender">Its an event</param>
		/// <param name="args">Its an event</param>
		protected override void a(System.Object sender,System.EventArgs args)
		{
			// Nothing happens before the simulation status reaches 1, the same threshold
			// OnStatusChanged uses to enable the controls.
			if (V.Core.vc22_n.sim_EvalStatus() < 1 || V.Core.vc22_w.i() == null || V.Core.vc22_w.l()==null)
				return;
			try
			{
				// The handler returns silently when vc22_w.a().u() is true and vc22_w.a().j() is
				// non-null.
				if (V.Forms.vc22_w.a().u() && V.Forms.vc22_w.a().j()!=null)
					return;

				// When both vc22_ab.e() and vc22_w.a().t() are false, the report needs bp() true
				// and do() above 0. Otherwise a notice is shown: the light-version text when bp()
				// is true and do() is 0 or less, and the demo text when bp() is false.
				if (!V.Core.vc22_ab.e() && !V.Forms.vc22_w.a().t())
				{
					if (!V.Core.vc22_w.i().bp() || V.Core.vc22_w.i().@do() <= 0)
					{
						MessageBox.Show(V.Core.vc22_w.i().bp() ? V.Lang.vc22_b.a().a("lightfunction","This function is not available in light version!") : V.Lang.vc22_b.a().a("demofunction","This function is not available in demoversion!"),Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Information);
						return;
					}
				}
				V.Forms.vc22_a button = sender as V.Forms.vc22_a;
				// The two-entry menu appears under the button only when the sender is a vc22_a
				// whose e() is true, as set in j(), and u() is false. Any other sender, such as a
				// menu item, goes straight to the plain report.
				if (button != null && button.e() && !V.Forms.vc22_w.a().u())
				{
					V.Forms.vc22_p menu = new V.Forms.vc22_p();
					menu.MenuItems.Add(new V.Forms.vc22_o(V.Lang.vc22_b.a().f("report","Report"),new System.EventHandler(OnReportClick)));
					menu.MenuItems.Add(new V.Forms.vc22_o(V.Lang.vc22_b.a().f("vdynamics","Vehicle dynamics"),new System.EventHandler(OnDynamicsClick)));
					menu.Show(button,new System.Drawing.Point(0,button.Height));
				}
				else
				{
					ShowReport(true,false);
				}
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
		/// <summary>
		/// Enabled state of all controls
		/// </summary>
		/// <param name="sender">Its an event</param>
		/// <param name="args">Its an event</param>
		private void OnStatusChanged(object sender,System.EventArgs args)
		{
			try
			{
				// Uses the same threshold as the guard in a, so controls are enabled exactly when
				// a click would not return early.
				bool enable = V.Core.vc22_n.sim_EvalStatus() >= 1;
				// foreach casts each element of base.a to vc22_a and of base.b to vc22_o. An
				// element of another type throws, and later controls keep their previous state.
				foreach (V.Forms.vc22_a button in base.a)
				{
					button.Enabled = enable;
				}
				foreach (V.Forms.vc22_o item in base.b)
				{
					item.Enabled = enable;
				}
			}
			catch (Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}

		/// <summary>
		/// Internal class for handling the report document file deletion
		/// </summary>
		protected class ReportDocument : V.Forms.vc22_g.a
		{
			/// <summary>
			/// This field holds the simulation document whose events refresh the viewer. The
			/// constructor rejects null, so ai can use it without a check.
			/// </summary>
			private V.Core.vc22_c m_document = null;
			/// <summary>
			/// Create a new reportdocument object
			/// </summary>
			/// <param name="document">Document childe</param>
			/// <param name="fileName">The file name of the resource document</param>
			public ReportDocument(V.Core.vc22_c document,string fileName) : base(fileName)
			{
				// A null document throws here. In ShowReport, that lands in the fallback that
				// opens the file in IExplore.exe.
				if ((m_document = document) == null)
				{
					throw new System.ArgumentNullException("document","document argument in ReportDocument constructor is null");
				}
				// OnDocumentChanged is handed to three sources: m_document.x, m_document.n and
				// vc22_b.a().d. ai passes the same handler to m_document.g, m_document.c and
				// vc22_b.a().a.
				m_document.x(new System.EventHandler(OnDocumentChanged));
				m_document.n(new System.EventHandler(OnDocumentChanged));
				V.Lang.vc22_b.a().d(new System.EventHandler(OnDocumentChanged));
			}
			/// <summary>
			/// Releases the event handlers and deletes the report file
			/// </summary>
			public override void ai()
			{
				// File.Delete does not throw for a missing file. Any other failure is only logged,
				// and base.ai() below runs regardless.
				try
				{
					//eventhandler handling
					m_document.g(new System.EventHandler(OnDocumentChanged));
					m_document.c(new System.EventHandler(OnDocumentChanged));
					V.Lang.vc22_b.a().a(new System.EventHandler(OnDocumentChanged));
					//release resources
					System.IO.File.Delete(this.b());
				}
				catch (Exception x)
				{
					Console.Error.WriteLine(x);
				}
				base.ai();
			}
			private void OnDocumentChanged(object sender,System.EventArgs args)
			{
				// All three event sources lead to this one call on the base viewer document.
				base.a();
			}
		}
	}
}
