using System.Reflection;
using ConfigSuite.ProjectSettings;
using Kernel.AppClient;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Npgsql;
using ScriptEditor;
using SharedRunTimeLibrary;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	/// <summary>
	/// A runtime on a project of its own, started as RunTimeLnx starts it and, behind the licence
	/// check, as the rest of its start goes (the audit table, then MainServer_ApplicationStartup):
	/// tags PumpIn and PumpOut, a service Pump that counts PumpOut up while @PumpIn &gt; 0, and the
	/// audit on the PostgreSQL server of 127.0.0.1.
	/// </summary>
	public sealed class RuntimeFaultsFixture : IDisposable
	{
		public static readonly string Server = "Host=127.0.0.1;Port=" + (Environment.GetEnvironmentVariable("PGPORT") ?? "5432") + ";Username=postgres;Database=postgres";
		public readonly string AuditTable = "audit_t" + Guid.NewGuid().ToString("N").Substring(0, 8);
		private readonly string _oldInstallPath = Paths.InstallPath;
		private readonly RunTimeManager _runtime = new RunTimeManager();

		public RuntimeFaultsFixture()
		{
			Paths.InstallPath = Path.GetDirectoryName(Path.GetDirectoryName(FindUp(Path.Combine("certs", "ValroVoGrpcServer.pfx")))) + Path.DirectorySeparatorChar;
			NewProject();
			CreateTags("PumpIn", "PumpOut");
			ScriptTests.SaveService("Pump", SDocument.ExprType.Condition, "@PumpOut = @PumpOut + 1;", condition: "@PumpIn > 0", interval: 100);
			// The connection as the project's database dialog stores it: string, source, provider,
			// relative path, suffix, default suffix, relative path value.
			ProjectSettingsHandler.DataBaseConnections = new Dictionary<string, List<string>> { { "Audit", new List<string> { Server, "PostgresSQL", "PostgresSQL", "false", AuditTable.Substring(6), "false", "" } } };
			ProjectSettingsHandler.AuditDatabase = "Audit";
			ProjectSettingsHandler.AuditEnabled = true;
			ProjectSettingsHandler.WebPort = FreePort();
			ProjectSettingsHandler.saveProjectSettings(false);
			string project = Paths.Project;
			ProjectSettingsHandler.CloseProjectSettings(false);
			TagManager.Reset();

			_runtime.RunApplication(project, true, FreePort(), false, true, false, new[] { "ProjectPath='" + project + "'" });
			AuditHelper.TryAddAuditDatabase();
			typeof(RunTimeManager).GetMethod("MainServer_ApplicationStartup", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(_runtime, new object[] { false, true, false });
		}

		public void Dispose()
		{
			RuntimeTests.Exit(_runtime);
			GrpcCertificateHelper.CloseGrpcChannel();
			CloseRuntime();
			Paths.InstallPath = _oldInstallPath;
			using var connection = new NpgsqlConnection(Server);
			connection.Open();
			new NpgsqlCommand("DROP TABLE IF EXISTS " + AuditTable, connection).ExecuteNonQuery();
		}
	}

	public class RuntimeFaultsTests : IClassFixture<RuntimeFaultsFixture>
	{
		/// <summary>A message logged through the logger client is served back, once, to the clients that read the log.</summary>
		[Fact]
		public void TheLoggerServesTheMessagesLoggedToIt()
		{
			LoggerServiceClientHelper.outputMessage("Pump checked");

			var messages = new List<MessageData>();
			MessageData[] batch;
			while ((batch = LoggerServiceClientHelper.getMessages()) is { Length: > 0 })
				messages.AddRange(batch);
			Assert.Single(messages, message => message.m_sMessage == "Pump checked");
		}

		/// <summary>An entry the audit client logs is written to the project's audit table and read back.</summary>
		[Fact]
		public void TheAuditLogsAnEntryToItsTable()
		{
			Assert.True(ServiceClientHelper.AuditLog("admin", "Pump started", "start", ""));

			Assert.Contains("Pump started", AuditClient.Read(AuditHelper.AuditColumnMessage, "").SelectMany(row => row).Select(value => value?.ToString()));
		}

		/// <summary>The service runs on its interval only while its condition on a tag holds.</summary>
		[Fact]
		public void AServiceRunsOnlyWhileItsConditionHolds()
		{
			var tags = new TagsClientEngine();
			tags.RunServers();
			try
			{
				Thread.Sleep(500);
				Assert.Equal(new[] { "0" }, tags.GetTagValues("PumpOut", ""));

				tags.ChangeTagProperty(new Dictionary<string, object> { { "PumpIn", 1 } });
				Assert.True(WaitFor(() => int.Parse(tags.GetTagValues("PumpOut", "")[0]) > 1));
			}
			finally
			{
				tags.StopServers();
			}
		}
	}
}
