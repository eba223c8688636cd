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
		/// The runtime's OPC UA server publishes a tag as a node; each PlayRow takes the tag's
		/// current runtime value into the node.
		/// </summary>
		[Fact]
		public void OpcUaServerNodeFollowsItsRuntimeTag()
		{
			try
			{
				StartRuntime("Level");

				var level = (ITag)TagManager.GetRuntimeTagFromTagName("Level");
				var server = new SVServerUa();
				server.AddNode("Level");
				Assert.Null(server.GetNodeValue("Level"));

				level.Value.Value = 42;
				server.PlayRow();
				Assert.Equal("42", server.GetNodeValue("Level"));

				level.Value.Value = 7;
				server.PlayRow();
				Assert.Equal("7", server.GetNodeValue("Level"));
				Assert.Null(server.GetNodeValue("Other"));
			}
			finally
			{
				CloseRuntime();
			}
		}

	}
}
