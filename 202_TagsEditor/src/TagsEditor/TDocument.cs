/*
 * Manages one tag document in the editor, backed by a tag manager that is found by a name taken
 * from the document's path under the tags or UDT root folder. Open and the Path setter look up or
 * create that manager. SaveAs asks for a file through a Windows Forms dialog whose FileOk handler,
 * CheckFileOkTDocument, rejects bad names. The list-based Save checks for duplicate names, can
 * show a replace dialog, rebuilds the manager from the changed and original tags while holding a
 * named system mutex, and then raises the saved, fill-view, replace and array-size events. The
 * recursive reference helpers walk managers and vectors to build old/new name maps for
 * ReplaceTagsEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using TagsEditor.Controls;
using TagsEditor.Controls.TagsList;
using TagsEditor.PropertyObjects;
using WPFHelpers;
using WPFHelpers.Dialogs;
using Res = WPFHelpers.Res;

namespace TagsEditor
{
    /// <summary>
    /// Document type for the tags editor. The owning TEditor's IsDTE flag chooses between the UDT
    /// path and the plain-tags path when naming, opening and saving.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "TDocument", Namespace = "TagsEditor")]
    public class TDocument : AbstractDocument
    {

        #region Variables

        /// <summary>
        /// Only Dispose touches this list: it nulls each entry, clears the list and drops the
        /// reference.
        /// </summary>
        private IList<Object> _undoOperations = new List<Object>();

        /// <summary>
        /// Holds the document's tags. Open, ReloadManager, RefreshOnDocumentDeleted and the
        /// list-based SaveAs assign it, and Dispose sets it to null. Members that dereference it,
        /// such as Save, getLogicalObjects and GetEditorReference, need Open to have run first.
        /// </summary>
        private TagManager _manager;
        /// <summary>
        /// A cache that GetManagerName refreshes from the editor's IsDTE each time it derives a
        /// name. The IsDTE property reads this cache, so it is only current once GetManagerName has
        /// run, which Open does.
        /// </summary>
        private bool _isDTE = false;
        private FillView _evFillObjectView;
        private CanReplaceTagsHandler _eventCanReplaceTags;
        /// <summary>
        /// Static, so SaveMTVTagEvent subscribers get array-size notifications from every
        /// TDocument, not only from the instance they subscribed through.
        /// </summary>
        private static SaveMTVTagHandler _eventSaveMTVTag;
        /// <summary>
        /// Reported by IsSaved. The list-based Save sets it to false while a duplicate name or the
        /// replace dialog holds up the save. It goes back to true once the dialog is accepted with
        /// replacement allowed, or declined.
        /// </summary>
        private bool _saved = true;
        private ReplaceTagsHandler _replaceTagsEvent;
        /// <summary>
        /// Backing field for the Saved event. Both Save overloads invoke it with this document as
        /// sender and null arguments after a successful save.
        /// </summary>
        private EventHandler _savedDocument;
        /// <summary>
        /// Guards Dispose so that a second call returns at once without calling the base Dispose
        /// again.
        /// </summary>
        private bool disposed = false;

        #endregion Variables

        #region Events

        #region FillViewEvent

        /// <summary>
        /// Fires when the tag is definetly loaded
        /// </summary>
        public delegate void FillView();

        /// <summary>
        /// Fires when the tag is definetly loaded
        /// </summary>
        public event FillView FillViewEvent
        {
            // Lock-free subscription. It combines the handler with a snapshot and publishes the
            // result only if the field still holds that snapshot. If another thread changed the
            // field in between, CompareExchange returns the newer value and the loop retries with
            // it.
            add
            {
                FillView _fillView = this._evFillObjectView;
                FillView _fillViewChangeTo;
                FillView _d2;

                do
                {
                    _d2 = _fillView;
                    _fillViewChangeTo = (FillView)Delegate.Combine(_d2, value);
                    _fillView = System.Threading.Interlocked.CompareExchange<FillView>(ref this._evFillObjectView, _fillViewChangeTo, _d2);
                }
                while (_fillView != _d2);
            }
            // Same compare-and-swap loop as add, with Delegate.Remove in place of Combine.
            // Removing a handler that isn't subscribed leaves the field unchanged.
            remove
            {
                FillView _fillView = this._evFillObjectView;
                FillView _fillViewChageTo;
                FillView _d2;

                do
                {
                    _d2 = _fillView;
                    _fillViewChageTo = (FillView)Delegate.Remove(_d2, value);
                    _fillView = System.Threading.Interlocked.CompareExchange<FillView>(ref this._evFillObjectView, _fillViewChageTo, _d2);
                }
                while (_fillView != _d2);
            }
        }

        /// <summary>
        /// Registers the event with a function that will be called when fired
        /// </summary>
        public void RegisterFillViewEvent(FillView handler)
        {
            // While LogicalCompiler.ValidatingApplication is set, registrations are ignored, so no
            // fill-view callback fires during validation.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Any earlier handler with the same method is removed first, so registering one method
            // several times leaves a single subscription.
            if (this._evFillObjectView != null)
                UnregisterFillViewEvent(handler);

            FillViewEvent += handler;
        }

        /// <summary>
        /// Removes the event in a function
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterFillViewEvent(FillView handler)
        {
            if (this._evFillObjectView != null)
            {
                // Iterates a snapshot of the invocation list, so the removals made inside the loop
                // don't disturb the iteration.
                Delegate[] invList = this._evFillObjectView.GetInvocationList();

                for (int i = 0; i < invList.Length; i++)
                {
                    Delegate del = invList[i];

                    // Matches on the method only, not on the target object. A handler for the same
                    // method bound to a different instance is removed as well.
                    if (del.Method == handler.Method)
                    {
                        FillViewEvent -= (FillView)del;
                    }
                }
            }
        }

        #endregion FillViewEvent

        #region CanReplaceTags

        /// <summary>
        /// Fires when the user has changes tags names
        /// </summary>
        /// <returns></returns>
        public delegate bool CanReplaceTagsHandler();

        /// <summary>
        /// Fires when the user has changes tags names
        /// </summary>
        public event CanReplaceTagsHandler CanReplaceTags
        {
            // Lock-free add using the same compare-and-swap retry loop as FillViewEvent.
            add
            {
                CanReplaceTagsHandler _canReplaceTagsHandler = _eventCanReplaceTags;
                CanReplaceTagsHandler _canReplaceTagsHandlerChangeTo;
                CanReplaceTagsHandler _d2;

                do
                {
                    _d2 = _canReplaceTagsHandler;
                    _canReplaceTagsHandlerChangeTo = (CanReplaceTagsHandler)Delegate.Combine(_d2, value);
                    _canReplaceTagsHandler = System.Threading.Interlocked.CompareExchange<CanReplaceTagsHandler>(ref _eventCanReplaceTags, _canReplaceTagsHandlerChangeTo, _d2);
                }
                while (_canReplaceTagsHandler != _d2);
            }

            // Lock-free remove. It retries until CompareExchange confirms the field still held the
            // snapshot from which the handler was removed.
            remove
            {
                CanReplaceTagsHandler _canReplaceTagsHandler = _eventCanReplaceTags;
                CanReplaceTagsHandler _canReplaceTagsHandlerChangeTo;
                CanReplaceTagsHandler _d2;

                do
                {
                    _d2 = _canReplaceTagsHandler;
                    _canReplaceTagsHandlerChangeTo = (CanReplaceTagsHandler)Delegate.Remove(_d2, value);

                    if(_canReplaceTagsHandler == _d2)
                        _canReplaceTagsHandler = System.Threading.Interlocked.CompareExchange<CanReplaceTagsHandler>(ref _eventCanReplaceTags, _canReplaceTagsHandlerChangeTo, _d2);
                }
                while (_canReplaceTagsHandler != _d2);
            }
        }

        /// <summary>
        /// Registers the event with a function that will be called when fired
        /// </summary>
        public virtual void RegisterCanReplaceTags(CanReplaceTagsHandler handler)
        {
            // Removes earlier handlers with the same method, then adds this one, so repeated
            // registration keeps one subscription.
            if (_eventCanReplaceTags != null)
                UnregisterCanReplaceTags(handler);

            CanReplaceTags += handler;
        }

        /// <summary>
        /// Removes the event in a function
        /// </summary>
        /// <param name="handler"></param>
        public virtual void UnregisterCanReplaceTags(CanReplaceTagsHandler handler)
        {
            if (_eventCanReplaceTags != null)
            {
                // Snapshot of subscribers, compared by method only, as in UnregisterFillViewEvent.
                Delegate[] invList = _eventCanReplaceTags.GetInvocationList();
                for (int i = 0; i < invList.Length; i++)
                {
                    Delegate del = invList[i];
                    if (del.Method == handler.Method)
                    {
                        CanReplaceTags -= (CanReplaceTagsHandler)del;
                    }
                }
            }
        }
        /// <summary>
        /// With no subscriber the answer is false, so an accepted replace dialog in Save then stops
        /// the save. With several subscribers, a multicast delegate returns the last handler's
        /// result.
        /// </summary>
        public bool OnCanReplaceTags()
        {
            return _eventCanReplaceTags != null ? _eventCanReplaceTags() : false;
        }

        #endregion CanReplaceTags

        #region SaveMTVTagEvent

        /// <summary>
        /// Receives the names of tags whose array dimension or sizes changed, raised near the end
        /// of the list-based Save.
        /// </summary>
        public delegate void SaveMTVTagHandler(List<string> lMTVTagsName);

        /// <summary>
        /// This is notified when a {0} tag is changed to {1} type
        /// </summary>
        /// 
        public static event SaveMTVTagHandler SaveMTVTagEvent
        {
            // Compare-and-swap add on the static field, so subscriptions from any thread are kept.
            add
            {
                SaveMTVTagHandler _saveMTVTannHandler = _eventSaveMTVTag;
                SaveMTVTagHandler _saveMTVTannHandlerChangeTo;
                SaveMTVTagHandler _d2;

                do
                {
                    _d2 = _saveMTVTannHandler;
                    _saveMTVTannHandlerChangeTo = (SaveMTVTagHandler)Delegate.Combine(_d2, value);
                    _saveMTVTannHandler = System.Threading.Interlocked.CompareExchange<SaveMTVTagHandler>(ref _eventSaveMTVTag, _saveMTVTannHandlerChangeTo, _d2);
                }
                while (_saveMTVTannHandler != _d2);
            }
            // Compare-and-swap remove on the static field.
            remove
            {
                SaveMTVTagHandler _saveMTVTannHandler = _eventSaveMTVTag;
                SaveMTVTagHandler _saveMTVTannHandlerChangeTo;
                SaveMTVTagHandler _d2;

                do
                {
                    _d2 = _saveMTVTannHandler;
                    _saveMTVTannHandlerChangeTo = (SaveMTVTagHandler)Delegate.Remove(_d2, value);
                    _saveMTVTannHandler = System.Threading.Interlocked.CompareExchange<SaveMTVTagHandler>(ref _eventSaveMTVTag, _saveMTVTannHandlerChangeTo, _d2);
                }
                while (_saveMTVTannHandler != _d2);
            }
        }

        #endregion SaveMTVTagEvent

        #region IsSaved

        /// <summary>
        /// Identify whether a document is saved or not
        /// </summary>
        public bool IsSaved
        {
            // False after Save reports a duplicate or stops at the replace dialog; true otherwise.
            get
            {
                return _saved;
            }
        }

        #endregion IsSaved

        #region Replace Tags

        /// <summary>
        /// In the plain-tags branch of Save, the dictionary maps each renamed tag's original name
        /// to its current name, plus entries for sub-tags added by SetReferencedTagsMTV.
        /// </summary>
        public delegate void ReplaceTagsHandler(Dictionary<string, string> tagsToReplace);

        public event ReplaceTagsHandler ReplaceTagsEvent
        {
            // Same compare-and-swap add pattern as the other events.
            add
            {
                ReplaceTagsHandler _replaceTagsHandler = _replaceTagsEvent;
                ReplaceTagsHandler _replaceTagsHandlerChangeTo;
                ReplaceTagsHandler _d2;

                do
                {
                    _d2 = _replaceTagsHandler;
                    _replaceTagsHandlerChangeTo = (ReplaceTagsHandler)Delegate.Combine(_d2, value);
                    _replaceTagsHandler = System.Threading.Interlocked.CompareExchange<ReplaceTagsHandler>(ref _replaceTagsEvent, _replaceTagsHandlerChangeTo, _d2);
                }
                while (_replaceTagsHandler != _d2);
            }
            // Compare-and-swap remove; the loop ends once the field held the snapshot when it was
            // exchanged.
            remove
            {
                ReplaceTagsHandler _replaceTagsHandler = _replaceTagsEvent;
                ReplaceTagsHandler _replaceTagsHandlerChangeTo = null;
                ReplaceTagsHandler _d2;

                do
                {
                    _d2 = _replaceTagsHandler;

                    _replaceTagsHandlerChangeTo = (ReplaceTagsHandler)Delegate.Remove(_replaceTagsHandler, value);

                    if (_replaceTagsHandler == _d2)
                        _replaceTagsHandler = System.Threading.Interlocked.CompareExchange<ReplaceTagsHandler>(ref _replaceTagsEvent, _replaceTagsHandlerChangeTo, _d2);
                }
                while (_replaceTagsHandler != _d2);
            }
        }

        /// <summary>
        /// Unsubscribes any handler with the same method before adding, so one method is called at
        /// most once per replace.
        /// </summary>
        public virtual void RegisterReplaceTagsEvent(ReplaceTagsHandler handler)
        {
            if (_replaceTagsEvent != null)
                UnregisterReplaceTagsEvent(handler);

            ReplaceTagsEvent += handler;
        }

        /// <summary>
        /// Removes every subscriber whose method equals the handler's method, whatever its target
        /// object.
        /// </summary>
        public virtual void UnregisterReplaceTagsEvent(ReplaceTagsHandler handler)
        {
            if (_replaceTagsEvent != null)
            {
                Delegate[] invList = _replaceTagsEvent.GetInvocationList();
                for (int i = 0; i < invList.Length; i++)
                {
                    Delegate del = invList[i];
                    if (del.Method == handler.Method)
                    {
                        ReplaceTagsEvent -= (ReplaceTagsHandler)del;
                    }
                }
            }
        }

        #endregion Replace Tags

        #endregion Events

        #region Constructors

        /// <summary>
        /// Instantiates a TagEditor.TDocument
        /// </summary>
        ///
        public TDocument()
            : base()
        {
            // A new document starts as saved; only the list-based Save sets this flag to false.
            _saved = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The document's Tag Manager
        /// </summary>
        public TagManager Manager
        {
            // Null before Open and after Dispose.
            get { return _manager; }
        }

        /// <summary>
        /// Used to identify DTE
        /// </summary>
        public bool IsDTE
        {
            // Reflects the last GetManagerName call, not a live read of the editor.
            get { return _isDTE; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Cuts the root folder off the front of Path and the dot plus extension off the end.
        /// Example: TagsPath "D:\T", Path "D:\T\A\B.tg" and Extension "tg" give Substring(4, 11 - 4
        /// - 3) = "\A\B", leading separator included. Path must start with the chosen root, or
        /// Substring throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetManagerName()
        {
            string name = null;

            // Picks the UDT root or the tags root from the editor and updates the _isDTE cache as
            // a side effect.
            if (((TEditor)Editor).IsDTE)
            {
                name = Path.Substring(Paths.UDTPath.Length, Path.Length - Paths.UDTPath.Length - (Extension.Length + 1));
                _isDTE = true;
            }
            else
            {
                name = Path.Substring(Paths.TagsPath.Length, Path.Length - Paths.TagsPath.Length - (Extension.Length + 1));
                _isDTE = false;
            }

            return name;
        }

        /// <summary>
        /// This overload acts only in the UDT editor; for plain tag documents it returns without
        /// doing anything.
        /// </summary>
        public override void SaveAs()
        {
            if (!((TEditor)Editor).IsDTE)
                return;

            try
            {
                string shortName;

                // The dialog opens in the document's current folder and filters on the editor's
                // extension.
                var dlg = new System.Windows.Forms.SaveFileDialog();

                dlg.InitialDirectory = Paths.GetFolderFromPath(Path);
                dlg.DefaultExt = "." + Editor.Extention;
                dlg.Filter = Editor.Name + " document (*." + Editor.Extention + ") | *." + Editor.Extention;
                dlg.FilterIndex = 0;
                // CheckFileOkTDocument sets e.Cancel on an invalid name, which keeps the dialog
                // open until the user picks a valid file or cancels.
                dlg.FileOk += new System.ComponentModel.CancelEventHandler(CheckFileOkTDocument);
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The path is taken from the file chosen in the dialog.
                    Path = dlg.FileName;

                    // Assigning Path above goes through the override, which reopens the document
                    // at the new location unless a rename is in progress. CannotSave can then stop
                    // the save before anything is written.
                    if (CannotSave())
                        return;

                    // The file name without folder becomes the manager's new name.
                    shortName = Paths.GetNameFromPath(Path);

                    // Case-insensitive, so changing only the letter case of the file name doesn't
                    // rename the manager.
                    if (string.Compare(shortName, this._manager.Name, true) != 0)
                    {
                        //rename tag manager and all derived managers
                        TagManager.RenameManager(this._manager.Name, shortName, true);
                    }
                    // Writes the manager, raises Saved, then tells listeners about the new path.
                    Save();
                    OnRenameDocument(Path, null);
                }
            }
            catch (PathTooLongException)
            {
                // A path over the system length limit shows a message instead of saving.
                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, ConfigSuite.Internationalization.StringTable.SaveFile_PathTooLong, ConfigSuite.Internationalization.StringTable.SaveFile_InvalidDirectory_Caption);
            }
        }

        /// <summary>
        /// Saves the document overriding the one in the last opened file location.
        /// </summary>
        public override void Save()
        {
            _manager.Save(IsDTE);

            IsDirty = false;

            if (this._savedDocument != null)
                this._savedDocument(this, null);
        }

        /// <summary>
        /// Dialog-driven save for the tag grid. After a valid file is chosen it creates a manager
        /// for the new name and calls the list-based Save with replacement turned off.
        /// </summary>
        public void SaveAs(IList<IndexTagWrapper> changedTags, IList<Object> originalTags)
        {
            // Creates the document's folder if missing, so the dialog can open there.
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));

            // If the document has no file yet, its registered manager is removed first, looked up
            // under the full name with backslashes turned into slashes and upper-cased. Example:
            // "Pumps\Main" becomes "PUMPS/MAIN".
            if (!File.Exists(Path))
                TagManager.RemoveManager(FullNameDocument.Replace(@"\", "/").ToUpper(), IsDTE, true);

            try
            {
                var dlg = new System.Windows.Forms.SaveFileDialog();

                dlg.InitialDirectory = Kernel.Helpers.Paths.GetFolderFromPath(Path);
                dlg.DefaultExt = "." + Editor.Extention;
                dlg.Filter = Editor.Name + " document (*." + Editor.Extention + ") | *." + Editor.Extention;
                dlg.FilterIndex = 0;
                // Proposes the current document name as the file name.
                dlg.FileName = this.Name;
                dlg.FileOk += new System.ComponentModel.CancelEventHandler(CheckFileOkTDocument);
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    /*below condition added for SystemTags.tg file save */
                    if (dlg.FileName.Equals(dlg.InitialDirectory + "SystemTags.tg"))
                    {
                        // Choosing SystemTags.tg in the starting folder shows an error and reopens
                        // the dialog through a recursive call. The user must pick another file or
                        // cancel.
                        CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, ConfigSuite.Internationalization.StringTable.overSystemTagError);
                        SaveAs(changedTags, originalTags);
                        return;
                    }

                    // Kept so the path can be restored if CannotSave refuses the new location.
                    string oldValue = Path;

                    Path = dlg.FileName;

                    // The document stays marked dirty if CannotSave refuses, so the unsaved state
                    // isn't lost.
                    IsDirty = true;

                    if (CannotSave())
                    {
                        Path = oldValue;
                        IsDirty = true;
                        return;
                    }

                    IsDirty = false;

                    string name = "";

                    //new name for this manager
                    if (((TEditor)Editor).IsDTE)
                    {
                        name = Path.Substring(Paths.UDTPath.Length - 1);

                        if (name.Contains(".dt"))
                            name = name.Replace(".dt", "");
                    }
                    else
                    {
                        name = Path.Substring(Paths.TagsPath.Length - 1);
                        if (name.Contains(".tg"))
                            name = name.Replace(".tg", "");
                    }
                    name = name.Substring(1);//erasing the first '\' or '/'

                    //This Code is used for default save option for undefined tags.
                    TView mtvWrapper = null; //new MTV to any new tag.
                    // Changed entries that have an index but no wrapper get one bound to the first
                    // view found among the changed tags. Indexes past the end of Manager.Tags are
                    // left without a wrapper.
                    foreach (IndexTagWrapper index in changedTags)
                    {
                        if (index.Wrapper == null && index.Index >= 0)
                        {
                            if (mtvWrapper == null)
                            {
                                // Looked up only once, on the first entry that needs a wrapper.
                                mtvWrapper = changedTags.Cast<IndexTagWrapper>()
                                .Where(oIndex => oIndex != null && oIndex.Wrapper != null && oIndex.Wrapper.View != null)
                                .Select(oIndex => oIndex.Wrapper.View).FirstOrDefault();
                            }
                            if (mtvWrapper != null)
                            {
                                if (Manager.Tags.Count > index.Index)
                                {
                                    index.Wrapper = new TagWrapper(mtvWrapper, Manager.Tags[index.Index]);
                                }
                            }
                        }
                    }
                    // Creates a fresh manager under the name derived from the new Path;
                    // GetManagerName also refreshes _isDTE. Clearing originalTags leaves only the
                    // wrappers as the source of tag content for the Save below.
                    _manager = TagManager.CreateManager(GetManagerName(), ((TEditor)Editor).IsDTE);
                    //Clear originalTags collection to always set up again from _manager
                    originalTags.Clear();

                    // HasFile is set before Save so it doesn't route back into SaveAs. Passing
                    // false skips the replace dialog.
                    HasFile = true;

                    Save(changedTags, originalTags, false);

                    // Tells listeners the document now lives at the chosen path.
                    OnRenameDocument(Path, null);
                }
            }
            catch (PathTooLongException)
            {
                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, ConfigSuite.Internationalization.StringTable.SaveFile_PathTooLong, ConfigSuite.Internationalization.StringTable.SaveFile_InvalidDirectory_Caption);
            }
        }

        /// <summary>
        /// FileOk handler for both SaveAs dialogs. Each failed check shows a message and sets
        /// e.Cancel, which keeps the dialog open. Checks run in this order: reserved words and
        /// numeric form, length at most 128, path syntax, location under Editor.Path, then
        /// predefined type names.
        /// </summary>
        private void CheckFileOkTDocument(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            var dlg = sender as System.Windows.Forms.SaveFileDialog;
            if (dlg == null)
                return;
            try
            {
                // Only the file name, without folder or extension handling beyond GetNameFromPath,
                // is checked, with its first letter upper-cased.
                string name = WPFHelper.ToUpperFirst(Kernel.Helpers.Paths.GetNameFromPath(dlg.FileName));

                ReservedWords words = new ReservedWords();
                // Extra reserved words are merged into the checker only when UpdateReservedWords
                // returns a non-null map.
                Dictionary<ReservedWordsErrors, List<string>> errors = UpdateReservedWords();
                if (errors != null)
                {
                    words.UpdateReservedWords(errors);
                }

                bool isValid = words.IsValid(name, false);
                bool isValidNumber = words.ValidNumber(name);

                // A failure that is neither a keyword nor an object-name clash shows no message,
                // but the dialog is still cancelled.
                if (!isValid || !isValidNumber)
                {
                    if (words.Error == ReservedWordsErrors.KeyWords)
                    {
                        CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.SaveFile_InvalidKeyWord, name),
                            ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else if (words.Error == ReservedWordsErrors.ObjectsName)
                    {
                        CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.SaveFile_InvalidKeyWord_Object, name),
                            ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    e.Cancel = true;
                    return;
                }
                // Up to 128 characters is allowed; 129 or more is refused.
                if (name.Length > 128)
                {
                    CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.ExpressionSizeInvalid, "128"), ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Cancel = true;
                    return;
                }
                // The name must also match the ValidPathSintax regular expression.
                if (!Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch(name))
                {
                    CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.Invalid_DocumentName_Text, name),
                        ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Cancel = true;
                    return;
                }
                // The chosen path must contain the editor's folder followed by a backslash, so the
                // file has to sit in that folder or below it.
                if (!dlg.FileName.Contains(Editor.Path + @"\"))
                {
                    CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.SaveFile_InvalidDirectory, Editor.Path),
                        ConfigSuite.Internationalization.StringTable.SaveFile_InvalidDirectory_Caption);
                    e.Cancel = true;
                    return;
                }
                // Also stops when an earlier FileOk handler already cancelled.
                if (e.Cancel)
                    return;

                // Enum.IsDefined is case-sensitive, so only exact-case type names match it. The
                // second test rejects any casing of DateTime. Example: "datetime" is refused,
                // while "integer" passes this check.
                if (Enum.IsDefined(typeof(EnumTagType), name) || name.ToUpper().Equals(EnumTagType.DateTime.ToString().ToUpper()))
                {
                    CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.TDocument_NameError_PredefinedType, name));

                    // Besides the message box, the clash is logged with a reference to this
                    // document.
                    Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                       new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.TDocument_NameError_PredefinedType, name), "", new TagEditorReference(Name, "", IsDTE)));

                    e.Cancel = true;
                }
            }
            catch (PathTooLongException)
            {
                // A too-long path cancels the dialog instead of propagating the exception.
                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, ConfigSuite.Internationalization.StringTable.SaveFile_PathTooLong, ConfigSuite.Internationalization.StringTable.SaveFile_InvalidDirectory_Caption);
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Checks for duplicates in tags before saving
        /// </summary>
        /// <param name="changedTags"></param>
        /// <param name="originalTags"></param>
        public void Save(IList<IndexTagWrapper> changedTags, IList<Object> originalTags, bool replaceTagsName = true)
        {
            // Compared without case under the current culture, so "Pump" and "PUMP" count as the
            // same name in the UDT branch.
            HashSet<string> hashSetTagsToDimension = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

            // The first view found among the changed tags is used to create wrappers and to select
            // a duplicate tag for the user.
            TView mtvWrapper = changedTags.Cast<IndexTagWrapper>()
                .Where(oIndex => oIndex != null && oIndex.Wrapper != null && oIndex.Wrapper.View != null)
                .Select(oIndex => oIndex.Wrapper.View).FirstOrDefault();

            string shortName;
            Object oTag = null;
            TagWrapper tagWrapper = null;
            List<string> lTagsToDimension = new List<string>();
            System.Threading.Mutex mutex = null;
            try
            {
                bool isNew;
                // A named system mutex serialises these saves across threads and processes. If the
                // constructor created it, this thread already owns it; otherwise WaitOne blocks
                // until it is free and sets isNew to true, ending the loop. Ownership is per
                // thread and reentrant, so the nested Save reached through SaveAs can take it
                // again.
                mutex = new System.Threading.Mutex(true, "ReloadPersistentTagManager", out isNew);
                while (!isNew)
                {
                    isNew = mutex.WaitOne();
                }

                // atTagsToReplace gathers renames in the UDT branch. tagsToReplace gathers them in
                // the plain branch and, in the UDT branch, receives the expanded names built by
                // SetReferencedTags.
                Dictionary<string, string> tagsToReplace = new Dictionary<string, string>();
                Dictionary<string, string> atTagsToReplace = new Dictionary<string, string>();

                bool hasChanged = false;
                // Entries with no wrapper or an unnamed wrapper get a wrapper over the viewed
                // document's tag at their index. That index must be valid for that manager's Tags
                // list, since no range check is made here.
                if (mtvWrapper != null)
                {
                    TDocument doc = mtvWrapper.Document as TDocument;
                    if (doc != null)
                    {
                        IList<Object> mtvObjects = doc.Manager.Tags;

                        for (int i = 0; i < changedTags.Count; i++)
                        {
                            if (changedTags[i].Wrapper == null || changedTags[i].Wrapper.Name == null)
                            {
                                changedTags[i].Wrapper = new TagWrapper(mtvWrapper, mtvObjects[changedTags[i].Index]);
                            }
                        }
                    }
                }

                // UDT branch: check duplicates, maybe ask about replacing references, rebuild and
                // save the manager, then notify referencing documents.
                if (((TEditor)this.Editor).IsDTE)
                {
                    //Check for duplicate names
                    for (int i = 0; i < changedTags.Count; i++)
                    {
                        //If the changed it's null, check in the original one
                        if (changedTags[i] != null)
                        {
                            if (changedTags[i].Wrapper != null)
                            {
                                // Renames of existing tags are recorded as original name to
                                // current name. Dictionary.Add throws if the same original name
                                // appears twice.
                                oTag = changedTags[i].Wrapper;
                                // Creates a dictionary with the tags to be replaced.
                                if (!((TagWrapper)oTag).IsNew)
                                {
                                    if (((TagWrapper)oTag).OriginalName != null && ((TagWrapper)oTag).Index < originalTags.Count)
                                    {
                                        atTagsToReplace.Add(((TagWrapper)oTag).OriginalName, ((TagWrapper)oTag).Name);
                                    }
                                }
                                //Creates a list with the tags that changed the array dimension.
                                if (((TagWrapper)oTag).DimensionChange || ((TagWrapper)oTag).Size1c || ((TagWrapper)oTag).Size2c || ((TagWrapper)oTag).Size3c)
                                {
                                    // A tag goes on the array-size list if its dimension or any of
                                    // its three sizes changed.
                                    lTagsToDimension.Add(((TagWrapper)oTag).Name);
                                }
                            }
                            else if (changedTags[i].Index >= 0 && changedTags[i].Index < originalTags.Count)
                            {
                                // With no wrapper, the tag is taken from the original list at the
                                // entry's index, when that index is in range.
                                oTag = originalTags[changedTags[i].Index];
                            }
                        }

                        if (oTag != null)
                        {
                            // Array tags are compared by their base name, since GetTagName cuts
                            // the name at the first '['.
                            shortName = GetTagName(oTag);

                            // it throws in a unique tag name, avoid duplicated

                            if (!hashSetTagsToDimension.Add(shortName))
                            {
                                // On the second occurrence of a name, the user is told, the tag is
                                // selected in the view and an exception ends the save. The catch
                                // at the end swallows it, so the caller just sees Save return.
                                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.Tag_SameName, shortName), ConfigSuite.Internationalization.StringTable.InvalidTagName_Message);
                                //selects the tag
                                if (oTag is TagWrapper)
                                    tagWrapper = ((TagWrapper)oTag);
                                else
                                    tagWrapper = new TagWrapper(mtvWrapper, oTag);

                                mtvWrapper.SetSelectedItem(tagWrapper, false);
                                _saved = false;
                                throw new Exception(string.Format(ConfigSuite.Internationalization.StringTable.Tag_Duplicated, shortName));
                            }
                        }
                    }

                    //Check if the document is already saved
                    if (!HasFile)
                    {
                        // A document never written to disk goes to SaveAs, which lets the user
                        // choose a file and then calls back into this method with HasFile set.
                        SaveAs(changedTags, originalTags);
                        return;
                    }

                    //If it could be fine -> execute the event
                    if (replaceTagsName && atTagsToReplace.Count > 0)  // only if we have any at tag to replace
                    {
                        // The dialog result has three values. True replaces references, but only
                        // if a CanReplaceTags subscriber agrees; otherwise the save stops. False
                        // saves without replacing. Null, meaning the dialog was closed, stops the
                        // save and leaves IsSaved false.
                        _saved = false;

                        //calls the event that shows the form with tags changed.
                        TagsToReplaceDialog dialog = new TagsToReplaceDialog(atTagsToReplace, true);
                        // Centred on screen, unlike the plain-tags branch, which places the dialog
                        // at fixed coordinates.
                        dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        dialog.ShowDialog();

                        //execute the replace event (this event is in the .NET library).
                        if (dialog.Result == true)
                        {
                            if (OnCanReplaceTags())
                            {
                                hasChanged = true;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else if (dialog.Result == null)
                        {
                            return;
                        }

                        _saved = true;
                    }

                    // The manager is emptied and refilled in list order. Wrappers contribute their
                    // underlying TagObject and lose OriginalName, so the next save doesn't treat
                    // them as renamed again.
                    _manager.Clear();

                    for (int i = 0; i < changedTags.Count; i++)
                    {
                        // If the changed it's null, get the original.
                        if (changedTags[i] != null)
                        {
                            if (changedTags[i].Wrapper != null)
                            {
                                oTag = changedTags[i].Wrapper;
                            }
                            else if (changedTags[i].Index >= 0 && changedTags[i].Index < originalTags.Count)
                            {
                                oTag = originalTags[changedTags[i].Index];
                            }
                        }

                        if (oTag is TagWrapper)
                            ((TagWrapper)oTag).OriginalName = null;

                        _manager.Add(GetTagName(oTag), oTag is TagWrapper ? ((TagWrapper)oTag).TagObject : oTag);
                    }

                    // The rebuilt UDT manager is written before any reference updates are sent
                    // out.
                    _manager.Save(IsDTE);

                    //Executes the Replace event, only if it's an UDT, because in the Basics Tags there isn't any references.
                    if (IsDirty)
                    {
                        // Passes the document's full name as both arguments, plus the renames. The
                        // returned map drives the FindTags lookups below.
                        Dictionary<string, string> dOriginalTagsRef = TagManager.OnUDTChanged(
                            Paths.GetDocumentFullNameFromPath(Path, this.Editor.Path, this.Editor.Extention),
                            Paths.GetDocumentFullNameFromPath(Path, this.Editor.Path, this.Editor.Extention), atTagsToReplace);

                        // For every object FindTags returns and every rename, SetReferencedTags
                        // adds dotted old/new pairs to tagsToReplace. The ReplaceTagsEvent
                        // subscribers then receive them.
                        if (hasChanged)
                        {
                            // use a dictionary
                            Dictionary<string, object> dOriginalTagsObjectsRef = new Dictionary<string, object>();

                            // fill it
                            TagManager.FindTags(dOriginalTagsObjectsRef, dOriginalTagsRef);

                            for (int i = 0; i < dOriginalTagsObjectsRef.Values.Count; i++)
                            {
                                object oo = dOriginalTagsObjectsRef.Values.ElementAt(i);

                                foreach (KeyValuePair<String, String> aux in atTagsToReplace)
                                {
                                    //check if replace the name or just create a tagReference.
                                    SetReferencedTags(tagsToReplace, oo, dOriginalTagsRef, aux.Key, aux.Value);
                                }
                            }
                            OnReplaceTags(tagsToReplace);
                        }

                        // lTagsToDimension is never null here. Inside this dirty-document block,
                        // the list is always rebuilt from the keys FindTags returns and sent to
                        // SaveMTVTagEvent, even when no array size changed.
                        if (lTagsToDimension != null)
                        {
                            // use a dictionary
                            Dictionary<string, object> dOriginalTagsObjectsRef = new Dictionary<string, object>();

                            // fill it
                            TagManager.FindTags(dOriginalTagsObjectsRef, dOriginalTagsRef);

                            // create a list
                            lTagsToDimension = new List<string>();

                            // fill it with the objects from the dictionary
                            foreach (string s in dOriginalTagsObjectsRef.Keys)
                            {
                                lTagsToDimension.Add(s);
                            }

                            // and pass the list to the event subscribers              
                            if (_eventSaveMTVTag != null)
                                _eventSaveMTVTag(lTagsToDimension);
                        }
                    }
                }
                else
                {


                    //Check for duplicate names
                    var otherTagsMap = TagManager.RetrieveOtherTagsMap(_manager.Name);
                    // Plain-tags branch. Each name is checked in upper case against the map
                    // RetrieveOtherTagsMap returns for this manager, and each accepted name is
                    // then added to it. Later entries are therefore checked against earlier ones
                    // too.
                    for (int i = 0; i < changedTags.Count; i++)
                    {
                        //If the changed it's null, check in the original one
                        if (changedTags[i] != null)
                        {
                            if (changedTags[i].Wrapper != null)
                            {
                                oTag = changedTags[i].Wrapper;
                                // Creates a dictionary with the tags to be replaced.
                                if (!((TagWrapper)oTag).IsNew)
                                {
                                    if (((TagWrapper)oTag).OriginalName != null && ((TagWrapper)oTag).Index < originalTags.Count)
                                    {
                                        tagsToReplace.Add(((TagWrapper)oTag).OriginalName, ((TagWrapper)oTag).Name);
                                    }
                                }
                                //Creates a list with the tags that changed the array dimension.
                                if (((TagWrapper)oTag).DimensionChange || ((TagWrapper)oTag).Size1c || ((TagWrapper)oTag).Size2c || ((TagWrapper)oTag).Size3c)
                                {
                                    lTagsToDimension.Add(((TagWrapper)oTag).Name);
                                }
                            }
                            else if (changedTags[i].Index >= 0 && changedTags[i].Index < originalTags.Count)
                            {
                                oTag = originalTags[changedTags[i].Index];
                            }
                        }

                        // Array tags are checked by their base name, without the bracket suffix.
                        shortName = GetTagName(oTag);
                        // Retrieve other tags available to resolve duplicate names and usage of UDT objects
                        if (otherTagsMap.ContainsKey(shortName.ToUpper()))
                        {

                            // Same duplicate handling as the UDT branch: show a message, select
                            // the tag, then throw into the outer catch.
                            CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.Tag_SameName, shortName), ConfigSuite.Internationalization.StringTable.InvalidTagName_Message);

                            //selects the tag
                            if (oTag is TagWrapper)
                                tagWrapper = ((TagWrapper)oTag);
                            else
                                tagWrapper = new TagWrapper(mtvWrapper, oTag);

                            mtvWrapper.SetSelectedItem(tagWrapper, false);
                            _saved = false;
                            throw new Exception(string.Format(ConfigSuite.Internationalization.StringTable.Tag_Duplicated, shortName));
                        }

                        // Upper-cased, like the lookup above, so names differing only in case
                        // clash.
                        otherTagsMap.Add(shortName.ToUpper(), oTag is TagWrapper ? ((TagWrapper)oTag).TagObject : oTag);

                    }

                    //Check if the document is already saved
                    if (!HasFile && !((TEditor)this.Editor).IsInitializing)
                    {
                        // Unlike the UDT branch, an unsaved document isn't sent to SaveAs while
                        // the editor is initializing, so saving can go on without a file.
                        SaveAs(changedTags, originalTags);
                        return;
                    }
                    //If it could be fine -> execute the event
                    if (replaceTagsName && tagsToReplace.Count > 0) // only if we have any tag to replace
                    {
                        _saved = false;
                        //calls the event that shows the form with tags changed.
                        TagsToReplaceDialog dialog = new TagsToReplaceDialog(tagsToReplace, false);
                        int left = 0;
                        int top = 0;

                        // left and top are zero, so the dialog opens at screen position 50, 100.
                        dialog.WindowStartupLocation = WindowStartupLocation.Manual;
                        dialog.Left = left + 50;
                        dialog.Top = top + 100;
                        dialog.ShowDialog();

                        //execute the replace event (this event is in the .NET library).
                        if (dialog.Result == true)
                        {
                            if (OnCanReplaceTags())
                            {
                                hasChanged = true;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else if (dialog.Result == null)
                        {
                            return;
                        }

                        _saved = true;
                    }

                    for (int i = 0; i < changedTags.Count; i++)
                    {
                        //If the changed it's null, check in the original one
                        if (changedTags[i] != null && changedTags[i].Wrapper != null)
                        {
                            oTag = changedTags[i].Wrapper;
                        }
                    }

                    // The manager is cleared only after the duplicate check and the dialog, so a
                    // stopped save leaves it untouched.
                    _manager.Clear();

                    // TagsMap is reset to the other tags and then gets every tag of this document
                    // in upper case. Lookups through it see the new names before the file is
                    // written.
                    TagManager.TagsMap = TagManager.RetrieveOtherTagsMap(_manager.Name);
                    for (int i = 0; i < changedTags.Count; i++)
                    {
                        //If the changed it's null, get the original.
                        if (changedTags[i] != null)
                        {
                            if (changedTags[i].Wrapper != null)
                            {
                                oTag = changedTags[i].Wrapper;
                            }
                            else if (changedTags[i].Index >= 0 && changedTags[i].Index < originalTags.Count)
                            {
                                oTag = originalTags[changedTags[i].Index];
                            }
                        }

                        if (oTag is TagWrapper)
                            ((TagWrapper)oTag).OriginalName = null;

                        shortName = GetTagName(oTag);

                        TagManager.TagsMap.Add(shortName.ToUpper(), oTag is TagWrapper ? ((TagWrapper)oTag).TagObject : oTag);
                        // The manager keeps the name as typed, while TagsMap uses the upper-cased
                        // key.
                        _manager.Add(shortName, oTag is TagWrapper? ((TagWrapper)oTag).TagObject : oTag);
                    }

                    // Sets tags in memory for use, without save
                    TagManager.AddTagsinTagsMap(_manager.Tags);

                    // Refreshes the tag picker so other editors offer the renamed and new tags.
                    Editors.Controls.TagPickerFeeder.Instance.UpdateTagsPickerFeeder(this.Manager);

                    _manager.Save(IsDTE);

                    //Executes the Replace event, only if it's an UDT, because in the Basics Tags there isn't any references.
                    if (hasChanged)
                    {
                        // The renames are copied because SetReferencedTagsMTV adds entries to
                        // tagsToReplace, and a dictionary can't change while it is enumerated.
                        Dictionary<string, string> tagsToReplaceAux = new Dictionary<string, string>();

                        foreach(KeyValuePair<String, String> pair in tagsToReplace)
                        {
                            tagsToReplaceAux.Add(pair.Key, pair.Value);
                        }

                        foreach(KeyValuePair<string, string> pair in tagsToReplaceAux)
                        {
                            //check if replace the name or just create a tagReference.
                            SetReferencedTagsMTV(tagsToReplace, _manager.Get(pair.Value), pair.Key, pair.Value);
                        }
                        OnReplaceTags(tagsToReplace);
                    }

                    // Always non-null, so subscribers are called even when the list is empty.
                    if (lTagsToDimension != null)
                    {
                        // and pass the list to the event subscribers              
                        if (_eventSaveMTVTag != null)
                            _eventSaveMTVTag(lTagsToDimension);
                    }
                }

                //erases the flag of the duplicated tags that are already saved
                for (int i = 0; i < changedTags.Count; i++)
                {
                    // Saved wrappers are no longer new, so a later save counts their renames as
                    // renames.
                    if (changedTags[i] != null && changedTags[i].Wrapper != null)
                    {
                        changedTags[i].Wrapper.IsNew = false;
                    }
                }

                // Reached only after a full save. It raises Saved, then the fill-view callback,
                // then refreshes the static grids of the other editors.
                IsDirty = false;

                if (this._savedDocument != null)
                    this._savedDocument(this, null);

                if(this._evFillObjectView != null)
                    this._evFillObjectView();

                Editors.Controls.TagsGrid.RefreshGrid();
                OPCHDAClientEditor.OPCHDAView.RefreshGrid();
                DriverEditor.DriverView.RefreshGrid();
            }
            catch (Exception)
            {
                // Any failure, including the duplicate-name exception thrown above, ends the save
                // without rethrowing. Duplicates have already been reported to the user by then.
                return;
            }
            finally
            {
                if (mutex != null)
                {
                    // Runs on every exit path, including the early returns, so the named mutex is
                    // never left held by this thread.
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }
        }

        /// <summary>
        /// Save passes a rename's original name as tagNameNew and its current name as tagNameOld.
        /// The method recurses through managers and vectors looking for objects whose type string
        /// is a key of tagsReference. The object must implement ITypeString, or the cast throws.
        /// </summary>
        private void SetReferencedTags(Dictionary<string, string> tagsToReplace, object obje, Dictionary<string, string> tagsReference, string tagNameNew, string tagNameOld)
        {
            if (tagsReference.ContainsKey(((ITypeString)obje).StringType))
            {
                if (obje is TagManager)
                {
                    for (int i = 0; i < ((TagManager)obje).Tags.Count; i++)
                    {
                        ITypeString tag = ((TagManager)obje).Tags[i] as ITypeString;

                        // Matches only a member of this document's type whose atomic name equals
                        // tagNameOld.
                        if(tag.AtomicName.Equals(tagNameOld) && tag.GetParent().StringType == Paths.GetDocumentFullNameFromPath(Path, this.Editor.Path, this.Editor.Extention))
                        {
                            string tagNameNew_aux = tagNameNew;

                            string tagNameOld_aux = tagNameOld;
                            
                            // Prefixes every ancestor except the root. Example: for a tag under A,
                            // which sits under root R, the names become "A.<new>" and "A.<old>".
                            for(ITypeString parent = tag.GetParent(); parent.GetParent() != null; parent = parent.GetParent())
                            {
                                tagNameNew_aux = parent.AtomicName + "." + tagNameNew_aux;
                                tagNameOld_aux = parent.AtomicName + "." + tagNameOld_aux;
                            }

                            // Add throws if the same prefixed key was already added.
                            tagsToReplace.Add(tagNameNew_aux, tagNameOld_aux);

                            // Also adds pairs for the tag's own sub-tags, then stops scanning this
                            // manager.
                            SetReferencedTagsMTV(tagsToReplace, tag, tagNameNew_aux, tagNameOld_aux);
                            break;

                        }
                        else
                            SetReferencedTags(tagsToReplace, tag, tagsReference, tagNameNew, tagNameOld);
                    }
                }
                else if (obje is AbstractVector)
                {
                    ((AbstractVector)obje).Reset();

                    // Reset is needed before MoveNext, since the vector may have been enumerated
                    // before.
                    while (((AbstractVector)obje).MoveNext())
                    {
                        ITypeString tag = ((AbstractVector)obje).Current as ITypeString;

                        SetReferencedTags(tagsToReplace, tag, tagsReference, tagNameNew, tagNameOld);
                    }
                }
            }
            else
            {
                // A non-matching object is only descended into when it is a vector or a manager.
                // Managers found inside a vector are walked through their flattened tags.
                if (obje is AbstractVector)
                {
                    ((AbstractVector)obje).Reset();

                    while (((AbstractVector)obje).MoveNext())
                    {
                        object tag = ((AbstractVector)obje).Current;

                        if (tag is TagManager)
                        {
                            IList<ITag> managerTags = ((TagManager)tag).FlatTags;

                            for (int i = 0; i < managerTags.Count; i++)
                            {
                                ITag managerTag = managerTags[i];

                                SetReferencedTags(tagsToReplace, managerTag, tagsReference, tagNameNew, tagNameOld);
                            }
                        }
                        else
                            SetReferencedTags(tagsToReplace, tag, tagsReference, tagNameNew, tagNameOld);
                    }
                }
                else if (obje is TagManager)
                {
                    IList<ITag> managerTags = ((TagManager)obje).FlatTags;

                    for (int i = 0; i < managerTags.Count; i++)
                    {
                        object managerTag = managerTags[i];

                        SetReferencedTags(tagsToReplace, managerTag, tagsReference, tagNameNew, tagNameOld);
                    }
                }
            }
        }

        /// <summary>
        /// Sets tagName as all the tags that have referenceTagName that are UDTs
        /// </summary>
        /// <param name="tagsToReplace"></param>
        /// <param name="obje"></param>
        /// <param name="tagNameNew"></param>
        /// <param name="tagNameOld"></param>
        private void SetReferencedTagsMTV(Dictionary<string, string> tagsToReplace, object obje, string tagNameNew, string tagNameOld)
        {

            // For a single tag, drops everything up to and including the first '/' and swaps the
            // first occurrence of tagNameOld for tagNameNew to build the key. The value is the
            // tag's name with the same prefix removed. Example: "Doc/Pump.Speed" with old "Pump"
            // and new "Motor" gives "Motor.Speed" mapped to "Pump.Speed". tagNameOld must occur in
            // the name, or Remove throws, and an existing key is kept.
            if (obje is ITag)
            {
                string name = ((ITag)obje).Name.ValueString;

                name = name.Substring(name.IndexOf('/') + 1);

                int index = name.IndexOf(tagNameOld);

                name = name.Remove(index, tagNameOld.Length);

                name = name.Insert(index, tagNameNew);
                string value = ((ITag)obje).Name.ValueString;

                value = value.Substring(value.IndexOf('/') + 1);

                if (!tagsToReplace.ContainsKey(name))
                {
                    tagsToReplace.Add(name, value);
                }
                return;
            }
            // Vectors and managers are walked recursively. Any other object adds nothing.
            if (obje is AbstractVector)
            {
                ((AbstractVector)obje).Reset();

                while (((AbstractVector)obje).MoveNext())
                {
                    object tag = ((AbstractVector)obje).Current;

                    if (tag is TagManager)
                    {
                        IList<ITag> managerTags = ((TagManager)tag).FlatTags;

                        foreach (ITag managerTag in managerTags)
                        {
                            SetReferencedTagsMTV(tagsToReplace, managerTag, tagNameNew, tagNameOld);
                        }
                    }
                    else
                        SetReferencedTagsMTV(tagsToReplace, tag, tagNameNew, tagNameOld);
                }
            }
            else if (obje is TagManager)
            {
                IList<ITag> managerTags = ((TagManager)obje).FlatTags;

                foreach (ITag managerTag in managerTags)
                {
                    SetReferencedTagsMTV(tagsToReplace, managerTag, tagNameNew, tagNameOld);
                }
            }
        }


        /// <summary>
        /// Calls an event that replace the tags names.
        /// </summary>
        public void OnReplaceTags(Dictionary<string, string> tagsToReplace)
        {
            // Does nothing when there are no subscribers.
            if (_replaceTagsEvent != null)
            {
                _replaceTagsEvent(tagsToReplace);
            }
        }

        /// <summary>
        /// This function return the true name of the tag.
        /// </summary>
        /// <param name="obj">TagWrapper or ITag </param>
        /// <returns>The true name of the tag.</returns>
        private string GetTagName(object obj)
        {
            // Wrappers return their Name. An array is named after its first element, and an empty
            // array leaves oAux null, so ToString throws.
            string name = null;
            object oAux;

            if (obj is TagWrapper)
            {
                return ((TagWrapper)obj).Name;
            }

            oAux = null;
            if (obj is Array)
            {
                foreach (var val in (Array)obj)
                {
                    oAux = val;
                    break;
                }
            }
            else
            {
                oAux = obj;
            }

            if (oAux is Kernel.Tag.ITypeString)
            {
                name = ((Kernel.Tag.ITypeString)oAux).AtomicName;

                // Cut only when '[' isn't the first character. Example: "Level[3]" gives "Level",
                // while "[0]" stays as it is.
                int openBracket = name.IndexOf('[');

                if (openBracket > 0)
                {
                    name = name.Substring(0, openBracket);
                }
            }
            else
            {
                // Any other object falls back to its ToString text.
                name = oAux.ToString();
            }

            return name;
        }

        /// <summary>
        /// This function changes the Document path
        /// </summary>
        public override string Path
        {
            get
            {
                return base.Path;
            }
            set
            {
                // Outside a rename, every assignment reopens the document, replacing _manager and
                // resetting IsDirty.
                base.Path = value;

                if (!_isRenaming)
                    Open(value);
            }
        }

        /// <summary>
        ///  The function opens
        /// </summary>
        public override IDocument Open(string path)
        {
            // Writes base.Path directly, so the Path override doesn't call Open again.
            base.Path = path;

            HasFile = true;

            // If the same path is already open in a view and this document isn't dirty, it shares
            // that view's manager and returns the other document instead of this one.
            IView view = Editor.Container == null ? null : Editor.Container.IsViewOpened(path);

            if (view != null && !IsDirty)
            {
                _manager = (view.Document as TDocument).Manager;
                return view.Document;
            }

            // Looks up a registered manager; GetManagerName also refreshes _isDTE.
            _manager = TagManager.GetManager(GetManagerName(), ((TEditor)this.Editor).IsDTE);

            if (!System.IO.File.Exists(Path))
                HasFile = false;

            // When none is registered, a blank manager is created and the document counts as
            // having no file.
            if (_manager == null)
            {
                _manager = Kernel.Tag.TagManager.CreateManager(GetManagerName(), ((TEditor)this.Editor).IsDTE);
                HasFile = false;
            }

            // The SystemTags document opens read-only, with its CurrentUser and CurrentUserProfile
            // tags flagged as viewer tags. ToList takes a snapshot before the flags are set.
            if (GetManagerName() != null && GetManagerName().Equals("SystemTags"))
            {
                foreach (Kernel.Tag.ITag userTag in _manager.FlatTags.Where(tag => tag.AtomicName == "CurrentUser" || tag.AtomicName == "CurrentUserProfile").ToList())
                {
                    userTag.IsViewerTag = true;
                }

                IsReadOnly = true;
            }

            IsDirty = false;

            return this;
        }

        /// <summary>
        /// Reloads the manager. Safe to call on document deleted because a new blank manager is created.
        /// </summary>
        public void RefreshOnDocumentDeleted()
        {
            // Disposes the current manager and swaps in a blank one under the same name, so views
            // keep a usable, empty document.
            if (_manager != null)
            {
                _manager.Dispose();
            }
            _manager = Kernel.Tag.TagManager.CreateManager(GetManagerName(), ((TEditor)this.Editor).IsDTE);
            HasFile = false;
        }

        /// <summary>
        /// Reloads the manager and disposes older instance.
        /// </summary>
        public void ReloadManager()
        {
            // For plain tag documents, the old manager is disposed only if it's no longer
            // registered in TagManager.Managers, so a shared, registered manager survives. For UDT
            // documents the old instance isn't disposed; only the reference is replaced.
            if (_manager != null && !((TEditor)this.Editor).IsDTE)
            {
                if (!TagManager.Managers.Values.Contains(_manager))
                {
                    _manager.Dispose();
                }

                _manager = null;
            }

            // Unlike Open, no blank manager is created if GetManager finds none.
            _manager = Kernel.Tag.TagManager.GetManager(GetManagerName(), ((TEditor)this.Editor).IsDTE);
        }

        /// <summary>
        /// Gets the full path that the file uses.
        /// </summary>
        /// <returns></returns>
        public override string BrowseItem(object parent, string item)
        {
            // Item names already are the full path, so they are returned unchanged.
            return item;
        }

        #region Events

        public override event EventHandler Saved
        {
            // Same compare-and-swap subscription loop as the other events.
            add
            {
                EventHandler _saveDocument = this._savedDocument;
                EventHandler _saveDocumentChangeTo;
                EventHandler _d2;

                do
                {
                    _d2 = _saveDocument;

                    _saveDocumentChangeTo = (EventHandler)Delegate.Combine(_d2, value);

                    _saveDocument = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._savedDocument, _saveDocumentChangeTo, _d2);
                }
                while (_saveDocument != _d2);
            }

            // Compare-and-swap removal for the Saved event.
            remove
            {
                EventHandler _saveDocument = this._savedDocument;
                EventHandler _saveDocumentChangeTo;
                EventHandler _d2;

                do
                {
                    _d2 = _saveDocument;

                    _saveDocumentChangeTo = (EventHandler)Delegate.Remove(_d2, value);

                    _saveDocument = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._savedDocument, _saveDocumentChangeTo, _d2);
                }
                while (_saveDocument != _d2);
            }
        }
        #endregion Events

        public void zeraEventoFillView()
        {
            // Drops every fill-view subscriber at once, bypassing the compare-and-swap remove
            // loop.
            _evFillObjectView = null;
        }

        /// <summary>
        /// Return a list with the logical objects
        /// </summary>
        /// <returns></returns>
        public override IList<object> getLogicalObjects()
        {
            // Returns a new list, so callers changing it don't alter the manager's Tags list.
            List<object> list = new List<object>();
            foreach (object o in this._manager.Tags)
            {
                list.Add(o);
            }
            return list;
        }

        /// <summary>
        /// Return a description of the logical object
        /// </summary>
        /// <param name="logicalObject"></param>
        /// <returns></returns>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            object owner;
            // Property objects are described by the tag they wrap; other objects are described as
            // given.
            if (logicalObject is TProperty)
            {
                owner = ((TProperty)logicalObject).TagObject;
            }
            else
            {
                owner = logicalObject;
            }

            if (owner is ITag)//value
            {
                return ((ITag)owner).AtomicName;
            }
            else if (owner is AbstractVector)//vector
            {
                return ((AbstractVector)owner).AtomicName;
            }
            else if (owner is TagManager)
            {
                return ((TagManager)owner).AtomicName;
            }
            // Anything that isn't a tag, vector or manager falls back to ToString.
            return owner.ToString();
        }

        /// <summary>
        /// Return the uri to the logical object icon
        /// </summary>
        /// <param name="logicalObject"></param>
        /// <returns></returns>
        public override object getLogicalObjectIcon(object oTag)
        {
            object tag = null;
            // A vector is shown with the icon of its sample element.
            if (oTag is AbstractVector)
            {
                tag = ((AbstractVector)oTag).getSample();
            }
            else
            {
                tag = oTag;
            }
            // Tags get an icon by value type. Managers get the UDT icon, and anything else,
            // including a vector with no sample, gets the UDTs icon.
            if (tag is ITag)
            {
                EnumTagType type = ((ITag)tag).Type;
                switch (type)
                {
                    case EnumTagType.Integer:
                        return WPFHelpers.Res.LoadBmpPackedImage("/Icons/Int.ico", "TagsEditor");
                    case EnumTagType.String:
                        return WPFHelpers.Res.LoadBmpPackedImage("/Icons/String.ico", "TagsEditor");
                    case EnumTagType.Float:
                        return WPFHelpers.Res.LoadBmpPackedImage("/Icons/Float.ico", "TagsEditor");
                    case EnumTagType.Boolean:
                        return WPFHelpers.Res.LoadBmpPackedImage("/Icons/Boolean.png", "TagsEditor");
                    case EnumTagType.DateTime:
                        return WPFHelpers.Res.LoadBmpPackedImage("/Icons/DateTime.ico", "TagsEditor");
                    default:
                        return WPFHelpers.Res.LoadBmpPackedImage("/Icons/Tags.ico", "TagsEditor");
                }
            }
            else if (tag is TagManager)
            {
                return WPFHelpers.Res.LoadBmpPackedImage("/Icons/Udt.ico", "TagsEditor");
            }
            else
            {
                return WPFHelpers.Res.LoadBmpPackedImage("/Icons/UDTs.ico", "TagsEditor");
            }
        }

        /// <summary>
        /// Return the uri to the logical object icon
        /// </summary>
        /// <param name="logicalObject"></param>
        /// <returns></returns>
        public override Uri getLogicalObjectIconUri(object oTag)
        {
            // Same mapping as getLogicalObjectIcon, returning the packed resource URI instead of
            // the image. The two switch statements need to stay in sync.
            object tag;
            if (oTag is AbstractVector)
            {
                tag = ((AbstractVector)oTag).getSample();
            }
            else
            {
                tag = oTag;
            }
            if (tag is ITag)
            {
                EnumTagType type = ((ITag)tag).Type;
                switch (type)
                {
                    case EnumTagType.Integer:
                        return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/Int.ico", "TagsEditor");
                    case EnumTagType.String:
                        return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/String.ico", "TagsEditor");
                    case EnumTagType.Float:
                        return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/Float.ico", "TagsEditor");
                    case EnumTagType.Boolean:
                        return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/Boolean.png", "TagsEditor");
                    case EnumTagType.DateTime:
                        return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/DateTime.ico", "TagsEditor");
                    default:
                        return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/Tags.ico", "TagsEditor");
                }
            }
            else if (tag is TagManager)
            {
                return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/Udt.ico", "TagsEditor");
            }
            else
            {
                return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/UDTs.ico", "TagsEditor");
            }
        }

        /// <summary>
        /// Identify tag references in a document
        /// </summary>
        /// <param name="searchEntry">Reference text</param>
        /// <param name="isCaseSensitive"> Identify case sensitive</param>
        /// <param name="isMatchWholeWord">Identify match whole word</param>
        /// <param name="replace"> replace tag reference</param>
        /// <param name="newName">tag reference new name</param>
        /// <returns></returns>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> list = new List<MessageData>();
            // Every entry in Manager.Tags must implement both IReferencedObject and ITypeString,
            // or the casts throw. Each tag is searched by its atomic name.
            foreach (object tag in Manager.Tags)
            {
                IReferencedObject refrencedTag = (IReferencedObject)tag;
                SearchTags(searchEntry, ((ITypeString)tag).AtomicName, list, refrencedTag.GetEditorReference(), isCaseSensitive, isMatchWholeWord);
            }

            return list;
        }

        /// <summary>
        /// Find tag's reference within document
        /// </summary>
        /// <param name="searchEntry">Reference tag's name</param>
        /// <param name="property">Property of tag, if label filter tag's property</param>
        /// <param name="list">List to add found reference tags</param>
        /// <param name="ed">Reference to a editor/point where the tag was found</param>
        /// <param name="isCaseSensitive">Case sensitive search option</param>
        /// <param name="isMatchWholeWord">Whole word search option</param>
        /// <param name="line">Line number of the object were SILD Tag was found</param>
        /// <param name="column">Column number of the object were SILD Tag was found</param>
        /// <param name="rowGroup">Row number of the object were SILD Tag was found</param>
        /// <param name="tableLine">ACE SubTable's Line number of the object were SILD Tag was found</param>
        /// <param name="tableColumn">ACE SubTable's Column number of the object were SILD Tag was found</param>
        /// <param name="Inline">Line number of the string were SILD Tag was found, in Tag Description property</param>
        /// <param name="TableCellInline">Tablecell number of the string were SILD Tag was found, in Tag Description property</param>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            // Enumerates the references of the tag named after '@' plus the property value. Each
            // matching reference is added to list with the editor reference ed.
            TagEnumerator referenceTagIter = new TagEnumerator("@" + property, null);
            while (referenceTagIter.MoveNext())
            {
                string refTag;
                string search;

                // For a case-insensitive search, both texts are upper-cased before comparing.
                if (isCaseSensitive)
                {
                    refTag = referenceTagIter.Current.TagFull;
                    search = searchEntry;
                }
                else
                {
                    refTag = referenceTagIter.Current.TagFull.ToUpper();
                    search = searchEntry.ToUpper();
                }

                // A leading '@' is removed from both texts, so "@Pump" and "Pump" compare the
                // same.
                if (refTag.StartsWith('@'.ToString()))
                    refTag = refTag.Substring(1);

                if (search.StartsWith('@'.ToString()))
                    search = search.Substring(1);

                if (isMatchWholeWord)
                {
                    // A whole-word search needs an exact match; a search text of "*" accepts every
                    // reference.
                    if (refTag.Equals(search) || searchEntry == "*")
                        list.Add(CreateTagReference(referenceTagIter.Current.TagFull, ed));
                }
                //Trata dos casos onde se pretendemos obter tags localizadas dentro de pastas ou UDTs 
                //pelo facto de só estarmos a trabalhar com um Manager para um dado ficheiro, o nome que obtemos dentro desse
                //manager é absoluto '/NOME TAG' e como tal existe uma incompatibilidade na obtenção das tags em função dos resultados da View
                //ou seja quando procuramos uma tag com '@*Nome', é retornada um listRef "Figura_3/Float" e "Figura_3/Int" (que se encontra integrado na Figura UDT) e inclui
                //a \ feita pela função TagEnumerator. No entanto quando efetuamos a pesquisa podemos receber formatos como listRef como '*nome' (resultado retornado da View)
                //em que não inclui /
                //os if em baixo servem para estandardizar a forma como nomes relativos são apresentados, preparando-os par aum processamento adequado.
                else if (search.StartsWith(('@'.ToString())))
                {
                    search = search.Substring(1);
                    if (refTag.StartsWith(search) || searchEntry == "@*")
                        list.Add(CreateTagReference(referenceTagIter.Current.TagFull, ed));
                }
                else if (search.StartsWith("*") && search.EndsWith("*"))
                {
                    // "*ab*" matches any reference containing "ab".
                    search = search.Replace("*", "");
                    if (refTag.Contains(search))
                        list.Add(CreateTagReference(referenceTagIter.Current.TagFull, ed));
                }
                else if (search.StartsWith("*"))
                {
                    // "*ab" matches references that end with "ab".
                    search = search.Substring(1);
                    if (refTag.EndsWith(search))
                        list.Add(CreateTagReference(referenceTagIter.Current.TagFull, ed));
                }
                else if (search.EndsWith("*"))
                {
                    // "ab*" matches references that start with "ab". Example: "pump*",
                    // case-insensitive, becomes "PUMP" and matches "PUMP1".
                    search = search.Replace("*", "");
                    if (refTag.StartsWith(search))
                        list.Add(CreateTagReference(referenceTagIter.Current.TagFull, ed));
                }
                else
                {
                    // Without wildcards, a substring match is enough, and a search text of "*"
                    // accepts every reference.
                    if (refTag.Contains(search) || searchEntry == "*")
                        list.Add(CreateTagReference(referenceTagIter.Current.TagFull, ed));
                }
            }
            // Disposed once the loop ends.
            referenceTagIter.Dispose();
            referenceTagIter = null;
        }

        /// <summary>
        /// Return a object to identify the editor 
        /// </summary>
        /// <returns></returns>
        public override EditorReference GetEditorReference()
        {
            // The manager name is used both as the document name and as the second argument of the
            // reference.
            return new TagEditorReference(_manager.Name, _manager.Name, IsDTE);
        }

        protected override void Dispose(bool disposing)
        {
            // A repeated Dispose returns here without touching the base class again.
            if (disposed)
                return;

            // Managed state is released only for an explicit dispose. The manager reference is
            // dropped but not disposed here.
            if (disposing)
            {
                if (_undoOperations != null)
                {
                    for (int i = 0; i < _undoOperations.Count; i++)
                    {
                        _undoOperations[i] = null;
                    }
                    _undoOperations.Clear();
                    _undoOperations = null;
                }
                _manager = null;
            }
            base.Dispose(disposing);
            disposed = true;
        }

        #endregion Methods
    }
}
