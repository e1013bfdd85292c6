using System;
using System.Drawing;
using System.Windows.Forms;

namespace VDX3D
{
	/// <summary>
	/// Shown while the scene is loaded and the device is created.
	/// </summary>
	public class SplashForm : Form
	{
		private Label m_label;

		public SplashForm()
		{
			this.m_label = new Label();
			this.m_label.Dock = DockStyle.Fill;
			this.m_label.TextAlign = ContentAlignment.MiddleCenter;
			this.m_label.Text = V.Lang.Language.languageGlobal.GetExpresion("loading", "Loading...");
			this.Controls.Add(this.m_label);
			this.ClientSize = new Size(240, 60);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "v-d3dx engine";
		}
	}
}
