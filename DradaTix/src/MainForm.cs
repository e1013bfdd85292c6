/*
 * Hosts the main drawing window: a left tab view with property, shape-gallery and vehicle panes, a
 * top toolbar, a vertical drawing toolbar, a status bar, and a DocumentControl that holds the
 * current Document. The constructor reads config.xml, builds the controls and tools, and
 * subscribes to document, hold and language events. Those handlers keep the property grid, title,
 * status bar and time bar in step with the document. The form also serves the global Teacher: it
 * forwards mouse and property edits to it, resizes itself when playback or recording starts, and
 * replays recorded property and file actions through Perform. Dispose writes the configuration
 * back and removes every subscription the form added.
 */
namespace DradaTix
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using System.Xml.Serialization;
	using System.Text;
	using System.Threading;
	using System.Reflection;
	using System.Resources;
	using System.Globalization;
	using System.Data;
	using V.Core;
	using V.Core.UndoRedo;
	using V.Lang;
	using V.Forms;
	using V.Tools;

	/// <summary>
	/// The main window, and also the Teacher.IPerformAction target that Teacher.teacherGlobal
	/// receives through InitMainFormTeacherEvents.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form, Teacher.IPerformAction
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Tools and toolbar entries in display order; a null entry is only a spacer. InitTools
		/// relies on fixed positions here: index 8 is Select and index 26 starts the vertical
		/// toolbar.
		/// </summary>
		private System.Collections.ArrayList m_tools = new ArrayList();
		private System.Windows.Forms.ToolBar m_toolBar;
		private System.Windows.Forms.ToolBar m_toolBarDT;
		private V.Forms.MainMenu m_mainMenu;
		private V.Forms.GTabView m_gTabView;
		private System.Windows.Forms.Splitter m_splitter1;
		private V.Core.DocumentControl m_documentControl;
		private System.Windows.Forms.PropertyGrid m_propertyGrid;

		private V.Forms.Button m_btnEditPane;
        private ToolTip m_toolTip = new ToolTip();
		private System.Windows.Forms.StatusBar m_statusBar;
		private System.Windows.Forms.StatusBarPanel m_spEmpty;
		private System.Windows.Forms.StatusBarPanel m_spGridSize;
		private System.Windows.Forms.StatusBarPanel m_spScale;
		private System.Windows.Forms.Panel m_panel1;
		private System.Windows.Forms.Panel m_panel2;
		private System.Windows.Forms.Panel m_panel3;
		private System.Windows.Forms.Label m_labelEditDesc;
		private V.Forms.TrackBar m_timeBar;
		private V.Forms.Button m_btnCarPane;
		private V.Forms.GListViewControl m_gLVCars;
		private V.Forms.Button m_btnShapePane;
		private V.Forms.GImageView m_gIVShapes;

		/// <summary>
		/// Window size, position, tab width, state, tool and grid flag saved by
		/// teacherGlobal_StartPlayer and put back by teacherGlobal_StopPlayer; the initial values
		/// apply only if the player stops without having started.
		/// </summary>
		private System.Drawing.Size m_storedSize = new System.Drawing.Size(800, 600);
		private System.Drawing.Point m_storedLocation = new System.Drawing.Point(0, 0);
		private int m_storedTabWidth = 230;
		private System.Windows.Forms.FormWindowState m_storedState;
		private V.Core.Tool m_storedTool;
		private bool m_storedDrawGrid;

		/// <summary>
		/// Vehicle table loaded from data/vehicles.xml in the constructor and bound to the vehicles
		/// list.
		/// </summary>
		private V.Core.DB m_db = new V.Core.DB();

		public MainForm()
		{
			// The config is read before InitializeComponent, so values from config.xml are already
			// in place when the controls and tools are built.
			ReadConfig();
			Language.languageGlobal.PostChangeLanguage += new EventHandler(_PostChangeLanguage);
			InitializeComponent();

			Hold.holdGlobal.PostChange += new EventHandler(_holdGlobal_PostChange);
			m_documentControl.PostChangeDocument += new System.EventHandler(this._documentControl_PostChangeDocument);
			m_documentControl.PostChangeSaved += new System.EventHandler(this._documentControl_PostChangeSaved);
			m_documentControl.PostChangeSelection += new System.EventHandler(this._documentControl_PostChangeSelection);
			m_documentControl.ChangeGridSize += new EventHandler(_documentControl_ChangeGridSize);
			m_documentControl.ChangePrinterScale += new EventHandler(_documentControl_ChangePrinterScale);
			m_documentControl.ChangeHitKey += new EventHandler(_documentControl_ChangeHitKey);
			m_documentControl.ChangeTimeParams += new EventHandler(_documentControl_ChangeTimeParams);

			// The renderer and an empty document marked saved must exist before InitTools, because
			// the time bar reads document.maxTime when it is created.
			m_documentControl.renderer = new V.Renderer.GDIPlus();
			m_documentControl.document = new Document();
			m_documentControl.document.saved = true;
			m_propertyGrid.LineColor = ControlColors.selectedFill;

			InitTools();
			// The form is shown and painted before the shell init call, so this.Handle is live; a
			// shell failure is swallowed and startup goes on.
			Show();
			Update();

			try
			{
				shell.Shell.Init(this.Handle);
			}
			catch(Exception)
			{
			}

			try
			{
				// A missing or bad vehicles.xml only logs the error; the vehicles pane then stays
				// without a table.
				m_db.ReadXml(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "data/vehicles.xml"));

				m_gLVCars.Table = m_db.vehicles;
				m_gLVCars.ShowCollumns("category", "manufacturer", "model");
				m_gLVCars.GroupBy("category", "manufacturer");
				m_gLVCars.TranslateCollumns("category");
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
			m_gIVShapes.FillTreeView(Config.configGlobal.shapesPath);


			// When the registration dialog returns true, the document is replaced by a fresh empty
			// one marked as saved.
			if (new Registration().Show(this.Handle))
			{
				m_documentControl.document = new Document();
				m_documentControl.document.saved = true;
			}
            try
            {
                // Every start ends with a printer scale of 1 : 200, the same value the status-bar
                // menu offers as 1 : 200.
                m_documentControl.document.SetPrinterScale(200);
            }
            catch (System.Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
		}

		/// <summary>
		/// The configuration is written first, before any teardown step can throw. The rest runs
		/// inside one try, so a failure logs to standard error and skips the remaining
		/// unsubscribes, but base.Dispose still runs.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				WriteConfig();
				try
				{
					shell.Shell.Deinit(this.Handle);
				}
				catch(Exception)
				{
				}

				try
				{
					ShutTools();
					ShutMainFormTeacherEvents();

					// Each handler is removed with a new delegate for the same method, which
					// matches the one added in the constructor because delegates compare by target
					// and method.
					Hold.holdGlobal.PostChange -= new EventHandler(_holdGlobal_PostChange);
					m_documentControl.PostChangeDocument -= new System.EventHandler(this._documentControl_PostChangeDocument);
					m_documentControl.PostChangeSaved -= new System.EventHandler(this._documentControl_PostChangeSaved);
					m_documentControl.PostChangeSelection -= new System.EventHandler(this._documentControl_PostChangeSelection);
					m_documentControl.ChangeGridSize -= new EventHandler(_documentControl_ChangeGridSize);
					m_documentControl.ChangePrinterScale -= new EventHandler(_documentControl_ChangePrinterScale);
					m_documentControl.ChangeHitKey -= new EventHandler(_documentControl_ChangeHitKey);
					m_documentControl.ChangeTimeParams -= new EventHandler(_documentControl_ChangeTimeParams);

					Language.languageGlobal.PostChangeLanguage -= new EventHandler(_PostChangeLanguage);

					Hold.holdGlobal.Dispose();
					m_toolTip.Dispose();
					m_toolTip = null;
					
					if(components != null)
					{
						components.Dispose();
						components = null;
					}
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer-built layout. The three pane controls are added loose here and are moved into
		/// m_gTabView in _Load.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.m_mainMenu = new V.Forms.MainMenu();
			this.m_toolBar = new System.Windows.Forms.ToolBar();
			this.m_statusBar = new System.Windows.Forms.StatusBar();
			this.m_spEmpty = new System.Windows.Forms.StatusBarPanel();
			this.m_spGridSize = new System.Windows.Forms.StatusBarPanel();
			this.m_spScale = new System.Windows.Forms.StatusBarPanel();
			this.m_gTabView = new V.Forms.GTabView();
			this.m_splitter1 = new System.Windows.Forms.Splitter();
			this.m_documentControl = new V.Core.DocumentControl();
			this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.m_btnEditPane = new V.Forms.Button();
			this.m_panel1 = new System.Windows.Forms.Panel();
			this.m_labelEditDesc = new System.Windows.Forms.Label();
			this.m_btnCarPane = new V.Forms.Button();
			this.m_gLVCars = new V.Forms.GListViewControl();
			this.m_toolBarDT = new System.Windows.Forms.ToolBar();
			this.m_panel2 = new System.Windows.Forms.Panel();
			this.m_panel3 = new System.Windows.Forms.Panel();
			this.m_btnShapePane = new V.Forms.Button();
			this.m_gIVShapes = new V.Forms.GImageView();
			((System.ComponentModel.ISupportInitialize)(this.m_spEmpty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spGridSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spScale)).BeginInit();
			this.m_panel1.SuspendLayout();
			this.m_panel2.SuspendLayout();
			this.m_panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_toolBar
			// 
			this.m_toolBar.ButtonSize = new System.Drawing.Size(22, 22);
			this.m_toolBar.DropDownArrows = true;
			this.m_toolBar.Location = new System.Drawing.Point(0, 0);
			this.m_toolBar.Name = "m_toolBar";
			this.m_toolBar.ShowToolTips = true;
			this.m_toolBar.Size = new System.Drawing.Size(656, 28);
			this.m_toolBar.TabIndex = 0;
			// 
			// m_statusBar
			// 
			this.m_statusBar.Location = new System.Drawing.Point(0, 449);
			this.m_statusBar.Name = "m_statusBar";
			this.m_statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																							this.m_spEmpty,
																							this.m_spGridSize,
																							this.m_spScale});
			this.m_statusBar.ShowPanels = true;
			this.m_statusBar.Size = new System.Drawing.Size(656, 20);
			this.m_statusBar.TabIndex = 1;
			this.m_statusBar.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this._statusBar_PanelClick);
			// 
			// m_spEmpty
			// 
			this.m_spEmpty.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.m_spEmpty.MinWidth = 0;
			this.m_spEmpty.Width = 490;
			// 
			// m_spGridSize
			// 
			this.m_spGridSize.Icon = ((System.Drawing.Icon)(resources.GetObject("m_spGridSize.Icon")));
			this.m_spGridSize.MinWidth = 75;
			this.m_spGridSize.Width = 75;
			// 
			// m_spScale
			// 
			this.m_spScale.Icon = ((System.Drawing.Icon)(resources.GetObject("m_spScale.Icon")));
			this.m_spScale.MinWidth = 75;
			this.m_spScale.Width = 75;
			// 
			// m_gTabView
			// 
			this.m_gTabView.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_gTabView.Location = new System.Drawing.Point(0, 28);
			this.m_gTabView.Name = "m_gTabView";
			this.m_gTabView.Size = new System.Drawing.Size(230, 421);
			this.m_gTabView.TabIndex = 2;
			// 
			// m_splitter1
			// 
			this.m_splitter1.Location = new System.Drawing.Point(230, 28);
			this.m_splitter1.Name = "m_splitter1";
			this.m_splitter1.Size = new System.Drawing.Size(3, 421);
			this.m_splitter1.TabIndex = 3;
			this.m_splitter1.TabStop = false;
			// 
			// m_documentControl
			// 
			this.m_documentControl.AllowDrop = true;
			this.m_documentControl.BackColor = System.Drawing.SystemColors.Window;
			this.m_documentControl.capture = false;
			this.m_documentControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_documentControl.document = null;
			this.m_documentControl.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_documentControl.Location = new System.Drawing.Point(0, 0);
			this.m_documentControl.Name = "m_documentControl";
			this.m_documentControl.renderer = null;
			this.m_documentControl.Size = new System.Drawing.Size(395, 419);
			this.m_documentControl.TabIndex = 4;
			this.m_documentControl.tool = null;
			// 
			// m_propertyGrid
			// 
			this.m_propertyGrid.CommandsVisibleIfAvailable = true;
			this.m_propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_propertyGrid.HelpVisible = false;
			this.m_propertyGrid.LargeButtons = false;
			this.m_propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.m_propertyGrid.Location = new System.Drawing.Point(0, 30);
			this.m_propertyGrid.Name = "m_propertyGrid";
			this.m_propertyGrid.Size = new System.Drawing.Size(144, 130);
			this.m_propertyGrid.TabIndex = 5;
			this.m_propertyGrid.Text = "PropertyGrid";
			this.m_propertyGrid.ToolbarVisible = false;
			this.m_propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.m_propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.m_propertyGrid.Enter += new System.EventHandler(this._propertyGrid_Enter);
			this.m_propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._propertyGrid_PropertyValueChanged);
			this.m_propertyGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this._propertyGrid_SelectedGridItemChanged);
			this.m_propertyGrid.Leave += new System.EventHandler(this._propertyGrid_Leave);
			// 
			// m_btnEditPane
			// 
			this.m_btnEditPane.AllowDrop = true;
			this.m_btnEditPane.AutoCheck = false;
			this.m_btnEditPane.Checked = false;
			this.m_btnEditPane.DrawBorder = true;
			this.m_btnEditPane.DropDownButton = false;
			this.m_btnEditPane.DropDownPushed = false;
			this.m_btnEditPane.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnEditPane.Image = ((System.Drawing.Image)(resources.GetObject("m_btnEditPane.Image")));
			this.m_btnEditPane.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_btnEditPane.Location = new System.Drawing.Point(8, 48);
			this.m_btnEditPane.Name = "m_btnEditPane";
			this.m_btnEditPane.TabIndex = 6;
			this.m_btnEditPane.Text = "edit";
			// 
			// m_panel1
			// 
			this.m_panel1.Controls.Add(this.m_propertyGrid);
			this.m_panel1.Controls.Add(this.m_labelEditDesc);
			this.m_panel1.Location = new System.Drawing.Point(80, 184);
			this.m_panel1.Name = "m_panel1";
			this.m_panel1.Size = new System.Drawing.Size(144, 160);
			this.m_panel1.TabIndex = 7;
			// 
			// m_labelEditDesc
			// 
			this.m_labelEditDesc.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_labelEditDesc.Location = new System.Drawing.Point(0, 0);
			this.m_labelEditDesc.Name = "m_labelEditDesc";
			this.m_labelEditDesc.Size = new System.Drawing.Size(144, 30);
			this.m_labelEditDesc.TabIndex = 0;
			this.m_labelEditDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_btnCarPane
			// 
			this.m_btnCarPane.AllowDrop = true;
			this.m_btnCarPane.AutoCheck = false;
			this.m_btnCarPane.Checked = false;
			this.m_btnCarPane.DrawBorder = true;
			this.m_btnCarPane.DropDownButton = false;
			this.m_btnCarPane.DropDownPushed = false;
			this.m_btnCarPane.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnCarPane.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCarPane.Image")));
			this.m_btnCarPane.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_btnCarPane.Location = new System.Drawing.Point(8, 72);
			this.m_btnCarPane.Name = "m_btnCarPane";
			this.m_btnCarPane.TabIndex = 8;
			this.m_btnCarPane.Text = "vehicles";
			// 
			// m_gLVCars
			// 
			this.m_gLVCars.bDragDrop = true;
			this.m_gLVCars.Location = new System.Drawing.Point(72, 128);
			this.m_gLVCars.Name = "m_gLVCars";
			this.m_gLVCars.StateFile = "";
			this.m_gLVCars.TabIndex = 9;
			this.m_gLVCars.Table = null;
			// 
			// m_toolBarDT
			// 
			this.m_toolBarDT.ButtonSize = new System.Drawing.Size(26, 22);
			this.m_toolBarDT.Divider = false;
			this.m_toolBarDT.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_toolBarDT.DropDownArrows = true;
			this.m_toolBarDT.Location = new System.Drawing.Point(0, 0);
			this.m_toolBarDT.Name = "m_toolBarDT";
			this.m_toolBarDT.ShowToolTips = true;
			this.m_toolBarDT.Size = new System.Drawing.Size(26, 421);
			this.m_toolBarDT.TabIndex = 10;
			// 
			// m_panel2
			// 
			this.m_panel2.Controls.Add(this.m_panel3);
			this.m_panel2.Controls.Add(this.m_toolBarDT);
			this.m_panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_panel2.Location = new System.Drawing.Point(233, 28);
			this.m_panel2.Name = "m_panel2";
			this.m_panel2.Size = new System.Drawing.Size(423, 421);
			this.m_panel2.TabIndex = 11;
			// 
			// m_panel3
			// 
			this.m_panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_panel3.Controls.Add(this.m_documentControl);
			this.m_panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_panel3.Location = new System.Drawing.Point(26, 0);
			this.m_panel3.Name = "m_panel3";
			this.m_panel3.Size = new System.Drawing.Size(397, 421);
			this.m_panel3.TabIndex = 11;
			// 
			// m_btnShapePane
			// 
			this.m_btnShapePane.AllowDrop = true;
			this.m_btnShapePane.AutoCheck = false;
			this.m_btnShapePane.Checked = false;
			this.m_btnShapePane.DrawBorder = true;
			this.m_btnShapePane.DropDownButton = false;
			this.m_btnShapePane.DropDownPushed = false;
			this.m_btnShapePane.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_btnShapePane.Image = ((System.Drawing.Image)(resources.GetObject("m_btnShapePane.Image")));
			this.m_btnShapePane.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_btnShapePane.Location = new System.Drawing.Point(8, 96);
			this.m_btnShapePane.Name = "m_btnShapePane";
			this.m_btnShapePane.TabIndex = 12;
			this.m_btnShapePane.Text = "gallery";
			// 
			// m_gIVShapes
			// 
			this.m_gIVShapes.Location = new System.Drawing.Point(16, 216);
			this.m_gIVShapes.Name = "m_gIVShapes";
			this.m_gIVShapes.Size = new System.Drawing.Size(150, 216);
			this.m_gIVShapes.TabIndex = 13;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(656, 469);
			this.Controls.Add(this.m_gIVShapes);
			this.Controls.Add(this.m_btnShapePane);
			this.Controls.Add(this.m_panel2);
			this.Controls.Add(this.m_gLVCars);
			this.Controls.Add(this.m_btnCarPane);
			this.Controls.Add(this.m_panel1);
			this.Controls.Add(this.m_btnEditPane);
			this.Controls.Add(this.m_splitter1);
			this.Controls.Add(this.m_gTabView);
			this.Controls.Add(this.m_toolBar);
			this.Controls.Add(this.m_statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.m_mainMenu;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
			this.Text = "RensaLia";
			this.Load += new System.EventHandler(this._Load);
			((System.ComponentModel.ISupportInitialize)(this.m_spEmpty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spGridSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_spScale)).EndInit();
			this.m_panel1.ResumeLayout(false);
			this.m_panel2.ResumeLayout(false);
			this.m_panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			try
			{
				// The invariant culture keeps number and date text the same on every machine.
				System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("", false);

				V.Lang.Language.languageGlobal.path="english";

				// With no config.xml, a language dialog runs first, and cancelling it quits before
				// the main form is created.
				if (!File.Exists(Path.Combine(Application.StartupPath, "config.xml")))
				{
					LangForm langForm = new LangForm();
					if(langForm.ShowDialog()!=DialogResult.OK) return;
				}

				SplashForm splashForm = new SplashForm();
				splashForm.Show();

				// The splash form is shown before this constructor runs and is not closed in this
				// method.
				MainForm mainForm = new MainForm();

				// The help context menu opens once, right after construction and before the
				// message loop starts.
				mainForm.ShowHelpContextMenu();
                if (mainForm.IsHandleCreated)
				    Application.Run(mainForm);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString(), Application.ProductName);
			}
		}
		/// <summary>
		/// Deserializes config.xml from the startup folder as UTF-8 when the file exists. A missing
		/// file is skipped, and any read or parse error is logged to standard error so startup goes
		/// on.
		/// </summary>
		public void ReadConfig()
		{
			V.Core.VCLinfo.Read();
			try
			{
				string path = Path.Combine(Application.StartupPath, "config.xml");
				if (File.Exists(path))
				{
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(Config));
					TextReader textReader = new StreamReader(path, Encoding.UTF8);

					try
					{
						// The reader is closed in the finally block, so a parse error does not
						// leave the file open.
						xmlSerializer.Deserialize(textReader);
					}
					finally
					{
						textReader.Close();
					}
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}
		/// <summary>
		/// Serializes Config.configGlobal to config.xml in the startup folder, replacing the file
		/// because append is false. Errors are only logged.
		/// </summary>
		public void WriteConfig()
		{
			try
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(Config));
				TextWriter textWriter = new StreamWriter(Path.Combine(Application.StartupPath, "config.xml"), false, Encoding.UTF8);

				try
				{
					xmlSerializer.Serialize(textWriter, Config.configGlobal);
				}
				finally
				{
					textWriter.Close();
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Hides the grid panel by dropping its width and minimum width to 0 when the text is null
		/// or empty. It brings the panel back at 75 pixels when text returns. The width is only
		/// touched when it changes state, so repeated calls with the same kind of text do nothing
		/// to layout.
		/// </summary>
		public void SetGridText(string text)
		{
			if (text == null || text.Length == 0)
			{
				if (m_spGridSize.Width > 0)
				{
					m_spGridSize.Width = m_spGridSize.MinWidth = 0;
				}
			}
			else
			{
				if (m_spGridSize.Width == 0)
				{
					m_spGridSize.Width = m_spGridSize.MinWidth = 75;
				}
			}
			m_spGridSize.Text = text;
		}

		public void SetPrinterScaleText(string text)
		{
			m_spScale.Text = text;
		}

		/// <summary>
		/// Creates the time bar and every tool, then lays them out. Menu items go to the main menu.
		/// Tool controls run left to right on the top toolbar until index 26, and top to bottom on
		/// the vertical toolbar after that. It finally picks Select as the start tool and applies
		/// the current language.
		/// </summary>
		private void InitTools()
		{
			// The time bar edits the document's "time" property between 0 and maxTime in steps of
			// 0.01, and it is shared with the Teacher as its time control.
			m_timeBar = new V.Forms.TrackBar(m_documentControl.document, "time", 0, m_documentControl.document.maxTime, 0.01, Language.languageGlobal.GetExpresion("time", "time"), Language.languageGlobal.GetExpresion("sec", "s"));
			m_timeBar.Size = new Size(m_timeBar.Width, m_toolBar.Height - 9);
			Teacher.teacherGlobal.timeControl = m_timeBar;

			HelpWhatIsThis help = null;

			// Order matters here. A null adds an 8-pixel gap, index 8 (Select) becomes the default
			// tool, and index 26 (ZeroPoint) is the first entry on the vertical toolbar.
			m_tools.AddRange(new object[]
				{
					// File
					new FileNew(m_documentControl), new FileOpen(m_documentControl), new FileSave(m_documentControl), new FileSaveAs(m_documentControl),
					null,
					new Undo(m_documentControl), new Redo(m_documentControl),
					null,
					// Pointers
					new Select(m_documentControl), new Delete(m_documentControl), new Measure(m_documentControl), new Raster(m_documentControl),
					null,
					new Pan(m_documentControl), new Zoom(m_documentControl), new ZoomWindow(m_documentControl), new ZoomExtentsSelected(m_documentControl), new ZoomExtents(m_documentControl),
					null,
					new Diagram(m_documentControl), new Report(m_documentControl), new Animation(m_documentControl), new Print(m_documentControl),
					null,
					new StartPos(m_documentControl), m_timeBar,
					// Draw Objects
					new ZeroPoint(m_documentControl), new SelectDrawing(m_documentControl), new CreatePoint(m_documentControl), new MeasureLine(m_documentControl), new Axes(m_documentControl), new ClipArt(m_documentControl),
					// Polygons and roads
					new CreatePolygon(m_documentControl), new CreatePolygonByPath(m_documentControl),
					new Road(m_documentControl),
					null,
					null,
					// Help
					help = new HelpWhatIsThis(m_documentControl), new HelpPlay(m_documentControl), new HelpRecord(m_documentControl), new HelpPlayerSpeed(m_documentControl),
					new ImportXLMeter(m_documentControl),
					new HomePage(m_documentControl), new TechSupport(m_documentControl), new Exit(m_documentControl)
				});

			// yMn is the running offset along the current toolbar: x on the top bar and y on the
			// vertical one. For example, with 23-pixel-wide buttons, the four file tools end at
			// 92, and the null after them moves the next control to 100.
			int yMn = 0;
			bool bVrt=false;
			int index = 0;

			foreach(object obj in m_tools)
			{
				// index is tested before its increment, so the element at position 26 is the first
				// one laid out vertically. The offset restarts at 0 for that bar.
				if (index++ == 26)
				{
					yMn = 0;
					bVrt=true;
				}

				// An entry that is not a Tool is cast to Control and always goes on the top
				// toolbar at y = 3, even after the switch to vertical layout.
				if (obj == null)
				{
					yMn += 8;
				}
				else if (!(obj is Tool))
				{
					(obj as Control).Location = new Point(yMn, 3);
					m_toolBar.Controls.Add(obj as Control);
					yMn += (obj as Control).Width;
				}
				else
				{
					// A tool can have a menu item, a toolbar control, both or neither, and each is
					// added on its own.
					if ((obj as Tool).hasMenuItem)
					{
						MenuBuilder.Add(m_mainMenu, (obj as Tool).menuItemPath, (obj as Tool).menuItem);
					}

					if ((obj as Tool).hasControl)
					{
						Control control = (obj as Tool).control;

						// On the vertical bar the control sits at x = 0, y = yMn; on the top bar
						// it sits at x = yMn, y = 0.
						control.Location = new Point(bVrt?0:yMn, bVrt?yMn:0);

						if (bVrt) 
							m_toolBarDT.Controls.Add(control);
						else
							m_toolBar.Controls.Add(control);

						m_toolTip.SetToolTip(control, (obj as Tool).description);
						yMn += (bVrt?control.Height:control.Width);
					}
				}
			}

			// m_tools[8] is Select, as counted in the list above; inserting or removing an entry
			// before it changes which tool starts active.
			m_documentControl.tool = m_tools[8] as Tool;
			// Called directly so the tab captions, time bar text and tool tips get the current
			// language before any language change event arrives.
			_PostChangeLanguage(this, EventArgs.Empty);

			// help holds the HelpWhatIsThis created in the list and is given the full tool list
			// after layout.
			help.SetTools(m_tools);
		}

		/// <summary>
		/// Disposes only the Tool entries, because nulls and plain controls are skipped, and then
		/// empties the list.
		/// </summary>
		private void ShutTools()
		{
			foreach(object obj in m_tools)
			{
				if (obj is Tool)
				{
					(obj as Tool).Dispose();
				}
			}
			m_tools.Clear();
		}

		/// <summary>
		/// Opens a context menu at (10, 10) over the drawing area with two short-lived help tools.
		/// It pumps messages once and disposes both tools again. Errors are logged and never stop
		/// startup.
		/// </summary>
		public void ShowHelpContextMenu()
		{
			try
			{
				V.Forms.ContextMenu contextMenu = new V.Forms.ContextMenu();

				HelpWhatIsThis help = new HelpWhatIsThis(m_documentControl);
				HelpPlay process = new HelpPlay(m_documentControl);

				MenuBuilder.Add(contextMenu, null, help.menuItem);
				MenuBuilder.Add(contextMenu, null, process.menuItem);

				help.SetTools(m_tools);
				contextMenu.Show(m_documentControl, new Point(10, 10));
				Application.DoEvents();

				help.Dispose();
				process.Dispose();
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Moves the edit, gallery and vehicle panels into the tab view behind their buttons,
		/// inside one layout suspension. It then connects the Teacher hooks, which run only once
		/// the form has loaded.
		/// </summary>
		private void _Load(object sender, System.EventArgs e)
		{
			SuspendLayout();
			this.m_gTabView.SuspendLayout();
			this.m_gTabView.AddPane(this.m_btnEditPane, this.m_panel1);
			this.m_gTabView.AddPane(this.m_btnShapePane, this.m_gIVShapes);
			this.m_gTabView.AddPane(this.m_btnCarPane, this.m_gLVCars);
			this.m_gTabView.ResumeLayout();
			ResumeLayout();

			InitMainFormTeacherEvents();
		}

		/// <summary>
		/// Refreshes the edit pane. With no document or no selection, the grid shows the document
		/// itself and the label is cleared. Otherwise the grid shows every selected object and the
		/// label gives their count; three selected objects give "selected objects: 3" in the
		/// default format.
		/// </summary>
		private void _holdGlobal_PostChange(object sender, System.EventArgs e)
		{
			try
			{
				DrawObject[] selection = m_documentControl.document==null ? null : m_documentControl.document.selection;
                if ((selection == null) || (selection.Length == 0))
				{
					m_propertyGrid.SelectedObject = m_documentControl.document;
				}
				else
				{
					m_propertyGrid.SelectedObjects = selection;
				}

				m_labelEditDesc.Text = (selection == null) || (selection.Length == 0) ? string.Empty : string.Format(Language.languageGlobal.GetFormat("selectedcount", "selected objects: {0}"), selection.Length);

				// Keeps only the branch of the grid that holds the selected row open after the
				// objects change.
				if (m_propertyGrid.SelectedGridItem != null)
				{
					CollapseGridItemsExceptSelected(TopGridItem(m_propertyGrid.SelectedGridItem));
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Runs the edit-pane refresh first, then points the time bar at the new document and its
		/// maxTime.
		/// </summary>
		private void _documentControl_PostChangeDocument(object sender, System.EventArgs e)
		{
			_holdGlobal_PostChange(sender, e);

			try
			{
				if (m_timeBar != null && m_documentControl.document != null)
				{
					m_timeBar.instance = m_documentControl.document;
					m_timeBar.max = m_documentControl.document.maxTime;
				}
				// A new Matrix is the identity transform, so each new document starts with no pan
				// or zoom left from the last one.
				m_documentControl.renderer.transform = new System.Drawing.Drawing2D.Matrix();
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// A selection change needs the same edit-pane refresh as a hold change.
		/// </summary>
		private void _documentControl_PostChangeSelection(object sender, System.EventArgs e)
		{
			_holdGlobal_PostChange(sender, e);
		}

		private void _documentControl_PostChangeSaved(object sender, System.EventArgs e)
		{
			try
			{
				// For example, an unsaved document without a path gives "RensaLia - [untitled]*".
				this.Text = string.Format("RensaLia - [{0}]{1}", m_documentControl.document != null && m_documentControl.document.path != null ? m_documentControl.document.path : "untitled", m_documentControl.document != null && m_documentControl.document.saved ? "" : "*");
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Shows the grid size in the status bar only while the theme draws the grid; otherwise the
		/// panel is hidden by SetGridText. A gridSize of 50 shows as "0.5 m".
		/// </summary>
		private void _documentControl_ChangeGridSize(object sender, EventArgs e)
		{
			try
			{
				SetGridText(Theme.themeGlobal.drawGrid ? string.Format("{0} m", m_documentControl.document.gridSize / 100.0f) : string.Empty);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		private void _documentControl_ChangePrinterScale(object sender, EventArgs e)
		{
			try
			{
				// A printerScale of 200 shows as "1 : 200".
				SetPrinterScaleText(string.Format("1 : {0}", m_documentControl.document.printerScale));
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Refreshes the time bar's shown value when the document reports a hit key, as long as a
		/// time bar and a document exist.
		/// </summary>
		private void _documentControl_ChangeHitKey(object sender, EventArgs e)
		{
			try
			{
				if (m_timeBar != null && m_documentControl.document != null)
				{
					m_timeBar.UpdateValue(false, true);
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Keeps the time bar's upper limit equal to the document's maxTime.
		/// </summary>
		private void _documentControl_ChangeTimeParams(object sender, EventArgs e)
		{
			try
			{
				if (m_timeBar != null && m_documentControl.document != null)
				{
					m_timeBar.max = m_documentControl.document.maxTime;
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Opens the printer scale menu only for a click on the scale panel, and never while the
		/// Teacher is active. The menu appears at the click's x position on the status bar.
		/// </summary>
		private void _statusBar_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{
			try
			{
				if (Teacher.teacherGlobal.active) return;
				if (e.StatusBarPanel != m_spScale) return;

				V.Forms.ContextMenu contextMenu = new V.Forms.ContextMenu();

				contextMenu.MenuItems.Add(new V.Forms.MenuItem("1 : 50", new EventHandler(this._scale50_Click)));
				contextMenu.MenuItems.Add(new V.Forms.MenuItem("1 : 75", new EventHandler(this._scale75_Click)));
				contextMenu.MenuItems.Add(new V.Forms.MenuItem("1 : 100", new EventHandler(this._scale100_Click)));
				contextMenu.MenuItems.Add(new V.Forms.MenuItem("1 : 200", new EventHandler(this._scale200_Click)));
				contextMenu.MenuItems.Add(new V.Forms.MenuItem("1 : 300", new EventHandler(this._scale300_Click)));
				contextMenu.MenuItems.Add(new V.Forms.MenuItem("1 : 400", new EventHandler(this._scale400_Click)));
				contextMenu.MenuItems.Add(new V.Forms.MenuItem("1 : 500", new EventHandler(this._scale500_Click)));
				contextMenu.MenuItems.Add(new V.Forms.MenuItem("1 : 1000", new EventHandler(this._scale1000_Click)));

				contextMenu.Show(m_statusBar, new Point(e.X, 0));
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Each of these handlers sets one fixed printer scale on the current document. A failure,
		/// such as having no document, is only logged.
		/// </summary>
		private void _scale50_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_documentControl.document.SetPrinterScale(50);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		private void _scale75_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_documentControl.document.SetPrinterScale(75);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		private void _scale100_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_documentControl.document.SetPrinterScale(100);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		private void _scale200_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_documentControl.document.SetPrinterScale(200);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		private void _scale300_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_documentControl.document.SetPrinterScale(300);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		private void _scale400_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_documentControl.document.SetPrinterScale(400);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		private void _scale500_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_documentControl.document.SetPrinterScale(500);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		private void _scale1000_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_documentControl.document.SetPrinterScale(1000);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Re-reads the tab captions, time bar label and unit, and every tool's tool tip from the
		/// current language, using the built-in English text as the fallback.
		/// </summary>
		private void _PostChangeLanguage(object sender, EventArgs e)
		{
			try
			{
				m_btnEditPane.Text = Language.languageGlobal.GetExpresion("tabedit", "edit");
				m_btnShapePane.Text = Language.languageGlobal.GetExpresion("tabshapes", "gallery");
				m_btnCarPane.Text = Language.languageGlobal.GetExpresion("tabvehicles", "vehicles");
				m_timeBar.Text = Language.languageGlobal.GetExpresion("time", "time");
				m_timeBar.unit = Language.languageGlobal.GetExpresion("sec", "s");
				foreach(object obj in m_tools)
				{
					if (obj is Tool)
					{
						(obj as Tool).UpdateTooltip(m_toolTip);
					}
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Gives the Teacher the form, drawing area, vehicle list, shape view and help folder, and
		/// subscribes to its start and stop events. Both toolbars report mouse moves and drag-overs
		/// to it, so they are set to accept drops.
		/// </summary>
		private void InitMainFormTeacherEvents()
		{
			try
			{
				Teacher.teacherGlobal.mainForm = this;
				Teacher.teacherGlobal.documentControl = m_documentControl;
				Teacher.teacherGlobal.vehicleList = m_gLVCars.listView;
				Teacher.teacherGlobal.shapeList = m_gIVShapes;
				Teacher.teacherGlobal.initialDirectory = Config.configGlobal.helpPath;
				Teacher.teacherGlobal.StartPlayer += new CancelEventHandler(teacherGlobal_StartPlayer);
				Teacher.teacherGlobal.StartRecorder += new CancelEventHandler(teacherGlobal_StartRecorder);
				Teacher.teacherGlobal.StopPlayer += new EventHandler(teacherGlobal_StopPlayer);
				Teacher.teacherGlobal.StopRecorder += new EventHandler(teacherGlobal_StopRecorder);

				m_toolBar.MouseMove += new MouseEventHandler(_control_MouseMove);
				m_toolBar.DragOver += new DragEventHandler(_control_DragOver);
				
				m_toolBarDT.MouseMove += new MouseEventHandler(_control_MouseMove);
				m_toolBarDT.DragOver += new DragEventHandler(_control_DragOver);
				
				m_toolBar.AllowDrop = true;
				m_toolBarDT.AllowDrop = true;

				
				// Only the property grid and its nested controls get the full set of mouse hooks.
				InitControlTeacherEvents(m_propertyGrid);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Removes exactly what InitMainFormTeacherEvents and InitControlTeacherEvents added. The
		/// Teacher properties assigned there are left set.
		/// </summary>
		private void ShutMainFormTeacherEvents()
		{
			try
			{
				Teacher.teacherGlobal.StartPlayer -= new CancelEventHandler(teacherGlobal_StartPlayer);
				Teacher.teacherGlobal.StartRecorder -= new CancelEventHandler(teacherGlobal_StartRecorder);
				Teacher.teacherGlobal.StopPlayer -= new EventHandler(teacherGlobal_StopPlayer);
				Teacher.teacherGlobal.StopRecorder -= new EventHandler(teacherGlobal_StopRecorder);

				m_toolBar.MouseMove -= new MouseEventHandler(_control_MouseMove);
				m_toolBar.DragOver -= new DragEventHandler(_control_DragOver);
				
				m_toolBarDT.MouseMove -= new MouseEventHandler(_control_MouseMove);
				m_toolBarDT.DragOver -= new DragEventHandler(_control_DragOver);

				ShutControlTeacherEvents(m_propertyGrid);
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Adds mouse down, up, move and wheel hooks to the control and then, by recursion, to
		/// every descendant. A null control adds nothing.
		/// </summary>
		private void InitControlTeacherEvents(Control control)
		{
			try
			{
				if (control != null)
				{
					control.MouseDown += new MouseEventHandler(_control_MouseDown);
					control.MouseUp += new MouseEventHandler(_control_MouseUp);
					control.MouseMove += new MouseEventHandler(_control_MouseMove);
					control.MouseWheel += new MouseEventHandler(_control_MouseWheel);
					foreach(Control child in control.Controls)
					{
						InitControlTeacherEvents(child);
					}
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		private void ShutControlTeacherEvents(Control control)
		{
			try
			{
				if (control != null)
				{
					control.MouseDown -= new MouseEventHandler(_control_MouseDown);
					control.MouseUp -= new MouseEventHandler(_control_MouseUp);
					control.MouseMove -= new MouseEventHandler(_control_MouseMove);
					control.MouseWheel -= new MouseEventHandler(_control_MouseWheel);
					foreach(Control child in control.Controls)
					{
						ShutControlTeacherEvents(child);
					}
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// These handlers pass each mouse or drag event unchanged to Teacher.teacherGlobal with the
		/// original sender.
		/// </summary>
		private void _control_MouseDown(object sender, MouseEventArgs e)
		{
			Teacher.teacherGlobal.OnMouseDown(sender, e);
		}

		private void _control_MouseUp(object sender, MouseEventArgs e)
		{
			Teacher.teacherGlobal.OnMouseUp(sender, e);
		}

		private void _control_MouseMove(object sender, MouseEventArgs e)
		{
			Teacher.teacherGlobal.OnMouseMove(sender, e);
		}

		private void _control_MouseWheel(object sender, MouseEventArgs e)
		{
			Teacher.teacherGlobal.OnMouseWheel(sender, e);
		}

		private void _control_DragOver(object sender, DragEventArgs e)
		{
			Teacher.teacherGlobal.OnDragOver(sender, e);
		}

		/// <summary>
		/// Gets the window ready for playback. It saves the window and tool settings and asks for a
		/// new document, cancelling the start if FileNew.New returns false. It then gives the
		/// drawing area a fixed size, centres and locks the window, selects Select, and turns the
		/// grid off.
		/// </summary>
		private void teacherGlobal_StartPlayer(object sender, CancelEventArgs e)
		{
			try
			{
				// Capture is cleared in its own try so a failure there does not stop the window
				// from being prepared.
				try
				{
					m_documentControl.capture = false;
					m_gLVCars.listView.capture = false;
				}
				catch(Exception ex)
				{
					Console.Error.WriteLine(ex);
				}
				
				// These values must be saved before anything below changes them, because
				// teacherGlobal_StopPlayer restores from them.
				m_storedSize = this.Size;
				m_storedLocation = this.Location;
				m_storedTabWidth = m_gTabView.Width;
				m_storedState = this.WindowState;
	
				m_storedTool = m_documentControl.tool;
				m_storedDrawGrid = Theme.themeGlobal.drawGrid;

				if (!FileNew.New(m_documentControl))
				{
					e.Cancel = true;
					return;
				}

				// Opens the edit pane and resets the vehicle columns and grouping, so playback
				// finds the same layout each time.
				m_btnEditPane.PerformClick();
				m_gLVCars.ShowCollumns("category", "manufacturer", "model");
				m_gLVCars.GroupBy("category", "manufacturer");
				this.WindowState = FormWindowState.Normal;
				m_gTabView.Width = 230;
				// Sizes the form so the drawing area becomes 531 x 504. With the designer sizes,
				// 656 - 395 + 531 gives a form width of 792.
				this.Size = new Size(this.Width - m_documentControl.Width + 531, this.Height - m_documentControl.Height + 504);
				// Centres the window in the working area, offset by the area's left and top edges
				// for when it does not start at 0, 0.
				this.Location = new Point((SystemInformation.WorkingArea.Width - this.Width)/2 + SystemInformation.WorkingArea.Left, (SystemInformation.WorkingArea.Height - this.Height)/2 + SystemInformation.WorkingArea.Top);
				this.FormBorderStyle = FormBorderStyle.FixedSingle;
				this.MinimizeBox = false;
				this.MaximizeBox = false;
				m_splitter1.Enabled = false;
	
				// Index 8 is Select, the same start tool InitTools chooses.
				m_documentControl.tool = m_tools[8] as Tool;
				Theme.themeGlobal.drawGrid = false;

				DrawPoly.lastColor = Color.Yellow;

				// Repaints and fires the selection and grid events, so the property grid and grid
				// panel match the new state.
				m_documentControl.Invalidate();
				m_documentControl.document.OnPostChangeSelection();
				m_documentControl.document.OnChangeGridSize();
				this.Update();
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Undoes teacherGlobal_StartPlayer. It cancels any open hold, clears capture, resets the
		/// active tool, restores the saved window, tab width, tool and grid flag, refreshes, and
		/// resets the Teacher.
		/// </summary>
		private void teacherGlobal_StopPlayer(object sender, EventArgs e)
		{
			try
			{
				Hold.holdGlobal.Cancel();
				try
				{
					m_documentControl.capture = false;
					m_gLVCars.listView.capture = false;

					if (m_documentControl.tool != null)
					{
						m_documentControl.tool.Reset();
					}
				}
				catch(Exception ex)
				{
					Console.Error.WriteLine(ex);
				}

				// A fixed border shows the player had started. The practice document then loses
				// its path and counts as saved, so no save prompt follows.
				if (this.FormBorderStyle == FormBorderStyle.FixedSingle)
				{
					m_documentControl.document.path = null;
					m_documentControl.document.saved = true;
				}
				m_splitter1.Enabled = true;
				this.MinimizeBox = true;
				this.MaximizeBox = true;
				this.FormBorderStyle = FormBorderStyle.Sizable;
				this.WindowState = m_storedState;
				m_gTabView.Width = m_storedTabWidth;
				this.Location = m_storedLocation;
				this.Size = m_storedSize;
				m_documentControl.tool = m_storedTool;
				Theme.themeGlobal.drawGrid = m_storedDrawGrid;

				m_documentControl.Invalidate();
				m_documentControl.document.OnPostChangeSelection();
				m_documentControl.document.OnChangeGridSize();
				this.Update();

				Teacher.teacherGlobal.Reset();
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Recording first prepares the window like playback, and only if that was not cancelled
		/// disables every top-level menu.
		/// </summary>
		private void teacherGlobal_StartRecorder(object sender, CancelEventArgs e)
		{
			teacherGlobal_StartPlayer(sender, e);

			try
			{
				if (!e.Cancel)
				{
					foreach(System.Windows.Forms.MenuItem item in m_mainMenu.Items)
					{
						item.Enabled = false;
					}
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Restores the window like playback does, then turns every top-level menu back on.
		/// </summary>
		private void teacherGlobal_StopRecorder(object sender, EventArgs e)
		{
			teacherGlobal_StopPlayer(sender, e);

			try
			{
				foreach(System.Windows.Forms.MenuItem item in m_mainMenu.Items)
				{
					item.Enabled = true;
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Walks up from a grid row to its root; null returns null.
		/// </summary>
		protected GridItem TopGridItem(GridItem item)
		{
			while (item != null && item.Parent != null)
			{
				item = item.Parent;
			}
			return item;
		}

		/// <summary>
		/// Depth-first search from item for the first property row whose descriptor name equals
		/// name, or null when there is none. item itself must not be null.
		/// </summary>
		protected GridItem FindGridItem(GridItem item, string name)
		{
			if (item.GridItemType == GridItemType.Property && item.PropertyDescriptor.Name == name)
			{
				return item;
			}

			GridItem result = null;

			if (item.GridItems != null)
			{
				foreach(GridItem child in item.GridItems)
				{
					if ((result = FindGridItem(child, name)) != null)
					{
						return result;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Focuses the grid, expands every collapsed expandable ancestor of item, then selects it.
		/// A null item only moves focus.
		/// </summary>
		protected void SelectGridItem(GridItem item)
		{
			m_propertyGrid.Focus();

			// Starts at the parent, so the item's own expanded state is left alone.
			for(GridItem parent = item != null ? item.Parent : item; parent != null; parent = parent.Parent)
			{
				if (parent.Expandable && !parent.Expanded)
				{
					parent.Expanded = true;
				}
			}
			if (item != null)
			{
				item.Select();
			}
		}

		/// <summary>
		/// Returns true when the grid's selected row is not in this subtree, and collapses every
		/// such child subtree on the way. For example, if under the root child A holds the selected
		/// row and child B does not, B returns true and is collapsed, A returns false and stays
		/// open, and the root returns false.
		/// </summary>
		protected bool CollapseGridItemsExceptSelected(GridItem item)
		{
			bool isSelected = true;

			if (item.GridItems != null)
			{
				foreach(GridItem child in item.GridItems)
				{
					if (child == m_propertyGrid.SelectedGridItem)
					{
						// A selected row that was collapsed gets expanded, with its already
						// expanded children folded, so only one level opens. A selected row that
						// is already expanded is left as it is.
						if (child.Expandable && !child.Expanded)
						{
							child.Expanded = true;
							if (child.GridItems != null)
							{
								foreach(GridItem grandChild in child.GridItems)
								{
									if (grandChild.Expandable && grandChild.Expanded)
									{
										grandChild.Expanded = false;
									}
								}
							}
						}
						isSelected = false;
					}
					else if (CollapseGridItemsExceptSelected(child))
					{
						if (child.Expandable && child.Expanded)
						{
							child.Expanded = false;
						}
					}
					else
					{
						isSelected = false;
					}
				}
			}
			return isSelected;
		}

		/// <summary>
		/// Each new selection in the grid collapses every branch that does not lead to it.
		/// </summary>
		private void _propertyGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			try
			{
				if (m_propertyGrid.SelectedGridItem != null)
				{
					CollapseGridItemsExceptSelected(TopGridItem(m_propertyGrid.SelectedGridItem));
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/// <summary>
		/// Entering the grid begins a hold and leaving cancels it, so the Begin after an accepted
		/// edit ends when the grid loses focus.
		/// </summary>
		private void _propertyGrid_Enter(object sender, EventArgs e)
		{
			Hold.holdGlobal.Begin();
		}

		private void _propertyGrid_Leave(object sender, EventArgs e)
		{
			Hold.holdGlobal.Cancel();
		}

		/// <summary>
		/// Accepts the hold for the edit just made and at once begins a new one, so each value
		/// change is accepted apart from the next. The edit is then reported to the Teacher as the
		/// property name and its value converted to text.
		/// </summary>
		private void _propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			Hold.holdGlobal.Accept();
			Hold.holdGlobal.Begin();
			try
			{
				Teacher.teacherGlobal.OnPropertyEnter(this, e.ChangedItem.PropertyDescriptor.Name, TypeDescriptor.GetConverter(e.ChangedItem.PropertyDescriptor.PropertyType).ConvertToString(e.ChangedItem.Value));
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine(ex);
			}
		}

		/* * * * * * * * * * * * * * * * * * * * * * * * * * * * * *
		 * The Teacher: interface IPerformAction
		 * * * * * * * * * * * * * * * * * * * * * * * * * * * * * */

		public void Perform(Teacher.ActionType actionType, EventArgs e)
		{
			// Replays a recorded property edit. It selects the grid row by name under the current
			// root, then converts the text with each selected object's own property type and sets
			// it by reflection.
			if (e is Teacher.PropertyEventArgs)
			{
				try
				{
					Hold.holdGlobal.Begin();
					Teacher.PropertyEventArgs pe = e as Teacher.PropertyEventArgs;

					// This expects a selected grid row; without one the lookup throws and only the
					// finally block runs.
					SelectGridItem(FindGridItem(TopGridItem(m_propertyGrid.SelectedGridItem), pe.name));

					if (m_propertyGrid.SelectedObjects != null)
					{
						object value;
						foreach(object obj in m_propertyGrid.SelectedObjects)
						{
							try
							{
								// A conversion or setter failure for one object is logged and the
								// loop goes on with the next one.
								value = TypeDescriptor.GetConverter((TypeDescriptor.GetProperties(obj)[pe.name]).PropertyType).ConvertFromString(pe.text);
								if (value != null)
								{
									obj.GetType().InvokeMember(pe.name, BindingFlags.SetProperty, null, obj, new object[] { value });
								}
							}
							catch(Exception ex)
							{
								Console.Error.WriteLine(ex);
							}
						}
					}
				}
				finally
				{
					// The hold is accepted in finally, so even a failed replay closes the Begin
					// above.
					Hold.holdGlobal.Accept();
				}
			}
			if (e is Teacher.FormEventArgs)
			{
				Teacher.FormEventArgs fe = e as Teacher.FormEventArgs;
				switch(actionType)
				{
					case Teacher.ActionType.Open:
						// A recorded path that exists as given is opened directly; otherwise it is
						// taken as relative to the configured root path.
						FileOpen.Open(m_documentControl, File.Exists(fe.param) ? fe.param : Path.Combine(Config.configGlobal.rootPath, fe.param));
						break;

					case Teacher.ActionType.New:
						FileNew.New(m_documentControl);
						break;
				}
			}
		}
	}
}
