using ConfigSuite.ProjectSettings;
using DriverEditor.Util;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using Xunit;
using static Tests.NetDriversTests;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	/// <summary>
	/// The device driver plug-ins (TordaLin&lt;Type&gt;, each with its manifest in the install folder) run
	/// by the driver engine as the runtime starts it, on their stand-in devices (stubs/): tags A and
	/// B on one device address, first read as the device holds it (its memory, or its refusal of an
	/// address nothing was written to, on the read status tag), then A written and B read back; a
	/// device at an unreachable address reports its error on the read status tag.
	/// </summary>
	public class DeviceDriversTests
	{
		private const string Unreachable = "192.0.2.1"; // documentation range: never a device here

		// One project for all: DriverUtil keeps the folders of the first project it saw in the
		// process, so each driver gets its own channels and tags in that one project.
		private static readonly Lazy<string> project = new(() =>
		{
			string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Test.prj");
			ProjectSettingsHandler.newProjectSettings(file);
			Paths.Project = file;
			// <project>/Driver/<type>/<channel>/<device>.drv
			string used = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(DriverUtil.GetDriverFilePath("Probe/Dev", "Omron")), "..", "..", ".."));
			return Directory.GetFiles(used, "*.prj").FirstOrDefault() ?? file;
		});

		private static string[] names;

		/// <param name="refused">The driver's read status for an address the device holds nothing at; null for a device whose memory reads 0.</param>
		/// <param name="key">The prefix of the channels and tags; the type without hyphens by default.</param>
		private static void RunDriver(string type, Dictionary<string, string> config, Dictionary<string, string> badConfig, Dictionary<string, string> item, int? refused = null, string key = null)
		{
			DriverEngine.DriverEngine engine = null;
			key ??= type.Replace("-", "");
			names = new[] { "A", "B", "C", "ReadStatus", "WriteStatus", "BadStatus" }.Select(n => key + n).ToArray();
			string a = names[0], b = names[1], c = names[2], readStatus = names[3], writeStatus = names[4], badStatus = names[5];
			try
			{
				Assert.True(File.Exists(Path.Combine(Paths.DriverConfigPath, type + ".json")));
				Paths.Project = project.Value;
				SecurityHandler.init();
				Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));
				CreateTags(names);
				TagManager.Reset();
				TagManager.Init(false, true);

				string good = key + "1", bad = key + "2";
				Assert.True(DriverUtil.Create(good, "Dev1", type, config));
				Assert.True(DriverUtil.Create(bad, "Dev2", type, badConfig));
				Assert.True(DriverUtil.AppendTags(good + "/Dev1", type, new Dictionary<string, Dictionary<string, string>> { [a] = item, [b] = item }));
				Assert.True(DriverUtil.AppendTags(bad + "/Dev2", type, new Dictionary<string, Dictionary<string, string>> { [c] = item }));
				DriverTests.SetStatusTags(good + "/Dev1", type, readStatus, writeStatus);
				DriverTests.SetStatusTags(bad + "/Dev2", type, badStatus, null);

				LoadRuntime();
				foreach (string tag in names)
					Tag(tag).Value = 99;

				engine = new DriverEngine.DriverEngine();
				engine.Run(EngType.Threaded);

				// Read before anything is written: the device's fresh memory, or its refusal.
				Assert.True(WaitFor(() => refused == null ? Int(a) == 0 && Int(b) == 0 && Int(readStatus) == 0 : Int(readStatus) == refused), "read " + State());

				// Write A; B, on the same device address, reads the value back.
				Tag(a).Value = 7;
				Assert.True(WaitFor(() => Int(writeStatus) == 0 && Int(b) == 7 && Int(readStatus) == 0), "write/read back " + State());

				// The unreachable device: an error code on its status tag.
				Assert.True(WaitFor(() => Int(badStatus) != 0 && Int(badStatus) != 99), "error path " + State());
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		private static string State() => string.Join(", ", names.Select(t => t + "=" + Tag(t).Value));

		private static Dictionary<string, string> Config(string ipKey, string ip, params string[] pairs)
		{
			var config = new Dictionary<string, string> { [ipKey] = ip, ["Timeout"] = "200" };
			for (int i = 0; i + 1 < pairs.Length; i += 2)
				config[pairs[i]] = pairs[i + 1];
			return config;
		}

		[Fact]
		public void Omron()
		{
			RunDriver("Omron", Config("Ip", "127.0.0.1", "Model", "NJ"), Config("Ip", Unreachable, "Model", "NJ"),
				new() { ["Name"] = "Counter", ["TagType"] = "DINT", ["Quantity"] = "1" }, refused: 34);
			// A DWORD is written and read back as 4 bytes.
			RunDriver("Omron", Config("Ip", "127.0.0.1", "Model", "NJ"), Config("Ip", Unreachable, "Model", "NJ"),
				new() { ["Name"] = "Mask", ["TagType"] = "DWORD", ["Quantity"] = "1" }, refused: 34, key: "OmronDword");
		}

		[Fact]
		public void AllenBradley()
		{
			RunDriver("Allen-Bradley", Config("Ip", "127.0.0.1", "Model", "ControlLogix", "AutoRead", "False"), Config("Ip", Unreachable, "Model", "ControlLogix", "AutoRead", "False"),
				new() { ["Address"] = "Counter", ["TagType"] = "DINT", ["Quantity"] = "1" }, refused: 3);
		}

		[Fact]
		public void SiemensS7Plus()
		{
			RunDriver("Siemens-TIA-TLS", Config("IpAddress", "127.0.0.1"), Config("IpAddress", Unreachable),
				new() { ["Address"] = "Blocks.Data.DInt" });
		}

		/// <summary>The symbolic S7 driver over AGLink, its symbols loaded from the PLC's project (the stand-in reads it as a symbol file).</summary>
		[Fact]
		public void SiemensS7Symbolic()
		{
			string symbols = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Plc.agl");
			File.WriteAllText(symbols, "AGLink symbols\nBlocks.Data.Speed S7_DInt\n");
			string[] project = { "Timeout", "1", "GetSymbols", "TIA Project", "TiaProjectPath", symbols, "ForceDonwloadPoints", "True" };
			RunDriver("Siemens-TIA", Config("Ip", "127.0.0.1", project), Config("Ip", Unreachable, project),
				new() { ["Address"] = "Blocks.Data.Speed" }, refused: Accon.AGLink.AGL4.ErrNoValue);
		}

		/// <summary>The manifest's device instance (0): the driver connects once the device's SYSTEM_STATUS answers.</summary>
		[Fact]
		public void Bacnet()
		{
			RunDriver("Bacnet", Config("Ip", "127.0.0.1", "Port", "47808", "DeviceInstance", "0"), Config("Ip", Unreachable, "Port", "47808", "DeviceInstance", "0"),
				new() { ["Object"] = "Analog_Value", ["Instance"] = "1", ["Property"] = "Present_Value" }, refused: 3);
		}

		[Fact]
		public void Melsec()
		{
			RunDriver("Mitsubishi", Config("Ip", "127.0.0.1", "Port", "5007"), Config("Ip", Unreachable, "Port", "5007"),
				new() { ["Io"] = "D", ["Address"] = "100", ["Type"] = "Signed Word", ["Length"] = "1" });
		}

		/// <summary>The S5 over AS511: the PLC stand-in (stubs/S5Plc) answers on a local port; nothing listens on the other.</summary>
		[Fact]
		public void SiemensS5()
		{
			using var plc = new S5Plc.AS511Plc();
			RunDriver("Siemens-S5", Config("Ip", "127.0.0.1", "Type", "TCP/IP", "Port", plc.Port.ToString(), "Timeout", "1000"),
				Config("Ip", "127.0.0.1", "Type", "TCP/IP", "Port", FreePort().ToString(), "Timeout", "1000"),
				new() { ["Register"] = "DB(Data Block)", ["Number"] = "1", ["Address"] = "0", ["Type"] = "Signed Word", ["Length"] = "1" });
		}

		/// <summary>A write to an Omron controller that does not answer: the tag is not created, status 35 on the write status tag.</summary>
		[Fact]
		public void OmronWriteToAnUnreachableDevice()
		{
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("Omron", Config("Ip", Unreachable, "Model", "NJ"), new() { ["Counter"] = "Integer" },
					new() { ["Counter"] = new() { ["Name"] = "Counter", ["TagType"] = "DINT", ["Quantity"] = "1" } });
				Tag("Counter").Value = 7;
				Assert.True(WaitFor(() => Int("WriteStatus") == 35), "write status " + Tag("WriteStatus").Value);
			}
			finally
			{
				NetDriversTests.Stop(engine);
			}
		}
	}
}
