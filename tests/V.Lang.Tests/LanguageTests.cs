using System;
using System.IO;
using V.Lang;
using Xunit;

namespace V.Lang.Tests
{
	public class LanguageTests : IDisposable
	{
		private readonly string m_dir = Path.Combine(Language.folder, "testlang");

		public LanguageTests()
		{
			Directory.CreateDirectory(m_dir);
			File.WriteAllText(Path.Combine(m_dir, "language.xml"),
				"<language><expression key=\"time\">Zeit</expression><menuitem key=\"tools\">Werkzeuge</menuitem>" +
				"<format key=\"savechanges\">{0} speichern?\nJa</format><property key=\"mass\">Masse</property></language>");
		}

		public void Dispose()
		{
			Language.languageGlobal.path = "english";
			Directory.Delete(m_dir, true);
		}

		[Fact]
		public void SettingPathLoadsTheLanguageAndRaisesPostChangeLanguage()
		{
			int raised = 0;
			EventHandler handler = (s, e) => raised++;
			Language.languageGlobal.PostChangeLanguage += handler;
			try
			{
				Language.languageGlobal.path = "testlang";
				Assert.Equal(1, raised);
				Assert.Equal("Zeit", Language.languageGlobal.GetExpresion("time", "time"));
				Assert.Equal("Werkzeuge", Language.languageGlobal.GetMenuItem("tools", "Tools"));
				Assert.Equal("{0} speichern?\nJa", Language.languageGlobal.GetFormat("savechanges", "Save changes to [{0}]?"));
				Assert.Equal("Masse", Language.languageGlobal.GetProperty("mass", "mass [kg]"));
				// each kind is its own table: the expression key is no menu item
				Assert.Equal("time", Language.languageGlobal.GetMenuItem("time", "time"));
				Assert.Contains("testlang", Language.languages);

				Language.languageGlobal.path = "english";
				Assert.Equal(2, raised);
				Assert.Equal("time", Language.languageGlobal.GetExpresion("time", "time"));
			}
			finally
			{
				Language.languageGlobal.PostChangeLanguage -= handler;
			}
		}

		[Fact]
		public void MissingKeyOrBrokenTableGivesTheDefault()
		{
			Language.languageGlobal.path = "testlang";
			Assert.Equal("Not here", Language.languageGlobal.GetToolTip("nothere", "Not here"));
			File.WriteAllText(Path.Combine(m_dir, "language.xml"), "<language><expression key=");
			Language.languageGlobal.path = "testlang";
			Assert.Equal("time", Language.languageGlobal.GetExpresion("time", "time"));
		}
	}
}
