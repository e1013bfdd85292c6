/*
 * Places an image symbol, a plane or a sign, in the document at a position and rotation, sized in
 * metres. Local coordinates are scaled by c_maxSize (100) into world units, so one metre is 100
 * units. Handle 0 moves the symbol, 1 to 4 resize at the corners, 5 to 8 resize at the edge
 * midpoints, and 9 to 12 rotate. Property setters and handle drags record Restore_Params,
 * Restore_Image or Restore_HandlePosition while Hold is holding, before they change anything. Each
 * Restore swaps stored and current values, so one object serves both undo and redo.
 */
#region using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using V.Core.UndoRedo;
using V.Lang;
using VMath = V.Core.Utils.VMath;

#endregion

namespace V.Core
{
	/// <summary> 
	/// Drawobject class for plane and signs
	/// </summary>
	#region DrawSymbol

	[TypeConverter(typeof(Utils.ComponentModel.DefaultTypeConverter))]
	public class DrawSymbol : DrawObject
	{
		#region constant 
		
		/// <summary>
		/// Bounds for length, width and height in metres; c_maxSize also converts metres to world
		/// units.
		/// </summary>
		public const double c_minSize = 0.01;
		public const double c_maxSize = 100;
		
		#endregion
		#region inner (Restore) class
		
		/// <summary>
		/// Snapshot of type, size and orientation taken at construction, before a change.
		/// </summary>
		public class Restore_Params : UndoRedo.IRestore, IDisposable
		{

			DrawSymbol m_drawObject;
			double m_orientation;
			double m_length = 1.0;
			double m_width = 1.0;
			double m_height = c_minSize;
			DrawSymbol.SymbolType m_symbolType = SymbolType.Plane;

			public Restore_Params(DrawSymbol drawObject)
			{
				m_drawObject = drawObject;
				m_length = drawObject.length;
				m_width = drawObject.width;
				m_height = drawObject.height;
				m_orientation = drawObject.orientation;
				m_symbolType = drawObject.symbolType;
			}
			
            public void Dispose()
			{
				m_drawObject = null;
			}

			public string description { get { return Language.languageGlobal.GetExpresion("setparams", "set params"); } }

			/// <summary>
			/// Each value is swapped with the current one, so a second call reverts the first.
			/// Height is restored after symbolType, so a height reset by the type setter is
			/// replaced by the saved value.
			/// </summary>
			public void Restore(bool bUndo)
			{
				SymbolType st = m_drawObject.symbolType;
				m_drawObject.symbolType = m_symbolType;
				m_symbolType = st;

				double l = m_drawObject.length;
				m_drawObject.length = m_length;
				m_length = l;

				double w = m_drawObject.width;
				m_drawObject.width = m_width;
				m_width = w;

				double h = m_drawObject.height;
				m_drawObject.height = m_height;
				m_height = h;

				double o = m_drawObject.orientation;
				m_drawObject.orientation = m_orientation;
				m_orientation = o;
			}
		}

		/// <summary>
		/// Snapshot of the image path. The fileName setter puts it after Restore_Params, so size
		/// and path come back together.
		/// </summary>
		public class Restore_Image : UndoRedo.IRestore, IDisposable
		{
			DrawSymbol m_drawObject;
			string m_path;

			public Restore_Image(DrawSymbol drawObject)
			{
				m_drawObject = drawObject;
				m_path = m_drawObject.fileName;
			}

            public void Dispose()
			{
				m_drawObject = null;
			}

			public string description { get { return Language.languageGlobal.GetExpresion("setparams", "set params"); } }

			/// <summary>
			/// Goes through the fileName setter, which reloads the bitmap; during undo or redo that
			/// setter leaves the restored size alone.
			/// </summary>
			public void Restore(bool bUndo)
			{
				string path = m_drawObject.fileName;
				m_drawObject.fileName = m_path;
				m_path = path;
			}
		}
		
        public enum SymbolType : int { Plane = 1, Sign = 2};
		
		#endregion
		#region data

		protected double m_orientation; // orientation (radians)
		/// <summary>
		/// Centre of the symbol in world units.
		/// </summary>
		protected vector2 m_pos = vector2.empty; // position (vector)
		/// <summary>
		/// Sizes are in metres (local units); ToWorld multiplies by 100.
		/// </summary>
		protected double m_length = 1.0; // length of the symbol in {m}
		protected double m_width = 1.0; // width of the symbol in {m}
		protected double m_height = c_minSize; // height of the symbol in {m}
		protected SymbolType m_symbolType = SymbolType.Plane;
		protected string m_fileName; // path to image file
		/// <summary>
		/// Null when no file is set or loading failed; Draw then shows a crossed rectangle.
		/// </summary>
		protected Bitmap m_img; // symbol image

