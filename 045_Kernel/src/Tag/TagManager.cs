using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel.Helpers;

namespace Kernel.Tag
{
    /// <summary>
    /// Tag database of the product. An instance is a container of named tags: a tags document
    /// (.tg file, top level, no parent), a data type definition (.dt file) or an instance of a data
    /// type held as a member of another container. The static part is the registry of every loaded
    /// document and data type, the map of top-level tag names and the services that engines,
    /// editors and clients call on tags.
    /// </summary>
    [DataContract(Name = "TagManager", Namespace = "Kernel.Tag")]
    public partial class TagManager : AbstractTypeString, IReferencedObject, ITagComm
    {
        #region Constants

        public const string SYSTEM_TAGS_MANAGER = "SystemTags";

        #endregion

        #region Serializable members

        /// <summary>
        /// Data type of an instance; null for documents and data type definitions.
        /// </summary>
        [DataMember(Name = "Type", Order = 2)]
        private string _type;

        /// <summary>
        /// Member tags in document order.
        /// </summary>
        [DataMember(Name = "Tags", Order = 3)]
        private List<AbstractTypeString> m_oTags;

        [DataMember(Name = "Comm", Order = 4)]
        private string _comm;

        #endregion

        #region Working members

        private Dictionary<string, int> m_dIndexes;
        private int _version;
        private bool _isRoot;
        private bool _isCreatingUdt;
        private bool _retentiveValueChanged;
        private ICommURI m_oComm;
        private TagProperty m_oCommProperty;
        private bool _disposed;
        private List<ITypeString> _registeredTags;
        private TagsView m_oTagsView;

        #endregion

        #region Constructors

        public TagManager()
        {
            m_oTags = new List<AbstractTypeString>();
        }

