/*
 * Drop-down property editor for bool values. It shows a two-row list holding true and false, each
 * row owner-drawn with an icon and a label, and the property grid also paints the current value
 * with the same icons. The icons come from one embedded bitmap strip that is loaded once in the
 * static constructor. If loading fails, imageList stays null, and the later drawing calls catch
 * the resulting exceptions and write them to the error console.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using V.Lang;

namespace V.Core.Utils
{
	public class vc22_o : UITypeEditor
	{
		protected static ImageList imageList;
		/// <summary>
		/// AddStrip cuts the bitmap into 20x13 images, of which index 0 is drawn for true and index
		/// 1 for false. The colour of the top-left pixel is made transparent only when the bitmap
		/// has no alpha channel.
		/// </summary>
		static vc22_o()
		{
			imageList = null;
			try {
				//see http://support.microsoft.com/kb/318876/en-us
				Bitmap bmp = new Bitmap( Assembly.GetExecutingAssembly().GetManifestResourceStream( "V.Core.Images.BoolState.bmp" ) );
				imageList = new ImageList();
				imageList.ImageSize = new Size( 20, 13 );
				if( !Image.IsAlphaPixelFormat ( bmp.PixelFormat ) ) {
					imageList.TransparentColor = bmp.GetPixel( 0, 0 );
				}
				imageList.Images.AddStrip( bmp );
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
		}
		IWindowsFormsEditorService svc = null;
		ListBox list = null;

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext ctx )
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Needs a context with an instance, a provider and an editor service; otherwise the value
		/// comes back unchanged. The list height is ItemHeight times 2, so both rows show without
		/// scrolling. DropDownControl blocks until the list closes, and the row selected then
		/// becomes the new value.
		/// </summary>
		public override object EditValue( ITypeDescriptorContext ctx, IServiceProvider prov, object value )
		{
			try {
				if( ctx != null && ctx.Instance != null && prov != null ) {
					if( ( this.svc = (IWindowsFormsEditorService)prov.GetService( typeof( IWindowsFormsEditorService ) ) ) != null ) {
						this.list = new ListBox();
						this.list.BorderStyle = BorderStyle.None;
						this.list.DrawMode = DrawMode.OwnerDrawFixed;
						this.list.Click += new EventHandler( this.list_Click );
						this.list.DrawItem += new DrawItemEventHandler( this.list_DrawItem );
						this.list.Items.Add( true );
						this.list.Items.Add( false );
						this.list.SelectedItem = value;
						this.list.Height = this.list.ItemHeight * this.list.Items.Count;
						this.svc.DropDownControl( list );
						if( this.list.SelectedItem != null ) {
							value = list.SelectedItem;
						}
					}
				}
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
			return value;
		}

		public override bool GetPaintValueSupported( ITypeDescriptorContext ctx )
		{
			return true;
		}
		public override void PaintValue( PaintValueEventArgs pe )
		{
			try {
				if( pe.Value is bool ) {
					// Values that are not bool are left unpainted.
					pe.Graphics.DrawImageUnscaled( imageList.Images[ (bool)pe.Value ? 0 : 1 ], pe.Bounds );
				}
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
		}

		void list_Click( object sender, EventArgs e )
		{
			try {
				svc.CloseDropDown();
			} catch( Exception ex ) {
				Console.Error.WriteLine( ex );
			}
		}

		/// <summary>
		/// The icon is drawn 3 px from the left, and the text starts 30 px in, with its width kept
		/// at least 1. The label is whatever Db returns when given the bool's string form ("True"
		/// or "False") as both arguments.
		/// </summary>
		void list_DrawItem( object sender, DrawItemEventArgs e )
		{
			try {
				bool yes = (bool)list.Items[ e.Index ];
				e.DrawBackground();
				e.Graphics.DrawImageUnscaled( imageList.Images[ yes ? 0 : 1 ], e.Bounds.X + 3, e.Bounds.Y );
				Rectangle rcText = e.Bounds;
				rcText.X += 30;
				rcText.Width = Math.Max( e.Bounds.Width - 30, 1 );
				using( Brush brush = new SolidBrush( e.ForeColor ) ) {
					e.Graphics.DrawString( V.Lang.vc22_b.Global().Db( yes.ToString(), yes.ToString() ), e.Font, brush, rcText );
				}
			} catch( Exception ex ) {
				Console.Error.WriteLine( ex );
			}
		}
	}
}
