using System.Text.RegularExpressions;
using ConfigSuite.ProjectSettings;
using Xunit;
using Version = ConfigSuite.Configuration.Version;

namespace Tests
{
	/// <summary>
	/// The project-settings step of the migrator (Migrator.CheckVersions: CheckVersionProjectSettings,
	/// then UpgradeVersionProjectSettings), which runs before the editors' documents are upgraded.
	/// CheckVersions itself is not called: its body names WPF types (MessageBoxButton, Visibility),
	/// so on Linux it fails to load PresentationFramework before its first line runs.
	/// </summary>
	public class MigratorTests
	{
		private static string WriteProject(int webPort, string savedByVersion)
		{
			string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Test.prj");
			ProjectSettingsHandler.newProjectSettings(file);
			ProjectSettingsHandler.WebPort = webPort;
			ProjectSettingsHandler.saveProjectSettings();
			ProjectSettingsHandler.CloseProjectSettings(false);
			if (savedByVersion != null)
			{
				string text = File.ReadAllText(file);
				Assert.Matches("PhiSuiteVersion>[^<]+<", text);
				File.WriteAllText(file, Regex.Replace(text, "PhiSuiteVersion>[^<]+<", "PhiSuiteVersion>" + savedByVersion + "<"));
			}
			return file;
		}

		[Fact]
		public void AProjectOfAnOlderVersionIsUpgradedAndACurrentOneIsLeftAsItIs()
		{
			try
			{
				// Saved by 4.0.1 with the web port 80 of that time: upgraded to 9003.
				ProjectSettingsHandler.initProjectSettings(WriteProject(80, "4.0.1.0"));
				Assert.Equal("4.0.1.0", Version.PhiSuiteOldVersion);
				Assert.True(Version.CheckVersionProjectSettings());
				var logs = new List<string>();
				Version.UpgradeVersionProjectSettings(logs);
				Assert.Equal(9003, ProjectSettingsHandler.WebPort);
				Assert.Single(logs);
				ProjectSettingsHandler.CloseProjectSettings(false);

				// Saved by this version: nothing to upgrade, the port stays.
				ProjectSettingsHandler.initProjectSettings(WriteProject(80, null));
				Assert.Equal(Version.PhiSuiteVersion, Version.PhiSuiteOldVersion);
				Assert.False(Version.CheckVersionProjectSettings());
				logs.Clear();
				Version.UpgradeVersionProjectSettings(logs);
				Assert.Equal(80, ProjectSettingsHandler.WebPort);
				Assert.Empty(logs);
			}
			finally
			{
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}
	}
}
