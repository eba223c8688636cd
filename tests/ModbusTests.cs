using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Kernel.Helpers;
using Xunit;
using static Tests.NetDriversTests;
using static Tests.Poll;

namespace Tests
{
	/// <summary>
	/// The Modbus drivers (Modbus, Modbus-FC23, Modbus-Schneider), run by the driver engine as the
	/// runtime runs them, against a small Modbus TCP server on 127.0.0.1.
	/// </summary>
	public class ModbusTests
	{
		/// <summary>
		/// A new project whose Integer tags are linked by item settings to one driver document of the
		/// given type on the peer's port, the driver engine started (see NetDriversTests.Start).
		/// </summary>
		private static DriverEngine.DriverEngine Start(string type, int port, Dictionary<string, Dictionary<string, string>> items)
			=> NetDriversTests.Start(type, new() { ["Ip"] = "127.0.0.1", ["Port"] = port.ToString(), ["Timeout"] = "500" }, items.Keys.ToDictionary(k => k, _ => "Integer"), items);

		/// <summary>
		/// Modbus: holding register 1 is read into A; a value written to B goes to holding
		/// register 2, and a change made there by the device is read back into B.
		/// </summary>
		[Fact]
		public void ModbusWritesHoldingRegistersAndReadsThemBackIntoTags()
		{
			using var peer = new ModbusPeer();
			peer.Registers[0] = 1234;
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("Modbus", peer.Port, new()
				{
					["A"] = new() { ["Io"] = "HoldingRegister", ["Address"] = "1", ["Type"] = "Word", ["Length"] = "1" },
					["B"] = new() { ["Io"] = "HoldingRegister", ["Address"] = "2", ["Type"] = "Word", ["Length"] = "1" },
				});
				Assert.True(WaitFor(() => Int("A") == 1234 && Int("ReadStatus") == 0));

				Tag("B").Value = 7;
				Assert.True(WaitFor(() => peer.Registers[1] == 7 && Int("WriteStatus") == 0));
				peer.Registers[1] = 8;
				Assert.True(WaitFor(() => Int("B") == 8));
			}
			finally
			{
				Stop(engine);
			}
		}

