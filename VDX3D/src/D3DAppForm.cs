using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using Microsoft.DirectX.Direct3D;

using Caps = Microsoft.DirectX.Direct3D.Caps;
using Font = System.Drawing.Font;
using Timer = VDX3D.Timer;
using Manager = Microsoft.DirectX.Direct3D.Manager;

namespace VDX3D {
	public class D3DAppForm : Form, V.Forms.Teacher.IPerformAction {
		protected static bool m_firstRun = true;
		protected static D3DSettings m_graphicsSettings = new D3DSettings();

		public static double minTime = 0.0;
		public static double maxTime = 0.0;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip m_toolTip;
		private System.Windows.Forms.Panel m_toolBar;
		private System.Windows.Forms.Panel m_panel;
		private V.Forms.TrackBar m_timeBar;
		private V.Forms.Button m_btnPlay;
		private V.Forms.Button m_btnCopy;
		private V.Forms.Button m_btnSettings;

		readonly private Bitmap bmpPlay = (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("VDX3D.Images.Play.png"));
		readonly private Bitmap bmpStop = (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("VDX3D.Images.Stop.png"));
		readonly private Cursor cursorEmpty = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("VDX3D.Images.Empty.cur"));
		readonly private Cursor cursorDetail = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("VDX3D.Images.Detail.cur"));

		private Control m_ourRenderTarget;

		protected VDX3D.Extend.Radar m_radar = null;
		protected D3DEnumeration m_enumerationSettings = new D3DEnumeration();
		protected PresentParameters m_presentParams = new PresentParameters();
		protected Device m_device = null;
		Caps m_graphicsCaps = new Caps();
		CreateFlags m_behavior = 0;
		protected double m_appTime;
		protected double m_elapsedTime;
		protected string m_deviceStats = string.Empty;
		protected string m_frameStats = string.Empty;
		protected double m_framePerSecond = 0.0;

		Size m_storedSize = new Size(600, 400);
		Point m_storedLocation = new Point(0, 0);
		double m_time = 0.0;
		protected bool m_windowed = true;
		protected bool m_startFullscreen = false;
		protected bool m_active = false;
		protected bool m_ready = false;
		protected bool m_hasFocus = false;
		bool m_deviceLost = false;
		bool m_isHandlingSizeChanges = true;
		bool m_isMaximized = false;
		bool m_isWindowActive = true;
		bool m_isChangingFormStyle = false;
		bool m_isClosing = false;

		protected RenderStates m_renderState = null;
		protected SamplerStates m_sampleState = null;
		protected TextureStates m_textureStates = null;

		protected bool m_frameMoving = true;
		protected bool m_play = true;

		private double m_lastTime;
		private int m_frames = 0;
		int m_appPausedCount = 0;

		bool m_keyUp = false;
		bool m_keyDown = false;
		bool m_keyLeft = false;
		bool m_keyRight = false;
		bool m_keyCtrl = false;
		bool m_keyShift = false;

		bool m_capture = false;
		bool m_activeRadar = false;
		Point m_pointFirst = new Point();
		Point m_pointLast = new Point();

		public D3DAppForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Teacher-mode window state is applied once here. Run subscribes for later changes.
			TeacherGlobal_ChangeState(this, EventArgs.Empty);

			m_ourRenderTarget = m_panel;
			m_ourRenderTarget.Cursor = cursorDetail;
			this.KeyPreview = true;

			m_ourRenderTarget.MouseDown += _MouseDown;
			m_ourRenderTarget.MouseUp += _MouseUp;
			m_ourRenderTarget.MouseMove += _MouseMove;
			m_ourRenderTarget.MouseWheel += _MouseWheel;
			m_ourRenderTarget.DoubleClick += _DoubleClick;
			m_ourRenderTarget.Paint += _Paint;
			m_toolBar.MouseMove += _toolBar_MouseMove;

			// The upper bound sits 0.001 below maxTime, matching the wrap in Render3DEnvironment
			// that keeps time below the range. Math.Max keeps max at least min when both are
			// equal, as with their default of 0.
			m_timeBar = new V.Forms.TrackBar(this, "time", minTime, Math.Max(maxTime - 0.001, minTime), 0.01, V.Lang.Language.languageGlobal.GetExpresion("time", "time"), V.Lang.Language.languageGlobal.GetExpresion("sec", "s"));
			// This reads the last toolbar control, so it must run before m_timeBar is added. The
			// bar sits 10 px to its right.
			m_timeBar.Location = new Point(this.m_toolBar.Controls[this.m_toolBar.Controls.Count - 1].Right + 10, 3);
			m_timeBar.Size = new Size(m_timeBar.Width, this.m_toolBar.Height - 6);
			this.m_toolBar.Controls.Add(m_timeBar);

			this.m_toolTip.SetToolTip(this.m_btnPlay, V.Lang.Language.languageGlobal.GetToolTip("play", "Play/Stop"));
			this.m_toolTip.SetToolTip(this.m_btnSettings, V.Lang.Language.languageGlobal.GetToolTip("settings", "Settings (F2)"));
			this.m_toolTip.SetToolTip(this.m_btnCopy, V.Lang.Language.languageGlobal.GetToolTip("copytoclipboard", "Copy To Clipboard"));

			// Activate render target
			this.ActiveControl = m_panel;

			if (V.Forms.Teacher.teacherGlobal.active) {
				VDX3D.Extend.Camera.Reset();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				// The device is disposed before Client, because its Disposing event calls
				// _DeleteDeviceObjects and so Client.DeleteDeviceObjects. Client must still be
				// usable at that point.
				this.CleanupEnvironment();

				// System
				Client.Dispose();

				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Environment functions ***************************************
		public void CleanupEnvironment() {
			m_active = false;
			m_ready = false;
			if (m_device != null) {
				m_device.Dispose();
				m_device = null;
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(D3DAppForm));
			this.m_toolBar = new System.Windows.Forms.Panel();
			this.m_btnSettings = new V.Forms.Button();
			this.m_btnCopy = new V.Forms.Button();
			this.m_btnPlay = new V.Forms.Button();
			this.m_panel = new System.Windows.Forms.Panel();
			this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_toolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_toolBar
			// 
			this.m_toolBar.Controls.Add(this.m_btnSettings);
			this.m_toolBar.Controls.Add(this.m_btnCopy);
			this.m_toolBar.Controls.Add(this.m_btnPlay);
			this.m_toolBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_toolBar.Location = new System.Drawing.Point(0, 0);
			this.m_toolBar.Name = "m_toolBar";
			this.m_toolBar.Size = new System.Drawing.Size(592, 25);
			this.m_toolBar.TabIndex = 2;
			// 
			// m_btnSettings
			// 
			this.m_btnSettings.AutoCheck = false;
			this.m_btnSettings.Checked = false;
			this.m_btnSettings.DrawBorder = false;
			this.m_btnSettings.DropDownButton = false;
			this.m_btnSettings.DropDownPushed = false;
			this.m_btnSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnSettings.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSettings.Image")));
			this.m_btnSettings.Location = new System.Drawing.Point(0, 0);
			this.m_btnSettings.Name = "m_btnSettings";
			this.m_btnSettings.Size = new System.Drawing.Size(24, 24);
			this.m_btnSettings.TabIndex = 1;
			this.m_btnSettings.Click += _btnSettings_Click;
			// 
			// m_btnCopy
			// 
			this.m_btnCopy.AutoCheck = false;
			this.m_btnCopy.Checked = false;
			this.m_btnCopy.DrawBorder = false;
			this.m_btnCopy.DropDownButton = false;
			this.m_btnCopy.DropDownPushed = false;
			this.m_btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCopy.Image")));
			this.m_btnCopy.Location = new System.Drawing.Point(24, 0);
			this.m_btnCopy.Name = "m_btnCopy";
			this.m_btnCopy.Size = new System.Drawing.Size(24, 24);
			this.m_btnCopy.TabIndex = 2;
			this.m_btnCopy.Click += _btnCopy_Click;
			// 
			// m_btnPlay
			// 
			this.m_btnPlay.AutoCheck = false;
			this.m_btnPlay.Checked = false;
			this.m_btnPlay.DrawBorder = false;
			this.m_btnPlay.DropDownButton = false;
			this.m_btnPlay.DropDownPushed = false;
			this.m_btnPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("m_btnPlay.Image")));
			this.m_btnPlay.Location = new System.Drawing.Point(48, 0);
			this.m_btnPlay.Name = "m_btnPlay";
			this.m_btnPlay.Size = new System.Drawing.Size(24, 24);
			this.m_btnPlay.TabIndex = 0;
			this.m_btnPlay.Click += _btnPlay_Click;
			// 
			// m_panel
			// 
			this.m_panel.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.m_panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_panel.ForeColor = System.Drawing.SystemColors.AppWorkspace;
			this.m_panel.Location = new System.Drawing.Point(0, 25);
			this.m_panel.Name = "m_panel";
			this.m_panel.Size = new System.Drawing.Size(592, 348);
			this.m_panel.TabIndex = 1;
			this.m_panel.TabStop = true;
			// 
			// D3DAppForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(592, 373);
			this.Controls.Add(this.m_panel);
			this.Controls.Add(this.m_toolBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(100, 100);
			this.Name = "D3DAppForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "v-d3dx engine";
			this.MenuStart += _MenuStart;
			this.MenuComplete += _MenuComplete;
			this.m_toolBar.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Application-level code ***************************************
		// Internal helper functions
		// handles any exception that happens in our program
		public void HandleException(VDX3DException e, ApplicationMessage type) {
			string str = e != null ? e.Message : string.Empty;
			if (type == ApplicationMessage.ApplicationMustExit) {
				MessageBox.Show(str + "\n\nThis application will now exit.",
					this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

				if (this.IsHandleCreated) {
					this.Close();
				}
				return;
			} else if (type == ApplicationMessage.WarnSwitchToRef) {
				str += "\n\nSwitching to the reference rasterizer,\na software device that implements the entire\nDirect3D feature set, but runs very slowly.";
			}
			MessageBox.Show(str, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public double time {
			get { return Math.Round(m_time, 1); }
			// Setting time pushes it to the scene and runs one FrameMove with zero elapsed time,
			// so the scene shows the new time without advancing. The getter rounds to 0.1, so 3.14
			// reads back as 3.1.
			set { Client.scene.time = (float)(m_time = value); FrameMove(0.0f); }
		}

		protected bool capture {
			get {
				// During replay, capture comes from the flag set by replayed mouse events rather
				// than from real mouse capture. The setter only writes that flag and never
				// captures the mouse itself.
				return V.Forms.Teacher.teacherGlobal.playerActive ? m_capture : m_ourRenderTarget.Capture;
			}
			set {
				m_capture = value;
			}
		}

		// Initializes the environment for the sample
		// this includes enumerating for proper devices,
		// creating devices, and initializing the scene
		// to be rendered
		public bool CreateD3DGraphics() {
			SplashForm splashForm = null;
			try {
				// The callback is set before Enumerate so it is consulted while device combos are
				// enumerated.
				m_enumerationSettings.ConfirmDeviceCallback = new D3DEnumeration.ConfirmDeviceCallbackType(this._ConfirmDevice);
				m_enumerationSettings.Enumerate();

				// Pick a graphics adapter, etc.
				if (m_firstRun) {
					this.ChooseInitialSettings();

					if (!V.Forms.Teacher.teacherGlobal.active) {
						D3DSettingsForm d3dSettingsDialog = new D3DSettingsForm(m_enumerationSettings, m_graphicsSettings);
						if (d3dSettingsDialog.ShowDialog() != DialogResult.OK) {
							// Cancelling the dialog returns before the splash is shown and leaves
							// m_ready false.
							return false;
						}
						m_graphicsSettings = d3dSettingsDialog.settings;
						m_windowed = m_graphicsSettings.IsWindowed;
					} else {
						// Always windowed
						m_graphicsSettings.IsWindowed = true;
					}

					m_firstRun = false;
				} else {
					// Always windowed
					m_graphicsSettings.IsWindowed = true;
				}

				// Init the environment (possibly initializing a new device among other things)
				if ((splashForm = new SplashForm()) != null) {
					splashForm.Show();
					splashForm.Update();
				}

				// Initialize the app's custom scene stuff
				Timer.Execute(Timer.Command.Start);

				OneTimeSceneInit();
				InitializeEnvironment();

				if (splashForm != null) {
					splashForm.Close();
				}
			} catch (VDX3DException e) {
				if (splashForm != null) {
					splashForm.Close();
				}
				HandleException(e, ApplicationMessage.ApplicationMustExit);
				return false;
			} catch {
				if (splashForm != null) {
					splashForm.Close();
				}
				HandleException(new VDX3DException(), ApplicationMessage.ApplicationMustExit);
				return false;
			}

			// m_ready is set only when every initialisation step succeeded.
			m_ready = true;
			return true;
		}

		// Sets up the graphics settings to be the most
		// feature-filled, hardware accelerated mode
		public bool ChooseInitialSettings() {
			// Both searches always run, fullscreen first, and each sets IsWindowed. Afterwards
			// IsWindowed is true unless the fullscreen start branch below sets it false.
			bool bFoundFullscreen = FindBestFullscreenMode(false, false);
			bool bFoundWindowed = FindBestWindowedMode(false, false);
			if (m_startFullscreen) {
				// try to find fullscreen first, then go to windowed
				if (bFoundFullscreen) {
					m_graphicsSettings.IsWindowed = false;
				}
			}
			// neither fullscreen nor windowed were found
			if (!bFoundFullscreen && !bFoundWindowed) {
				// Having no usable combo in either mode is fatal, and the exception reaches
				// CreateD3DGraphics.
				throw new NoCompatibleDevicesException();
			}
			// no fullscreen devices were found
			if (!bFoundFullscreen) {
				return bFoundWindowed;
			}
			// found both fullscreen and windowed modes
			return true;
		}

		// Finds the best windowed settings (most features, greatest hardware
		// acceleration, desktop rendering)
		public bool FindBestWindowedMode(bool doesRequireHardware, bool doesRequireReference) {
			// Windowed combos must use the current desktop format of adapter 0.
			DisplayMode mode = Manager.Adapters[0].CurrentDisplayMode;
			GraphicsAdapterInfo adapterInfoBest = null;
			GraphicsDeviceInfo deviceInfoBest = null;
			DeviceCombo deviceComboBest = null;

			foreach (GraphicsAdapterInfo adapterInfo in m_enumerationSettings.AdapterInfoList) {
				foreach (GraphicsDeviceInfo deviceInfo in adapterInfo.DeviceInfoList) {
					// check if we require hardware device
					// if we do and is not a Hal device, continue looking for hal device
					if (doesRequireHardware && (deviceInfo.DevType != DeviceType.Hardware)) {
						continue;
					}
					// check if we require reference device,
					// if we do and not a ref device, continue to look
					if (doesRequireReference && (deviceInfo.DevType != DeviceType.Reference)) {
						continue;
					}
					foreach (DeviceCombo deviceCombo in deviceInfo.DeviceComboList) {
						bool adapterMatchesBB = (deviceCombo.BackBufferFormat == deviceCombo.AdapterFormat);
						if (!deviceCombo.IsWindowed)
							continue;
						if (deviceCombo.AdapterFormat != mode.Format)
							continue;
						// If we haven't found a compatible DeviceCombo yet, or if this set
						// is better (because it's a HAL, and/or because formats match better),
						// save it
						if ((deviceComboBest == null) ||
							((deviceComboBest.DevType != DeviceType.Hardware) && (deviceInfo.DevType == DeviceType.Hardware)) ||
							((deviceCombo.DevType == DeviceType.Hardware) && adapterMatchesBB)) {
							adapterInfoBest = adapterInfo;
							deviceInfoBest = deviceInfo;
							deviceComboBest = deviceCombo;
							// A hardware combo whose back-buffer format equals the adapter format
							// ends the search at once.
							if (deviceInfo.DevType == DeviceType.Hardware && adapterMatchesBB) {
								// This windowed device combo looks great -- take it
								goto EndWindowedDeviceComboSearch;
							}
							// Otherwise keep looking for a better windowed device combo
						}
					}
				}
			}
EndWindowedDeviceComboSearch: ;
			if (deviceComboBest == null)
				return false;

			m_graphicsSettings.TextureFilterType = TextureFilter.Linear;
			m_graphicsSettings.IsWindowed = true;
			m_graphicsSettings.WindowedMultisampleQuality = 0;
			m_graphicsSettings.WindowedAdapterInfo = adapterInfoBest;
			m_graphicsSettings.WindowedDeviceInfo = deviceInfoBest;
			m_graphicsSettings.WindowedDeviceCombo = deviceComboBest;
			m_graphicsSettings.WindowedDisplayMode = mode;
			// The windowed size is the render panel's client area at the time of this call.
			m_graphicsSettings.WindowedWidth = m_ourRenderTarget.ClientRectangle.Width;
			m_graphicsSettings.WindowedHeight = m_ourRenderTarget.ClientRectangle.Height;
			// The first entry of each list is taken, which assumes enumeration leaves every list
			// non-empty.
			m_graphicsSettings.WindowedMultisampleType = (MultiSampleType)deviceComboBest.MultiSampleTypeList[0];
			m_graphicsSettings.WindowedVertexProcessingType = (VertexProcessingType)deviceComboBest.VertexProcessingTypeList[0];
			m_graphicsSettings.WindowedPresentInterval = (PresentInterval)deviceComboBest.PresentIntervalList[0];
			if (m_enumerationSettings.AppUsesDepthBuffer) {
				if (deviceComboBest.DepthStencilFormatList.Count > 0) {
					// The last depth/stencil format listed is chosen. When the list is empty the
					// earlier setting is kept.
					m_graphicsSettings.WindowedDepthStencilBufferFormat = (DepthFormat)deviceComboBest.DepthStencilFormatList[deviceComboBest.DepthStencilFormatList.Count - 1];
				}
			}
			return true;
		}

		// Finds the best fullscreen settings (most features, greatest hardware acceleration)
		public bool FindBestFullscreenMode(bool doesRequireHardware, bool doesRequireReference) {
			// For fullscreen, default to first hardware adapter that supports 640x480 16-bit
			DisplayMode adapterDesktopDisplayMode = new DisplayMode();
			DisplayMode bestAdapterDesktopDisplayMode = new DisplayMode();
			DisplayMode bestDisplayMode = new DisplayMode();
			bestAdapterDesktopDisplayMode.Width = 0;
			bestAdapterDesktopDisplayMode.Height = 0;
			bestAdapterDesktopDisplayMode.Format = 0;
			bestAdapterDesktopDisplayMode.RefreshRate = 0;
			GraphicsAdapterInfo adapterInfoBest = null;
			GraphicsDeviceInfo deviceInfoBest = null;
			DeviceCombo deviceComboBest = null;

			foreach (GraphicsAdapterInfo adapterInfo in m_enumerationSettings.AdapterInfoList) {
				adapterDesktopDisplayMode = Manager.Adapters[adapterInfo.AdapterOrdinal].CurrentDisplayMode;
				foreach (GraphicsDeviceInfo deviceInfo in adapterInfo.DeviceInfoList) {
					// check if we require hardware device,
					// if we do and is not a Hal device, continue looking for hal device
					if (doesRequireHardware && (deviceInfo.DevType != DeviceType.Hardware)) {
						continue;
					}
					// check if we require reference device,
					// if we do and not a ref device, continue to look
					if (doesRequireReference && (deviceInfo.DevType != DeviceType.Reference)) {
						continue;
					}

					foreach (DeviceCombo deviceCombo in deviceInfo.DeviceComboList) {
						bool adapterMatchesBB = (deviceCombo.BackBufferFormat == deviceCombo.AdapterFormat);
						bool adapterMatchesDesktop = (deviceCombo.AdapterFormat == adapterDesktopDisplayMode.Format);
						if (deviceCombo.IsWindowed)
							continue;
						// If we haven't found a compatible set yet or if this set
						// is better (because it's a HAL, supports pure device, or has a
						// better adapter format match), save it
						if ((deviceComboBest == null) ||
							((deviceComboBest.DevType != DeviceType.Hardware) && (deviceInfo.DevType == DeviceType.Hardware)) ||
							((deviceComboBest.DevType == DeviceType.Hardware) && (deviceComboBest.AdapterFormat != adapterDesktopDisplayMode.Format) && adapterMatchesDesktop) ||
							((deviceComboBest.DevType == DeviceType.Hardware) && adapterMatchesDesktop && adapterMatchesBB)) {
							bestAdapterDesktopDisplayMode = adapterDesktopDisplayMode;
							adapterInfoBest = adapterInfo;
							deviceInfoBest = deviceInfo;
							deviceComboBest = deviceCombo;
							if (deviceInfo.DevType == DeviceType.Hardware) {
								if (adapterMatchesDesktop) {
									if (adapterMatchesBB) {
										// This fullscreen device combo looks great -- take it
										goto EndFullscreenDeviceComboSearch;
									}
								}
							}
							// Otherwise keep looking for a better fullscreen device combo
						}
					}
				}
			}
EndFullscreenDeviceComboSearch: ;
			if (deviceComboBest == null) {
				return false;
			}
			// Need to find a display mode on the best adapter that uses deviceCombo->AdapterFormat
			// and is as close to bestAdapterDesktopDisplayMode's res as possible
			bestDisplayMode.Width = 0;
			bestDisplayMode.Height = 0;
			bestDisplayMode.Format = 0;
			bestDisplayMode.RefreshRate = 0;
			foreach (DisplayMode displayMode in adapterInfoBest.DisplayModeList) {
				if (displayMode.Format != deviceComboBest.AdapterFormat)
					continue;
				// An exact match of desktop width, height and refresh rate wins outright. The same
				// resolution with a higher refresh rate than the current pick replaces it, and a
				// zero width means nothing has been picked yet.
				if (displayMode.Width == bestAdapterDesktopDisplayMode.Width &&
					displayMode.Height == bestAdapterDesktopDisplayMode.Height &&
					displayMode.RefreshRate == bestAdapterDesktopDisplayMode.RefreshRate) {
					// found a perfect match, so stop
					bestDisplayMode = displayMode;
					break;
				} else if (displayMode.Width == bestAdapterDesktopDisplayMode.Width &&
					displayMode.Height == bestAdapterDesktopDisplayMode.Height &&
					displayMode.RefreshRate > bestDisplayMode.RefreshRate) {
					// refresh rate doesn't match, but width/height match, so keep this
					// and keep looking
					bestDisplayMode = displayMode;
				} else if (bestDisplayMode.Width == bestAdapterDesktopDisplayMode.Width) {
					// width matches, so keep this and keep looking
					bestDisplayMode = displayMode;
				} else if (bestDisplayMode.Width == 0) {
					// we don't have anything better yet, so keep this and keep looking
					bestDisplayMode = displayMode;
				}
			}

			m_graphicsSettings.TextureFilterType = TextureFilter.Linear;
			m_graphicsSettings.IsWindowed = false;
			m_graphicsSettings.FullscreenMultisampleQuality = 0;
			m_graphicsSettings.FullscreenAdapterInfo = adapterInfoBest;
			m_graphicsSettings.FullscreenDeviceInfo = deviceInfoBest;
			m_graphicsSettings.FullscreenDeviceCombo = deviceComboBest;
			m_graphicsSettings.FullscreenDisplayMode = bestDisplayMode;
			m_graphicsSettings.FullscreenMultisampleType = (MultiSampleType)deviceComboBest.MultiSampleTypeList[0];
			m_graphicsSettings.FullscreenVertexProcessingType = (VertexProcessingType)deviceComboBest.VertexProcessingTypeList[0];
			m_graphicsSettings.FullscreenPresentInterval = (PresentInterval)deviceComboBest.PresentIntervalList[0];
			if (m_enumerationSettings.AppUsesDepthBuffer) {
				if (deviceComboBest.DepthStencilFormatList.Count > 0) {
					m_graphicsSettings.FullscreenDepthStencilBufferFormat = (DepthFormat)deviceComboBest.DepthStencilFormatList[deviceComboBest.DepthStencilFormatList.Count - 1];
				}
			}
			return true;
		}

		// Builds presentation parameters from the settings
		public void BuildPresentParamsFromSettings() {
			m_presentParams.Windowed = m_graphicsSettings.IsWindowed;
			m_presentParams.BackBufferCount = 1;
			m_presentParams.MultiSample = m_graphicsSettings.MultisampleType;
			m_presentParams.MultiSampleQuality = m_graphicsSettings.MultisampleQuality;
			m_presentParams.SwapEffect = SwapEffect.Discard;
			m_presentParams.EnableAutoDepthStencil = m_enumerationSettings.AppUsesDepthBuffer;
			m_presentParams.AutoDepthStencilFormat = m_graphicsSettings.DepthStencilBufferFormat;
			m_presentParams.PresentFlag = 0;
			if (m_windowed) {
				// Math.Max keeps the back buffer at least 1x1 when the panel has no area.
				m_presentParams.BackBufferWidth = Math.Max(m_ourRenderTarget.ClientRectangle.Width, 1);
				m_presentParams.BackBufferHeight = Math.Max(m_ourRenderTarget.ClientRectangle.Height, 1);
				m_presentParams.BackBufferFormat = m_graphicsSettings.DeviceCombo.BackBufferFormat;
				m_presentParams.FullScreenRefreshRateInHz = 0;
				m_presentParams.PresentationInterval = m_graphicsSettings.PresentInterval;
				// Windowed output goes to the panel, fullscreen output to the form itself.
				m_presentParams.DeviceWindow = m_ourRenderTarget;
			} else {
				m_presentParams.BackBufferWidth = m_graphicsSettings.DisplayMode.Width;
				m_presentParams.BackBufferHeight = m_graphicsSettings.DisplayMode.Height;
				m_presentParams.BackBufferFormat = m_graphicsSettings.DeviceCombo.BackBufferFormat;
				m_presentParams.FullScreenRefreshRateInHz = m_graphicsSettings.DisplayMode.RefreshRate;
				m_presentParams.PresentationInterval = m_graphicsSettings.PresentInterval;
				m_presentParams.DeviceWindow = this;
			}
		}

		// Toggle between full screen and windowed modes
		public void ToggleFullscreen() {
			// Need device objects to be lost
			m_isHandlingSizeChanges = false;
			m_ready = false;
			m_windowed = !m_windowed;
			// A maximized form is set to normal before going fullscreen. m_isMaximized keeps the
			// state so it can be restored on return.
			if (!m_windowed && m_isMaximized) {
				this.WindowState = FormWindowState.Normal;
			}
			m_graphicsSettings.IsWindowed = m_windowed;
			m_device.Dispose();
			m_device = null;
			this.InitializeEnvironment();
			if (m_windowed) {
				// m_isChangingFormStyle makes _EnvironmentResized cancel device resizing while the
				// border style changes.
				m_isChangingFormStyle = true;
				FormBorderStyle = FormBorderStyle.Sizable;
				m_isChangingFormStyle = false;

				if (m_isMaximized) {
					this.WindowState = FormWindowState.Maximized;
				}
				this.SendToBack();
				this.BringToFront();
				this.ClientSize = m_storedSize;
				this.Location = m_storedLocation;
				if (m_timeBar != null) {
					m_timeBar.UpdateValue(false, false);
				}
			} else {
				m_isChangingFormStyle = true;
				FormBorderStyle = FormBorderStyle.None;
				this.Location = new Point(0, 0);
				this.Size = SystemInformation.PrimaryMonitorSize;
				m_isChangingFormStyle = false;
			}
			m_isHandlingSizeChanges = true;
			m_ready = true;
		}

		// If we are in fullscreen mode, but the user wants to move the
		// window, it might be helpful to allow him to do this by letting
		// him switch to windowed mode.
		public void ForceWindowed() {
			if (m_windowed) {
				return;
			}

			if (!FindBestWindowedMode(false, false)) {
				return;
			}
			m_windowed = true;

			// Need to change format and device behavior
			m_ready = false;
			m_device.Dispose();
			m_device = null;
			try {
				InitializeEnvironment();
			} catch (VDX3DException d3dee) {
				HandleException(d3dee, ApplicationMessage.ApplicationMustExit);
			} catch {
				HandleException(new VDX3DException(), ApplicationMessage.ApplicationMustExit);
			}
			m_ready = true;
		}

		// Initializes the environment, this includes making
		// the window, initializing Direct3D, reading the
		// settings, and initializing the scene to be rendered
		public void InitializeEnvironment() {
			GraphicsAdapterInfo adapterInfo = m_graphicsSettings.AdapterInfo;
			GraphicsDeviceInfo deviceInfo = m_graphicsSettings.DeviceInfo;
			m_windowed = m_graphicsSettings.IsWindowed;

			// Save current settings
			this.BuildPresentParamsFromSettings();

			if (deviceInfo.Caps.PrimitiveMiscCaps.IsNullReference) {
				// Warn user about null ref device that can't render anything
				HandleException(new NullReferenceDeviceException(), ApplicationMessage.None);
			}

			CreateFlags behavior = 0;
			switch (m_graphicsSettings.VertexProcessingType) {
				case VertexProcessingType.Software:
					behavior = CreateFlags.SoftwareVertexProcessing;
					break;
				case VertexProcessingType.Mixed:
					behavior = CreateFlags.MixedVertexProcessing;
					break;
				case VertexProcessingType.Hardware:
					behavior = CreateFlags.HardwareVertexProcessing;
					break;
				case VertexProcessingType.PureHardware:
					behavior = CreateFlags.HardwareVertexProcessing | CreateFlags.PureDevice;
					break;
				default:
					// An unknown vertex-processing type throws before the try block, so it never
					// triggers the reference fallback.
					throw new ApplicationException();
			}

			try {
				// Create the device
				m_device = new Device(m_graphicsSettings.AdapterOrdinal, m_graphicsSettings.DevType, m_windowed ? m_ourRenderTarget : this, behavior, m_presentParams);
				// Store device states
				m_renderState = m_device.RenderState;
				m_sampleState = m_device.SamplerState;
				m_textureStates = m_device.TextureState;

				if (m_windowed) {
					// Turn off distracting elements during mode-switch
					Size oldSize = Size = ClientSize;
					SendToBack();
					BringToFront();
					ClientSize = oldSize;
				}

				// Store device Caps
				m_graphicsCaps = m_device.DeviceCaps;
				m_behavior = behavior;

				// Display the name of the device and Direct3D routines
				switch (deviceInfo.DevType) {
					case DeviceType.Reference:
						m_deviceStats = "REF";
						break;
					case DeviceType.Hardware:
						m_deviceStats = "HAL";
						break;
					case DeviceType.Software:
						m_deviceStats = "SW";
						break;
				}
				BehaviorFlags behaviorFlags = new BehaviorFlags(behavior);
				if (behaviorFlags.HardwareVertexProcessing && behaviorFlags.PureDevice) {
					// hw or simulated pure hw vp
					m_deviceStats += deviceInfo.DevType == DeviceType.Hardware ? " (pure hw vp)" : " (simulated pure hw vp)";
				} else if (behaviorFlags.HardwareVertexProcessing) {
					// normal hw or simulated normal hw vp
					m_deviceStats += deviceInfo.DevType == DeviceType.Hardware ? " (hw vp)" : " (simulated hw vp)";
				} else if (behaviorFlags.MixedVertexProcessing) {
					// mixed or simulated mixed vp
					m_deviceStats += deviceInfo.DevType == DeviceType.Hardware ? " (mixed vp)" : " (simulated mixed vp)";
				} else if (behaviorFlags.SoftwareVertexProcessing) {
					// sw vp...can't be simulated
					m_deviceStats += " (sw vp)";
				}
				if (deviceInfo.DevType == DeviceType.Hardware) {
					// hardware device, so also print the device name
					m_deviceStats += ": " + adapterInfo.AdapterDetails.Description;
				}

				// Register event handlers for the device to cleanup when lost or otherwise disposing
				m_device.DeviceLost += _InvalidateDeviceObjects;
				m_device.DeviceReset += _RestoreDeviceObjects;
				m_device.Disposing += _DeleteDeviceObjects;
				m_device.DeviceResizing += _EnvironmentResized;

				// Initialize the app's device-dependent objects
				try {
					InitDeviceObjects();
					// A new device raises no DeviceReset, so restore is called here by hand.
					_RestoreDeviceObjects(this, EventArgs.Empty);
					m_active = true;
					return;
				} catch {
					// Cleanup before we try again
					_InvalidateDeviceObjects(this, EventArgs.Empty);
					_DeleteDeviceObjects(this, EventArgs.Empty);
					m_device.Dispose();
					m_device = null;

					// During disposal no fallback device is attempted.
					if (this.Disposing) {
						return;
					}
					throw;
				}
			} catch {
				// If that failed, fall back to the reference rasterizer
				if (deviceInfo.DevType == DeviceType.Hardware && FindBestWindowedMode(false, true)) {
					m_windowed = true;
					// Make sure main window isn't topmost, so error message is visible
					Size oldSize;
					oldSize = Size = ClientSize;
					SendToBack();
					BringToFront();
					ClientSize = oldSize;

					// Let the user know we are switching from HAL to the reference rasterizer
					HandleException(null, ApplicationMessage.WarnSwitchToRef);

					InitializeEnvironment();
				} else {
					throw;
				}
			}
		}

		protected void UpdateCamera(float elapsedTime) {
			const float dist = 5f;
			float fdist = m_keyCtrl ? (5.0f * dist) : dist;
			if (m_keyUp) {
				// Forward and back use the view direction flattened to the XY plane, so height
				// does not change. Speed is 5 units/s, or 25 with Ctrl, so a 0.02 s frame moves
				// 0.1 units.
				Microsoft.DirectX.Vector3 target = new Microsoft.DirectX.Vector3(Client.camera.viewDir.X, Client.camera.viewDir.Y, 0);
				target.Normalize();

				Client.camera.eyePt += target * elapsedTime * fdist;
				Client.camera.lookatPt += target * elapsedTime * fdist;
			}
			if (m_keyDown) {
				Microsoft.DirectX.Vector3 target = new Microsoft.DirectX.Vector3(Client.camera.viewDir.X, Client.camera.viewDir.Y, 0);
				target.Normalize();

				Client.camera.eyePt -= target * elapsedTime * fdist;
				Client.camera.lookatPt -= target * elapsedTime * fdist;
			}
			if (m_keyLeft) {
				Client.camera.eyePt += Client.camera.cross * elapsedTime * fdist;
				Client.camera.lookatPt += Client.camera.cross * elapsedTime * fdist;
			}
			if (m_keyRight) {
				Client.camera.eyePt -= Client.camera.cross * elapsedTime * fdist;
				Client.camera.lookatPt -= Client.camera.cross * elapsedTime * fdist;
			}

			try {
				// Camera position is reported only while a movement key is held and the form is
				// ready. Replay restores these absolute positions through FormScroll.
				if ((m_ready) && (m_keyUp || m_keyDown || m_keyLeft || m_keyRight)) {
					V.Forms.Teacher.teacherGlobal.OnFormScroll(
						this,
						Client.camera.lookatPt.X, Client.camera.lookatPt.Y, Client.camera.lookatPt.Z,
						Client.camera.eyePt.X, Client.camera.eyePt.Y, Client.camera.eyePt.Z
						);
				}
			} catch (System.Exception e) {
				Console.Error.WriteLine(e);
			}
		}

		// Renders the scene using the helper functions above
		private void FullRender() {
			if ((m_active) && (m_ready)) {
				// Render a frame during idle
				try {
					// When the device is lost or another form is active, rendering goes on but
					// sleeps 100 ms each pass to yield CPU.
					if (m_deviceLost || (Form.ActiveForm != this)) {
						// Yield some CPU time to other processes
						System.Threading.Thread.Sleep(100);
					}

					if (m_active) {
						Render3DEnvironment();
					}
				} catch (Exception) {
				}
			}
		}

		// Renders a frame
		public void Render3DEnvironment() {
			// TestCooperativeLevel throws DeviceLostException while the device cannot be reset
			// yet; the frame is then skipped and retried on the next pass. It throws
			// DeviceNotResetException once Reset is possible.
			if (m_deviceLost) {
				try {
					m_device.TestCooperativeLevel();
				} catch (Microsoft.DirectX.Direct3D.DeviceLostException) {
					// The device has been lost but cannot be reset at this time.
					// So wait until it can be reset.
					m_isHandlingSizeChanges = false;
					m_isWindowActive = false;
					return;
				} catch (DeviceNotResetException) {
					// The device has been lost but can be reset at this time.						
					if (m_windowed) {
						// In windowed mode the desktop format may have changed while the device
						// was lost, so the back-buffer format is refreshed before Reset.
						m_graphicsSettings.WindowedDisplayMode = Manager.Adapters[m_graphicsSettings.AdapterInfo.AdapterOrdinal].CurrentDisplayMode;
						m_presentParams.BackBufferFormat = m_graphicsSettings.WindowedDisplayMode.Format;
					}

					// Reset the device and resize it
					m_device.Reset(m_device.PresentationParameters);
					_EnvironmentResized(m_device, new CancelEventArgs());
				}
				m_deviceLost = false;
			}
			// Get the app's time, in seconds. Skip rendering if no time elapsed
			double appTime = Timer.Execute(Timer.Command.GetApplicationTime);
			double elapsedTime = Timer.Execute(Timer.Command.GetElapsedTime);

			// When no time has passed and animation is on, the whole frame is skipped, including
			// Render and Present.
			if ((0.0 == elapsedTime) && m_frameMoving)
				return;

			// FrameMove (animate) the scene
			if (m_frameMoving) {
				// Store the time for the app
				m_appTime = appTime;
				m_elapsedTime = elapsedTime;

				if (m_play) {
					// Update the scene
					FrameMove((float)m_elapsedTime);

					if (maxTime != minTime) {
						// Scene time wraps into [0, maxTime - minTime). With minTime 0, maxTime
						// 10, m_time 9.95 and 0.1 s elapsed, the result is 0.05. The guard above
						// skips this when the range is zero, because % 0.0 would give NaN.
						m_time = (m_time + m_elapsedTime) % (maxTime - minTime);
						if (m_timeBar != null && m_windowed) {
							m_timeBar.UpdateValue(false, false);
						}
					}
				} else {
					UpdateCamera((float)m_elapsedTime);
					Client.camera.FrameMove((float)m_elapsedTime);
				}
			}

			Render();

			// Update the FPS stats
			UpdateStats();
			// Show the frame on the primary surface.
			try {
				m_device.Present();
			} catch (Microsoft.DirectX.Direct3D.DeviceLostException) {
				// A loss reported by Present sends the next frame through the recovery path above.
				m_deviceLost = true;
			}
		}

		// Run a sample app or a game with real-time graphics
		public void Run() {
			V.Forms.Teacher.teacherGlobal.ChangeState += TeacherGlobal_ChangeState;

			this.Show();
			V.Forms.Teacher.teacherGlobal.animationForm = this;
			try {
				// Rendering and message pumping take turns until the window handle is destroyed.
				// The finally block unhooks this form from the teacher so it keeps no reference to
				// a closed window.
				while (Created) {
					FullRender();
					Application.DoEvents();
				}
			} finally {
				V.Forms.Teacher.teacherGlobal.animationForm = null;
				V.Forms.Teacher.teacherGlobal.ChangeState -= TeacherGlobal_ChangeState;
			}
		}

		// Pauses time or rendering.  Keeps a ref count so pausing can be layered
		public void Pause(bool bPause) {
			// Pause is reference counted: every Pause(true) needs a matching Pause(false). m_ready
			// is true only while the count is zero or below. For example, two nested pauses give
			// 2, the first resume leaves 1 with m_ready false, and the second returns to 0 and
			// restarts the timer.
			m_ready = (m_appPausedCount += (bPause ? +1 : -1)) <= 0;
			// The timer stops only on the step from 0 to 1, so nested pauses do not stop it again.
			if (bPause && 1 == m_appPausedCount) {
				// Stop the timers
				if (m_frameMoving)
					Timer.Execute(Timer.Command.Stop);
			}

			if (0 == m_appPausedCount) {
				// Restart the timers
				if (m_frameMoving)
					Timer.Execute(Timer.Command.Start);
			}
		}

		// Changes to a new device, D3DDevice, or DEVTYPE
		public void DoSelectNewDevice() {
			if ((m_active) && (m_ready)) {
				// will be reset upon dialog destroy
				this.Pause(true);
				m_isHandlingSizeChanges = false;

				// A fullscreen device is first switched to windowed so the dialog can be seen.
				if (!m_windowed) {
					// Inform the display class of the change. It
					// will internally re-create valid surfaces,
					// a d3d device, etc.
					try {
						ToggleFullscreen();
						// ToggleFullscreen turns size handling back on at its end, so it is turned
						// off again here.
						m_isHandlingSizeChanges = false;
					} catch {
						HandleException(new ResetFailedException(), ApplicationMessage.ApplicationMustExit);
						this.Pause(false);
						return;
					}
				}

				D3DSettingsForm d3dSettingsDialog = new D3DSettingsForm(m_enumerationSettings, m_graphicsSettings);
				if (d3dSettingsDialog.ShowDialog() != DialogResult.OK) {
					m_isHandlingSizeChanges = true;
					this.Pause(false);
					return;
				}
				m_graphicsSettings = d3dSettingsDialog.settings;

				m_windowed = m_graphicsSettings.IsWindowed;
				if (!m_windowed && m_isMaximized) {
					this.WindowState = FormWindowState.Normal;
				}
				// Inform the display class of the change. It
				// will internally re-create valid surfaces,
				// a d3d device, etc.
				m_device.Dispose();
				m_device = null;

				// Inform the display class of the change. It
				// will internally re-create valid surfaces,
				// a d3d device, etc.
				try {
					this.InitializeEnvironment();
				} catch (VDX3DException e) {
					this.HandleException(e, ApplicationMessage.ApplicationMustExit);
				} catch {
					this.HandleException(new VDX3DException(), ApplicationMessage.ApplicationMustExit);
				}

				if (m_windowed) {
					m_isChangingFormStyle = true;
					this.FormBorderStyle = FormBorderStyle.Sizable;
					m_isChangingFormStyle = false;
					if (m_isMaximized) {
						this.WindowState = FormWindowState.Maximized;
					}
					this.SendToBack();
					this.BringToFront();
					this.ClientSize = m_storedSize;
					this.Location = m_storedLocation;
					if (m_timeBar != null) {
						m_timeBar.UpdateValue(false, false);
					}
				} else {
					m_isChangingFormStyle = true;
					this.FormBorderStyle = FormBorderStyle.None;
					this.Location = new Point(0, 0);
					this.Size = SystemInformation.PrimaryMonitorSize;
					m_isChangingFormStyle = false;
				}
				if (!m_frameMoving) {
					// When the program is paused when we enter D3DSettingsForm
					// Stop and start timer immediately
					// Elapsed time is set to zero
					Timer.Execute(Timer.Command.Start);
					Timer.Execute(Timer.Command.Stop);
				}
				m_isHandlingSizeChanges = true;
				this.Pause(false);
			}
		}

		// Toggles between full screen and windowed modes
		public void DoToggleFullscreen() {
			if ((m_active) && (m_ready)) {
				this.Pause(true);
				try {
					this.ToggleFullscreen();
					this.Pause(false);
				} catch {
					HandleException(new ResetFailedException(), ApplicationMessage.ApplicationMustExit);
					return;
				}
			}
		}

		// Updates the frame rate and other stats
		public void UpdateStats() {
			double appTime = Timer.Execute(Timer.Command.GetAbsoluteTime);
			// Keep track of the frame count
			m_frames++;

			// Update the scene stats once per second
			if (appTime - m_lastTime > 1.0) {
				// Stats are refreshed once more than a second has passed. For example, 90 frames
				// in 1.5 s gives "60.00 fps".
				m_framePerSecond = m_frames / (appTime - m_lastTime);
				m_lastTime = appTime;
				m_frames = 0;

				string depthformat;
				if (m_enumerationSettings.AppUsesDepthBuffer) {
					depthformat = string.Format("{0}", m_graphicsSettings.DepthStencilBufferFormat.ToString());
				} else {
					depthformat = string.Empty;
				}

				m_frameStats = string.Format("{0} fps ({1}x{2}/{3})",
					m_framePerSecond.ToString("f2"),
					this.m_device.PresentationParameters.BackBufferWidth,
					this.m_device.PresentationParameters.BackBufferHeight,
					depthformat
					);
			}
		}

		// Called to let the app do a few preparation steps before the first frame is rendered.
		protected virtual void OneTimeSceneInit() {
			Client.OneTimeSceneInit();
		}

		// Called to initialize the device-dependent objects.
		protected virtual void InitDeviceObjects() {
			Client.InitDeviceObjects(m_device);
		}

		// Called once per frame, the call is the entry point for animating the scene.
		protected virtual void FrameMove(float elapsedTime) {
			UpdateCamera(elapsedTime);
			Client.FrameMove(elapsedTime);
		}

		// Called once per frame, the call is the entry point for 3d rendering. This function sets up render states, clears the viewport, and renders the scene.
		protected virtual void Render() {
			Client.Render();
			if (m_keyShift || m_activeRadar) {
				if (m_radar != null)
					m_radar.Render(m_ourRenderTarget.Size);
			}
		}
		#endregion

		#region Form event handling
		protected override void OnSizeChanged(EventArgs e) {
			// Check to see if we are losing our window...
			OnResize(e);
			base.OnSizeChanged(e);
		}

		protected override void OnResize(EventArgs e) {
			if (m_isHandlingSizeChanges) {
				// A maximized size is not stored, so leaving maximized or fullscreen returns to
				// the last normal size and position.
				m_isMaximized = (this.WindowState == FormWindowState.Maximized);
				if (!m_isMaximized) {
					m_storedSize = this.ClientSize;
					m_storedLocation = this.Location;
				}
			}
			// While the form is minimized or hidden, m_active is false and FullRender does
			// nothing.
			m_active = ((this.WindowState != FormWindowState.Minimized) && Visible);

			base.OnResize(e);
		}

		protected override void OnGotFocus(EventArgs e) {
			// Perform size adjustments
			m_isHandlingSizeChanges = true;
			m_isWindowActive = true;

			base.OnGotFocus(e);
		}

		protected override void OnMove(EventArgs e) {
			if (m_isHandlingSizeChanges) {
				m_storedLocation = this.Location;
			}

			base.OnMove(e);
		}

		protected override void OnClosing(CancelEventArgs e) {
			// The close is reported to the recorder before closing, and m_isClosing makes later
			// device resizes cancel.
			V.Forms.Teacher.teacherGlobal.OnFormClose(this);
			m_isClosing = true;
			base.OnClosing (e);
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			// While a recording is replayed, only the teacher's own KeyEventArgs get through, so
			// live key presses cannot disturb playback.
			if (V.Forms.Teacher.teacherGlobal.playerActive && !(e is V.Forms.Teacher.KeyEventArgs)) return;

			if (!V.Forms.Teacher.teacherGlobal.active) {
				// Alt-Enter sequence handled here because of HandleDeviceException conflict
				if (e.Alt && e.KeyCode == Keys.Return) {
					DoToggleFullscreen();
					return;
				} else if (e.KeyCode == Keys.F2) {
					this.DoSelectNewDevice();
					return;
				}
			}

			if (e.KeyCode == Keys.Escape) {
				Close();
				return;
			}

			// Key flags and key reports are kept only while the render panel has focus.
			if (m_ourRenderTarget.Focused) {
				m_keyUp = m_keyUp || (e.KeyCode == Keys.Up);
				m_keyDown = m_keyDown || (e.KeyCode == Keys.Down);
				m_keyLeft = m_keyLeft || (e.KeyCode == Keys.Left);
				m_keyRight = m_keyRight || (e.KeyCode == Keys.Right);
				m_keyCtrl = m_keyCtrl || (e.KeyCode == Keys.ControlKey);
				m_keyShift = m_keyShift || (e.KeyCode == Keys.ShiftKey);

				V.Forms.Teacher.teacherGlobal.OnKeyDown(this, e.KeyCode);
			}

			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e) {
			if (V.Forms.Teacher.teacherGlobal.playerActive && !(e is V.Forms.Teacher.KeyEventArgs)) return;

			if (m_ourRenderTarget.Focused) {
				if (e.KeyCode == Keys.Up) m_keyUp = false;
				if (e.KeyCode == Keys.Down) m_keyDown = false;
				if (e.KeyCode == Keys.Left) m_keyLeft = false;
				if (e.KeyCode == Keys.Right) m_keyRight = false;
				if (e.KeyCode == Keys.ControlKey) m_keyCtrl = false;
				if (e.KeyCode == Keys.ShiftKey) m_keyShift = false;

				V.Forms.Teacher.teacherGlobal.OnKeyUp(this, e.KeyCode);
			}

			base.OnKeyUp(e);
		}
		#endregion

		#region Callbacks ***************************************************
		protected virtual bool _ConfirmDevice(Caps caps, VertexProcessingType vertexProcessingType, Format adapterFormat, Format backBufferFormat) {
			return true;
		}
		// Stop animation when user opens menu
		private void _MenuStart(object sender, EventArgs e) {
			// No sense animating when the menu is up
			this.Pause(true);
		}

		// Resume animation when user closes menu
		private void _MenuComplete(object sender, EventArgs e) {
			this.Pause(false);
		}

		// Called when the device is about to be resized
		public void _EnvironmentResized(object sender, CancelEventArgs e) {
			if (m_isClosing || m_isChangingFormStyle) {
				e.Cancel = true;
				return;
			}
			if ((m_ourRenderTarget != this) && (this.WindowState == FormWindowState.Minimized)) {
				// In embedded mode, so minimized means window is hidden.
				// Prevent resizing in this case.
				e.Cancel = true;
			}
			if (!m_isWindowActive) {
				// Don't allow resize when other window is active!
				e.Cancel = true;
			}
			if (!m_frameMoving) {
				// When the program is paused, we still need to clear the device.
				// If it's never cleared, it will contain some information on the
				// display buffer before entering the program.
				// To ensure the display buffer is clean, we need to
				Timer.Execute(Timer.Command.Start);
				Timer.Execute(Timer.Command.Stop);
			}
		}

		protected virtual void _RestoreDeviceObjects(object sender, EventArgs e) {
			// Filters are set for every texture stage the device supports. Filter types other than
			// linear or anisotropic leave sampler states unchanged. This runs at creation and
			// after every reset.
			for (int i = 0; i < m_graphicsSettings.DeviceInfo.Caps.MaxSimultaneousTextures; i++) {
				if (m_graphicsSettings.TextureFilterType == TextureFilter.Linear) {
					m_device.SamplerState[i].MinFilter = m_device.SamplerState[i].MagFilter = m_device.SamplerState[i].MipFilter = TextureFilter.Linear;
				}
				if (m_graphicsSettings.TextureFilterType == TextureFilter.Anisotropic) {
					m_device.SamplerState[i].MinFilter = m_device.SamplerState[i].MagFilter = m_device.SamplerState[i].MipFilter = TextureFilter.Anisotropic;
				}
			}
			Client.RestoreDeviceObjects();
		}

		protected virtual void _InvalidateDeviceObjects(object sender, EventArgs e) {
			Client.InvalidateDeviceObjects();
		}

		protected virtual void _DeleteDeviceObjects(object sender, EventArgs e) {
			Client.DeleteDeviceObjects();
		}

		private void _MouseDown(object sender, MouseEventArgs e) {
			// As with keys, live mouse input is ignored during replay and only replayed events
			// pass.
			if (V.Forms.Teacher.teacherGlobal.playerActive && !(e is V.Forms.Teacher.MouseEventArgs)) return;

			V.Forms.Teacher.teacherGlobal.OnMouseDown(this, e);

			capture = true;

			m_pointFirst.X = e.X;
			m_pointFirst.Y = e.Y;

			// Drag navigation measures motion from the panel centre. The cursor is moved there on
			// press, unless radar mode is on, and back to the press point on release.
			m_pointLast = new Point(m_ourRenderTarget.Width / 2, m_ourRenderTarget.Height / 2);

			// Radar mode is decided once, at press time. It needs Shift held and a radar present,
			// and the assignment keeps that choice until MouseUp clears it.
			if (!(m_activeRadar = m_keyShift && m_radar != null)) {
				Cursor.Position = m_ourRenderTarget.PointToScreen(m_pointLast);
			}
			m_ourRenderTarget.Cursor = cursorEmpty;
		}

		private void _MouseUp(object sender, MouseEventArgs e) {
			if (V.Forms.Teacher.teacherGlobal.playerActive && !(e is V.Forms.Teacher.MouseEventArgs)) return;

			V.Forms.Teacher.teacherGlobal.OnMouseUp(this, e);

			if (!m_activeRadar) {
				Cursor.Position = m_ourRenderTarget.PointToScreen(m_pointFirst);
			}

			m_ourRenderTarget.Cursor = cursorDetail;

			capture = m_activeRadar = false;
		}

		private void _MouseMove(object sender, MouseEventArgs e) {
			if (V.Forms.Teacher.teacherGlobal.playerActive && !(e is V.Forms.Teacher.MouseEventArgs)) return;

			V.Forms.Teacher.teacherGlobal.OnMouseMove(this, e);

			try {
				if (!capture) {
					m_ourRenderTarget.Cursor = (m_keyShift || m_activeRadar) ? Cursors.Cross : cursorDetail;
					if (!m_ourRenderTarget.Focused && (Form.ActiveForm == this)) {
						m_ourRenderTarget.Focus();
					}
					return;
				}

				if (m_activeRadar) {
					if (m_radar != null)
						m_radar.SetPosition(m_ourRenderTarget.Size, e);
					m_pointLast.X = e.X;
					m_pointLast.Y = e.Y;
					return;
				}

				// A drag across the full panel width turns the view by π. For example, 300 px on a
				// 600 px panel gives π/2. Math.Max(…, 1) keeps a collapsed panel from dividing by
				// zero.
				float xm = (float)(e.X - m_pointLast.X) / (float)Math.Max(m_ourRenderTarget.Width, 1) * (float)Math.PI;
				float ym = (float)(e.Y - m_pointLast.Y) / (float)Math.Max(m_ourRenderTarget.Height, 1) * (float)Math.PI;

				Microsoft.DirectX.Matrix m_mx = Microsoft.DirectX.Matrix.Identity;
				Microsoft.DirectX.Matrix m_my = Microsoft.DirectX.Matrix.Identity;
				Microsoft.DirectX.Matrix m_mp = Microsoft.DirectX.Matrix.Identity;
				Microsoft.DirectX.Matrix m_mn = Microsoft.DirectX.Matrix.Identity;

				Microsoft.DirectX.Vector3 vLAC = Client.camera.lookatPt - Client.camera.eyePt;
				m_mx.RotateZ(xm);

				if ((e.Button & MouseButtons.Left) != 0) {
					// Pitch is allowed only while the view elevation stays inside plus or minus
					// 0.45π (81 degrees) in the direction of the drag, so the view cannot tip past
					// vertical. Asin(vLAC.Z) is that elevation angle when the lookat point is one
					// unit from the eye.
					if (
						(ym < 0 && Math.Asin(vLAC.Z) < Math.PI * 0.45) ||
						(ym >= 0 && Math.Asin(vLAC.Z) > -Math.PI * 0.45)
						) {
						// Pitch is applied by turning the view vector into the XZ plane (undo its
						// yaw), rotating about Y, then turning it back. With DirectX row vectors
						// the product applies m_mx first, then m_mp, m_my and m_mn.
						m_mp.RotateZ(-(float)Math.Atan2(vLAC.Y, vLAC.X));
						m_mn.RotateZ((float)Math.Atan2(vLAC.Y, vLAC.X));
						m_my.RotateY(ym);
					}
				}

				vLAC.TransformNormal(m_mx * m_mp * m_my * m_mn);
				Client.camera.lookatPt = vLAC + Client.camera.eyePt;
				// Without the left button, vertical drag lifts or lowers eye and lookat together
				// along Z. A drag over the full panel height moves 5 units.
				if ((e.Button & MouseButtons.Left) == 0) {
					Microsoft.DirectX.Vector3 vT = new Microsoft.DirectX.Vector3(0, 0, (float)(e.Y - m_pointLast.Y) / Math.Max(m_ourRenderTarget.Height, 1) * 5);
					Client.camera.eyePt += vT;
					Client.camera.lookatPt += vT;
				}

				Point cur = m_ourRenderTarget.PointToClient(Cursor.Position);
				// After a rotation step the cursor is moved back to the panel centre and
				// m_pointLast is reset to it. The next delta is then measured from the centre, so
				// a long drag never runs into the screen edge.
				if (Math.Abs(cur.X - m_ourRenderTarget.Width / 2) > 0 || Math.Abs(cur.Y - m_ourRenderTarget.Height / 2) > 0) {
					Cursor.Position = m_ourRenderTarget.PointToScreen(m_pointLast = new Point(m_ourRenderTarget.Width / 2, m_ourRenderTarget.Height / 2));
					return;
				}

				m_pointLast.X = e.X;
				m_pointLast.Y = e.Y;
			} catch (System.Exception e2) {
				Console.Error.WriteLine(e2);
			}
		}

		private void _MouseWheel(object sender, MouseEventArgs e) {
			if (V.Forms.Teacher.teacherGlobal.playerActive && !(e is V.Forms.Teacher.MouseEventArgs)) return;

			V.Forms.Teacher.teacherGlobal.OnMouseWheel(this, e);
			try {
				if (m_activeRadar) {
					if (m_radar != null)
						m_radar.SetPosition(m_ourRenderTarget.Size, e);
					return;
				}

				// Each wheel event moves the camera one unit along Z whatever the Delta size. A
				// negative delta raises it and a positive one lowers it.
				Microsoft.DirectX.Vector3 vT = new Microsoft.DirectX.Vector3(0, 0, e.Delta < 0 ? 1 : -1);
				Client.camera.eyePt += vT;
				Client.camera.lookatPt += vT;
			} catch (System.Exception e2) {
				Console.Error.WriteLine(e2);
			}
		}

		private void _btnPlay_Click(object sender, EventArgs e) {
			// While playing, the button shows the stop image.
			m_btnPlay.Image = (m_play = !m_play) ? bmpStop : bmpPlay;
		}

		private void _btnSettings_Click(object sender, EventArgs e) {
			DoSelectNewDevice();
		}

		private unsafe void _btnCopy_Click(object sender, EventArgs e) {
			Cursor.Current = Cursors.WaitCursor;
			try {
				// A fresh frame is rendered first, because with SwapEffect.Discard the back
				// buffer's contents after Present are undefined.
				Render();

				int width = m_device.PresentationParameters.BackBufferWidth;
				int height = m_device.PresentationParameters.BackBufferHeight;
				// A scratch R8G8B8 texture lets SurfaceLoader convert the back buffer into 3 bytes
				// per pixel, which are copied into a 24bpp bitmap. A 600x400 buffer gives 720,000
				// bytes.
				Texture texSave = new Texture(m_device, width, height, 1, 0, Format.R8G8B8, Pool.Scratch);
				Surface surfSrc = texSave.GetSurfaceLevel(0);
				Surface surfBack = m_device.GetBackBuffer(0, 0, BackBufferType.Mono);
				SurfaceLoader.FromSurface(surfSrc, surfBack, Filter.Point, 0);
				surfBack.Dispose();
				surfSrc.Dispose();

				Bitmap img = new Bitmap(width, height, PixelFormat.Format24bppRgb);
				BitmapData dat = img.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
				int pitch;
				Microsoft.DirectX.GraphicsStream gpsrc = texSave.LockRectangle(0, LockFlags.None, out pitch);

				byte* dstBase = (byte*)dat.Scan0.ToPointer();
				for (int y = 0; y < height; y++) {
					if (y > 0) {
						for (int p = pitch - width * 3; p > 0; p--) {
							gpsrc.ReadByte();
						}
					}
					byte* dstImg = dstBase + y * dat.Stride;
					for (int i = width * 3; i > 0; i--) {
						*dstImg++ = (byte)gpsrc.ReadByte();
					}
				}

				gpsrc.Close();
				texSave.UnlockRectangle(0);
				texSave.Dispose();
				img.UnlockBits(dat);

				// The copy flag keeps the data on the clipboard after the application exits.
				Clipboard.SetDataObject(img, true);
				img.Dispose();
			} catch (System.Exception ex) {
				Console.Error.WriteLine(ex);
			} finally {
				Cursor.Current = Cursors.Default;
			}
		}

		private void _DoubleClick(object sender, EventArgs e) {
			if (V.Forms.Teacher.teacherGlobal.playerActive && !(e is V.Forms.Teacher.MouseEventArgs)) return;

			Point cur = this.PointToClient(Cursor.Position);
			// Double-click is recorded with the cursor position in form coordinates and toggles
			// play, like the play button.
			V.Forms.Teacher.teacherGlobal.OnDblClick(this, new MouseEventArgs(MouseButtons.None, 0, cur.X, cur.Y, 0));

			m_btnPlay.Image = (m_play = !m_play) ? bmpStop : bmpPlay;
		}

		private void _Paint(object sender, PaintEventArgs e) {
			try {
				// Paint redraws only in windowed mode with a device present and the form active,
				// presenting into the panel.
				if (m_device != null && m_windowed && m_active) {
					Render();
					m_device.Present(m_ourRenderTarget);
				}
			} catch (System.Exception ex) {
				Console.Error.WriteLine(ex);
			}
		}

		private void _toolBar_MouseMove(object sender, MouseEventArgs e) {
			V.Forms.Teacher.teacherGlobal.OnMouseMove(sender, e);
		}

		private void TeacherGlobal_ChangeState(object sender, EventArgs e) {
			this.SuspendLayout();
			// Teacher mode fixes the border and disables copy, settings, minimize and maximize. It
			// also clears Shift and radar state so neither stays on across the change.
			this.FormBorderStyle = (V.Forms.Teacher.teacherGlobal.active ? FormBorderStyle.FixedSingle : FormBorderStyle.Sizable);
			this.MaximizeBox = this.MinimizeBox = m_btnCopy.Enabled = m_btnSettings.Enabled = !V.Forms.Teacher.teacherGlobal.active;
			m_keyShift = m_activeRadar = false;
			this.ResumeLayout(false);
		}
		#endregion

		#region V.Forms.Teacher.IPerformAction implementation
		public void Perform(V.Forms.Teacher.ActionType actionType, EventArgs e) {
			// Replayed input is aimed at this form, and several handlers test Form.ActiveForm ==
			// this, so the form is activated first.
			if (Form.ActiveForm != this) {
				Activate();
			}

			if (e is System.Windows.Forms.MouseEventArgs) {
				System.Windows.Forms.MouseEventArgs mouseEv = e as System.Windows.Forms.MouseEventArgs;
				switch (actionType) {
					case V.Forms.Teacher.ActionType.MouseDown:
						_MouseDown(this, mouseEv);
						break;
					case V.Forms.Teacher.ActionType.MouseUp:
						_MouseUp(this, mouseEv);
						break;
					case V.Forms.Teacher.ActionType.MouseMove:
						_MouseMove(this, mouseEv);
						break;
					case V.Forms.Teacher.ActionType.MouseWheel:
						_MouseWheel(this, mouseEv);
						break;
					case V.Forms.Teacher.ActionType.DoubleClick:
						_DoubleClick(this, mouseEv);
						break;
				}
				if (mouseEv != null) {
					// After a replayed mouse action the real cursor is moved to the recorded point
					// so the viewer can follow it.
					Cursor.Position = this.PointToScreen(new Point(mouseEv.X, mouseEv.Y));
				}
			}

			if (e is V.Forms.Teacher.FormEventArgs) {
				V.Forms.Teacher.FormEventArgs formEv = e as V.Forms.Teacher.FormEventArgs;
				switch (actionType) {
					case V.Forms.Teacher.ActionType.FormClose:
						this.Close();
						break;
					case V.Forms.Teacher.ActionType.FormScroll:
						// The parameter holds six floats separated by semicolons: lookat X, Y, Z,
						// then eye X, Y, Z. This is the same order UpdateCamera passes to
						// OnFormScroll.
						string[] pos = formEv.param.Split(";".ToCharArray());
						Client.camera.lookatPt = new Microsoft.DirectX.Vector3(float.Parse(pos[0]), float.Parse(pos[1]), float.Parse(pos[2]));
						Client.camera.eyePt = new Microsoft.DirectX.Vector3(float.Parse(pos[3]), float.Parse(pos[4]), float.Parse(pos[5]));
						break;
				}
			}
			
			if (e is V.Forms.Teacher.KeyEventArgs) {
				V.Forms.Teacher.KeyEventArgs keyEv = e as V.Forms.Teacher.KeyEventArgs;
				switch (actionType) {
					case V.Forms.Teacher.ActionType.KeyDown:
						// Replayed key actions only track Shift here. Camera movement from
						// recorded arrow keys is replayed through FormScroll as absolute positions
						// instead.
						m_keyShift = m_keyShift || (keyEv.KeyCode == Keys.ShiftKey);
						break;
					case V.Forms.Teacher.ActionType.KeyUp:
						if (keyEv.KeyCode == Keys.ShiftKey) m_keyShift = false;
						break;
				}
			}
		}
		#endregion
	}
}
