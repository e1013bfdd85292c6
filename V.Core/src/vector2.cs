/*
 * Defines a mutable two-dimensional double vector and builds polygon and polyline geometry on it:
 * bounds, point-in-polygon tests, segment crossings, path offsetting and slicing, overlap regions,
 * centroids, a view clip, and rotation, moment and friction helpers. Most of the geometry rests on
 * intersectLines and distancePointAxis, which use the ^ (cross) and % (dot) operators. The
 * point-in, crossing and CutView routines treat arrays as closed polygons by wrapping indices
 * modulo the count. distance, offsetPath and slice treat them as open polylines. The static
 * routines write to no input array, but a returned vector or array can be the same instance as an
 * input.
 */
namespace V.Core
{
    using System;
    using System.Collections;
    using System.Drawing;

    /// <summary>
    /// Operators, transforms and most helpers return new instances. Only the r, r2 and phi setters
    /// and direct field writes change an existing vector.
    /// </summary>
    public class vector2
    {
        // public
        public double x = 0.0f;
        public double y = 0.0f;

        public vector2() { }
        /// <summary>
        /// One scalar fills both components, so new vector2(1.0f) is the unit scale (1, 1) that the
        /// array transform overloads pass.
        /// </summary>
        public vector2(float r_) { x = y = r_; }
        public vector2(double r_) { x = y = r_; }
        public vector2(float rx_, float ry_) { x = rx_; y = ry_; }
        public vector2(double rx_, double ry_) { x = rx_; y = ry_; }
        /// <summary>
        /// Copies the components, so later changes to either object leave the other unchanged.
        /// </summary>
        public vector2(vector2 p_) { x = p_.x; y = p_.y; }
        public vector2(PointF p_) { x = p_.X; y = p_.Y; }

        public static vector2 operator - (vector2 u)
        {
            return ( new vector2( -u.x, -u.y ) );
        }

        public static vector2 operator + (vector2 u, vector2 v)
        {
            return ( new vector2( u.x + v.x, u.y + v.y ) );
        }

        public static vector2 operator - (vector2 u, vector2 v)
        {
            return
            ( new vector2( u.x - v.x,
                        u.y - v.y )
            );
        }

        /// <summary>
        /// Component-wise product, not the dot product (that is %): (2, 3) * (4, 5) gives (8, 15).
        /// </summary>
        public static vector2 operator * (vector2 u, vector2 v)
        {
            return
            ( new vector2( u.x * v.x,
                        u.y * v.y )
            );
        }

        /// <summary>
        /// Component-wise quotient. A zero component in v gives an infinity or NaN under IEEE
        /// double rules, not an exception.
        /// </summary>
        public static vector2 operator / (vector2 u, vector2 v)
        {
            return
            ( new vector2( u.x / v.x,
                        u.y / v.y )
            );
        }



        /// <summary>
        /// The scalar is applied to both components: (1, 2) + 3 gives (4, 5). Only forms with the
        /// vector on the left are declared, so the scalar must be the right operand.
        /// </summary>
        public static vector2 operator + (vector2 u, double s)
        {
            return
            ( new vector2( u.x + s,
                        u.y + s )
            );
        }

        public static vector2 operator - (vector2 u, double s)
        {
            return
            ( new vector2( u.x - s,
                        u.y - s )
            );
        }

        public static vector2 operator * (vector2 u, double s)
        {
            return
            ( new vector2( u.x * s,
                        u.y * s )
            );
        }

        /// <summary>
        /// Dividing by zero gives infinities or NaN rather than an exception.
        /// </summary>
        public static vector2 operator / (vector2 u, double s)
        {
            return
            ( new vector2( u.x / s,
                        u.y / s )
            );
        }



        /// <summary>
        /// ^ is the 2D cross product, the z part of the 3D cross product. It is positive when v
        /// turns counter-clockwise from u in a y-up frame, e.g. (1,0) ^ (0,1) = 1. C# keeps the
        /// built-in precedence of ^, which is lower than + and the comparisons, so the uses here
        /// parenthesise it.
        /// </summary>
        public static double operator ^ (vector2 u, vector2 v)
        {
            return u.x * v.y - u.y * v.x;
        }

        /// <summary>
        /// % is the dot product: (1,2) % (3,4) = 11. It has the precedence of *.
        /// </summary>
        public static double operator % (vector2 u, vector2 v)
        {
            return u.x * v.x + u.y * v.y;
        }



