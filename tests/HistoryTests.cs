using HistoryEditor;
using HistoryEditor.Utils;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using ZentaDex.Libs;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public class HistoryTests
	{
		/// <summary>
		/// A history group made as a script makes it (ValleTor.Create, saving on tag change) logs
		/// each new value of its tag once the runtime's history engine runs; after the runtime's
		/// flush to the history files, the script query (ValleTor.getTagHistory) gives the values
		/// of the range in order with rising timestamps. A group that does not exist answers its
		/// query with nothing.
		/// </summary>
		[Fact]
		public void EngineLogsTagChangesAndReadsThemBackForATimeRange()
		{
			HistoryEngine.HistoryEngine engine = null;
			try
			{
				NewProject();
				CreateTags("Level");
				Assert.True(HistoryUtil.Create("Plant", "", new List<string> { "Level" }));
				Assert.True(HistoryUtil.AddSaveMode("Plant", (int)HistorySaveMode.OnTagChange, ""));
				Assert.True(HistoryUtil.RemoveSaveMode("Plant", (int)HistorySaveMode.TimeFrequency));

				LoadRuntime();
				engine = new HistoryEngine.HistoryEngine();
				engine.Run(EngType.Threaded);

				DateTime start = DateTime.Now;
				ITagProperty level = TagManager.GetRuntimeTagPropertyFromTagName("Level");
				foreach (int value in new[] { 5, 7, 9 })
				{
					Thread.Sleep(300);
					level.Value = value;
				}

				// The engine's thread logs the changes; the runtime's flush (WriteFiles) saves them in
				// the background.
				Kernel.History.HistoryItem[] history = null;
				var watch = System.Diagnostics.Stopwatch.StartNew();
				while (watch.ElapsedMilliseconds < 5000 && history?.Length != 3)
				{
					Thread.Sleep(200);
					engine.Manager.WriteFiles(null);
					history = ValleTor.getTagHistory("Level", start, DateTime.Now.AddSeconds(1), 0);
				}
				Assert.Equal(new[] { "5", "7", "9" }, history.Select(h => h.Value));
				Assert.True(history.Zip(history.Skip(1)).All(p => p.First.Timestamp < p.Second.Timestamp));
				Assert.True(history[0].Timestamp >= start);

				Assert.Equal(new List<string> { "Level" }, ValleTor.GetHistoryTagsList("Plant"));
				Assert.Empty(ValleTor.GetHistoryTagsList("NoSuchGroup"));
				Assert.Empty(ValleTor.GetHistoryHeader("NoSuchGroup"));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// After the history files' flush timer is restarted (which stops the old one), values
		/// received from the redundant partner (WriteDiscrepantItems, then the runtime's WriteFiles)
		/// still leave the buffer and are written to the history file.
		/// </summary>
		[Fact]
		public void ReceivedValuesAreStillFlushedAfterTheFlushTimerIsRestarted()
		{
			HistoryEngine.HistoryEngine engine = null;
			try
			{
				NewProject();
				CreateTags("Level");
				Assert.True(HistoryUtil.Create("Plant", "", new List<string> { "Level" }));
				Assert.True(HistoryUtil.AddSaveMode("Plant", (int)HistorySaveMode.OnTagChange, ""));
				Assert.True(HistoryUtil.RemoveSaveMode("Plant", (int)HistorySaveMode.TimeFrequency));

				LoadRuntime();
				engine = new HistoryEngine.HistoryEngine();
				engine.Run(EngType.Threaded);
				engine.Manager.StartWriteFilesTimer();

				DateTime start = DateTime.Now;
				engine.Manager.WriteDiscrepantItems(new Dictionary<string, Kernel.History.HistoryItem[]>
					{ ["Level"] = new[] { new Kernel.History.HistoryItem { TagName = "Level", Value = "5", Quality = 192, Timestamp = start.AddMilliseconds(100) } } });

				// The received value reaches the buffer in the background; the runtime's flushes then
				// empty it, and the file's save ends before it is read.
				var watch = System.Diagnostics.Stopwatch.StartNew();
				while (watch.ElapsedMilliseconds < 5000 && engine.Manager.GetUnsavedHistories("Level").Count == 0)
					Thread.Sleep(50);
				while (watch.ElapsedMilliseconds < 5000 && engine.Manager.GetUnsavedHistories("Level").Count > 0)
				{
					engine.Manager.WriteFiles(null);
					Thread.Sleep(200);
				}
				Assert.Empty(engine.Manager.GetUnsavedHistories("Level"));
				Thread.Sleep(500);
				Assert.Equal(new[] { "5" }, ValleTor.getTagHistory("Level", start, DateTime.Now.AddSeconds(1), 0).Select(h => h.Value));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// A text tag's history gives back the text as written: its commas and dots are not taken
		/// for decimal separators.
		/// </summary>
		[Fact]
		public void EngineLogsTheTextOfAStringTagAsWritten()
		{
			HistoryEngine.HistoryEngine engine = null;
			try
			{
				NewProject();
				CreateTags();
				Assert.True(TagManager.CreateTag("Plant", "Note", "String"));
				Assert.True(HistoryUtil.Create("Plant", "", new List<string> { "Note" }));
				Assert.True(HistoryUtil.AddSaveMode("Plant", (int)HistorySaveMode.OnTagChange, ""));
				Assert.True(HistoryUtil.RemoveSaveMode("Plant", (int)HistorySaveMode.TimeFrequency));

				LoadRuntime();
				engine = new HistoryEngine.HistoryEngine();
				engine.Run(EngType.Threaded);

				DateTime start = DateTime.Now;
				Thread.Sleep(300);
				TagManager.GetRuntimeTagPropertyFromTagName("Note").Value = "Valve open, flow 2.5";

				Kernel.History.HistoryItem[] history = null;
				var watch = System.Diagnostics.Stopwatch.StartNew();
				while (watch.ElapsedMilliseconds < 5000 && history?.Length != 1)
				{
					Thread.Sleep(200);
					engine.Manager.WriteFiles(null);
					history = ValleTor.getTagHistory("Note", start, DateTime.Now.AddSeconds(1), 0);
				}
				Assert.Equal(new[] { "Valve open, flow 2.5" }, history.Select(h => h.Value));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// Renaming a tag rewrites that tag in a history document's enable expression and keeps the
		/// rest of the expression.
		/// </summary>
		[Fact]
		public void RenamingATagKeepsTheRestOfTheEnableExpression()
		{
			var document = new HistoryDocument { Enable = "@Level > 5 && @Pump == 1" };
			document.GetTagReferences("Level", false, true, true, "Depth");
			Assert.Equal("@Depth > 5 && @Pump == 1", document.Enable);
		}

		/// <summary>
		/// The migration of an old history document (its items saving by time frequency as old
		/// files stored it, in SaveMode alone) gives one document per frequency: items of one
		/// frequency share a document, and each document keeps its frequency.
		/// </summary>
		[Fact]
		public void MigrationSplitsOldTimeFrequencyItemsByTheirFrequency()
		{
			try
			{
				NewProject();
				var editor = new HistEditor();
				var old = new HistoryDocument { Editor = editor, Path = Path.Combine(Paths.HistoryPath, "Plant.hist") };
				foreach (var (tag, frequency) in new[] { ("A", "30"), ("B", "45"), ("C", "30") })
					old.Items.Add(new HistoryItem { TagName = tag, SaveMode = HistorySaveMode.TimeFrequency, IsTimeFrequency = false, TimeFrequency = frequency });
				old.CreateAndSave();

				editor.UpdateOldDocuments();

				var split = editor.LoadAllDocuments().Cast<HistoryDocument>()
					.ToDictionary(d => d.DefaultItem.TimeFrequency, d => string.Join(",", d.Items.Select(i => i.TagName + "/" + i.TimeFrequency)));
				Assert.Equal(2, split.Count);
				Assert.Equal("A/30,C/30", split["30"]);
				Assert.Equal("B/45", split["45"]);
			}
			finally
			{
				ConfigSuite.ProjectSettings.ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}

		/// <summary>
		/// The history data (getHistoryData) of a range that ends on the next calendar day, less
		/// than a whole day after its start, holds the values logged on the end day.
		/// </summary>
		[Fact]
		public void HistoryDataOfARangeShorterThanADayHoldsTheValuesOfItsEndDay()
		{
			HistoryEngine.HistoryEngine engine = null;
			try
			{
				NewProject();
				CreateTags("Level");
				Assert.True(HistoryUtil.Create("Plant", "", new List<string> { "Level" }));
				Assert.True(HistoryUtil.AddSaveMode("Plant", (int)HistorySaveMode.OnTagChange, ""));
				Assert.True(HistoryUtil.RemoveSaveMode("Plant", (int)HistorySaveMode.TimeFrequency));

				LoadRuntime();
				engine = new HistoryEngine.HistoryEngine();
				engine.Run(EngType.Threaded);

				Thread.Sleep(300);
				TagManager.GetRuntimeTagPropertyFromTagName("Level").Value = 5;

				// From yesterday one minute after the end's time of day up to now: 23 h 59 min.
				Dictionary<string, IEnumerable<Kernel.History.HistoryEngItem>> data = null;
				var watch = System.Diagnostics.Stopwatch.StartNew();
				while (watch.ElapsedMilliseconds < 5000 && data?.GetValueOrDefault("Level")?.LastOrDefault()?.Value != "5")
				{
					Thread.Sleep(200);
					engine.Manager.WriteFiles(null);
					DateTime end = DateTime.Now.AddSeconds(1);
					data = engine.getHistoryData(new List<string> { "Level" }, end.AddDays(-1).AddMinutes(1), end);
				}
				// The engine's first entry is the value the tag had when it started (0).
				Assert.True(data.ContainsKey("Level"));
				Assert.Equal(new[] { "0", "5" }, data["Level"].Select(i => i.Value));
			}
			finally
			{
				engine?.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// A day file received from the redundant partner (stored as "NAME_yyyyMMdd.HF_redundancy")
		/// is merged into the local day file, in time order, and then removed.
		/// </summary>
		[Fact]
		public void ReceivedRedundancyHistoryFileIsMergedIntoTheLocalDayFile()
		{
			try
			{
				NewProject();
				string local = Path.Combine(Paths.HistoryPath, "LEVEL_20240105.HF");
				var day = new DateTime(2024, 1, 5, 10, 0, 0);
				using (var stream = File.Create(local))
					ProtoBuf.Serializer.SerializeWithLengthPrefix(stream, new Kernel.History.HistoryEngItem { Value = "7", Quality = 192, Timestamp = day.AddMinutes(2).Ticks }, ProtoBuf.PrefixStyle.Base128);
				using (var stream = File.Create(local + "_redundancy"))
					ProtoBuf.Serializer.SerializeWithLengthPrefix(stream, new Kernel.History.HistoryEngItem { Value = "5", Quality = 192, Timestamp = day.Ticks }, ProtoBuf.PrefixStyle.Base128);

				new HistoryEngine.HistoryManager().ProcessHistoryRedundancyFileMerge();

				Assert.False(File.Exists(local + "_redundancy"));
				using (var stream = File.OpenRead(local))
					Assert.Equal(new[] { "5", "7" }, ProtoBuf.Serializer.DeserializeItems<Kernel.History.HistoryEngItem>(stream, ProtoBuf.PrefixStyle.Base128, 0).Select(i => i.Value));
			}
			finally
			{
				CloseRuntime();
			}
		}
	}
}
