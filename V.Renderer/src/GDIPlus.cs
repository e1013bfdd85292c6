/*
 * Implements a V.Core.IRenderer that paints into an off-screen Bitmap through GDI+ and later
 * copies that bitmap to a window or to another GDIPlus renderer. A caller sets the transform
 * first, then calls Start each paint, which keeps or rebuilds the bitmap to match the client size,
 * applies the transform and clip, and fills the background. The drawing methods then write into
 * m_gc in world coordinates, and End copies the finished bitmap out. m_transform and
 * m_transformInvert are kept as a pair: clip rectangles arrive in device pixels and are mapped
 * through the inverse before being set on the graphics. Most drawing calls swallow exceptions, so
 * a failed primitive draws nothing.
 */
#define TRACE

using System;
using System.Linq;

using System.Diagnostics;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace V.Renderer
{
    public class GDIPlus : V.Core.IRenderer, IDisposable
    {
        /**
         * The member variables
         */
        private Bitmap m_image;
        /// <summary>
        /// Created by Start over m_image; both are null until the first successful Start and again
        /// after Dispose or a failed Start.
        /// </summary>
        private Graphics m_gc;
        /// <summary>
        /// Both matrices start as identity, so the pair is consistent before any transform is set.
        /// </summary>
        private System.Drawing.Drawing2D.Matrix m_transform = new System.Drawing.Drawing2D.Matrix();
        private System.Drawing.Drawing2D.Matrix m_transformInvert = new System.Drawing.Drawing2D.Matrix();

        /**
         * The Constructor
         */
        public GDIPlus()
        {
        }

        /*
         * The Destructor
         */
        ~GDIPlus()
        {
            // The finalizer only writes a trace line and releases nothing, so the bitmap and
            // graphics are freed only through Dispose.
            Trace.WriteLine(this.GetType(), "destruct");
        }

        /*
         * Dispose any creaed resources
         */
        public void Dispose()
        {
            // The graphics is disposed before the bitmap it draws on. Nulling each field makes a
            // second Dispose harmless and makes validate() return false afterward.
            if (m_gc != null)
            {
                m_gc.Dispose();
                m_gc = null;
            }
            if (m_image != null)
            {
                m_image.Dispose();
                m_image = null;
            }
        }

        /**
         *  The transformation matrix for this kind of rendering 
         */
        System.Drawing.Drawing2D.Matrix V.Core.IRenderer.transform
        {
            get
            {
                // Returns the stored matrix itself. Changing it in place bypasses the setter, so
                // transformInvert and the graphics are not updated.
                return m_transform;
            }
            set
            {
                try
                {
                    (m_transformInvert = (m_transform = value).Clone()).Invert();
                    // With no graphics yet, Start applies the stored transform when it creates
                    // one.
                    if (m_gc != null)
                        m_gc.Transform = m_transform;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }

            }
        }

        /**
         * The inverted matrix it's useful also 
         */
        System.Drawing.Drawing2D.Matrix V.Core.IRenderer.transformInvert
        {
            get { return m_transformInvert; }
        }

        /*
         * Return or sets the clipping region for the renderer
         */
        System.Drawing.Region V.Core.IRenderer.clip
        {
            // GDI+ reports the clip in world coordinates, that is, under the current transform.
            get { return m_gc == null ?  null : m_gc.Clip; }
            set
            {
                try
                {
                    if (m_gc != null)
                    {
                        // A clone is transformed, so the caller's region is left unchanged.
                        // Mapping it through the inverse treats value as device pixels and
                        // converts it into the world space that Graphics.Clip uses.
                        Region clip = value.Clone();
                        clip.Transform(m_transformInvert);
                        m_gc.Clip = clip;
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }

        }

        /// <summary>
        /// Exposes the back buffer. Start disposes and replaces it when the size changes, so a
        /// reference taken earlier then points to a disposed bitmap.
        /// </summary>
        public Bitmap img
        {
            get { return m_image; }
        }

        //
        // true if the main device and graphics context are valid
        private bool validate()
        {
            // Drawing methods call m_gc directly, so callers rely on this result from Start before
            // drawing.
            return (m_image != null && m_gc != null);
        }

        /*
         * Return the dc to the main render 
         */
        bool V.Core.IRenderer.Start(PaintEventArgs e, Size clientSize, Brush backgroundBrush)
        {
            try
            {
                // e.ClipRectangle is in device pixels. The inverse transform converts it to world
                // space, so it lines up once m_gc.Transform is set to m_transform.
                Region clip = new Region(e.ClipRectangle);
                clip.Transform(m_transformInvert);
                if (m_image != null)
                {
                    // Same size keeps the existing bitmap and only resets transform and clip.
                    // Earlier contents stay outside the new clip, and only the clipped area is
                    // refilled.
                    if (m_image.Size.Equals(clientSize))
                    {
                        if (m_gc != null)
                        {
                            m_gc.Transform = m_transform;
                            m_gc.Clip = clip;
                            if (null != backgroundBrush)
                                m_gc.FillRegion(backgroundBrush, m_gc.Clip);
                        }
                        return validate();
                    }
                    // A size mismatch drops the old bitmap, and the code falls through to recreate
                    // both objects at clientSize.
                    m_image.Dispose();
                }
                if (m_gc != null)
                    m_gc.Dispose();
                // Graphics.FromImage ties the graphics to the new bitmap, so the graphics must be
                // recreated whenever the bitmap is.
                m_gc = Graphics.FromImage(m_image = new Bitmap(clientSize.Width, clientSize.Height));
                m_gc.Transform = m_transform;
                m_gc.Clip = clip;
                if (null != backgroundBrush)
                    m_gc.FillRegion(backgroundBrush, m_gc.Clip);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                // Both fields are reset so the final validate() reports false after any failure
                // during setup.
                m_gc = null;
                m_image = null;
            }
            return validate();
        }

        /*
         * End copy the image to the gc
         */
        void V.Core.IRenderer.End(PaintEventArgs e)
        {
            try
            {
                // Copies the back buffer at the target's origin at its stored physical size.
                // Failures, including a missing buffer, are ignored.
                e.Graphics.DrawImageUnscaled(m_image, 0, 0);
            }
            catch (Exception) { }
        }

        /*
         * End copy the image to the gc
         */
        void V.Core.IRenderer.End(V.Core.IRenderer renderer)
        {
            try
            {
                // Only another GDIPlus can receive the buffer. Any other renderer makes this a
                // no-op, and the copy is drawn under the target's own transform and clip.
                GDIPlus gdip = renderer as GDIPlus;
                if (null == gdip)
                    return;

                gdip.m_gc.DrawImageUnscaled(m_image, 0, 0);
            }
            catch (Exception) { }
        }

        /**
         * Clear
         */
        void V.Core.IRenderer.Clear(Brush backgroundBrush)
        {
            try
            {
                // Repaints only the current clip, not the whole bitmap.
                m_gc.FillRegion(backgroundBrush, m_gc.Clip);
            }
            catch (Exception) { }
        }

        /**
         * Cull
         */
        bool V.Core.IRenderer.Cull(RectangleF rc)
        {
            // True means rc, in world coordinates, lies entirely outside the clip, so the caller
            // can skip drawing it.
            return !m_gc.Clip.IsVisible(rc);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.DrawLine(Pen pen, float x1, float y1, float x2, float y2)
        {
            m_gc.DrawLine(pen, x1, y1, x2, y2);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.DrawLine(Pen pen, PointF pt1, PointF pt2)
        {
            // These plain drawing calls have no try block, so exceptions from them reach the
            // caller.
            m_gc.DrawLine(pen, pt1, pt2);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.DrawLines(Pen pen, PointF[] pts)
        {
            try
            {
                m_gc.DrawLines(pen, pts);
            }
            catch (Exception) { }
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.DrawEllipse(Pen pen, float x, float y, float width, float height)
        {
            m_gc.DrawEllipse(pen, x, y, width, height);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.DrawEllipse(Pen pen, RectangleF rc)
        {
            m_gc.DrawEllipse(pen, rc);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.FillEllipse(Brush brush, float x, float y, float width, float height)
        {
            m_gc.FillEllipse(brush, x, y, width, height);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.FillEllipse(Brush brush, RectangleF rc)
        {
            m_gc.FillEllipse(brush, rc);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.DrawRectangle(Pen pen, float x, float y, float width, float height)
        {
            m_gc.DrawRectangle(pen, x, y, width, height);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.DrawRectangle(Pen pen, RectangleF rc)
        {
            // The rectangle is unpacked because Graphics.DrawRectangle takes a Rectangle or four
            // floats but no RectangleF.
            m_gc.DrawRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            m_gc.FillRectangle(brush, x, y, width, height);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.FillRectangle(Brush brush, RectangleF rc)
        {
            m_gc.FillRectangle(brush, rc);
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.DrawPolygon(Pen pen, PointF[] points)
        {
            try
            {
                m_gc.DrawPolygon(pen, points);
            }
            catch (Exception) { }
        }

        /**
         * Drawing Geometry
         */
        void V.Core.IRenderer.FillPolygon(Brush brush, PointF[] points)
        {
            try
            {
                // Winding fill paints overlapping parts of a self-intersecting polygon as solid
                // rather than leaving holes.
                m_gc.FillPolygon(brush, points, FillMode.Winding);
            }
            catch (Exception) { }
        }

        /**
         * Fill Polygon
         */
        void V.Core.IRenderer.FillPolygon(Color[] colors, PointF[] points)
        {
            try
            {
                // Each vertex needs exactly one color. A length mismatch draws nothing.
                if (colors.Length != points.Length)
                    return;
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddPolygon(points);
                    using (PathGradientBrush brush = new PathGradientBrush(points))
                    {
                        // Vertex i shades toward colors[i]. The center is set to the first vertex
                        // and its color, so the gradient spreads out from points[0].
                        brush.SurroundColors = colors;
                        brush.CenterColor = colors[0];
                        brush.CenterPoint = points[0];
                        m_gc.FillPath(brush, path);
                    }
                }
            }
            catch (Exception) { }
        }

        /**
         * DrawRoundRectangle
         */
        void V.Core.IRenderer.DrawRoundRectangle(Pen pen, float x, float y, float width, float height, float arcWidth, float arcHeight)
        {
            // Each radius is capped at half the side. For example, x=0,y=0,w=100,h=40 with arcs
            // 30,30 gives radii 30 and 20, so xLeftArc=30, xRightArc=70 and
            // yUpperArc=yLowerArc=20.
            float arcWidthLocal = Math.Min(arcWidth, width / 2);
            float arcHeightLocal = Math.Min(arcHeight, height / 2);
            float xLeft = x;
            float yUpper = y;
            float xLeftArc = x + arcWidthLocal;
            float yUpperArc = y + arcHeightLocal;
            float xRightArc = x - arcWidthLocal + width;
            float yLowerArc = y - arcHeightLocal + height;
            float xRight = x + width;
            float yLower = y + height;
            // Each arc box is twice the radius. Angles run clockwise from the positive x axis in
            // GDI+, so 0-90 is the lower-right corner; in the example its box is (40,0,60,40).
            m_gc.DrawArc(pen, xRightArc - arcWidthLocal, yLowerArc - arcHeightLocal, arcWidthLocal * 2, arcHeightLocal * 2, 0, 90);
            m_gc.DrawArc(pen, xLeft, yLowerArc - arcHeightLocal, arcWidthLocal * 2, arcHeightLocal * 2, 90, 90);
            m_gc.DrawArc(pen, xLeft, yUpper, arcWidthLocal * 2, arcHeightLocal * 2, 180, 90);
            m_gc.DrawArc(pen, xRightArc - arcWidthLocal, yUpper, arcWidthLocal * 2, arcHeightLocal * 2, 270, 90);
            // Straight edges join the arc ends. In the example the side lines run from y=20 to
            // y=20 and have zero length, because the corners meet.
            m_gc.DrawLine(pen, xLeftArc, yUpper, xRightArc, yUpper);
            m_gc.DrawLine(pen, xLeftArc, yLower, xRightArc, yLower);
            m_gc.DrawLine(pen, xLeft, yUpperArc, xLeft, yLowerArc);
            m_gc.DrawLine(pen, xRight, yUpperArc, xRight, yLowerArc);
        }

        /**
         * DrawRoundRectangle
         */
        void V.Core.IRenderer.DrawRoundRectangle(Pen pen, RectangleF rc, float arcWidth, float arcHeight)
        {
            ((V.Core.IRenderer)this).DrawRoundRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height, arcWidth, arcHeight);
        }

        /**
         * FillRoundRectangle
         */
        void V.Core.IRenderer.FillRoundRectangle(Brush brush, float x, float y, float width, float height, float arcWidth, float arcHeight)
        {
            // The radii are capped as in DrawRoundRectangle, and the fill uses the same corner
            // geometry.
            float arcWidthLocal = Math.Min(arcWidth, width / 2);
            float arcHeightLocal = Math.Min(arcHeight, height / 2);
            float xLeft = x;
            float yUpper = y;
            float xLeftArc = x + arcWidthLocal;
            float yUpperArc = y + arcHeightLocal;
            float xRightArc = x - arcWidthLocal + width;
            float yLowerArc = y - arcHeightLocal + height;

            // Four quarter pies fill the corners, using the same boxes and angles as the outline's
            // arcs.
            m_gc.FillPie(brush, xRightArc - arcWidthLocal, yLowerArc - arcHeightLocal, arcWidthLocal * 2, arcHeightLocal * 2, 0, 90);
            m_gc.FillPie(brush, xLeft, yLowerArc - arcHeightLocal, arcWidthLocal * 2, arcHeightLocal * 2, 90, 90);
            m_gc.FillPie(brush, xLeft, yUpper, arcWidthLocal * 2, arcHeightLocal * 2, 180, 90);
            m_gc.FillPie(brush, xRightArc - arcWidthLocal, yUpper, arcWidthLocal * 2, arcHeightLocal * 2, 270, 90);
            // Two side strips, top and bottom strips, and a center block fill the rest without
            // overlap. With w=100,h=40 and radii 30,20, the side strips and center have height 0
            // and the top and bottom strips are 40 by 20.
            m_gc.FillRectangle(brush, xLeft, yUpperArc, arcWidthLocal, height - arcHeightLocal * 2);
            m_gc.FillRectangle(brush, xRightArc, yUpperArc, arcWidthLocal, height - arcHeightLocal * 2);
            m_gc.FillRectangle(brush, xLeftArc, yUpper, width - arcWidthLocal * 2, arcHeightLocal);
            m_gc.FillRectangle(brush, xLeftArc, yLowerArc, width - arcWidthLocal * 2, arcHeightLocal);
            m_gc.FillRectangle(brush, xLeftArc, yUpperArc, width - arcWidthLocal * 2, height - arcHeightLocal * 2);
        }


        /**
         * FillRoundRectangle
         */
        void V.Core.IRenderer.FillRoundRectangle(Brush brush, RectangleF rc, float arcWidth, float arcHeight)
        {
            ((V.Core.IRenderer)this).FillRoundRectangle(brush, rc.X, rc.Y, rc.Width, rc.Height, arcWidth, arcHeight);
        }


        /**
         * Drawing Text
         */
        void V.Core.IRenderer.DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
        {
            try
            {
                m_gc.DrawString(s, font, brush, layoutRectangle, format);
            }
            catch (Exception) { }
        }

        /**
         * Measuring Text
         */
        SizeF V.Core.IRenderer.MeasureString(string s, Font font, SizeF layoutArea, StringFormat stringFormat)
        {
            try
            {
                // MeasureString reports in world units under the current transform. Any failure
                // returns SizeF.Empty.
                return m_gc.MeasureString(s, font, layoutArea, stringFormat);
            }
            catch (Exception) { }
            return SizeF.Empty;
        }

        /**
         * Drawin region
         */
        void V.Core.IRenderer.FillRegion(Brush brush, Region region)
        {
            try
            {
                m_gc.FillRegion(brush, region);
            }
            catch (Exception) { }
        }

        /**
         * Drawing Images
         */
        void V.Core.IRenderer.DrawImage(Image image, RectangleF rc)
        {
            try
            {
                m_gc.DrawImage(image, rc);
            }
            catch (Exception) { }
        }

        /**
         * Drawing Images
         */
        void V.Core.IRenderer.DrawImage(Image image, PointF[] plgpts, PointF[] clip)
        {
            try
            {
                // A clip needs at least three points to form a polygon. Otherwise the image is
                // drawn under the existing clip only.
                if (clip != null && clip.Length > 2)
                {
                    Region oldclip = m_gc.Clip;
                    try
                    {
                        using (GraphicsPath clipPath = new GraphicsPath(FillMode.Winding))
                        {
                            clipPath.AddPolygon(clip);
                            using (Region clipRegion = new Region(clipPath))
                            {
                                // Intersecting with the old clip makes the polygon narrow the
                                // paint area and never widen it.
                                clipRegion.Intersect(oldclip);
                                m_gc.Clip = clipRegion;
                                DrawParallelogram(m_gc, image, plgpts);
                                m_gc.Clip = oldclip;
                            }
                        }
                    }
                    finally
                    {
                        // The finally block puts the saved clip back even if drawing throws.
                        m_gc.Clip = oldclip;
                    }
                }
                else
                {
                    DrawParallelogram(m_gc, image, plgpts);
                }
            }
            catch (Exception) { }
        }


        /**
         * GDI+ takes three points for a parallelogram: upper left, upper right and lower left;
         * plgpts[2] follows from these and is not used. libgdiplus ignores the transform for
         * an image drawn to three points, so they are mapped here and drawn untransformed. The
         * print renderer draws its images through this too.
         */
        public static void DrawParallelogram(Graphics gc, Image image, PointF[] plgpts)
        {
            // plgpts is expected to hold at least four corners, with index 3 as the lower-left.
            PointF[] pts = new PointF[]{ plgpts[0], plgpts[1], plgpts[3]};
            Matrix transform = gc.Transform;
            // Maps the three points to device space so the image lands where it would have under
            // the world transform.
            transform.TransformPoints(pts);
            gc.ResetTransform();
            try
            {
                gc.DrawImage(image, pts);
            }
            finally
            {
                // The finally block restores the saved transform whether or not DrawImage throws.
                gc.Transform = transform;
            }
        }

        /**
         * Drawing Beziers
         */
        void V.Core.IRenderer.DrawBeziers(Pen pen, PointF[] pts)
        {
            try
            {
                // GDI+ expects 3n+1 points: a start point and then three per segment. Other counts
                // throw, and the exception is swallowed here.
                m_gc.DrawBeziers(pen, pts);
            }
            catch (Exception) { }
        }


    }
}
