using System;
using System.Drawing;
using System.Windows.Forms;

namespace V.Lang
{
	/// <summary>
	/// The language dialog of the first start: OK makes the chosen language the current one.
	/// </summary>
	public class LangForm : Form
	{
		private ListBox m_listBox;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;

		public LangForm()
		{
			m_listBox = new ListBox();
			m_btnOK = new System.Windows.Forms.Button();
			m_btnCancel = new System.Windows.Forms.Button();

			m_listBox.Location = new Point(8, 8);
			m_listBox.Size = new Size(216, 108);
			m_listBox.Items.AddRange(Language.languages);
			m_listBox.SelectedItem = Language.languageGlobal.path;
			if (m_listBox.SelectedIndex < 0) m_listBox.SelectedItem = "english";
			m_listBox.DoubleClick += new EventHandler(m_btnOK_Click);

			m_btnOK.Text = "OK";
			m_btnOK.Location = new Point(68, 124);
			m_btnOK.Click += new EventHandler(m_btnOK_Click);
			m_btnCancel.Text = "Cancel";
			m_btnCancel.Location = new Point(149, 124);
			m_btnCancel.DialogResult = DialogResult.Cancel;

			this.Text = Application.ProductName;
			this.ClientSize = new Size(232, 156);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = true;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.AcceptButton = m_btnOK;
			this.CancelButton = m_btnCancel;
			this.Controls.Add(m_listBox);
			this.Controls.Add(m_btnOK);
			this.Controls.Add(m_btnCancel);
		}

		private void m_btnOK_Click(object sender, EventArgs e)
		{
			if (m_listBox.SelectedItem == null) return;
			Language.languageGlobal.path = (string)m_listBox.SelectedItem;
			this.DialogResult = DialogResult.OK;
		}
	}
}
