using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using V.Core;
using V.Forms;


namespace DradaTix
{
	/// <summary>
	/// Summary description for AnimationProgressForm.
	/// </summary>
	public class vc22_g : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		private System.Windows.Forms.ProgressBar m_progressBar = null;
		private Timer m_timer = null;
		private vc22_a m_btnCancel;
		private Label m_label;
		private IntPtr m_record = IntPtr.Zero;
		private string m_name = null;

		private int m_width = 800, m_height = 600;
		private int m_maxFrame = 0;
		private int m_actualFrame = 0;


		public vc22_g(string name, int width, int height)
		{
			m_name = name;
			m_width = width;
			m_height = height;

			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_progressBar = new System.Windows.Forms.ProgressBar();
			this.m_btnCancel = new V.Forms.vc22_a();
			this.m_timer = new System.Windows.Forms.Timer(this.components);
			this.m_label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_progressBar
			// 
			this.m_progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_progressBar.Location = new System.Drawing.Point(112, 11);
			this.m_progressBar.Name = "m_progressBar";
			this.m_progressBar.Size = new System.Drawing.Size(208, 16);
			this.m_progressBar.TabIndex = 0;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AllowDrop = true;
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.m_btnCancel.ColorMode = false;
			this.m_btnCancel.@group = false;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.inTaskbar = true;
			this.m_btnCancel.isDefault = false;
			this.m_btnCancel.Simple = false;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnCancel.baseImage = null;
			this.m_btnCancel.Location = new System.Drawing.Point(328, 8);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(72, 23);
			this.m_btnCancel.TabIndex = 1;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_timer
			// 
			this.m_timer.Interval = 30;
			this.m_timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// m_label
			// 
			this.m_label.Location = new System.Drawing.Point(8, 8);
			this.m_label.Name = "m_label";
			this.m_label.Size = new System.Drawing.Size(96, 23);
			this.m_label.TabIndex = 2;
			this.m_label.Text = "IMG ...";
			this.m_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// AnimationProgressForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(408, 39);
			this.ControlBox = false;
			this.Controls.Add(this.m_label);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AnimationProgressForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "IMG ...";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.this_Closing);
			this.Activated += new System.EventHandler(this.this_Activated);
			this.ResumeLayout(false);

		}
		#endregion



		public void forWin(Form form, IntPtr res)
		{
			string ext = Path.GetExtension( m_name ).ToLower();

			try
			{
				vc22_d cc = new vc22_d( ext != ".bmp" );
				if( vc22_w.main() == null || !vc22_w.main().getConfig() || vc22_w.main().config_AviForm_Number_1() >= 1 )
					if( cc.ShowDialog( form ) != DialogResult.OK ) return;
			}
			catch( Exception x ) {Console.Error.Write( x );}

			
			m_maxFrame = vc22_n.helpers_AVI_start( m_record = res, Path.Combine( Path.GetDirectoryName(m_name), Path.GetFileNameWithoutExtension(m_name) ), ext != ".avi" ? 1 : 0, m_width, m_height, vc22_w.cfgcmn_numberOf_Key );

			if( Width > form.Width - 6 ) Width = Math.Max(form.Width - 6, 1);
			Left = form.Right - Width - 3;
			Top = form.Bottom - Height - 3;
			ShowDialog( form );
		}


		private void this_Activated(object sender, System.EventArgs e)
		{
			m_timer.Enabled = true;
		}


		private void this_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			m_timer.Enabled = false;
			vc22_n.helpers_AVI_end();
		}


		private void timer_Tick(object sender, System.EventArgs e)
		{
			m_timer.Enabled = false;

			try
			{
				if( m_actualFrame < m_maxFrame )
				{
					if( vc22_n.helpers_AVI_frame( m_record, m_actualFrame++, m_width, m_height) == 0 )
					{
						Close();
						return;
					}
					else
					{
						m_label.Text = String.Format("IMG ... {0} / {1}", m_actualFrame, m_maxFrame);
						int pBar = m_actualFrame * 100 / m_maxFrame;
						if( m_progressBar.Value != pBar ) m_progressBar.Value = pBar;
					}
				}
				else
				{
					Close();
					return;
				}
			}
			catch( Exception x ) {Console.Error.WriteLine(x);}

			m_timer.Enabled = true;
		}
	}
}
