/*
 * Implements a select-and-move tool for drawings. The pointer handlers share trackMode,
 * startPoint, endPoint, trackOffset, trackAngle and trackIndex. a(...) hit-tests the point and
 * picks a trackMode. On each call, c(...) acts on that mode: it moves whole drawings, one point or
 * a line length, draws a rubber-band frame, or passes a pixel delta to Workspace.b. d(...)
 * finishes a rectangle selection and resets trackMode to none. The frame is drawn with
 * ControlPaint.DrawReversibleFrame, which inverts screen pixels, so a frame shown once is erased
 * by drawing it again at the same size.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using V.Core;

using Tool = V.Core.vc22_f;
using Workspace = V.Core.vc22_w;
using DrawingObject = V.Core.vc22_b;
using TrackDrawing = V.Core.vc22_h;
using LineDrawing = V.Core.vc22_g;
using UndoManager = V.Core.UndoRedo.vc22_a;
using Translator = V.Lang.vc22_b;
using ToolbarButton = V.Forms.vc22_a;
using ToolMenuItem = V.Forms.vc22_o;
using ViewMouseEventArgs = V.Forms.vc22_w.a;

namespace V.Tools
{
	public class vc22_ac : Tool
	{
		/// <summary>
		/// Cursors are loaded from embedded resources once per tool instance and disposed in b8.
		/// </summary>
		protected Cursor selectCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
		protected Cursor panCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));

		/// <summary>
		/// Current drag mode, tested with bit masks; none means no drag is in progress.
		/// </summary>
		protected Selection trackMode = Selection.none;
		/// <summary>
		/// Only these types are passed to the hit tests and to the rectangle selection, so other
		/// drawing types cannot be picked by this tool.
		/// </summary>
		protected Type[] selectableTypes = new Type[] {
			typeof(V.Core.vc22_q),
			typeof(V.Core.vc22_m),
			typeof(V.Core.vc22_u),
			typeof(V.Core.vc22_x),
			typeof(TrackDrawing),
			typeof(V.Core.vc22_a),
			typeof(LineDrawing)
		};

		/// <summary>
		/// In view pixels: startPoint is either the anchor of a rectangle frame or the previous
		/// pointer position for incremental moves.
		/// </summary>
		protected PointF startPoint = PointF.Empty;
		protected PointF endPoint = PointF.Empty;
		/// <summary>
		/// Gap from the pointer to the grabbed point, in the coordinates returned by Workspace.a,
		/// so a single-point drag keeps that gap instead of snapping the point under the pointer.
		/// </summary>
		protected PointF trackOffset = PointF.Empty;
		protected double trackAngle = 0;
		/// <summary>
		/// Index of the grabbed point, or -1 when no point was hit.
		/// </summary>
		protected int trackIndex = -1;

		public vc22_ac()
		{
			// Each subscription has a matching removal in b8; OnViewRefreshing is hooked to two
			// events.
			Workspace.af(OnCurrentToolChanged);
			Workspace.j(OnViewRefreshing);
			Workspace.h(OnViewRefreshing);
		}
		public override void b8()
		{
			// Exceptions are logged rather than thrown, so base.b8 still runs.
			try
			{
				Workspace.ae(OnCurrentToolChanged);
				Workspace.i(OnViewRefreshing);
				Workspace.g(OnViewRefreshing);
				selectCursor.Dispose();
				panCursor.Dispose();
			}
			catch (Exception c7)
			{
				Console.Error.WriteLine(c7);
			}

			base.b8();
		}

		public override string d()
		{
			return "SelectDrawing";
		}
		public override bool h()
		{
			return true;
		}
		public override bool a()
		{
			return true;
		}
		public override bool e()
		{
			return true;
		}
		public override string b()
		{
			return Translator.a().f("selectdrawing", "Select And Move (Drawing)");
		}

		public override Control j()
		{
			ToolbarButton control = (ToolbarButton)base.j();
			// The button starts checked only if this tool is already current; OnCurrentToolChanged
			// keeps it in sync afterwards.
			control.b(Workspace.h() == this);

			return control;
		}
		public override MenuItem i()
		{
			ToolMenuItem menuItem = (ToolMenuItem)base.i();
			menuItem.RadioCheck = true;
			menuItem.Checked = Workspace.h() == this;

			return menuItem;
		}
		public override string[] c()
		{
			return new string[1] {
				Translator.a().f("edit", "Edit")
			};
		}
		public override Bitmap f()
		{
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.SelectDrawing.png"));
		}
		public override string g()
		{
			return Translator.a().b("selectdrawing", "Select And Move (Drawing)");
		}

		public override bool l()
		{
			return true;
		}
		public override bool n()
		{
			return true;
		}

		/// <summary>
		/// Clamps the frame so it stays inside Workspace.l(): with startPoint.X 50, endPoint.X -20
		/// and a width of 200, the width is min(max(-70, -50), 150) = -50, so the frame ends at x
		/// 0. A negative size draws toward the left or top.
		/// </summary>
		private void DrawSelectionFrame()
		{
			if (Workspace.l() == null)
			{
				return;
			}

			ControlPaint.DrawReversibleFrame(
				new Rectangle(
					Workspace.l().PointToScreen(new Point((int)startPoint.X, (int)startPoint.Y)),
					new Size(
						(int)Math.Min(Math.Max(endPoint.X - startPoint.X, -startPoint.X), Workspace.l().Width - startPoint.X),
						(int)Math.Min(Math.Max(endPoint.Y - startPoint.Y, -startPoint.Y), Workspace.l().Height - startPoint.Y)
					)
				),
				Color.FromKnownColor(KnownColor.Highlight),
				FrameStyle.Thick
			);
		}
		public override void a(object obj, Tool.a e)
		{
			if (Workspace.i() == null)
			{
				return;
			}

			// A frame left over from an earlier rectangle drag is erased before startPoint
			// changes; otherwise it would stay on screen.
			if ((trackMode & Selection.TrackByRect) != Selection.none)
			{
				DrawSelectionFrame();
			}

			trackMode = Selection.none;
			startPoint.X = endPoint.X = e.X;
			startPoint.Y = endPoint.Y = e.Y;
			trackOffset = PointF.Empty;
			trackAngle = 0;

			// Both hit tests write trackIndex, so the value from the second call, with false as
			// the fourth argument, is the one used later.
			DrawingObject clickedDrawing = Workspace.i().a(e.X, e.Y, true, true, out trackIndex, selectableTypes);
			DrawingObject clickedTrack = Workspace.i().a(e.X, e.Y, true, false, out trackIndex, selectableTypes);

			// Right button: the hit drawing becomes the only selection if its k() is false, then
			// its a(...) gets view and screen coordinates when j() is true; trackMode stays none.
			if ((e.inner.Button & MouseButtons.Right) != MouseButtons.None)
			{
				Workspace.a(panCursor);

				if (clickedTrack == null)
				{
					clickedTrack = clickedDrawing;
				}

				if (clickedTrack != null)
				{
					if (!clickedTrack.k())
					{
						UndoManager.a().p();
						Workspace.i().a(clickedTrack, Selection.Select | Selection.Replace);
						UndoManager.a().q();
					}

					if (clickedTrack.j())
					{
						clickedTrack.a(new PointF(e.X, e.Y), ((Control)obj).PointToScreen(new Point(e.X, e.Y)));
					}
				}
			}
			else if (clickedTrack != null || clickedDrawing != null)
			{
				// p() comes before any selection change; on the single-point path no q() follows
				// here, and the later q() calls in c(...) and the v() call in d(...) come after
				// it.
				UndoManager.a().p();
				// Default mode moves point 0 of every selected drawing; it stays in effect when
				// more than one drawing is selected or no point index was hit.
				trackMode = Selection.TrackMovePosition;

				// Modifier state comes from ViewMouseEventArgs when the event carries it,
				// otherwise from the current keyboard state.
				bool isTogglingSelection =
					e.inner is ViewMouseEventArgs
						? ((ViewMouseEventArgs)e.inner).ctrl
						: (Control.ModifierKeys & Keys.Control) == Keys.Control;
				bool isIntersectMode =
					e.inner is ViewMouseEventArgs
						? ((ViewMouseEventArgs)e.inner).alt
						: (Control.ModifierKeys & Keys.Alt) == Keys.Alt;

				// Flags: no modifiers gives Select|Toggle, Ctrl alone gives Toggle, and Alt with
				// or without Ctrl gives none. trackMode is then reset to none, so dragging after
				// this click moves nothing.
				if (
					clickedTrack == null ||
					isTogglingSelection ||
					isIntersectMode
				)
				{
					Workspace.i().a(
						clickedDrawing,
						(!isTogglingSelection && !isIntersectMode ? Selection.Select : Selection.none) |
						(!isIntersectMode ? Selection.Toggle : Selection.none)
					);
					UndoManager.a().q();
					trackMode = Selection.none;
					Workspace.a(panCursor);
				}
				else if (Workspace.i().cg() == 1 && trackIndex > -1)
				{
					if (clickedTrack is LineDrawing)
					{
						// For a line, the angle is its e() plus Workspace.i().ch(); it is used
						// here and in every later conversion of this drag.
						trackAngle = ((LineDrawing)clickedTrack).e() + Workspace.i().ch();
					}

					double tracking1 = 0;
					double tracking2 = 0;
					Workspace.a(e.X, e.Y, out tracking1, out tracking2, true, trackAngle);

					// Example: a grabbed point at (10, 4) and a pointer converting to (9.5, 4.5)
					// give trackOffset (0.5, -0.5).
					trackOffset = clickedTrack.c(trackIndex);
					trackOffset.X -= (float)tracking1;
					trackOffset.Y -= (float)tracking2;

					// Point index 1 of a line goes to the length logic in c(...); every other
					// point moves in two dimensions.
					trackMode = clickedTrack is LineDrawing && trackIndex == 1
						? Selection.TrackMoveLength
						: Selection.TrackMovePosition2d;
				}
			}
			else
			{
				// Within-selecting
				trackMode = Selection.TrackByRect;
				// Nothing was hit, so a rubber-band frame starts; with startPoint equal to
				// endPoint it has zero size at first.
				DrawSelectionFrame();
			}

			Workspace.i().de();
		}
		public override void d(object obj, Tool.a e)
		{
			try
			{
				// Only a rectangle drag selects here; other modes go straight to the cleanup in
				// finally.
				if (Workspace.i() != null && (trackMode & Selection.TrackByRect) != Selection.none)
				{
					// Erases the frame at its last size before endPoint moves; it is not redrawn
					// because the drag ends.
					DrawSelectionFrame();

					endPoint.X = e.X;
					endPoint.Y = e.Y;

					UndoManager.a().p();

					bool isTogglingSelection =
						e.inner is ViewMouseEventArgs
							? ((ViewMouseEventArgs)e.inner).ctrl
							: (Control.ModifierKeys & Keys.Control) == Keys.Control;
					bool isIntersectMode =
						e.inner is ViewMouseEventArgs
							? ((ViewMouseEventArgs)e.inner).alt
							: (Control.ModifierKeys & Keys.Alt) == Keys.Alt;

					// The rectangle is normalized so a leftward or upward drag works: start (100,
					// 80) and end (40, 120) give x 40, y 80, width 60, height 40. The flags follow
					// the same rule as the click path in a(...).
					Workspace.i().a(
						new RectangleF(
							Math.Min(startPoint.X, endPoint.X),
							Math.Min(startPoint.Y, endPoint.Y),
							Math.Abs(endPoint.X - startPoint.X),
							Math.Abs(endPoint.Y - startPoint.Y)
						),
						(!isTogglingSelection && !isIntersectMode ? Selection.Select : Selection.none) |
						(!isIntersectMode ? Selection.Toggle : Selection.none),
						selectableTypes
					);
					UndoManager.a().q();
				}
			}
			finally
			{
				// Runs even if the selection throws, so v() and the reset of trackMode happen
				// after every call.
				UndoManager.a().v();
				if (Workspace.i() != null)
				{
					Workspace.i().de();
				}

				if (Workspace.a(true, true))
				{
					Workspace.d();
				}

				trackMode = Selection.none;
			}
		}

		public override void c(object obj, Tool.a e)
		{
			if (Workspace.i() == null)
			{
				return;
			}

			// Shift is forwarded as the last argument of the drawings' a(...) calls.
			bool disablePreciseEditing =
				e.inner is ViewMouseEventArgs
					? ((ViewMouseEventArgs)e.inner).shift
					: (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

			// When Workspace.p() is false, only the cursor changes: it comes from the drawing
			// under the pointer (point-specific only with one drawing selected), or is
			// selectCursor when nothing is hit.
			if (Workspace.p() == false)
			{
				startPoint.X = endPoint.X = e.X;
				startPoint.Y = endPoint.Y = e.Y;

				int trackPos = -1;
				DrawingObject trackingDrawing = Workspace.i().a(e.X, e.Y, true, false, out trackPos, selectableTypes);
				Workspace.a(trackingDrawing != null ? trackingDrawing.b(Workspace.i().cg() == 1 ? trackPos : 0) : selectCursor);
			}
			else if ((trackMode & Selection.TrackMovePosition) != Selection.none)
			{
				endPoint.X = e.X;
				endPoint.Y = e.Y;

				double tracking1 = 0;
				double tracking2 = 0;
				double tracking3 = 0;
				double tracking4 = 0;

				// Both positions are converted so the delta is in drawing coordinates: if
				// startPoint converts to (10, 5) and endPoint to (12, 4), point 0 of every
				// selected drawing shifts by (2, -1).
				Workspace.a(startPoint.X, startPoint.Y, out tracking1, out tracking2, true);
				Workspace.a(endPoint.X, endPoint.Y, out tracking3, out tracking4, true);

				foreach (DrawingObject drawing in Workspace.i().b7())
				{
					PointF trackPos = drawing.c(0);
					drawing.a(
						0,
						new PointF(
							trackPos.X + (float)(tracking3 - tracking1),
							trackPos.Y + (float)(tracking4 - tracking2)
						),
						disablePreciseEditing
					);
				}

				Workspace.c();

				if (UndoManager.a().l() > 0)
				{
					UndoManager.a().q();
				}

				// startPoint follows the pointer so the next call applies only the new delta.
				startPoint.X = e.X;
				startPoint.Y = e.Y;
			}
			else if ((trackMode & Selection.TrackMovePosition2d) != Selection.none)
			{
				endPoint.X = e.X;
				endPoint.Y = e.Y;

				double pointX = 0;
				double pointY = 0;

				// Uses trackAngle, as the conversion in a(...) did, so trackOffset stays
				// consistent with this position.
				Workspace.a(e.X, e.Y, out pointX, out pointY, true, trackAngle);

				// Only the first drawing returned by b7() changes; the loop breaks after it. The
				// offset is skipped when it is empty or when the drawing's e(trackIndex) is true.
				foreach (DrawingObject drawing in Workspace.i().b7())
				{
					if (trackOffset.IsEmpty == false && drawing.e(trackIndex) == false)
					{
						pointX += trackOffset.X;
						pointY += trackOffset.Y;
					}

					drawing.a(trackIndex, new PointF((float)pointX, (float)pointY), disablePreciseEditing);

					Workspace.c();

					break;
				}

				if (UndoManager.a().l() > 0)
				{
					UndoManager.a().q();
				}
			}
			else if ((trackMode & Selection.TrackMoveLength) != Selection.none)
			{
				endPoint.X = e.X;
				endPoint.Y = e.Y;

				double valueX = 0;
				double valueY = 0;

				double resultX = 0;
				double resultY = 0;

				foreach (DrawingObject drawing in Workspace.i().b7())
				{
					double extraX = 0;
					double extraY = 0;
					// Reads the values at trackIndex and adds the pixel movement scaled by 1/100
					// horizontally and 1/300 vertically (50 px right and 30 px down adds 0.5 and
					// 0.1). It then writes them back and reads the result.
					drawing.a(trackIndex, out valueX, out valueY, out extraX, out extraY);

					valueX += ((endPoint.X - startPoint.X) / 100d);
					valueY += ((endPoint.Y - startPoint.Y) / 300d);

					drawing.a(trackIndex, valueX, valueY, 0, 0, false, disablePreciseEditing);

					extraX = 0;
					extraY = 0;
					drawing.a(trackIndex, out resultX, out resultY, out extraX, out extraY);

					// With Shift, the part of the change the drawing did not take is turned back
					// into pixels: requested 2.5 and result 2.0 put startPoint.X 50 px left of
					// endPoint.X. Without Shift, startPoint simply follows the pointer.
					startPoint.X = disablePreciseEditing ? endPoint.X + (float)((resultX - valueX) * 100) : endPoint.X;
					startPoint.Y = disablePreciseEditing ? endPoint.Y + (float)((resultY - valueY) * 300) : endPoint.Y;

					Workspace.c();

					break;
				}

				if (UndoManager.a().l() > 0)
				{
					UndoManager.a().q();
				}
			}
			else if ((trackMode & Selection.TrackByRect) != Selection.none)
			{
				// Erases the old frame, moves the corner, then draws the new frame.
				DrawSelectionFrame();

				endPoint.X = e.X;
				endPoint.Y = e.Y;

				DrawSelectionFrame();
			}
			else
			{
				// Any other drag, such as after a right-button or modifier click, passes the pixel
				// delta since the last call to Workspace.b; moving startPoint afterwards keeps it
				// incremental.
				endPoint.X = e.X;
				endPoint.Y = e.Y;

				Workspace.b(startPoint.X, startPoint.Y, endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
				startPoint = endPoint;

				Workspace.c();
			}
		}

		public override void b(object obj, Tool.a e)
		{
			// Wheel input is ignored while a rectangle frame is being dragged. Otherwise a
			// positive Delta maps to -1 and a zero or negative one to +1.
			if ((trackMode & Selection.TrackByRect) != Selection.none && Workspace.p())
			{
				return;
			}

			Workspace.a(e.X, e.Y, e.inner.Delta > 0 ? -1 : +1);
			Workspace.c();
		}
		public override void m()
		{
			// Erases any visible frame so no inverted pixels remain.
			if ((trackMode & Selection.TrackByRect) != Selection.none)
			{
				DrawSelectionFrame();
				trackMode = Selection.none;
			}

			// The cast selects the string overload of Workspace.a.
			Workspace.a((string)null);
		}
		protected override void a(object obj, EventArgs e)
		{
			Workspace.a(this);
		}

		private void OnCurrentToolChanged(object sender, EventArgs e)
		{
			try
			{
				// base.a and base.b hold the toolbar buttons and menu items whose checked state
				// tracks whether this tool is the current one.
				foreach (ToolbarButton toolbarItem in base.a)
				{
					toolbarItem.b(Workspace.h() == this);
				}

				foreach (ToolMenuItem menuItem in base.b)
				{
					menuItem.Checked = Workspace.h() == this;
				}
			}
			catch (Exception c7)
			{
				Console.Error.WriteLine(c7);
			}
		}
		private void OnViewRefreshing(object sender, EventArgs e)
		{
			// Draws the reversible frame again each time either subscribed event fires during a
			// rectangle drag.
			if ((trackMode & Selection.TrackByRect) != Selection.none)
			{
				DrawSelectionFrame();
			}
		}
	}
}
