using Kernel.Helpers;
using Kernel.Tag;
using NSPlugin;
using Xunit;
using static Tests.TestProject;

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

	}
}