        private TagManager(string name) : this()
        {
            _name = NormalizeName(name);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Full name: the document or data type name ("Folder/Doc"); for an instance the name of
        /// its container followed by its own, as tags are named ("Doc/Instance",
        /// "Doc/Instance.Member"). Never null.
        /// </summary>
        public string Name
        {
            get
            {
                if (_parent == null)
                    return _name ?? "";
                return _parent.Name + (_parent._parent == null ? "/" : ".") + AtomicName;
            }
        }

        /// <summary>
        /// Containing manager; null for documents and data type definitions.
        /// </summary>
        public TagManager Parent => _parent;

        /// <summary>
        /// Data type of an instance, null for documents and definitions.
        /// </summary>
        public override string StringType => _type;

        /// <summary>
        /// Member tags in document order.
        /// </summary>
        public IList<object> Tags
        {
            get
            {
                if (_isRoot)
                    return TagsMap.Values.ToList();
                if (m_oTagsView == null)
                    m_oTagsView = new TagsView(this);
                return m_oTagsView;
            }
        }

        public int Count => _isRoot ? TagsMap.Count : m_oTags.Count;

        /// <summary>
        /// Changes on every structural change (add, remove, clear, load). 0 for a manager that was
        /// just created and never filled or saved.
        /// </summary>
        public int Version => _isRoot ? SavedVersion : _version;

        /// <summary>
        /// Set by editors while a new data type is being built (Version is 0 then).
        /// </summary>
        public bool IsCreatingUdt
        {
            get => _isCreatingUdt;
            set => _isCreatingUdt = value;
        }

        /// <summary>
        /// Raised on the top manager when the value of a retentive member changed.
        /// </summary>
        public bool RetentiveValueChanged
        {
            get => _retentiveValueChanged;
            set => _retentiveValueChanged = value;
        }

        /// <summary>
        /// Every ITag below this manager, through nested managers and arrays.
        /// </summary>
        public IList<ITag> FlatTags
        {
            get
            {
                var list = new List<ITag>();
                foreach (object tag in Tags)
                    GetAllITags(tag as ITypeString, list);
                return list;
            }
        }

        /// <summary>
        /// Every dynamic vector below this manager.
        /// </summary>
        public IList<DynamicVector> FlatDynamicVectors
        {
            get
            {
                var list = new List<DynamicVector>();
                foreach (object tag in Tags)
                    CollectDynamicVectors(tag, list);
                return list;
            }
        }

        /// <summary>
        /// Communication of an instance ("Server\tGroup\tItem") as a tag property.
        /// </summary>
        public ITagProperty Comm
        {
            get
            {
                if (m_oCommProperty == null)
                {
                    m_oCommProperty = new TagProperty(this);
                    m_oCommProperty.Init(EnumTagType.String, (byte)PropArrayNames.Comm);
                    m_oCommProperty.ValueString = _comm ?? "";
                }
                return m_oCommProperty;
            }
        }

        public ICommURI CommUri
        {
            get
            {
                string uri = Comm.ValueString ?? "";
                if (m_oComm == null)
                    m_oComm = new CommURI(uri);
                else if (m_oComm.Uri != uri)
                    m_oComm.Uri = uri;
                return m_oComm;
            }
        }

        #endregion

        #region Tags access

        /// <summary>
        /// Member by name ('@' and case ignored). A dotted name walks nested managers.
        /// </summary>
        public object Get(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            name = name.Trim().TrimStart('@');
            if (_isRoot)
            {
                TagsMap.TryGetValue(name.ToUpper(), out object rootTag);
                return rootTag;
            }
            int index = GetTagIndex(name);
            if (index >= 0)
                return m_oTags[index];

            int dot = name.IndexOf('.');
            if (dot > 0 && Get(name.Substring(0, dot)) is TagManager member)
                return member.Get(name.Substring(dot + 1));
            return null;
        }

        /// <summary>
        /// Fast access used by compiled logic: the index is trusted while the dictionary version
        /// did not change, otherwise the name is searched.
        /// </summary>
        public object Get(string name, int index, int version)
        {
            if (!_isRoot && version == _version && index >= 0 && index < m_oTags.Count
                && string.Equals(((ITypeString)m_oTags[index]).AtomicName, name, StringComparison.OrdinalIgnoreCase))
                return m_oTags[index];
            return Get(name);
        }

        /// <summary>
        /// Resolves a tag reference ("Tag", "@Tag", "Tag[2].Member") against this manager; a top
        /// level manager also looks in every document. An unknown name gives the dummy tag.
        /// </summary>
        public ITag GetTag(string name, bool showMessage = false)
        {
            ITag tag = GetTagByFullName(name) as ITag;
            if (tag == null && _parent == null && !UDTs.ContainsValue(this))
                tag = GetRuntimeTagFromTagName(name) as ITag;
            if (tag != null)
                return tag;
            if (showMessage)
                Kernel.Helpers.Logger.Log(MessageSeverity.Warning, string.Format("{0}: {1}", StringTable.TagManager_InvalidTag, name));
            return DummyTag;
        }

        /// <summary>
        /// Resolves a reference with indexes and members inside this manager; null when unknown.
        /// </summary>
        public object GetTagByFullName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            string code = name.Trim();
            if (!code.StartsWith("@"))
                code = "@" + code;
            // A document prefix ("Doc/Tag") is resolved through the registry.
            if (code.Contains('/'))
                return GetRuntimeTagFromTagName(code);
            using (var enumerator = new GeneralTagEnumerator(code, this, null))
            {
                if (!enumerator.MoveNext() || !enumerator.Current.IsValid)
                    return Get(code);
                return enumerator.FindTag(enumerator.Current, false, true);
            }
        }

        public bool Contains(string name)
        {
            if (_isRoot)
                return !string.IsNullOrEmpty(name) && TagsMap.ContainsKey(name.TrimStart('@').ToUpper());
            return GetTagIndex(name) >= 0;
        }

        public bool CheckExists(string name)
        {
            return Contains(name);
        }

        public int GetTagIndex(string name)
        {
            if (string.IsNullOrEmpty(name) || _isRoot)
                return -1;
            name = name.Trim().TrimStart('@');
            if (m_dIndexes == null || m_dIndexes.Count != m_oTags.Count)
                RebuildIndexes();
            return m_dIndexes.TryGetValue(name, out int index) ? index : -1;
        }

        /// <summary>
        /// Appends a member under the given name.
        /// </summary>
        public void Add(string name, object tag)
        {
            if (!(tag is AbstractTypeString typeString))
                return;
            typeString.SetName(this, name);
            m_oTags.Add(typeString);
            Changed();
        }

        /// <summary>
        /// Replaces the member of the same name, or appends it.
        /// </summary>
        public void Set(string name, object tag)
        {
            int index = GetTagIndex(name);
            if (index < 0)
            {
                Add(name, tag);
                return;
            }
            if (!(tag is AbstractTypeString typeString))
                return;
            typeString.SetName(this, name);
            m_oTags[index] = typeString;
            Changed();
        }

