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
	}
}
