using ConfigSuite.ProjectSettings;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Security;
using OPCDAClientEditor;
using OPCDAClientEngine;
using Xunit;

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
				string folder = Directory.CreateTempSubdirectory().FullName;
				Paths.Project = Path.Combine(folder, "Test.prj");
				ProjectSettingsHandler.newProjectSettings(Paths.Project);
				SecurityHandler.init();
				Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));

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
	}
}
