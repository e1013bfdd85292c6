/*
 * Shows a borderless, topmost splash window that fades in when Show is called and, through its
 * timer, fades out and hides itself. The painting handler may also draw an embedded image over the
 * background.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using V.Core;

namespace DradaTix {
	public class SplashForm : Form {	
		private System.ComponentModel.IContainer components = null;
		private Label m_label = null;
		private Timer m_timer = null;
		private Bitmap m_image = (Bitmap) Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("DradaTix.Images.Demo.png"));

		public SplashForm() {
			InitializeComponent();
			Opacity = 0;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SplashForm));
			m_timer = new Timer(components);
			m_label = new Label();
			SuspendLayout();
			
			m_timer.Enabled = true;
			m_timer.Interval = 10;
			m_timer.Tick += new EventHandler(OnTimer);
			
			m_label.BackColor = Color.Transparent;
			m_label.ForeColor = Color.Black;
			m_label.Location = new Point(400, 88);
			m_label.Name = "m_label";
			m_label.Size = new Size(152, 20);			
			m_label.TabIndex = 0;
			m_label.Text = "Copyright © 2004 - 2007 ALLALIX";
			m_label.TextAlign = ContentAlignment.MiddleLeft;
			
			AutoScaleBaseSize = new Size(5, 13);
			AutoScale = false;
			BackColor = Color.White;
			BackgroundImage = (Image) resources.GetObject("$this.BackgroundImage");
			ClientSize = new Size(555, 116);
			ControlBox = false;
			Controls.Add(m_label);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			ForeColor = Color.White;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SplashForm";
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.CenterScreen;
			TopMost = true;
			
			Paint += new PaintEventHandler(this.OnPaint);
			ResumeLayout(false);
		}

		public new void Show() {
			m_label.Hide();
			base.Show();
			// Opacity rises 0.01 per pass, so about 100 forced repaints run here before the label
			// appears, and the loop blocks the thread until it ends.
			while((Opacity+=0.01)<1) {
				Update();
			}
			m_label.Show();
			Update();
		}
		
		private void OnTimer(object sender, EventArgs e) {
			if(m_label.Visible) {
				m_label.Hide();
			}
			// Each tick lowers opacity by 0.1; starting from 1, after about ten ticks it drops
			// below 0.1, and the timer then stops and the form hides.
			if((Opacity-=0.1)<0.1) {
				m_timer.Enabled = false;
         		Hide(); 
			} 
		}

		private void OnPaint(object sender, PaintEventArgs e) {
			try {
				// When this flag is false, the embedded image is drawn flush with the bottom-left
				// corner; any painting error is written to standard error instead of being thrown.
				if(!VCLinfo.valid) {
                	e.Graphics.DrawImageUnscaled(m_image, 0, Height-m_image.Height); 
				}
			} catch(Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}
	}
}
