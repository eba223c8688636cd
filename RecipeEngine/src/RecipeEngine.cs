using System;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using RecipeEditor;
using RecipeEditor.Utils;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace RecipeEngine
{
    /// <summary>
    /// Runtime engine of the recipes (.rcp documents of the RecipeEditor). At start it becomes the
    /// engine RecipeDocument.LoadRecipe writes the tags with (RecipeUtil.RecipeEngine) and loads
    /// the application recipes; while running it saves a recipe when its TriggerSave tag turns
    /// true and loads it when its TriggerLoad tag turns true. The documents are read again when a
    /// file of the Recipe folder changes.
    /// </summary>
    public class RecipeEngine : AbstractEngine
    {
        /// <summary> A recipe with triggers and the trigger values last seen. </summary>
        private class TriggeredRecipe
        {
            public RecipeDocument Document;
            public bool LastSave;
            public bool LastLoad;
        }

        private readonly List<TriggeredRecipe> _recipes = new List<TriggeredRecipe>();

        public RecipeEngine()
        {
            m_sWatchedExtension = "*.rcp";
        }

        public override string EngineName
        {
            get { return "Recipe"; }
        }

        protected override string WatchedDirectory
        {
            get { return "Recipe"; }
        }

        protected override void Starting()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Recipe, string.Format(StringTable.StartingEngine, EngineName));
            RecipeUtil.RecipeEngine = this;
            try
            {
                IList<IDocument> documents = new RecipeEditor.RecipeEditor().LoadAllDocuments();
                lock (_recipes)
                {
                    _recipes.Clear();
                    foreach (IDocument document in documents)
                    {
                        RecipeDocument recipe = document as RecipeDocument;
                        if (recipe != null && (!string.IsNullOrEmpty(recipe.TriggerSave) || !string.IsNullOrEmpty(recipe.TriggerLoad)))
                            _recipes.Add(new TriggeredRecipe
                            {
                                Document = recipe,
                                LastSave = ReadTrigger(recipe.TriggerSave),
                                LastLoad = ReadTrigger(recipe.TriggerLoad)
                            });
                    }
                }
                RecipeUtil.LoadRecipeApplications();
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.Error, new MessageData(e, TrueEngineName));
            }
            base.Starting();
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Recipe, string.Format(StringTable.StartedEngine, EngineName));
        }

        protected override void Stopping()
        {
            lock (_recipes)
                _recipes.Clear();
            base.Stopping();
        }

        public override void ProcessTasks()
        {
            base.ProcessTasks();

            if (s_ePause != EnginePauseState.Running && s_pausedEngines.Contains(EngineName))
                return;

            List<TriggeredRecipe> recipes;
            lock (_recipes)
                recipes = new List<TriggeredRecipe>(_recipes);

            foreach (TriggeredRecipe item in recipes)
            {
                try
                {
                    bool save = ReadTrigger(item.Document.TriggerSave);
                    if (save && !item.LastSave)
                        Run(item.Document, true);
                    item.LastSave = save;

                    bool load = ReadTrigger(item.Document.TriggerLoad);
                    if (load && !item.LastLoad)
                        Run(item.Document, false);
                    item.LastLoad = load;
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, new MessageData(e, TrueEngineName));
                }
            }
        }

        /// <summary>
        /// Saves or loads the recipe; a smart recipe (TypeIndex other than 0) goes through its
        /// editor text, which needs WPF, so only where WPF runs.
        /// </summary>
        private static void Run(RecipeDocument document, bool isSave)
        {
            if (document.TypeIndex == 0)
            {
                if (isSave)
                    document.SaveRecipe();
                else
                    document.LoadRecipe();
            }
            else if (OperatingSystem.IsWindows())
            {
                bool result = false;
                RecipeUtil.LoadSaveSmart(document, isSave, ref result);
            }
        }

        /// <summary> The boolean value of a trigger tag ("Tag" or "@Tag"); false when there is none. </summary>
        private static bool ReadTrigger(string trigger)
        {
            if (string.IsNullOrEmpty(trigger))
                return false;
            ITag tag = TagManager.GetITag(trigger.Replace("@", ""));
            return tag != null && tag.Value.ValueBool;
        }
    }
}
