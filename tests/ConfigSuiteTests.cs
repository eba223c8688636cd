using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class ConfigSuiteTests
	{
		[Fact]
		public void NewProjectSettingsAreSavedAndReadBack()
		{
			string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Test.prjs");
			ProjectSettingsHandler.newProjectSettings(file);
			Assert.True(File.Exists(file));
			ProjectSettingsHandler.CloseProjectSettings(false);
			Assert.Null(ProjectSettingsHandler.CurrentProjectSetting);

			Assert.True(ProjectSettingsHandler.initProjectSettings(file));
			Assert.Equal(file, ProjectSettingsHandler.ProjectSettingsPath);
			Assert.Contains(ProjectSettingsHandler.CurrentProjectSetting.UserProfiles, p => p.Name == "Administrator");
			ProjectSettingsHandler.CloseProjectSettings(false);
		}

		[Fact]
		public void CryptRoundTripNeedsTheSameKey()
		{
			string cipher = new Crypt { Key = "k1" }.Encrypt("secret text");
			Assert.NotEqual("secret text", cipher);
			Assert.Equal("secret text", new Crypt { Key = "k1" }.Decrypt(cipher));
			Assert.NotEqual("secret text", new Crypt { Key = "other" }.Decrypt(cipher));
		}
	}
}
