using System.Net;
using System.Net.Sockets;
using DriverEditor.Util;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using Xunit;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	/// <summary>
	/// The network drivers (TxRx, MQTT, CODESYS network variables, SNMP), each run by the driver
	/// engine as the runtime runs it, against a peer on 127.0.0.1: a value written to a tag goes
	/// out through the plug-in and comes back into a tag; one error path each on a status tag.
	/// </summary>
	public class NetDriversTests
	{
		internal static ITagProperty Tag(string tag) => TagManager.GetRuntimeTagPropertyFromTagName(tag);

		internal static int Int(string tag) => Convert.ToInt32(Tag(tag).Value);

		private static string Text(string tag) => Convert.ToString(Tag(tag).Value);

		/// <summary>
		/// A new project with the given tags (name → type) and one driver document Ch1/Dev1 of
		/// the given type, its tags linked by item settings, ReadStatus/WriteStatus as its status
		/// tags; then the driver engine is started as the runtime starts it.
		/// A second document Ch2/Dev2 with other settings (badConfig) links the tag Bad and has
		/// BadStatus as its read status tag.
		/// </summary>
		internal static DriverEngine.DriverEngine Start(string type, Dictionary<string, string> config, Dictionary<string, string> tags, Dictionary<string, Dictionary<string, string>> items,
			Dictionary<string, string> badConfig = null, Dictionary<string, string> badItem = null)
		{
			Assert.True(File.Exists(Path.Combine(Paths.DriverConfigPath, type + ".json")));
			NewProject();
			TagManager.Reset();
			foreach (var tag in tags.Append(new("ReadStatus", "Integer")).Append(new("WriteStatus", "Integer")).Append(new("Bad", "Integer")).Append(new("BadStatus", "Integer")))
				Assert.True(TagManager.CreateTag("Plant", tag.Key, tag.Value));
			TagManager.Reset();
			TagManager.Init(false, true);

			Assert.True(DriverUtil.Create("Ch1", "Dev1", type, config));
			Assert.True(DriverUtil.AppendTags("Ch1/Dev1", type, items));
			DriverTests.SetStatusTags("Ch1/Dev1", type, "ReadStatus", "WriteStatus");
			if (badConfig != null)
			{
				Assert.True(DriverUtil.Create("Ch2", "Dev2", type, badConfig));
				Assert.True(DriverUtil.AppendTags("Ch2/Dev2", type, new() { ["Bad"] = badItem }));
				DriverTests.SetStatusTags("Ch2/Dev2", type, "BadStatus", null);
			}

			LoadRuntime();
			Tag("ReadStatus").Value = 99;
			Tag("WriteStatus").Value = 99;
			Tag("BadStatus").Value = 99;
			var engine = new DriverEngine.DriverEngine();
			engine.Run(EngType.Threaded);
			return engine;
		}

		internal static void Stop(DriverEngine.DriverEngine engine)
		{
			engine?.Stop();
			CloseRuntime();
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
		/// MQTT against the broker on 127.0.0.1:1883 (mosquitto, started by .ci/run), the plug-in
		/// and its client library loaded from the install folder (bin/, which the tests do not
		/// reference) as the runtime loads them: a value written to Out is published on its topic
		/// and comes back, through the driver's subscription, into In on the same topic. A wildcard
		/// topic is refused with status 22.
		/// </summary>
		[Fact]
		public void MqttPublishesAWrittenValueAndReceivesItBack()
		{
			string topic = "netdrivers/" + Guid.NewGuid().ToString("N");
			string oldInstallPath = Paths.InstallPath;
			DriverEngine.DriverEngine engine = null;
			try
			{
				Paths.InstallPath = Path.GetDirectoryName(FindUp("RunTimeLnx.dll")) + Path.DirectorySeparatorChar;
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
				Assert.Equal(Paths.AppendInstallPath("MQTTnet.dll"), AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "MQTTnet").Location);
			}
			finally
			{
				Stop(engine);
				Paths.InstallPath = oldInstallPath;
			}
		}

		/// <summary>
		/// CODESYS network variables over UDP: the test is the controller, sharing the port on
		/// 127.0.0.1 and sending its telegram (list 7) every 100 ms once it has one. A value written
		/// to Out goes out in a telegram; the controller takes it up and sends it back, and it is
		/// read into In. A document of an unsupported type ("TCP") fails to connect (-1).
		/// </summary>
		[Fact]
		public void CodesysNetVarsSendsAWrittenValueAndReadsTheControllersTelegram()
		{
			var controller = new UdpClient(AddressFamily.InterNetwork);
			controller.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			controller.Client.Bind(new IPEndPoint(IPAddress.Loopback, 0));
			var endPoint = (IPEndPoint)controller.Client.LocalEndPoint;
			byte[] telegram = null;
			var stop = new CancellationTokenSource();
			var receiving = Task.Run(() =>
			{
				var remote = new IPEndPoint(IPAddress.Any, 0);
				try
				{
					while (!stop.IsCancellationRequested)
					{
						byte[] received = controller.Receive(ref remote);
						// A telegram "\0-S3" of list 7 (header: identity, ID, Index = COB-ID).
						if (received.Length >= 20 && received[1] == 0x2D && BitConverter.ToUInt16(received, 8) == 7)
							telegram = received;
					}
				}
				catch (Exception)
				{
				}
			});
			var sending = Task.Run(async () =>
			{
				while (!stop.IsCancellationRequested)
				{
					if (telegram != null)
						controller.Send(telegram, telegram.Length, endPoint);
					await Task.Delay(100);
				}
			});
			DriverEngine.DriverEngine engine = null;
			try
			{
				var config = new Dictionary<string, string> { ["Type"] = "UDP", ["Ip"] = "127.0.0.1", ["Port"] = endPoint.Port.ToString(), ["CobID"] = "7", ["Timeout"] = "300" };
				engine = Start("CodesysNetVars", config,
					new() { ["Out"] = "Integer", ["In"] = "Integer" },
					new()
					{
						["Out"] = new() { ["Address"] = "0", ["Type"] = "INT" },
						["In"] = new() { ["Address"] = "0", ["Type"] = "INT" },
					},
					new(config) { ["Type"] = "TCP" }, new() { ["Address"] = "0", ["Type"] = "INT" });

				Tag("Out").Value = 1234;
				Assert.True(WaitFor(() => Int("WriteStatus") == 0));
				Assert.True(WaitFor(() => Int("In") == 1234));

				// Error path: "Could not connect" for a type other than UDP.
				Assert.True(WaitFor(() => Int("BadStatus") == -1));
			}
			finally
			{
				Stop(engine);
				stop.Cancel();
				controller.Close();
			}
		}

		/// <summary>
		/// SNMP against the agent on 127.0.0.1:1161 (Debian's snmpd, started by .ci/run with
		/// communities public/private): a text written to Out is set (v2c) on sysContact.0 and read
		/// back (get) into In. A v1 get of an OID the agent lacks gives noSuchName: status 3.
		/// </summary>
		[Fact]
		public void SnmpSetsAWrittenValueAndGetsItBack()
		{
			const string sysContact = "1.3.6.1.2.1.1.4.0";
			string contact = "netdrivers-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using var trapPort = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			int trapReceiver = ((IPEndPoint)trapPort.Client.LocalEndPoint).Port;
			trapPort.Close();
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("Snmp",
					new()
					{
						["Ip"] = "127.0.0.1", ["Port"] = "1161", ["ReadCommunity"] = "public", ["WriteCommunity"] = "private",
						["PortTrapReceiver"] = trapReceiver.ToString(), ["PortTrapSender"] = "162"
					},
					new() { ["Out"] = "String", ["In"] = "String", ["Missing"] = "String" },
					new()
					{
						["Out"] = new() { ["Version"] = "v2", ["Oid"] = sysContact, ["Type"] = "OCTETSTRING", ["Trap"] = "false", ["TrapType"] = "COLDSTART" },
						["In"] = new() { ["Version"] = "v2", ["Oid"] = sysContact, ["Type"] = "OCTETSTRING", ["Trap"] = "false", ["TrapType"] = "COLDSTART" },
						["Missing"] = new() { ["Version"] = "v1", ["Oid"] = "1.3.6.1.2.1.1.99.0", ["Type"] = "OCTETSTRING", ["Trap"] = "false", ["TrapType"] = "COLDSTART" },
					});

				// Error path: "Unexpected exception on read" for the agent's noSuchName.
				Assert.True(WaitFor(() => Int("ReadStatus") == 3));

				Tag("Out").Value = contact;
				Assert.True(WaitFor(() => Int("WriteStatus") == 0));
				Assert.True(WaitFor(() => Text("In") == contact));
			}
			finally
			{
				Stop(engine);
			}
		}

		/// <summary>TxRx: a fixed-width Rx line (Int16) takes the two bytes echoed back as its value.</summary>
		[Fact]
		public void TxRxReadsAFixedWidthValue()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var echo = Task.Run(() =>
			{
				try
				{
					using var client = listener.AcceptTcpClient();
					client.GetStream().CopyTo(client.GetStream());
				}
				catch (Exception)
				{
				}
			});
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("TxRx",
					new() { ["Type"] = "TCP/IP", ["Ip"] = "127.0.0.1", ["Port"] = ((IPEndPoint)listener.LocalEndpoint).Port.ToString(), ["Timeout"] = "300" },
					new() { ["Tx"] = "String", ["Rx"] = "Integer" },
					new()
					{
						["Tx"] = new() { ["Order"] = "1", ["Type"] = "String(ASCII)", ["Tx_Rx"] = "Tx(Send)", ["Length"] = "2" },
						["Rx"] = new() { ["Order"] = "2", ["Type"] = "Int16(16 bits)", ["Tx_Rx"] = "Rx(Receive)", ["Length"] = "2" },
					});

				Tag("Tx").Value = "AB";
				Assert.True(WaitFor(() => Int("Rx") == 0x4241));
			}
			finally
			{
				Stop(engine);
				listener.Stop();
			}
		}

		/// <summary>
		/// SNMP: a v2c coldStart trap sent to the trap receiver port is read into the trap item's
		/// tag, and again once the driver has been stopped and started on the same port.
		/// </summary>
		[Fact]
		public void SnmpReceivesATrapAfterARestart()
		{
			const string sysContact = "1.3.6.1.2.1.1.4.0";
			var trapPort = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			int trapReceiver = ((IPEndPoint)trapPort.Client.LocalEndPoint).Port;
			trapPort.Close();
			for (int run = 0; run < 2; run++)
			{
				DriverEngine.DriverEngine engine = null;
				try
				{
					engine = Start("Snmp",
						new()
						{
							["Ip"] = "127.0.0.1", ["Port"] = "1161", ["ReadCommunity"] = "public", ["WriteCommunity"] = "private",
							["PortTrapReceiver"] = trapReceiver.ToString(), ["PortTrapSender"] = "162"
						},
						new() { ["Trap"] = "String" },
						new() { ["Trap"] = new() { ["Version"] = "v2", ["Oid"] = sysContact, ["Type"] = "OCTETSTRING", ["Trap"] = "true", ["TrapType"] = "COLDSTART" } });

					var values = new SnmpSharpNet.VbCollection();
					values.Add(new SnmpSharpNet.Oid(sysContact), new SnmpSharpNet.OctetString("up" + run));
					Assert.True(WaitFor(() =>
					{
						new SnmpSharpNet.TrapAgent().SendV2Trap(new SnmpSharpNet.IpAddress("127.0.0.1"), trapReceiver, "public", 0, new SnmpSharpNet.Oid("1.3.6.1.6.3.1.1.5.1"), values);
						return Text("Trap") == "up" + run;
					}), "run " + run);
				}
				finally
				{
					Stop(engine);
				}
				// The stopped driver lets the port go, so the next start can listen on it.
				Assert.True(WaitFor(() => !System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(e => e.Port == trapReceiver)), "port held after run " + run);
			}
		}
	}
}
