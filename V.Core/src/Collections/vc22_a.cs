/*
 * Wraps any IList and raises paired before and after notifications around every change, while
 * reads, counts and enumeration go straight to the wrapped list. Each "-ing" notification first
 * raises PluginUiResetting and then its own handlers, and each "-ed" notification runs its
 * handlers and then raises PluginUiChanged, so listeners always see a reset before a change and a
 * changed signal after it. Every notification carries a vc22_b holding the start index, which is
 * -1 when unknown, and the affected items. Dispose empties the wrapped list one item at a time, so
 * the removal notifications fire for each item. Handler registration is locked on the instance,
 * but raising is not.
 */
using System;
using System.Collections;

namespace V.Core.Collections
{
	/// <summary>
	/// Marks the indexer as the type's default member for reflection and late-bound callers.
	/// </summary>
	[System.Reflection.DefaultMemberAttribute("Item")]
	public class vc22_a : IList, IDisposable
	{
		#region EventImpls
		/// <summary>
		/// Signature shared by the four insert and remove notifications; the vc22_b argument
		/// carries the index and affected items.
		/// </summary>
		public delegate void ListChangingEventHandler( object sender, vc22_b args );
		/// <summary>
		/// Never null once constructed, because the constructor throws on null.
		/// </summary>
		private IList list;

		private EventHandler onPluginUiUpdating;

		#region Inclusion Macro
		/// <summary>
		/// With no subscribers the field is null and raising does nothing; every other raiser in
		/// this class follows the same pattern.
		/// </summary>
		public void PluginUiUpdating()
		{
			if( onPluginUiUpdating != null ) {
				onPluginUiUpdating( this, EventArgs.Empty );
			}
		}
		/// <summary>
		/// Synchronized on an instance method locks the instance itself, so concurrent add and
		/// remove calls cannot lose a handler; raising takes no lock.
		/// </summary>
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

		private EventHandler onPluginUiResetting;