		#endregion
		#region constructor/destructor

		public DrawSymbol()
		{}

		/// <summary>
		/// The size comes from the bitmap at one pixel per world unit: a 250x120 pixel image gives
		/// length 2.5 and width 1.2. A file name containing "sign" in any case makes a Sign with
		/// height 3.0; any other makes a Plane.
		/// </summary>
		public DrawSymbol(Document document, double x, double y, string fileName)
			: base(document)
		{
			Invalidate();
			m_pos.x = x; // world vector
			m_pos.y = y;
			try
			{
				// m_fileName is assigned before loading, so it keeps the path even if loading
				// throws.
				m_img = (Bitmap)Bitmap.FromFile(m_fileName = fileName);  
				m_length = m_img.Width / c_maxSize;
				m_width = m_img.Height / c_maxSize;
				bool isSign = (m_fileName.ToLower().IndexOf("sign") > -1);
				m_symbolType = isSign ? SymbolType.Sign: SymbolType.Plane;
				m_height = isSign ? 3.0 : c_minSize;
            }
			catch (Exception)
			{
				// On failure the default 1 x 1 m plane size stays.
				m_img = null;
			}
			Invalidate();
		}
		
		#endregion
		#region property
		
		//
		// DrawObject overrides
		//
		
		[Browsable(false), XmlIgnore()] 
		public override uint priority { get { return 4; } }

		[XmlIgnore(), Browsable(false)] 
		public vector2 [] imageFrame
		{
			get
			{
				// Corners in the order (-,-), (+,-), (+,+), (-,+) of half length and width.
				// Handles 1 to 4 and the hit tests use the same order.
				return (new vector2[4] {
							ToWorld( new vector2(-m_length/2.0, -m_width/2.0)), 
							ToWorld(new vector2(m_length/2.0, -m_width/2.0)), 
							ToWorld(new vector2(m_length/2.0, m_width/2.0)), 
							ToWorld(new vector2(-m_length/2.0, m_width/2.0)) 
						});
			}
		}

		[XmlIgnore()]
		[Browsable(false)]
		public override RectangleF frame
		{
			get
			{
				// Axis-aligned bounds of the rotated corners.
				return vector2.boundary(imageFrame);
			}
			set
			{}
		}

		// priperties of drawobject

		[XmlIgnore()]
		[Browsable(false)]
		// path to some image file
		public string fileName
		{
			get
			{
				return m_fileName;
			}
			set
			{
				// Both restore records are taken before the path changes, so they hold the old
				// path and old size.
				if (m_fileName != value)
				{
				
					if (Hold.holdGlobal.holding == true)
					{ 
						Hold.holdGlobal.Put(new Restore_Params(this));
						Hold.holdGlobal.Put(new Restore_Image(this));
					}
					
					OnPreChangeFrame();
					Invalidate();

					if ((m_fileName = value) != null)
					{
						try
						{
							m_img = (Bitmap)Bitmap.FromFile(m_fileName);
							// The size is recalculated from the image only for a user change; undo
							// and redo keep the size restored by Restore_Params.
							if (Hold.holdGlobal.undoing == false && Hold.holdGlobal.redoing == false)
							{
								m_length = m_img.Width / c_maxSize;
								m_width = m_img.Height / c_maxSize;
								bool isSign = (m_fileName.ToLower().IndexOf("sign") > -1);
								m_symbolType = isSign ? SymbolType.Sign : SymbolType.Plane;
								m_height = isSign ? 3.0 : c_minSize;
							}
						}
						catch (Exception)
						{
							m_img = null;
						}
			        }
					else
					{
						m_img = null;
					}
					
					Invalidate();
					OnPostChangeFrame();
				}
			}
		} 
		
		[XmlIgnore()]
		[Browsable(true), MergableProperty(true), Category("Data"), Translate("length", "length [m]", "Data")]
		// length in [m] of the symbol
		public double length
		{
			get
			{
				return m_length;
			}
			set
			{
				// Clamped to [0.01, 100] before comparing; for example, 250 becomes 100. A value
				// that clamps to the current one records no undo step.
				double p = Math.Min(Math.Max(value, c_minSize), c_maxSize);
				if (m_length != p)
				{
					if (Hold.holdGlobal.holding == true) Hold.holdGlobal.Put(new Restore_Params(this));
					OnPreChangeFrame();
					Invalidate();
					m_length = p;
					Invalidate();
					OnPostChangeFrame();
				}
			}
		}
		
