/*
 * Implements an interactive tool that creates and edits DrawRoad objects and also pans and zooms
 * the view. Mouse-down hit-tests roads only, then selects one, starts dragging one of its handles,
 * or creates a new road and drags its handle 2; mouse-move drags that handle or pans, the wheel
 * rotates or zooms, and mouse-up welds the dragged handle. Edits go through the global hold in
 * Begin/Accept pairs, and OnMouseUp always calls Cancel so a step left open by the gesture is
 * closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using V.Core;
using V.Forms;
using V.Lang;
using UndoRedo = V.Core.UndoRedo;

namespace V.Tools
{
	/// <summary>
	/// Summary description for Road.
	/// </summary>
	public class Road : Tool
	{
		/// <summary>
		/// Set to 0 on each press and to Drag once a handle drag starts; later events test it with
		/// a bitwise and.
		/// </summary>
		protected Selection m_selectionMode;

		protected Cursor m_cursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Select.cur"));
		protected Cursor m_cursorCreate = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Create.cur"));
		protected Cursor m_cursorPan = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));

		/// <summary>
		/// Passed to every Hit call so only DrawRoad objects are hit.
		/// </summary>
		protected Type[] m_filter = new Type[]{typeof(DrawRoad)};

		/// <summary>
		/// Index 0 holds the previous mouse position in screen pixels, index 1 the current one
		/// while panning.
		/// </summary>
		protected PointF[] m_pointFirstLast = new PointF[2];
		/// <summary>
		/// Handle position minus click point in document units; kept so a drag does not snap the
		/// handle onto the pointer.
		/// </summary>
		protected PointF m_offset = PointF.Empty;

		protected int m_handle = -1;

		public Road(DocumentControl documentControl)
			:
			base(documentControl)
		{
			documentControl.PostChangeTool += new EventHandler(_control_PostChangeTool);
		}

        public override void Dispose()
		{
            try
            {
                documentControl.PostChangeTool -= new EventHandler(_control_PostChangeTool);

                m_cursor.Dispose();
                m_cursorCreate.Dispose();
                m_cursorPan.Dispose();
            }
            catch (Exception x)
            {
                Console.Error.WriteLine(x);
            }

			base.Dispose();
		}

		[Browsable(false)]
		public override bool hasControl
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		public override bool hasMenuItem
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		public override bool hasIcon
		{
			get
			{
				return true;
			}
		}

		[Browsable(false)]
		public override string name
		{
			get
			{
				return Language.languageGlobal.GetMenuItem("road", "Road");
			}
		}

		[Browsable(false)]
		public override Control control
		{
			get
			{
				Forms.Button button = base.control as Forms.Button;

				button.Checked = documentControl.tool == this;

				return button;
			}
		}

		[Browsable(false)]
		public override System.Windows.Forms.MenuItem menuItem
		{
			get
			{
				Forms.MenuItem menuItem = base.menuItem as Forms.MenuItem;

				menuItem.RadioCheck = true;
				menuItem.Checked = documentControl.tool == this;

				return menuItem;
			}
		}

		[Browsable(false)]
		public override string[] menuItemPath
		{
			get
			{
				return new string[1]{Language.languageGlobal.GetMenuItem("tools", "Tools")};
			}
		}

		[Browsable(false)]
		public override Bitmap icon
		{
			get
			{
				return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Road.png")) as Bitmap;
			}
		}

		[Browsable(false)]
		public override string description
		{
			get
			{
				return Language.languageGlobal.GetToolTip("road", "Road");
			}
		}

		public override void OnMouseDown(object sender, ToolEventArgs e)
		{
			m_selectionMode = 0;
			m_offset = PointF.Empty;

			PointF[] point = new PointF[1]{new PointF(e.X, e.Y)};

			documentControl.renderer.transformInvert.TransformPoints(point);

			DrawObject hitObject = document.Hit(point[0], true, true, out m_handle, m_filter);
			// Both calls write m_handle, so it ends up holding the handle found by this second
			// call.
			DrawObject selectObject = document.Hit(point[0], true, false, out m_handle, m_filter);

			if((e.inner.Button&MouseButtons.Right) != 0)
			{
				documentControl.Cursor = m_cursorPan;
				// Right button falls back to hitObject, selects it in its own undo step if needed,
				// and opens its track bar menu.
				if(selectObject == null)
				{
					selectObject = hitObject;
				}

				if(selectObject != null)
				{
					if(!selectObject.selected)
					{
						UndoRedo.Hold.holdGlobal.Begin();
						document.Select(selectObject, Selection.Set);
						UndoRedo.Hold.holdGlobal.Accept();
					}

					if(selectObject.HasTrackBarMenu())
					{
						selectObject.TrackBarMenu(point[0], documentControl.PointToScreen(new Point(e.X, e.Y)));
					}
				}
			}
			else
			{
				if(selectObject != null || hitObject != null)
				{
					UndoRedo.Hold.holdGlobal.Begin();
					if(selectObject == null)
					{
						document.Select(hitObject, Selection.Set);
						UndoRedo.Hold.holdGlobal.Accept();

						documentControl.Cursor = m_cursorPan;
					}
					else
					{
						// With several objects selected, the selection is first cut to this one
						// and accepted as its own step, then a new step is opened for the drag.
						if(document.selectionLength > 1)
						{
							document.Select(selectObject, Selection.Set);
							UndoRedo.Hold.holdGlobal.Accept();
							UndoRedo.Hold.holdGlobal.Begin();
						}

						if(document.selectionLength == 1 && m_handle > -1)
						{
							// Example: handle at (10, 5) and click at (9, 4) give offset (1, 1),
							// which OnMouseMove adds back so the handle keeps that distance from
							// the pointer.
							m_offset = selectObject.GetHandlePosition(m_handle);
							m_offset.X -= point[0].X;
							m_offset.Y -= point[0].Y;

							m_selectionMode = Selection.Drag;
						}
					}
				}
				else
				{
					UndoRedo.Hold.holdGlobal.Begin();

					// Empty space: a new road is created at the click point and selected in one
					// undo step.
					document.Select(selectObject = new DrawRoad(document, point[0].X, point[0].Y), Selection.Set);
					UndoRedo.Hold.holdGlobal.Accept();

					m_selectionMode = Selection.Drag;
					m_handle = 2;

					PointF[] pointHandleToScreen = new PointF[1]{selectObject.GetHandlePosition(m_handle)};
					documentControl.renderer.transform.TransformPoints(pointHandleToScreen);

					// Moves the system cursor onto handle 2 and rewrites e.X and e.Y to that
					// point, so the pan anchor stored below matches the pointer.
					Cursor.Position = documentControl.PointToScreen(new Point(e.X = (int)pointHandleToScreen[0].X, e.Y = (int)pointHandleToScreen[0].Y));
				}
			}

			m_pointFirstLast[0].X = e.X;
			m_pointFirstLast[0].Y = e.Y;

			document.OnPostChangeSelection();
		}

		public override void OnMouseUp(object sender, ToolEventArgs e)
		{
			try
			{
				if((m_selectionMode&Selection.Drag) != 0)
				{
					// Only the first selected object is handled; a DrawRoad welds the dragged
					// handle in its own undo step.
					foreach(DrawObject i in document.selection)
					{
						UndoRedo.Hold.holdGlobal.Begin();
						if(i is DrawRoad)
						{
							(i as DrawRoad).Weld(m_handle, true);
						}
						UndoRedo.Hold.holdGlobal.Accept();
						break;
					}
				}
			}
			finally
			{
				// Runs even if welding throws, closing any step still open from the press or the
				// drag.
				UndoRedo.Hold.holdGlobal.Cancel();
				document.OnPostChangeSelection();
			}
		}

		public override void OnMouseMove(object sender, ToolEventArgs e)
		{
			PointF[] point = new PointF[1]{new PointF(e.X, e.Y)};
			documentControl.renderer.transformInvert.TransformPoints(point);

			if(!documentControl.capture)
			{
				// Without capture, selected roads preview the pointer position through their cross
				// property.
				foreach(DrawObject i in document.selection)
				{
					if(i is DrawRoad)
					{

						(i as DrawRoad).cross = new vector2(point[0]);
					}
				}

				documentControl.Update();

				int handle = -1;

				DrawObject hitObject = document.Hit(point[0], true, true, out handle, m_filter);
				DrawObject selectObject = document.Hit(point[0], true, false, out handle, m_filter);

				// Picks the selected object's handle cursor, else the select cursor over any road,
				// else the create cursor.
				documentControl.Cursor = selectObject != null ? selectObject.GetHandleCursor(handle) : (hitObject != null ? m_cursor : m_cursorCreate);
			}
			else
			{
				if((m_selectionMode&Selection.Drag) != 0)
				{
					foreach(DrawObject i in document.selection)
					{
						DrawRoad road = i as DrawRoad;
						if(road != null)
						{
							// IS CROSS.

							if(road.IsCrossHandle(m_handle))
							{
								// Dragging a cross handle splits it; the returned handle replaces
								// m_handle and the pointer and e move onto it so later deltas
								// start there.
								m_handle = road.CrossSplit(m_handle);

								// HANDLE CONVERT TO SCREEN.

								PointF[] pointHandleToScreen = new PointF[1]{road.GetHandlePosition(m_handle)};
								documentControl.renderer.transform.TransformPoints(pointHandleToScreen);

								// SET MOUSE POSITION.

								Cursor.Position = documentControl.PointToScreen(new Point(e.X = (int)pointHandleToScreen[0].X, e.Y = (int)pointHandleToScreen[0].Y));
							}

							road.cross = null;
						}

						// The offset is applied unless the object reports this handle as absolute.
						if(!m_offset.IsEmpty && !i.IsHandleAbsolute(m_handle))
						{
							point[0].X += m_offset.X;
							point[0].Y += m_offset.Y;
						}
						
						i.SetHandlePosition(m_handle, point[0]);
						break;
					}

					// The open step is accepted only once it has recorded something to restore.
					if(UndoRedo.Hold.holdGlobal.actualRestoreListSize > 0)
					{
						UndoRedo.Hold.holdGlobal.Accept();
					}

					documentControl.Update();
				}
				else
				{
					// PAN.

					m_pointFirstLast[1].X = e.X;
					m_pointFirstLast[1].Y = e.Y;

					// Converts both screen points to document units in place; with the default
					// prepend order the translation acts in document units, so a 10-pixel drag at
					// scale 2 becomes Translate(5, 0).
					documentControl.renderer.transformInvert.TransformPoints(m_pointFirstLast);

					Matrix transform = documentControl.renderer.transform;

					transform.Translate(m_pointFirstLast[1].X-m_pointFirstLast[0].X, m_pointFirstLast[1].Y-m_pointFirstLast[0].Y);

					documentControl.renderer.transform = transform;
					documentControl.Invalidate();
				}

				m_pointFirstLast[0].X = e.X;
				m_pointFirstLast[0].Y = e.Y;
			}
		}

		public override void OnMouseWheel(object sender, ToolEventArgs e)
		{
			// point[1] is the last press or move position in document units.
			PointF[] point = new PointF[2]{new PointF(e.X, e.Y), m_pointFirstLast[0]};
			documentControl.renderer.transformInvert.TransformPoints(point);

			// A wheel event during a drag of handle 0 rotates the first selected object by 5
			// around that point and recomputes m_offset so the handle keeps its place relative to
			// the pointer.
			if(documentControl.capture && (m_selectionMode&Selection.Drag) != 0 && m_handle == 0)
			{
				// ROTATE.

				foreach(DrawObject i in document.selection)
				{
					i.SetOrientation(i.orientation+(e.inner.Delta > 0 ? 5.0 : -5.0), new vector2(point[1]));

					m_offset = i.GetHandlePosition(m_handle);
					m_offset.X -= point[1].X;
					m_offset.Y -= point[1].Y;

					if(UndoRedo.Hold.holdGlobal.actualRestoreListSize > 0)
					{
						UndoRedo.Hold.holdGlobal.Accept();
					}

					break;
				}

				documentControl.Update();

				return;
			}

			// Otherwise zooms by 10 percent per wheel event; translating to the pointer, scaling
			// and translating back keeps the document point under the pointer fixed.
			float scale = e.inner.Delta > 0 ? 1.1f : 0.9f;

			Matrix transform = documentControl.renderer.transform;
		
			transform.Translate(point[0].X, point[0].Y);
			transform.Scale(scale, scale);
			transform.Translate(-point[0].X, -point[0].Y);

			documentControl.renderer.transform = transform;
			documentControl.Invalidate();
		}

		protected override void _button_Click(object sender, EventArgs e)
		{
			documentControl.tool = this;
		}

		/// <summary>
		/// Keeps every button and menu item checked exactly when this tool is the active one.
		/// </summary>
		private void _control_PostChangeTool(object sender, EventArgs e)
		{
			try
			{
				foreach(Forms.Button i in m_buttons)
				{
					i.Checked = documentControl.tool == this;
				}								

				foreach(Forms.MenuItem i in m_menuItems)
				{
					i.Checked = documentControl.tool == this;
				}								
			}
			catch(Exception x)
			{
				Console.Error.WriteLine(x);
			}
		}
	}
}
