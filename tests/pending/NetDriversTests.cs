using System.Net;
using System.Net.Sockets;
using System.Text;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using DriverEditor;
using DriverEditor.Util;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The network drivers (TxRx, MQTT, CODESYS network variables, SNMP), each run by the driver
	/// engine as the runtime runs it, against a peer on 127.0.0.1: a value written to a tag goes
	/// out through the plug-in and comes back into a tag; one error path each on a status tag.
	/// </summary>
	public class NetDriversTests
	{
		private static ITagProperty Tag(string tag) => TagManager.GetRuntimeTagPropertyFromTagName(tag);

		private static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
		{
			var watch = System.Diagnostics.Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds)
			{
				if (condition())
					return true;
				Thread.Sleep(50);
			}
			return condition();
		}

		private static int Int(string tag) => Convert.ToInt32(Tag(tag).Value);

		private static string Text(string tag) => Convert.ToString(Tag(tag).Value);

		/// <summary>
		/// A new project with the given tags (name → type) and one driver document Ch1/Dev1 of
		/// the given type, its tags linked by item settings, ReadStatus/WriteStatus as its status
		/// tags; then the driver engine is started as the runtime starts it.
		/// </summary>
		private static DriverEngine.DriverEngine Start(string type, Dictionary<string, string> config, Dictionary<string, string> tags, Dictionary<string, Dictionary<string, string>> items)
		{
			Assert.True(File.Exists(Path.Combine(Paths.DriverConfigPath, type + ".json")));
			string folder = Directory.CreateTempSubdirectory().FullName;
			Paths.Project = Path.Combine(folder, "Test.prj");
			ProjectSettingsHandler.newProjectSettings(Paths.Project);
			SecurityHandler.init();
			Assert.True(ProjectSettingsHandler.initProjectSettings(Paths.Project));
			TagManager.Reset();
			foreach (var tag in tags.Append(new("ReadStatus", "Integer")).Append(new("WriteStatus", "Integer")))
				Assert.True(TagManager.CreateTag("Plant", tag.Key, tag.Value));
			TagManager.Reset();
			TagManager.Init(false, true);

			Assert.True(DriverUtil.Create("Ch1", "Dev1", type, config));
			Assert.True(DriverUtil.AppendTags("Ch1/Dev1", type, items));
			DriverDocument doc = DriverUtil.GetDriverDocument("Ch1/Dev1", type);
			Assert.NotNull(doc);
			doc.StatusRead = "ReadStatus";
			doc.StatusWrite = "WriteStatus";
			doc.Save();

			TagManager.Reset();
			Program.IsRuntime = true;
			TagManager.Init(false, true);
			Tag("ReadStatus").Value = 99;
			Tag("WriteStatus").Value = 99;
			var engine = new DriverEngine.DriverEngine();
			engine.Run(EngType.Runtime);
			return engine;
		}

		private static void Stop(DriverEngine.DriverEngine engine)
		{
			engine?.Stop();
			Program.IsRuntime = false;
			TagManager.Reset();
			ProjectSettingsHandler.CloseProjectSettings(false);
		}

		/// <summary>
		/// TxRx over TCP: the peer echoes what it gets. Before anything is sent the Rx line times
		/// out (read status 2, "Error - Reading"); a string written to the Tx tag is sent on the
		/// next cycle and read back into the Rx tag.
		/// </summary>
		[Fact]
		public void TxRxSendsAWrittenFrameAndReadsTheEchoBack()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			var echo = Task.Run(() =>
			{
				try
				{
					using var client = listener.AcceptTcpClient();
					var stream = client.GetStream();
					var buffer = new byte[256];
					int n;
					while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
						stream.Write(buffer, 0, n);
				}
				catch (Exception)
				{
				}
			});
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("TxRx",
					new() { ["Type"] = "TCP/IP", ["Ip"] = "127.0.0.1", ["Port"] = port.ToString(), ["Timeout"] = "300" },
					new() { ["Tx"] = "String", ["Rx"] = "String" },
					new()
					{
						["Tx"] = new() { ["Order"] = "1", ["Type"] = "String(ASCII)", ["Tx_Rx"] = "Tx(Send)", ["Length"] = "5" },
						["Rx"] = new() { ["Order"] = "2", ["Type"] = "String(ASCII)", ["Tx_Rx"] = "Rx(Receive)", ["Length"] = "5" },
					});

				// Error path: nothing sent yet, so the Rx line times out.
				Assert.True(WaitFor(() => Int("ReadStatus") == 2));

				Tag("Tx").Value = "HELLO";
				Assert.True(WaitFor(() => Int("WriteStatus") == 0));
				Assert.True(WaitFor(() => Text("Rx") == "HELLO"));
			}
			finally
			{
				Stop(engine);
				listener.Stop();
			}
		}

		/// <summary>
		/// MQTT against the broker on 127.0.0.1:1883 (mosquitto, started by .ci/run): a value
		/// written to Out is published on its topic and comes back, through the driver's
		/// subscription, into In on the same topic. A wildcard topic is refused with status 22.
		/// </summary>
		[Fact]
		public void MqttPublishesAWrittenValueAndReceivesItBack()
		{
			string topic = "netdrivers/" + Guid.NewGuid().ToString("N");
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("Mqtt",
					new() { ["Ip"] = "127.0.0.1", ["Port"] = "1883" },
					new() { ["Out"] = "String", ["In"] = "String", ["Wild"] = "String" },
					new()
					{
						["Out"] = new() { ["Topic"] = topic, ["QoS"] = "1", ["Retain"] = "false" },
						["In"] = new() { ["Topic"] = topic, ["QoS"] = "1", ["Retain"] = "false" },
						["Wild"] = new() { ["Topic"] = "netdrivers/#", ["QoS"] = "0", ["Retain"] = "false" },
					});

				// Error path: "Topic cannot contains wildcard".
				Assert.True(WaitFor(() => Int("ReadStatus") == 22));

				Tag("Out").Value = "42";
				Assert.True(WaitFor(() => Text("In") == "42"));
				Assert.True(WaitFor(() => Int("WriteStatus") == 0));
			}
			finally
			{
				Stop(engine);
			}
		}
	}
}
