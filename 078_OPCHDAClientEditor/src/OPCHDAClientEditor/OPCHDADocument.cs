/*
 * Keeps one OPC HDA client configuration (server, remote PC, trigger, action, enable expression
 * and item list) in a contract object. It reads that configuration from XML with a
 * DataContractSerializer, writes it through the contract, and compiles the enable expression into
 * a logic assembly before each write. The editor passes its edited rows to SaveAs, which checks
 * them for overlapping tag names, records a per-tag action, copies the header fields into the
 * contract and then saves. Tag search and rename walk the tags known to TagManager and keep those
 * whose communication URI names the "OpcHDA" server. For those tags they match the search text in
 * the tag, start-time and end-time names, and in this document's own Enable and Trigger fields.
 * After a rename the document saves itself and refreshes registered views through FillViewEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Editors;
using Editors.Controls;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Memento;
using WPFHelpers;
using WPFHelpers.Dialogs;
using OPCHDAClientEditor.Controls;
using OPCHDAClientEditor.OPCHDAKernel;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace OPCHDAClientEditor
{
    /// <summary>
    /// Of the fields shown, only the driver-device flag carries DataMember; the HDA configuration
    /// itself is read and written through contract.OPCHDASerialization.
    /// </summary>
    [DataContract(Name = "OPCHDADocument", Namespace = "OPCHDAClientEditor")]
    public class OPCHDADocument : AbstractDocument, IReferencedObject, IHDADocumentHelper
    {
        #region Properties and Attributes

        [DataMember(Name = "IsDriverDevice")]

        private bool m_bIsDriverDevice;

        /// <summary>
        /// Owns the serialized properties. Open replaces its OPCHDASerialization and points its
        /// Document back at this instance. Most members dereference contract and
        /// contract.OPCHDASerialization without a null check, and Dispose sets contract to null.
        /// </summary>
        public OPCHDA_Contract contract;

        /// <summary>
        /// GetTagReferences raises this with fillRows false after a rename has changed the
        /// document.
        /// </summary>
        public delegate void FillView(OPCHDADocument sender, bool fillRows);

        private event FillView _fillViewEvent;

        /// <summary>
        /// Each accessor reads the current delegate, builds the combined one and publishes it with
        /// Interlocked.CompareExchange. If another thread changed the field between the read and
        /// the exchange, the returned delegate differs from the one read, and the loop retries with
        /// the fresh value, so no concurrent subscription is lost.
        /// </summary>
        public event FillView FillViewEvent
        {
            add
            {
                FillView previousHandler = _fillViewEvent;
                FillView newEventHandler;
                FillView eventHandler = null;

                do
                {
                    previousHandler = _fillViewEvent;
                    newEventHandler = (FillView)Delegate.Combine(previousHandler, value);
                    eventHandler = Interlocked.CompareExchange(ref _fillViewEvent, newEventHandler, previousHandler);
                } while (previousHandler != eventHandler);
            }

            // Mirrors add with Delegate.Remove. Removing a handler that is not in the list leaves
            // the delegate unchanged.
            remove
            {
                FillView previousHandler = _fillViewEvent;
                FillView newEventHandler;
                FillView eventHandler = null;

                do
                {
                    previousHandler = _fillViewEvent;
                    newEventHandler = (FillView)Delegate.Remove(previousHandler, value);
                    eventHandler = Interlocked.CompareExchange(ref _fillViewEvent, newEventHandler, previousHandler);
                } while (previousHandler != eventHandler);
            }
        }

        /// <summary>
        /// Keeps at most one listener per handler method. While
        /// LogicalCompiler.ValidatingApplication is set, nothing is registered. Otherwise, every
        /// listener with the same method is removed first and then handler is added. Because the
        /// match is by method only, registering a second view of the same class replaces the first
        /// view's listener.
        /// </summary>
        public void RegisterFillViewEvent(FillView handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (_fillViewEvent != null)
                UnregisterFillViewEvent(handler);

            FillViewEvent += handler;
        }

        /// <summary>
        /// Compares MethodInfo only, not the target object, so every listener whose method equals
        /// handler.Method is removed, whichever instance it belongs to. The loop walks a snapshot
        /// from GetInvocationList, so removing entries inside it does not disturb the iteration.
        /// </summary>
        public void UnregisterFillViewEvent(FillView handler)
        {
            if (_fillViewEvent != null)
            {
                Delegate[] invocationList = _fillViewEvent.GetInvocationList();
                Delegate currentListener = null;
                for (int listenerCount = 0; listenerCount < invocationList.Length; listenerCount++)
                {
                    currentListener = invocationList[listenerCount];

                    if (currentListener.Method == handler.Method)
                    {
                        FillViewEvent -= (FillView)currentListener;
                    }
                }
            }
        }

        /// <summary>
        /// Only subscribes when enable logic exists; this document is passed as the owner, together
        /// with the activate flag.
        /// </summary>
        public override void Subscribe(IEngine eng, bool activate)
        {
            if (contract.OPCHDASerialization.EnableLogic != null)
                contract.OPCHDASerialization.EnableLogic.Subscribe(eng, this, 2, activate);
        }

        /// <summary>
        /// Clear the expression
        /// </summary>
        public void ClearExpression()
        {
            // Unloads the compiler built by BuildDll; before the first build m_pCompiler is null
            // and the call does nothing.
            if (m_pCompiler != null)
                m_pCompiler.Unload();
        }

        /// <summary>
        /// Gets the result of the algorithm execution
        /// </summary>
        public bool Expression
        {
            // Runs the enable logic on every read; EnableLogic must be set, since there is no null
            // check here.
            get { return contract.OPCHDASerialization.EnableLogic.Execute<bool>(); }
        }

        /// <summary>
        /// Evaluates the enable based on the enable logic unit
        /// </summary>
        public void EnableChanged()
        {
            // Stores the bool result as text, so Enable becomes "True" or "False". Validate
            // accepts these in any case without parsing them as tags.
            contract.OPCHDASerialization.Enable = contract.OPCHDASerialization.EnableLogic.Execute<bool>().ToString();
        }

        public OPCHDADocument()
        {
            // A fresh contract gives Open a non-null OPCHDASerialization, whose runtime type
            // chooses the serializer.
            contract = new OPCHDA_Contract();
        }

        public bool IsDriverDevice
        {
            get { return m_bIsDriverDevice; }
            set { m_bIsDriverDevice = value; }
        }

        public string GetHDADocAction()
        {
            return contract.OPCHDASerialization.Action;
        }

        public string GetServer()
        {
            return contract.OPCHDASerialization.Server;
        }

        public string GetRemotePC()
        {
            return contract.OPCHDASerialization.RemotePC;
        }

        #region Document Methods

        /// <summary>
        /// Loads the configuration at path into the contract while holding a named mutex. On
        /// success it returns this instance with HasFile and Path set. On any exception it logs a
        /// warning and returns null, leaving Path and HasFile unchanged. Because the stream is
        /// opened with OpenOrCreate, a missing path is opened as a new file rather than failing at
        /// open time.
        /// </summary>
        public override IDocument Open(string path)
        {
            IDocument myChildDoc = null;
            var reader = default(XmlDictionaryReader);
            var openedFile = default(Stream);
            var Mutex = default(Mutex);
            Mutex = null;

            try
            {
                bool createdNew;
                // A named mutex keyed on the path serializes opens of the same file across
                // processes. Both separators become '_': '\' has a special meaning in Windows kernel
                // object names and a name holding '/' is refused on Linux.
                Mutex = new Mutex(true, path.Replace('\\', '_').Replace('/', '_'), out createdNew);
                // With initiallyOwned true, the constructor grants ownership only when it created
                // the mutex. If the mutex already existed, WaitOne blocks until the other holder
                // releases it. An abandoned mutex raises AbandonedMutexException, which the catch
                // below logs.
                if (!createdNew)
                {
                    Mutex.WaitOne();
                }

                DataContractSerializer dctSerializer = null;

                openedFile = Paths.GetStream(path, FileMode.OpenOrCreate);

                // The limits are 4 MiB for arrays (4194304 = 4 × 1024 × 1024), a nesting depth of
                // 1024 and 1 MiB for string content (1048576). A document beyond any of these
                // makes ReadObject throw, so Open returns null.
                var xmlDictionaryReaderQuotas = new XmlDictionaryReaderQuotas
                {
                    MaxArrayLength = 4194304,
                    MaxDepth = 1024,
                    MaxStringContentLength = 1048576
                };

                reader = XmlDictionaryReader.CreateTextReader(openedFile, xmlDictionaryReaderQuotas);
                // The serializer is built for the runtime type of the current OPCHDASerialization,
                // so the root contract it expects is set by the object created in the constructor.
                dctSerializer = new DataContractSerializer(contract.OPCHDASerialization.GetType());

                contract.OPCHDASerialization = (OPCHDAProperties)dctSerializer.ReadObject(reader);
                contract.Document = this;
                // Assigns Editor its own current value, which runs the base setter again once the
                // properties are loaded.
                base.Editor = base.Editor;

                myChildDoc = this;

                HasFile = true;
                Path = path;
                // The reader is closed here on success; the finally block checks ReadState so that
                // it does not close it a second time.
                reader.Close();
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(e, Name));
                myChildDoc = null;
            }
            finally
            {
                // Cleanup runs on every path in this order: reader, then stream, then the mutex.
                // The mutex is skipped only when its constructor threw and left it null.
                if (reader != null && reader.ReadState != ReadState.Closed)
                {
                    reader.Close();
                }

                if (openedFile != null)
                {
                    openedFile.Close();
                    openedFile.Dispose();
                }

                if (Mutex != null)
                    Mutex.ReleaseMutex();
            }

            openedFile = null;

            return myChildDoc;
        }

        /// <summary>
        /// Rebuilds the item list from changedItems. An entry either carries a Wrapper (a new or
        /// edited row) or an Index into originalItems for a row kept as it was. When tagsToUpdate
        /// is given, Index -1 marks New, and a non-empty OldTag marks Replaced; an existing row
        /// with an empty OldTag but a Tag is also marked Replaced. Returns false on overlapping
        /// tags or when the save is cancelled. For example, [{Wrapper=w, Index=-1}, {Wrapper=null,
        /// Index=3}] yields w's properties as New, then originalItems[3]. That row is marked
        /// Replaced when it has an OldTag or a Tag.
        /// </summary>
        public bool SaveAs(OPCHDAProperties headerProperties, IList<object> originalItems, List<IndexOPCHDAItemWrapper> changedItems, List<object> removedItems, string cmd, ref Dictionary<OPCHDAItemProperties, TGAction> tagsToUpdate)
        {
            object item = null;
            var savedItems = new ObservableCollection<OPCHDAItemProperties>();
            for (int i = 0; i < changedItems.Count; i ++)
            {
                if (changedItems[i] != null)
                {
                    if (changedItems[i].Wrapper != null)
                    {
                        item = changedItems[i].Wrapper;
                    }
                    else if (changedItems[i].Index >= 0 &&
                        changedItems[i].Index < originalItems.Count)
                    {
                        item = originalItems[changedItems[i].Index];
                    }
                }

                // An item is either an OPCHDAItemProperties itself or a wrapper whose
                // ItemAllocator.Selected holds the properties.
                savedItems.Add(item is OPCHDAItemProperties ? item as OPCHDAItemProperties : (item as OPCHDAItemWrapper).ItemAllocator.Selected as OPCHDAItemProperties);

                if(tagsToUpdate != null)
                {
                    OPCHDAItemProperties prop = savedItems[savedItems.Count - 1];
                    // Dictionary.Add throws when the same properties object is added twice, so
                    // each saved row may be recorded once per call.
                    if (changedItems[i].Index == -1)
                    {
                        tagsToUpdate.Add(prop, TGAction.New);
                    }
                    else if (!string.IsNullOrEmpty(prop.OldTag))
                    {
                        tagsToUpdate.Add(prop, TGAction.Replaced);
                    }
                    else if (changedItems[i].Index > -1 && string.IsNullOrEmpty(prop.OldTag) && !string.IsNullOrEmpty(prop.Tag))
                    {
                        tagsToUpdate.Add(prop, TGAction.Replaced);
                    }
                }
            }

            // The overlap check runs after tagsToUpdate has been filled. On a false return the
            // dictionary therefore already holds the New and Replaced entries, while the contract
            // is still untouched.
            if (!VerifyCompetition(savedItems))
            {
                return false;
            }

            // Every removed entry is cast to OPCHDAItemWrapper, and its selected properties are
            // recorded as Deleted.
            foreach (OPCHDAItemWrapper removed in removedItems)
            {
                tagsToUpdate.Add(removed.ItemAllocator.Selected as OPCHDAItemProperties, TGAction.Deleted);
            }

            contract.OPCHDASerialization.Server = headerProperties.Server;
            contract.OPCHDASerialization.RemotePC = headerProperties.RemotePC;
            contract.OPCHDASerialization.Trigger = headerProperties.Trigger;
            contract.OPCHDASerialization.Action = headerProperties.Action;
            contract.OPCHDASerialization.Enable = headerProperties.Enable;
            contract.OPCHDASerialization.EnableLogic = headerProperties.EnableLogic;

            // ItemsList is cleared and refilled, so the saved order follows the order of
            // changedItems.
            contract.OPCHDASerialization.ItemsList.Clear();
            foreach (OPCHDAItemProperties properties in savedItems)
            {
                contract.OPCHDASerialization.ItemsList.Add(properties);
            }

            // "Save" and "SaveAll" write to the current path through Save. Any other command goes
            // through the parameterless SaveAs.
            if (cmd == "Save" || cmd == "SaveAll")
                Save();
            else
                SaveAs();

            // When SaveCancel is set after the save attempt, the result is false even though the
            // contract already holds the new values.
            if (SaveCancel == true)
                return false;

            return true;
        }

        /// <summary>
        /// A method that returns True if there are no duplicate items on the collection parameter.
        /// </summary>
        public bool VerifyCompetition(ObservableCollection<OPCHDAItemProperties> itemsList)
        {
            bool ok = true;
            string serializedTAG = "";
            List<string> competition = new List<string>();
            foreach (OPCHDAItemProperties prop in itemsList)
            {
                // The tag itself is checked first, so two items with the same Tag collide whatever
                // their NumValues.
                if (competition.Contains(prop.Tag))
                {
                    CustomMessageBox.Show(StringTable.HdaCompetitionsItemsOPCHDADoc, StringTable.Warning);
                    return false;
                }
                else
                {
                    competition.Add(prop.Tag);
                }
                

                int idxStart = -1;
                // An index is read only when the last '[' comes after the last '.', that is, when
                // the bracket belongs to the final segment. "Dev.Arr[5]" qualifies; "Arr[5].Field"
                // is used as a whole name.
                if (prop.Tag.Contains("[") && prop.Tag.LastIndexOf('[') > prop.Tag.LastIndexOf('.'))
                {
                    // A comma inside the last brackets, as in "Dev.M[1,2]", means more than one
                    // dimension. This is refused with a dimension error and the method returns
                    // false.
                    if (prop.Tag.Substring(prop.Tag.LastIndexOf('[') + 1, prop.Tag.LastIndexOf(']') - prop.Tag.LastIndexOf('[') - 1).Contains(","))
                    {
                        CustomMessageBox.Show(StringTable.HDADimensionError);
                        return false;
                    }

                    // Splitting "Dev.Arr[5]" on '[' and ']' gives ["Dev.Arr", "5", ""]; the
                    // second-to-last part "5" becomes idxStart. A part that is not an integer
                    // returns false without showing a message.
                    if (prop.Tag.Split('[', ']').Length - 2 >= 0 && !int.TryParse(prop.Tag.Split('[', ']')[prop.Tag.Split('[', ']').Length - 2], out idxStart))
                    {
                        return false;
                    }

                    // Cuts everything from the last '[' on, so "Dev.Arr[5]" becomes the base name
                    // "Dev.Arr".
                    serializedTAG = prop.Tag.Remove(prop.Tag.LastIndexOf('['));
                }
                else
                {
                    serializedTAG = prop.Tag;
                }
                

                // Runs from idxStart+1 to idxStart+NumValues-1. With idxStart 2 and NumValues 3 it
                // adds indexes 3 and 4. With NumValues 1 or less it adds nothing.
                for (int idx = idxStart + 1; idx < idxStart + prop.NumValues; idx++)
                {
                    string serializedItem = serializedTAG + "[" + idx.ToString() + "]";

                    if (competition.Contains(serializedItem))
                    {
                        CustomMessageBox.Show(StringTable.HdaCompetitionsItemsOPCHDADoc, StringTable.Warning);
                        return false;
                    }
                    else
                    {
                        competition.Add(serializedItem);
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Creates the target folder when it is missing. If no engineering password is stored, it
        /// copies the project's password and refreshes EPHC, but only when EPHC is empty or
        /// ValidateEPHC(null) accepts it. A document with a file is compiled and written in place;
        /// one without a file goes to the parameterless SaveAs instead.
        /// </summary>
        public override void Save()
        {
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            }

            if (string.IsNullOrEmpty(contract.OPCHDASerialization.EngineeringPassword))
            {
                if (string.IsNullOrEmpty(EPHC) || ValidateEPHC(null))
                {
                    contract.OPCHDASerialization.EngineeringPassword = ProjectSettingsHandler.EngineeringAccessPassword;
                    contract.OPCHDASerialization.UpdateEPHC();
                }
            }

            if (HasFile)
            {
                try
                {
                    // The enable logic is rebuilt before writing, so the compiled assembly matches
                    // the saved expression. Only an exception from BuildDll or contract.Save skips
                    // the rest of this block. In that case the exception is logged, IsDirty stays
                    // set and Saved is not raised.
                    BuildDll(false);

                    contract.Save(Path);

                    IsDirty = false;

                    if(_savedEvent != null)
                        _savedEvent(this, null);
                }
                catch (Exception e)
                {
                    Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(e, FullNameDocument, GetEditorReference()));
                }
                return;
            }

            SaveAs();
        }

        /// <summary>
        /// Sets HasFile and calls the base Save directly, bypassing this class's password, build
        /// and Saved steps.
        /// </summary>
        public void SaveForced()
        {
            if (!HasFile)
            {
                HasFile = true;
            }
            base.Save();
        }

        private event EventHandler _savedEvent;

        /// <summary>
        /// Uses the same compare-and-swap loops as FillViewEvent. Save raises it only after the
        /// contract has been written without an exception.
        /// </summary>
        public override event EventHandler Saved
        {
            add
            {
                EventHandler previousHandler = _savedEvent;
                EventHandler newEventHandler;
                EventHandler eventHandler = null;

                do
                {
                    previousHandler = _savedEvent;
                    newEventHandler = (EventHandler)Delegate.Combine(previousHandler, value);
                    eventHandler = Interlocked.CompareExchange(ref _savedEvent, newEventHandler, previousHandler);
                } while (previousHandler != eventHandler);
            }

            remove
            {
                EventHandler previousHandler = _savedEvent;
                EventHandler newEventHandler;
                EventHandler eventHandler = null;

                do
                {
                    previousHandler = _savedEvent;
                    newEventHandler = (EventHandler)Delegate.Remove(previousHandler, value);
                    eventHandler = Interlocked.CompareExchange(ref _savedEvent, newEventHandler, previousHandler);
                } while (previousHandler != eventHandler);
            }
        }

        #endregion

        #region ILogicalReferencer methods
        /// <summary>
        /// Gathers every tag from all TagManager instances. Plain vectors and nested managers are
        /// flattened, while DynamicVector objects are kept whole in their own list. For each ITag,
        /// then each dynamic vector, on the "OpcHDA" server whose group ends in FullNameDocument,
        /// it returns a new OPCHDAItemProperties built from the URI and the atomic name. Plain tags
        /// come before dynamic vectors in the result.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> taglist = new List<object>();

            List<ITag> tags = new List<ITag>();
            List<DynamicVector> dynamicVec = new List<DynamicVector>();

            foreach (TagManager mngr in TagManager.Managers.Values)
            {
                IList<object> tltags = mngr.Tags;
                for (int i = 0; i < tltags.Count; ++i)
                {
                    object obj = tltags[i];
                    if (obj is ITag)
                    {
                        tags.Add(obj as ITag);
                    }
                    else if (obj is AbstractVector)
                    {
                        // case for DynamicVectors
                        if (obj is DynamicVector)
                        {
                            dynamicVec.Add(obj as DynamicVector);
                        }
                        else//Vector or HugeVector
                        {
                            AbstractVector v = obj as AbstractVector;
                            // Reset starts the enumeration from the first element even if the
                            // vector was enumerated before.
                            v.Reset();
                            while (v.MoveNext())
                            {
                                object o = v.Current;
                                if (o is ITag)
                                {
                                    tags.Add(o as ITag);
                                }
                                else if (o is TagManager)
                                {
                                    foreach (ITag t in ((TagManager)o).FlatTags)
                                    {
                                        tags.Add(t);
                                    }
                                }
                            }
                        }
                    }
                    else if (obj is TagManager)
                    {
                        foreach (ITag t in ((TagManager)obj).FlatTags)
                        {
                            tags.Add(t);
                        }
                    }
                }
            }

            for (int count = 0; count < tags.Count; count++)
            {
                ITag tag = tags[count];
                string group_name = tag.CommUri.Group;
                // The group may carry a path; only its last segment is compared with the document
                // name.
                if (group_name.Contains("\\") || group_name.Contains("/"))
                {
                    string[] spliter = group_name.Split(new char[] { '\\', '/' });
                    group_name = spliter[spliter.Length - 1];
                }
                // For example, the group "Folder\\Sub/HDA1" reduces to "HDA1" and matches only a
                // document whose FullNameDocument is "HDA1". An empty group never matches.
                if (tag.CommUri.Server == "OpcHDA" && group_name != null && group_name != "" && group_name == FullNameDocument)
                {
                    OPCHDAItemProperties property = new OPCHDAItemProperties(tag.CommUri.Uri, tag.AtomicName);
                    taglist.Add(property);
                }
            }

            // Dynamic vectors are matched by the same server and group rule as plain tags.
            for (int count = 0; count < dynamicVec.Count; count++)
            {
                DynamicVector tag = dynamicVec[count];
                string group_name = tag.CommUri.Group;
                if (group_name.Contains("\\") || group_name.Contains("/"))
                {
                    string[] spliter = group_name.Split(new char[] { '\\', '/' });
                    group_name = spliter[spliter.Length - 1];
                }
                if (tag.CommUri.Server == "OpcHDA" && group_name != null && group_name != "" && group_name == FullNameDocument)
                {
                    OPCHDAItemProperties property = new OPCHDAItemProperties(tag.CommUri.Uri, tag.AtomicName);
                    taglist.Add(property);
                }
            }

            return taglist;

        }

        /// <summary>
        /// An item is described as "Tag - Item"; any other object falls back to its ToString text.
        /// </summary>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            if (logicalObject is AbstractOPCHDA)
            {
                return ((AbstractOPCHDA)logicalObject).ItemsList.ToString();
            }
            if (logicalObject is OPCHDAItemProperties)
            {
                return ((OPCHDAItemProperties)logicalObject).Tag + " - " + ((OPCHDAItemProperties)logicalObject).Item;
            }
            else
            {
                return logicalObject.ToString();
            }
        }

        public override object getLogicalObjectIcon(object logicalObject)
        {
            return Res.LoadBmpPackedImage("/Icons/Comm.ico", "OPCDAClientEditor");
        }

        public override Uri getLogicalObjectIconUri(object logicalObject)
        {
            return Res.GetBmpPackedImageUri("/Icons/Comm.ico", "OPCDAClientEditor");
        }

        #endregion

        #region Tag References methods
        /// <summary>
        /// For each OpcHDA tag or dynamic vector with a non-empty group, it parses the URI into an
        /// HdaURI and searches up to three names. The initial tag is searched only when the group
        /// matches this document. The start-time name is searched when IndexStartDate equals 1, and
        /// the end-time name when IndexEndDate equals 1, whatever the group. The document's own
        /// Enable and Trigger are searched afterwards. With replace, each hit rewrites its field,
        /// and URI changes are written back to the tag for its manager to save.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            var result = new List<MessageData>();

            var at = '@';
            var hasFound = false;

            var pos = 0;

            var tags = new List<ITag>();
            var dynamicVec = new List<DynamicVector>();
            // Unlike getLogicalObjects, this walks TagManager.TagsMap rather than each manager's
            // Tags list.
            foreach(var obj in TagManager.TagsMap.Values)
            {
                if (obj is ITag)
                {
                    tags.Add(obj as ITag);
                }
                else if (obj is AbstractVector)
                {
                    // case for DynamicVectors
                    if (obj is DynamicVector)
                    {
                        dynamicVec.Add(obj as DynamicVector);
                    }
                    else//Vector or HugeVector
                    {
                        AbstractVector v = obj as AbstractVector;
                        v.Reset();
                        while (v.MoveNext())
                        {
                            object o = v.Current;
                            if (o is ITag)
                            {
                                tags.Add(o as ITag);
                            }
                            else if (o is TagManager)
                            {
                                foreach (ITag t in ((TagManager)o).FlatTags)
                                {
                                    tags.Add(t);
                                }
                            }
                        }
                    }
                }
                else if (obj is TagManager)
                {
                    foreach (ITag t in ((TagManager)obj).FlatTags)
                    {
                        tags.Add(t);
                    }
                }
            }

            var tagsToRefresh = new List<TagManager>();

            foreach (DynamicVector tag in dynamicVec)
            {
                string group_name = tag.CommUri.Group;
                if (group_name.Contains("\\") || group_name.Contains("/"))
                {
                    string[] spliter = group_name.Split(new char[] { '\\', '/' });
                    group_name = spliter[spliter.Length - 1];
                }
                if (tag.CommUri.Server == "OpcHDA" && group_name != null && group_name != "")
                {
                    var tagUri = new HdaURI(tag.CommUri.Uri);
                    // pos records the list size, so a later result.Count > pos shows whether the
                    // SearchTags call added a match.
                    pos = result.Count;
                    if (FullNameDocument == group_name)
                    {
                        // The name is searched in its '@'-prefixed form, with the '@' added when
                        // it is absent.
                        this.SearchTags(searchEntry, tagUri.InitialTag.Contains(at) ? tagUri.InitialTag : at + tagUri.InitialTag, result, GetEditorReference("Tag"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                    }
                    // The new reference is labelled with the initial tag. Start-time and end-time
                    // matches are labelled with the same name, so every hit points to the item's
                    // row.
                    if (result.Count > pos)
                    {
                        if (replace)
                        {
                            hasFound = true;
                            tagUri.InitialTag = newName;
                            // The rebuilt URI string is written back to the vector, and its
                            // manager is queued for saving after all tags are processed.
                            tag.Comm = tagUri.Uri;
                            tagsToRefresh.Add(TagManager.GetManagerFromTagName(tag.AtomicName));
                        }
                        ((OPCHDAEditorReference)result[result.Count - 1].m_Reference).Tag = tagUri.InitialTag;
                    }
                    // A name in the start-time field is searched only when IndexStartDate equals
                    // 1.
                    if (tagUri.IndexStartDate == 1)
                    {
                        pos = result.Count;
                        this.SearchTags(searchEntry, tagUri.StartDateTagName.Contains(at.ToString()) ? tagUri.StartDateTagName : at.ToString() + tagUri.StartDateTagName, result, GetEditorReference("Start Time"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                        if (result.Count > pos)
                        {
                            if (replace)
                            {
                                hasFound = true;
                                tagUri.StartDateTagName = newName;
                                tag.Comm = tagUri.Uri;
                                tagsToRefresh.Add(TagManager.GetManagerFromTagName(tag.AtomicName));
                            }
                            ((OPCHDAEditorReference)result[result.Count - 1].m_Reference).Tag = tagUri.InitialTag;
                        }
                    }
                    // The end-time field follows the same rule, keyed on IndexEndDate.
                    if (tagUri.IndexEndDate == 1)
                    {
                        pos = result.Count;
                        this.SearchTags(searchEntry, tagUri.EndDateTagName.Contains(at.ToString()) ? tagUri.EndDateTagName : at.ToString() + tagUri.EndDateTagName, result, GetEditorReference("End Time"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                        if (result.Count > pos)
                        {
                            if (replace)
                            {
                                hasFound = true;
                                tagUri.EndDateTagName = newName;
                                tag.Comm = tagUri.Uri;
                                tagsToRefresh.Add(TagManager.GetManagerFromTagName(tag.AtomicName));
                            }
                            ((OPCHDAEditorReference)result[result.Count - 1].m_Reference).Tag = tagUri.InitialTag;
                        }
                    }
                }
            }

            // Plain tags go through the same three searches as dynamic vectors, but write the
            // rebuilt URI through tag.Comm.Value.
            foreach (ITag tag in tags)
            {
                string group_name = tag.CommUri.Group;
                if (group_name.Contains("\\") || group_name.Contains("/"))
                {
                    string[] spliter = group_name.Split(new char[] { '\\', '/' });
                    group_name = spliter[spliter.Length - 1];
                }
                if (tag.CommUri.Server == "OpcHDA" && group_name != null && group_name != "")
                {
                    var tagUri = new HdaURI(tag.CommUri.Uri);
                    pos = result.Count;
                    if (FullNameDocument == group_name)
                    {
                        this.SearchTags(searchEntry, tagUri.InitialTag.Contains(at) ? tagUri.InitialTag : at + tagUri.InitialTag, result, GetEditorReference("Tag"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                    }
                    if (result.Count > pos)
                    {
                        if (replace)
                        {
                            hasFound = true;
                            tagUri.InitialTag = newName;
                            tag.Comm.Value = tagUri.Uri;
                            tagsToRefresh.Add(TagManager.GetManagerFromTagName(tag.AtomicName));
                        }
                        ((OPCHDAEditorReference)result[result.Count - 1].m_Reference).Tag = tagUri.InitialTag;
                    }
                    if (tagUri.IndexStartDate == 1)
                    {
                        pos = result.Count;
                        this.SearchTags(searchEntry, tagUri.StartDateTagName.Contains(at.ToString()) ? tagUri.StartDateTagName : at.ToString() + tagUri.StartDateTagName, result, GetEditorReference("Start Time"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                        if (result.Count > pos)
                        {
                            if (replace)
                            {
                                hasFound = true;
                                tagUri.StartDateTagName = newName;
                                tag.Comm.Value = tagUri.Uri;
                                tagsToRefresh.Add(TagManager.GetManagerFromTagName(tag.AtomicName));
                            }
                            ((OPCHDAEditorReference)result[result.Count - 1].m_Reference).Tag = tagUri.InitialTag;
                        }
                    }
                    if (tagUri.IndexEndDate == 1)
                    {
                        pos = result.Count;
                        this.SearchTags(searchEntry, tagUri.EndDateTagName.Contains(at.ToString()) ? tagUri.EndDateTagName : at.ToString() + tagUri.EndDateTagName, result, GetEditorReference("End Time"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                        if (result.Count > pos)
                        {
                            if (replace)
                            {
                                hasFound = true;
                                tagUri.EndDateTagName = newName;
                                tag.Comm.Value = tagUri.Uri;
                                tagsToRefresh.Add(TagManager.GetManagerFromTagName(tag.AtomicName));
                            }
                            ((OPCHDAEditorReference)result[result.Count - 1].m_Reference).Tag = tagUri.InitialTag;
                        }
                    }
                }
            }

            // The document's own Enable and Trigger fields are searched after every tag's
            // communication settings.
            if (this.contract != null && this.contract.OPCHDASerialization != null)
            {
                // Enable is searched as stored, and only when it contains an '@'.
                if (this.contract.OPCHDASerialization.Enable.Contains(at))
                {
                    pos = result.Count;
                    this.SearchTags(searchEntry, this.contract.OPCHDASerialization.Enable, result, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                    if (replace && result.Count > pos)
                    {
                        hasFound = true;
                        OPCHDAEditorReference reference = (OPCHDAEditorReference)result[result.Count - 1].m_Reference;
                        // Keeps the '@' at the found column and, outside whole-word mode, replaces
                        // only the matched text inside the tag by newName.
                        this.contract.OPCHDASerialization.Enable = ReplaceTagMatch(this.contract.OPCHDASerialization.Enable, reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                    }

                }
                pos = result.Count;
                // Trigger is searched with an '@' prefix added when missing. A replace overwrites
                // the whole Trigger with newName rather than only the matched part.
                this.SearchTags(searchEntry, this.contract.OPCHDASerialization.Trigger.Contains(at) ? this.contract.OPCHDASerialization.Trigger : at + this.contract.OPCHDASerialization.Trigger, result, GetEditorReference("Trigger"), isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                if (replace && result.Count > pos)
                {
                    hasFound = true;
                    this.contract.OPCHDASerialization.Trigger = newName;
                }
                    
            }

            // Dispatcher.CurrentDispatcher belongs to the calling thread, so Invoke runs this
            // delegate synchronously there. The document is saved before views are told to
            // refresh.
            if (hasFound)
            {
                // Update editor
                Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    Save();
                    if (_fillViewEvent != null)
                        _fillViewEvent(this, false);
                }));
            }
            // Each queued manager is saved under a lock on that manager. A manager queued by
            // several matches is saved once per entry.
            if (hasFound && tagsToRefresh.Count > 0)
            {
                foreach (TagManager manager in tagsToRefresh)
                {
                    Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                    {
                        lock (manager)
                        {
                            manager.Save();
                        }
                    }));
                }
                tagsToRefresh.Clear();
            }



            // Removes only entries whose message text equals the entry just before them. For
            // example, messages [a, a, b, a] become [a, b, a].
            if (result.Count > 1)
            {
                List<MessageData> FilteredList = new List<MessageData>();

                FilteredList.Add(result[0]);

                for (int count = 1; count < result.Count; count++)
                {
                    if (result[count].m_sMessage.ToString() != result[count - 1].m_sMessage.ToString())
                    {
                        FilteredList.Add(result[count]);
                    }
                }
                result = FilteredList;
            }

            return result;
        }

        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            if (string.IsNullOrEmpty(property) && property.Contains('@'))
                return;

            List<String> Lines = property.Split('\n').ToList();

            foreach (String Line in Lines)
            {
                TagEnumerator tags = new TagEnumerator(Line);
                while (tags.MoveNext())
                {
                    string tag = "";
                    string searchItem = "";
                    if (isCaseSensitive)
                    {
                        tag = tags.Current.TagFull;
                        searchItem = searchEntry;
                    }
                    else
                    {
                        tag = tags.Current.TagFull.ToUpper();
                        searchItem = searchEntry.ToUpper();
                    }
                    if (tag.StartsWith('@'.ToString()))
                    {
                        tag = tag.Substring(1);
                    }
                    if (searchItem.StartsWith('@'.ToString()))
                    {
                        searchItem = searchItem.Substring(1);
                    }
                    // Whole-word hits record the full tag length. The other modes record
                    // searchEntry.Length + 1. Every reference is flagged false when ed's info is
                    // "Enable" and true otherwise.
                    if (isMatchWholeWord)
                    {
                        if (tag.Equals(searchItem) || searchEntry == "*")
                            list.Add(CreateTagReference(tags.Current.TagFull, new OPCHDAEditorReference(((OPCHDAEditorReference)ed).OPCHDAId, tags.Current.Position, tags.Current.TagFull.Length, ((OPCHDAEditorReference)ed).m_sInfo, ed.GetReferenceInfo() != "Enable" ? true : false)));
                    }
                    else if(searchItem.StartsWith('@'.ToString())){
                        searchItem = searchItem.Substring(1);
                        if (tag.StartsWith(searchItem) || searchEntry == "@*")
                            list.Add(CreateTagReference(tags.Current.TagFull, new OPCHDAEditorReference(((OPCHDAEditorReference)ed).OPCHDAId, tags.Current.Position, searchEntry.Length + 1, ((OPCHDAEditorReference)ed).m_sInfo, ed.GetReferenceInfo() != "Enable" ? true : false)));
                    }
                    else if (searchItem.StartsWith("*") && searchItem.EndsWith("*"))
                    {
                        searchItem = searchItem.Replace("*", "");
                        if (tag.Contains(searchItem))
                            list.Add(CreateTagReference(tags.Current.TagFull, new OPCHDAEditorReference(((OPCHDAEditorReference)ed).OPCHDAId, tags.Current.Position, searchEntry.Length + 1, ((OPCHDAEditorReference)ed).m_sInfo, ed.GetReferenceInfo() != "Enable" ? true : false)));
                    }
                    else if (searchItem.StartsWith("*"))
                    {
                        searchItem = searchItem.Substring(1);
                        if (tag.EndsWith(searchItem))
                            list.Add(CreateTagReference(tags.Current.TagFull, new OPCHDAEditorReference(((OPCHDAEditorReference)ed).OPCHDAId, tags.Current.Position, searchEntry.Length + 1, ((OPCHDAEditorReference)ed).m_sInfo, ed.GetReferenceInfo() != "Enable" ? true : false)));
                    }
                    else if (searchItem.EndsWith("*"))
                    {
                        searchItem = searchItem.Replace("*", "");
                        if (tag.StartsWith(searchItem))
                            list.Add(CreateTagReference(tags.Current.TagFull, new OPCHDAEditorReference(((OPCHDAEditorReference)ed).OPCHDAId, tags.Current.Position, searchEntry.Length + 1, ((OPCHDAEditorReference)ed).m_sInfo, ed.GetReferenceInfo() != "Enable" ? true : false)));
                    }
                    else if (tag.Contains(searchItem) || searchEntry == "*")
                        list.Add(CreateTagReference(tags.Current.TagFull, new OPCHDAEditorReference(((OPCHDAEditorReference)ed).OPCHDAId, tags.Current.Position, searchEntry.Length + 1, ((OPCHDAEditorReference)ed).m_sInfo, ed.GetReferenceInfo() != "Enable" ? true : false)));
                }
                // The enumerator is disposed after each line, because a new one is created for
                // every line.
                tags.Dispose();
                tags = null;
            }
        }
        #endregion


        /// <summary>
        /// Each overload builds a fresh OPCHDAEditorReference; the info string names the field that
        /// a message points to.
        /// </summary>
        public override EditorReference GetEditorReference()
        {
            return new OPCHDAEditorReference();
        }

        public EditorReference GetEditorReference(string info)
        {
            return new OPCHDAEditorReference(info);
        }

        public EditorReference GetEditorReference(string info, Guid id)
        {
            return new OPCHDAEditorReference(info, id);
        }

        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool vRes = base.Validate(ref errors, detailedValition);

            if (!String.IsNullOrEmpty(this.contract.OPCHDASerialization.Trigger))
            {
                string at = "@";
                using (TagEnumerator tags = new TagEnumerator(at + this.contract.OPCHDASerialization.Trigger.Replace(at, "")))
                {
                    if (tags != null)
                    {
                        while (tags.MoveNext())
                        {
                            if (tags.Current == null)
                                continue;

                            KeyValuePair<EnumTagStringErrors, string> ecode = tags.Current.ErrorCode;
                            if (ecode.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", ecode.Key, ecode.Value), this.Name, "Trigger"), FullNameDocument, GetEditorReference("Trigger")));
                                vRes = false;
                            }
                        }
                    }
                }
            }

            if (!String.IsNullOrEmpty(this.contract.OPCHDASerialization.Enable))
            {
                // "TRUE" and "FALSE" in any case are literal states and are not parsed as tags.
                // Returning here gives the same result as falling through, because Enable is the
                // last check.
                if (this.contract.OPCHDASerialization.Enable.ToUpper().Equals("TRUE"))
                {
                    return vRes;
                }
                else if (this.contract.OPCHDASerialization.Enable.ToUpper().Equals("FALSE"))
                {
                    return vRes;
                }

                using (TagEnumerator tags = new TagEnumerator(this.contract.OPCHDASerialization.Enable))
                {
                    if (tags != null)
                    {
                        while (tags.MoveNext())
                        {
                            if (tags.Current == null)
                                continue;

                            KeyValuePair<EnumTagStringErrors, string> ecode = tags.Current.ErrorCode;
                            if (ecode.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", ecode.Key, ecode.Value), this.Name, "Enable"), FullNameDocument, GetEditorReference("Enable")));
                                vRes = false;
                            }
                        }
                    }
                }
            }

            return vRes;
        }

        /// <summary>
        /// Builds the logic assembly of the enable expression; at runtime an already generated assembly is loaded instead.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            //Create the compiler
            m_pCompiler = pFactory.CreateCompiler(true);
            m_pCompiler.GenerateDll = true;

            // The enable logic is refreshed with the compiled group name derived from FullName and
            // the editor's document directory. It then becomes the compiler's single unit.
            contract.OPCHDASerialization.UpdateEnableLogic(Paths.ReturnCompiledGroupName(FullName, base.Editor.DocDirectory));

            m_pCompiler.Units.Add(contract.OPCHDASerialization.EnableLogic);
            // Name and Folder set where the assembly is produced, which is the same place the
            // runtime check looks for a prebuilt assembly.
            m_pCompiler.Name = Name;
            m_pCompiler.Path = Folder;

            if (isRuntime)
            {
                // At runtime a prebuilt "ValroVo.CustomLogic.<Name>.dll" in Folder is loaded
                // when it exists; otherwise the logic is compiled.
                if (File.Exists(System.IO.Path.Combine(Folder, "ValroVo.CustomLogic." + Name) + ".dll"))
                {
                    return m_pCompiler.Load();
                }
            }

            return m_pCompiler.Compile(false);
        }

        #endregion

        #region Private Attributes and Static Properties
        /// <summary>
        /// The factory is static and shared by all documents. m_pCompiler is replaced by each
        /// BuildDll call and disposed in Dispose.
        /// </summary>
        private static LogicalFactory pFactory = new LogicalFactory();
        private ILogicalCompiler m_pCompiler;
        private bool m_disposed;
        #endregion

        /// <summary>
        /// The m_disposed flag makes repeated calls do nothing. When disposing, it releases the
        /// compiler and the contract and sets both to null. Base disposal runs in both cases. After
        /// this, members that read contract throw NullReferenceException.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    //Dispose managed resources here
                    if (m_pCompiler != null)
                    {
                        m_pCompiler.Dispose();
                        m_pCompiler = null;
                    }

                    if (this.contract != null)
                    {
                        this.contract.Dispose();
                        this.contract = null;
                    }
                }

                base.Dispose(disposing);

                m_disposed = true;
            }
        }
    }
}
