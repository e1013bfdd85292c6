using System;
using System.Drawing;
using System.Windows.Forms;
using V.Lang;

namespace V.Forms
{
	/// <summary>
	/// Window with the diagrams of a DiagramEnumerate: a tree built from their paths and the plot
	/// of the selected one. User diagrams can be removed.
	/// </summary>
	public class DiagramForm : Form
	{
		private DiagramControl.DiagramEnumerate m_diagrams;
		private TreeView m_treeView;
		private Splitter m_splitter;
		private DiagramControl m_diagramControl;
		private ContextMenu m_contextMenu;
		private MenuItem m_menuRemove;

		public DiagramForm(DiagramControl.DiagramEnumerate diagrams, int activeDiagram)
		{
			m_diagrams = diagrams;
			m_treeView = new TreeView();
			m_splitter = new Splitter();
			m_diagramControl = new DiagramControl();
			m_contextMenu = new ContextMenu();
			m_menuRemove = new MenuItem(Language.languageGlobal.GetExpresion("removediagram", "remove diagram"), new EventHandler(_menuRemove_Click));
			SuspendLayout();
			m_treeView.Dock = DockStyle.Left;
			m_treeView.Width = 180;
			m_treeView.HideSelection = false;
			m_treeView.ContextMenu = m_contextMenu;
			m_treeView.AfterSelect += new TreeViewEventHandler(_treeView_AfterSelect);
			m_treeView.MouseDown += new MouseEventHandler(_treeView_MouseDown);
			m_contextMenu.MenuItems.Add(m_menuRemove);
			m_contextMenu.Popup += new EventHandler(_contextMenu_Popup);
			m_splitter.Dock = DockStyle.Left;
			m_diagramControl.Dock = DockStyle.Fill;
			m_diagramControl.diagrams = diagrams;
			Controls.Add(m_diagramControl);
			Controls.Add(m_splitter);
			Controls.Add(m_treeView);
			ClientSize = new Size(600, 360);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			Text = Language.languageGlobal.GetExpresion("diagram", "diagram");
			ResumeLayout(false);

			FillTree(activeDiagram);
			m_diagrams.PostChange += new EventHandler(_diagrams_PostChange);
			m_diagrams.PostChangeContent += new EventHandler(_diagrams_PostChangeContent);
			if (Teacher.teacherGlobal.active)
				Teacher.teacherGlobal.diagramForm = this;
		}

		/// <summary>
		/// Lists every diagram under its path and selects activeDiagram (-1: the active one).
		/// </summary>
		private void FillTree(int activeDiagram)
		{
			if (activeDiagram < 0)
				activeDiagram = m_diagrams.activeDiagram;
			TreeNode select = null;
			m_treeView.BeginUpdate();
			try
			{
				m_treeView.Nodes.Clear();
				int count = m_diagrams.diagramCount;
				for (int i = 0; i < count; i++)
				{
					m_diagrams.activeDiagram = i;
					string[] path = m_diagrams.path;
					if (path == null || path.Length == 0)
						path = new string[] { i.ToString() };
					// The last entry names the diagram, the ones before it are its folders,
					// outermost first.
					TreeNodeCollection nodes = m_treeView.Nodes;
					for (int k = 0; k < path.Length - 1; k++)
					{
						TreeNode folder = null;
						foreach (TreeNode node in nodes)
						{
							if (node.Text == path[k] && node.Tag == null)
							{
								folder = node;
								break;
							}
						}
						if (folder == null)
						{
							folder = new TreeNode(path[k]);
							nodes.Add(folder);
						}
						nodes = folder.Nodes;
					}
					TreeNode leaf = new TreeNode(path[path.Length - 1]);
					leaf.Tag = i;
					nodes.Add(leaf);
					if (i == activeDiagram)
						select = leaf;
				}
			}
			finally
			{
				m_treeView.EndUpdate();
			}
			if (select == null && m_treeView.Nodes.Count > 0)
			{
				select = m_treeView.Nodes[0];
				while (select.Tag == null && select.Nodes.Count > 0)
					select = select.Nodes[0];
			}
			if (select != null)
			{
				m_treeView.SelectedNode = select;
				Select(select);
			}
		}

		private void Select(TreeNode node)
		{
			if (node != null && node.Tag is int)
			{
				m_diagrams.activeDiagram = (int)node.Tag;
				m_diagramControl.Invalidate();
			}
		}

		private void _treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			Select(e.Node);
		}

		private void _treeView_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				TreeNode node = m_treeView.GetNodeAt(e.X, e.Y);
				if (node != null)
					m_treeView.SelectedNode = node;
			}
		}

		private void _contextMenu_Popup(object sender, EventArgs e)
		{
			TreeNode node = m_treeView.SelectedNode;
			m_menuRemove.Enabled = node != null && node.Tag is int && m_diagrams.IsUserDiagram((int)node.Tag);
		}

		private void _menuRemove_Click(object sender, EventArgs e)
		{
			TreeNode node = m_treeView.SelectedNode;
			if (node != null && node.Tag is int)
				m_diagrams.RemoveUserDiagram((int)node.Tag);
		}

		private void _diagrams_PostChange(object sender, EventArgs e)
		{
			int active = m_diagrams.activeDiagram;
			FillTree(active < m_diagrams.diagramCount ? active : m_diagrams.diagramCount - 1);
		}

		private void _diagrams_PostChangeContent(object sender, EventArgs e)
		{
			m_diagramControl.Invalidate();
		}

		protected override void OnClosed(EventArgs e)
		{
			m_diagrams.PostChange -= new EventHandler(_diagrams_PostChange);
			m_diagrams.PostChangeContent -= new EventHandler(_diagrams_PostChangeContent);
			if (Teacher.teacherGlobal.diagramForm == this)
				Teacher.teacherGlobal.diagramForm = null;
			base.OnClosed(e);
		}
	}
}
