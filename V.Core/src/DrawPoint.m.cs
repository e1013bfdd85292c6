/*
 * Wraps one drawable point whose position, text and selection are not kept in the object but are
 * read and written through vc22_n calls keyed by the integer in rg. The constructor and the XMLid
 * setter obtain that key from pointm_AddPoint, and every property and handle method then works
 * through it. The x and y properties convert between stored coordinates and document-relative ones
 * using the document's vbm_x and vbm_y offsets. Setters skip unchanged values, push an undo record
 * while the global hold is active, and wrap the change in calls on the base class. The nested iu
 * record reverses a text edit by swapping values.
 */
namespace V.Core;

[System.ComponentModel.TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
[System.Xml.Serialization.XmlType("DrawPoint")]
public class vc22_m : vc22_b
{
  /// <summary>
  /// Key of this point in every vc22_n call; it stays -1 until the constructor or the XMLid setter
  /// assigns one.
  /// </summary>
  protected int rg = -1;

  public vc22_m()
  {
  }

  public vc22_m(vc22_c document, double x, double y)
  {
    if (document == null)
    {
      throw new System.ArgumentNullException("document", "document argument in DrawPoint constructor is null");
    }
    // The constructor passes -1, while XMLid passes a saved id; the returned value becomes the key
    // for all later calls.
    this.rg = vc22_n.pointm_AddPoint(-1, x, y);
    // This goes through the overridden setter below, which enables the point unless base.document
    // already equals the argument.
    this.document = document;
    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
    {
      V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gp(this));
    }
    this.gl();
  }

  public override void a(vc22_c document)
  {
    // Evaluation is stopped before the point is removed by its key, and vc22_w.a is then called
    // with the maximum time from sim_GetMaxTime.
    V.Core.vc22_n.sim_EvalStop();
    V.Core.vc22_n.pointm_RemovePoint(this.rg);
    vc22_w.a(V.Core.vc22_n.sim_GetMaxTime(), -1, false, (long) -1);
    System.Diagnostics.Trace.WriteLine(this.GetType(), "destruct pointm");
  }

  [System.ComponentModel.Browsable(false)]
  [System.Xml.Serialization.XmlIgnore]
  public int id => this.rg;

  /// <summary>
  /// Example: key 7 gives priority 1007.
  /// </summary>
  [System.ComponentModel.Browsable(false)]
  [System.Xml.Serialization.XmlIgnore]
  public override int priority => 1000 + this.rg;

  [System.ComponentModel.Browsable(false)]
  [System.Xml.Serialization.XmlIgnore]
  public override vc22_c document
  {
    get => base.document;
    set
    {
      // An equal value returns early, so enable and disable run only on a real change; null
      // disables the point, and any other document enables it.
      if (base.document == value)
      {
        return;
      }
      if (value == null)
      {
        V.Core.vc22_n.pointm_Disable(this.rg);
      }
      else
      {
        V.Core.vc22_n.pointm_Enable(this.rg);
      }
      base.document = value;
    }
  }

  [System.Xml.Serialization.XmlIgnore]
  [System.ComponentModel.Browsable(false)]
  public override bool selected
  {
    // Selection is read from the external state each time rather than cached, and any non-zero
    // result counts as selected.
    get => V.Core.vc22_n.pointm_IsSelected(this.rg) != 0;
    set
    {
      // An unchanged value produces neither an undo record nor the surrounding base calls.
      if (this.selected == value)
      {
        return;
      }
      this.gi();
      this.gl();
      if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
      {
        V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gt(this));
      }
      if (value)
      {
        V.Core.vc22_n.pointm_Select(this.rg);
      }
      else
      {
        V.Core.vc22_n.pointm_Deselect(this.rg);
      }
      this.gl();
      this.gh();
    }
  }

  [System.Xml.Serialization.XmlIgnore]
  [System.ComponentModel.MergableProperty(true)]
  [System.ComponentModel.Browsable(true)]
  [System.ComponentModel.Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
  [V.Lang.vc22_c("x", "x [m]", "Data")]
  [V.Core.Utils.vc22_n(-10.0, 10.0, 0.01, false)]
  [System.ComponentModel.Category("Data")]
  public double x
  {
    get
    {
      V.Core.vc22_n.pointm_GetHandlePosition(this.rg, 0, out double px, out double _);
      // Stored positions are absolute, so the document offset is subtracted. Example: stored 3.5
      // with vbm_x 1.0 reads as 2.5, and setting 2.5 stores 3.5 again.
      return px - this.document.vbm_x;
    }
    set
    {
      if (this.x == value)
      {
        return;
      }
      this.gf();
      if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
      {
        V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gs(this, 0));
      }
      // The current y is read first so that the write changes only x.
      V.Core.vc22_n.pointm_GetHandlePosition(this.rg, 0, out double _, out double py);
      V.Core.vc22_n.pointm_SetHandlePosition(this.rg, 0, value + this.document.vbm_x, py);
      this.gl();
      this.ge();
    }
  }

  [System.ComponentModel.Category("Data")]
  [System.ComponentModel.MergableProperty(true)]
  [System.ComponentModel.Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
  [V.Lang.vc22_c("y", "y [m]", "Data")]
  [V.Core.Utils.vc22_n(-10.0, 10.0, 0.01, false)]
  [System.Xml.Serialization.XmlIgnore]
  [System.ComponentModel.Browsable(true)]
  public double y
  {
    get
    {
      V.Core.vc22_n.pointm_GetHandlePosition(this.rg, 0, out double _, out double py);
      return py - this.document.vbm_y;
    }
    set
    {
      if (this.y == value)
      {
        return;
      }
      this.gf();
      if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
      {
        // Uses the same undo record type and handle index as the x setter.
        V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gs(this, 0));
      }
      // Keeps the stored x and replaces y with the offset-adjusted value.
      V.Core.vc22_n.pointm_GetHandlePosition(this.rg, 0, out double px, out double _);
      V.Core.vc22_n.pointm_SetHandlePosition(this.rg, 0, px, value + this.document.vbm_y);
      this.gl();
      this.ge();
    }
  }

  [System.Xml.Serialization.XmlIgnore]
  [V.Lang.vc22_c("text", "text", "Data")]
  [System.ComponentModel.Browsable(true)]
  [System.ComponentModel.MergableProperty(true)]
  [System.ComponentModel.Category("Data")]
  public string text
  {
    get
    {
      // The text comes back as a pointer and is converted with Marshal.PtrToStringAuto.
      V.Core.vc22_n.pointm_GetText(this.rg, out nint textPointer);
      return System.Runtime.InteropServices.Marshal.PtrToStringAuto(textPointer);
    }
    set
    {
      if (this.text == value)
      {
        return;
      }
      this.gg();
      if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
      {
        V.Core.UndoRedo.vc22_a.holdGlobal.a(new V.Core.vc22_m.iu(this));
      }
      // Null becomes an empty string, and longer text is cut to 250 characters; a 300-character
      // value keeps characters 0 to 249.
      V.Core.vc22_n.pointm_SetText(this.rg, value != null ? value.Substring(0, System.Math.Min(value.Length, 250)) : string.Empty);
      this.gl();
      this.gj();
    }
  }

  public override string a(double x, double y, int handle, bool option)
  {
    double px;
    double py;
    string description;
    try
    {
      // The text uses two decimals relative to the document. Stored (3.456, 2.0) with offsets (1,
      // 0) gives "x: 2.46 m; y: 2.00 m" in a culture that uses a period. Any exception falls back
      // to the base description.
      V.Core.vc22_n.pointm_GetHandlePosition(this.rg, handle, out px, out py);
      description = string.Format("x: {0} m; y: {1} m", (px - this.document.vbm_x).ToString("f2"), (py - this.document.vbm_y).ToString("f2"));
    } catch (System.Exception)
    {
      return base.a(x, y, handle, option);
    }
    return description;
  }

  public override System.Windows.Forms.Cursor b(int handle)
  {
    return System.Windows.Forms.Cursors.NoMove2D;
  }

  public override System.Drawing.PointF c(int handle)
  {
    // Returns the raw stored coordinates, without the document offsets that x and y apply,
    // narrowed to float.
    V.Core.vc22_n.pointm_GetHandlePosition(this.rg, handle, out double px, out double py);
    return new System.Drawing.PointF((float) px, (float) py);
  }

  public override void a(int handle, System.Drawing.PointF position, bool option)
  {
    // Only handle 0 can be moved; other handles and an unchanged position return with no effect.
    if (handle != 0)
    {
      return;
    }
    if (this.c(handle) == position)
    {
      return;
    }
    if (V.Core.UndoRedo.vc22_a.holdGlobal.holding)
    {
      V.Core.UndoRedo.vc22_a.holdGlobal.a(new vc22_b.gs(this, handle));
    }
    this.gf();
    // The position is written as given, with no document offset applied.
    V.Core.vc22_n.pointm_SetHandlePosition(this.rg, handle, (double) position.X, (double) position.Y);
    this.gl();
    this.ge();
  }

  public override int a(double x, double y) => V.Core.vc22_w.e(x, y, this.rg);

  public override bool a(System.Drawing.RectangleF rectangle) => V.Core.vc22_w.f(rectangle, this.rg);

  [System.ComponentModel.Browsable(false)]
  [System.Xml.Serialization.XmlAttribute("id")]
  public int XMLid
  {
    get => this.rg;
    // Registers the point under the saved id at the origin. rg must hold this key before XMLx,
    // XMLy or XMLtext are set, because they write through it.
    set => this.rg = V.Core.vc22_n.pointm_AddPoint(value, 0.0, 0.0);
  }

  [System.ComponentModel.Browsable(false)]
  [System.Xml.Serialization.XmlAttribute("x")]
  public double XMLx
  {
    get
    {
      // Serialized coordinates are the stored ones, without document offsets, so they round-trip
      // unchanged through SetHandlePosition.
      V.Core.vc22_n.pointm_GetHandlePosition(this.rg, 0, out double px, out double _);
      return px;
    }
    set
    {
      V.Core.vc22_n.pointm_GetHandlePosition(this.rg, 0, out double _, out double py);
      V.Core.vc22_n.pointm_SetHandlePosition(this.rg, 0, value, py);
    }
  }

  [System.Xml.Serialization.XmlAttribute("y")]
  [System.ComponentModel.Browsable(false)]
  public double XMLy
  {
    get
    {
      V.Core.vc22_n.pointm_GetHandlePosition(this.rg, 0, out double _, out double py);
      return py;
    }
    set
    {
      V.Core.vc22_n.pointm_GetHandlePosition(this.rg, 0, out double px, out double _);
      V.Core.vc22_n.pointm_SetHandlePosition(this.rg, 0, px, value);
    }
  }

  [System.Xml.Serialization.XmlAttribute("text")]
  [System.ComponentModel.Browsable(false)]
  public string XMLtext
  {
    get => this.text;
    // Applies the same null and 250-character rule as text, but without an undo record or the
    // base-class calls.
    set => V.Core.vc22_n.pointm_SetText(this.rg, value != null ? value.Substring(0, System.Math.Min(value.Length, 250)) : string.Empty);
  }

  /// <summary>
  /// Undo record for one text change; it holds the point and the text that point had when the
  /// record was made.
  /// </summary>
  public class iu : V.Core.UndoRedo.vc22_b
  {
    private V.Core.vc22_m point = (V.Core.vc22_m) null;
    private string storedText = string.Empty;

    public iu(V.Core.vc22_m point)
    {
      this.point = point;
      // The text setter creates this record before writing, so this captures the old text.
      this.storedText = this.point.text;
    }

    /// <summary>
    /// Clears the point reference; a must not be called afterwards.
    /// </summary>
    public void Dispose() => this.point = (V.Core.vc22_m) null;

    [System.Runtime.CompilerServices.SpecialName]
    public string b() => V.Lang.vc22_b.a().a("settext", "set text");

    string V.Core.UndoRedo.vc22_b.a() => this.b();

    /// <summary>
    /// Undo and redo share one swap, so the redo flag is not read. Example: with stored "A" and
    /// current "B", the point becomes "A" and the record stores "B".
    /// </summary>
    public void a(bool redo)
    {
      string text = this.point.text;
      this.point.text = this.storedText;
      this.storedText = text;
    }
  }
}
