/*
 * Wraps one text label kept in an external store reached through vc22_n; every property reads or
 * writes that store by textId instead of keeping its own copy of the text, position or font. The
 * editable setters follow one order. They return early when the value is unchanged, then call the
 * base hooks. While UndoRedo.vc22_a.holdGlobal is holding, they push a matching undo record. They
 * then write through vc22_n and call the base hooks again. Browsable x and y are shown relative to
 * the document's vbm_x and vbm_y, while the XML properties persist raw coordinates. The nested
 * undo classes capture old values and swap them back in.
 */
namespace V.Core
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Xml.Serialization;
	using V.Lang;
	using V.Core.UndoRedo;
	using V.Core.Utils;
	using V.Core.Utils.ComponentModel;
	using V.Forms;

    [XmlType("DrawText")]
    [TypeConverter(typeof(V.Core.Utils.ComponentModel.vc22_c))]
    public class DrawText : vc22_b
    {
		/// <summary>
		/// Key of this label in the vc22_n text store; stays -1 until the constructor or the XMLid
		/// setter obtains a real id.
		/// </summary>
		protected int textId = -1;
		// constructor /////////////////////////////////////////////////////////////
        public DrawText()
        {
        }
        /// <summary>
        /// Creates a new DrawText object.
        /// </summary>
        /// <param name="document">DrawText object will belong to this document</param>
        /// <param name="anchorX">X coordinate (in body coordinates) of the DrawText's anchor</param>
        /// <param name="anchorY">Y coordinate (in body coordinates) of the DrawText's anchor</param>
        /// <param name="locked">Specifies whether DrawText's anchor is locked</param>
        public DrawText(vc22_c document, double anchorX, double anchorY, bool locked)
        {
            // The document is checked before the text is created, so a null argument leaves
            // nothing behind in the store.
            if (document == null)
            {
                throw new System.ArgumentNullException("document", "document argument in DrawText constructor is null");
            }
            // Passing -1 asks textm_AddText for a new entry; the locked flag is handed over as 1
            // or 0.
            textId = vc22_n.textm_AddText(-1, anchorX, anchorY,
                locked ? 1 : 0);
            // Goes through the overriding document setter, so a document different from the
            // current one also calls textm_Enable for the new id.
            this.document = document;
            // The creation is recorded only while the global undo hold is active; otherwise no
            // undo entry exists for it.
            if ((UndoRedo.vc22_a.holdGlobal.holding))
            {
                UndoRedo.vc22_a.holdGlobal.a(new gp(this));
            }
            gl();
        }

		/// <summary>
		/// Teardown: stops evaluation before removing the text from the store, then calls vc22_w.a
		/// with the store's maximum time, and traces the removal.
		/// </summary>
		public override void a(vc22_c doc)
		{
			vc22_n.sim_EvalStop();
			vc22_n.textm_RemoveText(this.textId);
			vc22_w.a(vc22_n.sim_GetMaxTime(), -1, false, -1L);
			System.Diagnostics.Trace.WriteLine(this.GetType(), "destruct textm");
		}

		[XmlIgnoreAttribute]
		[Browsable(false)]
		public int id
		{
			get { return this.textId; }
		}
		[XmlIgnoreAttribute]
		[Browsable(false)]
		public override int priority
		{
			// Offsets the id so labels sort after lower priorities and keep creation order among
			// themselves; for example, id 5 gives 10005.
			get { return 10000+this.textId; }
		}
        [XmlIgnoreAttribute]
        [Browsable(false)]
        public override vc22_c document
        {
            get
            {
                return base.document;
            }
            set
            {
                // An unchanged document returns before enabling or disabling, so textm_Enable or
                // textm_Disable runs once per real change.
                if (base.document == value)
                {
                    return;
                }
                // Detaching (null) disables the stored text instead of removing it, so reattaching
                // to a document enables the same id again.
                if (value == null)
                {
                    vc22_n.textm_Disable(this.textId);
                }
                else
                {
                    vc22_n.textm_Enable(this.textId);
                }
                base.document = value;
            }
        }
		[XmlIgnoreAttribute]
		[Browsable(false)]
		public override bool selected
		{
			get
			{
				// Selection state lives only in the store; the store's nonzero value means
				// selected.
				return (0 != vc22_n.textm_IsSelected(this.textId));
			}
			set
			{
				if (this.selected == value)
				{
					return;
				}
                // The undo record is pushed between the paired hooks and before textm_Select or
                // textm_Deselect, so it sees the state from before the change.
                this.gi();
                this.gl();
                if ((UndoRedo.vc22_a.holdGlobal.holding))
				{
					UndoRedo.vc22_a.holdGlobal.a(new gt(this));
				}
				if (value)
				{
					vc22_n.textm_Select(this.textId);
				}
				else
				{
					vc22_n.textm_Deselect(this.textId);
				}
                this.gl();
                this.gh();
			}
		}
		[MergableProperty(true)]
		[Browsable(true)]
		[Category("Data")]
        [V.Lang.vc22_c("x", "x [m]", "Data")]
        [Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
        [V.Core.Utils.vc22_n(-10, 10, 0.01, false)]
        [XmlIgnoreAttribute]
		public double x
		{
			get
			{
				// The store returns the anchor (handle 0) in absolute coordinates; for example, a
				// handle x of 3.0 with vbm_x 1.0 reads as 2.0.
				double tmp1, tmp2;
				vc22_n.textm_GetHandlePosition(this.textId, 0, out tmp1, out tmp2);
				return tmp1-this.document.vbm_x;
			}
			set
			{
				if (this.x == value)
				{
					return;
				}
                this.gf();
                if ((UndoRedo.vc22_a.holdGlobal.holding))
				{
					UndoRedo.vc22_a.holdGlobal.a(new gs(this, 0));
				}
				double tmp1;
				double tmp2;
				// The out arguments are swapped here on purpose: tmp1 receives the current y, so
				// only x changes. The lock flag written back is 0.
				vc22_n.textm_GetHandlePosition(this.textId, 0, out tmp2, out tmp1);
				// Adds vbm_x back to turn the relative value into an absolute coordinate; a value
				// of 2.0 with vbm_x 1.0 stores 3.0.
				vc22_n.textm_SetHandlePosition(this.textId, 0, value+this.document.vbm_x, tmp1, 0);
				this.gl();
                this.ge();
			}
		}
		[MergableProperty(true)]
		[Browsable(true)]
		[Category("Data")]
        [V.Lang.vc22_c("y", "y [m]", "Data")]
        [Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
        [V.Core.Utils.vc22_n(-10, 10, 0.01, false)]
        [XmlIgnoreAttribute]
		public double y
		{
			get
			{
				double tmp1, tmp2;
				// tmp1 receives the second coordinate, so the getter returns y minus the
				// document's vbm_y.
				vc22_n.textm_GetHandlePosition(this.textId, 0, out tmp2, out tmp1);
				return tmp1-this.document.vbm_y;
			}
			set
			{
				if (this.y == value)
				{
					return;
				}
                this.gf();
                if ((UndoRedo.vc22_a.holdGlobal.holding))
				{
					UndoRedo.vc22_a.holdGlobal.a(new gs(this, 0));
				}
				double tmp1;
				double tmp2;
				// tmp1 keeps the current x, so only y is replaced, with vbm_y added back.
				vc22_n.textm_GetHandlePosition(this.textId, 0, out tmp1, out tmp2);
				vc22_n.textm_SetHandlePosition(this.textId, 0, tmp1, value+this.document.vbm_y, 0);
				this.gl();
                this.ge();
			}
		}
        [MergableProperty(true)]
		[Browsable(true)]
		[Category("Data")]
		[V.Lang.vc22_c("text", "text", "Data")]
		[XmlIgnoreAttribute]
		public string text
		{
			get
			{
				IntPtr tmp1;
				vc22_n.textm_GetText(this.textId, out tmp1);
				// The store hands back a pointer, which is converted with PtrToStringAuto; the
				// string is copied out on each read.
				return Marshal.PtrToStringAuto(tmp1);
			}
			set
			{
				if (this.text == value)
				{
					return;
				}
                this.gg();
                if ((UndoRedo.vc22_a.holdGlobal.holding))
				{
					UndoRedo.vc22_a.holdGlobal.a(new TextUndo(this));
				}
				// A null value is stored as an empty string, so the getter never yields the value
				// that was passed in.
				vc22_n.textm_SetText(this.textId, value == null ? string.Empty : value);
				this.gl();
                this.gj();
			}
		}
		[MergableProperty(true)]
		[Browsable(true)]
		[Category("Text")]
		[V.Lang.vc22_c("fontcolor", "color", "Text")]
		[XmlIgnoreAttribute]
		public Color fontColor
		{
			get
			{
				double r, g, b, a;
				vc22_n.textm_GetColor(this.textId, out r, out g, out b, out a);
                // Channels are stored as fractions from 0.0 to 1.0 and scaled to 0 to 255 by
                // truncation. For example, r = 0.5 gives (int)127.5 = 127.
                return Color.FromArgb((int)(a * 255.0), (int)(r * 255.0), (int)(g * 255.0), (int)(b * 255.0));
			}
			set
			{
				if (this.fontColor == value)
				{
					return;
				}
                this.gg();
                if ((UndoRedo.vc22_a.holdGlobal.holding))
				{
					UndoRedo.vc22_a.holdGlobal.a(new FontUndo(this));
				}
				// The reverse scaling divides each byte by 255.0, so R = 255 is stored as 1.0.
				// Because the getter truncates, a stored fraction may not read back as the same
				// byte.
				vc22_n.textm_SetColor(this.textId, value.R/255.0, value.G/255.0, value.B/255.0, value.A/255.0);
				this.gl();
                this.gj();
			}
		}
		[MergableProperty(true)]
		[Browsable(true)]
		[Category("Text")]
		[V.Lang.vc22_c("font", "font", "Text")]
		[Editor(typeof(V.Core.Utils.vc22_f), typeof(System.Drawing.Design.UITypeEditor))]
		[XmlIgnoreAttribute]
        public string fontName
		{
			get
			{
				IntPtr tmp1;
				int fb, fi;
				vc22_n.textm_GetFont(this.textId, out tmp1, out fb, out fi);
				return Marshal.PtrToStringAuto(tmp1);
			}
			set
			{
				// A name is applied only when it matches an installed font family, ignoring case
				// and surrounding spaces. The family's own spelling is stored. A name with no
				// match changes nothing and records no undo.
				foreach (FontFamily ff in FontFamily.Families)
				{
					if (ff.Name.ToLower()==value.Trim().ToLower())
					{
                        this.gg();
                        if ((UndoRedo.vc22_a.holdGlobal.holding))
						{
							UndoRedo.vc22_a.holdGlobal.a(new FontUndo(this));
						}
                        IntPtr fn;
                        int fb, fi;
                        // The current bold and italic flags are read first so that textm_SetFont,
                        // which takes all three values together, keeps them.
                        vc22_n.textm_GetFont(this.textId, out fn, out fb, out fi);
                        vc22_n.textm_SetFont(this.textId, ff.Name, fb, fi);
                        this.gl();
                        this.gj();
                        break;
                    }
                }
			}
		}
		[MergableProperty(true)]
		[Browsable(true)]
		[Category("Text")]
		[V.Lang.vc22_c("fontbold", "bold", "Text")]
		[Editor(typeof(V.Core.Utils.vc22_o), typeof(System.Drawing.Design.UITypeEditor))]
		[XmlIgnoreAttribute]

		public bool fontBold
		{
			get
			{
				IntPtr tmp1;
				int tmp2;
				int tmp3;
				vc22_n.textm_GetFont(this.textId, out tmp1, out tmp2, out tmp3);
				// Bold is the second value returned by textm_GetFont, read as nonzero meaning
				// bold.
				return tmp2!=0;
			}
			set
			{
                if (this.fontBold == value)
                {
                    return;
                }
                this.gg();
                if ((UndoRedo.vc22_a.holdGlobal.holding))
                {
                    UndoRedo.vc22_a.holdGlobal.a(new FontUndo(this));
                }
                IntPtr fn;
                int fb, fi;
                vc22_n.textm_GetFont(this.textId, out fn, out fb, out fi);
                // Name and italic are read back and passed unchanged, so only the bold flag flips
                // in the combined textm_SetFont call.
                vc22_n.textm_SetFont(this.textId, Marshal.PtrToStringAuto(fn), value ? 1 : 0, fi);
                this.gl();
                this.gj();
			}
		}
		[MergableProperty(true)]
		[Browsable(true)]
		[Category("Text")]
		[V.Lang.vc22_c("fontitalic", "italic", "Text")]
		[Editor(typeof(V.Core.Utils.vc22_o), typeof(System.Drawing.Design.UITypeEditor))]
		[XmlIgnoreAttribute]
		public bool fontItalic
		{
			get
			{
				IntPtr tmp1;
                int tmp2;
                int tmp3;
				vc22_n.textm_GetFont(this.textId, out tmp1, out tmp2, out tmp3);
				// Italic is the third value returned by textm_GetFont.
				return tmp3!=0;
			}
			set
			{
                if (this.fontItalic == value)
                {
                    return;
                }
                this.gg();
                if ((UndoRedo.vc22_a.holdGlobal.holding))
                {
                    UndoRedo.vc22_a.holdGlobal.a(new FontUndo(this));
                }
                IntPtr fn;
                int fb, fi;
                vc22_n.textm_GetFont(this.textId, out fn, out fb, out fi);
                // Name and bold are carried over from the store, so only italic is rewritten.
                vc22_n.textm_SetFont(this.textId, Marshal.PtrToStringAuto(fn), fb, value ? 1 : 0);
                this.gl();
                this.gj();
			}
		}
		[MergableProperty(true)]
		[Browsable(true)]
		[Category("Text")]
		[V.Lang.vc22_c("fontsize", "size", "Text")]
        [Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
		[V.Core.Utils.vc22_n(0.01, 10, 0.01)] 
		[XmlIgnoreAttribute]
		public double fontSize
		{
			get
			{
				double tmp1 = 0;
				vc22_n.textm_GetSize(this.textId, out tmp1);
				return tmp1;
			}
			set
			{
				// The incoming value is passed through vc22_h.b with the limits 0.01 and 10 before
				// comparing. That result, not the raw value, is what gets stored.
				double tmp1 = V.Core.Utils.vc22_h.b(value, 0.01, 10);
                if (this.fontSize == tmp1)
                {
                    return;
                }
				this.gg();
                if ((UndoRedo.vc22_a.holdGlobal.holding))
				{
					UndoRedo.vc22_a.holdGlobal.a(new FontUndo(this));
				}
				vc22_n.textm_SetSize(this.textId, tmp1);
				this.gl();
                this.gj();
			}
		}
		[MergableProperty(true)]
		[Browsable(true)]
		[Category("Data")]
		[V.Lang.vc22_c("orientation", "orientation [deg]", "Data")]
        [Editor(typeof(V.Core.Utils.vc22_s), typeof(System.Drawing.Design.UITypeEditor))]
        [V.Core.Utils.vc22_n(-180, 180)]
        [XmlIgnoreAttribute]
		public override double orientation
		{
			get
			{
				double tmp1 = 0;
				vc22_n.textm_GetOrientation(this.textId, out tmp1);
				// The stored orientation is converted through vc22_h.g before being shown, and the
				// setter converts back through vc22_h.f. Comparisons in the setter therefore use
				// the displayed form.
				return V.Core.Utils.vc22_h.g(tmp1);
			}
			set
			{
                if (this.orientation == value)
                {
                    return;
                }
                this.gg();
                if ((UndoRedo.vc22_a.holdGlobal.holding))
				{
					UndoRedo.vc22_a.holdGlobal.a(new OrientationUndo(this));
				}
				vc22_n.textm_SetOrientation(this.textId, V.Core.Utils.vc22_h.f(value));
				this.gl();
                this.gj();
			}
		}
		/// <summary>
		/// Status text for a handle: only the anchor (handle 0) gets a custom string, in metres
		/// relative to the document with two decimals. For example, (3.456, 1.2) with vbm (1, 0)
		/// gives x 2.46 and y 1.20.
		/// </summary>
		public override string a(double pointX, double pointY, int handle, bool option)
		{
			try
			{
				if (handle == 0)
				{
					double tmp1, tmp2;
					vc22_n.textm_GetHandlePosition(this.textId, handle, out tmp1, out tmp2);
					return String.Format("x: {0} m; y: {1} m", (tmp1-this.document.vbm_x).ToString("f2"), (tmp2-this.document.vbm_y).ToString("f2"));
				}
			}
			catch (Exception)
			{
			}
			// Any other handle, or an exception while reading the store or the document, falls
			// back to the base text.
			return base.a(pointX, pointY, handle, option);
		}
		public override Cursor b(int handle)
		{
			switch (handle)
			{
				// Handle 0 is the anchor, 1 uses the move cursor and 2 the shared rotate cursor.
				// Unknown handles get the anchor's cursor.
				case 0: return Cursors.NoMove2D;
				case 1: return Cursors.SizeAll;
				case 2: return vc22_b.cursorRotate;
			}
			return Cursors.NoMove2D;
		}
		public override PointF c(int handle)
		{
			double tmp1, tmp2;
			// Handle coordinates come straight from the store and are narrowed to float without
			// the document offset.
			vc22_n.textm_GetHandlePosition(this.textId, handle, out tmp1, out tmp2);
			return new PointF((float)tmp1, (float)tmp2);
		}
		public override void a(int handle, PointF position, bool locked)
		{
			// Only handles 0 to 2 are accepted; other indices return without recording undo or
			// calling any hook.
			if ((0 > handle) || (handle > 2))
			{
				return;
			}
			// Exact float equality with the current handle position skips the update, so dropping
			// a handle in place adds no undo entry.
			if (this.c(handle)==position)
			{
				return;
			}
			if ((UndoRedo.vc22_a.holdGlobal.holding))
			{
				UndoRedo.vc22_a.holdGlobal.a(new gs(this, handle));
			}
			this.gf();
			// Unlike the x and y setters, this passes the caller's locked flag to the store.
			vc22_n.textm_SetHandlePosition(this.textId, handle, position.X, position.Y, locked ? 1 : 0);
			this.gl();
            this.ge();
		}
		public override int a(double pointX, double pointY)
		{
			// Hit testing is delegated to vc22_w using this label's id.
			return vc22_w.a(pointX, pointY, this.textId, false);
		}
		public override bool a(RectangleF rect)
		{
			return vc22_w.a(rect, this.textId);
		}
		public override bool j()
		{
			return true;
		}
		protected override object a(V.Forms.vc22_q panel, PointF location)
		{
			try
			{
				// The button caption names the current style through one of four language keys
				// (bold italic, bold, italic or regular), with an English fallback. Clicking it
				// steps to the next style.
				V.Forms.vc22_a tmp2 = panel.a(V.Lang.vc22_b.a().a(this.fontBold&&this.fontItalic ? "fontbolditalic" : this.fontBold||this.fontItalic ? this.fontBold ? "fontbold" : "fontitalic" : "fontregular", this.fontBold&&this.fontItalic ? "bold, italic" : this.fontBold||this.fontItalic ? this.fontBold ? "bold" : "italic" : "regular"), this, string.Empty);
				if (tmp2 !=null)
				{
					tmp2.Click+=new EventHandler(this.OnFontStyleClick);
				}
                panel.a(this, "fontSize", 0.01, 10, 0.01, V.Lang.vc22_b.a().a("size", "size"), V.Lang.vc22_b.a().a("metre", "m"));
                panel.a(this, "orientation", -180, 180, 1, V.Lang.vc22_b.a().a("orientation", "orientation"), V.Lang.vc22_b.a().a("deg", "deg"));
				panel.a(this, "fontColor", V.Lang.vc22_b.a().a("color", "color"));
				// Orientation and font records are pushed together while holding, so edits made
				// through these panel controls can be undone.
				if (UndoRedo.vc22_a.holdGlobal.holding)
				{
					UndoRedo.vc22_a.holdGlobal.a(new OrientationUndo(this));
					UndoRedo.vc22_a.holdGlobal.a(new FontUndo(this));
				}
			}
			catch (Exception tmp1)
			{
				// Failures while building the panel are only written to standard error; the panel
				// built so far is still returned.
				Console.Error.WriteLine(tmp1); 
			}
			return panel.g();
		}
		protected override void a(object sender, V.Forms.vc22_i e)
		{
			// Both handlers run vc22_w.c and then document.de.
			vc22_w.c();
			this.document.de();
		}
		protected override void a(object sender, V.Forms.vc22_k e)
		{
			vc22_w.c();
			this.document.de();
		}
		/// <summary>
		/// Cycles the style on each click: regular to bold, bold to italic, italic to bold italic,
		/// and bold italic back to regular. Each property setter records its own undo entry while
		/// holding.
		/// </summary>
		private void OnFontStyleClick(object sender, EventArgs e)
		{
            this.gg();
            try
			{
				Button tmp1 = sender as Button;
				if (tmp1!=null)
				{
					if (this.fontBold && this.fontItalic)
					{
						this.fontBold = false;
						this.fontItalic = false;
					}
					else if (this.fontBold || this.fontItalic)
					{
						if (fontBold)
						{
							this.fontBold = false;
							this.fontItalic = true;
						}
						else
						{
							this.fontBold = true;
							this.fontItalic = true;
						}
					}
					else
					{
						this.fontBold = true;
						this.fontItalic = false;
					}
					// The caption is rebuilt from the new flags with the same key choice used when
					// the button was created.
					tmp1.Text = V.Lang.vc22_b.a().a(this.fontBold&&this.fontItalic ? "fontbolditalic" : this.fontBold||this.fontItalic ? this.fontBold ? "fontbold" : "fontitalic" : "fontregular", this.fontBold&&this.fontItalic ? "bold, italic" : this.fontBold||this.fontItalic ? this.fontBold ? "bold" : "italic" : "regular");
					this.document.de();
				}
			}
			catch (Exception tmp2)
			{
				Console.Error.WriteLine(tmp2); 
			}
            this.gj();
		}

		#region Serialisation stuff
		[Browsable(false)]
		[XmlAttributeAttribute("id")]
		public int XMLid
		{
			get
			{
				return this.textId;
			}
			set
			{
				// Creates the text in the store under the serialized id, at 0, 0 and unlocked. The
				// XML loader must set this before the coordinate and text attributes.
				this.textId = vc22_n.textm_AddText(value, 0, 0, 0);
			}
		}
		[Browsable(false)]
		[XmlAttributeAttribute("x")]
		public double XMLx
		{
			get
			{
				double tmp1, tmp2;
				// The XML form stores absolute coordinates, without the document's vbm offsets
				// that the browsable x and y apply.
				vc22_n.textm_GetHandlePosition(this.textId, 0, out tmp1, out tmp2);
				return tmp1;
			}
			set
			{
				double tmp1, tmp2;
				vc22_n.textm_GetHandlePosition(this.textId, 0, out tmp2, out tmp1);
				// Writes go straight to the store with lock flag 0. No undo record is made and no
				// hook runs.
				vc22_n.textm_SetHandlePosition(this.textId, 0, value, tmp1, 0);
			}
		}
		[Browsable(false)]
		[XmlAttributeAttribute("y")]
		public double XMLy
		{
			get
			{
				double tmp1, tmp2;
				vc22_n.textm_GetHandlePosition(this.textId, 0, out tmp2, out tmp1);
				return tmp1;
			}
			set
			{
				double tmp1, tmp2;
				vc22_n.textm_GetHandlePosition(this.textId, 0, out tmp1, out tmp2);
				vc22_n.textm_SetHandlePosition(this.textId, 0, tmp1, value, 0);
			}
		}
		[Browsable(false)]
		[XmlAttributeAttribute("text")]
		public string XMLtext
		{
			get
			{
				return this.text;
			}
			set
			{
				// Bypasses the text setter, so loading text records no undo and calls no hooks.
				// Null is stored as empty.
				vc22_n.textm_SetText(this.textId, value == null ? string.Empty : value);
			}
		}
		[Browsable(false)]
		[XmlElement("FontColor")]
		public string XMLfontColor
		{
			get
			{
				return (new ColorConverter()).ConvertToString(this.fontColor);
			}
			set
			{
				// Semicolons are turned into commas before ColorConverter parses the string, so
				// component lists using either separator load.
				this.fontColor = (Color)(new ColorConverter()).ConvertFromString(value.Replace(";", ","));
			}
		}
		[Browsable(false)]
		[XmlElement("FontName")]
		public string XMLfontName
		{
			get
			{
				return this.fontName;
			}
			set
			{
				// Relies on the fontName setter, which ignores names that are not installed
				// families.
				this.fontName = value;
			}
		}
		[Browsable(false)]
		[XmlElement("FontBold")]
		public bool XMLfontBold
		{
			get
			{
				return this.fontBold;
			}
			set
			{
				this.fontBold = value;
			}
		}
		[Browsable(false)]
		[XmlElement("FontItalic")]
		public bool XMLfontItalic
		{
			get
			{
				return this.fontItalic;
			}
			set
			{
				this.fontItalic = value;
			}
		}
		[Browsable(false)]
		[XmlElement("FontSize")]
		public double XMLfontSize
		{
			get
			{
				return this.fontSize;
			}
			set
			{
				this.fontSize = value;
			}
		}
		[Browsable(false)]
		[XmlElement("Orientation")]
		public double XMLorientation
		{
			get
			{
				return this.orientation;
			}
			set
			{
				this.orientation = value;
			}
		}
		#endregion

		/// <summary>
		/// Undo record for text edits: holds the text from when it was created and swaps it with
		/// the current text on each call.
		/// </summary>
		public class TextUndo: UndoRedo.vc22_b
		{
			private DrawText owner = null;
			private string oldText = string.Empty;
			public TextUndo(DrawText target)
			{
				this.owner = target;
				this.oldText = this.owner.text;
			}
			public void Dispose()
			{
				this.owner = null;
			}
			public string b()
			{
				return V.Lang.vc22_b.a().a("settext", "set text");
			}
			string UndoRedo.vc22_b.a()
			{
				return this.b();
			}
			/// <summary>
			/// The undo flag is not used. Swapping means the same call performs undo and then redo
			/// alternately.
			/// </summary>
			public void a(bool undo)
			{
				string tmp1 = this.owner.text;
				this.owner.text = this.oldText;
				this.oldText = tmp1;
			}
		}
        /// <summary>
        /// Snapshot of color, font name, bold, italic and size; the field initialisers are
        /// overwritten by the constructor.
        /// </summary>
        public class FontUndo : UndoRedo.vc22_b
        {
            private DrawText owner = null;
            private Color oldColor = Color.Black;
            private string oldFontName = "Courier";
            private bool oldBold = false;
            private bool oldItalic = false;
            private double oldSize = 0.5;
            public FontUndo(DrawText target)
            {
                this.owner = target;
                this.oldColor = this.owner.fontColor;
                this.oldFontName = this.owner.fontName;
                this.oldBold = this.owner.fontBold;
                this.oldItalic = this.owner.fontItalic;
                this.oldSize = this.owner.fontSize;
            }
            public void Dispose()
            {
                this.owner = null;
            }
            public string b()
            {
                return V.Lang.vc22_b.a().a("setparams", "set params");
            }
            string UndoRedo.vc22_b.a()
            {
                return this.b();
            }
            /// <summary>
            /// Each call swaps the stored snapshot with the live values, so repeated calls
            /// alternate between the two states.
            /// </summary>
            public void a(bool undo)
            {
                Color tmp1 = this.owner.fontColor;
                this.owner.fontColor = this.oldColor;
                this.oldColor = tmp1;
                String tmp2 = this.owner.fontName;
                bool tmp3 = this.owner.fontBold;
                bool tmp4 = this.owner.fontItalic;
                // Name, bold and italic are restored in one textm_SetFont call after all three
                // current values were read. Restoring them through separate properties would let
                // each setter rewrite the others from the store.
                vc22_n.textm_SetFont(this.owner.id, this.oldFontName, this.oldBold ? 1 : 0, this.oldItalic ? 1 : 0);
                this.oldFontName = tmp2;
                this.oldBold = tmp3;
                this.oldItalic = tmp4;
                double tmp5 = this.owner.fontSize;
                this.owner.fontSize = this.oldSize;
                this.oldSize = tmp5;
                // Runs vc22_w.d after all fields are swapped.
                vc22_w.d();
            }
        }
        /// <summary>
        /// Undo record for orientation: keeps the orientation in its displayed form and swaps it
        /// through the orientation property.
        /// </summary>
        public class OrientationUndo : UndoRedo.vc22_b
        {
            private DrawText owner = null;
            private double oldOrientation = 0.0;
            public OrientationUndo(DrawText target)
            {
                this.owner = target;
                this.oldOrientation = this.owner.orientation;
            }
            public void Dispose()
            {
                this.owner = null;
            }
            public string b()
            {
                return V.Lang.vc22_b.a().a("setparams", "set params");
            }
            string UndoRedo.vc22_b.a()
            {
                return this.b();
            }
            public void a(bool undo)
            {
                double tmp1 = this.owner.orientation;
                this.owner.orientation = this.oldOrientation;
                this.oldOrientation = tmp1;
            }
        }
	}
}
