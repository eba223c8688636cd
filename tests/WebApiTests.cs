using System.Net;
using System.Net.Http.Json;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using Kernel.Tag;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	/// <summary>
	/// The web API as a web client uses it: a project with an Integer tag "Level" loaded the way
	/// the runtime loads it, the web API served on 127.0.0.1 at the project's web port.
	/// </summary>
	public class WebApiTests
	{
		/// <summary>
		/// Waits until the in-process server answers on its port (Program.Main starts it without
		/// waiting for the listener).
		/// </summary>
		static async Task WaitForServer(HttpClient client)
		{
			for (int i = 0; ; i++)
			{
				try
				{
					await client.PostAsJsonAsync("Tag/ReadTag", new { property = "" });
					return;
				}
				catch (HttpRequestException) when (i < 100)
				{
					await Task.Delay(200);
				}
			}
		}

		[Fact]
		public async Task PageWritesAndReadsATagCallsTheLibraryAndGetsNoValueForAnUnknownTag()
		{
			StartRuntime("Level");
			ProjectSettingsHandler.WebPort = FreePort();

			// As RunTimeManager does: the server started in-process, then the page checker.
			WebAppServerApi.Program.Main(new string[0]);
			WebAppServerApi.WebApiServer.InitWebApiServer();
			try
			{
				using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{ProjectSettingsHandler.WebPort}/") };
				await WaitForServer(client);

				// The page subscribes to the tag's value (property 0), writes it and reads it back.
				var subscribe = await client.PostAsJsonAsync("Tag/subscribeWithType", new { tags = "[\"Level\"]", properties = "[0]", pageGuid = "page1" });
				Assert.Equal(HttpStatusCode.OK, subscribe.StatusCode);
				Assert.Contains("LEVEL;0", await subscribe.Content.ReadAsStringAsync());

				var write = await client.PostAsJsonAsync("Tag/writeTag", new { property = "Level;0", value = "42", pageGuid = "page1" });
				Assert.Equal(HttpStatusCode.OK, write.StatusCode);
				Assert.Equal(42, TagManager.GetRuntimeTagPropertyFromTagName("Level").ValueInt);

				var read = await client.PostAsJsonAsync("Tag/ReadTag", new { property = "Level;0" });
				Assert.Equal("42", await read.Content.ReadAsStringAsync());

				// A system function library call.
				var abs = await client.PostAsJsonAsync("SVMath/Abs", new { Value = -2.5 });
				Assert.Equal("2.5", await abs.Content.ReadAsStringAsync());

				// An e-sign check of a password counts against the page's login tries, as a login: once
				// the project's login block is reached, even the right password is refused for a while.
				ProjectSettingsHandler.CurrentProjectSetting.AddNewUser(new ConfigSuite.Security.User("Ann", "ann", "Secret#1"));
				ProjectSettingsHandler.SecuritySettings.HasLoginBlocked = true;
				var esign = new { User = "ann", Password = "Secret#1", CanESign = true, PageGuid = "page1" };
				Assert.Equal("true", await (await client.PostAsJsonAsync("SVSecurity/ValidateEsign", esign)).Content.ReadAsStringAsync());
				for (int i = 0; i < ProjectSettingsHandler.SecuritySettings.LoginBlockedTries; i++)
					Assert.Equal("false", await (await client.PostAsJsonAsync("SVSecurity/ValidateEsign", esign with { Password = "wrong" })).Content.ReadAsStringAsync());
				Assert.Equal("false", await (await client.PostAsJsonAsync("SVSecurity/ValidateEsign", esign)).Content.ReadAsStringAsync());

				// A tag the project does not hold has no value: the answer is empty (204).
				var unknown = await client.PostAsJsonAsync("Tag/ReadTag", new { property = "NoSuchTag;0" });
				Assert.Equal(HttpStatusCode.NoContent, unknown.StatusCode);
			}
			finally
			{
				WebAppServerApi.WebApiServer.Unsubscribe("page1");
				WebAppServerApi.Program.StopServer();
				WebAppServerApi.WebApiServer.FinalizeWebApiServer();
				CloseRuntime();
			}
		}

		[Fact]
		public async Task PageAsksThePropertyInfoOfATagValueReference()
		{
			StartRuntime("Level");
			ProjectSettingsHandler.WebPort = FreePort();
			WebAppServerApi.Program.Main(new string[0]);
			try
			{
				using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{ProjectSettingsHandler.WebPort}/") };
				await WaitForServer(client);

				// "Level.Value" names the tag's value: the tag, property VALUE, index 0.
				var info = await client.GetStringAsync("Tag/getTagPropertyInfo/Level.Value");
				Assert.Equal("Level;VALUE;0", info);
			}
			finally
			{
				WebAppServerApi.Program.StopServer();
				CloseRuntime();
			}
		}

		[Fact]
		public async Task PageReadsAndWritesFilesInTheProjectFolderButNotOutsideIt()
		{
			string folder = StartRuntime("Level");
			File.WriteAllText(Path.Combine(folder, "inside.txt"), "data");
			string outside = Path.Combine(Directory.CreateTempSubdirectory().FullName, "outside.txt");
			File.WriteAllText(outside, "kept");
			ProjectSettingsHandler.WebPort = FreePort();
			WebAppServerApi.Program.Main(new string[0]);
			try
			{
				using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{ProjectSettingsHandler.WebPort}/") };
				await WaitForServer(client);

				// A file outside the project folder is neither read nor truncated nor overwritten...
				Assert.Equal("", await (await client.PostAsJsonAsync("File/ReadFile", new { path = outside })).Content.ReadAsStringAsync());
				Assert.Equal("[]", await (await client.PostAsJsonAsync("SVFile/ReadAllLines", new { FilePath = outside })).Content.ReadAsStringAsync());
				await client.PostAsJsonAsync("File/fileStreamCreate", new { path = outside });
				await client.PostAsJsonAsync("ValleTor/ExportTagsByTimestamp", new { filePath = outside, headers = new[] { "ts" }, tags = new string[0] });
				Assert.Equal("kept", File.ReadAllText(outside));

				// ...while a path relative to the project folder is read and written there.
				Assert.Equal("data", await (await client.PostAsJsonAsync("File/ReadFile", new { path = "inside.txt" })).Content.ReadAsStringAsync());
				Assert.Equal("[\"data\"]", await (await client.PostAsJsonAsync("SVFile/ReadAllLines", new { FilePath = "inside.txt" })).Content.ReadAsStringAsync());
				await client.PostAsJsonAsync("ValleTor/ExportTagsByTimestamp", new { filePath = "export.csv", headers = new[] { "ts" }, tags = new string[0] });
				Assert.Equal("ts", File.ReadAllText(Path.Combine(folder, "export.csv")).Trim());

				// The same for the alarm export, which asks the gRPC server for the history (here of no tag).
				GrpcServiceTests.WithServer(_ =>
				{
					string outsideCsv = Path.ChangeExtension(outside, ".csv");
					Assert.Equal("false", client.PostAsJsonAsync("SVAlarms/ExportAlarmsToCsv", new { FilePath = outsideCsv }).Result.Content.ReadAsStringAsync().Result);
					Assert.False(File.Exists(outsideCsv));
					Assert.Equal("true", client.PostAsJsonAsync("SVAlarms/ExportAlarmsToCsv", new { FilePath = "alarms.csv" }).Result.Content.ReadAsStringAsync().Result);
					Assert.True(File.Exists(Path.Combine(folder, "alarms.csv")));
				});
			}
			finally
			{
				WebAppServerApi.Program.StopServer();
				CloseRuntime();
			}
		}
	}
}
