using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using V.Core;
using V.Lang;
using Xunit;

namespace DradaTix.Tests
{
	public class MainFormTests
	{
		private static object Field(MainForm form, string name)
		{
			return typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static bool InMenu(Menu menu, string[] path, int level, string text)
		{
			foreach (System.Windows.Forms.MenuItem item in menu.MenuItems)
			{
				if (path != null && level < path.Length ? item.Text == path[level] && InMenu(item, path, level + 1, text) : item.Text == text)
					return true;
			}
			return false;
		}

		[Fact]
		public void MainWindowComesUpWithItsToolsAndWritesConfigOnClose()
		{
			// as Main does it, short of the language dialog and the help menu it pops up
			Thread.CurrentThread.CurrentCulture = new CultureInfo("", false);
			Language.languageGlobal.path = "english";
			string config = Path.Combine(Application.StartupPath, "config.xml");
			bool hadConfig = File.Exists(config);

			// without a licence the registration dialog comes up at the end of the start; cancel it
			RegisterForm registerForm = null;
			System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
			answer.Interval = 200;
			answer.Tick += (s, e) =>
			{
				registerForm = Application.OpenForms.OfType<RegisterForm>().FirstOrDefault();
				if (registerForm != null) registerForm.Close();
			};
			answer.Start();
			using (SplashForm splashForm = new SplashForm())
			{
				splashForm.Show();
				MainForm form = new MainForm();
				answer.Stop();
				Assert.NotNull(registerForm);
				Assert.False(VCLinfo.valid);
				try
				{
					Assert.True(form.Visible);
					ArrayList tools = (ArrayList)Field(form, "m_tools");
					ToolBar toolBar = (ToolBar)Field(form, "m_toolBar");
					ToolBar toolBarDT = (ToolBar)Field(form, "m_toolBarDT");

					// the first 26 entries go on the top bar (the time bar among them), the rest down the side
					int top = 0, side = 0;
					for (int i = 0; i < tools.Count; i++)
					{
						Tool tool = tools[i] as Tool;
						if (tool == null)
						{
							if (tools[i] != null) top++;
							continue;
						}
						if (tool.hasControl)
						{
							if (i < 26) top++; else side++;
						}
						if (tool.hasMenuItem)
							Assert.True(InMenu(form.Menu, tool.menuItemPath, 0, tool.name), tool.name);
					}
					Assert.Equal(top, toolBar.Controls.Count);
					Assert.Equal(side, toolBarDT.Controls.Count);
					Assert.Contains((Control)Field(form, "m_timeBar"), toolBar.Controls.Cast<Control>());
					Assert.IsType<V.Tools.Select>(((DocumentControl)Field(form, "m_documentControl")).tool);

					// the three panes sit in the tab view; once drawn, the status bar shows the printer scale
					V.Forms.GTabView tabView = (V.Forms.GTabView)Field(form, "m_gTabView");
					foreach (string pane in new string[] { "m_btnEditPane", "m_btnCarPane", "m_btnShapePane", "m_panel1", "m_gLVCars", "m_gIVShapes" })
						Assert.Same(tabView, ((Control)Field(form, pane)).Parent);
					Application.DoEvents();
					Assert.Equal("1 : 200", ((StatusBarPanel)Field(form, "m_spScale")).Text);
				}
				finally
				{
					form.Close();
				}
				Assert.True(form.IsDisposed);
			}

			// closing wrote config.xml, which skips the language dialog next time
			Assert.True(File.Exists(config));
			Assert.Contains("<Language>english</Language>", File.ReadAllText(config));
			if (!hadConfig) File.Delete(config);
		}

		[Fact]
		public void LanguageDialogOffersTheLanguagesUnderLangAndOkSetsTheChosenOne()
		{
			string dir = Path.Combine(Language.folder, "testlang");
			Directory.CreateDirectory(dir);
			try
			{
				using (LangForm langForm = new LangForm())
				{
					langForm.Show();
					ListBox list = langForm.Controls.OfType<ListBox>().Single();
					Assert.Equal("english", list.SelectedItem);
					list.SelectedItem = "testlang";
					((IButtonControl)langForm.AcceptButton).PerformClick();
					Assert.Equal(DialogResult.OK, langForm.DialogResult);
					Assert.Equal("testlang", Language.languageGlobal.path);
				}
			}
			finally
			{
				Language.languageGlobal.path = "english";
				Directory.Delete(dir);
			}
		}

		[Fact]
		public void ReportStylesheetBesideTheProgramTurnsTheProtocolIntoTables()
		{
			// the path and the call are Report's; its XML as Report.BuildXml writes it for a car
			XslCompiledTransform xslTrans = new XslCompiledTransform();
			xslTrans.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Language.languageGlobal.GetPath("report", @"lang/english/report.xslt")));
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml("<Protocol license='demoversion' friction='0.800'><DynaObject number='1' name='car 1' mass='1323.950' driver='' numaxles='2'>" +
				"<WheelBase id1='1' id2='2' value='2.540'/><TrackAxle id='1' value='1.470'/><TrackAxle id='2' value='1.470'/>" +
				"<MaxS id='1' side='left' value='5.000'/><MaxS id='1' side='right' value='6.000'/><MaxS id='2' side='left' value='7.000'/><MaxS id='2' side='right' value='8.000'/>" +
				"<Column id='1'/><Column id='2'/><Sequence t='0.000' type='brake' a='7.000'><Phi value='1.500'/><Phi value='0.000'/></Sequence></DynaObject>" +
				"<Collision order='1' name1='car 1' name2='wall' t='0.250'/></Protocol>");
			StringWriter html = new StringWriter();
			xslTrans.Transform(xmlDoc.CreateNavigator(), new XmlTextWriter(html));

			Assert.Contains("<td>demoversion</td>", html.ToString());
			Assert.Contains("<td>1323.950</td>", html.ToString());
			// one row per axle: track, wheel base to the next axle, then slip angles left and right
			Assert.Contains("<tr><td>1</td><td>1.470</td><td>2.540</td><td>5.000</td><td>6.000</td></tr>", html.ToString());
			Assert.Contains("<td>7.000</td><td>8.000</td></tr>", html.ToString());
			Assert.Contains("<td>1.500</td><td>0.000</td>", html.ToString());
			Assert.Contains("<td>car 1 / wall</td>", html.ToString());
		}
	}
}
