using System.Globalization;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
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

		[Fact]
		public void StringTableFollowsTheLanguageSetting()
		{
			Assert.Equal("Line Color", StringTable.DisplayName_MG_LineColor);
			Config.SetConfigurationValue("Language", "Português");
			try
			{
				StringTable.Culture = InternationalizationHelper.GetCulture();
				Assert.Equal("Cor da linha", StringTable.DisplayName_MG_LineColor);
				Assert.Equal("Cor da linha", StringTable_pt_BR.DisplayName_MG_LineColor);
			}
			finally
			{
				Config.SetConfigurationValue("Language", "English");
				StringTable.Culture = null;
			}
		}
	}
}
