/*
 * Drop-down property editor that offers names taken from a vc22_s instance. Through vc22_n calls
 * keyed by its id, it lists all joint names, then all body names, then a separator line and a
 * "save to file" entry. Each name comes back as a native pointer and is turned into a string with
 * Marshal.PtrToStringAuto. The entry selected when the list closes becomes the new value; for any
 * other instance type the list is empty.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using V.Lang;
using System.Runtime.InteropServices;

namespace V.Core.Utils
{
	public class vc22_r : UITypeEditor
	{
		IWindowsFormsEditorService svc = null;
		ListBox list = null;
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext ctx )
		{
			return UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue( ITypeDescriptorContext ctx, IServiceProvider prov, object value )
		{
			try {
				if( ctx != null && ctx.Instance != null && prov != null ) {
					if( (this.svc = (IWindowsFormsEditorService)prov.GetService( typeof( IWindowsFormsEditorService ) )) != null ) {
						this.list = new ListBox();
						this.list.BorderStyle = BorderStyle.None;
						this.list.Click += new EventHandler( this.list_Click );
						// Any other instance type gets an empty list, so the value is returned
						// unchanged.
						V.Core.vc22_s mb = ctx.Instance as V.Core.vc22_s;
						if( mb != null ) {
							// Joints come before bodies, so a name's row position alone does not
							// tell which kind it is.
							for( int i = 0; i < V.Core.vc22_n.mbody_GetJointCount( mb.id ); i++ ) {
								IntPtr ptr;
								V.Core.vc22_n.mbody_GetJointName( mb.id, i, out ptr );
								list.Items.Add( Marshal.PtrToStringAuto( ptr ) );
							}
							for( int i = 0; i < V.Core.vc22_n.mbody_GetBodyCount( mb.id ); i++ ) {
								IntPtr ptr;
								V.Core.vc22_n.mbody_GetBodyName( mb.id, i, out ptr );
								list.Items.Add( Marshal.PtrToStringAuto( ptr ) );
							}
							list.Items.Add( "------------" );
							list.Items.Add( "save to file" );
						}
						// Preselects the current value when it matches a row text; the click
						// handler closes the drop-down, and the selection is then read back.
						list.SelectedItem = value;
						svc.DropDownControl( list );
						if( list.SelectedItem != null ) {
							value = list.SelectedItem;
						}
					}
				}
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
			return value;
		}
		void list_Click( object sender, EventArgs e )
		{
			try {
				svc.CloseDropDown();
			} catch( Exception ex ) {
				Console.Error.WriteLine( ex );
			}
		}
	}
}
