using DriverEditor;
using DriverEditor.Util;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System.Reflection;
using Xunit;
using static Tests.NetDriversTests;
using static Tests.TestProject;
using static Tests.Poll;

namespace Tests
{
	public class DriverTests
	{
		/// <summary>
		/// A driver document with two tags on the example plug-in (TordaLinExample, manifest
		/// DriversConfiguration/Example.json in the install folder), run by the driver engine as the
		/// runtime starts it; a second driver whose plug-in is missing reports a connection error.
		/// </summary>
		[Fact]
		public void TheEngineReadsAndWritesTagsThroughThePluginAndReportsAMissingOne()
		{
			string missingManifest = Path.Combine(Paths.DriverConfigPath, "Missing.json");
			DriverEngine.DriverEngine engine = null;
			try
			{
				Assert.True(File.Exists(Path.Combine(Paths.DriverConfigPath, "Example.json")));
				File.WriteAllText(missingManifest, File.ReadAllText(Path.Combine(Paths.DriverConfigPath, "Example.json")).Replace("\"Example\"", "\"Missing\""));

				NewProject();
				CreateTags("A", "B", "C", "ReadStatus", "WriteStatus", "MissingStatus");
				TagManager.Reset();
				TagManager.Init(false, true);

				// Documents and tag links made as the gRPC DriverService makes them.
				var config = new Dictionary<string, string> { ["Ip"] = "127.0.0.1", ["Port"] = "502" };
				Assert.True(DriverUtil.Create("Ch1", "Dev1", "Example", config));
				Assert.True(DriverUtil.Create("Ch2", "Dev2", "Missing", config));
				Assert.True(DriverUtil.AppendTags("Ch1/Dev1", "Example", new Dictionary<string, Dictionary<string, string>>
				{
					["A"] = new() { ["Address"] = "1" },
					["B"] = new() { ["Address"] = "2" },
				}));
				Assert.True(DriverUtil.AppendTags("Ch2/Dev2", "Missing", new Dictionary<string, Dictionary<string, string>> { ["C"] = new() { ["Address"] = "1" } }));
				// A new document passes the quick validation, which compiles its logic.
				var errors = new List<MessageData>();
				Assert.True(DriverUtil.GetDriverDocument("Ch1/Dev1", "Example").Validate(ref errors, false));
				SetStatusTags("Ch1/Dev1", "Example", "ReadStatus", "WriteStatus");
				SetStatusTags("Ch2/Dev2", "Missing", "MissingStatus", null);

				LoadRuntime();
				foreach (string tag in new[] { "A", "B", "ReadStatus", "WriteStatus", "MissingStatus" })
					Tag(tag).Value = 99;

				engine = new DriverEngine.DriverEngine();
				engine.Run(EngType.Threaded);

				// Read: the example driver reads 0 for every item.
				Assert.True(WaitFor(() => Int("A") == 0 && Int("B") == 0));
				Assert.True(WaitFor(() => Int("ReadStatus") == 0));

				// Write: a new value goes through the plug-in's Write and is acknowledged.
				Tag("WriteStatus").Value = 99;
				Tag("B").Value = 7;
				Assert.True(WaitFor(() => Int("WriteStatus") == 0));

				// Missing plug-in: a connection error on its status tag.
				Assert.True(WaitFor(() => Int("MissingStatus") == -1));

				// The plug-in's Read on the items its own GetPLCTags gives.
				object plugin = Assembly.LoadFile(Path.Combine(Paths.InstallPath, OperatingSystem.IsLinux() ? "TordaLinExampleLnx.dll" : "TordaLinExample.dll")).CreateInstance("DorvaRex.Runtime");
				plugin.GetType().GetMethod("Connect").Invoke(plugin, new object[] { null });
				Assert.Equal(0, plugin.GetType().GetMethod("Read").Invoke(plugin, new[] { null, plugin.GetType().GetMethod("GetPLCTags").Invoke(plugin, null) }));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
				File.Delete(missingManifest);
			}
		}

		internal static void SetStatusTags(string docName, string type, string read, string write)
		{
			DriverDocument doc = DriverUtil.GetDriverDocument(docName, type);
			Assert.NotNull(doc);
			doc.StatusRead = read;
			doc.StatusWrite = write;
			doc.Save();
		}

		/// <summary>
		/// A write to one member of an array of structures: only the index at the end of the item's
		/// address is replaced by the tag's index, earlier indexes of the address stay.
		/// </summary>
		[Fact]
		public void AStructureMemberWriteReplacesOnlyTheLastIndexOfTheAddress()
		{
			var engine = new DriverEngine.DriverEngine();
			Assert.Equal("Line[2].Motors[3].Speed", engine.CombineWriteStructuresName("Line[2].Motors[0]", "Motors[3].Speed", 4));
			Assert.Equal("Motors[3].Speed", engine.CombineWriteStructuresName("Motors[0]", "Motors[3].Speed", 4));
		}

		/// <summary>
		/// A device driver document of the older form, loaded: its settings move into the document
		/// properties, the device type among them.
		/// </summary>
		[Fact]
		public void AnOlderDeviceDocumentKeepsItsTypeInTheDocumentProperties()
		{
			var doc = new DriverDocument { Type = DriverTypes.LOGICDRIVER, ABType = 1, ModelIndex = 2 };
			var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(DriverDocument));
			using var stream = new MemoryStream();
			serializer.WriteObject(stream, doc);
			stream.Position = 0;
			var loaded = (DriverDocument)serializer.ReadObject(stream);
			Assert.Equal("1", loaded.PropsDocument.Single(p => p.Name == "Type").Value);
			Assert.Equal("2", loaded.PropsDocument.Single(p => p.Name == "Model").Value);
		}
	}
}
