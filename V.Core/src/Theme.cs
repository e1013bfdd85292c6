/*
 * Exposes view settings (colors, font, grid, opacity, percentages and sizes) as properties. Most
 * of them keep no field and read and write through static vc22_n calls that take no reference to
 * the object, so every Theme instance sees the same values for those. Each property setter follows
 * one sequence: compare with the current value, raise justBeforeChange, add a full UndoEntry
 * snapshot when UndoRedo.vc22_a.holdGlobal.holding is true, write, then raise justAfterChange. The
 * XML region adds string and primitive properties for XmlSerializer, and UndoEntry swaps its
 * snapshot with the live values so one call serves both undo and redo. A static constructor
 * creates the first instance, and each construction replaces themeGlobal.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;

using V.Core.Utils;
using V.Core.Utils.ComponentModel;
using V.Core.UndoRedo;
using V.Lang;

namespace V.Core
{
	/// <summary>
	/// XmlType fixes the element name XmlSerializer uses for this class, and the TypeConverter
	/// attribute hands type conversion to vc22_c.
	/// </summary>
	[XmlType("Theme")]
	[TypeConverter(typeof(Utils.ComponentModel.vc22_c))]
	public class Theme : IDisposable
	{
		#region EVENTS -----------------------------------------------------
		/// <summary>
		/// Raised by Dispose just before justAfterDispose; nothing is released between the two.
		/// </summary>
		public event EventHandler justBeforeDispose;
		public event EventHandler justAfterDispose;
		/// <summary>
		/// Raised by the non-XML setters once they pass their equality check, before the undo
		/// snapshot and the write, so handlers still see the old value.
		/// </summary>
		public event EventHandler justBeforeChange;
		/// <summary>
		/// Raised after the write, so handlers see the new value; a setter that returns early
		/// raises neither event.
		/// </summary>
		public event EventHandler justAfterChange;
		#endregion 

		#region GLOBAL ------------------------------------------------------
		/// <summary>
		/// Static field initializers run before the static constructor body, so this null is set
		/// first and then replaced. By the time any code reads themeGlobal it is already non-null.
		/// </summary>
		static Theme globalInstance = null;
		[XmlIgnore]
		public static Theme themeGlobal
		{
			get{
				return globalInstance; 
			}
		}
		/// <summary>
		/// Creating one instance is enough, because the instance constructor stores itself in
		/// globalInstance.
		/// </summary>
		static Theme()
		{
			new Theme();
		}
		/// <summary>
		/// Every construction replaces themeGlobal with the new object, including the parameterless
		/// one XmlSerializer uses when it reads a theme. The older instance still works but is no
		/// longer the global one.
		/// </summary>
		public Theme()
		{
			globalInstance = this;
		}
		#endregion 

		// misc
		private bool showTip = true;
		/// <summary>
		/// This property holds no field: each read asks vc22_n through an out parameter. The call
		/// carries no reference to this object, so all instances share the value.
		/// </summary>
		[XmlIgnore] 
		public Theme.IPcriteria ipCriteria
		{
			get {
				int j = 0;
				vc22_n.theme_GetIPCriteria(out j);
				// The int is cast to the enum without a range check, so a stored 2 comes back as
				// an unnamed IPcriteria value.
				return (Theme.IPcriteria)j;
			}
			set
			{
				// The comparison goes through the getter, so it checks against the stored value.
				// Setting the current value does nothing: no events and no undo entry.
				if(ipCriteria == value)
					return;
				FirePreChange();
				// The snapshot is built after justBeforeChange but before the write, so UndoEntry
				// captures every property as it was before this change. Moving the write above
				// this line would record the new value as the old one.
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetIPCriteria((int)value);
				FirePostChange();
			}
		}
		/// <summary>
		/// Backed by vc22_n as an int, with the same cast and setter sequence as ipCriteria.
		/// </summary>
		[XmlIgnore] 
		public Theme.IPtype ipType
		{
			get 
			{
				int j = 0;
				vc22_n.theme_GetIPType(out j);
				return (Theme.IPtype)j;
			}
			set
			{
				if(ipType == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetIPType((int)value);
				FirePostChange();
			}
		}
		[XmlIgnore] 
		public double ipTime
		{
			get {
				double u = 0.0;
				vc22_n.theme_GetIPtime(out u);
				return u;
			}
			set 
			{
				// Doubles are compared with ==, so a value that differs only in its last bit still
				// counts as a change and raises both events.
				if(ipTime == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetIPtime(value);
				FirePostChange();
			}
		}
		/// <summary>
		/// Stored by vc22_n as a double and passed through unchanged in both directions.
		/// </summary>
		[XmlIgnore] 
		public double ipDist
		{
			get {
				double u = 0.0;
				vc22_n.theme_GetIPdistance(out u);
				return u;
			}
			set 
			{
				if(ipDist == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetIPdistance(value);
				FirePostChange();
			}
		}
		[XmlIgnore] 
		public bool drawGrid
		{
			get {
				int j = 0;
				vc22_n.theme_GetDrawGrid(out j);
				// The store keeps an int. Any nonzero value reads as true, and the setter writes
				// back exactly 1 or 0.
				return j!=0;
			}
			set
			{
				if(drawGrid == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetDrawGrid(value?1:0);
				FirePostChange();
			}
		}
		/// <summary>
		/// Kept in the showTip field rather than in vc22_n, so unlike the store-backed values it
		/// belongs to this instance only.
		/// </summary>
		[XmlIgnore] 
		public bool showToolTip
		{
			get {
				return showTip;
			}
			set
			{
				if(showToolTip == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				showTip = value;
				FirePostChange();
			}
		}
		/// <summary>
		/// Backing field for menuOpacity. XMLmenuOpacity also writes it, but directly.
		/// </summary>
		private int opacity = 100;
		[XmlIgnore] 
		public int menuOpacity
		{
			get{
				return opacity;
			}
			set{
				// The value is clamped before the comparison: 10 becomes 25 and 150 becomes 100.
				// Setting 150 while the value is already 100 therefore returns without events.
				int j = Math.Min(Math.Max(value, 25), 100);
				if(menuOpacity == j)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				opacity = j;
				FirePostChange();
			}
		}
		/// <summary>
		/// Read from vc22_n as a double without conversion.
		/// </summary>
		[XmlIgnore] 
		public double contactOffset
		{
			get{
				double k = 0;
				vc22_n.theme_GetContactOffset(out k);
				return k;
			}
			set
			{
				if(contactOffset == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetContactOffset(value);
				FirePostChange();
			}
		}
		[XmlIgnore] 
		public int inactiveBodyIntensity
		{
			get{
				double k = 0;
				vc22_n.theme_GetInactiveBodyIntensity(out k);
				// Stored as a fraction and shown as a whole percentage. The value is rounded to the
				// nearest whole number, so 0.157 reads back as 16.
				return (int)Math.Round(k*100);
			}
			// Takes a whole percentage and stores value/100, so 15 becomes 0.15. The early return
			// compares against the rounded percentage, so a stored 0.153 and a request of 15 count
			// as equal and nothing is written.
			set
			{
				if(inactiveBodyIntensity == value)
					return;
				FirePreChange();
                if (UndoRedo.vc22_a.holdGlobal.holding)
                    UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetInactiveBodyIntensity((double)value/100);
				FirePostChange();
			}
		}
		[XmlIgnore] 
		public int inactiveContactIntensity
		{
			get{
				double k = 0;
				vc22_n.theme_GetInactiveContactIntensity(out k);
				// Same fraction-to-percentage rounding as inactiveBodyIntensity: a stored 0.15
				// reads as 15.
				return (int)Math.Round(k*100);
			}
			set
			{
				if(inactiveContactIntensity == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetInactiveContactIntensity((double)value/100);
				FirePostChange();
			}
		}
		[XmlIgnore] 
		public int visibleTrace
		{
			get{
				double k = 0;
				vc22_n.theme_GetVisibleTrack(out k);
				return (int)Math.Round(k*100);
			}
			set
			{
				if(visibleTrace == value)
					return;
				FirePreChange();
				// This setter makes extra calls that the others do not. vc22_ac.a() runs after
				// justBeforeChange and before the undo snapshot.
				vc22_ac.a();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				// sim_EvalStop is called before the new fraction is written to the store; keep
				// this order when editing.
				vc22_n.sim_EvalStop();
				vc22_n.theme_SetVisibleTrack((double)value/100);
				FirePostChange();
				// Runs after justAfterChange, so event handlers have finished before this call is
				// made.
				vc22_w.a(0d, -1, false, -1L);
			}
		}
		/// <summary>
		/// A plain double in vc22_n, written without a range check in this class.
		/// </summary>
		[XmlIgnore] 
		public double contactPlaneSize
		{
			get {
				double k = 0;
				vc22_n.theme_GetContactSize(out k);
				return k;
			}
			set 
			{
				if(contactPlaneSize == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetContactSize(value);
				FirePostChange();
			}
		}

		// colors
		private Color repColor1 = Color.FromArgb(192, 192, 192);
		/// <summary>
		/// Report colors are per-instance fields, unlike the store-backed colors above.
		/// </summary>
		private Color repColor2 = Color.FromArgb(238, 238, 238);
		private Color repColor3 = Color.FromArgb(224, 224, 224);
		private Color repColor4 = Color.FromArgb(208, 208, 208);
		[XmlIgnore]
		public Color backgroundColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetBackgroundColor(out r, out g, out b, out a);
				// Components come back as 0..1 doubles, are scaled by 255 and truncated, so a
				// stored 0.5 reads as 127, not 128. The Color is built alpha first.
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(backgroundColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				// Each byte is divided by 255 and written in R, G, B, A order, so opaque white
				// (255, 255, 255, 255) is stored as 1, 1, 1, 1.
				vc22_n.theme_SetBackgroundColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color foregroundColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetForegroundColor(out r, out g, out b, out a);
				// Same 0..1 to 0..255 scaling and truncation as backgroundColor.
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(foregroundColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetForegroundColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color gridMinorColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetGridMinorColor(out r, out g, out b, out a);
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(gridMinorColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetGridMinorColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color gridMajorColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetGridMajorColor(out r, out g, out b, out a);
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(gridMajorColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetGridMajorColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color selectionColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetSelectionColor(out r, out g, out b, out a);
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(selectionColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				// Same conversion as the other store-backed colors: 0..255 bytes in, 0..1 doubles
				// out.
				vc22_n.theme_SetSelectionColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color traceColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetTraceColor(out r, out g, out b, out a);
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(traceColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetTraceColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color tireColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetTireColor(out r, out g, out b, out a);
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(tireColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetTireColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color contactPlaneColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetContactPlaneColor(out r, out g, out b, out a);
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(contactPlaneColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetContactPlaneColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color frictionConeColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetFrictionConeColor(out r, out g, out b, out a);
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(frictionConeColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetFrictionConeColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color roadColor
		{
			get {
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetRoadColor(out r, out g, out b, out a);
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(roadColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetRoadColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color reportColor1
		{
			get{
				// Returns a fresh ARGB copy, so a named color such as Color.Red stored here comes
				// back unnamed, with the same components.
				return Color.FromArgb(repColor1.ToArgb());
			}
			set{
				if(reportColor1 == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				// Stores the value as passed, name included; only the getter drops the name.
				repColor1 = value;
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color reportColor2
		{
			get{
				return Color.FromArgb(repColor2.ToArgb());
			}
			set{
				if(reportColor2 == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				repColor2 = value;
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color reportColor3
		{
			get{
				return Color.FromArgb(repColor3.ToArgb());
			}
			set{
				if(reportColor3 == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				repColor3 = value;
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color reportColor4
		{
			get{
				return Color.FromArgb(repColor4.ToArgb());
			}
			set{
				if(reportColor4 == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				repColor4 = value;
				FirePostChange();
			}
		}
		[XmlIgnore]
		public Color fontColor
		{
			get{
				double r=0, g=0, b=0, a=0;
				vc22_n.theme_GetFontColor(out r, out g, out b, out a);
				// fontColor has no counterpart in the XML region; resetFont also writes it
				// directly to vc22_n.
				return Color.FromArgb((int)(a*255), (int)(r*255), (int)(g*255), (int)(b*255));
			}
			set {
				if(fontColor == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetFontColor((double)value.R/255, (double)value.G/255, (double)value.B/255, (double)value.A/255);
				FirePostChange();
			}
		}
		/// <summary>
		/// These members match the ints exchanged with vc22_n through the casts in ipCriteria.
		/// </summary>
		public enum IPcriteria
		{
			distance = 0,
			time = 1
		}
		/// <summary>
		/// Each combined member is the bitwise OR of single ones: contact_step 5 = contact 1 | step
		/// 4, and all 7 = 1 | 2 | 4.
		/// </summary>
		public enum IPtype
		{ 
			none = 0,
			contact = 1,
			sequence = 2,
			contact_sequence = 3,
			step = 4,
			contact_step = 5,
			sequence_step = 6,
			all = 7
		}

		// text
		#region TEXT -------------------------------------------------------
		private string fName = "Courier";
		[XmlIgnore]
		public string fontName
		{
			get {
				return fName;
			}
			set {
				// This check compares the raw text, so input that differs only in spacing or
				// letter case still goes on to the lookup.
				if(fName == value)
					return;
				try{
					// Matching ignores surrounding spaces and letter case, and the stored name
					// takes the installed family's own spelling.
					string lcasename = value.Trim().ToLower();
					// If no installed family matches, the loop ends with nothing changed and no
					// events raised.
					foreach (FontFamily f in FontFamily.Families)
					{
						if(f.Name.ToLower()==lcasename)
						{
							FirePreChange();
							if(UndoRedo.vc22_a.holdGlobal.holding)
								UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
							// fName is assigned inside the argument list, so the field already
							// holds the new name when vc22_w.a receives it. The undo snapshot
							// above was taken before that assignment.
							vc22_w.a(
								fName=f.Name, fBold, fItalic);
							FirePostChange();
							break;
						}
					}
				} catch(Exception e) {
					// Any exception is only printed, and the caller gets no error. That includes
					// the NullReferenceException that a null value raises at Trim.
					System.Console.WriteLine(e);
				}
			}
		}
		private bool fBold = false;
		[XmlIgnore]
		public bool fontBold 
		{
			get{
				return fBold;
			}
			set{
				if(fBold == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				// fBold=value runs as the second argument, so the field is updated just before
				// vc22_w.a receives all three font fields.
				vc22_w.a(
					fName, fBold=value, fItalic);
				FirePostChange();
			}
		}
		private bool fItalic = false;
		[XmlIgnore]
		public bool fontItalic
		{
			get{
				return fItalic;
			}
			set{
				if(fItalic == value)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				// Same pattern as fontBold: fItalic changes inside the argument list, after the
				// snapshot.
				vc22_w.a(
					fName, fBold, fItalic=value);
				FirePostChange();
			}
		}
		[XmlIgnore]
		public double fontSize
		{
			get{
				return vc22_n.theme_GetFontSize();
			}
			set{
				// The value goes through Utils.vc22_h.b with 0.01 and 10 before the comparison.
				// Both the comparison and the write use its result, not the raw value.
				double v = Utils.vc22_h.b(value, 0.01, 10);
				if(fontSize == v)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetFontSize(v);
				// vc22_w.d() runs after the store write and before justAfterChange.
				vc22_w.d();
				FirePostChange();
			}
		}

		// misc 2
		[XmlIgnore]
		public double snapAngle
		{
			get{
				return vc22_n.theme_GetSnapAngle();
			}
			set{
				// As with fontSize, the comparison and write use the result of vc22_h.b with 1 and
				// 90.
				double v = Utils.vc22_h.b(value, 1, 90);
				if(snapAngle == v)
					return;
				FirePreChange();
				if(UndoRedo.vc22_a.holdGlobal.holding)
					UndoRedo.vc22_a.holdGlobal.a(new Theme.UndoEntry(this));
				vc22_n.theme_SetSnapAngle(v);
				FirePostChange();
			}
		}
		#endregion 

		/// <summary>
		/// Restores size 0.5, opaque black, and Courier with no bold or italic. It raises no change
		/// events and records no undo entry; errors are printed to standard error and swallowed.
		/// </summary>
		public void resetFont()
		{
			try{
				vc22_n.theme_SetFontSize(0.5);
				vc22_n.theme_SetFontColor(0, 0, 0, 1);
				vc22_w.a(
					fName="Courier", fBold=false, fItalic=false);
			} catch(Exception e) {
				System.Console.Error.WriteLine(e);
			}
		}

		#region EVENTS ------------------------------------------------------
		/// <summary>
		/// Only raises the two dispose events in order. Nothing is freed, and themeGlobal still
		/// points here if this was the global instance.
		/// </summary>
		public void Dispose()
		{
			FireBeforeDispose();
			FireAfterDispose();
		}

		/// <summary>
		/// On finalization, writes a trace line with category "destruct" and this object's type.
		/// </summary>
		~Theme() 
		{
			System.Diagnostics.Trace.WriteLine(
				this.GetType(), "destruct");
		}
		/// <summary>
		/// The four Fire methods are public, so other code can raise these events; each one skips
		/// the call when there are no subscribers.
		/// </summary>
		public void FireBeforeDispose() 
		{
			if(justBeforeDispose!=null)
				justBeforeDispose(this, EventArgs.Empty);
		}
		public void FireAfterDispose() 
		{
			if(justAfterDispose!=null)
				justAfterDispose(this, EventArgs.Empty);
		}
		public void FirePreChange() 
		{
			if(justBeforeChange!=null)
				justBeforeChange(this, EventArgs.Empty);
		}
		public void FirePostChange()
		{
			if(justAfterChange!=null)
				justAfterChange(this, EventArgs.Empty);
		}
		#endregion 



		#region XML ---------------------------------------------------------
		/// <summary>
		/// XmlSerializer writes only this region, because every property above is XmlIgnore;
		/// Browsable(false) keeps these out of property grids.
		/// </summary>
		[XmlElement("drawGrid")]
		[Browsable(false)]
		public bool XMLdrawGrid{
			get{
				return drawGrid;
			}
			set{
				// Goes through drawGrid's setter, so loading raises change events and adds undo
				// entries when holding is true, just like a user edit.
				drawGrid = value;
			}
		}

		[XmlElement("showToolTip")]
		[Browsable(false)]
		public bool XMLshowToolTip{
			get{
				return showTip;
			}
			set{
				// Writes the field directly: no events and no undo entry, unlike XMLdrawGrid.
				showTip = value;
			}
		}

		[XmlElement("menuOpacity")]
		[Browsable(false)]
		public int XMLmenuOpacity{
			get{
				return opacity;
			}
			set{
				// Also a direct write, without menuOpacity's events, undo entry or 25..100 step.
				opacity = value;
			}
		}

		[XmlElement("inactiveBodyIntensity")]
		[Browsable(false)]
		public int XMLinactiveBodyIntensity{
			get{
				// Round-trips the whole percentage, so the file holds 15 rather than 0.15.
				return inactiveBodyIntensity;
			}
			set{
				inactiveBodyIntensity = value;
			}
		}

		[XmlElement("inactiveContactIntensity")]
		[Browsable(false)]
		public int XMLinactiveContactIntensity{
			get{
				return inactiveContactIntensity;
			}
			set{
				inactiveContactIntensity = value;
			}
		}

		[XmlElement("visibleTrace")]
		[Browsable(false)]
		public int XMLvisibleTrace{
			get{
				return visibleTrace;
			}
			set{
				visibleTrace = value;
			}
		}

		[XmlElement("contactPlaneSize")]
		[Browsable(false)]
		public double XMLcontactPlaneSize{
			get{
				return contactPlaneSize;
			}
			set{
				contactPlaneSize = value;
			}
		}

		[XmlElement("backgroundColor")]
		[Browsable(false)]
		public string XMLbackgroundColor
		{
			get{
				// The getter builds the Color with FromArgb, so it has no name and ColorConverter
				// writes a list of components, using the culture's list separator.
				return new ColorConverter().ConvertToString(backgroundColor);
			}
			set{
				// A null string throws here before conversion. The parsed color then goes through
				// the public setter, so events fire and undo applies.
				backgroundColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("foregroundColor")]
		[Browsable(false)]
		public string XMLforegroundColor
		{
			get{
				return new ColorConverter().ConvertToString(foregroundColor);
			}
			set{
				foregroundColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("gridMinorColor")]
		[Browsable(false)]
		public string XMLgridMinorColor
		{
			get{
				return new ColorConverter().ConvertToString(gridMinorColor);
			}
			set{
				gridMinorColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("gridMajorColor")]
		[Browsable(false)]
		public string XMLgridMajorColor
		{
			get{
				return new ColorConverter().ConvertToString(gridMajorColor);
			}
			set{
				gridMajorColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("selectionColor")]
		[Browsable(false)]
		public string XMLselectionColor
		{
			get{
				return new ColorConverter().ConvertToString(selectionColor);
			}
			set{
				selectionColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("traceColor")]
		[Browsable(false)]
		public string XMLtraceColor
		{
			get{
				return new ColorConverter().ConvertToString(traceColor);
			}
			set{
				traceColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("tireColor")]
		[Browsable(false)]
		public string XMLtireColor
		{
			get{
				return new ColorConverter().ConvertToString(tireColor);
			}
			set{
				tireColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("contactPlaneColor")]
		[Browsable(false)]
		public string XMLcontactPlaneColor
		{
			get{
				return new ColorConverter().ConvertToString(contactPlaneColor);
			}
			set{
				contactPlaneColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("frictionConeColor")]
		[Browsable(false)]
		public string XMLfrictionConeColor
		{
			get{
				return new ColorConverter().ConvertToString(frictionConeColor);
			}
			set{
				frictionConeColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("roadColor")]
		[Browsable(false)]
		public string XMLroadColor
		{
			get{
				return new ColorConverter().ConvertToString(roadColor);
			}
			set{
				roadColor = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("reportColor1")]
		[Browsable(false)]
		public string XMLreportColor1
		{
			get{
				return new ColorConverter().ConvertToString(reportColor1);
			}
			set{
				// Unlike the store-backed colors, report colors loaded from XML go straight into
				// the field, skipping events and undo.
				repColor1 = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("reportColor2")]
		[Browsable(false)]
		public string XMLreportColor2
		{
			get{
				return new ColorConverter().ConvertToString(reportColor2);
			}
			set{
				repColor2 = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("reportColor3")]
		[Browsable(false)]
		public string XMLreportColor3
		{
			get{
				return new ColorConverter().ConvertToString(reportColor3);
			}
			set{
				repColor3 = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("reportColor4")]
		[Browsable(false)]
		public string XMLreportColor4
		{
			get{
				return new ColorConverter().ConvertToString(reportColor4);
			}
			set{
				repColor4 = (Color)(new ColorConverter().ConvertFromString(value.Replace(";", ",")));
			}
		}

		[XmlElement("snapAngle")]
		[Browsable(false)]
		public double XMLsnapAngle{
			get{
				return snapAngle;
			}
			set{
				// Goes through snapAngle's setter, so a loaded value also passes through vc22_h.b.
				snapAngle = value;
			}
		}
		#endregion 


		#region UNDO --------------------------------------------------------
		/// <summary>
		/// A snapshot of every theme property taken at construction. a() swaps snapshot and live
		/// values, so after an undo the entry holds what a redo needs, and the reverse.
		/// </summary>
		protected class UndoEntry : UndoRedo.vc22_b
		{
			Theme theme = null;

			/// <summary>
			/// The constructor overwrites every field below, so these starting values are never
			/// read.
			/// </summary>
			bool grid = false;
			bool toolTip = true;
			int opacity = 100;
			double offset = 0.2;
			int bodyIntensity = 15;
			int contactIntensity = 15;
			int trace = 95;
			double planeSize = 4;
			Color background = Color.Empty;
			Color foreground = Color.Empty;
			Color gridMinor = Color.Empty;
			Color gridMajor = Color.Empty;
			Color selection = Color.Empty;
			Color traceCol = Color.Empty;
			Color tire = Color.Empty;
			Color plane = Color.Empty;
			Color cone = Color.Empty;
			Color road = Color.Empty;
			Color font = Color.Empty;
			Color report1 = Color.FromArgb(192, 192, 192);
			Color report2 = Color.FromArgb(238, 238, 238);
			Color report3 = Color.FromArgb(224, 224, 224);
			Color report4 = Color.FromArgb(208, 208, 208);
			Theme.IPcriteria criteria = Theme.IPcriteria.distance;
			Theme.IPtype type = Theme.IPtype.none;
			double time = 0.1;
			double dist = 2;
			string name = "Courier";
			bool bold = false;
			bool italic = false;
			double size = 0.5; 
			double snap = 15;

			/// <summary>
			/// Reads each property through its getter, so store-backed values are captured in
			/// converted form: percentages as ints, colors as truncated 0..255 bytes.
			/// </summary>
			public UndoEntry(Theme p){
				theme = p;
				grid = p.drawGrid;
				toolTip = p.showToolTip;
				opacity = p.menuOpacity;
				offset = p.contactOffset;
				bodyIntensity = p.inactiveBodyIntensity;
				contactIntensity = p.inactiveContactIntensity;
				trace = p.visibleTrace;
				planeSize = p.contactPlaneSize;
				background = p.backgroundColor;
				foreground = p.foregroundColor;
				gridMinor = p.gridMinorColor;
				gridMajor = p.gridMajorColor;
				selection = p.selectionColor;
				traceCol = p.traceColor;
				tire = p.tireColor;
				plane = p.contactPlaneColor;
				cone = p.frictionConeColor;
				road = p.roadColor;
				font = p.fontColor;
				report1 = p.reportColor1;
				report2 = p.reportColor2;
				report3 = p.reportColor3;
				report4 = p.reportColor4;
				criteria = p.ipCriteria;
				type = p.ipType;
				time = p.ipTime;
				dist = p.ipDist;
				name = p.fontName;
				bold = p.fontBold;
				italic = p.fontItalic;
				size = p.fontSize;
				snap = p.snapAngle;
			}

			/// <summary>
			/// After this, a() throws on its first theme access because theme is null.
			/// </summary>
			public void Dispose(){
				theme = null;
			}

			public string description
			{
				get{
					return V.Lang.vc22_b.a().a("setthemeprop", "set theme property");
				}
			}

			/// <summary>
			/// Explicit interface member that returns description, which is looked up through
			/// V.Lang.vc22_b with the key "setthemeprop".
			/// </summary>
			string UndoRedo.vc22_b.a(){
				return this.description;
			}

			/// <summary>
			/// The undo flag is not read: a swap is its own inverse, so one call serves both
			/// directions. Each assignment goes through a public setter, whose equality check skips
			/// unchanged values, so events fire once per property that actually differs.
			/// </summary>
			public void a(bool undo)
			{
				bool v;
				v = theme.drawGrid;
				theme.drawGrid = grid;
				grid = v;
				v = theme.showToolTip;
				theme.showToolTip = toolTip;
				toolTip = v;
				int n;
				n = theme.inactiveBodyIntensity;
				theme.inactiveBodyIntensity = bodyIntensity;
				bodyIntensity = n;
				n = theme.inactiveContactIntensity;
				theme.inactiveContactIntensity = contactIntensity;
				contactIntensity = n;
				n = theme.visibleTrace;
				// Restoring visibleTrace also makes that setter's extra calls when the value
				// differs.
				theme.visibleTrace = trace;
				trace = n;
				double x;
				x = theme.contactPlaneSize;
				theme.contactPlaneSize = planeSize;
				planeSize = x;
				x = theme.contactOffset;
				theme.contactOffset = offset;
				offset = x;
				Color c;
				c = theme.backgroundColor;
				theme.backgroundColor = background;
				background = c;
				c = theme.foregroundColor;
				theme.foregroundColor = foreground;
				foreground = c;
				c = theme.gridMinorColor;
				theme.gridMinorColor = gridMinor;
				gridMinor = c;
				c = theme.gridMajorColor;
				theme.gridMajorColor = gridMajor;
				gridMajor = c;
				c = theme.selectionColor;
				theme.selectionColor = selection;
				selection = c;
				c = theme.traceColor;
				theme.traceColor = traceCol;
				traceCol = c;
				c = theme.tireColor;
				theme.tireColor = tire;
				tire = c;
				c = theme.contactPlaneColor;
				theme.contactPlaneColor = plane;
				plane = c;
				c = theme.frictionConeColor;
				theme.frictionConeColor = cone;
				cone = c;
				c = theme.roadColor;
				theme.roadColor = road;
				road = c;
				c = theme.fontColor;
				theme.fontColor = font;
				font = c;
				c = theme.reportColor1;
				theme.reportColor1 = report1;
				report1 = c;
				c = theme.reportColor2;
				theme.reportColor2 = report2;
				report2 = c;
				c = theme.reportColor3;
				theme.reportColor3 = report3;
				report3 = c;
				c = theme.reportColor4;
				theme.reportColor4 = report4;
				report4 = c;
				Theme.IPcriteria oldCriteria;
				oldCriteria = theme.ipCriteria;
				theme.ipCriteria = criteria;
				criteria = oldCriteria;
				Theme.IPtype oldType;
				oldType = theme.ipType;
				theme.ipType = type;
				type = oldType;
				x = theme.ipTime;
				theme.ipTime = time;
				time = x;
				x = theme.ipDist;
				theme.ipDist = dist;
				dist = x;
				n = theme.menuOpacity;
				theme.menuOpacity = opacity;
				opacity = n;
				string oldName;
				// Name, bold and italic are read and set directly and passed to vc22_w.a in one
				// call. This bypasses fontName's family lookup and raises no events for these
				// three.
				oldName = theme.fName;
				bool oldBold;
				oldBold = theme.fBold;
				bool oldItalic;
				oldItalic = theme.fItalic;
				vc22_w.a(
					theme.fName=name,
					theme.fBold=bold,
					theme.fItalic=italic);
				// The old font values go back into the entry only after the call, which completes
				// the swap for the three fields.
				name = oldName;
				bold = oldBold;
				italic = oldItalic;
				x = theme.fontSize;
				// fontSize and snapAngle are restored through their setters, so the saved values
				// pass through vc22_h.b again.
				theme.fontSize = size;
				size = x;
				x = theme.snapAngle;
				theme.snapAngle = snap;
				snap = x;
			}

		}
		#endregion 
	}
}
