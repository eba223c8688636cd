using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using NSPlugin;
using Xunit;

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
				string folder = Directory.CreateTempSubdirectory().FullName;
				Paths.Project = Path.Combine(folder, "Test.prj");
				ProjectSettingsHandler.newProjectSettings(Paths.Project);
				SecurityHandler.init();
				Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));
				TagManager.Reset();
				Assert.True(TagManager.CreateTag("Plant", "Level", "Integer"));
				TagManager.Reset();
				Program.IsRuntime = true;
				TagManager.Init(false, true);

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
				Program.IsRuntime = false;
				TagManager.Reset();
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}

	}
}
