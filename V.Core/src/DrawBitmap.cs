/*
 * Represents a bitmap image in a document, placed by a centre position, an orientation and a
 * scale, together with a measuring segment between two local points whose world length is shown in
 * metres. Local coordinates are fractions of the image size: ToWorld multiplies by the size,
 * rotates and then translates, and ToLocal reverses those steps. The property setters and
 * SetHandlePosition record undo state through Hold and bracket each change with the pre/post
 * change calls and Invalidate. Scaling keeps the m_a endpoint fixed in world space. LoadBitmap
 * copies the file into a 32-bit ARGB bitmap, and SetBitmapOpacity then rewrites its alpha channel
 * from the opacity and the colour range.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.ComponentModel;
using V.Forms;
using V.Lang;
using V.Core.UndoRedo;

namespace V.Core
{
  /// <summary>
  /// Bitmap image object.
  /// </summary>
  [TypeConverter(typeof(Utils.ComponentModel.DefaultTypeConverter))]
  public class DrawBitmap : DrawObject
  {
    /// <summary>
    /// Lower bound for length, in metres; c_minLength * 100 is one world unit.
    /// </summary>
    public const double c_minLength = 0.01;
    /// <summary>
    /// Range applied to every scale change made through the scale, length and handle 3 paths.
    /// </summary>
    public const double c_minScale = 0.01;
    public const double c_maxScale = 300.0;

    #region member variables

    /// <summary>
    /// World position of the image centre, which is the point that local (0,0) maps to.
    /// </summary>
    protected vector2 m_pos = vector2.empty;

    /// <summary>
    /// Ends of the measuring segment in local coordinates, as fractions of the image size; by
    /// default it spans the middle half of the width.
    /// </summary>
    protected vector2 m_a = new vector2(-0.25, 0);
    protected vector2 m_b = new vector2(0.25, 0);
    protected double m_scale = 1.0;

    /// <summary>
    /// Radians, with the opposite sign to the degrees shown by orientation.
    /// </summary>
    protected double m_orientation;

    /// <summary>
    /// Stored as fractions from 0 to 1; the public properties expose them as percentages.
    /// </summary>
    protected double m_opacity = 1.0;
    protected double m_colorFrom = 0.0;
    protected double m_colorTo = 1.0;

    protected bool m_upper;

    protected string m_fileName;
    /// <summary>
    /// Null when loading failed; Draw then shows a crossed rectangle instead of the image.
    /// </summary>
    protected Bitmap m_img;

    #endregion

    #region public constructors

    public DrawBitmap()
    {
    }

    public DrawBitmap(Document document, double x, double y, string fileName)
      : base(document)
    {
      Invalidate();
      m_pos.x = x;
      m_pos.y = y;
      try
      {
        m_img = LoadBitmap(m_fileName = fileName);
      }
      catch (Exception)
      {
        m_img = null;
      }
      Invalidate();
    }

    #endregion

    #region properties (non-public)

    [XmlIgnore]
    [Browsable(false)]
    public override uint priority
    {
      get
      {
        // Priority depends only on upper; the upper setter takes the object out of the document
        // and puts it back around the change.
        return upper ? 6u : 8u;
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public vector2[] imageFrame
    {
      get
      {
        // Image corners in world space, listed in order around the local square from -0.5 to 0.5.
        vector2[] f = new vector2[4];
        f[0] = ToWorld(new vector2(-0.5, -0.5));
        f[1] = ToWorld(new vector2(0.5, -0.5));
        f[2] = ToWorld(new vector2(0.5, 0.5));
        f[3] = ToWorld(new vector2(-0.5, 0.5));
        return f;
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public override RectangleF frame
    {
      get
      {
        // Union of three areas: the image corners, the segment's bounding box padded by 60 units
        // on each side, and the length label anchored above handle 3. Assigning to frame has no
        // effect.
        vector2 p = ToWorld(m_a);
        vector2 b = ToWorld(m_b);
        RectangleF r = new RectangleF(
          (float)Math.Min(p.x, b.x) - 60.000004f,
          (float)Math.Min(p.y, b.y) - 60.000004f,
          (float)Math.Abs(p.x - b.x) + 120.00001f,
          (float)Math.Abs(p.y - b.y) + 120.00001f
        );
        PointF h = GetHandlePosition(3);
        SizeF ext = GetTextSize(text, null);
        RectangleF t = new RectangleF(h.X, h.Y - ext.Height, ext.Width, ext.Height);
        return RectangleF.Union(RectangleF.Union(vector2.boundary(imageFrame), r), t);
      }
      set
      {
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public override int numHandles
    {
      get
      {
        return 3;
      }
    }

    #endregion

    #region member functions (non-public)

    protected vector2 size
    {
      get
      {
        // Example: a 640×480 image at scale 0.5 gives 320×240 world units. Each dimension is at
        // least 1 pixel, and with no image a 100×100 square is used.
        if (m_img != null)
          return new vector2(Math.Max(m_img.Width, 1) * m_scale, Math.Max(m_img.Height, 1) * m_scale);
        return new vector2(100 * m_scale, 100 * m_scale);
      }
    }

    protected string text
    {
      get
      {
        vector2 d = ToWorld(m_a) - ToWorld(m_b);
        // World distance divided by 100 gives metres, so a segment of 250 units reads "2.50 m".
        return string.Format("{0} m", (d.r / 100).ToString("f2"));
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public string fileName
    {
      get
      {
        return m_fileName;
      }
    }

    #endregion

    #region public properties

    [XmlIgnore]
    [Browsable(true)]
    [MergableProperty(true)]
    [Category("Data"), Translate("scale", "scale", "Data")]
    public double scale
    {
      get
      {
        return m_scale;
      }
      set
      {
        // The value is clamped before the comparison, so an out-of-range request that clamps to
        // the current scale changes nothing.
        double v = Math.Min(Math.Max(value, c_minScale), c_maxScale);
        if (m_scale != v)
        {
          if (Hold.holdGlobal.holding)
            Hold.holdGlobal.Put(new Restore_Params(this));
          OnPreChangeFrame();
          Invalidate();
          // size * v / m_scale is the size the image will have at the new scale. Shifting m_pos by
          // the difference keeps the world position of m_a where it was. The zero check matters
          // because XMLscale can store 0.
          if (m_scale != 0.0)
            m_pos += ToWorld(m_a) - ToWorld(m_a, size * v / m_scale, m_pos);
          m_scale = v;
          Invalidate();
          OnPostChangeFrame();
        }
      }
    }

    [XmlIgnore]
    [Browsable(true)]
    [MergableProperty(true)]
    [Category("Data"), Translate("length", "length [m]", "Data")]
    public double length
    {
      get
      {
        return (ToWorld(m_a) - ToWorld(m_b)).r / 100.0;
      }
      set
      {
        double v = Math.Max(value, c_minLength);
        // The minimum is applied first. Nothing changes if the endpoints coincide or the size is
        // degenerate, because the segment's length then cannot be rescaled.
        if (this.length != v)
        {
          vector2 size = this.size;
          if (!m_a.equals(m_b) && m_scale != 0.0 && size.x != 0.0 && size.y != 0.0)
          {
            if (Hold.holdGlobal.holding)
              Hold.holdGlobal.Put(new Restore_Params(this));
            OnPreChangeFrame();
            Invalidate();
            // The divisor is the segment's world length at scale 1, and rotation does not change
            // it. Example: 200 units at scale 1 and a request for 5 m give 500 / 200 = 2.5,
            // clamped to the scale range.
            double s = Math.Min(Math.Max(v * 100.0 / ((m_a - m_b) * size / m_scale).r, c_minScale), c_maxScale);
            // Anchors m_a in world space, as the scale setter does.
            m_pos += ToWorld(m_a) - ToWorld(m_a, size * s / m_scale, m_pos);
            m_scale = s;
            Invalidate();
            OnPostChangeFrame();
          }
        }
      }
    }

    [XmlIgnore]
    [Browsable(true)]
    [MergableProperty(true)]
    [Category("Data"), Translate("orientation", "orientation [deg]", "Data")]
    public override double orientation
    {
      get
      {
        return -Utils.VMath.ToDeg(m_orientation);
      }
      set
      {
        // Degrees are negated and converted to radians to match the flipped y axis.
        double phi = Utils.VMath.PhiToNegPI0PI(-Utils.VMath.ToRad(value));
        if (m_orientation != phi)
        {
          if (Hold.holdGlobal.holding)
            Hold.holdGlobal.Put(new Restore_Params(this));
          OnPreChangeFrame();
          Invalidate();
          m_orientation = phi;
          Invalidate();
          OnPostChangeFrame();
        }
      }
    }

    [XmlIgnore]
    [Browsable(true)]
    [MergableProperty(true)]
    [Category("Data"), Translate("opacity", "opacity [%]", "Data")]
    public double opacity
    {
      get
      {
        return m_opacity * 100.0;
      }
      set
      {
        // Percent in; there is no range check here, but SetBitmapOpacity clamps the alpha to
        // 0–255.
        if (this.opacity != value)
        {
          if (Hold.holdGlobal.holding)
            Hold.holdGlobal.Put(new Restore_Params(this));
          // Uses OnPreChange rather than OnPreChangeFrame, because only pixels change and the
          // geometry stays the same.
          OnPreChange();
          m_opacity = value / 100.0;
          SetBitmapOpacity();
          Invalidate();
          OnPostChange();
        }
      }
    }

    [XmlIgnore]
    [Browsable(true)]
    [MergableProperty(true)]
    [Category("Data"), Translate("colorfrom", "color from [%]", "Data")]
    public double colorFrom
    {
      get
      {
        return m_colorFrom * 100.0;
      }
      set
      {
        if (this.colorFrom != value)
        {
          if (Hold.holdGlobal.holding)
            Hold.holdGlobal.Put(new Restore_Params(this));
          OnPreChange();
          m_colorFrom = value / 100.0;
          // Keeps from ≤ to by pushing colorTo up. During undo and redo, Restore_Params sets both
          // values itself, and this adjustment would overwrite the restored pair.
          if (!Hold.holdGlobal.undoing && !Hold.holdGlobal.redoing)
            m_colorTo = Math.Max(m_colorTo, m_colorFrom);
          SetBitmapOpacity();
          Invalidate();
          OnPostChange();
        }
      }
    }

    [XmlIgnore]
    [Browsable(true)]
    [MergableProperty(true)]
    [Category("Data"), Translate("colorto", "color to [%]", "Data")]
    public double colorTo
    {
      get
      {
        return m_colorTo * 100.0;
      }
      set
      {
        if (this.colorTo != value)
        {
          if (Hold.holdGlobal.holding)
            Hold.holdGlobal.Put(new Restore_Params(this));
          OnPreChange();
          m_colorTo = value / 100.0;
          // Mirror of the colorFrom rule: colorFrom is pulled down so the range stays ordered.
          if (!Hold.holdGlobal.undoing && !Hold.holdGlobal.redoing)
            m_colorFrom = Math.Min(m_colorFrom, m_colorTo);
          SetBitmapOpacity();
          Invalidate();
          OnPostChange();
        }
      }
    }

    [XmlIgnore]
    [Browsable(true)]
    [MergableProperty(true)]
    [Category("Data"), Translate("upper", "upper", "Data")]
    public bool upper
    {
      get
      {
        return m_upper;
      }
      set
      {
        if (this.upper != value)
        {
          if (Hold.holdGlobal.holding)
            Hold.holdGlobal.Put(new Restore_Params(this));
          // The document reference is cleared and then restored, so the document takes the object
          // back only once the priority has its new value.
          Document document = this.document;
          this.document = null;
          m_upper = value;
          this.document = document;
        }
      }
    }

    #endregion

    #region member functions (non-public)

    protected vector2 ToWorld(vector2 v, vector2 size, vector2 pos)
    {
      // Scales component-wise by size, then rotates by m_orientation and translates by pos.
      // Passing a different size or pos shows where a point would land under another scale.
      return (v * size).transform(m_orientation, pos);
    }

    public vector2 ToWorld(vector2 v)
    {
      return ToWorld(v, this.size, m_pos);
    }

    protected vector2 ToLocal(vector2 v, vector2 size, vector2 pos)
    {
      // Inverse of ToWorld. It divides by size, so callers check for zero components first.
      return (v - pos).transform(-m_orientation) / size;
    }

    public vector2 ToLocal(vector2 v)
    {
      return ToLocal(v, this.size, m_pos);
    }

    #endregion

    #region public member functions

    /// <summary>
    /// Handles: 0 moves the centre, 1 and 2 are the segment ends, 3 sets the scale, 4 moves the
    /// segment, and 5–8 rotate from the image corners.
    /// </summary>
    public override System.Windows.Forms.Cursor GetHandleCursor(int handle)
    {
      switch (handle)
      {
        default:
          return System.Windows.Forms.Cursors.SizeAll;
        case 0:
          return System.Windows.Forms.Cursors.NoMove2D;
        case 3:
          return System.Windows.Forms.Cursors.VSplit;
        case 5:
        case 6:
        case 7:
        case 8:
          return cursorRotate;
      }
    }

    public override System.Drawing.PointF GetHandlePosition(int handle)
    {
      switch (handle)
      {
        default:
          return m_pos.toPointF();
        case 1:
          return ToWorld(m_a).toPointF();
        case 2:
          return ToWorld(m_b).toPointF();
        case 3:
          // Lies 60 world units (0.3 * 200) from m_b, along the normal of the segment direction.
          return (ToWorld(m_b) + (ToWorld(m_a) - ToWorld(m_b)).normalize().normal * 0.3 * 200).toPointF();
        case 4:
          return ToWorld(m_a).toPointF();
        case 5:
          return ToWorld(new vector2(-0.5, -0.5)).toPointF();
        case 6:
          return ToWorld(new vector2(0.5, -0.5)).toPointF();
        case 7:
          return ToWorld(new vector2(0.5, 0.5)).toPointF();
        case 8:
          return ToWorld(new vector2(-0.5, 0.5)).toPointF();
      }
    }

    public override void SetHandlePosition(int handle, System.Drawing.PointF pt)
    {
      // Indices outside 0–8, and drops onto the current position, are ignored.
      if (handle >= 0 && handle <= 8)
      {
        if (!GetHandlePosition(handle).Equals(pt))
        {
          if (Hold.holdGlobal.holding)
            Hold.holdGlobal.Put(new Restore_HandlePosition(this, handle));
          OnPreChangeFrame();
          Invalidate();
          vector2 size = this.size;
          vector2 p = new vector2(pt);
          vector2 h;
          double s;
          switch (handle)
          {
            case 1:
              if (size.x != 0.0 && size.y != 0.0)
              {
                m_a = ToLocal(p);
                // If the ends come within 1 world unit, m_a is pushed back out to one unit
                // (c_minLength metres) along the same direction. When the points coincide it is
                // instead offset by one unit along local x.
                if ((m_a * size - m_b * size).r < 1.0)
                  m_a = m_a.equals(m_b) ? m_b - new vector2(1 / size.x, 0) : (m_a - m_b).normalize() * c_minLength * 100.0 / size + m_b;
              }
              break;
            case 2:
              if (size.x != 0.0 && size.y != 0.0)
              {
                m_b = ToLocal(p);
                if ((m_b * size - m_a * size).r < 1.0)
                  m_b = m_b.equals(m_a) ? m_a + new vector2(1 / size.x, 0) : (m_b - m_a).normalize() * c_minLength * 100.0 / size + m_a;
              }
              break;
            case 3:
              if (m_scale != 0.0)
              {
                vector2 pa = ToWorld(m_a);
                vector2 pb = ToWorld(m_b);
                if (!pa.equals(pb))
                {
                  // Size at scale 1, so the new scale can be applied to it.
                  size /= m_scale;
                  // Finds the foot h of p on the line through pa and pb. When s is positive, the
                  // scale is set so the segment's world length equals |h − pa|. Example: at scale
                  // 2 the segment measures 400 units (200 at scale 1); a foot 300 units from pa
                  // gives a scale of 1.5.
                  vector2.distancePointAxis(p, pa, pb, out h, out s);
                  if (s > 0.0)
                  {
                    m_scale = Math.Min(Math.Max((h - pa).r / ((pb - pa) / m_scale).r, c_minScale), c_maxScale);
                    m_pos += pa - ToWorld(m_a, size * m_scale, m_pos);
                  }
                }
              }
              break;
            case 4:
              if (size.x != 0.0 && size.y != 0.0)
              {
                // Offset of p from m_a's world position, in local units. Adding it to both ends
                // moves the whole segment so that m_a lands on p.
                vector2 d = ToLocal(p, size, ToWorld(m_a));
                m_a += d;
                m_b += d;
              }
              break;
            case 5:
              // Angle from the centre to p, minus the corner's angle in the unrotated frame scaled
              // by size. The dragged corner then points at p even on non-square images.
              m_orientation = Utils.VMath.PhiToNegPI0PI((p - m_pos).phi - (new vector2(-0.5, -0.5) * size).phi);
              break;
            case 6:
              m_orientation = Utils.VMath.PhiToNegPI0PI((p - m_pos).phi - (new vector2(0.5, -0.5) * size).phi);
              break;
            case 7:
              m_orientation = Utils.VMath.PhiToNegPI0PI((p - m_pos).phi - (new vector2(0.5, 0.5) * size).phi);
              break;
            case 8:
              m_orientation = Utils.VMath.PhiToNegPI0PI((p - m_pos).phi - (new vector2(-0.5, 0.5) * size).phi);
              break;
            default:
              m_pos += p - m_pos;
              break;
          }
          Invalidate();
          OnPostChangeFrame();
        }
      }
    }

    public override bool IsHandleAbsolute(int handle)
    {
      return handle == 1 || handle == 2;
    }

    public override void Draw(IRenderer renderer, DrawingStyle drawingStyle)
    {
      if (!Cull(renderer))
      {
        // draw object
        if ((drawingStyle & (DrawingStyle.ActiveObject | DrawingStyle.InactiveObject)) != 0)
        {
          if (m_img == null)
          {
            // No image: the frame is drawn with its diagonals as a placeholder.
            RectangleF rect = this.frame;
            renderer.DrawRectangle(Theme.themeGlobal.foregroundPen, rect);
            renderer.DrawLine(Theme.themeGlobal.foregroundPen, rect.Left, rect.Top, rect.Right, rect.Bottom);
            renderer.DrawLine(Theme.themeGlobal.foregroundPen, rect.Left, rect.Bottom, rect.Right, rect.Top);
          }
          else
            renderer.DrawImage(m_img, vector2.toPointF(this.imageFrame), null);
        }
        // draw selection
        if (selected && (drawingStyle & DrawingStyle.Selection) != 0)
        {
          renderer.DrawRectangle(Theme.themeGlobal.selectionPen, this.frame);
          PointF p1 = GetHandlePosition(1);
          PointF p2 = GetHandlePosition(2);
          PointF ph = GetHandlePosition(3);
          // Handle 3 shifted by the vector from m_b to m_a, which completes the bracket drawn
          // beside the segment.
          PointF pt = new PointF(ph.X - p2.X + p1.X, ph.Y - p2.Y + p1.Y);
          renderer.DrawLine(Theme.themeGlobal.selectionPen, p1, p2);
          renderer.DrawLine(Theme.themeGlobal.selectionPen, ph, p2);
          renderer.DrawLine(Theme.themeGlobal.selectionPen, p1, pt);
          // Double-headed arrow between the two bracket ends, with the length label above handle
          // 3.
          using (CustomLineCap cap = new AdjustableArrowCap(15.000001f, 30.000002f, true))
          {
            using (Pen p = new Pen(Theme.themeGlobal.selectionColor, 0))
            {
              p.Transform = renderer.transformInvert;
              p.CustomStartCap = cap;
              p.CustomEndCap = cap;
              renderer.DrawLine(p, ph, pt);
              renderer.DrawString(this.text, Theme.themeGlobal.font, Theme.themeGlobal.selectionBrush, new RectangleF(ph.X, ph.Y - this.GetTextSize(this.text, null).Height, 0, 0), null);
            }
          }
        }
        // draw handles
        base.Draw(renderer, drawingStyle & DrawingStyle.Handle);
      }
    }

    public override int Hit(System.Drawing.PointF pt)
    {
      // Positive base results are handle hits and take precedence.
      int h = base.Hit(pt);
      if (h > 0)
        return h;
      PointF g = GetHandlePosition(3);
      SizeF ext = GetTextSize(text, null);
      RectangleF t = new RectangleF(g.X, g.Y - ext.Height, ext.Width, ext.Height);
      // Clicking the length label selects the scale handle.
      if (t.Contains(pt))
        return 3;
      vector2 p = new vector2(pt);
      vector2 size = this.size;
      vector2[] v1 = new vector2[4];
      v1[0] = ToWorld(m_a);
      v1[1] = ToWorld(m_b);
      // Band 60 units wide between the segment and its offset copy; a hit inside it selects handle
      // 4, which moves the segment.
      v1[2] = ToWorld(m_b) + (ToWorld(m_a) - ToWorld(m_b)).normalize().normal * 0.3 * 200;
      v1[3] = ToWorld(m_a) + (ToWorld(m_a) - ToWorld(m_b)).normalize().normal * 0.3 * 200;
      vector2[] x = v1;
      if (vector2.testPointIn(p, x))
        return 4;
      // Only a base result of 0 can become a rotation handle; any other non-positive value is
      // returned unchanged.
      if (h == 0)
      {
        RectangleF f = this.frame;
        vector2 o = new vector2(pt.X - f.X - f.Width / 2, pt.Y - f.Y - f.Height / 2);
        // A body hit outside the frame's inscribed circle chooses the nearest image corner in
        // local space as the rotation handle.
        if (o.r > Math.Min(f.Width, f.Height) / 2)
        {
          p = ToLocal(p);
          h = 5;
          double dm = (p - new vector2(-0.5, -0.5)).r;
          double dt;
          if (dm > (dt = (p - new vector2(0.5, -0.5)).r))
          {
            h = 6;
            dm = dt;
          }
          if (dm > (dt = (p - new vector2(0.5, 0.5)).r))
          {
            h = 7;
            dm = dt;
          }
          if (dm > (dt = (p - new vector2(-0.5, 0.5)).r))
          {
            h = 8;
          }
        }
      }
      return h;
    }

    #endregion

    #region internal member functions

    /// <summary>
    /// With extract, strips the root path prefix for storage. Otherwise, a path that
    /// does not exist as given is resolved against the root path.
    /// </summary>
    public static string BuildPath(string path, bool extract)
    {
      try
      {
        if (path != null)
          if (extract)
            return path.Replace(Config.configGlobal.rootPath + System.IO.Path.DirectorySeparatorChar, string.Empty);
          else
            return System.IO.File.Exists(path) ? path : System.IO.Path.Combine(Config.configGlobal.rootPath, path);
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e);
      }
      // Null paths and paths that raised exceptions come back unchanged.
      return path;
    }

    #endregion

    #region protected member functions

    protected Bitmap LoadBitmap(string fileName)
    {
      try
      {
        // Image.FromFile keeps the file open until the image is disposed. Copying into a new
        // bitmap lets the source be released below.
        Bitmap imgSrc = (Bitmap)Image.FromFile(fileName);
        Bitmap imgDst = new Bitmap(imgSrc.Width, imgSrc.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        System.Drawing.Imaging.BitmapData bdSrc = imgSrc.LockBits(System.Drawing.Rectangle.FromLTRB(0, 0, imgSrc.Width, imgSrc.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        System.Drawing.Imaging.BitmapData bdDst = imgDst.LockBits(System.Drawing.Rectangle.FromLTRB(0, 0, imgDst.Width, imgDst.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        unsafe
        {
          int* ptrSrc = (int*)bdSrc.Scan0;
          int* ptrDst = (int*)bdDst.Scan0;
          // Copies width × height 32-bit pixels as one continuous run after both images are locked
          // in Format32bppArgb.
          int n = bdSrc.Height * bdSrc.Width;
          while (n-- > 0)
            *ptrDst++ = *ptrSrc++;
        }
        imgDst.UnlockBits(bdDst);
        imgSrc.UnlockBits(bdSrc);
        imgSrc.Dispose();
        return imgDst;
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e);
      }
      // Failures are logged and yield null, which callers treat as no image.
      return null;
    }

    protected void SetBitmapOpacity()
    {
      try
      {
        if (m_img == null)
          return;
        System.Drawing.Imaging.BitmapData bd = m_img.LockBits(System.Drawing.Rectangle.FromLTRB(0, 0, m_img.Width, m_img.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        unsafe
        {
          byte* ptr = (byte*)bd.Scan0;
          // Opacity and range bounds are scaled to 0–255 and clamped. The cast truncates, so a
          // colour bound of 0.5 becomes 127.
          byte
            a = (byte)Math.Min(Math.Max(m_opacity * byte.MaxValue, (double)byte.MinValue), (double)byte.MaxValue),
            from = (byte)Math.Min(Math.Max(m_colorFrom * byte.MaxValue, (double)byte.MinValue), (double)byte.MaxValue),
            to = (byte)Math.Min(Math.Max(m_colorTo * byte.MaxValue, (double)byte.MinValue), (double)byte.MaxValue);
          int n = bd.Height * bd.Width;
          while (n-- > 0)
          {
            // Taken over the first three bytes of each pixel, which are blue, green and red in
            // Format32bppArgb memory order.
            byte min = Math.Min(Math.Min(*ptr, *(ptr + 1)), *(ptr + 2));
            byte max = Math.Max(Math.Max(*ptr, *(ptr + 1)), *(ptr + 2));
            *(sbyte*)(ptr + 3) = (sbyte)(max >= from && min <= to ? a : 0);
            ++ptr;
            ++ptr;
            ++ptr;
            ++ptr;
          }
        }
        m_img.UnlockBits(bd);
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e);
      }
    }

    #endregion

    #region Property Grid

    /// <summary>
    /// Snapshot of the public property values (percent and degrees), used as one undo record.
    /// </summary>
    public class Restore_Params : IRestore, IDisposable
    {
      private DrawBitmap m_drawObject;

      private double m_orientation;
      private double m_scale = 1.0;
      private double m_opacity;
      private double m_colorFrom;
      private double m_colorTo = 1.0;
      private bool m_upper;

      public Restore_Params(DrawBitmap drawObject)
      {
        m_drawObject = drawObject;
        m_orientation = drawObject.orientation;
        m_scale = drawObject.scale;
        m_opacity = drawObject.opacity;
        m_colorFrom = drawObject.colorFrom;
        m_colorTo = drawObject.colorTo;
        m_upper = drawObject.upper;
      }

      public void Dispose()
      {
        m_drawObject = null;
      }

      #region IRestore Members

      public string description
      {
        get
        {
          return Language.languageGlobal.GetExpresion("setparams", "set params");
        }
      }
      /// <summary>
      /// Swaps each stored value with the object's current one, so the same record alternately
      /// serves undo and redo.
      /// </summary>
      public void Restore(bool bUndo)
      {
        double r = m_drawObject.scale;
        m_drawObject.scale = m_scale;
        m_scale = r;
        r = m_drawObject.orientation;
        m_drawObject.orientation = m_orientation;
        m_orientation = r;
        r = m_drawObject.opacity;
        m_drawObject.opacity = m_opacity;
        m_opacity = r;
        r = m_drawObject.colorFrom;
        m_drawObject.colorFrom = m_colorFrom;
        m_colorFrom = r;
        r = m_drawObject.colorTo;
        m_drawObject.colorTo = m_colorTo;
        m_colorTo = r;
        bool b = m_drawObject.upper;
        m_drawObject.upper = m_upper;
        m_upper = b;
      }

      #endregion
    }

    public override bool HasTrackBarMenu()
    {
      return true;
    }

    protected override object InitTrackBarMenu(TrackBarListForm trackBarMenu, PointF pt)
    {
      try
      {
        // Track bars bind by property name, so these strings must match the property names.
        trackBarMenu.AddTrackBar(this, "length", c_minLength, c_maxScale, 0.1, Language.languageGlobal.GetExpresion("length", "length"), Language.languageGlobal.GetExpresion("metre", "m"));
        trackBarMenu.AddTrackBar(this, "scale", c_minScale, c_maxScale, 0.01, Language.languageGlobal.GetExpresion("scale", "scale"), string.Empty);
        Button b = trackBarMenu.AddButton(Language.languageGlobal.GetExpresion(this.upper ? "upper" : "lower", this.upper ? "upper" : "lower"), null, "");
        if (b != null)
          b.Click += new EventHandler(_upper_button_Click);
        trackBarMenu.AddTrackBar(this, "opacity", 0, 100, 1, Language.languageGlobal.GetExpresion("opacity", "opacity"), Language.languageGlobal.GetExpresion("percent", "%"));
        trackBarMenu.AddTrackBar(this, "colorFrom", 0, 100, 1, Language.languageGlobal.GetExpresion("colorfrom", "color from"), Language.languageGlobal.GetExpresion("percent", "%"));
        trackBarMenu.AddTrackBar(this, "colorTo", 0, 100, 1, Language.languageGlobal.GetExpresion("colorto", "color to"), Language.languageGlobal.GetExpresion("percent", "%"));
        // One snapshot is taken as the menu opens, before any slider moves.
        if (Hold.holdGlobal.holding)
          Hold.holdGlobal.Put(new Restore_Params(this));
      }
      catch (Exception e)
      {
        Console.Error.WriteLine(e);
      }
      return trackBarMenu.param;
    }

    protected override void _TrackBarMenu_PostChange(object sender, TrackBar trackbar)
    {
      if (document.documentControl != null)
      {
        document.documentControl.Update();
      }
      document.OnPostChangeSelection();
    }

    private void _upper_button_Click(object sender, EventArgs e)
    {
      try
      {
        System.Windows.Forms.Button b = sender as System.Windows.Forms.Button;
        if (b != null)
        {
          // Toggles the upper setting, which re-inserts the object into the document, then
          // relabels the button to show the new state.
          this.upper = !this.upper;
          b.Text = Language.languageGlobal.GetExpresion(this.upper ? "upper" : "lower", this.upper ? "upper" : "lower");
          document.OnPostChangeSelection();
        }
      }
      catch (Exception x)
      {
        Console.Error.WriteLine(x);
      }
    }

    #endregion

    #region xml properties

    [XmlAttribute("x0")]
    [Browsable(false)]
    public double XMLx0
    {
      get
      {
        // World units to metres. y is negated in x0/y0 and in the endpoint attributes.
        return m_pos.x / 100;
      }
      set
      {
        m_pos.x = value * 100;
      }
    }

    [XmlAttribute("y0")]
    [Browsable(false)]
    public double XMLy0
    {
      get
      {
        return -m_pos.y / 100;
      }
      set
      {
        m_pos.y = -value * 100;
      }
    }

    [XmlAttribute("x1")]
    [Browsable(false)]
    public double XMLx1
    {
      get
      {
        return m_a.x;
      }
      set
      {
        m_a.x = value;
      }
    }

    [XmlAttribute("y1")]
    [Browsable(false)]
    public double XMLy1
    {
      get
      {
        return -m_a.y;
      }
      set
      {
        m_a.y = -value;
      }
    }

    [XmlAttribute("x2")]
    [Browsable(false)]
    public double XMLx2
    {
      get
      {
        return m_b.x;
      }
      set
      {
        m_b.x = value;
      }
    }

    [XmlAttribute("y2")]
    [Browsable(false)]
    public double XMLy2
    {
      get
      {
        return -m_b.y;
      }
      set
      {
        m_b.y = -value;
      }
    }

    [XmlAttribute("upper")]
    [Browsable(false)]
    public bool XMLupper
    {
      get
      {
        return m_upper;
      }
      set
      {
        // Sets the field directly, without the document re-insertion that the upper property
        // performs.
        m_upper = value;
      }
    }

    [XmlAttribute("scale")]
    [Browsable(false)]
    public double XMLscale
    {
      get
      {
        return m_scale;
      }
      set
      {
        // Stored without clamping, so a value of 0 can be loaded.
        m_scale = value;
      }
    }

    [XmlAttribute("orientation")]
    [Browsable(false)]
    public double XMLorientation
    {
      get
      {
        return -Utils.VMath.ToDeg(m_orientation);
      }
      set
      {
        m_orientation = -Utils.VMath.ToRad(value);
      }
    }

    [XmlAttribute("opacity")]
    [Browsable(false)]
    public double XMLopacity
    {
      get
      {
        return m_opacity;
      }
      set
      {
        m_opacity = value;
        // Reapplies the alpha on every load. XMLimage also calls SetBitmapOpacity after loading,
        // so the attribute order does not matter.
        SetBitmapOpacity();
      }
    }

    [XmlAttribute("colorfrom")]
    [Browsable(false)]
    public double XMLcolorFrom
    {
      get
      {
        return m_colorFrom;
      }
      set
      {
        m_colorFrom = value;
        SetBitmapOpacity();
      }
    }

    [XmlAttribute("colorto")]
    [Browsable(false)]
    public double XMLcolorTo
    {
      get
      {
        return m_colorTo;
      }
      set
      {
        m_colorTo = value;
        SetBitmapOpacity();
      }
    }

    [XmlAttribute("image")]
    [Browsable(false)]
    public string XMLimage
    {
      get
      {
        // Stored relative to the root path; the setter resolves it back against the root.
        return BuildPath(m_fileName, true);
      }
      set
      {
        try
        {
          if (value != null)
          {
            m_img = LoadBitmap(m_fileName = BuildPath(value, false));
            SetBitmapOpacity();
          }
        }
        catch (Exception)
        {
          m_img = null;
        }
      }
    }
    #endregion
  }
}
