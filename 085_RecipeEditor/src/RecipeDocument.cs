/*
 * Holds a recipe document: a list of recipe items that name tags, plus path, save-format and
 * trigger settings that are persisted through data-contract serialization. SaveRecipe resolves the
 * target path, optionally from a tag value and then against the document folder or project path.
 * It then adds each listed tag to a Recipe and writes that Recipe as line-based RPF or as XML,
 * depending on SaveMode. LoadRecipe follows the same path steps, reads the file back and writes
 * each matching value into the live tag, recording the outcome in LoadResult. Setters raise
 * SetChanging before a change and SetChanged after it, except while InUndoRedo is set. Two events
 * let UI code refill views and refresh grids of dynamic vectors; the grid event is static and
 * shared by every document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Collections;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using RecipeEditor.Objects.Properties;
using RecipeEditor.Utils;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace RecipeEditor
{
    /// <summary>
    /// Classe che contiene il documento del recipe.
    /// </summary>
    [DataContract(Name = "RecipeDocument", Namespace = "RecipeEditor")]
    public class RecipeDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// Both token arrays are read once when the type is first initialized and are shared by
        /// every document instance.
        /// </summary>
        private static char[] smartRecipeSepTokens = ConfigHelper.GetSmartRecipeSepTokens();
        private static char[] smartRecipeTokens = ConfigHelper.SmartRecipeTokens;

        /// <summary>
        /// Created lazily by LoadRecipe on its first value write, labelled with the document Name,
        /// reused for every later load and disposed in Dispose.
        /// </summary>
        private EngineInfo engineInfo;

        public delegate void FillView(RecipeDocument doc);
        public event FillView FillViewEvent;
        /// <summary>
        /// Does nothing while the application is being validated. Otherwise any entry already in
        /// the list with the same target method is removed first, so registering the same method
        /// twice leaves one entry; because only Method is compared, a handler of that method bound
        /// to another object is replaced too.
        /// </summary>
        public void RegisterFillViewEvent(FillView handler)
        {
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)//codice ui non viene mai eseguito in fase di validazione
            {
                if (FillViewEvent == null)
                    FillViewEvent += handler;
                else
                {
                    UnregisterFillViewEvent(handler);
                    FillViewEvent += handler;
                }
            }
        }
        public void UnregisterFillViewEvent(FillView handler)
        {
            if (FillViewEvent == null)
                return;
            // The invocation list is read again on each pass, and the loop stops after the first
            // match, so at most one entry is removed per call.
            for (int index = 0; index < FillViewEvent.GetInvocationList().Length; index++)
            {
                var method = FillViewEvent.GetInvocationList()[index];
                if (method.Method == handler.Method)
                {
                    // The delegate taken from the invocation list is removed, not the argument, so
                    // the match found by method is the one actually taken out.
                    FillViewEvent -= (FillView)method;
                    break;
                }
            }
        }

        /// <summary>
        /// The DataMember names here and below are the element names in persisted documents;
        /// renaming them would stop existing files from supplying those values.
        /// </summary>
        [DataMember(Name = "RecipeItems")]  //inserito per retrocompatibilità
        private List<RcpItem> _recipeItems = new List<RcpItem>();
        public List<RcpItem> RecipeItems
        {
            get { return _recipeItems; }
            private set { _recipeItems = value; }
        }

        [DataMember(Name = "RecipePath")]  //inserito per retrocompatibilità
        private string recipePath = "";
        public string RecipePath
        {
            get { return recipePath; }
            set
            {
                // Assigning the current path is a no-op with no notifications. Outside undo/redo
                // SetChanging runs before the field changes and SetChanged after it; during
                // undo/redo only SetChanged fires. The other setters follow the same pattern.
                if (recipePath == value)
                    return;

                if (InUndoRedo)
                    recipePath = value;
                else
                {
                    SetChanging("RecipePath");
                    recipePath = value;
                }
                SetChanged("RecipePath");
            }
        }

        [DataMember(Name = "SaveMode")] //inserito per retrocompatibilità
        private RecipeSaveMode saveMode;
        public RecipeSaveMode SaveMode
        {
            get { return saveMode; }
            set
            {
                // There is no equality check here, so assigning the current mode still raises
                // SetChanging and SetChanged.
                if (InUndoRedo)
                    saveMode = value;
                else
                {
                    SetChanging("SaveMode");
                    saveMode = value;
                }
                SetChanged("SaveMode");
            }
        }
        
        [DataMember(Name = "TriggerSave")] //inserito per retrocompatibilità
        private string triggerSave = "";
        public string TriggerSave
        {
            get { return triggerSave; }
            set
            {
                if (triggerSave == value)
                    return;
                if (InUndoRedo)
                    triggerSave = value;
                else
                {
                    SetChanging("TriggerSave");
                    triggerSave = value;
                }
                SetChanged("TriggerSave");
            }
        }

        [DataMember(Name = "TriggerLoad")] //inserito per retrocompatibilità
        private string triggerLoad = "";
        public string TriggerLoad
        {
            get { return triggerLoad; }
            set
            {
                if (triggerLoad != value)
                {
                    if (InUndoRedo)
                        triggerLoad = value;
                    else
                    {
                        SetChanging("TriggerLoad");
                        triggerLoad = value;
                    }
                    SetChanged("TriggerLoad");
                }
            }
        }

        [DataMember(Name = "RelativePath")] //inserito per retrocompatibilità
        private bool _isRelativePath = true;
        public bool IsRelativePath
        {
            get { return _isRelativePath; }
            set
            {
                // The notification key is "RelativePath", the serialized name, not the property
                // name.
                if (_isRelativePath != value)
                {
                    if (InUndoRedo)
                        _isRelativePath = value;
                    else
                    {
                        SetChanging("RelativePath");
                        _isRelativePath = value;
                        // Outside undo/redo the stored path is converted to the new mode against
                        // Folder through the RecipePath setter, which raises its own RecipePath
                        // notifications nested inside these. During undo/redo only the flag
                        // changes and RecipePath is left as it is.
                        RecipePath = Paths.ChangePathMode(RecipePath, Folder, _isRelativePath);
                    }
                    SetChanged("RelativePath");
                }
            }
        }
        
        [DataMember(Name = "TypeIndex")] //inserito per retrocompatibilità
        private int _typeIndex;
        public int TypeIndex
        {
            get { return _typeIndex; }
            set
            {
                if (_typeIndex != value)
                {
                    if (InUndoRedo)
                        _typeIndex = value;
                    else
                    {
                        SetChanging("TypeIndex");
                        _typeIndex = value;
                    }
                    SetChanged("TypeIndex");
                }
            }
        }
        /// <summary>
        /// Persisted with the document; SetValuesOnDeserialized replaces a missing value with a new
        /// instance.
        /// </summary>
        [DataMember(Name = "SmartConfig")]
        private SmartConfig _smartConfig = new SmartConfig();

        /// <summary>
        /// Collezione osservabile degli elementi del recipe, utilizzata dall'interfaccia grafica.
        /// </summary>
        private PHIObservableCollection<RcpItem> recipeViewItems;
        /// <summary>
        /// Built from RecipeItems on first access and kept afterwards; Save copies its contents
        /// back into RecipeItems.
        /// </summary>
        public PHIObservableCollection<RcpItem> RecipeViewItems
        {
            get
            {
                if (recipeViewItems == null)
                    recipeViewItems = new PHIObservableCollection<RcpItem>(RecipeItems);
                return recipeViewItems;
            }
        }

        /// <summary>
        /// Variabile di stato impostata quando il recipe non è stato ancora salvato o caricato (null) , quando lo salvataggio è ok (true),
        /// quando lo salvataggio è fallito (false).
        /// </summary>
        private bool? _loadResult;
        public bool? LoadResult { get { return _loadResult; } }
        private bool? _saveResult;
        public bool? SaveResult { get { return _saveResult; } }

        public override void Save()
        {
            // RecipeItems is replaced with a new list of the view's items only when the view
            // collection has been created, so edits made through the view are what base.Save
            // persists; otherwise RecipeItems is saved unchanged.
            if (recipeViewItems != null)
                RecipeItems = new List<RcpItem>(RecipeViewItems);
            base.Save();
        }
        protected override string Extension { get { return "rcp"; } }

        /// <summary>
        /// Viene impostata durante l'operazione di undo del documento per evitare che le proprietà
        /// notifichino l'inizio di una modifica durante l'undo.
        /// </summary>
        private bool _inUndoRedo;
        /// <summary>
        /// Callers set this around undo and redo so the setters skip SetChanging; nothing in this
        /// class clears it.
        /// </summary>
        public bool InUndoRedo
        {
            get { return _inUndoRedo; }
            set { _inUndoRedo = value; }
        }

        #region Smart Window
        /// <summary>
        /// Data-contract deserialization does not run field initializers, so members absent from a
        /// stored file arrive as null. This restores the empty-string triggers and a new
        /// SmartConfig once reading is done.
        /// </summary>
        [OnDeserialized]
        void SetValuesOnDeserialized(StreamingContext context)
        {
            if (triggerSave == null)
                triggerSave = "";
            if (triggerLoad == null)
                triggerLoad = "";

            //Smart Window
            if (_smartConfig == null)
                _smartConfig = new SmartConfig();
        }

        #endregion
        #region Save/Load

        public void SaveRecipe()
        {
            SaveRecipe(RecipePath);
        }

        /// <summary>
        /// A path starting with '@' names a tag whose string value becomes the path; if no such tag
        /// is found, the text is kept as given.
        /// </summary>
        public void SaveRecipe(string sPath)
        {
            #region Check valori @Vettore
            if (!string.IsNullOrEmpty(sPath))
            {
                string val = sPath;
                if (val.StartsWith("@")) //recipe path proviene da un vettore
                {
                    ITag tag = TagManager.GetITag(sPath);
                    if (tag != null)
                        sPath = tag.Value.ValueString;
                }
            }
            #endregion
            // SaveResult starts true and is turned false by any failing step below, including each
            // tag that cannot be resolved.
            _saveResult = true;
            // Combining with a base Uri resolves a relative sPath against Folder or the project
            // path and keeps an absolute one. For example, Folder "C:\P\Rcp\" with "r1" gives
            // "C:\P\Rcp\r1". The base needs a trailing separator; otherwise its last segment is
            // replaced.
            if (IsRelativePath)
                sPath = new Uri(new Uri(Folder), sPath).LocalPath;
            else
                sPath = new Uri(new Uri(Paths.ProjectPath), sPath).LocalPath;

            // Each item that has a tag name adds '@', the name and '+', so items T1 and T2 give
            // "@T1+@T2+"; items without a tag name are skipped.
            StringBuilder tagList = new StringBuilder();
            foreach (RcpItem item in RecipeItems)
            {
                if (!string.IsNullOrEmpty(item.TagName))
                    tagList.Append(string.Format("{0}{1}+", '@', item.TagName));
            }

            GeneralTagEnumerator mye = new GeneralTagEnumerator(tagList.ToString(), null);
            Recipe recipe = new Recipe();
            while (mye.MoveNext())
            {
                // A tag that fails to resolve is logged and marks the save as failed, but the loop
                // goes on and the file is still written with the remaining tags.
                try
                {
                    ITypeString mytag = mye.FindTag(mye.Current);
                    recipe.AddItems(mytag);
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.Editors, StringTable.RecipeDocument_ErrorFileNotFound, e);
                    _saveResult = false;
                }
            }
            mye.Dispose();

            // With a SaveMode other than RPF or XML nothing is written, and SaveResult keeps the
            // value set above.
            RecipeSaveMode fsm = SaveMode;

            if (fsm == RecipeSaveMode.RPF)
                Srpm2Rpf(sPath, recipe);
            else if (fsm == RecipeSaveMode.XML)
                Srpm2Xml(sPath, recipe);
        }

        /// <summary>
        /// Writes the recipe as text, one line per item from WriteToFile, replacing any existing
        /// file at the path.
        /// </summary>
        private void Srpm2Rpf(string path, Recipe recipe)
        {
            FileStream stream = null;
            StreamWriter writer = null;
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    _saveResult = false;
                    return;
                }
                if (path.StartsWith("@"))
                    path = TagManager.GetFromFullPath(path.Substring(1), false).Value.Value.ToString();
                // Only the last path segment is checked for an extension, case-insensitively.
                // "C:\d\batch" and "C:\d\batch.txt" both become "C:\d\batch.rpf", and
                // "C:\v1.2\batch" still gets ".rpf" appended, because the dot in the folder name
                // is ignored.
                string fileName = path.Replace("/", "\\");
                if (fileName.Contains("\\"))
                    fileName = fileName.Substring(fileName.LastIndexOf("\\"));
                if (!fileName.Contains('.'))
                    path = path + ".rpf";
                else if (!fileName.EndsWith(".rpf", StringComparison.CurrentCultureIgnoreCase))
                    path = path.Substring(0, path.LastIndexOf('.')) + ".rpf";

                string directory = Path.GetDirectoryName(path);
                // A directory that cannot be created is logged with the document name and ends the
                // save as failed before any file is opened.
                if (!Directory.Exists(directory))
                {
                    try { Directory.CreateDirectory(directory); }
                    catch (IOException) { RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.Recipe, string.Format(StringTable.Recipe_Save_Error_Directory, directory, Name)); _saveResult = false; return; }
                }
                stream = new FileStream(path, FileMode.Create);
                writer = new StreamWriter(stream);
                foreach (var tmp in recipe.Items)
                    writer.WriteLine(tmp.WriteToFile());
                string info = string.Format(StringTable.SVRecipe_SuccessfulSave, path);
                RuntimeLogger.Log(MessageSeverity.info, RuntimeSource.Recipe, info);
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.Recipe, string.Format(StringTable.RecipeDocument_ErrorProcessingDocument, Name), e);
                _saveResult = false;
            }
            finally
            {
                // The writer is closed before the stream so its buffered text is flushed into the
                // file; closing the stream first would lose the tail of the output.
                if (writer != null) {
                    writer.Close();
                    writer.Dispose();
                    writer = null;
                }
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }
            }
        }

        /// <summary>
        /// Uses the same path handling as Srpm2Rpf with ".xml" as the extension, and writes the
        /// whole Recipe in one XmlSerializer call. Errors while creating the directory go to the
        /// outer catch.
        /// </summary>
        private void Srpm2Xml(string path, Recipe recipe)
        {
            FileStream rcpStream = null;
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    _saveResult = false;
                    return;
                }

                string tmp = path.Replace("/", "\\");
                if (tmp.Contains("\\"))
                    tmp = tmp.Substring(tmp.LastIndexOf("\\"));

                if (!tmp.Contains('.'))
                    path = path + ".xml";
                else if (!tmp.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
                    path = path.Substring(0, path.LastIndexOf('.')) + ".xml";

                if (!Directory.Exists(Path.GetDirectoryName(path)))
                    Directory.CreateDirectory(Path.GetDirectoryName(path));

                rcpStream = new FileStream(path, FileMode.Create);
                XmlSerializer xsr = new XmlSerializer(typeof(Recipe));
                xsr.Serialize(rcpStream, recipe);

                string info = string.Format(StringTable.SVRecipe_SuccessfulSave, path);
                RuntimeLogger.Log(MessageSeverity.info, RuntimeSource.Recipe, info);
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.Editors, string.Format(StringTable.RecipeDocument_ErrorProcessingDocument, Name), e);
                _saveResult = false;
            }
            finally
            {
                if (rcpStream != null)
                {
                    rcpStream.Close();
                    rcpStream.Dispose();
                    rcpStream = null;
                }
            }
        }

        public void LoadRecipe()
        {
            LoadRecipe(RecipePath);
        }

        /// <summary>
        /// Follows SaveRecipe's path steps, reads the file in the current SaveMode, and writes each
        /// stored value into the live tag of the same name.
        /// </summary>
        public void LoadRecipe(string sPath)
        {
            try
            {
                #region check valori @Vettore

                if (!string.IsNullOrEmpty(sPath))
                {
                    string val = sPath;
                    if (val.StartsWith("@")) //recipe path proviene da un vettore
                    {
                        ITag tag = TagManager.GetITag(sPath);
                        if (tag != null)
                            sPath = tag.Value.ValueString;
                    }
                }
                #endregion
                _loadResult = true;
                // _loadResult is set to true before the file is read; a missing file, read error,
                // failing tag or any other exception caught by the outer try turns it false.
                if (IsRelativePath)
                    sPath = new Uri(new Uri(Folder), sPath).LocalPath;
                else
                    sPath = new Uri(new Uri(Paths.ProjectPath), sPath).LocalPath;

                Recipe recipe = null;
                RecipeSaveMode fsm = SaveMode;

                if (fsm == RecipeSaveMode.RPF)
                    recipe = RPF2Srpm(sPath);
                else if (fsm == RecipeSaveMode.XML)
                    recipe = Xml2Srpm(sPath);

                // A missing or unreadable file, or a SaveMode other than RPF or XML, leaves recipe
                // null and ends the load as failed without touching any tag.
                if (recipe == null)
                {
                    _loadResult = false;
                    return;
                }
                #region recipe deserialization
                // Dynamic vectors named by recipe items are emptied before the file's tags are
                // resolved and values are written.
                LoadLateManagersFromXmlTags();
                ResolveRecipeTags(recipe);

                // Tags are gathered from this document's RcpItems, not from the file. File entries
                // with no matching item are ignored, and items with no entry in the file keep
                // their current values.
                List<ITag> tags = new List<ITag>();
                foreach (RcpItem rcpItem in RecipeItems)
                    tags.AddRange(TagManager.GetAllITags(rcpItem.TagName, null));

                foreach (ITag tag in tags)
                {
                    string tagName = tag.Name.ValueString;
                    // Only the part after the first '/' is compared, and both sides are
                    // upper-cased, so "Mgr/Level" matches a file entry "LEVEL". A name with more
                    // segments keeps just its second one.
                    if (tagName.Contains('/'))
                        tagName = tagName.Split('/')[1];
                    RecipeItem recipeItem = recipe.Items.FirstOrDefault(rcp => rcp.TagName.ToUpper() == tagName.ToUpper());
                    if (recipeItem == null)
                        continue;
                    try
                    {
                        if (tag != null && recipeItem.Value != null)
                        {
                            object value = recipeItem.Value;
                            long ticks;
                            // For DateTime tags, a stored value whose text parses as a long is
                            // taken as ticks and turned into a DateTime; any other value is passed
                            // through unchanged.
                            if (tag.Type == EnumTagType.DateTime && long.TryParse(recipeItem.Value.ToString(), out ticks))
                                value = new DateTime(ticks);
                            if (engineInfo == null)
                            {
                                engineInfo = new EngineInfo(RecipeUtil.RecipeEngine);
                                engineInfo.Info = Name;
                            }
                            tag.SetValueWithEngineInfo(value, engineInfo);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing write is logged and marks the load as failed, but the
                        // remaining tags are still written.
                        RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.Editors, string.Format(StringTable.RecipeDocument_ErrorProcessingDocument, Name), e);
                        _loadResult = false;
                    }
                }
                TagManager.SaveLateManagersList(); //serve per SVRecipe
                #endregion
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.Editors, string.Format(StringTable.RecipeDocument_ErrorLoadingDocument, Name), e);
                _loadResult = false;
            }
        }

        /// <summary>
        /// Clears each dynamic vector named by a recipe item; items with an empty tag name, or with
        /// no such vector, are skipped.
        /// </summary>
        void LoadLateManagersFromXmlTags()
        {
            foreach (RcpItem item in RecipeItems)
            {
                if (!string.IsNullOrEmpty(item.TagName))
                {
                    DynamicVector vector = TagManager.GetDynamicVector(item.TagName);
                    if (vector != null)
                        vector.Clear();
                }
            }
        }

        /// <summary>
        /// For each file entry whose runtime tag is missing or a dummy, runs a tag enumerator on
        /// '@' plus the name and asks a general enumerator to find the tag. Errors for one entry
        /// are swallowed so the rest are still tried.
        /// </summary>
        private void ResolveRecipeTags(Recipe recipe)
        {
            if (recipe == null)
                return;
            TagEnumerator enumerator = null;
            foreach (RecipeItem item in recipe.Items)
            {
                try
                {
                    ITag tag = TagManager.GetRuntimeTagFromTagName(item.TagName) as ITag;
                    if (tag == null || TagManager.IsDummyTag(tag))
                    {
                        enumerator = new TagEnumerator(string.Format("{0}{1}", '@', item.TagName), null);
                        if (enumerator.MoveNext())
                        {
                            GeneralTagEnumerator generalEnumerator = new GeneralTagEnumerator(string.Format("{0}{1}", '@', item.TagName), null);
                            tag = generalEnumerator.FindTag(enumerator.Current, true, false) as ITag;
                            generalEnumerator.Dispose();
                        }
                        enumerator.Dispose();
                        enumerator = null;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Recursively gathers the tags under typeString, adding none once maxCount is reached. The
        /// same list is passed down and returned, and a null list starts a new one.
        /// </summary>
        private List<ITag> CollectTags(ITypeString typeString, int maxCount, List<ITag> tags)
        {
            if (tags == null)
                tags = new List<ITag>();
            if (typeString is ITag)
            {
                if (tags.Count < maxCount)
                    tags.Add(typeString as ITag);
            }
            else if (typeString is AbstractVector)
            {
                if (typeString is DynamicVector)
                {
                    DynamicVector dynamicVector = (DynamicVector)typeString;
                    bool acquired;
                    bool itemsAdded = false;
                    // A named system mutex keyed by the vector's AtomicName guards growth. If this
                    // call created the mutex it already owns it; otherwise the call blocks until
                    // the current holder releases it.
                    dynamicVector.mutex = new Mutex(true, typeString.AtomicName, out acquired);
                    if (!acquired)
                        acquired = dynamicVector.mutex.WaitOne();
                    try
                    {
                        // Grows the vector from its current size up to maxCount, so Size1 3 with
                        // maxCount 5 adds two elements. Errors while adding are ignored, and the
                        // mutex is released in finally.
                        for (int i = ((Vector1Dim)dynamicVector).Size1.ValueInt; i < maxCount; i++)
                        {
                            dynamicVector.Add(false, true);
                            itemsAdded = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        dynamicVector.mutex.ReleaseMutex();
                        // Listeners are notified only when at least one element was added.
                        if (itemsAdded)
                            OnUpdateMTVDynamic(typeString.AtomicName);
                    }
                }
                // After Reset, every element of the vector is visited recursively with the same
                // list and cap.
                AbstractVector vector = (AbstractVector)typeString;
                vector.Reset();
                while (vector.MoveNext())
                {
                    ITypeString current = vector.Current;
                    CollectTags(current, maxCount, tags);
                }
            }
            else if (typeString is TagManager)
            {
                // A TagManager is walked child by child, again sharing the list and the cap.
                TagManager manager = (TagManager)typeString;
                for (int i = 0; i < manager.Tags.Count; i++)
                {
                    ITypeString child = manager.Tags[i] as ITypeString;
                    CollectTags(child, maxCount, tags);
                }
            }
            return tags;
        }

        /// <summary>
        /// Returns null for an empty path or on any open or deserialize error, which is logged. The
        /// file is opened read-only and shared for reading.
        /// </summary>
        private Recipe Xml2Srpm(string path)
        {
            Recipe recipe = null;
            FileStream rcpStream = null;
            try
            {
                if (string.IsNullOrEmpty(path))
                    return null;
                rcpStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                XmlSerializer xsr = new XmlSerializer(typeof(Recipe));
                recipe = xsr.Deserialize(rcpStream) as Recipe;
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.Editors, string.Format(StringTable.RecipeDocument_ErrorLoadingDocument, Name), e);
            }
            finally
            {
                if (rcpStream != null)
                {
                    rcpStream.Close();
                    rcpStream.Dispose();
                    rcpStream = null;
                }
            }
            return recipe;
        }

        /// <summary>
        /// Applies the same '@' lookup and ".rpf" normalisation as Srpm2Rpf, then parses one
        /// RecipeItem per line; lines for which ReadFromFile returns null are skipped.
        /// </summary>
        private Recipe RPF2Srpm(string path)
        {
            Stream stream = null;
            StreamReader reader = null;
            Recipe recipe = null;

            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                if (path.StartsWith("@"))
                    path = TagManager.GetFromFullPath(path.Substring(1), false).Value.Value.ToString();
                string fileName = path.Replace("/", "\\");
                if (fileName.Contains("\\"))
                    fileName = fileName.Substring(fileName.LastIndexOf("\\"));
                if (!fileName.Contains('.'))
                    path = path + ".rpf";
                else if (!fileName.EndsWith(".rpf", StringComparison.CurrentCultureIgnoreCase))
                    path = path.Substring(0, path.LastIndexOf('.')) + ".rpf";

                // A missing file is logged and returns null, which LoadRecipe treats as a failed
                // load.
                if (!Paths.Exists(path))
                {
                    RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.Recipe, string.Format(StringTable.RecipeLoad_FileNotFound, path));
                    return recipe;
                }
                stream = Paths.GetStream(path, FileMode.Open);
                reader = new StreamReader(stream);
                recipe = new Recipe();
                while (true)
                {
                    if (reader.EndOfStream)
                        break;
                    RecipeItem item = RecipeItem.ReadFromFile(reader.ReadLine());
                    if (item != null)
                    {
                        recipe.Items.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                // Any read error discards the partly filled recipe, so no tag is written from it.
                RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.Editors, string.Format(StringTable.RecipeDocument_ErrorProcessingDocument, Name), e);
                recipe = null;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }
            }
            return recipe;
        }

        #endregion

        #region IReferenceObject

        public override EditorReference GetEditorReference()
        {
            return new RecipeEditorReference(Name);
        }

        public EditorReference GetEditorReference(string info)
        {
            return new RecipeEditorReference(Name, info);
        }

        /// <summary>
        /// This overload uses its Name argument, which hides the document's own Name property.
        /// </summary>
        public EditorReference GetEditorReference(string Name, string info)
        {
            return new RecipeEditorReference(Name, info);
        }
        #endregion

        #region On UpdateMTVDynamic
        /// <summary>
        /// We use a delegate to let the UI code call the SVRecipe to update the MTV grids.
        /// </summary>
        /// <param name="tagName">The tag of the SV</param>
        public delegate void UpdateMTVDynamicHandler(string tagName);

        /// <summary>
        /// Static, so one invocation list is shared by every document, and handlers stay registered
        /// until they are removed.
        /// </summary>
        public static event UpdateMTVDynamicHandler UpdateMTVDynamicEvent;

        /// <summary>
        /// CollectTags calls this after growing a dynamic vector, passing that vector's AtomicName.
        /// </summary>
        public void OnUpdateMTVDynamic(string tagName)
        {
            if (UpdateMTVDynamicEvent != null)
                UpdateMTVDynamicEvent(tagName);
        }

        /// <summary>
        /// Metodo che va chiamato per la registrazione di un handler all'evento <c>UpdateMTVDynamicEvent</c>.
        /// </summary>
        public static void RegisterOnUpdateMTVDynamic(UpdateMTVDynamicHandler handler)
        {
            // Same rule as RegisterFillViewEvent but without the validation check: an entry for
            // the same method is removed before adding, so repeated registration leaves one entry.
            if (UpdateMTVDynamicEvent == null)
                UpdateMTVDynamicEvent += handler;
            else
            {
                UnregisterOnUpdateMTVDynamic(handler);
                UpdateMTVDynamicEvent += handler;
            }
        }
        /// <summary>
        /// Metodo che va chiamato per deregistrare un handler dall'evento <c>UpdateMTVDynamicHandler</c>.
        /// </summary>
        public static void UnregisterOnUpdateMTVDynamic(UpdateMTVDynamicHandler handler)
        {
            // Nothing happens when no handler is registered or when none has the same method.
            if (UpdateMTVDynamicEvent == null)
                return;
            for (int index = 0; index < UpdateMTVDynamicEvent.GetInvocationList().Length; index++)
            {
                var method = UpdateMTVDynamicEvent.GetInvocationList()[index];
                if (method.Method == handler.Method)
                {
                    UpdateMTVDynamicEvent -= handler;
                    break;
                }
            }
        }

        /// <summary>
        /// Metodo che rappresenta un controllo utile per verificare se un handler avente il nome del metodo passato come parametro
        /// è attualmente registrato all'evento <c>UpdateMTVDynamicHandler</c>.
        /// </summary>
        public bool IsOnUpdateMTVDynamicEventHandlerRegistered(UpdateMTVDynamicHandler prospectiveHandler)
        {
            if (UpdateMTVDynamicEvent == null)
                return false;

            Delegate[] invocationList = UpdateMTVDynamicEvent.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                // Only method names are compared, so a same-named method in another class, or on
                // another object, counts as registered.
                if (((UpdateMTVDynamicHandler)invocationList[i]).Method.Name == prospectiveHandler.Method.Name)
                    return true;
            }

            return false;
        }
        #endregion
        #region Dispose

        bool isDisposed = false;
        /// <summary>
        /// The isDisposed flag turns repeated calls into no-ops. With disposing true, every item in
        /// both collections is disposed and the lists, engine info and string settings are
        /// released; base.Dispose runs in both cases before the flag is set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (isDisposed) return;
            if (disposing)
            {
                if (_recipeItems != null)
                {
                    for (int i = 0; i < _recipeItems.Count; i++)
                    {
                        _recipeItems[i].Dispose();
                        _recipeItems[i] = null;
                    }
                    _recipeItems.Clear();
                    _recipeItems = null;
                }
                if (recipeViewItems != null)
                {
                    for (int i = 0; i < recipeViewItems.Count; i++)
                    {
                        recipeViewItems[i].Dispose();
                        recipeViewItems[i] = null;
                    }
                    recipeViewItems.Clear();
                    recipeViewItems = null;
                }

                if (engineInfo != null)
                {
                    engineInfo.Dispose();
                    engineInfo = null;
                }

                recipePath = null;

                triggerSave = null;

                triggerLoad = null;
                _saveResult = default(bool?);
            }
            base.Dispose(disposing);

            isDisposed = true;
        }
        #endregion
    }
}
