using ConfigSuite.ProjectSettings;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using OPCDAClientEditor;
using OPCDAClientEngine;
using OPCUAClientEditor;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public class OpcEngineTests
	{
		/// <summary>
		/// An enabled OPC DA client document names a server; no COM OPC DA server can be reached
		/// here, so the engine's start reports "no server" for the document.
		/// </summary>
		[Fact]
		public void OpcDaEngineReportsNoServer()
		{
			var engine = new OPCDAEngine();
			try
			{
				NewProject();

				var doc = new OPCDADocument
				{
					Editor = new OPCDAEditor(),
					Path = Path.Combine(Paths.OPCDAClientPath, "Plc1.opcdacl"),
					Server = "Test.OpcServer.1",
					Enable = "true"
				};
				doc.SaveForced();

				engine.Run(EngType.Passive);

				var error = Assert.Single(engine.ServerErrors);
				Assert.Contains("No OPC server", error.Value);
			}
			finally
			{
				engine.Stop();
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}

		/// <summary>
		/// The OPC UA client engine as the runtime starts it, with a document whose server does
		/// not answer (LibUA's stand-in reaches no server): the document's status tag reports the
		/// failed connection (-1) and its tag gets the quality "not connected" (8).
		/// </summary>
		[Fact]
		public void OpcUaEngineReportsAFailedConnection()
		{
			var engine = new OPCUAClientEngine.OPCUAClientEngine();
			try
			{
				StartRuntime("Level", "UaStatus");

				var doc = new OPCUADocument
				{
					Editor = new OPCUAEditor(),
					Path = Path.Combine(Paths.OPCUAClientPath, "Ua1.opcuacl"),
					Target = "127.0.0.1",
					Port = 1,
					Enable = "true",
					Status = "UaStatus"
				};
				doc.SaveForced();
				var level = (ITag)TagManager.GetRuntimeTagFromTagName("Level");
				level.Comm.ValueString = ServerType.OpcUA + "\tOPC UA Client/Ua1\tns=2;s=Level";
				var status = (ITag)TagManager.GetRuntimeTagFromTagName("UaStatus");

				engine.Run(EngType.Passive);
				engine.ProcessTasks();

				// The connection is made on the engine's own threads.
				for (int i = 0; i < 100 && (status.Value.ValueInt == 0 || level.Quality.ValueInt == 192); i++)
					Thread.Sleep(100);
				Assert.Equal(-1, status.Value.ValueInt);
				Assert.Equal(8, level.Quality.ValueInt);
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
			}
		}
	}
}
