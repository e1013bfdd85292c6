using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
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

			using (SplashForm splashForm = new SplashForm())
			{
				splashForm.Show();
				MainForm form = new MainForm();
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
	}
}
