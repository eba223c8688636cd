using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using LanguageEditor;
using Xunit;

namespace Tests
{
	public class LanguageTests
	{
		/// <summary>
		/// The project's language document (Language/Languages.lang), saved with English as the
		/// key language and Portuguese as the application language, is read back at run time:
		/// LanguageRuntime gives a key's Portuguese text, and the key itself where the document
		/// has no text for it.
		/// </summary>
		[Fact]
		public void LanguageRuntimeGivesTheTextOfTheApplicationLanguage()
		{
			try
			{
				string folder = Directory.CreateTempSubdirectory().FullName;
				Paths.Project = Path.Combine(folder, "Test.prj");
				ProjectSettingsHandler.newProjectSettings(Paths.Project);
				Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));

				var doc = new LanguageDocument();
				doc.Editor = new LanguageEditor.LanguageEditor();
				doc.Path = Paths.FormPath(Paths.LanguagePath, "Languages.lang");
				var english = new Language("English", "");
				var portuguese = new Language("Portuguese", "");
				english.Items.Add(new LanguageItem("Start", "Start"));
				portuguese.Items.Add(new LanguageItem("Start", "Iniciar"));
				english.Items.Add(new LanguageItem("Stop", "Stop"));
				portuguese.Items.Add(new LanguageItem("Stop", ""));
				doc.Languages.Add(english);
				doc.Languages.Add(portuguese);
				doc.IsLanguageEnabled = true;
				doc.ApplicationLanguage = "Portuguese";
				doc.Save();

				LanguageEditor.LanguageEditor.ResetLanguageDocument();
				Assert.Equal("Portuguese", LanguageEditor.LanguageEditor.GetLanguageDocument().ApplicationLanguage);
				Assert.Equal("Iniciar", LanguageRuntime.GetValue("Start"));
				Assert.Equal("Stop", LanguageRuntime.GetValue("Stop"));
				Assert.Equal("Iniciar", doc.GetTranslation("Start", "Portuguese", "English"));
			}
			finally
			{
				LanguageEditor.LanguageEditor.ResetLanguageDocument();
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}
	}
}
