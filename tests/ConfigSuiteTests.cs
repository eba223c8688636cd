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

		private sealed class Listener
		{
			public int Calls;
			public void OnTimeFormat() => Calls++;
			public void OnProperty(object sender, System.ComponentModel.PropertyChangedEventArgs e) => Calls++;
		}

		/// <summary>Two views listen to the time format with the same method; one unregistering leaves the other notified.</summary>
		[Fact]
		public void UnregisteringOneTimeFormatListenerKeepsTheOther()
		{
			var closed = new Listener();
			var open = new Listener();
			ConfigHelper.RegisterUpdateTimeFormatEvent(closed.OnTimeFormat);
			ConfigHelper.RegisterUpdateTimeFormatEvent(open.OnTimeFormat);
			try
			{
				ConfigHelper.UnregisterUpdateTimeFormatEvent(closed.OnTimeFormat);
				ConfigHelper.RaiseUpdateTimeFormatEvent();
				Assert.Equal(0, closed.Calls);
				Assert.Equal(1, open.Calls);
			}
			finally
			{
				ConfigHelper.UnregisterUpdateTimeFormatEvent(closed.OnTimeFormat);
				ConfigHelper.UnregisterUpdateTimeFormatEvent(open.OnTimeFormat);
			}
		}

		/// <summary>Two objects register the same method on one security config; both are notified.</summary>
		[Fact]
		public void ASecondListenerOfASecurityConfigKeepsTheFirst()
		{
			var config = new LocalSecurityConfig();
			var first = new Listener();
			var second = new Listener();
			config.RegisterOnPropertyChanged(first.OnProperty);
			config.RegisterOnPropertyChanged(second.OnProperty);
			config.InvalidateProperty("PermissionSource");
			Assert.Equal(1, first.Calls);
			Assert.Equal(1, second.Calls);
		}

		/// <summary>A copy of a profile (same Id) is equal to it and found in a set holding it.</summary>
		[Fact]
		public void AProfileCopyIsFoundInASetOfProfiles()
		{
			var profile = new Profile("Operator");
			var copy = new Profile(profile);
			Assert.Equal(profile, copy);
			Assert.Contains(copy, new HashSet<Profile> { profile });
		}

		/// <summary>The trend points multiplier "4" is taken as 4.</summary>
		[Fact]
		public void TrendPointsMultiplierFourIsFour()
		{
			string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Test.prjs");
			ProjectSettingsHandler.newProjectSettings(file);
			try
			{
				ProjectSettingsHandler.TrendPointsMultipliers = "4";
				Assert.Equal(4.0, ProjectSettingsHandler.TrendPointsMultipliersDouble);
			}
			finally
			{
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}

		/// <summary>A save whose backup copy fails (here a folder stands at the backup's name) leaves the next save free to write.</summary>
		[Fact]
		public void ASaveAfterAFailedBackupIsWritten()
		{
			string folder = Path.GetDirectoryName(typeof(Config).Assembly.Location);
			Directory.CreateDirectory(Path.Combine(folder, "appsettings_cloned.json"));
			try { Config.SetConfigurationValue("TimeFormat", "12H"); }
			finally { Directory.Delete(Path.Combine(folder, "appsettings_cloned.json")); }
			Config.SetConfigurationValue("TimeFormat", "24H");
			try { Assert.Contains("\"TimeFormat\": \"24H\"", File.ReadAllText(Path.Combine(folder, "appsettings.json"))); }
			finally { Config.SetConfigurationValue("TimeFormat", "12H"); }
		}
	}
}
