/*
 * Zooms the view to a rectangle dragged with the mouse. Mouse down records the starting pixel and
 * opens a Graphics on the control. Moves while captured draw a rubber-band rectangle. Release
 * frees the Graphics and rebuilds the render transform so the dragged area fills the control. The
 * wheel zooms about the cursor, except during a drag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

using V.Core;
using V.Forms;
using V.Lang;

namespace V.Tools {
	public class ZoomWindow : Tool {
		private Cursor m_cursor;

		private Graphics m_gcControl;
		/// <summary>
		/// Drag start in screen pixels, compared with each later mouse position.
		/// </summary>
		private Point m_pointFirst;

		public ZoomWindow(DocumentControl documentControl) : base(documentControl) {
			m_cursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ZoomWindow.cur"));
			m_pointFirst = new Point(0, 0);

			documentControl.PostChangeTool += new EventHandler(_control_PostChangeTool);
		}

		public override void Dispose() {
			try {
				documentControl.PostChangeTool -= new EventHandler(_control_PostChangeTool);

				m_cursor.Dispose();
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
			get { return Language.languageGlobal.GetMenuItem("zoomw", "Zoom Window"); }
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
			get { return (Bitmap)Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ZoomWindow.png")); }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string description {
			get { return Language.languageGlobal.GetToolTip("zoomw", "Zoom Window"); }
		}

		public override void OnMouseDown(object sender, ToolEventArgs e) {
			m_pointFirst.X = (int)e.X;
			m_pointFirst.Y = (int)e.Y;

			m_gcControl = documentControl.CreateGraphics();
		}

		public override void OnMouseUp(object sender, ToolEventArgs e) {
			if (m_gcControl != null) {
				m_gcControl.Dispose();
				m_gcControl = null;
			}

			// Corners are put into top-left and bottom-right order, so a drag in any direction
			// works, then mapped to document coordinates.
			PointF[] points = new PointF[ ] { new PointF(Math.Min(m_pointFirst.X, e.X), Math.Min(m_pointFirst.Y, e.Y)), new PointF(Math.Max(m_pointFirst.X, e.X), Math.Max(m_pointFirst.Y, e.Y)) };
			documentControl.renderer.transformInvert.TransformPoints(points);

			Size size = documentControl.ClientSize;
			// The smaller of the two fits is taken so the whole rectangle stays visible, and spans
			// under 1 are clamped to 1, which keeps a plain click from dividing by zero. Example:
			// a client area of 800×600 and a rectangle from (100, 50) to (300, 250) give
			// min(800/200, 600/200) = 3.
			float scale = Math.Min((float)size.Width / Math.Max(points[1].X - points[0].X, 1.0f), (float)documentControl.ClientSize.Height / Math.Max(points[1].Y - points[0].Y, 1.0f));
			
			Matrix transform = documentControl.renderer.transform;
			// The transform is rebuilt from identity. Translate is prepended, so a point p maps to
			// (p − topLeft) × scale: with the numbers above, (100, 50) lands at (0, 0) and (300,
			// 250) at (600, 600), filling the height.
			transform.Reset();
			transform.Scale(scale, scale);
			transform.Translate(-points[0].X, -points[0].Y);
			documentControl.renderer.transform = transform;
			documentControl.Invalidate();
		}
		
		public override void OnMouseMove(object sender, ToolEventArgs e) {
			documentControl.Cursor = m_cursor;

			if (documentControl.capture && m_gcControl != null) {
				// renderer.End gets the control's Graphics before the rectangle is drawn on top.
				// Min and Abs keep the width and height non-negative whatever the drag direction.
				documentControl.renderer.End(new PaintEventArgs(m_gcControl, documentControl.ClientRectangle));
				m_gcControl.DrawRectangle(Theme.themeGlobal.selectionPen, Math.Min(m_pointFirst.X, e.X), Math.Min(m_pointFirst.Y, e.Y), Math.Abs(m_pointFirst.X - e.X), Math.Abs(m_pointFirst.Y - e.Y));
			}
		}

		public override void OnMouseWheel(object sender, ToolEventArgs e) {
			// No wheel zoom while a drag is captured.
			if (documentControl.capture) return;

			PointF[] points = new PointF[ ] { new PointF(e.X, e.Y) };

			float scale = e.inner.Delta > 0 ? 1.1f : 0.9f;

			documentControl.renderer.transformInvert.TransformPoints(points);
			
			Matrix transform = documentControl.renderer.transform;
			// Translating, scaling and translating back keeps the document point under the cursor
			// fixed; each notch is a 10% step.
			transform.Translate(points[0].X, points[0].Y);
			transform.Scale(scale, scale);
			transform.Translate(-points[0].X, -points[0].Y);
			documentControl.renderer.transform = transform;
			documentControl.Invalidate();
		}

		/// <summary>
		/// Frees a Graphics left by an interrupted drag; failures are only logged.
		/// </summary>
		public override void Reset() {
			try {
				if (m_gcControl != null) {
					m_gcControl.Dispose();
					m_gcControl = null;
				}
			}
			catch (Exception e) {
				Console.Error.WriteLine(e);
			}
		}

		protected override void _button_Click(object sender, EventArgs e) {
			documentControl.tool = this;
		}

		/// <summary>
		/// Keeps every button and menu item of this tool checked only while it is the active tool.
		/// </summary>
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
