using System.ComponentModel;
using System.Globalization;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Kernel.Collections;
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

		/// <summary>
		/// A value a viewer writes (SetValueFromClient) reaches a subscribing engine with the
		/// viewer's id in FromViewerId, which the gRPC tags engine stamps on the change it sends.
		/// </summary>
		[Fact]
		public void AValueFromAViewerCarriesTheViewersIdToItsSubscribers()
		{
			try
			{
				StartRuntime("Level");
				ITagProperty level = TagManager.GetRuntimeTagPropertyFromTagName("Level");
				var engine = new ViewerIdProbe();
				IEvent ev = engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
				ev.Handler = engine;
				ev.Info = level;
				level.Subscribe(ev, true, false);

				string viewer = Guid.NewGuid().ToString();
				level.SetValueFromClient(5, viewer);
				Assert.Equal(new[] { viewer }, engine.Seen);
			}
			finally
			{
				CloseRuntime();
			}
		}

		/// <summary>Engine that reads the change as it is set, as the gRPC tags engine's SetEvent does.</summary>
		private sealed class ViewerIdProbe : AbstractEngine, IEventHandler
		{
			public readonly List<string> Seen = new List<string>();
			public override string EngineName => "ViewerIdProbe";
			public void ProcessEvent(IEvent ev) { }
			public override bool SetEvent(IEvent ev)
			{
				Seen.Add(((ITagProperty)ev.Info).FromViewerId);
				return false;
			}
		}

		/// <summary>The tag's own change check (TagNumeric.ValueChanging) refuses a value outside its limits.</summary>
		[Fact]
		public void AValueOutsideTheTagsLimitsIsRefused()
		{
			try
			{
				StartRuntime("Level");
				var level = (ITagNumeric)TagManager.GetRuntimeTagFromTagName("Level");
				level.MinValue.Value = 0;
				level.MaxValue.Value = 100;
				level.Value.Value = 50;
				level.Value.Value = 150;
				Assert.Equal(50, level.Value.ValueInt);
				level.Value.Value = -1;
				Assert.Equal(50, level.Value.ValueInt);
			}
			finally
			{
				CloseRuntime();
			}
		}

		/// <summary>Engine whose tasks take longer than the 100 ms tick of its thread.</summary>
		private sealed class SlowEngine : AbstractEngine
		{
			private int _inside;
			public int MostInside;
			public override string EngineName => "Slow";
			public override void ProcessTasks()
			{
				MostInside = Math.Max(MostInside, Interlocked.Increment(ref _inside));
				Thread.Sleep(300);
				Interlocked.Decrement(ref _inside);
			}
		}

		/// <summary>A tick that comes while the engine still handles the last one is skipped, not run beside it.</summary>
		[Fact]
		public void AThreadedEngineRunsOnePassAtATime()
		{
			var engine = new SlowEngine();
			engine.Run(EngType.Threaded);
			Thread.Sleep(1000);
			engine.Stop();
			Assert.Equal(1, engine.MostInside);
		}

		/// <summary>
		/// A row imported into a numeric tag (its CSVParams line) that switches its Hi, deviation,
		/// freeze and watchdog alarms off, with new settings for them, loads: the alarms are off.
		/// </summary>
		[Fact]
		public void AnImportedRowSwitchesTheAlarmsOfATagOff()
		{
			try
			{
				StartRuntime("Level");
				var tag = (TagNumeric)TagManager.GetRuntimeTagFromTagName("Level");
				tag.IsLimitAlarmHiEnabled = true;
				tag.IsDeviationAlarmEnabled = true;
				tag.IsFreezeAlarmEnabled = true;
				tag.IsWatchDogAlarmEnabled = true;
				string[] header = tag.CSVHeader.Split('\u0013');
				string[] row = tag.CSVParams.Split('\u0013');
				var enables = new[] { StringTable.LimitAlarm_Header_Enable, StringTable.DeviationAlarm_Header_Enable, StringTable.FreezeWatchDogAlarm_Header_Enable };
				var settings = new[] { StringTable.LimitAlarm_Header_Limit, StringTable.DeviationAlarm_Header_Time, StringTable.DeviationAlarm_Header_Variance, StringTable.FreezeAlarm_Header_DeadBand, StringTable.FreezeWatchDogAlarm_Header_Time };
				for (int i = 0; i < header.Length; i++)
					row[i] = enables.Contains(header[i]) ? "False" : settings.Contains(header[i]) ? "5" : row[i];

				tag.CSVParams = string.Join("\u0013", row);
				Assert.False(tag.IsLimitAlarmHiEnabled || tag.IsDeviationAlarmEnabled || tag.IsFreezeAlarmEnabled || tag.IsWatchDogAlarmEnabled);
			}
			finally
			{
				CloseRuntime();
			}
		}

		private sealed class Owner
		{
			public int Changes;
			public void OnChanging(object sender, PropertyChangingEventArgs e) => Changes++;
		}

		/// <summary>
		/// A copy of a collection holds all its items, cloneable or not, and a second owner that
		/// registers its handler leaves the first owner's handler in place.
		/// </summary>
		[Fact]
		public void ACollectionCopiesEveryItemAndNotifiesEachOwner()
		{
			var items = new PHIObservableCollection<object> { 1, "two" };
			Assert.Equal(new object[] { 1, "two" }, (PHIObservableCollection<object>)items.Clone());

			Owner first = new Owner(), second = new Owner();
			items.RegisterOnPropertyChanging(first.OnChanging);
			items.RegisterOnPropertyChanging(second.OnChanging);
			items.Add(3);
			Assert.Equal(1, first.Changes);
			Assert.Equal(1, second.Changes);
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

		/// <summary>
		/// A script writes the text "1.5" to a Float tag on a station whose culture has a decimal
		/// comma: the dot is the decimal point there too, as is the comma.
		/// </summary>
		[Fact]
		public void AScriptTextWithADecimalPointKeepsItsValueUnderADecimalCommaCulture()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				NewProject();
				CreateTags();
				Assert.True(TagManager.CreateTag("Plant", "Setpoint", "Float"));
				LoadRuntime();
				ITagProperty setpoint = TagManager.GetRuntimeTagPropertyFromTagName("Setpoint");
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				setpoint.ValueScript = "1.5";
				Assert.Equal(1.5, setpoint.ValueReal);
				setpoint.ValueScript = "2,5";
				Assert.Equal(2.5, setpoint.ValueReal);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
				CloseRuntime();
			}
		}

		/// <summary>
		/// A dynamic tag made as a script's SVTags.CreateDynamicTag makes it: its first element is a
		/// tag of its own, not the sample the next elements are copied from, so what is set on it
		/// stays on it.
		/// </summary>
		[Fact]
		public void TheFirstElementOfANewDynamicTagStandsApartFromTheNextOnes()
		{
			try
			{
				StartRuntime("Level");
				Assert.True(TagManager.CreateDynamicTag("Plant", "Queue", "String"));
				var queue = (DynamicVector)TagManager.GetManager("Plant", false, false).Get("Queue");
				((ITag)queue[0]).Description.Value = "Inlet";
				var added = (ITag)TagManager.AddTagToDynamicVector(queue, false, false, false);
				Assert.Equal("", added.Description.ValueString);
				Assert.Equal("Inlet", ((ITag)queue[0]).Description.ValueString);
			}
			finally
			{
				CloseRuntime();
			}
		}
	}
}
