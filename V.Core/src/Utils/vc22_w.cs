/*
 * Drop-down editor for a background's position and scale that never changes the edited value
 * itself. It opens a panel showing a frame and the background's current extent. Dragging on the
 * panel writes position or size straight to native state through vc22_n calls, then asks
 * V.Core.vc22_w to refresh its picture box. EditValue does nothing while V.Forms.vc22_w.prm_hold
 * is set. While the global undo hold is active and the instance is a vc22_c, it records a
 * vc22_c.kb of that instance before the panel opens.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using V.Lang;
using V.Core.UndoRedo;

namespace V.Core.Utils
{
	public class vc22_w : UITypeEditor
	{
		IWindowsFormsEditorService svc = null;
		vcBMPPanel picEditor = null;

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext ctx )
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Always returns the incoming value; the effect of editing lies entirely in the native
		/// calls the panel makes.
		/// </summary>
		public override object EditValue( ITypeDescriptorContext ctx, IServiceProvider prov, object value )
		{
			try {
				if( V.Forms.vc22_w.prm_hold ) {
					return value;
				}
				if( ctx != null && ctx.Instance != null && prov != null ) {
					if( (svc = (IWindowsFormsEditorService)prov.GetService( typeof( IWindowsFormsEditorService ) )) != null ) {
						if( V.Core.UndoRedo.vc22_a.holdGlobal.holding && ctx.Instance is V.Core.vc22_c ) {
							V.Core.UndoRedo.vc22_a.holdGlobal.Hold( new V.Core.vc22_c.kb( ctx.Instance as V.Core.vc22_c ) );
						}
						svc.DropDownControl( picEditor = new vcBMPPanel() );
					}
				}
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
			return value;
		}

		public class vcBMPPanel : UserControl
		{
			bool onPoint = false;
			public vcBMPPanel()
			{
				// The UserPaint style ensures the control handles all paint messages
				// while the AllPaintingInWmPaint ensures that the OnPaintBackground event is referred
				// The DoubleBuffer ensures flicker free painting
				this.Size = new Size( 160, 120 );
				this.SetStyle( ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque | ControlStyles.SupportsTransparentBackColor, true );
				this.MouseDown += new MouseEventHandler( this.vcBMPPanel_MouseDown );
				this.MouseMove += new MouseEventHandler( this.vcBMPPanel_MouseMove );
			}
			/// <summary>
			/// Centred frame covering 3/4 of the client area and inset by 1/8; for the 160x120
			/// panel that is (20,15,120,90).
			/// </summary>
			public Rectangle bg {
				get {
					return new Rectangle( ClientRectangle.Width / 8, ClientRectangle.Height / 8, ClientRectangle.Width * 3 / 4, ClientRectangle.Height * 3 / 4 );
				}
			}
			/// <summary>
			/// Scales the frame by the background size and centres it, then shifts it by position
			/// times half the frame size, with y inverted so positive values move up. For size 0.5
			/// at position (0,0): 60x45 at (50,37), which inflates by 1 px to (49,36,62,47).
			/// </summary>
			public Rectangle view {
				get {
					Rectangle bmp = bg;
					double x, y;
					V.Core.vc22_n.wnd_GetBackgroundPosition( out x, out y );
					x *= bmp.Width / 2;
					y *= bmp.Height / 2;
					bmp.Width = (int)( bmp.Width * V.Core.vc22_n.wnd_GetBackgroundSize() );
					bmp.Height = (int)( bmp.Height * V.Core.vc22_n.wnd_GetBackgroundSize() );
					bmp.X = ( ClientRectangle.Width - bmp.Width ) / 2 + (int)x;
					bmp.Y = ( ClientRectangle.Height - bmp.Height ) / 2 - (int)y;
					bmp.Inflate( 1, 1 );
					return bmp;
				}
			}

			protected override void OnPaint( PaintEventArgs e )
			{
				try {
					e.Graphics.FillRectangle( SystemBrushes.AppWorkspace, this.ClientRectangle );
					e.Graphics.FillRectangle( SystemBrushes.Control, bg );
					e.Graphics.DrawRectangle( SystemPens.WindowFrame, bg );
					e.Graphics.FillRectangle( SystemBrushes.Window, view );
					e.Graphics.DrawRectangle( SystemPens.WindowFrame, view );
				} catch( Exception ex ) {
					Console.Error.WriteLine( ex );
				}
			}

			/// <summary>
			/// f is the pointer's horizontal distance from the nearer vertical edge of the view, so
			/// a press within 3 px of either side edge, between the top and bottom, starts a
			/// resize. The move handler is then called so the press takes effect at once.
			/// </summary>
			void vcBMPPanel_MouseDown( object sender, MouseEventArgs e )
			{
				try {
					Rectangle r = view;
					int f = Math.Abs( Math.Abs( e.X - ( r.Left + r.Right ) / 2 ) - r.Width / 2 );
					onPoint = ( e.Y >= r.Top ) && ( e.Y <= r.Bottom ) && ( f < 3 );
				} catch( Exception ex ) {
					Console.Error.WriteLine( ex );
				}
				vcBMPPanel_MouseMove( sender, e );
			}

			/// <summary>
			/// While the mouse is captured, an edge drag sets size to the pointer's distance from
			/// the centre over half the frame width: 30 px over 60 gives 0.5. Any other drag sets
			/// the position; the 4/3 factor maps the frame edge to 1, so on a 160-wide panel
			/// e.X=140 gives (60/80)*4/3 = 1.0.
			/// </summary>
			void vcBMPPanel_MouseMove( object sender, MouseEventArgs e )
			{
				try {
					if( Capture ) {
						if( onPoint ) {
							Rectangle r = view;
							V.Core.vc22_n.wnd_SetBackgroundSize( Math.Abs( e.X - ( r.Left + r.Right ) / 2 ) / (double)( this.bg.Width / 2 ) );
						} else {
							double x = (double)( e.X - ClientRectangle.Width / 2 ) / (double)( ClientRectangle.Width / 2 ) * 4 / 3;
							double y = -(double)( e.Y - ClientRectangle.Height / 2 ) / ( ClientRectangle.Height / 2 ) * 4 / 3;
							V.Core.vc22_n.wnd_SetBackgroundPosition( x, y );
						}
						this.Invalidate();
						V.Core.vc22_w.UpdatePicBox();
					} else {
						// Without capture, only updates the cursor to show where a resize drag
						// would start.
						Rectangle r = view;
						int f = Math.Abs( Math.Abs( e.X - ( r.Left + r.Right ) / 2 ) - r.Width / 2 );
						Cursor = ( ( e.Y >= r.Top ) && ( e.Y <= r.Bottom ) && ( f < 3 ) ) ? Cursors.SizeWE : Cursors.Default;
					}
				} catch( Exception ex ) {
					Console.Error.WriteLine( ex );
				}
			}
		}

	}
}
