/*
 * Records edits as groups of IRestore objects so they can be undone and redone step by step. A
 * caller opens a group with Begin, and edited objects add records through Put while holding is
 * true. Accept then pushes the group as one undo step, or Cancel disposes it. Undo and Redo replay
 * the newest step and move it between the two stacks, with PreChange/PostChange fired around each.
 * The most recently constructed instance becomes holdGlobal, and the static constructor seeds it
 * on first use of the type.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections;
using System.Xml.Serialization;
using V.Core.Utils;
using V.Lang;

namespace V.Core.UndoRedo
{
	[TypeConverter(typeof(V.Core.Utils.ComponentModel.DefaultTypeConverter))]
	public class Hold : IDisposable
	{
		public event System.EventHandler PreDisposed;
		public void OnPreDisposed()
		{
			if(PreDisposed!=null) {
				PreDisposed(this,EventArgs.Empty);
			}
		}

		public event System.EventHandler PostDisposed;
		public void OnPostDisposed()
		{
			if(PostDisposed!=null) {
				PostDisposed(this,EventArgs.Empty);
			}
		}

		public event System.EventHandler PreChange;
		public void OnPreChange()
		{
			if(PreChange!=null) {
				PreChange(this,EventArgs.Empty);
			}
		}

		public event System.EventHandler PostChange;
		public void OnPostChange()
		{
			if(PostChange!=null) {
				PostChange(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Set by every constructor. Because the static constructor creates the first instance,
		/// holdGlobal is non-null from first use of the type.
		/// </summary>
		private static Hold m_holdGlobal;
		static Hold()
		{
			new Hold();
		}

		// data
		private int m_holdingDepth=100;
		private bool m_holding;
		private bool m_undoing;
		private bool m_redoing;
		private bool m_suspend_holding;

		// undo
		private ArrayList m_undoList=new ArrayList();
		private ArrayList m_redoList=new ArrayList();
		/// <summary>
		/// Records collected since Begin. Accept sets this to null, while Cancel empties it but
		/// keeps the list.
		/// </summary>
		private ArrayList m_newRestoreObjectList;

		public Hold()
		{
			m_holdGlobal=this;
		}
		~Hold()
		{
			Trace.WriteLine(GetType(),"destruct");
		}

		/// <summary>
		/// Ends any open group and disposes every stored record; holdGlobal still refers to this
		/// instance afterwards.
		/// </summary>
		public void Dispose()
		{
			OnPreDisposed();

			Cancel();
			ClearRedoList();
			ClearUndoList();

			OnPostDisposed();
		}

		[XmlIgnore()]
		[Browsable(false)]
		public static Hold holdGlobal
		{
			get
			{
				return m_holdGlobal;
			}
		}

		[MergableProperty(false)]
		[Browsable(true)]
		public int holdingDepth
		{
			get
			{
				return m_holdingDepth;
			}
			set
			{
				m_holdingDepth=value;
			}
		}

		[Browsable(false)]
		[XmlIgnore()]
		public bool holding
		{
			get {return m_holding;}
		}

		[XmlIgnore()]
		[Browsable(false)]
		public bool undoing
		{
			get {return m_undoing;}
		}

		[Browsable(false)]
		[XmlIgnore()]
		public bool redoing
		{
			get {return m_redoing;}
		}

		[XmlIgnore()]
		[Browsable(false)]
		public int redoListSize
		{
			get {return m_redoList.Count;}
		}

		[XmlIgnore()]
		[Browsable(false)]
		public int undoListSize
		{
			get {return m_undoList.Count;}
		}

		[XmlIgnore()]
		[Browsable(false)]
		public int actualRestoreListSize
		{
			get {return (holding && m_newRestoreObjectList!=null) ? m_newRestoreObjectList.Count : 0;}
		}


		[Browsable(false)]
		[XmlIgnore()]
		public string[] redoDescriptionList
		{
			get
			{
				try {
					ArrayList v=new ArrayList();
					for(int n=m_redoList.Count-1; n>=0; n--) {
						// Each step is labelled by its last record, and the list runs newest
						// first. Any exception is logged and yields null.
						IList gl=m_redoList[n] as IList; v.Add((gl[gl.Count-1] as IRestore).description);
					}
					return (string[])v.ToArray(typeof(string));
				}
				catch(Exception e) {Console.Error.WriteLine(e);}
				return null;
			}
		}

		[XmlIgnore()]
		[Browsable(false)]
		public string[] undoDescriptionList
		{
			get
			{
				try {
					ArrayList v=new ArrayList();
					for(int n=m_undoList.Count-1; n>=0; n--) {
						IList gl=m_undoList[n] as IList; v.Add((gl[gl.Count-1] as IRestore).description);
					}
					return (string[])v.ToArray(typeof(string));
				}
				catch(Exception e) {Console.Error.WriteLine(e);}
				return null;
			}
		}

		private void ClearRestoreObjectList(System.Collections.ArrayList restoreObjectList)
		{
			if(restoreObjectList==null) {return;}

			try {
				foreach(IRestore restore in restoreObjectList) {
					restore.Dispose();
				}
				restoreObjectList.Clear();
			}
			catch(Exception e) {Console.Error.WriteLine(e);}
		}

		public void ClearRedoList()
		{
			try {
				foreach(IList redoList in m_redoList) {
					ClearRestoreObjectList(redoList as ArrayList);
				}
				m_redoList.Clear();
			}
			catch(Exception e) {Console.Error.WriteLine(e);}
		}

		public void ClearUndoList()
		{
			try {
				foreach(IList undoList in m_undoList) {
					ClearRestoreObjectList(undoList as ArrayList);
				}
				m_undoList.Clear();
			}
			catch(Exception e) {Console.Error.WriteLine(e);}
		}

		public void Begin()
		{
			// Begin does nothing while a group is open, so nested calls join the outer group.
			if(holding) {return;}

			try {
				m_newRestoreObjectList=new ArrayList();
				m_holding=true;
			}
			catch(Exception e) {Console.Error.WriteLine(e);}
		}
		public void Accept()
		{
			if(!holding) {return;}
			OnPreChange();

			// Accepting a new step discards all redo steps, because they no longer follow from the
			// current state.
			ClearRedoList();

			try {
				// An empty group adds no undo step.
				if(m_newRestoreObjectList.Count>0) {
					m_undoList.Add(m_newRestoreObjectList);
				}
				m_newRestoreObjectList=null;

				// Only the oldest step is dropped per Accept: with holdingDepth 100, the 101st
				// step evicts step 0, and that step's records are disposed.
				if(m_undoList.Count>holdingDepth) {
					ArrayList undoList=m_undoList[0] as ArrayList;
					m_undoList.RemoveAt(0);
					ClearRestoreObjectList(undoList);
				}
			}
			catch(Exception e) {Console.Error.WriteLine(e);}
			m_holding=false;

			OnPostChange();
		}
		public void Cancel()
		{
			if(!holding) {return;}

			try {
				// Cancel disposes the pending records without replaying them, so changes already
				// made stay in place.
				ClearRestoreObjectList(m_newRestoreObjectList);
			}
			catch(Exception e) {Console.Error.WriteLine(e);}
			m_holding=false;
		}

		public void Suspend()
		{
			// Suspend saves a single flag, not a count: a second Suspend before Resume saves
			// false, and Resume then leaves holding off.
			m_suspend_holding=m_holding;
			m_holding=false;
		}

		public void Resume()
		{
			m_holding=m_suspend_holding;
		}

		public void Put(IRestore restoreObject)
		{
			try {
				if(holding) {
					// Outside a group, records are neither stored nor disposed.
					if(m_newRestoreObjectList==null) {return;}
					m_newRestoreObjectList.Add(restoreObject);
				}
			}
			catch(Exception e) {Console.Error.WriteLine(e);}
		}

		public void Redo()
		{
			// Any open group is cancelled first, so that Restore calls, which go through normal
			// setters, find holding false and add no records.
			Cancel();
			OnPreChange();

			m_redoing=true;
			try {
				if(m_redoList.Count>0) {
					ArrayList redoList=m_redoList[m_redoList.Count -1] as ArrayList;
					// Redo replays records in recording order, while Undo replays them in reverse.
					for(int i=0; i<redoList.Count; i++) {
						(redoList[i] as IRestore).Restore(false);
					}
					m_redoList.Remove(redoList);
					m_undoList.Add(redoList);
				}
			}
			catch(Exception e) {Console.Error.WriteLine(e);}
			finally {m_redoing=false;}

			OnPostChange();
		}

		public void Undo()
		{
			Cancel();
			OnPreChange();

			m_undoing=true;
			try {
				if(m_undoList.Count>0) {
					ArrayList undoList=m_undoList[m_undoList.Count -1] as ArrayList;
					// Reverse order unwinds the latest change first. If a record throws, the
					// exception is logged and the step stays on the undo list, with some of its
					// records already restored.
					for(int i=undoList.Count-1; i>=0; i--) {
						(undoList[i] as IRestore).Restore(true);
					}
					m_undoList.Remove(undoList);
					m_redoList.Add(undoList);
				}
			}
			catch(Exception e) {Console.Error.WriteLine(e);}
			finally {m_undoing=false;}

			OnPostChange();
		}
	}
}
