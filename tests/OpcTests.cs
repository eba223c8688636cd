using ConfigSuite.RuntimeConfiguration;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Tag;
using LibUA.COM;
using NSPlugin;
using System.Reflection;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class OpcTests
	{
		/// <summary>
		/// The runtime's OPC UA server, made as SVOpcUAServer makes it, publishes the project's
		/// tags as nodes; each PlayRow takes a tag's current runtime value into its node.
		/// </summary>
		[Fact]
		public void OpcUaServerNodesFollowTheRuntimeTags()
		{
			try
			{
				StartRuntime("Level", "Speed");

				var level = (ITag)TagManager.GetRuntimeTagFromTagName("Level");
				var speed = (ITag)TagManager.GetRuntimeTagFromTagName("Speed");
				var server = new SVServerUa();
				Assert.Null(server.GetNodeValue(level.AtomicName));

				level.Value.Value = 42;
				speed.Value.Value = 3;
				server.PlayRow();
				Assert.Equal("42", server.GetNodeValue(level.AtomicName));
				Assert.Equal("3", server.GetNodeValue(speed.AtomicName));

				level.Value.Value = 7;
				server.PlayRow();
				Assert.Equal("7", server.GetNodeValue(level.AtomicName));
				Assert.Null(server.GetNodeValue("Other"));
			}
			finally
			{
				CloseRuntime();
			}
		}

		/// <summary>
		/// An OPC DA client's write goes to the runtime in batches through the Viewer's tag manager;
		/// a value larger than a batch goes alone, and the items after it follow (here a quality).
		/// </summary>
		[Fact]
		public void OpcDaWriteSendsAnItemLargerThanABatchAndTheRest()
		{
			try
			{
				StartRuntime("Level", "Speed");
				GrpcServiceTests.WithServer(port =>
				{
					Program.IsRemote = true;
					try
					{
						Assert.True(ViewerTagManager.Init(TagEventType.Asynchronous));
						Assert.True(WaitFor(() => ViewerTagManager.IsConnected));
						// The items the OPC DA host publishes, by handle.
						var config = new ConfigData();
						config.Items.Add(config.NewItem("Srv.Level", 0, OPCAccess.READWRITEABLE, 0, OPCQuality.GOOD));
						config.Items.Add(config.NewItem("Srv.Speed", 1, OPCAccess.READWRITEABLE, 0, OPCQuality.GOOD));
						typeof(AppPlugin).GetField("Configuration", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, config);
						var values = new[] { new DeviceItemValue { Handle = 0, Value = new string('x', 1500000) }, new DeviceItemValue { Handle = 1, Value = 7, Quality = 64, QualitySpecified = true } };
						var write = Task.Run(() => new AppPlugin().WriteItems(values, out int[] errors));
						Assert.True(write.Wait(30000));
						Assert.True(WaitFor(() => Convert.ToInt32(TagManager.GetRuntimeTagPropertyFromTagName("Speed.Quality").Value) == 64));
					}
					finally
					{
						ViewerTagManager.StopRemote();
						Program.IsRemote = false;
					}
				});
			}
			finally
			{
				GrpcCertificateHelper.CloseGrpcChannel();
				CloseRuntime();
			}
		}
	}
}
