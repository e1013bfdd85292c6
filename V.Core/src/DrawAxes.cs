/*
 * Draws editable coordinate axes with ticks and numeric labels. m_a is the origin. m_b sets the
 * direction of the x axis and the length of its positive part. m_xn, m_yp and m_yn hold the
 * lengths of the negative x, positive y and negative y parts. Handles 0 to 4 move the whole
 * object, the m_b end, or one of the three other axis ends; each edit records undo state and
 * invalidates the old and new areas. Values are kept in drawing units and written to XML divided
 * by 100, with y negated.
 */
#region using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

using V.Core;
using V.Core.UndoRedo;

#endregion

namespace V.Core
{
	/// <summary> 
	/// Drawobject class for axes
	/// </summary>
	#region DrawAxes

	[TypeConverter(typeof(Utils.ComponentModel.DefaultTypeConverter))]
	public class DrawAxes : DrawObject
	{
		#region constant
		
		/// <summary>
		/// Scales tick half-lengths. Major ticks every 100 units reach 100 * 0.3 = 30 units to each
		/// side of the axis; minor ticks every 10 units reach 30 * 0.3 = 9.
		/// </summary>
		public const double c_tickSize = 0.3;
		
		#endregion
		#region data
		
		/// <summary>
		/// Origin of the axes; every other drawn point is derived from it.
		/// </summary>
		protected vector2 m_a = vector2.empty;
		/// <summary>
		/// End of the positive x part. Its distance from m_a is that part's length, and m_a - m_b
		/// gives the direction d that the other parts are built on.
		/// </summary>
		protected vector2 m_b = vector2.empty;
		/// <summary>
		/// Lengths of the negative x, positive y and negative y parts in drawing units; one
		/// labelled unit is 100 drawing units.
		/// </summary>
		protected double m_xn = 100.0;
		protected double m_yp = 100.0;
		protected double m_yn = 100.0;
		
		#endregion
		#region constructor/destructor
	
		public DrawAxes()
		{}

		/// <summary>
		/// Puts the origin and m_b on the same point, so the positive x part has zero length until
		/// handle 1 moves m_b away. The area is invalidated before and after the points change.
		/// </summary>
		public DrawAxes(Document document, double x, double y)
			: base(document)
		{
			Invalidate();
			m_a.x = m_b.x = x;
			m_a.y = m_b.y = y;
			Invalidate();
		}
		
		#endregion
		#region property
		
		//
		// DrawObject overrides
		//
		
		[Browsable(false), XmlIgnore()]
		public override uint priority { get { return 3; } }
		
		[XmlIgnore(), Browsable(false)]
		public override RectangleF frame
		{
			get
			{
				// Collects the origin, m_b and the three other axis ends, the same points
				// GetHandlePosition returns, to bound the drawing.
				vector2 [] points = { m_a, m_b, (m_a - m_b).normalize() * m_xn + m_a, (m_a - m_b).normalize().normal *m_yp + m_a, (m_b - m_a).normalize().normal * m_yn + m_a };
				// Measures a number string built from the longest axis part, so the margin below
				// grows with the width and height of label text.
				SizeF s = GetTextSize((System.Math.Max(System.Math.Max(System.Math.Max((m_a - m_b).r, m_xn), m_yp), m_yn) / 10.0).ToString("f0"), null);
				 
				// The 60-unit inflation goes beyond the 30-unit reach of major ticks to each side;
				// the text size is added for labels.
				return RectangleF.Inflate(vector2.boundary( points, 0, 5) , 60.000004f + s.Width, 60.000004f + s.Height);
			}
			set
			{}
		}
		
		[Browsable(false), XmlIgnore()]
		public override int numHandles{ get { return 4; } }
		
		#endregion
		#region method
		
		//
		// DrawObject overrides
		//
		
		public override Cursor GetHandleCursor(int handle)
		{
			// Handle 0 is the origin and gets its own cursor; handles 1 to 4 are axis ends.
			switch (handle)
			{
				case 0:	return Cursors.NoMove2D;
			}
			return Cursors.SizeAll;
		}