		/// <summary>
		/// Modbus-FC23: each cycle is one read/write-multiple-registers request, writing W to
		/// holding register 20 and reading holding register 10 into R.
		/// </summary>
		[Fact]
		public void ModbusFC23WritesAndReadsInOneRequest()
		{
			using var peer = new ModbusPeer();
			peer.Registers[9] = 42;
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("Modbus-FC23", peer.Port, new()
				{
					["R"] = new() { ["IoParam"] = "HoldingRegister", ["Address"] = "10", ["Type"] = "Word", ["Length"] = "1", ["ReadWriteMode"] = "Read" },
					["W"] = new() { ["IoParam"] = "HoldingRegister", ["Address"] = "20", ["Type"] = "Word", ["Length"] = "1", ["ReadWriteMode"] = "Write" },
				});
				Assert.True(WaitFor(() => Int("R") == 42));

				Tag("W").Value = 5;
				Assert.True(WaitFor(() => peer.Registers[19] == 5));
				Assert.True(peer.FunctionCodes.Contains(23));
			}
			finally
			{
				Stop(engine);
			}
		}

		/// <summary>
		/// Modbus-Schneider: the %M variables of an exported .xsy file become driver items (as the
		/// editor's offline tag import calls GetPLCTagsOffline); %MW100 is holding register 100,
		/// read through the plain Modbus plug-in it wraps.
		/// </summary>
		[Fact]
		public void ModbusSchneiderImportsXsyVariablesAndReadsMemoryWords()
		{
			string xsy = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Variables.xsy");
			File.WriteAllText(xsy, """
				<?xml version="1.0" encoding="UTF-8"?>
				<VariablesExchangeFile>
				  <dataBlock>
				    <variables name="Speed" typeName="INT" topologicalAddress="%MW100"/>
				    <variables name="Table" typeName="ARRAY[0..9] OF INT" topologicalAddress="%MW200"/>
				    <variables name="Run" typeName="EBOOL" topologicalAddress="%M5"/>
				    <variables name="Input" typeName="EBOOL" topologicalAddress="%I0.1"/>
				  </dataBlock>
				</VariablesExchangeFile>
				""");
			string suffix = OperatingSystem.IsLinux() ? "Lnx" : "";
			Assembly plugin = Assembly.LoadFile(Path.Combine(Paths.InstallPath, $"TordaLinModbusSchneider{suffix}.dll"));
			object runtime = plugin.CreateInstance("DorvaRex.Runtime");
			var items = ((System.Collections.IEnumerable)runtime.GetType().GetMethod("GetPLCTagsOffline").Invoke(runtime, new object[] { xsy })).Cast<object>()
				.Select(i => string.Join(" ", new[] { "Address", "Type", "SVType", "Length" }.Select(p => i.GetType().GetProperty(p).GetValue(i))))
				.ToList();
			Assert.Equal(new[] { "%MW100 INT Integer 1", "%MW200 INT Integer 10", "%M5 EBOOL Boolean 1" }, items);

			using var peer = new ModbusPeer();
			peer.Registers[100] = 321;
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("Modbus-Schneider", peer.Port, new()
				{
					["Speed"] = new() { ["Address"] = "%MW100", ["Type"] = "INT", ["Length"] = "1" },
				});
				Assert.True(WaitFor(() => Int("Speed") == 321 && Int("ReadStatus") == 0));
			}
			finally
			{
				Stop(engine);
			}
		}

		/// <summary>
		/// A peer that accepts the connection and never answers: the read times out and the read
		/// status tag gets the driver's "Timeout at Read" code (23).
		/// </summary>
		[Fact]
		public void ModbusReportsAReadTimeoutOfAMutePeer()
		{
			using var peer = new ModbusPeer(mute: true);
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("Modbus", peer.Port, new()
				{
					["A"] = new() { ["Io"] = "HoldingRegister", ["Address"] = "1", ["Type"] = "Word", ["Length"] = "1" },
				});
				Assert.True(WaitFor(() => Int("ReadStatus") == 23));
			}
			finally
			{
				Stop(engine);
			}
		}

		/// <summary>
		/// A Modbus TCP server on 127.0.0.1 (ephemeral port) for the tests: 1000 holding/input
		/// registers and coils/inputs in memory, function codes 1-4, 15, 16 and 23. A mute peer
		/// accepts connections and requests and never answers.
		/// </summary>
		private sealed class ModbusPeer : IDisposable
		{
			private readonly TcpListener listener = new(IPAddress.Loopback, 0);
			private readonly bool mute;
			public readonly ushort[] Registers = new ushort[1000];
			public readonly bool[] Coils = new bool[1000];
			public readonly System.Collections.Concurrent.ConcurrentBag<int> FunctionCodes = new();

			public ModbusPeer(bool mute = false)
			{
				this.mute = mute;
				listener.Start();
				Task.Run(async () =>
				{
					try
					{
						while (true)
						{
							TcpClient client = await listener.AcceptTcpClientAsync();
							_ = Task.Run(() => Serve(client));
						}
					}
					catch (Exception)
					{
					}
				});
			}

			public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

			private void Serve(TcpClient client)
			{
				using (client)
				{
					try
					{
						NetworkStream stream = client.GetStream();
						while (true)
						{
							byte[] header = ReadExactly(stream, 7);
							byte[] pdu = ReadExactly(stream, ((header[4] << 8) | header[5]) - 1);
							FunctionCodes.Add(pdu[0]);
							if (mute)
								continue;
							byte[] answer;
							lock (Registers)
								answer = Answer(pdu);
							byte[] frame = new byte[7 + answer.Length];
							Array.Copy(header, frame, 7);
							frame[4] = (byte)((answer.Length + 1) >> 8);
							frame[5] = (byte)(answer.Length + 1);
							Array.Copy(answer, 0, frame, 7, answer.Length);
							stream.Write(frame, 0, frame.Length);
						}
					}
					catch (Exception)
					{
					}
				}
			}

			private byte[] Answer(byte[] pdu)
			{
				int function = pdu[0], start = Word(pdu, 1), count = Word(pdu, 3);
				var answer = new List<byte> { pdu[0] };
				switch (function)
				{
					case 1:
					case 2:
						answer.Add((byte)((count + 7) / 8));
						for (int i = 0; i < count; i += 8)
							answer.Add((byte)Enumerable.Range(0, Math.Min(8, count - i)).Sum(b => Coils[start + i + b] ? 1 << b : 0));
						return answer.ToArray();
					case 3:
					case 4:
						return ReadAnswer(answer, start, count);
					case 15:
						for (int i = 0; i < count; i++)
							Coils[start + i] = (pdu[6 + i / 8] & (1 << (i % 8))) != 0;
						return pdu.Take(5).ToArray();
					case 16:
						for (int i = 0; i < count; i++)
							Registers[start + i] = (ushort)Word(pdu, 6 + i * 2);
						return pdu.Take(5).ToArray();
					case 23:
						// The write is done before the read.
						for (int i = 0; i < Word(pdu, 7); i++)
							Registers[Word(pdu, 5) + i] = (ushort)Word(pdu, 10 + i * 2);
						return ReadAnswer(answer, start, count);
					default:
						return new byte[] { (byte)(function | 0x80), 1 };
				}
			}

			private byte[] ReadAnswer(List<byte> answer, int start, int count)
			{
				answer.Add((byte)(count * 2));
				for (int i = 0; i < count; i++)
				{
					answer.Add((byte)(Registers[start + i] >> 8));
					answer.Add((byte)Registers[start + i]);
				}
				return answer.ToArray();
			}

			private static int Word(byte[] buffer, int offset) => (buffer[offset] << 8) | buffer[offset + 1];

			private static byte[] ReadExactly(NetworkStream stream, int count)
			{
				byte[] buffer = new byte[count];
				stream.ReadExactly(buffer, 0, count);
				return buffer;
			}

			public void Dispose() => listener.Stop();
		}

		/// <summary>
		/// Modbus-Schneider: a write sends only the written item; the coil %M5, mapped by the
		/// reads before, is not written back with it (function 15).
		/// </summary>
		[Fact]
		public void ModbusSchneiderWritesOnlyTheWrittenItem()
		{
			using var peer = new ModbusPeer();
			peer.Registers[100] = 321;
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = Start("Modbus-Schneider", peer.Port, new()
				{
					["Speed"] = new() { ["Address"] = "%MW100", ["Type"] = "INT", ["Length"] = "1" },
					["Run"] = new() { ["Address"] = "%M5", ["Type"] = "EBOOL", ["Length"] = "1" },
				});
				Assert.True(WaitFor(() => Int("Speed") == 321 && Int("ReadStatus") == 0));

				Tag("Speed").Value = 7;
				Assert.True(WaitFor(() => peer.Registers[100] == 7));
				Assert.False(WaitFor(() => peer.FunctionCodes.Contains(15), 1000));
			}
			finally
			{
				Stop(engine);
			}
		}

		/// <summary>
		/// Modbus: a word inside the registers of a longer item ends the read request no earlier
		/// than the longer item, so all three registers of the string S are read.
		/// </summary>
		[Fact]
		public void ModbusReadsAllRegistersOfAnItemThatHoldsAShorterOne()
		{
			using var peer = new ModbusPeer();
			peer.Registers[0] = 0x4142;
			peer.Registers[1] = 0x4344;
			peer.Registers[2] = 0x4546;
			DriverEngine.DriverEngine engine = null;
			try
			{
				engine = NetDriversTests.Start("Modbus", new() { ["Ip"] = "127.0.0.1", ["Port"] = peer.Port.ToString(), ["Timeout"] = "500" },
					new() { ["S"] = "String", ["W"] = "Integer" }, new()
					{
						["S"] = new() { ["Io"] = "HoldingRegister", ["Address"] = "1", ["Type"] = "String", ["Length"] = "3" },
						["W"] = new() { ["Io"] = "HoldingRegister", ["Address"] = "2", ["Type"] = "Word", ["Length"] = "1" },
					});
				Assert.True(WaitFor(() => Int("W") == 0x4344 && Convert.ToString(Tag("S").Value) == "ABCDEF"));
			}
			finally
			{
				Stop(engine);
			}
		}

		/// <summary>
		/// Modbus-FC23: after a gap, the next write item follows the end of the one before, so C
		/// goes to holding register 23, right after B at 22, not one register further.
		/// </summary>
		[Fact]
		public void ModbusFC23WritesItemsAfterAGapToTheirOwnRegisters()
		{
			using var peer = new ModbusPeer();
			DriverEngine.DriverEngine engine = null;
			try
			{
				Dictionary<string, string> Item(string address, string mode) => new() { ["IoParam"] = "HoldingRegister", ["Address"] = address, ["Type"] = "Word", ["Length"] = "1", ["ReadWriteMode"] = mode };
				engine = Start("Modbus-FC23", peer.Port, new() { ["R"] = Item("10", "Read"), ["A"] = Item("20", "Write"), ["B"] = Item("22", "Write"), ["C"] = Item("23", "Write") });

				Tag("A").Value = 1;
				Tag("B").Value = 2;
				Tag("C").Value = 3;
				Assert.True(WaitFor(() => peer.Registers[19] == 1 && peer.Registers[21] == 2 && peer.Registers[22] == 3));
			}
			finally
			{
				Stop(engine);
			}
		}
	}
}