        public bool Remove(string name)
        {
            int index = GetTagIndex(name);
            if (index < 0)
                return false;
            m_oTags.RemoveAt(index);
            Changed();
            return true;
        }

        /// <summary>
        /// Empties the manager; the tags themselves are kept alive (editors add them back).
        /// </summary>
        public void Clear()
        {
            m_oTags.Clear();
            Changed();
        }

        /// <summary>
        /// False when the type cannot be a member of this data type: itself or a type that contains
        /// this one (directly or through other types).
        /// </summary>
        public bool CanSaveDataType(string datatype)
        {
            if (string.IsNullOrEmpty(datatype) || TagFactory.IsAtomic(datatype))
                return true;
            return !UsesType(datatype, Name, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// New instance of this data type: a deep copy of the members typed with this name.
        /// </summary>
        public object CreateInstance()
        {
            var instance = (TagManager)Clone();
            instance._type = Name;
            return instance;
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves the top manager of this one to its file.
        /// </summary>
        public void Save()
        {
            TagManager top = this;
            while (top._parent != null)
                top = top._parent;
            if (top._isRoot)
                return;
            top.Save(UDTs.ContainsValue(top) || top._isCreatingUdt);
        }

        /// <summary>
        /// Writes the manager to its document (.tg) or data type (.dt) file and registers it.
        /// </summary>
        public void Save(bool isDTE)
        {
            if (_isRoot)
                return;
            bool wasRunning = IsSaveManagerRunning;
            IsSaveManagerRunning = true;
            try
            {
                string path = GetFilePath(Name, isDTE);
                string folder = System.IO.Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                lock (s_lock)
                {
                    // The tag model is a protobuf contract (member orders and ProtoInclude numbers of
                    // AbstractTypeString and its subclasses).
                    SkipTagConstructors();
                    using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                        ProtoBuf.Serializer.Serialize<AbstractTypeString>(stream, this);

                    if (_version == 0)
                        _version = 1;
                    _retentiveValueChanged = false;
                    _lateManagers.Remove(this);
                    Register(this, isDTE);
                    SavedVersion++;
                }
                OnTagManagerReloaded(Name);
            }
            catch (Exception e)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Error, e, "TagManager.Save " + Name);
            }
            finally
            {
                IsSaveManagerRunning = wasRunning;
            }
        }

        #endregion

        #region AbstractTypeString members

        public override void SetName(TagManager parent, string name)
        {
            base.SetName(parent, parent == null ? NormalizeName(name) : name);
        }

        public override object Clone()
        {
            var clone = (TagManager)base.Clone();
            clone._name = _name;
            clone._type = _type;
            clone._comm = Comm.ValueString;
            foreach (object tag in m_oTags)
            {
                object copy = tag is ICloneable cloneable ? cloneable.Clone() : tag;
                clone.Add(((ITypeString)tag).AtomicName, copy);
            }
            clone._version = _version;
            return clone;
        }

        public Kernel.Messages.EditorReference GetEditorReference()
        {
            TagManager top = this;
            while (top._parent != null)
                top = top._parent;
            if (top == this)
                return new Kernel.Messages.TagEditorReference(Name, "", UDTs.ContainsValue(this));
            return new Kernel.Messages.TagEditorReference(top.Name, AtomicName, UDTs.ContainsValue(top));
        }

        protected override void Deserialized(StreamingContext context)
        {
            base.Deserialized(context);
            if (m_oTags == null)
                m_oTags = new List<AbstractTypeString>();
            if (_comm == null)
                _comm = "";
            if (_type != null && _type.Contains("/"))
                _type = _type.Replace("/", "\\");
            m_oTags.RemoveAll(tag => tag == null);
            AttachMembers();
            m_dIndexes = null;
            _version = 1;
        }

        protected override void Serializing(StreamingContext context)
        {
            base.Serializing(context);
            if (m_oCommProperty != null)
                _comm = m_oCommProperty.ValueString ?? "";
        }

        public override void feedRetentiveLists(List<ITagProperty> listValue, List<ITagProperty> listParam)
        {
            foreach (object tag in m_oTags)
                (tag as AbstractTypeString)?.feedRetentiveLists(listValue, listParam);
        }

        public override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                foreach (object tag in m_oTags)
                    (tag as IDisposable)?.Dispose();
                m_oTags.Clear();
                m_dIndexes = null;
                if (m_oComm != null)
                {
                    m_oComm.Dispose();
                    m_oComm = null;
                }
                if (m_oCommProperty != null)
                {
                    m_oCommProperty.Dispose();
                    m_oCommProperty = null;
                }
            }
            _disposed = true;
            base.Dispose(disposing);
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Registry

        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, TagManager> s_managers = new Dictionary<string, TagManager>(NameComparer.Instance);
        private static readonly Dictionary<string, TagManager> s_udts = new Dictionary<string, TagManager>(NameComparer.Instance);
        private static Dictionary<string, object> s_tagsMap = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<TagManager> _lateManagers = new List<TagManager>();
        private static readonly TagManager s_root = new TagManager("") { _isRoot = true };
        private static bool s_initialized;
        private static bool s_isolated;
        private static bool s_createAllTags = true;
        private static Kernel.Clients.TagsClientEngine s_tagsClient;

