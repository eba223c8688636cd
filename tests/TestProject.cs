using System.Net;
using System.Net.Sockets;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using Xunit;

namespace Tests
{
	internal static class TestProject
	{
		/// <summary>
		/// New project in a temporary folder (settings with its default user), opened; gives the folder.
		/// </summary>
		public static string NewProject()
		{
			string folder = Directory.CreateTempSubdirectory().FullName;
			Paths.Project = Path.Combine(folder, "Test.prj");
			ProjectSettingsHandler.newProjectSettings(Paths.Project);
			SecurityHandler.init();
			Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));
			return folder;
		}

		/// <summary>Integer tags of the group Plant, made and saved as the editor makes them.</summary>
		public static void CreateTags(params string[] names)
		{
			TagManager.Reset();
			foreach (string name in names)
				Assert.True(TagManager.CreateTag("Plant", name, "Integer"));
		}

		/// <summary>The saved tags loaded the way the runtime loads them (TagManager.Init reading the files).</summary>
		public static void LoadRuntime()
		{
			TagManager.Reset();
			Program.IsRuntime = true;
			TagManager.Init(false, true);
		}

		/// <summary>New project holding the Integer tags, loaded as the runtime loads it; gives the folder.</summary>
		public static string StartRuntime(params string[] tags)
		{
			string folder = NewProject();
			CreateTags(tags);
			LoadRuntime();
			return folder;
		}

		public static void CloseRuntime()
		{
			Program.IsRuntime = false;
			TagManager.Reset();
			ProjectSettingsHandler.CloseProjectSettings(false);
		}

		/// <summary>
		/// The first folder up from the tests that holds the file (in itself or in its bin/).
		/// </summary>
		public static string FindUp(params string[] relativePaths)
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				foreach (string folder in new[] { dir.FullName, Path.Combine(dir.FullName, "bin") })
					foreach (string relative in relativePaths)
						if (File.Exists(Path.Combine(folder, relative)))
							return Path.Combine(folder, relative);
			throw new FileNotFoundException(string.Join(", ", relativePaths));
		}

		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}
}
