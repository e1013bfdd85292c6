/*
 * Wraps one bitmap plane that lives in the vc22_n plane store, where it is identified by the
 * integer id np returned from bmpplane_AddPlane. The properties keep no cached values: every
 * getter and setter reads or writes the plane through that id. Edits are recorded for undo while
 * holdGlobal.holding is set, mostly through hl snapshots of length, orientation, opacity,
 * colorFrom and colorTo. During XML reading, each attribute setter only buffers its value in an
 * xml* field. The XMLimage setter alone creates the plane and applies the buffered values, so
 * those values take effect only if they are set before it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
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
	//! \addtogroup vcore_2d_defplanes
	//! @{
	/**
	 * This class must have a constructor without arguments to support XML description (de-serialization).
	 */
	[XmlType("DrawBitmap")]
	[TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
	public class vc22_aa : vc22_b
	{
		/// <summary>
		/// Lower bound for length. The length setter clamps to it and the slider form uses it as
		/// its minimum.
		/// </summary>
		public const Double c_minLength = 0.01;
		/// <summary>
		/// Plane id passed to every bmpplane call. It stays -1 until a plane has been added.
		/// </summary>
		protected int np = -1;
		protected string nq = null;

		// xml des. params
		private int xmlId = -1;
		/// <summary>
		/// Defaults for the buffered XML attributes, matching the values the constructor resets
		/// them to.
		/// </summary>
		private Double xmlX0 = 0;
		private Double xmlY0 = 0;
		private Double xmlX1 = -0.2;
		private Double xmlY1 = 0;
		private Double xmlX2 = 0.2;
		private Double xmlY2 = 0;
		private Double xmlScale = 1;
		private Double xmlOrientation = 0;
		private Double xmlOpacity = 1;
		private Double xmlColorFrom = 0;
		private Double xmlColorTo = 1;


		/// <summary>
		/// Used by the XML serializer. No plane exists until XMLimage is assigned.
		/// </summary>
		public vc22_aa()
		{
		}
		public vc22_aa(vc22_c document,
			Double x, Double y,
			string fileName)
		{
			np = -1;
			nq = null;
			xmlId = -1;
			xmlX0 = 0;
			xmlY0 = 0;
			xmlX1 = -0.2;
			xmlY1 = 0;
			xmlX2 = 0.2;
			xmlY2 = 0;
			xmlScale = 1;
			xmlOrientation = 0;
			xmlOpacity = 1;
			xmlColorFrom = 0;
			xmlColorTo = 1;
			if (document == null)
				throw new ArgumentNullException("document", "document argument in DrawBitmap constructor is null");
			// nq is assigned inside the call. If the file cannot be loaded, FromFile throws, so no
			// plane is added and no document is set. The image is disposed once its pixel size has
			// been read.
			using (var image = Image.FromFile((nq = fileName)))
			{
				np = vc22_n.bmpplane_AddPlane(-1, x, y, image.Width, image.Height, nq);
			}
			// Goes through the overriding setter below, which enables the plane when the document
			// is non-null.
			this.document = document;
			if (UndoRedo.vc22_a.holdGlobal.holding)
				UndoRedo.vc22_a.holdGlobal.a(new gp(this));
			gl();
		}

		public override void a(vc22_c doc)
		{
			// Evaluation is stopped before the plane is removed, and vc22_w is then updated with
			// the maximum simulation time.
			vc22_n.sim_EvalStop();

			vc22_n.bmpplane_RemovePlane(np);
			vc22_w.a(vc22_n.sim_GetMaxTime(), -1, false, -1L);

			Trace.WriteLine(GetType(), "destruct bmpplane");
		}

		#region Properties
		[Browsable(false), XmlIgnore]
		public int id
		{
			get { return np; }
		}
		[Browsable(false), XmlIgnore]
		public override int priority
		{
			// Example: plane id 3 gives priority 6003.
			get { return 6000 + np; }
		}
		[Browsable(false), XmlIgnore]
		public override vc22_c document
		{
			get
			{
				return base.document;
			}
			set
			{
				// Casting both sides to object forces a reference comparison, so no overloaded
				// equality can be used here.
				if ((object)document == (object)value)
					return;
				if (value == null)
				{
					// A null document only disables the plane and keeps its id. Setting a document
					// again enables the same plane.
					vc22_n.bmpplane_Disable(np);
				}
				else
				{
					vc22_n.bmpplane_Enable(np);
				}
				base.document = value;
				vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing);
			}
		}
		[Browsable(false), XmlIgnore]
		public override bool selected
		{
			get
			{
				return vc22_n.bmpplane_IsSelected(np) != 0;
			}
			set
			{
				// Returns before the undo record is created, so a no-op assignment leaves no
				// history entry.
				if (selected == value)
					return;
				gi();
				gl();
				if (UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new gt(this));
				if (value)
				{
					vc22_n.bmpplane_Select(np);
				}
				else
				{
					vc22_n.bmpplane_Deselect(np);
				}
				gl();
				gh();
			}
		}
		[Browsable(false), XmlIgnore]
		public string fileName
		{
			get { return nq; }
		}
		[Utils.vc22_n(c_minLength, 300), Browsable(true), XmlIgnore, MergableProperty(true), Category("Data"), V.Lang.vc22_c("length", "length [m]", "Data"), Editor(typeof(Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
		public Double length
		{
			get
			{
				Double result = 1;
				vc22_n.bmpplane_GetLength(np, out result);
				return result;
			}
			set
			{
				// Example: 0.001 becomes 0.01. The upper limit of 300 comes only from the
				// attribute and the form; this setter does not enforce it.
				Double length = Math.Max(value, c_minLength);
				// The comparison is made after clamping, so a too-small value on a plane already
				// at the minimum is a no-op.
				if (this.length == length)
					return;
				// The snapshot is taken before the change, so it holds the old values.
				if (UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hl(this));
				gf();
				vc22_n.bmpplane_SetLength(np, length);
				vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing);
				gl();
				ge();
			}
		}
		[Utils.vc22_n(-180, 180), Browsable(true), XmlIgnore, MergableProperty(true), Category("Data"), V.Lang.vc22_c("orientation", "orientation [deg]", "Data"), Editor(typeof(Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
		public override Double orientation
		{
			get
			{
				Double angle = 0;
				vc22_n.bmpplane_GetOrientation(np, out angle);
				return Utils.vc22_h.g(angle);
			}
			set
			{
				if (orientation == value)
					return;
				// The handle and extra arguments are ignored by that overload, which records a gs
				// undo entry instead of hl.
				a(1, value, 0, 0, 0, false, false);
			}
		}
		[Utils.vc22_n(0, 100, 1), Browsable(true), XmlIgnore, MergableProperty(true), Category("Data"), V.Lang.vc22_c("opacity", "opacity [%]", "Data"), Editor(typeof(Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
		public Double opacity
		{
			get
			{
				Double alpha = 1;
				vc22_n.bmpplane_GetOpacityParams(np, out alpha, out _, out _);
				// The plane stores a fraction in [0,1] and the property shows a percent, e.g. 0.35
				// becomes 35.
				return alpha * 100;
			}
			set
			{
				if (opacity == value)
					return;
				if (UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hl(this));
				gg();
				// The current bounds are read back so that only the base alpha changes.
				vc22_n.bmpplane_GetOpacityParams(np, out _, out Double alphaMin, out Double alphaMax);
				vc22_n.bmpplane_SetOpacityParams(np, value / 100, alphaMin, alphaMax);
				gl();
				gj();
			}
		}
		[Utils.vc22_n(0, 100, 1), Browsable(true), XmlIgnore, MergableProperty(true), Category("Data"), V.Lang.vc22_c("colorfrom", "color from [%]", "Data"), Editor(typeof(Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
		public Double colorFrom
		{
			get
			{
				Double alphaMin = 0;
				vc22_n.bmpplane_GetOpacityParams(np, out _, out alphaMin, out _);
				return alphaMin * 100;
			}
			set
			{
				if (colorFrom == value)
					return;
				if (UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hl(this));
				gg();
				vc22_n.bmpplane_GetOpacityParams(np, out Double alpha, out _, out Double alphaMax);
				// For a user edit, colorTo is raised when needed so it never falls below
				// colorFrom. Example: colorTo 40 and colorFrom set to 60 gives max 0.6. During
				// undo or redo the stored maximum is kept as is.
				vc22_n.bmpplane_SetOpacityParams(
					np, alpha, value / 100,
					UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing ?
					alphaMax : Math.Max(alphaMax, value / 100));
				gl();
				gj();
			}
		}
		[Utils.vc22_n(0, 100, 1), Browsable(true), XmlIgnore, MergableProperty(true), Category("Data"), V.Lang.vc22_c("colorto", "color to [%]", "Data"), Editor(typeof(Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
		public Double colorTo
		{
			get
			{
				Double alphaMax = 1;
				vc22_n.bmpplane_GetOpacityParams(np, out _, out _, out alphaMax);
				return alphaMax * 100;
			}
			set
			{
				if (colorTo == value)
					return;
				if (UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hl(this));
				gg();
				vc22_n.bmpplane_GetOpacityParams(np, out Double alpha, out Double alphaMin, out _);
				// Mirror of colorFrom: a user edit lowers colorFrom when needed, e.g. colorFrom 70
				// and colorTo set to 50 gives min 0.5.
				vc22_n.bmpplane_SetOpacityParams(
					np, alpha,
					UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing ?
					alphaMin : Math.Min(alphaMin, value / 100), value / 100);
				gl();
				gj();
			}
		}
		#endregion

		public override string a(Double x, Double y, int handle, bool option)
		{
			try
			{
				// Handles 1 and 2 report their position relative to the document's vbm_x and
				// vbm_y. Handle 3 reports the length. Any other handle, or a thrown exception such
				// as a null document, falls back to the base text.
				if (handle == 1 || handle == 2)
				{
					vc22_n.bmpplane_GetHandlePosition(np, handle, out Double hx, out Double hy);
					return string.Format("x: {0} m; y: {1} m",
						(hx - document.vbm_x).ToString("f2"),
						(hy - document.vbm_y).ToString("f2"));
				}
				else if (handle == 3)
				{
					return string.Format(V.Lang.vc22_b.a().c("pathinfo3", "length: {0} m"),
						length.ToString("f2"));
				}
			}
			catch (Exception) { }
			return base.a(x, y, handle, option);
		}
		/// <summary>
		/// Only angle and snap are used. The undo record always refers to handle 0.
		/// </summary>
		public override void a(
			int handle,
			Double angle, Double arg2, Double arg3, Double arg4,
			bool flag, bool snap)
		{
			if (UndoRedo.vc22_a.holdGlobal.holding)
				UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gs(this, 0));
			gf();
			// snap is passed to the plane call as 1 or 0.
			vc22_n.bmpplane_SetOrientation(np, Utils.vc22_h.b(Utils.vc22_h.f(angle)), snap ? 1 : 0);
			vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing);
			gl();
			ge();
		}
		public override Cursor b(int handle)
		{
			switch (handle)
			{
				case 0: return Cursors.NoMove2D;
				case 3: return Cursors.VSplit;
				case 5: return vc22_b.cursorRotate;
			}
			return Cursors.SizeAll;
		}
		public override PointF c(int handle)
		{
			vc22_n.bmpplane_GetHandlePosition(np, handle, out Double x, out Double y);
			return new PointF((float)x, (float)y);
		}
		public override void a(int handle, PointF position, bool snap)
		{
			// Only handles 0 to 4 can be moved. When the position is unchanged, the method returns
			// before an undo record is created.
			if (handle >= 0 && handle <= 4)
			{
				if (c(handle) == position)
					return;
				if (UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gs(this, handle));
				gf();
				vc22_n.bmpplane_SetHandlePosition(
					np, handle, position.X, position.Y, snap ? 1 : 0);
				// Only handles 0 and 3 trigger the vc22_w update.
				if (handle == 0 || handle == 3)
					vc22_w.a(UndoRedo.vc22_a.holdGlobal.undoing || UndoRedo.vc22_a.holdGlobal.redoing);
				gl();
				ge();
			}
		}
		public override bool e(int handle)
		{
			return handle == 1 || handle == 2;
		}

		public override int a(Double x, Double y)
		{
			return vc22_w.f(x, y, np);
		}
		public override bool j()
		{
			return true;
		}

		/// <summary>
		/// Adds sliders that name the properties above, each with a range matching its attribute.
		/// The undo snapshot is taken after the sliders are added. Any exception is written to the
		/// error stream, and the form result is still returned.
		/// </summary>
		protected override object a(V.Forms.vc22_q form, PointF point)
		{
			try
			{
				form.a(this, "length", c_minLength, 300, 0.1,
					V.Lang.vc22_b.a().a("length", "length"),
					V.Lang.vc22_b.a().a("metre", "m"));
				form.a(this, "opacity", 0, 100, 1,
					V.Lang.vc22_b.a().a("opacity", "opacity"),
					V.Lang.vc22_b.a().a("percent", "%"));
				form.a(this, "colorFrom", 0, 100, 1,
					V.Lang.vc22_b.a().a("colorfrom", "color from"),
					V.Lang.vc22_b.a().a("percent", "%"));
				form.a(this, "colorTo", 0, 100, 1,
					V.Lang.vc22_b.a().a("colorto", "color to"),
					V.Lang.vc22_b.a().a("percent", "%"));
				if (UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new hl(this));
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return form.g();
		}
		protected override void a(object sender, V.Forms.vc22_i args)
		{
			vc22_w.c();
			document.de();
		}
		protected override void c(object sender, EventArgs args)
		{
			base.c(sender, args);
			if (vc22_w.a(true, true))
				vc22_w.d();
		}

		#region XML
		/// <summary>
		/// Like the other XML properties, the getter writes the live plane value, while the setter
		/// only buffers the value for XMLimage.
		/// </summary>
		[XmlAttribute("id"), Browsable(false)]
		public int XMLid
		{
			get { return np; }
			set { xmlId = value; }
		}
		[XmlAttribute("x0"), Browsable(false)]
		public Double XMLx0
		{
			get { return c(0).X; }
			set { xmlX0 = value; }
		}
		[XmlAttribute("y0"), Browsable(false)]
		public Double XMLy0
		{
			get { return c(0).Y; }
			set { xmlY0 = value; }
		}
		[XmlAttribute("x1"), Browsable(false)]
		public Double XMLx1
		{
			get { return c(1).X; }
			set { xmlX1 = value; }
		}
		[XmlAttribute("y1"), Browsable(false)]
		public Double XMLy1
		{
			get { return c(1).Y; }
			set { xmlY1 = value; }
		}
		[XmlAttribute("x2"), Browsable(false)]
		public Double XMLx2
		{
			get { return c(2).X; }
			set { xmlX2 = value; }
		}
		[XmlAttribute("y2"), Browsable(false)]
		public Double XMLy2
		{
			get { return c(2).Y; }
			set { xmlY2 = value; }
		}
		[XmlAttribute("scale"), Browsable(false)]
		public Double XMLscale
		{
			get { return vc22_n.bmpplane_GetScale(np); }
			set { xmlScale = value; }
		}
		[XmlAttribute("orientation"), Browsable(false)]
		public Double XMLorientation
		{
			get { return orientation; }
			// The value is passed through vc22_h.f when it is stored.
			set { xmlOrientation = Utils.vc22_h.f(value); }
		}
		[XmlAttribute("opacity"), Browsable(false)]
		public Double XMLopacity
		{
			// XML stores fractions, e.g. opacity 35 is written as 0.35.
			get { return opacity / 100; }
			set { xmlOpacity = value; }
		}
		[XmlAttribute("colorfrom"), Browsable(false)]
		public Double XMLcolorFrom
		{
			get { return colorFrom / 100; }
			set { xmlColorFrom = value; }
		}
		[XmlAttribute("colorto"), Browsable(false)]
		public Double XMLcolorTo
		{
			get { return colorTo / 100; }
			set { xmlColorTo = value; }
		}
		[XmlAttribute("image"), Browsable(false)]
		public string XMLimage
		{
			get
			{
				return vc22_l.configGlobal.a(nq, true);
			}
			set
			{
				try
				{
					// Resolves the stored path against the deserialization directory, then adds
					// the plane with the buffered id at 0,0. Buffered orientation, handle
					// positions, scale and opacity are applied only when AddPlane returns an id
					// above -1. Any failure is swallowed and leaves np at whatever it last held.
					if (value != null)
					{
						nq = vc22_l.configGlobal.a(value);
						nq = vc22_l.configGlobal.a(nq, nq, vc22_w.deserializationDir);
						using (var image = Image.FromFile(nq))
						{
							if ((np = vc22_n.bmpplane_AddPlane(xmlId, 0, 0, image.Width, image.Height, nq)) > -1)
							{
								vc22_n.bmpplane_SetOrientation(np, Utils.vc22_h.b(xmlOrientation), 0);
								vc22_n.bmpplane_SetParams(np, xmlX0, xmlY0, xmlX1, xmlY1, xmlX2, xmlY2, xmlScale);
								vc22_n.bmpplane_SetOpacityParams(np, xmlOpacity, xmlColorFrom, xmlColorTo);
							}
						}
					}
				}
				catch (Exception) { }
			}
		}
		#endregion

		/// <summary>
		/// Holds one set of plane values. Each a call swaps them with the plane's current values,
		/// so the same object serves both undo and redo.
		/// </summary>
		public class hl : UndoRedo.vc22_b
		{
			private vc22_aa plane = null;
			private Double savedOrientation = 0;
			private Double savedLength = 1;
			private Double savedOpacity = 1;
			private Double savedColorFrom = 0;
			private Double savedColorTo = 1;
			public hl(vc22_aa plane)
			{
				this.plane = plane;
				savedOrientation = plane.orientation;
				savedLength = plane.length;
				savedOpacity = plane.opacity;
				savedColorFrom = plane.colorFrom;
				savedColorTo = plane.colorTo;
			}
			public void Dispose()
			{
				plane = null;
			}
			public string b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}
			string UndoRedo.vc22_b.a()
			{
				return b();
			}
			/// <summary>
			/// The flag is not used. While the setters run here during undo or redo, colorFrom and
			/// colorTo do not adjust each other, so the swapped values are restored unchanged.
			/// </summary>
			public void a(bool flag)
			{
				// Each property is read before it is overwritten, and the old value becomes the
				// new snapshot.
				Double temp = plane.length;
				plane.length = savedLength;
				savedLength = temp;
				temp = plane.orientation;
				plane.orientation = savedOrientation;
				savedOrientation = temp;
				temp = plane.opacity;
				plane.opacity = savedOpacity;
				savedOpacity = temp;
				temp = plane.colorFrom;
				plane.colorFrom = savedColorFrom;
				savedColorFrom = temp;
				temp = plane.colorTo;
				plane.colorTo = savedColorTo;
				savedColorTo = temp;
			}
		}
	}
	//! @}
}
