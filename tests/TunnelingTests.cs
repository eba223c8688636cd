using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using TunnelingEditor;
using TunnelingEditor.Utils;
using TunnelingEngine;
using Xunit;
using static Tests.Poll;

namespace Tests
{
	public class TunnelingTests
	{
		/// <summary>
		/// A tunneling document (made as TunUtil makes it) links @Source to @Target: the engine the
		/// runtime starts copies the source's value to the target at start and on each change.
		/// </summary>
		[Fact]
		public void TunEngineCopiesTheSourceTagToItsTargetTag()
		{
			var engine = new TunEngine();
			try
			{
				string folder = Directory.CreateTempSubdirectory().FullName;
				Paths.Project = Path.Combine(folder, "Test.prj");
				ProjectSettingsHandler.newProjectSettings(Paths.Project);
				SecurityHandler.init();
				Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));
				TagManager.Reset();
				foreach (string name in new[] { "Source", "Target" })
					Assert.True(TagManager.CreateTag("Plant", name, "Integer"));
				TagManager.Reset();
				Program.IsRuntime = true;
				TagManager.Init(false, true);

				var item = new TunItem { TagLeft = "@Source", TagRight = "@Target", Direction = TunDirection.FromTo };
				Assert.True(TunUtil.CreateTunneling("Link", "TRUE", new[] { item }));

				ITagProperty source = TagManager.GetRuntimeTagPropertyFromTagName("Source");
				ITagProperty target = TagManager.GetRuntimeTagPropertyFromTagName("Target");
				source.Value = 7;

				engine.Run(EngType.Threaded);
				Assert.True(WaitFor(() => Convert.ToInt32(target.Value) == 7));

				source.Value = 42;
				Assert.True(WaitFor(() => Convert.ToInt32(target.Value) == 42));
			}
			finally
			{
				engine.Stop();
				Program.IsRuntime = false;
				TagManager.Reset();
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}
	}
}
