/*
 * Models an editable road as a chain of control points joined by straight segments and circular
 * arcs, each arc tangent to the segment before it, and builds from them a centre polyline and a
 * closed border polygon offset by the left and right lane widths. Point positions are stored
 * relative to the previous point's end tangent (localPos) and expanded to world positions by
 * LocalToWorld, so moving one point carries everything after it along; WorldToLocal goes the other
 * way after a drag. Most edits follow one order: record undo state through the global hold (after
 * asking the document's road manager to hold its cross points), signal the frame change,
 * invalidate, clear the split cross, change the points, run LocalToWorld and UpdateGeometry, and
 * invalidate again. UpdateGeometry also asks the document's road manager to rebuild, and handle
 * indices above the road's own range are forwarded to that manager. The nested Restore classes
 * replay split, weld and lane width changes for undo and redo.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Collections;

namespace V.Core
{
	#region class DrawRoad

	// DrawRoad

	[TypeConverter(typeof(Utils.ComponentModel.DefaultTypeConverter))]
	public class DrawRoad : DrawObject
	{
		#region class RoadPoint

		// RoadPoint

		public class RoadPoint
		{
			#region members

			/// <summary>
			/// Written only by BuildPath when it runs with offset 0: the count of centre-path
			/// vertices emitted up to the end of this point's segment. GetHandleFromSegment and
			/// GetDistance compare centre-path segment indices against it to find which road
			/// segment they fall in.
			/// </summary>
			[XmlIgnore()] public int segmentCount = 0; // temp for UpdateGeometry
			/// <summary>
			/// Absolute position, recomputed from the chain of local offsets by LocalToWorld; not
			/// serialized.
			/// </summary>
			[XmlIgnore()] public vector2 worldPos = vector2.empty;
			/// <summary>
			/// For the first point this is its absolute position; for the second it is a plain
			/// offset from the first; for later points it is the offset in a frame rotated by the
			/// end tangent of the previous segment, so the shape after a point survives when that
			/// point moves.
			/// </summary>
			[XmlIgnore()] public vector2 localPos = vector2.empty;

			#endregion

			#region initialization

			public RoadPoint(){}
			/// <summary>
			/// Sets both positions to the same value, which is only a correct local position for
			/// the first point; Split and Unweld run WorldToLocal afterwards to derive the real
			/// local offset.
			/// </summary>
			public RoadPoint(double x, double y)
			{
				worldPos.x = localPos.x = x;
				worldPos.y = localPos.y = y;
			}
			public RoadPoint(PointF pt)
			{
				worldPos.x = localPos.x = (double)pt.X;
				worldPos.y = localPos.y = (double)pt.Y;
			}

			#endregion

			#region public methods

			public PointF ToPointF()
			{
				return worldPos.toPointF();
			}

			#endregion

			#region data xml

			[System.ComponentModel.Browsable( false )]
			[XmlAttribute("x")]
			public double XMLx
			{
				// XML stores the local position divided by 100, so a local x of 250 is written as
				// 2.5.
				get { return localPos.x / 100; }
				set { localPos.x = value * 100; }
			}
			[System.ComponentModel.Browsable( false )]
			[XmlAttribute("y")]
			public double XMLy
			{
				// The y axis is also negated on the way in and out: a local y of -100 is written
				// as 1, and reading 1 back gives -100.
				get { return -localPos.y / 100; }
				set { localPos.y = -value * 100; }
			}

			#endregion
		}

		#endregion

		#region class Restore_Params

		// Restore_Params

		public class Restore_Params : Core.UndoRedo.IRestore
		{
			#region members

			/// <summary>
			/// Lane widths captured when the entry is created, which is before the setter changes
			/// them.
			/// </summary>
			private DrawRoad m_drawObject = null;
			private double m_leftLane = 3;
			private double m_rightLane = 3;

			#endregion

			#region initialization

			public Restore_Params( DrawRoad drawObject )
			{
				m_drawObject = drawObject;
				m_leftLane = drawObject.leftLane;
				m_rightLane = drawObject.rightLane;
			}

			#endregion

			#region IDisposable implementation

			public void Dispose()
			{
				m_drawObject = null;
			}

			#endregion

			#region IRestore implementation

			public string description
			{
				get { return Lang.Language.languageGlobal.GetExpresion("setparams", "set params"); }
			}
			public void Restore( bool bUndo )
			{
				// Swaps stored and current widths instead of copying, so each call flips between
				// the two states and the same entry serves both undo and redo regardless of bUndo.
				// The assignments go through the public setters, which clamp and rebuild geometry.
				double tLeftLane = m_drawObject.leftLane;
				m_drawObject.leftLane = m_leftLane;
				m_leftLane = tLeftLane;
				double tRightLane = m_drawObject.rightLane;
				m_drawObject.rightLane = m_rightLane;
				m_rightLane = tRightLane;
			}

			#endregion
		}

		#endregion

		#region class Restore_Split

		// Restore_Split

		public class Restore_Split : Core.UndoRedo.IRestore
		{
			#region members
			private DrawRoad m_drawObject = null;
			private int m_handle = 1;
			private vector2 m_pt = vector2.empty;

			#endregion

			#region initialization

			public Restore_Split( DrawRoad drawObject, int handle, vector2 pt )
			{
				m_drawObject = drawObject;
				m_handle = handle;
				// Keeps its own copy of the split point.
				m_pt = new vector2(pt);
			}

			#endregion

			#region IDisposable implementation

			public void Dispose()
			{
				m_drawObject = null;
			}

			#endregion

			#region IRestore implementation

			public string description
			{
				get { return Lang.Language.languageGlobal.GetExpresion("setpos", "set position"); }
			}
			public void Restore( bool bUndo )
			{
				// Undo removes the pair of points Split inserted at this handle; redo inserts them
				// again at the same world point.
				if(bUndo) { m_drawObject.Unsplit( m_handle); }
				else { m_drawObject.Split(m_handle, m_pt); }
			}

			#endregion
		}

		#endregion

		#region class Restore_Weld

		// Restore_Weld

		public class Restore_Weld : Core.UndoRedo.IRestore
		{
			#region members

			private DrawRoad m_drawObject = null;
			private int m_handle = 1;
			private vector2 m_pt = vector2.empty;

			#endregion

			#region initialization

			public Restore_Weld( DrawRoad drawObject, int handle, vector2 pt )
			{
				m_drawObject = drawObject;
				m_handle = handle;
				// pt is the world position of the point that Weld removed, so undo can reinsert it
				// there.
				m_pt = new vector2(pt);
			}

			#endregion

			#region IDisposable implementation

			public void Dispose()
			{
				m_drawObject = null;
			}

			#endregion

			#region IRestore implementation

			public string description
			{
				get { return Lang.Language.languageGlobal.GetExpresion("setpos", "set position"); }
			}
			public void Restore( bool bUndo )
			{
				// Redo repeats the weld without the distance check, since the point may be farther
				// than the check allows.
				if(bUndo) { m_drawObject.Unweld( m_handle, m_pt ); }
				else { m_drawObject.Weld(m_handle, false); }
			}

			#endregion
		}

		#endregion

		#region public const data

		/// <summary>
		/// Two degrees in radians; BuildArc keeps subdividing an arc while neighbouring chords turn
		/// by more than this.
		/// </summary>
		public const double c_maxAngle = Math.PI / 180 * 2;
		public const double c_maxRadius = 20000;
		/// <summary>
		/// Upper clamp used by the lane width setters and by the lane track bars.
		/// </summary>
		public const double c_maxLaneWidth = 30;
		public const double c_minSegLength = 1;

		#endregion

		#region protected members

		/// <summary>
		/// RoadPoint list; the constructor leaves two entries, and only the first holds an absolute
		/// position.
		/// </summary>
		protected ArrayList m_points = new ArrayList();
		/// <summary>
		/// The setter clamps this to 0..c_maxLaneWidth; the geometry code multiplies it by 100
		/// before offsetting paths.
		/// </summary>
		protected double m_leftLane = 3; // left lane width [cm]
		protected double m_rightLane = 3; // right lane width [cm]

		/// <summary>
		/// Built by BuildPath(0), which also refreshes each point's segmentCount.
		/// </summary>
		protected vector2[] m_centerPath = null; // center curves
		/// <summary>
		/// Closed polygon: the left border in reverse, then the right border, then the first vertex
		/// again; Hit treats the first half as the left border and the second as the right.
		/// </summary>
		protected vector2[] m_boundPath = null; // boundary curves

		/// <summary>
		/// Nearest point on the centre path to the pointer, shown as the split handle; reset to
		/// null whenever the shape or selection changes because it depends on the old geometry.
		/// </summary>
		protected vector2 m_cross = null; // polyline position
		protected vector2 m_crossDir = null; // polyline direction
		/// <summary>
		/// Index into m_centerPath returned with m_cross; CrossSplit turns it back into a road
		/// segment.
		/// </summary>
		protected int m_crossSegment = 0; // segment from polyline position

		/// <summary>
		/// Road segment handle picked by InitTrackBarMenu, or -1 when the pointer found no centre
		/// path point; the length and radius properties act on this segment.
		/// </summary>
		protected int m_uiHandle = -1; // parameter menu active handle
		/// <summary>
		/// Used as the rotation centre by the orientation setter while the track bar menu is
		/// active.
		/// </summary>
		protected vector2 m_uiHitPoint = vector2.empty; // parameter menu active hit point

		#endregion

		#region initialization

		// std constructor for DrawRoad

		public DrawRoad()
		{
		}

		// constructor for DrawRoad
		// Parameters
		//		document	Parent document
		//		x, y		Origin

		public DrawRoad(Document document, double x, double y)
		{
			// A road cannot exist without a document because every edit talks to its road manager.
			if(document == null)
				throw new System.ArgumentNullException("document", "document argument in DrawRoad constructor is null");
			Init( document );

			this.document = document;

			// The creation is recorded before any points exist; the road manager's cross points
			// are held first, as in the other undoable edits.
			if (Core.UndoRedo.Hold.holdGlobal.holding)
			{
				document.drawRoadManager.HoldCrossPoints();				
				Core.UndoRedo.Hold.holdGlobal.Put( new Restore_New( this ) );
			}
			Invalidate();
			// The start point is absolute; the second point's local (100, 0) is a plain offset, so
			// the road begins 100 units long along +x.
			m_points.Add( new RoadPoint( x, y ) );
			m_points.Add( new RoadPoint( 100, 0 ) );
			// World positions must exist before UpdateGeometry, which reads worldPos to build both
			// paths.
			LocalToWorld();
			UpdateGeometry();
			Invalidate();
		}

		#endregion

		#region Destruction

		// Dispose DrawRoad

		public override void Dispose()
		{
			// Invalidation and the undo entry run while the document is still attached; clearing
			// it afterwards goes through the document setter, which makes the old document's road
			// manager rebuild.
			Invalidate();
			OnPreDisposed();

			if (Core.UndoRedo.Hold.holdGlobal.holding)
			{
				document.drawRoadManager.HoldCrossPoints();
				Core.UndoRedo.Hold.holdGlobal.Put( new Restore_Dispose( this ) );
			}

			document = null;

			OnPostDisposed();
		}

		#endregion

		#region public properties

		// priority

		[Browsable(false)]
		[XmlIgnore()]
		public override uint priority
		{
			get { return 7; }
		}

		// document property
		// DrawRoadManager needs update

		[Browsable(false)]
		[XmlIgnore()]
		public override Document document
		{
			get { return base.document; }
			set
			{
				// Setting the same document again is a no-op, so no manager rebuild happens.
				if (document == value) return; // ignore simple changes

				Document oldDocument = base.document;
				base.document = value;

				// Both the old and the new document's road managers rebuild, so the road
				// disappears from one network and joins the other.
				if (oldDocument != null) oldDocument.drawRoadManager.UpdateGeometry();
				if (value != null) value.drawRoadManager.UpdateGeometry();
			}
		}

		// frame

		[XmlIgnore()]
		[Browsable(false)]
		public override RectangleF frame
		{
			// Bounds of the border polygon; the setter is empty, so the frame cannot be assigned
			// directly and follows the geometry.
			get { return vector2.boundary( m_boundPath ); }
			set { }
		}

		// selected

		[Browsable(false)]
		[XmlIgnore()]
		public override bool selected
		{
			get { return base.selected; }
			set
			{
				if (selected == value) return; // ignore simple changes

				base.selected = value;
				// The split cross is dropped on any selection change, and the road manager is
				// invalidated so its view reflects the new selection.
				m_cross = null;
				if(document != null) document.drawRoadManager.Invalidate();
			}
		}

		// numHandles

		[Browsable(false)]
		[XmlIgnore()]
		public override int numHandles
		{
			// Draw and Hit use this as the highest handle index: 0 moves the whole road, 1..Count
			// are the points, Count+1 is the split cross, Count+2 and Count+3 are the left and
			// right borders, and when selected the indices from Count+4 up map to manager handles
			// 0 and up. Example: 3 points, selected, manager with 5 handles gives 12, so handles
			// 7..12 become manager 0..5.
			get { return m_points.Count + 3 + (selected ? document.drawRoadManager.numHandles + 1 : 0); }
		}

		// centerPath

		[XmlIgnore()]
		[Browsable(false)]
		public vector2[] centerPath
		{
			get { return m_centerPath; }
		}

		// boundPath

		[Browsable(false)]
		[XmlIgnore()]
		public vector2[] boundPath
		{
			get { return m_boundPath; }
		}

		// leftLane

		[Lang.Translate("leftlane", "left lane [m]", "Data")]
		[XmlIgnore()]
		[Browsable( true )]
		[MergableProperty( true )]
		[Category("Data")]
		public double leftLane
		{
			get { return m_leftLane; }
			set
			{
				// Clamped into 0..c_maxLaneWidth before comparing: 45 becomes 30 and -1 becomes 0.
				double leftLane = Math.Min(Math.Max(value, 0), c_maxLaneWidth);
				// A value that clamps to the current width records no undo entry and rebuilds
				// nothing.
				if (m_leftLane == leftLane) return; // ignore simple changes

				if (Core.UndoRedo.Hold.holdGlobal.holding)
				{
					document.drawRoadManager.HoldCrossPoints();
					Core.UndoRedo.Hold.holdGlobal.Put( new Restore_Params( this ) );
				}
				OnPreChangeFrame();

				Invalidate();
				m_cross = null;
				m_leftLane = leftLane;
				UpdateGeometry();
				Invalidate();

				OnPostChangeFrame();
			}
		}

		// rightLane

		[Lang.Translate("rightlane", "right lane [m]", "Data")]
		[XmlIgnore()]
		[Browsable( true )]
		[MergableProperty( true )]
		[Category("Data")]
		public double rightLane
		{
			get { return m_rightLane; }
			set
			{
				// Same clamping and order of steps as leftLane, on the other side of the centre
				// line.
				double rightLane = Math.Min(Math.Max(value, 0), c_maxLaneWidth);
				if (m_rightLane == rightLane) return; // ignore simple changes

				if (Core.UndoRedo.Hold.holdGlobal.holding)
				{
					document.drawRoadManager.HoldCrossPoints();
					Core.UndoRedo.Hold.holdGlobal.Put( new Restore_Params( this ) );
				}
				OnPreChangeFrame();

				Invalidate();
				m_cross = null;
				m_rightLane = rightLane;
				UpdateGeometry();
				Invalidate();

				OnPostChangeFrame();
			}
		}

		// cross (polyline position)

		[XmlIgnore()]
		[Browsable(false)]
		public vector2 cross
		{
			get { return m_cross; }
			set
			{
				vector2 cross = null;
				// A cross is only searched for when the pointer lies inside the border polygon;
				// otherwise the local stays null and the cross is cleared.
				if(vector2.testPointIn( value, m_boundPath, true ) == true)
				{
					double dist = 0;
					if((cross = vector2.distance( value, m_centerPath,
						0, m_centerPath.Length, out m_crossSegment, out m_crossDir, out dist)) != null)
					{
						// A candidate within 100 units of any control point is discarded, so a
						// split never lands on or right next to an existing point.
						foreach(RoadPoint rp in m_points)
							if((rp.worldPos - cross).r < 100) { cross = null; break; }
					}
				}
				// Returns without repainting when the new cross equals the old one or both are
				// null; otherwise both the old and new positions are invalidated.
				if (m_cross != null && cross != null && m_cross.equals(cross) || m_cross == cross) return;

				Invalidate();
				m_cross = cross;
				Invalidate();
			}
		}

		// length

		[XmlIgnore()]
		[Browsable(false)]
		public double length
		{
			get
			{
				// Any segment 1..Count-1 has a length; other handles report 0.
				if(m_uiHandle > 0 && m_uiHandle < m_points.Count)
				{
					double length = 0, radius = 0;
					GetLengthAndRadius( m_uiHandle, out length, out radius  );
					return length;
				}
				else return 0;
			}
			set
			{
				try
				{
					if(m_uiHandle > 0 && m_uiHandle < m_points.Count)
					{
						RoadPoint rp = (RoadPoint)m_points[m_uiHandle];
						double length = 0, radius = 0;
						GetLengthAndRadius( m_uiHandle, out length, out radius );
						// With a nonzero radius the length is capped just below a full circle and
						// at least 1.01 m: radius 10 and value 100 give min(100, 62.83 - 1.01) =
						// 61.82.
						length = Math.Max( Math.Abs( radius ) > 0 ?
							Math.Min( value, Math.Abs( radius ) * Math.PI * 2 - 1.01 ) : value, 1.01 );

						OnPreChangeFrame();
						Invalidate();
						m_cross = null;
						// The chord of an arc of length L and radius r is 2r sin(L/2r), rotated by
						// half the turning angle from the incoming tangent. Example: r = 10, L =
						// 15.708 gives a quarter turn, a chord of 14.14 m turned by -pi/4, stored
						// as 1414 units.
						if(radius != 0 && m_uiHandle > 1)
						{
							rp.localPos = new vector2(Math.Max(
								Math.Sin(length / Math.Abs(radius) / 2) * Math.Abs(radius) * 2, 1.01), 0).transform(
								-length / radius / 2) * 100;
						}
						else rp.localPos = m_uiHandle > 1 ? new vector2(length * 100, 0) : rp.localPos.normalize() * length * 100;
						LocalToWorld();
						UpdateGeometry();
						Invalidate();
						OnPostChangeFrame();
					}
				}
				catch(Exception e) { Console.Error.WriteLine(e); }
			}
		}

		// radius

		[Browsable(false)]
		[XmlIgnore()]
		public double radius
		{
			get
			{
				// Only segments after the first have a radius, because the first segment always
				// starts along its own chord and is straight.
				if(m_uiHandle > 1 && m_uiHandle < m_points.Count)
				{
					double length = 0, radius = 0;
					GetLengthAndRadius( m_uiHandle, out length, out radius  );
					return radius;
				}
				else return 0;
			}
			set
			{
				try
				{
					if(m_uiHandle > 1 && m_uiHandle < m_points.Count)
					{
						RoadPoint rp = (RoadPoint)m_points[m_uiHandle];
						double length = 0, radius = 0;
						GetLengthAndRadius( m_uiHandle, out length, out radius );
						// The radius magnitude is raised until a full circle is longer than the
						// segment: length 10 and value 1 give (10 + 1.01) / 2pi = 1.75. A value of
						// 0 has sign 0, so the result is 0 and the segment is placed straight.
						radius = Math.Max(Math.Abs(value), (length + 1.01) / Math.PI / 2) * Math.Sign(value);

						OnPreChangeFrame();
						Invalidate();
						m_cross = null;
						if(radius != 0 && m_uiHandle > 1)
						{
							rp.localPos = new vector2(Math.Max(
								Math.Sin(length / Math.Abs(radius) / 2) * Math.Abs(radius) * 2, 1.01), 0).transform(
								-length / radius / 2) * 100;
						}
						else rp.localPos = m_uiHandle > 1 ? new vector2(length * 100, 0) : rp.localPos.normalize() * length * 100;
						LocalToWorld();
						UpdateGeometry();
						Invalidate();
						OnPostChangeFrame();
					}
				}
				catch(Exception e) { Console.Error.WriteLine(e); }
			}
		}

		// orientation

		[XmlIgnore()]
		[Browsable(false)]
		public override double orientation
		{
			set
			{
				if (orientation == value) return; // ignore simple changes

				// While the track bar menu is open the road turns around the point where the menu
				// was opened.
				if (uiActive)
				{
					SetOrientation(value, m_uiHitPoint);
					return;
				}

				// Otherwise it turns around its own start point.
				if(m_points.Count > 0)
					SetOrientation(value, ((RoadPoint)m_points[0]).localPos);
			}
			get
			{
				// Reports the direction of the first segment's offset in degrees, negated; a road
				// with fewer than two points reports 0.
				return m_points.Count > 1 ? Utils.VMath.ToDeg( -((RoadPoint)m_points[1]).localPos.phi ) : 0;
			}
		}

		#endregion

		#region public methods

		// GetToolTip

		public override string GetToolTip(PointF pt, int handle, bool capture)
		{
			try
			{
				// Handles above Count+3 belong to the road manager and are shifted down by Count+4
				// before forwarding.
				if(handle > m_points.Count + 3) return document.drawRoadManager.GetToolTip(
					pt, handle - m_points.Count - 4, capture);
				if(handle == m_points.Count + 2) return string.Format(Lang.Language.languageGlobal.GetFormat(
					"roadinfo1", "width of lane: {0} m"), leftLane.ToString("f2"));
				// The right border handle shows its width negated, marking the other side of the
				// centre line.
				if(handle == m_points.Count + 3) return string.Format(Lang.Language.languageGlobal.GetFormat(
					"roadinfo1", "width of lane: {0} m"), (-rightLane).ToString("f2"));

				double length, radius;
				// Point handle h shows the segment that ends at points[h-1], so the start point
				// (handle 1) gets no segment info here.
				if(handle > 1 && handle <= m_points.Count)
				{
					length = radius = 0;
					GetLengthAndRadius( handle - 1, out length, out radius  );
					return string.Format(Lang.Language.languageGlobal.GetFormat(
						"roadinfo2", "length: {0} m; radius: {1} m"),
						length.ToString("f2"), radius.ToString("f2"));
				}
				// Over the body or the split cross, and not while dragging, shows the segment
				// under the pointer plus its offsets and distances along the centre path.
				if(!capture && (handle == 0 || IsCrossHandle(handle)))
				{
					int segment;
					double dist;
					vector2 cross, nearCross;
					if((cross = vector2.distance( new vector2(pt), m_centerPath,
						0, m_centerPath.Length, out segment, out nearCross, out dist)) != null)
					{
						length = radius = 0;
						GetLengthAndRadius( GetHandleFromSegment( segment ), out length, out radius  );
						return string.Format(Lang.Language.languageGlobal.GetFormat(
							"roadinfo3", "length: {0} m; radius: {1} m\nfrom center: {2} m\nfrom begin of segment: {3} m\nfrom begin: {4} m"),
							length.ToString("f2"), radius.ToString("f2"), (dist / 100).ToString("f2"),
							GetDistance(segment, cross, true).ToString("f2"), GetDistance(segment, cross, false).ToString("f2"));
					}
				}
			}
			catch(Exception) { /* catch no exceptions */ }
			// Any failure above, or a handle that matched nothing, falls back to the base tooltip.
			return base.GetToolTip (pt, handle, capture);
		}

		// SetOrientation

		public override void SetOrientation(double phi, vector2 center)
		{
			try
			{
				if(m_points.Count > 1)
				{
					if (Core.UndoRedo.Hold.holdGlobal.holding)
					{
						document.drawRoadManager.HoldCrossPoints();
						Core.UndoRedo.Hold.holdGlobal.Put( new Restore_HandlePosition( this, 0 ) );
					}

					RoadPoint start = (RoadPoint)m_points[0];
					RoadPoint end = (RoadPoint)m_points[1];
					// Angle change of the first segment (target angle minus current angle of
					// points[1]) plus the current direction from start to centre.
					double rotate = -Utils.VMath.ToRad(phi) - end.localPos.phi + (center - start.localPos).phi;
					// Rotates the start point around center by that change, keeping its distance;
					// later points are relative, so the whole road turns with it.
					start.localPos = new vector2((center - start.localPos).r, 0).transform(rotate + Math.PI) + center;
					// Setting the second point's angle directly turns the first segment; every
					// later point follows because its offset is tangent-relative.
					end.localPos.phi = -Utils.VMath.ToRad(phi);
					OnPreChangeFrame();
					Invalidate();
					m_cross = null;
					LocalToWorld();
					UpdateGeometry();
					Invalidate();
					OnPostChangeFrame();
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
		}

		// GetHandleCursor

		public override System.Windows.Forms.Cursor GetHandleCursor(int handle)
		{
			// Border handles get the horizontal split cursor, the split cross the vertical one,
			// the body the move cursor, and points the size cursor.
			if(handle > m_points.Count + 3) return document.drawRoadManager.GetHandleCursor(handle - m_points.Count - 4);
			if(handle == m_points.Count + 2 || handle == m_points.Count + 3) return System.Windows.Forms.Cursors.HSplit;
			if(handle == m_points.Count + 1) return System.Windows.Forms.Cursors.VSplit;
			if(handle == 0) return System.Windows.Forms.Cursors.NoMove2D;
			return System.Windows.Forms.Cursors.SizeAll;
		}

		// GetHandlePosition

		public override PointF GetHandlePosition(int handle) // control point position in world space
		{
			if(handle > m_points.Count + 3) return document.drawRoadManager.GetHandlePosition(handle - m_points.Count - 4);
			// Handles 0 and 1 both sit on the start point; the Math.Max guard maps 0 to index 0.
			if(handle >= 0 && handle <= m_points.Count) return ((RoadPoint)m_points[Math.Max(handle - 1, 0)]).ToPointF();
			// The split cross only has a position while m_cross is set.
			if(handle == m_points.Count + 1 && m_cross != null) return m_cross.toPointF();
			return PointF.Empty;
		}

		// SetHandlePosition

		// moves control point to new position on world space

		public override void SetHandlePosition(int handle, PointF pt)
		{
			// Forwarded handles lie above Count, so none of the branches below can match them.
			if(handle > m_points.Count + 3) document.drawRoadManager.SetHandlePosition(handle - m_points.Count - 4, pt);
			if(handle == m_points.Count + 2 || handle == m_points.Count + 3)
			{
				int segment = 0;
				double dist = 0;
				vector2 cross = null;
				// The drag point's signed distance from the centre path becomes the width:
				// positive distances set the left lane and negative distances the right one, both
				// converted with /100 and clamped by the setters, which also record undo.
				if(vector2.distance(new vector2(pt), m_centerPath,
					0, m_centerPath.Length, out segment, out cross, out dist) != null)
				{
					if(handle == m_points.Count + 2) leftLane = Math.Max(dist, 0) / 100;
					if(handle == m_points.Count + 3) rightLane = Math.Abs(Math.Min(dist, 0)) / 100;
				}
			}
			if(handle > 0 && handle <= m_points.Count)
			{
				RoadPoint rp = (RoadPoint)m_points[handle - 1];
				// Dropping the point exactly where it is records nothing.
				if(rp.worldPos.x == pt.X && rp.worldPos.y == pt.Y) return; // ignore simple changes

				if (Core.UndoRedo.Hold.holdGlobal.holding)
				{
					document.drawRoadManager.HoldCrossPoints();
					Core.UndoRedo.Hold.holdGlobal.Put( new Restore_HandlePosition( this, handle ) );
				}
				OnPreChangeFrame();
				Invalidate();
				m_cross = null;
				rp.worldPos.x = pt.X;
				rp.worldPos.y = pt.Y;
				// The dragged point's world position is turned into its local offset first;
				// LocalToWorld then carries the later points, whose local offsets are unchanged,
				// along with it.
				WorldToLocal( handle );
				LocalToWorld();
				UpdateGeometry();
				Invalidate();
				OnPostChangeFrame();
			}
			if(handle == 0 && m_points.Count > 0)
			{
				RoadPoint rp = (RoadPoint)m_points[0];
				// Moving the start point's local position by the pointer delta shifts the whole
				// road, since every other point is relative to it.
				vector2 delta = new vector2(pt) - rp.worldPos;
				if (delta.r2 == 0) return; // ignore simple changes

				if (Core.UndoRedo.Hold.holdGlobal.holding)
				{
					document.drawRoadManager.HoldCrossPoints();
					Core.UndoRedo.Hold.holdGlobal.Put( new Restore_HandlePosition( this, handle ) );
				}
				OnPreChangeFrame();
				Invalidate();
				m_cross = null;
				((RoadPoint)m_points[0]).localPos += delta;
				LocalToWorld();
				UpdateGeometry();
				Invalidate();
				OnPostChangeFrame();
			}
		}

		// Draw

		public override void Draw(IRenderer renderer, DrawingStyle drawingStyle)
		{
			// Nothing is drawn when the road is outside the renderer's view.
			if(Cull(renderer)) return;

			if (this.selected && (drawingStyle & DrawingStyle.Selection) != 0)
			{
				Pen selectionPen = drawingStyle.HasFlag(DrawingStyle.Selection) ? Theme.themeGlobal.selectionPen : Theme.themeGlobal.foregroundPen;
				// Interior points get a cross line from the left border to the right border.
				for (int handle = 1; handle < m_points.Count - 1; handle++)
				{
					RoadPoint rp = (RoadPoint)m_points[handle];
					// GetTangent(handle + 1) is the tangent at points[handle], where the arriving
					// segment ends and the next one starts.
					vector2 normal = GetTangent(handle + 1).normal;
					renderer.DrawLine(Theme.themeGlobal.gridMajorPen,
				    (- normal * leftLane * 100 + rp.worldPos).toPointF(),
				    (normal * rightLane * 100 + rp.worldPos).toPointF());
				}
				if (m_centerPath != null && m_centerPath.Length > 1)
				{
					renderer.DrawLines( selectionPen, vector2.toPointF( m_centerPath ) );
					// The split cross is drawn as a line across both lanes, perpendicular to the
					// centre path at that point.
					if (m_cross != null && m_crossDir != null)
						renderer.DrawLine( selectionPen,
							(- m_crossDir.normal * leftLane * 100 + m_cross).toPointF(),
							(m_crossDir.normal * rightLane * 100 + m_cross).toPointF() );
				}
			}

			if (this.selected && (drawingStyle & DrawingStyle.Handle) != 0)
			{
				PointF[] handleSize = { new PointF(3, 3) };
				// Handle squares are 3 pixels in half-size, turned into world units and kept at
				// least 1 unit.
				renderer.transformInvert.TransformVectors(handleSize);
				handleSize[0].X = Math.Max(handleSize[0].X, 1);
				handleSize[0].Y = Math.Max(handleSize[0].Y, 1);
				// Handle 0 is never drawn; the split cross is drawn only when present, and the two
				// border handles are never drawn as squares.
				for (int handle = numHandles; handle > 0; handle--)
				{
					// skip polyline control point
					if (handle >= m_points.Count + 1 && handle <= m_points.Count + 4 && !IsCrossHandle( handle ))
						continue;

					PointF pt = GetHandlePosition(handle);
					renderer.FillRectangle(Theme.themeGlobal.selectionBrush,
				    	pt.X - handleSize[0].X, pt.Y - handleSize[0].Y,
				    	handleSize[0].X * 2, handleSize[0].Y * 2);
				}
			}
		}

		// Intersect

		public override bool Intersect(RectangleF rc)
		{
			// test intersection with frame
			if(!frame.IntersectsWith( rc )) return false;

			// point inside
			vector2 pt = new vector2((rc.Left + rc.Right)/2, (rc.Top + rc.Bottom)/2);
			// Only the rectangle's centre is tested, so a box that touches just the edge of the
			// road may not count.
			return vector2.testPointIn(pt, m_boundPath, true);
		}

		// Hit

		public override int Hit(PointF pt)
		{
			PointF[] handleSize = { new PointF(3, 3) };
			// The 3 pixel pick radius is converted into world units through the current renderer.
			document.documentControl.renderer.transformInvert.TransformVectors(handleSize);

			// test points
			for(int handle = numHandles; handle > 0; handle--)
			{
				// skip polyline control point
				if(handle >= m_points.Count + 1 && handle <= m_points.Count + 4) continue;

				PointF handlePt = GetHandlePosition(handle);
				if(Math.Abs(handlePt.X - pt.X) < handleSize[0].X && Math.Abs(handlePt.Y - pt.Y) < handleSize[0].Y)
					return handle;
			}

			// test distance to bounding box
			if(m_boundPath != null && m_boundPath.Length > 4)
			{
				int segment = 0;
				double distance = 0;
				vector2 point = null;
				if(vector2.distance(new vector2(pt), m_boundPath, 0,
					m_boundPath.Length / 2, out segment, out point, out distance) != null)
						if(Math.Abs(distance) <= handleSize[0].X) return m_points.Count + 2;
				if(vector2.distance(new vector2(pt), m_boundPath, m_boundPath.Length / 2,
					m_boundPath.Length / 2, out segment, out point, out distance) != null)
						if(Math.Abs(distance) <= handleSize[0].X) return m_points.Count + 3;
			}

			// test points
			if(IsCrossHandle(m_points.Count + 1))
			{
				PointF handlePt = GetHandlePosition(m_points.Count + 1);
				if(Math.Abs(handlePt.X - pt.X) < handleSize[0].X && Math.Abs(handlePt.Y - pt.Y) < handleSize[0].Y)
					return m_points.Count + 1;
			}

			// base class behaviour
			if(Intersect(new RectangleF(pt.X - handleSize[0].X, pt.Y - handleSize[0].Y,
				handleSize[0].X * 2, handleSize[0].Y * 2))) return 0;

			// test document
			if(document.drawRoadManager.Hit(pt) == 0) return m_points.Count + 4;

			return -1;
		}

		// GetPath

		public override vector2[] GetPath( PointF pt, double maxDist, out bool reference, out string info )
		{
			reference = false;
			info = null;
			try
			{
				vector2 point4 = new vector2(pt);
				// Only points inside the border polygon produce a path.
				if(!vector2.testPointIn(point4, m_boundPath, true)) return null;
				int segment = 0;
				double dist = 0;
				vector2 pt0 = null;
				if(m_centerPath != null && vector2.distance(point4, m_centerPath,
					0, m_centerPath.Length, out segment, out pt0, out dist) != null)
				{
					info = string.Format(Lang.Language.languageGlobal.GetFormat(
						"roadinfo5", "from center: {0} m\nfrom border: {1} m"), (dist / 100).ToString("f2"),
						(((dist < 0 ? rightLane : leftLane) - Math.Abs(dist / 100))).ToString("f2"));
					// Returns the centre path shifted sideways by the pointer's signed distance, a
					// line parallel to the road through the pointer.
					return vector2.offsetPath(m_centerPath, dist);
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }

			return null;
		}

		// BuildArc

		public static void BuildArc(ArrayList path, vector2 a, vector2 c, vector2 b,
			double radius, double offset, int maxDepth)
		{
			// Recursion stops when the endpoints coincide or after maxDepth levels, so one call
			// adds at most 2^maxDepth points.
			if(a.equals(b) == false && maxDepth > 0)
			{
				// The arc midpoint: the chord midpoint pushed out from centre c onto the circle.
				vector2 bc = (((a + b) / 2) - c).normalize() * radius + c;
				// If the two half chords turn by more than c_maxAngle, each half is refined again.
				if((bc - a).normalize() % (b - bc).normalize() < Math.Cos(c_maxAngle))
				{
					BuildArc(path, a, c, bc, radius, offset, maxDepth - 1);
					BuildArc(path, bc, c, b, radius, offset, maxDepth - 1);
					return;
				}
			}
			// Only each piece's start point is added, offset sideways by offset; the caller adds
			// the final end point.
			path.Add((a - b).normalize().normal * offset + a);
		}

		// BuildSegment

		public static vector2 BuildSegment(ArrayList path, vector2 n, vector2 a, vector2 b, double offset, bool end )
		{
			vector2 diff = (b - a).normalize();
			vector2 half = (a + b) / 2;
			// The sign of the turn from the chord to the incoming tangent tells which side the arc
			// centre lies on.
			bool left = (diff ^ ((n = n.normalize()))) > 0;
			vector2 normal = (left ? half - a : a - half).normalize().normal;
			// The arc centre is where the line through a perpendicular to the incoming tangent
			// meets the chord's perpendicular bisector, giving a circle tangent to n at a and
			// passing through b.
			vector2 cross = vector2.intersectAxes(a, a + n.normal, half, half + normal);
			double distance = cross != null ? (cross - a).r : double.MaxValue;
			// Mirroring the incoming tangent across the chord gives the arc's end tangent,
			// returned as the incoming tangent of the next segment.
			diff = diff * (n % diff) * 2 - n;
			// Centres farther than 2E+6 units away, or none at all for parallel lines, are treated
			// as a straight segment.
			if(distance < 2E+6)
			{
				// The arc is built in two halves meeting at the bisector point on the turn side,
				// so arcs longer than half a circle are also traced on the correct side.
				BuildArc(path, a, cross, normal * distance + cross, distance, offset, 10);
				BuildArc(path, normal * distance + cross, cross, b, distance, offset, 10);
				// The end point is offset along the radius at b, toward or away from the centre
				// depending on the turn side.
				if(end) path.Add(((left ? cross - b : b - cross).normalize() * offset + b));
				return diff;
			}
			// Straight segments offset both ends along the normal of the incoming tangent.
			path.Add(a - n.normal * offset);
			if(end) path.Add(b - n.normal * offset);
			return diff;
		}

		// BuildPath

		public ArrayList BuildPath(double offset)
		{
			ArrayList path = new ArrayList();
			if(m_points.Count > 1)
			{
				// The first incoming tangent is the first chord itself, so the first segment
				// always takes the straight branch.
				vector2 n = ((RoadPoint)m_points[1]).worldPos - ((RoadPoint)m_points[0]).worldPos;
				// Only the centre path (offset 0) records segmentCount; border paths leave it
				// alone.
				if(offset == 0) ((RoadPoint)m_points[0]).segmentCount = 0;
				for(int index = 1; index < m_points.Count; index++)
				{
					n = BuildSegment( path,
						n, ((RoadPoint)m_points[index - 1]).worldPos,
						((RoadPoint)m_points[index]).worldPos,
						offset, index == m_points.Count - 1 );
					// Stores the vertex count so far: with the first segment straight,
					// points[1].segmentCount is 1 and later values grow with the arc subdivision.
					if(offset == 0) ((RoadPoint)m_points[index]).segmentCount = path.Count;
				}
			}
			return path;
		}

		// WorldToLocal

		public void WorldToLocal(int handle)
		{
			// Recomputes only the local offset of points[handle - 1]; earlier points are read but
			// left as they are.
			if(m_points.Count > 0 && handle > 0 && handle <= m_points.Count)
			{
				RoadPoint last = (RoadPoint)m_points[0];
				RoadPoint now = null;
				vector2 tangent = vector2.empty;
				// The first point's local position is absolute.
				if(handle == 1) last.localPos = last.worldPos;
				for(int index = 1; index < handle; index++)
				{
					now = (RoadPoint)m_points[index];
					// The target point's world offset is rotated back by the previous end tangent
					// into its local frame.
					if(index == handle - 1) now.localPos = (now.worldPos - last.worldPos).transform(-tangent.phi);
					vector2 diff = (now.worldPos - last.worldPos).normalize();
					// A point closer than 100 units to its predecessor is reset to local (100, 0),
					// the minimum stored offset, and the tangent is not advanced for it.
					if(now.localPos.r < 100) { now.localPos.x = 100; now.localPos.y = 0; }
					else tangent = index == 1 ? diff : (diff * (tangent % diff) * 2 - tangent).normalize();
					last = now;
				}
			}
		}

		// LocalToWorld

		public void LocalToWorld()
		{
			if(m_points.Count > 0)
			{
				RoadPoint last = (RoadPoint)m_points[0];
				RoadPoint now = null;
				vector2 tangent = vector2.empty;
				// The start point's world position is its local one, then each later point is
				// placed from the previous world position.
				last.worldPos = last.localPos;
				for(int index = 1; index < m_points.Count; index++)
				{
					now = (RoadPoint)m_points[index];
					// The second point's offset is added without rotation, and the first tangent
					// is the first chord.
					if(index == 1) { tangent = ((now.worldPos = now.localPos + last.worldPos) - last.worldPos).normalize(); }
					else
					{
						// Later offsets are rotated by the current tangent and placed from the
						// previous point, then the tangent is mirrored across the new chord to get
						// the end tangent.
						vector2 diff = ((now.worldPos = now.localPos.transform(tangent.phi, last.worldPos)) - last.worldPos).normalize();
						tangent = (diff * (tangent % diff) * 2 - tangent).normalize();
					}
					last = now;
				}
			}
		}

		// GetTangent

		public vector2 GetTangent(int handle)
		{
			vector2 tangent = vector2.empty;
			// Returns the tangent at points[handle - 1], the start tangent of segment handle;
			// out-of-range handles return vector2.empty.
			if(m_points.Count > 0 && handle > 0 && handle <= m_points.Count)
			{
				RoadPoint last = (RoadPoint)m_points[0];
				RoadPoint now = m_points.Count > 1 ? (RoadPoint)m_points[1] : null;
				// Handle 1 and handle 2 both get the first chord direction, since the first
				// segment is straight.
				if(handle == 1 && now != null) return (now.worldPos - last.worldPos).normalize();
				for(int index = 1; index < handle; index++)
				{
					now = (RoadPoint)m_points[index];
					vector2 diff = ((now.worldPos - last.worldPos).normalize());
					tangent = index == 1 ? diff : (diff * (tangent % diff) * 2 - tangent).normalize();
					last = now;
				}
			}
			return tangent;
		}

		// UpdateGeometry

		public void UpdateGeometry()
		{
			try
			{
				// update m_boundPath

				ArrayList tpath = BuildPath(leftLane * 100);
				tpath.Reverse();
				// The right border is the path offset the other way by the right lane width.
				tpath.AddRange(BuildPath(-rightLane * 100));
				// Repeating the first vertex closes the ring for point-in-polygon and boundary
				// tests.
				if(tpath.Count > 0) tpath.Add(tpath[0]);
				m_boundPath = (vector2[])tpath.ToArray(typeof(vector2));

				// update m_centerPath

				m_centerPath = (vector2[])BuildPath(0).ToArray(typeof(vector2));
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			// Runs even after a failed build, so the road network is refreshed in any case.
			if (document != null)
				document.drawRoadManager.UpdateGeometry();
		}

		// IsCrossHandle

		public bool IsCrossHandle(int handle)
		{
			// The cross handle only exists while a split cross is set.
			return m_cross != null && handle == m_points.Count + 1;
		}

		// GetHandleFromSegment

		public int GetHandleFromSegment(int segment)
		{
			int handle = 1;
			try
			{
				// Walks interior points while the segment index lies past their segmentCount.
				// Example: counts 0, 1, 40 for three points: segment 1 gives handle 1, segment 5
				// gives handle 2.
				for(int index = 1; index < m_points.Count - 1 &&
					segment > ((RoadPoint)m_points[index]).segmentCount; index++) handle++;
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			return handle;
		}

		// GetDistance

		public double GetDistance(int segment, vector2 cross, bool fromNearestHandle)
		{
			try
			{
				if(m_centerPath != null && m_centerPath.Length > 1)
				{
					double distance = 0;
					int segment1 = 0;
					// When measuring from the nearest handle, segment1 becomes the segmentCount of
					// the last point before the given segment. With counts 0, 1, 40 and segment 5
					// it ends as 1.
					if(fromNearestHandle)
						for(int index = 0; index < m_points.Count - 1 &&
							segment > ((RoadPoint)m_points[index]).segmentCount; index++)
								segment1 = ((RoadPoint)m_points[index]).segmentCount;
					// Sums the whole centre-path pieces up to the segment, then adds the partial
					// piece to cross, and converts with /100.
					for(int index = segment1 + 1; index < segment; index++)
						distance += (m_centerPath[index] - m_centerPath[index - 1]).r;
					if(segment > 0) distance += (cross - m_centerPath[segment - 1]).r;
					return distance / 100;
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			return 0;
		}

		// Utilities

		public void GetLengthAndRadius(int handle, out double length, out double radius)
		{
			length = 0; radius = 0;
			try
			{
				// Uses the segment's own incoming tangent from GetTangent, so the result matches
				// the arc BuildPath draws.
				if(handle > 0 && handle < m_points.Count)
					GetLengthAndRadius(GetTangent(handle), ((RoadPoint)m_points[handle - 1]).worldPos, ((RoadPoint)m_points[handle]).worldPos, out length, out radius);
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
		}

		public static void GetLengthAndRadius(vector2 n, vector2 a, vector2 b, out double length, out double radius)
		{
			length = 0; radius = 0;
			try
			{
				vector2 diff = (b - a).normalize();
				// Same centre construction as BuildSegment: perpendicular to the tangent at a
				// meets the chord bisector.
				vector2 cross = vector2.intersectAxes(a, a + n.normal, (a + b) / 2, (a + b) / 2 + diff.normal);
				double distance = cross != null ? (cross - a).r : double.MaxValue;
				if(distance > 0 && distance < 2E+6)
				{
					// Radius is signed by the turn side and converted with /100.
					radius = ((diff ^ n) > 0 ? distance : -distance) / 100;
					// Arc length from chord: 2r asin(chord / 2r). Example: radius 1000 units and a
					// chord of 1414 give asin(0.707) = pi/4, so 15.71 m.
					length = Math.Asin(Math.Min(Math.Max((a - b).r / distance / 2, -1), 1)) * distance * 2 / 100;
					// When the chord points away from the start tangent the arc is the longer part
					// of the circle, so the short arc is subtracted from the circumference.
					if((diff % n) < 0) length = Math.PI * 2 * distance / 100 - length;
				}
				else length = (a - b).r / 100;
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
		}

		// CrossSplit

		public int CrossSplit(int handle)
		{
			try
			{
				if(IsCrossHandle(handle))
				{
					// The road segment holding the cross becomes a split just before its end
					// point; the returned handle is the second of the two inserted points.
					int segment = GetHandleFromSegment(m_crossSegment);
					if(Split(segment + 1, m_cross)) return segment + 2;
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			return handle;
		}

		// Split

		public bool Split(int handle, vector2 pt)
		{
			try
			{
				// Handle 1 (the start point) cannot be split.
				if(handle > 1 && handle <= m_points.Count)
				{
					if (Core.UndoRedo.Hold.holdGlobal.holding)
	 				{
						document.drawRoadManager.HoldCrossPoints();
	  					Core.UndoRedo.Hold.holdGlobal.Put( new Restore_Split( this, handle, pt ) );
					}
					OnPreChangeFrame();
					Invalidate();
					m_cross = null;
					// The first copy is inserted before the segment's end point; its own local
					// offset and then the old end point's offset are recomputed so the end point
					// keeps its world position.
					m_points.Insert(handle - 1, new RoadPoint(pt.x, pt.y));
					WorldToLocal(handle);
					WorldToLocal(handle + 1);
					// The second copy coincides with the first, so WorldToLocal gives it the
					// minimum offset (100, 0) along the tangent.
					m_points.Insert(handle, new RoadPoint(pt.x, pt.y));
					WorldToLocal(handle + 1);
					LocalToWorld();
					UpdateGeometry();
					Invalidate();
					OnPostChangeFrame();
					return true;
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			return false;
		}

		// Unsplit

		public bool Unsplit(int handle)
		{
			try
			{
				// Needs a point after the pair, matching the two points Split inserted.
				if(handle > 1 && handle < m_points.Count - 1)
				{
					OnPreChangeFrame();
					Invalidate();
					m_cross = null;
					// The second inserted point is removed and world positions refreshed before
					// removing the first, so the old end point's world position is current when
					// WorldToLocal re-derives its offset.
					m_points.RemoveAt(handle);
					LocalToWorld();
					m_points.RemoveAt(handle - 1);
					WorldToLocal(handle);
					LocalToWorld();
					UpdateGeometry();
					Invalidate();
					OnPostChangeFrame();
					return true;
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			return false;
		}

		// Weld

		public void Weld(int handle, bool checkDistance)
		{
			try
			{
				if( handle > 1 && handle < m_points.Count )
				{
					// With checkDistance only a point within 100 units of its predecessor is
					// removed, such as the short second point Split leaves.
					if(!checkDistance || ((RoadPoint)m_points[handle - 1]).localPos.r <= 100)
					{
						if (Core.UndoRedo.Hold.holdGlobal.holding)
						{
							document.drawRoadManager.HoldCrossPoints();
							Core.UndoRedo.Hold.holdGlobal.Put( new Restore_Weld( this, handle, ((RoadPoint)m_points[handle - 1]).worldPos ) );
						}
						OnPreChangeFrame();
						Invalidate();
						m_cross = null;
						// Removes points[handle - 1]; the next point keeps its local offset, so it
						// and every later point are re-placed from the earlier point.
						m_points.RemoveAt(handle - 1);
						LocalToWorld();
						UpdateGeometry();
						Invalidate();
						OnPostChangeFrame();
					}
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
		}

		// Unweld

		public void Unweld(int handle, vector2 pt)
		{
			try
			{
				if(handle > 1 && handle <= m_points.Count)
				{
					OnPreChangeFrame();
					Invalidate();
					m_cross = null;
					// Reinserts the point at its old world position and derives only its own local
					// offset, which mirrors Weld.
					m_points.Insert(handle - 1, new RoadPoint(pt.x, pt.y));
					WorldToLocal(handle);
					LocalToWorld();
					UpdateGeometry();
					Invalidate();
					OnPostChangeFrame();
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
		}

		// TrackBarMenu support

		public override bool HasTrackBarMenu() { return true; }

		// InitTrackBarMenu

		protected override object InitTrackBarMenu( V.Forms.TrackBarListForm trackBarMenu, PointF pt )
		{
			try
			{
				int segment = 0;
				double dist = 0;
				vector2 cross = null;
				// The segment under the pointer becomes the menu's target, and the pointer
				// position is kept as the rotation centre; a pointer that finds no centre path
				// point gives -1.
				m_uiHandle = vector2.distance(
					m_uiHitPoint = new vector2(pt), m_centerPath,
					0, m_centerPath.Length, out segment, out cross, out dist) != null ?
						GetHandleFromSegment( segment ) : - 1;
				// Only interior segments can be deleted, the same range _TrackBarMenu_ClickDelete
				// checks.
				trackBarMenu.buttonDelete = m_uiHandle > 1 && m_uiHandle < m_points.Count - 1;
				// Track bars are bound by property name, so these strings must match the property
				// names above.
				trackBarMenu.AddTrackBar(this, "leftLane", 0.0, c_maxLaneWidth, 0.1, Lang.Language.languageGlobal.GetExpresion("leftlane", "left lane"), Lang.Language.languageGlobal.GetExpresion("metre", "m"));
				trackBarMenu.AddTrackBar(this, "rightLane", 0.0, c_maxLaneWidth, 0.1, Lang.Language.languageGlobal.GetExpresion("rightlane", "right lane"), Lang.Language.languageGlobal.GetExpresion("metre", "m"));
				trackBarMenu.AddTrackBar(this, "length", 1.0, 500, 1.0, Lang.Language.languageGlobal.GetExpresion("length", "length"), Lang.Language.languageGlobal.GetExpresion("metre", "m"));
				// Radius is offered only for segments after the first, which is straight.
				if(m_uiHandle > 1) trackBarMenu.AddTrackBar(this, "radius", -1.0E+3, 1.0E+3, 0.1, Lang.Language.languageGlobal.GetExpresion("radius", "radius"), Lang.Language.languageGlobal.GetExpresion("metre", "m"));
				trackBarMenu.AddTrackBar(this, "orientation", -180.0, 180.0, 1.0, Lang.Language.languageGlobal.GetExpresion("orientation", "orientation"), Lang.Language.languageGlobal.GetExpresion("deg", "deg"));
				if (Core.UndoRedo.Hold.holdGlobal.holding)
				{
					document.drawRoadManager.HoldCrossPoints();
					// The target segment's end point, the start point and the lane widths are
					// recorded so undo can revert any track bar change.
					if(m_uiHandle > 0 && m_uiHandle < m_points.Count)
						Core.UndoRedo.Hold.holdGlobal.Put( new Restore_HandlePosition( this, m_uiHandle + 1 ) );
					Core.UndoRedo.Hold.holdGlobal.Put( new Restore_HandlePosition( this, 0 ) );
					Core.UndoRedo.Hold.holdGlobal.Put( new Restore_Params( this ) );
				}
			}
			catch(Exception e) { Console.Error.WriteLine(e); }
			// Returns the menu's param object to the caller.
			return trackBarMenu.param;
		}

		// _TrackBarMenu_PostChange

		protected override void _TrackBarMenu_PostChange( object sender, V.Forms.TrackBar trackbar )
		{
			// The view is updated and a selection change is raised so other views pick up the new
			// values.
			if(document.documentControl != null) document.documentControl.Update();
			document.OnPostChangeSelection();
		}

		// _TrackBarMenu_ClickDelete

		protected override void _TrackBarMenu_ClickDelete(object sender, EventArgs e)
		{
			try
			{
				if(m_uiHandle > 1 && m_uiHandle < m_points.Count - 1)
				{
					// Weld records its undo entry only inside a hold, so the delete is wrapped in
					// Begin and Accept.
					Core.UndoRedo.Hold.holdGlobal.Begin();
					// m_uiHandle + 1 makes Weld remove points[m_uiHandle], the end point of the
					// selected segment.
					Weld(m_uiHandle + 1, false);
					Core.UndoRedo.Hold.holdGlobal.Accept();
					document.OnPostChangeSelection();
				}
			}
			catch(Exception ev) { Console.Error.WriteLine(ev); }
		}

		#endregion

		#region data xml

		[Browsable(false)]
		[XmlAttribute("leftLane")]
		public double XMLleftLane
		{
			get { return m_leftLane; }
			// Unlike the public setters this neither clamps nor rebuilds; geometry is rebuilt when
			// the points are assigned.
			set { m_leftLane = value; }
		}
		[Browsable(false)]
		[XmlAttribute("rightLane")]
		public double XMLrightLane
		{
			get { return m_rightLane; }
			// Same as XMLleftLane: raw assignment without clamping or geometry rebuild.
			set { m_rightLane = value; }
		}
		[XmlElement("RoadPoint")]
		[Browsable(false)]
		public RoadPoint[] XMLroadPoints
		{
			// Serializes the points in order; only their local coordinates reach the XML.
			get { return (RoadPoint[])m_points.ToArray(typeof(RoadPoint)); }
			set
			{
				// Replaces all points, then derives world positions and rebuilds geometry with the
				// current lane widths; a null array leaves the road empty.
				m_points.Clear();
				if(value != null) m_points.AddRange(value);
				LocalToWorld();
				UpdateGeometry();
			}
		}

		#endregion
	}

	#endregion
}
