/*
 * Shows a fixed-size registration dialog that edits the shared static VCLinfo record. Every edit
 * of the name or signature box copies the trimmed text into VCLinfo and enables OK only while
 * VCLinfo.valid is true. OK and Send both write VCLinfo and close the dialog. Closing by any route
 * calls VCLinfo.ReadHWKdata if VCLinfo is still not valid.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using V.Lang;
using V.Forms;
using V.Core;

namespace V.Core
{
	/// <summary>
	/// Supporter registration form.
	/// </summary>
	public class RegisterForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private V.Forms.Button m_btnSend;
		private V.Forms.Button m_btnOK;
		private V.Forms.Button m_btnCancel;
		private System.Windows.Forms.PictureBox m_pictureBox;
		private System.Windows.Forms.TextBox m_tbText;
		private System.Windows.Forms.TextBox m_tbName;
		private System.Windows.Forms.TextBox m_tbKey;
		private System.Windows.Forms.TextBox m_tbSign;
		private System.Windows.Forms.Label m_lName;
		private System.Windows.Forms.Label m_lKey;
		private System.Windows.Forms.Label m_lSign;	
		private System.Windows.Forms.ToolTip m_toolTip;
	
		public RegisterForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			m_lName.Text = Language.languageGlobal.GetExpresion("reg_name", "name:");
			m_lKey.Text = Language.languageGlobal.GetExpresion("reg_key", "key:");
			m_lSign.Text = Language.languageGlobal.GetExpresion("reg_sign", "signature:");
			m_btnSend.Text = Language.languageGlobal.GetExpresion("reg_send", "Send By Mail...");
			// The resource string holds line breaks as a literal backslash-n, so they are turned
			// into CRLF for the multiline box.
			m_tbText.Text = Language.languageGlobal.GetExpresion("reg_txt", "").Replace("\\n","\r\n");
			// The TextChanged handler is already attached here, so a non-empty stored name runs
			// _tbNameSign_TextChanged and sets OK's initial enabled state.
			m_tbName.Text = VCLinfo.name;
			m_tbKey.Text = VCLinfo.key;
			
			m_toolTip.SetToolTip(m_btnSend, Language.languageGlobal.GetExpresion("reg_mail", ""));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RegisterForm));
			this.m_btnCancel = new V.Forms.Button();
			this.m_btnSend = new V.Forms.Button();
			this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_pictureBox = new System.Windows.Forms.PictureBox();
			this.m_tbText = new System.Windows.Forms.TextBox();
			this.m_lName = new System.Windows.Forms.Label();
			this.m_tbName = new System.Windows.Forms.TextBox();
			this.m_lKey = new System.Windows.Forms.Label();
			this.m_tbKey = new System.Windows.Forms.TextBox();
			this.m_lSign = new System.Windows.Forms.Label();
			this.m_tbSign = new System.Windows.Forms.TextBox();
			this.m_btnOK = new V.Forms.Button();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AllowDrop = true;
			this.m_btnCancel.AutoCheck = false;
			this.m_btnCancel.Checked = false;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.DrawBorder = true;
			this.m_btnCancel.DropDownButton = false;
			this.m_btnCancel.DropDownPushed = false;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnCancel.Image = null;
			this.m_btnCancel.Location = new System.Drawing.Point(232, 240);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(120, 23);
			this.m_btnCancel.TabIndex = 7;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_btnSend
			// 
			this.m_btnSend.AllowDrop = true;
			this.m_btnSend.AutoCheck = false;
			this.m_btnSend.Checked = false;
			this.m_btnSend.DialogResult = System.Windows.Forms.DialogResult.No;
			this.m_btnSend.DrawBorder = true;
			this.m_btnSend.DropDownButton = false;
			this.m_btnSend.DropDownPushed = false;
			this.m_btnSend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnSend.Image = null;
			this.m_btnSend.Location = new System.Drawing.Point(232, 192);
			this.m_btnSend.Name = "m_btnSend";
			this.m_btnSend.Size = new System.Drawing.Size(120, 23);
			this.m_btnSend.TabIndex = 5;
			this.m_btnSend.Text = "Send By Mail...";
			this.m_btnSend.Click += new System.EventHandler(_btnSend_Click);
			// 
			// m_pictureBox
			// 
			this.m_pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("m_pictureBox.Image")));
			this.m_pictureBox.Location = new System.Drawing.Point(224, 88);
			this.m_pictureBox.Name = "m_pictureBox";
			this.m_pictureBox.Size = new System.Drawing.Size(128, 96);
			this.m_pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_pictureBox.TabIndex = 5;
			this.m_pictureBox.TabStop = false;
			// 
			// m_tbText
			// 
			this.m_tbText.BackColor = System.Drawing.SystemColors.Window;
			this.m_tbText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_tbText.Location = new System.Drawing.Point(8, 8);
			this.m_tbText.Multiline = true;
			this.m_tbText.Name = "m_tbText";
			this.m_tbText.ReadOnly = true;
			this.m_tbText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_tbText.Size = new System.Drawing.Size(344, 80);
			this.m_tbText.TabIndex = 1;
			this.m_tbText.TabStop = false;
			this.m_tbText.Text = "";
			// 
			// m_lName
			// 
			this.m_lName.Location = new System.Drawing.Point(8, 88);
			this.m_lName.Name = "m_lName";
			this.m_lName.Size = new System.Drawing.Size(216, 23);
			this.m_lName.TabIndex = 0;
			this.m_lName.Text = "name:";
			this.m_lName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_tbName
			// 
			this.m_tbName.Location = new System.Drawing.Point(8, 112);
			this.m_tbName.Name = "m_tbName";
			this.m_tbName.Size = new System.Drawing.Size(216, 20);
			this.m_tbName.TabIndex = 2;
			this.m_tbName.Text = "";
			this.m_tbName.TextChanged += new System.EventHandler(_tbNameSign_TextChanged);
			// 
			// m_lKey
			// 
			this.m_lKey.Location = new System.Drawing.Point(8, 136);
			this.m_lKey.Name = "m_lKey";
			this.m_lKey.Size = new System.Drawing.Size(216, 23);
			this.m_lKey.TabIndex = 0;
			this.m_lKey.Text = "key:";
			this.m_lKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;		
			// 
			// m_tbKey
			// 
			this.m_tbKey.BackColor = System.Drawing.SystemColors.Window;
			this.m_tbKey.Location = new System.Drawing.Point(8, 160);
			this.m_tbKey.Name = "m_tbKey";
			this.m_tbKey.ReadOnly = true;
			this.m_tbKey.Size = new System.Drawing.Size(216, 20);
			this.m_tbKey.TabIndex = 3;
			this.m_tbKey.Text = "";
			// 
			// m_lSign
			// 
			this.m_lSign.Location = new System.Drawing.Point(8, 184);
			this.m_lSign.Name = "m_lSign";
			this.m_lSign.Size = new System.Drawing.Size(216, 23);
			this.m_lSign.TabIndex = 0;
			this.m_lSign.Text = "signature:";
			this.m_lSign.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_tbSign
			// 
			this.m_tbSign.Location = new System.Drawing.Point(8, 208);
			this.m_tbSign.Multiline = true;
			this.m_tbSign.Name = "m_tbSign";
			this.m_tbSign.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_tbSign.Size = new System.Drawing.Size(216, 56);
			this.m_tbSign.TabIndex = 4;
			this.m_tbSign.Text = "";
			this.m_tbSign.TextChanged += new System.EventHandler(_tbNameSign_TextChanged);
			// 
			// m_btnOK
			// 
			this.m_btnOK.AllowDrop = true;
			this.m_btnOK.AutoCheck = false;
			this.m_btnOK.Checked = false;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.DrawBorder = true;
			this.m_btnOK.DropDownButton = false;
			this.m_btnOK.DropDownPushed = false;
			this.m_btnOK.Enabled = false;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnOK.Image = null;
			this.m_btnOK.Location = new System.Drawing.Point(232, 216);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(120, 23);
			this.m_btnOK.TabIndex = 6;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(_btnOK_Click);
			// 
			// RegisterForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 271);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_tbSign);
			this.Controls.Add(this.m_tbKey);
			this.Controls.Add(this.m_tbName);
			this.Controls.Add(this.m_tbText);
			this.Controls.Add(this.m_lSign);
			this.Controls.Add(this.m_lKey);
			this.Controls.Add(this.m_lName);
			this.Controls.Add(this.m_pictureBox);
			this.Controls.Add(this.m_btnSend);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegisterForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Registration";
			this.Closed += new System.EventHandler(_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary> 
		/// Update values in VCLinfo class from GUI controls' states.
		/// </summary>
		protected void UpdateVCLinfo()
		{
			try
			{
				VCLinfo.name = m_tbName.Text.Trim();
				// Every space, tab and line break is removed, not just the outer ones: "AB
				// CD\r\nEF" becomes "ABCDEF".
				VCLinfo.signature = m_tbSign.Text.Trim().
						Replace(" ","").Replace("\r","").Replace("\n","").Replace("\t","");
			}
			catch(Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}
		
		//----------------------------------------------------------
		
		private void _Closed(object sender, System.EventArgs e)
		{
			try
			{
				if(VCLinfo.valid == false)
					VCLinfo.ReadHWKdata();
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		
		/// <summary>
		/// The designer gives this button DialogResult.No, so after writing, the click also closes
		/// the dialog.
		/// </summary>
		private void _btnSend_Click(object sender, System.EventArgs e)
		{
			UpdateVCLinfo();
			VCLinfo.Write();
		}
		
		private void _btnOK_Click(object sender, System.EventArgs e)
		{
			UpdateVCLinfo();
			VCLinfo.Write();
		}
		
		/// <summary>
		/// Shared by the name and signature boxes, so OK follows VCLinfo.valid after either
		/// changes.
		/// </summary>
		private void _tbNameSign_TextChanged(object sender, System.EventArgs e)
		{
			UpdateVCLinfo();
			m_btnOK.Enabled = VCLinfo.valid;
		}
		
	}//class RegisterForm
}
