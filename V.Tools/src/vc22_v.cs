/*
 * Implements a tool that builds a track drawing from points held through NativeHelpers and also
 * drags points of existing track drawings. While the native point count is above zero, a(...)
 * appends a point, or with the right button turns the points into a new TrackDrawing and clears
 * them. During that time, c(...) keeps moving the last point to the pointer. With no points
 * pending, the handlers hit-test only TrackDrawing objects to select them or drag one of their
 * points, sharing trackMode, trackOffset, trackIndex and lastPoint. m() discards pending points
 * and runs on tool changes, undo and redo.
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
using NativeHelpers = V.Core.vc22_n;
using UndoManager = V.Core.UndoRedo.vc22_a;
using Translator = V.Lang.vc22_b;
using ToolbarButton = V.Forms.vc22_a;
using ToolMenuItem = V.Forms.vc22_o;
using ViewMouseEventArgs = V.Forms.vc22_w.a;

namespace V.Tools
{
	public class vc22_v : Tool
	{
		protected Cursor selectCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
		protected Cursor createCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
		protected Cursor panCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));

		protected Selection trackMode = Selection.none;
		/// <summary>
		/// Hit tests and cursor lookups consider only TrackDrawing objects.
		/// </summary>
		protected Type[] trackTypes = new Type[] {
			typeof(TrackDrawing)
		};

		/// <summary>
		/// Previous pointer position in pixels; incremental deltas passed to Workspace.b are
		/// measured from it.
		/// </summary>
		protected PointF lastPoint = PointF.Empty;
		protected PointF currentPoint = PointF.Empty;
		protected PointF trackOffset = PointF.Empty;
		protected int trackIndex = -1;

		public vc22_v()
		{
			Workspace.af(OnCurrentToolChanged);
			// Undo and redo both call m(), so pending track points are cleared after either one.
			UndoManager.a().c(OnUndoPerformed);
			UndoManager.a().g(OnRedoPerformed);
			Workspace.h(OnViewRefreshing);
		}
		public override void b8()
		{
			try
			{
				Workspace.ae(OnCurrentToolChanged);
				UndoManager.a().d(OnUndoPerformed);
				UndoManager.a().f(OnRedoPerformed);
				Workspace.g(OnViewRefreshing);
				selectCursor.Dispose();
				createCursor.Dispose();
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
			return "Track";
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
			return Translator.a().f("createtrack", "Create Track");
		}

		public override Control j()
		{
			ToolbarButton control = (ToolbarButton)base.j();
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
				Translator.a().f("tools", "Tools")
			};
		}
		public override Bitmap f()
		{
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Track.png"));
		}
		public override string g()
		{
			return Translator.a().b("createtrack", "Create Track");
		}

		public override bool l()
		{
			return true;
		}
		public override bool n()
		{
			return true;
		}

		public override void a(object obj, Tool.a e)
		{
			// State is reset before the null check, so a trackMode from the previous drag never
			// carries into a new click.
			trackMode = Selection.none;
			lastPoint.X = currentPoint.X = e.X;
			lastPoint.Y = currentPoint.Y = e.Y;
			trackOffset = PointF.Empty;

			if (Workspace.i() == null)
			{
				return;
			}

			bool disablePreciseEditing =
				e.inner is ViewMouseEventArgs
					? ((ViewMouseEventArgs)e.inner).shift
					: (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

			int pointCount = NativeHelpers.helpers_GetScreenPointCount(-1);
			if (pointCount > 0)
			{
				// A track is being drawn
				double screenx = 0;
				double screeny = 0;

				NativeHelpers.helpers_GetScreenPoint(0, out screenx, out screeny);
				// The converted pointer position replaces what GetScreenPoint(0) wrote into
				// screenx and screeny.
				Workspace.a(e.X, e.Y, out screenx, out screeny, true);

				Workspace.d();

				if ((e.inner.Button & MouseButtons.Right) != MouseButtons.None)
				{
					// Right button ends the track. The last point is set to the pointer, and the
					// new TrackDrawing is built and made the only selection. Only then are the
					// points cleared, so the constructor runs while they are still present.
					NativeHelpers.helpers_SetScreenPoint(Math.Max(pointCount - 1, 0), screenx, screeny, 0, 1, disablePreciseEditing ? 1 : 0);
					Workspace.a(panCursor);
					UndoManager.a().p();
					Workspace.i().a(new TrackDrawing(Workspace.i()), Selection.Select | Selection.Replace);
					NativeHelpers.helpers_ClearScreenPoints();
					UndoManager.a().q();
				}
				else
				{
					// Any other button appends a point at the pointer; that point becomes the last
					// one, which c(...) keeps moving.
					NativeHelpers.helpers_AddScreenPoint(screenx, screeny, 0, 1, disablePreciseEditing ? 1 : 0);
					Workspace.b();
				}

				// Returning here skips hit-testing and de() while a track is in progress.
				return;
			}

			DrawingObject clickedDrawing = Workspace.i().a(e.X, e.Y, true, true, out trackIndex, trackTypes);
			DrawingObject clickedTrack = Workspace.i().a(e.X, e.Y, true, false, out trackIndex, trackTypes);

			if ((e.inner.Button & MouseButtons.Right) != MouseButtons.None)
			{
				Workspace.a(panCursor);

				if (clickedTrack == null)
				{
					clickedTrack = clickedDrawing;
				}

				// Right button: the hit track becomes the only selection if k() is false, and its
				// a(...) gets view and screen coordinates when j() is true.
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
				// p() comes before the selection change; on the drag path, the q() calls in c(...)
				// and the v() call in d(...) follow it.
				UndoManager.a().p();
				if (clickedTrack == null)
				{
					Workspace.i().a(clickedDrawing, Selection.Select | Selection.Replace);
					UndoManager.a().q();

					Workspace.a(panCursor);
				}
				else
				{
					// With several drawings selected, the clicked track becomes the only one. That
					// change is closed with q() and a new p() starts, so the cg() == 1 check below
					// can pass.
					if (Workspace.i().cg() > 1)
					{
						Workspace.i().a(clickedTrack, Selection.Select | Selection.Replace);
						UndoManager.a().q();

						UndoManager.a().p();
					}

					if (Workspace.i().cg() == 1 && trackIndex > -1)
					{
						double tracking1 = 0;
						double tracking2 = 0;
						Workspace.a(e.X, e.Y, out tracking1, out tracking2, true);

						// trackOffset keeps the gap between the grabbed point and the pointer;
						// unlike the select tool, no angle is passed to the conversion.
						trackOffset = clickedTrack.c(trackIndex);
						trackOffset.X -= (float)tracking1;
						trackOffset.Y -= (float)tracking2;

						trackMode = Selection.TrackMovePosition2d;
					}
				}
			}
			else
			{
				UndoManager.a().p();
				// Empty area: the selection is cleared, then a new point list starts with two
				// points at the pointer. The first stays fixed and c(...) moves the second, so the
				// point count is 2 afterwards.
				Workspace.i().a(null, Selection.Select);
				UndoManager.a().q();

				NativeHelpers.helpers_ClearScreenPoints();

				double tracking1 = 0;
				double tracking2 = 0;
				Workspace.a(e.X, e.Y, out tracking1, out tracking2, true);
				NativeHelpers.helpers_AddScreenPoint(tracking1, tracking2, 0, 1, disablePreciseEditing ? 1 : 0);

				NativeHelpers.helpers_AddScreenPoint(tracking1, tracking2, 0, 1, disablePreciseEditing ? 1 : 0);
				Workspace.b();
			}

			Workspace.i().de();
		}
		public override void d(object obj, Tool.a e)
		{
			// v() and de() run on every call, with or without a drag.
			UndoManager.a().v();
			if (Workspace.i() != null)
			{
				Workspace.i().de();
			}
		}

		public override void c(object obj, Tool.a e)
		{
			if (Workspace.i() == null)
			{
				return;
			}

			bool disablePreciseEditing =
				e.inner is ViewMouseEventArgs
					? ((ViewMouseEventArgs)e.inner).shift
					: (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

			int pointCount = NativeHelpers.helpers_GetScreenPointCount(-1);
			if (pointCount > 0)
			{
				// A track is being drawn
				double screenx = 0;
				double screeny = 0;

				// Keeps the last point on the pointer, so the current segment follows it until the
				// next click in a(...).
				NativeHelpers.helpers_GetScreenPoint(0, out screenx, out screeny);
				Workspace.a(e.X, e.Y, out screenx, out screeny, true);

				NativeHelpers.helpers_SetScreenPoint(Math.Max(pointCount - 1, 0), screenx, screeny, 0, 1, disablePreciseEditing ? 1 : 0);
				Workspace.b();
				Workspace.a(createCursor);

				lastPoint.X = e.X;
				lastPoint.Y = e.Y;
			}
			else if (Workspace.p() == false)
			{
				int clickedPos = -1;
				DrawingObject clickedDrawing = Workspace.i().a(e.X, e.Y, true, true, out clickedPos, trackTypes);
				DrawingObject clickedTrack = Workspace.i().a(e.X, e.Y, true, false, out clickedPos, trackTypes);
				// Cursor: the track's point cursor when the (true, false) test hits, selectCursor
				// when only the (true, true) test hits, and createCursor over empty space. The
				// early return leaves lastPoint unchanged.
				Workspace.a(clickedTrack != null ? clickedTrack.b(clickedPos) : clickedDrawing == null ? createCursor : selectCursor);

				return;
			}
			else if ((trackMode & Selection.TrackMovePosition2d) != Selection.none)
			{
				double pointX = 0;
				double pointY = 0;

				Workspace.a(e.X, e.Y, out pointX, out pointY, true);

				// Only the first selected drawing changes; the offset is skipped when it is empty
				// or when the drawing's e(trackIndex) is true.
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
			else
			{
				currentPoint.X = e.X;
				currentPoint.Y = e.Y;

				// Other drags pass the pixel delta since the last call to Workspace.b.
				Workspace.b(lastPoint.X, lastPoint.Y, currentPoint.X - lastPoint.X, currentPoint.Y - lastPoint.Y);
				Workspace.c();
			}

			// Updating lastPoint at the end keeps every delta incremental.
			lastPoint.X = e.X;
			lastPoint.Y = e.Y;
		}

		public override void b(object obj, Tool.a e)
		{
			// Unlike the select tool, the wheel is never ignored here.
			Workspace.a(e.X, e.Y, e.inner.Delta > 0 ? -1 : +1);
			Workspace.c();
		}
		public override void m()
		{
			// Discards pending points; Workspace.d() is called only when some existed.
			if (NativeHelpers.helpers_GetScreenPointCount(-1) > 0)
			{
				Workspace.d();
				NativeHelpers.helpers_ClearScreenPoints();
			}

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
				foreach (ToolbarButton toolbarItem in base.a)
				{
					toolbarItem.b(Workspace.h() == this);
				}

				foreach (ToolMenuItem menuItem in base.b)
				{
					menuItem.Checked = Workspace.h() == this;
				}

				// Any change of the current tool drops an unfinished track through m().
				m();
			}
			catch (Exception c7)
			{
				Console.Error.WriteLine(c7);
			}
		}
		private void OnUndoPerformed(object sender, EventArgs e)
		{
			m();
		}
		private void OnRedoPerformed(object sender, EventArgs e)
		{
			m();
		}
		private void OnViewRefreshing(object sender, EventArgs e)
		{
			// Calls Workspace.b() only when this tool is current and points are pending.
			if (Workspace.h() == this && NativeHelpers.helpers_GetScreenPointCount(-1) > 0)
			{
				Workspace.b();
			}
		}
	}
}
