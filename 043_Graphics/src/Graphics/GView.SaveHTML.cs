/*
 * Holds part of the graphics view: a resolution comparer, the swap of an old trend object for a
 * new one, HTML export of a document with progress events and cancellation, and input filtering
 * for the grid-size text box. The export runs SaveHTMLDocument, which opens a second copy of the
 * document and hands it to GDocumentToHTML. The static start and update events report progress. A
 * static token source and the isSavingHTMLDoc flag are shared with ThreadCheckCancelButton, which
 * cancels the export.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using System.Linq;

using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Path = System.IO.Path;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

using Graphics.Objects.Properties;
using WPFHelpers;
using WPFHelpers.Dialogs;
using WPFHelpers.Utils;

namespace Graphics
{
public partial class GView : IView
{
        #region Method
        /// <summary>
        /// Orders by width first and uses height only when widths are equal, so (1024, 100) ranks
        /// above (800, 2000) and (800, 600) above (800, 400).
        /// </summary>
        public static int CompareResolutions(Size size1, Size size2)
        {
            if (size1.Width > size2.Width)
                return 1;
            if (size1.Width < size2.Width)
                return -1;
            if (size1.Height > size2.Height)
                return 1;
            if (size1.Height < size2.Height)
                return -1;
            return 0;
        }
        public void ConvertOldTrend(GTrend oldTrend, GTrendScottPlot newTrend)
        {
            if (oldTrend != null && newTrend != null)
            {
                // The compound step groups the removal and the paste, so one undo restores the old
                // trend.
                m_oUndoRedoHistory.BeginCompoundDo();
                ClearLastReference();
                // The z-index is read before removal so the replacement can take the same stacking
                // position.
                int zIndex = oldTrend.ZIndex;
                RemoveObject(oldTrend);
                ClipboardHelpers.GraphicObjectHolder objectHolder = new ClipboardHelpers.GraphicObjectHolder();
                objectHolder.AddGraphicObject(newTrend);
                // The selection is cleared first so the selection checked after the paste does not
                // still hold objects selected before it.
                ClearSelection();
                HideMarkers();
                paste(objectHolder, true);
                if (m_oSelectedObjects.Count > 0)
                {
                    MoveTo(m_oSelectedObjects[0], zIndex);
                }
                m_oOriginalSize.Clear();
                m_oOriginalLocation.Clear();
                m_oUndoRedoHistory.EndCompoundDo();
            }
        }
        private void SaveHTMLDocument(string documentPath)
        {
            GDocument documentClone = null;
            MessageData message = default;
            try
            {
                CheckTaskCancelled();
                // The export works on a separate document created from the path, not on the open
                // Document.
                documentClone = new GEditor().CreateDocument(documentPath) as GDocument;
                // The copy takes the open document's dirty flag so GDocumentToHTML can offer to
                // save unsaved edits first.
                documentClone.IsDirty = Document.IsDirty;
                CheckTaskCancelled();
                GDocumentToHTML(documentClone);
            } 
            catch (Exception ex)
            {
                // A cancel before GDocumentToHTML starts never reaches its finally block, so this
                // branch ends the progress report and clears the flag itself.
                if (ex is OperationCanceledException)
                {
                    OnUpdateSaveHTMLDocs("", "", true);
                    isSavingHTMLDoc = false;
                    Logger.Log(MessageSeverity.Info, StringTable.CancelHTMLProcess);
                }
                else
                {
                    // The document name is empty when the failure happened before the copy was
                    // created.
                    message = new MessageData(string.Format(StringTable.ErrorHTMLProcess, ex.Message), documentClone != null ? documentClone.Name : "", null,
                        documentPath);
                    message.m_sExceptionMessage = ex.Message;
                    message.m_sExceptionStackTrace = ex.StackTrace;

                    Logger.Log(MessageSeverity.Info, message);
                }

            } 
        }
        void GDocumentToHTML(GDocument document)
        {
            if (document.IsDirty)
            {
                // Answering No still exports; only Yes saves the open document.
                if (CustomMessageBox.Show(StringTable.Save_before_HTML_question, 
                        StringTable.SaveHTMLDoc, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    Document.Save();

                    // Saving the open document writes its edits to the path, so it is marked
                    // clean.
                    Document.IsDirty = false;
                }
            }

            string strMsg="";
            try
            {
                CheckTaskCancelled();
                // Per-object progress from the document is forwarded through
                // OnUpdateSaveHTMLObjects_Events to the update event.
                document.RegisterOnUpdateSaveHTMLObjects(OnUpdateSaveHTMLObjects_Events);
                // The item count is reported as the total for the progress display.
                OnStartSaveHTMLDocs(document.Items.Count);

                CheckTaskCancelled();
                // The shared token source is passed so a cancel from ThreadCheckCancelButton
                // reaches the save.
                document.SaveHTML(null,null,null,tokenSource);
                document.UnregisterOnUpdateSaveHTMLObjects(OnUpdateSaveHTMLObjects_Events);

                strMsg = string.Format(StringTable.HTMLFileSaveSuccessfully, document.FullNameDocument);

                Logger.Log(MessageSeverity.Info, new MessageData(strMsg, document.FullNameDocument, document.GetEditorReference()));

                document.Close();
            }
            finally
            {
                // Runs on success and on any exception: empty names with finalize true mark the
                // end of the export.
                OnUpdateSaveHTMLDocs("", "", true);
                isSavingHTMLDoc = false;
            }
        }


        public delegate void StartSaveHTMLDocsHandler(int numberOfDocuments);

        public static void RegisterOnStartSaveHTMLDocs(StartSaveHTMLDocsHandler handler)
        {
            // Any earlier registration of the same method is removed first, so repeated
            // registration does not add the handler twice.
            if (StartSaveHTMLDocsEvent != null) UnregisterOnStartSaveHTMLDocs(handler);
            StartSaveHTMLDocsEvent += handler;
        }
        public static void UnregisterOnStartSaveHTMLDocs(StartSaveHTMLDocsHandler handler)
        {
            if (StartSaveHTMLDocsEvent != null)
            {
                int index = 0;
                Delegate[] targets = StartSaveHTMLDocsEvent.GetInvocationList();

                while (index < targets.Length)
                {
                    // Entries match on Method alone, and each match subtracts the handler once, so
                    // a handler added twice is removed twice.
                    if (targets[index].Method == handler.Method)
                    {
                        StartSaveHTMLDocsEvent -= handler;
                    }
                    index++;
                }
            }
        }
        public void OnStartSaveHTMLDocs(int numberOfDocuments)
        {
            // The null check skips raising when nothing is subscribed, since invoking a null
            // delegate throws.
            if (StartSaveHTMLDocsEvent != null)
                StartSaveHTMLDocsEvent(numberOfDocuments);
        }

        public delegate void UpdateSaveHTMLDocsHandler(string documentName, string objectName, bool finalize = false);

        public static void RegisterOnUpdateSaveHTMLDocs(UpdateSaveHTMLDocsHandler handler)
        {
            // Same rule as the start event: a repeat registration replaces the earlier one instead
            // of stacking.
            if (UpdateSaveHTMLDocsEvent != null) UnregisterOnUpdateSaveHTMLDocs(handler);
            UpdateSaveHTMLDocsEvent += handler;
        }
        public static void UnregisterOnUpdateSaveHTMLDocs(UpdateSaveHTMLDocsHandler handler)
        {
            if (UpdateSaveHTMLDocsEvent != null)
            {
                int index = 0;
                Delegate[] targets = UpdateSaveHTMLDocsEvent.GetInvocationList();

                while (index < targets.Length)
                {
                    if (targets[index].Method == handler.Method)
                    {
                        UpdateSaveHTMLDocsEvent -= handler;
                    }
                    index++;
                }
            }
        }
        public void OnUpdateSaveHTMLDocs(string documentName, string objectName, bool finalize = false)
        {
            // Raised with finalize true only from the end of an export.
            if (UpdateSaveHTMLDocsEvent != null)
                UpdateSaveHTMLDocsEvent(documentName, objectName, finalize);
        }
        /// <summary>
        /// Adapts the document's two-argument progress callback to the update event, with finalize
        /// left false.
        /// </summary>
        public void OnUpdateSaveHTMLObjects_Events(string documentName, string objectName)
        {
            OnUpdateSaveHTMLDocs(documentName, objectName);
        }

        public static void ThreadCheckCancelButton(bool btnState)
        {
            // Requests cancellation on the shared token source and clears the flag at once,
            // without waiting for the export to stop.
            if (tokenSource != null)
                tokenSource.Cancel();
            isSavingHTMLDoc = false;
        }
        #endregion




        private void TextBoxGridSize_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            
            // Each chunk of typed text is accepted only if it parses as an unsigned integer, so
            // "7" passes while "-" or "a" is blocked.
            e.Handled =uint.TryParse(e.Text, out uint number) == false;
        }

        private void TextBoxGridSize_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (tb != null)
            {
                if (e.Key == Key.Enter)
                {
                    // Enter pushes the text to the bound source right away, and marking the key
                    // handled stops its further processing.
                    BindingHelper.UpdateSourceDefaultProperty(tb);
                    e.Handled = true;
                }
            }
        }
    }
}
