using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using OPCDAClientEditor;
using OPCDAClientEngine;
using OPCHDAClientEditor;
using OPCHDAClientEngine;
using OPCUAClientEditor;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class OpcEngineTests
	{
		/// <summary>
		/// The OPC DA client engine as the runtime starts it, with a tag linked to an item of an
		/// enabled document and one linked to a disabled document: no OPC DA server can be reached
		/// here, so the linked tag of the enabled document gets the quality "not connected" (8)
		/// and the other tag keeps its own.
		/// </summary>
		[Fact]
		public void OpcDaEngineGivesItsTagsBadQualityWhenTheServerRefuses()
		{
			var engine = new OPCDAEngine();
			try
			{
				StartRuntime("Level", "Speed");
				foreach (var (name, enable) in new[] { ("Plc1", "true"), ("Plc2", "false") })
					new OPCDADocument
					{
						Editor = new OPCDAEditor(),
						Path = Path.Combine(Paths.OPCDAClientPath, name + ".opcdacl"),
						Server = "Test.OpcServer.1",
						Enable = enable
					}.SaveForced();
				var level = (ITag)TagManager.GetRuntimeTagFromTagName("Level");
				var speed = (ITag)TagManager.GetRuntimeTagFromTagName("Speed");
				level.Comm.ValueString = ServerType.OpcDA + "\tOPC DA Client/Plc1\tRandom.Int1";
				speed.Comm.ValueString = ServerType.OpcDA + "\tOPC DA Client/Plc2\tRandom.Int2";

				engine.Run(EngType.Threaded);

				Assert.Equal(8, level.Quality.ValueInt);
				Assert.Equal(192, speed.Quality.ValueInt);
				Assert.True(engine.IsRunning);
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// The OPC HDA client engine as the runtime starts it loads its document and reads on the
		/// document's trigger: no OPC HDA server can be reached here, so the read gives the linked
		/// tag the quality "not connected" (8). A tag's group may name the folder and the document
		/// with a '/' too.
		/// </summary>
		[Theory]
		[InlineData("\\")]
		[InlineData("/")]
		public void OpcHdaEngineReadsOnItsTrigger(string separator)
		{
			var engine = new OPCHDAEngine();
			try
			{
				string folder = StartRuntime("Trigger", "Level");
				var doc = new OPCHDADocument { Editor = new OPCHDAEditor(), Path = Path.Combine(Paths.OPCHDAClientPath, "Hda1.opchda") };
				doc.contract.OPCHDASerialization.Server = "Test.HdaServer.1";
				doc.contract.OPCHDASerialization.Trigger = "Trigger";
				doc.contract.OPCHDASerialization.Action = "Read";
				doc.HasFile = true;
				doc.Save();
				var level = (ITag)TagManager.GetRuntimeTagFromTagName("Level");
				var trigger = (ITag)TagManager.GetRuntimeTagFromTagName("Trigger");
				// Item, start and end, number of values, bounds, sync, type and the tag read into.
				level.Comm.ValueString = ServerType.OpcHDA + "\tOPC HDA Client" + separator + "Hda1\tRandom.Int1-0--0--1-False-Synchronous-Raw-" + level.AtomicName;

				engine.Run(EngType.Threaded);
				trigger.Value.Value = 1;

				Assert.True(WaitFor(() => level.Quality.ValueInt == 8));
				// The engine watches its documents' folder, not one named with a backslash.
				Assert.DoesNotContain(Directory.GetFileSystemEntries(folder, "*", SearchOption.AllDirectories), entry => entry.Contains('\\'));
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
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

		/// <summary>
		/// A restart asked for once the OPC UA client engine has started reloads it: the status
		/// tag the document names since then reports the failed connection too. The document
		/// writes as well as reads, and its name holds a space.
		/// </summary>
		[Fact]
		public void OpcUaEngineReloadsOnARestartAfterItsStart()
		{
			var engine = new OPCUAClientEngine.OPCUAClientEngine();
			try
			{
				StartRuntime("Level", "UaStatus", "UaStatus2");

				var doc = new OPCUADocument
				{
					Editor = new OPCUAEditor(),
					Path = Path.Combine(Paths.OPCUAClientPath, "Line 1.opcuacl"),
					Target = "127.0.0.1",
					Port = 1,
					Enable = "true",
					Status = "UaStatus",
					Action = Actions.ReadWrite
				};
				doc.SaveForced();
				var level = (ITag)TagManager.GetRuntimeTagFromTagName("Level");
				level.Comm.ValueString = ServerType.OpcUA + "\tOPC UA Client/Line 1\tns=2;s=Level";
				var status = (ITag)TagManager.GetRuntimeTagFromTagName("UaStatus");
				var status2 = (ITag)TagManager.GetRuntimeTagFromTagName("UaStatus2");

				engine.Run(EngType.Passive);
				engine.ProcessTasks();
				Assert.True(WaitFor(() => status.Value.ValueInt == -1));

				doc.Status = "UaStatus2";
				doc.SaveForced();
				// Restarts are asked for from a worker, so that a reload that never ends fails the test.
				var reload = Task.Run(() => WaitFor(() =>
				{
					AbstractEngine.OnRestartEngine(engine.EngineName);
					engine.ProcessTasks();
					return status2.Value.ValueInt == -1;
				}));
				Assert.True(reload.Wait(60000) && reload.Result);
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
			}
		}
	}
}
