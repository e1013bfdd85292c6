using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using V.Lang;

namespace V.Forms
{
	/// <summary>
	/// Shows the rows of a table in a list, grouped under headers by the values of some columns;
	/// a row can be dragged out as its DataRowView.
	/// </summary>
	public class GListViewControl : UserControl
	{
		private GListView m_listView;
		private DataTable m_table = null;
		private string[] m_showCollumns = new string[0];
		private string[] m_groupBy = new string[0];
		private string[] m_translateCollumns = new string[0];
		private string m_stateFile = string.Empty;
		private bool m_bDragDrop = false;
		private ArrayList m_collapsed = new ArrayList();

		public GListViewControl()
		{
			m_listView = new GListView();
			m_listView.Dock = DockStyle.Fill;
			m_listView.View = View.Details;
			m_listView.FullRowSelect = true;
			m_listView.HideSelection = false;
			m_listView.MultiSelect = false;
			m_listView.MouseClick += new MouseEventHandler(_listView_MouseClick);
			m_listView.ItemDrag += new ItemDragEventHandler(_listView_ItemDrag);
			Controls.Add(m_listView);
			Language.languageGlobal.PostChangeLanguage += new EventHandler(_language_PostChange);
		}

		/// <summary>
		/// The list view showing the rows.
		/// </summary>
		public GListView listView
		{
			get { return m_listView; }
		}

		/// <summary>
		/// Table whose rows are shown; null for none.
		/// </summary>
		public DataTable Table
		{
			get { return m_table; }
			set
			{
				m_table = value;
				Fill();
			}
		}

		/// <summary>
		/// File keeping the folded groups between sessions; empty for none.
		/// </summary>
		public string StateFile
		{
			get { return m_stateFile; }
			set
			{
				m_stateFile = value;
				LoadState();
				Fill();
			}
		}

		/// <summary>
		/// Rows can be dragged out of the list.
		/// </summary>
		public bool bDragDrop
		{
			get { return m_bDragDrop; }
			set { m_bDragDrop = value; }
		}

		/// <summary>
		/// Columns shown, in order.
		/// </summary>
		public void ShowCollumns(params string[] collumns)
		{
			m_showCollumns = collumns != null ? collumns : new string[0];
			Fill();
		}

		/// <summary>
		/// Columns whose values group the rows, outermost first.
		/// </summary>
		public void GroupBy(params string[] collumns)
		{
			m_groupBy = collumns != null ? collumns : new string[0];
			Fill();
		}

		/// <summary>
		/// Columns whose values are shown translated.
		/// </summary>
		public void TranslateCollumns(params string[] collumns)
		{
			m_translateCollumns = collumns != null ? collumns : new string[0];
			Fill();
		}

		private string CellText(DataRowView row, string collumn)
		{
			object value = row[collumn];
			string text = value == null || value == DBNull.Value ? string.Empty : value.ToString();
			if (Array.IndexOf(m_translateCollumns, collumn) >= 0 && text.Length > 0)
				text = Language.languageGlobal.GetExpresion(text.ToLower(), text);
			return text;
		}

		private void Fill()
		{
			m_listView.BeginUpdate();
			try
			{
				m_listView.Items.Clear();
				m_listView.Columns.Clear();
				if (m_table == null)
					return;
				foreach (string collumn in m_showCollumns)
				{
					if (m_table.Columns.Contains(collumn))
						m_listView.Columns.Add(collumn, Language.languageGlobal.GetExpresion(collumn, collumn), 100);
				}
				// Rows come sorted by the grouping columns, then by the shown ones, so the rows
				// of a group follow its header.
				ArrayList sort = new ArrayList();
				foreach (string collumn in m_groupBy)
				{
					if (m_table.Columns.Contains(collumn))
						sort.Add(collumn);
				}
				foreach (string collumn in m_showCollumns)
				{
					if (m_table.Columns.Contains(collumn) && !sort.Contains(collumn))
						sort.Add(collumn);
				}
				DataView view = new DataView(m_table);
				view.Sort = string.Join(", ", (string[])sort.ToArray(typeof(string)));
				string group = null;
				foreach (DataRowView row in view)
				{
					if (m_groupBy.Length > 0)
					{
						string[] keys = new string[m_groupBy.Length];
						for (int i = 0; i < m_groupBy.Length; i++)
							keys[i] = m_table.Columns.Contains(m_groupBy[i]) ? CellText(row, m_groupBy[i]) : string.Empty;
						string key = string.Join(" / ", keys);
						if (key != group)
						{
							group = key;
							// The header of a group: clicking it folds or unfolds the group.
							ListViewItem header = new ListViewItem((m_collapsed.Contains(key) ? "+ " : "- ") + key);
							header.Font = new Font(m_listView.Font, FontStyle.Bold);
							header.BackColor = SystemColors.Control;
							header.Tag = key;
							m_listView.Items.Add(header);
						}
						if (m_collapsed.Contains(group))
							continue;
					}
					ListViewItem item = null;
					foreach (ColumnHeader collumn in m_listView.Columns)
					{
						string text = CellText(row, collumn.Name);
						if (item == null)
							item = new ListViewItem(text);
						else
							item.SubItems.Add(text);
					}
					if (item == null)
						item = new ListViewItem(string.Empty);
					item.Tag = row;
					m_listView.Items.Add(item);
				}
				foreach (ColumnHeader collumn in m_listView.Columns)
					collumn.Width = -2;
			}
			finally
			{
				m_listView.EndUpdate();
			}
		}

		private void LoadState()
		{
			m_collapsed.Clear();
			try
			{
				if (m_stateFile != null && m_stateFile.Length > 0 && File.Exists(m_stateFile))
					m_collapsed.AddRange(File.ReadAllLines(m_stateFile));
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		private void SaveState()
		{
			try
			{
				if (m_stateFile != null && m_stateFile.Length > 0)
					File.WriteAllLines(m_stateFile, (string[])m_collapsed.ToArray(typeof(string)));
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		private void _listView_MouseClick(object sender, MouseEventArgs e)
		{
			ListViewItem item = m_listView.GetItemAt(e.X, e.Y);
			if (item == null || !(item.Tag is string))
				return;
			string key = (string)item.Tag;
			if (m_collapsed.Contains(key))
				m_collapsed.Remove(key);
			else
				m_collapsed.Add(key);
			SaveState();
			Fill();
		}

		private void _listView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (!m_bDragDrop)
				return;
			ListViewItem item = e.Item as ListViewItem;
			if (item != null && item.Tag is DataRowView)
				m_listView.DoDragDrop(item.Tag, DragDropEffects.Copy);
		}

		private void _language_PostChange(object sender, EventArgs e)
		{
			Fill();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Language.languageGlobal.PostChangeLanguage -= new EventHandler(_language_PostChange);
			base.Dispose(disposing);
		}
	}
}
