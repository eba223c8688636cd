/*
 * Reads and edits history machine documents held by one shared HistEditor, and tells the runtime
 * about each change through seven public static delegate fields. Each editing method follows the
 * same steps. It checks its arguments, finds the document by name with GetHistoryDocument, and
 * changes the document's DefaultItem and copies that change onto every tag HistoryItem. It then
 * saves the document and invokes the matching delegate. Exceptions inside the editing methods are
 * caught, logged through RuntimeLogger and returned as false. ChangeTableType also drops database
 * tables through DatabaseManager before it saves.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace HistoryEditor.Utils
{
    /// <summary>
    /// All members are static, so the document store, the delegates and the validation helpers are
    /// shared by every caller in the process.
    /// </summary>
    public class HistoryUtil
    {
        #region Methods

        #region UpdateHistoryRuntime Event

        /// <summary>
        /// Handler signature for the notice that a history document was created. Create passes the
        /// file name part of the new history name, without its folders.
        /// </summary>
        public delegate void UpdateHistoryRuntime(string docName);

        /// <summary>
        /// This is a public delegate field, not an event. Code outside this class can invoke it, or
        /// replace every handler by assigning with =. The Register and Unregister methods below are
        /// the way to keep one handler per method.
        /// </summary>
        public static UpdateHistoryRuntime UpdateHistoryRuntimeEvent;

        /// <summary>
        /// Does nothing while LogicalCompiler.ValidatingApplication is set, so no handler is
        /// attached during validation. Otherwise any handler on the same method is removed first,
        /// so registering the same method twice leaves one entry, not two.
        /// </summary>
        public static void RegisterUpdateHistoryRuntimeEvent(HistoryUtil.UpdateHistoryRuntime handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (UpdateHistoryRuntimeEvent != null)
                {
                    UnregisterUpdateHistoryRuntimeEvent(handler);
                }
                UpdateHistoryRuntimeEvent += handler;
            }
        }

        /// <summary>
        /// Matches on the delegate's Method only, not its Target, so handlers bound to the same
        /// method on different objects are all removed. GetInvocationList returns a separate array,
        /// so removing entries inside the loop does not disturb it. A null handler throws at
        /// handler.Method once the field has entries.
        /// </summary>
        public static void UnregisterUpdateHistoryRuntimeEvent(HistoryUtil.UpdateHistoryRuntime handler)
        {
            if (UpdateHistoryRuntimeEvent != null)
            {
                foreach (Delegate hand in UpdateHistoryRuntimeEvent.GetInvocationList())
                {
                    if ((hand as HistoryUtil.UpdateHistoryRuntime).Method == handler.Method)
                    {
                        UpdateHistoryRuntimeEvent -= (hand as HistoryUtil.UpdateHistoryRuntime);
                    }
                }
            }
        }

        #endregion
        #region UpdateTagsHistory Event

        /// <summary>
        /// appended is true when AppendTags reports added tags. It is false when RemoveTags reports
        /// removed tags, and when Delete reports every tag of the document it is about to delete.
        /// </summary>
        public delegate void UpdateTagsHistory(string docName, bool appended, List<string> tags);

        public static UpdateTagsHistory UpdateTagsHistoryEvent;

        /// <summary>
        /// Same rules as RegisterUpdateHistoryRuntimeEvent: nothing is attached during validation,
        /// and an earlier handler on the same method is replaced.
        /// </summary>
        public static void RegisterUpdateTagsHistoryEvent(HistoryUtil.UpdateTagsHistory handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (UpdateTagsHistoryEvent != null)
                {
                    UnregisterUpdateTagsHistoryEvent(handler);
                }
                UpdateTagsHistoryEvent += handler;
            }
        }

        /// <summary>
        /// Removes every handler whose Method equals handler.Method, whatever object it is bound
        /// to.
        /// </summary>
        public static void UnregisterUpdateTagsHistoryEvent(HistoryUtil.UpdateTagsHistory handler)
        {
            if (UpdateTagsHistoryEvent != null)
            {
                foreach (Delegate hand in UpdateTagsHistoryEvent.GetInvocationList())
                {
                    if ((hand as HistoryUtil.UpdateTagsHistory).Method == handler.Method)
                    {
                        UpdateTagsHistoryEvent -= (hand as HistoryUtil.UpdateTagsHistory);
                    }
                }
            }
        }

        #endregion
        #region UpdateHistTagsDeadband Event

        /// <summary>
        /// Invoked by UpdateTagsDeadband with the caller's whole tag-to-deadband dictionary,
        /// including keys that matched no item.
        /// </summary>
        public delegate void UpdateHistTagsDeadband(Dictionary<string, double> tags);

        public static UpdateHistTagsDeadband UpdateTagsDeadbandEvent;

        /// <summary>
        /// Same rules as RegisterUpdateHistoryRuntimeEvent: skipped during validation, and one
        /// handler per method.
        /// </summary>
        public static void RegisterUpdateTagsDeadbandEvent(HistoryUtil.UpdateHistTagsDeadband handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (UpdateTagsDeadbandEvent != null)
                {
                    UnregisterUpdateTagsDeadbandEvent(handler);
                }
                UpdateTagsDeadbandEvent += handler;
            }
        }

        /// <summary>
        /// Removes every handler on the same method, regardless of its target object.
        /// </summary>
        public static void UnregisterUpdateTagsDeadbandEvent(HistoryUtil.UpdateHistTagsDeadband handler)
        {
            if (UpdateTagsDeadbandEvent != null)
            {
                foreach (Delegate hand in UpdateTagsDeadbandEvent.GetInvocationList())
                {
                    if ((hand as HistoryUtil.UpdateHistTagsDeadband).Method == handler.Method)
                    {
                        UpdateTagsDeadbandEvent -= (hand as HistoryUtil.UpdateHistTagsDeadband);
                    }
                }
            }
        }

        #endregion
        #region UpdateHistType Event
        
        /// <summary>
        /// Invoked by ChangeType with every tag name in the document. connectionItem is the
        /// caller's argument as given, even when isProperty is true.
        /// </summary>
        public delegate void UpdateHistType(List<string> tags, bool isProperty, string connectionItem);

        public static UpdateHistType UpdateHistTypeEvent;

        /// <summary>
        /// Same rules as RegisterUpdateHistoryRuntimeEvent: skipped during validation, and one
        /// handler per method.
        /// </summary>
        public static void RegisterUpdateHistTypeEvent(HistoryUtil.UpdateHistType handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (UpdateHistTypeEvent != null)
                {
                    UnregisterUpdateHistTypeEvent(handler);
                }
                UpdateHistTypeEvent += handler;
            }
        }

        /// <summary>
        /// Removes every handler on the same method, regardless of its target object.
        /// </summary>
        public static void UnregisterUpdateHistTypeEvent(HistoryUtil.UpdateHistType handler)
        {
            if (UpdateHistTypeEvent != null)
            {
                foreach (Delegate hand in UpdateHistTypeEvent.GetInvocationList())
                {
                    if ((hand as HistoryUtil.UpdateHistType).Method == handler.Method)
                    {
                        UpdateHistTypeEvent -= (hand as HistoryUtil.UpdateHistType);
                    }
                }
            }
        }

        #endregion
        #region UpdateHistSettings Event

        /// <summary>
        /// Invoked by ChangeSettings with every tag name in the document and the requested values,
        /// after the document has been saved.
        /// </summary>
        public delegate void UpdateHistSettings(List<string> tags, bool neverDelete, int daysToKeep);

        public static UpdateHistSettings UpdateHistSettingsEvent;

        /// <summary>
        /// Same rules as RegisterUpdateHistoryRuntimeEvent: skipped during validation, and one
        /// handler per method.
        /// </summary>
        public static void RegisterUpdateHistSettingsEvent(HistoryUtil.UpdateHistSettings handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (UpdateHistSettingsEvent != null)
                {
                    UnregisterUpdateHistSettingsEvent(handler);
                }
                UpdateHistSettingsEvent += handler;
            }
        }

        /// <summary>
        /// Removes every handler on the same method, regardless of its target object.
        /// </summary>
        public static void UnregisterUpdateHistSettingsEvent(HistoryUtil.UpdateHistSettings handler)
        {
            if (UpdateHistSettingsEvent != null)
            {
                foreach (Delegate hand in UpdateHistSettingsEvent.GetInvocationList())
                {
                    if ((hand as HistoryUtil.UpdateHistSettings).Method == handler.Method)
                    {
                        UpdateHistSettingsEvent -= (hand as HistoryUtil.UpdateHistSettings);
                    }
                }
            }
        }

        #endregion
        #region UpdateSaveMode Event

        /// <summary>
        /// AddSaveMode passes added as true together with its param. RemoveSaveMode passes false
        /// with an empty string. type is the raw HistorySaveMode value the caller supplied.
        /// </summary>
        public delegate void UpdateSaveMode(string docName, bool added, int type, string param);

        public static UpdateSaveMode UpdateSaveModeEvent;

        /// <summary>
        /// Same rules as RegisterUpdateHistoryRuntimeEvent: skipped during validation, and one
        /// handler per method.
        /// </summary>
        public static void RegisterUpdateSaveModeEvent(HistoryUtil.UpdateSaveMode handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (UpdateSaveModeEvent != null)
                {
                    UnregisterUpdateSaveModeEvent(handler);
                }
                UpdateSaveModeEvent += handler;
            }
        }

        /// <summary>
        /// Removes every handler on the same method, regardless of its target object.
        /// </summary>
        public static void UnregisterUpdateSaveModeEvent(HistoryUtil.UpdateSaveMode handler)
        {
            if (UpdateSaveModeEvent != null)
            {
                foreach (Delegate hand in UpdateSaveModeEvent.GetInvocationList())
                {
                    if ((hand as HistoryUtil.UpdateSaveMode).Method == handler.Method)
                    {
                        UpdateSaveModeEvent -= (hand as HistoryUtil.UpdateSaveMode);
                    }
                }
            }
        }

        #endregion
        #region UpdateTableType Event

        /// <summary>
        /// Invoked by ChangeTableType only after a save. For OneTablePerTag, tableName and
        /// storeQuality hold whatever the document kept from earlier SingleTable settings.
        /// </summary>
        public delegate void UpdateTableType(string docName, int type, string tableName, bool storeQuality);

        public static UpdateTableType UpdateTableTypeEvent;

        /// <summary>
        /// Same rules as RegisterUpdateHistoryRuntimeEvent: skipped during validation, and one
        /// handler per method.
        /// </summary>
        public static void RegisterUpdateTableTypeEvent(HistoryUtil.UpdateTableType handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (UpdateTableTypeEvent != null)
                {
                    UnregisterUpdateTableTypeEvent(handler);
                }
                UpdateTableTypeEvent += handler;
            }
        }

        /// <summary>
        /// Removes every handler on the same method, regardless of its target object.
        /// </summary>
        public static void UnregisterUpdateTableTypeEvent(HistoryUtil.UpdateTableType handler)
        {
            if (UpdateTableTypeEvent != null)
            {
                foreach (Delegate hand in UpdateTableTypeEvent.GetInvocationList())
                {
                    if ((hand as HistoryUtil.UpdateTableType).Method == handler.Method)
                    {
                        UpdateTableTypeEvent -= (hand as HistoryUtil.UpdateTableType);
                    }
                }
            }
        }
        #endregion

        #endregion
        #region Propierties

        /// <summary>
        /// Every lookup goes through this editor. GetAllDocuments lists the documents,
        /// CreateDocument builds a HistoryDocument from a listed name, and Extention supplies the
        /// extension used when names are built or stripped.
        /// </summary>
        private static readonly HistEditor HistEditor = new(); // one instance only
        /// <summary>
        /// Evaluated on every read, so each loop over HistoryDocs asks the editor for a new list.
        /// AppendTags walks it once for itself and once more through each nested GetHistoryDocument
        /// call.
        /// </summary>
        public static IList<string> HistoryDocs => HistEditor.GetAllDocuments();

        #endregion

        /// <summary>
        /// Tests whether the given history name is a valid relative path: no empty parts,
        /// no trailing separator and no characters that are illegal for folder names.
        /// </summary>
        /// <param name="historyName">History name to check.</param>
        /// <returns><see langword="True"/> if the name is valid, <see langword="false"/> otherwise.</returns>
        private static bool IsValidHistoryName(string historyName)
        {
            // A name containing the platform separator is split only on that separator, so a '/'
            // inside it is left to the folder-character test of each part. With '\' as separator,
            // "Area1\Plant" passes, and "Area1\\Plant" fails because it has an empty middle part.
            // A null name throws here, and Create's catch turns that into a logged false.
            if (historyName.Contains(Path.DirectorySeparatorChar))
            {
                if (historyName.EndsWith(Path.DirectorySeparatorChar))
                {
                    return false;
                }
                return historyName.Split(Path.DirectorySeparatorChar).All(IsValidNamePart);
            }

            // Forward slashes also count as separators, but only when no platform separator was
            // found: "Area1/Plant" is checked as the parts "Area1" and "Plant".
            if (historyName.Contains('/'))
            {
                if (historyName.EndsWith('/'))
                {
                    return false;
                }
                return historyName.Split('/').All(IsValidNamePart);
            }

            // A name with no separator is checked as a single part.
            return IsValidNamePart(historyName);
        }

        /// <summary>
        /// Tests whether a single part of a history name is not empty and contains no illegal folder characters.
        /// </summary>
        private static bool IsValidNamePart(string part)
        {
            // Empty parts come from leading or doubled separators, as in "/Plant", and make the
            // whole name invalid.
            if (string.IsNullOrEmpty(part))
            {
                return false;
            }
            return !part.Any(IsInvalidFolderChar);
        }

        private static bool IsInvalidFolderChar(char c)
        {
            // The forbidden set is Constants.InvalidFolderChars. Create applies the same test to
            // the connection item.
            return Constants.InvalidFolderChars.Contains(c);
        }

        /// <summary>
        /// Tests whether a tag name contains characters that are illegal for tags. Brackets and dots are allowed.
        /// </summary>
        private static bool HasInvalidTagName(string tagName)
        {
            // Example: "Motor[2].Speed" is reduced to "Motor2Speed" before each character goes
            // through TagManager.IsValidTagChar. Brackets and dots therefore never fail, but any
            // other character the tag manager rejects does. A null tag name throws, which Create
            // catches.
            return tagName.Replace("[", "").Replace("]", "").Replace(".", "").Any(d => !TagManager.IsValidTagChar(d));
        }

        /// <summary>
        /// Creates the settings element for a history machine.
        /// </summary>
        /// <param name="historyName">Name of the history to create</param>
        /// <param name="tags">Tag to be attended in the history machine</param>
        /// <param name="connectionItem">A database connection name to save the data from the tags</param>
        /// <returns>True if the history has been created. Otherwise is false</returns>
        public static bool Create(string historyName, string connectionItem, List<string> tags)
        {
            try
            {
                // The checks run in a fixed order (name, connection item, tags) and stop at the
                // first failure. The log says which of the three was wrong, and nothing is written
                // until all three pass.
                if (!IsValidHistoryName(historyName))
                {
                    string msg = string.Format(StringTable.ValleTor_Create_Error, "history name");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                // A null or empty connection item is allowed, and the default item then keeps the
                // history type it was constructed with.
                if (!string.IsNullOrEmpty(connectionItem) && connectionItem.Any(IsInvalidFolderChar))
                {
                    string msg = string.Format(StringTable.ValleTor_Create_Error, "connection item");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                // A null tags list throws here and ends in the catch below with false.
                if (tags.Any(HasInvalidTagName))
                {
                    string msg = string.Format(StringTable.ValleTor_Create_Error, "tag name");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                // The lookup matches on the last path part or on the whole relative path, ignoring
                // case. A bare name such as "Plant" is therefore refused when any folder already
                // holds a document whose last part is "Plant".
                HistoryDocument histDocument = GetHistoryDocument(historyName);

                if (histDocument != null)
                {
                    string msg = string.Format(StringTable.ValleTor_Create_DocumentExits, historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                histDocument = new HistoryDocument();
                histDocument.Editor = HistEditor;
                // The full path is built under Paths.HistoryPath and keeps any folders in the
                // name. The editor's extension is appended unless the path already ends with it,
                // and that suffix test is case-sensitive.
                histDocument.Path = Path.Combine(Paths.HistoryPath, historyName);
                if (!histDocument.Path.EndsWith("." + HistEditor.Extention))
                {
                    histDocument.Path += "." + HistEditor.Extention;
                }

                // The default item holds the document-wide settings that ChangeType,
                // ChangeSettings and AddSaveMode later copy onto each tag item.
                histDocument.DefaultItem = new HistoryItem();

                if (!string.IsNullOrEmpty(connectionItem))
                {
                    histDocument.DefaultItem.HistoryType = (int)HistoryItem.HistoryItemType.Database;
                    histDocument.DefaultItem.DatabaseConnection = connectionItem;
                }

                // Empty strings in the list are skipped, and an empty list gives a document with
                // no tag items.
                if (tags.Count > 0)
                {
                    histDocument.Items.Clear();
                    foreach (var item in tags)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            // Tags are added as given, with no runtime-existence or other-document
                            // check here, unlike AppendTags.
                            HistoryItem histItem = new HistoryItem(histDocument);
                            histItem.TagName = item;
                            histDocument.Items.Add(histItem);
                        }
                    }
                }

                // From here on only the file name part is used: SaveAs, the delegate and the debug
                // message all receive it. The folder part was already placed in histDocument.Path
                // above.
                historyName = Path.GetFileName(historyName);
                histDocument.SaveAs(historyName);
                // Listeners are called only after SaveAs has returned.
                UpdateHistoryRuntimeEvent?.Invoke(historyName);

                string msgDbg = string.Format(StringTable.ValleTor_Create_Debug, historyName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.History, msgDbg);

                return true;
            }
            catch (Exception e)
            {
                // Any exception ends here as a logged false, including ones from the validation
                // helpers on null input and from SaveAs. A handler that throws after SaveAs also
                // lands here, so the document can exist while the result is false.
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.Create", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return false;
        }

        /// <summary>
        /// Get the history information of a tag.
        /// </summary>
        /// <param name="tagName">Name of the tag to search in history machines.</param>
        /// <returns>Returns a list with a format [HistoryMachineName(filename.hst), DeadbandHistory(int that represent a double)].</returns>
        public static List<string> GetHistoryInfo(string tagName)
        {
            // The result is an empty list for a null or empty tag name or for a tag found in no
            // document. Otherwise it holds the document's FullNameDocument followed by the item's
            // TagChangeDeadBand as text.
            List<string> lstInfo = new List<string>();

            if (!string.IsNullOrEmpty(tagName))
            {
                // The search compares item.Tag case-insensitively and stops at the first document,
                // in HistoryDocs order, that holds the tag.
                HistoryDocument histDocument = GetHistoryDocumentOfTag(tagName);

                if (histDocument != null)
                {
                    lstInfo.Add(histDocument.FullNameDocument);

                    foreach (HistoryItem item in histDocument.Items)
                    {
                        // This uses the same comparison as the search, so the item is found again
                        // and the list ends with two entries. The double is formatted in the
                        // current culture, so 0.5 may appear as "0,5".
                        if (item.Tag != null && item.Tag.ToUpper() == tagName.ToUpper())
                        {
                            lstInfo.Add(item.TagChangeDeadBand.ToString());
                            break;
                        }
                    }
                }
            }
            
            return lstInfo;
        }

        /// <summary>
        /// Deletes the settings element for a history machine.
        /// </summary>
        /// <param name="historyName">Name of the history machine</param>
        /// <returns>True if the history machine has been deleted. Otherwise retuen false</returns>
        public static bool Delete(string historyName)
        {
            if (!string.IsNullOrEmpty(historyName))
            {
                try
                {
                    // Empty names were rejected above, so null here means no listed document
                    // matched.
                    HistoryDocument histDoc = GetHistoryDocument(historyName);
                    if (histDoc != null)
                    {
                        List<string> tagNames = new List<string>();
                        foreach (HistoryItem item in histDoc.Items)
                        {
                            tagNames.Add(item.TagName);
                        }

                        // Listeners receive every tag name, with appended false, before the file
                        // is removed, so monitoring stops while the document still exists.
                        UpdateTagsHistoryEvent?.Invoke(historyName, false, tagNames);

                        // A file that is already missing is not an error: the method still logs
                        // the debug message and returns true.
                        if (File.Exists(histDoc.Path))
                        {
                            File.Delete(histDoc.Path);
                        }

                        string msgDbg = string.Format(StringTable.ValleTor_Delete_Debug, historyName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.History, msgDbg);

                        return true;
                    }
                    else
                    {
                        string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.Delete", historyName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    }
                }
                catch (Exception e)
                {
                    // Failures from a handler or from File.Delete end here with false. Handlers
                    // invoked before the failure have already been told the tags are gone.
                    string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.Delete", e.Message);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);

                    return false;
                }
            }
            else
            {
                string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.Delete");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return false;
        }

        #region Tag Methods

        /// <summary>
        /// Appends a list of tags to the given history machine.
        /// </summary>
        /// <param name="historyName">History machine to add tags to</param>
        /// <param name="tags">List of tags to add</param>
        /// <returns>True if the operation succeeded. False otherwise.</returns>
        public static bool AppendTags(string historyName, List<string> tags)
        {
            try
            {
                // A null or empty list, or an empty history name, is rejected before any document
                // is loaded.
                if (tags == null || tags.Count == 0 || string.IsNullOrEmpty(historyName))
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AppendTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                // A list holding only an empty string is also rejected. A longer list with some
                // empty entries passes, and those entries are skipped below.
                if (tags.Count == 1 && tags.First() == "")
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AppendTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                HistoryDocument histDoc = GetHistoryDocument(historyName);
                if (histDoc == null)
                {
                    string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.AppendTags", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                List<string> skippedTags = new List<string>();
                // Every listed document is checked, including the target, so a tag already in this
                // history is skipped here under the another-document message. Example: with
                // documents A holding "T1" and B empty, AppendTags("B", ["T1","T2"]) logs T1 and
                // continues with T2 only.
                foreach (string doc in HistoryDocs)
                {
                    HistoryDocument histDocument = GetHistoryDocument(doc);
                    if (histDocument != null)
                    {
                        foreach (string tag in tags)
                        {
                            // Names are compared upper-cased, so "t1" counts as already configured
                            // when "T1" is.
                            if (!string.IsNullOrEmpty(tag) && histDocument.Items.FirstOrDefault(h => h.TagName.ToUpper() == tag.ToUpper()) != null)
                            {
                                string msg = string.Format(StringTable.ValleTor_AppendTags_AlreadyConfiguredAnotherDoc, tag, historyName, doc);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                                skippedTags.Add(tag);
                            }
                        }
                    }
                }

                // Except removes the skipped names and any repeated entries, because it yields
                // distinct values. It compares case-sensitively, which matches here because
                // skippedTags holds the caller's own spellings.
                tags = tags.Except(skippedTags).ToList();

                bool added = false;
                foreach (string tag in tags)
                {
                    if (!string.IsNullOrEmpty(tag))
                    {
                        // This branch is reached by case variants in one call: with ["t3","T3"],
                        // the first is added, and the second then finds it and is logged as
                        // already configured.
                        HistoryItem histItem = histDoc.Items.FirstOrDefault(h => h.TagName.ToUpper() == tag.ToUpper());

                        if (histItem != null)
                        {
                            string msg = string.Format(StringTable.ValleTor_AppendTags_AlreadyConfigured, tag, historyName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                        }
                        else
                        {
                            // Only tags that exist at runtime and are not dummy tags are added.
                            // The others are logged and skipped, and the loop continues.
                            var t = TagManager.GetRuntimeTagFromTagName(tag);

                            if (t == null || TagManager.IsDummyTag(t))
                            {
                                string msg = string.Format(StringTable.ValleTor_AppendTags_TagNotExist, tag, historyName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                                continue;
                            }

                            histItem = new HistoryItem(histDoc);
                            histItem.TagName = tag;
                            // The new item is inserted before the current last item, so the
                            // existing last entry stays last: [X, Y] plus Z gives [X, Z, Y]. An
                            // empty list uses index 0.
                            int index = histDoc.Items.Count > 0 ? histDoc.Items.Count - 1 : 0;
                            histDoc.Items.Insert(index, histItem);
                            added = true;

                            string msgDbg = string.Format(StringTable.ValleTor_AppendTags_Debug, tag, historyName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.History, msgDbg);
                        }
                    }
                }

                // When at least one tag was added, the document is saved and the delegate receives
                // the list left after the first loop. That list can still hold names the second
                // loop dropped (empty, missing at runtime, or a case variant). With no tag added,
                // nothing is saved and the result is false.
                if (added)
                {
                    //Needs to be called after the tag is added to the file
                    histDoc.Save();

                    //Call the event to update the history machine (this means to monitor the tag)
                    UpdateTagsHistoryEvent?.Invoke(historyName, true, tags);

                    //One or more tag added successfully
                    return true;
                }

                //No tag has been added
                return false;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.AppendTags", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return false;
        }

        /// <summary>
        /// Removes a list of tags to the given history machine.
        /// </summary>
        /// <param name="historyName">Name of the history machine to use</param>
        /// <param name="tags">List of tags to remove</param>
        /// <returns>True if the operation succeeded. False otherwise.</returns>
        public static bool RemoveTags(string historyName, List<string> tags)
        {
            try
            {
                // A null or empty list, or an empty history name, is rejected before any document
                // is loaded.
                if (tags == null || tags.Count == 0 || string.IsNullOrEmpty(historyName))
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.RemoveTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                HistoryDocument histDoc = GetHistoryDocument(historyName);

                if (histDoc == null)
                {
                    string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.RemoveTags", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                List<string> removedTags = new List<string>();
                // Each name removes at most one item, the first whose TagName matches ignoring
                // case. A name listed twice removes once and is then logged as not configured.
                foreach (string tag in tags)
                {
                    if (!string.IsNullOrEmpty(tag))
                    {
                        // An item with a null TagName throws here, and the whole call ends in the
                        // catch with false before anything is saved.
                        HistoryItem histItem = histDoc.Items.FirstOrDefault(t => t.TagName.ToUpper() == tag.ToUpper());
                        if (histItem != null)
                        {
                            histDoc.Items.Remove(histItem);
                            removedTags.Add(tag);

                            string msgDbg = string.Format(StringTable.ValleTor_RemoveTags_Debug, tag, historyName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.History, msgDbg);
                        }
                        else
                        {
                            string msg = string.Format(StringTable.ValleTor_RemoveTags_NotConfigured, tag, historyName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                        }
                    }
                }

                // Only the names that actually removed an item are reported, with appended false.
                // When none did, the method falls through to false without saving.
                if (removedTags.Count > 0)
                {
                    //Call the event to update the history machine (this means to not monitor the tag)
                    UpdateTagsHistoryEvent?.Invoke(historyName, false, removedTags);

                    //Needs to be called after the tag is removed from the file
                    histDoc.Save();

                    return true;
                }
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.RemoveTags", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return false;
        }

        /// <summary>
        /// Updates the deadband configured of a list of tags in the given history machine.
        /// </summary>
        /// <param name="historyName">Name of the history machine to update</param>
        /// <param name="tags">List of tags and the deadband to use with each one</param>
        /// <returns>True if the operation succeeded. False otherwise.</returns>
        public static bool UpdateTagsDeadband(string historyName, Dictionary<string, double> tags)
        {
            try
            {
                // There are no argument checks. An empty history name finds no document and
                // returns false, and a null dictionary throws at tags.Keys and is caught.
                HistoryDocument histDoc = GetHistoryDocument(historyName);

                bool isDocumentChanged = false;
                if (histDoc != null && histDoc.Items != null)
                {
                    // Matching against the key list is exact and case-sensitive, so a key "motor1"
                    // does not update an item named "Motor1".
                    var selectedTagsName = tags.Keys.ToList();
                    foreach (HistoryItem item in histDoc.Items)
                    {
                        if (selectedTagsName.Contains(item.TagName))
                        {
                            // Example: {"Motor1": 0.5} sets Motor1's TagChangeDeadBand to 0.5, and
                            // items with no key keep their value.
                            item.TagChangeDeadBand = tags[item.TagName];
                            isDocumentChanged = true;
                        }
                    }

                    if (isDocumentChanged)
                    {
                        histDoc.Save();
                    }

                    // The delegate fires whenever the document was found, even if no item matched
                    // and nothing was saved, and it always receives the whole dictionary.
                    UpdateTagsDeadbandEvent?.Invoke(tags);
                }

                // The result is true only when at least one item was updated and saved.
                return isDocumentChanged;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.UpdateTagsDeadband", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return false;
        }

        #endregion

        #region Type Methods

        /// <summary>
        /// Changes the destination of historic data.
        /// </summary>
        /// <param name="historyName">Name of the history machine to update</param>
        /// <param name="isProperty">True Proprietary. False DB</param>
        /// <param name="connectionItem">Database to use when isProperty is false</param>
        /// <returns>True if the operation succeeded. False otherwise.</returns>
        public static bool ChangeType(string historyName, bool isProperty, string connectionItem)
        {
            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.ChangeType");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                HistoryDocument histDoc = GetHistoryDocument(historyName);
                if (histDoc == null)
                {
                    string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.CjangeType", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                bool endIProcess = false;

                // A document with no default item gets a new one, which is then compared and
                // changed like a loaded one.
                if (histDoc.DefaultItem == null)
                {
                    histDoc.DefaultItem = new HistoryItem();
                }

                // Switching to proprietary changes only the type, and the stored database
                // connection stays in place.
                if (isProperty)
                {
                    if (histDoc.DefaultItem.HistoryType != (int)HistoryItem.HistoryItemType.Proprietary)
                    {
                        histDoc.DefaultItem.HistoryType = (int)HistoryItem.HistoryItemType.Proprietary;
                    }
                    else
                    {
                        endIProcess = true;
                    }
                }
                else
                {
                    // On the database type, a change of connection alone counts as a change, for
                    // example moving from connection "A" to "B" while already on Database.
                    if ((histDoc.DefaultItem.HistoryType != (int)HistoryItem.HistoryItemType.Database) || (histDoc.DefaultItem.DatabaseConnection != connectionItem))
                    {
                        histDoc.DefaultItem.HistoryType = (int)HistoryItem.HistoryItemType.Database;
                        histDoc.DefaultItem.DatabaseConnection = connectionItem;
                    }
                    else
                    {
                        endIProcess = true;
                    }
                }

                // An unchanged request returns true without saving or invoking the delegate.
                if (endIProcess)
                {
                    return true;
                }

                List<string> tagNames = new List<string>();
                // Every tag item takes the default item's type. The connection is copied only for
                // the database type, so proprietary items keep whatever connection they had.
                foreach (var item in histDoc.Items)
                {
                    tagNames.Add(item.TagName);
                    item.HistoryType = histDoc.DefaultItem.HistoryType;

                    if (!isProperty)
                    {
                        item.DatabaseConnection = histDoc.DefaultItem.DatabaseConnection;
                    }
                }

                // The document is saved before listeners hear of the change.
                histDoc.Save();
                UpdateHistTypeEvent?.Invoke(tagNames, isProperty, connectionItem);

                return true;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.ChangeType", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return false;
        }

        #endregion

        #region Settings Methods
        /// <summary>
        /// Changes global history machine options for all the tags.
        /// </summary>
        /// <param name="historyName">Name of the history machine to update</param>
        /// <param name="neverDelete">True if the registers should not be deleted. False otherwise.</param>
        /// <param name="daysToKeep">Days to keep the registers in the proprietary data base</param>
        /// <returns>True if the operation succeeded. False otherwise.</returns>
        public static bool ChangeSettings(string historyName, bool neverDelete, int daysToKeep)
        {
            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.ChangeSettings");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                HistoryDocument histDoc = GetHistoryDocument(historyName);
                if (histDoc == null)
                {
                    string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.ChangeSettings", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                bool endIProcess = false;

                if (histDoc.DefaultItem == null)
                {
                    histDoc.DefaultItem = new HistoryItem();
                }

                // With neverDelete true, only the flag is set and DaysToKeep stays as stored. With
                // false, both the flag and the days are written.
                if (neverDelete)
                {
                    if (!histDoc.DefaultItem.NeverDeleteHistory)
                    {
                        histDoc.DefaultItem.NeverDeleteHistory = neverDelete;
                    }
                    else
                    {
                        endIProcess = true;
                    }
                }
                else
                {
                    // Example: with the default at NeverDelete false and 30 days, (false, 30)
                    // changes nothing and returns true, while (false, 60) writes 60 to the default
                    // and every item. daysToKeep is not range-checked, so zero or a negative value
                    // is stored as given.
                    if (histDoc.DefaultItem.NeverDeleteHistory || histDoc.DefaultItem.DaysToKeep != daysToKeep)
                    {
                        histDoc.DefaultItem.NeverDeleteHistory = neverDelete;
                        histDoc.DefaultItem.DaysToKeep = daysToKeep;
                    }
                    else
                    {
                        endIProcess = true;
                    }
                }

                if (endIProcess)
                {
                    return true;
                }

                List<string> tagNames = new List<string>();
                // Items whose flag ends up true keep their own DaysToKeep, and the others take the
                // default's value.
                foreach (var item in histDoc.Items)
                {
                    tagNames.Add(item.TagName);
                    item.NeverDeleteHistory = histDoc.DefaultItem.NeverDeleteHistory;

                    if (!item.NeverDeleteHistory)
                    {
                        item.DaysToKeep = histDoc.DefaultItem.DaysToKeep;
                    }
                }

                histDoc.Save();
                // The delegate receives the caller's values, including daysToKeep when neverDelete
                // is true and the days were not stored.
                UpdateHistSettingsEvent?.Invoke(tagNames, neverDelete, daysToKeep);

                return true;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.ChangeSettings", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return false;
        }
        #endregion

        #region SaveMode Methods

        /// <summary>
        /// Checks that the given tag name refers to an existing runtime tag usable as a save mode parameter.
        /// </summary>
        /// <param name="tagName">Name of the tag to check</param>
        /// <returns>True if the tag exists and is an <see cref="ITag"/>. False otherwise.</returns>
        private static bool IsValidSaveModeTag(string tagName)
        {
            // A dummy tag counts as missing. Both failures log the AddSaveMode invalid-parameter
            // text followed by the specific reason, joined with ". ".
            var tag = TagManager.GetRuntimeTagFromTagName(tagName);
            if (tag == null || TagManager.IsDummyTag(tag))
            {
                string msg = string.Format(StringTable.ValleTor_Error_TagNotFound, tagName);
                string msgParam = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AddSaveMode");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msgParam + ". " + msg);
                return false;
            }
            else if (!(tag is ITag))
            {
                string msg = string.Format(StringTable.ValleTor_Error_ITagNotFound, tagName);
                string msgParam = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AddSaveMode");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msgParam + ". " + msg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set specific history machine options.
        /// </summary>
        /// <param name="historyName">Name of the history machine to update</param>
        /// <param name="type">Type of save mode</param>
        /// <param name="param">Time in minutes to save a register, or a tag holding it. Or the tag name where the trigger is comming from</param>
        /// <returns>True if the operation succeeded. False otherwise.</returns>
        public static bool AddSaveMode(string historyName, int type, string param)
        {
            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AddSaveMode");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                HistoryDocument histDoc = GetHistoryDocument(historyName);
                if (histDoc == null)
                {
                    string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.AddSaveMode", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                bool endIProcess = false;

                // A missing default item is created so the mode flags below have somewhere to
                // live.
                if (histDoc.DefaultItem == null)
                {
                    histDoc.DefaultItem = new HistoryItem();
                }

                // type selects one of three modes, and any value other than OnTagChange and
                // TimeFrequency is handled as a trigger. Enabling one mode does not clear the
                // others.
                if (type == (int)HistorySaveMode.OnTagChange)
                {
                    // OnTagChange ignores param.
                    if (histDoc.DefaultItem.IsOnTagChanged)
                    {
                        endIProcess = true;
                    }
                    else
                    {
                        histDoc.DefaultItem.IsOnTagChanged = true;
                        foreach (var item in histDoc.Items)
                        {
                            item.IsOnTagChanged = true;
                        }
                    }
                }
                else if (type == (int)HistorySaveMode.TimeFrequency)
                {
                    // The frequency is compared as text, so "5" and "05" count as different
                    // values.
                    if (histDoc.DefaultItem.IsTimeFrequency && histDoc.DefaultItem.TimeFrequency == param)
                    {
                        endIProcess = true;
                    }
                    else
                    {
                        // param is accepted if it parses as an int, negative values included, and
                        // otherwise it must name a usable runtime tag. On failure the method
                        // returns false at once, and the document is untouched.
                        if (!int.TryParse(param, out _) && !IsValidSaveModeTag(param))
                        {
                            return false;
                        }

                        histDoc.DefaultItem.IsTimeFrequency = true;
                        histDoc.DefaultItem.TimeFrequency = param;
                        foreach (var item in histDoc.Items)
                        {
                            item.IsTimeFrequency = true;
                            item.TimeFrequency = param;
                        }
                    }
                }
                else
                {
                    // The trigger tag is validated before the unchanged test, so an invalid name
                    // fails even if it equals the stored trigger.
                    if (!IsValidSaveModeTag(param))
                    {
                        return false;
                    }

                    if (histDoc.DefaultItem.IsTrigger && histDoc.DefaultItem.SaveTrigger == param)
                    {
                        endIProcess = true;
                    }
                    else
                    {
                        histDoc.DefaultItem.IsTrigger = true;
                        // The trigger is stored on the document, which GetHistoryHeader reports,
                        // and on the default item and every tag item. The unchanged test above
                        // compares only the default item's copy.
                        histDoc.Trigger = param;
                        histDoc.DefaultItem.SaveTrigger = param;
                        foreach (var item in histDoc.Items)
                        {
                            item.IsTrigger = true;
                            item.SaveTrigger = param;
                        }
                    }
                }

                // Unlike RemoveSaveMode and ChangeType, an unchanged request returns false here,
                // without saving or invoking the delegate.
                if (endIProcess)
                {
                    return false;
                }

                histDoc.Save();

                // The delegate is read once into a local, so the null test and the call use the
                // same value.
                var t = UpdateSaveModeEvent;
                if (t != null)
                {
                    t(historyName, true, type, param);
                }

                return true;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.AddSaveMode", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return false;
        }

        /// <summary>
        /// Delete specific history machine options.
        /// </summary>
        /// <param name="historyName">Name of the history machine to update</param>
        /// <param name="type">Type of save mode</param>
        /// <returns>True if the operation succeeded. False otherwise.</returns>
        public static bool RemoveSaveMode(string historyName, int type)
        {
            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.RemoveSaveMode");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                HistoryDocument histDoc = GetHistoryDocument(historyName);
                if (histDoc == null)
                {
                    string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.RemoveSaveMode", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                // Starts as "nothing to do". A branch clears it only when its mode was on, so
                // removing a mode that is already off returns true without saving.
                bool endIProcess = true;

                if (histDoc.DefaultItem == null)
                {
                    histDoc.DefaultItem = new HistoryItem();
                }

                // Only the enable flags are cleared. The stored frequency and trigger tag stay in
                // the document, and GetHistoryHeader still reports them.
                if (type == (int)HistorySaveMode.OnTagChange)
                {
                    if (histDoc.DefaultItem.IsOnTagChanged)
                    {
                        histDoc.DefaultItem.IsOnTagChanged = false;
                        foreach (var item in histDoc.Items)
                        {
                            item.IsOnTagChanged = false;
                        }
                        endIProcess = false;
                    }
                }
                else if (type == (int)HistorySaveMode.TimeFrequency)
                {
                    if (histDoc.DefaultItem.IsTimeFrequency)
                    {
                        histDoc.DefaultItem.IsTimeFrequency = false;
                        foreach (var item in histDoc.Items)
                        {
                            item.IsTimeFrequency = false;
                        }
                        endIProcess = false;
                    }
                }
                else
                {
                    // As in AddSaveMode, any type other than the first two is treated as the
                    // trigger mode.
                    if (histDoc.DefaultItem.IsTrigger)
                    {
                        histDoc.DefaultItem.IsTrigger = false;
                        foreach (var item in histDoc.Items)
                        {
                            item.IsTrigger = false;
                        }
                        endIProcess = false;
                    }
                }

                if (endIProcess)
                {
                    return true;
                }

                histDoc.Save();

                var t = UpdateSaveModeEvent;
                if (t != null)
                {
                    // A removal always carries an empty param.
                    t(historyName, false, type, "");
                }

                return true;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.RemoveSaveMode", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Returns the history document the given tag has been configured in.
        /// </summary>
        /// <param name="tagName">The name of the tag to search for.</param>
        /// <returns>The <see cref="HistoryDocument"/> with the tag configured, or <see langword="null"/> if the tag
        /// couldn't be found in any history doc.</returns>
        public static HistoryDocument GetHistoryDocumentOfTag(string tagName)
        {
            // A null name returns null without loading any document.
            if (tagName == null)
            {
                return null;
            }

            // Every listed document is built through CreateDocument and searched in HistoryDocs
            // order. The first one holding the tag wins, so a tag configured in two documents is
            // reported for the earlier one only.
            foreach (string doc in HistoryDocs)
            {
                // Names that CreateDocument does not return as a HistoryDocument are skipped.
                if (HistEditor.CreateDocument(doc) is HistoryDocument histDocument)
                {
                    foreach (HistoryItem item in histDocument.Items)
                    {
                        // The comparison uses item.Tag, not TagName, and upper-cases both sides.
                        if (item.Tag != null && item.Tag.ToUpper() == tagName.ToUpper())
                        {
                            return histDocument;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the history document (<see cref="HistoryDocument"/>) with the specified name or null, if no such name exists
        /// </summary>
        /// <param name="historyFile">The name of the <see cref="HistoryDocument"/>. Can be set without file extension</param>
        public static HistoryDocument GetHistoryDocument(string historyFile)
        {
            // Null or empty names give null.
            if (!string.IsNullOrEmpty(historyFile))
            {
                // Only the history file extension is cut off, so "Plant.hist" matches "Plant". A
                // name that has a dot of its own keeps the text after it.
                if (historyFile.EndsWith("." + HistEditor.Extention, StringComparison.OrdinalIgnoreCase))
                {
                    historyFile = historyFile.Substring(0, historyFile.Length - HistEditor.Extention.Length - 1);
                }

                foreach (string doc in HistoryDocs)
                {
                    // Backslashes in listed names become slashes, so one comparison handles both
                    // separator styles.
                    string docFixed = doc.Replace(@"\", @"/");
                    string[] parts = docFixed.Split('/');

                    // A name matches on its last part or on the whole relative path, ignoring case
                    // in the current culture, and the first match in HistoryDocs order is
                    // returned. With "Area1/Plant" and "Area2/Plant" listed, "Plant" returns the
                    // Area1 document and "Area2\Plant" returns the Area2 one.
                    if (parts[parts.Length - 1].Equals(historyFile, StringComparison.CurrentCultureIgnoreCase) ||
                        docFixed.Equals(historyFile.Replace(@"\", @"/"), StringComparison.CurrentCultureIgnoreCase))
                    {
                        // If the matched name does not build a HistoryDocument, the result is null
                        // and no later name is tried.
                        return HistEditor.CreateDocument(doc) as HistoryDocument;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the tag names contained in the given history machine.
        /// </summary>
        /// <param name="historyName">Name of the history machine to query.</param>
        /// <returns>List of tag names configured in the given history machine.</returns>
        public static List<string> GetHistoryTagsList(string historyName)
        {
            try
            {
                // Every failure returns a new empty list, so only the log tells a missing document
                // apart from one with no tags.
                if (string.IsNullOrEmpty(historyName))
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.GetHistoryTagsList");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return new List<string>();
                }

                HistoryDocument doc = GetHistoryDocument(historyName);
                if (doc == null)
                {
                    string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.GetHistoryTagsList", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return new List<string>();
                }

                List<string> tags = new List<string>();
                foreach (var item in doc.Items)
                {
                    // Names come back in document order, exactly as stored.
                    tags.Add(item.TagName);
                }

                return tags;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.GetHistoryTagsList", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return new List<string>();
        }

        /// <summary>
        /// Gets the information of a history machine.
        /// </summary>
        /// <param name="historyName">Name of the history machine to query.</param>
        /// <returns>List of information where the indeces are (0 Enable, 1 OnTagChanged, 2 TimePeriod, 3 TimePeriodValue, 4 Trigger, 5 TriggerTagName,
        /// 6 NeverDelete, 7 DaysToKeep, 8 Type, 9 ConnectionItem, 10 TableType as either OneTablePerTag or SingleTable, 11 TableName, 12 StoreQuality,
        /// 13 TsFormatTypeIndex, 14 TsFormatIndex)</returns>
        public static List<string> GetHistoryHeader(string historyName)
        {
            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.GetHistoryHeader");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return new List<string>();
                }

                HistoryDocument doc = GetHistoryDocument(historyName);
                if (doc == null)
                {
                    string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.GetHistoryHeader", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return new List<string>();
                }

                // Indexes 0 to 7 come straight from the document and its default item, and bools
                // appear as "True" or "False". Index 5 is the document's Trigger, not the default
                // item's SaveTrigger. A document with no default item throws here, and the catch
                // returns an empty list.
                List<string> info = new List<string>() {
                    doc.Enable,
                    doc.DefaultItem.IsOnTagChanged.ToString(),
                    doc.DefaultItem.IsTimeFrequency.ToString(),
                    doc.DefaultItem.TimeFrequency.ToString(),
                    doc.DefaultItem.IsTrigger.ToString(),
                    doc.Trigger.ToString(),
                    doc.DefaultItem.NeverDeleteHistory.ToString(),
                    doc.DefaultItem.DaysToKeep.ToString() };

                // Both branches add exactly five entries for indexes 8 to 12, so a successful
                // result always has 15 entries and the later indexes stay fixed. Any type other
                // than Proprietary is reported as "Database".
                if (doc.DefaultItem.HistoryType == (int)HistoryItem.HistoryItemType.Proprietary)
                {
                    info.Add("Proprietary");
                    info.Add(""); // ConnectionItem
                    info.Add(""); // TableNameType
                    info.Add(""); // TableName
                    info.Add(""); // StoreQuality
                }
                else
                {
                    info.Add("Database");
                    info.Add(doc.DefaultItem.DatabaseConnection.ToString());
                    // Any table type other than OneTablePerTag is reported as "SingleTable". Name
                    // and quality are filled only when the type equals SingleTable.
                    info.Add(doc.TableType == (int)HistoryTableType.OneTablePerTag ? "OneTablePerTag" : "SingleTable");
                    if (doc.TableType == (int)HistoryTableType.SingleTable)
                    {
                        info.Add(doc.TableName);
                        info.Add(doc.StoreQuality.ToString());
                    }
                    else 
                    {
                        info.Add("");
                        info.Add("");
                    }
                }

                // Indexes 13 and 14 are added for both history types.
                info.Add(doc.DefaultItem.TsFormatTypeIndex.ToString());
                info.Add(doc.DefaultItem.TsFormatIndex.ToString());

                return info;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.GetHistoryHeader", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }

            return new List<string>();
        }

        /// <summary>
        /// Changes the table type of a given DB history machine.
        /// </summary>
        /// <param name="docName">Name of the history machine to update</param>
        /// <param name="type">Value to use as the table type. See <see cref="HistoryItem.TableNameType"/> for the type values available.</param>
        /// <param name="tableName">The name to use for the table (only needed if using a single table)</param>
        /// <param name="storeQuality">True to store the quality in the history table</param>
        /// <returns>True if the operation succeeded. False otherwise.</returns>
        public static bool ChangeTableType(string docName, int type, string tableName = null, bool? storeQuality = null)
        {
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter1, "docName", "ValleTor.ChangeTableType");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                HistoryDocument histDoc = GetHistoryDocument(docName);
                if (histDoc == null)
                {
                    string msg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.ChangeTableType", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                // Only the two known table types are accepted, and any other number is logged and
                // rejected before the document is touched.
                if (type != (int)HistoryTableType.OneTablePerTag && type != (int)HistoryTableType.SingleTable)
                {
                    string msg = string.Format(StringTable.ValleTor_InvalidParameter1, "tableType", "ValleTor.ChangeTableType");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
                    return false;
                }

                // A document with no default item, or with a proprietary default item, is refused
                // with the proprietary error.
                if (histDoc.DefaultItem != null && histDoc.DefaultItem.HistoryType != (int)HistoryItem.HistoryItemType.Proprietary)
                {
                    bool doSave = false;
                    // Change TableType
                    if (histDoc.TableType != type)
                    {
                        histDoc.TableType = type;
                        doSave = true;
                    }

                    // If TableNameType is SingleTable, change TableName and/or storeQuality
                    if (histDoc.TableType == (int)HistoryTableType.SingleTable)
                    {
                        // A null tableName or storeQuality means the stored value is kept. Both
                        // are ignored when the resulting type is OneTablePerTag.
                        if (tableName != null && histDoc.TableName != tableName)
                        {
                            histDoc.TableName = tableName;
                            doSave = true;
                        }

                        if (storeQuality != null && histDoc.StoreQuality != storeQuality)
                        {
                            histDoc.StoreQuality = (bool)storeQuality;
                            doSave = true;
                        }
                    }

                    // Tables are dropped whenever something changed, not only when the type flips.
                    // A SingleTable document given only a new tableName still drops the per-tag
                    // tables. Switching to OneTablePerTag drops the single table named in the
                    // document, and that name stays stored.
                    if (doSave)
                    {
                        // The drop runs before Save, so a database error skips the save and the
                        // delegate, and the catch returns false.
                        if (histDoc.TableType == (int)HistoryTableType.SingleTable)
                        {
                            RenameTableNameOneTablePerTag(histDoc);
                        }
                        else
                        {
                            DropTableNameSingleTable(histDoc);
                        }

                        histDoc.Save();
                        // The event reports the requested type, the stored table name and quality flag.
                        UpdateTableTypeEvent?.Invoke(docName, type, histDoc.TableName, histDoc.StoreQuality);
                    }
                    // Also returns true when nothing changed, without dropping, saving or invoking
                    // the delegate.
                    return true;
                }
                string msgProp = string.Format(StringTable.ChangeTableType_Proprietary_Error, docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msgProp);
                return false;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.ChangeTableType", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, msg);
            }
            return false;
        }

        /// <summary>
        /// Drops the per tag history tables of the document in its configured database
        /// </summary>
        /// <param name="c">History document containig the information</param>
        private static void RenameTableNameOneTablePerTag(HistoryDocument c)
        {
            // Does nothing without a document, a default item or a default connection.
            if (c != null && c.DefaultItem != null && !string.IsNullOrEmpty(c.DefaultItem.DatabaseConnection))
            {
                // One DatabaseManager on the default item's connection serves every drop and is
                // closed after the loop.
                DatabaseManager database = new DatabaseManager(c.DefaultItem.DatabaseConnection);
                foreach (HistoryItem item in c.Items)
                {
                    string tag = item.Tag;
                    // Tag names that are not valid table names are converted with
                    // TagNameToTableName, and an empty tag is used as it is.
                    if (!string.IsNullOrEmpty(tag) && !DatabaseManager.ValidateTableName(tag))
                    {
                        tag = DatabaseManager.TagNameToTableName(tag);
                    }

                    // Example: tag "Motor1", if valid, gives "hist_Motor1_" plus the suffix
                    // GetSuffix returns for the item's own connection. That connection can differ
                    // from the default one the manager was opened on.
                    string tableName = $"hist_{tag}_{database.GetSuffix(item.DatabaseConnection)}";
                    database.DropTable(tableName);
                }
                database.Close();
            }
        }

        /// <summary>
        /// Deletes the table name in the database if there is one configured in the document
        /// </summary>
        /// <param name="c">History document containig the information</param>
        private static void DropTableNameSingleTable(HistoryDocument c)
        {
            // A default connection and a stored table name are both required, and otherwise
            // nothing is dropped.
            if (c != null && c.DefaultItem != null && !string.IsNullOrEmpty(c.DefaultItem.DatabaseConnection) && !string.IsNullOrEmpty(c.TableName))
            {
                DatabaseManager database = new DatabaseManager(c.DefaultItem.DatabaseConnection);
                database.DropTable(c.TableName);
                database.Close();
            }
        }
    }

}
