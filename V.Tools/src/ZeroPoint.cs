/*
 * Lets the user pick the document's zero point by dragging. Pressing the mouse forces the grid on,
 * remembers the earlier grid setting and opens a Graphics on the control. Each move while captured
 * draws a crosshair through the cursor. Releasing converts the cursor to document coordinates,
 * stores them in document.vbm inside an undo hold, frees the Graphics and restores the grid
 * setting. The wheel zooms about the cursor and redraws the crosshair.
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
	public class ZeroPoint : Tool {
		private Cursor m_cursor;

		/// <summary>
		/// Drawing surface for the crosshair: created on mouse down, disposed on release or Reset,
		/// and null when no drag is running.
		/// </summary>
		private Graphics m_gcControl;
		/// <summary>
		/// Grid setting from before the drag, restored on release.
		/// </summary>
		private bool m_drawGrid;

		public ZeroPoint(DocumentControl documentControl) : base(documentControl) {
			m_cursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ZeroPoint.cur"));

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
			get { return Language.languageGlobal.GetMenuItem("zeropoint", "Set Zero Point"); }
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
			get { return new string[] { Language.languageGlobal.GetMenuItem("edit", "Edit") }; }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override Bitmap icon {
			get { return (Bitmap)Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ZeroPoint.png")); }
		}
		[
		System.ComponentModel.Browsable(false)
		]
		public override string description {
			get { return Language.languageGlobal.GetToolTip("zeropoint", "Set Zero Point"); }
		}

		public override void OnMouseDown(object sender, ToolEventArgs e) {
			m_drawGrid = document.drawGrid;
			document.drawGrid = true;
			// Repaints with the forced grid before the first crosshair, which the OnMouseMove call
			// below draws at once.
			documentControl.Update();
			document.OnChangeGridSize();

			if (m_gcControl == null) { m_gcControl = documentControl.CreateGraphics(); }
			OnMouseMove(sender, e);
		}

		public override void OnMouseUp(object sender, ToolEventArgs e) {
			PointF[] points = new PointF[ ] { new PointF(e.X, e.Y) };
			documentControl.renderer.transformInvert.TransformPoints(points);

			UndoRedo.Hold.holdGlobal.Begin();
			// Document units are divided by 100 and Y is negated; for example, a release at
			// document point (250, -400) gives vbm (2.5, 4.0).
			document.vbm = new vector2(points[0].X / 100.0, -points[0].Y / 100.0);
			UndoRedo.Hold.holdGlobal.Accept();

			if (m_gcControl != null) {
				m_gcControl.Dispose();
				m_gcControl = null;
			}

			// Invalidate and Update repaint the view without the crosshair before the grid returns
			// to its saved value.
			documentControl.Invalidate();
			documentControl.Update();
			document.drawGrid = m_drawGrid;
			document.OnChangeGridSize();

			document.OnPostChangeSelection();
		}

		public override void OnMouseMove(object sender, ToolEventArgs e) {
			documentControl.Cursor = m_cursor;

			if (documentControl.capture && m_gcControl != null) {
				// renderer.End gets the control's Graphics before the lines are drawn, so the
				// crosshair, one line across the full width and one across the full height, sits
				// over its output.
				documentControl.renderer.End(new PaintEventArgs(m_gcControl, documentControl.ClientRectangle));
				m_gcControl.DrawLine(Theme.themeGlobal.foregroundPen, e.X, 0, e.X, documentControl.Height);
				m_gcControl.DrawLine(Theme.themeGlobal.foregroundPen, 0, e.Y, documentControl.Width, e.Y);
			}
		}

		/// <summary>
		/// Zooms about the cursor like the other tools, but Update runs at once so the crosshair
		/// redrawn by OnMouseMove lands on the new view; outside a captured drag OnMouseMove only
		/// sets the cursor.
		/// </summary>
		public override void OnMouseWheel(object sender, ToolEventArgs e) {
			PointF[] points = new PointF[ ] { new PointF(e.X, e.Y) };

			float scale = e.inner.Delta > 0 ? 1.1f : 0.9f;

			documentControl.renderer.transformInvert.TransformPoints(points);
			
			Matrix transform = documentControl.renderer.transform;
			transform.Translate(points[0].X, points[0].Y);
			transform.Scale(scale, scale);
			transform.Translate(-points[0].X, -points[0].Y);
			documentControl.renderer.transform = transform;
			documentControl.Invalidate();
			documentControl.Update();

			OnMouseMove(sender, e);
		}

		/// <summary>
		/// Frees a Graphics left by an unfinished drag; failures are only logged.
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
