using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace V.Forms
{
	/// <summary>
	/// Pane bar: a stack of pane buttons; the pane of the selected button fills the space below
	/// it, the buttons after it sit at the bottom.
	/// </summary>
	public class GTabView : UserControl
	{
		private ArrayList m_buttons = new ArrayList();
		private ArrayList m_panes = new ArrayList();
		private int m_selected = -1;

		public GTabView()
		{
		}

		/// <summary>
		/// Index of the open pane, -1 for none.
		/// </summary>
		public int selectedPane
		{
			get { return m_selected; }
			set
			{
				if (value < -1 || value >= m_panes.Count)
					return;
				m_selected = value;
				for (int i = 0; i < m_panes.Count; i++)
					((Control)m_panes[i]).Visible = i == m_selected;
				PerformLayout();
			}
		}

		/// <summary>
		/// Adds a pane that opens when its button is clicked (or something is dragged over it).
		/// </summary>
		public void AddPane(System.Windows.Forms.Button button, Control pane)
		{
			if (button.Parent != null)
				button.Parent.Controls.Remove(button);
			if (pane.Parent != null)
				pane.Parent.Controls.Remove(pane);
			button.Dock = DockStyle.None;
			pane.Dock = DockStyle.None;
			button.Click += new EventHandler(_button_Click);
			button.DragEnter += new DragEventHandler(_button_DragEnter);
			m_buttons.Add(button);
			m_panes.Add(pane);
			Controls.Add(button);
			Controls.Add(pane);
			selectedPane = m_selected < 0 ? 0 : m_selected;
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int width = ClientSize.Width;
			int top = 0;
			int bottom = ClientSize.Height;
			for (int i = m_buttons.Count - 1; i > m_selected; i--)
			{
				Control button = (Control)m_buttons[i];
				bottom -= button.Height;
				button.SetBounds(0, bottom, width, button.Height);
			}
			for (int i = 0; i <= m_selected && i < m_buttons.Count; i++)
			{
				Control button = (Control)m_buttons[i];
				button.SetBounds(0, top, width, button.Height);
				top += button.Height;
			}
			if (m_selected >= 0)
				((Control)m_panes[m_selected]).SetBounds(0, top, width, Math.Max(0, bottom - top));
		}

		private void _button_Click(object sender, EventArgs e)
		{
			selectedPane = m_buttons.IndexOf(sender);
		}

		private void _button_DragEnter(object sender, DragEventArgs e)
		{
			selectedPane = m_buttons.IndexOf(sender);
		}
	}
}
