using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using V.Core;
using V.Forms;
using shell;

namespace DradaTix
{
	/// <summary>
	/// <c>DownloadForm</c> Zobrazeni progressu pri stahovani update.exe
	/// </summary>
	public class vc22_c : System.Windows.Forms.Form
	{
		#region component members

		private System.ComponentModel.Container components = null;
		private vc22_a m_btnCancel;
		private PictureBox m_pictureBox;
		private Label m_label;
		private Label m_labelSize;
		private ProgressBar m_progressBar;
		#endregion
		
		private vc22_c.bb m_downloader = null;
		private Thread m_thread = null;
		private static Exception ex = null;
		private static string lastUpdate = "0000-00-00";


		public vc22_c(vc22_c.bb d)
		{
			InitializeComponent();

			// vzdy az po inicializaci komponent
			if( (m_downloader = d) != null )
			{
				m_downloader.notify += new vc22_c.bb.DownloaderProgress(this.OnDownloadData);

				m_thread = new Thread(new ThreadStart(m_downloader.Run));
				m_thread.Start();
			}
		}


		#region dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(vc22_c));
			this.m_btnCancel = new V.Forms.vc22_a();
			this.m_pictureBox = new System.Windows.Forms.PictureBox();
			this.m_label = new System.Windows.Forms.Label();
			this.m_labelSize = new System.Windows.Forms.Label();
			this.m_progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AllowDrop = true;
			this.m_btnCancel.ColorMode = false;
			this.m_btnCancel.@group = false;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.inTaskbar = true;
			this.m_btnCancel.isDefault = false;
			this.m_btnCancel.Simple = false;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnCancel.baseImage = null;
			this.m_btnCancel.Location = new System.Drawing.Point(272, 16);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(72, 23);
			this.m_btnCancel.TabIndex = 0;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// m_pictureBox
			// 
			this.m_pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("m_pictureBox.Image")));
			this.m_pictureBox.Location = new System.Drawing.Point(8, 8);
			this.m_pictureBox.Name = "m_pictureBox";
			this.m_pictureBox.Size = new System.Drawing.Size(32, 32);
			this.m_pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.m_pictureBox.TabIndex = 1;
			this.m_pictureBox.TabStop = false;
			// 
			// m_label
			// 
			this.m_label.Location = new System.Drawing.Point(56, 16);
			this.m_label.Name = "m_label";
			this.m_label.Size = new System.Drawing.Size(72, 23);
			this.m_label.TabIndex = 2;
			this.m_label.Text = "downloaded:";
			this.m_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_labelSize
			// 
			this.m_labelSize.Location = new System.Drawing.Point(128, 16);
			this.m_labelSize.Name = "m_labelSize";
			this.m_labelSize.Size = new System.Drawing.Size(136, 23);
			this.m_labelSize.TabIndex = 3;
			this.m_labelSize.Text = "0 MB";
			this.m_labelSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_progressBar
			// 
			this.m_progressBar.Location = new System.Drawing.Point(8, 48);
			this.m_progressBar.Name = "m_progressBar";
			this.m_progressBar.Size = new System.Drawing.Size(336, 16);
			this.m_progressBar.TabIndex = 4;
			// 
			// DownloadForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(354, 74);
			this.Controls.Add(this.m_progressBar);
			this.Controls.Add(this.m_labelSize);
			this.Controls.Add(this.m_label);
			this.Controls.Add(this.m_pictureBox);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DownloadForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "download Virtual CRASH - update";
			this.Closed += new System.EventHandler(this.this_Closed);
			this.ResumeLayout(false);
		}
		#endregion


		#region test update
		/// <summary>
		/// Provedeni testu na update
		/// </summary>
		/// <returns><c>true</c> pokud odstartovani zavadece update.exe probehlo v poradku.</returns>
		public static bool Test()
		{
			bool b = false;

			try
			{
				TestHost();

				string hostName = "http://" + vc22_l.defaultHost();


				try
				{
					string cfgFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), @"data/update.url");
					if(File.Exists(cfgFile))
					{
						TextReader tr = new StreamReader(cfgFile);
						try {hostName = tr.ReadLine();}
						finally {tr.Close();}
					}
				}
				catch( Exception  x) {Console.Error.WriteLine(x);}


				string anUpdateExe = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), @"data/update.exe");
				string anUpdateFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), @"data/update.txt");

				b = (new vc22_c.bb(hostName + "/update.php?version=22", anUpdateExe, anUpdateFile)).CheckUpdate();
				if( ex != null ) throw ex;
			}
			catch (Exception ex1)
			{
				Console.Error.WriteLine(ex1);
				MessageBox.Show( ex1.ToString(), Application.ProductName);
			}

			return b;
		}


		public static String LastUpdate {get {return "[last update: " + lastUpdate + "]";}}

			
		// test hesla
		private static bool CheckHost(string h, string t)
		{
			try
			{
                HttpWebRequest webReq = (HttpWebRequest) WebRequest.Create( System.Text.Encoding.ASCII.GetString(new byte[]{0x68, 0x74, 0x74, 0x70, 0x3a, 0x2f, 0x2f}) + h + "/");
                HttpWebResponse webRes = (HttpWebResponse) (webReq.GetResponse());

				string ss = string.Empty;

				try
				{
					Stream s = webRes.GetResponseStream();
					try
					{
						TextReader r = new StreamReader(s);
						try
						{
							int c = -1;
							while((c = r.Read()) > -1)
							{
								ss += (char)c;
							}
						}
						finally
						{
							r.Close();
						}
					}
					finally
					{
						s.Close();
					}
				}
				finally
				{
					webRes.Close();
				}

				return ss.ToLower() == t.ToLower();

			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
			
			return false;
		}


		private static void TestHost()
		{
			try
			{
				// zahashovane hesla
				string[] hslst = new string[]{	"HOST_KEY_PLACEHOLDER", "",
							"", "",
							"", "",
							"", "",
							"", "",
							"", ""};

				MD5 md = new MD5CryptoServiceProvider();
				for(int i = 0, j = hslst.Length; i < j; i += 2)
				{
					// zahashovane hesla
					string s = string.Empty;
                    byte[] b = md.ComputeHash(Encoding.ASCII.GetBytes("SALT_PREFIX_PLACEHOLDER" + hslst[i] + "SALT_SUFFIX_PLACEHOLDER"));
					foreach(byte b1 in b) s += b1.ToString(System.Text.Encoding.ASCII.GetString(new byte[]{0x78}));

					if(CheckHost(hslst[i], s))
					{
						// defaultni host
						vc22_l.setHost(hslst[i]);
						vc22_l.setCmnInfo(hslst[i + 1]);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		#endregion


		#region event handlers


		private void this_Closed(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try
			{
				if( m_downloader != null )
				{
					// zastavime blok, ktery se zastavi v pristim cyklu
					m_downloader.Close();

					// pokud si pamatujeme thread, tak pockam na jeho ukonceni
					if( m_thread != null )
					{
						if(m_thread.IsAlive) m_thread.Join();

						// update se provede, pokud bylo stisknuto Ok
						if( this.DialogResult == DialogResult.OK ) m_downloader.Launch();
					}
				}
			} 
			catch (Exception ex1)
			{
				Console.Error.WriteLine(ex1);
			}

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}


		private void OnDownloadData(object sender, int currentLenght)
		{
			try
			{
				string sizeText = (currentLenght / (1024*1024.0)).ToString("f1") + " MB";
				if(m_labelSize.Text != sizeText) m_labelSize.Text = sizeText;

				int percentRest = (currentLenght % (1024*1024)) * 100 / 1048576;
				if (m_progressBar.Value != percentRest) m_progressBar.Value = percentRest;
			} 
			catch (Exception ex1)
			{
				Console.Error.WriteLine(ex1);
			}
		}


		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion


		#region help classes


		/// <summary>
		/// <c>DownloadBlook</c> Stahovaci blok
		/// </summary>
		public class bb
		{
			#region events
			public delegate void DownloaderProgress(object sender, int currentLength);
			public event DownloaderProgress notify = null;
			#endregion

			#region theMembers
			protected vc22_c m_form = null;
			
			protected string m_request  = string.Empty;
			protected string m_exeName = string.Empty;
			protected string m_lastUpdateInfo = string.Empty;
			protected string m_param = string.Empty;
			
			protected bool m_close = false;
			protected int m_lastLength = 0;
			#endregion


			public bb(string aUrl, string inLocalFile, string inUpdateInfoFile)
			{
				m_request = aUrl;
				m_exeName = inLocalFile;

				try
				{
					if(File.Exists(inUpdateInfoFile))
					{
						TextReader tr = new StreamReader(inUpdateInfoFile);
						try {m_param = "&from=" + (lastUpdate = tr.ReadLine());}
						finally {tr.Close();}
					}
				}
				catch (Exception ex1) {Console.Error.WriteLine(ex1);}
			}


			protected string Text(TextReader tr)
			{
				string s = string.Empty;

				try
				{
					int c = -1;
					while((c = tr.Read()) > -1)
					{
						s += (char)c;
					}
				} 
				catch (Exception) {}

				return s;
			}


			protected bool CheckNews()
			{
				bool b = false;

				try
				{
					HttpWebRequest webReq = (HttpWebRequest) WebRequest.Create(m_request + "&test=1" + m_param + "&lname=" + vc22_ab.machineName());

					HttpWebResponse webRes = (HttpWebResponse) (webReq.GetResponse());
					try
					{
						Stream s = webRes.GetResponseStream();
						try
						{
							TextReader tr = new StreamReader(s);
							try {b = int.Parse(Text(tr)) > 0;}
							finally {tr.Close();}
						}
						finally
						{
							s.Close();
						}
					}
					finally
					{
						webRes.Close();
					}
				}
				catch (Exception ex) {Console.Error.WriteLine(ex);}

				return b;
			}


			/// <summary>
			/// Spusteni update.exe
			/// </summary>
			public void Launch()
			{
				try
				{
					// spuštovaci update.exe
					if(m_exeName != null && m_exeName.Length > 0)
					{
						Process.Start(m_exeName);
					}
				}
				catch (System.Exception ex1) {Console.Error.WriteLine(ex1);}
			}


			/// <summary>
			/// Kontrola dostupnosti update
			/// </summary>
			/// <returns><c>true</c> pokud odstartovani zavadece update.exe probehlo v poradku.</returns>
			public bool CheckUpdate()
			{
				try
				{
					if(CheckNews() && MessageBox.Show("New update is available. Update Virtual CRASH now ?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						Process.Start(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), @"jalverixupdate.exe"));
						return true;
					}
				}
				catch (System.Exception ex1) {Console.Error.WriteLine(ex1);}
				return false;
			}


			/// <summary>
			/// Odpojeni od threadu
			/// </summary>
			public void Close()
			{
				m_close = true;
			}


			/// <summary>
			/// Download update.exe
			/// </summary>
			public void Run()
			{
				try
				{
					Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("", false);

					HttpWebRequest webReq = (HttpWebRequest) WebRequest.Create(m_request + m_param);

					HttpWebResponse webRes = (HttpWebResponse) (webReq.GetResponse());

					try
					{
						Stream inStream = webRes.GetResponseStream();

						try
						{
							FileStream outStream = new FileStream(m_exeName, FileMode.Create);
							try
							{
								BinaryWriter bw = new BinaryWriter(outStream); 	
								try
								{
									byte[] data = new byte[1024];
									int length = 0;
									while (!m_close && (length = inStream.Read(data, 0, 1024)) > 0)
									{
										bw.Write(data, 0, length);

										try
										{
											// posunuto dopredu, kvuli threadu
											this.Informer( m_lastLength += length );
										} 
										catch (Exception ex1) {Console.Error.WriteLine(ex1);}
									}
									bw.Flush();
								} 
								finally 
								{
									bw.Close();
								}
							}
							finally
							{
								outStream.Close();
							}
						}
						finally
						{
							inStream.Close();
						}
					}
					finally
					{
						webRes.Close();
					}

					// smazani neuplneho update.exe
					try
					{
						if(File.Exists(m_exeName) && m_close)
						{
							File.Delete(m_exeName);
						}
					}
					catch (System.Exception ex1) {Console.Error.WriteLine(ex1);}


					this.fwinok(!m_close);
				}
				catch (System.Exception x)
				{
					Console.Error.WriteLine(vc22_c.ex = x);

					try {if(File.Exists(m_exeName)) File.Delete(m_exeName);}
					catch (System.Exception ex1) {Console.Error.WriteLine(ex1);}
					this.fwinok(false);
				}
			}


			#region events calls and handlers


			public void Informer(int inLength)
			{
				if( (this.notify != null) ) 
					this.notify(this, inLength);
			}


			public void fwinok(bool b)
			{
				try
				{
					if( this.m_form != null )
					{
						this.m_form.DialogResult = b ? DialogResult.OK : DialogResult.Cancel;

						if(this.m_form.IsHandleCreated)
							Window.MessageNoWait(this.m_form.Handle, 16, 0, 0);
					}
				}
				catch (System.Exception exception) {Console.Error.WriteLine(exception);}
			}

			#endregion
		}
		#endregion
	}
}
