using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using RecipeEditor;
using RecipeEditor.Utils;
using Xunit;
using static Tests.TestProject;

namespace Tests
{
	public class RecipeTests
	{
		/// <summary>
		/// A recipe of two tags, saved by its save trigger through the recipe engine, gives the
		/// tags their saved values back when its load trigger is set after the tags changed; a
		/// recipe name that does not exist loads nothing and leaves the tags as they are.
		/// </summary>
		[Fact]
		public void RecipeEngineSavesAndLoadsTagValuesOnItsTriggers()
		{
			var engine = new RecipeEngine.RecipeEngine();
			try
			{
				StartRuntime("Speed", "Level", "SaveTrg", "LoadTrg");

				Assert.True(RecipeUtil.CreateRecipe("Batch", "Batch", RecipeSaveMode.File, new[] { "Speed", "Level" }, true));
				RecipeDocument document = RecipeUtil.GetRecipeDocument("Batch");
				Assert.NotNull(document);
				document.TriggerSave = "SaveTrg";
				document.TriggerLoad = "LoadTrg";
				document.Save();

				ITag speed = TagManager.GetRuntimeTagFromTagName("Speed") as ITag;
				ITag level = TagManager.GetRuntimeTagFromTagName("Level") as ITag;
				ITag saveTrigger = TagManager.GetRuntimeTagFromTagName("SaveTrg") as ITag;
				ITag loadTrigger = TagManager.GetRuntimeTagFromTagName("LoadTrg") as ITag;
				speed.Value.Value = 12;
				level.Value.Value = 34;

				engine.Run(EngType.Passive);
				Assert.Same(engine, RecipeUtil.RecipeEngine);
				saveTrigger.Value.Value = 1;
				engine.ProcessTasks();

				speed.Value.Value = 0;
				level.Value.Value = 0;
				loadTrigger.Value.Value = 1;
				engine.ProcessTasks();
				Assert.Equal(12, speed.Value.ValueInt);
				Assert.Equal(34, level.Value.ValueInt);

				speed.Value.Value = 5;
				RecipeUtil.Load("NoSuchRecipe");
				Assert.Null(RecipeUtil.GetRecipeDocument("NoSuchRecipe"));
				Assert.Equal(5, speed.Value.ValueInt);
			}
			finally
			{
				engine.Stop();
				CloseRuntime();
			}
		}

		/// <summary>
		/// A recipe kept in a folder of the recipe folder, with its data path stored relative to
		/// that folder, has its data file in the list of recipe files to synchronise.
		/// </summary>
		[Fact]
		public void RecipeFilesToSyncHoldTheDataFileOfARecipeInAFolder()
		{
			try
			{
				StartRuntime();
				string folder = Path.Combine(Paths.RecipePath, "Line1");
				Directory.CreateDirectory(folder);
				var document = new RecipeDocument { Editor = new RecipeEditor.RecipeEditor(), Path = Path.Combine(folder, "Batch.rcp") };
				document.IsRelativePath = true;
				document.RecipePath = "Batch.rpf";
				document.SaveAs("Batch");
				string data = Path.Combine(folder, "Batch.rpf");
				File.WriteAllText(data, "");

				Assert.Contains(data, RecipeUtil.GetRecipesFilesToSync());
			}
			finally
			{
				CloseRuntime();
			}
		}
	}
}
