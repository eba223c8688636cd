using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using Kernel.Tag;
using LanguageEditor;
using Xunit;
using ZentaDex.Libs;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class LanguageRuntimeTests
	{
		/// <summary>
		/// A project in English (the keys), Portuguese (the application language) and Spanish; the
		/// language part registered as the Viewer's start registers it, and the Viewer's tag manager
		/// connected to the runtime. SVApplications.SetLanguage, as the Viewer's language menu calls
		/// it, switches what LanguageHelper answers the screens and scripts with: the selected
		/// language, a key's text and a translation. An unknown language is refused and changes
		/// nothing.
		/// </summary>
		[Fact]
		public void SetLanguageSwitchesTheLanguageLanguageHelperAnswersWith()
		{
			try
			{
				StartRuntime("Level");
				var doc = new LanguageDocument();
				doc.Editor = new LanguageEditor.LanguageEditor();
				doc.Path = Paths.FormPath(Paths.LanguagePath, "Languages.lang");
				var english = new Language("English", "");
				var portuguese = new Language("Portuguese", "");
				var spanish = new Language("Spanish", "");
				english.Items.Add(new LanguageItem("Start", "Start"));
				portuguese.Items.Add(new LanguageItem("Start", "Iniciar"));
				spanish.Items.Add(new LanguageItem("Start", "Comenzar"));
				doc.Languages.Add(english);
				doc.Languages.Add(portuguese);
				doc.Languages.Add(spanish);
				doc.IsLanguageEnabled = true;
				doc.ApplicationLanguage = "Portuguese";
				doc.Save();
				LanguageRuntime.RegisterHandlers();

				GrpcServiceTests.WithServer(port =>
				{
					Program.IsRemote = true;
					try
					{
						Assert.True(ViewerTagManager.Init(TagEventType.Asynchronous));
						Assert.True(WaitFor(() => ViewerTagManager.IsConnected));
						Assert.Equal("Portuguese", SVApplications.GetLanguage());
						Assert.Equal("Iniciar", LanguageHelper.GetLanguageValue("Start"));

						Assert.True(SVApplications.SetLanguage("Spanish"));
						Assert.Equal("Spanish", SVApplications.GetLanguage());
						Assert.Equal("Comenzar", LanguageHelper.GetLanguageValue("Start"));
						Assert.Equal("Comenzar", LanguageHelper.GetLanguageTranslation("Start", null));
						Assert.Equal("Iniciar", SVApplications.GetTranslation("Comenzar", "Spanish", "Portuguese"));

						Assert.False(SVApplications.SetLanguage("Klingon"));
						Assert.Equal("Spanish", SVApplications.GetLanguage());
						Assert.Equal("Comenzar", LanguageHelper.GetLanguageValue("Start"));
					}
					finally
					{
						ViewerTagManager.StopRemote();
						Program.IsRemote = false;
					}
				});
			}
			finally
			{
				LanguageHelper.UnregisterGetSelectedLanguage(LanguageRuntime.GetSelectedLanguage);
				LanguageHelper.UnregisterSetSelectedLanguage(LanguageRuntime.SetSelectedLanguage);
				LanguageHelper.UnregisterGetLanguageValue(LanguageRuntime.GetValue);
				LanguageHelper.UnregisterGetLanguageTranslation(LanguageRuntime.GetTranslation);
				LanguageEditor.LanguageEditor.ResetLanguageDocument();
				CloseRuntime();
			}
		}
	}
}
