/*
 * Extends the base document validation and builds the compiled logic for a report. Validate starts
 * from the base result, then tag-checks the trigger source, the enable expression and every
 * space-separated word of the editor's text. Each tag error adds one MessageData to the caller's
 * list and makes the result false. BuildDll creates a fresh compiler and adds the enable logic
 * unit. At runtime it loads an existing DLL if the file is present, and otherwise compiles.
 */
using ConfigSuite.Internationalization;
using Editors;
using Kernel;
using Kernel.Messages;
using Kernel.Logic;
using Kernel.Tag;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.IO;
using System;
using System.Windows.Input;

namespace ReportEditor {
    public partial class ReportDocument : AbstractDocument, Kernel.Tag.IReferencedObject {
        #region ! Methods !

        public override bool Validate(ref List<MessageData> errors, bool detailedValition) {

            bool valid = base.Validate(ref errors, detailedValition);

            TagEnumerator tagEnumerator = null;
            if (!string.IsNullOrEmpty(triggerSource)) {
                // All '@' characters are stripped and a single one is prefixed, so "a@b" is
                // enumerated as "@ab", one tag reference whatever the user typed.
                tagEnumerator = new TagEnumerator("@" + triggerSource.Replace("@", ""));
                while (tagEnumerator.MoveNext()) {
                    if (tagEnumerator.Current != null && tagEnumerator.Current.ErrorCode.Key != EnumTagStringErrors.NoError) {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", tagEnumerator.Current.ErrorCode.Key, tagEnumerator.Current.ErrorCode.Value), this.Name, "Trigger"), this.FullNameDocument, GetEditorReference("Trigger")));
                        valid = false;
                    }
                }
                tagEnumerator.Dispose();
                tagEnumerator = null;
            }

            if (!string.IsNullOrEmpty(enableExpression)) {
                // "true" or "false" in any letter case is a literal and gets no tag check.
                if (enableExpression.ToUpper().Equals("TRUE") || enableExpression.ToUpper().Equals("FALSE")) {
                    tagEnumerator = null;
                } else {
                    tagEnumerator = new TagEnumerator(enableExpression);
                }
            }

            if (tagEnumerator != null) {
                while (tagEnumerator.MoveNext()) {
                    if (tagEnumerator.Current != null) {
                        if (tagEnumerator.Current.ErrorCode.Key != EnumTagStringErrors.NoError) {
                            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", tagEnumerator.Current.ErrorCode.Key, tagEnumerator.Current.ErrorCode.Value), this.Name, "Enable"), this.FullNameDocument, GetEditorReference("Enable")));
                            valid = false;
                        }
                    }
                }
                tagEnumerator.Dispose();
                tagEnumerator = null;
            }

            // The content has to be loaded into Editor before its text is read for the per-word
            // tag check below.
            LoadFlowDocumentContent();

            var tb = new TextRange(Editor.Document.ContentStart, Editor.Document.ContentEnd);
            if (!String.IsNullOrEmpty(tb.Text)) {
                // Lines are split on '\n', and lineNumber counts them from 1 for the error
                // reference.
                var str = tb.Text.Split('\n').ToList();
                int lineNumber = 0;
                foreach (var s in str) {
                    lineNumber++;
                    // Carriage returns and tabs become spaces before splitting, so "x\t@A\r" gives
                    // the words "x", "@A" and "". Each word, empty ones included, gets its own
                    // enumerator.
                    string[] split = s.Replace("\r", " ").Replace("\t", " ").Split(' ');
                    int i = 0;
                    while (i < split.Length) {
                        tagEnumerator = new TagEnumerator(split[i].Trim());
                        while (tagEnumerator.MoveNext()) {
                            if (tagEnumerator.Current != null && tagEnumerator.Current.ErrorCode.Key != EnumTagStringErrors.NoError) {
                                // The column is Position + 1, measured within the single word
                                // given to the enumerator, not within the whole line. The
                                // reference also carries the tag's full length and its name
                                // without '@'.
                                errors.Add(new MessageData(
                                    string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", tagEnumerator.Current.ErrorCode.Key, tagEnumerator.Current.ErrorCode.Value), this.Name, "Editor"), this.FullNameDocument,
                                        new ReportEditorReference(lineNumber, tagEnumerator.Current.Position + 1, tagEnumerator.Current.TagFull.Length, tagEnumerator.Current.TagFull.Replace("@", ""), 1)));
                                valid = false;
                            }
                        }
                        i++;
                    }
                    tagEnumerator.Dispose();
                    tagEnumerator = null;
                }
            }

            return valid;
        }
        public override bool BuildDll(bool isRuntime = false) {

            // A new compiler is created on every build, so no units or settings carry over from an
            // earlier call.
            logicalCompiler = logicalFactory.CreateCompiler(true);
            logicalCompiler.GenerateDll = true;

            // This runs before enableLogicExpr is added, so the unit added below is whatever
            // UpdateEnableLogic leaves.
            UpdateEnableLogic();

            logicalCompiler.Units.Add(this.enableLogicExpr);
            logicalCompiler.Name = this.Name;
            logicalCompiler.Path = this.Folder;
            if (isRuntime) {
                // For example, Name "Daily" gives "ValroVo.CustomLogic.Daily.dll" inside Folder.
                var dllPath = System.IO.Path.Combine(this.Folder, "ValroVo.CustomLogic." + this.Name) + ".dll";
                if (File.Exists(dllPath)) return logicalCompiler.Load();
            }
            // This path is reached when not at runtime, or when the runtime DLL file does not
            // exist.
            return logicalCompiler.Compile(false);
        }
        #endregion

    }
}
