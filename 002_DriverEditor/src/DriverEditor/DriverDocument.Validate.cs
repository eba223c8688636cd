/*
 * Validates a driver document by checking the tag references in its logic fields and
 * test-compiling its logic expressions, adding each problem as a MessageData entry to the caller's
 * list. A detailed pass runs the base document checks and builds fresh expressions from the
 * current Enable text and each property logic value. It scans those, plus the TriggerRead,
 * TriggerWrite and Status tag names, for tag errors, then compiles the gathered units. A light
 * pass instead refreshes the document's stored enable logic, syncs property logics for scripted
 * drivers, and compiles those stored expressions under the document's name and folder. Either pass
 * returns false when any check fails, and it keeps adding errors rather than stopping at the first
 * one.
 */
using System;
using System.Xaml;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.Serialization.Json;
using System.Collections.Generic;

using ProtocolInternationalization = ConfigSuite.Internationalization.StringTable;

using Kernel.Tag;
using Kernel.Messages;
using Kernel.Logic;
using Kernel.Helpers;

using Editors;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        #region Public

        /// <summary>
        /// Adds each problem found to errors and returns false if any check failed;
        /// detailedValition chooses the fuller tag-scanning pass over the stored-expression
        /// compile.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool Result = true;

            if (detailedValition)
            {
                // The base result sets the starting value of Result, so a base failure stays false
                // even if every check below passes; later checks only ever set it to false.
                Result = base.Validate(ref errors, detailedValition);

                LogicalFactory logicalFactory = new LogicalFactory();

                ILogicalCompiler logicalCompiler = logicalFactory.CreateCompiler(true);
                // No DLL is generated, so the compile below serves only to report errors.
                logicalCompiler.GenerateDll = false;

                // A fresh expression is built from the current Enable text rather than reusing the
                // stored enable logic, so the text is checked as it stands now.
                ILogicalExpr enableExpr = exprFactory.CreateExpr();

                bool enableValue;
                // A boolean literal is lowercased before compiling, so "True" becomes "true"; any
                // other text is passed unchanged.
                if (bool.TryParse(Enable, out enableValue))
                    ((ILogicalUnit)enableExpr).SourceCode = Enable.ToLower();
                else
                    ((ILogicalUnit)enableExpr).SourceCode = Enable;

                logicalCompiler.Units.Add((ILogicalUnit)enableExpr);

                TagEnumerator tagEnumerator;

                // Tag scanning is skipped when the enable field is empty or is TRUE or FALSE in
                // any letter case, since such values hold no tag references.
                if (!(string.IsNullOrEmpty(enable) || enable.ToUpper().Equals("TRUE") || enable.ToUpper().Equals("FALSE")))
                {
                    tagEnumerator = new TagEnumerator(Enable, null);

                    while (tagEnumerator.MoveNext())
                    {
                        // Null entries from the enumerator are skipped; each non-null tag whose
                        // error code is not TSTE_SUCCESS adds one message pointing at the Enable
                        // editor.
                        if (tagEnumerator.Current == null)
                            continue;

                        KeyValuePair<EnumTagStringErrors, string> errorExp = tagEnumerator.Current.ErrorCode;
                        if (errorExp.Key != EnumTagStringErrors.TSTE_SUCCESS)
                        {
                            errors.Add(new MessageData(string.Format(ProtocolInternationalization.GeneralValidation_Error, string.Format("{0} - {1}", errorExp.Key, errorExp.Value), Name, "Enable"), FullNameDocument, GetEditorReference("Enable")));
                            Result = false;
                        }
                    }

                    tagEnumerator.Dispose();
                }

                // Only the keys of propsDocumentLogics are used here; each property's current text
                // is fetched and compiled as a new expression.
                foreach (KeyValuePair<int, ILogicalExpr> item in propsDocumentLogics)
                {
                    ILogicalExpr propExpr = exprFactory.CreateExpr();

                    string SourceCode = GetPropsDocumentValue(item.Key);

                    // A null value leaves that property out of both the compile and the scan,
                    // whereas an empty string is still added to the compiler but not scanned.
                    if (SourceCode == null)
                        continue;

                    ((ILogicalUnit)propExpr).SourceCode = SourceCode;
                    logicalCompiler.Units.Add((ILogicalUnit)propExpr);

                    if (string.IsNullOrEmpty(SourceCode) || SourceCode.ToUpper().Equals("TRUE") || SourceCode.ToUpper().Equals("FALSE"))
                        continue;

                    tagEnumerator = new TagEnumerator(SourceCode, null);

                    while (tagEnumerator.MoveNext())
                    {
                        if (tagEnumerator.Current == null)
                            continue;

                        KeyValuePair<EnumTagStringErrors, string> errorExp = tagEnumerator.Current.ErrorCode;
                        if (errorExp.Key != EnumTagStringErrors.TSTE_SUCCESS)
                        {
                            // Every property-logic tag error is reported against the EnableRead
                            // editor, whatever property the key refers to.
                            errors.Add(new MessageData(string.Format(ProtocolInternationalization.GeneralValidation_Error, string.Format("{0} - {1}", errorExp.Key, errorExp.Value), Name, "EnableRead"), FullNameDocument, GetEditorReference("EnableRead")));
                            Result = false;
                        }
                    }

                    tagEnumerator.Dispose();
                }

                if (!string.IsNullOrEmpty(TriggerRead))
                {
                    // All '@' characters are removed and one is added in front, so "Tag@A" and
                    // "@Tag@A" both become "@TagA" before the general tag enumerator reads it.
                    tagEnumerator = new GeneralTagEnumerator("@" + TriggerRead.Replace("@", ""), null);

                    while (tagEnumerator.MoveNext())
                    {
                        if (tagEnumerator.Current == null)
                            continue;

                        KeyValuePair<EnumTagStringErrors, string> errorExp = tagEnumerator.Current.ErrorCode;
                        if (errorExp.Key != EnumTagStringErrors.TSTE_SUCCESS)
                        {
                            errors.Add(new MessageData(string.Format(ProtocolInternationalization.GeneralValidation_Error, string.Format("{0} - {1}", errorExp.Key, errorExp.Value), Name, "Trigger Read"), FullNameDocument, GetEditorReference("TriggerRead")));
                            Result = false;
                        }
                    }

                    tagEnumerator.Dispose();
                }

                if (!string.IsNullOrEmpty(TriggerWrite))
                {
                    tagEnumerator = new GeneralTagEnumerator("@" + TriggerWrite.Replace("@", ""), null);

                    while (tagEnumerator.MoveNext())
                    {
                        if (tagEnumerator.Current == null)
                            continue;

                        KeyValuePair<EnumTagStringErrors, string> errorExp = tagEnumerator.Current.ErrorCode;
                        if (errorExp.Key != EnumTagStringErrors.TSTE_SUCCESS)
                        {
                            errors.Add(new MessageData(string.Format(ProtocolInternationalization.GeneralValidation_Error, string.Format("{0} - {1}", errorExp.Key, errorExp.Value), Name, "Trigger Write"), FullNameDocument, GetEditorReference("TriggerWrite")));
                            Result = false;
                        }
                    }

                    tagEnumerator.Dispose();
                }

                if (!string.IsNullOrEmpty(Status))
                {
                    tagEnumerator = new GeneralTagEnumerator("@" + Status.Replace("@", ""), null);

                    while (tagEnumerator.MoveNext())
                    {
                        if (tagEnumerator.Current == null)
                            continue;

                        KeyValuePair<EnumTagStringErrors, string> errorExp = tagEnumerator.Current.ErrorCode;
                        if (errorExp.Key != EnumTagStringErrors.TSTE_SUCCESS)
                        {
                            errors.Add(new MessageData(string.Format(ProtocolInternationalization.GeneralValidation_Error, string.Format("{0} - {1}", errorExp.Key, errorExp.Value), Name, "Status"), FullNameDocument, GetEditorReference("Status")));
                            Result = false;
                        }
                    }

                    tagEnumerator.Dispose();
                }

                // Compiling comes after all tag scans, so tag messages come before compiler
                // messages in the list; each compiler error uses its line number as the editor
                // reference.
                if (!logicalCompiler.Compile(true))
                {
                    foreach (ICompilationError compilationError in logicalCompiler.Errors)
                        errors.Add(new MessageData(string.Format(ProtocolInternationalization.GeneralValidation_Error, compilationError.Error, Name, "Compiler"), FullNameDocument, compilationError.Line.ToString()));

                    Result = false;
                }

                // Cleanup runs whether the compile succeeded or failed, but not if a call above
                // throws.
                logicalFactory.Dispose();

                logicalCompiler.Clear();
                ((IDisposable)logicalCompiler).Dispose();
            }
            else
            {
                LogicalFactory logicalFactory = new LogicalFactory();

                ILogicalCompiler logicalCompiler = logicalFactory.CreateCompiler(true);
                logicalCompiler.GenerateDll = false;

                // The stored enable expression is refreshed first so the compile sees the current
                // Enable value.
                UpdateEnableLogic();

                #region Type scripted

                // Property logics are compiled only for scripted drivers; each one is synced from
                // the document before it is added.
                if (Type == DriverTypes.DRV_SCRIPTED)
                {
                    foreach (KeyValuePair<int, ILogicalExpr> item in propsDocumentLogics)
                    {
                        SyncPropsDocumentLogic(item.Key);
                        logicalCompiler.Units.Add((ILogicalUnit)propsDocumentLogics[item.Key]);
                    }
                }

                #endregion

                logicalCompiler.Units.Add((ILogicalUnit)enableLogicExpr);

                // Unlike the detailed pass, this pass gives the compiler the document's name and
                // folder.
                logicalCompiler.Name = Name;
                logicalCompiler.Path = Folder;

                if (!logicalCompiler.Compile(true))
                {
                    foreach (ICompilationError compilationError in logicalCompiler.Errors)
                        errors.Add(new MessageData(string.Format(ProtocolInternationalization.GeneralValidation_Error, compilationError.Error, Name, "Compiler"), FullNameDocument, compilationError.Line.ToString()));

                    Result = false;
                }

                logicalFactory.Dispose();

                logicalCompiler.Clear();
                ((IDisposable)logicalCompiler).Dispose();
            }

            return Result;
        }

        #endregion 
    }
}
