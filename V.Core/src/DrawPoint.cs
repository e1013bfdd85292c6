/*
 * Represents a marked point with a text label on a drawing document. Its position is kept in
 * internal units, which are metres times 100 with y negated, and is shown in the property grid as
 * metres relative to the document's vbm_x/vbm_y offset. Edits through x, y, text or the single
 * handle run between pre/post change notifications and paired Invalidate calls. While the global
 * Hold is holding, each edit also puts a restore record there so it can be undone. Draw, frame and
 * Hit all use the same geometry: a circle with crosshair ticks, plus a label box offset up and to
 * the right.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using V.Lang;
using V.Core.UndoRedo;

namespace V.Core
{
	[TypeConverter(typeof(V.Core.Utils.ComponentModel.DefaultTypeConverter))]
	public class DrawPoint : DrawObject
	{
		/// <summary>
		/// Point diameter in metres. Multiplied by 100 it gives 30 internal units, so the circle
		/// radius is 15 and the crosshair ticks run from 9 (0.3×30) to 21 (0.7×30) units from the
		/// centre.
		/// </summary>
		public const double c_pointSize=0.3;
		protected vector2 m_pos=vector2.empty;
		/// <summary>
		/// Label offset in internal units: the label's bottom-left corner sits 15 to the right of
		/// the point and 15 lower in y, because the text box is placed at pos.y-15 minus its
		/// height.
		/// </summary>
		protected vector2 m_tofs=new vector2(+15,-15);
		protected string m_text="text";

		public DrawPoint() {}
		public DrawPoint(Document document,double x,double y) : base(document)
		{
			// Invalidating before and after the assignment repaints both the initial empty
			// position and the new one.
			this.Invalidate();
			m_pos.x=x;
			m_pos.y=y;
			this.Invalidate();
		}

		#region DrawObject override: getter/setter
		[XmlIgnore()]
		[Browsable(false)]
		public override uint priority {get{return 1;}}
		[XmlIgnore()]
		[Browsable(false)]
		public override RectangleF frame {get{
			// The point's box is 42 units square (30×1.4), centred on m_pos, so it covers the tick
			// ends at ±21.
			RectangleF r=new RectangleF((float)(m_pos.x-c_pointSize*100*0.7),(float)(m_pos.y-c_pointSize*100*0.7),(float)(c_pointSize*100*1.4),(float)(c_pointSize*100*1.4));
			SizeF s=this.GetTextSize(m_text,null);
			// An empty text size leaves only the point box; otherwise the label box, whose bottom
			// edge lies at pos.y+m_tofs.y, is unioned in, matching what Draw renders and Hit
			// tests. The setter ignores assignments because the frame is derived.
			return s.IsEmpty ? r : RectangleF.Union(r,new RectangleF((float)(m_pos.x+m_tofs.x),(float)(m_pos.y+m_tofs.y)-s.Height,s.Width,s.Height));
		} set {}}
		#endregion

		[Browsable(false)]
		[XmlIgnore()]
		public override int numHandles {get{return 0;}}
		[Category("Data")]
		[Translate("x","x [m]","Data")]
		[XmlIgnore()]
		[MergableProperty(true)]
		[Browsable(true)]
		public double x {get {return m_pos.x/100-this.document.vbm_x;} set {
			double v=value;
			// The comparison goes through the getter, so an unchanged metre value skips
			// notifications, repaint and undo records entirely.
			if(x==v) {return;}
			this.OnPreChangeFrame();
			// Handle 0 is the point position, as GetHandlePosition returns m_pos, so a
			// handle-position record covers edits of x.
			if(Hold.holdGlobal.holding) {Hold.holdGlobal.Put(new Restore_HandlePosition(this,0));}
			this.Invalidate();
			m_pos.x=(v+this.document.vbm_x)*100;
			this.Invalidate();
			this.OnPostChangeFrame();
		}}
		[Category("Data")]
		[Translate("y","y [m]","Data")]
		[XmlIgnore()]
		[MergableProperty(true)]
		[Browsable(true)]
		public double y {get {return -m_pos.y/100-this.document.vbm_y;} set {
			double v=value;
			if(y==v) {return;}
			this.OnPreChangeFrame();
			if(Hold.holdGlobal.holding) {Hold.holdGlobal.Put(new Restore_HandlePosition(this,0));}
			this.Invalidate();
			// y is negated in storage: v=1 with vbm_y=0 stores -100, and the getter negates it
			// back to 1.
			m_pos.y=-(v+this.document.vbm_y)*100;
			this.Invalidate();
			this.OnPostChangeFrame();
		}}

		[Translate("text","text","Data")]
		[Category("Data")]
		[XmlIgnore()]
		[MergableProperty(true)]
		[Browsable(true)]
		public string text {get {return m_text;} set {
			if(m_text==value) {return;}
			this.OnPreChange();
			// The record captures the text before the assignment, so undoing returns to it.
			if(Hold.holdGlobal.holding) {Hold.holdGlobal.Put(new Restore_Text(this));}
			this.Invalidate();
			m_text=value;
			this.Invalidate();
			this.OnPostChange();
		}}

		/// <summary>
		/// Undo/redo record for the label text. It holds the prior value and swaps it with the
		/// current one on each Restore, so the same record serves alternately as undo and redo.
		/// </summary>
		public class Restore_Text : IRestore
		{
			private DrawPoint m_drawObject;
			private string m_text=string.Empty;
			public Restore_Text(DrawPoint drawObject)
			{
				m_drawObject=drawObject;
				m_text=m_drawObject.text;
			}
			public void Dispose()
			{
				m_drawObject=null;
			}

			public string description {get {return Language.languageGlobal.GetExpresion("settext","set text");}}

			public void Restore(bool bUndo)
			{
				// Restore goes through the text setter, which repaints and notifies. Hold cancels
				// any open group before replaying, so the setter adds no new record.
				string s=m_drawObject.text;
				m_drawObject.text=m_text;
				m_text=s;
			}
		}

		public override string GetToolTip(PointF pt,int handle,bool capture)
		{
			string s=null;
			try {
				// Uses the same conversion as the x and y getters, with two decimals: m_pos.x=250
				// and vbm_x=0.5 give "x: 2.00 m". Any exception while formatting falls back to the
				// base tooltip.
				s=string.Format("x: {0} m; y: {1} m",(m_pos.x/100-document.vbm_x).ToString("f2"),(-m_pos.y/100-document.vbm_y).ToString("f2"));
			} catch(System.Exception) {return base.GetToolTip(pt,handle,capture);}
			return s;
		}

		public override Cursor GetHandleCursor(int handle) {return Cursors.NoMove2D;}
		public override PointF GetHandlePosition(int handle) {return m_pos.toPointF();}
		public override void SetHandlePosition(int handle,PointF pt)
		{
			// Only handle 0 is accepted, and pt is in internal units, not metres. An unchanged
			// position returns before recording or repainting.
			if(handle!=0) {return;}
			if(m_pos.x==pt.X && m_pos.y==pt.Y) {return;}

			if(Hold.holdGlobal.holding) {Hold.holdGlobal.Put(new Restore_HandlePosition(this,handle));}

			this.OnPreChangeFrame();
			this.Invalidate();
			m_pos.x=pt.X;
			m_pos.y=pt.Y;
			this.Invalidate();
			this.OnPostChangeFrame();
		}

		public override void Draw(IRenderer renderer,DrawingStyle drawingStyle)
		{
			if(Cull(renderer)) {return;}

			// Normal passes first fill a background disc, so the outline is drawn over a cleared
			// area.
			if((drawingStyle & (DrawingStyle.ActiveObject|DrawingStyle.InactiveObject))!=0) {
				renderer.FillEllipse(Theme.themeGlobal.backgroundBrush,(float)(m_pos.x-c_pointSize*100*0.5f),(float)(m_pos.y-c_pointSize*100*0.5f),(float)(c_pointSize*100),(float)(c_pointSize*100));
			}

			// The outline is stroked in a normal pass only when the point is unselected, and in
			// the selection pass only when it is selected.
			if(((drawingStyle & (DrawingStyle.ActiveObject|DrawingStyle.InactiveObject))!=0 && !selected) ||
			   ((drawingStyle & DrawingStyle.Selection)!=0 && selected))
			{
				Pen p    =  selected ? Theme.themeGlobal.selectionPen :Theme.themeGlobal.foregroundPen;
				Brush br =  selected ? Theme.themeGlobal.selectionBrush: Theme.themeGlobal.fontBrush;
				renderer.DrawEllipse(p,(float)(m_pos.x-c_pointSize*100*0.5f),(float)(m_pos.y-c_pointSize*100*0.5f),(float)(c_pointSize*100),(float)(c_pointSize*100));
				renderer.DrawLine(p,(float)(m_pos.x-c_pointSize*100*0.7),(float)m_pos.y,(float)(m_pos.x-c_pointSize*100*0.3),(float)m_pos.y);
				renderer.DrawLine(p,(float)(m_pos.x+c_pointSize*100*0.7),(float)m_pos.y,(float)(m_pos.x+c_pointSize*100*0.3),(float)m_pos.y);
				renderer.DrawLine(p,(float)m_pos.x,(float)(m_pos.y-c_pointSize*100*0.7),(float)m_pos.x,(float)(m_pos.y-c_pointSize*100*0.3));
				renderer.DrawLine(p,(float)m_pos.x,(float)(m_pos.y+c_pointSize*100*0.7),(float)m_pos.x,(float)(m_pos.y+c_pointSize*100*0.3));
				if(m_text!=null && m_text.Length>0) {
					// The layout rectangle has zero size, so its top-left corner is the text
					// origin. It is raised by the text height so the label's bottom sits at the
					// offset.
					renderer.DrawString(m_text,Theme.themeGlobal.font,br,new RectangleF((float)(m_pos.x+m_tofs.x),(float)(m_pos.y+m_tofs.y)-GetTextSize(m_text,null).Height,0,0),null);
				}
			}
		}

		public override int Hit(PointF pt)
		{
			// Converts a 3-pixel tolerance into document units through the inverse view transform.
			// TransformVectors ignores translation, so only scaling applies.
			PointF[] pf=new PointF[]{new PointF(3,3)};
			this.document.documentControl.renderer.transformInvert.TransformVectors(pf);
			RectangleF rl=new RectangleF(pt.X-pf[0].X,pt.Y-pf[0].Y,pf[0].X*2,pf[0].Y*2);

			SizeF s=this.GetTextSize(m_text,null);
			// Returns handle 0 when the tolerance box touches the point's 30-unit square or the
			// label box, and -1 for a miss.
			if(new RectangleF((float)(m_pos.x-c_pointSize*100*0.5f),(float)(m_pos.y-c_pointSize*100*0.5f),(float)(c_pointSize*100),(float)(c_pointSize*100)).IntersectsWith(rl))
				{return 0;}
			if(!s.IsEmpty)
				{if(new RectangleF((float)(m_pos.x+m_tofs.x),(float)(m_pos.y+m_tofs.y)-s.Height,s.Width,s.Height).IntersectsWith(rl))
					{return 0;}
				}
			return -1;
		}

		/// <summary>
		/// XML stores metres without the vbm offset, unlike the x property, and writes m_pos
		/// directly with no undo record or repaint.
		/// </summary>
		[Browsable(false)]
		[XmlAttribute("x")]
		public double XMLx {get {return m_pos.x/100;} set {m_pos.x=value*100;}}

		[Browsable(false)]
		[XmlAttribute("y")]
		public double XMLy {get {return -m_pos.y/100;} set {m_pos.y=-value*100;}}

		[Browsable(false)]
		[XmlAttribute("text")]
		public string XMLtext {get {return m_text;} set {m_text=value;}}
	}
}
