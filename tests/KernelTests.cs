using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public partial class KernelTests
	{
		/// <summary>
		/// Engine that, like the runtime's, queues the events of the tags it subscribed to and
		/// handles them when its thread calls ProcessEvents.
		/// </summary>
		private sealed class ProbeEngine : AbstractEngine, IEventHandler
		{
			public readonly List<object> Seen = new List<object>();
			public override string EngineName => "Probe";
			public void ProcessEvent(IEvent ev) => Seen.Add(((ITagProperty)ev.Info).Value);
		}

		[Fact]
		public void TagCreatedSavedAndLoadedNotifiesTheEngineOfANewValue()
		{
			try
			{
				string folder = StartRuntime("Level");
				Assert.True(File.Exists(Path.Combine(folder, "Tags", "Plant.tg")));
				ITagProperty level = TagManager.GetRuntimeTagPropertyFromTagName("Level");
				Assert.NotNull(level);

				var engine = new ProbeEngine();
				IEvent ev = engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
				ev.Handler = engine;
				ev.Info = level;
				level.Subscribe(ev, true, false);

				level.Value = 7;
				level.Value = 7;
				engine.ProcessEvents();
				Assert.Equal(new object[] { 7 }, engine.Seen);
			}
			finally
			{
				CloseRuntime();
			}
		}

		[Fact]
		public void LoginChecksThePasswordOfTheSavedUserAndItsProfileRights()
		{
			string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Test.prjs");
			ProjectSettingsHandler.newProjectSettings(file);
			var operators = new Profile("Operators") { CanStartApp = true, CanShutdownApp = false };
			ProjectSettingsHandler.CurrentProjectSetting.AddProfile(operators);
			var user = new User("Ann", "ann", "Secret#1") { UserProfile = operators };
			ProjectSettingsHandler.CurrentProjectSetting.AddNewUser(user);
			ProjectSettingsHandler.CloseProjectSettings(true);
			try
			{
				SecurityHandler.init();
				Assert.True(ProjectSettingsHandler.initProjectSettings(file));
				Assert.Equal("Guest", SecurityHandler.CurrentUser.Name);

				Assert.Equal(LoginError.PasswordIncorrect, SecurityHandler.Login("ann", "wrong", null, null));
				Assert.Equal(LoginError.UserNotFound, SecurityHandler.Login("bob", "Secret#1", null, null));
				Assert.Equal("Guest", SecurityHandler.CurrentUser.Name);

				Assert.Equal(LoginError.LoginOK, SecurityHandler.Login("ann", "Secret#1", null, null));
				Assert.Equal("Operators", SecurityHandler.CurrentProfile.Name);
				Assert.True(PermissionHandler.CanStartApp());
				Assert.False(PermissionHandler.CanShutdownApp());
			}
			finally
			{
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}

		/// <summary>
		/// A screen's security as a remote client receives it: the right to open the screen is the
		/// one the server sent for opening, not the one for editing actions.
		/// </summary>
		[Fact]
		public void ScreenSecurityFromTheServerKeepsItsOpenRight()
		{
			var proto = new GrpcProto.Protos.ObjectSecurityProto
			{
				ParentSecurity = new GrpcProto.Protos.GraphicSecurityProto
				{
					CanEditDoAction = new GrpcProto.Protos.LocalSecurityConfigProto { Permissions = { { 5, true } } },
					CanOpenThisGraphic = new GrpcProto.Protos.LocalSecurityConfigProto { Permissions = { { 5, false } } },
				}
			};
			var security = ProtobufConverter.ConvertObjectSecurity(proto).ParentSecurity;
			Assert.False(security.CanOpenThisGraphic.getLocalPermission(5));
			Assert.True(security.CanEditDoAction.getLocalPermission(5));
		}

		/// <summary>
		/// Paths kept relative to the project: a name with an accent and a space comes back as
		/// written, and a path that is already relative stays relative to the project, not to the
		/// working folder.
		/// </summary>
		[Fact]
		public void PathsRelativeToTheProjectKeepNamesAndFolder()
		{
			string project = Directory.CreateTempSubdirectory().FullName + "/";
			Assert.Equal("Gráficos\\Tela 1.gph", Paths.GetPathRelativeFromProjectPath(project + "Gráficos/Tela 1.gph", true, project));
			Assert.Equal(Path.Combine("Reports", "r.csv"), Paths.ChangePathMode("Reports/r.csv", project, true));
		}

		/// <summary>
		/// A CSV file read with a filter: NOT IN keeps the rows whose value is not listed, and a
		/// quoted value matches the same text in the filter.
		/// </summary>
		[Fact]
		public void CsvFilterTakesNotInAndQuotedValues()
		{
			string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "cities.csv");
			File.WriteAllLines(file, new[] { "City;Country", "\"Paris\";France", "Rome;Italy", "Oslo;\"Norway\"" });
			var types = new List<string[]> { new[] { "1", "" }, new[] { "1", "" } };
			var headers = new[] { "City", "Country" };
			string errors = "";

			var rows = FileHelper.GetCsvValues(file, ";", false, ref errors, "City NOT IN (Rome)", types, headers);
			Assert.Equal(new[] { "\"Paris\"", "Oslo" }, rows.Select(r => r[0]));
			rows = FileHelper.GetCsvValues(file, ";", false, ref errors, "Country == Norway", types, headers);
			Assert.Equal(new[] { "Oslo" }, rows.Select(r => r[0]));
			Assert.Equal("", errors);
		}
	}
}
