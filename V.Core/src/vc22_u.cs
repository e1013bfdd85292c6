/*
 * A measure line drawn in a document, whose end positions, text, type, length, orientation and
 * selection live in an external line store reached through vc22_n calls keyed by an integer id. No
 * geometry is cached here: every getter reads the store and every setter writes back to it. Most
 * setters follow one path. They compare against the current value and return early if it is equal,
 * then call the surrounding hooks, record an undo unit while the global hold is holding, write to
 * the store, and call further hooks. Grid properties work in coordinates offset by the document's
 * vbm_x and vbm_y, while the XML attributes keep raw store values. The nested ic and ie units undo
 * text and type by swapping values.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Resources;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using V.Core.Utils.ComponentModel;
using V.Core.Utils;
using V.Forms;
using V.Core.UndoRedo;
using System.Diagnostics;
using V.Lang;
using System.Drawing.Design;
namespace V.Core
{
	[TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
	[XmlType("DrawMeasureLine")]
	public class vc22_u : vc22_b
	{
		/// <summary>
		/// Store id of this line; stays -1 until the constructor or the XMLid setter allocates a
		/// line.
		/// </summary>
		protected int lineId = -1;
		/// <summary>
		/// Button images for the line type, picked as 0 → image1, 2 → image2, 3 → image4 and any
		/// other value, including 1, → image3.
		/// </summary>
		protected Bitmap lineTypeImage1 = new Bitmap(Assembly.GetExecutingAssembly().
			GetManifestResourceStream("V.Core.Images.LineType1.png"));
		protected Bitmap lineTypeImage2 = new Bitmap(Assembly.GetExecutingAssembly().
			GetManifestResourceStream("V.Core.Images.LineType2.png"));
		protected Bitmap lineTypeImage3 = new Bitmap(Assembly.GetExecutingAssembly().
			GetManifestResourceStream("V.Core.Images.LineType3.png"));
		protected Bitmap lineTypeImage4 = new Bitmap(Assembly.GetExecutingAssembly().
			GetManifestResourceStream("V.Core.Images.LineType4.png"));
		/// <summary>
		/// Leaves lineId at -1; XmlSerializer needs a parameterless constructor, and the XMLid
		/// setter allocates the line later.
		/// </summary>
		public vc22_u()
		{
		}
		/// <summary>
		/// Creates a zero-length line with both ends at (x, y), passing -1 as the first store
		/// argument, where XMLid passes a stored id instead. A null document throws before anything
		/// is allocated.
		/// </summary>
		public vc22_u(vc22_c document, double x, double y)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document",
					"document argument in DrawMeasureLine constructor is null");
			}
			lineId = vc22_n.linem_AddLine(-1, x, y, x, y);
			// Goes through the overriding setter, so the store line is enabled when the value
			// differs from base.document.
			this.document = document;
			if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
			{
				V.Core.UndoRedo.vc22_a.holdGlobal.a(new gp(this));
			}
			gl();
		}
		/// <summary>
		/// Teardown order matters: evaluation is stopped before the line is removed from the store,
		/// then vc22_w.a is called with the store's maximum time.
		/// </summary>
		public override void a(vc22_c doc)
		{
			vc22_n.sim_EvalStop();
			vc22_n.linem_RemoveLine(lineId);
			vc22_w.a(vc22_n.sim_GetMaxTime(),-1,false,-1L);
			Trace.WriteLine(this.GetType(),"destruct linem");
		}
		[XmlIgnore]
		[Browsable(false)]
		public int id
		{
			get
			{
				return this.lineId;
			}
		}
		[XmlIgnore]
		[Browsable(false)]
		public override int priority
		{
			get
			{
				// 0x07d0 is 2000, so line id 5 gives priority 2005 and distinct ids give distinct
				// priorities.
				return 0x07d0 + this.lineId;
			}
		}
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
				// Repeated assignment of the same document neither re-enables nor re-disables the
				// line.
				if (base.document == value)
				{
					return;
				}
				if (value == null)
				{
					vc22_n.linem_Disable(lineId);
				}
				else
				{
					vc22_n.linem_Enable(lineId);
				}
				base.document = value;
			}
		}
		[Browsable(false)]
		[XmlIgnore]
		public override bool selected
		{
			get
			{
				// The store reports selection as an int, and any nonzero value counts as selected.
				return !(vc22_n.linem_IsSelected(lineId) == 0);
			}
			set
			{
				if (selected == value)
				{
					return;
				}
				gi();
				gl();
				// The undo unit is recorded before the store is changed.
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gt(this));
				}
				if (value)
				{
					vc22_n.linem_Select(lineId);
				}
				else
				{
					vc22_n.linem_Deselect(lineId);
				}
				gl();
				gh();
			}
		}
		[V.Lang.vc22_c("mlx0", "x0 [m]", "Data")]
		[Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[XmlIgnore]
		[Browsable(true)]
		[V.Core.Utils.vc22_n(-10.0, 10.0, 0.01, false)]
		[MergableProperty(true)]
		[Category("Data")]
		public double x0
		{
			get
			{
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,1,out x,out y);
				// Worked example: a stored x of 3.5 with vbm_x 1.5 reads as 2.0. The document must
				// be set, or this dereferences null.
				return x - document.vbm_x;
			}
			set
			{
				if (x0 == value)
				{
					return;
				}
				gf();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 1));
				}
				double x;
				double y;
				vc22_n.linem_GetHandlePosition(lineId,1,out x,out y);
				// Only x changes, and the stored y of handle 1 is written back as read. The last
				// argument is 0, unlike the drag path, where it follows the option flag.
				vc22_n.linem_SetHandlePosition(lineId,1,(value + document.vbm_x),y,0);
				gl();
				ge();
			}
		}
		[Browsable(true)]
		[XmlIgnore]
		[Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[V.Core.Utils.vc22_n(-10.0, 10.0, 0.01, false)]
		[MergableProperty(true)]
		[Category("Data")]
		[V.Lang.vc22_c("mly0", "y0 [m]", "Data")]
		public double y0
		{
			get
			{
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,1,out x,out y);
				// Same offset scheme as x0, using vbm_y; the setter adds the offset back.
				return y - document.vbm_y;
			}
			set
			{
				if (y0 == value)
				{
					return;
				}
				gf();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 1));
				}
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,1,out x,out y);
				vc22_n.linem_SetHandlePosition(lineId,1,x,(value + document.vbm_y),0);
				gl();
				ge();
			}
		}
		[XmlIgnore]
		[MergableProperty(true)]
		[Category("Data")]
		[V.Lang.vc22_c("mlx1", "x1 [m]", "Data")]
		[V.Core.Utils.vc22_n(-10.0, 10.0, 0.01, false)]
		[Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[Browsable(true)]
		public double x1
		{
			get
			{
				double y;
				double x;
				// x1 and y1 address handle 2, the other end of the line, with the same offset and
				// undo pattern as handle 1.
				vc22_n.linem_GetHandlePosition(lineId,2,out x,out y);
				return x - document.vbm_x;
			}
			set
			{
				if (x1 == value)
				{
					return;
				}
				gf();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 2));
				}
				double x;
				double y;
				vc22_n.linem_GetHandlePosition(lineId,2,out x,out y);
				vc22_n.linem_SetHandlePosition(lineId,2,(value + document.vbm_x),y,0);
				gl();
				ge();
			}
		}
		[MergableProperty(true)]
		[Category("Data")]
		[XmlIgnore]
		[Browsable(true)]
		[V.Lang.vc22_c("mly1", "y1 [m]", "Data")]
		[Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[V.Core.Utils.vc22_n(-10.0, 10.0, 0.01, false)]
		public double y1
		{
			get
			{
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,2,out x,out y);
				return y - document.vbm_y;
			}
			set
			{
				if (y1 == value)
				{
					return;
				}
				gf();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 2));
				}
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,2,out x,out y);
				vc22_n.linem_SetHandlePosition(lineId,2,x,(value + document.vbm_y),0);
				gl();
				ge();
			}
		}
		[Category("Data")]
		[MergableProperty(true)]
		[XmlIgnore]
		[V.Lang.vc22_c("text", "text", "Data")]
		[Browsable(true)]
		public string text
		{
			get
			{
				IntPtr textPointer;
				vc22_n.linem_GetText(lineId, out textPointer);
				// The store hands back a native string pointer, which is marshalled into a managed
				// string on each read.
				return Marshal.PtrToStringAuto(textPointer);
			}
			set
			{
				if (text == value)
				{
					return;
				}
				gg();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new ic(this));
				}
				// A null value is stored as an empty string, and longer text is cut to its first
				// 250 characters; 300 characters store 250.
				vc22_n.linem_SetText(lineId, ((value == null) ? (string.Empty) : (value.Substring(0, Math.Min(value.Length, 250)))));
				gl();
				gj();
			}
		}
		[Category("Data")]
		[V.Lang.vc22_c("mltype", "type", "Data")]
		[XmlIgnore]
		[Editor(typeof(V.Core.Utils.vc22_l), typeof(UITypeEditor))]
		[Browsable(true)]
		[MergableProperty(true)]
		public int lineType
		{
			get
			{
				int type;
				vc22_n.linem_GetType(lineId, out type);
				return type;
			}
			set
			{
				if (lineType == value)
				{
					return;
				}
				gf();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new ie(this));
				}
				vc22_n.linem_SetType(lineId, value);
				gl();
				ge();
			}
		}
		[V.Core.Utils.vc22_n(0.01, 300.0)]
		[Browsable(true)]
		[XmlIgnore]
		[Category("Data")]
		[V.Lang.vc22_c("length", "length [m]", "Data")]
		[MergableProperty(true)]
		[Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		public double length
		{
			get
			{
				return vc22_n.linem_GetLength(lineId);
			}
			set
			{
				// Only the lower bound is enforced here: 0 or any negative value becomes 0.01. An
				// undo unit is then recorded for each end handle, 1 and 2.
				double newLength = Math.Max(value, 0.01);
				if (length == newLength)
				{
					return;
				}
				gf();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 1));
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 2));
				}
				vc22_n.linem_SetLength(lineId, newLength);
				gl();
				ge();
			}
		}
		[Browsable(true)]
		[Category("Data")]
		[V.Core.Utils.vc22_n(-180.0, 180.0)]
		[Editor(typeof(V.Core.Utils.vc22_s), typeof(UITypeEditor))]
		[MergableProperty(true)]
		[V.Lang.vc22_c("orientation", "orientation [deg]", "Data")]
		[XmlIgnore]
		public override double orientation
		{
			get
			{
				double angle;
				vc22_n.linem_GetOrientation(lineId,out angle);
				// The angle passes through vc22_h.g when read and through vc22_h.f when written,
				// so the two conversions run in opposite directions.
				return V.Core.Utils.vc22_h.g(angle);
			}
			set
			{
				if (orientation == value)
				{
					return;
				}
				gf();
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 1));
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 2));
				}
				vc22_n.linem_SetOrientation(lineId,V.Core.Utils.vc22_h.f(value));
				gl();
				ge();
			}
		}
		
		/// <summary>
		/// Status text for handles 1 and 2 in document-offset coordinates at two decimals. For
		/// example, x 3.456 with vbm_x 1 gives "x: 2.46 m". Any exception is swallowed and the base
		/// text is used.
		/// </summary>
		public override string a(double x, double y, int handle,
			bool option)
		{
			double handleX;
			double handleY;
			try
			{
				if (handle == 1 || handle == 2)
				{
					handleX = 0.0;
					handleY = 0.0;
					vc22_n.linem_GetHandlePosition(lineId, handle, out handleX, out handleY);
	
					return string.Format("x: {0} m; y: {1} m", (handleX-
						document.vbm_x).ToString("f2"), (handleY -
						document.vbm_y).ToString("f2"));
				}
			}
			catch (Exception)
			{
			}
			return base.a(x, y, handle, option);
		}
		/// <summary>
		/// Handle 0 gets the NoMove2D cursor, and every other handle gets SizeAll.
		/// </summary>
		public override Cursor b(int handle)
		{
			if (handle != 0)
			{
				return Cursors.SizeAll;
			}
			return Cursors.NoMove2D;
		}
		/// <summary>
		/// Returns raw store coordinates, without the document offset, narrowed to float.
		/// </summary>
		public override PointF c(int handle)
		{
			double x;
			double y;
			vc22_n.linem_GetHandlePosition(lineId,handle,out x,out y);
			return new PointF((float)x,(float)y);
		}
		/// <summary>
		/// Accepts handles 0 to 3 and does nothing if the position is unchanged. Here the undo unit
		/// is recorded before gf, the reverse of the property setters. The option maps to 1 or 0
		/// for the store call.
		/// </summary>
		public override void a(int handle, PointF position, bool option)
		{
			if (handle >= 0 && handle <= 3)
			{
				if (this.c(handle) == position)
				{
					return;
				}
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, handle));
				}
				gf();
				vc22_n.linem_SetHandlePosition(lineId, handle, position.X, position.Y,
					(option ? 1 : 0));
				gl();
				ge();
			}
		}
		public override bool e(int handle)
		{
			// False for handles 0 and 3, true for any other handle number.
			return (handle != 0) && !(handle == 3);
		}
		public override bool a(RectangleF rectangle)
		{
			// Rectangle and point hit tests are both delegated to vc22_w with this line's id.
			return vc22_w.d(rectangle, lineId);
		}
		public override int a(double x, double y)
		{
			return vc22_w.c(x, y, lineId);
		}
		public override bool j()
		{
			return true;
		}
		/// <summary>
		/// Fills the grid with a type button that cycles the type on click, then length (0.01 to
		/// 300, step 0.1) and orientation (-180 to 180, step 1) rows with localized labels. While
		/// holding, it records units for the type and both handles. Exceptions go to stderr, and
		/// grid.g() is returned either way.
		/// </summary>
		protected override object a(V.Forms.vc22_q grid, PointF position)
		{
			try
			{
				V.Forms.vc22_a button = grid.a("", null, "");
				button.a((Image) (
					(lineType == 0) ?
						lineTypeImage1 :
						(lineType == 2) ?
							lineTypeImage2 :
							(lineType == 3) ?
								lineTypeImage4 :
								lineTypeImage3
					));
				if (button != null)
				{
					button.Click += new EventHandler(this.OnLineTypeButtonClick);
				}
				grid.a(this, "length", 0.01, 300.0, 0.1,
					V.Lang.vc22_b.a().a("length", "length"),
					V.Lang.vc22_b.a().a("metre", "m"), new V.Forms.vc22_i.a[0]);
				grid.a(this, "orientation", -180.0, 180.0, 1.0,
					V.Lang.vc22_b.a().a("orientation", "orientation"),
					V.Lang.vc22_b.a().a("deg", "deg"), new V.Forms.vc22_i.a[0]);
				if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
				{
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new ie(this));
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 1));
					V.Core.UndoRedo.vc22_a.holdGlobal.a(new gs(this, 2));
				}
			}
			catch (Exception exception)
			{
				Console.Error.WriteLine(exception);
			}
			return grid.g();
		}

		private void OnLineTypeButtonClick(object sender, EventArgs e)
		{
			try
			{
				Button button = sender as Button;
				if (button != null)
				{
					// Cycles 0 → 1 → 2 → 3 → 0 through the lineType setter, so undo recording and
					// hooks run. Type 3 becomes (3+1)%4 = 0 and shows image1.
					this.lineType = (this.lineType + 1) % 4;
					button.Image = (Image) (
						(this.lineType == 0) ?
							this.lineTypeImage1 :
							(this.lineType == 2) ?
								this.lineTypeImage2 :
								(this.lineType == 3) ?
									this.lineTypeImage4 :
									this.lineTypeImage3
						);
				}
				// After the change, vc22_w.c and document.de run, and the current vc22_q, if that
				// is what vc22_w.a().f() returns, gets b() called.
				vc22_w.c();
				document.de();
				if (V.Forms.vc22_w.a().f() is V.Forms.vc22_q)
				{
					(V.Forms.vc22_w.a().f() as V.Forms.vc22_q).b();
				}
			}
			catch (Exception exception)
			{
				Console.Error.WriteLine(exception);
			}
		}
		/// <summary>
		/// A grid value change triggers the same two follow-up calls as the type button.
		/// </summary>
		protected override void a(object target, V.Forms.vc22_i grid)
		{
			vc22_w.c();
			document.de();
		}
		[Browsable(false)]
		[XmlAttribute("id")]
		public int XMLid
		{
			get
			{
				return this.lineId;
			}
			set
			{
				// Allocates a new store line from the serialized id with all coordinates zero. The
				// other XML setters act on lineId, which is -1 until this runs. Each assignment
				// allocates again.
				lineId = vc22_n.linem_AddLine(value, 0,0,0,0);
			}
		}
		
		[XmlAttribute("ltype")]
		[Browsable(false)]
		public int XMLltype
		{
			get
			{
				int type;
				vc22_n.linem_GetType(this.lineId, out type);
				return type;
			}

			set
			{
				// Writes the type directly, with no undo unit and no hooks, unlike lineType.
				vc22_n.linem_SetType(this.lineId, value);
			}
		}

		[Browsable(false)]
		[XmlAttribute("x0")]
		public double XMLx0
		{
			
			get
			{
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,1,out x,out y);
				// XML coordinates are raw store values without the document offset, and their
				// setters skip undo and hooks.
				return x;
			}
			set
			{
				double x;
				double y;
				vc22_n.linem_GetHandlePosition(lineId,1,out x,out y);
				vc22_n.linem_SetHandlePosition(lineId,1,value,y,0);			
			}
		}
		
		[XmlAttribute("y0")]
		[Browsable(false)]
		public double XMLy0
		{
			
			get
			{
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,1,out x,out y);
				return y;
			}
			set
			{
				double x;
				double y;
				vc22_n.linem_GetHandlePosition(lineId,1,out x,out y);
				vc22_n.linem_SetHandlePosition(lineId,1,x,value,0);			
			}
		}

		[Browsable(false)]
		[XmlAttribute("x1")]
		public double XMLx1
		{
			
			get
			{
				double x;
				double y;
				vc22_n.linem_GetHandlePosition(lineId,2,out x,out y);
				return x;
			}
			set
			{
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,2,out x,out y);
				vc22_n.linem_SetHandlePosition(lineId,2,value,y,0);			
			}
		}
		
		[XmlAttribute("y1")]
		[Browsable(false)]
		public double XMLy1
		{
			
			get
			{
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,2,out x,out y);
				return y;
			}
			set
			{
				double x;
				double y;
				vc22_n.linem_GetHandlePosition(lineId,2,out x,out y);
				vc22_n.linem_SetHandlePosition(lineId,2,x,value,0);			
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("x2")]
		public double XMLx2
		{
			
			get
			{
				double x;
				double y;
				// Handle 3 is also persisted as x2 and y2, although the grid exposes only handles
				// 1 and 2.
				vc22_n.linem_GetHandlePosition(lineId,3,out x,out y);
				return x;
			}
			set
			{
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,3,out x,out y);
				vc22_n.linem_SetHandlePosition(lineId,3,value,y,0);			
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("y2")]
		public double XMLy2
		{
			
			get
			{
				double y;
				double x;
				vc22_n.linem_GetHandlePosition(lineId,3,out x,out y);
				return y;
			}
			set
			{
				double x;
				double y;
				vc22_n.linem_GetHandlePosition(lineId,3,out x,out y);
				vc22_n.linem_SetHandlePosition(lineId,3,x,value,0);			
			}
		}
		
		[Browsable(false)]
		[XmlAttribute("text")]
		public string XMLtext
		{
			get
			{
				return text;
			}
			set
			{
				// Applies the same null and 250-character rules as text, but without undo or
				// hooks.
				vc22_n.linem_SetText(lineId, ((value == null) ? (string.Empty) :
					(value.Substring(0, Math.Min(value.Length, 250)))));
			}
		}
		
		
		#region Undo/Redo Units
		/// <summary>
		/// Undo unit for text that captures the text at construction. Each a() call swaps the
		/// stored text with the current one, so successive calls alternate undo and redo, and the
		/// flag is ignored.
		/// </summary>
		public class ic : V.Core.UndoRedo.vc22_b
		{
			private vc22_u line = null;
			private string previousText = string.Empty;

			public ic(vc22_u line)
			{
				this.line = line;
				this.previousText = this.line.text;
			}

			/// <summary>
			/// Drops the line reference, after which a() would throw a NullReferenceException.
			/// </summary>
			public void Dispose()
			{
				this.line = null;
			}

			[SpecialName]
			public string b()
			{
				// Localized label with key "settext" and default "set text"; the explicit
				// interface method returns it.
				return V.Lang.vc22_b.a().a("settext", "set text");
			}

			string V.Core.UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			public void a(bool flag)
			{
				string currentText = this.line.text;
				// Goes through the text setter, which records another unit if the global hold is
				// holding.
				this.line.text = this.previousText;
				this.previousText = currentText;
			}
			
		}

		/// <summary>
		/// Undo unit for lineType with the same swap behaviour as ic and the label "set params".
		/// </summary>
		public class ie : V.Core.UndoRedo.vc22_b
		{
			private vc22_u line = null;
			private int previousType = 0;

			public ie(vc22_u line)
			{
				// Stores the line and reads its current type in one expression.
				this.previousType = (this.line = line).lineType;
			}

			public void Dispose()
			{
				this.line = null;
			}

			[SpecialName]
			public string b()
			{
				return V.Lang.vc22_b.a().a("setparams", "set params");
			}
			
			string V.Core.UndoRedo.vc22_b.a()
			{
				return this.b();
			}

			public void a(bool flag)
			{
				int currentType = this.line.lineType;
				this.line.lineType = this.previousType;
				this.previousType = currentType;
			}
		}
		#endregion
	}



}
