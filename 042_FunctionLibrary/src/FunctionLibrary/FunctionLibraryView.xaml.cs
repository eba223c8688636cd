/*
 * Runs one editor command (Save, SaveAll, SaveAs, Verify, ExportUserFunction or
 * ImportUserFunction) for the function library document in this view, handing UI work to the
 * view's dispatcher and to an auxiliary dispatcher. It first records the document's error flag and
 * logical-unit source and brings the logical unit up to date with the edited text. It then
 * branches on the command string. The save branches compile through
 * FunctionLibraryManager.CompileAll and save again when compiling changed the outcome, while
 * Verify compiles and validates a single document group. A SaveState gathers the result and runs
 * its validation at the end, and the finally block detaches the cancellation source from this
 * view's compiled-unit entry when one exists.
 */
namespace FunctionLibrary
{
    #region Using Directives
    using System;
    using System.Linq;
    using System.Windows;
    using System.Threading;
    using System.Collections;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Windows.Controls;

    using Kernel.Logic;
    using Kernel.Messages;
    using Kernel.Helpers;

    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings.LogLevel;

    using Editors;
    #endregion

    /// <summary>
    /// Interaction logic for FunctionLibraryView.xaml
    /// </summary>
    public partial class FunctionLibraryView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// A command string that matches no branch still reaches RunValidation, with IsValid left
        /// false.
        /// </summary>
        private void RunCommand(string command)
        {
            string sourceCode = null;
            string documentName = null;
            LogicalLibraryCompiler lcompiler = null;
            // Holds the error flag from before the command, so the save branches can tell whether
            // compiling flipped it.
            bool hasError = false;
            IList<IGrouping<string, IDocument>> grouped = null;
            IList<IGrouping<string, IDocument>> allGrouped = null;
            MessageData messageData = null;
            ILogicalUnit logicalLibrary = null;
            IList<IDocument> allDocuments = null;
            SaveState state = null;

            try
            {
                // The SaveState is built first so every branch can set IsValid on it, and
                // RunValidation reports whatever the branch left there.
                state = new SaveState();
                state.View = this;
                CheckCancellation(cancellationTokenSource);
                state.IsValid = false;
                state.Document2 = document;
                hasError = state.Document2.HasError;
                // sourceCode becomes the logical unit's source, or an empty string when the
                // document has no logical unit.
                if (state.Document2.LogicalUnit != null)
                {
                    sourceCode = state.Document2.LogicalUnit.SourceCode;
                }
                else
                {
                    sourceCode = "";
                }
                // When the edited text differs from the logical unit's copy, both the unit and
                // sourceCode take the edited text. For example, if the unit holds "a" and the
                // editor holds "b", both become "b". The later check then triggers a save only if
                // compiling moves the source away from "b" or flips the error flag.
                if (state.Document2.LogicalUnit != null && !state.Document2.SourceCode.Equals(state.Document2.LogicalUnit.SourceCode))
                {
                    state.Document2.LogicalUnit.SourceCode = sourceCode = state.Document2.SourceCode;
                }
                CheckCancellation(cancellationTokenSource);

                if (command == "Save" || command == "SaveAll")
                {
                    // Stays true while saving; an exception inside the inner try resets this flag
                    // before it propagates, otherwise it is reset below.
                    IsSavingUserFunction = true;
                    try
                    {
                        if (command == "Save")
                        {
                            // Only plain Save records the document hash here. SaveAll leaves
                            // docHashCode unchanged, and this branch does not reset it afterwards.
                            FunctionLibraryManager.docHashCode = state.Document2.GetHashCode();
                        }
                        // editState is cleared before ReloadEditorState runs on the auxiliary
                        // dispatcher. The order is reload editor state, save on the UI dispatcher,
                        // then compile.
                        editState = null;
                        WPFHelpers.Utils.UIHelper.AuxDispatcher.Invoke(new Action(ReloadEditorState));
                        CheckCancellation(cancellationTokenSource);
                        base.Dispatcher.Invoke(SaveDocument);
                        CheckCancellation(cancellationTokenSource);
                        // CompileAll takes the document by ref, so state.Document2 may be
                        // replaced, and the checks below read the compiled result.
                        FunctionLibraryManager.CompileAll(ref state.Document2, (Document.Editor as FunctionLibraryEditor));
                        if (!state.Document2.HasError)
                        {
                            state.IsValid = true;
                        }
                        // A second Document.Save happens only when compiling changed the error
                        // state or rewrote the logical unit's source. Otherwise the save from
                        // SaveDocument stands alone.
                        if (hasError != state.Document2.HasError
                            || (state.Document2.LogicalUnit != null && sourceCode != state.Document2.LogicalUnit.SourceCode))
                        {
                            Document.Save();
                        }
                        // Subscribers are notified on this thread, after saving and compiling, and
                        // before the final cancellation check.
                        if (savedHandler != null)
                        {
                            savedHandler(this, new EventArgs());
                        }
                        CheckCancellation(cancellationTokenSource);
                    }
                    catch (Exception)
                    {
                        IsSavingUserFunction = false;
                        throw;
                    }
                    IsSavingUserFunction = false;
                }
                else if (command == "SaveAs")
                {
                    CheckCancellation(cancellationTokenSource);
                    IsSavingUserFunction = true;
                    try
                    {
                        // SaveDocumentAs runs on the UI dispatcher, and LoadDocumentState then
                        // runs on the auxiliary dispatcher before the cancel flag is read.
                        base.Dispatcher.Invoke(SaveDocumentAs);
                        CheckCancellation(cancellationTokenSource);
                        WPFHelpers.Utils.UIHelper.AuxDispatcher.Invoke(new Action(LoadDocumentState));
                        // If the user cancelled the Save As dialog the flag is reset and the method
                        // returns at once; the finally block still runs but RunValidation below is
                        // skipped.
                        if (((FunctionLibraryDocument)Document).SaveCancel)
                        {
                            IsSavingUserFunction = false;
                            return;
                        }
                        FunctionLibraryManager.docHashCode = state.Document2.GetHashCode();
                        CheckCancellation(cancellationTokenSource);
                        FunctionLibraryManager.CompileAll(ref state.Document2, (Document.Editor as FunctionLibraryEditor));
                        // Unlike Save, SaveAs sets the hash only for the duration of CompileAll
                        // and resets it to 0 afterwards.
                        FunctionLibraryManager.docHashCode = 0;
                        if (!state.Document2.HasError)
                        {
                            state.IsValid = true;
                        }
                        if (hasError != state.Document2.HasError
                            || (state.Document2.LogicalUnit != null && sourceCode != state.Document2.LogicalUnit.SourceCode))
                        {
                            Document.Save();
                        }
                        CheckCancellation(cancellationTokenSource);
                        if (savedHandler != null)
                        {
                            savedHandler(this, new EventArgs());
                        }
                    }
                    catch (Exception)
                    {
                        IsSavingUserFunction = false;
                        throw;
                    }
                    IsSavingUserFunction = false;
                }
                else if (command == "Verify")
                {
                    CheckCancellation(cancellationTokenSource);
                    // Verify builds a new compiler for each run, so nothing compiled by earlier
                    // commands is reused.
                    lcompiler = (LogicalLibraryCompiler)new LogicalLibraryFactory().CreateLogicalLibraryCompiler();
                    allDocuments = Document.Editor.LoadAllDocuments();
                    // grouped keeps only documents that pass IsSameDocument. Only its first group
                    // is compiled, and that group's first document name is passed to Validate in
                    // both name parameters. allGrouped groups every loaded document and serves as
                    // the reference set for validation.
                    grouped = allDocuments.Where(IsSameDocument)
                        .GroupBy<IDocument, string, IDocument>(DelegateCache.Instance.GetFirstName, DelegateCache.Instance.GetFirstDocument)
                        .ToList();
                    allGrouped = allDocuments
                        .GroupBy<IDocument, string, IDocument>(DelegateCache.Instance.GetSecondName, DelegateCache.Instance.GetSecondDocument)
                        .ToList();
                    documentName = Document.Name;
                    FunctionLibraryManager.LogMessages.Clear();
                    CheckCancellation(cancellationTokenSource);

                    if (grouped != null && grouped.Count > 0)
                    {
                        CheckCancellation(cancellationTokenSource);
                        logicalLibrary = FunctionLibraryManager.Compile(ref state.Document2, grouped[0], false, lcompiler);
                        FunctionLibraryManager.Validate(ref state.Document2, grouped[0].ElementAt(0).Name, lcompiler, logicalLibrary, false, grouped[0].ElementAt(0).Name, allGrouped);
                    }
                    else
                    {
                        CheckCancellation(cancellationTokenSource);
                        // When no loaded document matches, the current document is appended to the
                        // list and both groupings are rebuilt with IsCurrentDocument. If that
                        // grouping is still empty, nothing is compiled or validated.
                        allDocuments.Add(state.Document2);
                        grouped = allDocuments.Where(IsCurrentDocument)
                            .GroupBy<IDocument, string, IDocument>(DelegateCache.Instance.GetThirdName, DelegateCache.Instance.GetThirdDocument)
                            .ToList();
                        allGrouped = allDocuments
                            .GroupBy<IDocument, string, IDocument>(DelegateCache.Instance.GetFourthName, DelegateCache.Instance.GetFourthDocument)
                            .ToList();
                        documentName = Document.Name;
                        FunctionLibraryManager.LogMessages.Clear();
                        if (grouped != null && grouped.Count > 0)
                        {
                            logicalLibrary = FunctionLibraryManager.Compile(ref state.Document2, grouped[0], false, lcompiler);
                            FunctionLibraryManager.Validate(ref state.Document2, grouped[0].ElementAt(0).Name, lcompiler, logicalLibrary, false, grouped[0].ElementAt(0).Name, allGrouped);
                        }
                    }

                    CheckCancellation(cancellationTokenSource);
                    FunctionLibraryManager.RaiseValidatingProgressBarUpdate();
                    // Messages collected during compile and validate are logged as warnings and
                    // then cleared, so they do not carry into the next command.
                    foreach (MessageData messageData2 in FunctionLibraryManager.LogMessages)
                    {
                        Logger.Log(MessageSeverity.Warning, messageData2);
                    }
                    FunctionLibraryManager.LogMessages.Clear();
                    // The completion message and IsValid are set only when the document exists and
                    // has no error. Errors leave IsValid false for RunValidation.
                    if (state.Document2 != null && !state.Document2.HasError)
                    {
                        messageData = new MessageData(StringTable.Verify_Complete, documentName);
                        Logger.Log(MessageSeverity.Info, messageData);
                        state.IsValid = true;
                    }
                }
                else if (command == "ExportUserFunction")
                {
                    // Export and import run entirely on the UI dispatcher, and IsValid stays false
                    // for them.
                    base.Dispatcher.Invoke(OnExport);
                }
                else if (command == "ImportUserFunction")
                {
                    base.Dispatcher.Invoke(OnImport);
                }

                // Reached by every branch that finishes normally. It is skipped by the SaveAs
                // cancel return and by any exception.
                WPFHelpers.Utils.UIHelper.AuxDispatcher.Invoke(new Action(state.RunValidation));
            }
            catch (OperationCanceledException)
            {
            }
            catch (ThreadInterruptedException)
            {
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Any other exception is logged as an error. In the save branches,
                // IsSavingUserFunction has already been reset before the exception arrives here.
                Logger.Log(MessageSeverity.Error, ex);
            }
            finally
            {
                // This view's hash code is the key into CompiledUnits, and its cancellation source
                // is cleared whether the command finished, was cancelled or failed.
                if (FunctionLibraryManager.CompiledUnits.ContainsKey(GetHashCode()))
                {
                    FunctionLibraryManager.CompiledUnits[GetHashCode()].CancellationTokenSource = null;
                }
            }
        }
    }
}
