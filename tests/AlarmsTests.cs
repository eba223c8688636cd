using AlarmsEditor.Util;
using AlarmsEngine;
using ConfigSuite.ProjectSettings;
using Kernel.Alarm;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class AlarmsTests
	{
		private static List<EnumAlarmState> History(AEngine engine, AlarmFields field = AlarmFields.Hi)
		{
			var items = new List<Tuple<string, AlarmFields>> { Tuple.Create("Level", field) };
			return engine.getAlarmHistoryItems(items, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1), null)
				.OrderBy(item => item.OrderTime).Select(item => item.AlarmStateEnum).ToList();
		}

		[Fact]
		public void AHiAlarmOnATagGoesActiveIsAcknowledgedAndLandsInTheHistory()
		{
			AEngine engine = null;
			try
			{
				StartRuntime("Level");

				// The alarm document as the gRPC AlarmsService makes it: "Plant.alm" watching the
				// Hi alarm (code 2) of Level, history kept in the project's files.
				Assert.True(AlarmsUtil.Create("Plant", null));
				Assert.True(AlarmsUtil.UpdateTags("Plant", new Dictionary<string, List<int>> { { "Level", new List<int> { 2 } } }, false, 1));
				// Error path: an alarm on a tag that does not exist is refused and not stored.
				Assert.False(AlarmsUtil.UpdateTags("Plant", new Dictionary<string, List<int>> { { "NoSuchTag", new List<int> { 2 } } }, false, 1));
				Assert.Null(AlarmsUtil.GetAlarmDocumentNameByTagName("NoSuchTag"));
				TagManager.EnableHi("Level", 10);
				// Switching another alarm of the tag off leaves the Hi alarm checked.
				TagManager.DisableLo("Level");

				// The runtime creates the engine and runs it once the tags are loaded.
				engine = new AEngine();
				engine.Run(EngType.Threaded);

				ITagProperty level = TagManager.GetRuntimeTagPropertyFromTagName("Level");
				level.Value = 5;
				Assert.Empty(TagManager.GetAllAlarmedTags(null, null, 0));

				// Above the limit: the alarm is active, unacknowledged, and written to the history.
				level.Value = 15;
				Assert.True(WaitFor(() => History(engine).Contains(EnumAlarmState.ActiveUnack)));
				Assert.Equal(new List<string> { "Plant/Level" }, TagManager.GetAllAlarmedTags(null, null, 0));
				Assert.Equal(nameof(EnumAlarmState.ActiveUnack), TagManager.GetTagAlarmStatus("Level", "Hi"));

				// Acknowledged, then back under the limit: no longer active, the return is in the
				// history after the activation.
				TagManager.Ack("Level", null);
				Assert.Equal(nameof(EnumAlarmState.ActiveAck), TagManager.GetTagAlarmStatus("Level", "Hi"));
				level.Value = 3;
				Assert.True(WaitFor(() => History(engine).Contains(EnumAlarmState.ReturnedAck)));
				Assert.Empty(TagManager.GetAllAlarmedTags(null, null, 0));
				Assert.Equal(new List<EnumAlarmState> { EnumAlarmState.ActiveUnack, EnumAlarmState.ReturnedAck }, History(engine));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// An alarm that returned and was acknowledged is raised again, unacknowledged, when its
		/// condition comes back before the next check clears it.
		/// </summary>
		[Fact]
		public void AReturnedAndAcknowledgedAlarmIsRaisedAgainWhenItsConditionComesBack()
		{
			try
			{
				StartRuntime("Level");
				TagManager.EnableHi("Level", 10);
				ITagProperty level = TagManager.GetRuntimeTagPropertyFromTagName("Level");
				level.Value = 15;
				level.Value = 3;
				TagManager.Ack("Level", null);
				Assert.Equal(nameof(EnumAlarmState.ReturnedAck), TagManager.GetTagAlarmStatus("Level", "Hi"));
				level.Value = 15;
				Assert.Equal(nameof(EnumAlarmState.ActiveUnack), TagManager.GetTagAlarmStatus("Level", "Hi"));
			}
			finally
			{
				CloseRuntime();
			}
		}

		[Fact]
		public void SavingTheHistoryOfATagAlreadyInTheDocumentTakesTheAlarmsNowEnabledOnIt()
		{
			try
			{
				StartRuntime("Level");
				Assert.True(AlarmsUtil.Create("Plant", null));
				TagManager.EnableHi("Level", 10);
				Assert.True(AlarmsUtil.UpdateTags("Plant", new Dictionary<string, List<int>> { { "Level", new List<int> { 2 } } }, false, 1));

				// The Lo alarm is enabled later and the history is saved again (SVTags.SetSaveHist):
				// the record in the document now holds Lo too, so the engine records it.
				TagManager.EnableLo("Level", 1);
				Assert.True(AlarmsUtil.SetSaveHist("Level", true, 7, null));
				AlarmsEditor.AlarmItem item = AlarmsUtil.GetAlarmDocument("Plant").Alarms.Single(a => a.Tag == "Level");
				Assert.Equal(AlarmFields.Lo | AlarmFields.Hi, item.Fields);
				Assert.Equal(7, item.Days);
			}
			finally
			{
				CloseRuntime();
			}
		}

		[Fact]
		public void MigratingAnOlderProjectKeepsTheLongestHistoryOfATagKeptInTwoDocuments()
		{
			string version = ConfigSuite.Configuration.Version.PhiSuiteOldVersion;
			try
			{
				NewProject();
				CreateTags("Level");
				// Before 4.0.4 alarm documents stood apart from the tag groups: Level is kept 30 days
				// in Old/A (a folder, read first) and 5 days in B.
				foreach (var (name, days) in new[] { ("Old/A", 30), ("B", 5) })
				{
					Assert.True(AlarmsUtil.Create(name, null));
					AlarmsEditor.ADocument document = AlarmsUtil.GetAlarmDocument(name);
					document.Alarms.Add(new AlarmsEditor.AlarmItem { Tag = "Level", Days = days });
					document.Save();
				}

				// The migrator's step for the alarm editor: one document per tag group.
				ConfigSuite.Configuration.Version.PhiSuiteOldVersion = "4.0.3.0";
				ConfigSuite.Configuration.Version.MigratingProject = true;
				new AlarmsEditor.AEditor().UpgradeVersion();
				Assert.Equal(30, AlarmsUtil.GetAlarmDocument("Plant").Alarms.Single(a => a.Tag == "Level").Days);
			}
			finally
			{
				ConfigSuite.Configuration.Version.MigratingProject = false;
				ConfigSuite.Configuration.Version.PhiSuiteOldVersion = version;
				CloseRuntime();
			}
		}

		[Fact]
		public void AlarmsAlreadyActiveWhenTheirHistoryIsSwitchedOnLandInTheHistory()
		{
			AEngine engine = null;
			try
			{
				StartRuntime("Level");
				// "Plant.alm" keeps no history of Level yet; its Hi and HiHi alarms are active.
				Assert.True(AlarmsUtil.Create("Plant", null));
				TagManager.EnableHi("Level", 10);
				TagManager.EnableHiHi("Level", 12);
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 15;
				Assert.Equal(nameof(EnumAlarmState.ActiveUnack), TagManager.GetTagAlarmStatus("Level", "HiHi"));
				engine = new AEngine();
				engine.Run(EngType.Threaded);

				// The gRPC/web UpdateTags keeps HiHi (code 3): the active HiHi alarm is written at once.
				Assert.True(AlarmsUtil.UpdateTags("Plant", new Dictionary<string, List<int>> { { "Level", new List<int> { 3 } } }, false, 1));
				Assert.True(WaitFor(() => History(engine, AlarmFields.HiHi).Contains(EnumAlarmState.ActiveUnack)));

				// A script switches Hi on again (TagManager.EnableHi), which adds it to the history:
				// the active Hi alarm is written too.
				Assert.Empty(History(engine));
				TagManager.EnableHi("Level", 10);
				Assert.True(WaitFor(() => History(engine).Contains(EnumAlarmState.ActiveUnack)));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		[Fact]
		public void AfterARestartTheWebStillGetsTheEventHistory()
		{
			AEngine engine = null;
			try
			{
				StartRuntime("Level");
				// Events kept in the project's files.
				ProjectSettingsHandler.SaveEventsToDisk = true;
				engine = new AEngine();
				engine.Run(EngType.Threaded);
				// The engine stops and starts again, as a reload of its documents does.
				engine.Stop();
				engine.Run(EngType.Threaded);

				// An event, then the web client's request for the event history.
				engine.EventsManager.OnEvent(new EventItem { EventTime = DateTime.Now, MessageString = "Pump started" });
				Assert.Contains("Pump started", new WebAppServerApi.Controllers.TagController().GetEventHistoryItems());
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}
	}
}
