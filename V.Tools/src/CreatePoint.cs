/*
 * Places and edits point objects, and also moves the view. A left press on empty space creates a
 * DrawPoint at the cursor, selects it and switches to handle dragging. A press on an existing
 * point selects it and drags the handle that was hit; any other press, and every right press,
 * leaves the mode at zero, so dragging pans the view. The wheel zooms about the cursor, and the
 * PostChangeTool handler keeps the button and menu item checked only while this is the active
 * tool.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

using V.Core;
using UndoRedo = V.Core.UndoRedo;
using V.Forms;
using V.Lang;

namespace V.Tools {
	public class CreatePoint : Tool {
		/// <summary>
		/// Zero means a captured drag pans the view; PositionResizeSW means it moves handle
		/// m_handle of the first selected object.
		/// </summary>
		protected Selection		m_selectionMode;
		protected Cursor		m_cursor;
		protected Cursor		m_cursorCreate;
		protected Cursor		m_cursorPan;
		/// <summary>
		/// Hit only considers DrawPoint objects, so other drawing objects are ignored by this tool.
		/// </summary>
		protected Type[]		m_filter;

        /// <summary>
        /// Index 0 is the previous mouse position in screen pixels and index 1 the current one
        /// during a pan; both are converted to document coordinates in place, and index 0 is reset
        /// to pixels after every move.
        /// </summary>
        protected PointF[]		m_pointFirstLast;
		/// <summary>
		/// Document-space distance from the click to the grabbed handle, added back while dragging
		/// so the handle keeps its distance to the cursor instead of jumping onto it.
		/// </summary>
		protected PointF		m_offset;
		protected int			m_handle;

		public CreatePoint(DocumentControl documentControl) : base(documentControl) {
			m_selectionMode = 0;
			m_cursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
			m_cursorCreate = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
			m_cursorPan = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
			m_filter = new Type[] { typeof(DrawPoint) };

			m_pointFirstLast = new PointF[2];
			m_offset = PointF.Empty;
			m_handle = -1;

			documentControl.PostChangeTool += new EventHandler(_control_PostChangeTool);
		}

		/// <summary>
		/// A failure here is only logged, so base.Dispose still runs.
		/// </summary>
		public override void Dispose() {
			try {
				documentControl.PostChangeTool -= new EventHandler(_control_PostChangeTool);

				m_cursor.Dispose();
				m_cursorCreate.Dispose();
				m_cursorPan.Dispose();
			}
			catch (Exception e) {
				Console.Error.WriteLine(e);
			}

			base.Dispose ();
		}

		[
		System.ComponentModel.Browsable(false)
		]
		public override bool hasControl {
			get { return true; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override bool hasMenuItem {
			get { return true; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override bool hasIcon {
			get { return true; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string name {
			get { return Language.languageGlobal.GetMenuItem("createpoint", "Create Point"); }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override Control control {
			get {
				V.Forms.Button button = (V.Forms.Button)base.control;
				button.Checked = documentControl.tool == this;
				return button;
			}
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override System.Windows.Forms.MenuItem menuItem {
			get {
				V.Forms.MenuItem menuItem = (V.Forms.MenuItem)base.menuItem;
				menuItem.RadioCheck = true;
				menuItem.Checked = documentControl.tool == this;
				return menuItem;
			}
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string[] menuItemPath {
			get { return new string[] { Language.languageGlobal.GetMenuItem("tools", "Tools") }; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override Bitmap icon {
			get { return (Bitmap)Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.CreatePoint.png")); }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string description {
			get { return Language.languageGlobal.GetToolTip("createpoint", "Create Point"); }
		}

		public override void OnMouseDown(object sender, ToolEventArgs e) {
			m_selectionMode = 0;
			m_offset = PointF.Empty;

			PointF[] points = new PointF[ ] { new PointF(e.X, e.Y) };
			// Mouse coordinates arrive in screen pixels; the inverse render transform maps them to
			// the document coordinates used by Hit and by the new point.
			documentControl.renderer.transformInvert.TransformPoints(points);

			m_handle = -1;
			DrawObject selectionHandle = document.Hit(points[0], true, true, out m_handle, m_filter);
			// This second call overwrites m_handle, so the handle index used below comes from it,
			// not from the first hit.
			DrawObject selection = document.Hit(points[0], true, false, out m_handle, m_filter);

			// Right press: select the hit point, open its track-bar menu at the screen position,
			// and record the pan start; the mode stays zero.
			if ((e.inner.Button & MouseButtons.Right) != 0) {
				documentControl.Cursor = m_cursorPan;

				if (selection == null) selection = selectionHandle;
				if (selection != null) {
					if (!selection.selected) {
						UndoRedo.Hold.holdGlobal.Begin();
						document.Select(selection, Selection.Position);
						UndoRedo.Hold.holdGlobal.Accept();
					}

					if (selection.HasTrackBarMenu()) {
						selection.TrackBarMenu(points[0], documentControl.PointToScreen(new Point((int)e.X, (int)e.Y)));
					}
				}

				m_pointFirstLast[0].X = e.X;
				m_pointFirstLast[0].Y = e.Y;

				return;
			}

			// Nothing hit: the new point is created and selected in one accepted hold, then
			// dragging moves its handle 0 with the cursor until release.
			if (selection == null && selectionHandle == null) {
				UndoRedo.Hold.holdGlobal.Begin();
				document.Select(new DrawPoint(document, points[0].X, points[0].Y), Selection.Position);
				UndoRedo.Hold.holdGlobal.Accept();
                m_selectionMode = Selection.PositionResizeSW;
				m_handle = 0;
			}
			else {
				// When a point was hit, this hold stays open: OnMouseMove accepts it once it has
				// recorded changes, and OnMouseUp cancels what is left.
				UndoRedo.Hold.holdGlobal.Begin();

				if (selection == null) {
					document.Select(selectionHandle, Selection.Position);
					UndoRedo.Hold.holdGlobal.Accept();
					documentControl.Cursor = m_cursorPan;
				}
				else {
					// With several objects selected, the selection is first reduced to the hit one
					// and committed, and a fresh hold is opened for the drag.
					if (document.selectionLength > 1) {
						document.Select(selection, Selection.Position);
						UndoRedo.Hold.holdGlobal.Accept();
						UndoRedo.Hold.holdGlobal.Begin();
					}

					if (document.selectionLength == 1 && m_handle > -1) {
						// Example: handle at (10, 20), click at (12, 23) gives offset (-2, -3);
						// moving the cursor to (50, 50) puts the handle at (48, 47).
						m_offset = selection.GetHandlePosition(m_handle);
						m_offset.X -= points[0].X;
						m_offset.Y -= points[0].Y;

                        m_selectionMode = Selection.PositionResizeSW;
					}
				}
			}

			m_pointFirstLast[0].X = e.X;
			m_pointFirstLast[0].Y = e.Y;

			document.OnPostChangeSelection();
		}

		public override void OnMouseUp(object sender, ToolEventArgs e) {
			UndoRedo.Hold.holdGlobal.Cancel();
			document.OnPostChangeSelection();
		}

		public override void OnMouseMove(object sender, ToolEventArgs e) {
			PointF[] points = new PointF[ ] { new PointF(e.X, e.Y) };
			documentControl.renderer.transformInvert.TransformPoints(points);

			// Without capture the mouse is only hovering, so just the cursor changes: the object's
			// handle cursor over a hit point, the select cursor over a handle-only hit, otherwise
			// the create cursor.
			if (!documentControl.capture) {
				int selectionHandle = -1;
				DrawObject selectionHandleObject = document.Hit(points[0], true, true, out selectionHandle, m_filter);
				DrawObject selection = document.Hit(points[0], true, false, out selectionHandle, m_filter);
				documentControl.Cursor = selection != null ? selection.GetHandleCursor(selectionHandle) : selectionHandleObject != null ? m_cursor : m_cursorCreate;

				return;
			}

			if ((m_selectionMode & Selection.PositionResizeSW) != 0) {
				// Only the first selected object is moved; the break stops after it.
				foreach (DrawObject o in document.selection) {
					if (!m_offset.IsEmpty && !o.IsHandleAbsolute(m_handle)) {
						points[0].X += m_offset.X;
						points[0].Y += m_offset.Y;
					}
					o.SetHandlePosition(m_handle, points[0]);
					break;
				}

				if (UndoRedo.Hold.holdGlobal.actualRestoreListSize > 0) UndoRedo.Hold.holdGlobal.Accept();

				documentControl.Update();
			}
			else {
				m_pointFirstLast[1].X = e.X;
				m_pointFirstLast[1].Y = e.Y;
				// The difference of the two converted points is the step in document units, which
				// Translate prepends to the transform. Example: at scale 2, a 10-pixel drag is 5
				// units and shows as 10 pixels again.
				documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);

				Matrix transform = documentControl.renderer.transform;
				transform.Translate(m_pointFirstLast[1].X - m_pointFirstLast[0].X, m_pointFirstLast[1].Y - m_pointFirstLast[0].Y);
				documentControl.renderer.transform = transform;
				documentControl.Invalidate();
			}

			m_pointFirstLast[0].X = e.X;
			m_pointFirstLast[0].Y = e.Y;
		}

		public override void OnMouseWheel(object sender, ToolEventArgs e) {
			PointF[] points = new PointF[ ] { new PointF(e.X, e.Y) };

			// Each wheel notch scales by 10%; a delta of zero counts as zooming out.
			float scale = e.inner.Delta > 0 ? 1.1f : 0.9f;

			documentControl.renderer.transformInvert.TransformPoints(points);
			
			// Translating to the cursor point, scaling and translating back keeps the document
			// point under the cursor at the same screen position.
			Matrix transform = documentControl.renderer.transform;
			transform.Translate(points[0].X, points[0].Y);
            transform.Scale(scale, scale);
			transform.Translate(-points[0].X, -points[0].Y);
			documentControl.renderer.transform = transform;
			documentControl.Invalidate();
		}

		protected override void _button_Click(object sender, EventArgs e) {
			documentControl.tool = this;
		}

		private void _control_PostChangeTool(object sender, EventArgs e) {
			try {
				foreach (V.Forms.Button b in m_buttons) b.Checked = documentControl.tool == this;
				foreach (V.Forms.MenuItem m in m_menuItems) m.Checked = documentControl.tool == this;
			}
			catch (Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
	}
}