		[XmlIgnore()]
		[Browsable(true), MergableProperty(true), Category("Data"), Translate("width", "width [m]", "Data")]
		// width in [m] of the symbol
		public double width
		{
			get
			{
				return m_width;
			}
			set
			{
				double p = Math.Min(Math.Max(value, c_minSize), c_maxSize);
				if (m_width != p)
				{
					if (Hold.holdGlobal.holding == true) Hold.holdGlobal.Put(new Restore_Params(this));
					OnPreChangeFrame();
					Invalidate();
					m_width = p;
					Invalidate();
					OnPostChangeFrame();
				}
			}
		}

		[XmlIgnore()]
		[Browsable(true), MergableProperty(true), Category("Data"), Translate("height", "height [m]", "Data")]
		// height in [m] of the symbol
		public double height
		{
			get
			{
				return m_height;
			}
			set
			{
				double p = Math.Min(Math.Max(value, c_minSize), c_maxSize);
				if (m_height != p)
				{
					if (Hold.holdGlobal.holding == true) Hold.holdGlobal.Put(new Restore_Params(this));
					OnPreChangeFrame();
					Invalidate();
					m_height = p;
					Invalidate();
					OnPostChangeFrame();
				}
			}
		}
		
		// type of the symbol
		[XmlIgnore()]
		[Browsable(true), MergableProperty(true), Category("Misc"), Translate("type", "type", "Misc")]
		public SymbolType symbolType
		{
			get
			{
				return m_symbolType;
			}
			set
			{
				if (m_symbolType != value)
				{
					if (Hold.holdGlobal.holding == true) Hold.holdGlobal.Put(new Restore_Params(this));
					OnPreChangeFrame();
					Invalidate();
					m_symbolType = value;
					
					// A user change of type resets height to 3.0 for a sign or c_minSize for a
					// plane; undo and redo skip this.
					if (Hold.holdGlobal.undoing == false && Hold.holdGlobal.redoing == false)
						m_height = (m_symbolType == SymbolType.Sign) ? 3.0 : c_minSize;
					
					Invalidate();
					OnPostChangeFrame();
				}
			}
		}
		
		[XmlIgnore()]
		[Browsable(true), MergableProperty(true), Category("Data"), Translate("orientation", "orientation [deg]", "Data")]
		// orientation in degree
		public override double orientation
		{
			get
			{
				// Stored in radians with the opposite sign of the shown degrees.
				return -VMath.ToDeg(m_orientation);
			}
			set
			{
				// The new angle is compared after normalization, so an input equal to the current
				// one after normalization is ignored.
				double a = VMath.PhiToNegPI0PI(-VMath.ToRad(value));
				if (m_orientation != a)
				{
					if (Hold.holdGlobal.holding == true) Hold.holdGlobal.Put(new Restore_Params(this));
					OnPreChangeFrame();
					Invalidate();
					m_orientation = a;
					Invalidate();
					OnPostChangeFrame();
				}
			}
		}
		
		#endregion
		#region method

		// convert to world vector - with given symbol
		public vector2 ToWorld(vector2 v)
		{
			// Scales metres to world units first, then rotates by m_orientation and shifts by
			// m_pos.
			return (v * c_maxSize).transform(m_orientation, m_pos);
		}

		// convert to local vector with given symbol
		public vector2 ToLocal(vector2 v)
		{
			// Undoes ToWorld's steps in reverse order: shift back, rotate back, scale down.
			return (v - m_pos).transform(-m_orientation) / c_maxSize;
		}
	
		//
		// DrawObject overrides
		//
		
		public override Cursor GetHandleCursor(int handle)
		{
			switch (handle)
			{
				case 0:					return Cursors.NoMove2D;
				// Handles 9 to 12 sit on the same corners as 1 to 4 but rotate instead of resize.
				case 9: case 10:case 11:case 12:	return cursorRotate;
			}
			return Cursors.SizeAll;
		}

		public override PointF GetHandlePosition(int handle)
		{
			switch (handle)
			{
				case 1:	return ToWorld(new vector2(-m_length / 2.0, -m_width / 2.0)).toPointF();
				case 2:	return ToWorld(new vector2(m_length / 2.0, -m_width / 2.0)).toPointF();
				case 3:	return ToWorld(new vector2(m_length / 2.0, m_width / 2.0)).toPointF();
				case 4:	return ToWorld(new vector2(-m_length / 2.0, m_width / 2.0)).toPointF();
				case 5:	return ToWorld(new vector2(0.0, -m_width / 2.0)).toPointF();
				case 6:	return ToWorld(new vector2(0.0, m_width / 2.0)).toPointF();
				case 7:	return ToWorld(new vector2(-m_length / 2.0, 0.0)).toPointF();
				case 8:	return ToWorld(new vector2(m_length / 2.0, 0.0)).toPointF();
				case 9:	return ToWorld(new vector2(-m_length / 2.0, -m_width / 2.0)).toPointF();
				case 10:return ToWorld(new vector2(m_length / 2.0, -m_width / 2.0)).toPointF();
				case 11:return ToWorld(new vector2(m_length / 2.0, m_width / 2.0)).toPointF();
				case 12:return ToWorld(new vector2(-m_length / 2.0, m_width / 2.0)).toPointF();
			}
			return m_pos.toPointF();
		}

