/*
 * Compiles and checks the user-written C# function library. Documents are loaded from the editor
 * and grouped by name, then split into single method slices. Each slice is compiled alone with
 * Roslyn so errors can be traced to the user's own lines, and the library is then built as a DLL.
 * CheckAndCompile picks one document, sets docHashCode and calls CompileAll, which runs Compile
 * and then Validate for each group before the final DLL build. Messages from every step collect in
 * the shared static LogMessages list, de-duplicated through AddMessageWithoutDuplicates, and
 * CompileAll writes them to the Logger and clears them.
 */
#nullable disable
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Editors.Controls.Validation;
using FunctionLibraryLoading;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace FunctionLibrary
{
    public class FunctionLibraryManager
    {
        #region Types

        /// <summary>
        /// Handler for progress updates. Validate raises it with the document name, the element
        /// count and isEnd false; RaiseValidatingProgressBarUpdate raises it once with an empty
        /// name, zero and isEnd true to mark the end.
        /// </summary>
        public delegate void UpdateValidatingProgressBarHandler(string documentName, int count, bool isEnd);

        /// <summary>
        /// Result of ValidateStartAndEndRegion. Compile turns each non-success value into a message
        /// and stops processing the group with null.
        /// </summary>
        private enum ValidateStartAndEndRegionCase
        {
            Successfull = 0,
            StartRegionUnclosed = 1,
            EndRegionUnopened = 2
        }

        #endregion

        #region Fields

        internal static Dictionary<int, LoadCancellation> CompiledUnits = new Dictionary<int, LoadCancellation>();

        /// <summary>
        /// Hash code of the document CompileAll may process. CheckAndCompile sets it just before
        /// calling CompileAll and resets it to 0 afterwards. CompileAll returns false for any
        /// document whose hash differs.
        /// </summary>
        public static int docHashCode = 0;

        /// <summary>
        /// Shared message list filled by Compile and Validate across all groups. CompileAll writes
        /// it out as errors and clears it, so messages from one run do not carry into the next.
        /// </summary>
        private static List<MessageData> logMessages = new List<MessageData>();

        /// <summary>
        /// Static string used only as the lock target around every Roslyn Emit call in Compile and
        /// Validate, so emits from this class run one at a time within the process.
        /// </summary>
        protected static string locker = "";

        #endregion

        #region Events

        /// <summary>
        /// Raised by Validate and RaiseValidatingProgressBarUpdate. It may have no subscribers, so
        /// both check for null before raising it.
        /// </summary>
        public static event UpdateValidatingProgressBarHandler UpdateValidatingProgressBarEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Recreates the list if the field has been set to null, so callers can always add to it.
        /// </summary>
        public static List<MessageData> LogMessages
        {
            get
            {
                if (logMessages == null)
                {
                    logMessages = new List<MessageData>();
                }
                return logMessages;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds nothing itself. It returns true when LogMessages already holds a message whose
        /// CompareTo gives 0, and every caller adds the message only when it returns false.
        /// </summary>
        private static bool AddMessageWithoutDuplicates(object b)
        {
            foreach (MessageData messageData in LogMessages)
            {
                if (messageData.CompareTo(b) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compiles the library starting from one document. When the DLL already exists, the first
        /// name group whose key is not among the DLL's type names is taken, and it is compiled only
        /// if its first document has no error. When the DLL is missing, the first document of the
        /// first group is compiled. At most one CompileAll call is made, and CompileAll reloads and
        /// processes every group itself.
        /// </summary>
        public static void CheckAndCompile()
        {
            FunctionLibraryEditor functionLibraryEditor = new FunctionLibraryEditor();
            // Documents with the same Name fall into one group, and the group key is that name.
            IList<IGrouping<string, IDocument>> documentGroup = functionLibraryEditor.LoadAllDocuments()
                .GroupBy(oItem => oItem.Name, oItem => oItem).ToList();

            string dllPath = Path.Combine(Paths.FunctionLibraryPath, "ValroVo.CustomLogic.UserFunction.dll");
            if (File.Exists(dllPath))
            {
                // Type names read from the existing DLL. A group whose name is already one of them
                // is treated as compiled and skipped.
                List<string> allAssemblies = AssemblyHelper.GetAssemblyTypesName(dllPath);
                for (int iGroup = 0; iGroup < documentGroup.Count; iGroup++)
                {
                    var grp = documentGroup[iGroup];
                    if (allAssemblies.Contains(grp.Key))
                    {
                        continue;
                    }
                    FunctionLibraryDocument currentDocument = (FunctionLibraryDocument)grp.First();
                    if (currentDocument != null && !currentDocument.HasError)
                    {
                        // CompileAll accepts only the document whose hash matches docHashCode, so
                        // the field must be set before the call. Resetting it afterwards keeps a
                        // later call from passing the check by accident.
                        docHashCode = currentDocument.GetHashCode();
                        CompileAll(ref currentDocument, functionLibraryEditor);
                        docHashCode = 0;
                    }
                    // The loop ends at the first group not found in the DLL, whether or not it was
                    // compiled, so later groups are not considered here.
                    break;
                }
                allAssemblies.Clear();
                allAssemblies = null;
            }
            else if (documentGroup.Count > 0)
            {
                // No DLL exists yet, so the first document of the first group starts the build,
                // with no HasError check on this path.
                var firstGroup = documentGroup.First();
                if (firstGroup != null)
                {
                    FunctionLibraryDocument currentDocument = (FunctionLibraryDocument)firstGroup.First();
                    if (currentDocument != null)
                    {
                        docHashCode = currentDocument.GetHashCode();
                        CompileAll(ref currentDocument, functionLibraryEditor);
                        docHashCode = 0;
                    }
                }
            }

            if (documentGroup != null)
            {
                documentGroup.Clear();
                documentGroup = null;
            }
        }

        /// <summary>
        /// Validates every document group and then builds the DLL into the function library folder.
        /// For each group, Compile produces the group's unit and Validate compiles it together with
        /// the groups after it. Messages are then flushed to the Logger and the result of the final
        /// Compile(false) is returned. Returns false without doing anything when the editor or
        /// document is null or the document is not the one recorded in docHashCode.
        /// </summary>
        public static bool CompileAll(ref FunctionLibraryDocument currentDocument, FunctionLibraryEditor editor)
        {
            if (editor == null || currentDocument == null || currentDocument.GetHashCode() != docHashCode)
            {
                return false;
            }
            // While the whole application is being validated, the start message and the error list
            // are not logged here.
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                Logger.Log(LogLevel.MessageSeverity.Info, new MessageData(StringTable.ValidatingProgressBar_Start, "User Functions", currentDocument.GetEditorReference()));
            }

            LogicalLibraryFactory logicalLibraryFactory = new LogicalLibraryFactory();
            LogicalLibraryCompiler logicalLibraryCompiler = (LogicalLibraryCompiler)logicalLibraryFactory.CreateLogicalLibraryCompiler();

            IList<IDocument> documents = editor.LoadAllDocuments();
            // Grouping used for the main loop; it is not changed while the loop runs.
            IList<IGrouping<string, IDocument>> documentGroup = documents.GroupBy(oItem => oItem.Name, oItem => oItem).ToList();
            // A second, independent grouping. One entry is removed per loop pass after Validate,
            // so Validate receives the current group and the groups after it; it skips the current
            // one by name. For groups A, B, C, A is checked with B and C, B with C, and C with none.
            IList<IGrouping<string, IDocument>> allDocs = documents.GroupBy(oItem => oItem.Name, oItem => oItem).ToList();

            if (logMessages == null)
            {
                logMessages = new List<MessageData>();
            }

            foreach (IGrouping<string, IDocument> group in documentGroup)
            {
                // Validation passes must not write the DLL. GenerateDll is switched on only for
                // the final build below.
                logicalLibraryCompiler.GenerateDll = false;
                // Compile is evaluated first, as an argument, so its messages are recorded before
                // Validate compiles its result. A null result makes Validate log an error and mark
                // the document.
                Validate(ref currentDocument, group.Key, logicalLibraryCompiler, Compile(ref currentDocument, group, true, logicalLibraryCompiler), true, group.ElementAt(0).Name, allDocs);
                if (allDocs.Count > 0)
                {
                    allDocs.RemoveAt(0);
                }
            }

            // Errors are written only outside application-wide validation, but the list is cleared
            // in both cases.
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                foreach (MessageData messageData in logMessages)
                {
                    Logger.Log(LogLevel.MessageSeverity.Error, messageData);
                }
            }
            logMessages.Clear();

            documentGroup.Clear();
            documentGroup = null;
            allDocs.Clear();
            allDocs = null;

            // After every group is validated, the same compiler, now holding the units Validate
            // added on success, builds the DLL into the function library folder.
            logicalLibraryCompiler.Path = Paths.FunctionLibraryPath;
            logicalLibraryCompiler.GenerateDll = true;
            return logicalLibraryCompiler.Compile(false);
        }

        /// <summary>
        /// Signals the end of validation to progress listeners with an empty name, a zero count and
        /// isEnd true.
        /// </summary>
        internal static void RaiseValidatingProgressBarUpdate()
        {
            if (UpdateValidatingProgressBarEvent != null)
            {
                UpdateValidatingProgressBarEvent(string.Empty, 0, true);
            }
        }

        /// <summary>
        /// Builds one group's logical unit. Each document's source has its comments removed, its
        /// #region lines checked and stripped, and its methods made public static, and is then
        /// split at the signatures the compiler finds. Each non-extern method slice is compiled
        /// alone so errors can be traced to the user's line. Slices that compile cleanly, and
        /// DllImport or extern slices, are joined behind the using lines into the returned unit's
        /// source. Returns null for a null document, unbalanced regions, no signatures, a signature
        /// missing from the source, or a parse exception.
        /// </summary>
        public static ILogicalUnit Compile(ref FunctionLibraryDocument currentDocument, IGrouping<string, IDocument> oGroupDocument, bool isSaving, LogicalLibraryCompiler llc)
        {
            if (currentDocument == null)
            {
                return null;
            }
            LogicalLibraryFactory logicalLibraryFactory = new LogicalLibraryFactory();
            if (llc == null)
            {
                llc = (LogicalLibraryCompiler)logicalLibraryFactory.CreateLogicalLibraryCompiler();
            }
            StringBuilder stringBuilder = new StringBuilder();
            // During application-wide validation, a group whose first document has no error and
            // already has a unit is returned as is, with its FunctionName set to the document name
            // and no recompiling.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication && !((FunctionLibraryDocument)oGroupDocument.ToList()[0]).HasError && ((FunctionLibraryDocument)oGroupDocument.ToList()[0]).LogicalUnit != null)
            {
                ((FunctionLibraryDocument)oGroupDocument.ToList()[0]).LogicalUnit.FunctionName = ((FunctionLibraryDocument)oGroupDocument.ToList()[0]).Name;
                return ((FunctionLibraryDocument)oGroupDocument.ToList()[0]).LogicalUnit;
            }
            // currentDocument gets its own unit keyed by the group name if it has none. Its source
            // is filled at the end only when its name matches the group key.
            if (currentDocument.LogicalUnit == null)
            {
                currentDocument.LogicalUnit = logicalLibraryFactory.CreateUnit(oGroupDocument.Key, true) as LogicalLibraryUnit;
            }
            // The unit returned to the caller. It is set to null if parsing throws, which makes
            // the method return null.
            ILogicalUnit groupUnit = logicalLibraryFactory.CreateUnit(oGroupDocument.Key, true);

            ILogicalUnit functionUnit = null;
            string documentName = "";
            // FixToPublicStatic fills this through ref with the using lines it finds. They are
            // prefixed to each method slice before compiling and to the final group source.
            List<string> usingList = new List<string>();
            foreach (FunctionLibraryDocument o in oGroupDocument)
            {
                // && binds tighter than ||, so a document is processed when it has source, or when
                // it is the current document and the current document has source. For the current
                // document, the in-memory source of currentDocument is used rather than o's.
                if (!string.IsNullOrEmpty(o.SourceCode) || o.FullNameDocument.Equals(currentDocument.FullNameDocument) && !string.IsNullOrEmpty(currentDocument.SourceCode))
                {
                    try
                    {
                        // Maps a failed method's signature, with public and static removed, to its
                        // name. Any entry left at the end is logged as a compiler error and marks
                        // the current document as failing.
                        Dictionary<string, string> dictionary = new Dictionary<string, string>();

                        documentName = o.Name;
                        string input;
                        if (o.FullNameDocument.Equals(currentDocument.FullNameDocument))
                        {
                            input = SourceComments.TakeCommentsOut(currentDocument.SourceCode);
                        }
                        else
                        {
                            input = SourceComments.TakeCommentsOut(o.SourceCode);
                        }

                        // ValidateStartAndEndRegion sets this to a zero-based line index for a
                        // region error, and the messages add 1 to show a one-based line.
                        int iStart = -1;

                        input = input.Trim();
                        // On success, input is replaced by its trimmed, non-blank lines with the
                        // #region and #endregion lines removed.
                        switch (ValidateStartAndEndRegion(ref input, ref iStart))
                        {
                            case ValidateStartAndEndRegionCase.StartRegionUnclosed:
                                {
                                    MessageData messageData = new MessageData(StringTable.FunctinLibrary_EndRegionExpected, documentName, new FunctionLibraryEditorReference("", documentName, iStart + 1));
                                    if (!AddMessageWithoutDuplicates(messageData))
                                        LogMessages.Add(messageData);
                                    return null;
                                }
                            case ValidateStartAndEndRegionCase.EndRegionUnopened:
                                {
                                    MessageData messageData = new MessageData(StringTable.FunctinLibrary_EndRegionUnexpected, documentName, new FunctionLibraryEditorReference("", documentName, iStart + 1));
                                    if (!AddMessageWithoutDuplicates(messageData))
                                        LogMessages.Add(messageData);
                                    return null;
                                }
                        }

                        // publicSource shrinks as slices are cut from its front, so it always
                        // starts at or before the next signature.
                        var publicSource = LogicalLibraryCompiler.FixToPublicStatic(input, ref usingList);
                        List<string> signatures = llc.FindSignatures(publicSource, true);
                        // Non-empty input with no signatures makes the whole group fail with null,
                        // which Validate then reports as a document error.
                        if (signatures.Count == 0 && !string.IsNullOrEmpty(input))
                        {
                            usingList.Clear();
                            usingList = null;
                            return null;
                        }

                        groupUnit.SourceCode = publicSource;
                        // Set when a DllImport signature is followed by its extern declaration.
                        // The slice then covers both, and the next pass only clears the flag
                        // instead of cutting again.
                        bool skip = false;
                        for (int index = 0; index < signatures.Count; ++index)
                        {
                            // Stays true unless a reported diagnostic gets past the CS0103 filter
                            // below. True means the slice is kept in the group source and a
                            // function-added message is logged.
                            bool hasExtern = true;
                            // Raw text of this method's slice, kept for the group source when it
                            // compiles.
                            StringBuilder pSourceBeforeTreatment = new StringBuilder();
                            // Build code for the single-method compile, later split into lines to
                            // map diagnostic line numbers back to the source.
                            StringBuilder pSourceUserFunctionError = new StringBuilder();
                            // Line holding the failing method's signature, found by walking back
                            // from the diagnostic line.
                            StringBuilder pMethodNameUserFunctionError = new StringBuilder();
                            // Starts as the whole signature and is narrowed to a shorter name
                            // where possible. It is used in message text and as the dictionary
                            // value.
                            StringBuilder pMethodNameUserFunctionErrorToRemoveExternPublic = new StringBuilder();

                            if (skip)
                            {
                                skip = false;
                            }
                            else
                            {
                                // Always searches from the start of publicSource. This works because
                                // each processed slice is cut off the front of publicSource (see the
                                // Substring below), so the next signature is the first match left.
                                int sliceStart = publicSource.IndexOf(signatures[index]);
                                // If a signature does not appear in what is left of the source,
                                // the group cannot be sliced and null is returned.
                                if (sliceStart == -1)
                                {
                                    usingList.Clear();
                                    usingList = null;
                                    return null;
                                }
                                int sliceEnd = sliceStart;
                                StringBuilder functionSource = new StringBuilder();
                                // Only the last signature takes the rest of the source. Earlier
                                // ones end at the matching brace or, for a DllImport pair, at the
                                // signature after the pair.
                                if (index < signatures.Count - 1)
                                {
                                    // An attribute line and its extern declaration are found as
                                    // two signatures. They are kept in one slice so the attribute
                                    // stays with the method it applies to.
                                    if (signatures[index].Contains("[DllImport(") && signatures[index + 1].Contains("public static extern"))
                                    {
                                        skip = true;
                                        if (index < signatures.Count - 2)
                                        {
                                            // For signatures A (DllImport), B (extern) and C, the
                                            // slice runs from A up to where C starts. With no C it
                                            // runs to the end of the source.
                                            sliceEnd = publicSource.IndexOf(signatures[index + 2], sliceStart + 1);
                                        }
                                        else
                                        {
                                            sliceEnd = publicSource.Length;
                                        }
                                    }
                                    else
                                    {
                                        // Brace matching from the first '{' after the signature,
                                        // with the depth starting at 1. sliceEnd ends just past the
                                        // closing '}'. Braces inside strings or char literals are
                                        // counted too.
                                        int braceDepth = 1;
                                        sliceEnd = publicSource.IndexOf("{", sliceStart);
                                        ++sliceEnd;
                                        while (braceDepth > 0 && sliceEnd < publicSource.Length)
                                        {
                                            if (publicSource[sliceEnd] == '{')
                                            {
                                                ++braceDepth;
                                            }
                                            else if (publicSource[sliceEnd] == '}')
                                            {
                                                --braceDepth;
                                            }
                                            ++sliceEnd;
                                        }
                                    }
                                }
                                else
                                {
                                    sliceEnd = publicSource.Length;
                                }

                                // When sliceEnd is -1, because the signature after a DllImport
                                // pair was not found, nothing is cut from the source or appended.
                                if (sliceEnd >= sliceStart)
                                {

                                    pSourceBeforeTreatment.Append(publicSource.Substring(sliceStart, sliceEnd - sliceStart));
                                    // Cutting the processed slice off the front lets the IndexOf
                                    // search above find the next signature first.
                                    publicSource = publicSource.Substring(sliceEnd);
                                    foreach (string usingLine in usingList)
                                    {
                                        functionSource.Append(usingLine + "\r\n");
                                    }
                                    functionSource.Append(pSourceBeforeTreatment);
                                }

                                // DllImport and extern slices, matched ignoring case, are not
                                // compiled alone. They keep hasExtern true and go into the group
                                // source directly.
                                if (!signatures[index].ToUpper().Contains("DllImport".ToUpper()) && !signatures[index].ToUpper().Contains("extern".ToUpper()))
                                {
                                    functionUnit = logicalLibraryFactory.CreateUnit();
                                    functionUnit.SourceCode = functionSource.ToString();
                                    pMethodNameUserFunctionErrorToRemoveExternPublic.Insert(0, signatures[index]);
                                    EmitResult emitResult;
                                    try
                                    {
                                        string sUserFunctionErrorToRemoveExternPublic = pMethodNameUserFunctionErrorToRemoveExternPublic.ToString();
                                        // Narrows the signature to the text before the first
                                        // parenthesis, starting just after the second-to-last
                                        // space. For "public static int Add()" this gives "int
                                        // Add". When that space lies after the parenthesis the
                                        // length is not positive, and the full signature is kept.
                                        // Any exception also leaves the signature unchanged.
                                        if (sUserFunctionErrorToRemoveExternPublic.Contains(" ") && sUserFunctionErrorToRemoveExternPublic.Contains("("))
                                        {
                                            int index2 = sUserFunctionErrorToRemoveExternPublic.LastIndexOf(" ");
                                            int startIndex = sUserFunctionErrorToRemoveExternPublic.Substring(0, index2).LastIndexOf(" ");

                                            if (sUserFunctionErrorToRemoveExternPublic.IndexOf("(") - startIndex - 1 > 0)
                                                pMethodNameUserFunctionErrorToRemoveExternPublic = new StringBuilder(sUserFunctionErrorToRemoveExternPublic.Substring(startIndex + 1, sUserFunctionErrorToRemoveExternPublic.IndexOf("(") - startIndex - 1));
                                        }
                                    }
                                    catch (Exception) { }

                                    // Wraps the single-method unit in the compiler's build code.
                                    // The diagnostics' line numbers refer to this text.
                                    var sBuildCode = llc.GetBuildCode(o.Name, functionUnit, true);
                                    pSourceUserFunctionError = new StringBuilder(sBuildCode);
                                    lock (locker)
                                    {
                                        using (var stream = new MemoryStream())
                                        {
                                            try
                                            {
                                                emitResult = llc.GenerateCode(pSourceUserFunctionError.ToString()).Emit(stream);
                                            }
                                            catch (Exception)
                                            {
                                                // An exception while generating or emitting skips
                                                // the rest of this slice's handling and logs
                                                // nothing. The slice is already cut from
                                                // publicSource, so it is left out of the group
                                                // source.
                                                continue;
                                            }
                                        }
                                    }

                                    // Only errors and warnings treated as errors are mapped back;
                                    // other warnings are ignored.
                                    foreach (var diagnostic in emitResult.Diagnostics.Where(diagnostic => diagnostic.IsWarningAsError
                                                || diagnostic.Severity == Microsoft.CodeAnalysis.DiagnosticSeverity.Error))
                                    {
                                        var nLine = llc.GetLine(diagnostic);
                                        var sErrorMessage = diagnostic.GetMessage();
                                        // CS0103 is the "name does not exist in the current
                                        // context" error. Because each method is compiled alone, a
                                        // call to a sibling method raises it. The error is ignored
                                        // when the missing name appears as " name(" in one of this
                                        // document's public static signatures.
                                        if (diagnostic.Id == "CS0103")
                                        {
                                            var found = false;
                                            var sError = "";
                                            // Takes the text between the first two single quotes,
                                            // so "The name 'Sum' does not exist" gives "Sum".
                                            // Without quotes, sError stays empty.
                                            if (sErrorMessage.Contains('\''))
                                            {
                                                sError = sErrorMessage.Substring(sErrorMessage.IndexOf('\'') + 1);
                                            }
                                            if (sError.Contains('\''))
                                            {
                                                sError = sError.Substring(0, sError.IndexOf('\''));
                                            }
                                            foreach (var line in signatures)
                                            {
                                                if (line.Contains("public static extern ") || line.Contains("public static "))
                                                {
                                                    if (line.Contains(" " + sError + "("))
                                                    {
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (found)
                                            {
                                                continue;
                                            }
                                        }

                                        // Any other error marks the slice as failed, so it is left
                                        // out of the group source.
                                        hasExtern = false;

                                        // Shows the document name in the message instead of the
                                        // qualified unit name.
                                        if (sErrorMessage.Contains("ValroVo." + functionUnit.FunctionName))
                                        {
                                            sErrorMessage = sErrorMessage.Replace("ValroVo." + functionUnit.FunctionName,
                                                documentName);
                                        }
                                        string[] itemsSignature = Regex.Split(pSourceUserFunctionError.ToString(),
                                            "\r\n|\r|\n");
                                        // Index of the generated class header line, used as an
                                        // anchor to tell whether the build code has lines past the
                                        // header. It is -1 when the header is absent.
                                        int itemSignatureStart =
                                            Array.IndexOf(itemsSignature,
                                                "public static class " + functionUnit.FunctionName + "{");
                                        // Uses o's stored source with its comments still present,
                                        // so the comparison below strips comments line by line.
                                        var lineContent = Regex.Split(o.SourceCode,
                                            "\r\n|\r|\n");
                                        // nLine is treated as one-based. A diagnostic outside the
                                        // build code adds no message here, though hasExtern is
                                        // already false.
                                        if (itemsSignature.Length > nLine - 1 && nLine > 0)
                                        {
                                            var searchedSource = itemsSignature[nLine - 1].Trim();
                                            int deltaLine = -1;
                                            if (itemsSignature.Length > itemSignatureStart + 1)
                                            {
                                                // Walks back from the diagnostic line to the nearest
                                                // line that, after trimming spaces and '{', equals
                                                // one of the signatures. It stops at index 0 if none
                                                // matches.
                                                int i = nLine - 1;
                                                for (;
                                                     !signatures.Contains(
                                                         itemsSignature[i].Trim(new[] { ' ', '{' })) &&
                                                     i > 0;
                                                     i--)
                                                {
                                                }
                                                pMethodNameUserFunctionError = new StringBuilder(itemsSignature[i]);
                                                // For a DllImport method, the reported signature
                                                // becomes the line two after the class header, with
                                                // deltaLine 0 so the reference points at the first
                                                // line.
                                                if (pMethodNameUserFunctionError.ToString().StartsWith("[DllImport("))
                                                {
                                                    if (itemsSignature.Length > itemSignatureStart + 2)
                                                    {
                                                        pMethodNameUserFunctionError =
                                                            new StringBuilder(itemsSignature[itemSignatureStart + 2]);
                                                        deltaLine = 0;
                                                    }
                                                }
                                                else
                                                {

                                                    // deltaLine becomes the zero-based index of the
                                                    // first source line that, with runs of spaces
                                                    // collapsed and comments removed, equals the trimmed
                                                    // failing line. It stays -1 when none matches, and
                                                    // the reference then gets 0.
                                                    int searchedLineNb = 0;
                                                    foreach (var line in lineContent)
                                                    {
                                                        var item = line;
                                                        while (item.IndexOf("  ") >= 0)
                                                        {
                                                            item = item.Replace("  ", " ");
                                                        }
                                                        if (SourceComments.TakeCommentsOut(item).Trim().Equals(searchedSource))
                                                        {
                                                            deltaLine = searchedLineNb;
                                                            break;
                                                        }
                                                        searchedLineNb++;
                                                    }
                                                }
                                                // The reference text is the signature without
                                                // "public" and "static", and the reference line is
                                                // deltaLine + 1.
                                                MessageData messageData = new MessageData(sErrorMessage,
                                                    string.Format(StringTable.UserFunctionError,
                                                        o.FullNameDocument, pMethodNameUserFunctionErrorToRemoveExternPublic),
                                                    new FunctionLibraryEditorReference(pMethodNameUserFunctionError
                                                .ToString().Replace("public", "").Replace("static",
                                                                    "").Trim(), o.FullNameDocument, deltaLine + 1));

                                                if (!AddMessageWithoutDuplicates(messageData))
                                                    FunctionLibraryManager.LogMessages.Add(messageData);
                                            }
                                        }
                                    }
                                }
                                if (hasExtern)
                                {
                                    stringBuilder.AppendLine(pSourceBeforeTreatment.ToString());
                                    MessageData messageData = new MessageData(string.Format(StringTable.UserFunction_FunctionAdded,
                                        pMethodNameUserFunctionErrorToRemoveExternPublic, o.FullNameDocument), o.FullNameDocument,
                                        new FunctionLibraryEditorReference(pMethodNameUserFunctionError.ToString().Replace("public", "").Replace("static",
                                        "").Trim(), o.FullNameDocument, 1));
                                    if (!AddMessageWithoutDuplicates(messageData))
                                        LogMessages.Add(messageData);
                                }
                                else if (functionUnit != null)
                                {
                                    // A failed slice records its signature, without public and
                                    // static, mapped to the narrowed name. Any entry keyed by the
                                    // line after the class header is removed first.
                                    var itemsSignature = Regex.Split(pSourceUserFunctionError.ToString(), "\r\n|\r|\n");
                                    int itemSignatureStart = Array.IndexOf(itemsSignature, "public static class " + functionUnit.FunctionName + "{");
                                    if (itemsSignature.Length > itemSignatureStart + 1)
                                    {
                                        if (dictionary.ContainsKey(itemsSignature[itemSignatureStart + 1]))
                                        {
                                            dictionary.Remove(itemsSignature[itemSignatureStart + 1]);
                                        }
                                        var sSource = pMethodNameUserFunctionError.ToString().Replace("public", "").Replace("static", "").Trim();
                                        if (!dictionary.ContainsKey(sSource))
                                        {
                                            dictionary.Add(sSource, pMethodNameUserFunctionErrorToRemoveExternPublic.ToString());
                                        }
                                    }
                                }

                                // Cleared so the else-if check in each pass sees only a unit
                                // created in that pass.
                                functionUnit = null;
                            }
                        }
                        // Inserting from last to first at position 0 leaves the using lines in
                        // their original order, ahead of every slice.
                        for (int index = usingList.Count - 1; index >= 0; index--)
                        {
                            stringBuilder.Insert(0, usingList[index] + "\r\n");
                        }

                        // With no failed methods, the current document is marked error-free only
                        // when o is that document, matched by Path.
                        if (dictionary.Count == 0)
                        {
                            if (o.Path.Equals(currentDocument.Path))
                            {
                                currentDocument.HasError = false;
                            }
                        }
                        else
                        {
                            foreach (var err in dictionary)
                            {
                                // One compiler-error message per failed method, referencing its
                                // signature with line -1. When the name starts with "public static
                                // ", that many leading characters are removed.
                                MessageData messageData = new MessageData(string.Format(StringTable.FuncLibrary_CompilerError,
                                    err.Value.StartsWith("public static ") ? err.Value.Substring("public string "
                                    .Length) : err.Value, o.FullNameDocument),
                                    o.FullNameDocument, new FunctionLibraryEditorReference(
                                        err.Key,
                                        o.FullNameDocument, -1));
                                if (!AddMessageWithoutDuplicates(messageData))
                                    FunctionLibraryManager.LogMessages.Add(messageData);
                                if (o.Path.Equals(currentDocument.Path))
                                {
                                    currentDocument.HasError = true;
                                }
                            }
                        }
                    }
                    catch (UserFunctionParseException ufpe)
                    {
                        // A parse exception reports its wrong word and isLast flag. If o is the
                        // current document, its unit is dropped so the next Compile creates a new
                        // one.
                        MessageData messageData = new MessageData(ufpe.Message, o.Name, ufpe, new FunctionLibraryEditorReference(ufpe.wrongWord, o.FullNameDocument, -1, ufpe.isLast));
                        if (!AddMessageWithoutDuplicates(messageData))
                            FunctionLibraryManager.LogMessages.Add(messageData);
                        if (o.Path.Equals(currentDocument.Path))
                        {
                            currentDocument.HasError = true;
                            currentDocument.LogicalUnit = null;
                        }
                        // Null here makes the method return null for the whole group, even if
                        // other documents parsed.
                        groupUnit = null;
                    }
                }
                else
                {
                    // A document without source marks the current document error-free, whichever
                    // document it is.
                    currentDocument.HasError = false;
                }
            }

            // The current document's unit takes the collected source only when the current
            // document is the one named by the group key, compared ignoring case.
            if (currentDocument.LogicalUnit != null && currentDocument.Name.ToUpper().Equals(oGroupDocument.Key.ToUpper()))
            {
                currentDocument.LogicalUnit.SourceCode = stringBuilder.ToString();
            }
            // The group unit's source becomes the kept slices with the using lines in front,
            // replacing the publicSource set earlier.
            if (groupUnit != null)
            {
                groupUnit.SourceCode = stringBuilder.ToString();
            }
            usingList.Clear();
            usingList = null;
            return groupUnit;
        }

        /// <summary>
        /// Compiles one group's unit to find errors across documents. It first compiles every other
        /// group in allDocs through Compile and passes each result to GetBuildCode, then emits the
        /// build code for expr. On success the unit is added to llc.Units when isSaving is set. On
        /// failure, each error is mapped to a line in the document named docName and a general
        /// extern-error message is logged. Any failure returns false and marks the current
        /// document, except an emit exception, which returns false silently.
        /// </summary>
        public static bool Validate(ref FunctionLibraryDocument currentDocument, string _name, LogicalLibraryCompiler llc, ILogicalUnit expr, bool isSaving, string docName, IList<IGrouping<string, IDocument>> allDocs)
        {

            string code;

            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                if (UpdateValidatingProgressBarEvent != null)
                {
                    // Raises the event once per element with the same arguments, so a listener
                    // counting calls advances by the element count.
                    for (int i = 0; i < currentDocument.FunctionLibraryElements.Count; i++)
                    {
                        UpdateValidatingProgressBarEvent(docName, currentDocument.FunctionLibraryElements.Count, false);
                    }
                }
            }
            // A null unit means Compile failed. A generic error naming the document, or a
            // null-document text, is logged and the method stops.
            if (expr == null)
            {
                MessageData messageData = new MessageData(string.Format(StringTable.FunctionLibrary_Error, currentDocument == null ? StringTable.FunctionLibrary_Error_NullDocument : currentDocument.FullNameDocument),
                    currentDocument == null ? StringTable.FunctionLibrary_Error_NullDocument : currentDocument.FullNameDocument);
                messageData.m_Severity = LogLevel.MessageSeverity.Error;
                if (!AddMessageWithoutDuplicates(messageData))
                    LogMessages.Add(messageData);
                if (currentDocument != null)
                {
                    currentDocument.HasError = true;
                }
                return false;
            }

            // "Tmp" is used when no group name is given.
            code = llc.GetBuildCode(_name == null ? "Tmp" : _name, expr, false);

            // allDocs holds this group and the ones after it, and the name check skips the group
            // being validated.
            foreach (IGrouping<string, IDocument> grouping in allDocs)
            {
                FunctionLibraryDocument currentDocInterne = grouping.ElementAt(0) as FunctionLibraryDocument;
                if (currentDocInterne != null && currentDocInterne.Name != docName)
                {
                    // Compile can change the current document's HasError while it processes other
                    // groups. The value is restored so only this group's outcome counts.
                    bool hasError = currentDocument.HasError;
                    var expr1 = Compile(ref currentDocument, grouping, isSaving, llc);
                    currentDocument.HasError = hasError;
                    if (expr1 != null)
                    {
                        // The other group's unit goes through GetBuildCode with true, the same
                        // flag Compile uses for its per-method builds. The returned text is not
                        // kept here.
                        llc.GetBuildCode(currentDocInterne.Name, expr1, true);
                    }
                }
            }
            EmitResult emitResult;
            // Emits under the same lock as Compile. An exception during the emit returns false
            // with no message.
            lock (locker)
            {
                try
                {
                    using (var stream = new MemoryStream())
                    {
                        emitResult = llc.GenerateCode(code).Emit(stream);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // Only a successful emit with isSaving set adds the unit to the compiler, which
            // CompileAll then uses for its final build.
            if (emitResult.Success)
            {
                if (isSaving)
                {
                    llc.Units.Add(expr);
                }
                return true;
            }

            MessageData messageData1 = null;

            foreach (var diagnostic in emitResult.Diagnostics.Where(diagnostic => diagnostic.IsWarningAsError
                        || diagnostic.Severity == Microsoft.CodeAnalysis.DiagnosticSeverity.Error))
            {
                var nLine = llc.GetLine(diagnostic);

                // Errors are always attributed to the group named docName; other groups in allDocs
                // are not searched.
                var targetDocument = allDocs.FirstOrDefault(b => b.Key == docName);
                if (targetDocument != null)
                {
                    var fnLibraryDoc = targetDocument.FirstOrDefault() as FunctionLibraryDocument;

                    // If that group's first document is the current one, the in-memory current
                    // document is used instead.
                    if (fnLibraryDoc.FullName.Equals(currentDocument.FullName))
                    {
                        fnLibraryDoc = currentDocument;
                    }

                    if (fnLibraryDoc != null)
                    {
                        string sErrorMessage = diagnostic.GetMessage();
                        var originalLines =
                            Regex.Split(fnLibraryDoc.SourceCode, "\r\n|\r|\n");

                        // Generated lines are trimmed so they can be compared with trimmed source
                        // lines.
                        var fnLines = Regex.Split(code, "\r\n|\r|\n").Select(item => item.Trim()).ToArray();

                        if (fnLines.Length > nLine - 1 && nLine > 0)
                        {
                            var searchedSource = fnLines[nLine - 1];
                            int deltaLine = -1;
                            int searchedLineNb = 0;
                            foreach (var line in originalLines)
                            {
                                // deltaLine is one-based here, and -1 when no source line matches
                                // the failing generated line.
                                if (SourceComments.TakeCommentsOut(line).Trim().Equals(searchedSource))
                                {
                                    deltaLine = searchedLineNb + 1;
                                    break;
                                }
                                searchedLineNb++;
                            }


                            messageData1 =
                                new MessageData(sErrorMessage, fnLibraryDoc.FullNameDocument,
                                    new FunctionLibraryEditorReference("", fnLibraryDoc.FullNameDocument, deltaLine));
                            if (!AddMessageWithoutDuplicates(messageData1))
                                FunctionLibraryManager.LogMessages.Add(messageData1);
                        }

                    }
                }
            }
            // Logged after any failed emit, even if no diagnostic could be mapped to a line.
            messageData1 = new MessageData(StringTable.UserFunction_Error_ExternError, currentDocument.FullNameDocument);
            if (!AddMessageWithoutDuplicates(messageData1))
                FunctionLibraryManager.LogMessages.Add(messageData1);
            currentDocument.HasError = true;
            return false;
        }

        /// <summary>
        /// Returns the text form of every public method of every exported type whose module matches
        /// the compiler's DllFilename, by module name or by scope name.
        /// </summary>
        public static List<string> ParseAllFunctions(Assembly oAssembly, LogicalLibraryCompiler llc)
        {
            List<string> stringList = new List<string>();
            foreach (Type type in oAssembly.GetExportedTypes())
            {
                MethodInfo[] methods = type.GetMethods();
                type.GetMembers();
                foreach (MethodInfo methodInfo in methods)
                {
                    if (methodInfo.Module.Name.CompareTo(llc.DllFilename) == 0 || methodInfo.Module.ScopeName.CompareTo(llc.DllFilename) == 0)
                    {
                        stringList.Add(methodInfo.ToString());
                    }
                }
                methods = null;
            }
            return stringList;
        }

        /// <summary>
        /// Rewrites each user-function call in code into a LogicalHelper.ProcessUserMethod call.
        /// Every library document is first loaded into a new compiler's units under a named mutex.
        /// Each line is then scanned for each unit name, the arguments are counted, and the called
        /// name is checked against the unit's declarations with comments removed. Both the line
        /// copy and code are then rewritten. Throws ExprException for an unclosed call, an unknown
        /// method or a wrong argument count.
        /// </summary>
        public static string ParseUserFunctionCall(string code)
        {
            FunctionLibraryEditor functionLibraryEditor = new FunctionLibraryEditor();
            LogicalLibraryFactory logicalLibraryFactory = new LogicalLibraryFactory();
            LogicalLibraryCompiler llc = (LogicalLibraryCompiler)logicalLibraryFactory.CreateLogicalLibraryCompiler();

            // Splitting on each newline character with empty entries removed handles both CRLF and
            // LF. Lines are scanned one at a time, but replacements are applied to code as a
            // whole.
            string[] source = code.Split(System.Environment.NewLine.ToCharArray(),
                StringSplitOptions.RemoveEmptyEntries);
            string tmpSources;
            string comments = "//";

            List<string> tmpUsings = null;
            // Named mutex, shared between processes. The constructor takes ownership when it
            // creates the mutex; otherwise WaitOne blocks until it is free. It guards only the
            // document-loading loop.
            Mutex mutex = new Mutex(true, "FunctionLibraryLocker", out bool createdNew);
            if (!createdNew)
            {
                mutex.WaitOne();
            }

            foreach (var cDocument in functionLibraryEditor.LoadAllDocuments())
            {
                var document = (FunctionLibraryDocument)cDocument;
                try
                {
                    ILogicalUnit unit = logicalLibraryFactory.CreateUnit(document.Name, true);
                    tmpUsings = new List<string>();
                    // Using lines pulled out by FixToPublicStatic are put back in front in their
                    // original order. A document that throws while converting is left out of
                    // llc.Units.
                    string sourceCode = LogicalLibraryCompiler.FixToPublicStatic(document.SourceCode, ref tmpUsings);
                    for (int i = tmpUsings.Count - 1; i >= 0; i--)
                    {
                        sourceCode = tmpUsings[i] + "\r\n" + sourceCode;
                    }
                    unit.SourceCode = sourceCode;
                    llc.Units.Add(unit);
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (tmpUsings != null)
                    {
                        tmpUsings.Clear();
                        tmpUsings = null;
                    }
                }
            }
            mutex.ReleaseMutex();

            foreach (string item in source)
            {
                tmpSources = item;
                foreach (var unit in llc.Units)
                {
                    // Matches the unit name followed by any character other than a double quote
                    // and then a word boundary, such as "Lib." before "Add". The generated
                    // replacement holds the unit name inside quotes, so it no longer matches, and
                    // the loop ends once every call on the line is rewritten.
                    while (new Regex("(^|\\b)" + unit.FunctionName + "[^\"]\\b").IsMatch(tmpSources))
                    {
                        // For "x = Lib.Add(1, g(2, 3));", index1 points at "Add", index2 just past
                        // its "(", and lastParenthesis at the ")" that closes Add.
                        int index1 = tmpSources.IndexOf(".", tmpSources.IndexOf(unit.FunctionName + ".")) + 1;
                        int index2 = tmpSources.IndexOf("(", index1) + 1;
                        int lastParenthesis = FindClosingParenthesis(tmpSources, index2);
                        if (lastParenthesis < 0)
                        {
                            // A call whose parenthesis is never closed cannot be rewritten.
                            throw new ExprException(0, StringTable.UserFunction_ErrorParenthesis);
                        }
                        string sParams = tmpSources.Substring(index2, lastParenthesis - index2);

                        // Empty parentheses leave the count at 0, a single character gives 1, and
                        // longer text counts top-level commas plus one. In the example above,
                        // sParams is "1, g(2, 3)" and the count is 2, because the comma inside
                        // g(...) is at depth 1. Commas inside square brackets are not counted.
                        int paramsCount = 0;
                        if (lastParenthesis - 1 == index2)
                        {
                            paramsCount = 1;
                        }
                        else if (lastParenthesis - 1 > index2)
                        {
                            paramsCount = 1;
                            int depth = 0;
                            bool inBrackets = false;
                            for (int index3 = index2; index3 < lastParenthesis; index3++)
                            {
                                char current = tmpSources[index3];
                                if (current == '(')
                                {
                                    depth++;
                                }
                                else if (current == ')')
                                {
                                    depth--;
                                }
                                else if (current == '[')
                                {
                                    inBrackets = true;
                                }
                                else if (current == ']')
                                {
                                    inBrackets = false;
                                }
                                else if (current == ',' && !inBrackets && depth == 0)
                                {
                                    paramsCount++;
                                }
                            }
                        }

                        // Name between the dot and the opening parenthesis, such as "Add".
                        string callName = tmpSources.Substring(index1, index2 - 1 - index1);

                        StringBuilder ss = new StringBuilder();
                        bool inComment = false;
                        foreach (string codeLine in unit.ParsedCode.Split('\n'))
                        {
                            if (inComment)
                            {
                                if (!codeLine.Contains("*/"))
                                {
                                    continue;
                                }
                                ss.Append(codeLine.Substring(codeLine.IndexOf("*/") + 2, codeLine.Length - codeLine.IndexOf("*/") - 2));
                                inComment = false;
                            }
                            else if (codeLine.Contains("///"))
                            {
                                ss.Append(codeLine.Substring(0, codeLine.IndexOf("///")));
                            }
                            else if (codeLine.Contains(comments))
                            {
                                ss.Append(codeLine.Substring(0, codeLine.IndexOf(comments)));
                            }
                            else if (codeLine.Contains("/*"))
                            {
                                ss.Append(codeLine.Substring(0, codeLine.IndexOf("/*")));
                                inComment = !codeLine.Contains("*/");
                            }
                            else
                            {
                                ss.Append(codeLine);
                            }
                        }
                        string parsedCode = ss.ToString();

                        callName = callName.Trim();
                        // callName is used as a regex pattern as it stands. A match is the name
                        // followed by optional spaces and "(".
                        Regex regex = new Regex(callName + "[ ]*\\(");
                        bool methodFound = false;
                        bool sameParamsCount = false;
                        foreach (Match match in regex.Matches(parsedCode))
                        {
                            methodFound = true;
                            // Counts the parameters of the matched text up to its first ")", and
                            // an empty list counts 0. The call is accepted when any same-named
                            // match has the call's count, so overloads pass.
                            int declarationStart = parsedCode.IndexOf("(", match.Index + match.Length - 2) + 1;
                            int declarationEnd = parsedCode.IndexOf(")", declarationStart);
                            string declarationParams = parsedCode.Substring(declarationStart, declarationEnd - declarationStart);
                            int declarationCount = declarationParams.Split(',').Length;
                            if (declarationParams == "")
                            {
                                declarationCount = 0;
                            }
                            if (paramsCount == declarationCount)
                            {
                                sameParamsCount = true;
                            }
                        }

                        // A wrong count with the name present gives a parameter error. No match at
                        // all gives a method-not-found error naming the unit.
                        if (!sameParamsCount)
                        {
                            if (methodFound)
                            {
                                throw new ExprException(0, string.Format(StringTable.FunctionLibrary_ParametersError,
                                            callName, paramsCount));
                            }
                            throw new ExprException(0, string.Format(StringTable.FunctionLibrary_MethodError,
                                            callName, unit.FunctionName));
                        }

                        // For Lib.Add(1, 2) this gives "new object[2] {1, 2}"; the braces are
                        // escaped in the format as {{ and }}.
                        string parameters = string.Format("new object[{0}] {{{1}}}", paramsCount, sParams);
                        // The text ends after the parameter array with no closing parenthesis,
                        // because the original call's ")" closes it.
                        string formatMethodText = string.Format("Kernel.Logic.LogicalHelper.ProcessUserMethod(\"{0}\", \"{1}\", \"{2}\", {3}", new object[]
                        {
                            llc.DllFilename,
                            unit.FunctionName,
                            callName,
                            parameters
                        });

                        // Keeping the text from lastParenthesis reuses that ")". For example, "x =
                        // Lib.Add(1, 2);" becomes x =
                        // Kernel.Logic.LogicalHelper.ProcessUserMethod("<dll>", "Lib", "Add", new
                        // object[2] {1, 2});, where <dll> is llc.DllFilename.
                        int callStart = tmpSources.IndexOf(unit.FunctionName + ".");
                        // Replaces this call on the line, up to but not including the closing
                        // parenthesis.
                        tmpSources = tmpSources.Substring(0, callStart) + formatMethodText + tmpSources.Substring(lastParenthesis);

                        // The same replacement is applied to the first occurrence of the call in
                        // the full code string, which is what the method returns. The indexes are
                        // recomputed because code holds every line.
                        int codeIndex1 = code.IndexOf(".", code.IndexOf(unit.FunctionName + ".")) + 1;
                        int codeIndex2 = code.IndexOf("(", codeIndex1) + 1;
                        int codeLastParenthesis = FindClosingParenthesis(code, codeIndex2);
                        string methodBeforeProcess = code.Substring(0, code.IndexOf(unit.FunctionName + "."));
                        string methodAfterProcess = code.Substring(codeLastParenthesis, code.Length - codeLastParenthesis);
                        code = methodBeforeProcess + formatMethodText + methodAfterProcess;
                    }
                }
            }
            // Only code is returned; tmpSources serves to find the calls line by line.
            return code;
        }

        /// <summary>
        /// Returns the index of the first ")" from startIndex that closes a parenthesis opened
        /// before startIndex, or -1 for empty text or when there is none. Characters between double
        /// quotes are skipped. For f(a(b), ")") starting just after the first "(", the result is
        /// the final ")".
        /// </summary>
        private static int FindClosingParenthesis(string text, int startIndex)
        {
            if (string.IsNullOrEmpty(text))
                return -1;
            int depth = 0;
            bool inString = false;
            for (int index = startIndex; index < text.Length; index++)
            {
                char current = text[index];
                if (current == '"')
                {
                    inString = !inString;
                }
                if (inString)
                {
                    continue;
                }
                if (current == '(')
                {
                    depth++;
                }
                else if (current == ')')
                {
                    // Depth 0 means this ")" was not opened within the scanned text, so it closes
                    // the call.
                    if (depth == 0)
                    {
                        return index;
                    }
                    depth--;
                }
            }
            return -1;
        }


        /// <summary>
        /// Checks that the #region and #endregion counts match. On a mismatch, lastItemsIndex is
        /// set to the zero-based line of the error: the last line when starts outnumber ends, or
        /// the last line containing #endregion when ends outnumber starts. On a match, s is rebuilt
        /// from its lines trimmed, with '\r' removed and with region lines and blank lines left
        /// out, each ending with a newline.
        /// </summary>
        private static ValidateStartAndEndRegionCase ValidateStartAndEndRegion(ref string s, ref int lastItemsIndex)
        {
            var sOut = s.Split('\n').ToList();
            int countStartRegions = CountStringOccurrences(s, "#region");
            int countEndRegions = CountStringOccurrences(s, "#endregion");
            if (!countStartRegions.Equals(countEndRegions))
            {
                if (countStartRegions > countEndRegions)
                {
                    // The missing #endregion is reported at the last line of the text.
                    lastItemsIndex = sOut.Count - 1;
                    return ValidateStartAndEndRegionCase.StartRegionUnclosed;
                }
                // Reported at the last #endregion line, which need not be the unmatched one.
                lastItemsIndex = sOut.IndexOf(sOut.LastOrDefault(item => item.Contains("#endregion")));
                return ValidateStartAndEndRegionCase.EndRegionUnopened;
            }

            StringBuilder builder = new StringBuilder();
            foreach (var item in sOut)
            {
                var sBeforeProcess = item.Trim();
                // Any line that contains either directive is dropped, even when other text comes
                // before it.
                if (sBeforeProcess.Contains("#region") || sBeforeProcess.Contains("#endregion"))
                {
                    continue;
                }
                string replace = sBeforeProcess.Replace("\r", "");
                if (string.IsNullOrEmpty(replace.Trim()))
                {
                    continue;
                }
                builder.AppendLine(replace);
            }
            s = builder.ToString();

            return ValidateStartAndEndRegionCase.Successfull;
        }


        /// <summary>
        /// Counts non-overlapping occurrences, so "aaaa" with "aa" gives 2. Empty text or an empty
        /// pattern gives 0.
        /// </summary>
        public static int CountStringOccurrences(string text, string pattern)
        {
            int count;
            int startIndex;
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(pattern))
            {
                return 0;
            }
            count = 0;
            startIndex = 0;
            while ((startIndex = text.IndexOf(pattern, startIndex)) != -1)
            {
                count++;
                // Advancing by the pattern length keeps matches from overlapping and ensures the
                // search moves forward.
                startIndex += pattern.Length;
            }
            return count;
        }

        #endregion
    }
}