        /// <summary>
        /// Dynamic vectors of the loaded documents by upper-cased full name (see GetVectorFullName).
        /// </summary>
        public static Dictionary<string, DynamicVector> m_dDynVectors = new Dictionary<string, DynamicVector>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loaded tags documents by name ("Folder/Doc"; case and separator style ignored).
        /// </summary>
        public static Dictionary<string, TagManager> Managers => s_managers;

        /// <summary>
        /// Loaded data type definitions by name.
        /// </summary>
        public static Dictionary<string, TagManager> UDTs => s_udts;

        /// <summary>
        /// Top-level tags of every loaded document by upper-cased name.
        /// </summary>
        public static Dictionary<string, object> TagsMap
        {
            get => s_tagsMap;
            set => s_tagsMap = value == null
                ? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                : new Dictionary<string, object>(value, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Names of the data types of the project (a new list on every call). Data types not
        /// loaded yet are read from the data types folder.
        /// </summary>
        public static IList<string> UDTList
        {
            get
            {
                var names = new List<string>();
                string root = Paths.UDTPath;
                foreach (string file in Paths.GetFiles(root, "*." + Paths.FILE_EXTENSION_DATATYPES, SearchOption.AllDirectories))
                    names.Add(ManagerNameFromPath(file, root));
                lock (s_lock)
                {
                    foreach (TagManager udt in s_udts.Values)
                        if (!names.Contains(udt.Name, NameComparer.Instance))
                            names.Add(udt.Name);
                }
                names.Sort(StringComparer.OrdinalIgnoreCase);
                return names;
            }
        }

        /// <summary>
        /// Incremented on every save, load or reset; engines and clients reload when it changes.
        /// </summary>
        public static int SavedVersion { get; private set; }

        /// <summary>
        /// True while a manager is being written.
        /// </summary>
        public static bool IsSaveManagerRunning { get; private set; }

        /// <summary>
        /// Loads every tags document of the project (and every data type when
        /// <paramref name="createAllTags"/> is set; other data types are loaded on first use). An
        /// isolated process (an engine out of the runtime) also opens the tags client so that its
        /// subscriptions reach the runtime. Nothing is done when already initialized.
        /// </summary>
        public static void Init(bool isolated, bool createAllTags)
        {
            lock (s_lock)
            {
                if (s_initialized)
                    return;
                s_isolated = isolated;
                s_createAllTags = createAllTags;
                if (isolated && s_tagsClient == null)
                {
                    try
                    {
                        s_tagsClient = new Kernel.Clients.TagsClientEngine();
                        s_tagsClient.Run(Kernel.Engine.EngType.Threaded);
                    }
                    catch (Exception e)
                    {
                        s_tagsClient = null;
                        Kernel.Helpers.Logger.Log(MessageSeverity.Error, e, "TagManager.Init");
                    }
                }
                if (createAllTags)
                {
                    string udtRoot = Paths.UDTPath;
                    foreach (string file in Paths.GetFiles(udtRoot, "*." + Paths.FILE_EXTENSION_DATATYPES, SearchOption.AllDirectories))
                        LoadManager(file, true);
                }
                string tagsRoot = Paths.TagsPath;
                foreach (string file in Paths.GetFiles(tagsRoot, "*." + Paths.FILE_EXTENSION_TAGS, SearchOption.AllDirectories))
                    LoadManager(file, false);
                s_initialized = true;
                SavedVersion++;
            }
            OnTagManagerReloaded("");
        }

        /// <summary>
        /// Forgets every loaded document and data type; the next Init or lookup reads the files
        /// again.
        /// </summary>
        public static void Reset()
        {
            lock (s_lock)
            {
                s_managers.Clear();
                s_udts.Clear();
                s_tagsMap = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                m_dDynVectors.Clear();
                _lateManagers.Clear();
                s_initialized = false;
                SavedVersion++;
            }
        }

        /// <summary>
        /// Reads every document again with the settings of the last Init.
        /// </summary>
        public static void Reload()
        {
            Reset();
            Init(s_isolated, s_createAllTags);
        }

        /// <summary>
        /// Reloads the documents from disk while no editor is writing them (the editors save under
        /// the same named mutex).
        /// </summary>
        public static void ReloadPersistent()
        {
            bool createdNew;
            using (var mutex = new System.Threading.Mutex(false, "ReloadPersistentTagManager", out createdNew))
            {
                bool owned = false;
                try
                {
                    owned = mutex.WaitOne(30000);
                    Reload();
                }
                catch (System.Threading.AbandonedMutexException)
                {
                    owned = true;
                    Reload();
                }
                finally
                {
                    if (owned)
                        mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Reads a tags document (or a data type) file without registering it.
        /// </summary>
        public static TagManager LoadFromFile(string path, bool isUDT)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            try
            {
                using (Stream stream = Paths.GetStream(path, FileMode.Open))
                {
                    if (stream == null || stream.Length == 0)
                        return null;
                    SkipTagConstructors();
                    if (!(ProtoBuf.Serializer.Deserialize<AbstractTypeString>(stream) is TagManager manager))
                        return null;
                    manager._name = ManagerNameFromPath(path, isUDT ? Paths.UDTPath : Paths.TagsPath);
                    manager._parent = null;
                    manager.m_oTags.RemoveAll(tag => tag == null);
                    manager.AttachMembers();
                    manager._version = 1;
                    return manager;
                }
            }
            catch (Exception e)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Error, e, "TagManager.LoadFromFile " + path);
                return null;
            }
        }

        /// <summary>
        /// Tags and vectors are read without running their constructors (their parameterless
        /// constructors leave the property table empty): their [OnDeserialized] handlers build it.
        /// </summary>
        private static void SkipTagConstructors()
        {
            if (s_tagConstructorsSkipped)
                return;
            foreach (Type type in typeof(AbstractTypeString).Assembly.GetTypes())
            {
                if (!type.IsAbstract && type != typeof(TagManager) && typeof(AbstractTypeString).IsAssignableFrom(type))
                    ProtoBuf.Meta.RuntimeTypeModel.Default[type].UseConstructor = false;
            }
            s_tagConstructorsSkipped = true;
        }

        private static bool s_tagConstructorsSkipped;

        /// <summary>
        /// Registered document (or data type) by name; a file not loaded yet is read and
        /// registered. Null when it does not exist.
        /// </summary>
        public static TagManager GetManager(string name, bool isUDT = false, bool showMessage = true)
        {
            if (name == null)
                return null;
            name = NormalizeName(name.Trim().TrimStart('@'));
            if (name.Length == 0)
                return null;
            lock (s_lock)
            {
                if ((isUDT ? s_udts : s_managers).TryGetValue(name, out TagManager manager))
                    return manager;
                string path = GetFilePath(name, isUDT);
                if (File.Exists(path) || Paths.Exists(path))
                {
                    manager = LoadFromFile(path, isUDT);
                    if (manager != null)
                    {
                        Register(manager, isUDT);
                        return manager;
                    }
                }
            }
            if (showMessage)
                Kernel.Helpers.Logger.Log(MessageSeverity.Warning, string.Format("TagManager: '{0}' not found", name));
            return null;
        }

        /// <summary>
        /// New empty document (or data type) named <paramref name="name"/>. It is registered when
        /// saved.
        /// </summary>
        public static TagManager CreateManager(string name, bool isUDT)
        {
            return new TagManager(name) { _isCreatingUdt = isUDT };
        }

        /// <summary>
        /// Unregisters a document or data type; its tags leave the name map.
        /// </summary>
        public static void RemoveManager(string name, bool isUDT, bool notify)
        {
            TagManager removed;
            lock (s_lock)
            {
                var registry = isUDT ? s_udts : s_managers;
                if (!registry.TryGetValue(NormalizeName(name), out removed))
                    return;
                registry.Remove(NormalizeName(name));
                if (!isUDT)
                    RemoveFromMaps(removed);
                _lateManagers.Remove(removed);
                SavedVersion++;
            }
            if (notify)
            {
                if (!isUDT)
                    NotifyListeners(removed.FlatTypeStrings(), System.Collections.Specialized.NotifyCollectionChangedAction.Remove);
                OnTagManagerReloaded(removed.Name);
            }
        }

        /// <summary>
        /// Renames a registered document or data type; instances of a renamed data type follow.
        /// </summary>
        public static void RenameManager(string oldName, string newName, bool isUDT)
        {
            if (string.IsNullOrEmpty(oldName) || string.IsNullOrEmpty(newName))
                return;
            TagManager manager;
            lock (s_lock)
            {
                var registry = isUDT ? s_udts : s_managers;
                if (!registry.TryGetValue(NormalizeName(oldName), out manager))
                    return;
                registry.Remove(NormalizeName(oldName));
                manager._name = NormalizeName(newName);
                registry[manager.Name] = manager;
                SavedVersion++;
            }
            if (isUDT)
                RenameType(oldName, newName);
            OnTagManagerReloaded(manager.Name);
        }

        /// <summary>
        /// The folder part of a reference: a document name, or "" for the set of every top-level
        /// tag.
        /// </summary>
        public static TagManager GetFolder(string path)
        {
            if (string.IsNullOrEmpty(path) || path == "/")
                return s_root;
            return GetManager(path, false, false);
        }

        /// <summary>
        /// Document that holds the top-level tag of a reference ("@Doc/Tag[1].Member" or
        /// "Tag.Member").
        /// </summary>
        public static TagManager GetManagerFromTagName(string tagName)
        {
            string main = MainTagName(tagName, out string folder);
            if (main == null)
                return null;
            if (!string.IsNullOrEmpty(folder))
            {
                TagManager manager = GetManager(folder, false, false);
                if (manager != null)
                    return manager;
            }
            return TagsMap.TryGetValue(main.ToUpper(), out object tag) ? ((ITypeString)tag).GetParent() : null;
        }

        /// <summary>
        /// File of the document (or data type) that holds <paramref name="manager"/>.
        /// </summary>
        public static string GetManagerPath(TagManager manager)
        {
            if (manager == null)
                return null;
            while (manager._parent != null)
                manager = manager._parent;
            return GetFilePath(manager.Name, UDTs.ContainsValue(manager));
        }

        /// <summary>
        /// Documents whose tags are kept unsaved (dynamic vectors changed without saving) are
        /// written now.
        /// </summary>
        public static void SaveLateManagersList()
        {
            List<TagManager> late;
            lock (s_lock)
            {
                late = _lateManagers.ToList();
                _lateManagers.Clear();
            }
            foreach (TagManager manager in late)
                manager.Save(false);
        }

        /// <summary>
        /// Drops the document of <paramref name="path"/> from the list of documents waiting to be
        /// saved.
        /// </summary>
        public static void RemoveManagersToSave(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            string name = ManagerNameFromPath(path, Paths.TagsPath);
            lock (s_lock)
                _lateManagers.RemoveAll(manager => NameComparer.Instance.Equals(manager.Name, name));
        }

        /// <summary>
        /// Copy of the name map without the tags of <paramref name="managerName"/>.
        /// </summary>
        public static Dictionary<string, object> RetrieveOtherTagsMap(string managerName)
        {
            var map = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, object> entry in TagsMap)
            {
                TagManager parent = (entry.Value as ITypeString)?.GetParent();
                if (parent == null || !NameComparer.Instance.Equals(parent.Name, managerName))
                    map[entry.Key] = entry.Value;
            }
            return map;
        }

        /// <summary>
        /// Adds top-level tags to the name map.
        /// </summary>
        public static void AddTagsinTagsMap(IList<object> tags)
        {
            if (tags == null)
                return;
            lock (s_lock)
            {
                foreach (object tag in tags)
                {
                    if (tag is ITypeString typeString && !string.IsNullOrEmpty(typeString.AtomicName))
                        s_tagsMap[typeString.AtomicName.ToUpper()] = tag;
                }
            }
        }

        #endregion

        #region Registry helpers

        private static void LoadManager(string path, bool isUDT)
        {
            TagManager manager = LoadFromFile(path, isUDT);
            if (manager != null)
                Register(manager, isUDT);
        }

        /// <summary>
        /// Registers a document (replacing a previous one of the same name) and maps its tags.
        /// </summary>
        private static void Register(TagManager manager, bool isUDT)
        {
            List<ITypeString> removed;
            List<ITypeString> added;
            lock (s_lock)
            {
                if (isUDT)
                {
                    s_udts[manager.Name] = manager;
                    return;
                }
                List<ITypeString> before = new List<ITypeString>();
                if (s_managers.TryGetValue(manager.Name, out TagManager previous))
                {
                    before = previous._registeredTags ?? before;
                    RemoveFromMaps(previous);
                }
                s_managers[manager.Name] = manager;
                foreach (object tag in manager.m_oTags)
                {
                    if (tag is ITypeString typeString && !string.IsNullOrEmpty(typeString.AtomicName))
                        s_tagsMap[typeString.AtomicName.ToUpper()] = tag;
                }
                foreach (DynamicVector vector in manager.FlatDynamicVectors)
                    m_dDynVectors[GetVectorFullName(vector).ToUpper()] = vector;
                List<ITypeString> after = manager.FlatTypeStrings();
                manager._registeredTags = after;
                var beforeSet = new HashSet<ITypeString>(before);
                var afterSet = new HashSet<ITypeString>(after);
                removed = before.Where(tag => !afterSet.Contains(tag)).ToList();
                added = after.Where(tag => !beforeSet.Contains(tag)).ToList();
            }
            // Engines learn only what changed (a save of unchanged tags notifies nothing).
            if (s_initialized)
            {
                NotifyListeners(removed, System.Collections.Specialized.NotifyCollectionChangedAction.Remove);
                NotifyListeners(added, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            }
        }

        private static void RemoveFromMaps(TagManager manager)
        {
            foreach (string key in s_tagsMap.Where(entry => (entry.Value as ITypeString)?.GetParent() == manager).Select(entry => entry.Key).ToList())
                s_tagsMap.Remove(key);
            foreach (string key in m_dDynVectors.Where(entry => TopManager(entry.Value) == manager).Select(entry => entry.Key).ToList())
                m_dDynVectors.Remove(key);
        }

        /// <summary>
        /// Every tag, dynamic vector and instance below this manager.
        /// </summary>
        private List<ITypeString> FlatTypeStrings()
        {
            var list = new List<ITypeString>();
            foreach (object tag in m_oTags)
                CollectTypeStrings(tag as ITypeString, list);
            return list;
        }

        private static void CollectTypeStrings(ITypeString tag, List<ITypeString> list)
        {
            if (tag is ITag || tag is DynamicVector)
                list.Add(tag);
            if (tag is TagManager manager)
            {
                list.Add(manager);
                foreach (object member in manager.m_oTags)
                    CollectTypeStrings(member as ITypeString, list);
            }
            else if (tag is AbstractVector vector && vector.GetTags() != null)
            {
                foreach (AbstractTypeString element in vector.GetTags())
                    CollectTypeStrings(element, list);
            }
        }

        private static TagManager TopManager(ITypeString tag)
        {
            TagManager manager = tag?.GetParent();
            while (manager != null && manager._parent != null)
                manager = manager._parent;
            return manager;
        }

        /// <summary>
        /// Name of a manager: "/" separators, no leading or trailing separator.
        /// </summary>
        private static string NormalizeName(string name)
        {
            if (name == null)
                return null;
            return name.Replace('\\', '/').Trim('/');
        }

        private static string ManagerNameFromPath(string path, string root)
        {
            string name = path;
            if (!string.IsNullOrEmpty(root) && name.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                name = name.Substring(root.Length);
            int dot = name.LastIndexOf('.');
            if (dot > 0)
                name = name.Substring(0, dot);
            return NormalizeName(name);
        }

        private static string GetFilePath(string name, bool isUDT)
        {
            string file = NormalizeName(name).Replace('/', System.IO.Path.DirectorySeparatorChar) + "."
                + (isUDT ? Paths.FILE_EXTENSION_DATATYPES : Paths.FILE_EXTENSION_TAGS);
            return isUDT ? Paths.AppendUDTPath(file) : Paths.AppendTagsPath(file);
        }

        /// <summary>
        /// Re-attaches the members to this manager (the parent link is not stored), nested
        /// instances included.
        /// </summary>
        private void AttachMembers()
        {
            foreach (AbstractTypeString tag in m_oTags)
            {
                tag.SetName(this, tag.AtomicName);
                (tag as TagManager)?.AttachMembers();
            }
        }

        /// <summary>
        /// The members seen as a list of objects (the type the editors and services use).
        /// </summary>
        private sealed class TagsView : IList<object>
        {
            private readonly TagManager _owner;

            public TagsView(TagManager owner)
            {
                _owner = owner;
            }

            public object this[int index]
            {
                get => _owner.m_oTags[index];
                set => _owner.Set(((ITypeString)_owner.m_oTags[index]).AtomicName, value);
            }

            public int Count => _owner.m_oTags.Count;
            public bool IsReadOnly => false;
            public void Add(object item) => _owner.Add((item as ITypeString)?.AtomicName, item);
            public void Clear() => _owner.Clear();
            public bool Contains(object item) => item is AbstractTypeString tag && _owner.m_oTags.Contains(tag);
            public void CopyTo(object[] array, int arrayIndex)
            {
                for (int i = 0; i < _owner.m_oTags.Count; i++)
                    array[arrayIndex + i] = _owner.m_oTags[i];
            }
            public IEnumerator<object> GetEnumerator() => _owner.m_oTags.Cast<object>().GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            public int IndexOf(object item) => item is AbstractTypeString tag ? _owner.m_oTags.IndexOf(tag) : -1;

            public void Insert(int index, object item)
            {
                if (!(item is AbstractTypeString tag))
                    return;
                tag.SetName(_owner, tag.AtomicName);
                _owner.m_oTags.Insert(index, tag);
                _owner.Changed();
            }

            public bool Remove(object item)
            {
                if (!(item is AbstractTypeString tag) || !_owner.m_oTags.Remove(tag))
                    return false;
                _owner.Changed();
                return true;
            }

            public void RemoveAt(int index)
            {
                _owner.m_oTags.RemoveAt(index);
                _owner.Changed();
            }
        }

        /// <summary>
        /// Compares manager names ignoring case and separator style.
        /// </summary>
        private sealed class NameComparer : IEqualityComparer<string>
        {
            public static readonly NameComparer Instance = new NameComparer();

            public bool Equals(string x, string y)
            {
                return string.Equals(NormalizeName(x), NormalizeName(y), StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(string obj)
            {
                return (NormalizeName(obj) ?? "").ToUpperInvariant().GetHashCode();
            }
        }

        #endregion

        #region Private helpers

        private void Changed()
        {
            m_dIndexes = null;
            _version++;
        }

        private void RebuildIndexes()
        {
            var indexes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < m_oTags.Count; i++)
            {
                string name = (m_oTags[i] as ITypeString)?.AtomicName;
                if (name != null && !indexes.ContainsKey(name))
                    indexes.Add(name, i);
            }
            m_dIndexes = indexes;
        }

        private static void CollectDynamicVectors(object tag, List<DynamicVector> list)
        {
            if (tag is DynamicVector dynamicVector)
            {
                list.Add(dynamicVector);
                foreach (AbstractTypeString element in dynamicVector.GetTags())
                    CollectDynamicVectors(element, list);
            }
            else if (tag is AbstractVector vector)
            {
                foreach (AbstractTypeString element in vector.GetTags())
                    CollectDynamicVectors(element, list);
            }
            else if (tag is TagManager manager)
            {
                foreach (object member in manager.m_oTags)
                    CollectDynamicVectors(member, list);
            }
        }

        /// <summary>
        /// True when data type <paramref name="type"/> is, or contains a member of, type
        /// <paramref name="searched"/>.
        /// </summary>
        private static bool UsesType(string type, string searched, HashSet<string> visited)
        {
            if (string.Compare(NormalizeName(type), NormalizeName(searched), true) == 0)
                return true;
            if (!visited.Add(type) || !UDTs.TryGetValue(NormalizeName(type), out TagManager definition))
                return false;
            foreach (object member in definition.m_oTags)
            {
                string memberType = (member as ITypeString)?.StringType;
                if (!string.IsNullOrEmpty(memberType) && !TagFactory.IsAtomic(memberType) && UsesType(memberType, searched, visited))
                    return true;
            }
            return false;
        }

        #endregion
    }
}
