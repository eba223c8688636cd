/*
 * Base class for editor documents that store themselves as DataContract XML, track unsaved changes
 * through property notifications, and carry an engineering-password hash, a grid size, an access
 * action and a list of tag/URI group items. Save first copies the current file to a .bak file and
 * then serializes the object over it. The .bak copy is put back when the write fails or when a
 * function library's user function clashes with a service file. Open deserializes a new instance,
 * retrying while another process holds the file and offering to restore the .bak copy. SetChanged
 * is the hub of change tracking: it raises PropertyChanged and then sets IsDirty, except for a few
 * property names and while a rename runs. Static and instance events, each with register and
 * unregister helpers, let other code react to renames, channel creation, saves, validation and
 * reserved-word lookups.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Collections;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using WPFHelpers.Dialogs;
using Kernel.Tag;

namespace Editors
{
    /// <summary>
    /// Implements IDocument
    /// </summary>
    [DataContract(Name = "DocBase", Namespace = "Editors", IsReference = true)]
    [KnownType(typeof(GroupItem))]
    public abstract partial class AbstractDocument : IDocument, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        #region Private Attributes
        /// <summary>
        /// Caminho do arquivo
        /// </summary>
        private string _path;
        /// <summary>
        /// Possui arquivo
        /// </summary>
        protected bool _hasFile;
        /// <summary>
        /// Arquivo eh novo
        /// </summary>
        protected bool _newFile;
        /// <summary>
        /// Indica se o arquivo possui algum erro
        /// </summary>
        protected bool _hasError;
        /// <summary>
        /// Indica se a mensagem de erro ao salvar o arquivo ja foi exibida
        /// </summary>
        protected bool _messagedisplayed;
        /// <summary>
        /// Documento gradicamente alterado
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// True only inside Rename; SetChanged checks it so the Path notifications raised by a
        /// rename do not mark the document dirty.
        /// </summary>
        protected bool _isRenaming;
        /// <summary>
        /// Disposed
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Indica que o backup do documento esta sendo restaurado
        /// </summary>
        private bool _isRestoringBackup;
        /// <summary>
        /// Written only by Subscribe and exposed read-only through IsSubscribed.
        /// </summary>
        private bool m_isSubscribed;

        /// <summary>
        /// Recupera o editor que possui o gerenciamento do documento.
        /// </summary>
        private IEditor _editor;

        /// <summary>
        /// Atributo que indica se o Documento esta como ReadOnly ou não
        /// </summary>
        private bool _isreadonly;

        /// <summary>
        /// Indica se um salvar como foi cancelado
        /// </summary>
        public bool saveCancel;

        /// <summary>
        /// Numero de tentativas de abrir um arquivo em uso por outro processo
        /// </summary>
        private int _openRetries;

        /// <summary>
        /// Inicio da mensagem de arquivo em uso por outro processo
        /// </summary>
        private readonly string _fileInUseStart;

        /// <summary>
        /// Fim da mensagem de arquivo em uso por outro processo
        /// </summary>
        private string _fileInUseEnd;

        /// <summary>
        /// Trava utilizada na abertura de documentos
        /// </summary>
        private static string _openLock = "SV_AbstractDocument_Open_lock";

        #endregion

        #region Datamembers

        /// <summary>
        /// Talvez redundante... precisa por causa do cache
        /// </summary>
        [DataMember(Name = "EngineeringPassword")]
        private string EngineeringPasswordAsign;

        /// <summary>
        /// Access mode serialized as "Action"; documents created in code start as Actions.ReadWrite
        /// from the constructor.
        /// </summary>
        [DataMember(Name = "Action")]
        private Actions _Action;

        /// <summary>
        /// Group items serialized as "Items"; the list stays null until AddGroupItem or the
        /// GroupItems setter supplies one, and Dispose sets it back to null.
        /// </summary>
        [DataMember(Name = "Items")]
        private IList<IGroupItem> _items;

        /// <summary>
        /// Engeneering Password Hash Codified
        /// </summary>
        [DataMember(Name = "EPHC")]
        private string _EPHC;

        /// <summary>
        /// Nullable so a document read without a "GridSize" element keeps null and the GridSize
        /// getter reports 10; DataContractSerializer does not run constructors, so the
        /// constructor's default only reaches instances made with new.
        /// </summary>
        [DataMember(Name = "GridSize")]
        private int? _GridSize;

        #endregion

        /// <summary>
        /// Sets defaults for documents created in code; instances produced by Open come from
        /// DataContractSerializer, which skips this constructor, so their fields hold only what the
        /// XML supplies or the type defaults.
        /// </summary>
        protected AbstractDocument()
        {
            _Action = Actions.ReadWrite;
            _GridSize = 10;
            // Open matches these two fragments against the start and the end of an exception
            // message to recognize a file held by another process, whatever file name sits between
            // them.
            _fileInUseStart = "The process cannot access the file";
            _fileInUseEnd = "because it is being used by another process.";
        }

        #region RenameDocumen Event

        /// <summary>
        /// Delegate for RenameDocumentEvent
        /// </summary>
        /// <param name="newDocPath">The new doc path.</param>
        /// <param name="oldDocPath">The old doc path.</param>
        public delegate void RenameDocumentHandler(string newDocPath, string oldDocPath = null);

        /// <summary>
        /// event to be fired renaming any document
        /// </summary>
        public static event RenameDocumentHandler RenameDocumentEvent;


        /// <summary>
        /// Registers the rename document.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public static void RegisterRenameDocument(RenameDocumentHandler handler)
        {
            // An existing registration with the same target and method is removed before adding,
            // so registering the same handler twice still leaves a single copy that runs once.
            if (RenameDocumentEvent != null)
            {
                UnregisterRenameDocument(handler);
            }
            RenameDocumentEvent += handler;
        }

        /// <summary>
        /// Unregisters the document event.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public static void UnregisterRenameDocument(RenameDocumentHandler handler)
        {
            // Works from a local snapshot of the invocation list while the loop unsubscribes from
            // the event field itself.
            var b = RenameDocumentEvent;
            if (b != null)
            {
                var eventDelegates = b.GetInvocationList();
                for (int i = 0; i < eventDelegates.Length; i++)
                {
                    Delegate d = eventDelegates[i];
                    // Both target and method must match, so the same method on another instance
                    // stays registered; each matching entry removes one occurrence of handler.
                    if (d.Target == handler.Target && d.Method == handler.Method)
                        RenameDocumentEvent -= handler;
                }
            }
        }

        /// <summary>
        /// Raises the rename document event.
        /// </summary>
        /// <param name="newDocPath">The new doc path.</param>
        /// <param name="oldDocPath">The old doc path.</param>
        protected static void OnRenameDocument(string newDocPath, string oldDocPath = null)
        {
            // The local copy keeps the null check and the call on the same delegate; with no
            // subscribers nothing happens, and handlers receive null as oldDocPath when the caller
            // omits it.
            var b = RenameDocumentEvent;
            if (b != null) { b(newDocPath, oldDocPath); }
        }
        #endregion

        #region CreateChannel Event

        /// <summary>
        /// Signature for CreateChannellEvent: the path of the newly created document and the path
        /// of its parent.
        /// </summary>
        public delegate void CreateChannelHandler(string newDocPath, string parentPath);

        public static event CreateChannelHandler CreateChannellEvent;

        /// <summary>
        /// Same single-registration pattern as RegisterRenameDocument: a registration with equal
        /// target and method is removed before the handler is added.
        /// </summary>
        public static void RegisterCreateChannelEvent(CreateChannelHandler handler)
        {
            if (CreateChannellEvent != null)
            {
                UnregisterCreateChannelEvent(handler);
            }
            CreateChannellEvent += handler;
        }

        public static void UnregisterCreateChannelEvent(CreateChannelHandler handler)
        {
            // Snapshot of the invocation list; every entry matching on target and method removes
            // one occurrence of handler.
            var b = CreateChannellEvent;
            if (b != null)
            {
                var eventDelegates = b.GetInvocationList();
                for (int i = 0; i < eventDelegates.Length; i++)
                {
                    Delegate d = eventDelegates[i];
                    if (d.Target == handler.Target && d.Method == handler.Method)
                        CreateChannellEvent -= handler;
                }
            }
        }

        /// <summary>
        /// Static helper for subclasses: raises CreateChannellEvent to all subscribers, or does
        /// nothing when there are none.
        /// </summary>
        protected static void OnCreateChannellEvent(string newDocPath, string parentPath)
        {
            var b = CreateChannellEvent;
            if (b != null) { b(newDocPath, parentPath); }
        }
        #endregion

        /// <summary>
        /// Attach
        /// </summary>
        public event ReplaceExistentHandler ReplaceExistent;
        /// <summary>
        /// Dispare
        /// </summary>
        protected void OnReplaceExistent()
        {
            // Passes this document to each ReplaceExistent handler; without handlers the call has
            // no effect.
            var r = ReplaceExistent;
            if (r != null) { r(this); }
        }

        #region CheckSameName Event

        /// <summary>
        /// Verifica se tem algum arquivo aberto com o mesmo nome.
        /// </summary>
        public event CheckFileSameNameOpenedHandler CheckFileSameNameOpened;

        /// <summary>
        /// Dispara o evento CheckFileSameNameOpened.
        /// </summary>
        /// <returns>Verdadeiro se existe um arquivo aberto com o mesmo nome.</returns>
        protected bool OnCheckFileSameNameOpened()
        {
            // With several subscribers, invoking the delegate yields only the last handler's
            // return value; with none the answer is false, meaning no other open file shares the
            // name.
            if (CheckFileSameNameOpened != null)
            {
                return CheckFileSameNameOpened(this);
            }
            return false;
        }
        #endregion
        /// <summary>
        /// True when saving to Path must be refused: a file already exists there and a
        /// CheckFileSameNameOpened handler reports another open document with the same name. A path
        /// with no existing file passes without asking the handlers. The warning box appears on
        /// every platform except Linux, but the refusal holds on all of them.
        /// </summary>
        protected virtual bool CannotSave()
        {
            if (!File.Exists(_path))
            {
                return false;
            }

            if (OnCheckFileSameNameOpened())
            {
                if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    ShowSaveSameNameWarning();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Modal warning that uses the localized Document_SaveSameName and Warning strings with a
        /// single OK button.
        /// </summary>
        private static void ShowSaveSameNameWarning()
        {
            CustomMessageBox.Show(StringTable.Document_SaveSameName, StringTable.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Obtém a lista de funções definidas pelo usuário
        /// </summary>
        /// <returns>lista de funções definidas pelo usuário</returns>
        public virtual List<string> GetUserFunctionName()
        {
            // Base documents report no user functions; Save compares this list with the service
            // files only when the document's extension is "flb".
            return new List<string>();
        }

        #region Metodos
        #region EPHC

        #region Auxiliares

        /// <summary>
        /// Hashes the UTF-8 bytes of input and writes each byte as two lowercase hex digits, so a
        /// 16-byte MD5 digest becomes a 32-character string; this is the form stored in EPHC and
        /// compared by ValidateEPHC.
        /// </summary>
        private static string GetHash(HashAlgorithm hashAlgoritm, string input)
        {
            // Convert the input string to a byte array and compute the hash COM ENCODING UTF8
            byte[] data = hashAlgoritm.ComputeHash(Encoding.UTF8.GetBytes(input));

            StringBuilder sBuilder = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }

        #endregion

        /// <summary>
        /// Metodo para validação
        /// </summary>
        /// <param name="encryptedPassword"></param>
        /// <returns></returns>
        public bool ValidateEPHC(string encryptedPassword = null)
        {
            // A document with no stored hash accepts any password.
            if (EPHC == null)
            {
                return true;
            }

            if (EngineeringPassword == null && EPHC != "")
            {
                // sem senha configurada
                if (string.IsNullOrEmpty(encryptedPassword)) { return false; }
            }

            // Hashes the candidate with MD5 through GetHash and compares it with EPHC by exact
            // string equality, so the result is true only when both hex strings match character
            // for character.
            MD5 md = MD5.Create();
            string correcthash;

            // A non-null encryptedPassword, even an empty one, is hashed in place of the stored
            // EngineeringPassword.
            if (encryptedPassword == null) { correcthash = GetHash(md, EngineeringPassword); }
            else { correcthash = GetHash(md, encryptedPassword); }

            return (EPHC == correcthash);
        }

        /// <summary>
        /// Recomputes EPHC from the current EngineeringPassword, which reads as "" when none was
        /// assigned; Save calls it right after adopting the project's engineering password.
        /// </summary>
        public void UpdateEPHC()
        {
            MD5 md = MD5.Create();
            string correcthash = GetHash(md, EngineeringPassword);
            EPHC = correcthash;
        }
        #endregion EPHC
        #endregion

        #region Public Properties
        /// <summary>
        /// Stored password hash, serialized as "EPHC"; setting it raises no notification and does
        /// not mark the document dirty.
        /// </summary>
        public string EPHC
        {
            get
            {
                return _EPHC;
            }
            set
            {
                if (_EPHC == value) { return; }
                _EPHC = value;
            }
        }

        /// <summary>
        /// Reads 10 when the serialized value is null. Assigning a different value raises
        /// PropertyChanging and PropertyChanged, and the latter also sets IsDirty when
        /// PropertyChanged has subscribers.
        /// </summary>
        public int GridSize
        {
            get
            {
                return _GridSize ?? 10;
            }
            set
            {
                if (_GridSize == value) { return; }
                SetChanging("GridSize");
                _GridSize = value;
                SetChanged("GridSize");
            }
        }

        /// <summary>
        /// Never returns null: an unassigned password reads as "", which Save treats as empty and
        /// UpdateEPHC hashes as the empty string.
        /// </summary>
        public string EngineeringPassword
        {
            get
            {
                if (EngineeringPasswordAsign == null) { return ""; }
                return EngineeringPasswordAsign;
            }
            set
            {
                if (EngineeringPasswordAsign == value) { return; }
                EngineeringPasswordAsign = value;
            }
        }

        /// <summary>
        /// Indica se o documento atualmente aberto pelo editor possui arquivo associado
        /// </summary>
        public bool HasFile
        {
            // Save checks the backing field: false sends it to SaveAs instead of writing, and
            // Delete clears it. The setter raises no notification and leaves IsDirty alone.
            get
            {
                return _hasFile;
            }
            set
            {
                if (_hasFile == value)
                    return;
                _hasFile = value;
            }
        }

        /// <summary>
        /// Indica que o documento atualmente aberto teve alterações não gravadas.
        /// </summary>
        public virtual bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                // The new value is always stored, but PropertyChanged("IsDirty") fires only on a
                // real change and only for writable documents, so a read-only document becomes
                // dirty without notice. SetChanged returns early for "IsDirty", so this call does
                // not come back here.
                bool changed = _isDirty != value;
                _isDirty = value;
                if (!changed) { return; }
                if (IsReadOnly) { return; }
                SetChanged("IsDirty");
            }
        }

        /// <summary>
        /// Propriedade que indica, se o documento esta em somente leitura ou nao.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return _isreadonly;
            }
            // Only subclasses can switch read-only mode, and doing so raises no notification.
            protected set
            {
                _isreadonly = value;
            }
        }
        #endregion Public Properties

        #region Public Methods

        #region File operations

        /// <summary>
        /// Arquivo esta terminado
        /// </summary>
        public void Delete()
        {
            // Unbinds the document from its file and marks it dirty, so the next Save finds no
            // file and goes through SaveAs.
            HasFile = false;
            IsDirty = true;
        }

        /// <summary>
        /// Renomeia arquivo
        /// </summary>
        /// <param name="newPath">Novo caminho para o documento</param>
        public virtual void Rename(string newPath)
        {
            // The flag brackets the assignment so the Path notifications do not set IsDirty; the
            // dirty state stays as it was before the rename.
            _isRenaming = true;
            Path = newPath;
            _isRenaming = false;
        }

        /// <summary>
        /// Propriedade que determina se um salvar como foi cancelado.
        /// Este campo é utilizado pelo motor e api para saber se um salvar como foi cancelado.
        /// </summary>
        public virtual bool SaveCancel
        {
            // The backing field is also public; SaveAsWithDialog writes it directly, true on a
            // cancelled dialog and false on a confirmed one.
            get { return saveCancel; }
            set { saveCancel = value; }
        }

        /// <summary>
        /// Writes the document (DataContract XML) to its path, keeping a .bak copy of the previous
        /// file that is restored when writing fails.
        /// </summary>
        public virtual void Save()
        {
            FileStream fileStream = null;
            XmlDictionaryWriter writer = null;
            bool restoreBackup = false;
            // The backup sits next to the file with .bak appended to the full name, so
            // C:\P\Main.gra is copied to C:\P\Main.gra.bak.
            string originalDestinationFileName = string.Format("{0}.bak", _path);

            #region Backup

            // An earlier .bak is deleted first because File.Copy without overwrite throws when the
            // destination exists. The finally block later restores this copy on failure or deletes
            // it on success.
            if (File.Exists(_path))
            {
                if (File.Exists(originalDestinationFileName))
                {
                    File.Delete(originalDestinationFileName);
                }

                File.Copy(_path, originalDestinationFileName);
            }

            // When the folder cannot be created, the method returns before writing anything, and
            // the .bak copy just made stays in place.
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

            // With no password set, and either no hash stored or the empty password matching it,
            // the project-wide engineering password and its fresh hash are adopted before
            // serializing, so both are written with the document.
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
                // Both early returns still pass through the finally block, where restoreBackup is
                // false unless the flb check sets it, so an existing .bak is normally deleted
                // there rather than restored.
                if (_path == null)
                {
                    return;
                }

                if (!_hasFile)
                {
                    // A document without a file is saved through the dialog. _newFile marks the
                    // file as created by this save, so the flb check in finally can delete it
                    // again on a name clash.
                    _newFile = true;
                    SaveAs();
                    return;
                }

                string folder;
                // A rooted path without any '.' is taken as a folder itself; otherwise the
                // directory part is used, and an empty result falls back to the editor's folder.
                // Example: C:\P\Main.gra gives C:\P, while a bare Main.gra gives an empty
                // directory, so Editor.Path is used.
                if (System.IO.Path.IsPathRooted(Path) && !Path.Contains("."))
                {
                    folder = Path;
                }
                else
                {
                    folder = System.IO.Path.GetDirectoryName(Path);
                }

                if (string.IsNullOrEmpty(folder))
                {
                    folder = Editor.Path;
                }

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // From this point a failure must bring back the old content, so the flag is raised
                // before the file is touched.
                restoreBackup = true;
                // The file is emptied first because FileMode.OpenOrCreate does not truncate; a
                // shorter XML written over a longer old one would otherwise leave old bytes at the
                // end.
                File.WriteAllText(_path, string.Empty);
                fileStream = new FileStream(_path, FileMode.OpenOrCreate);
                writer = XmlDictionaryWriter.CreateTextWriter(fileStream);
                // The serializer uses the runtime type, so a subclass's own data members are
                // written together with the ones declared here.
                DataContractSerializer serializer = new DataContractSerializer(GetType());

                try
                {
                    serializer.WriteObject(writer, this);
                    // Cleared as soon as WriteObject returns and before the streams close, so only
                    // a failure of the write itself triggers the restore.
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

                // Reached only after a successful write: the document is marked clean, Saved
                // subscribers are notified, and the loaded project info, if any, is saved as well.
                IsDirty = false;

                if (Saved != null)
                {
                    Saved(this, new EventArgs());
                }

                if (Kernel.ProjectInfo.ProjectInfo.Info != null)
                {
                    Kernel.ProjectInfo.ProjectInfo.Info.Save(true);
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (Exception) { }
            finally
            {
                // The flb check below decides the error state again on every save.
                _hasError = false;

                // For function library documents, each service file's name is cut at its first '.'
                // and compared with the document's user function names. A match restores the
                // previous file, flags the error and deletes the file if this save created it.
                // Example: a service file Pump.dat yields Pump, so a user function named Pump is a
                // clash.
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

                    // With a clash, a file created by this save is removed. Without one, a newly
                    // created file stops counting as new for later saves.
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

                // The writer and stream are closed here as well because an exception during the
                // write skips the closes in the try block. They must be released before the backup
                // is copied over the path.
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
                    // On failure the .bak replaces whatever was written; on success it is removed.
                    // Open treats a .bak still on disk as a restore candidate, and any error in
                    // this step is swallowed.
                    if (restoreBackup)
                    {
                        // Restaura o arquivo a partir do .bak
                        if (File.Exists(originalDestinationFileName))
                        {
                            if (File.Exists(_path))
                            {
                                File.Delete(_path);
                            }

                            // File.Copy leaves the .bak in place after copying it back; the next
                            // save deletes it before making a new backup.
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
        public virtual void SaveAs()
        {
            // On Linux SaveAs returns at once: no dialog opens, nothing is written and SaveCancel
            // keeps its previous value.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                return;
            SaveAsWithDialog();
        }

        private void SaveAsWithDialog()
        {
            try
            {
                // Creates the current document folder so that the dialog's initial directory
                // exists.
                if (!Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
                {
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
                }

                SaveFileDialog dlg = new SaveFileDialog();
                // Example: an editor named Screen with extension gra gives the filter "Screen
                // document (*.gra) | *.gra".
                dlg.Filter = Editor.Name + " document (*." + Editor.Extention + ") | *." + Editor.Extention;
                dlg.DefaultExt = "." + Editor.Extention;
                dlg.InitialDirectory = Paths.GetFolderFromPath(this.Path);
                dlg.FilterIndex = 0;
                dlg.FileName = Name;
                // dlg_FileOk runs when the user confirms and can cancel that confirmation, keeping
                // the dialog open until a valid name is chosen.
                dlg.FileOk += new System.ComponentModel.CancelEventHandler(dlg_FileOk);

                bool? result = dlg.ShowDialog();

                // A closed or cancelled dialog (a result of false or null) records the cancel for
                // callers and leaves Path unchanged.
                if (result != true)
                {
                    saveCancel = true;
                    return;
                }

                string oldPath = this.Path;
                saveCancel = false;
                // Path is switched before CannotSave, which checks the chosen location, and is put
                // back when saving there is refused.
                this.Path = dlg.FileName;

                if (CannotSave())
                {
                    this.Path = oldPath;
                    return;
                }

                // HasFile is set so the nested Save writes to the new path instead of coming back
                // here. RenameDocumentEvent then gets only the new path, so its handlers receive
                // null as the old path.
                HasFile = true;
                Save();
                OnRenameDocument(Path);
            }
            catch (PathTooLongException)
            {
                // A path beyond the system limit, from the directory check or the dialog, is
                // reported to the user instead of propagating.
                CustomMessageBox.Show(Application.Current.MainWindow, StringTable.SaveFile_PathTooLong, StringTable.SaveFile_InvalidDirectory_Caption);
            }
        }        

        /// <summary>
        /// Provide a default FileOk event handler for the SaveFileDialog control.
        /// </summary>
        public virtual void SaveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        public void SaveAsDevice()
        {
        }

        /// <summary>
        /// Método que valida se o documento que está sendo salvo possúi propriedades com erro
        /// </summary>
        /// <param name="sender">Instancia da classe que chamou o metodo</param>
        /// <param name="e">Argumentos do evento FileOk</param>
        public void dlg_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Checks run in this order: reserved words and numeric form, length, path syntax, a
            // clash with a function library name for gra documents, location under the editor
            // folder, and for drv documents location under the document's own top folder. The
            // first failure shows its message and sets e.Cancel, so the dialog stays open. All
            // checks except the location ones use only the file name without its folder.
            var dlg = sender as SaveFileDialog;
            if (dlg != null)
            {
                try
                {
                    //Como o dlg retorna a rota total do documento, estamos 
                    //capturando o nome do documento apenas.
                    string path = Paths.GetNameFromPath(dlg.FileName);

                    // The built-in reserved words are extended with whatever UpdateReservedWords
                    // returns; the base returns null, so only the built-in list applies unless a
                    // subclass overrides it.
                    var reservedWord = new ReservedWords();
                    var dicionary = UpdateReservedWords();
                    if (dicionary != null)
                    {
                        reservedWord.UpdateReservedWords(dicionary);
                    }

                    bool isValid = reservedWord.IsValid(path, false);
                    bool isNumber = reservedWord.ValidNumber(path);

                    // The error kind picks the message; a kind not listed here still cancels, but
                    // without a message.
                    if (!isValid || !isNumber)
                    {
                        if (reservedWord.Error == ReservedWordsErrors.KeyWords)
                        {
                            CustomMessageBox.Show(Application.Current.MainWindow, String.Format(StringTable.SaveFile_InvalidKeyWord, path),
                                                  StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else if (reservedWord.Error == ReservedWordsErrors.ObjectsName)
                        {
                            CustomMessageBox.Show(Application.Current.MainWindow, String.Format(StringTable.SaveFile_InvalidKeyWord_Object, path),
                                                  StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else if (reservedWord.Error == ReservedWordsErrors.ServiceName)
                        {
                            CustomMessageBox.Show(Application.Current.MainWindow, String.Format(StringTable.SaveFile_InvalidKeyWord_Service, path, StringTable.SaveFile_InvalidKeyWord_ServiceName),
                                                  StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else if (reservedWord.Error == ReservedWordsErrors.GraphicName)
                        {
                            CustomMessageBox.Show(Application.Current.MainWindow, String.Format(StringTable.SaveFile_InvalidKeyWord_Service, path, StringTable.SaveFile_InvalidKeyWord_GraphicName),
                                                  StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else if (reservedWord.Error == ReservedWordsErrors.TriggerName)
                        {
                            CustomMessageBox.Show(Application.Current.MainWindow, String.Format(StringTable.SaveFile_InvalidKeyWord_Service, path, StringTable.SaveFile_InvalidKeyWord_TriggerName),
                                                  StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        e.Cancel = true;
                        return;
                    }

                    // The limit applies to the name alone, not to the full path, so a
                    // 129-character name is refused.
                    if (path.Length > 128)
                    {
                        CustomMessageBox.Show(Application.Current.MainWindow,
                                              String.Format(StringTable.ExpressionSizeInvalid, "128"),
                                              StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        e.Cancel = true;
                        return;
                    }

                    // Names the path-syntax expression rejects are logged as a warning as well as
                    // shown to the user.
                    if (!Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch(path))
                    {
                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(StringTable.Invalid_DocumentName, path));
                        CustomMessageBox.Show(Application.Current.MainWindow, String.Format(StringTable.Invalid_DocumentName_Text, path),
                                              StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        e.Cancel = true;
                        return;
                    }

                    // A graphic document may not take the name of any file in the function library
                    // folder matched by the pattern *flb.
                    if (Editor.Extention == "gra")
                    {
                        //Buscar o nome das funções na lib
                        var libsfunction = Paths.GetFiles(Paths.FunctionLibraryPath, "*flb");

                        for (int i = 0; i < libsfunction.Length; i++)
                        {
                            if (Paths.GetNameFromPath(libsfunction[i]) == path)
                            {
                                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(StringTable.Invalid_DocumentName, path));
                                CustomMessageBox.Show(Application.Current.MainWindow, String.Format(StringTable.Invalid_DocumentName_Text, path),
                                                      StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                                e.Cancel = true;
                                return;
                            }
                        }
                    }

                    // The chosen full path must contain the editor folder followed by a backslash.
                    // Example: with editor folder C:\P\Screens, C:\P\Screens\Main.gra passes and
                    // C:\P\Other\Main.gra is refused.
                    if (!dlg.FileName.Contains(Editor.Path + "\\"))
                    {
                        CustomMessageBox.Show(Application.Current.MainWindow, String.Format(StringTable.SaveFile_InvalidDirectory, Editor.Path),
                                              StringTable.SaveFile_InvalidDirectory_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                        e.Cancel = true;
                        return;
                    }

                    // Driver documents must also stay under the first segment of their current
                    // full name: for FullNameDocument Dev1\Ch1 the new file path must contain
                    // Dev1\.
                    if (Editor.Extention == "drv" && FullNameDocument != null)
                    {
                        string nameOriginal = FullNameDocument.Substring(0, FullNameDocument.IndexOf("\\"));
                        if (!dlg.FileName.Contains(nameOriginal + "\\"))
                        {
                            CustomMessageBox.Show(Application.Current.MainWindow, String.Format(StringTable.SaveFile_InvalidDirectory, Editor.Path),
                                                  StringTable.SaveFile_InvalidDirectory_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
                            e.Cancel = true;
                        }
                    }
                }
                catch (PathTooLongException)
                {
                    // An over-long path raised by the name or path helpers is reported, and the
                    // dialog stays open.
                    CustomMessageBox.Show(Application.Current.MainWindow, StringTable.SaveFile_PathTooLong, StringTable.SaveFile_InvalidDirectory_Caption);
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Evento disparado para atualizar as palavras reservadas do documento.
        /// </summary>
        public event UpdateReservedWordsEnvetHandler UpdateReservedWordsEnvet;

        /// <summary>
        /// Método que register método para UpdateReservedWords
        /// </summary>
        public void RegisterOnUpdateReservedWords(UpdateReservedWordsEnvetHandler handler)
        {
            // Single-registration pattern: a registration with equal target and method is removed
            // before adding.
            if (UpdateReservedWordsEnvet != null)
            {
                UnregisterOnUpdateReservedWords(handler);
            }
            UpdateReservedWordsEnvet += handler;
        }

        /// <summary>
        /// Método que unregister método para UpdateReservedWords
        /// </summary>
        public void UnregisterOnUpdateReservedWords(UpdateReservedWordsEnvetHandler handler)
        {
            // Every entry in the invocation list that matches on target and method removes one
            // occurrence of handler.
            if (UpdateReservedWordsEnvet != null)
            {
                var eventDelegates = UpdateReservedWordsEnvet.GetInvocationList();
                for (int i = 0; i < eventDelegates.Length; i++)
                {
                    Delegate d = eventDelegates[i];
                    if (d.Target == handler.Target && d.Method == handler.Method)
                        UpdateReservedWordsEnvet -= handler;
                }
            }
        }
        /// <summary>
        /// Método que dispara o evento UpdateReservedWords
        /// </summary>
        protected Dictionary<ReservedWordsErrors, List<string>> OnUpdateReservedWords()
        {
            // Handlers fill the dictionary passed to them, and the caller always gets a dictionary
            // back, empty when no handler is attached.
            Dictionary<ReservedWordsErrors, List<string>> list = new Dictionary<ReservedWordsErrors, List<string>>();

            if (UpdateReservedWordsEnvet != null)
            {
                UpdateReservedWordsEnvet(this, list);
            }
            return list;
        }

        /// <summary>
        /// Base hook read by dlg_FileOk; null means no extra reserved words.
        /// </summary>
        public virtual Dictionary<ReservedWordsErrors, List<string>> UpdateReservedWords()
        {
            return null;
        }

        public virtual void SaveAs(string filename)
        {
            // Folder and Extension are read from the current Path before it is replaced, so the
            // new path is built from the old folder and extension with filename in between.
            Path = string.Concat(Folder, filename, ".", Extension);
            Rename(Path);
            // The field is set directly so that Save writes the file instead of opening the Save
            // As dialog.
            _hasFile = true;
            Save();
        }


        public virtual IDocument Open(string path)
        {
            XmlDictionaryReader reader = null;
            Stream file_stream = null;
            Exception exception = null;

            // Every Open call on any document takes the lock on this one static string, so
            // documents are read one at a time. The retry and restore paths call Open again only
            // after the lock is released.
            lock (_openLock)
            {
                try
                {
                    // This instance's Path is set even though a new object is returned, and the
                    // backup handling below uses _path to find the .bak file.
                    Path = path;

                    // A template must already exist and fails with FileNotFoundException
                    // otherwise; other paths are opened with OpenOrCreate.
                    if (path.EndsWith(".tplt"))
                    {
                        if (!File.Exists(path))
                        {
                            throw new FileNotFoundException(string.Format(StringTable.TemplateNotFoundException, Name), Name + ".tplt");
                        }
                        file_stream = Paths.GetStream(path, FileMode.Open);
                    }
                    else
                    {
                        file_stream = Paths.GetStream(path, FileMode.OpenOrCreate);
                    }

                    // The reader quotas are set above the XmlDictionaryReaderQuotas defaults so
                    // that documents with long strings, deep nesting or large arrays can be read.
                    // Input beyond these limits makes ReadObject throw, and the open then fails.
                    var limits = new XmlDictionaryReaderQuotas();
                    limits.MaxStringContentLength = 10485760;
                    limits.MaxDepth = 1024;
                    limits.MaxArrayLength = 4194304;
                    reader = XmlDictionaryReader.CreateTextReader(file_stream, limits);

                    // ReadObject builds a new object of the runtime type. Editor, Path and
                    // _hasFile are copied onto that instance, which the caller must use in place
                    // of this one.
                    AbstractDocument ret = (AbstractDocument)new DataContractSerializer(GetType()).ReadObject(reader);
                    reader.Close();
                    reader = null;
                    file_stream.Close();
                    file_stream.Dispose();
                    file_stream = null;
                    ret.Editor = Editor;
                    ret.Path = path;
                    ret._hasFile = true;
                    return ret;
                }
                catch (Exception e)
                {
                    // The error is kept and handled after the lock and the streams are released.
                    exception = e;
                }
                finally
                {
                    // Reader and stream are closed again here because an exception may have
                    // skipped the closes in the try block; the reader is closed only if it is not
                    // already closed.
                    if (reader != null && reader.ReadState != ReadState.Closed)
                    {
                        reader.Close();
                    }
                    if (file_stream != null)
                    {
                        file_stream.Close();
                        file_stream.Dispose();
                        file_stream = null;
                    }
                }
            }

            // Recovery runs only when a .bak exists and this is not already a restore attempt; the
            // flag stops the reopen below from prompting a second time.
            if (!_isRestoringBackup)
            {
                string backupPath = string.Format("{0}.bak", _path);
                if (File.Exists(backupPath))
                {
                    try
                    {
                        // A matching message looks like "The process cannot access the file
                        // 'C:\P\Main.gra' because it is being used by another process." Up to two
                        // retries follow, each after about a second; once the counter passes 2,
                        // the restore prompt is offered instead.
                        if (exception.Message.StartsWith(_fileInUseStart) && exception.Message.EndsWith(_fileInUseEnd))
                        {
                            _openRetries++;
                            if (_openRetries <= 2)
                            {
                                // Aguarda um segundo antes de tentar novamente
                                DateTime start = DateTime.Now;
                                // Spins until one whole second has passed; TimeSpan.Seconds is the
                                // seconds component, which reaches 1 after one second.
                                TimeSpan elapsed = DateTime.Now.Subtract(start);
                                while (elapsed.Seconds < 1)
                                {
                                    elapsed = DateTime.Now.Subtract(start);
                                }
                                // Each retry is a full new Open call, which takes the lock again
                                // and whose result is returned directly.
                                return Open(path);
                            }
                        }

                        // Not offered on Linux. If the user agrees, the file that failed to open
                        // is kept as .tmp, the .bak is copied over the path, and the document is
                        // read again.
                        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux) && AskRestoreBackup())
                        {
                            _isRestoringBackup = true;
                            string tempPath = string.Format("{0}.tmp", _path);
                            if (File.Exists(tempPath))
                            {
                                File.Delete(tempPath);
                            }
                            File.Copy(_path, tempPath);
                            File.Delete(_path);
                            File.Copy(backupPath, _path);

                            // On success the .tmp and .bak copies are deleted. When the reopen
                            // returns null, the flag is cleared and both copies stay on disk.
                            IDocument restored = Open(path);
                            if (restored != null)
                            {
                                File.Delete(tempPath);
                                File.Delete(backupPath);
                                _isRestoringBackup = false;
                                return restored;
                            }
                            _isRestoringBackup = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures during the retry or the restore are logged as warnings, and the
                        // method goes on to report the original open error.
                        String backupError = String.Format(StringTable.Backup_Error, e.Message);
                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(backupError, Name));
                    }
                }
            }

            // The open error is logged unless the message is the file-in-use one and the retry
            // counter is still 2 or lower; in both cases null tells the caller the document was
            // not opened.
            String errorMSG = StringTable.Error_Open_Document + ": '" + exception.Message + "'";
            bool fileInUse = exception.Message.StartsWith(_fileInUseStart) && exception.Message.EndsWith(_fileInUseEnd);
            if (!fileInUse || _openRetries > 2)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(errorMSG, Name));
            }
            return null;
        }

        /// <summary>
        /// Yes/No prompt naming the document by FullNameDocument; the result is true only when the
        /// user answers Yes.
        /// </summary>
        private bool AskRestoreBackup()
        {
            return CustomMessageBox.Show(string.Format(StringTable.Error_Open_Document_Restore_Backup, FullNameDocument), StringTable.Error_Open_Document,
                                         MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Raises Closed to its subscribers and returns true in every case.
        /// </summary>
        public virtual bool Close()
        {
            if (Closed != null)
            {
                Closed(this, new EventArgs());
            }
            return true;
        }
        #endregion

        #region Propriedades
        public virtual string Folder
        {
            get
            {
                return Paths.GetFolderFromPath(Path);
            }
        }

        public virtual string RelativeFolder
        {
            get
            {
                // Empty for a document without a path; forward slashes are turned into backslashes
                // before the relative folder is taken.
                if (string.IsNullOrEmpty(_path)) return "";
                return Kernel.Helpers.Paths.GetRelativeFolderFromPath(_path.Replace("/", "\\"));
            }
        }

        /// <summary>
        /// Nome do Documento
        /// </summary>
        public virtual string Name
        {
            get
            {
                return Kernel.Helpers.Paths.GetNameFromPath(Path);
            }
            set
            {
                // Cuts the current name, the dot and the editor's extension off the end of Path
                // and appends the new name with that extension, so Path must end with the editor's
                // extension. Example: C:\P\Main.gra has 13 characters; removing 4 for Main, 3 for
                // gra and 1 for the dot leaves C:\P\, and the value Alarm gives C:\P\Alarm.gra.
                var folder = Path.Substring(0, Path.Length - Name.Length - _editor.Extention.Length - 1);
                folder += value;
                Path = folder + "." + _editor.Extention;
                // Renamed is raised after the Path notifications, whether or not the name actually
                // changed.
                if (Renamed != null)
                {
                    Renamed(this, new EventArgs());
                }
            }
        }

        public virtual string Path
        {
            get
            {
                return _path;
            }
            set
            {
                // The value is always stored. Notifications for Path and the properties derived
                // from it fire only on a real change while PropertyChanged has subscribers, and
                // outside a rename each of them also marks the document dirty.
                bool changed = _path != value;
                _path = value;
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
        /// Caminho e Nome completo do documento.
        /// </summary>
        public virtual string FullName
        {
            get
            {
                // The full name from the path helper, with every backslash turned into '/'.
                return Paths.GetFullNameFromPath(Path).Replace('\\', '/');
            }
        }

        /// <summary>
        /// Carminho completo do documento.
        /// </summary>
        public virtual string FullNameDocument
        {
            get
            {
                // Empty when no editor is attached, because the full name is computed relative to
                // the editor's folder.
                if (Editor == null) { return ""; }

                return Paths.GetDocumentFullNameFromPath(Path, Editor.Path, Extension);
            }
        }

        /// <summary>
        /// Retorna a dll que esta no pacote de distribuição de um produto.
        /// </summary>
        /// <returns></returns>
        public virtual EditorReference GetEditorReference()
        {
            return null;
        }
        #endregion

        #region Protegidos
        protected virtual string Extension
        {
            get
            {
                // Text after the last '.' in the whole path: C:\P\Main.gra gives gra, while a path
                // with no dot, or with its only dot at index 0, gives "".
                int pos = Path.LastIndexOf('.');
                if (pos <= 0) { return ""; }
                return Path.Substring(pos + 1);
            }
        }
        #endregion

        public virtual void Subscribe(IEngine eng, bool activate)
        {
            // Stores only the activation flag; the engine is not kept. The IsSubscribed
            // notification goes through SetChanged, so while PropertyChanged has subscribers it
            // also marks the document dirty.
            m_isSubscribed = activate;
            SetChanged("IsSubscribed");
        }
        public bool IsSubscribed
        {
            get { return m_isSubscribed; }
        }

        /// <summary>
        /// Owning editor; Name, FullNameDocument, Save and the Save As checks read its folder or
        /// extension, and Open copies it onto the instance it returns.
        /// </summary>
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

        #region IDocument Members

        /// <summary>
        /// Raised by the Name setter after the path has been rebuilt.
        /// </summary>
        public virtual event System.EventHandler Renamed;

        /// <summary>
        /// Raised by Save only after a successful write; RegisterSaved adds handlers without
        /// duplicates.
        /// </summary>
        public virtual event System.EventHandler Saved;

        public virtual event System.EventHandler Closed;

        public Actions Action
        {
            get
            {
                return _Action;
            }
            set
            {
                // PropertyChanging is raised on every assignment, even an unchanged one;
                // PropertyChanged, and with it the dirty flag, only when the value differs.
                Actions old = _Action;
                SetChanging("Action");
                _Action = value;
                if (old != _Action)
                {
                    SetChanged("Action");
                }
            }
        }

        /// <summary>
        /// Todos os itens de grupos contidos no documento.
        /// </summary>
        public System.Collections.Generic.IList<IGroupItem> GroupItems
        {
            // Returns the list itself, not a copy, so callers' edits change the document's items;
            // it is null until set or until AddGroupItem creates it.
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public void AddGroupItem(string tagName, ICommURI uri)
        {
            // Each call appends a new item, so adding the same tag twice stores it twice; the list
            // is created on first use.
            GroupItem item = new GroupItem();
            item.CommUri = uri;
            item.TagName = tagName;

            if (_items == null)
                _items = new List<IGroupItem>();
            _items.Add(item);
        }

        /// <summary>
        /// The base returns item unchanged and ignores parent.
        /// </summary>
        public virtual string BrowseItem(object parent, string item)
        {
            return item;
        }

        #region LogicalTree
        /// <summary>
        /// Base documents expose no logical objects, and the description, icon and icon URI hooks
        /// below return empty or null values.
        /// </summary>
        public virtual IList<object> getLogicalObjects()
        {
            return new List<object>();
        }

        public virtual string getLogicalObjectDescription(object logicalObject)
        {
            return "";
        }

        public virtual object getLogicalObjectIcon(object logicalObject)
        {
            return null;
        }

        public virtual Uri getLogicalObjectIconUri(object logicalObject)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// A private type that DataContractSerializer can still write because the document class
        /// lists it as a known type; only the URI string and the tag name are stored.
        /// </summary>
        [DataContract(Name = "GroupItem", Namespace = "Editors")]
        private class GroupItem : IGroupItem, IDisposable
        {
            public Kernel.Helpers.ICommURI CommUri
            {
                get
                {
                    // Each read wraps the stored string in a new CommURI, so callers get a fresh
                    // object every time; assigning keeps only value.Uri.
                    return new Kernel.Helpers.CommURI(Uri);
                }
                set
                {
                    Uri = value.Uri;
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

            public Kernel.Tag.ITag Tag
            {
                get
                {
                    // Not cached: every read looks TagName up again through TagManager.
                    return TagManager.GetFromFullPath(TagName, false);
                }
            }

            [DataMember(Name = "Uri")]
            private string Uri;
            [DataMember(Name = "TagName")]
            private string _tagName;


            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                // After the first call, later calls return at once.
                if (disposed)
                    return;

                if (disposing)
                {
                    Uri = null;
                    _tagName = null;
                }
                disposed = true;
            }

            public GroupItem()
            {
                // New items start with an empty tag name; deserialization skips this constructor,
                // so a stored item without TagName keeps null.
                _tagName = "";
            }

            private bool disposed;
        }
        #endregion

        /// <summary>
        /// Base documents accept no property updates and report false.
        /// </summary>
        public virtual bool UpdateDocProperty(string propertyName, string propertyValue) { return false; }

        /// <summary>
        /// Base validation adds nothing to errors and always passes.
        /// </summary>
        public virtual bool Validate(ref System.Collections.Generic.List<MessageData> errors, bool detailedValition)
        {
            return true;
        }

        /// <summary>
        /// The base has nothing to build and reports success.
        /// </summary>
        public virtual bool BuildDll(bool isRuntime = false)
        {
            return true;
        }

        /// <summary>
        /// Evento que será chamado após o TERMINO da validação do documento
        /// </summary>
        public event FinalizeValidationHandler FinalizeValidationEvent;

        /// <summary>
        /// Hands the finished error list to every FinalizeValidationEvent subscriber.
        /// </summary>
        public void OnFinalizeValidation(List<MessageData> errors)
        {
            if (this.FinalizeValidationEvent != null)
            {
                FinalizeValidationEvent(errors);
            }
        }


        /// <summary>
        /// Metodo para registrar em outra classe que quando o documento for salvo devemos chamar outra função
        /// </summary>
        /// <param name="handler"></param>
        public virtual void RegisterSaved(System.EventHandler handler)
        {
            // When handlers exist, a registration with the same method is removed first, so
            // handler ends up attached once.
            if (Saved == null) { Saved += handler; return; }
            UnregisterSaved(handler);
            Saved += handler;
        }

        /// <summary>
        /// Metodo para remover de outra classe que quando o documento for salvo devemos chamar outra função
        /// </summary>
        /// <param name="handler"></param>
        public virtual void UnregisterSaved(System.EventHandler handler)
        {
            if (Saved != null)
            {
                var eventDelegates = Saved.GetInvocationList();
                for (int i = 0; i < eventDelegates.Length; i++)
                {
                    Delegate d = eventDelegates[i];
                    // Only the method is compared here, not the target; each match removes one
                    // occurrence of handler.
                    if (d.Method == handler.Method)
                        Saved -= handler;
                }
            }
        }

        /// <summary>
        /// Método para registar evento FinalizeValidationEvent, para quando o documento concluir o evento de validação.
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnFinalizeValidation(FinalizeValidationHandler handler)
        {
            // Like RegisterSaved: a registration with the same method is removed before the
            // handler is added.
            if (FinalizeValidationEvent != null)
            {
                UnregisterOnFinalizeValidation(handler);
                FinalizeValidationEvent += handler;
                return;
            }
            FinalizeValidationEvent += handler;
        }


        /// <summary>
        /// Método para deregistar evento FinalizeValidationEvent, significa, desatrelar o documento após o evento de validação.
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnFinalizeValidation(FinalizeValidationHandler handler)
        {
            if (FinalizeValidationEvent != null)
            {
                var eventDelegates = FinalizeValidationEvent.GetInvocationList();
                for (int i = 0; i < eventDelegates.Length; i++)
                {
                    Delegate d = eventDelegates[i];
                    // Compares methods only; each match removes one occurrence of handler.
                    if (d.Method == handler.Method)
                        FinalizeValidationEvent -= handler;
                }
            }
        }
        #endregion Public methods

        #region IModifiable Members

        /// <summary>
        /// Besides notifying listeners, whether this event has subscribers decides if SetChanged
        /// marks the document dirty.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged, then sets IsDirty for every property except IsDirty,
        /// ValidationResult and HasError, unless a rename is running. With no subscribers it
        /// returns first, so changes then leave IsDirty untouched. Excluding IsDirty stops the loop
        /// between this method and the IsDirty setter, which calls back here.
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (PropertyChanged == null) { return; }
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
            if (prop.Equals("IsDirty")) { return; }
            if (prop.Equals("ValidationResult")) { return; }
            if (prop.Equals("HasError")) { return; }
            if (_isRenaming) { return; }
            IsDirty = true;
        }

        /// <summary>
        /// Método para registro em PropertyChanged
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While LogicalCompiler.ValidatingApplication is true, registration is skipped and the
            // handler is not attached.
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanged == null)
            {
                PropertyChanged += handler;
                return;
            }
            UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        /// <summary>
        /// Método para remover de PropertyChanged
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                var eventDelegates = PropertyChanged.GetInvocationList();
                for (int i = 0; i < eventDelegates.Length; i++)
                {
                    var d = eventDelegates[i];
                    // Each matching entry is removed through its own delegate, so every copy with
                    // the same target and method is taken off.
                    if (d.Target == handler.Target && d.Method == handler.Method)
                        PropertyChanged -= (PropertyChangedEventHandler)d;
                }
            }
        }

        /// <summary>
        /// Raised before GridSize and Action change; unlike SetChanged, SetChanging never touches
        /// IsDirty.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        protected void SetChanging(string name)
        {
            if (PropertyChanging == null) { return; }
            PropertyChangingEventArgs argument = new PropertyChangingEventArgs(name);
            PropertyChanging(this, argument);
        }

        /// <summary>
        /// The args are raised as they are, which requires the type to be usable as
        /// PropertyChangingEventArgs.
        /// </summary>
        protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
        {
            if (PropertyChanging == null) { return; }
            PropertyChanging(this, args);
        }

        /// <summary>
        /// Método para registrar em PropertyChanging
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Registration is skipped while LogicalCompiler.ValidatingApplication is true, as for
            // PropertyChanged.
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanging == null)
            {
                PropertyChanging += handler;
                return;
            }
            UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }

        /// <summary>
        /// Método para remover de PropertyChanging
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging != null)
            {
                var eventDelegates = PropertyChanging.GetInvocationList();
                for (int i = 0; i < eventDelegates.Length; i++)
                {
                    Delegate d = eventDelegates[i];
                    if (d.Target == handler.Target && d.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
        }

        #endregion

        #region Tag Search

        /// <summary>
        /// Retorna as referências de tags do documento.
        /// </summary>
        public virtual List<MessageData> GetTagReferences(string searchEntry, bool IsCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            return new List<MessageData>();
        }

        /// <summary>
        /// Procura as tags contidas na propriedade informada e adiciona as encontradas na lista.
        /// </summary>
        public virtual void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            // The property text is given a leading '@' when it lacks one, before TagEnumerator
            // splits it into tags.
            if (!property.StartsWith("@"))
            {
                property = "@" + property;
            }

            Dictionary<string, string> replacements = null;
            TagEnumerator tags = new TagEnumerator(property, replacements);
            while (tags.MoveNext())
            {
                // Spaces are removed on both sides and, unless the search is case-sensitive, both
                // texts are uppercased; one leading '@' is then dropped from each, so "@Tank 1"
                // and "tank1" compare equal.
                string tagFull = tags.Current?.TagFull?.Replace(" ", "");
                string tagText = tagFull ?? "";
                string searchText = searchEntry?.Replace(" ", "") ?? "";

                if (!isCaseSensitive)
                {
                    tagText = tagText.ToUpper();
                    searchText = searchText.ToUpper();
                }

                if (tagText.StartsWith("@"))
                {
                    tagText = tagText.Substring(1);
                }
                if (searchText.StartsWith("@"))
                {
                    searchText = searchText.Substring(1);
                }

                bool found;
                // Whole-word matching needs equality, or the entry "*". Otherwise *x* tests
                // contains, *x ends-with, x* starts-with and a plain x contains. Example,
                // case-insensitive: Tank* finds @TANK1.LEVEL but not @MainTank, while *Tank finds
                // @MainTank.
                if (isMatchWholeWord)
                {
                    found = tagText.Equals(searchText) || searchEntry == "*";
                }
                else if (searchText.StartsWith("@"))
                {
                    // Reached only when the entry still starts with '@' after one was stripped, as
                    // in "@@Tank", which then tests starts-with Tank.
                    searchText = searchText.Substring(1);
                    found = tagText.StartsWith(searchText) || searchEntry == "@*";
                }
                else if (searchText.StartsWith("*") && searchText.EndsWith("*"))
                {
                    found = tagText.Contains(searchText.Replace("*", ""));
                }
                else if (searchText.StartsWith("*"))
                {
                    found = tagText.EndsWith(searchText.Substring(1));
                }
                else if (searchText.EndsWith("*"))
                {
                    found = tagText.StartsWith(searchText.Replace("*", ""));
                }
                else
                {
                    found = tagText.Contains(searchText) || searchEntry == "*";
                }

                if (found)
                {
                    // The recorded text is the tag with spaces removed, not the uppercased
                    // comparison copy.
                    list.Add(CreateTagReference(tagFull, ed));
                }
            }
            tags.Dispose();
        }

        /// <summary>
        /// Cria a referência de uma tag encontrada no documento.
        /// </summary>
        protected MessageData CreateTagReference(string TagName, EditorReference ed)
        {
            string name = TagName;
            // Drops one leading '@' and records the reference against this document's Path and the
            // given editor reference.
            if (TagName.StartsWith("@"))
            {
                name = name.Substring(1);
            }
            return new MessageData(name, Path, ed);
        }

        /// <summary>
        /// Replaces one tag match of a search in text by newName and returns the new text. The
        /// reference's column is the tag's '@'. Outside whole-word mode the search entry without
        /// '@' and '*' is found from the tag's start and only that text is replaced; in whole-word
        /// mode, or when it is not found, Length - 1 characters one past the column are.
        /// </summary>
        protected static string ReplaceTagMatch(string text, int column, int length, string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, string newName)
        {
            // Example, case-insensitive: text x=@Tank1.Level+1, column 2, entry Tank*, newName
            // Silo; the core Tank is found at index 3 and the result is x=@Silo1.Level+1.
            if (!isMatchWholeWord)
            {
                string core = searchEntry.TrimStart('@').Replace("*", "");
                // The search starts just after the '@', using ordinal comparison when
                // case-sensitive and current-culture ignore-case otherwise; an empty core, as for
                // the entry "*", goes straight to the fallback.
                int found = core.Length == 0 ? -1 : text.IndexOf(core, column + 1, isCaseSensitive ? StringComparison.Ordinal : StringComparison.CurrentCultureIgnoreCase);
                if (found >= 0)
                    return text.Remove(found, core.Length).Insert(found, newName);
            }
            // Fallback example: with length 12 for @Tank1.Level at column 2, 11 characters are
            // removed from index 3 and newName is inserted after the '@', so Silo.Temp gives
            // x=@Silo.Temp+1.
            return text.Remove(column + 1, length - 1).Insert(column + 1, newName);
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Método Dispose que chama o Dispose do Objeto e deleta qualquer referência.
        /// Aqui deve-se chamar o GC.SuppressFinalize(this) pois já estamos desalocando a memória por meio do Dispose.
        /// Sempre devemos sobrescrever o dispose para métodos internos da classe.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Método que deleta as heranças das classes filhas e deleta as referências.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The work runs once. Group items are disposed and nulled one by one, exceptions from
            // that are swallowed, and the path and editor references are dropped.
            if (_disposed)
                return;

            if (disposing)
            {
                if (_items != null)
                {
                    try
                    {
                        // Each entry is disposed and then set to null in place before the list is
                        // cleared.
                        for (int i = 0; i < _items.Count; ++i)
                        {
                            _items[i].Dispose();
                            _items[i] = null;
                        }

                        _items.Clear();
                    }
                    catch { }
                    try
                    {
                        _items = null;
                    }
                    catch { }
                }

                _path = null;
                _editor = null;
            }

            _disposed = true;
        }
        #endregion Dispose
    }
}