		public override void SetHandlePosition(int handle, PointF pt)
		{
			// Handles 0 to 12 are accepted; a drop on the current handle position records and
			// changes nothing.
			if (0 <= handle && handle <= 12 &&  GetHandlePosition(handle).Equals(pt) == false)
			{
				if (Hold.holdGlobal.holding == true) Hold.holdGlobal.Put(new Restore_HandlePosition(this, handle));
				OnPreChangeFrame();
				Invalidate();

				vector2 v = new vector2(pt);

				switch (handle)
				{
					// Resizing is symmetric about the centre: a pointer at local (1.5, -0.4) gives
					// length 3.0 and width 0.8, each clamped to [0.01, 100].
					case 1: case 2: case 3: case 4:
						v = ToLocal(v);
						m_length = Math.Min(Math.Max(Math.Abs(v.x) * 2.0, c_minSize), c_maxSize);
						m_width = Math.Min(Math.Max(Math.Abs(v.y) * 2.0, c_minSize), c_maxSize);
						break;
					case 5: case 6:
						v = ToLocal(v);
						m_width = Math.Min(Math.Max(Math.Abs(v.y) * 2.0, c_minSize), c_maxSize);
						break;
					case 7: case 8:
						v = ToLocal(v);
						m_length = Math.Min(Math.Max(Math.Abs(v.x) * 2.0, c_minSize), c_maxSize);
						break;
					// The new orientation is the pointer's angle around the centre minus the
					// corner's own local angle, so the dragged corner lines up with the pointer.
					case 9:		m_orientation = VMath.PhiToNegPI0PI((v - m_pos).phi - new vector2(-m_length / 2.0, -m_width / 2.0).phi);
						break;
					case 10:	m_orientation = VMath.PhiToNegPI0PI((v - m_pos).phi - new vector2(m_length / 2.0, -m_width / 2.0).phi);
						break;
					case 11:	m_orientation = VMath.PhiToNegPI0PI((v - m_pos).phi - new vector2(m_length / 2.0, m_width / 2.0).phi);
						break;
					case 12:	m_orientation = VMath.PhiToNegPI0PI((v - m_pos).phi - new vector2(-m_length / 2.0, m_width / 2.0).phi);
						break;
					// Moves the centre onto the pointer.
					default:	m_pos += v - m_pos;
						break;
				}

				Invalidate();
				OnPostChangeFrame();
			}
		}

		public override bool IsHandleAbsolute(int handle)
		{
			// Only the resize handles, 1 to 8, return true; move and rotate handles do not.
			return (0 < handle && handle < 9);
		}

		public override void Draw(IRenderer renderer, DrawingStyle drawingStyle)
		{
			if (Cull(renderer)) return;
			// Unlike the selection outline, the image or crossed rectangle is drawn in both passes
			// whether or not the symbol is selected.
			if ((drawingStyle & (DrawingStyle.ActiveObject | DrawingStyle.InactiveObject)) != 0)
			{
				vector2[] i = imageFrame;
				PointF[] fimg = vector2.toPointF(i);
				if (m_img == null)
				{//rectangle
					renderer.DrawPolygon(Theme.themeGlobal.foregroundPen, fimg);
					// The two diagonals mark the frame as empty when no image is loaded.
					renderer.DrawLine(Theme.themeGlobal.foregroundPen, fimg[0].X, fimg[0].Y, fimg[2].X, fimg[2].Y);
					renderer.DrawLine(Theme.themeGlobal.foregroundPen, fimg[1].X, fimg[1].Y, fimg[3].X, fimg[3].Y);
				}
				else
				{
					renderer.DrawImage(m_img, fimg, null);
				}

			}

			if (selected == true && (drawingStyle & DrawingStyle.Selection) != 0)
			{
				renderer.DrawPolygon(Theme.themeGlobal.selectionPen, vector2.toPointF(imageFrame));
			}
			base.Draw(renderer, (drawingStyle & DrawingStyle.Handle));
		}

