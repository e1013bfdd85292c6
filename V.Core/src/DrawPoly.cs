/*
 * Models a drawable line or polygon whose vertices are stored in internal units of one hundredth
 * of a metre, with y flipped relative to the XML and tooltip values. Property setters, handle
 * moves and vertex loading call UpdateGeometry, which copies the vertices into a centre path and
 * then builds one filled outline per dash. It gets each dash from GetSegment and thickens it with
 * GetPolyPoints, packing all outlines into one array whose sizes are kept in a parallel list.
 * Drawing, hit testing and GetPath(int) walk that packed array by those sizes. Setters record undo
 * snapshots through the nested restore classes only while the global Hold is holding.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;

using V.Core.Utils.ComponentModel;
using V.Core.UndoRedo;
using V.Lang;
using V.Forms;

namespace V.Core
{
    /// <summary>
    /// A line or polygon drawn as filled outlines. It can be split into dashes of length1 metres
    /// separated by gaps of length2 metres.
    /// </summary>
    [TypeConverter(typeof(V.Core.Utils.ComponentModel.DefaultTypeConverter))]
    public class DrawPoly : DrawObject
    {
        #region Nested types

        /// <summary>
        /// One vertex. Only the scaled XMLx and XMLy attributes are serialized, so pos itself never
        /// appears in the XML.
        /// </summary>
        public class PolyPoint
        {
            /// <summary>
            /// Position in internal units, where 100 units make one metre.
            /// </summary>
            [XmlIgnore]
            public vector2 pos = vector2.empty;

            public PolyPoint()
            {
            }
            public PolyPoint(double x, double y)
            {
                pos.x = x;
                pos.y = y;
            }
            public PolyPoint(vector2 v)
            {
                pos.x = v.x;
                pos.y = v.y;
            }
            public PolyPoint(PointF pt)
            {
                pos.x = pt.X;
                pos.y = pt.Y;
            }
            public PointF ToPointF()
            {
                return pos.toPointF();
            }

            /// <summary>
            /// Converts to metres for XML, for example pos.x 250 is written as 2.5 and read back as
            /// 250.
            /// </summary>
            [XmlAttribute("x")]
            [Browsable(false)]
            public double XMLx
            {
                get { return pos.x / 100; }
                set { pos.x = value * 100; }
            }
            /// <summary>
            /// Negates y as well as scaling it, so pos.y 300 is written as -3 and -3 is read back
            /// as 300.
            /// </summary>
            [XmlAttribute("y")]
            [Browsable(false)]
            public double XMLy
            {
                get { return -pos.y / 100; }
                set { pos.y = -value * 100; }
            }
        }

        /// <summary>
        /// Undo record for a colour change. It holds the colour from before the change.
        /// </summary>
        public class Restore_Color : V.Core.UndoRedo.IRestore, IDisposable
        {
            private DrawPoly m_drawObject;
            private Color m_color = Color.Empty;

            public Restore_Color(DrawPoly drawObject)
            {            
                m_color = (m_drawObject = drawObject).color;
            }
            #region IDisposable-Member

            public void Dispose()
            {
                m_drawObject = null;
            }
            #endregion
            #region IRestore-Member

            public string description
            {
                get
                {
                    return Language.languageGlobal.GetExpresion("setcolor", "set color");
                }
            }            
            /// <summary>
            /// Swaps the stored colour with the current one, so the same record can be applied
            /// again for redo; bUndo is not needed. The change goes through the color property,
            /// which rebuilds the pen and brush.
            /// </summary>
            public void Restore(bool bUndo)
            {
                Color co = m_drawObject.color;
                m_drawObject.color = m_color;
                m_color = co;
            }
            #endregion
        }

        /// <summary>
        /// Undo record for the closed flag, width and both lengths, all captured together by the
        /// constructor.
        /// </summary>
        public class Restore_Params : V.Core.UndoRedo.IRestore, IDisposable
        {
            private DrawPoly m_drawObject;
            /// <summary>
            /// These defaults are always replaced in the constructor by the object's current
            /// values.
            /// </summary>
            private bool m_closed = false;
            private double m_length1 = 0;
            private double m_length2 = DrawPoly.c_minLength;
            private double m_width = 0.2;

            public Restore_Params(DrawPoly drawObject)
            {
                m_drawObject = drawObject;
                m_closed = drawObject.closed;
                m_width = drawObject.width;
                m_length1 = drawObject.length1;
                m_length2 = drawObject.length2;
            }
            #region IDisposable-Member

            public void Dispose()
            {
                m_drawObject = null;
            }
            #endregion
            #region IRestore-Member

            public string description
            {
                get
                {
                    return Language.languageGlobal.GetExpresion("setparams", "set params");
                }
            }            
            /// <summary>
            /// Swaps all four values with the object's current ones so the record toggles between
            /// undo and redo. Each assignment goes through the clamping property setter and
            /// rebuilds the geometry.
            /// </summary>
            public void Restore(bool bUndo)
            {
                bool co = m_drawObject.closed;
                m_drawObject.closed = m_closed;
                m_closed = co;

                double d = m_drawObject.width;
                m_drawObject.width = m_width;
                m_width = d;

                d = m_drawObject.length1;
                m_drawObject.length1 = m_length1;
                m_length1 = d;

                d = m_drawObject.length2;
                m_drawObject.length2 = m_length2;
                m_length2 = d;
            }
            #endregion
        }

        #endregion

        #region Variables
        /// <summary>
        /// Limits in metres used to clamp the width and length properties and to set up the track
        /// bars.
        /// </summary>
        public const double c_minWidth = 0.01;
        public const double c_maxWidth = 30;
        public const double c_minLength = 0.1;
        public const double c_maxLength = 10;

        /// <summary>
        /// Copy of the vertex positions, rebuilt by UpdateGeometry. Used for the frame and for
        /// snapping in GetPath.
        /// </summary>
        protected vector2[] m_centerPath;
        /// <summary>
        /// All outline polygons laid end to end. The number of points in each one is kept in
        /// m_pcount, in the same order.
        /// </summary>
        protected vector2[] m_boundPath;
        /// <summary>
        /// Boxed int sizes of the polygons in m_boundPath. Each consumer adds them up to find where
        /// each polygon starts.
        /// </summary>
        protected ArrayList m_pcount = new ArrayList();

        /// <summary>
        /// Vertices as PolyPoint objects, in drawing order.
        /// </summary>
        protected ArrayList m_points = new ArrayList();

        protected double m_width = 0.2;
        protected double m_length1;
        protected double m_length2 = c_minLength;
        protected bool m_closed;

        /// <summary>
        /// New objects start with the colour most recently set while Hold was holding.
        /// </summary>
        protected Color m_color = lastColor;
        protected Pen m_colorPen = new Pen(lastColor, 0f);
        protected Brush m_colorBrush = new SolidBrush(lastColor);

        /// <summary>
        /// Shared across all instances. The color setter updates it only when an undo record is
        /// made.
        /// </summary>
        public static Color lastColor = Color.Yellow;

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless constructor for XML deserialization. The geometry is built when
        /// XMLpolyPoints is set.
        /// </summary>
        public DrawPoly()
        {
        }

        /// <summary>
        /// Builds the object from raw points and computes its outlines at once.
        /// </summary>
        public DrawPoly(Document document, vector2[] points, bool closed)
            : base(document)
        {
            Invalidate();
            m_points.Clear();
            // Consecutive duplicate vertices are dropped so that no segment has zero length, which
            // would give a zero normal when the outline is offset. The first point is always
            // kept.
            if (points != null)
                for (int i = 0; i < points.Length; i++)
                    if (i == 0 || !points[i].equals(points[i - 1]))
                        m_points.Add(new PolyPoint(points[i]));
            m_closed = closed;
            // Must run after m_closed is set, because segmentCount and GetPolyPoints read it.
            UpdateGeometry();
            Invalidate();
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [XmlIgnore]
        public override uint priority
        {
            get { return 5; }
        }

        /// <summary>
        /// Union of the outline bounds and the centre-line bounds, so a zero-area outline still
        /// yields the vertex extent. The setter is ignored because the frame is derived from the
        /// vertices.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override RectangleF frame
        {
            get { return RectangleF.Union(vector2.boundary(m_boundPath), vector2.boundary(m_centerPath)); }
            set { }
        }

        #endregion

        #region Handles

        /// <summary>
        /// One handle per vertex, numbered from 1. Handle 0 is the move-whole-object handle and is
        /// not counted here.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override int numHandles
        {
            get { return m_points.Count; }
        }

        [TranslateAttribute("color", "color", "Misc")]
        [Browsable(true)]
        [XmlIgnore]
        [Category("Misc")]
        [MergableProperty(true)]
        public Color color
        {
            get { return m_color; }
            set
            {
                // Identical colours are ignored, so they create no undo entry and no redraw.
                if (m_color != value)
                {
                    // The snapshot is taken before m_color changes, because Restore_Color reads
                    // the current colour in its constructor.
                    if (Hold.holdGlobal.holding)
                    {
                        Hold.holdGlobal.Put(new Restore_Color(this));
                        lastColor = value;
                    }
                    OnPreChange();
                    m_color = value;
                    m_colorPen = new Pen(m_color, 0f);
                    m_colorBrush = new SolidBrush(m_color);
                    Invalidate();
                    OnPostChange();
                }
            }
        }

        [TranslateAttribute("closed", "closed", "Data")]
        [Browsable(true)]
        [XmlIgnore]
        [Category("Data")]
        [MergableProperty(true)]
        public bool closed
        {
            // Reports closed only with at least three vertices, so a two-point line stays open
            // even if m_closed was loaded as true.
            get { return m_closed && (m_points.Count > 2); }
            set
            {
                // The stored value is forced to false below three vertices. Asking to close a
                // two-point line therefore changes nothing and records no undo step.
                bool b = value && (m_points.Count > 2);
                if (m_closed != b)
                {
                    // Restore_Params is created before any field changes so it captures the old
                    // values. Invalidate runs once before the change and once after
                    // UpdateGeometry, so the region for both the old and the new shape is
                    // refreshed.
                    if (Hold.holdGlobal.holding)
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    OnPreChangeFrame();
                    Invalidate();
                    m_closed = b;
                    UpdateGeometry();
                    Invalidate();
                    OnPostChangeFrame();
                }
            }
        }

        [TranslateAttribute("width", "width [m]", "Data")]
        [Browsable(true)]
        [XmlIgnore]
        [Category("Data")]
        [MergableProperty(true)]
        public double width
        {
            get { return m_width; }
            set
            {
                // Clamps to the range 0.01 to 30 metres. For example 50 becomes 30, and a value
                // that clamps to the current width does nothing.
                double d = Math.Min(Math.Max(value, c_minWidth), c_maxWidth);
                if (m_width != d)
                {
                    if (Hold.holdGlobal.holding)
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    OnPreChangeFrame();
                    Invalidate();
                    m_width = d;
                    UpdateGeometry();
                    Invalidate();
                    OnPostChangeFrame();
                }
            }
        }

        [TranslateAttribute("length1", "length 1 [m]", "Data")]
        [Browsable(true)]
        [XmlIgnore]
        [Category("Data")]
        [MergableProperty(true)]
        public double length1
        {
            get { return m_length1; }
            set
            {
                // Zero is allowed and means no dashes: segmentCount and GetSegment then treat the
                // whole line as one piece.
                double d = Math.Min(Math.Max(value, 0), c_maxLength);
                if (m_length1 != d)
                {
                    if (Hold.holdGlobal.holding)
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    OnPreChangeFrame();
                    Invalidate();
                    m_length1 = d;
                    UpdateGeometry();
                    Invalidate();
                    OnPostChangeFrame();
                }
            }
        }

        [TranslateAttribute("length2", "length 2 [m]", "Data")]
        [Browsable(true)]
        [XmlIgnore]
        [Category("Data")]
        [MergableProperty(true)]
        public double length2
        {
            get { return m_length2; }
            set
            {
                // The gap length cannot go below c_minLength, so by this path it never reaches
                // zero.
                double d = Math.Min(Math.Max(value, c_minLength), c_maxLength);
                if (m_length2 != d)
                {
                    if (Hold.holdGlobal.holding)
                        Hold.holdGlobal.Put(new Restore_Params(this));
                    OnPreChangeFrame();
                    Invalidate();
                    m_length2 = d;
                    UpdateGeometry();
                    Invalidate();
                    OnPostChangeFrame();
                }
            }
        }


        #endregion

        #region Handle-Methods

        /// <summary>
        /// Shows the vertex under a handle in metres relative to the document reference. For
        /// example pos (1250, -300) with a zero reference shows x 12.50 and y 3.00. Any error, and
        /// handle 0, falls back to the base tooltip.
        /// </summary>
        public override string GetToolTip(PointF pt, int handle, bool capture)
        {
            try
            {
                if (handle >= 1 && handle <= m_points.Count)
                {
                    vector2 v = ((PolyPoint)m_points[handle - 1]).pos;
                    return String.Format("x: {0} m; y: {1} m",
                        (v.x / 100 - document.vbm_x).ToString("f2"),
                        (-v.y / 100 - document.vbm_y).ToString("f2"));
                }
            }
            catch (Exception)
            {
            }
            return base.GetToolTip(pt, handle, capture);
        }

        /// <summary>
        /// Handle 0 moves the whole object. Each vertex handle gets the all-direction sizing
        /// cursor.
        /// </summary>
        public override Cursor GetHandleCursor(int handle)
        {
            switch (handle)
            {
                case 0:
                    return Cursors.NoMove2D;
                default:
                    return Cursors.SizeAll;
            }
        }

        public override PointF GetHandlePosition(int handle)
        {
            // Any handle outside 1..Count, including handle 0, reports the first vertex, which is
            // the anchor that handle 0 drags. With no vertices the result is the empty point.
            if (handle >= 1 && handle <= m_points.Count)
                return ((PolyPoint)m_points[handle - 1]).ToPointF();
            else if (m_points.Count > 0)
                return ((PolyPoint)m_points[0]).ToPointF();
            return PointF.Empty;
        }

        /// <summary>
        /// Handle 0 translates every vertex. A higher handle moves only its own vertex.
        /// </summary>
        public override void SetHandlePosition(int handle, PointF pt)
        {
            if (handle >= 0 && handle <= m_points.Count)
            {
                // A move to the current position is skipped, so clicks without motion create no
                // undo entry.
                if (GetHandlePosition(handle) != pt)
                {
                    if (Hold.holdGlobal.holding)
                        Hold.holdGlobal.Put(new Restore_HandlePosition(this, handle));
                    OnPreChangeFrame();
                    Invalidate();

                    if (handle == 0)
                    {
                        if (m_points.Count > 0)
                        {
                            // The offset is measured from the first vertex and added to all of
                            // them. For example, moving handle 0 from (100,100) to (150,80) adds
                            // (50,-20) to each point.
                            vector2 d = new vector2(pt) - ((PolyPoint)m_points[0]).pos;
                            foreach (PolyPoint p in m_points)
                                p.pos += d;
                        }
                    }
                    else
                    {
                        ((PolyPoint)m_points[handle - 1]).pos.x = pt.X;
                        ((PolyPoint)m_points[handle - 1]).pos.y = pt.Y;
                    }

                    UpdateGeometry();                    
                    Invalidate();
                    OnPostChangeFrame();
                }
            }
        }

        #endregion

        #region object methods

        /// <summary>
        /// Fills each packed outline separately by walking m_pcount offsets. When selected it also
        /// traces each outline with the theme selection pen.
        /// </summary>
        public override void Draw(IRenderer renderer, DrawingStyle drawingStyle)
        {
            if (Cull(renderer))
                return;

            try
            {
                // Offsets restart at zero for the fill pass and again for the selection pass,
                // because both walk the same packed array.
                if ((drawingStyle & DrawingStyle.ActiveObject) != 0)
                {
                    int off = 0;
                    foreach (int psize in m_pcount)
                    {
                        renderer.FillPolygon(m_colorBrush, vector2.toPointF(m_boundPath, off, psize));
                        off += psize;
                    }
                }

                if ((drawingStyle & DrawingStyle.Selection) != 0 && selected)
                {
                    int off = 0;
                    foreach (int psize in m_pcount)
                    {
                        renderer.DrawPolygon(Theme.themeGlobal.selectionPen, vector2.toPointF(m_boundPath, off, psize));
                        off += psize;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }

            // Only the Handle bit is passed to the base class, so it draws handles and nothing
            // else.
            base.Draw(renderer, drawingStyle & DrawingStyle.Handle);
        }

        public override bool Intersect(RectangleF rc)
        {
            // Cheap frame test first. Only rectangles that touch the frame are tested against each
            // outline.
            if (!frame.IntersectsWith(rc))
                return false;
            try
            {
                vector2[] rect = new vector2[]
                {
                    new vector2(rc.Left, rc.Top),
                    new vector2(rc.Right, rc.Top),
                    new vector2(rc.Right, rc.Bottom),
                    new vector2(rc.Left, rc.Bottom)
                };
                int off = 0;
                foreach (int psize in m_pcount)
                {
                    // The selection rectangle is tested as a four-point polygon against one
                    // outline at a time. The first hit ends the search.
                    if (vector2.testIntersect(rect, 0, 4, m_boundPath, off, psize))
                        return true;
                    off += psize;
                }
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }
            return false;
        }

        /// <summary>
        /// Offers the centre polyline, not the outline, as a snapping reference when pt lies within
        /// maxDist of it. Otherwise, or on error, returns null.
        /// </summary>
        public override vector2[] GetPath(PointF pt, double maxDist, out bool reference, out string info)
        {
            reference = true;
            info = null;
            try
            {
                int index;
                double dist = 0;
                vector2 v = null;

                if (m_centerPath != null && vector2.distance(new vector2(pt), m_centerPath, 0, m_centerPath.Length, out index, out v, out dist) != null && Math.Abs(dist) < maxDist)
                    return m_centerPath;
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }
            return null;
        }

        #endregion

        #region polygon

        /// <summary>
        /// Number of dashes. It is 1 when closed, when either length is zero, and always at least
        /// 1.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public int segmentCount
        {
            get
            {
                if (m_closed || m_length1 == 0 || m_length2 == 0)
                    return 1;
                vector2 v0 = null;
                double d = 0;
                for (int i = 0; i < m_points.Count; i++)
                {
                    vector2 v = ((PolyPoint)m_points[i]).pos;
                    if (v0 != null)
                    {
                        d += (v - v0).r;
                    }
                    v0 = v;
                }

                // The total length is converted to metres and divided by the dash period, and a
                // partial last period adds one dash. For example, 2600 units with lengths 2 and 3
                // gives 26 / 5 = 5 whole periods plus a remainder, so 6.
                return Math.Max((m_length1 > 0 && m_length2 > 0 ? (int)(d / 100 / (m_length1 + m_length2)) + (d / 100 % (m_length1 + m_length2) > 0 ? 1 : 0) : 1), 1); 
            }
        }

        /// <summary>
        /// Returns the vertex run of one dash, cut at interpolated start and end points. When
        /// dashing is off or segment is negative, it returns all vertices.
        /// </summary>
        public vector2[] GetSegment(int segment)
        {
            ArrayList points = new ArrayList();
            if (m_closed || m_length1 == 0 || m_length2 == 0 || segment < 0)
            {
                foreach (PolyPoint pp in m_points)
                    points.Add(pp.pos);
            }
            else
            {
                vector2 v0 = null;
                // Start of the dash, in internal units along the path. For example, with lengths 2
                // and 3, segment 1 starts at 500.
                double d = (m_length1 + m_length2) * 100 * segment;
                double l = 0;
                
                bool first = true;

                for (int i = 0; i < m_points.Count; i++)
                {
                    vector2 v = ((PolyPoint)m_points[i]).pos;
                    if (v0 != null)
                    {
                        double dv0 = (v - v0).r;
                        // l is the path length before the current edge. When the dash start falls
                        // on this edge, the start is interpolated and d moves forward by length1
                        // to the dash end. A zero-length edge uses its end vertex.
                        if (first && l <= d && d <= l + dv0)
                        {
                            points.Add(dv0 > 0 ? (v - v0) * (d - l) / dv0 + v0 : v);
                            d += m_length1 * 100;
                            first = false;
                        }
                        // This also runs on the edge where the start was found, so a dash that
                        // begins and ends on the same edge gives two points. With edge
                        // (0,0)-(1000,0), segment 1 and lengths 2 and 3, the result is (500,0) and
                        // (700,0).
                        if (!first)
                        {
                            if (l <= d && d <= l + dv0)
                            {
                                points.Add(dv0 > 0 ? (v - v0) * (d - l) / dv0 + v0 : v);
                                break;
                            }
                            // The dash end lies past this edge, so the edge's end vertex is kept.
                            // If the path runs out first, the dash stops at the last vertex.
                            points.Add(v);
                        }
                        l += dv0;
                    }
                    v0 = v;
                }
            }
            return (vector2[])points.ToArray(typeof(vector2));
        }

        /// <summary>
        /// For an open path with a width, offsets the points to both sides by half the width (width
        /// times 100 divided by 2) and returns a closed outline. Otherwise it returns the object's
        /// own vertices.
        /// </summary>
        public vector2[] GetPolyPoints(vector2[] points)
        {
            ArrayList p = new ArrayList();
            if (!m_closed && m_width > 0)
            {
                ArrayList ap = new ArrayList();

                // The first pass walks the edges forward and the second walks them backward. The
                // reversed direction flips the perpendicular, so the second pass traces the other
                // side and the outline closes.
                for (int i = 0; i < 2; i++)
                {
                    for (int i0 = i == 0 ? 0 : points.Length - 1; i == 0 ? i0 < points.Length - 1 : i0 > 0; )
                    {
                        vector2 v0 = points[i0];
                        vector2 v1 = points[i == 0 ? i0 + 1 : i0 - 1];
                        // Unit direction turned to its perpendicular and scaled to half the width.
                        // For example, width 0.2 gives an offset of 10 units.
                        vector2 n = (v1 - v0).normalize().normal * m_width * 50;

                        ap.Add(v0 + n);
                        ap.Add(v1 + n);

                        if (i == 0)
                            i0++;
                        else
                            i0--;
                    }
                }

                // Each pair of offset edges that follow each other in the list are joined by
                // replacing their shared endpoints with the intersection of the two lines. This
                // also pairs the last forward edge with the first backward edge at the line's end.
                // When no intersection is returned, the points are left as they are.
                for (int i = 0; i < ap.Count - 3; i += 2)
                {
                    double tp0;
                    vector2 v0 = vector2.intersectLines((vector2)ap[i], (vector2)ap[i + 1], (vector2)ap[i + 2], (vector2)ap[i + 3], out tp0);
                    if (v0 != null)
                        ap[i + 2] = ap[i + 1] = v0;
                }

                // Drops points that repeat the previous one, such as those created when two joined
                // endpoints coincide.
                for (int i = 0; i < ap.Count; i++)
                    if (i == 0 || !((vector2)ap[i]).equals((vector2)ap[i - 1]))
                        p.Add((vector2)ap[i]);
            }
            else
            {
                // Closed shapes are filled from their vertices as they are, without a width
                // offset.
                foreach (PolyPoint pp in m_points)
                    p.Add(pp.pos);
            }
            return (vector2[])p.ToArray(typeof(vector2));
        }

        /// <summary>
        /// Rebuilds m_centerPath, m_boundPath and m_pcount from m_points. It must run after any
        /// change to vertices, width, lengths or closed for drawing and hit tests to match.
        /// </summary>
        public void UpdateGeometry()
        {
            try
            {
                ArrayList points = new ArrayList();
                foreach (PolyPoint pp in m_points)
                    points.Add(pp.pos);
                m_centerPath = (vector2[])points.ToArray(typeof(vector2));

                points.Clear();
                m_pcount.Clear();

                // Dashes are added from the last to the first, so the outline of the final dash
                // comes first in m_boundPath and GetPath(0).
                for (int b = this.segmentCount - 1; b >= 0; b--)
                {
                    try
                    {
                        // A dash that throws is skipped. Its points and its size are added only
                        // after both calls succeed, so the offsets stay consistent.
                        vector2[] p = GetPolyPoints(GetSegment(b));
                        points.AddRange(p);
                        m_pcount.Add(p.Length);
                    }
                    catch (Exception ex)
                    {
                        System.Console.Error.WriteLine(ex);
                    }
                }

                m_boundPath = (vector2[])points.ToArray(typeof(vector2));
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }
        }

        /// <summary>
        /// Number of outline polygons packed in m_boundPath.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public int pathCount
        {
            get
            {
                return m_pcount.Count;
            }
        }

        /// <summary>
        /// Returns the points of outline number path. An index at or beyond pathCount gives an
        /// empty array, and a negative index gives the first outline.
        /// </summary>
        public vector2[] GetPath(int path)
        {
            ArrayList points = new ArrayList();
            try
            {
                int off = 0;
                foreach (int psize in m_pcount)
                {
                    // Each earlier outline is skipped by adding its size to the running offset.
                    if (path-- > 0)
                        off += psize;
                    else
                    {
                        for (int p = psize; p > 0; p--)
                        {
                            points.Add(m_boundPath[off]);
                            off++;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }
            return (vector2[])points.ToArray(typeof(vector2));
        }
        #endregion

        #region trackbar menus

        public override bool HasTrackBarMenu()
        {
            return true;
        }

        /// <summary>
        /// Adds a line/polygon toggle and track bars bound by name to width, length1 and length2,
        /// using the same limits the setters clamp to.
        /// </summary>
        protected override object InitTrackBarMenu(TrackBarListForm trackBarMenu, PointF pt)
        {
            try
            {
                // The button caption shows the current state and is updated after each toggle in
                // _closed_button_Click.
                V.Forms.Button b = trackBarMenu.AddButton(Language.languageGlobal.GetExpresion(closed ? "polygon":"line", closed ? "polygon" : "line"), null, "");
                if (b != null)
                    b.Click += new EventHandler(_closed_button_Click);

                trackBarMenu.AddTrackBar(this, "width", c_minWidth, c_maxWidth, c_minWidth, Language.languageGlobal.GetExpresion("width", "width"), Language.languageGlobal.GetExpresion("metre", "m"));
                trackBarMenu.AddTrackBar(this, "length1", 0, c_maxLength, c_minLength, Language.languageGlobal.GetExpresion("length1", "length 1"), Language.languageGlobal.GetExpresion("metre", "m"));
                trackBarMenu.AddTrackBar(this, "length2", c_minLength, c_maxLength, c_minLength, Language.languageGlobal.GetExpresion("length2", "length 2"), Language.languageGlobal.GetExpresion("metre", "m"));

                // Snapshot taken when the menu opens, before any track bar changes, so that state
                // can be restored as one step.
                if (Hold.holdGlobal.holding)
                    Hold.holdGlobal.Put(new Restore_Params(this));

            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }
            return trackBarMenu.param;
        }

        /// <summary>
        /// Toggles through the closed property, so the undo record, the three-vertex rule and the
        /// geometry rebuild all apply.
        /// </summary>
        private void _closed_button_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Button b = sender as System.Windows.Forms.Button;
                if (b != null)
                {
                    closed = !closed;
                    b.Text = Language.languageGlobal.GetExpresion(closed ? "polygon" : "line", closed ? "polygon" : "line");
                }
                // Repaints the document control and reports a selection change. Track bar changes
                // do the same in _TrackBarMenu_PostChange.
                if (document.documentControl != null)
                    document.documentControl.Update();
                document.OnPostChangeSelection();
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex);
            }
        }

        /// <summary>
        /// Called after a track bar change, which reaches this object through the bound property
        /// setter.
        /// </summary>
        protected override void _TrackBarMenu_PostChange(object sender, V.Forms.TrackBar trackbar)
        {
            if (document.documentControl != null)
                document.documentControl.Update();
            document.OnPostChangeSelection();
        }
        #endregion

        #region XML
        /// <summary>
        /// The raw XML setters below skip clamping, undo and geometry rebuild. The geometry is
        /// rebuilt when XMLpolyPoints is assigned, using whatever values are set by then.
        /// </summary>
        [XmlAttribute("width")]
        [Browsable(false)]
        public double XMLwidth
        {
            get { return m_width; }
            set { m_width = value; }
        }

        [XmlAttribute("length1")]
        [Browsable(false)]
        public double XMLlength1
        {
            get { return m_length1; }
            set { m_length1 = value; }
        }

        [XmlAttribute("length2")]
        [Browsable(false)]
        public double XMLlength2
        {
            get { return m_length2; }
            set { m_length2 = value; }
        }

        [XmlAttribute("closed")]
        [Browsable(false)]
        public bool XMLclosed
        {
            get { return m_closed; }
            set { m_closed = value; }
        }

        [XmlElement("color")]
        [Browsable(false)]
        public string XMLcolor
        {
            get { return new ColorConverter().ConvertToString(m_color); }
            // Semicolons are turned into commas before parsing. The value is set through the color
            // property, so the pen and brush are rebuilt.
            set { color = (Color)new ColorConverter().ConvertFromString(value.Replace(";", ",")); }
        }

        /// <summary>
        /// Loading replaces all vertices and rebuilds the geometry. Consecutive duplicate vertices
        /// are not removed here, unlike in the constructor.
        /// </summary>
        [XmlElement("PolyPoint")]
        [Browsable(false)]
        public PolyPoint[] XMLpolyPoints
        {
            get
            {
                return (PolyPoint[])m_points.ToArray(typeof(PolyPoint));
            }
            set
            {
                m_points.Clear();
                if (value != null)
                    m_points.AddRange(value);
                UpdateGeometry();
            }
        }
        #endregion
    }
}