		#region Inclusion Macro
		public void PluginUiResetting()
		{
			if( onPluginUiResetting != null ) {
				onPluginUiResetting( this, EventArgs.Empty );
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_PluginUiResetting( EventHandler value )
		{
			onPluginUiResetting += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_PluginUiResetting( EventHandler value )
		{
			onPluginUiResetting -= value;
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

		private EventHandler onPluginUiChanged;

		#region Inclusion Macro
		public void PluginUiChanged()
		{
			if( onPluginUiChanged != null ) {
				onPluginUiChanged( this, EventArgs.Empty );
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_PluginUiChanged( EventHandler value )
		{
			onPluginUiChanged += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_PluginUiChanged( EventHandler value )
		{
			onPluginUiChanged -= value;
		}
		#endregion

		private ListChangingEventHandler onItemInserting;

		#region Inclusion Macro
		/// <summary>
		/// Raises PluginUiResetting before the insert handlers, so a reset signal precedes every
		/// insertion, including the insert half of a replace.
		/// </summary>
		public void ItemInserting( vc22_b args )
		{
			PluginUiResetting();
			if( onItemInserting != null ) {
				onItemInserting( this, args );
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_ItemInserting( ListChangingEventHandler value )
		{
			onItemInserting += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_ItemInserting( ListChangingEventHandler value )
		{
			onItemInserting -= value;
		}
		#endregion

		private ListChangingEventHandler onItemInserted;

		#region Inclusion Macro
		/// <summary>
		/// Handlers run first and PluginUiChanged comes last, mirroring the order used by
		/// ItemInserting.
		/// </summary>
		public void ItemInserted( vc22_b args )
		{
			if( onItemInserted != null ) {
				onItemInserted( this, args );
			}
			PluginUiChanged();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_ItemInserted( ListChangingEventHandler value )
		{
			onItemInserted += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_ItemInserted( ListChangingEventHandler value )
		{
			onItemInserted -= value;
		}
		#endregion

		private ListChangingEventHandler onItemRemoving;

		#region Inclusion Macro
		public void ItemRemoving( vc22_b args )
		{
			PluginUiResetting();
			if( onItemRemoving != null ) {
				onItemRemoving( this, args );
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_ItemRemoving( ListChangingEventHandler value )
		{
			onItemRemoving += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_ItemRemoving( ListChangingEventHandler value )
		{
			onItemRemoving -= value;
		}
		#endregion

		private ListChangingEventHandler onItemRemoved;

		#region Inclusion Macro
		public void ItemRemoved( vc22_b args )
		{
			if( onItemRemoved != null ) {
				onItemRemoved( this, args );
			}
			PluginUiChanged();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void add_ItemRemoved( ListChangingEventHandler value )
		{
			onItemRemoved += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void remove_ItemRemoved( ListChangingEventHandler value )
		{
			onItemRemoved -= value;
		}
		#endregion
		#endregion
		#region List
		/// <summary>
		/// Stores the argument and tests it in one expression; a null list throws
		/// ArgumentNullException before the object is usable.
		/// </summary>
		public vc22_a( IList list )
		{
			if( (this.list = list) == null ) {
				throw new ArgumentNullException( "list", "list argument in ListAdapter constructor is null" );
			}
		}

#region nonnamespaced
		/// <summary>
		/// The finalizer only writes a trace line; it neither clears the list nor raises
		/// notifications.
		/// </summary>
		~vc22_a()
		{
			System.Diagnostics.Trace.WriteLine( this.GetType(), "destruct" );
		}
#endregion nonnamespaced
		/// <summary>
		/// Raises PluginUiReset, then Clear removes the items one by one (each raising ItemRemoving
		/// and ItemRemoved and so PluginUiResetting and PluginUiChanged), then raises
		/// PluginUiUpdating; the wrapped list itself ends up empty.
		/// </summary>
		public void Dispose()
		{
			PluginUiReset();
			this.Clear();
			PluginUiUpdating();
		}

		/// <summary>
		/// Returns the wrapped list itself, so changes made through it bypass every notification.
		/// </summary>
		public IList Value {
			get {
				return this.list;
			}
		}

		#region IList Members

		bool System.Collections.IList.IsFixedSize {
			get {
				return list.IsFixedSize;
			}
		}

		bool System.Collections.IList.IsReadOnly {
			get {
				return list.IsReadOnly;
			}
		}

		object System.Collections.IList.this[int index] {
			get {
				return list[index];
			}
			// Reads the old item only when the index is below Count; a null old item skips the
			// remove pair. Replacing "a" at 2 with "b" raises Inserting(2,[b]), Removing(2,[a]),
			// then after the store Removed(2,[a]) and Inserted(2,[b]).
			set {
				//replace
				object old = ( index < list.Count ) ? list[index] : null;
				ItemInserting( new vc22_b( index, new object[]{ value } ) );
				if( old != null ) {
					ItemRemoving( new vc22_b( index, new object[]{ old } ) );
				}
				list[index] = value;
				if( old != null ) {
					ItemRemoved( new vc22_b( index, new object[]{ old } ) );
				}
				ItemInserted( new vc22_b( index, new object[]{ value } ) );
			}
		}

		/// <summary>
		/// The position is not known before the add, so ItemInserting carries StartIndex -1;
		/// ItemInserted carries the index that list.Add returned.
		/// </summary>
		public int Add( object value )
		{
			//insert
			ItemInserting( new vc22_b( new object[]{ value } ) );
			int res = list.Add( value );
			ItemInserted( new vc22_b( res, new object[]{ value } ) );
			return res;
		}

		/// <summary>
		/// Removes from the front through RemoveAt instead of calling list.Clear, so n items
		/// produce n removal notification pairs.
		/// </summary>
		public void Clear()
		{
			while( list.Count > 0 ) {
				this.RemoveAt( 0 );
			}
		}

		public bool Contains( object value )
		{
			return list.Contains( value );
		}

		public int IndexOf( object value )
		{
			return list.IndexOf( value );
		}

		public void Insert( int index, object value )
		{
			ItemInserting( new vc22_b( index, new object[]{ value } ) );
			list.Insert( index, value );
			ItemInserted( new vc22_b( index, new object[]{ value } ) );
		}

		/// <summary>
		/// The index is never looked up, so both notifications carry StartIndex -1, and they are
		/// raised without checking that the value is present.
		/// </summary>
		public void Remove( object value )
		{
			ItemRemoving( new vc22_b( new object[]{ value } ) );
			list.Remove( value );
			ItemRemoved( new vc22_b( new object[]{ value } ) );
		}

		/// <summary>
		/// Reads the item first so both notifications can carry it; only ItemRemoving gets the
		/// index, while ItemRemoved carries -1.
		/// </summary>
		public void RemoveAt( int index )
		{
			object value = list[index];
			ItemRemoving( new vc22_b( index, new object[]{ value } ) );
			list.RemoveAt( index );
			ItemRemoved( new vc22_b( new object[]{ value } ) );
		}

		#endregion IList Members

		#region ICollection

		public int Count {
			get {
				return list.Count;
			}
		}

		public bool IsSynchronized {
			get {
				return list.IsSynchronized;
			}
		}

		public object SyncRoot {
			get {
				return list.SyncRoot;
			}
		}

		#endregion ICollection

		#region IEnumerable

		/// <summary>
		/// Enumerates the wrapped list directly and raises no notifications.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
		#endregion IEnumerable

		/// <summary>
		/// Copying out changes only the target array, so it raises no events.
		/// </summary>
		public void CopyTo( Array array, int index )
		{
			list.CopyTo( array, index );
		}
		#endregion List

	}
}
