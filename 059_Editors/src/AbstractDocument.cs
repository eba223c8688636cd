/*
 * Provides the base for editor documents that save and load themselves as XML through
 * DataContractSerializer. It tracks dirty, read-only, subscribed and renaming state, and raises
 * property-change notifications. Save first copies any existing file to a .bak file. It then
 * serializes the concrete runtime type over the path, and finally either restores the backup or
 * deletes it. Open deserializes a new instance of the same runtime type while holding a lock
 * shared by all documents, attaches Editor and Path to that instance, and retries a limited number
 * of times when the file is held by another process. Property setters go through SetChanging and
 * SetChanged, and SetChanged is the step that marks the document dirty. The custom events use
 * lock-free compare-exchange add and remove accessors, and the Register and Unregister helpers
 * keep a given handler from being subscribed twice.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Collections;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Editors
{
    /// <summary>
    /// IsReference keeps shared object identity when the document is written. KnownType is needed
    /// because _groupItems is declared as IList&lt;IGroupItem&gt;, so the serializer must be told
    /// about the private concrete GroupItem type.
    /// </summary>
    [DataContract(Name = "DocBase", Namespace = "Editors", IsReference = true)]
    [KnownType(typeof(AbstractDocument.GroupItem))]
    public abstract class AbstractDocument : IDocument, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Handlers receive the new path first and the old path second. OnRenameDocument passes
        /// null as the old path when the caller omits it.
        /// </summary>
        public delegate void RenameDocumentHandler(string newDocPath, string oldDocPath);
        /// <summary>
        /// Handlers receive the path of the new document and the path of its parent, in that order.
        /// </summary>
        public delegate void CreateChannelHandler(string newDocPath, string parentPath);
        #region Data Members

        /// <summary>
        /// Not a DataMember, so a deserialized document has no path until Open assigns it.
        /// </summary>
        private string _path;

        #region Flags
        /// <summary>
        /// Indica se o documento possui arquivo
        /// </summary>
        protected bool _hasFile;

        /// <summary>
        /// Indicar se o doucumento é novo (foi criado agora)
        /// </summary>
        protected bool _newFile;

        /// <summary>
        /// Reset to false at the start of every Save finally block. It is set to true only when an
        /// .flb document's user function name clashes with a file in the service folder.
        /// </summary>
        protected bool _hasError;

        /// <summary>
        /// Set to true together with _hasError in the same name-clash case in Save.
        /// </summary>
        protected bool _messagedisplayed;

        /// <summary>
        /// Indica se o documento foi modificado
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Indica se o documento está em modo de renomeação
        /// </summary>
        protected bool _isRenaming;

        /// <summary>
        /// When true, Open skips its in-use retry step even if a .bak file exists next to the
        /// document.
        /// </summary>
        private bool _isMoved;

        /// <summary>
        /// Indica o documento foi subscrito na execução
        /// </summary>
        private bool _isSubscribed;

        /// <summary>
        /// Indica se o documento é somente leitura
        /// </summary>
        private bool _isReadOnly;
        #endregion

        /// <summary>
        /// Editor responsável pelo documento
        /// </summary>
        private IEditor _editor;

        /// <summary>
        /// Senha para acessar a edição do documento
        /// </summary>
        [DataMember(Name = "EngineeringPassword")]
        private string _engineeringPassword;

        /// <summary>
        /// Ação a alterar
        /// </summary>
        [DataMember(Name = "Action")]
        private Actions _action = Actions.Edit;

        /// <summary>
        /// Serialized through the IGroupItem interface. AddGroupItem creates the list on first use,
        /// and Dispose releases it.
        /// </summary>
        [DataMember(Name = "Items")]
        private IList<IGroupItem> _groupItems;

        /// <summary>
        /// Holds the lowercase hex MD5 digest of EngineeringPassword, written by UpdateEPHC. It is
        /// serialized so that ValidateEPHC can check a password after the document is reopened.
        /// </summary>
        [DataMember(Name = "EPHC")]
        private string _ephc;

        /// <summary>
        /// DataContractSerializer does not run field initializers, so a file that lacks GridSize
        /// deserializes this field as null. The nullable type lets the getter fall back to 10 in
        /// that case.
        /// </summary>
        [DataMember(Name = "GridSize")]
        private int? _gridSize = 10;

        /// <summary>
        /// Counts in-use failures seen by Open. A retry is attempted only while the count is at
        /// most 2. The counter lives on this instance, so the limit spans every Open call made on
        /// it.
        /// </summary>
        private int _openRetryCount;
        /// <summary>
        /// Open recognises a file held by another process when the exception message starts with
        /// this text and ends with _fileInUseMessageEnd.
        /// </summary>
        private readonly string _fileInUseMessageStart = "The process cannot access the file";
        private string _fileInUseMessageEnd = "because it is being used by another process.";
        /// <summary>
        /// Static object locked by Open, so only one document of any type deserializes at a time.
        /// </summary>
        private static string _openLock = "SV_AbstractDocument_Open_lock";
        /// <summary>
        /// Makes Dispose run its cleanup once; later calls return immediately.
        /// </summary>
        private bool _disposed;
        #endregion

        /// <summary>
        /// Static backing delegates are shared by every document. A subscriber hears renames and
        /// channel creations raised by any instance.
        /// </summary>
        private static RenameDocumentHandler renameDocumentEvent;
        private static CreateChannelHandler createChannelHandler;

        /// <summary>
        /// Lock-free subscription: take a snapshot of the current delegate and build the combined
        /// delegate. CompareExchange installs it only if the field still equals the snapshot;
        /// otherwise the loop retries with the newer value. Every custom event in this class uses
        /// the same pattern.
        /// </summary>
        public static event RenameDocumentHandler RenameDocumentEvent
        {
            add
            {
                RenameDocumentHandler prior;
                RenameDocumentHandler current = renameDocumentEvent;
                do
                {
                    prior = current;
                    RenameDocumentHandler temp = (RenameDocumentHandler)Delegate.Combine(prior, value);
                    current = System.Threading.Interlocked.CompareExchange(ref renameDocumentEvent, temp, prior);
                } while (current != prior);
            }
            // Mirrors add. If Delegate.Remove finds nothing to remove, the same delegate is
            // written back and the loop exits on the first pass.
            remove
            {
                RenameDocumentHandler o;
                RenameDocumentHandler current = renameDocumentEvent;
                do
                {
                    o = current;
                    RenameDocumentHandler t = (RenameDocumentHandler)Delegate.Remove(o, value);
                    current = System.Threading.Interlocked.CompareExchange(ref renameDocumentEvent, t, o);
                } while (current != o);
            }
        }
        /// <summary>
        /// A subscription with the same method and target is removed first, so calling this
        /// repeatedly leaves exactly one entry.
        /// </summary>
        public static void RegisterRenameDocument(RenameDocumentHandler handler)
        {
            if (renameDocumentEvent != null)
            {
                UnregisterRenameDocument(handler);
            }

            RenameDocumentEvent += handler;
        }
        /// <summary>
        /// Scans the invocation list for entries with the same method and target. There is no
        /// break, so a handler listed twice is removed once per match.
        /// </summary>
        public static void UnregisterRenameDocument(RenameDocumentHandler handler)
        {
            if (renameDocumentEvent != null)
            {
                Delegate[] delegates = renameDocumentEvent.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate s = delegates[i];
                    if (s.Method == handler.Method && s.Target == handler.Target)
                    {
                        RenameDocumentEvent -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the delegate into a local before checking it, so an unsubscribe on another thread
        /// cannot null it between the check and the call.
        /// </summary>
        protected static void OnRenameDocument(string newDocPath, string oldDocPath = null)
        {
            RenameDocumentHandler handler = renameDocumentEvent;

            if (handler != null)
            {
                handler(newDocPath, oldDocPath);
            }
        }

        /// <summary>
        /// Uses the same compare-exchange accessors as RenameDocumentEvent, but for notifications
        /// that a channel was created.
        /// </summary>
        public static event CreateChannelHandler CreateChannellEvent
        {
            add
            {
                CreateChannelHandler prior;
                CreateChannelHandler current = createChannelHandler;
                do
                {
                    prior = current;
                    CreateChannelHandler temp = (CreateChannelHandler)Delegate.Combine(prior, value);
                    current = System.Threading.Interlocked.CompareExchange(ref createChannelHandler, temp, prior);
                } while (current != prior);
            }
            remove
            {
                CreateChannelHandler o;
                CreateChannelHandler current = createChannelHandler;
                do
                {
                    o = current;
                    CreateChannelHandler t = (CreateChannelHandler)Delegate.Remove(o, value);
                    current = System.Threading.Interlocked.CompareExchange(ref createChannelHandler, t, o);
                } while (current != o);
            }
        }
        /// <summary>
        /// Removes any matching subscription first, so repeated registration of the same method and
        /// target yields one entry.
        /// </summary>
        public static void RegisterCreateChannelEvent(CreateChannelHandler handler)
        {
            if (createChannelHandler != null)
            {
                UnregisterCreateChannelEvent(handler);
            }

            CreateChannellEvent += handler;
        }
        /// <summary>
        /// Removes the handler once for each invocation-list entry that matches both its method and
        /// its target.
        /// </summary>
        public static void UnregisterCreateChannelEvent(CreateChannelHandler handler)
        {
            if (createChannelHandler != null)
            {
                Delegate[] delegates = createChannelHandler.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate s = delegates[i];
                    if (s.Method == handler.Method && s.Target == handler.Target)
                    {
                        CreateChannellEvent -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Raises the event through a local snapshot, passing the new document path and its parent
        /// path.
        /// </summary>
        protected static void OnCreateChannellEvent(string newDocPath, string parentPath)
        {
            CreateChannelHandler handler = createChannelHandler;

            if (handler != null)
            {
                handler(newDocPath, parentPath);
            }
        }

        /// <summary>
        /// Per-instance event backing field, updated only through the compare-exchange accessors
        /// below.
        /// </summary>
        private ReplaceExistentHandler _replaceExistentHandler;
        public event ReplaceExistentHandler ReplaceExistent
        {
            add
            {
                ReplaceExistentHandler prior;
                ReplaceExistentHandler current = _replaceExistentHandler;
                do
                {
                    prior = current;
                    ReplaceExistentHandler temp = (ReplaceExistentHandler)Delegate.Combine(prior, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _replaceExistentHandler, temp, prior);
                } while (current != prior);
            }
            remove
            {
                ReplaceExistentHandler o;
                ReplaceExistentHandler current = _replaceExistentHandler;
                do
                {
                    o = current;
                    ReplaceExistentHandler t = (ReplaceExistentHandler)Delegate.Remove(o, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _replaceExistentHandler, t, o);
                } while (current != o);
            }
        }
        /// <summary>
        /// Raises the event with this document as the only argument. Nothing happens when no
        /// handler is attached.
        /// </summary>
        protected void OnReplaceExistent()
        {
            if (_replaceExistentHandler != null)
            {
                _replaceExistentHandler(this);
            }
        }

        private CheckFileSameNameOpenedHandler _checkFileSameNameOpenedHandler;
        public event CheckFileSameNameOpenedHandler CheckFileSameNameOpened
        {
            add
            {
                CheckFileSameNameOpenedHandler prior;
                CheckFileSameNameOpenedHandler current = _checkFileSameNameOpenedHandler;
                do
                {
                    prior = current;
                    CheckFileSameNameOpenedHandler temp = (CheckFileSameNameOpenedHandler)Delegate.Combine(prior, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _checkFileSameNameOpenedHandler, temp, prior);
                } while (current != prior);
            }
            remove
            {
                CheckFileSameNameOpenedHandler o;
                CheckFileSameNameOpenedHandler current = _checkFileSameNameOpenedHandler;
                do
                {
                    o = current;
                    CheckFileSameNameOpenedHandler t = (CheckFileSameNameOpenedHandler)Delegate.Remove(o, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _checkFileSameNameOpenedHandler, t, o);
                } while (current != o);
            }
        }
        /// <summary>
        /// Returns false when no one has subscribed. With several handlers, the multicast call
        /// returns the value of the last handler invoked.
        /// </summary>
        protected bool OnCheckFileSameNameOpened()
        {
            bool SameNameOpened;
            SameNameOpened = false;
            if (_checkFileSameNameOpenedHandler != null)
            {
                SameNameOpened = _checkFileSameNameOpenedHandler(this);
            }

            return SameNameOpened;
        }
        /// <summary>
        /// Saving is blocked only when the file already exists on disk and a subscriber reports
        /// another opened document with the same name.
        /// </summary>
        protected virtual bool CannotSave()
        {
            if (File.Exists(_path) && OnCheckFileSameNameOpened())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The base returns an empty list, so the .flb name-clash check in Save finds nothing
        /// unless a derived type overrides this.
        /// </summary>
        public virtual List<string> GetUserFunctionName()
        {
            return new List<string>();
        }
        /// <summary>
        /// Steps run in this order: back up the existing file, ensure the folder exists, default
        /// the engineering password, serialize, and then, in finally, run the .flb clash check and
        /// restore or delete the backup. Exceptions from the serialization block are swallowed, so
        /// callers can only detect failure through IsDirty staying true or Saved not being raised.
        /// </summary>
        public virtual void Save()
        {
            FileStream fileStream = null;
            XmlDictionaryWriter writer = null;
            bool restoreBackup = false;
            // For example, a path of C:\proj\main.flb gives C:\proj\main.flb.bak.
            string originalDestinationFileName = string.Format("{0}.bak", _path);

            #region Backup

            if (File.Exists(_path))
            {
                // File.Copy without the overwrite flag throws if the destination exists, so an old
                // .bak is deleted before the copy.
                if (File.Exists(originalDestinationFileName))
                {
                    File.Delete(originalDestinationFileName);
                }

                File.Copy(_path, originalDestinationFileName);
            }

            // If the folder cannot be created, Save returns without writing and without raising
            // Saved. A null Path also ends here, because creating a null directory throws and the
            // catch returns.
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
            {
                try
                {
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
                }
                catch
                {
                    return;
                }
            }

            #endregion

            // The getter turns null into an empty string, so this covers both cases. The project
            // engineering password is applied only when no hash is stored or the stored hash still
            // validates, and the hash is then recomputed for the new password.
            if (string.IsNullOrEmpty(EngineeringPassword))
            {
                if (string.IsNullOrEmpty(EPHC) || ValidateEPHC())
                {
                    EngineeringPassword = ProjectSettingsHandler.EngineeringAccessPassword;
                    UpdateEPHC();
                }
            }

            #region Save Document

            try
            {
                if (_path == null)
                {
                    return;
                }

                // A document without a file goes to SaveAs with _newFile set. The base SaveAs() is
                // empty, so in the base class nothing is written here.
                if (!_hasFile)
                {
                    _newFile = true;
                    SaveAs();
                    return;
                }

                string folder;
                // A rooted path containing no dot is treated as the folder itself; any other path
                // uses its directory part. For example, C:\proj\doc.xyz gives C:\proj.
                if (System.IO.Path.IsPathRooted(Path) && !Path.Contains("."))
                {
                    folder = Path;
                }
                else
                {
                    folder = System.IO.Path.GetDirectoryName(Path);
                }

                // A bare file name has no directory part, so the editor's path is used as the
                // folder instead.
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Editor.Path;
                }

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // From this point on, any failure makes the finally block put the .bak back. The
                // file is emptied first, so that writing through OpenOrCreate cannot leave the
                // tail of longer old content after the new XML.
                restoreBackup = true;
                File.WriteAllText(_path, string.Empty);
                fileStream = new FileStream(_path, FileMode.OpenOrCreate);
                writer = XmlDictionaryWriter.CreateTextWriter(fileStream);
                // The serializer is built from the runtime type, so members declared in derived
                // documents are written as well.
                DataContractSerializer serializer = new DataContractSerializer(GetType());

                try
                {
                    serializer.WriteObject(writer, this);
                    // Cleared as soon as serialization succeeds, so the finally block deletes the
                    // .bak instead of restoring it.
                    restoreBackup = false;
                    writer.Close();
                    writer = null;
                    fileStream.Close();
                    fileStream.Dispose();
                    fileStream = null;
                }
                catch
                {
                    // A failed write leaves the document dirty and raises no Saved; the backup is
                    // restored below.
                    throw;
                }

                // Clearing the flag raises the IsDirty change notification, unless the document is
                // read-only.
                IsDirty = false;

                if (Saved != null)
                {
                    Saved(this, new EventArgs());
                }

                // After the document itself, the shared project information is saved too.
                if (Kernel.ProjectInfo.ProjectInfo.Info != null)
                {
                    Kernel.ProjectInfo.ProjectInfo.Info.Save(true);
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (Exception) { }
            finally
            {
                // Reset on every Save. It is recomputed only for .flb documents, so other
                // extensions always end with no error.
                _hasError = false;

                // Collects the base name of every file in the service folder, meaning the text
                // before the first dot (Pump.flb.xml gives Pump). If any user function name of
                // this document is in that list, the save is marked as an error and the backup
                // restore is forced.
                if (Extension == "flb")
                {
                    List<string> projectUserFunctionList = new List<string>();
                    foreach (string fileName in Paths.GetFiles(Paths.ServicePath, "*"))
                    {
                        FileInfo fileInfo = new FileInfo(fileName);
                        projectUserFunctionList.Add(fileInfo.Name.Substring(0, fileInfo.Name.IndexOf(".")));
                    }

                    List<string> userFuncNames = this.GetUserFunctionName();

                    for (int i = 0; i < userFuncNames.Count; i++)
                    {
                        if (projectUserFunctionList.Contains(userFuncNames[i].ToString()))
                        {
                            restoreBackup = true;
                            _messagedisplayed = true;
                            _hasError = true;
                            break;
                        }
                    }

                    // A new file that clashes is deleted outright. An existing file is rolled back
                    // by the restore further down.
                    if (_hasError)
                    {
                        if (_newFile)
                        {
                            File.Delete(_path);
                        }
                    }
                    else if (_newFile)
                    {
                        _newFile = false;
                    }
                }

                // The writer and the stream are still set only when the write threw. Closing them
                // here releases the file before the restore copies over it.
                if (writer != null)
                {
                    writer.Close();
                    writer = null;
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                    fileStream = null;
                }

                try
                {
                    // On failure, the current file is replaced by a copy of the .bak. On success,
                    // the .bak is removed. Errors during this step are ignored.
                    if (restoreBackup)
                    {
                        // Restaura o arquivo a partir do .bak
                        if (File.Exists(originalDestinationFileName))
                        {
                            if (File.Exists(_path))
                            {
                                File.Delete(_path);
                            }

                            File.Copy(originalDestinationFileName, _path);
                        }
                    }
                    else if (File.Exists(originalDestinationFileName))
                    {
                        File.Delete(originalDestinationFileName);
                    }
                }
                catch
                {
                }
            }

            #endregion
        }
        /// <summary>
        /// Writes each byte of the hash as two lowercase hex digits. For example, 0x0A becomes
        /// "0a", so a 16-byte MD5 digest gives a 32-character string.
        /// </summary>
        private static string ComputeHashString(HashAlgorithm algorithm, string text)
        {
            StringBuilder t; byte[] v; int u;
            t = new StringBuilder();
            v = algorithm.ComputeHash(Encoding.UTF8.GetBytes(text));
            for (u = 0; u < v.Length; u++)
            {
                t.Append(v[u].ToString("x2"));
            }
            return t.ToString();
        }
        /// <summary>
        /// Returns true when no hash is stored. Otherwise, the argument is hashed if it is
        /// non-null, and the stored password is hashed if it is not. The result is compared with
        /// EPHC. An empty-string argument is not null, so it is hashed as it is.
        /// </summary>
        public bool ValidateEPHC(string encryptedPassword = null)
        {
            string ephc;
            if (EPHC == null)
            {
                return true;
            }

            if (EngineeringPassword == null && EPHC != "" && string.IsNullOrEmpty(encryptedPassword))
            {
                return false;
            }

            ephc = ComputeHashString(MD5.Create(), encryptedPassword ?? EngineeringPassword);
            return EPHC == ephc;
        }

        /// <summary>
        /// Hashes the current password, which the getter reports as an empty string when unset, and
        /// stores the result as the new EPHC.
        /// </summary>
        public void UpdateEPHC()
        {
            string ephc;
            ephc = ComputeHashString(MD5.Create(), EngineeringPassword);
            EPHC = ephc;
        }

        public string EPHC
        {
            get { return _ephc; }
            set
            {
                _ephc = value;
            }
        }

        /// <summary>
        /// The getter returns 10 whenever the stored value is null. The setter compares a nullable
        /// with an int, so the first assignment after a null always notifies, and SetChanged then
        /// marks the document dirty.
        /// </summary>
        public int GridSize
        {
            get => _gridSize ?? 10; set
            {
                if (_gridSize != value)
                {
                    SetChanging("GridSize");
                    _gridSize = value;
                    SetChanged("GridSize");
                }
            }
        }

        /// <summary>
        /// Callers never see null from the getter; the setter stores the value it receives
        /// unchanged.
        /// </summary>
        public string EngineeringPassword
        {
            get
            {
                if (_engineeringPassword == null)
                {
                    return "";
                }
                else
                {
                    return _engineeringPassword;
                }
            }
            set
            {
                _engineeringPassword = value;
            }
        }
        /// <summary>
        /// Sinalizador que indica existência de arquivo associado ao documento
        /// </summary>
        public bool HasFile
        {
            get
            {
                return _hasFile;
            }
            set
            {
                _hasFile = value;
            }
        }
        /// <summary>
        /// Sinalizador que indica se o documento foi modificado
        /// </summary>
        public virtual bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            // The flag is stored before any check, so a read-only document still changes state,
            // just without a notification. SetChanged("IsDirty") does not recurse, because
            // SetChanged returns early for that name.
            set
            {
                bool changed = _isDirty != value;
                _isDirty = value;

                if (!changed)
                {
                    return;
                }

                if (IsReadOnly)
                {
                    return;
                }

                SetChanged("IsDirty");
            }
        }
        /// <summary>
        /// Sinalizador que indica se o documento somente leitura
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            protected set
            {
                _isReadOnly = value;
            }
        }
        /// <summary>
        /// Indica que o documento deverá ser apagado no próximo save
        /// </summary>
        public void Delete()
        {
            // Clearing _hasFile sends the next Save down the SaveAs path instead of writing over
            // the current file.
            _hasFile = false;
            IsDirty = true;
        }
        public virtual void Rename(string newPath)
        {
            // While _isRenaming is set, the SetChanged calls made by the Path setter do not mark
            // the document dirty. If the path is unchanged, no notification is raised at all.
            _isRenaming = true;
            Path = newPath;
            _isRenaming = false;
        }

        /// <summary>
        /// Public backing field for SaveCancel, which derived types may override.
        /// </summary>
        public bool saveCancel;
        public virtual bool SaveCancel
        {
            get
            {
                return saveCancel;
            }
            set
            {
                saveCancel = value;
            }
        }
        /// <summary>
        /// Save the document to a file.
        /// </summary>
        public virtual void SaveAs()
        {
        }

        /// <summary>
        /// Provide a default FileOk event handler for the SaveFileDialog control.
        /// </summary>
        public virtual void SaveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
        }

        public void SaveAsDevice()
        {
        }
        private UpdateReservedWordsEnvetHandler _updateReservedWordsEnvet;
        public event UpdateReservedWordsEnvetHandler UpdateReservedWordsEnvet
        {
            add
            {
                UpdateReservedWordsEnvetHandler prior;
                UpdateReservedWordsEnvetHandler current = _updateReservedWordsEnvet;
                do
                {
                    prior = current;
                    UpdateReservedWordsEnvetHandler temp = (UpdateReservedWordsEnvetHandler)Delegate.Combine(prior, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _updateReservedWordsEnvet, temp, prior);
                } while (current != prior);
            }
            remove
            {
                UpdateReservedWordsEnvetHandler o;
                UpdateReservedWordsEnvetHandler current = _updateReservedWordsEnvet;
                do
                {
                    o = current;
                    UpdateReservedWordsEnvetHandler t = (UpdateReservedWordsEnvetHandler)Delegate.Remove(o, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _updateReservedWordsEnvet, t, o);
                } while (current != o);
            }
        }
        /// <summary>
        /// Removes any subscription with the same method and target first, so the handler ends up
        /// registered once.
        /// </summary>
        public void RegisterOnUpdateReservedWords(UpdateReservedWordsEnvetHandler handler)
        {
            if (_updateReservedWordsEnvet != null)
            {
                UnregisterOnUpdateReservedWords(handler);
            }

            UpdateReservedWordsEnvet += handler;
        }

        /// <summary>
        /// Removes the handler once for each invocation-list entry that matches both its method and
        /// its target.
        /// </summary>
        public void UnregisterOnUpdateReservedWords(UpdateReservedWordsEnvetHandler handler)
        {
            if (_updateReservedWordsEnvet != null)
            {
                Delegate[] delegates = _updateReservedWordsEnvet.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate s = delegates[i];
                    if (s.Method == handler.Method && s.Target == handler.Target)
                    {
                        UpdateReservedWordsEnvet -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Handlers fill in the shared dictionary passed to them. An empty dictionary is returned
        /// when no handler is attached, never null.
        /// </summary>
        protected Dictionary<ReservedWordsErrors, List<string>> OnUpdateReservedWords()
        {
            Dictionary<ReservedWordsErrors, List<string>> dReservedWords = new Dictionary<ReservedWordsErrors, List<string>>();

            if (_updateReservedWordsEnvet != null)
            {
                _updateReservedWordsEnvet(this, dReservedWords);
            }

            return dReservedWords;
        }

        /// <summary>
        /// The base returns null, unlike OnUpdateReservedWords, which always returns a dictionary.
        /// </summary>
        public virtual Dictionary<ReservedWordsErrors, List<string>> UpdateReservedWords()
        {
            return null;
        }

        /// <summary>
        /// Save the document using the file name selected by the user.
        /// </summary>
        public virtual void SaveAs(string filename)
        {
            // Rename a path do documento para o novo path
            Path = Folder + filename + "." + Extension;
            // Folder, file name and extension are joined without adding any separator. The
            // assignment above already raises the path notifications and, outside renaming, marks
            // the document dirty; Rename with the same value then finds no change.
            Rename(Path);

            // Salvar documento
            _hasFile = true;
            // _hasFile is set first so that Save writes the file instead of turning back to
            // SaveAs.
            Save();
        }
        /// <summary>
        /// Reads a file on disk and returns a document object containning
        /// the file information.
        /// </summary>
        /// <param name="path">Path where the file contaning the desired 
        /// document is hosted.</param>
        /// <returns>Instance of IDocument that presents the object
        /// deserialized.</returns>
        public virtual IDocument Open(string path)
        {
            // Holds the failure caught inside the lock so that it can be handled after the lock is
            // released.
            Exception exError = null;
            XmlDictionaryReader reader = null;
            Stream fileStream = null;
            // Define que o path deste documento é o path pedido
            // Esta característica é preciso pois há documentos
            // que precisam desta informação para obtenção dos
            // documentos relacionados.
            // Exemplo: PPRGDocument procura pelos documentos
            //          irmãos para construir a descrição de seus
            //          tags.
            lock (_openLock)
            {
                try
                {
                    Path = path;

                    // Verifica se o documento requisitado é uma cópia de exemplo
                    if (path.EndsWith(".tplt"))
                    {
                        // Verifica se o documento requisitado existe no disco
                        if (!File.Exists(path))
                        {
                            // Thrown inside the try, so it ends up in exError and is logged like
                            // any other open failure.
                            throw new FileNotFoundException(string.Format(StringTable.TemplateNotFoundException, Name), Name + ".tplt");
                        }

                        fileStream = Paths.GetStream(path, FileMode.Open);
                    }
                    else
                    {
                        // Only template paths fail on a missing file up front; every other path is
                        // requested with OpenOrCreate.
                        fileStream = Paths.GetStream(path, FileMode.OpenOrCreate);
                    }

                    // Cria as cotas de leitura para a
                    // deserialização do documento
                    XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas();
                    // These limits are 10 × 1024 × 1024 characters per string, an element depth of
                    // 1024, and 4 × 1024 × 1024 array elements. Larger documents fail to
                    // deserialize and are reported through exError.
                    quotas.MaxStringContentLength = 10485760; //comprimento a serealizao da string
                    quotas.MaxDepth = 1024; //aumenta no dicionario
                    quotas.MaxArrayLength = 4194304; //aumenta no array de objetos ou seja numero de documentos de um projeto
                    reader = XmlDictionaryReader.CreateTextReader(fileStream, quotas);
                    // Faz a deserialização do objeto
                    AbstractDocument document = (AbstractDocument)new DataContractSerializer(GetType()).ReadObject(reader);

                    // Uma vez de serializado, devem-se fechar os objetos utilizados
                    // a fim de liberar o arquivo para uso posterior
                    reader.Close();
                    // The reader and stream are set to null so the finally block does not close
                    // them a second time.
                    reader = null;
                    fileStream.Close();
                    fileStream.Dispose();
                    fileStream = null;

                    // Estabelece as propriedades obrigatórias do documento
                    // que não foram deserializadas
                    document.Editor = Editor;
                    // Editor and Path are not data members, so they are copied onto the new
                    // instance. _hasFile lets a later Save on it write directly. The caller gets
                    // this new object, not the instance Open was called on.
                    document.Path = path;
                    document._hasFile = true;

                    return document;
                }
                catch (Exception e)
                {
                    exError = e;
                }
                finally
                {
                    // Verifica se o XmlDictionaryReader chegou a ser criado
                    if (reader != null)
                    {
                        // The reader is closed only if it is not already closed.
                        if (reader.ReadState != System.Xml.ReadState.Closed)
                        {
                            reader.Close();
                        }
                    }

                    // Verifica se o FileStream chegou a ser criado
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                        fileStream = null;
                    }
                }
            }

            // exError is always set here, because the try either returns or stores the exception.
            // A retry is considered only when the document is not moved and a .bak file exists
            // next to it.
            if (!_isMoved && File.Exists(string.Format("{0}.bak", _path)))
            {
                try
                {
                    //documento sendo utilizado por outro processo
                    if (exError.Message.StartsWith(_fileInUseMessageStart) && exError.Message.EndsWith(_fileInUseMessageEnd))
                    {
                        _openRetryCount++;
                        if (_openRetryCount <= 2)
                        {
                            DateTime startTime = DateTime.Now;
                            TimeSpan elapsed = DateTime.Now.Subtract(startTime);
                            // Busy-waits for about one second. Checking the Seconds component is
                            // enough because the wait stays far below a minute.
                            while (elapsed.Seconds < 1)
                            {
                                elapsed = DateTime.Now.Subtract(startTime);
                            }

                            // Enters the lock again and returns whatever the nested attempt
                            // returns. The counter allows two retries; a third in-use failure is
                            // logged below.
                            return Open(path);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the retry step is logged with the backup error text, and Open
                    // then falls through to the general error handling.
                    string errorMsg = string.Format(StringTable.Backup_Error, ex.Message);
                    Logger.Log(LogLevel.MessageSeverity.ERROR, new MessageData(errorMsg, Name));
                }
            }

            string openErrorMsg = StringTable.Error_Open_Document + ": '" + exError.Message + "'";
            // An in-use failure with the counter still at 2 or less returns null without logging.
            // For example, if no .bak exists, the counter stays at 0 and a locked file yields null
            // silently.
            if (exError.Message.StartsWith(_fileInUseMessageStart) && exError.Message.EndsWith(_fileInUseMessageEnd) && _openRetryCount <= 2)
            {
                return null;
            }

            Logger.Log(LogLevel.MessageSeverity.ERROR, new MessageData(openErrorMsg, Name));
            return null;
        }

        /// <summary>
        /// Close the document.
        /// </summary>
        public virtual bool Close()
        {
            // Raises Closed and always returns true; derived types can override this to refuse
            // closing.
            if (Closed != null)
            {
                Closed(this, new EventArgs());
            }
            return true;
        }

        /// <summary>
        /// Retrieves the folder where the file is located
        /// </summary>
        public virtual string Folder
        {
            get
            {
                return Paths.GetFolderFromPath(Path);
            }
        }

        /// <summary>
        /// Retrieves the relative folder
        /// </summary>
        public virtual string RelativeFolder
        {
            get
            {
                // Returns an empty string for an unset path; forward slashes are turned into
                // backslashes before the relative folder is worked out.
                if (string.IsNullOrEmpty(_path))
                    return "";

                return Paths.GetRelativeFolderFromPath(_path.Replace("/", "\\"));
            }
        }

        /// <summary>
        /// Gets and sets the file name without extension
        /// </summary>
        public virtual string Name
        {
            get
            {
                return Paths.GetNameFromPath(Path);
            }
            set
            {
                string newPath;
                string oldFilename = Name;
                // The current name, a dot and the editor extension are cut from the end of Path.
                // For example, for C:\p\Old.flb the length is 12 - 3 - 3 - 1 = 5, giving C:\p\; a
                // new name of New then produces C:\p\New.flb.
                string oldFolder = Path.Substring(0, Path.Length - oldFilename.Length - _editor.Extention.Length - 1);

                newPath = oldFolder + value;
                Path = newPath + "." + _editor.Extention;

                // Renamed is raised only after Path holds the new value.
                if (Renamed != null)
                {
                    Renamed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets and sets the full file path.
        /// </summary>
        public virtual string Path
        {
            get
            {
                return _path;
            }
            set
            {
                bool changed = _path != value;
                _path = value;

                // Notifications fire only on a real change with a listener attached. Because
                // SetChanged is the step that marks the document dirty, a path change made with no
                // PropertyChanged subscriber leaves IsDirty unchanged.
                if (PropertyChanged != null && changed)
                {
                    SetChanged("Path");
                    SetChanged("Name");
                    SetChanged("FullName");
                    SetChanged("RelativeFolder");
                    SetChanged("Folder");
                }
            }
        }

        /// <summary>
        /// Gets the full file name and path withou extension
        /// </summary>
        public virtual string FullName
        {
            get
            {
                // Backslashes are reported as forward slashes.
                return Paths.GetFullNameFromPath(Path).Replace('\\', '/');
            }
        }

        /// <summary>
        /// Retrieves the full document name with the counterpart editor
        /// path if the document is within the project directory
        /// </summary>
        public virtual string FullNameDocument
        {
            get
            {
                // Without an editor there is no editor path to resolve against, so an empty string
                // is returned.
                if (Editor == null)
                    return "";

                return Paths.GetDocumentFullNameFromPath(Path, Editor.Path, Extension);
            }
        }

        /// <summary>
        /// Montagem dos dados do documento que serão utilizados para a compilação dos documentos
        /// </summary>
        /// <returns></returns>
        public virtual EditorReference GetEditorReference()
        {
            return null;
        }

        /// <summary>
        /// Retrieves the extension of the file
        /// </summary>
        protected virtual string Extension
        {
            get
            {
                // A result of zero or less covers both no dot (-1) and a leading dot at index 0.
                // For example, C:\p\a.flb gives flb.
                int posExtention = Path.LastIndexOf('.');

                if (posExtention <= 0)
                    return "";

                return Path.Substring(posExtention + 1);
            }
        }

        /// <summary>
        /// Cria a estrutura e executa as operacoes necessárias
        /// para o determinado documento efetue logica em runtime.
        /// </summary>
        /// <param name="eng">O motor em execução</param>
        /// <param name="activate"></param>
        public virtual void Subscribe(IEngine eng, bool activate)
        {
            // The base ignores the engine and only records the flag. IsSubscribed is not one of
            // the names SetChanged excludes, so subscribing also marks the document dirty when a
            // listener is attached.
            _isSubscribed = activate;
            SetChanged("IsSubscribed");
        }
        /// <summary>
        /// Indica se o documento foi subscrito no servidor
        /// </summary>
        public bool IsSubscribed
        {
            get
            {
                return _isSubscribed;
            }
        }
        public IEditor Editor
        {
            get
            {
                return _editor;
            }
            set
            {
                _editor = value;
            }
        }

        public virtual event EventHandler Renamed;
        public virtual event EventHandler Saved;
        public virtual event EventHandler Closed;

        public Actions Action
        {
            get
            {
                return _action;
            }
            set
            {
                Actions oldAction = _action;
                // Changing is raised on every assignment, but Changed, and therefore dirty
                // marking, only when the value actually differs.
                SetChanging("Action");
                _action = value;
                if (oldAction != _action)
                {
                    SetChanged("Action");
                }
            }
        }

        public IList<IGroupItem> GroupItems
        {
            get => _groupItems;
            set => _groupItems = value;
        }

        /// <summary>
        /// Creates the list on first use. The same tag name and URI can be added more than once.
        /// </summary>
        public void AddGroupItem(string tagName, ICommURI uri)
        {
            if (_groupItems == null)
            {
                _groupItems = new List<IGroupItem>();
            }

            _groupItems.Add(new GroupItem
            {
                CommUri = uri,
                TagName = tagName
            });
        }
        #region Virtual

        /// <summary>
        /// The base accepts no property updates and reports false.
        /// </summary>
        public virtual bool UpdateDocProperty(string propertyName, string propertyValue)
        {
            return false;
        }

        /// <summary>
        /// The base has nothing to check and reports the document as valid.
        /// </summary>
        public virtual bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// The base has nothing to build and reports success.
        /// </summary>
        public virtual bool BuildDll(bool isRuntime = false)
        {
            return true;
        }

        #region Delegate

        private FinalizeValidationHandler _FinalizeValidationEvent;
        public event FinalizeValidationHandler FinalizeValidationEvent
        {
            add
            {
                FinalizeValidationHandler prior;
                FinalizeValidationHandler current = _FinalizeValidationEvent;
                do
                {
                    prior = current;
                    FinalizeValidationHandler temp = (FinalizeValidationHandler)Delegate.Combine(prior, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _FinalizeValidationEvent, temp, prior);
                } while (current != prior);
            }
            remove
            {
                FinalizeValidationHandler o;
                FinalizeValidationHandler current = _FinalizeValidationEvent;
                do
                {
                    o = current;
                    FinalizeValidationHandler t = (FinalizeValidationHandler)Delegate.Remove(o, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _FinalizeValidationEvent, t, o);
                } while (current != o);
            }
        }
        /// <summary>
        /// Passes the caller's error list to every subscribed handler.
        /// </summary>
        public void OnFinalizeValidation(List<MessageData> errors)
        {
            if (_FinalizeValidationEvent != null)
            {
                _FinalizeValidationEvent(errors);
            }
        }

        /// <summary>
        /// Removes any existing subscription whose method matches before adding, so the handler is
        /// registered once.
        /// </summary>
        public virtual void RegisterSaved(EventHandler handler)
        {
            if (Saved != null)
            {
                UnregisterSaved(handler);
            }

            Saved += handler;
        }
        /// <summary>
        /// Matches only on the method, then removes the handler by delegate equality. A different
        /// object's handler with the same method is therefore left in place.
        /// </summary>
        public virtual void UnregisterSaved(EventHandler handler)
        {
            if (Saved != null)
            {
                Delegate[] delegates = Saved.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    if (delegates[i].Method == handler.Method)
                    {
                        Saved -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Removes any matching subscription before adding, so the handler ends up registered once.
        /// </summary>
        public void RegisterOnFinalizeValidation(FinalizeValidationHandler handler)
        {
            if (_FinalizeValidationEvent != null)
            {
                UnregisterOnFinalizeValidation(handler);
            }

            FinalizeValidationEvent += handler;
        }
        /// <summary>
        /// Matches only on the method, as UnregisterSaved does, and removes the handler once per
        /// match.
        /// </summary>
        public void UnregisterOnFinalizeValidation(FinalizeValidationHandler handler)
        {
            if (_FinalizeValidationEvent != null)
            {
                Delegate[] delegates = _FinalizeValidationEvent.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    if (delegates[i].Method == handler.Method)
                    {
                        FinalizeValidationEvent -= handler;
                    }
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing, including no dirty marking, when there are no listeners. IsDirty,
        /// ValidationResult and HasError never mark the document dirty, and neither does anything
        /// raised during a rename. Setting IsDirty below re-enters this method once with IsDirty,
        /// which returns early.
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (PropertyChanged == null)
            {
                return;
            }

            PropertyChanged(this, new PropertyChangedEventArgs(prop));

            if (prop.Equals("IsDirty"))
            {
                return;
            }
            else if (prop.Equals("ValidationResult"))
            {
                return;
            }
            else if (prop.Equals("HasError"))
            {
                return;
            }

            if (_isRenaming)
            {
                return;
            }

            IsDirty = true;
        }

        /// <summary>
        /// Registration is skipped entirely while the application is being validated.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (PropertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler);
            }

            PropertyChanged += handler;
        }

        /// <summary>
        /// Stops after removing the first entry with the same method and target, so one call
        /// removes at most one subscription.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                Delegate[] delegates = PropertyChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate s = delegates[i];
                    if (s.Method == handler.Method && s.Target == handler.Target)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)s;
                        break;
                    }
                }
            }
        }

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;

        protected void SetChanging(string name)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(name));
            }
        }

        /// <summary>
        /// The collection-changing arguments are passed to listeners by casting them to
        /// PropertyChangingEventArgs.
        /// </summary>
        protected void SetChanging(RENRIVANNotifyCollectionChangingEventArgs args)
        {
            if (PropertyChanging == null)
            {
                return;
            }

            PropertyChanging(this, (PropertyChangingEventArgs)args);
        }

        /// <summary>
        /// Like RegisterOnPropertyChanged, this is skipped during validation and replaces any
        /// matching subscription.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (PropertyChanging != null)
            {
                UnregisterOnPropertyChanging(handler);
            }

            PropertyChanging += handler;
        }

        /// <summary>
        /// No break here, so each matching entry causes one removal.
        /// </summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging != null)
            {
                Delegate[] delegates = PropertyChanging.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate s = delegates[i];
                    if (s.Method == handler.Method && s.Target == handler.Target)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)s;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The base finds no references and returns an empty list.
        /// </summary>
        public virtual List<MessageData> GetTagReferences(string searchEntry, bool IsCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            return new List<MessageData>();
        }
        public virtual void SearchTags(string searchEntry, string property, List<MessageData> list,
            EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1,
            int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            // Tag expressions are expected to start with @, so one is added when it is missing.
            if (!property.StartsWith('@'.ToString()))
                property = '@' + property;

            using (TagEnumerator tenum = new TagEnumerator(property, null))
            {
                while (tenum.MoveNext())
                {
                    // Spaces are removed from both texts, and a missing value becomes an empty
                    // string. Outside case-sensitive mode both are upper-cased, and a single
                    // leading @ is stripped from each before matching.
                    string tagFull = tenum.Current?.TagFull?.Replace(" ", "");
                    string search = searchEntry?.Replace(" ", "");
                    string destTagFull = tagFull ?? "";
                    string destsearchEntry = search ?? "";
                    if (!isCaseSensitive)
                    {
                        destTagFull = destTagFull.ToUpper();
                        destsearchEntry = destsearchEntry.ToUpper();
                    }
                    if (destTagFull.StartsWith('@'.ToString()))
                        destTagFull = destTagFull.Substring(1, destTagFull.Length - 1);
                    if (destsearchEntry.StartsWith('@'.ToString()))
                        destsearchEntry = destsearchEntry.Substring(1, destsearchEntry.Length - 1);

                    // Whole-word mode needs exact equality, or a search entry of exactly *.
                    if (isMatchWholeWord)
                    {
                        if (destTagFull.Equals(destsearchEntry) || searchEntry == "*")
                        {
                            list.Add(CreateTagReference(tagFull, ed));
                        }
                    }
                    else if (destsearchEntry.StartsWith('@'.ToString()))
                    {
                        destsearchEntry = destsearchEntry.Substring(1, destsearchEntry.Length - 1);
                        if (destTagFull.StartsWith(destsearchEntry) || searchEntry == "@*")
                        {
                            list.Add(CreateTagReference(tagFull, ed));
                        }
                    }
                    else if (destsearchEntry.StartsWith("*") && destsearchEntry.EndsWith("*"))
                    {
                        destsearchEntry = destsearchEntry.Replace("*", "");
                        if (destTagFull.Contains(destsearchEntry))
                        {
                            list.Add(CreateTagReference(tagFull, ed));
                        }
                    }
                    else if (destsearchEntry.StartsWith("*"))
                    {
                        destsearchEntry = destsearchEntry.Substring(1, destsearchEntry.Length - 1);
                        if (destTagFull.EndsWith(destsearchEntry))
                        {
                            list.Add(CreateTagReference(tagFull, ed));
                        }
                    }
                    else if (destsearchEntry.EndsWith("*"))
                    {
                        destsearchEntry = destsearchEntry.Replace("*", "");
                        if (destTagFull.StartsWith(destsearchEntry))
                        {
                            list.Add(CreateTagReference(tagFull, ed));
                        }
                    }
                    else if (destTagFull.Contains(destsearchEntry) || searchEntry == "*")
                    {
                        list.Add(CreateTagReference(tagFull, ed));
                    }
                }
            }
        }
        /// <summary>
        /// The leading @ is dropped from the description, and the message records this document's
        /// path and the editor reference.
        /// </summary>
        protected MessageData CreateTagReference(string TagName, EditorReference ed)
        {
            string desc = TagName;
            if (TagName.StartsWith('@'.ToString()))
                desc = desc.Substring(1);

            return new MessageData(desc, Path, ed);
        }

        /// <summary>
        /// Standard dispose pattern. The finalizer call is suppressed because the managed cleanup
        /// has already run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each group item is disposed and its slot set to null before the list is cleared.
        /// Exceptions from item disposal are swallowed, and the list is dropped either way. Path
        /// and Editor are cleared, so members that read them afterwards see null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                if (_groupItems != null)
                {
                    try
                    {
                        for (int i = 0; i < _groupItems.Count; i++)
                        {
                            _groupItems[i].Dispose();
                            _groupItems[i] = null;
                        }
                        _groupItems.Clear();
                    }
                    catch { }

                    _groupItems = null;
                }

                _path = null;
                _editor = null;
            }

            _disposed = true;
        }

        /// <summary>
        /// Stores the URI as a plain string so it can be serialized. TagName defaults to an empty
        /// string.
        /// </summary>
        [DataContract(Name = "GroupItem", Namespace = "Editors")]
        private class GroupItem : IGroupItem, IDisposable
        {
            [DataMember(Name = "Uri")]
            private string _uri;

            [DataMember(Name = "TagName")]
            private string _tagName = "";

            private bool _disposed;

            public ICommURI CommUri
            {
                // Builds a new CommURI from the stored string on every read.
                get
                {
                    return new CommURI(_uri);
                }
                set
                {
                    // Only the Uri string of the value is kept.
                    _uri = value.Uri;
                }
            }

            public string TagName
            {
                get
                {
                    return _tagName;
                }
                set
                {
                    _tagName = value;
                }
            }

            /// <summary>
            /// Looked up through TagManager from TagName on every access; nothing is cached.
            /// </summary>
            public ITag Tag
            {
                get
                {
                    return TagManager.GetFromFullPath(TagName, false);
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Clears both stored strings once; repeated calls return immediately.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (_disposed)
                    return;
                if (disposing)
                {
                    _uri = null;
                    _tagName = null;
                }

                _disposed = true;
            }
        }
    }
}
