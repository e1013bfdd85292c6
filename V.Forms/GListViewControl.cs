using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using V.Lang;

namespace V.Forms
{
	/// <summary>
	/// Shows the rows of a table in a list, grouped by the values of some columns; a row can be
	/// dragged out as its DataRowView.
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

		public GListViewControl()
		{
			m_listView = new GListView();
			m_listView.Dock = DockStyle.Fill;
			m_listView.View = View.Details;
			m_listView.FullRowSelect = true;
			m_listView.HideSelection = false;
			m_listView.MultiSelect = false;
			m_listView.ShowGroups = true;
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
		/// File keeping the state of the list between sessions; empty for none.
		/// </summary>
		public string StateFile
		{
			get { return m_stateFile; }
			set { m_stateFile = value; }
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
				m_listView.Groups.Clear();
				m_listView.Columns.Clear();
				if (m_table == null)
					return;
				foreach (string collumn in m_showCollumns)
				{
					if (m_table.Columns.Contains(collumn))
						m_listView.Columns.Add(collumn, Language.languageGlobal.GetExpresion(collumn, collumn), 100);
				}
				// Rows come sorted by the grouping columns, then by the shown ones.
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
				Hashtable groups = new Hashtable();
				foreach (DataRowView row in view)
				{
					ListViewItem item = null;
					foreach (ColumnHeader header in m_listView.Columns)
					{
						string text = CellText(row, header.Name);
						if (item == null)
							item = new ListViewItem(text);
						else
							item.SubItems.Add(text);
					}
					if (item == null)
						item = new ListViewItem(string.Empty);
					item.Tag = row;
					string[] keys = new string[m_groupBy.Length];
					for (int i = 0; i < m_groupBy.Length; i++)
						keys[i] = m_table.Columns.Contains(m_groupBy[i]) ? CellText(row, m_groupBy[i]) : string.Empty;
					if (keys.Length > 0)
					{
						string key = string.Join(" / ", keys);
						ListViewGroup group = (ListViewGroup)groups[key];
						if (group == null)
						{
							group = new ListViewGroup(key, key);
							groups[key] = group;
							m_listView.Groups.Add(group);
						}
						item.Group = group;
					}
					m_listView.Items.Add(item);
				}
				foreach (ColumnHeader header in m_listView.Columns)
					header.Width = -2;
			}
			finally
			{
				m_listView.EndUpdate();
			}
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
