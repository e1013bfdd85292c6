/*
 * Prints the current document on one landscape page, with the drawing in the upper area and a
 * legend beneath it. Print, print preview and page setup are reached through a toolbar button with
 * a drop-down arrow and through a Project menu item. The nested PrintDocument clips the page to
 * the drawing area and draws the document through a PrintRenderer that applies the document's
 * printer transform. It then writes a license line, the printed scale, one colored line per
 * dynamic object and, for some license names, a watermark. The static Document.pageSettings and
 * Document.pageMargins are shared: the constructor forces landscape, and each dialog handler
 * recomputes pageMargins afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Windows.Forms;
using V.Core;
using V.Forms;
using V.Lang;
using static V.Forms.Teacher;

namespace V.Tools {
	////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Print
	/// </summary>
  public class Print : V.Core.Tool {
		/// <summary>
		/// Lays out and prints the document's single page; each print or preview builds a new
		/// instance for the document control it is given.
		/// </summary>
		public class PrintDocument : System.Drawing.Printing.PrintDocument {
			/// <summary>
			/// Supplies the document, whose drawing and dynaObjects are printed, and the font used
			/// for every text line.
			/// </summary>
			protected DocumentControl m_documentControl = null;
			
			//------------------------------------------------------------------------------
			public PrintDocument(DocumentControl documentControl) {
				// Assigns the shared static page settings, so choices made in page setup carry
				// into every later print and preview.
				DefaultPageSettings = Document.pageSettings;
				m_documentControl = documentControl;
			}
			//------------------------------------------------------------------------------
			protected override void OnPrintPage(System.Drawing.Printing.PrintPageEventArgs e) {
				try {
					// The base call raises the PrintPage event before this page is laid out.
					base.OnPrintPage(e);

					const float m_dpi = 14.4F;
					// The legend reserves 28 units for the scale line plus 17 per dynamic object,
					// since (int)(14.4*2.0) is 28 and (int)(14.4*1.2) is 17; three objects reserve
					// 28+51=79.
					int height = (int)(m_dpi*2.0F) + (int)(m_dpi*1.2F)*m_documentControl.document.dynaObjects.Count;
					// The same 28 units are left free above the drawing at the top of the margin
					// box, where the license line is written.
					int top = (int)(m_dpi*2.0F);
					int scale = 1;

					// The drawing area starts 28 below the top margin; with a margin height of 700
					// and three objects it is 700-79-28=593 high.
					Rectangle rc = new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top + top, e.MarginBounds.Width, e.MarginBounds.Height - height - top);
					// Clipping to rc keeps the drawing off the license line and the legend.
					e.Graphics.Clip = new Region(rc);
					
					// Disposing the renderer at the end of the block only drops its reference to
					// the page Graphics.
					using (IRenderer renderer = new PrintRenderer()) {
						PaintEventArgs pea = new PaintEventArgs(e.Graphics, rc);
						// The page transform is saved here because Start replaces it with the
						// document's printer transform.
						Matrix transform = e.Graphics.Transform;
						
						// The transform must be set before Start, because Start installs it on the
						// Graphics and builds its clip from the inverse.
						renderer.transform = m_documentControl.document.GetPrinterTransform();
						// Start returns false when it caught an error; the document is then not
						// drawn, but the text below is still printed.
						if (renderer.Start(pea, rc.Size, null)) {
							m_documentControl.document.Draw(renderer);
							renderer.End(pea);
						}
						// Restoring the saved transform puts the text that follows back into page
						// units.
						e.Graphics.Transform = transform;

						// Derives the printed ratio from the x scale of the renderer transform, in
						// hundredths of an inch per centimetre, as the document's printer scale does:
						// an element of 0.1 gives 39.37/0.1, about 394, printed as "1 : 394".
						scale = (int)Math.Round(39.37007874015748/renderer.transform.Elements[0]);
					}

					// The scale text, right-aligned at rc.Right, and the first legend line, at
					// rc.Left, share this y, 14 below the drawing's bottom; each further object
					// moves down 17.
					height = rc.Bottom + (int)m_dpi;
					// Widening the clip back to the margin box lets the text outside rc show.
					e.Graphics.Clip = new Region(e.MarginBounds);
					// GDI+ places text in page units, here hundredths of an inch; libgdiplus places
					// a printer's text in points whatever the page unit, so under Mono the text of a
					// printed page is placed in points.
					float textUnit = Type.GetType("Mono.Runtime") != null && !PrintController.IsPreview ? 0.72F : 1.0F;
					// Every text position is multiplied by textUnit; a left margin of 100 gives
					// x=72 when printing under Mono and x=100 otherwise, one inch in both cases.
					e.Graphics.DrawString(String.Format(Language.languageGlobal.GetFormat("license", "{0} license: {1}"), Application.ProductName, VCLinfo.name), m_documentControl.Font, Brushes.Black, e.MarginBounds.Left*textUnit, e.MarginBounds.Top*textUnit);

					using (StringFormat format = new StringFormat()) {
						format.Alignment = StringAlignment.Far;
						// The ratio is right-aligned so that it ends at the drawing's right edge.
						e.Graphics.DrawString(String.Format("1 : {0}", scale), m_documentControl.Font, Brushes.Black, rc.Right*textUnit, height*textUnit, format);
					}
					
					// Legend lines follow the order of dynaObjects, each in the object's own
					// color; with no objects only the license and scale lines are printed.
					foreach (DrawDynaObject o in m_documentControl.document.dynaObjects) {
						string text = o.number + ": " + o.name;
						// Only DrawCar objects append their driver name, giving lines such as "2:
						// name; driver".
						if (o is DrawCar) {
							text += "; " + (o as DrawCar).driverName;
						}
						// A brush is created and disposed for each line because every object has
						// its own color.
						using (Brush brush = new SolidBrush(o.color)) {
							e.Graphics.DrawString(text, m_documentControl.Font, brush, rc.Left*textUnit, height*textUnit);
						}
						height += (int)(m_dpi*1.2F);
					}

					// The watermark is drawn only when the license name contains "student" in any
					// letter case; a null name skips it.
					if (VCLinfo.name != null && VCLinfo.name.ToLower().IndexOf("student") > -1) {
						using (StringFormat format = new StringFormat()) {
							format.Alignment = StringAlignment.Center;
							format.LineAlignment = StringAlignment.Center;
							using (Font font = new Font(m_documentControl.Font.FontFamily, 48.0F, FontStyle.Bold)) {
								using (Brush brush = new SolidBrush(Color.FromArgb(100, 255, 0, 0))) {
									// The 48-point bold red text, at alpha 100 of 255, is centred
									// on the drawing area, scaled by textUnit like the other text.
									e.Graphics.DrawString("only for student purpose", font, brush, new RectangleF(rc.X*textUnit, rc.Y*textUnit, rc.Width*textUnit, rc.Height*textUnit), format);
								}
							}
						}
					}
				}
				catch (Exception ex) {
					// Any error ends the layout and goes only to the trace output; the page is
					// still closed below.
					Trace.WriteLine(ex);
				}
				// HasMorePages is false on every path, including after an error, so the output is
				// always a single page.
				e.HasMorePages = false;
			}
			////////////////////////////////////////////////////////////////////////////
			/// <summary>
			/// PrintRenderer
			/// </summary>
			private class PrintRenderer : V.Core.IRenderer, IDisposable {
				/// <summary>
				/// Holds the page Graphics from Start until Dispose; the drawing members below
				/// write directly to it.
				/// </summary>
				private System.Drawing.Graphics m_gc = null;
				/// <summary>
				/// m_transform maps document coordinates onto the page; the transform setter keeps
				/// m_transformInvert in step so that regions given in page coordinates can be
				/// mapped back.
				/// </summary>
				private Matrix m_transform = new Matrix();
				private Matrix m_transformInvert = new Matrix();
				//------------------------------------------------------------------------------
				public PrintRenderer() {}
				//------------------------------------------------------------------------------
				~PrintRenderer() {
					// The finalizer only records in the trace that the object was finalized.
					Trace.WriteLine(GetType(), "destruct");
				}
				//------------------------------------------------------------------------------
				public void Dispose() {
					// The Graphics belongs to the print event, so Dispose only drops the reference
					// and does not dispose it.
					m_gc = null;
				}
				//------------------------------------------------------------------------------
				Matrix IRenderer.transform {
					get {return m_transform;}
					set {
						try {
							(m_transformInvert = (m_transform = value).Clone()).Invert();
							// Before Start there is no Graphics, so the setter only stores the
							// matrices.
							if (m_gc != null) {
								m_gc.Transform = m_transform;
							}
						}
						catch (Exception ex) {
							Console.Error.WriteLine(ex);
						}
					}
				}
				//------------------------------------------------------------------------------
				Matrix IRenderer.transformInvert {
					get {return m_transformInvert;}
				}
				//------------------------------------------------------------------------------
				Region IRenderer.clip {
					// Before Start the clip reads as null.
					get {return (m_gc != null) ? m_gc.Clip : null;}
					set {
						try {
							if (m_gc != null) {
								// Cloning keeps the caller's region from being transformed in
								// place.
								Region clip = value.Clone();
								clip.Transform(m_transformInvert);
								m_gc.Clip = clip;
							}
						}
						catch (Exception ex) {
							Console.Error.WriteLine(ex);
						}
					}
				}
				//------------------------------------------------------------------------------
				private bool validate() {
					return m_gc != null;
				}
				//------------------------------------------------------------------------------
				bool IRenderer.Start(PaintEventArgs e, Size clientSize, Brush backgroundBrush) {
					try {
						// The page clip rectangle is mapped through the inverse into document
						// coordinates, so that once the Graphics transform is set the clip lands
						// on the same page area.
						Region clip = new Region(e.ClipRectangle);
						clip.Transform(m_transformInvert);

						m_gc = e.Graphics;
						m_gc.Transform = m_transform;
						m_gc.Clip = clip;
						// Print passes a null brush, so the page is not filled behind the drawing.
						if (backgroundBrush != null) {
							m_gc.FillRegion(backgroundBrush, m_gc.Clip);
						}
					}
					catch (Exception ex) {
						Console.Error.WriteLine(ex);
						// Clearing m_gc on failure makes validate, and so Start, return false.
						m_gc = null;
					}
					return validate();
				}
				//------------------------------------------------------------------------------
				void IRenderer.End(PaintEventArgs e) {}
				//------------------------------------------------------------------------------
				void IRenderer.End(IRenderer renderer) {}
				//------------------------------------------------------------------------------
				void IRenderer.Clear(Brush backgroundBrush) {
					try {
						// A failed fill is ignored, leaving the page as it was.
						m_gc.FillRegion(backgroundBrush, m_gc.Clip);
					}
					catch {}
				}
				//------------------------------------------------------------------------------
				bool IRenderer.Cull(RectangleF rc) {
					// Returns true when rc, in document coordinates, lies wholly outside the clip,
					// so callers can skip drawing it.
					return !m_gc.Clip.IsVisible(rc);
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawLine(Pen pen, float x1, float y1, float x2, float y2) {
					m_gc.DrawLine(pen, x1, y1, x2, y2);
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawLine(Pen pen, PointF pt1, PointF pt2) {
					m_gc.DrawLine(pen, pt1, pt2);
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawLines(Pen pen, PointF[] pts) {
					try {
						m_gc.DrawLines(pen, pts);
					}
					catch {}
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawEllipse(Pen pen, float x, float y, float width, float height) {
					m_gc.DrawEllipse(pen, x, y, width, height);
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawEllipse(Pen pen, RectangleF rc) {
					m_gc.DrawEllipse(pen, rc);
				}
				//------------------------------------------------------------------------------
				void IRenderer.FillEllipse(Brush brush, float x, float y, float width, float height) {
					m_gc.FillEllipse(brush, x, y, width, height);
				}
				//------------------------------------------------------------------------------
				void IRenderer.FillEllipse(Brush brush, RectangleF rc) {
					m_gc.FillEllipse(brush, rc);
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawRectangle(Pen pen, float x, float y, float width, float height) {
					m_gc.DrawRectangle(pen, x, y, width, height);
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawRectangle(Pen pen, RectangleF rc) {
					m_gc.DrawRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height);
				}
				//------------------------------------------------------------------------------
				void IRenderer.FillRectangle(Brush brush, float x, float y, float width, float height) {
					m_gc.FillRectangle(brush, x, y, width, height);
				}
				//------------------------------------------------------------------------------
				void IRenderer.FillRectangle(Brush brush, RectangleF rc) {
					m_gc.FillRectangle(brush, rc);
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawPolygon(Pen pen, PointF[] points) {
					try {
						m_gc.DrawPolygon(pen, points);
					}
					catch {}
				}
				//------------------------------------------------------------------------------
				void IRenderer.FillPolygon(Brush brush, PointF[] points) {
					try {
						// Winding mode also fills the parts where the outline overlaps itself,
						// which the default alternate mode would leave empty.
						m_gc.FillPolygon(brush, points, FillMode.Winding);
					}
					catch {}
				}
				//------------------------------------------------------------------------------
				void IRenderer.FillPolygon(Color[] colors, PointF[] points) {
					try {
						// One color is needed per vertex; if the lengths differ, nothing is drawn.
						if (colors.Length != points.Length) {
							return;
						}
						using (GraphicsPath path = new GraphicsPath()) {
							path.AddPolygon(points);
							using (PathGradientBrush brush = new PathGradientBrush(points)) {
								brush.SurroundColors = colors;
								// The gradient's centre is put on the first vertex, with the first
								// color, so the fill spreads from that vertex toward the colors of
								// the others.
								brush.CenterColor = colors[0];
								brush.CenterPoint = points[0];
								m_gc.FillPath(brush, path);
							}
						}
					}
					catch {}
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawRoundRectangle(Pen pen, float x, float y, float width, float height, float arcWidth, float arcHeight) {
					// Each corner radius is clamped to half the side: a box 10 wide with arcWidth
					// 8 uses 5, and its straight top and bottom edges shrink to zero length.
					float arcW = Math.Min(arcWidth, width/2);
					float arcH = Math.Min(arcHeight, height/2);
					float x1 = x;
					float y1 = y;
					// x2 and y2 are where the straight edges leave the top-left arc, x3 and y3
					// where they meet the bottom-right arc, and x4 and y4 are the far sides.
					float x2 = x + arcW;
					float y2 = y + arcH;
					float x3 = x - arcW + width;
					float y3 = y - arcH + height;
					float x4 = x + width;
					float y4 = y + height;

					// Angles run clockwise from 0 degrees, so the arcs trace the bottom-right,
					// bottom-left, top-left and top-right corners, each inside an arcW*2 by arcH*2
					// box.
					m_gc.DrawArc(pen, x3 - arcW, y3 - arcH,  arcW*2, arcH*2,   0, 90);
					m_gc.DrawArc(pen, x1       , y3 - arcH,  arcW*2, arcH*2,  90, 90);
					m_gc.DrawArc(pen, x1       , y1       ,  arcW*2, arcH*2, 180, 90);
					m_gc.DrawArc(pen, x3 - arcW, y1       ,  arcW*2, arcH*2, 270, 90);

					// The straight lines join the arc ends on the top, bottom, left and right
					// sides.
					m_gc.DrawLine(pen, x2, y1, x3, y1);
					m_gc.DrawLine(pen, x2, y4, x3, y4);
					m_gc.DrawLine(pen, x1, y2, x1, y3);
					m_gc.DrawLine(pen, x4, y2, x4, y3);
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawRoundRectangle(Pen pen, RectangleF rc, float arcWidth, float arcHeight) {
					(this as IRenderer).DrawRoundRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height, arcWidth, arcHeight);
				}
				//------------------------------------------------------------------------------
				void IRenderer.FillRoundRectangle(Brush brush, float x, float y, float width, float height, float arcWidth, float arcHeight) {
					float arcW = Math.Min(arcWidth, width/2);
					float arcH = Math.Min(arcHeight, height/2);
					float x1 = x;
					float y1 = y;
					float x2 = x + arcW;
					float y2 = y + arcH;
					float x3 = x - arcW + width;
					float y3 = y - arcH + height;
	
					// The four corner pies and the five rectangles below (left strip, right strip,
					// top strip, bottom strip and centre) together tile the rounded shape without
					// gaps.
					m_gc.FillPie(brush, x3 - arcW, y3 - arcH,  arcW*2, arcH*2,   0, 90);
					m_gc.FillPie(brush, x1       , y3 - arcH,  arcW*2, arcH*2,  90, 90);
					m_gc.FillPie(brush, x1       , y1       ,  arcW*2, arcH*2, 180, 90);
					m_gc.FillPie(brush, x3 - arcW, y1       ,  arcW*2, arcH*2, 270, 90);
					
					m_gc.FillRectangle(brush, x1    , y2, arcW    , height - arcH*2);
					m_gc.FillRectangle(brush, x3    , y2, arcW    , height - arcH*2);
					m_gc.FillRectangle(brush, x2    , y1, width-arcW*2, arcH);
					m_gc.FillRectangle(brush, x2    , y3, width-arcW*2, arcH);
					m_gc.FillRectangle(brush, x2    , y2, width-arcW*2, height-arcH*2);
				}
				//------------------------------------------------------------------------------
				void IRenderer.FillRoundRectangle(Brush brush, RectangleF rc, float arcWidth, float arcHeight) {
					(this as IRenderer).FillRoundRectangle(brush, rc.X, rc.Y, rc.Width, rc.Height, arcWidth, arcHeight);
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format) {
					try {
						m_gc.DrawString(s, font, brush, layoutRectangle, format);
					}
					catch {}
				}
				//------------------------------------------------------------------------------
				SizeF IRenderer.MeasureString(string s, Font font, SizeF layoutArea, StringFormat stringFormat) {
					try {
						return m_gc.MeasureString(s, font, layoutArea, stringFormat);
					}
					catch {}
					// On failure the measurement is an empty size rather than an exception.
					return SizeF.Empty;
				}
				//------------------------------------------------------------------------------
				void IRenderer.FillRegion(Brush brush, Region region) {
					try {
						m_gc.FillRegion(brush, region);
					}
					catch {}
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawImage(Image image, RectangleF rc) {
					try {
						m_gc.DrawImage(image, rc);
					}
					catch {}
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawImage(Image image, PointF[] plgpts, PointF[] clip) {
					try {
						// A clip polygon needs at least three points; otherwise the image is drawn
						// under the current clip.
						if (clip != null && clip.Length > 2) {
							Region clipOld = m_gc.Clip;
							try {
								using (GraphicsPath path = new GraphicsPath(FillMode.Winding)) {
									path.AddPolygon(clip);
									using (Region clipReg = new Region(path)) {
										// Intersecting with the old clip keeps the image inside
										// both the polygon and the page's clip.
										clipReg.Intersect(clipOld);
										m_gc.Clip = clipReg;
										V.Renderer.GDIPlus.DrawParallelogram(m_gc, image, plgpts);
										m_gc.Clip = clipOld;
									}
								}
							}
							finally {
								// The finally block restores the old clip even if drawing the
								// image throws.
								m_gc.Clip = clipOld;
							}
						}
						else {
							V.Renderer.GDIPlus.DrawParallelogram(m_gc, image, plgpts);
						}
					}
					catch {}
				}
				//------------------------------------------------------------------------------
				void IRenderer.DrawBeziers(Pen pen, PointF[] pts) {
					try {
						m_gc.DrawBeziers(pen, pts);
					}
					catch {}
				}
				//------------------------------------------------------------------------------
			}
		}
		//------------------------------------------------------------------------------
		public Print(DocumentControl documentControl) : base(documentControl) {
			// Buttons follow teacherGlobal's state from construction on; Dispose removes this
			// handler again.
			teacherGlobal.ChangeState += new EventHandler(_teacherGlobal_ChangeState);
			try {
				// Every Print tool that is built sets the shared page settings to landscape.
				Document.pageSettings.Landscape = true;
				// pageMargins is the printable box as left, top, width and height; a 1100 by 850
				// landscape page with margins of 100 gives (100, 100, 900, 650).
				Document.pageMargins = new Rectangle(Document.pageSettings.Margins.Left, Document.pageSettings.Margins.Top, Document.pageSettings.Bounds.Width - Document.pageSettings.Margins.Left - Document.pageSettings.Margins.Right, Document.pageSettings.Bounds.Height - Document.pageSettings.Margins.Top - Document.pageSettings.Margins.Bottom);
			}
			catch(Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
		//------------------------------------------------------------------------------
		public override void Dispose() {
			try {
				// Removing a new delegate works because delegates for the same method and target
				// compare equal.
				teacherGlobal.ChangeState -= new EventHandler(_teacherGlobal_ChangeState);
			}
			catch(Exception ex) {
				Console.Error.WriteLine(ex);
			}
			base.Dispose();
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override bool hasControl {
			get {return true;}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override bool hasMenuItem {
			get {return true;}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override bool hasIcon {
			get {return true;}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override string name {
			get {return Language.languageGlobal.GetMenuItem("print", "Print");}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override Control control {
			get {
				V.Forms.Button button = (V.Forms.Button)base.control;
				// The button is widened by the drop-down arrow's width, so the 24-pixel icon keeps
				// its space.
				button.Size = new Size(24 + V.Forms.Button.DropDownButtonWidth, 24);
				button.DropDownButton = true;
				return button;
			}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override string[] menuItemPath {
			get {return new string[] {Language.languageGlobal.GetMenuItem("project", "Project")};}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override Bitmap icon {
			get {return (Bitmap)Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Print.png"));}
		}
		//------------------------------------------------------------------------------
		[Browsable(false)]
		public override string description {
			get {return Language.languageGlobal.GetToolTip("print", "Print");}
		}
		//------------------------------------------------------------------------------
		private void _printPreview_Click(object sender, EventArgs e) {
			try {
				PreviewForm previewForm = new PreviewForm();
				// The preview gets its own PrintDocument, laid out through the same OnPrintPage as
				// a real print.
				previewForm.Document = new PrintDocument(documentControl);
				previewForm.ShowDialog();
				// Recomputing after the dialog closes keeps pageMargins matching the shared
				// settings, whatever the dialog left in them.
				Document.pageMargins = new Rectangle(Document.pageSettings.Margins.Left, Document.pageSettings.Margins.Top, Document.pageSettings.Bounds.Width - Document.pageSettings.Margins.Left - Document.pageSettings.Margins.Right, Document.pageSettings.Bounds.Height - Document.pageSettings.Margins.Top - Document.pageSettings.Margins.Bottom);
			}
			catch(Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
		//------------------------------------------------------------------------------
		private void _pageSetup_Click(object sender, EventArgs e) {
			try {
				System.Windows.Forms.PageSetupDialog pageSetupdialog = new System.Windows.Forms.PageSetupDialog();
				// The dialog edits the shared settings object itself, not a copy.
				pageSetupdialog.PageSettings = Document.pageSettings;
				pageSetupdialog.ShowDialog();
				Document.pageMargins = new Rectangle(Document.pageSettings.Margins.Left, Document.pageSettings.Margins.Top, Document.pageSettings.Bounds.Width - Document.pageSettings.Margins.Left - Document.pageSettings.Margins.Right, Document.pageSettings.Bounds.Height - Document.pageSettings.Margins.Top - Document.pageSettings.Margins.Bottom);
			}
			catch(Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
		//------------------------------------------------------------------------------
		private void _print_Click(object sender, EventArgs e) {
			try {
				PrintDialog printDialog = new PrintDialog();
				// Each print builds a new PrintDocument, and the document is printed only when the
				// dialog returns OK.
				printDialog.Document = new PrintDocument(documentControl);
				if (printDialog.ShowDialog() == DialogResult.OK) {
					printDialog.Document.Print();
				}
				// The margins are recomputed whether the dialog was confirmed or cancelled.
				Document.pageMargins = new Rectangle(Document.pageSettings.Margins.Left, Document.pageSettings.Margins.Top, Document.pageSettings.Bounds.Width - Document.pageSettings.Margins.Left - Document.pageSettings.Margins.Right, Document.pageSettings.Bounds.Height - Document.pageSettings.Margins.Top - Document.pageSettings.Margins.Bottom);
			}
			catch(Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
		//------------------------------------------------------------------------------
		protected override void _button_Click(object sender, EventArgs e) {
			try {
				V.Forms.Button button = sender as V.Forms.Button;
				// Pressing the arrow part opens a menu of preview, page setup and print; a press
				// on the rest of the button goes straight to the print dialog.
				if (button != null && button.DropDownPushed) {
					V.Forms.ContextMenu contextMenu = new V.Forms.ContextMenu();
					contextMenu.MenuItems.Add(new V.Forms.MenuItem(Language.languageGlobal.GetMenuItem("printpreview", "Print Preview..."), new EventHandler(_printPreview_Click)));
					contextMenu.MenuItems.Add(new V.Forms.MenuItem(Language.languageGlobal.GetMenuItem("pagesetup", "Page Setup..."), new EventHandler(_pageSetup_Click)));
					contextMenu.MenuItems.Add(new V.Forms.MenuItem("-"));
					contextMenu.MenuItems.Add(new V.Forms.MenuItem(Language.languageGlobal.GetMenuItem("print", "Print..."), new EventHandler(_print_Click)));
					// The menu opens just below the button's bottom edge.
					contextMenu.Show(button, new Point(0, button.Height));
				}
				else {
					// A sender that is not a V.Forms.Button also lands here and opens the print
					// dialog.
					_print_Click(sender, e);
				}
			}
			catch(Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
		//------------------------------------------------------------------------------
		private void _teacherGlobal_ChangeState(object sender, EventArgs e) {
			try {
				// m_buttons is inherited from Tool; each of its buttons is disabled while
				// teacherGlobal is active.
				foreach (System.Windows.Forms.Button button in m_buttons) {
					button.Enabled = !teacherGlobal.active;
				}
			}
			catch(Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
		//------------------------------------------------------------------------------
	}
}