		public override PointF GetHandlePosition(int handle)
		{
			// Handle 1 is m_b, 2 is the negative x end, 3 the positive y end, 4 the negative y
			// end; any other number falls back to the origin.
			switch (handle)
			{
				case 1:
					return (m_b).toPointF();
				case 2:
					return ((m_a - m_b).normalize() * m_xn + m_a).toPointF();
				case 3:
					return ((m_a - m_b).normalize().normal * m_yp + m_a).toPointF();
				case 4:
					return ((m_b - m_a).normalize().normal * m_yn + m_a).toPointF();
			}
			return (m_a).toPointF();
		}

		public override void SetHandlePosition(int handle, PointF pt)
		{
			// Only handles 0 to 4 are accepted, and a drop on the handle's current position
			// changes nothing and records no undo step.
			if (0 <= handle && handle <= 4 && GetHandlePosition(handle).Equals(pt) == false)
			{
				// The undo record is stored before any field changes, so it captures the old
				// handle state.
				if (Hold.holdGlobal.holding == true) Hold.holdGlobal.Put(new Restore_HandlePosition(this, handle));
				OnPreChangeFrame();
				Invalidate();
				
				vector2 c = new vector2(pt);
				vector2 q = vector2.empty;
				double alfa = 0.0;

				switch ( handle)
				{
					case 1:
						m_b.x = pt.X;
						m_b.y = pt.Y;
						break;
					case 2:
						// Skips the drop when it lands on the origin, because the direction from
						// m_a to the pointer would be undefined.
						if ((m_a - c).r2 > 0.0)
						{
							// Turns m_b to the side of the origin opposite the pointer while
							// keeping its distance, so the x axis swings to follow the dragged
							// negative end.
							m_b = (m_a - c).normalize() *(m_b - m_a).r + m_a;
							// The new negative x length is the distance from the pointer to the
							// line through m_a along the normal of the new x direction.
							m_xn = Math.Abs(vector2.distancePointAxis(c, m_a, (m_a - m_b).normal + m_a, out q, out alfa));
						}
						break;
					case 3:
						if ((m_a - c).r2 > 0.0)
						{
							// Rotates the axes from the direction toward the pointer, keeping the
							// positive x length.
							m_b = (c - m_a).normalize().normal * (m_b - m_a).r + m_a;
							// The positive y length is the pointer's distance from the x axis line
							// through m_a and the new m_b.
							m_yp = Math.Abs(vector2.distancePointAxis(c, m_a, m_b, out q, out alfa));
						}
						break;
					case 4:
						if ((m_a - c).r2 > 0.0)
						{
							// Same rotation as for handle 3, built from the opposite direction so
							// that the negative y end follows the pointer.
							m_b = (m_a - c).normalize().normal * (m_b - m_a).r + m_a;
							m_yn = Math.Abs(vector2.distancePointAxis(c, m_a, m_b, out q, out alfa));
						}
						break;
					default:
						// Handle 0 and any other accepted handle move m_a and m_b by the same
						// offset, which moves the whole object; the lengths stay the same.
						vector2 c1 = new vector2(pt) - m_a;
						m_a += c1;
						m_b += c1;
						break;
				}

				Invalidate();
				OnPostChangeFrame();
			}
		}

