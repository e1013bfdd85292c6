namespace V.Core
{
    using System;
    using System.Collections;
    using System.Drawing;

    public class vc22_p
    {
        // public
        public double x = 0.0f;
        public double y = 0.0f;

        public vc22_p() { }
        public vc22_p(float r_) { x = y = r_; }
        public vc22_p(double r_) { x = y = r_; }
        public vc22_p(float rx_, float ry_) { x = rx_; y = ry_; }
        public vc22_p(double rx_, double ry_) { x = rx_; y = ry_; }
        public vc22_p(vc22_p p_) { x = p_.x; y = p_.y; }
        public vc22_p(PointF p_) { x = p_.X; y = p_.Y; }

        public static vc22_p operator - (vc22_p u)
        {
            return ( new vc22_p( -u.x, -u.y ) );
        }

        public static vc22_p operator + (vc22_p u, vc22_p v)
        {
            return ( new vc22_p( u.x + v.x, u.y + v.y ) );
        }

        public static vc22_p operator - (vc22_p u, vc22_p v)
        {
            return
            ( new vc22_p( u.x - v.x,
                        u.y - v.y )
            );
        }

        public static vc22_p operator * (vc22_p u, vc22_p v)
        {
            return
            ( new vc22_p( u.x * v.x,
                        u.y * v.y )
            );
        }

        public static vc22_p operator / (vc22_p u, vc22_p v)
        {
            return
            ( new vc22_p( u.x / v.x,
                        u.y / v.y )
            );
        }



        public static vc22_p operator + (vc22_p u, double s)
        {
            return
            ( new vc22_p( u.x + s,
                        u.y + s )
            );
        }

        public static vc22_p operator - (vc22_p u, double s)
        {
            return
            ( new vc22_p( u.x - s,
                        u.y - s )
            );
        }

        public static vc22_p operator * (vc22_p u, double s)
        {
            return
            ( new vc22_p( u.x * s,
                        u.y * s )
            );
        }

        public static vc22_p operator / (vc22_p u, double s)
        {
            return
            ( new vc22_p( u.x / s,
                        u.y / s )
            );
        }



        /// <summary>
        /// The 2D cross product, positive when v is counterclockwise from u. For (1,0) and (0,1)
        /// the result is 1.
        /// </summary>
        public static double operator % (vc22_p u, vc22_p v)
        {
            return u.x * v.y - u.y * v.x;
        }

        /// <summary>
        /// The dot product.
        /// </summary>
        public static double operator & (vc22_p u, vc22_p v)
        {
            return u.x * v.x + u.y * v.y;
        }



        public double Angle
        {
            get
            {
                return Math.Atan2( y, x );
            }
            // Keeps the length and sets the direction in radians.
            set
            {
                double n = this.Length;

                x = Math.Cos( value ) * n;
                y = Math.Sin( value ) * n;
            }
        }

        public double Length
        {
            get
            {
                return Math.Sqrt( x * x + y * y );
            }
            set
            {
                double n = this.Length;

                // A zero vector has no direction, so it becomes (value, 0).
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



        public double Length2
        {
            get
            {
                return x * x + y * y;
            }
            set
            {
                this.Length = Math.Sqrt( value );
            }
        }



        public vc22_p Perp
        {
            get
            {
                return new vc22_p( -y, x );
            }
        }

        public static vc22_p Zero
        {
            get
            {
                return new vc22_p();
            }
        }

        public bool IsSame(vc22_p a)
        {
            return
            (
                ( x == a.x ) &&
                ( y == a.y )
            );
        }

        public vc22_p Lerp(vc22_p v, double l)
        {
            return ( ( v - this ) * l + this );
        }

        /// <summary>
        /// A zero vector is returned as a zero copy rather than producing NaN.
        /// </summary>
        public vc22_p Normalized()
        {
            double n = this.Length;

            if ( n == 0.0f )
            {
                return new vc22_p( x, y );
            }

            return new vc22_p( x / n, y / n );
        }

        public static vc22_p Min(vc22_p [] v)
        {
            vc22_p u = null;

            foreach ( vc22_p w in v )
            {
                u = Min( u, w );
            }

            return u;
        }

        public static vc22_p Min(vc22_p [] v, int a, int n)
        {
            vc22_p z = null;

            for (; n > 0; n-- )
            {
                z = Min( z, v[a++] );
            }

            return z;
        }

        /// <summary>
        /// Null stands for "no point yet", so the array forms can fold from null. An empty array
        /// gives null.
        /// </summary>
        public static vc22_p Min(vc22_p a, vc22_p b)
        {
            if ( a != null )
            {
                if ( b != null )
                {
                    return
                    (
                        new vc22_p( Math.Min( a.x, b.x ),
                                    Math.Min( a.y, b.y ) )
                    );
                }

                return a;
            }

            return b;
        }

        public static vc22_p Min(vc22_p a, double wx, double wy)
        {
            if ( a != null )
            {
                return
                (
                    new vc22_p( Math.Min( a.x, wx ),
                                Math.Min( a.y, wy ) )
                );
            }

            return ( new vc22_p( wx, wy ) );
        }



        public static vc22_p Max(vc22_p [] v)
        {
            vc22_p u = null;

            foreach ( vc22_p w in v )
            {
                u = Max( u, w );
            }

            return u;
        }

        public static vc22_p Max(vc22_p [] v, int a, int n)
        {
            vc22_p z = null;

            for ( ; n > 0; n-- )
            {
                z = Max( z, v[a++] );
            }

            return z;
        }

        public static vc22_p Max(vc22_p a, vc22_p b)
        {
            if ( a != null )
            {
                if ( b != null )
                {
                    return
                    (
                        new vc22_p( Math.Max( a.x, b.x ),
                                    Math.Max( a.y, b.y ) )
                    );
                }

                return a;
            }

            return b;
        }

        public static vc22_p Max(vc22_p a, double wx, double wy)
        {
            if ( a != null )
            {
                return
                (
                    new vc22_p( Math.Max( a.x, wx ),
                                Math.Max( a.y, wy ) )
                );
            }

            return ( new vc22_p( wx, wy ) );
        }

        public static vc22_p FromPolar(double l, double n)
        {
            return new vc22_p( Math.Cos( n ) * l, Math.Sin( n ) * l );
        }

        public vc22_p Abs()
        {
            return new vc22_p( Math.Abs( x ), Math.Abs( y ) );
        }



        /// <summary>
        /// Float bounds of v[a..a+n-1]. Any invalid range gives Empty, and a single point gives
        /// zero size.
        /// </summary>
        public static RectangleF Bounds(vc22_p [] v, int a, int n)
        {
            RectangleF w = RectangleF.Empty;
            bool       z = true;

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
                    vc22_p s = v[a];

                    if ( z )
                    {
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

        public static RectangleF Bounds(vc22_p [] v)
        {
            if ( v == null )
            {
                return RectangleF.Empty;
            }

            return ( vc22_p.Bounds( v, 0, v.Length ) );
        }

        /// <summary>
        /// Finds the point on polyline s[a..a+n-1] nearest to v. d gets the signed distance, with
        /// the sign giving the side of v relative to the direction t. l gets the index of the
        /// segment end. Returns null, with d = MaxValue, when v or s is null or s has fewer than
        /// two points.
        /// </summary>
        public static vc22_p NearestOnPolyline(vc22_p v, vc22_p [] s, int a, int n, out int l, out vc22_p t, out double d)
        {
            vc22_p u = null;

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
                // Both polyline ends are tried first, so a v lying beyond either end is measured
                // to the end point.
                d = ( v - ( u = s[a] ) ).Length;
                t = ( s[l = ( a + 1 )] - u ).Normalized();

                if ( ( v - s[a + n - 1] ).Length < d )
                {
                    d = ( v - ( u = s[l = ( a + n - 1 )] ) ).Length;
                    t = ( u - s[l - 1] ).Normalized();
                }

                if ( ( t % ( s[l] - v ) ) < 0.0f ) { d = -d; }





                a++;
                n--;

                for (; n > 0; a++, n-- )
                {
                    vc22_p q  = s[a - 1];
                    vc22_p sb = s[a];
                    vc22_p o  = ( n > 1 ) ? s[a + 1] : null;



                    vc22_p db = sb - q;
                    vc22_p eb = sb - v;


                    vc22_p pb = null;

                    double m = 0.0f;
                    double k = DistanceToLine( v, q, sb, out pb, out m );

                    // The foot of the perpendicular falls outside this segment. Only an inner
                    // vertex whose neighbouring segments lie on opposite sides of v in direction
                    // is used, and then the vertex itself is the candidate.
                    if ( ( m < 0.0f ) || ( m > 1.0f ) )
                    {
                        if ( o == null )
                        {
                            continue;
                        }

                        if ( ( ( ( sb - q ).Normalized() & ( v - sb ).Normalized() ) *
                        (  ( ( o - sb ).Normalized() & ( v - sb ).Normalized() ) ) ) >= 0.0f )
                        {
                            continue;
                        }



                        // At a corner the tangent is the bisector of the two segment directions,
                        // so the sign test is fair to both sides.
                        db = db.Normalized() + ( o - sb ).Normalized();

                        k  = ( v - sb ).Length;
                        pb = sb;
                    }


                    if ( k < Math.Abs( d ) )
                    {
                        // The sign follows the cross product of the tangent with sb - v, which
                        // keeps one side of the line positive.
                        d = ( ( db % eb ) > 0.0f ) ? k : -k;
                        t = db.Normalized();
                        l = a;
                        u = pb;
                    }
                }
            }


            return u;
        }



        /// <summary>
        /// Builds an outline offset by ud along the left perpendicular of each segment. Returns
        /// null on fewer than two points or on an exception.
        /// </summary>
        public static vc22_p [] MakeRim(vc22_p [] v, double ud)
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
                    // Perp of (v[n-1] - v[n]) rotates the direction by 90 degrees, so a negative
                    // ud puts the rim on the other side.
                    vc22_p t = ( v[n - 1] - v[n] ).Normalized().Perp;
                    vc22_p u = t * ud;

                    r.Add( v[n - 1] + u );
                    r.Add( v[n]     + u );
                }





                // Adjacent offset segments that cross are trimmed to their crossing. Both shared
                // ends get the same object, so the pass that follows can drop the duplicate.
                for (int n = 0; n < r.Count - 3; n += 2 )
                {
                    vc22_p m0 = (vc22_p) ( r[n] );
                    vc22_p m1 = (vc22_p) ( r[n + 1] );

                    vc22_p m2 = (vc22_p) ( r[n + 2] );
                    vc22_p m3 = (vc22_p) ( r[n + 3] );

                    double     t;
                    vc22_p m4 = SegmentIntersect( m0, m1, m2, m3, out t );

                    if ( m4 != null )
                    {
                        r[n + 1] = r[n + 2] = m4;
                    }
                }



                for (int n = 1; n < r.Count - 1; n++ )
                {
                    if ( ( (vc22_p) ( r[n] ) ).IsSame( (vc22_p) ( r[n - 1] ) ) )
                    {
                        // Decrementing n rechecks the same index after removal, so runs of equal
                        // points collapse to one.
                        r.RemoveAt( n-- );
                    }
                }


                return (vc22_p []) ( r.ToArray( typeof( vc22_p ) ) );
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine( e );
            }

            return null;
        }








        /// <summary>
        /// Splits polyline l at pon, which lies on the segment ending at index np. forw keeps pon
        /// onward, otherwise the start up to pon. dist gets the length from l[0] to pon. np must be
        /// between 1 and l.Length.
        /// </summary>
        public static vc22_p [] CutPolyline(vc22_p [] l, vc22_p pon, int np, bool forw, out double dist)
        {
            dist = 0.0f;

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
                        dist += ( l[n] - l[n - 1] ).Length;
                    }

                    dist += ( pon - l[np - 1] ).Length;






                    r.Add( pon );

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
                            dist += ( l[n] - l[n - 1] ).Length;
                        }

                        r.Add( l[n] );
                    }

                    dist += ( pon - l[np - 1] ).Length;
                    r.Add( pon );
                }


                return (vc22_p []) ( r.ToArray( typeof( vc22_p ) ) );
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine( e );
            }

            return l;
        }

        public static bool BoxesOverlap(vc22_p au, vc22_p ad, vc22_p bu, vc22_p bd)
        {
            return ( ( au.x <= bd.x ) && ( bu.x <= ad.x ) && ( au.y <= bd.y ) && ( bu.y <= ad.y ) );
        }

        /// <summary>
        /// True when the point lies within the box spanning -d to d.
        /// </summary>
        public bool InRange(vc22_p d)
        {
            return ( x <= d.x ) && ( -d.x <= x ) && ( y <= d.y ) && ( -d.y <= y );
        }


        /// <summary>
        /// Even-odd rule by default.
        /// </summary>
        public static bool Inside(vc22_p v, vc22_p [] s)
        {
            if ( s == null )
            {
                return false;
            }

            return vc22_p.Inside( v, s, 0, s.Length, false );
        }

        public static bool Inside(vc22_p v, vc22_p [] s, bool l)
        {
            if ( s == null )
            {
                return false;
            }

            return vc22_p.Inside( v, s, 0, s.Length, l );
        }

        /// <summary>
        /// Casts a ray toward +x and counts crossings of the edges of s[a..a+n-1]. When l is set,
        /// downward edges count -1 (the nonzero winding rule). Fewer than three points is never
        /// inside.
        /// </summary>
        public static bool Inside(vc22_p v, vc22_p [] s, int a, int n, bool l)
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
                // Each edge is ordered bottom to top. The half-open test v.y >= low, v.y < high
                // counts a shared vertex once and skips horizontal edges, so q.y is never zero in
                // the division.
                bool      ww = ( s[u + a].y > s[( u + 1 ) % n + a].y );
                vc22_p w = ww ? s[( u + 1 ) % n + a] : s[u + a];
                vc22_p z = ww ? s[u + a] : s[( u + 1 ) % n + a];

                vc22_p q = z - w;

                if (
                    ( v.y >= w.y ) &&
                    ( v.y <  z.y ) &&
                    ( ( ( ( v.y - w.y ) ) * q.x ) / q.y + w.x ) > v.x )
                {
                    t += ( ww && l ) ? -1 : 1;
                }
            }

            // With the even-odd rule, t counts only upward, so t % 2 is never negative.
            return ( l ) ? ( t != 0 ) : ( ( t % 2 ) == 1 );
        }

        public static bool AnyInside(vc22_p [] a, vc22_p [] b)
        {
            foreach ( vc22_p v in (a) )
            {
                if ( vc22_p.Inside( v, b ) )
                {
                    return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Returns the crossing of segments ab and cd, or null. l gets the parameter along ab, e.g.
        /// 0.5 at its middle. Parallel segments give null.
        /// </summary>
        public static vc22_p SegmentIntersect(vc22_p a, vc22_p b, vc22_p c, vc22_p d, out double l)
        {
            l = ( ( b - a ) % ( d - c ) );

            if ( l != 0.0f )
            {
                l = ( ( c - a ) % ( d - c ) ) / l;

                if ( ( l >= 0.0f)&&
                     ( l <= 1.0f ) )
                {
                    vc22_p o = ( b - a ) * l + a;

                    // The dot product of (d - o) and (c - o) is negative only when o lies strictly
                    // between c and d, so touching an end point of cd does not count.
                    if ( ( ( d - o ) & ( c - o ) ) < 0.0f )
                    {
                        return o;
                    }
                }
            }


            return null;
        }

        /// <summary>
        /// Crossing of the infinite lines through ab and cd. Returns null when they are parallel.
        /// </summary>
        public static vc22_p LineIntersect(vc22_p a, vc22_p b, vc22_p c, vc22_p d)
        {
            double l = ( ( b - a ) % ( d - c ) );
            if ( l == 0.0f ) { return null; }


            return
            (
                ( b - a ) * ( ( c - a ) % ( d - c ) ) / l + a
            );
        }

        public static bool Overlap(vc22_p [] a, vc22_p [] b)
        {
            return vc22_p.Overlap( a, 0, a.Length, b, 0, b.Length );
        }

        /// <summary>
        /// A cheap bounding-box reject comes first, then containment of any vertex (winding rule),
        /// then edge crossings. Closing edges wrap with % n.
        /// </summary>
        public static bool Overlap(vc22_p [] a, int la, int na, vc22_p [] b, int lb, int nb)
        {
            if
            (
                !vc22_p.BoxesOverlap( vc22_p.Min( a, la, na ), vc22_p.Max( a, la, na ),
                                      vc22_p.Min( b, lb, nb ), vc22_p.Max( b, lb, nb ) )
            )
            {
                return false;
            }


            for (int n = 0; n < na; n++ )
            {
                if ( vc22_p.Inside( a[la + n], b, lb, nb, true ) )
                {
                    return true;
                }
            }

            for (int n = 0; n < nb; n++ )
            {
                if ( vc22_p.Inside( b[lb + n], a, la, na, true ) )
                {
                    return true;
                }
            }


            for (int n = 0; n < na; n++ )
            {
                for (int d = 0; d < nb; d++ )
                {
                    vc22_p ww = a[n + la];
                    vc22_p qw = a[( ( n + 1 ) % na ) + la];

                    vc22_p ew = b[d + lb];
                    vc22_p rw = b[( ( d + 1 ) % nb ) + lb];

                    double t = 0.0f;

                    if ( vc22_p.SegmentIntersect(ww, qw, ew, rw, out t) != null )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Approximates the overlap polygon as the vertices of each polygon inside the other plus
        /// all edge crossings. More than two points are sorted by angle around their mean, which
        /// gives a correct outline only for convex overlaps.
        /// </summary>
        public static vc22_p [] Intersection(vc22_p [] a, vc22_p [] b)
        {
            ArrayList cs = new ArrayList();


            if ( vc22_p.BoxesOverlap( vc22_p.Min( a ), vc22_p.Max( a ), vc22_p.Min( b ), vc22_p.Max( b ) ) )
            {
                {
                    foreach ( vc22_p v in a )
                    {
                        if ( vc22_p.Inside( v, b ) )
                        {
                            cs.Add( v );
                        }
                    }

                    foreach ( vc22_p v in b )
                    {
                        if ( vc22_p.Inside( v, a ) )
                        {
                            cs.Add( v );
                        }
                    }
                }



                {
                    vc22_p t = null;

                    {
                        for (int n = 0; n < a.Length; n++ )
                        {
                            for (int u = 0; u < b.Length; u++ )
                            {
                                double     d;
                                if ( ( t = vc22_p.SegmentIntersect( a[n], a[( n + 1 ) % a.Length], b[u], b[( u + 1 ) % b.Length], out d) ) != null )
                                {
                                    cs.Add( t );
                                }
                            }
                        }
                    }
                }
            }


            {
                if ( cs.Count > 2 )
                {
                    {
                        vc22_p h = (vc22_p) ( cs[0] );

                        for (int n = 1; n < cs.Count; n++ )
                        {
                            h = h + (vc22_p) ( cs[n] );
                        }

                        h = ( h / cs.Count );
                        cs.Sort( new AngleComparer( h ) );
                    }
                }
            }


            return (vc22_p []) ( cs.ToArray( typeof( vc22_p ) ) );
        }

        /// <summary>
        /// Of the crossings of segment point_a to point_b with polygon pix, returns the one
        /// farthest from point_a, or null if there is none.
        /// </summary>
        public static vc22_p PolygonHit(vc22_p point_a, vc22_p point_b, vc22_p [] pix)
        {
            vc22_p result = null;
            vc22_p temp   = null;

            for (int n = 0; n < pix.Length; n++ )
            {
                vc22_p pa = point_a;
                vc22_p pb = point_b;
                vc22_p a  = pix[n];
                vc22_p b  = pix[( n + 1 ) % pix.Length];

                double     t_;
                if ( ( temp = vc22_p.SegmentIntersect( pa, pb, a, b, out t_ ) ) != null )
                {
                    if
                    (
                        ( result == null ) ||
                        ( ( temp - point_a ).Length >
                            ( result - point_a ).Length )
                    )
                    {
                        result = temp;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the crossings of the two outlines. With fewer than two, it instead casts each
        /// vertex of the inner polygon along dir onto the other, swapping the polygons first if
        /// poly_b has a vertex inside poly_a.
        /// </summary>
        public static vc22_p [] Contact(vc22_p [] poly_a, vc22_p [] poly_b, vc22_p dir)
        {
            ArrayList r                                          = new ArrayList();
            vc22_p temp = null;

            for (int n = 0; n < poly_a.Length; n++ )
            {
                for (int a = 0; a < poly_b.Length; a++ )
                {
                    vc22_p pa = poly_a[n];
                    vc22_p pb = poly_a[( n + 1 ) % poly_a.Length];
                    vc22_p pc = poly_b[a];
                    vc22_p pd = poly_b[( a + 1 ) % poly_b.Length];

                    double     t_;
                    if ( ( temp = vc22_p.SegmentIntersect( pa, pb, pc, pd, out t_) ) != null )
                    {
                        r.Add( temp );
                    }
                }
            }


            if ( r.Count < 2 )
            {
                r.Clear();

                if ( vc22_p.AnyInside( poly_b, poly_a ) )
                {
                    vc22_p [] swap = poly_a;
                    poly_a = poly_b;
                    poly_b = swap;
                }

                for (int n = 0; n < poly_a.Length; n++ )
                {
                    for (int pd = 0; pd < poly_b.Length; pd++ )
                    {
                        vc22_p pa = poly_a[n];
                        vc22_p pb = poly_a[n] + dir;
                        vc22_p pc = poly_b[pd];
                        vc22_p pt = poly_b[( pd + 1 ) % poly_b.Length];

                        double     t_;
                        if ( ( temp = vc22_p.SegmentIntersect( pa, pb, pc, pt, out t_ ) ) != null )
                        {
                            r.Add( temp );
                        }
                    }
                }
            }






            return (vc22_p []) ( r.ToArray( typeof( vc22_p ) ) );
        }

        /// <summary>
        /// Distance from what to the infinite line ab. t gives the foot's position along ab (0 at
        /// a, 1 at b, outside 0 to 1 beyond the segment). Equal a and b give the distance to a.
        /// </summary>
        public static double DistanceToLine(vc22_p what, vc22_p a, vc22_p b, out vc22_p pout, out double t)
        {
            t = 0.0f;

            if ( a.IsSame( b ) )
            {
                pout = a;
                return ( what - pout ).Length;
            }

            t = ( ( what - a ) & ( b - a ) ) / ( b - a ).Length2;

            pout = ( b - a ) * t + a;

            return ( pout - what ).Length;
        }

        /// <summary>
        /// Fans the polygon from v[0]. Each triangle's centroid is found as the crossing of two
        /// medians and weighted by its Heron area. Returns null when no triangle gives a crossing.
        /// </summary>
        public static vc22_p Centroid(vc22_p [] v)
        {
            vc22_p result = null;
            double sum    = 0;

            for (int n = 1; n < v.Length - 1; n++ )
            {
                vc22_p pou;
                double t_;
                if
                (
                    ( pou = vc22_p.SegmentIntersect
                        (
                            v[0], ( v[n] + v[n + 1] ) / 2.0f,
                            v[n], ( v[0] + v[n + 1] ) / 2.0f, out t_ ) ) != null
                )
                {
                    double los = ( v[n]     - v[0] ).Length;
                    double lns = ( v[n + 1] - v[n] ).Length;
                    double ac  = ( v[0]     - v[n + 1] ).Length;

                    double p   = ( los + lns + ac ) * 0.5f;
                    // Clamped at zero so that rounding on near-degenerate triangles cannot take
                    // Sqrt of a negative value.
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

        public static vc22_p IntersectionCentroid(vc22_p [] p0, vc22_p [] p1)
        {
            if ( !vc22_p.Overlap( p0, p1 ) )
            {
                return null;
            }

            return vc22_p.Centroid( vc22_p.Intersection( p0, p1 ) );
        }

        /// <summary>
        /// Clips polygon p to the wedge seen from pos between rays toward lb and rt. Returns p
        /// unchanged when p is null, pos lies outside p, fewer than three points result, or
        /// anything throws.
        /// </summary>
        public static vc22_p [] CutView(vc22_p [] p, vc22_p pos, vc22_p lb, vc22_p rt)
        {
            try
            {
                if ( ( p == null ) || ( !vc22_p.Inside( pos, p ) ) )
                {
                    return p;
                }

                // Walking starts at the vertex farthest from pos, so the first edge is unlikely to
                // be cut by a view ray.
                int lp = 0;

                for (int n = 1; n < p.Length; n++ )
                {
                    if ( ( p[n] - pos ).Length > ( p[lp] - pos ).Length )
                    {
                        lp = n;
                    }
                }

                {
                    // Each ray end is pushed 0.03 units further out along the direction from pos
                    // toward twice the corner minus the far vertex, so the ray reaches a little
                    // past the corner.
                    vc22_p lt = ( ( lb * 2.0f - p[lp] ) - pos ).Normalized() * 0.03 + lb;
                    vc22_p rb = ( ( rt * 2.0f - p[lp] ) - pos ).Normalized() * 0.03 + rt;



                    ArrayList cs = new ArrayList();
                    bool      t  = true;
                    double    d  = 0.0f;

                    int       u = 0;
                    for (int n = 0; n < p.Length; n++ )
                    {
                        vc22_p lp0 = p[( n + lp ) % p.Length];
                        vc22_p lp1 = p[( ( n + lp + 1 ) % p.Length )];

                        vc22_p p0  = vc22_p.SegmentIntersect( lp0, lp1, pos, lt, out d );

                        // d is the parameter along the polygon edge. Hits at or beyond its end are
                        // dropped so that a vertex is not counted on two neighbouring edges.
                        if ( d  >= 1.0f )
                        {
                            p0  = null;
                        }

                        vc22_p p1  = vc22_p.SegmentIntersect( lp0, lp1, pos, rb, out d );

                        if ( d  >= 1.0f )
                        {
                            p1  = null;
                        }




                        // t flips at each ray crossing. Edge start points are kept only while the
                        // walk is outside the wedge.
                        if ( t )
                        {
                            cs.Add( lp0 );
                        }

                        // Both rays cross the same edge, so the nearer crossing closes the outline
                        // back at pos and the forward walk ends.
                        if ((p0!=null)&&
                            (p1!=null) )
                        {
                            cs.Add( ( ( p1 - lp0 ).Length < ( p0 - lp0 ).Length ) ? p1 : p0 );
                            cs.Add( pos );
                            break;
                        }

                        // u records which ray was crossed last. A crossing of the other ray means
                        // the wedge has been left, so the walk is closed at pos.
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




                    // The second walk runs backwards from the same start vertex and prepends to
                    // cs, so the result stays in one consistent winding.
                    t = true;
                    u = 0;

                    for (int n = p.Length; n > 0; n-- )
                    {
                        vc22_p lp0 = p[( n + lp ) % p.Length];
                        vc22_p lp1 = p[( n + lp - 1 ) % p.Length];

                        vc22_p p0  = vc22_p.SegmentIntersect( lp0, lp1, pos, lt, out d );

                        if ( d  >= 1.0 )
                        {
                            p0  = null;
                        }

                        vc22_p p1  = vc22_p.SegmentIntersect( lp0, lp1, pos, rb, out d );

                        if ( d  >= 1.0 )
                        {
                            p1  = null;
                        }



                        // n == p.Length is the start vertex, which the forward walk already added.
                        if ( t && ( n < p.Length ) )
                        {
                            cs.Insert( 0, lp0 );
                        }

                        if ((p0!=null)&&
                            (p1!=null) )
                        {
                            cs.Insert( 0, ( ( p1 - lp0 ).Length < ( p0 - lp0 ).Length ) ? p1 : p0 );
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
                        return (vc22_p []) ( cs.ToArray( typeof( vc22_p ) ) );
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine( e );
            }

            return p;
        }

        public vc22_p Transform(double xt, vc22_p W, vc22_p h)
        {
            return new vc22_p( ( x * Math.Cos( xt ) - y * Math.Sin( xt ) + W.x ) * h.x,
                               ( x * Math.Sin( xt ) + y * Math.Cos( xt ) + W.y ) * h.y );
        }

        public vc22_p Transform(double xt, vc22_p W)
        {
            return new vc22_p( x * Math.Cos( xt ) - y * Math.Sin( xt ) + W.x,
                               x * Math.Sin( xt ) + y * Math.Cos( xt ) + W.y );
        }

        public vc22_p Rotate(double xt)
        {
            return new vc22_p( x * Math.Cos( xt ) - y * Math.Sin( xt ),
                               x * Math.Sin( xt ) + y * Math.Cos( xt ) );
        }

        public static vc22_p [] Transform(vc22_p [] la, double xt, vc22_p W, vc22_p q)
        {
            vc22_p [] r = new vc22_p[la.Length];

            for (int n = 0; n < la.Length; n++ )
            {
                r[n] = ( la[n] == null ) ? null : la[n].Transform( xt, W, q );
            }

            return r;
        }

        public static vc22_p [] Transform(vc22_p [] la, double xt, vc22_p W)
        {
            return ( vc22_p.Transform( la, xt, W, new vc22_p( 1.0f ) ) );
        }

        public static vc22_p [] Transform(vc22_p [] la, double xt)
        {
            return ( vc22_p.Transform( la, xt, vc22_p.Zero, new vc22_p( 1.0f ) ) );
        }

        public PointF ToPointF()
        {
            return new PointF( (float) ( x ), (float) ( y ) );
        }

        /// <summary>
        /// Negates y for a screen whose y axis points down.
        /// </summary>
        public PointF ToPointFFlipped()
        {
            return new PointF( (float) ( x ), (float) ( -y ) );
        }

        public static PointF [] ToPointF(vc22_p [] p, int l, int n)
        {
            PointF [] r = new PointF[n];
            int  a = 0;

            for (; n > 0; n-- )
            {
                r[a++] = p[l++].ToPointF();
            }

            return r;
        }

        public static PointF [] ToPointF(vc22_p [] p)
        {
            return vc22_p.ToPointF( p, 0, p.Length );
        }

        /// <summary>
        /// Sums the first n points and divides by i, which need not equal n.
        /// </summary>
        public static vc22_p Mean(vc22_p [] l, double i, int n)
        {
            vc22_p r = vc22_p.Zero;

            for (int a = 0; a < n; a++ )
            {
                r += l[a];
            }

            return r / i;
        }

        public vc22_p Divide(double i)
        {
            return this / i;
        }


        public static double CrossSum(vc22_p [] t, vc22_p [] w, double h, int n)
        {
            double r = 0.0f;

            for (int a = 0; a < n; a++ )
            {
                r += ( w[a].y * t[a].x ) - ( w[a].x * t[a].y );
            }


            return r / h;
        }

        public double Cross(vc22_p s, double l)
        {
            return ( ( s.y * x ) - ( s.x * y ) ) / l;
        }

        /// <summary>
        /// Rotates this by -t. If the slope x/y is steeper than e, x is clamped to e times y with
        /// its sign kept, preferring v's direction when v is also too steep. The result is rotated
        /// back and normalized.
        /// </summary>
        public vc22_p LimitSlope(double t, double e, vc22_p v)
        {
            vc22_p r = this.Rotate( -t );

            if ( ( r.y != 0.0f ) &&
                 ( e < Math.Abs( r.x / r.y ) ) )
            {
                vc22_p s = v.Rotate( -t );

                if ( ( s.y !=  0.0f ) &&
                     ( e  <  Math.Abs( s.x / s.y ) ) )
                {
                    r = s * ( ( ( s & r ) < 0.0f ) ? -1.0f : 1.0f );
                }

                r.x = ( ( r.y * e ) * ( ( r.x * r.y ) < 0.0f ? -1.0f : 1.0f ) );
            }

            return r.Rotate( t ).Normalized();
        }

        private class AngleComparer : IComparer
        {
            private vc22_p center = null;

            public AngleComparer(vc22_p _p)
            {
                center = _p;
            }

            /// <summary>
            /// Orders points by atan2 angle around center, from -pi to pi, giving counterclockwise
            /// order in y-up coordinates.
            /// </summary>
            public int Compare(object a, object b)
            {
                if ( a == b ) { return 0; }


                vc22_p ra    = (vc22_p) a - center;
                vc22_p rb    = (vc22_p) b - center;

                double la = ra.Angle;
                double lb = rb.Angle;

                if ( la == lb ) { return  0; }
                if ( la  < lb ) { return -1; }

                return 1;
            }
        }
    }
}