        /// <summary>
        /// Angle from the +x axis via Math.Atan2, in the range (−π, π]. Math.Atan2(0, 0) is 0, so
        /// the zero vector has phi 0.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double phi
        {
            get
            {
                return Math.Atan2( y, x );
            }
            // Keeps the length and rotates to the new angle. On a zero vector n is 0, so the
            // vector stays (0, 0).
            set
            {
                double n = this.r;

                x = Math.Cos( value ) * n;
                y = Math.Sin( value ) * n;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double r
        {
            get
            {
                return Math.Sqrt( x * x + y * y );
            }
            // Rescales while keeping the direction: (3,4) with r = 10 scales by 2 to (6,8). A
            // negative value reverses the vector. A zero vector has no direction, so it becomes
            // (value, 0).
            set
            {
                double n = this.r;

                if ( n != 0.0f )
                {
                    x *= value / n;
                    y *= value / n;
                }
                else
                {
                    x = value;
                    y = 0.0f;
                }
            }
        }



        /// <summary>
        /// Squared length, which skips the square root when only comparisons are needed. Setting it
        /// sets r to the root, so a negative value feeds NaN into r.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double r2
        {
            get
            {
                return x * x + y * y;
            }
            set
            {
                this.r = Math.Sqrt( value );
            }
        }



        /// <summary>
        /// Rotated 90° counter-clockwise in a y-up frame, with the same length: (1,0) gives (0,1).
        /// offsetPath uses it for segment perpendiculars.
        /// </summary>
        public vector2 normal
        {
            get
            {
                return new vector2( -y, x );
            }
        }

        /// <summary>
        /// Returns a fresh zero vector on each call, so a caller may modify the result without
        /// affecting other users.
        /// </summary>
        public static vector2 empty
        {
            get
            {
                return new vector2();
            }
        }

        /// <summary>
        /// Exact comparison with no tolerance. offsetPath relies on it to drop points that are the
        /// same instance or bit-identical.
        /// </summary>
        public bool equals(vector2 a)
        {
            return
            (
                ( x == a.x ) &&
                ( y == a.y )
            );
        }

        /// <summary>
        /// Interpolates as this + (v − this)·l: l = 0 gives this, 1 gives v and 0.5 the midpoint.
        /// Values outside [0,1] extrapolate.
        /// </summary>
        public vector2 lerp(vector2 v, double l)
        {
            return ( ( v - this ) * l + this );
        }

        /// <summary>
        /// A zero-length vector comes back as a zero copy instead of being divided by zero, so
        /// degenerate segments give (0,0) rather than NaN.
        /// </summary>
        public vector2 normalize()
        {
            double n = this.r;

            if ( n == 0.0f )
            {
                return new vector2( x, y );
            }

            return new vector2( x / n, y / n );
        }

        /// <summary>
        /// Folds the pairwise Min from a null seed. Null elements are skipped, an empty array gives
        /// null, and a single non-null element comes back as that same instance.
        /// </summary>
        public static vector2 Min(vector2 [] v)
        {
            vector2 u = null;

            foreach ( vector2 w in v )
            {
                u = Min( u, w );
            }

            return u;
        }

        /// <summary>
        /// Same fold over the n elements from index a. n ≤ 0 gives null, and an index past the
        /// array end throws.
        /// </summary>
        public static vector2 Min(vector2 [] v, int a, int n)
        {
            vector2 z = null;

            for (; n > 0; n-- )
            {
                z = Min( z, v[a++] );
            }

            return z;
        }

        /// <summary>
        /// null acts as the identity, so the folds need no special first step. The result is a new
        /// vector only when both arguments are non-null.
        /// </summary>
        public static vector2 Min(vector2 a, vector2 b)
        {
            if ( a != null )
            {
                if ( b != null )
                {
                    return
                    (
                        new vector2( Math.Min( a.x, b.x ),
                                    Math.Min( a.y, b.y ) )
                    );
                }

                return a;
            }

            return b;
        }

        /// <summary>
        /// Caps each component at wx and wy. A null a yields (wx, wy).
        /// </summary>
        public static vector2 Min(vector2 a, double wx, double wy)
        {
            if ( a != null )
            {
                return
                (
                    new vector2( Math.Min( a.x, wx ),
                                Math.Min( a.y, wy ) )
                );
            }

            return ( new vector2( wx, wy ) );
        }



        /// <summary>
        /// Mirror of Min: component-wise maxima with the same null and empty-array handling.
        /// </summary>
        public static vector2 Max(vector2 [] v)
        {
            vector2 u = null;

            foreach ( vector2 w in v )
            {
                u = Max( u, w );
            }

            return u;
        }

        public static vector2 Max(vector2 [] v, int a, int n)
        {
            vector2 z = null;

            for ( ; n > 0; n-- )
            {
                z = Max( z, v[a++] );
            }

            return z;
        }

        public static vector2 Max(vector2 a, vector2 b)
        {
            if ( a != null )
            {
                if ( b != null )
                {
                    return
                    (
                        new vector2( Math.Max( a.x, b.x ),
                                    Math.Max( a.y, b.y ) )
                    );
                }

                return a;
            }

            return b;
        }

        /// <summary>
        /// Raises each component to at least wx and wy. A null a yields (wx, wy).
        /// </summary>
        public static vector2 Max(vector2 a, double wx, double wy)
        {
            if ( a != null )
            {
                return
                (
                    new vector2( Math.Max( a.x, wx ),
                                Math.Max( a.y, wy ) )
                );
            }

            return ( new vector2( wx, wy ) );
        }

        /// <summary>
        /// Builds a vector from length l and angle n in radians: polar(2, π/2) ≈ (0, 2). A negative
        /// l points the opposite way.
        /// </summary>
        public static vector2 polar(double l, double n)
        {
            return new vector2( Math.Cos( n ) * l, Math.Sin( n ) * l );
        }

        public vector2 abs()
        {
            return new vector2( Math.Abs( x ), Math.Abs( y ) );
        }



        /// <summary>
        /// Returns the axis-aligned float bounds of v[a .. a+n−1]. The first point seeds a
        /// zero-size rectangle. Each later point widens the left or top edge by moving X/Y and
        /// adding the shift to Width/Height, then the right or bottom edge by stretching. For
        /// (1,1),(0,3) the seed is (1,1,0,0); then X moves to 0 with Width 1, and Height grows to
        /// 2, giving (0,1,1,2).
        /// </summary>
        public static RectangleF boundary(vector2 [] v, int a, int n)
        {
            RectangleF w = RectangleF.Empty;
            bool       z = true;

            // A null or empty array, a negative start or a range past the end returns
            // RectangleF.Empty. n ≤ 0 also leaves it Empty, since the loop does not run.
            if
            (
                ( v != null ) &&
                ( v.Length > 0 ) &&
                ( a > -1 ) &&
                ( ( a + n ) <= v.Length )
            )
            {
                for (; n > 0; n-- )
                {
                    vector2 s = v[a];

                    if ( z )
                    {
                        // Coordinates are narrowed to float for RectangleF, so large or very
                        // precise values lose digits.
                        w.X      = (float) ( s.x );
                        w.Y      = (float) ( s.y );
                        w.Width  = 0.0f;
                        w.Height = 0.0f;
                        z        = false;
                    }
                    else
                    {
                        if ( w.X > (float) ( s.x ) )
                        {
                            w.Width += ( w.X - (float) ( s.x ) );
                            w.X      = (float) ( s.x );
                        }

                        if ( w.Y > (float) ( s.y ) )
                        {
                            w.Height += ( w.Y - (float) ( s.y ) );
                            w.Y       = (float) ( s.y );
                        }

                        if ( ( w.X + w.Width ) < (float) ( s.x ) ) { w.Width  = (float) ( s.x ) - w.X; }
                        if ( ( w.Y + w.Height ) < (float) ( s.y ) ) { w.Height = (float) ( s.y ) - w.Y; }
                    }

                    a++;
                }
            }

            return w;
        }

        public static RectangleF boundary(vector2 [] v)
        {
            if ( v == null )
            {
                return RectangleF.Empty;
            }

            return ( vector2.boundary( v, 0, v.Length ) );
        }

        /// <summary>
        /// Finds the point on polyline s[a .. a+n−1] nearest v and returns it. t is set to the unit
        /// direction there, and l to the index of the end vertex of the segment or corner that t
        /// belongs to. d is set to the distance, positive when v lies right of travel in a y-up
        /// frame. Both ends are tried first, then each segment's perpendicular foot and each outer
        /// corner. A null argument or fewer than two points return null, with d = double.MaxValue,
        /// t = null and l = a.
        /// </summary>
        public static vector2 distance(vector2 v, vector2 [] s, int a, int n, out int l, out vector2 t, out double d)
        {
            vector2 u = null;

            l = a;
            d = double.MaxValue;
            t = null;



            if
            (
                ( v != null ) &&
                ( s != null ) &&
                ( s.Length > 1 )
            )
            {
                // Starts from the first vertex: its distance, and the first segment's direction,
                // with l at that segment's end.
                d = ( v - ( u = s[a] ) ).r;
                t = ( s[l = ( a + 1 )] - u ).normalize();

                // The last vertex replaces the first only if strictly closer. Its tangent is the
                // last segment's direction.
                if ( ( v - s[a + n - 1] ).r < d )
                {
                    d = ( v - ( u = s[l = ( a + n - 1 )] ) ).r;
                    t = ( u - s[l - 1] ).normalize();
                }

                // The cross of the tangent with (end vertex − v) is negative when v lies left of
                // travel, so d turns negative there. The loop below applies the same test through
                // db ^ eb.
                if ( ( t ^ ( s[l] - v ) ) < 0.0f ) { d = -d; }





                // The loop walks segments by their end index. a now names the end of the first
                // segment, and n counts the remaining segments.
                a++;
                n--;

                for (; n > 0; a++, n-- )
                {
                    vector2 q  = s[a - 1];
                    vector2 sb = s[a];
                    // o is the vertex after sb, or null on the last segment, where no corner can
                    // form.
                    vector2 o  = ( n > 1 ) ? s[a + 1] : null;



                    vector2 db = sb - q;
                    vector2 eb = sb - v;


                    vector2 pb = null;

                    double m = 0.0f;
                    // k is the distance to the segment's infinite line, and m is the projection
                    // parameter, 0 at q and 1 at sb.
                    double k = distancePointAxis( v, q, sb, out pb, out m );

                    // The perpendicular foot lies off the segment, so only the corner at sb can
                    // still be a candidate.
                    if ( ( m < 0.0f ) || ( m > 1.0f ) )
                    {
                        if ( o == null )
                        {
                            continue;
                        }

                        // The corner counts only when v − sb has a positive dot with one adjoining
                        // direction and a negative dot with the other, i.e. v sits in the wedge
                        // beyond the corner. Example: for (0,0)→(1,0)→(1,1) and v = (2,−1), m = 2,
                        // the dots are about 0.707 and −0.707, and the corner is taken with k =
                        // √2.
                        if ( ( ( ( sb - q ).normalize() % ( v - sb ).normalize() ) *
                        (  ( ( o - sb ).normalize() % ( v - sb ).normalize() ) ) ) >= 0.0f )
                        {
                            continue;
                        }



                        // At a corner the tangent becomes the bisector of the incoming and
                        // outgoing directions, and this drives both the sign test and t.
                        db = db.normalize() + ( o - sb ).normalize();

                        k  = ( v - sb ).r;
                        pb = sb;
                    }


                    // Only a strictly smaller distance replaces the best so far, so on ties the
                    // earlier candidate (the ends, then the lower index) stays.
                    if ( k < Math.Abs( d ) )
                    {
                        d = ( ( db ^ eb ) > 0.0f ) ? k : -k;
                        t = db.normalize();
                        l = a;
                        u = pb;
                    }
                }
            }


            return u;
        }



        /// <summary>
        /// Builds a polyline parallel to v at distance |ud|. Each segment is shifted along its
        /// perpendicular, neighbouring shifted segments that cross are trimmed to their crossing,
        /// and repeated points are dropped. Where neighbours do not cross, as on the outer side of
        /// a bend, both ends stay and the result steps across the gap. Fewer than two points, or an
        /// exception (printed to standard error), return null.
        /// </summary>
        public static vector2 [] offsetPath(vector2 [] v, double ud)
        {
            if ( ( v == null ) ||
                 ( v.Length     < 2 ) )
            {
                return null;
            }






            try
            {
                ArrayList r = new ArrayList();



                for (int n = 1; n < v.Length; n++ )
                {
                    // normal of (v[n-1] - v[n]) rotates the direction by 90 degrees, so a negative
                    // ud puts the rim on the other side.
                    vector2 t = ( v[n - 1] - v[n] ).normalize().normal;
                    // For an eastward segment t is (0,−1), so a positive ud shifts the segment
                    // right of travel in a y-up frame. A zero-length segment has a zero t and
                    // stays in place.
                    vector2 u = t * ud;

                    // Each segment adds two points, so segment k occupies r[2k] and r[2k+1]. The
                    // trimming loop depends on this pairing.
                    r.Add( v[n - 1] + u );
                    r.Add( v[n]     + u );
                }





                // Pairs shifted segment k (m0→m1) with segment k+1 (m2→m3). Example for
                // (0,0),(1,0),(1,1) with ud = −0.1: (0,0.1)→(1,0.1) and (0.9,0)→(0.9,1) cross at
                // (0.9,0.1), which replaces both inner ends. With ud = 0.1 the segments miss and
                // stay apart.
                for (int n = 0; n < r.Count - 3; n += 2 )
                {
                    vector2 m0 = (vector2) ( r[n] );
                    vector2 m1 = (vector2) ( r[n + 1] );

                    vector2 m2 = (vector2) ( r[n + 2] );
                    vector2 m3 = (vector2) ( r[n + 3] );

                    double     t;
                    // m0 may already be the point set by the previous pair, so each segment is
                    // tested in its trimmed form.
                    vector2 m4 = intersectLines( m0, m1, m2, m3, out t );

                    if ( m4 != null )
                    {
                        // Both slots receive the same instance, so the removal pass below sees
                        // them as equal.
                        r[n + 1] = r[n + 2] = m4;
                    }
                }



                // Removes a point equal to its predecessor, and n-- rechecks the slot that moved
                // down. The example above ends as (0,0.1),(0.9,0.1),(0.9,1).
                for (int n = 1; n < r.Count - 1; n++ )
                {
                    if ( ( (vector2) ( r[n] ) ).equals( (vector2) ( r[n - 1] ) ) )
                    {
                        r.RemoveAt( n-- );
                    }
                }


                return (vector2 []) ( r.ToArray( typeof( vector2 ) ) );
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine( e );
            }

            return null;
        }








        /// <summary>
        /// Cuts polyline l at pon, a point on the segment l[np−1]→l[np], which is the form the l
        /// output of distance gives. forw keeps pon and the rest of the line; otherwise the start
        /// through pon is kept. In both cases dist is the path length from l[0] to pon. For
        /// (0,0),(1,0),(2,0) with pon (1.5,0) and np 2, dist is 1.5 and the result is (1.5,0),(2,0)
        /// or (0,0),(1,0),(1.5,0).
        /// </summary>
        public static vector2 [] slice(vector2 [] l, vector2 pon, int np, bool forw, out double dist)
        {
            dist = 0.0f;

            // Null or short input comes back unchanged with dist 0.
            if (
                ( l                  == null ) ||
                ( l             .Length < 2 ) ||
                ( pon                == null ) )
            {
                return l;
            }

            try
            {
                ArrayList r = new ArrayList();


                if ( forw )
                {
                    for (int n = 1; n < np; n++ )
                    {
                        dist += ( l[n] - l[n - 1] ).r;
                    }

                    dist += ( pon - l[np - 1] ).r;






                    r.Add( pon );

                    // The kept vertices are the same instances as in l.
                    for (int n = np; n < l.Length; n++ )
                    {
                        r.Add( l[n] );
                    }
                }
                else
                {
                    for (int n = 0; n < np; n++ )
                    {
                        if ( n > 0 )
                        {
                            dist += ( l[n] - l[n - 1] ).r;
                        }

                        r.Add( l[n] );
                    }

                    dist += ( pon - l[np - 1] ).r;
                    r.Add( pon );
                }


                return (vector2 []) ( r.ToArray( typeof( vector2 ) ) );
            }
            catch (System.Exception e)
            {
                // An np below 1 or above l.Length makes an index throw. The exception is printed
                // to standard error and l is returned.
                System.Console.Error.WriteLine( e );
            }

            return l;
        }

        /// <summary>
        /// Inclusive overlap of axis-aligned boxes given by min corners (au, bu) and max corners
        /// (ad, bd), so touching edges count as overlap. A null corner throws
        /// NullReferenceException.
        /// </summary>
        public static bool BoxesOverlap(vector2 au, vector2 ad, vector2 bu, vector2 bd)
        {
            return ( ( au.x <= bd.x ) && ( bu.x <= ad.x ) && ( au.y <= bd.y ) && ( bu.y <= ad.y ) );
        }

        /// <summary>
        /// True when this point lies in the box centred on the origin with half extents d, edges
        /// included: (1,−2) is inside for d = (1,2).
        /// </summary>
        public bool testPointIn(vector2 d)
        {
            return ( x <= d.x ) && ( -d.x <= x ) && ( y <= d.y ) && ( -d.y <= y );
        }


        public static bool testPointIn(vector2 v, vector2 [] s)
        {
            if ( s == null )
            {
                return false;
            }

            return vector2.testPointIn( v, s, 0, s.Length, false );
        }

        public static bool testPointIn(vector2 v, vector2 [] s, bool l)
        {
            if ( s == null )
            {
                return false;
            }

            return vector2.testPointIn( v, s, 0, s.Length, l );
        }

        /// <summary>
        /// Casts a ray from v toward +x against the closed polygon s[a .. a+n−1]. With l false, the
        /// parity of the crossing count decides (even–odd rule). With l true, an upward edge adds
        /// +1 and a downward edge −1, and any non-zero winding counts as inside. Fewer than three
        /// points return false.
        /// </summary>
        public static bool testPointIn(vector2 v, vector2 [] s, int a, int n, bool l)
        {
            if (
                ( v == null ) ||
                ( s == null ) ||
                ( n  < 3 ) )
            {
                return false;
            }



            int    t    = 0;

            for (int u = 0; u < n; u++ )
            {
                // ww marks an edge whose first vertex is higher. w becomes the lower end and z the
                // upper, so the test below is written once for both directions.
                bool      ww = ( s[u + a].y > s[( u + 1 ) % n + a].y );
                vector2 w = ww ? s[( u + 1 ) % n + a] : s[u + a];
                vector2 z = ww ? s[u + a] : s[( u + 1 ) % n + a];

                vector2 q = z - w;

                // The y range is half-open, so a vertex shared by two edges is counted once. A
                // horizontal edge (q.y = 0) always fails the first two checks, so the division by
                // q.y never runs for it. The edge's x at height v.y must lie strictly right of v.
                // Example: square (0,0),(1,0),(1,1),(0,1) with v = (0.5,0.5) crosses only edge x =
                // 1, so v is inside.
                if (
                    ( v.y >= w.y ) &&
                    ( v.y <  z.y ) &&
                    ( ( ( ( v.y - w.y ) ) * q.x ) / q.y + w.x ) > v.x )
                {
                    t += ( ww && l ) ? -1 : 1;
                }
            }

            // Without l, t never goes negative, so t % 2 == 1 is the odd test.
            return ( l ) ? ( t != 0 ) : ( ( t % 2 ) == 1 );
        }

        /// <summary>
        /// True when some vertex of a lies inside polygon b by the even–odd rule. An empty a gives
        /// false.
        /// </summary>
        public static bool AnyInside(vector2 [] a, vector2 [] b)
        {
            foreach ( vector2 v in (a) )
            {
                if ( vector2.testPointIn( v, b ) )
                {
                    return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Crosses segment a→b with segment c→d. l receives the parameter of the crossing along a→b
        /// from a ratio of cross products, or 0 when the lines are parallel. The point is returned
        /// only if 0 ≤ l ≤ 1 and (d−o)·(c−o) &lt; 0, meaning it lies strictly between c and d.
        /// Example: a (0,0), b (2,0), c (1,−1), d (1,1) give l = 2/4 = 0.5 and o = (1,0). Callers
        /// read l even when null is returned.
        /// </summary>
        public static vector2 intersectLines(vector2 a, vector2 b, vector2 c, vector2 d, out double l)
        {
            l = ( ( b - a ) ^ ( d - c ) );

            if ( l != 0.0f )
            {
                l = ( ( c - a ) ^ ( d - c ) ) / l;

                if ( ( l >= 0.0f)&&
                     ( l <= 1.0f ) )
                {
                    vector2 o = ( b - a ) * l + a;

                    if ( ( ( d - o ) % ( c - o ) ) < 0.0f )
                    {
                        return o;
                    }
                }
            }


            return null;
        }

        /// <summary>
        /// Intersects the infinite lines with no range checks, and returns null only when they are
        /// parallel.
        /// </summary>
        public static vector2 intersectAxes(vector2 a, vector2 b, vector2 c, vector2 d)
        {
            double l = ( ( b - a ) ^ ( d - c ) );
            if ( l == 0.0f ) { return null; }


            return
            (
                ( b - a ) * ( ( c - a ) ^ ( d - c ) ) / l + a
            );
        }

        /// <summary>
        /// Tests both arrays in full. A null array throws on .Length.
        /// </summary>
        public static bool testIntersect(vector2 [] a, vector2 [] b)
        {
            return vector2.testIntersect( a, 0, a.Length, b, 0, b.Length );
        }

        /// <summary>
        /// Treats a[la .. la+na−1] and b[lb .. lb+nb−1] as closed polygons. They intersect if their
        /// bounding boxes overlap and either a vertex of one lies inside the other (non-zero
        /// winding) or two edges cross. The box test is a cheap reject. The containment test
        /// catches one polygon wholly inside the other, where no edges cross.
        /// </summary>
        public static bool testIntersect(vector2 [] a, int la, int na, vector2 [] b, int lb, int nb)
        {
            if
            (
                !vector2.BoxesOverlap( vector2.Min( a, la, na ), vector2.Max( a, la, na ),
                                      vector2.Min( b, lb, nb ), vector2.Max( b, lb, nb ) )
            )
            {
                return false;
            }


            for (int n = 0; n < na; n++ )
            {
                if ( vector2.testPointIn( a[la + n], b, lb, nb, true ) )
                {
                    return true;
                }
            }

            for (int n = 0; n < nb; n++ )
            {
                if ( vector2.testPointIn( b[lb + n], a, la, na, true ) )
                {
                    return true;
                }
            }


            for (int n = 0; n < na; n++ )
            {
                for (int d = 0; d < nb; d++ )
                {
                    vector2 ww = a[n + la];
                    vector2 qw = a[( ( n + 1 ) % na ) + la];

                    vector2 ew = b[d + lb];
                    vector2 rw = b[( ( d + 1 ) % nb ) + lb];

                    double t = 0.0f;

                    if ( vector2.intersectLines(ww, qw, ew, rw, out t) != null )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Collects each polygon's vertices that lie inside the other (even–odd rule) plus every
        /// edge crossing, then orders them by angle around their mean. For two convex polygons this
        /// traces the outline of their overlap. Without box overlap the result is empty.
        /// </summary>
        public static vector2 [] Intersection(vector2 [] a, vector2 [] b)
        {
            ArrayList cs = new ArrayList();


            if ( vector2.BoxesOverlap( vector2.Min( a ), vector2.Max( a ), vector2.Min( b ), vector2.Max( b ) ) )
            {
                {
                    foreach ( vector2 v in a )
                    {
                        if ( vector2.testPointIn( v, b ) )
                        {
                            cs.Add( v );
                        }
                    }

                    foreach ( vector2 v in b )
                    {
                        if ( vector2.testPointIn( v, a ) )
                        {
                            cs.Add( v );
                        }
                    }
                }



                {
                    vector2 t = null;

                    {
                        for (int n = 0; n < a.Length; n++ )
                        {
                            for (int u = 0; u < b.Length; u++ )
                            {
                                double     d;
                                if ( ( t = vector2.intersectLines( a[n], a[( n + 1 ) % a.Length], b[u], b[( u + 1 ) % b.Length], out d) ) != null )
                                {
                                    cs.Add( t );
                                }
                            }
                        }
                    }
                }
            }


            {
                // Two or fewer points are left unsorted, since any order of them gives the same
                // outline.
                if ( cs.Count > 2 )
                {
                    {
                        vector2 h = (vector2) ( cs[0] );

                        for (int n = 1; n < cs.Count; n++ )
                        {
                            h = h + (vector2) ( cs[n] );
                        }

                        h = ( h / cs.Count );
                        cs.Sort( new AngleComparer( h ) );
                    }
                }
            }


            return (vector2 []) ( cs.ToArray( typeof( vector2 ) ) );
        }

        /// <summary>
        /// Crosses segment point_a→point_b with each edge of closed polygon pix. Of the crossings,
        /// the one farthest from point_a is kept (the first found on ties), or null if there are
        /// none.
        /// </summary>
        public static vector2 intersect(vector2 point_a, vector2 point_b, vector2 [] pix)
        {
            vector2 result = null;
            vector2 temp   = null;

            for (int n = 0; n < pix.Length; n++ )
            {
                vector2 pa = point_a;
                vector2 pb = point_b;
                vector2 a  = pix[n];
                vector2 b  = pix[( n + 1 ) % pix.Length];

                double     t_;
                if ( ( temp = vector2.intersectLines( pa, pb, a, b, out t_ ) ) != null )
                {
                    if
                    (
                        ( result == null ) ||
                        ( ( temp - point_a ).r >
                            ( result - point_a ).r )
                    )
                    {
                        result = temp;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Collects crossings between the edges of the two closed polygons. If fewer than two are
        /// found, a lone crossing is discarded. Instead, a probe is cast from each vertex along dir
        /// and the points where probes meet the other polygon's edges are gathered. When a vertex
        /// of poly_b lies inside poly_a the roles swap, so probes start from poly_b's vertices; dir
        /// is used unchanged either way.
        /// </summary>
        public static vector2 [] intersectMoving(vector2 [] poly_a, vector2 [] poly_b, vector2 dir)
        {
            ArrayList r                                          = new ArrayList();
            vector2 temp = null;

            for (int n = 0; n < poly_a.Length; n++ )
            {
                for (int a = 0; a < poly_b.Length; a++ )
                {
                    vector2 pa = poly_a[n];
                    vector2 pb = poly_a[( n + 1 ) % poly_a.Length];
                    vector2 pc = poly_b[a];
                    vector2 pd = poly_b[( a + 1 ) % poly_b.Length];

                    double     t_;
                    if ( ( temp = vector2.intersectLines( pa, pb, pc, pd, out t_) ) != null )
                    {
                        r.Add( temp );
                    }
                }
            }


            if ( r.Count < 2 )
            {
                r.Clear();

                if ( vector2.AnyInside( poly_b, poly_a ) )
                {
                    vector2 [] swap = poly_a;
                    poly_a = poly_b;
                    poly_b = swap;
                }

                for (int n = 0; n < poly_a.Length; n++ )
                {
                    for (int pd = 0; pd < poly_b.Length; pd++ )
                    {
                        vector2 pa = poly_a[n];
                        // Each probe is the segment from the vertex to vertex + dir, so the length
                        // of dir limits how far crossings are sought.
                        vector2 pb = poly_a[n] + dir;
                        vector2 pc = poly_b[pd];
                        vector2 pt = poly_b[( pd + 1 ) % poly_b.Length];

                        double     t_;
                        if ( ( temp = vector2.intersectLines( pa, pb, pc, pt, out t_ ) ) != null )
                        {
                            r.Add( temp );
                        }
                    }
                }
            }






            return (vector2 []) ( r.ToArray( typeof( vector2 ) ) );
        }

        /// <summary>
        /// Projects what onto the infinite line through a and b: t = ((what−a)·(b−a)) / |b−a|² and
        /// pout = a + t(b−a), and returns |pout − what|. t is not clamped, so t &lt; 0 or t &gt; 1
        /// means the foot lies off the segment. Example: what (1,1), a (0,0), b (2,0) give t 0.5,
        /// pout (1,0) and distance 1. Equal a and b return the distance to a with t 0.
        /// </summary>
        public static double distancePointAxis(vector2 what, vector2 a, vector2 b, out vector2 pout, out double t)
        {
            t = 0.0f;

            if ( a.equals( b ) )
            {
                pout = a;
                return ( what - pout ).r;
            }

            t = ( ( what - a ) % ( b - a ) ) / ( b - a ).r2;

            pout = ( b - a ) * t + a;

            return ( pout - what ).r;
        }

        /// <summary>
        /// Splits the polygon into a fan of triangles (v0, vn, vn+1). Each triangle's centroid is
        /// where two of its medians meet (found with intersectLines), weighted by its unsigned area
        /// from Heron's formula; the result is the weighted mean. Fewer than three points, or no
        /// triangle whose medians meet, give null. If every area is zero the zero vector is
        /// returned.
        /// </summary>
        public static vector2 Centroid(vector2 [] v)
        {
            vector2 result = null;
            double sum    = 0;

            for (int n = 1; n < v.Length - 1; n++ )
            {
                vector2 pou;
                double t_;
                if
                (
                    ( pou = vector2.intersectLines
                        (
                            v[0], ( v[n] + v[n + 1] ) / 2.0f,
                            v[n], ( v[0] + v[n + 1] ) / 2.0f, out t_ ) ) != null
                )
                {
                    double los = ( v[n]     - v[0] ).r;
                    double lns = ( v[n + 1] - v[n] ).r;
                    double ac  = ( v[0]     - v[n + 1] ).r;

                    // p is the half perimeter, and Math.Max clamps a slightly negative product
                    // from rounding to 0. Example: triangle (0,0),(3,0),(0,3) has sides 3, 3 and
                    // ≈4.243, p ≈ 5.121, area 4.5 and centroid (1,1).
                    double p   = ( los + lns + ac ) * 0.5f;
                    double s   = Math.Sqrt( Math.Max( ( p - los ) * ( p - lns ) *
                                                      ( p - ac  ) * p, 0.0f ) );

                    result = ( result == null ) ? pou * s : ( pou * s ) + result;

                    sum += s;
                }
            }

            if ( ( result == null ) ||
                 ( sum == 0.0f ) )
            {
                return result;
            }

            return result / sum;
        }

        /// <summary>
        /// Returns null when the polygons do not intersect, and also when their overlap has fewer
        /// than three points, since Centroid then finds no triangle.
        /// </summary>
        public static vector2 center(vector2 [] p0, vector2 [] p1)
        {
            if ( !vector2.testIntersect( p0, p1 ) )
            {
                return null;
            }

            return vector2.Centroid( vector2.Intersection( p0, p1 ) );
        }

        /// <summary>
        /// Trims polygon p against two rays from pos, one toward lt near lb and one toward rb near
        /// rt. Starting at the vertex farthest from pos, it walks forward and then backward around
        /// p. It keeps vertices and adds the points where edges cross the rays; a forward walk that
        /// ends on a crossing closes the outline through pos. p comes back unchanged when null,
        /// when pos is not inside it, when under three points result, or on an exception printed to
        /// standard error.
        /// </summary>
        public static vector2 [] CutView(vector2 [] p, vector2 pos, vector2 lb, vector2 rt)
        {
            try
            {
                if ( ( p == null ) || ( !vector2.testPointIn( pos, p ) ) )
                {
                    return p;
                }

                // lp is the index of the vertex farthest from pos; ties keep the lower index.
                int lp = 0;

                for (int n = 1; n < p.Length; n++ )
                {
                    if ( ( p[n] - pos ).r > ( p[lp] - pos ).r )
                    {
                        lp = n;
                    }
                }

                {
                    // lb and rt are each pushed 0.03 units along (2·corner − p[lp] − pos), which
                    // gives the far ends of the two ray segments from pos.
                    vector2 lt = ( ( lb * 2.0f - p[lp] ) - pos ).normalize() * 0.03 + lb;
                    vector2 rb = ( ( rt * 2.0f - p[lp] ) - pos ).normalize() * 0.03 + rt;



                    ArrayList cs = new ArrayList();
                    // t says whether vertices are currently being kept and flips at each ray
                    // crossing. u records the ray crossed last: 0 none yet, 1 the ray to lt, 2 the
                    // ray to rb.
                    bool      t  = true;
                    double    d  = 0.0f;

                    int       u = 0;
                    for (int n = 0; n < p.Length; n++ )
                    {
                        vector2 lp0 = p[( n + lp ) % p.Length];
                        vector2 lp1 = p[( ( n + lp + 1 ) % p.Length )];

                        vector2 p0  = vector2.intersectLines( lp0, lp1, pos, lt, out d );

                        // d is the crossing's parameter along the edge. intersectLines already
                        // rejects d > 1, so this drops only a crossing exactly at lp1, which the
                        // next edge meets at parameter 0, so it is counted once.
                        if ( d  >= 1.0f )
                        {
                            p0  = null;
                        }

                        vector2 p1  = vector2.intersectLines( lp0, lp1, pos, rb, out d );

                        if ( d  >= 1.0f )
                        {
                            p1  = null;
                        }




                        if ( t )
                        {
                            cs.Add( lp0 );
                        }

                        if ((p0!=null)&&
                            (p1!=null) )
                        {
                            // An edge crossing both rays ends the walk: the crossing nearer lp0 is
                            // kept and pos closes the outline.
                            cs.Add( ( ( p1 - lp0 ).r < ( p0 - lp0 ).r ) ? p1 : p0 );
                            cs.Add( pos );
                            break;
                        }

                        // Reaching the other ray after one was crossed ends the walk at pos, and
                        // the crossing on the new ray is not added.
                        if
                        (
                            ( ( u == 1 ) &&
                              ( p1  != null ) ) ||
                            ( ( u == 2 ) &&
                              ( p0  != null ) )
                        )
                        {
                            cs.Add( pos );
                            break;
                        }

                        if ( p0 != null )
                        {
                            cs.Add( p0 );
                            t  = !t;
                            u  =  1;
                        }

                        if ( p1 != null )
                        {
                            cs.Add( p1 );
                            t = !t;
                            u =  2;
                        }
                    }




                    // Resets the state and walks backward from the same start vertex, prepending
                    // points, so the outline grows on the other side of p[lp].
                    t = true;
                    u = 0;

                    for (int n = p.Length; n > 0; n-- )
                    {
                        vector2 lp0 = p[( n + lp ) % p.Length];
                        vector2 lp1 = p[( n + lp - 1 ) % p.Length];

                        vector2 p0  = vector2.intersectLines( lp0, lp1, pos, lt, out d );

                        if ( d  >= 1.0 )
                        {
                            p0  = null;
                        }

                        vector2 p1  = vector2.intersectLines( lp0, lp1, pos, rb, out d );

                        if ( d  >= 1.0 )
                        {
                            p1  = null;
                        }



                        // When n == p.Length, lp0 is p[lp] itself, which the forward walk already
                        // added.
                        if ( t && ( n < p.Length ) )
                        {
                            cs.Insert( 0, lp0 );
                        }

                        if ((p0!=null)&&
                            (p1!=null) )
                        {
                            cs.Insert( 0, ( ( p1 - lp0 ).r < ( p0 - lp0 ).r ) ? p1 : p0 );
                            // Unlike the forward walk, pos is not added here.
                            break;
                        }

                        if
                        (
                            ( ( u == 1 ) &&
                              ( p1  != null ) ) ||
                            ( ( u == 2 ) &&
                              ( p0  != null ) )
                        )
                        {
                            break;
                        }

                        if ( p0 != null )
                        {
                            cs.Insert( 0, p0 );
                            t  = !t;
                            u  =  1;
                        }

                        if ( p1 != null )
                        {
                            cs.Insert( 0, p1 );
                            t  = !t;
                            u =  2;
                        }
                    }

                    if ( cs.Count > 2 )
                    {
                        return (vector2 []) ( cs.ToArray( typeof( vector2 ) ) );
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine( e );
            }

            return p;
        }

        /// <summary>
        /// Rotates by xt radians counter-clockwise (y-up), then adds W, then scales each component
        /// by h, so h scales the translation too. Example: (1,0) with xt π/2, W (1,1) and h (2,2)
        /// goes to (0,1), then (1,2), then (2,4).
        /// </summary>
        public vector2 transform(double xt, vector2 W, vector2 h)
        {
            return new vector2( ( x * Math.Cos( xt ) - y * Math.Sin( xt ) + W.x ) * h.x,
                               ( x * Math.Sin( xt ) + y * Math.Cos( xt ) + W.y ) * h.y );
        }

        public vector2 transform(double xt, vector2 W)
        {
            return new vector2( x * Math.Cos( xt ) - y * Math.Sin( xt ) + W.x,
                               x * Math.Sin( xt ) + y * Math.Cos( xt ) + W.y );
        }

        public vector2 transform(double xt)
        {
            return new vector2( x * Math.Cos( xt ) - y * Math.Sin( xt ),
                               x * Math.Sin( xt ) + y * Math.Cos( xt ) );
        }

        /// <summary>
        /// Applies the three-argument transform to each element into a new array; null entries stay
        /// null.
        /// </summary>
        public static vector2 [] transform(vector2 [] la, double xt, vector2 W, vector2 q)
        {
            vector2 [] r = new vector2[la.Length];

            for (int n = 0; n < la.Length; n++ )
            {
                r[n] = ( la[n] == null ) ? null : la[n].transform( xt, W, q );
            }

            return r;
        }

        public static vector2 [] transform(vector2 [] la, double xt, vector2 W)
        {
            // The unit scale (1,1) leaves the rotated and shifted points unscaled.
            return ( vector2.transform( la, xt, W, new vector2( 1.0f ) ) );
        }

        public static vector2 [] transform(vector2 [] la, double xt)
        {
            return ( vector2.transform( la, xt, vector2.empty, new vector2( 1.0f ) ) );
        }

        public PointF toPointF()
        {
            return new PointF( (float) ( x ), (float) ( y ) );
        }

        /// <summary>
        /// Negates y for System.Drawing, whose y axis points down, so y-up geometry draws the right
        /// way up.
        /// </summary>
        public PointF toPointFnegY()
        {
            return new PointF( (float) ( x ), (float) ( -y ) );
        }

        /// <summary>
        /// Copies n points starting at index l, narrowing each to float.
        /// </summary>
        public static PointF [] toPointF(vector2 [] p, int l, int n)
        {
            PointF [] r = new PointF[n];
            int  a = 0;

            for (; n > 0; n-- )
            {
                r[a++] = p[l++].toPointF();
            }

            return r;
        }

        public static PointF [] toPointF(vector2 [] p)
        {
            return vector2.toPointF( p, 0, p.Length );
        }

        /// <summary>
        /// Sums the first n vectors and divides by i, not by n: (2,0),(4,2) with i 2 and n 2 give
        /// the mean (3,1).
        /// </summary>
        public static vector2 a(vector2 [] l, double i, int n)
        {
            vector2 r = vector2.empty;

            for (int a = 0; a < n; a++ )
            {
                r += l[a];
            }

            return r / i;
        }

        public vector2 a(double i)
        {
            return this / i;
        }


        /// <summary>
        /// Adds t[a] ^ w[a] over the first n pairs (w.y·t.x − w.x·t.y is that cross product) and
        /// divides by h: t (1,0), w (0,2) and h 1 give 2.
        /// </summary>
        public static double moment(vector2 [] t, vector2 [] w, double h, int n)
        {
            double r = 0.0f;

            for (int a = 0; a < n; a++ )
            {
                r += ( w[a].y * t[a].x ) - ( w[a].x * t[a].y );
            }


            return r / h;
        }

        /// <summary>
        /// Same for one pair: (this ^ s) / l.
        /// </summary>
        public double moment(vector2 s, double l)
        {
            return ( ( s.y * x ) - ( s.x * y ) ) / l;
        }

        /// <summary>
        /// Rotates this by −t so the cone is centred on the y axis. If the x/y ratio exceeds e, the
        /// vector is clamped onto the cone edge |x| = e·|y|. If v also lies outside the cone, v
        /// replaces this first, flipped by the dot test to point the same way. The result is
        /// rotated back and normalised, and a zero y skips the clamp. Example: t 0, e 0.5, this
        /// (2,1), v (0,1) give (0.5,1) normalised ≈ (0.447, 0.894).
        /// </summary>
        public vector2 frictionCone(double t, double e, vector2 v)
        {
            vector2 r = this.transform( -t );

            if ( ( r.y != 0.0f ) &&
                 ( e < Math.Abs( r.x / r.y ) ) )
            {
                vector2 s = v.transform( -t );

                if ( ( s.y !=  0.0f ) &&
                     ( e  <  Math.Abs( s.x / s.y ) ) )
                {
                    r = s * ( ( ( s % r ) < 0.0f ) ? -1.0f : 1.0f );
                }

                // The sign of r.x·r.y keeps the side: (−2,1) becomes (−0.5,1) and (2,−1) becomes
                // (0.5,−1).
                r.x = ( ( r.y * e ) * ( ( r.x * r.y ) < 0.0f ? -1.0f : 1.0f ) );
            }

            return r.transform( t ).normalize();
        }

        /// <summary>
        /// Dents a body outline (local coordinates, centre of gravity at zero) at a collision: the
        /// points lying beyond the contact line cp1 cp2, away from the centre, and between cp1 and
        /// cp2 are moved onto that line. origin, the impulse origin, stands for the centre when
        /// the line passes through it. Returns a new outline.
        /// </summary>
        public static vector2 [] deform(vector2 [] body, vector2 origin, vector2 cp1, vector2 cp2)
        {
            vector2 [] r = new vector2[body.Length];
            // c is the cross of the contact line with the direction to the centre (0,0), so its
            // sign gives the centre's side. If the line passes through the centre, c is 0 and the
            // negated side of origin is used, so points on origin's side become the ones that
            // move.
            double     c = ( cp2 - cp1 ) ^ ( vector2.empty - cp1 );

            if ( c == 0.0f )
            {
                c = -( ( cp2 - cp1 ) ^ ( origin - cp1 ) );
            }

            for (int n = 0; n < body.Length; n++ )
            {
                vector2 f;
                double  t;

                // t places the foot f between cp1 (t = 0) and cp2 (t = 1).
                vector2.distancePointAxis( body[n], cp1, cp2, out f, out t );

                // A point moves onto f only when it lies opposite the centre and its foot falls
                // within the contact segment; every other point is copied. Example: cp1 (−1,1) and
                // cp2 (1,1) give c = −2. Point (0,1.5) has cross 1, product −2 and t 0.5, so it
                // moves to (0,1), while (0,0.5) is copied.
                r[n] = ( ( ( ( ( cp2 - cp1 ) ^ ( body[n] - cp1 ) ) * c ) < 0.0f ) && ( t >= 0.0f ) && ( t <= 1.0f ) )
                    ? f : new vector2( body[n] );
            }

            return r;
        }

        /// <summary>
        /// Orders points by their angle phi around center, counter-clockwise from just above −π up
        /// to π. Intersection uses it to sort the overlap points.
        /// </summary>
        private class AngleComparer : IComparer
        {
            private vector2 center = null;

            public AngleComparer(vector2 _p)
            {
                center = _p;
            }

            public int Compare(object a, object b)
            {
                // The same instance short-circuits to 0. Distinct instances with equal coordinates
                // still go through the angle test and compare equal.
                if ( a == b ) { return 0; }


                vector2 ra    = (vector2) a - center;
                vector2 rb    = (vector2) b - center;

                // A point exactly at center has phi 0, so it sorts between the negative and
                // positive angles.
                double la = ra.phi;
                double lb = rb.phi;

                if ( la == lb ) { return  0; }
                if ( la  < lb ) { return -1; }

                return 1;
            }
        }
    }
}