		public override void Draw(IRenderer renderer, DrawingStyle drawingStyle)
		{
			if (Cull(renderer)) return;
			
			// An unselected object is drawn in the active or inactive pass, a selected one only in
			// the selection pass, with selection colours.
			if (((drawingStyle & (DrawingStyle.ActiveObject | DrawingStyle.InactiveObject)) != 0 && selected == false) || ((drawingStyle & DrawingStyle.Selection)!= 0 && selected == true))
			{
				Pen pen = (selected == true) ? Theme.themeGlobal.selectionPen : Theme.themeGlobal.foregroundPen;
				Brush brush = (selected == true) ? Theme.themeGlobal.selectionBrush : Theme.themeGlobal.fontBrush;

				vector2 d = (m_a - m_b).normalize();                         // direction
				vector2 d0 = (m_a - m_b).normalize().normal;                 // direction normal to d
				vector2 p = m_b;                                              // pointer
				vector2 y = d * m_xn + m_a;
				vector2 q = d0 * m_yp + m_a;
				vector2 i = -d0 * m_yn + m_a;

				// Lengths, directions and tick directions are kept in parallel arrays: index 0 is
				// positive x, 1 negative x, 2 positive y, 3 negative y.
				double[] axes = { (m_a - m_b).r, m_xn, m_yp, m_yn };			// lenght of axes.
				vector2[] dir = { -d, d, d0, -d0 };							// direction of axes.
				vector2[] dir1 = { d0, d0, d, d };								// other direction of axes to tick

				for (int j = 0; j < 4; j++)
				{
					double k = 0.0;
					// Steps of 10 units from the origin. Because k starts at 0 and adds 10.0 each
					// time, (int)k is exact.
					for (; k < axes[j]; k += 10.0)
					{
						// Each tick spans both sides of its axis: when k is a multiple of 100,
						// half-length is 100 * 0.3 = 30, otherwise 30 * 0.3 = 9.
						vector2 r1 = dir[j] * k + m_a + dir1[j] * (((int)k % 100) == 0 ? 100.0 : 30.0) * c_tickSize; // tick 1
						vector2 r2 = dir[j] * k + m_a - dir1[j] * (((int)k % 100) == 0 ? 100.0 : 30.0) * c_tickSize; // tick 2
						renderer.DrawLine(pen, (float)r1.x, (float)r1.y, (float)r2.x, (float)r2.y);
						// Every 500 units a label is drawn, divided by 100 and negated on the odd
						// (negative) parts; for example, k = 500 reads "5" or "-5".
						if ( k > 0.0 && ((int)k % 500) == 0)
							renderer.DrawString(((((j % 2) == 0) ? k : -k) / 100.0).ToString("f0"), Theme.themeGlobal.font, brush, new RectangleF((float)r1.x - ((j < 2) ? 0.0f : Theme.themeGlobal.font.GetHeight()), (float)r1.y  - ((j >1) ? 0.0f : Theme.themeGlobal.font.GetHeight()) , 0.0f, 0.0f), null);
					}
				}
 
				// The axis lines themselves: x from m_b through the origin to the negative x end,
				// y from the positive y end to the negative y end.
				renderer.DrawLine(pen, (float)p.x, (float)p.y, (float)y.x, (float)y.y);
				renderer.DrawLine(pen, (float)q.x, (float)q.y, (float)i.x, (float)i.y);
			}
			// Handles are drawn by the base class in every case, with the style reduced to its
			// Handle bit.
			base.Draw(renderer, (drawingStyle & DrawingStyle.Handle));
		}

		public override bool Intersect(RectangleF rc)
		{
			RectangleF frame = this.frame;

			// The frame check rejects far-away rectangles before the segment tests.
			if (frame.IntersectsWith(rc) == false) return false;

			// Only the two axis lines are hit-tested against the rectangle's corner polygon, not
			// ticks or labels.
			vector2[] fig1 = { (m_a - m_b).normalize() * m_xn + m_a, m_b };
			vector2[] fig2 = { (m_b - m_a).normalize().normal * m_yn + m_a, (m_a - m_b).normalize().normal * m_yp + m_a };
			 
			vector2 [] fig3 = { new vector2(rc.Left, rc.Top), new vector2(rc.Right, rc.Top), new vector2(rc.Right, rc.Bottom), new vector2(rc.Left, rc.Bottom) };

			return vector2.testIntersect(fig1, fig3) || vector2.testIntersect(fig2, fig3);
		}

		#endregion
		#region XML
		
		// XML serialization.
		[XmlAttribute("x0"), Browsable(false)]
		public double XMLx0 { get { return m_a.x / 100; } set { m_a.x = value * 100; } }

		/// <summary>
		/// Y is negated on the way out and back; for example, m_a.y = -250 is written as 2.5.
		/// </summary>
		[XmlAttribute("y0"), Browsable(false)]
		public double XMLy0 { get { return -m_a.y / 100; } set { m_a.y = -value * 100; } }

		[XmlAttribute("x1"), Browsable(false)]
		public double XMLx1 { get { return m_b.x / 100; } set { m_b.x = value * 100; } }

		[XmlAttribute("y1"), Browsable(false)]
		public double XMLy1 { get { return -m_b.y / 100; } set { m_b.y = -value * 100; } }
		
		[XmlAttribute("xn"), Browsable(false)]
		public double XMLxn { get { return m_xn  / 100; } set { m_xn = value * 100; } }
		
		[XmlAttribute("yp"), Browsable(false)]
		public double XMLyp { get { return m_yp  / 100; } set { m_yp = value * 100; } }

		[XmlAttribute("yn"), Browsable(false)]
		public double XMLyn { get { return m_yn  / 100; } set { m_yn = value * 100; } }
		
		#endregion
	}

	#endregion
}
