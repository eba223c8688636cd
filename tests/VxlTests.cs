using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using VXLEditor;
using VXLEngine;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class VxlTests
	{
		/// <summary>
		/// A project with two tags linked to the VXL document "Peer" (items Speed and Level of the
		/// VXL server at 127.0.0.1:port).
		/// </summary>
		private static VXLDocument CreateProject(ushort port)
		{
			StartRuntime("Speed", "Level");
			foreach (string name in new[] { "Speed", "Level" })
				((ITag)TagManager.GetRuntimeTagFromTagName(name)).Comm.ValueString = "VXL\tVXL/Peer\t" + name;

			var doc = new VXLDocument(true) { Editor = new VXL_Editor(), Path = Path.Combine(Paths.VXLPath, "Peer.VXL") };
			doc.ServerIP = "127.0.0.1";
			doc.ServerPort = port;
			doc.Save();
			return doc;
		}

		/// <summary>
		/// The VXL engine, as the runtime starts it, reads the peer's item into its tag and writes a
		/// changed tag to the peer's item.
		/// </summary>
		[Fact]
		public void VxlEngineExchangesTagValuesWithItsPeer()
		{
			var engine = new VXLEngine.VXLEngine();
			using var peer = new PhiTCPIPServer();
			try
			{
				peer.SetValue("Speed", 12);
				CreateProject(peer.Port);
				ITag speed = (ITag)TagManager.GetRuntimeTagFromTagName("Speed");
				ITag level = (ITag)TagManager.GetRuntimeTagFromTagName("Level");

				engine.Run(EngType.Threaded);
				Assert.True(WaitFor(() => speed.Value.ValueInt == 12));

				level.Value.Value = 34;
				Assert.True(WaitFor(() => peer.GetValue("Level") == "34"));
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// A peer that is not reachable: the server does not connect, the engine runs on and the
		/// tags keep their values.
		/// </summary>
		[Fact]
		public void VxlEngineRunsOnWhenItsPeerIsNotReachable()
		{
			var engine = new VXLEngine.VXLEngine();
			ushort port;
			using (var closed = new PhiTCPIPServer())
				port = closed.Port;
			try
			{
				VXLDocument doc = CreateProject(port);
				ITag speed = (ITag)TagManager.GetRuntimeTagFromTagName("Speed");
				speed.Value.Value = 5;

				Assert.False(new VXLServer(doc).Connect());
				engine.Run(EngType.Threaded);
				Thread.Sleep(500);
				Assert.True(engine.IsRunning);
				Assert.Equal(5, speed.Value.ValueInt);
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// A scalar item the client asks to write with a vector length of one, as the client gives
		/// it, is handed its tag's value.
		/// </summary>
		[Fact]
		public void VxlServerHandsAScalarItemItsValueToWrite()
		{
			using var peer = new PhiTCPIPServer();
			VXLServer server = null;
			try
			{
				VXLDocument doc = CreateProject(peer.Port);
				ITag speed = (ITag)TagManager.GetRuntimeTagFromTagName("Speed");
				speed.Value.Value = 7;
				server = new VXLServer(doc);
				Assert.True(server.Connect() && server.AddGroup(doc));
				var item = new VXLItem(speed, "Speed");
				Assert.True(server.AddItemGroup(server.GetGroup(Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory)), item));
				item.setValueToWrite();

				CBodyTCPIP body = item.Item;
				body.m_nTamVetorValorDado = 1;
				int written = 0;
				Assert.Equal(0, server.PhiGetData(ref body, (ref CBodyTCPIP b, ref CValorDado v) => written = v.m_nValor));
				Assert.Equal(7, written);
			}
			finally
			{
				server?.Disconnect();
				CloseRuntime();
			}
		}
	}
}
