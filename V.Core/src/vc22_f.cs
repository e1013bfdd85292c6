/*
 * Base class for a command-style plugin whose virtual members subclasses override, with defaults
 * that mean no name, hidden, disabled and root. Each read of GraphicalUserInterface or MenuItem
 * builds a new button or menu item, hooks its Click and Disposed events, and tracks it in ctrls or
 * menus. Disposing a tracked control removes it from tracking, and clicks on both kinds go to
 * ctrl_Click. A global language-change subscription, made in the constructor and removed in
 * Dispose, renames the buttons and rebuilds the menu entries.
 */
using System;
using System.Windows.Forms;

namespace V.Core
{
	public class vc22_f : IDisposable
	{
		#region EventImpls

		private EventHandler onGotFocus;

		#region Inclusion Macro
		public void GotFocus()
		{
			if( onGotFocus != null ) {
				onGotFocus( this, EventArgs.Empty );
			}
		}
		/// <summary>
		/// Synchronized locks the instance, so concurrent add and remove calls cannot lose a
		/// handler; raising takes no lock.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_GotFocus( EventHandler value )
		{
			onGotFocus += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_GotFocus( EventHandler value )
		{
			onGotFocus -= value;
		}
		#endregion

		private EventHandler onLostFocus;

		#region Inclusion Macro
		public void LostFocus()
		{
			if( onLostFocus != null ) {
				onLostFocus( this, EventArgs.Empty );
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_LostFocus( EventHandler value )
		{
			onLostFocus += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_LostFocus( EventHandler value )
		{
			onLostFocus -= value;
		}
		#endregion

		private EventHandler onPluginUiUpdating;

		#region Inclusion Macro
		public void PluginUiUpdating()
		{
			if( onPluginUiUpdating != null ) {
				onPluginUiUpdating( this, EventArgs.Empty );
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_PluginUiUpdating( EventHandler value )
		{
			onPluginUiUpdating += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_PluginUiUpdating( EventHandler value )
		{
			onPluginUiUpdating -= value;
		}
		#endregion

		private EventHandler onPluginUiReset;

		#region Inclusion Macro
		public void PluginUiReset()
		{
			if( onPluginUiReset != null ) {
				onPluginUiReset( this, EventArgs.Empty );
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_PluginUiReset( EventHandler value )
		{
			onPluginUiReset += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_PluginUiReset( EventHandler value )
		{
			onPluginUiReset -= value;
		}
		#endregion
		#endregion

		/// <summary>
		/// Each list holds the controls or menu items built by this instance and not yet disposed;
		/// disposal removes them through ctrl_Disposed and menu_Disposed.
		/// </summary>
		protected System.Collections.ArrayList ctrls = new System.Collections.ArrayList();
		protected System.Collections.ArrayList menus = new System.Collections.ArrayList();

#region nonnamespaced
		~vc22_f()
		{
			System.Diagnostics.Trace.WriteLine( this.GetType(), "destruct" );
		}
#endregion nonnamespaced
		/// <summary>
		/// The object returned by Global() keeps a delegate to this instance until Dispose removes
		/// it.
		/// </summary>
		public vc22_f()
		{
			V.Lang.vc22_b.Global().LanguageChanged += new EventHandler( this.LanguageChanged );
		}

		/// <summary>
		/// Raises PluginUiReset, unhooks and forgets the tracked controls and menus without
		/// disposing them, then raises PluginUiUpdating. Removing through new delegates works
		/// because delegates compare equal when their target and method match.
		/// </summary>
		public virtual void Dispose()
		{
			PluginUiReset();

			try {
				V.Lang.vc22_b.Global().LanguageChanged -= new EventHandler( this.LanguageChanged );

				foreach( V.Forms.vc22_a mic in ctrls ) {
					mic.Disposed -= new EventHandler( this.ctrl_Disposed );
					mic.Click -= new EventHandler( this.ctrl_Click );
				}
				ctrls.Clear();

				foreach( V.Forms.vc22_o mi in menus ) {
					mi.Disposed -= new EventHandler( this.menu_Disposed );
					mi.Click -= new EventHandler( this.menu_Click );
				}
				menus.Clear();
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}

			PluginUiUpdating();
		}

#region IVector
		public virtual string Name {
			get {
				return null;
			}
		}

		public virtual bool Visible {
			get {
				return false;
			}
		}

		public virtual bool Enabled {
			get {
				return false;
			}
		}

		public virtual bool Checked {
			get {
				return false;
			}
		}

		public virtual string TooltipText {
			get {
				return string.Empty;
			}
		}

		/// <summary>
		/// Builds a new 24x24 flat button on every read, so two reads give two tracked controls.
		/// Name holds TooltipText, and LanguageChanged refreshes it.
		/// </summary>
		public virtual Control GraphicalUserInterface {
			get {
				V.Forms.vc22_a obj = new V.Forms.vc22_a();
				obj.Name = this.TooltipText;
				obj.FlatStyle = FlatStyle.Flat;
				obj.Size = new System.Drawing.Size( 24, 24 );
				obj.Image = this.Icon;
				obj.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
				obj.Disposed += new EventHandler( this.ctrl_Disposed );
				obj.Click += new EventHandler( this.ctrl_Click );
				ctrls.Add( obj );
				return obj;
			}
		}
		/// <summary>
		/// Builds a new tracked menu item on every read, which LanguageChanged relies on to
		/// re-attach a fresh entry.
		/// </summary>
		public virtual MenuItem MenuItem {
			get {
				V.Forms.vc22_o menu = new V.Forms.vc22_o();
				menu.Text = this.TooltipText;
				menu.Image = this.Icon;
				menu.Disposed += new EventHandler( this.menu_Disposed );
				menu.Click += new EventHandler( this.menu_Click );
				menus.Add( menu );
				return menu;
			}
		}
		public virtual string[] Path {
			get {
				return null;
			}
		}

		public virtual System.Drawing.Bitmap Icon {
			get {
				return null;
			}
		}
		public virtual string HelpURL {
			get {
				return null;
			}
		}
#endregion IVector

#region CompoundFileElement
		public virtual bool IsActive {
			get {
				return false;
			}
		}
		public virtual bool IsRoot {
			get {
				return true;
			}
		}
		public virtual bool IsUndoAvailable {
			get {
				return false;
			}
		}
		public virtual bool IsRedoAvailable {
			get {
				return false;
			}
		}

		public virtual void MouseDown( object sender, MouseEventArgs2 args )
		{
		}
		public virtual void MouseUp( object sender, MouseEventArgs2 args )
		{
		}
		public virtual void MouseMove( object sender, MouseEventArgs2 args )
		{
		}
		public virtual void KeyDown( object sender, EventArgs args )
		{
		}
		public virtual void KeyUp( object sender, EventArgs args )
		{
		}
		public virtual void MouseClick( object sender, MouseEventArgs2 args )
		{
		}

		/// <summary>
		/// Applies TooltipText to every tracked control but not to the menu items.
		/// </summary>
		public virtual void AttachToolTips( System.Windows.Forms.ToolTip dest )
		{
			try {
				foreach( V.Forms.vc22_a ctrl in ctrls ) {
					dest.SetToolTip( ctrl, this.TooltipText );
				}
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
		}
		public virtual void BackupCurrentState()
		{
		}
		#region Event Plugin Hosting
		/// <summary>
		/// ArrayList.Remove ignores an absent item, so a repeated Disposed event does no harm.
		/// </summary>
		protected virtual void ctrl_Disposed( object sender, EventArgs args )
		{
			try {
				ctrls.Remove( sender );
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
		}
		protected virtual void ctrl_Click( object sender, EventArgs args )
		{
		}

		protected virtual void menu_Disposed( object sender, EventArgs args )
		{
			try {
				menus.Remove( sender );
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
		}
		/// <summary>
		/// Routes menu clicks to ctrl_Click, so overriding that one method handles both buttons and
		/// menus.
		/// </summary>
		protected virtual void menu_Click( object sender, EventArgs args )
		{
			ctrl_Click( sender, args );
		}

		/// <summary>
		/// Iterates a copy of menus, since disposing items raises menu_Disposed and reading
		/// MenuItem adds entries, either of which would break a live foreach. The main menu is read
		/// before anything is disposed. The item's children are disposed, then the loop climbs the
		/// parents, disposing each empty item and stopping at the first that still has children. A
		/// fresh MenuItem is then attached at Path.
		/// </summary>
		protected virtual void LanguageChanged( object sender, EventArgs args )
		{
			try {
				foreach( V.Forms.vc22_a ctrl in ctrls ) {
					ctrl.Name = this.TooltipText;
				}

				System.Collections.ArrayList list = new System.Collections.ArrayList( this.menus );
				foreach( V.Forms.vc22_o item in list ) {
					System.Windows.Forms.MainMenu main = item.GetMainMenu();
					MenuItem parent = item;
					for( int index = parent.MenuItems.Count - 1; index >= 0; index-- ) {
						parent.MenuItems[index].Dispose();
					}
					parent.MenuItems.Clear();
					while( parent != null ) {
						if( parent.MenuItems.Count != 0 ) {
							break;
						}
						MenuItem cur = parent;
						parent = parent.Parent as MenuItem;
						cur.Dispose();
					}
					V.Forms.vc22_j.AttachPath( main, this.Path, this.MenuItem );
				}
			} catch( Exception e ) {
				Console.Error.WriteLine( e );
			}
		}
		#endregion
#endregion CompoundFileElement

		/// <summary>
		/// Copies X and Y from the wrapped MouseEventArgs, which is kept in inner; a null argument
		/// throws in the constructor.
		/// </summary>
		public class MouseEventArgs2
		{
			public MouseEventArgs inner = null;
			public int X = 0;
			public int Y = 0;

			public MouseEventArgs2( MouseEventArgs args )
			{
				inner = args;
				X = args.X;
				Y = args.Y;
			}
		}
	}
}
