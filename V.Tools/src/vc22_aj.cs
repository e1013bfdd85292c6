using V.Core;
using V.Lang;
using V.Forms;

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using vc22_w = V.Core.vc22_w;

namespace V.Tools
{
	/// <summary>
	/// A tool which allows the user to draw out a rectangle and zooms to the area delineated
	/// </summary>
	public class vc22_aj : vc22_f
	{
		private System.Windows.Forms.Cursor zoomCursor = new System.Windows.Forms.Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ZoomWindow.cur"));
		 private System.Drawing.Point startPoint = Point.Empty;
		 private System.Drawing.Point endPoint = Point.Empty;
		 private bool dragging = false;

		/// <summary>
		/// Create a new ZoomWindow tool
		/// </summary>
		public vc22_aj() : base()
		{
			V.Core.vc22_w.af(new EventHandler(this.OnToolChanged));
			V.Core.vc22_w.j(new EventHandler(this.OnRedraw));
			V.Core.vc22_w.h(new EventHandler(this.OnRedraw));
		}

		/// <summary>
		/// Cleanup required for a ZoomWindow tool
		/// </summary>
		public override void b8()
		{
			try
			{
				// Unsubscribe with the same handlers added in the constructor so no event calls
				// into a disposed tool.
				V.Core.vc22_w.ae(new EventHandler(this.OnToolChanged));
				V.Core.vc22_w.i(new EventHandler(this.OnRedraw));
				V.Core.vc22_w.g(new EventHandler(this.OnRedraw));
				zoomCursor.Dispose();
			}
			catch(Exception ex)
			{
				System.Console.Error.WriteLine(ex);
			}
			// Runs even if cleanup above fails, so the base cleanup is never skipped.
			base.b8();
		}

		/// <summary>
		/// The name of the control
		/// </summary>
		public override string d
		{
			get
			{
				return "ZoomWindow";
			}
		}

		/// <summary>
		/// Show an icon in the Tools bar
		/// </summary>
		public override bool h
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Show an entry in the Tools menu
		/// </summary>
		public override bool a
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Allow the tool to be enabled even when nothing is open
		/// </summary>
		public override bool e
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Display text for the menu entries
		/// </summary>
		public override string b
		{
			get
			{
				return vc22_b.a().f("zoomw", "Zoom Window");
			}
		}

		/// <summary>
		/// Create an entry for the Tools bar
		/// </summary>
		public override Control j
		{
			get
			{
				V.Forms.vc22_a button = (V.Forms.vc22_a)base.j;
				button.b(vc22_w.h() == this);
				return button;
			}
		}

		/// <summary>
		/// Create a menu item for the Tools menu
		/// </summary>
		public override MenuItem i
		{
			get
			{
				V.Forms.vc22_o menuItem = (V.Forms.vc22_o)base.i;
				menuItem.RadioCheck = true;
				menuItem.Checked = (vc22_w.h() == this);
				return menuItem;
			}
		}

		/// <summary>
		/// Locations of the entry in the Tools menu
		/// </summary>
		public override string[] c
		{
			get
			{
				return new string[]{vc22_b.a().f("tools", "Tools")};
			}
		}

		/// <summary>
		/// Get the picture for the Tools bar and menu item
		/// </summary>
		public override System.Drawing.Bitmap f
		{
			get
			{
				return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.ZoomWindow.png"));
			}
		}

		/// <summary>
		/// The mnemonic of the tool
		/// </summary>
		public override string g
		{
			get
			{
				return vc22_b.a().b("zoomw", "Zoom Window");
			}
		}

		public override bool o
		{
			get
			{
				return false;
			}
		}

		private void DrawFrame()
		{
			if( vc22_w.l() == null ) return;
			// The frame is drawn with XOR, so drawing the same rectangle twice erases it; every
			// erase must use the exact startPoint and endPoint of the draw it undoes. The size is
			// clamped so the frame stays inside the view, e.g. start X 100 in a view 400 wide
			// gives a width between -100 and 300.
			System.Windows.Forms.ControlPaint.DrawReversibleFrame(new Rectangle(vc22_w.l().PointToScreen(startPoint), new System.Drawing.Size(System.Math.Min(System.Math.Max(endPoint.X - startPoint.X, -startPoint.X), vc22_w.l().Width - startPoint.X), System.Math.Min(System.Math.Max(endPoint.Y - startPoint.Y, -startPoint.Y), vc22_w.l().Height - startPoint.Y))), SystemColors.Highlight, System.Windows.Forms.FrameStyle.Thick);
		}

