/*
 * Implements the pointer tool for picking, moving and reshaping drawing objects and for panning
 * and zooming the view. OnMouseDown hit-tests the press point and picks a mode: moving the
 * selection, dragging one handle, rubber-band selection, or, with mode zero, panning. OnMouseMove
 * acts on that mode while the control has capture, and OnMouseUp finishes the rectangle selection
 * and closes the undo hold. All three share m_pointFirstLast, which holds screen pixels between
 * events and is converted to document coordinates in place with the renderer's inverse transform.
 * Selection changes are wrapped in Begin/Accept pairs on the global undo hold.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.ComponentModel;
using V.Core;
using UndoRedo = V.Core.UndoRedo;
using V.Forms;

namespace V.Tools {
	// SelectDrawing
	
	public class SelectDrawing:Tool {
		// properties

		[Browsable(false)]
		public override bool hasControl { get { return true; } }
		[Browsable(false)]
		public override bool hasMenuItem { get { return true; } }
		[Browsable(false)]
		public override bool hasIcon { get { return true; } }
		[Browsable(false)]
		public override string name { get { return Lang.Language.languageGlobal.GetMenuItem("selectdrawing", "Select And Move (Drawing)"); } }
		[Browsable(false)]
		public override Control control { get { Forms.Button b=(Forms.Button)base.control; b.Checked=documentControl.tool==this; return b; } }
		[Browsable(false)]
		public override System.Windows.Forms.MenuItem menuItem { get { Forms.MenuItem i=(Forms.MenuItem)base.menuItem; i.RadioCheck=true; i.Checked=documentControl.tool==this; return i; } }
		[Browsable(false)]
		public override string[] menuItemPath { get { return new string[] {Lang.Language.languageGlobal.GetMenuItem("edit", "Edit")}; } }
		[Browsable(false)]
		public override Bitmap icon { get { return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.SelectDrawing.png")); } }
		[Browsable(false)]
		public override string description { get { return Lang.Language.languageGlobal.GetToolTip("selectdrawing", "Select And Move (Drawing)"); } }

		// fields

		protected Selection m_selectionMode;
		/// <summary>
		/// This Graphics on the control is used only while drawing the selection rectangle. It is
		/// created at mouse down and disposed at mouse up or in Reset.
		/// </summary>
		protected Graphics m_gcControl;
		protected Cursor m_cursor=new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
		protected Cursor m_cursorPan=new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
		/// <summary>
		/// Only these object types are considered by the hit tests and by window selection.
		/// </summary>
		protected Type[] m_filter=new Type[] {typeof(DrawPoint), typeof(DrawMeasureLine), typeof(DrawAxes), typeof(DrawPoly), typeof(DrawSymbol)};
		/// <summary>
		/// Slot 0 is the press or last drag point and slot 1 the current one. Both are written in
		/// screen pixels and transformed together, so slot 0 must be set back to screen pixels
		/// after each use.
		/// </summary>
		protected PointF[] m_pointFirstLast=new PointF[2];
		/// <summary>
		/// This is the gap from the grab point to the handle, in document units, kept while
		/// dragging a handle.
		/// </summary>
		protected PointF m_offset=PointF.Empty;
		/// <summary>
		/// Holds the handle index from the last hit test, or -1 before any test.
		/// </summary>
		protected int m_handle=-1;

		// creation

		public SelectDrawing(DocumentControl documentControl):base(documentControl) {
			// This keeps the checkmarks in step whenever the current tool changes, and Dispose
			// removes it.
			documentControl.PostChangeTool+=new EventHandler(_control_PostChangeTool);
		}

		// IDisposable

		public override void Dispose() {
			try {
				base.documentControl.PostChangeTool-=new EventHandler(_control_PostChangeTool);
				m_cursor.Dispose();
				m_cursorPan.Dispose();
			} catch(Exception e) {Console.Error.WriteLine(e);}
			base.Dispose();
		}

		// Tool's virtuals
        
		public override void OnMouseDown(Object sender, ToolEventArgs e) {
			m_pointFirstLast[0].X=m_pointFirstLast[1].X=e.X;
			m_pointFirstLast[0].Y=m_pointFirstLast[1].Y=e.Y;
			m_selectionMode=0;
			m_offset=PointF.Empty;	// reset
			// Both slots now hold the press point in document coordinates.
			documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);

			// hit tests
			DrawObject pick=document.Hit(m_pointFirstLast[0], true, true, out m_handle, m_filter);
			// This second call overwrites m_handle, so the handle index always belongs to the pack
			// result.
			DrawObject pack=document.Hit(m_pointFirstLast[0], true, false, out m_handle, m_filter);

			// The right button selects the hit object alone if it is not already selected and
			// offers its track bar menu. m_selectionMode stays zero, so a right drag pans.
			if((e.inner.Button&MouseButtons.Right)!=0) {
				documentControl.Cursor=m_cursorPan;
				// pack is dominant
				if(pack==null) pack=pick;
				if(pack!=null) {
					// select if not selected
					if(!pack.selected) {
						UndoRedo.Hold.holdGlobal.Begin();
						document.Select(pack, Selection.Add|Selection.Exclusive);
						UndoRedo.Hold.holdGlobal.Accept();
					}
					// show menu
					if(pack.HasTrackBarMenu()) pack.TrackBarMenu(m_pointFirstLast[0], documentControl.PointToScreen(new Point(e.X, e.Y)));
				}
			} else if(pack!=null || pick!=null) {
				// The hold opened here stays open for a move: OnMouseMove accepts it after
				// changes, and OnMouseUp cancels whatever is left.
				UndoRedo.Hold.holdGlobal.Begin();
				m_selectionMode=Selection.MovePoint;
				// Modifier state comes from the Teacher event when the event is of that type, and
				// from the live keyboard otherwise.
				bool bCtrl=e.inner is Teacher.MouseEventArgs ? (e.inner as Teacher.MouseEventArgs).ctrl : (Control.ModifierKeys&Keys.Control)==Keys.Control;
				bool bAlt=e.inner is Teacher.MouseEventArgs ? (e.inner as Teacher.MouseEventArgs).alt : (Control.ModifierKeys&Keys.Alt)==Keys.Alt;

				// With no modifier the flags are Exclusive|Add, with Ctrl they are Add, and with
				// Alt they are none. The mode goes back to zero, so dragging after a modifier
				// click, or after a hit found only by the pick test, pans the view.
				if(pack==null || bCtrl || bAlt) {
					document.Select(pick, (!bCtrl && !bAlt ? Selection.Exclusive : 0)|(!bAlt ? Selection.Add : 0));
					UndoRedo.Hold.holdGlobal.Accept();
					m_selectionMode=0;
					documentControl.Cursor=m_cursorPan;
				} else if(document.selectionLength==1 && m_handle>-1) {
					m_offset=pack.GetHandlePosition(m_handle);
					m_offset.X-=m_pointFirstLast[0].X;
					m_offset.Y-=m_pointFirstLast[0].Y;
					m_selectionMode=Selection.MoveHandle;
				}
			} else {
				// A press on empty space starts rubber-band selection, drawn straight onto the
				// control.
				m_selectionMode=Selection.SelectionRectangle;
				m_gcControl=documentControl.CreateGraphics();
			}			
			// Slot 0 goes back to screen pixels for the move and up handlers.
			m_pointFirstLast[0].X=e.X;
			m_pointFirstLast[0].Y=e.Y;
			document.OnPostChangeSelection();
		}
		public override void OnMouseUp(Object sender, ToolEventArgs e) {
			try {

				// destroy caret
				if(m_gcControl!=null) {
					documentControl.renderer.End(new PaintEventArgs(m_gcControl, documentControl.ClientRectangle));
					m_gcControl.Dispose();
					m_gcControl=null;
				}

				// selection rectangle
				if((m_selectionMode&Selection.SelectionRectangle)!=0) {
					// Slot 0 still holds the press point in screen pixels, so both ends are
					// transformed together. Example with an identity transform: a press at (50,80)
					// and a release at (20,100) give x 20, y 80, width 30, height 20.
					m_pointFirstLast[1].X=e.X;
					m_pointFirstLast[1].Y=e.Y;
					documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);
					UndoRedo.Hold.holdGlobal.Begin();
					bool bCtrl=e.inner is Teacher.MouseEventArgs ? (e.inner as Teacher.MouseEventArgs).ctrl : (Control.ModifierKeys&Keys.Control)==Keys.Control;
					bool bAlt=e.inner is Teacher.MouseEventArgs ? (e.inner as Teacher.MouseEventArgs).alt : (Control.ModifierKeys&Keys.Alt)==Keys.Alt;
					document.SelectWindow(new RectangleF(Math.Min(m_pointFirstLast[0].X, m_pointFirstLast[1].X), 
						Math.Min(m_pointFirstLast[0].Y, m_pointFirstLast[1].Y), 
						Math.Abs(m_pointFirstLast[1].X-m_pointFirstLast[0].X), 
						Math.Abs(m_pointFirstLast[1].Y-m_pointFirstLast[0].Y)), 
						(!bCtrl && !bAlt ? Selection.Exclusive : 0)|(!bAlt ? Selection.Add : 0), m_filter);
					UndoRedo.Hold.holdGlobal.Accept();
				}
			} finally {
				// Cancel runs on every release, after any Accept, so a hold opened at mouse down
				// is not left open.
				UndoRedo.Hold.holdGlobal.Cancel();
				document.OnPostChangeSelection();
			}
		}
		public override void OnMouseMove(Object sender, ToolEventArgs e) {
			// hit test
			if(!documentControl.capture) {
				m_pointFirstLast[0].X=m_pointFirstLast[1].X=e.X;
				m_pointFirstLast[0].Y=m_pointFirstLast[1].Y=e.Y;
				documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);
				int iHit=-1;
				DrawObject pick=document.Hit(m_pointFirstLast[0], true, false, out iHit, m_filter);
				documentControl.Cursor=(pick!=null ? pick.GetHandleCursor(document.selectionLength==1 ? iHit : 0) : m_cursor);
                return;
			}

			m_pointFirstLast[1].X=e.X;
			m_pointFirstLast[1].Y=e.Y;
			// Deltas are taken in document units, so the view's translation cancels out. Example:
			// the last x was 100 and the current x is 110; at a scale of 2 this gives dx 5. Each
			// selected object moves through handle 0, and slot 0 is then reset so the next delta
			// is incremental.
			if((m_selectionMode&Selection.MovePoint)!=0) {
				documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);
				float dx=m_pointFirstLast[1].X-m_pointFirstLast[0].X;
				float dy=m_pointFirstLast[1].Y-m_pointFirstLast[0].Y;

				// move selection
				foreach(DrawObject pack in document.selection) {
					PointF pointF=pack.GetHandlePosition(0);
					pack.SetHandlePosition(0, new PointF(pointF.X+dx, pointF.Y+dy));
				}
				// The hold is accepted only once it has recorded something.
				if(UndoRedo.Hold.holdGlobal.actualRestoreListSize>0) UndoRedo.Hold.holdGlobal.Accept();
				m_pointFirstLast[0].X=e.X;
				m_pointFirstLast[0].Y=e.Y;
				documentControl.Update();

			// drag point - mouse down on a point
			} else if((m_selectionMode&Selection.MoveHandle)!=0) {
				documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);
				// The offset is skipped for handles the object reports as absolute, and when it is
				// exactly empty, which equals a zero gap.
				foreach(DrawObject pack in document.selection) 
					pack.SetHandlePosition(m_handle, 
						!m_offset.IsEmpty && !pack.IsHandleAbsolute(m_handle) ? new PointF(m_pointFirstLast[1].X+m_offset.X, m_pointFirstLast[1].Y+m_offset.Y) : m_pointFirstLast[1]);
				if(UndoRedo.Hold.holdGlobal.actualRestoreListSize>0) UndoRedo.Hold.holdGlobal.Accept();
				documentControl.Update();
				
			// selection rectangle
			} else if((m_selectionMode&Selection.SelectionRectangle)!=0 && m_gcControl!=null) {
				// draw caret
				documentControl.renderer.End(new PaintEventArgs(m_gcControl, documentControl.ClientRectangle));
				// The rectangle is drawn in screen pixels from the press point to the cursor,
				// after renderer.End on the same Graphics.
				m_gcControl.DrawRectangle(Theme.themeGlobal.selectionPen, Math.Min(m_pointFirstLast[0].X, e.X), Math.Min(m_pointFirstLast[0].Y, e.Y),
					Math.Abs(e.X-m_pointFirstLast[0].X), Math.Abs(e.Y-m_pointFirstLast[0].Y));
			} else {
				// Mode zero with capture pans. Matrix.Translate prepends by default, so the
				// document-unit delta moves the view with the cursor; the matrix is then assigned
				// back and the control repainted.
				documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);
				Matrix mmm=documentControl.renderer.transform;
				mmm.Translate(m_pointFirstLast[1].X-m_pointFirstLast[0].X, m_pointFirstLast[1].Y-m_pointFirstLast[0].Y);
				documentControl.renderer.transform=mmm;
				documentControl.Invalidate();
				m_pointFirstLast[0].X=e.X;
				m_pointFirstLast[0].Y=e.Y;
			} 
		}
		public override void OnMouseWheel(Object sender, ToolEventArgs e) {
			// block zoom while dragging a selection rectangle
			if((m_selectionMode&Selection.SelectionRectangle)!=0 && documentControl.capture) return;
            PointF[] points=new PointF[] {new PointF(e.X, e.Y)};
			// Each notch up scales by 1.1 and each notch down by 0.9, with a zero delta counted as
			// down. The two do not cancel exactly, since 1.1 × 0.9 = 0.99.
			float factor=e.inner.Delta>0 ? 1.1f : 0.9f;
			
			// zoom
			documentControl.renderer.transformInvert.TransformPoints(points);
			Matrix m=documentControl.renderer.transform;
			// Translating to the cursor, scaling, then translating back, all prepended, keeps the
			// document point under the cursor fixed on screen.
			m.Translate(points[0].X, points[0].Y);
			m.Scale(factor, factor);
			m.Translate(-points[0].X, -points[0].Y);
			documentControl.renderer.transform=m;
			documentControl.Invalidate();
		}
		public override void Reset() {
			try {
				// Drops the Graphics of an unfinished rubber-band drag without drawing anything.
				if(m_gcControl!=null) {
					m_gcControl.Dispose();
					m_gcControl=null;
				}
			} catch(Exception e) {Console.Error.WriteLine(e);}
		}

		// Control's virtuals
		
		protected override void _button_Click(object sender, EventArgs e) {
			// select tool
			documentControl.tool=this;
		}

		// events

		private void _control_PostChangeTool(object sender, EventArgs e) {
			try {
				// update checkmarks
				foreach(Forms.Button button in m_buttons) button.Checked=documentControl.tool==this;
				foreach(Forms.MenuItem menuItem in m_menuItems) menuItem.Checked=documentControl.tool==this;
			} catch(Exception g) {Console.Error.WriteLine(g);}
		}
	}
}
