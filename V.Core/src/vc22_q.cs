/*
 * Exposes one polygon or polyline, stored in vc22_n under an integer handle, as an editable
 * drawing object. The object keeps only `polyid` and the owning document; every property reads or
 * writes through the `polym_*` calls on that handle. User-facing setters share a fixed order:
 * return early on no change, call `vc22_ac.a()` when slope or friction is on, record an undo entry
 * while `holdGlobal.holding`, run the base hooks, write, then recompute through `vc22_w.a`. The
 * `XML*` properties write the same values directly, without undo or recomputation. The nested
 * classes `iv`, `iw` and `ix` snapshot points, colour and parameters.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using V.Core.UndoRedo;
using V.Core.Utils;
using V.Core.Utils.ComponentModel;
using V.Lang;
using V.Forms;

namespace V.Core
{
    [TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
	[XmlType("DrawPoly")]
	public class vc22_q : vc22_b
	{
		/// <summary>
		/// Colour given to each newly constructed polygon. It is updated when a colour change is
		/// recorded for undo, and after a colour edit finishes in the toolbar.
		/// </summary>
		public static Color lastColor = Color.Yellow;

		/// <summary>
		/// Parameterless constructor for XML deserialization; no record exists until `XMLid` is
		/// set.
		/// </summary>
		public vc22_q()
		{
		}

        /// <summary>
        /// Creates a new record in vc22_n, opened or closed as requested, and attaches it to
        /// `document`.
        /// </summary>
        public vc22_q(vc22_c document, bool closed)
		{
			if (document == null)  
				throw new ArgumentNullException("document", "document argument in DrawPoly constructor is null");

			// `polyid` takes whatever `polym_AddPoly` returns; the colour is only pushed when that
			// handle is non-negative. Components are scaled to 0..1, so `Color.Yellow`
			// (255,255,0,255) becomes (1.0, 1.0, 0.0, 1.0).
			if ((polyid = vc22_n.polym_AddPoly(-1, 1, closed ? 1 : 0)) > -1)
			    vc22_n.polym_SetColor(polyid, lastColor.R / 255.0, lastColor.G / 255.0, lastColor.B / 255.0, lastColor.A / 255.0);

			this.document = document;

			// The creation itself becomes an undo step (`gp`) only while a global hold is active.
			if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new gp(this));
			gl();
		}

		/// <summary>
		/// Removes the record from vc22_n. Evaluation is stopped first so the record is not removed
		/// while the simulation runs, and `vc22_w.a` is then called with the current maximum
		/// simulation time.
		/// </summary>
		public override void a(vc22_c document)
		{
			vc22_n.sim_EvalStop();
			vc22_n.polym_RemovePoly(polyid);
			vc22_w.a(vc22_n.sim_GetMaxTime(), -1, false, -1L);

			Trace.WriteLine(this.GetType(), "destruct poly");
		}

		/// <summary>
		/// Handle into vc22_n shared by every property below; -1 means no record.
		/// </summary>
		protected int polyid = -1;

        [Browsable(false), XmlIgnore]
        public int id { get { return polyid; } }

        /// <summary>
        /// Drawing priority rises with the handle, e.g. handle 3 gives 5003.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override int priority { get { return 5000 + polyid; } }

		[Browsable(false), XmlIgnore]
        public override vc22_c document
		{
			get { return base.document; }
			// Detaching (setting null) disables the record in vc22_n and attaching enables it
			// again, so the record is kept either way. The final `vc22_w.a` call marks whether
			// this happens during undo or redo and whether slope or friction is active.
			set
			{
				if (base.document == value) return;
				
				if (value == null)
				    vc22_n.polym_Disable(polyid);
				else
				    vc22_n.polym_Enable(polyid);
				
				base.document = value;

                vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing, false, useslope || usefriction);
			}
		}

        [Browsable(false), XmlIgnore]
        public override bool selected
		{
            // Selection state lives in vc22_n, not in a field, so it survives undo and redo of
            // other edits.
            get { return vc22_n.polym_IsSelected(polyid) != 0; }
			set
			{
                // Returning on no change avoids an undo entry and the repaint hooks.
                if (selected == value) return;

				gi(); gl();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new gt(this));

                if (value) vc22_n.polym_Select(polyid); else vc22_n.polym_Deselect(polyid);
				gl(); gh();
			}
		}

		[MergableProperty(true),
		V.Lang.vc22_c("color", "color", "Misc"),
		Browsable(true), XmlIgnore,
		Category("Misc")]
		public Color color
		{
			// vc22_n keeps components as doubles in 0..1. Casting truncates, so a stored alpha of
			// 0.5 reads back as 127, not 128.
			get
			{
				double r = 0.0, g = 0.0, b = 0.0, a = 0.0;
				vc22_n.polym_GetColor(polyid, out r, out g, out b, out a);
				return Color.FromArgb((int)(a * 255.0), (int)(r * 255.0), (int)(g * 255.0), (int)(b * 255.0));
			}
			set
			{
                if (color == value) return;

				// `lastColor` only follows the edit when the change is being recorded for undo, so
				// replays that run without a hold leave it alone.
				if (UndoRedo.vc22_a.holdGlobal.holding) { UndoRedo.vc22_a.holdGlobal.a(new iw(this)); lastColor = value; }

				// Unlike the geometry setters, this one calls `gg()`/`gj()` around the write and
				// does not call `vc22_w.a`.
				gg(); vc22_n.polym_SetColor(polyid, value.R / 255.0, value.G / 255.0, value.B / 255.0, value.A / 255.0); gl();

                gj();
			}
		}

		/// <summary>
		/// Bounds applied by the `width` setter and the toolbar slider.
		/// </summary>
		public const double c_minWidth = 0.01;
		public const double c_maxWidth = 30.0;
		[MergableProperty(true),
		V.Lang.vc22_c("width", "width [m]", "Data"),
		Browsable(true), XmlIgnore,
		Category("Data"),
		Utils.vc22_n(c_minWidth, c_maxWidth),
		Editor(typeof(Utils.vc22_s), typeof(UITypeEditor))]
		public double width 
		{
			// A closed polygon reports 0 for width and both lengths; the stored values are kept
			// but hidden.
			get
			{
				if (closed) return 0.0;

				double width = 0.2, length1 = 0.0, length2 = 1.0;
				int _closed = 0;
				vc22_n.polym_GetParams(polyid, out _closed, out width, out length1, out length2);
				return width;
			}
			set
			{
				// The value is clamped before comparing, e.g. 50 becomes 30 and 0.001 becomes
				// 0.01, so out-of-range input that clamps to the current width is a no-op.
				double width = Math.Min(Math.Max(value, c_minWidth), c_maxWidth);

                if (this.width == width || closed) return;

                if (useslope || usefriction) vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

				gf();

				double oldwidth = 0.0, length1 = 0.0, length2 = 1.0;
                int _closed = 0;
                // The other parameters are read back so only the width changes in the following
                // `polym_SetParams` call.
                vc22_n.polym_GetParams(polyid, out _closed, out oldwidth, out length1, out length2);

                vc22_n.polym_SetParams(polyid, _closed, width, length1, length2);

                // Recomputation runs after the write. The first argument tells it whether this
                // setter is being replayed by undo or redo.
                vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing, false, useslope || usefriction);

				gl();

                ge();
			}
		}

		/// <summary>
		/// Bounds shared by `length1` and `length2`; `length1` may go down to 0, while `length2`
		/// stops at `c_minLength`.
		/// </summary>
		public const double c_minLength = 0.1;
		public const double c_maxLength = 10.0;
		[MergableProperty(true),
		V.Lang.vc22_c("length1", "length 1 [m]", "Data"),
		Browsable(true), XmlIgnore,
		Category("Data"),
		Utils.vc22_n(0.0, c_maxLength),
		Editor(typeof(Utils.vc22_s), typeof(UITypeEditor))]
		public double length1 
		{
			get
			{
                if (closed) return 0.0;

				double width = 0.2, length1 = 0.0, length2 = 1.0;
                int _closed = 0;
                vc22_n.polym_GetParams(polyid, out _closed, out width, out length1, out length2);
				return length1;
			}
			set
			{
				// Clamped to 0..`c_maxLength`, so -1 becomes 0 and 12 becomes 10.
				double length1 = Math.Min(Math.Max(value, 0.0), c_maxLength);

                if (this.length1 == length1 || closed) return;

                if (useslope || usefriction) vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

				gf();

				double width = 0.2, oldlength1 = 0.0, length2 = 1.0;
                int _closed = 0;
                vc22_n.polym_GetParams(polyid, out _closed, out width, out oldlength1, out length2);

                vc22_n.polym_SetParams(polyid, _closed, width, length1, length2);

                vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing, false, useslope || usefriction);

				gl();

                ge();
			}
		}

		[MergableProperty(true),
		V.Lang.vc22_c("length2", "length 2 [m]", "Data"),
		Browsable(true), XmlIgnore,
		Category("Data"),
		Utils.vc22_n(c_minLength, c_maxLength),
		Editor(typeof(Utils.vc22_s), typeof(UITypeEditor))]
		public double length2
		{
			get
			{
                if (closed) return 0.0;

				double width = 0.2, length1 = 0.0, length2 = 1.0;
                int _closed = 0;
                vc22_n.polym_GetParams(polyid, out _closed, out width, out length1, out length2);
				return length2;
			}
			set
			{
				// Clamped to `c_minLength`..`c_maxLength`, so 0 becomes 0.1.
				double length2 = Math.Min(Math.Max(value, c_minLength), c_maxLength);

                if (this.length2 == length2 || closed) return;

                if (useslope || usefriction) vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

				gf();

				double width = 0.2, length1 = 0.0, oldlength2 = 0.0;
                int _closed = 0;
                vc22_n.polym_GetParams(polyid, out _closed, out width, out length1, out oldlength2);

                vc22_n.polym_SetParams(polyid, _closed, width, length1, length2);

                vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing, false, useslope || usefriction);

				gl();

                ge();
			}
		}

		[MergableProperty(true),
		V.Lang.vc22_c("closed", "closed", "Data"),
		Browsable(true), XmlIgnore,
		Category("Data"),
		Editor(typeof(Utils.vc22_o), typeof(UITypeEditor))]
		public bool closed
		{
			// Derived from the integer flag in the same `polym_GetParams` record that holds width
			// and lengths.
			get
			{
				double width = 0.2, length1 = 0.0, length2 = 1.0;
				int closed = 0;
				vc22_n.polym_GetParams(polyid, out closed, out width, out length1, out length2);
				return (closed != 0);
			}
			set
			{
				// Closing needs at least three points; with two points a request for `true`
				// becomes `false`. If the polygon is already open, nothing happens.
				bool closed = value && vc22_n.polym_GetPointCount(polyid) > 2;

				if (this.closed == closed) return;

				if (useslope || usefriction) vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

				gf();

				double width = 0.2, length1 = 0.0, length2 = 1.0;
				int _closed = 0;
				vc22_n.polym_GetParams(polyid, out _closed, out width, out length1, out length2);

                // Width and lengths are written back unchanged so that only the flag flips.
                vc22_n.polym_SetParams(polyid, closed ? 1 : 0, width, length1, length2);

                // Here `vc22_w.a` always receives `true` as its first argument, unlike the width
                // and length setters.
                vc22_w.a(true, false, useslope || usefriction);

				gl();

                ge();
			}
		}

		[Browsable(true), XmlIgnore,
		Category("Slope"),
		V.Lang.vc22_c("useslope", "use", "Slope"),
		MergableProperty(true),
		Editor(typeof(Utils.vc22_o), typeof(UITypeEditor))]
		public bool useslope
		{
			// Reads the enable flag from the slope record, which also holds phi, psi and the
			// reference z.
			get
            {
                int use = 0;
                double phi = 0, psi = 0, zref = 0;

                vc22_n.polym_GetSlopeParams(polyid, out use, out phi, out psi, out zref);

                return use != 0;
            }
			set
			{
				// Toggling slope always calls `vc22_ac.a()`, because the slope is either on before
				// or on after the change.
				if (useslope == value) return;

                vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

				gf();

                double phi = 0.0, psi = 0.0, zref = 0.0;
                int use = 0;
                vc22_n.polym_GetSlopeParams(polyid, out use, out phi, out psi, out zref);

                // phi, psi and zref are kept, so turning slope off and on again restores the
                // previous plane.
                vc22_n.polym_SetSlopeParams(polyid, value ? 1 : 0, phi, psi, zref);

                vc22_w.a(true, false, true);

				gl();

                ge();
			}
		}

		[Browsable(true), XmlIgnore,
		Category("Slope"),
		V.Lang.vc22_c("pphi", "phi [deg]", "Slope"),
		MergableProperty(true),
		Editor(typeof(Utils.vc22_s), typeof(UITypeEditor)),
		Utils.vc22_n(0, 360, 1.0)]
		public double phi 
		{
			// Reports 0 while slope is off; otherwise the stored value is passed through
			// `vc22_h.g` before display.
			get
            {
                if (!useslope) return 0;

                double phi = 0, psi = 0, zref = 0;
                int use = 0;
                vc22_n.polym_GetSlopeParams(polyid, out use, out phi, out psi, out zref);

                return Utils.vc22_h.g(phi);
            }
			set
			{
				// Edits are ignored while slope is off, matching the getter that reports 0.
				if (this.phi == value || !useslope) return;

                vc22_ac.a();
                
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

                gf();

				double phi = 0.0, psi = 0.0, zref = 0.0;
                int use = 0;
                vc22_n.polym_GetSlopeParams(polyid, out use, out phi, out psi, out zref);

                // The shown value goes through `vc22_h.f` before storage, the inverse direction of
                // the getter.
                vc22_n.polym_SetSlopeParams(polyid, use, Utils.vc22_h.f(value), psi, zref);

                vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing, false, true);

				gl();

                ge();
			}
        }

		[Browsable(true), XmlIgnore,
		Category("Slope"),
		V.Lang.vc22_c("ppsi", "psi [deg]", "Slope"),
		MergableProperty(true),
		Editor(typeof(Utils.vc22_s), typeof(UITypeEditor)),
		Utils.vc22_n(-90, 90, 1.0)]
		public double psi 
		{
			get
            {
                if (!useslope) return 0;

                double phi = 0, psi = 0, zref = 0;
                int use = 0;
                vc22_n.polym_GetSlopeParams(polyid, out use, out phi, out psi, out zref);

                // Same conversion path as `phi`: stored value through `vc22_h.g`, edited value
                // through `vc22_h.f`.
                return Utils.vc22_h.g(psi);
            }
			set
			{
				// As with `phi`, edits are dropped while slope is off.
				if (this.psi == value || !useslope) return;
                
                vc22_ac.a();

				if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

				gf();

				double phi = 0.0, psi = 0.0, zref = 0.0;
                int use = 0;
                vc22_n.polym_GetSlopeParams(polyid, out use, out phi, out psi, out zref);

                vc22_n.polym_SetSlopeParams(polyid, use , phi, Utils.vc22_h.f(value), zref);

                vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing, false, true);

				gl();

                ge();
			}
		}

		[Browsable(true), XmlIgnore,
		Category("Slope"),
		V.Lang.vc22_c("pzref", "z [m]", "Slope"),
		MergableProperty(true),
		Editor(typeof(Utils.vc22_s), typeof(UITypeEditor)),
		Utils.vc22_n(-10, 10, 0.01, false)]
		public double z 
		{
			// The stored reference z is absolute; the property shows it relative to the document's
			// `vbm_z`. With zref 5 and `vbm_z` 2 it reads 3.
			get
            {
                if (!useslope) return 0;

                double phi = 0, psi = 0, zref = 0;
                int use = 0;
                vc22_n.polym_GetSlopeParams(polyid, out use, out phi, out psi, out zref);

                return zref - this.document.vbm_z;
            }
			set
			{
				if (this.z == value || !useslope) return;

                vc22_ac.a();
                
                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

				gf();

				double phi = 0.0, psi = 0.0, zref = 0.0;
                int use = 0;
                vc22_n.polym_GetSlopeParams(polyid, out use, out phi, out psi, out zref);

                // The inverse shift, so setting 1 with `vbm_z` 2 stores 3. This needs a non-null
                // document.
                vc22_n.polym_SetSlopeParams(polyid, use, phi, psi, value + this.document.vbm_z);

                vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing, false, true);

				gl();

                ge();
			}
		}

		[Browsable(true), XmlIgnore,
		Category("Friction"),
		V.Lang.vc22_c("usefriction", "use", "Friction"),
		MergableProperty(true),
		Editor(typeof(Utils.vc22_o), typeof(UITypeEditor))]
		public bool usefriction
		{
			// The enable flag is stored with the coefficient in one friction record.
			get
            {
                int use = 0;
                double friction = 0;

                vc22_n.polym_GetFrictionParams(polyid, out use, out friction);

                return use != 0;
            }
			set
			{
				if (usefriction == value) return;

                vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

				gg();

				double friction = 0.78;
                int use;
                // The stored coefficient is kept, so re-enabling friction restores it.
                vc22_n.polym_GetFrictionParams(polyid, out use, out friction);

                vc22_n.polym_SetFrictionParams(polyid, value ? 1 : 0, friction);

                // Recomputation is always requested here, with the third argument fixed to `true`
                // because friction is changing state.
                vc22_w.a(true, false, true);

				gl();

                gj();
			}
		}

		[Browsable(true), XmlIgnore,
		Category("Friction"),
		V.Lang.vc22_c("pfriction", "friction", "Friction"),
		MergableProperty(true),
		Editor(typeof(Utils.vc22_s), typeof(UITypeEditor)),
		Utils.vc22_n(0.001, 5.0)]
        public double friction
        {
			get
            {
                // Reports 0 while friction is off, as the slope getters do.
                if (!usefriction) return 0;

                double friction = 0.78;
                int use;
                vc22_n.polym_GetFrictionParams(polyid, out use, out friction);

                return friction;
            }
			set
			{
				// The input passes through `vc22_h.b` with bounds 0.001 and 20 before being
				// compared, so the comparison uses the adjusted value.
				double friction = Utils.vc22_h.b(value, 0.001, 20);

				if (this.friction == friction || !usefriction) return;

                vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new ix(this));

				gg();

				int u = 0;
				// Evaluation is stopped before the coefficient changes, as in the destruction
				// method.
				vc22_n.sim_EvalStop();

                double friction_dummy = 0.0;
                vc22_n.polym_GetFrictionParams(polyid, out u, out friction_dummy);

                vc22_n.polym_SetFrictionParams(polyid, u, friction);

                gj();

				// Uses the four-argument `vc22_w.a` form, starting at time 0. The third argument
				// is false during undo or redo.
				vc22_w.a(0, -1, !UndoRedo.vc22_a.holdGlobal.undoing && !UndoRedo.vc22_a.holdGlobal.redoing, -1L);
			}
		}

        /// <summary>
        /// Tooltip text for a point handle. Handles 1..pc map to point index handle-1, and
        /// coordinates are shown relative to the document origin, e.g. x 12.5 with `vbm_x` 2 gives
        /// "x: 10.50 m". Other handles, or any exception, fall back to the base text.
        /// </summary>
        public override string a(double lwd, double zoom, int handle, bool returnnull)
		{
			try
			{
				int pc = vc22_n.polym_GetPointCount(polyid);

				if (handle >= 1 && handle <= pc)
				{
					double x = 0, y = 0;
					vc22_n.polym_GetPoint(polyid, handle - 1, out x, out y);

					return string.Format("x: {0} m; y: {1} m", (x - document.vbm_x).ToString("f2"), (y - document.vbm_y).ToString("f2"));
				}
			}
			catch (Exception)
			{ }

			return base.a(lwd, zoom, handle, returnnull);
		}

		/// <summary>
		/// Handle 0 shows a no-move cursor; every other handle shows SizeAll.
		/// </summary>
		public override Cursor b(int handle)
		{
			switch (handle)
			{
				case 0:	return Cursors.NoMove2D;
			}

			return Cursors.SizeAll;
		}

		/// <summary>
		/// Handle positions come from vc22_n, so this method and the mover below agree on
		/// numbering.
		/// </summary>
		public override PointF c(int handle)
		{
			double hx = 0.0, hy = 0.0;
			vc22_n.polym_GetHandlePosition(polyid, handle, out hx, out hy);

			return new PointF((float)hx, (float)hy);
		}

        /// <summary>
        /// Accepts handles 0 through the point count inclusive. Returning when the handle already
        /// sits at `newpos` keeps pure clicks out of the undo history.
        /// </summary>
        public override void a(int handle, PointF newpos, bool disableSlopeAdjust)
        {
            int pc = vc22_n.polym_GetPointCount(polyid);

            if (handle < 0 || handle > pc) return;

            if (c(handle) == newpos) return;

            if (useslope || usefriction) vc22_ac.a();

            // The undo entry `gs` is created before the move, so it can capture the handle's
            // current position.
            if (UndoRedo.vc22_a.holdGlobal.holding) UndoRedo.vc22_a.holdGlobal.a(new gs(this, handle));

            gf();

            // `disableSlopeAdjust` is passed on as 0/1 and controls whether vc22_n adjusts the
            // slope plane when the handle moves.
            vc22_n.polym_SetHandlePosition(polyid, handle, newpos.X, newpos.Y, disableSlopeAdjust ? 1 : 0);

            vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing, false, useslope || usefriction);

            gl();
            ge();
        }

        /// <summary>
        /// Hit testing for a point and a rectangle is delegated to vc22_w, keyed by the handle.
        /// </summary>
        public override int a(double ox, double oy)
        {
            return vc22_w.g(ox, oy, polyid);
        }

		public override bool a(RectangleF rf)
		{
			return vc22_w.g(rf, polyid);
		}

		public override bool j() 
		{ 
            return true;
        }

		/// <summary>
		/// Builds the edit toolbar: a shape toggle button, sliders for width and lengths, a slope
		/// toggle with phi/psi/z sliders, a friction toggle with its slider, and a colour control.
		/// The slider bounds repeat the property constants, and the z slider is centred on the
		/// current z. Failures are logged, and the partly built panel from `q.g()` is still
		/// returned.
		/// </summary>
		protected override object a(V.Forms.vc22_q q, PointF origin)
		{
			try
			{
                // The button caption follows the current shape; the click handler flips it.
                V.Forms.vc22_a b = q.a(V.Lang.vc22_b.a().a(closed ? "polygon" : "line", closed ? "polygon" : "line"), null, "");
                if (b != null) b.Click += finishDrawButtonClick;

                q.a(this, "width", c_minWidth, c_maxWidth, c_minWidth, V.Lang.vc22_b.a().a("width", "width"), V.Lang.vc22_b.a().a("metre", "m"));
                q.a(this, "length1", 0, c_maxLength, c_minLength, V.Lang.vc22_b.a().a("length1", "length 1"), V.Lang.vc22_b.a().a("metre", "m"));
                q.a(this, "length2", c_minLength, c_maxLength, c_minLength, V.Lang.vc22_b.a().a("length2", "length 2"), V.Lang.vc22_b.a().a("metre", "m"));

                b = q.a(V.Lang.vc22_b.a().a(useslope ? "slopeactive" : "slopeinactive", useslope ? "slope active" : "slope inactive"), null, "");
                if (b != null) b.Click += slopeActivateButtonClick;

				q.a(this, "phi", 0.0, 360.0, 1.0, V.Lang.vc22_b.a().a("phi", "phi"), V.Lang.vc22_b.a().a("deg", "deg"));
				q.a(this, "psi", -90.0, 90.0, 1.0, V.Lang.vc22_b.a().a("psi", "psi"), V.Lang.vc22_b.a().a("deg", "deg"));
				q.a(this, "z", z - c_maxLength, z + c_maxLength, c_minLength, V.Lang.vc22_b.a().a("zref", "z"), V.Lang.vc22_b.a().a("metre", "m"));

                b = q.a(V.Lang.vc22_b.a().a(usefriction ? "frictionactive" : "frictioninactive", usefriction ? "friction active" : "friction inactive"), null, "");
                if (b != null) b.Click += frictionActivateButtonClick;

                q.a(this, "friction", c_minWidth, 5.0, c_minWidth, V.Lang.vc22_b.a().a("friction", "friction"), "", this.document.frictionIntervals);

                q.a(this, "color", V.Lang.vc22_b.a().a("color", "color"));

                // While a hold is active, both a parameter snapshot and a colour snapshot are
                // recorded, so either kind of edit made from the toolbar can be undone.
                vc22_ac.a();

                if (UndoRedo.vc22_a.holdGlobal.holding)
                {
                    UndoRedo.vc22_a.holdGlobal.a(new ix(this));
                    UndoRedo.vc22_a.holdGlobal.a(new iw(this));
                }
            }
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}

			return q.g();
		}

        /// <summary>
        /// Each toggle handler flips its property and then re-reads it for the caption. For
        /// `closed` this matters: with fewer than three points the flip is refused, and the caption
        /// stays "line".
        /// </summary>
        void finishDrawButtonClick(object sender, EventArgs e)
        {
			try
			{
				Button b = sender as Button;
                
                if (b != null) 
				{
					closed = !closed;
					b.Text = V.Lang.vc22_b.a().a(closed ? "polygon" : "line", closed ? "polygon" : "line");
				}

				// The same `vc22_w.c()` then `document.de()` pair ends every toolbar handler in
				// this class.
				vc22_w.c();
				this.document.de();
			}
			catch (Exception excn)
			{
				Console.Error.WriteLine(excn);
			}
        }

        void slopeActivateButtonClick(object sender, EventArgs e)
        {
			try
			{
				Button b = sender as Button;
                
                if (b != null) 
				{
					useslope = !useslope;
					b.Text = V.Lang.vc22_b.a().a(useslope ? "slopeactive" : "slopeinactive", useslope ? "slope active" : "slope inactive");
				}

				vc22_w.c();
				this.document.de();
			}
			catch (Exception excn)
			{
				Console.Error.WriteLine(excn);
			}
        }

        void frictionActivateButtonClick(object sender, EventArgs e)
        {
			try
			{
				Button b = sender as Button;
                
                if (b != null) 
				{
					usefriction = !usefriction;
					b.Text = V.Lang.vc22_b.a().a(usefriction ? "frictionactive" : "frictioninactive", usefriction ? "friction active" : "friction inactive");
				}

				vc22_w.c();
				this.document.de();
			}
			catch (Exception excn)
			{
				Console.Error.WriteLine(excn);
			}
        }

        protected override void a(object sender, V.Forms.vc22_i e)
        {
			vc22_w.c();
			this.document.de();
        }

        /// <summary>
        /// When a colour edit finishes, its final colour becomes the default for the next new
        /// polygon.
        /// </summary>
        protected override void a(object sender, V.Forms.vc22_k e)
        {
			vc22_w.c();
			this.document.de();

			lastColor = color;
        }

        protected override void c(object sender, EventArgs e)
        {
			base.c(sender, e);

            // `vc22_w.d()` runs only when `vc22_w.a(true, true)` returns true.
            if (vc22_w.a(true, true)) vc22_w.d();
        }

		// -----------------------------------------------
		// XML

		[Browsable(false), XmlAttribute("id")]
		public int XMLid
		{
			get { return polyid; }
			// Creates the record in vc22_n under the serialized id. The other `XML*` setters act
			// on `polyid`, so they only reach that record once this one has run.
			set { polyid = vc22_n.polym_AddPoly(value, 0, 0); }
		}

		[Browsable(false), XmlAttribute("width")]
		public double XMLwidth
		{
			get { int a = 0; double width = 0.2, length1 = 0, length2 = 1; vc22_n.polym_GetParams(polyid, out a, out width, out length1, out length2); return width; }
			// Each XML setter reads the current parameters and writes them back with one field
			// replaced. None of them touch undo or call `vc22_w`.
			set
			{
				int a = 0;
				double length1 = 0, length2 = 1, zref = 0;
				vc22_n.polym_GetParams(polyid, out a, out length2, out length1, out zref);

                vc22_n.polym_SetParams(polyid, a, value, length1, zref);
            }
		}

		[Browsable(false), XmlAttribute("length1")]
		public double XMLlength1
		{
			get { int a = 0; double width = 0.2, length1 = 0, length2 = 1; vc22_n.polym_GetParams(polyid, out a, out width, out length1, out length2); return length1; }
			set
			{
				int a = 0;
				double width = 0.2, length2 = 1, zref = 0;
				vc22_n.polym_GetParams(polyid, out a, out width, out length2, out zref);

                vc22_n.polym_SetParams(polyid, a, width, value, zref);
            }
		}

		[Browsable(false), XmlAttribute("length2")]
		public double XMLlength2
		{
			get { int a = 0; double width = 0.2, length1 = 0, length2 = 1; vc22_n.polym_GetParams(polyid, out a, out width, out length1, out length2); return length2; }
			set
			{
				int a = 0;
				double width = 0.2, length1 = 0, zref = 0;
				vc22_n.polym_GetParams(polyid, out a, out width, out length1, out zref);

                vc22_n.polym_SetParams(polyid, a, width, length1, value);
            }
		}

		[Browsable(false), XmlAttribute("closed")]
		public bool XMLclosed
		{
			get { return closed; }
			set
			{
				int a = 0;
				double width = 0.2, length1 = 0, length2 = 1;
				vc22_n.polym_GetParams(polyid, out a, out width, out length1, out length2);
                
                vc22_n.polym_SetParams(polyid, value ? 1 : 0, width, length1, length2);
            }
		}

		[Browsable(false), XmlAttribute("phi")]
		public double XMLphi
		{
			get { int s = 0; double phi = 0, psi = 0, zref = 0; vc22_n.polym_GetSlopeParams(polyid, out s, out phi, out psi, out zref); return Utils.vc22_h.g(phi); }
			set
			{
				int s = 0;
				double phi = 0, psi = 0, zref = 0;
                vc22_n.polym_GetSlopeParams(polyid, out s, out phi, out psi, out zref);

                vc22_n.polym_SetSlopeParams(polyid, s, Utils.vc22_h.f(value), psi, zref);
            }
		}

		[Browsable(false), XmlAttribute("psi")]
		public double XMLpsi
		{
			get { int s = 0; double phi = 0, psi = 0, zref = 0; vc22_n.polym_GetSlopeParams(polyid, out s, out phi, out psi, out zref); return Utils.vc22_h.g(psi); }
			set
			{
				int s = 0;
				double phi = 0, psi = 0, zref = 0;
                vc22_n.polym_GetSlopeParams(polyid, out s, out phi, out psi, out zref);

				vc22_n.polym_SetSlopeParams(polyid, s, phi, Utils.vc22_h.f(value), zref);
            }
		}

		[Browsable(false), XmlAttribute("z")]
		public double XMLzref
		{
			// Serialized z is the absolute stored value, not the document-relative value shown by
			// `z`.
			get { double zref = 0; int s = 0; double phi = 0, psi = 0; vc22_n.polym_GetSlopeParams(polyid, out s, out phi, out psi, out zref); return zref; }
			// Replaces only the reference z in the slope record.
			set { int s = 0; double phi = 0, psi = 0, zref = 0; vc22_n.polym_GetSlopeParams(polyid, out s, out phi, out psi, out zref); vc22_n.polym_SetSlopeParams(polyid, s, phi, psi, value); }
		}

		[Browsable(false), XmlAttribute("useslope")]
		public bool XMLuseslope
		{
			get { return useslope; }
			set
			{
				int s = 0;
				double phi = 0, psi = 0, zref = 0;
                vc22_n.polym_GetSlopeParams(polyid, out s, out phi, out psi, out zref);
                
                vc22_n.polym_SetSlopeParams(polyid, value ? 1 : 0, phi, psi, zref);
            }
		}

		[Browsable(false), XmlAttribute("friction")]
		public double XMLfriction
		{
			get { int s = 0; double friction = 0.78; vc22_n.polym_GetFrictionParams(polyid, out s, out friction); return friction; }
			set
			{
				int s = 0;
				double friction = 0;
                vc22_n.polym_GetFrictionParams(polyid, out s, out friction);

				vc22_n.polym_SetFrictionParams(polyid, s, value);
            }
		}

		[Browsable(false), XmlAttribute("usefriction")]
		public bool XMLusefriction
		{
			get { return usefriction; }
			set
			{
				int u = 0;
				double friction = 0.78;
                
                vc22_n.polym_GetFrictionParams(polyid, out u, out friction);

                vc22_n.polym_SetFrictionParams(polyid, value ? 1 : 0, friction);
            }
		}

		/// <summary>
		/// Written with `ColorConverter`. On reading, semicolons are replaced by commas before
		/// parsing, so both separators load.
		/// </summary>
		[Browsable(false), XmlElement("Color")]
		public string XMLcolor
		{
			get { return new ColorConverter().ConvertToString(color); }
			set
			{
				Color c = (Color)new ColorConverter().ConvertFromString(value.Replace(";", ","));
				vc22_n.polym_SetColor(polyid, c.R / 255.0, c.G / 255.0, c.B / 255.0, c.A / 255.0);
			}
		}

		[Browsable(false), XmlElement("PolyPoint")]
		public iv[] XMLpolyPoints
		{
			// Snapshots every point into `iv` objects. On failure it logs the error and returns
			// null, which omits the element.
			get
			{
				try
				{
					ArrayList pp = new ArrayList();

					for (int i = 0; i < vc22_n.polym_GetPointCount(polyid); i++)
						pp.Add(new iv(polyid, i));

					return (iv[])pp.ToArray(typeof(iv));
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
				}

				return null;
			}
			// Writes points by position, so the first element becomes index 0. A null array leaves
			// the points untouched.
			set
			{
				if (value != null)
				{
					int i = 0;
					foreach (iv p in value)
						p.a(polyid, i++);
				}
			}
		}

		/// <summary>
		/// Plain copy of one point; the constructor reads it from vc22_n and `a` writes it back by
		/// index.
		/// </summary>
		[XmlType("PolyPoint"), TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
		public class iv
		{
			public iv()
			{
			}

			public iv(int polyid, int i)
			{
				vc22_n.polym_GetPoint(polyid, i, out x, out y);
			}

			public void a(int polyid, int i)
			{
				vc22_n.polym_SetPoint(polyid, i, x, y);
			}

			[XmlAttribute("x")]
			public double x = 0.0;

			[XmlAttribute("y")]
			public double y = 0.0;
		}

		/// <summary>
		/// Undo entry for colour. `a` swaps the stored colour with the current one, so the same
		/// object serves both undo and redo, and the `undo` flag is not read.
		/// </summary>
		public class iw : UndoRedo.vc22_b
		{
            private vc22_q q = null;
            private Color oldcolor = Color.Empty;
            
            public iw(vc22_q q)
			{
				this.oldcolor = (this.q = q).color;
            }

            public void Dispose()
            {
                this.q = null;
            }

			public string b()
			{
				return V.Lang.vc22_b.a().a("setcolor", "set color");
			}

			string UndoRedo.vc22_b.a()
			{
				return this.b();
			}

            public void a(bool undo)
            {
				// The new colour is applied through the `color` setter, so its hooks and early
				// return still apply.
				Color tmpc = this.q.color;
				this.q.color = this.oldcolor;
				this.oldcolor = tmpc;
            }
        }

		/// <summary>
		/// Undo entry capturing every parameter in one go: shape flag, width, lengths, the slope
		/// record and the friction record.
		/// </summary>
		public class ix : UndoRedo.vc22_b
		{
            private vc22_q q = null;
            private int oldclosed = 0;
            private double oldwidth = 0.2, oldlength1 = 0.0, oldlength2 = 1.0;
            private int oldusephipsi = 0;
            private double oldphi = 0.0, oldpsi = 0.0, oldzref = 0.0;
            private int oldusefriction = 0;
            private double oldfriction = 0.78;
            
            public ix(vc22_q q)
			{
				vc22_n.polym_GetParams((this.q = q).id, out this.oldclosed, out this.oldwidth, out this.oldlength1, out this.oldlength2);
				vc22_n.polym_GetSlopeParams(this.q.id, out this.oldusephipsi, out this.oldphi, out this.oldpsi, out this.oldzref);
                vc22_n.polym_GetFrictionParams(this.q.id, out this.oldusefriction, out this.oldfriction);
            }

            public void Dispose()
            {
                this.q = null;
            }

			public string b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}

			string UndoRedo.vc22_b.a()
			{
				return this.b();
			}

            /// <summary>
            /// Swaps the snapshot with the current state, so repeated calls alternate between the
            /// two states and the `undo` flag is not read. The current values are read before the
            /// old ones are written, then stored as the new snapshot.
            /// </summary>
            public void a(bool undo)
            {
				this.q.gg();

				int closed = 0;
				double width = 0.2, length1 = 0.0, length2 = 1.0;
				vc22_n.polym_GetParams(this.q.id, out closed, out width, out length1, out length2);

				int usephipsi = 0;
				double phi = 0, psi = 0, zref = 0;
                vc22_n.polym_GetSlopeParams(this.q.id, out usephipsi, out phi, out psi, out zref);

				int usefriction = 0;
				double friction = 0.78;
                vc22_n.polym_GetFrictionParams(this.q.id, out usefriction, out friction);

                vc22_n.polym_SetParams(this.q.id, this.oldclosed, this.oldwidth, this.oldlength1, this.oldlength2);
                vc22_n.polym_SetSlopeParams(this.q.id, this.oldusephipsi, this.oldphi, this.oldpsi, this.oldzref);
                vc22_n.polym_SetFrictionParams(this.q.id, this.oldusefriction, this.oldfriction);

                // True when slope or friction is on in the state being replaced, or when either
                // flag differs from the restored one. This value is passed to `vc22_w.a` as the
                // slope-or-friction argument.
                bool p = usephipsi != 0 || usephipsi != this.oldusephipsi || usefriction != 0 || usefriction != this.oldusefriction;

				this.oldclosed = closed;
				this.oldwidth = width;
				this.oldlength1 = length1;
				this.oldlength2 = length2;
				this.oldusephipsi = usephipsi;
				this.oldphi = phi;
				this.oldpsi = psi;
				this.oldzref = zref;
				this.oldusefriction = usefriction;
				this.oldfriction = friction;

                // Unlike the property setters, this path always runs both `vc22_w.a` and
                // `vc22_w.d()` after writing.
                vc22_w.a(true, false, p);
				vc22_w.d();

                this.q.gj();
            }
        }
	}
}
