using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.AppClient;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using SharedRunTimeLibrary;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class RuntimeTests
	{
		/// <summary>
		/// Ends the runtime's work as on its exit, and drops what the exiting process would: the
		/// engine requests its start took (else a later runtime's start request also starts this
		/// one's engines) and its two instance mutexes, so that a later test can start a runtime.
		/// </summary>
		internal static void Exit(RunTimeManager runtime)
		{
			runtime.Application_Exit();
			AbstractEngine.StartEngine = null;
			AbstractEngine.StopEngine = null;
			AbstractEngine.StopApp = null;
			foreach (string mutex in new[] { "_singleInstance", "_runningSignal" })
				((Mutex)typeof(RunTimeManager).GetField(mutex, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(runtime))?.Dispose();
		}

		/// <summary>
		/// The sample project shipped with the runtime (RunTimeLnx/Sample), started as RunTimeLnx
		/// starts it. Without a licence the start stops at the licence check with its message,
		/// the gRPC server already up; the start steps behind the check (MainServer_ApplicationStartup:
		/// the engines run) are then taken in-process, and Kernel's tags client reads and writes
		/// tags while the alarm and driver engines act on them, and a web client calls its web API.
		/// </summary>
		[Fact]
		public void TheStartStopsAtTheLicenceCheckAndBehindItTheEnginesServeTheSampleProject()
		{
			string oldInstallPath = Paths.InstallPath;
			var runtime = new RunTimeManager();
			TextWriter console = Console.Out;
			TagsClientEngine tags = null;
			try
			{
				string certificate = FindUp(Path.Combine("certs", "ValroVoGrpcServer.pfx"));
				Paths.InstallPath = Path.GetDirectoryName(Path.GetDirectoryName(certificate)) + Path.DirectorySeparatorChar;
				Assert.True(File.Exists(Path.Combine(Paths.DriverConfigPath, "Example.json")));

				string sample = Path.GetDirectoryName(FindUp(Path.Combine("Sample", "Sample.prj"), Path.Combine("RunTimeLnx", "Sample", "Sample.prj")));
				string folder = Directory.CreateTempSubdirectory().FullName;
				foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
				{
					string target = Path.Combine(folder, Path.GetRelativePath(sample, file));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file, target);
				}
				string project = Path.Combine(folder, "Sample.prj");

				// The web API listens on the project's port: a free one of this machine.
				Assert.True(ProjectSettingsHandler.initProjectSettings(project));
				ProjectSettingsHandler.WebPort = FreePort();
				ProjectSettingsHandler.saveProjectSettings(false);
				ProjectSettingsHandler.CloseProjectSettings(false);
				TagManager.Reset();

				int port = FreePort();
				var output = new StringWriter();
				Console.SetOut(output);
				runtime.RunApplication(project, true, port, false, true, false, new[] { "ProjectPath='" + project + "'" });
				Console.SetOut(console);

				// No licence: the start stops at the check, with its message.
				Assert.Contains(StringTable.Runtime_license_error, output.ToString());
				Assert.Equal(RedundancyHelper.StatusOfServer.Starting, RedundancyHelper.ServerStatus);

				// The gRPC server is up already: Kernel's tags client writes and reads tags that no
				// engine handles yet.
				tags = new TagsClientEngine();
				tags.RunServers();
				tags.ChangeTagProperty(new Dictionary<string, object> { { "Counter", 99 }, { "DriverStatus", 99 } });
				Assert.Equal(new[] { "99" }, tags.GetTagValues("Counter", ""));
				Assert.Equal(new[] { "0" }, tags.GetTagValues("Level", ""));

				// Behind the check: the rest of the start, the engines run.
				typeof(RunTimeManager).GetMethod("MainServer_ApplicationStartup", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(runtime, new object[] { false, true, false });

				// The engines client stops the alarm engine and starts it again at once, a few times
				// over: each start waits for the stop, and the engine raises the alarm below.
				for (int i = 0; i < 5; i++)
				{
					Assert.True(EngineClientHelper.StopEngine("Alarms"));
					Assert.True(EngineClientHelper.StartEngine("Alarms"));
				}

				// Write and read through the gRPC server; above the Hi limit (10) the alarm is raised,
				// and the history group Plant logs the change (read back through the history client).
				DateTime start = DateTime.Now;
				tags.ChangeTagProperty(new Dictionary<string, object> { { "Level", 15 } });
				Assert.Equal(new[] { "15" }, tags.GetTagValues("Level", ""));
				Assert.True(WaitFor(() => tags.GetTagAlarmStatus("Level", "Hi") == "ActiveUnack"));
				Assert.Equal(new List<string> { "Plant/Level" }, tags.GetAllAlarmedTags(null, null, 0));
				Assert.True(WaitFor(() => HistoryClientHelper.getTagHistory("Level", start, DateTime.Now.AddSeconds(1))?.Any(item => item.Value == "15") == true, 60000));

				// The web API the runtime serves on the project's web port, called as a page calls it: it
				// subscribes to a tag, writes it and reads it back (through gRPC too).
				using var web = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{ProjectSettingsHandler.WebPort}/") };
				Assert.Equal(HttpStatusCode.OK, web.PostAsJsonAsync("Tag/subscribeWithType", new { tags = "[\"Level\"]", properties = "[0]", pageGuid = "page1" }).Result.StatusCode);
				web.PostAsJsonAsync("Tag/writeTag", new { property = "Level;0", value = "7", pageGuid = "page1" }).Result.EnsureSuccessStatusCode();
				Assert.Equal("7", web.PostAsJsonAsync("Tag/ReadTag", new { property = "Level;0" }).Result.Content.ReadAsStringAsync().Result);
				Assert.Equal(new[] { "7" }, tags.GetTagValues("Level", ""));

				// The driver engine: the example plug-in reads 0 for Counter (Ch1/Dev1 address 1), and
				// the read status tag tells a good read (0).
				Assert.True(WaitFor(() => tags.GetTagValues("Counter", "").SequenceEqual(new[] { "0" })));
				Assert.True(WaitFor(() => tags.GetTagValues("DriverStatus", "").SequenceEqual(new[] { "0" })));
			}
			finally
			{
				Console.SetOut(console);
				tags?.StopServers();
				WebAppServerApi.WebApiServer.Unsubscribe("page1");
				Exit(runtime);
				GrpcCertificateHelper.CloseGrpcChannel();
				CloseRuntime();
				Paths.InstallPath = oldInstallPath;
			}
		}

		/// <summary>
		/// The partner asks for the alarm history of a document (GetDiscrepantAlarm): each tag's
		/// records of the alarms the document keeps on that tag come back, and no others.
		/// </summary>
		[Fact]
		public void ThePartnerGetsTheAlarmHistoryOfTheAlarmsEachTagKeeps()
		{
			var runtime = new RunTimeManager();
			try
			{
				StartRuntime("Level", "Flow");
				Assert.True(AlarmsEditor.Util.AlarmsUtil.Create("Plant", null));
				var document = AlarmsEditor.Util.AlarmsUtil.GetAlarmDocument("Plant");
				document.Alarms.Add(new AlarmsEditor.AlarmItem { Tag = "Level", Fields = Kernel.Alarm.AlarmFields.Hi });
				document.Alarms.Add(new AlarmsEditor.AlarmItem { Tag = "Flow", Fields = Kernel.Alarm.AlarmFields.Lo });
				document.Save();

				var engine = new AlarmsEngine.AEngine();
				typeof(RunTimeManager).GetField("_alarmEngine", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(runtime, engine);
				DateTime now = DateTime.Now;
				engine.AlarmManager.WriteDiscrepantItems(new Dictionary<string, Kernel.Alarm.AlarmEngItem[]> { { "Plant", new[] { "Level Hi", "Level Lo", "Flow Lo" }
					.Select(alarm => new Kernel.Alarm.AlarmEngItem { TagName = alarm.Split(' ')[0], Type = alarm.Split(' ')[1], StartTimeDate = now }).ToArray() } });

				var items = runtime.GetDiscrepantAlarm(new List<string> { "Plant" }, now.AddHours(-1), now.AddHours(1))["Plant"];
				Assert.Equal(new[] { "Flow Lo", "Level Hi" }, items.Select(item => item.TagName + " " + item.Type).OrderBy(alarm => alarm));
			}
			finally
			{
				CloseRuntime();
			}
		}

		/// <summary>Taking over as master (SwitchOver) writes MachineIP and ActiveMachine as the start does: the IP, and IP/machine name.</summary>
		[Fact]
		public void TakingOverAsMasterSetsTheMachineTagsAsTheStartDoes()
		{
			var runtime = new RunTimeManager();
			try
			{
				StartRuntime();
				TagManager.CreateSystemTags();
				typeof(RunTimeManager).GetMethod("SwitchOver", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(runtime, new object[] { new Kernel.ProjectInfo.ProjectInfo(), true });
				string ip = NetworkHelper.GetRedundancyLocalIp();
				Assert.Equal(ip, TagManager.GetSystemTag("MachineIP").Value.Value?.ToString());
				Assert.Equal(ip + "/" + Environment.MachineName, TagManager.GetSystemTag("ActiveMachine").Value.Value?.ToString());
			}
			finally
			{
				CloseRuntime();
			}
		}
	}
}
