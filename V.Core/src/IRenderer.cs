/*
 * Declares the drawing contract for a renderer built on System.Drawing types, along with two
 * int-backed enums for collision and drawing states. IRenderer brackets a frame: Start takes the
 * paint arguments, client size and background brush, and End finishes it either into a paint event
 * or into another renderer. Between those calls it exposes a settable transform, a read-only
 * inverse transform, a clip region, and calls to draw, fill and measure. Implementations must also
 * be disposable.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace V.Core
{
    /// <summary>
    /// Values are bit flags: ActiveManual is Active | Manual, which is 0x1 | 0x2 = 3, and None (0)
    /// sets no bits.
    /// </summary>
    public enum CollisionState : int
    {
        None = 0,
        Active = 0x1,
        Manual = 0x2,
        ActiveManual = Active | Manual
    }

    /// <summary>
    /// Each member is a separate single bit from 0x1 to 0x10, so styles can be combined with |
    /// without overlapping.
    /// </summary>
    public enum DrawingStyle : int
    {
        ActiveObject = 0x1,
        InactiveObject = 0x2,
        HitObject = 0x4,
        Selection = 0x8,
        Handle = 0x10
    }

    public interface IRenderer : IDisposable
    {
        Matrix transform { get; set; }
        /// <summary>
        /// Only a getter is declared here, so callers cannot assign the inverse directly.
        /// </summary>
        Matrix transformInvert { get; }
        Region clip { get; set; }
        bool Start(PaintEventArgs e, Size clientSize, Brush backgroundBrush);
        void End(PaintEventArgs e);
        /// <summary>
        /// Ends the frame into another renderer instead of a paint event.
        /// </summary>
        void End(IRenderer renderer);
        void Clear(Brush backgroundBrush);
        bool Cull(RectangleF rc);
        void DrawLine(Pen pen, float x1, float y1, float x2, float y2);
        void DrawLine(Pen pen, PointF pt1, PointF pt2);
        void DrawLines(Pen pen, PointF[] pts);
        void DrawEllipse(Pen pen, float x, float y, float width, float height);
        void DrawEllipse(Pen pen, RectangleF rc);
        void FillEllipse(Brush brush, float x, float y, float width, float height);
        void FillEllipse(Brush brush, RectangleF rc);        
        void DrawRectangle(Pen pen, float x, float y, float width, float height);
        void DrawRectangle(Pen pen, RectangleF rc);
        void FillRectangle(Brush brush, float x, float y, float width, float height);
        void FillRectangle(Brush brush, RectangleF rc);
        void DrawPolygon(Pen pen, PointF[] points);
        void FillPolygon(Brush brush, PointF[] points);
        void FillPolygon(Color[] colors, PointF[] points);
        void DrawRoundRectangle(Pen pen, float x, float y, float width, float height, float arcWidth, float arcHeight);
        void DrawRoundRectangle(Pen pen, RectangleF rc, float arcWidth, float arcHeight);
        void FillRoundRectangle(Brush brush, float x, float y, float width, float height, float arcWidth, float arcHeight);
        void FillRoundRectangle(Brush brush, RectangleF rc, float arcWidth, float arcHeight);
        void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format);
        SizeF MeasureString(string s, Font font, SizeF layoutArea, StringFormat stringFormat);
        void FillRegion(Brush brush, Region region);
        void DrawImage(Image image, RectangleF rc);
        void DrawImage(Image image, PointF[] plgpts, PointF[] clip);
        void DrawBeziers(Pen pen, PointF[] pts);        
    } 
}
