/*
 * Exposes per-axle chassis values of the model held in ma as editable grid properties: track
 * widths for axles 1 to 5, wheelbases for the spans from axle 1 up to axle 5, left and right
 * maximum slip for axles 1 to 5, and tire length and width for axle 1. Each getter reads straight
 * from vc22_n using ma and an axle index, so nothing is cached here, and XmlIgnore keeps all of
 * them out of XML serialization of this class. Each setter follows one sequence. It checks a gate
 * on document.vl or vc22_w.a().t() and passes the value through vc22_h.b. It returns early when
 * nothing changed, then calls gg and vc22_ac.a, adds an optional hu entry to holdGlobal, writes
 * through vc22_n, and finishes with gj and vc22_w.a(0d, ma). The geometry setters also call bj and
 * sim_EvalStop before the write, and body_ToPlane and f8 after it.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using V.Core.UndoRedo;
using V.Core.Tools;
using V.Core.Utils;
using V.Forms;

namespace V.Core
{
	public partial class vc22_r : vc22_t, V.Core.Utils.ComponentModel.vc22_b
	{
		#region axle properties

		/// <summary>
		/// Category places the property under an axle heading in a property grid, Editor selects
		/// vc22_s as its UI editor, and MergableProperty(true) lets it appear when several objects
		/// are selected together. The vc22_n attribute carries 0.01 and 5, while the setter passes
		/// 0.01 and 100 to vc22_h.b.
		/// </summary>
		[XmlIgnore]
		[Lang.vc22_c("trackaxle1", "track width [m]", "Axle 1")]
		[V.Core.Utils.vc22_n(0.01, 5)]
		[Category("Axle 1"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double trackAxle1
		{
			// Axle index 1 selects the first axle; car_GetAxleWidth fills f through its out
			// parameter, and f is returned with no conversion.
			get {
				double f;
				vc22_n.car_GetAxleWidth(ma, 1, out f);
				return f;
			}
			set {
				// Returns without any change unless document.vl is true or vc22_w.a().t() returns
				// true; either one alone lets the edit through.
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				// vc22_h.b receives the input with 0.01 and 100, and every step below uses its
				// result rather than the raw value.
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				// Comparing against the live getter means re-entering the current width leaves the
				// model, holdGlobal and the view untouched.
				if(trackAxle1==newValue) return;
				gg();
				vc22_ac.a();
				bj();
				// A new hu built from this is handed to holdGlobal.a only while holding is true.
				// It is created before car_SetAxleWidth runs, so it sees the old width still in
				// place.
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				// The write sits between sim_EvalStop and body_ToPlane; the slip and tire setters
				// further down make neither call.
				vc22_n.sim_EvalStop();
				vc22_n.car_SetAxleWidth(ma, 1, newValue);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("trackaxle2", "track width [m]", "Axle 2")]
		[V.Core.Utils.vc22_n(0.01, 5)]
		[Category("Axle 2"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double trackAxle2
		{
			get {
				double f;
				// Same read as trackAxle1 with index 2; axles are addressed here by 1-based index,
				// from 1 up to 5.
				vc22_n.car_GetAxleWidth(ma, 2, out f);
				return f;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				if(trackAxle2==newValue) return;
				gg();
				vc22_ac.a();
				bj();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.sim_EvalStop();
				// Index 2 must match the getter above, or the unchanged check would compare a
				// different axle's width with the value being written.
				vc22_n.car_SetAxleWidth(ma, 2, newValue);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("trackaxle3", "track width [m]", "Axle 3")]
		[V.Core.Utils.vc22_n(0.01, 5)]
		[Category("Axle 3"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double trackAxle3
		{
			get {
				double f;
				vc22_n.car_GetAxleWidth(ma, 3, out f);
				return f;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				if(trackAxle3==newValue) return;
				gg();
				vc22_ac.a();
				bj();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.sim_EvalStop();
				vc22_n.car_SetAxleWidth(ma, 3, newValue);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("trackaxle4", "track width [m]", "Axle 4")]
		[V.Core.Utils.vc22_n(0.01, 5)]
		[Category("Axle 4"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double trackAxle4
		{
			get {
				double f;
				vc22_n.car_GetAxleWidth(ma, 4, out f);
				return f;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				if(trackAxle4==newValue) return;
				gg();
				vc22_ac.a();
				bj();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.sim_EvalStop();
				vc22_n.car_SetAxleWidth(ma, 4, newValue);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("trackaxle5", "track width [m]", "Axle 5")]
		[V.Core.Utils.vc22_n(0.01, 5)]
		[Category("Axle 5"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double trackAxle5
		{
			// Axle 5 is the highest index any property in this file uses.
			get {
				double f;
				vc22_n.car_GetAxleWidth(ma, 5, out f);
				return f;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				if(trackAxle5==newValue) return;
				gg();
				vc22_ac.a();
				bj();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.sim_EvalStop();
				vc22_n.car_SetAxleWidth(ma, 5, newValue);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0d, ma);
			}
		}

		/// <summary>
		/// vc22_n carries 0.01 and 10 here, double the track widths' 5, while the setter still
		/// hands 0.01 and 100 to vc22_h.b.
		/// </summary>
		[XmlIgnoreAttribute()]
		[Lang.vc22_c("wheelbase12", "wheelbase 1 - 2 [m]", "Axle 2")]
		[V.Core.Utils.vc22_n(0.01, 10)]
		[Category("Axle 2"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double wheelBase12
		{
			get {
				double f;
				// The 1 - 2 span is read with index 2. Each wheelbase is addressed by the higher
				// axle of its pair, so index 1 never appears in car_GetAxleBase.
				vc22_n.car_GetAxleBase(ma, 2, out f);
				return f;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				if(wheelBase12==newValue) return;
				gg();
				vc22_ac.a();
				bj();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.sim_EvalStop();
				// Uses the same index 2 as the getter, so the unchanged check and the write both
				// refer to the same span.
				vc22_n.car_SetAxleBase(ma, 2, newValue);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("wheelbase23", "wheelbase 2 - 3 [m]", "Axle 3")]
		[V.Core.Utils.vc22_n(0.01, 10)]
		[Category("Axle 3"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double wheelBase23
		{
			get {
				double f=0;
				// The 2 - 3 span follows the same higher-axle rule and uses index 3.
				vc22_n.car_GetAxleBase(ma, 3, out f);
				return f;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				if(wheelBase23==newValue) return;
				gg();
				vc22_ac.a();
				bj();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.sim_EvalStop();
				vc22_n.car_SetAxleBase(ma, 3, newValue);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("wheelbase34", "wheelbase 3 - 4 [m]", "Axle 4")]
		[V.Core.Utils.vc22_n(0.01, 10)]
		[Category("Axle 4"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double wheelBase34
		{
			get {
				double f;
				// The 3 - 4 span is read with index 4.
				vc22_n.car_GetAxleBase(ma, 4, out f);
				return f;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				if(wheelBase34==newValue) return;
				gg();
				vc22_ac.a();
				bj();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.sim_EvalStop();
				vc22_n.car_SetAxleBase(ma, 4, newValue);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("wheelbase45", "wheelbase 4 - 5 [m]", "Axle 5")]
		[V.Core.Utils.vc22_n(0.01, 10)]
		[Category("Axle 5"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double wheelBase45
		{
			get {
				double f;
				vc22_n.car_GetAxleBase(ma, 5, out f);
				return f;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				if(wheelBase45==newValue) return;
				gg();
				vc22_ac.a();
				bj();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.sim_EvalStop();
				// The 4 - 5 span is written with index 5, the last wheelbase in the file.
				vc22_n.car_SetAxleBase(ma, 5, newValue);
				vc22_n.body_ToPlane(ma);
				f8();
				gj();
				vc22_w.a(0d, ma);
			}
		}

		/// <summary>
		/// The vc22_n attribute here has a third argument, 1, which appears on every slip property
		/// but on none of the track or wheelbase ones.
		/// </summary>
		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle1l", "max slip angle - left [deg]", "Axle 1")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 1"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle1L
		{
			get {
				double f;
				// The third argument selects the side: 1 for each left property and 0 for each
				// right one. The raw value passes through vc22_h.g before it is returned.
				vc22_n.car_GetAxleMaxSlip(ma, 1, 1, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				// The bounds here are 0.01 and 50, the same pair the vc22_n attribute carries.
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				// The comparison uses the getter's output after vc22_h.g. The no-change shortcut
				// only hits when a value x, stored as vc22_h.f(x) and read back through vc22_h.g,
				// comes out as x again.
				if(maxSaxle1L==newValue) return;
				gg();
				// Unlike the track and wheelbase setters, this path has no bj, no sim_EvalStop
				// before the write, and no body_ToPlane or f8 after it.
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				// The value goes through vc22_h.f on the way in, the counterpart of the vc22_h.g
				// that the getter applies on the way out.
				vc22_n.car_SetAxleMaxSlip(ma, 1, 1, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle1r", "max slip angle - right [deg]", "Axle 1")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 1"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle1R
		{
			get {
				double f;
				// Side 0 selects the right-hand value of axle 1.
				vc22_n.car_GetAxleMaxSlip(ma, 1, 0, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				if(maxSaxle1R==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.car_SetAxleMaxSlip(ma, 1, 0, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle2l", "max slip angle - left [deg]", "Axle 2")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 2"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle2L
		{
			get {
				double f;
				vc22_n.car_GetAxleMaxSlip(ma, 2, 1, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				if(maxSaxle2L==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				// Axle 2, side 1; the arguments here must match those in the getter of maxSaxle2L.
				vc22_n.car_SetAxleMaxSlip(ma, 2, 1, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle2r", "max slip angle - right [deg]", "Axle 2")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 2"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle2R
		{
			get {
				double f;
				vc22_n.car_GetAxleMaxSlip(ma, 2, 0, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				if(maxSaxle2R==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				// Axle 2, side 0, matching the getter of maxSaxle2R.
				vc22_n.car_SetAxleMaxSlip(ma, 2, 0, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle3l", "max slip angle - left [deg]", "Axle 3")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 3"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle3L
		{
			get {
				double f;
				vc22_n.car_GetAxleMaxSlip(ma, 3, 1, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				if(maxSaxle3L==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				// Axle 3, left side, written with the same vc22_h.f conversion.
				vc22_n.car_SetAxleMaxSlip(ma, 3, 1, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle3r", "max slip angle - right [deg]", "Axle 3")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 3"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle3R
		{
			get {
				double f;
				vc22_n.car_GetAxleMaxSlip(ma, 3, 0, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				if(maxSaxle3R==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.car_SetAxleMaxSlip(ma, 3, 0, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle4l", "max slip angle - left [deg]", "Axle 4")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 4"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle4L
		{
			get {
				double f;
				vc22_n.car_GetAxleMaxSlip(ma, 4, 1, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				if(maxSaxle4L==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				// Axle 4, left side.
				vc22_n.car_SetAxleMaxSlip(ma, 4, 1, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle4r", "max slip angle - right [deg]", "Axle 4")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 4"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle4R
		{
			get {
				double f;
				vc22_n.car_GetAxleMaxSlip(ma, 4, 0, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				if(maxSaxle4R==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.car_SetAxleMaxSlip(ma, 4, 0, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle5l", "max slip angle - left [deg]", "Axle 5")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 5"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle5L
		{
			get {
				double f;
				vc22_n.car_GetAxleMaxSlip(ma, 5, 1, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				if(maxSaxle5L==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				// Axle 5, left side.
				vc22_n.car_SetAxleMaxSlip(ma, 5, 1, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Lang.vc22_c("maxsaxle5r", "max slip angle - right [deg]", "Axle 5")]
		[V.Core.Utils.vc22_n(0.01, 50, 1)]
		[Category("Axle 5"),
		Editor(typeof(vc22_s), typeof(UITypeEditor)),
		Browsable(true), MergableProperty(true)]
		public double maxSaxle5R
		{
			get {
				double f;
				// The last slip property reads axle 5, side 0.
				vc22_n.car_GetAxleMaxSlip(ma, 5, 0, out f);
				return V.Core.Utils.vc22_h.g(f);
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 50);
				if(maxSaxle5R==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				vc22_n.car_SetAxleMaxSlip(ma, 5, 0, (V.Core.Utils.vc22_h.f(newValue)));
				gj();
				vc22_w.a(0d, ma);
			}
		}

		/// <summary>
		/// Browsable(false) hides this property and tireWidth1 from the property grid. Unlike the
		/// properties above, they have no Lang.vc22_c, vc22_n or Category attributes, and they
		/// exist only for axle 1.
		/// </summary>
		[XmlIgnoreAttribute()]
		[Browsable(false)]
		public double tireLength1
		{
			get {
				double t=0; double w=0;
				// car_GetAxleTire fills both out values at once, even though only t feeds the
				// length.
				vc22_n.car_GetAxleTire(ma, 1, out t, out w);
				// The returned length is twice the stored t, so a stored 0.3 reads back as 0.6.
				return t+t;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				// This compares against the doubled value from the getter, so it matches newValue
				// in the same units the caller supplied.
				if(tireLength1==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				// The current tire values are fetched again so that w can be written back
				// unchanged along with the new length.
				double w; double t;
				vc22_n.car_GetAxleTire(ma, 1, out t, out w);
				// Halving undoes the getter's t+t. Setting 0.6 stores 0.3, and the getter then
				// returns 0.6, which keeps the equality check at the top consistent.
				vc22_n.car_SetAxleTire(ma, 1, newValue/2.0, w);
				gj();
				vc22_w.a(0d, ma);
			}
		}

		[XmlIgnoreAttribute()]
		[Browsable(false)]
		public double tireWidth1
		{
			get {
				double t=0; double w=0;
				vc22_n.car_GetAxleTire(ma, 1, out t, out w);
				// Width comes back exactly as stored, with no doubling.
				return w;
			}
			set {
				if(!((vc22_b)this).document.vl&&!V.Forms.vc22_w.a().t()) return;
				var newValue=V.Core.Utils.vc22_h.b(value, 0.01, 100);
				if(tireWidth1==newValue) return;
				gg();
				vc22_ac.a();
				if(vc22_a.holdGlobal.holding) {
					vc22_a.holdGlobal.a(new hu(this));
				}
				double t; double w;
				// Reading t first lets car_SetAxleTire receive the stored length half unchanged
				// next to the new width, since the call always takes both values together.
				vc22_n.car_GetAxleTire(ma, 1, out t, out w);
				vc22_n.car_SetAxleTire(ma, 1, t, newValue);
				gj();
				vc22_w.a(0d, ma);
			}
		}
		#endregion

	}
}
