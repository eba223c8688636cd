/*
 * Holds the settings of one document in the editor: a server address and port, plus an enable
 * condition that is compiled into a DLL through a logical expression. Setting Enable refreshes the
 * expression's source code, and Save runs BuildDll before the base class persists the document.
 * Tag search scans the Enable text line by line and, when asked to replace, rewrites one match and
 * saves again. The editor gets the tags of this document's server and group through
 * getLogicalObjects, and BrowseItem lets the user pick an item from the server. Dispose releases
 * the expression and the compiler that the build created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ConfigSuite;
using ConfigSuite.Internationalization;

using Editors;

using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers;

namespace VXLEditor
{
    /// <summary>
    /// KnownType is needed because enableLogic is declared as the ILogicalExpr interface, and the
    /// data contract serializer can only write or read it as a listed concrete type. Foreground,
    /// the compiler and isDisposed carry no DataMember, so they are not stored.
    /// </summary>
    [DataContract(Name = "VXLDocument", Namespace = "VXLEditor")]
    [KnownType(typeof(LogicalExpr))]
    public class VXLDocument : AbstractDocument, Kernel.Tag.IReferencedObject
    {
        #region contructor

        public VXLDocument()
            : base()
        {
            // A new document starts with port 1, an enable condition of "TRUE" and black text
            // (Foreground).
            serverPort = 1;
            enable = "TRUE";
        }

        /// <summary>
        /// Sets the same defaults as the parameterless constructor and also records whether the
        /// document is backed by a file.
        /// </summary>
        public VXLDocument(bool hasFile)
            : base()
        {
            serverPort = 1;
            enable = "TRUE";
            HasFile = hasFile;
        }

        #endregion contructor

        [DataMember(Name = "ServerIP")]
        string serverIP;
        public string ServerIP
        {
            get
            {
                // An unset or empty address reads as "localhost". With serverIP null and port 1,
                // ServerFullAddress gives "localhost:1".
                return string.IsNullOrEmpty(serverIP) ? "localhost" : serverIP;
            }
            set
            {
                if (serverIP != value)
                {
                    SetChanging("ServerIP");
                    serverIP = value;
                    SetChanged("ServerIP");
                }
            }
        }

        [DataMember(Name = "ServerPort")]
        ushort serverPort;
        public ushort ServerPort
        {
            get
            {
                return serverPort;
            }
            set
            {
                if (serverPort != value)
                {
                    SetChanging("ServerPort");
                    serverPort = value;
                    SetChanged("ServerPort");
                }
            }
        }

        [DataMember(Name = "Enable")]
        string enable;


        // Typed object (a Brush) so that the document loads where WPF is missing (the Linux
        // runtime); black until set.
        object foreground;
        public object Foreground
        {
            // Created lazily, so it can be null again after Dispose and still read as Black the
            // next time.
            get { return foreground ?? (foreground = Brushes.Black); }
            set
            {
                if (foreground != value)
                {
                    // IsDirty is saved before SetChanged and restored after it, so a colour change
                    // leaves the document's dirty state as it was. No SetChanging call is made for
                    // this property.
                    bool tmpIsChanged = IsDirty;
                    foreground = value;
                    SetChanged("Foreground");
                    IsDirty = tmpIsChanged;
                }
            }
        }

        public string ServerFullAddress
        {
            get { return ServerIP + ':' + serverPort.ToString(); }
        }

        public string Enable
        {
            get
            {
                return enable ?? "";
            }
            set
            {
                if (enable != value)
                {
                    SetChanging("Enable");
                    enable = value;
                    SetChanged("Enable");
                    // Keeps the expression's source in step with the new text right after the
                    // change is announced.
                    ValidateEnableLogic();
                }
            }
        }

        /// <summary>
        /// Creates enableLogic on first use, named after the compiled group name plus "_Enable",
        /// then copies Enable into it as source.
        /// </summary>
        void ValidateEnableLogic()
        {
            if (enableLogic == null)
                enableLogic = logicalFactory.CreateExpr(Paths.ReturnCompiledGroupName(FullName, Editor.DocDirectory) + "_Enable", false);

            // A text that parses as a boolean is stored in lower case, so "TRUE" or "True" becomes
            // "true". Any other text, including the "" returned when enable is null, is copied as
            // it is.
            if (bool.TryParse(Enable, out _))
            {
                enableLogic.SourceCode = Enable.ToLower();
                return;
            }

            enableLogic.SourceCode = Enable;
        }

        [DataMember(Name = "EnableLogic")]
        ILogicalExpr enableLogic;

        public ILogicalExpr EnableLogic
        {
            get { return enableLogic; }
        }

        public override void Save()
        {
            // The DLL is built before the base class saves, so the saved document and the compiled
            // enable logic match.
            BuildDll();
            base.Save();
        }

        /// <summary>
        /// Static, so every VXLDocument shares this one factory for expressions and compilers.
        /// </summary>
        static LogicalFactory logicalFactory = new LogicalFactory();

        /// <summary>
        /// Replaced by a new compiler on each BuildDll call and released in Dispose.
        /// </summary>
        ILogicalCompiler compiler;

        bool isDisposed;

        /// <summary>
        /// Gathers, from every registered TagManager, the tags whose communication server is the
        /// editor's server and whose group is this document's full name.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {

            List<object> result = new List<object>();
            Dictionary<string, TagManager> managers = TagManager.Managers;
            // Any exception stops the scan, and the tags gathered up to that point are returned.
            try
            {
                foreach (TagManager tm in managers.Values)
                {
                    IList<object> tags = tm.Tags;
                    for (int i = 0; i < tags.Count; i++)
                    {
                        ITag tag = tags[i] as ITag;
                        if (tag.CommUri.Server == Editor.Server && tag.CommUri.Group == FullNameDocument)
                            result.Add(tag);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public override string getLogicalObjectDescription(object logicalObject)
        {
            if (logicalObject is ITag)
                return (logicalObject as ITag).Name.ValueString;
            return logicalObject.ToString();
        }

        public override object getLogicalObjectIcon(object logicalObject)
        {
            // Every logical object gets the same communication icon, whatever the argument.
            return WPFHelpers.Res.LoadBmpPackedImage("/Icons/Comm.ico", "VXLEditor");
        }
        public override Uri getLogicalObjectIconUri(object logicalObject)
        {
            return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/Comm.ico", "VXLEditor");
        }

        /// <summary>
        /// Lets the user browse the server over TCP for an item. parent must be a Window whose
        /// Content is a Panel; otherwise the cast throws and the catch returns item unchanged.
        /// </summary>
        public override string BrowseItem(object parent, string item)
        {
            try
            {
                OPCBrowser.BrowserControl browserControl;

                // The WinForms browser control is placed in a hidden WindowsFormsHost that is
                // attached to the window's panel for the duration of the call. It is taken out and
                // disposed afterwards.
                System.Windows.Forms.Integration.WindowsFormsHost host = new System.Windows.Forms.Integration.WindowsFormsHost();
                browserControl = new OPCBrowser.BrowserControl();
                host.Child = browserControl;
                (((Window)parent).Content as System.Windows.Controls.Panel).Children.Add(host);
                host.Visibility = System.Windows.Visibility.Hidden;

                double x = 0, y = 0;

                OPCBrowser.BrowseData br = browserControl.BrowseTCP(ServerIP, ServerPort.ToString(), item, 0, x, y);

                (((Window)parent).Content as System.Windows.Controls.Panel).Children.Remove(host);
                host.Dispose();

                // An empty selection keeps the item that was passed in.
                if (br.SelectedItem.Length > 0)
                    return br.SelectedItem;
                else
                    return item;
            }
            catch (Exception)
            {
                return item;
            }

        }

        /// <summary>
        /// Collects tag references from the Enable text and, when replace is set, rewrites a match
        /// in it. Returns the references found.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> references = new List<MessageData>();

            bool dirty = false;
            int initialRefCount = 0;
            // Enable is only searched when it holds '@', which marks a tag.
            if (Enable.Contains('@'))
            {
                // The count before searching shows whether this search added any references.
                initialRefCount = references.Count;
                SearchTags(searchEntry, Enable, references, GetEditorReference("Enabled"), isCaseSensitive, isMatchWholeWord);
                if (replace && references.Count > initialRefCount)
                {
                    dirty = true;
                    VXLEditorReference edRef = (VXLEditorReference)references[references.Count - 1].m_Reference;
                    // Outside whole-word mode only the matched text inside the tag is replaced by
                    // newName, so the character at Column itself (the leading '@') is kept. Only
                    // the last reference added is replaced, so when Enable holds several matches
                    // only one is rewritten per call.
                    Enable = ReplaceTagMatch(Enable, edRef.Column, edRef.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                }
            }

            getSourceAlarmReferences(references, searchEntry, isCaseSensitive, isMatchWholeWord);

            // After a replacement, Save runs through the current thread's dispatcher. This
            // rebuilds the DLL and stores the new text.
            if (dirty)
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    Save();
                }));

            return references;
        }

        /// <summary>
        /// Splits property on '\n' and walks the tags of each line with a TagEnumerator. Each match
        /// is added to list as a VXLEditorReference that carries ed's info, the tag's position in
        /// its line, a length and the tag text. ed must be a VXLEditorReference, or the cast
        /// throws.
        /// </summary>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed,
            bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1,
            int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            // Text with no '@' cannot hold a tag, so nothing is added.
            if (string.IsNullOrEmpty(property) || !property.Contains('@')) return;

            foreach (string line_ in property.Split(new char[] { '\n' }).ToList())
            {
                TagEnumerator te = new TagEnumerator(line_);

                while (te.MoveNext())
                {
                    string tagInProperty = "";
                    string searchEntryTag = "";
                    // Without case sensitivity, both sides are upper-cased, so "pump" matches
                    // "@PUMP".
                    if (isCaseSensitive)
                    {
                        tagInProperty = te.Current.TagFull;
                        searchEntryTag = searchEntry;
                    }
                    else
                    {
                        tagInProperty = te.Current.TagFull.ToUpper();
                        searchEntryTag = searchEntry.ToUpper();
                    }
                    // A single leading '@' is removed from both sides, so "@Pump" and "Pump"
                    // compare alike.
                    if (tagInProperty.StartsWith('@'.ToString())) tagInProperty = tagInProperty.Substring(1);
                    if (searchEntryTag.StartsWith('@'.ToString())) searchEntryTag = searchEntryTag.Substring(1);

                    // Whole-word mode needs exact equality, or the entry "*" to match every tag.
                    // The recorded length is the full tag length.
                    if (isMatchWholeWord)
                    {
                        if (tagInProperty.Equals(searchEntryTag) || searchEntry == "*")
                        {
                            VXLEditorReference prr = new VXLEditorReference(
                                                    ((VXLEditorReference)ed).GetReferenceInfo(),
                                                    te.Current.Position,
                                                    te.Current.TagFull.Length,
                                                    tagInProperty);
                            list.Add(CreateTagReference(te.Current.TagFull, prr));
                        }
                    }
                    else
                    {
                        // Only true when the entry began with "@@". For example, "@@Mot" becomes
                        // "@Mot" above and "Mot" here, and it then matches tags that begin with
                        // "Mot".
                        if (searchEntryTag.StartsWith('@'.ToString()))
                        {
                            searchEntryTag = searchEntryTag.Substring(1);
                            if (tagInProperty.StartsWith(searchEntryTag) || searchEntry == "@*")
                            {
                                VXLEditorReference prr = new VXLEditorReference(
                                    ((VXLEditorReference)ed).GetReferenceInfo(),
                                    te.Current.Position,
                                    searchEntry.Length + 1,
                                    tagInProperty);
                                list.Add(CreateTagReference(te.Current.TagFull, prr));
                            }
                        }
                        else if (searchEntryTag.StartsWith("*") && searchEntryTag.EndsWith("*"))
                        {
                            // "*Pump*" drops every '*' and matches any tag that contains "Pump".
                            searchEntryTag = searchEntryTag.Replace("*", "");
                            if (tagInProperty.Contains(searchEntryTag))
                            {
                                VXLEditorReference prr = new VXLEditorReference(
                                    ((VXLEditorReference)ed).GetReferenceInfo(),
                                    te.Current.Position,
                                    searchEntry.Length + 1,
                                    tagInProperty);
                                list.Add(CreateTagReference(te.Current.TagFull, prr));
                            }
                        }
                        else if (searchEntryTag.StartsWith("*"))
                        {
                            // "*Pump" keeps "Pump" and matches tags that end with it.
                            searchEntryTag = searchEntryTag.Substring(1);
                            if (tagInProperty.EndsWith(searchEntryTag))
                            {
                                VXLEditorReference prr = new VXLEditorReference(
                                    ((VXLEditorReference)ed).GetReferenceInfo(),
                                    te.Current.Position,
                                    searchEntry.Length + 1,
                                    tagInProperty);
                                list.Add(CreateTagReference(te.Current.TagFull, prr));
                            }
                        }
                        else if (searchEntryTag.EndsWith("*"))
                        {
                            // "Pump*" becomes "Pump" and matches tags that begin with it.
                            searchEntryTag = searchEntryTag.Replace("*", "");
                            if (tagInProperty.StartsWith(searchEntryTag)) // <-- Match
                            {
                                VXLEditorReference prr = new VXLEditorReference(
                                    ((VXLEditorReference)ed).GetReferenceInfo(),
                                    te.Current.Position,
                                    searchEntry.Length + 1,
                                    tagInProperty);
                                list.Add(CreateTagReference(te.Current.TagFull, prr));
                            }
                        }
                        else if (tagInProperty.Contains(searchEntryTag))
                        {
                            VXLEditorReference prr = new VXLEditorReference(
                                    ((VXLEditorReference)ed).GetReferenceInfo(),
                                    te.Current.Position,
                                    searchEntry.Length + 1,
                                    tagInProperty);
                            list.Add(CreateTagReference(te.Current.TagFull, prr));
                        }

                    }
                }
                te.Dispose();
                te = null;
            }
        }

        private void getSourceAlarmReferences(List<MessageData> momentaryReferences, string pattern, bool isCaseSensitive, bool isMatchWholeWord)
        {
        }

        public override EditorReference GetEditorReference()
        {
            return new VXLEditorReference();
        }
        /// <summary>
        /// The info string becomes the reference's info, and SearchTags copies it into every
        /// reference it builds.
        /// </summary>
        public EditorReference GetEditorReference(string info)
        {
            return new VXLEditorReference(info);
        }

        /// <summary>
        /// Adds to the base validation a check of the tags in the enable field. A null or empty
        /// field, or a literal TRUE or FALSE in any case, needs no check.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool result = base.Validate(ref errors, detailedValition);

            if (!string.IsNullOrEmpty(enable))
            {
                if (enable.ToUpper().Equals("FALSE")) return result;
                if (enable.ToUpper().Equals("TRUE")) return result;

                TagEnumerator te = new TagEnumerator(enable);

                while (te.MoveNext())
                {
                    if (te.Current != null)
                    {
                        // Each tag with an error code other than NoError adds one message in the
                        // form "key - value", naming the document and the "Enable" property, and
                        // makes the result false.
                        if (te.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                        {
                            errors.Add(new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, string.Format("{0} - {1}", te.Current.ErrorCode.Key, te.Current.ErrorCode.Value), Name, "Enable"), FullNameDocument, GetEditorReference("Enable")));
                            result = false;
                        }
                    }
                }
                te.Dispose();
                te = null;
            }

            return result;
        }

        /// <summary>
        /// Compiles the enable expression into a DLL in the document's folder. When isRuntime is
        /// set and the DLL file already exists, it is loaded instead of compiled.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            compiler = logicalFactory.CreateCompiler(true);
            compiler.GenerateDll = true;
            var groupName = Paths.ReturnCompiledGroupName(Name, Editor.DocDirectory);
            compiler.Name = groupName;
            compiler.Path = Folder;
            // Makes sure enableLogic exists and holds the current Enable text before it becomes
            // the compiler's only unit.
            ValidateEnableLogic();
            compiler.Units.Add(enableLogic);

            if (isRuntime && File.Exists(System.IO.Path.Combine(Folder, "ValroVo.CustomLogic." + Name) + ".dll"))
                return compiler.Load();

            return compiler.Compile(true);
        }

        #region IDisposable Members

        /// <summary>
        /// Runs only once. With disposing set, it releases the expression and the compiler and
        /// clears the text fields. The base class is always disposed before the flag is set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (isDisposed)
                return;

            // If disposing equals true, dispose all managed resources.
            if (disposing)
            {
                if (enableLogic != null)
                {
                    enableLogic.Dispose();
                    enableLogic = null;
                }

                if (compiler != null)
                {
                    compiler.Dispose();
                    compiler = null;
                }

                enable = null;
                foreground = null;
                serverIP = null;
            }

            base.Dispose(disposing);

            // Note disposing has been done.
            isDisposed = true;
        }

        #endregion
    }
}
