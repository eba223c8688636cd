using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.Security;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using Xunit;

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

		/// <summary>
		/// New project (settings with its default user) whose tags document, made as the editor
		/// makes it, holds an Integer tag "Level"; then loaded the way the runtime loads it
		/// (TagManager.Init reading the saved file).
		/// </summary>
		private static void StartRuntimeWithLevelTag()
		{
			string folder = Directory.CreateTempSubdirectory().FullName;
			Paths.Project = Path.Combine(folder, "Test.prj");
			ProjectSettingsHandler.newProjectSettings(Paths.Project);
			SecurityHandler.init();
			Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));
			TagManager.Reset();
			Assert.True(TagManager.CreateTag("Plant", "Level", "Integer"));
			Assert.True(File.Exists(Path.Combine(folder, "Tags", "Plant.tg")));
			TagManager.Reset();
			Program.IsRuntime = true;
			TagManager.Init(false, true);
		}

		[Fact]
		public void TagCreatedSavedAndLoadedNotifiesTheEngineOfANewValue()
		{
			try
			{
				StartRuntimeWithLevelTag();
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
				Program.IsRuntime = false;
				TagManager.Reset();
				ProjectSettingsHandler.CloseProjectSettings(false);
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
	}
}