		/// <summary>
		/// Event when the mouse is pressed on the window.  Can be used to capture the mouse information
		/// for post-processing
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Argument for the event</param>
		public override void a(object sender, V.Core.vc22_f.a e)
		{
			// A second press during a drag is ignored so the frame already on screen keeps its
			// start point and can still be erased.
			if( dragging ) return;
			startPoint.X = endPoint.X = e.X;
			startPoint.Y = endPoint.Y = e.Y;
			DrawFrame();
			dragging = true;
		}

		/// <summary>
		/// Event when the mouse is released on the window. Should be used to write out the mouse information
		/// for future post-processing
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Argument for the event</param>
		public override void d(object sender, V.Core.vc22_f.a e)
		{
			if( !dragging ) return;
			// Erase the frame before zooming, since a redraw after the zoom would leave the XOR
			// frame inverted on the new image.
			DrawFrame();
			dragging = false;
			if( V.Core.vc22_w.l() != null )
			{
				// Each edge is clamped to 0..Width or 0..Height, so a drag past the view edge
				// zooms only to the visible part.
				double left = System.Math.Min(System.Math.Max(startPoint.X - V.Core.vc22_w.l().Left, 0), V.Core.vc22_w.l().Width);
				double right = System.Math.Min(System.Math.Max(endPoint.X - V.Core.vc22_w.l().Left, 0), V.Core.vc22_w.l().Width);
				double top = System.Math.Min(System.Math.Max(startPoint.Y - V.Core.vc22_w.l().Top, 0), V.Core.vc22_w.l().Height);
				double bottom = System.Math.Min(System.Math.Max(endPoint.Y - V.Core.vc22_w.l().Top, 0), V.Core.vc22_w.l().Height);
				// Min and Abs let the drag go in any direction; dragging right to left from 300 to
				// 100 still gives left 100 and width 200.
				V.Core.vc22_w.a(System.Math.Min(left, right), System.Math.Min(top, bottom), System.Math.Abs(left - right), System.Math.Abs(top - bottom));
			}
		}

		/// <summary>
		/// Event when the mouse is moved on the window
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Argument for the event</param>
		public override void c(object sender, V.Core.vc22_f.a e)
		{
			V.Core.vc22_w.a(zoomCursor);
			if( V.Core.vc22_w.p() )
			{
				// Erase the old frame at the previous endPoint before moving it, then draw the new
				// one; swapping these leaves stale frames on screen.
				DrawFrame();
				endPoint.X = e.X;
				endPoint.Y = e.Y;
				DrawFrame();
			}
		}

		/// <summary>
		/// Event when the mouse wheel is turned on a window
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Argument for the event</param>
		public override void b(object sender, V.Core.vc22_f.a e)
		{
			// Wheel zoom is ignored while a button is held so it cannot move the view under a
			// frame being dragged.
			if( V.Core.vc22_w.p() ) return;
			// Wheel away from the user (positive Delta) passes -1, toward the user passes 1,
			// centred on the pointer.
			V.Core.vc22_w.a(e.X, e.Y, e.inner.Delta > 0 ? -1d : 1d);
			V.Core.vc22_w.c();
		}

		/// <summary>
		/// Interrupt any work this tool might be doing
		/// </summary>
		public override void m()
		{
			// Erase the frame only if one is showing; an extra XOR draw would paint a frame
			// instead of removing it.
			if( dragging )
			{
				DrawFrame();
				dragging = false;
			}
		}

		/// <summary>
		/// Event when this tool is selected
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Arguments for the event</param>
		protected override void a(object sender, System.EventArgs e)
		{
			vc22_w.a(this);
		}

		private void OnToolChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Keep every toolbar button and menu item marked only while this tool is the
				// active one.
				foreach( V.Forms.vc22_a button in base.a )
				{
					button.b(vc22_w.h() == this);
				}
				foreach( V.Forms.vc22_o menuItem in base.b )
				{
					menuItem.Checked = (vc22_w.h() == this);
				}
			}
			catch(System.Exception ex)
			{
				System.Console.Error.WriteLine(ex);
			}
		}

		private void OnRedraw(object sender, System.EventArgs e)
		{
			if( dragging )
			{
				// The repaint wipes the XOR frame, so it is drawn again to keep it visible and in
				// step for the next erase.
				DrawFrame();
			}
		}
	}
}