		public override bool Intersect(RectangleF rc)
		{
			vector2[] fig = { 
							new vector2(rc.Left, rc.Top),
							new vector2(rc.Right, rc.Top), 
							new vector2(rc.Right, rc.Bottom),
							new vector2(rc.Left, rc.Bottom)
							 };
			return (vector2.testIntersect(fig, imageFrame) == true);
		}

		public override int Hit(PointF pt)
		{
			int handle = base.Hit(pt);
			vector2 v = new vector2(pt);
			
			if (handle > 0) return handle;
			// When the base reports the body (0) and the pointer is farther from the centre than
			// half the smaller side, the body hit becomes a rotate handle. Dividing by 0.02 turns
			// metres into half that side in world units: length 2 and width 1 give a threshold of
			// 50.
			if (handle > -1 && (v - m_pos).r > Math.Min(m_length, m_width) / 0.02)
			{
				// Picks the rotate handle whose corner is nearest the pointer in local units; each
				// later corner wins only if strictly nearer.
				v = ToLocal(v);
				handle = 9;
				double r = (v - new vector2(-m_length / 2.0, -m_width / 2.0)).r;
				double r2 = 0.0;

				if (r > (r2 = (v - new vector2(m_length / 2.0, -m_width / 2.0)).r)) { handle = 10; r = r2; }
				if (r > (r2 = (v - new vector2(m_length / 2.0, m_width / 2.0)).r)) { handle = 11; r = r2; }
				if (r > (r2 = (v - new vector2(-m_length / 2.0, m_width / 2.0)).r)) handle = 12;
			}
			return handle;
		}

		// ContextMenu
		public override bool HasTrackBarMenu() { return true; }

		protected override Object InitTrackBarMenu(V.Forms.TrackBarListForm trackBarMenu, PointF pt)
		{
			try
			{
				// Trackbars are bound by property name, so they change length and width through
				// the setters, with clamping and notifications.
				trackBarMenu.AddTrackBar(this, "length", c_minSize, c_maxSize, 0.1, Language.languageGlobal.GetExpresion("length", "length"), Language.languageGlobal.GetExpresion("metre", "m"));
				trackBarMenu.AddTrackBar(this, "width", c_minSize, c_maxSize, 0.1, Language.languageGlobal.GetExpresion("width", "width"), Language.languageGlobal.GetExpresion("metre", "m"));

				// One snapshot is taken when the menu opens, capturing the values before any
				// trackbar change.
				if (Hold.holdGlobal.holding == true) Hold.holdGlobal.Put(new Restore_Params(this));
			}
			catch (Exception exc)
			{
				// A failure is only written to standard error; the menu parameter is still
				// returned.
				Console.Error.WriteLine(exc);
			}
			return trackBarMenu.param;
		}

		protected override void _TrackBarMenu_PostChange(Object sender, V.Forms.TrackBar trackbar)
		{
			// Refreshes the document view if one is attached, then reports a selection change so
			// the displayed values update.
			if (document.documentControl != null) document.documentControl.Update();
			document.OnPostChangeSelection();
		}

		#endregion
		#region XML

		// XML serialization.
		[XmlAttribute("x"), Browsable(false)]
		public double XMLx { get { return m_pos.x / c_maxSize; } set { m_pos.x = value * c_maxSize; } }

		[XmlAttribute("y"), Browsable(false)]
		public double XMLy { get { return -m_pos.y / c_maxSize; } set { m_pos.y = -value * c_maxSize; } }
		
		[XmlAttribute("length"), Browsable(false)]
		public double XMLlength { get { return m_length; } set { m_length = value; } }

		[XmlAttribute("width"), Browsable(false)]
		public double XMLwidth { get { return m_width; } set { m_width = value; } }

		[XmlAttribute("height"), Browsable(false)]
		public double XMLheight { get { return m_height; } set { m_height = value; } }
		
		[XmlAttribute("orientation"), Browsable(false)]
		public double XMLorientation { get { return -VMath.ToDeg(m_orientation); } set { m_orientation = -VMath.ToRad(value); } }

		[XmlAttribute("symbolType"), Browsable(false)]
		public int XMLsymbolType { get { return (int)m_symbolType; } set { m_symbolType = (SymbolType)value; } }

		[XmlAttribute("image"), Browsable(false)]
		public string XMLimage { get { return DrawBitmap.BuildPath(m_fileName, true); } set { try { if (value != null) m_img = (Bitmap)Bitmap.FromFile(m_fileName = DrawBitmap.BuildPath(value, false)); } catch (Exception) { m_img = null; } } }

		#endregion
	}

	#endregion
}
