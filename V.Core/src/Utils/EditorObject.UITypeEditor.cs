/*
 * Provides the drop-down and dialog editors a property grid uses to change values on drawing
 * objects. Each EditValue asks the host for the Windows Forms editor service and fills a list with
 * the allowed choices. It then shows the list under the property and returns the chosen item, or
 * the incoming value when nothing is chosen or an exception is caught. The service and the list
 * are stored in instance fields because the click handler runs while DropDownControl is blocking
 * and needs them to close the drop-down. Owner-drawn lists render localized names, icons or font
 * samples, and the flags editor writes every check change straight back through the property
 * descriptor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using V.Lang;


namespace V.Core.Utils
{

	/// <summary>
	/// Editor exists objects
	/// </summary>
	public class DynaObjectEditor : UITypeEditor
	{


		/// <summary>
		/// DropDown makes the grid show an arrow button; pressing it calls EditValue below.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Builds the list of dynamic objects from the edited object's document and blocks in
		/// DropDownControl until the list is closed. The selected string, if any, replaces the
		/// value.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				// When the context, its instance or the provider is missing, nothing is shown and
				// the value passes through unchanged.
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make control
						(listBox = new ListBox()).BorderStyle = BorderStyle.None;
						// Clicking an entry is what closes the drop-down; DropDownControl below
						// does not return until CloseDropDown is called or the user dismisses it.
						listBox.Click += new EventHandler(OnListBoxClick);
						// add dyn objects names
						FilmObject o = context.Instance as FilmObject;
						// If the instance is not a FilmObject or has no document, the list stays
						// empty and its height is computed as zero.
						if ((o != null) && (o.document != null))
						{
							// The leading empty entry lets the user pick no object. Because it is
							// a real item, choosing it returns String.Empty instead of the old
							// value.
							listBox.Items.Add(String.Empty);
							// Each entry reads number, colon, name; number 3 with name door gives
							// "3: door". The whole string becomes the property value, so the
							// current value is preselected only when it equals one of these
							// strings exactly.
							foreach (DynaObject dyn in o.document.dynaObjects)
								listBox.Items.Add(String.Format("{0}: {1}", dyn.number, dyn.name));
						}
						// select current item
						listBox.SelectedItem = value;
						// select height
						(listBox as Control).Height = listBox.ItemHeight * listBox.Items.Count;
						// show selector
						editorService.DropDownControl(listBox);
						// get selection
						if (listBox.SelectedItem != null)
							value = listBox.SelectedItem;
					}
			}
			catch (Exception e)
			{
				// Errors go to standard error, and the value is returned as it came in.
				Console.Error.WriteLine(e);
			}
			return value;
		}


		/// <summary>
		/// Kept per editor instance so OnListBoxClick can reach the service of the edit in
		/// progress; each EditValue call overwrites both fields.
		/// </summary>
		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;


		#region event handlers

		/// <summary>
		/// Closing the drop-down makes the pending DropDownControl call in EditValue return, after
		/// which the selection is read.
		/// </summary>
		private void OnListBoxClick(Object sender, EventArgs e)
		{
			try
			{
				editorService.CloseDropDown();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}


	/// <summary>
	/// Editor for camera types
	/// </summary>
	public class CameraTypeEditor : UITypeEditor
	{


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make control
						(listBox = new ListBox()).BorderStyle = BorderStyle.None;
						// Owner drawing lets OnListBoxDrawItem show localized names, while the
						// items themselves stay CameraType values and are returned as such.
						listBox.DrawMode = DrawMode.OwnerDrawFixed;
						listBox.Click += new EventHandler(OnListBoxClick);
						listBox.DrawItem += new DrawItemEventHandler(OnListBoxDrawItem);
						// add camera types
						listBox.Items.Add(CameraType.Dynamic);
						// Only these two values are offered; the current value is preselected when
						// it is one of them.
						listBox.Items.Add(CameraType.Static);
						// select current item
						listBox.SelectedItem = value;
						// select height
						(listBox as Control).Height = listBox.ItemHeight * listBox.Items.Count;
						// show selector
						editorService.DropDownControl(listBox);
						// get selection
						if (listBox.SelectedItem != null)
							value = listBox.SelectedItem;
					}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return value;
		}


		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;


		#region event handlers

		private void OnListBoxClick(Object sender, EventArgs e)
		{
			try
			{
				editorService.CloseDropDown();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		/// <summary>
		/// Paints one row. e.Index indexes Items, and the text is looked up under "ct_" plus the
		/// enum name, such as ct_Static, with the bare name passed as the second argument.
		/// </summary>
		private void OnListBoxDrawItem(Object sender, DrawItemEventArgs e)
		{
			try
			{
				// get item
				CameraType v = (CameraType)listBox.Items[e.Index];
				// init
				e.DrawBackground();
				// make brush
				using (Brush brush = new SolidBrush(e.ForeColor))
					// draw text
					e.Graphics.DrawString(Language.GetInstance().GetString("ct_" + v.ToString(), v.ToString()), e.Font, brush, e.Bounds);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}


	/// <summary>
	/// Editor for car types
	/// </summary>
	public class CarTypeEditor : UITypeEditor
	{


		// images for icons
		protected static ImageList images = null;


		/// <summary>
		/// Loads the icon strip once for all CarTypeEditor instances. On failure the error is
		/// logged and images stays null, so later drawing throws and is caught by each caller's
		/// handler.
		/// </summary>
		static CarTypeEditor()
		{
			try
			{
				// make image
				Image image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Core.Images.CarType.bmp"));
				// make cars icons
				(images = new ImageList()).ImageSize = new Size(20, 13);
				// Without an alpha channel, the colour of the top-left pixel is treated as
				// transparent across the whole strip.
				if (!Image.IsAlphaPixelFormat(image.PixelFormat))
					images.TransparentColor = (image as Bitmap).GetPixel(0, 0);
				// AddStrip cuts the bitmap into 20 by 13 pixel icons from left to right, so a
				// strip 140 pixels wide would give seven icons.
				images.Images.AddStrip(image);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make control
						(listBox = new ListBox()).BorderStyle = BorderStyle.None;
						listBox.DrawMode = DrawMode.OwnerDrawFixed;
						listBox.Click += new EventHandler(OnListBoxClick);
						listBox.DrawItem += new DrawItemEventHandler(OnListBoxDrawItem);
						// add cartype
						listBox.Items.Add(CarType.Car);
						listBox.Items.Add(CarType.Truck);
						listBox.Items.Add(CarType.SemiTrailer);
						listBox.Items.Add(CarType.UnsteeredTrailer);
						listBox.Items.Add(CarType.SteeredTrailer);
						listBox.Items.Add(CarType.Bus);
						listBox.Items.Add(CarType.Motorcycle);
						// select current item
						listBox.SelectedItem = value;
						// select height
						(listBox as Control).Height = listBox.ItemHeight * listBox.Items.Count;
						// show selector
						editorService.DropDownControl(listBox);
						// get selection
						if (listBox.SelectedItem != null)
							value = listBox.SelectedItem;
					}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return value;
		}

		/// <summary>
		/// Returning true makes the grid reserve a small swatch beside the value and call
		/// PaintValue to fill it.
		/// </summary>
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Draws the icon whose index is the numeric CarType value into the swatch; values of other
		/// types are left blank.
		/// </summary>
		public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
		{
			try
			{
				if (e.Value is CarType)
					e.Graphics.DrawImageUnscaled(images.Images[(Int32)e.Value], e.Bounds);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}


		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;


		#region event handlers

		private void OnListBoxClick(Object sender, EventArgs e)
		{
			try
			{
				editorService.CloseDropDown();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		/// <summary>
		/// Draws the icon 3 pixels in from the left edge at its natural size, then the localized
		/// name in the space after it.
		/// </summary>
		private void OnListBoxDrawItem(Object sender, DrawItemEventArgs e)
		{
			try
			{
				// get item
				CarType v = (CarType)listBox.Items[e.Index];
				// init
				e.DrawBackground();
				// draw icon
				e.Graphics.DrawImageUnscaled(images.Images[(Int32)v], e.Bounds.X + 3, e.Bounds.Y);
				// make text rect
				Rectangle tr = e.Bounds;
				// The text starts 30 pixels in, clear of the 20-pixel icon; a 150-pixel row leaves
				// 120 pixels for the name.
				tr.X += 30;
				// Math.Max keeps the width at least 1 when a row is narrower than 30 pixels.
				tr.Width = Math.Max(e.Bounds.Width - 30, 1);
				// make brush
				using (Brush brush = new SolidBrush(e.ForeColor))
					// draw text
					e.Graphics.DrawString(Language.GetInstance().GetString("ct_" + v.ToString(), v.ToString()), e.Font, brush, tr);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}


	/// <summary>
	/// Editor with a fixed list of values
	/// </summary>
	public class TimeLimitEditor : UITypeEditor
	{


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make control
						(listBox = new ListBox()).BorderStyle = BorderStyle.None;
						listBox.Click += new EventHandler(OnListBoxClick);
						// The items are boxed doubles, so the current value is preselected only
						// when it is a double equal to one of them. The chosen double is returned.
						listBox.Items.Add(0.015);
						listBox.Items.Add(0.030);
						listBox.Items.Add(0.045);
						listBox.Items.Add(0.060);
						// select current item
						listBox.SelectedItem = value;
						// select height
						(listBox as Control).Height = listBox.ItemHeight * listBox.Items.Count;
						// show selector
						editorService.DropDownControl(listBox);
						// get selection
						if (listBox.SelectedItem != null)
							value = listBox.SelectedItem;
					}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return value;
		}


		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;


		#region event handlers

		private void OnListBoxClick(Object sender, EventArgs e)
		{
			try
			{
				editorService.CloseDropDown();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}


	/// <summary>
	/// Editor for evaluation priorities
	/// </summary>
	public class EvaluationPriorityEditor : UITypeEditor
	{


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make control
						(listBox = new ListBox()).BorderStyle = BorderStyle.None;
						listBox.DrawMode = DrawMode.OwnerDrawFixed;
						listBox.Click += new EventHandler(OnListBoxClick);
						listBox.DrawItem += new DrawItemEventHandler(OnListBoxDrawItem);
						// add ep
						listBox.Items.Add(Evaluation.EvaluationPriority.Normal);
						listBox.Items.Add(Evaluation.EvaluationPriority.Low);
						// Preselects the current priority when it equals one of the two enum
						// values.
						listBox.SelectedItem = value;
						// select height
						(listBox as Control).Height = listBox.ItemHeight * listBox.Items.Count;
						// show selector
						editorService.DropDownControl(listBox);
						// get selection
						if (listBox.SelectedItem != null)
							value = listBox.SelectedItem;
					}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return value;
		}


		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;


		#region event handlers

		private void OnListBoxClick(Object sender, EventArgs e)
		{
			try
			{
				editorService.CloseDropDown();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		/// <summary>
		/// The text key is "ep_" plus the enum name, such as ep_Low, with the bare name passed as
		/// the second argument.
		/// </summary>
		private void OnListBoxDrawItem(Object sender, DrawItemEventArgs e)
		{
			try
			{
				// get type
				Evaluation.EvaluationPriority v = (Evaluation.EvaluationPriority)listBox.Items[e.Index];
				// init
				e.DrawBackground();
				// make brush
				using (Brush brush = new SolidBrush(e.ForeColor))
					// draw text
					e.Graphics.DrawString(Language.GetInstance().GetString("ep_" + v.ToString(), v.ToString()), e.Font, brush, e.Bounds);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}


	/// <summary>
	/// Editor for film names
	/// </summary>
	public class FilmNameEditor : UITypeEditor
	{


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make control
						(listBox = new ListBox()).BorderStyle = BorderStyle.None;
						listBox.Click += new EventHandler(OnListBoxClick);
						// add film names
						FilmObject o = context.Instance as FilmObject;
						// Gathers the film names used by every FilmObject in the same document, so
						// the user can pick a name that already exists.
						if ((o != null) && (o.document != null))
							foreach (DrawObject obj in o.document.drawObjects)
								if (obj is FilmObject)
								{
									// Null and empty names are skipped.
									String n = (obj as FilmObject).filmName;
									// FindStringExact is not case-sensitive, so "Intro" and
									// "intro" are listed once, under whichever comes first. The
									// height uses at least one row so an empty list still gets a
									// visible drop-down.
									if ((n != null) && (n.Length > 0) && (listBox.FindStringExact(n) < 0))
										listBox.Items.Add(n);
								}
						// select current item
						listBox.SelectedItem = value;
						// select height
						(listBox as Control).Height = listBox.ItemHeight * Math.Max(listBox.Items.Count, 1);
						// show selector
						editorService.DropDownControl(listBox);
						// get selection
						if (listBox.SelectedItem != null)
							value = listBox.SelectedItem;
					}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return value;
		}


		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;


		#region event handlers

		private void OnListBoxClick(Object sender, EventArgs e)
		{
			try
			{
				editorService.CloseDropDown();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}


	/// <summary>
	/// Editor for fonts
	/// </summary>
	public class FontNameEditor : UITypeEditor
	{


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make control
						listBox = new ListBox();
						// Items are FontFamily objects, but the property holds a family name
						// string; the conversion happens in both directions below.
						listBox.BorderStyle = BorderStyle.None;
						listBox.DrawMode = DrawMode.OwnerDrawFixed;
						listBox.Click += new EventHandler(OnListBoxClick);
						listBox.DrawItem += new DrawItemEventHandler(OnListBoxDrawItem);
						// add fonts
						listBox.Items.AddRange(FontFamily.Families);
						// Preselects by comparing names, because a string never equals a
						// FontFamily item. A value that is not a string, or an unknown name,
						// leaves nothing selected.
						if (value is String)
							foreach (FontFamily item in listBox.Items)
								if (item.Name == (String)value)
								{
									listBox.SelectedItem = item;
									break;
								}
						// select height
						(listBox as Control).Height = listBox.ItemHeight * Math.Min(listBox.Items.Count, 10);
						// show selector
						editorService.DropDownControl(listBox);
						// get selection
						if (listBox.SelectedItem != null)
							value = (listBox.SelectedItem as FontFamily).Name;
					}
			}
			catch (Exception e)
			{
				// On error, the original name is returned.
				Console.Error.WriteLine(e);
			}
			return value;
		}

		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Fills the grid swatch with the highlight colour and writes "abc" in an 8-point font of
		/// the named family. Any exception simply leaves the swatch as drawn so far.
		/// </summary>
		public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
		{
			try
			{
				if (e.Value is String)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
					using (Font f = new Font(e.Value.ToString(), 8))
						e.Graphics.DrawString("abc", f, SystemBrushes.HighlightText, e.Bounds);
				}
			}
			catch (Exception) { }
		}


		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;


		#region event handlers

		private void OnListBoxClick(Object sender, EventArgs e)
		{
			try
			{
				editorService.CloseDropDown();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		/// <summary>
		/// Each row shows a 22-pixel highlighted box holding an "abc" sample in that family,
		/// followed by the family name.
		/// </summary>
		private void OnListBoxDrawItem(Object sender, DrawItemEventArgs e)
		{
			try
			{
				// get item
				FontFamily v = (FontFamily)listBox.Items[e.Index];
				// init
				e.DrawBackground();
				// make highlighted rect
				e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds.X + 1, e.Bounds.Y + 1, 22, e.Bounds.Height - 1);
				// make highlight rect
				Rectangle hr = e.Bounds;
				// Creating a Font can throw for families that lack the regular style. This inner
				// catch drops only the sample, so the name is still drawn.
				try
				{
					hr.Width = 22;
					// draw font sample
					using (Font f = new Font(v, 8))
						e.Graphics.DrawString("abc", f, SystemBrushes.HighlightText, hr);
				}
				catch (Exception) { }
				// make text rect
				Rectangle tr = e.Bounds;
				// The name starts 30 pixels in, past the 22-pixel sample box; Math.Max keeps the
				// text width at least 1 on narrow rows.
				tr.X += 30;
				tr.Width = Math.Max(e.Bounds.Width - 30, 1);
				// make brush
				using (Brush brush = new SolidBrush(e.ForeColor))
					// draw text
					e.Graphics.DrawString(v.Name, e.Font, brush, tr);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}


	/// <summary>
	/// Editor for image files
	/// </summary>
	public class ImageFileEditor : UITypeEditor
	{


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Modal makes the grid show an ellipsis button instead of a drop-down arrow.
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// The editor service is only checked for presence; the file dialog is shown by itself, and
		/// the chosen path replaces the value only when the user confirms with OK.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make dialog
						OpenFileDialog fileDialog = new OpenFileDialog();
						// The title comes from the dialog strings under "openproject", with
						// "Open..." passed as the second argument.
						fileDialog.Title = Language.GetInstance().GetDialogString("openproject", "Open...");
						// The first filter also accepts .avi files alongside the three image
						// formats; the second shows every file.
						fileDialog.Filter = "Image files (*.bmp;*.jpg;*.png;*.avi)|*.bmp;*.jpg;*.png;*.avi|All files (*.*)|*.*";
						// RestoreDirectory puts the process's current directory back after the
						// dialog closes, so browsing elsewhere does not change relative paths.
						fileDialog.RestoreDirectory = true;
						// show dialog
						if (fileDialog.ShowDialog() == DialogResult.OK)
							value = fileDialog.FileName;
					}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return value;
		}


		private IWindowsFormsEditorService editorService = null;
	}


	/// <summary>
	/// Editor with a fixed list of small values
	/// </summary>
	public class PrecisionEditor : UITypeEditor
	{


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make control
						(listBox = new ListBox()).BorderStyle = BorderStyle.None;
						listBox.Click += new EventHandler(OnListBoxClick);
						// Offers four fixed doubles from coarse to fine; preselection and the
						// result work as in TimeLimitEditor.
						listBox.Items.Add(0.005);
						listBox.Items.Add(0.001);
						listBox.Items.Add(0.0005);
						listBox.Items.Add(0.0001);
						// select current item
						listBox.SelectedItem = value;
						// select height
						(listBox as Control).Height = listBox.ItemHeight * listBox.Items.Count;
						// show selector
						editorService.DropDownControl(listBox);
						// get selection
						if (listBox.SelectedItem != null)
							value = listBox.SelectedItem;
					}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return value;
		}


		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;


		#region event handlers

		private void OnListBoxClick(Object sender, EventArgs e)
		{
			try
			{
				editorService.CloseDropDown();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}


	/// <summary>
	/// Tollway IP preset evaluation criteria editor
	/// </summary>
	public class IPcriteriaEditor : UITypeEditor
	{


		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				if ((context != null) && (context.Instance != null) && (provider != null))
					// get service
					if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
					{
						// make control
						(listBox = new ListBox()).BorderStyle = BorderStyle.None;
						listBox.DrawMode = DrawMode.OwnerDrawFixed;
						listBox.Click += new EventHandler(OnListBoxClick);
						listBox.DrawItem += new DrawItemEventHandler(OnListBoxDrawItem);
						// add criteria
						listBox.Items.Add(IPpreset.IPcriteria.distance);
						listBox.Items.Add(IPpreset.IPcriteria.time);
						listBox.SelectedItem = value;
						// select height
						(listBox as Control).Height = listBox.ItemHeight * listBox.Items.Count;
						// show selector
						editorService.DropDownControl(listBox);
						// get selection
						if (listBox.SelectedItem != null)
							value = listBox.SelectedItem;
					}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return value;
		}


		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;


		#region event handlers

		private void OnListBoxClick(Object sender, EventArgs e)
		{
			try
			{
				editorService.CloseDropDown();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		/// <summary>
		/// Unlike the other editors, the text key here is the bare enum name, which is also passed
		/// as the second argument.
		/// </summary>
		private void OnListBoxDrawItem(Object sender, DrawItemEventArgs e)
		{
			try
			{
				// get type
				IPpreset.IPcriteria v = (IPpreset.IPcriteria)listBox.Items[e.Index];
				// init
				e.DrawBackground();
				// make brush
				using (Brush brush = new SolidBrush(e.ForeColor))
					// draw text
					e.Graphics.DrawString(Language.GetInstance().GetString(v.ToString(), v.ToString()), e.Font, brush, e.Bounds);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}


	/// <summary>
	/// Tollway IP preset evaluation type editor
	/// </summary>
	public class IPtypeEditor : UITypeEditor
	{


		/// <summary>
		/// Wraps one IPtype flag so the checked list displays its localized name through ToString
		/// while OnItemCheck can still read the flag.
		/// </summary>
		public class IPtypeItem
		{


			public IPpreset.IPtype value = IPpreset.IPtype.none;


			public IPtypeItem()
			{
			}

			public IPtypeItem(IPpreset.IPtype value)
			{
				this.value = value;
			}


			/// <summary>
			/// The key is "it_" plus the flag name, such as it_contact, with the bare name as the
			/// second argument.
			/// </summary>
			public override String ToString()
			{
				return Language.GetInstance().GetString("it_" + value.ToString(), value.ToString());
			}
		}


		/// <summary>
		/// Lets the user combine several IPtype flags by ticking boxes in a drop-down.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			try
			{
				// The context is kept for OnItemCheck, which writes each change back through it.
				// An IPtype value is copied into types before the list is built; any other value
				// leaves types as it was.
				if ((this.context = context) != null)
					if ((context.Instance != null) && (provider != null))
						// get service
						if ((editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService) != null)
						{
							// parse wo notify
							if (value is IPpreset.IPtype)
								types = (IPpreset.IPtype)value;
							// make control
							(checkedListBox = new CheckedListBox()).BorderStyle = BorderStyle.None;
							// CheckOnClick makes a single click toggle a box. Nothing closes the
							// drop-down on click, so the user can set several flags before
							// dismissing it.
							checkedListBox.CheckOnClick = true;
							checkedListBox.ItemCheck += new ItemCheckEventHandler(OnItemCheck);
							// add types
							foreach (IPpreset.IPtype t in new IPpreset.IPtype[] { IPpreset.IPtype.contact, IPpreset.IPtype.sequence, IPpreset.IPtype.step })
							{
								// Each flag is checked if its bit is already in types.
								// SetItemChecked raises ItemCheck, but OR-ing a bit that is
								// already set leaves types unchanged.
								Int32 i = checkedListBox.Items.Add(new IPtypeItem(t));
								if ((types & t) != 0)
									checkedListBox.SetItemChecked(i, true);
							}
							// select height
							(checkedListBox as Control).Height = checkedListBox.ItemHeight * checkedListBox.Items.Count;
							// show selector
							editorService.DropDownControl(checkedListBox);
							// return parsed value
							value = (Object)types;
						}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
			return value;
		}


		private ITypeDescriptorContext context = null;
		private IWindowsFormsEditorService editorService = null;
		private CheckedListBox checkedListBox = null;
		/// <summary>
		/// Holds the combined flags while the drop-down is open, and is returned as the new value
		/// once DropDownControl returns.
		/// </summary>
		private IPpreset.IPtype types = IPpreset.IPtype.none;


		#region event handlers

		/// <summary>
		/// ItemCheck fires before the box changes state, so e.NewValue is used rather than the
		/// current check. Starting from contact and step, unchecking step clears that bit and
		/// leaves contact alone. The result is pushed to the instance at once, so the grid updates
		/// while the list is still open.
		/// </summary>
		private void OnItemCheck(Object sender, ItemCheckEventArgs e)
		{
			try
			{
				// add type
				if (e.NewValue == CheckState.Checked)
					types |= (checkedListBox.Items[e.Index] as IPtypeItem).value;
				// remove type
				else
					types &= ~(checkedListBox.Items[e.Index] as IPtypeItem).value;
				// update propertygrid
				if (context != null)
					context.PropertyDescriptor.SetValue(context.Instance, types);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		#endregion
	}
}
