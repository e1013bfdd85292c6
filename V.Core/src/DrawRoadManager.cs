/*
 * Builds junction geometry for the road objects of a document. UpdateGeometry collects every
 * DrawRoad whose bound path has more than two points and finds where those outlines cross. It
 * keeps the outline stretches that are not buried inside another road as RoadSegment pieces. Each
 * point where exactly two pieces meet becomes a CrossPoint handle. Dragging a handle moves it
 * along its bisector and rebuilds a corner that replaces the two segment ends. Draw, Hit, GetPath
 * and the handle methods read the lists that UpdateGeometry fills. Undo stores copied handle
 * positions and replays them through UpdateCrossPoints.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using V.Lang;

#pragma warning disable 10002

namespace V.Core {
	/// <summary>
	/// Owns the derived segment and handle lists for one document; both lists are rebuilt as a
	/// whole by UpdateGeometry.
	/// </summary>
	public class DrawRoadManager : IDisposable {
		
		protected Document m_document;
		/// <summary>
		/// RoadSegment pieces in the order BuildRoadSegments found them; GetBoundary and GetPath
		/// address them by index.
		/// </summary>
		protected ArrayList m_segments = new ArrayList();
		/// <summary>
		/// CrossPoint handles; handle number n refers to index n-1, and handle 0 stands for the
		/// whole road network.
		/// </summary>
		protected ArrayList m_crossPoints = new ArrayList();

		public DrawRoadManager() {

		}
		
		/// <summary>
		/// Rejects a null document, because every property and drawing method dereferences it
		/// without a check.
		/// </summary>
		public DrawRoadManager(Document document) {
			if (document == null) {
				throw new ArgumentNullException("document", "document argument in DrawRoadManager constructor is null");
			}
			
			this.document = document;
		}
		
		 ~DrawRoadManager() {
			System.Diagnostics.Trace.WriteLine(GetType(), "destruct");
		}
		
		/// <summary>
		/// Empties both lists but keeps the document reference, so a later UpdateGeometry can
		/// refill them.
		/// </summary>
		public void Dispose() {
			m_crossPoints.Clear();
			m_segments.Clear();
		}

		#region Properties
		
		[Browsable(false), XmlIgnore]
		public Document document{
			get { return m_document; }
			set {
			    if (m_document == value) return;
			    m_document = value;
			}
		}
		
		/// <summary>
		/// Union of all road frames and all segment frames. Starting from RectangleF.Empty and
		/// taking the first frame as is keeps the origin out of the union; a union with an empty
		/// rectangle at 0,0 would stretch the result to the origin.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public RectangleF frame {
			get {
			    RectangleF rect = RectangleF.Empty;

                foreach (DrawObject obj in document.drawObjects)
			    {
					if (obj is DrawRoad) {
				    	rect = rect.IsEmpty? obj.frame: RectangleF.Union(rect, obj.frame);
					}
			    }

			    foreach (RoadSegment seg in m_segments)
			    {
				    rect = rect.IsEmpty? seg.frame: RectangleF.Union(rect, seg.frame);
			    }

			    return rect;
			}
		}

		/// <summary>
		/// All roads share one selection state for drawing, so selecting any single DrawRoad shows
		/// the whole network as selected.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public bool selected {
			get { 
				foreach(DrawObject obj in document.drawObjects){
			    	if (obj.selected && obj is DrawRoad)
			    		return true;
				}
			    return false;
			}
		}
		
		[Browsable(false), XmlIgnore]
		public int numHandles {
			get { return m_crossPoints.Count ; }
		}
		
		[Browsable(false), XmlIgnore]
		public ArrayList crossPoints{
			get { return m_crossPoints;}
		}
		
		[Browsable(false), XmlIgnore]
		public ArrayList segments{
			get { return m_segments;}
		}
		
		#endregion
		
		#region Interface
	
		/// <summary>
		/// For a valid handle, shows the smaller radius first and then the larger, each with two
		/// decimals. For example, radiusA 12.5 and radiusB 8.25 give "8.25" and "12.50". Any
		/// exception, or an out-of-range handle, yields null.
		/// </summary>
		public string GetToolTip(PointF pt, int handle, bool capture) {
			try {
			    if (handle > 0 && handle <= m_crossPoints.Count)
			    {
			    	CrossPoint crossPoint = (CrossPoint)m_crossPoints[handle - 1];
			    	return string.Format(Language.languageGlobal.GetFormat("roadinfo4", "radius: {0} m / {1} m"),
			    	                     Math.Min(crossPoint.radiusA, crossPoint.radiusB).ToString("f2"),
			    	                     Math.Max(crossPoint.radiusA, crossPoint.radiusB).ToString("f2"));
			    }
			}
			catch (Exception) {}

			return null;
		}

		public Cursor GetHandleCursor(int handle) {
			if (handle == 0) {
				return DrawObject.cursorSelect;
			}
			return Cursors.SizeAll;
		}

		public PointF GetHandlePosition(int handle) {
			return GetHandlePosition(handle, false);
		}
		
		/// <summary>
		/// With bOrigin the handle sits at the crossing point ip. Without it, the handle sits at ip
		/// + dir*dist; for example, ip (10,0), dir (0,1) and dist 5 give (10,5). Any other handle
		/// number returns the centre of frame.
		/// </summary>
		public PointF GetHandlePosition(int handle, bool bOrigin) {
		    if(handle > 0 && handle <= m_crossPoints.Count)
		    {
		    	CrossPoint cp = (CrossPoint)m_crossPoints[handle - 1];
		    	return cp.toPointF(bOrigin);
		    }else{
			    RectangleF f = this.frame;
			    return new PointF((f.Left + f.Right) / 2f, (f.Top + f.Bottom) / 2f);
		    }
		}

		/// <summary>
		/// Handle numbers outside 1..Count are ignored. HoldCrossPoints must run before any change
		/// so that undo captures the old distances.
		/// </summary>
		public void SetHandlePosition(int handle, PointF pt) {
		    if(handle > 0 && handle <= m_crossPoints.Count)
		    {
		    	HoldCrossPoints();
				document.OnPreChange();
				Invalidate();

			    // Resetting a segment removes the corner cuts of every handle that touches it. For
			    // that reason all handles are rebuilt below, not only the dragged one.
			    foreach (RoadSegment seg in m_segments)
			    {
			    	seg.Reset();
			    }
			    
			    for (int i=0; i < m_crossPoints.Count; ++i) 
			    {
			    	CrossPoint cp = (CrossPoint)m_crossPoints[i];
			    	// Only the dragged handle takes pt; the others replay their current position.
			    	// BuildCrossSegment returns the distance it could actually reach, which may be
			    	// less than requested.
			    	cp.dist = BuildCrossSegment(cp, i == handle-1? pt: cp.toPointF(false));
			    }

			    // Invalidating both before and after the change repaints the old extent and the
			    // new extent.
			    Invalidate();
			    document.OnPostChange();
		    }
		}

		/// <summary>
		/// Grows frame by 3 world units on each side, maps the result to screen space and pads 6
		/// more pixels. With an identity transform, a frame of (0,0,100,50) becomes the corners
		/// (-3,-3) and (103,53). That gives a screen rectangle of (-9,-9,118,68).
		/// </summary>
		public void Invalidate() {
		    if (document == null) return;
		    if (document.documentControl == null) return;

		    RectangleF rect = this.frame;
		    
		    PointF[] pt = new PointF[2] { 
		    			new PointF(rect.Left-3, rect.Top-3), new PointF(rect.Right+3, rect.Bottom+3) };
		    document.documentControl.renderer.transform.TransformPoints(pt);
		    
		    document.documentControl.Invalidate(new Rectangle((int) pt[0].X - 6, (int) pt[0].Y - 6, (int) 
		    			(pt[1].X - pt[0].X) + 12, (int) (pt[1].Y - pt[0].Y) + 12)
		    );
		}
		
		public void Draw(IRenderer renderer, DrawingStyle drawingStyle) {
		    // Fills roads and then segments with one brush, and outlines the selected roads. When
		    // the network is selected, it also draws each segment's original path and then its
		    // current, corner-trimmed path.
		    if((drawingStyle & (DrawingStyle.ActiveObject | DrawingStyle.InactiveObject)) != 0)
		    {
				DrawRoad road = null;
		    	Brush br = selected ? Theme.themeGlobal.gridMinorBrush : Theme.themeGlobal.roadBrush;
				
				foreach (DrawObject dobj in document.drawObjects)
				{
					// Bound paths of two points or fewer cannot form a polygon and are skipped
					// here, as they are in UpdateGeometry.
					if( (road = dobj as DrawRoad) != null && road.boundPath != null && road.boundPath.Length > 2 )
					{
						if( !renderer.Cull(road.frame)){
				    		renderer.FillPolygon(br, vector2.toPointF(road.boundPath));
						}
					}
				}

				foreach (RoadSegment seg in m_segments)
				{
					if(seg.boundPath != null && seg.boundPath.Length > 2 )
					{
						if( !renderer.Cull(seg.frame)){
							renderer.FillPolygon(br, vector2.toPointF(seg.boundPath));
						}
					}
				}
				
				foreach (DrawObject dobj in document.drawObjects)
				{
					if(dobj.selected)
					{
						if( (road = dobj as DrawRoad) != null && road.boundPath != null && road.boundPath.Length > 2 )
						{
							if( !renderer.Cull(road.frame)){
					    		renderer.DrawPolygon(Theme.themeGlobal.gridMajorPen, vector2.toPointF(road.boundPath));
							}
						}
					}
				}
				
				if(selected)
				{
					foreach (RoadSegment seg in m_segments)
					{
						if(seg.originPath != null && seg.originPath.Length > 1)
						{
							if( !renderer.Cull(seg.frame)){
								renderer.DrawLines(Theme.themeGlobal.gridMajorPen, vector2.toPointF(seg.originPath));
							}
						}
					}
					
					foreach (RoadSegment seg in m_segments)
					{
						if(seg.path != null && seg.path.Length > 1)
						{
							if( !renderer.Cull(seg.frame)){
								renderer.DrawLines(Theme.themeGlobal.foregroundPen, vector2.toPointF(seg.path));
							}
						}
					}
				}
		    }

		    //draw handles
		    if(selected && (drawingStyle & DrawingStyle.Handle) != 0) 
		    {
			    // Each handle is drawn as a line from its crossing point to its dragged position.
			    for (int i = numHandles; i> 0 ; i--) 
				{
					PointF p2 = GetHandlePosition(i, true);
					PointF p1 = GetHandlePosition(i);
					renderer.DrawLine(Theme.themeGlobal.selectionPen, p2, p1);
			    }
			}
		}
		
		/// <returns>
		/// 0: hit
		/// -1: no
		/// </returns>
		public int Hit(PointF pt) {
			// Only segment outlines count as a hit; the road polygons themselves are not tested.
			vector2 v2d = new vector2(pt);
		    foreach (RoadSegment seg in m_segments)
		    {
				if( vector2.testPointIn(v2d, seg.boundPath, true))
					return 0;
		    }
			return -1;
		}
		
		/// <summary>
		/// Finds the first segment whose path lies within maxDist of pt and walks the closed
		/// boundary chain around it from the nearest vertex j. Neighbouring vertices are taken
		/// while the path stays within 16 degrees of straight. The walk uses the % of two unit
		/// vectors as a cosine test. Indices wrap modulo path.Length, so the walk can pass the
		/// chain's start. The reference output is always set to true.
		/// </summary>
		public vector2[] GetPath(PointF pt, double maxDist, out bool reference, out string info){
			reference = true;
			info = null;
			try {
			    int i, j;
				double dist = 0.0;
				vector2 v2d;
				vector2 pxy = new vector2(pt);
				for (i=0; i < m_segments.Count; ++i) 
				{
					RoadSegment seg = (RoadSegment)m_segments[i];
					if( seg.path == null) continue;
					
					if(vector2.distance(pxy, seg.path, 0, seg.path.Length, out j, out v2d, out dist) != null)
					{
						if( Math.Abs(dist) < maxDist)
						{
							// When a chain exists, the distance is measured again on it, so that j
							// indexes the chain rather than the single segment.
							vector2[] path = GetBoundary(i);
							if(path == null) path = seg.path; 
							else vector2.distance(pxy, path, 0, path.Length, out j, out v2d, out dist); 
							
							int start, end;

							// Walks backwards from j and stops at the first vertex whose turn is
							// sharper than 16 degrees; a straight run gives -1, which keeps the
							// walk going.
							for (start = j+path.Length; start > j+1; --start) 
							{
								vector2 v21 = path[start % path.Length];
								vector2 v20 = path[(start-1) % path.Length];
								vector2 v22 = path[(start-2) % path.Length];
								if(((v21-v20).normalize() % (v22-v20).normalize()) > -Math.Cos(Math.PI* 16/180.0))
								  break;	
							}

							// Walks forwards from j in the same way, but never further than one
							// full lap past start.
							for (end = j+path.Length; end < path.Length+start-1; ++end) 
							{
								vector2 v21 = path[(end-1) % path.Length];
								vector2 v20 = path[end % path.Length];
								vector2 v22 = path[(end+1) % path.Length];
								if(((v21-v20).normalize() % (v22-v20).normalize()) > -Math.Cos(Math.PI* 16/180.0))
								  break;	
							}

							ArrayList list = new ArrayList();
							for (int x = start-1; x <= end; ++x) 
							{
								v2d = path[x % path.Length];
								// Drops points closer than 10 units to the last kept point. Fewer
								// than two kept points give null.
								if(list.Count == 0 || ((v2d - (vector2)list[list.Count-1]).r >= 10)) 
									list.Add(v2d);
							}
							
							return list.Count > 1? (vector2[])list.ToArray(typeof(vector2)): null;
						}
					}
				}
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
			return null;
		}
		
		/// <summary>
		/// Chains segments end to end, starting with firstSegment. Each pass appends one unvisited
		/// segment whose first or last point equals the current tail, and reverses its points when
		/// it matched at its end. At most Count passes run. An out-of-range index throws and is
		/// caught, which returns null.
		/// </summary>
		public vector2[] GetBoundary(int firstSegment){
			try {
			    if(m_segments.Count > 0)
			    {
					ArrayList v2dList = new ArrayList(((RoadSegment)m_segments[firstSegment]).path);
					
					bool []visited = new bool[m_segments.Count];
					for (int i=0; i < m_segments.Count; ++i) 
						visited[i] = (i == firstSegment);
					
					for (int j=0; j < m_segments.Count; ++j) 
					{
						vector2 p1 = (vector2)v2dList[v2dList.Count-1];
						
						for (int i=0; i < m_segments.Count; ++i) 
						{
							if(visited[i]==false)
							{
							    vector2[] pt = ((RoadSegment)m_segments[i]).path;
							    bool inverse;
							    if((inverse = p1.equals(pt[pt.Length-1])) || p1.equals(pt[0]))
							    {
							    	v2dList.AddRange(pt);
							    	if(inverse) v2dList.Reverse(v2dList.Count-pt.Length, pt.Length);
							    		
									visited[i] = true;
									break;
							    }
							}
						}
					}
					// Removes points equal to their predecessor. Index 0 is compared with the last
					// point, and i-- keeps the loop on the element that slid into place.
					for (int i=0; i < v2dList.Count; ++i) 
					{
						if( ((vector2)v2dList[i]).equals((vector2)v2dList[(i + v2dList.Count-1) % v2dList.Count])) 
							v2dList.RemoveAt(i--);
					}
					
					// Adds a point 0.01 from the first point toward the last; for example, first
					// (0,0) and last (10,0) add (0.01,0). Results of two points or fewer give
					// null.
					if(v2dList.Count>1) v2dList.Add(((vector2)v2dList[v2dList.Count-1] - (vector2)v2dList[0]).normalize()*0.01 + (vector2)v2dList[0]);
					
					return v2dList.Count > 2 ? (vector2[])v2dList.ToArray(typeof(vector2)): null;
			    }
		    }catch(Exception e){
				Console.Error.WriteLine(e);
			}
		    
			return null;
		}
		#endregion

		/// <param name="drawRoads">DrawRoad object ArrayList</param>
		/// <returns>IntersectPoint object ArrayList</returns>
		protected ArrayList GetIntersection(ArrayList drawRoads){
			ArrayList hitPoints = new ArrayList();
			vector2 r;
			double dist = 0;
			for (int i = 0; i < drawRoads.Count; ++i) {
				vector2[] srcPath = ((DrawRoad)drawRoads[i]).boundPath;
				int n = srcPath.Length;
				RectangleF rSrc = RectangleF.Inflate(vector2.boundary(srcPath), 1, 1);
				// The start marker has edge 0 at distance 0. The end marker has edge n-2 at that
				// edge's full length, so it sorts last on its path.
				hitPoints.Add(new IntersectPoint(srcPath, srcPath[0], (srcPath[1] - srcPath[0]).normalize().normal, 0, 0, false));
				hitPoints.Add(new IntersectPoint(srcPath, srcPath[n - 1], (srcPath[n - 1] - srcPath[n - 2]).normalize().normal, (srcPath[n - 1] - srcPath[n - 2]).r, n - 2, false));
				for (int j = i; j < drawRoads.Count; ++j) {
					vector2[] destPath = ((DrawRoad)drawRoads[j]).boundPath;
					int m = destPath.Length;
					RectangleF rDest = RectangleF.Inflate(vector2.boundary(destPath), 1, 1);
					if (!RectangleF.Intersect(rSrc, rDest).IsEmpty) 
					{
						for (int x = 1; x < (i == j ? srcPath.Length - 1 : srcPath.Length); ++x) {
							if (!(Math.Min(srcPath[x - 1].x, srcPath[x].x) > rDest.Right) &&
									!(Math.Max(srcPath[x - 1].x, srcPath[x].x) < rDest.Left) &&
									!(Math.Min(srcPath[x - 1].y, srcPath[x].y) > rDest.Bottom) &&
									!(Math.Max(srcPath[x - 1].y, srcPath[x].y) < rDest.Top)) 
							{					
								for (int y = i ==j ? x + 1: 1; y < m; ++y) 
								{
									if (!(Math.Min(srcPath[x - 1].x, srcPath[x].x) > Math.Max(destPath[y - 1].x, destPath[y].x)) &&
											!(Math.Max(srcPath[x - 1].x, srcPath[x].x) < Math.Min(destPath[y - 1].x, destPath[y].x)) &&
											!(Math.Min(srcPath[x - 1].y, srcPath[x].y) > Math.Max(destPath[y - 1].y, destPath[y].y)) &&
											!(Math.Max(srcPath[x - 1].y, srcPath[x].y) < Math.Min(destPath[y - 1].y, destPath[y].y))) 
									{
								  		if ((r = vector2.intersectLines(srcPath[x - 1], srcPath[x], destPath[y - 1], destPath[y], out dist)) != null && dist < 1) 
								  		{
											hitPoints.Add(new IntersectPoint(srcPath, r, (srcPath[x] - srcPath[x - 1]).normalize().normal, (r - srcPath[x - 1]).r, x - 1, true));
											hitPoints.Add(new IntersectPoint(destPath, r, (destPath[y] - destPath[y - 1]).normalize().normal, (r - destPath[y - 1]).r, y - 1, true));
								  		}
									}
								}
							}
						}
					}
				}
			}
			// Sorting groups the entries by path and then orders them by edge and by distance
			// along the edge. Consecutive entries on one path therefore bound one outline stretch.
			hitPoints.Sort(new IntersectPoint());
			return hitPoints;
		}
		
		/// <param name="segments">RoadSegment object ArrayList</param>
		/// <param name="intersection">IntersectPoint object ArrayList</param>
		/// <param name="drawRoads">DrawRoad object ArrayList</param>
		/// <returns>vector2 object ArrayList</returns>
		protected ArrayList BuildRoadSegments(ArrayList segments, ArrayList intersection, ArrayList drawRoads) {
			ArrayList IPList = new ArrayList();
			for (int i = 1; i < intersection.Count; ++i) {
				IntersectPoint p1 = (IntersectPoint)intersection[i-1];
				IntersectPoint p2 = (IntersectPoint)intersection[i];
				
				if (p1.path == p2.path && !p1.equals(p2)) 
				{
					if(p2.hit)
						IPList.Add(p2.ip);
						
					// The midpoint uses p1 when both entries lie on the same edge. Otherwise it
					// uses the start vertex of p2's edge, so it stays on the outline.
					vector2 v = (p2.ip + (p2.id == p1.id ? p1.ip : p2.path[p2.id])) / 2;
					bool hit = false;
					foreach (DrawRoad rad in drawRoads) {
						if( hit |= vector2.testPointIn(v + p2.dir*0.001, rad.boundPath, true) && vector2.testPointIn(v - p2.dir*0.001, rad.boundPath, true)) 
							break;
					}
					if (!hit) {
						ArrayList path = new ArrayList();
						path.Add(p1.ip);
						// Copies the vertices between the two entries and skips any vertex equal
						// to an end point, so the path has no doubled points.
						for (int x = p1.id+1; x <= p2.id; ++x) {
							if(x != p1.id + 1 || ! p2.path[x].equals(p1.ip))
							if(x != p2.id || ! p2.path[x].equals(p2.ip))
								path.Add(p2.path[x]);
						}
						path.Add(p2.ip);
						segments.Add(new RoadSegment((vector2[])path.ToArray(typeof(vector2))));
					}
				}
			}
			return IPList;
		}
		
		/// <param name="crossPoints">vector2 object ArrayList</param>
		/// <param name="segments">RoadSegment object ArrayList</param>
		/// <returns>CrossPoint object ArrayList</returns>
		protected ArrayList BuildCrossPoints(ArrayList crossPoints, ArrayList segments) 
		{
			ArrayList handles = new ArrayList();
	    	foreach (vector2 v2d in crossPoints) 
			{
			    bool bContain = false;
			    foreach (CrossPoint cp in handles) {
					if (bContain |= v2d == cp.ip) break;
			    }
			    if (!bContain) 
			    {
				    int direction = 0;
				    vector2 dir = vector2.empty;
				    RoadSegment[] intSegs = new RoadSegment[2];
				    bool[] bReverse = new bool[2];
			        foreach (RoadSegment seg in segments) 
			        {
				    	RectangleF frame = seg.frame;
						if(frame.Width <= 20 && seg.frame.Height <= 20) continue;
				    	if(seg.path[0] == v2d) {
				    		dir += (seg.path[1] - seg.path[0]).normalize();
				    		if(direction < 2) {
				    			intSegs[direction] = seg;
				    			bReverse[direction] = false;
				    		}
							++direction;
				    	}
				    	// A segment that ends at the point is marked reversed, so later code walks
				    	// its path from the last point backwards.
				    	if(seg.path[seg.path.Length-1] == v2d) {
				    		dir += (seg.path[seg.path.Length-2] - seg.path[seg.path.Length-1]).normalize();
				    		if(direction < 2) {
				    			intSegs[direction] = seg;
				    			bReverse[direction] = true;
				    		}
					    	++direction;
				    	}
			        }
				
				    if(direction == 2 && dir.r2 > 0)
			    	    handles.Add(new CrossPoint(v2d, dir.normalize(), 0, intSegs[0], intSegs[1], bReverse[0], bReverse[1]));
			    }
			}
			return handles;
		}
		
		/// <summary>
		/// a and b count edges of segments A and B from the junction end, starting at 1. The handle
		/// position v2d is projected along the dir axis onto each chosen edge. v2Fa and v2Fb are
		/// where the corner meets each edge. Each segment path is then replaced by the corner
		/// points from DrawRoad.BuildSegment plus the rest of the segment beyond that edge.
		/// Assigning path recomputes boundPath and frame.
		/// </summary>
		protected void BuildCrossSegmentPath(CrossPoint crossPoint, double dist, int a, int b) 
		{
			ArrayList list = new ArrayList();
			vector2 v2a1 = crossPoint.segmentA.path[crossPoint.reverseA? crossPoint.segmentA.path.Length-a: a-1];
			vector2 v2a2 = crossPoint.segmentA.path[crossPoint.reverseA? crossPoint.segmentA.path.Length-a-1: a];
			vector2 v2b1 = crossPoint.segmentB.path[crossPoint.reverseB? crossPoint.segmentB.path.Length-b: b-1];
			vector2 v2b2 = crossPoint.segmentB.path[crossPoint.reverseB? crossPoint.segmentB.path.Length-b-1: b];
			vector2 v2da = (v2a2 - v2a1).normalize();
			vector2 v2db = (v2b2 - v2b1).normalize();
			
			vector2 v2d = crossPoint.dir * dist + crossPoint.ip;
			vector2 v2Ia = vector2.intersectAxes(crossPoint.ip, v2d, v2a1, v2a2);
			vector2 v2Ib = vector2.intersectAxes(crossPoint.ip, v2d, v2b1, v2b2);
			
			// rda is the sine of the angle between edge A and dir, recovered from their cosine.
			double	rda = Math.Sin(Math.Acos(v2da % crossPoint.dir));
			double	rdb = Math.Sin(Math.Acos(v2db % crossPoint.dir));
			vector2 v2Fa, v2Fb;

			if(v2Ia != null)
			{
				v2Fa =  v2da * (rda * (v2Ia - v2d).r / (1 - rda) / Math.Tan(Math.Acos(v2da % crossPoint.dir))) + v2Ia;
				// extra picks the normal of dir that points to the side where v2Fa lies.
				vector2 extra = (v2Fa - v2d) % crossPoint.dir.normal > 0? crossPoint.dir.normal: -crossPoint.dir.normal;
				DrawRoad.BuildSegment(list, extra, v2d, v2Fa, 0, true);
				// For a reversed segment the corner points are flipped and the remaining vertices
				// are put in front, so the corner stays at the path's last end.
				if(crossPoint.reverseA) {
					list.Reverse();
					for (int x = crossPoint.segmentA.path.Length-a-1; x >= 0; --x) 
						list.Insert(0, crossPoint.segmentA.path[x]);
				}else for (int x = a; x < crossPoint.segmentA.path.Length; ++x) 
					list.Add(crossPoint.segmentA.path[x]);
					
				crossPoint.segmentA.path = (vector2[])list.ToArray(typeof(vector2));
				DrawRoad.GetLengthAndRadius(extra, v2d, v2Fa, out rda, out crossPoint.radiusA);
				crossPoint.radiusA = Math.Abs(crossPoint.radiusA);
			}
			
			if(v2Ib != null)
			{
				list.Clear();
				v2Fb =  v2db * (rdb * (v2Ib - v2d).r / (1 - rdb) / Math.Tan(Math.Acos(v2db % crossPoint.dir))) + v2Ib;
				vector2 extra = (v2Fb - v2d) % crossPoint.dir.normal > 0? crossPoint.dir.normal: -crossPoint.dir.normal;
				DrawRoad.BuildSegment(list, extra, v2d, v2Fb, 0, true);
				if(crossPoint.reverseB) {
					list.Reverse();
					for (int x = crossPoint.segmentB.path.Length-b-1; x >= 0; --x) 
						list.Insert(0, crossPoint.segmentB.path[x]);
				}
				else for (int x = b; x < crossPoint.segmentB.path.Length; ++x) 
					list.Add(crossPoint.segmentB.path[x]);
					
				crossPoint.segmentB.path = (vector2[])list.ToArray(typeof(vector2));
				DrawRoad.GetLengthAndRadius(extra, v2d, v2Fb, out rdb, out crossPoint.radiusB);
				crossPoint.radiusB = Math.Abs(crossPoint.radiusB);
			}
		}
		
		/// <summary>
		/// Returns 0 without building anything when pt lies within 5 units of the crossing point.
		/// Otherwise pt is projected onto the dir axis, and dx is its distance from ip; dx is zero
		/// unless dxy is positive. For each pair of edges, one from A and one from B, the code
		/// finds the range of axis distances each edge can carry a corner for. The first pair whose
		/// shared range holds dx is built at dx.
		/// </summary>
		protected double BuildCrossSegment(CrossPoint crossPoint, PointF pt){
			try {
			    if((crossPoint.ip - new vector2(pt)).r < 5) return 0;
			    
				double dxy, dxxyy = 0, dist;
				vector2 pxy, pxxyy;
				dist = vector2.distancePointAxis(new vector2(pt), crossPoint.ip, crossPoint.ip + crossPoint.dir, out pxy, out dxy);
				
				int ax = 1, bx = 1;
				
				double dx = (dxy > 0? (pxy - crossPoint.ip).r: 0);
				
				if(dx > 0){
					for (int i = 1; i < crossPoint.segmentA.path.Length; ++i) 
					{
						vector2 v2a1 = i > 1? crossPoint.segmentA.path[crossPoint.reverseA? crossPoint.segmentA.path.Length-i+1: i-2]: null;
						vector2 v2a2 = crossPoint.segmentA.path[crossPoint.reverseA? crossPoint.segmentA.path.Length-i: i-1];
						vector2 v2a3 = crossPoint.segmentA.path[crossPoint.reverseA? crossPoint.segmentA.path.Length-i-1: i];
						vector2 v2a = (v2a3 - v2a2).normalize();
						// Walking along A stops at a bend of more than 4 degrees, or where the
						// edge no longer heads along dir.
						if(v2a1 != null && (v2a2 - v2a1).normalize() % v2a < Math.Cos(Math.PI* 4/180.0) || v2a % crossPoint.dir <= 0) 
							break;
						pxxyy = vector2.intersectAxes(crossPoint.ip, crossPoint.ip + crossPoint.dir, v2a2, v2a2 + v2a.normal);
						// A circle centred where the edge normal at this vertex meets the axis
						// touches the edge at the vertex. dist1 is the axis distance from ip to
						// that circle's near side; dist2 does the same for the edge's far vertex.
						double dist1 = (pxxyy - crossPoint.ip ).r - (pxxyy - v2a2).r;
						pxxyy = vector2.intersectAxes(crossPoint.ip, crossPoint.ip + crossPoint.dir, v2a3, v2a3 + v2a.normal);
						double dist2 = (pxxyy - crossPoint.ip ).r - (pxxyy - v2a3).r;
						for (int j = 1; j < crossPoint.segmentB.path.Length; ++j) 
						{
							vector2 v2b1 = j > 1?  crossPoint.segmentB.path[crossPoint.reverseB? crossPoint.segmentB.path.Length-j+1: j-2]: null;
							vector2 v2b2 = crossPoint.segmentB.path[crossPoint.reverseB? crossPoint.segmentB.path.Length-j: j-1];
							vector2 v2b3 = crossPoint.segmentB.path[crossPoint.reverseB? crossPoint.segmentB.path.Length-j-1: j];
							vector2 v2b = (v2b3 - v2b2).normalize();
							if(v2b1 != null && (v2b2 - v2b1).normalize() % v2b < Math.Cos(Math.PI* 4/180.0) ||
							   v2b % crossPoint.dir <= 0 ||  v2a % v2b > v2a % crossPoint.dir ||
							   v2a % v2b > v2b % crossPoint.dir) 
								break;
							pxxyy = vector2.intersectAxes(crossPoint.ip, crossPoint.ip + crossPoint.dir, v2b2, v2b2 + v2b.normal);
							double dist3 = (pxxyy - crossPoint.ip ).r - (pxxyy - v2b2).r;
							pxxyy = vector2.intersectAxes(crossPoint.ip, crossPoint.ip + crossPoint.dir, v2b3, v2b3 + v2b.normal);
							double dist4 = (pxxyy - crossPoint.ip ).r - (pxxyy - v2b3).r;
							// Skips pairs whose ranges do not overlap; otherwise it narrows to the
							// shared range [mindist, maxdist].
							if(Math.Max(dist1, dist2) < Math.Min(dist3, dist4) || Math.Max(dist3, dist4) < Math.Min(dist1, dist2)) continue;
							double mindist = Math.Max(Math.Min(dist1, dist2), Math.Min(dist3, dist4));
							double maxdist = Math.Min(Math.Max(dist1, dist2), Math.Max(dist3, dist4));
							if(dx >= mindist && dx <= maxdist) {
								BuildCrossSegmentPath(crossPoint, dx, i, j);
								return (dx);
							}
							// When dx lies beyond every fitting range, the largest reachable
							// maxdist below dx is kept as the fallback. The handle then stops
							// there instead of failing.
							if(dx > maxdist && maxdist > dxxyy){
								dxxyy = maxdist;
								ax = i;
								bx = j;
							}
						}
					}
				}
				if(dxxyy > 0) BuildCrossSegmentPath(crossPoint, dxxyy, ax, bx);
				return dxxyy;
			}
			catch(Exception e){
				Console.Error.WriteLine(e);
			}
			return 0;
		}
		
		/// <param name="newCrossPoints">CrossPoint object ArrayList</param>
		/// <param name="oldCrossPoints">CrossPoint object ArrayList</param>
		public void UpdateCrossPoints(ArrayList newCrossPoints, ArrayList oldCrossPoints){
			Invalidate();
			try {
			    foreach (RoadSegment seg in m_segments)
			    {
			    	seg.Reset();
			    }
			    
			    for (int i=0; i < newCrossPoints.Count; ++i) 
			    {
			    	CrossPoint cp = (CrossPoint)newCrossPoints[i];
			    	if(oldCrossPoints != null)
			    	{
			    		int idx = -1;
			    		double x = 1000;
				    	for (int j=0; j < oldCrossPoints.Count; j ++) 
				    	{
				    		CrossPoint op = (CrossPoint)oldCrossPoints[j];
				    		if((op.ip - cp.ip).r < x){
				    			idx = j;
				    			x = (op.ip - cp.ip).r;
				    		}
				    	}
				    	if(idx > -1) cp.dist = ((CrossPoint)oldCrossPoints[idx]).dist;
			    	}
			    	cp.dist = BuildCrossSegment(cp, cp.toPointF(false));
			    }
		    }catch(Exception e){
				Console.Error.WriteLine(e);
			}
			Invalidate();
		}
		
		public void UpdateGeometry(){
		    Invalidate();
			try {
				// The old handle list is kept, so distances carry over to the rebuilt handles by
				// nearest position.
				ArrayList oldCrossPoints = m_crossPoints;
				ArrayList drawRoads = new ArrayList();
				DrawRoad drawRoad = null;
				foreach (DrawObject obj in document.drawObjects)
				{
					if( (drawRoad = obj as DrawRoad) != null && drawRoad.boundPath != null && drawRoad.boundPath.Length > 2 )
					{
						drawRoads.Add(drawRoad);
					}
				}
				
				m_segments.Clear();
				// Runs in order: crossings, then segments into the freshly cleared m_segments,
				// then handles, then corners.
				UpdateCrossPoints(m_crossPoints = BuildCrossPoints(BuildRoadSegments(m_segments, GetIntersection(drawRoads), drawRoads), m_segments), oldCrossPoints);
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
		}

		/// <returns>
		/// CrossPoint object ArrayList
		/// </returns>
		public ArrayList DuplicateCrossPoints(){
			try {
			    ArrayList newCrossPoints = new ArrayList();
    		    foreach(CrossPoint cp in m_crossPoints)
    		    {
    		       newCrossPoints.Add(new CrossPoint(cp));
    		    }
    		    return newCrossPoints;
		    }
		    catch(Exception e){
				Console.Error.WriteLine(e);
			}
		    return null;
		}
		
		/// <summary>
		/// save current status of crossPoints
		/// </summary>
		public void HoldCrossPoints(){
			// Records an undo step only while the global hold is active.
			if(V.Core.UndoRedo.Hold.holdGlobal.holding) V.Core.UndoRedo.Hold.holdGlobal.Put(new Restore_HandlePosition(this));
		}
		#region Classes
		/// <summary>
		/// road segment class define
		/// </summary>
		public class RoadSegment {

			protected vector2[] m_path;
			protected vector2[] m_originPath;
			protected vector2[] m_boundPath;
			
			/// <summary>
			/// Construct Road Segment with path
			/// </summary>
			public RoadSegment(vector2[] path) {
				m_frame = RectangleF.Inflate(vector2.boundary(m_originPath = m_path = path), 1, 1);
			}
	
			public vector2[] path {
				get {
					return m_path;
				}
				set {
					try {
						// boundPath and frame are recomputed on every assignment; an exception is
						// printed and leaves the fields partly updated.
						ArrayList revArray = new ArrayList(m_path = value);
						revArray.Reverse();
						revArray.AddRange(m_originPath);
						m_frame = RectangleF.Inflate(vector2.boundary(m_boundPath = (vector2[])revArray.ToArray(typeof(vector2))), 1, 1);
					}catch(Exception e){
				    	Console.Error.WriteLine(e);
				    }
				}
			}
			
			public vector2[] originPath {
				get {
					return m_originPath;
				}
			}
			
			public vector2[] boundPath {
				get {
					return m_boundPath;
				}
			}
			
			protected RectangleF m_frame = RectangleF.Empty;
			public RectangleF frame {
				get {
					return m_frame;
				}
			}
			
			/// <summary>
			/// Drops any corner cut; boundPath stays null until path is set again.
			/// </summary>
			public void Reset(){
				m_frame = RectangleF.Inflate(vector2.boundary(m_path = m_originPath), 1, 1);
				m_boundPath = null;
			}
		};


		/// <summary>
		/// One entry per crossing or path end. id is the edge index and dist is the distance from
		/// that edge's start. dir is the edge normal, and hit is false for end markers.
		/// </summary>
		public class IntersectPoint : IComparer
		{
			public vector2[] path;
			
			public vector2 ip = vector2.empty;
			public vector2 dir = vector2.empty;
			public double dist;
			public int id;
			public bool hit = true;

			public IntersectPoint (){}
			
			public IntersectPoint (vector2[] path, vector2 ip, vector2 dir, double dist, int id, bool hit)
			{
				this.path = path;
				this.ip = ip;
				this.dir = dir;
				this.dist = dist;
				this.id = id;
				this.hit = hit;
			}

			/// <summary>
			/// IComparer implementation
			/// </summary>
			public int Compare(object x, object y){
				IntersectPoint ip1 = (IntersectPoint)x;
				IntersectPoint ip2 = (IntersectPoint)y;
				if (ip1.path == ip2.path) 
				{
					if (ip1.id == ip2.id) 
					{
						if (ip1.dist == ip2.dist) 
							return 0;
						else
							return ip1.dist < ip2.dist? -1: 1;
					} else return (ip1.id < ip2.id? -1: 1);
				} else return ip1.path.GetHashCode() < ip2.path.GetHashCode()? -1: 1;
			}		
				
			/// <summary>
			/// Two entries match on the same path, edge and point; dist is not compared.
			/// </summary>
			public bool equals(IntersectPoint p){
				return path == p.path && ip.equals(p.ip) && id == p.id;
			}
		};

		/// <summary>
		/// Only position and distance are serialized, as the attributes x, y and d. The getters
		/// divide by 100 and negate y; for example, ip (250,-300) with dist 400 gives x 2.5, y 3
		/// and d 4.
		/// </summary>
		public class CrossPoint {
		    [XmlIgnore]
			public double dist;
		    [XmlIgnore]
			public vector2 ip = vector2.empty;
		    [XmlIgnore]
			public vector2 dir = vector2.empty;
		    [XmlIgnore]
			public RoadSegment segmentA, segmentB;
		    [XmlIgnore]
			public bool reverseA, reverseB;
		    [XmlIgnore]
			public double radiusA, radiusB;
			
			public CrossPoint(){
			}
			
			/// <summary>
			/// Copies position, direction and distance only; the copy has no segments and cannot
			/// build a corner.
			/// </summary>
			public CrossPoint(CrossPoint cp){
				ip = new vector2(cp.ip);
				dir = new vector2(cp.dir);
				dist = cp.dist;
			}
			
			public CrossPoint(vector2 ip, vector2 dir, double dist, RoadSegment a, RoadSegment b, bool reverseA, bool reverseB){
			    this.ip = ip;
			    this.dir = dir;
			    this.dist = dist;
			    segmentA = a;
			    segmentB = b;
				this.reverseA = reverseA;
				this.reverseB = reverseB;
			}

			public PointF toPointF(bool bOrigin) 
			{
			    if(!bOrigin)return (dir * dist + ip).toPointF();
			    else return ip.toPointF();
			}

			[Browsable(false)]
			[XmlAttribute("x")]
			public double XMLx {
				get { return ip.x / 100; }
				set { ip.x = value * 100; }
			}
			
			[Browsable(false)]			
			[XmlAttribute("y")]
			public double XMLy {
				get { return -ip.y / 100; }
				set { ip.y = -value * 100; }
			}
			
			[Browsable(false)]
			[XmlAttribute("d")]
			public double XMLd {
				get { return dist / 100; }
				set { dist = value * 100; }
			}
		}
		#endregion
		#region UndoRedo
		/// <summary>
		/// Holds a snapshot of the handles taken when the step is created. Restore swaps that
		/// snapshot with the current state whether bUndo is true or false, so one object serves
		/// both undo and redo.
		/// </summary>
		public class Restore_HandlePosition : V.Core.UndoRedo.IRestore, IDisposable {
			private DrawRoadManager m_drawRoadManager;
			private ArrayList m_crossPoints;

			public Restore_HandlePosition(DrawRoadManager drawRoadManager) {
				m_crossPoints = (m_drawRoadManager = drawRoadManager).DuplicateCrossPoints();
			}

			public void Dispose() {
				if(m_crossPoints != null) m_crossPoints.Clear();
				m_drawRoadManager = null;
				m_crossPoints = null;
			}

			public string description {
				get {
					return Language.languageGlobal.GetExpresion("setpos", "set position");
				}
			}

			public void Restore(bool bUndo) {
				// The current state is copied before the stored one is applied, so the next call
				// can switch back.
				ArrayList v = m_drawRoadManager.DuplicateCrossPoints();
				m_drawRoadManager.UpdateCrossPoints(m_drawRoadManager.crossPoints, m_crossPoints);
				m_crossPoints = v;
			}
		};
		#endregion
	}
}
