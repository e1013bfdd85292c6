using System;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using V.Core.Utils.ComponentModel;

namespace V.Core.UndoRedo
{
	#region Hold
	[TypeConverter(typeof(LangPropertyConverter))]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "Hold")]
	public class Hold : System.IDisposable
	{
		
		#region Global
		/// <summary>
		/// Holds the most recently constructed instance, so every new Hold replaces what holdGlobal
		/// returns.
		/// </summary>
		private static Hold global = null;
		static Hold()
		{
			// The static constructor creates one instance so holdGlobal is set before any caller
			// constructs one.
			new Hold();
		}
		public Hold()
		{
			global = this;
		}
		#endregion
		
		
		#region Destructor
		~Hold()
		{
			Trace.WriteLine(this.GetType(),"destruct");
		}
		#endregion

		#region Dispose
		public void Dispose()
		{
			// Disposing is raised before any list is touched and Disposed only after both lists
			// are cleared.
			OnDisposing();
			CancelHold();
			ClearRedoList();
			ClearUndoList();
			OnDisposed();
		}
		#endregion

		#region Events
		#region Disposing
		event System.EventHandler disposingHandler = null;
		/// <summary>
		/// 破棄を開始するときに発生するイベント
		/// </summary>
		public event System.EventHandler Disposing
		{
			add
			{
				disposingHandler += value;
			}
			remove
			{
				disposingHandler -= value;
			}
		}
		/// <summary>
		/// Disposingを発生させます
		/// </summary>
		public void OnDisposing()
		{
			if(disposingHandler != null) disposingHandler(this, System.EventArgs.Empty);
		}
		#endregion

		#region Disposed
		event System.EventHandler disposedHandler = null;
		/// <summary>
		/// 破棄が終了したときに発生するイベント
		/// </summary>
		public event System.EventHandler Disposed
		{
			add
			{
				disposedHandler += value;
			}
			remove
			{
				disposedHandler -= value;
			}
		}
		/// <summary>
		/// Disposedを発生させます
		/// </summary>
		public void OnDisposed()
		{
			if(disposedHandler != null) disposedHandler(this, System.EventArgs.Empty);
		}
		#endregion

		#region Changing
		event System.EventHandler changingHandler = null;
		/// <summary>
		/// Undo/Redo リストが変更される前に発生するイベント
		/// </summary>
		public event System.EventHandler Changing
		{
			add
			{
				changingHandler += value;
			}
			remove
			{
				changingHandler -= value;
			}
		}
		/// <summary>
		/// Changingを発生させます
		/// </summary>
		public void OnChanging()
		{
			if(changingHandler != null) changingHandler(this, System.EventArgs.Empty);
		}
		#endregion

		#region Changed
		event System.EventHandler changedHandler = null;
		/// <summary>
		/// Undo/Redo リストが変更された後に発生するイベント
		/// </summary>
		public event System.EventHandler Changed
		{
			add
			{
				changedHandler += value;
			}
			remove
			{
				changedHandler -= value;
			}
		}
		/// <summary>
		/// Changedを発生させます
		/// </summary>
		public void OnChanged()
		{
			if(changedHandler != null) changedHandler(this, System.EventArgs.Empty);
		}
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// 最後に生成された Hold オブジェクトを取得(シングルトン)
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Browsable(false)]
		public static Hold holdGlobal{ get{ return global; } }
		
		/// <summary>
		/// 保持しておくUndo情報の最大値
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="holdingDepth")]
		[MergableProperty(false), Browsable(true)]
		public int holdingDepth{ get{ return depth; } set{ depth = value; } }
		private int depth = 100;
		
		/// <summary>
		/// Undo記憶中であるかどうか
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Browsable(false)]
		public bool holding{ get{ return isHolding; } }
		private bool isHolding = false;
		
		
		/// <summary>
		/// undo 中かどうか
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Browsable(false)]
		public bool undoing{ get{ return isUndoing; } }
		private bool isUndoing = false;
		
		
		/// <summary>
		/// redo 中かどうか
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Browsable(false)]
		public bool redoing{ get{ return isRedoing; } }
		private bool isRedoing = false;
		
		
		bool savedHolding = false;
		
		
		/// <summary>
		/// Redoリスト サイズ
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Browsable(false)]
		public int redoListSize{ get{ return redoList.Count; } }
		
		
		/// <summary>
		/// Undoリスト サイズ
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Browsable(false)]
		public int undoListSize{ get{ return undoList.Count; } }
		
		
		
		private ArrayList undoList = new ArrayList();
		private ArrayList redoList = new ArrayList();
		/// <summary>
		/// Null except between BeginHold and EndHold; each undo or redo entry is one such group of
		/// vc22_b items.
		/// </summary>
		private ArrayList restoreList = null;
		/// <summary>
		/// 現在記憶している分の情報数。記録していない場合は 0
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Browsable(false)]
		public int actualRestoreListSize
		{
			get
			{
				if(!holding) return 0;
				if (restoreList == null) return 0;
				return restoreList.Count;
			}
		}
		
		/// <summary>
		/// redoリスト・デスクリプト一覧
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Browsable(false)]
		public string[] redoDescriptionList
		{
			get
			{
				try{
					ArrayList al = new ArrayList();
					// Walks from the newest group to the oldest, so index 0 of the result is the
					// next group to redo.
					for(int i=redoList.Count-1; 0<=i; --i)
					{
						ArrayList el = redoList[i] as ArrayList;
						// Each group is described by its last item; any empty or non-vc22_b entry
						// ends in the catch and the property returns null.
						al.Add( (el[el.Count-1] as vc22_b).a() );
					}
					return (string[])al.ToArray(typeof(string));
				}catch(Exception e){
					Console.Error.WriteLine(e);
				}
				return null;
			}
		}
		
		
		/// <summary>
		/// undoリスト・デスクリプト一覧
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Browsable(false)]
		public string[] undoDescriptionList
		{
			get{
				try{
					ArrayList al = new ArrayList();
					for(int i=undoList.Count-1; 0<=i; --i)
					{
						ArrayList el = undoList[i] as ArrayList;
						al.Add( (el[el.Count-1] as vc22_b).a() );
					}
					return (string[])al.ToArray(typeof(string));
				}catch(Exception e){
					Console.Error.WriteLine(e);
				}
				return null;
			}
		}
		#endregion
		
		#region private null
		void DisposeList(ArrayList list)
		{
			if(list==null) return ;
			try{
				// Every element must be a vc22_b; on a failure the remaining items are neither
				// disposed nor cleared.
				foreach(vc22_b el in list) el.Dispose();
				list. Clear();
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
		}
		#endregion

		#region Undo/Redo 操作
		/// <summary>
		/// Reduoリストのクリア
		/// </summary>
		public void ClearRedoList()
		{
			try{
				foreach(ArrayList el in redoList) DisposeList(el);
				redoList.Clear();
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
		}
		
		
		/// <summary>
		/// Undoリストのクリア
		/// </summary>
		public void ClearUndoList()
		{
			try{
				foreach(ArrayList el in undoList) DisposeList(el);
				undoList.Clear();
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
		}
		
		/// <summary>
		/// Undo記憶開始
		/// </summary>
		public void BeginHold()
		{
			if(holding) return;
			try{
				restoreList = new ArrayList();
				isHolding = true;
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
		}
		
		/// <summary>
		/// Undo記憶終了
		/// </summary>
		public void EndHold()
		{
			if(!holding) return;
			// Changing is raised before the redo list is cleared, because committing a new group
			// discards every redo entry.
			OnChanging();
			ClearRedoList();
			try{
				// A hold that recorded nothing adds no undo entry, though the redo list has
				// already been cleared.
				if(restoreList.Count>0) undoList.Add(restoreList);
				restoreList=null;
				// Only one group is trimmed per call, so lowering holdingDepth below the current
				// count shrinks the list by one per EndHold. With depth 100 and 101 groups, the
				// oldest group is removed and disposed.
				if(undoList.Count>this.holdingDepth)
				{
					ArrayList al = undoList[0] as ArrayList;
					undoList.RemoveAt(0);
					DisposeList(al);
				}
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
			isHolding = false;
			OnChanged();
		}
		
		/// <summary>
		/// Undo記憶破棄
		/// </summary>
		public void CancelHold()
		{
			if(!holding) return;
			try{
				// restoreList is disposed and emptied but not set to null, and Changing/Changed
				// are not raised.
				DisposeList(restoreList);
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
			isHolding = false;
		}
		
		/// <summary>
		/// Undo記憶を一時停止
		/// </summary>
		public void SuspendHold()
		{
			// Suspend and resume do not nest: a second SuspendHold overwrites the saved state with
			// false, so ResumeHold then leaves holding off.
			savedHolding = isHolding;
			isHolding = false;
		}

		/// <summary>
		/// Undo記憶を一時停止から戻す
		/// </summary>
		public void ResumeHold()
		{
			isHolding = savedHolding;
		}

		
		/// <summary>
		/// 記憶中の情報に追加
		/// </summary>
		public void Add(vc22_b item)
		{
			try{
				// Items passed while not holding, or while suspended, are dropped without being
				// disposed.
				if(holding && restoreList!=null) restoreList.Add(item);
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
		}
		#endregion

		#region Undo/Redo 動作
		/// <summary>
		/// Redo動作
		/// </summary>
		public void Redo()
		{
			// vc22_n.textm_Done runs and any open hold is discarded before the group is replayed,
			// so partial edits are not mixed into the history.
			vc22_n.textm_Done();
			CancelHold();
			OnChanging();

			// While this flag is set, callers can tell replayed edits from new ones.
			isRedoing = true;
			try{
				if(redoList.Count>0)
				{
					ArrayList al = redoList[redoList.Count-1] as ArrayList;
					// Redo replays items in recorded order; Undo walks them in reverse, so each
					// undo sees the state its own item left.
					for(int i=0; i<al.Count; ++i)
					{
						(al[i] as vc22_b).a(false);
					}
					// The group moves to the undo list only after all items succeed; if one
					// throws, it stays on the redo list.
					redoList.Remove(al);
					undoList.Add(al);
				}
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}finally{
				isRedoing = false;
			}
			OnChanged();
		}
		
		
		/// <summary>
		/// Undo動作
		/// </summary>
		public void Undo()
		{
			vc22_n.textm_Done();
			CancelHold();
			OnChanging();
			
			isUndoing = true;
			try{
				if(undoList.Count>0)
				{
					ArrayList al = undoList[undoList.Count-1] as ArrayList;
					for(int i=al.Count-1; 0<=i; --i)
					{
						(al[i] as vc22_b).a(true);
					}
					// As in Redo, the group is moved to the redo list only when every item has
					// been reverted.
					undoList.Remove(al);
					redoList.Add(al);
				}
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}finally{
				isUndoing = false;
			}
			OnChanged();
		}
		#endregion
	}
	#endregion
}
