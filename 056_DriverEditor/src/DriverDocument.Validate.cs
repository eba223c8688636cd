/*
 * Validates a driver document and appends each problem to a shared error list as a MessageData
 * with the document name and an editor reference. With detailed validation it first runs the base
 * document checks. It then scans the Enable expression, each per-property logic value and the
 * TriggerRead, TriggerWrite and Status tag names for tag errors, and compiles the collected
 * expressions together without producing a DLL. Without detailed validation it builds the enable
 * logic, plus per-property logic for MultiPath drivers, and compiles those under the document's
 * name and folder. Both paths create their factory and compiler per call and dispose them before
 * returning.
 */
using System;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using DatabaseEditor;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Returns false if any step reported an error. Errors is only appended to, never cleared,
        /// so messages already in the list are kept. detailedValition chooses between the full
        /// tag-and-compile scan and the compile-only check further down.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool validate = true;

            TagEnumerator enumTagStringErrors = null;

            if (detailedValition)
            {
                // The base document checks set the starting result. Every later step can only
                // lower it to false, so a step that passes never undoes an earlier failure.
                validate = base.Validate(ref errors, detailedValition);

                enumTagStringErrors = null;

                LogicalFactory factoryDll = new LogicalFactory();
                // One compiler collects every expression checked in this pass, so they are all
                // compiled together once at the end.
                ILogicalCompiler compilerDll = factoryDll.CreateCompiler(true);

                // Compilation here is only a check; no DLL is written.
                compilerDll.GenerateDll = false;

                ILogicalExpr enableExpr = logicalFactory.CreateExpr();

                // A literal boolean is lower-cased before compiling, so "True" becomes "true". Any
                // other text is compiled exactly as entered.
                if (!bool.TryParse(Enable, out var en))
                {
                    enableExpr.SourceCode = Enable;
                }
                else
                {
                    enableExpr.SourceCode = Enable.ToLower();
                }

                compilerDll.Units.Add(enableExpr);

                // Only text that is neither empty nor a literal TRUE or FALSE, in any letter case,
                // is scanned for tag references.
                if (!string.IsNullOrEmpty(enable) && !enable.ToUpper().Equals("TRUE") && !enable.ToUpper().Equals("FALSE"))
                {
                    enumTagStringErrors = new TagEnumerator(Enable, null);

                    // Each reference the enumerator yields carries an ErrorCode pair. A key of 0
                    // means no error; any other key adds one message showing the key and its text,
                    // e.g. "12 - text".
                    while (enumTagStringErrors.MoveNext())
                    {
                        if (enumTagStringErrors is not null && enumTagStringErrors.Current is not null)
                        {
                            var enumStringErrors = enumTagStringErrors.Current.ErrorCode;

                            if (enumStringErrors.Key != 0)
                            {
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", enumStringErrors.Key, enumStringErrors.Value), Name, "Enable"),
                                                           FullNameDocument, GetEditorReference("Enable")));

                                validate = false;
                            }
                        }
                    }

                    // The enumerator is disposed after each scan and the shared variable reset, so
                    // the next scan starts from a new instance.
                    enumTagStringErrors.Dispose();
                    enumTagStringErrors = null;
                }

                // Each per-property logic value goes through the same two checks as Enable. It is
                // added to the compiler, then scanned for tag errors unless it is empty or a
                // literal boolean.
                foreach (var item in propsDocumentLogics)
                {
                    ILogicalExpr propsExpr = logicalFactory.CreateExpr();

                    string propsValue = GetPropsDocumentValue(item.Key);

                    // A null value skips both compiling and scanning. An empty string is still
                    // added to the compiler but is not scanned.
                    if (propsValue == null)
                        continue;

                    propsExpr.SourceCode = propsValue;

                    compilerDll.Units.Add(propsExpr);

                    if (string.IsNullOrEmpty(propsValue) || propsValue.ToUpper().Equals("TRUE") || propsValue.ToUpper().Equals("FALSE"))
                        continue;

                    enumTagStringErrors = new TagEnumerator(propsValue, null);

                    while (enumTagStringErrors.MoveNext())
                    {
                        if (enumTagStringErrors is not null && enumTagStringErrors.Current is not null)
                        {
                            var enumStringErrors = enumTagStringErrors.Current.ErrorCode;

                            if (enumStringErrors.Key != 0)
                            {
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", enumStringErrors.Key, enumStringErrors.Value), Name, "EnableRead"),
                                                           FullNameDocument, GetEditorReference("EnableRead")));

                                validate = false;
                            }
                        }
                    }

                    enumTagStringErrors.Dispose();
                    enumTagStringErrors = null;
                }

                if (!string.IsNullOrEmpty(TriggerRead))
                {
                    // Any @ already in the name is stripped and exactly one is put in front. So
                    // both "Tag1" and "@Tag1" are scanned as "@Tag1" by the general tag
                    // enumerator.
                    enumTagStringErrors = new GeneralTagEnumerator("@" + TriggerRead.Replace("@", ""), null);

                    while (enumTagStringErrors.MoveNext())
                    {
                        if (enumTagStringErrors is not null && enumTagStringErrors.Current is not null)
                        {
                            var enumStringErrors = enumTagStringErrors.Current.ErrorCode;

                            if (enumStringErrors.Key != 0)
                            {
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", enumStringErrors.Key, enumStringErrors.Value), Name, "Trigger Read"), 
                                                            FullNameDocument, GetEditorReference("TriggerRead")));
                                validate = false;
                            }
                        }
                    }

                    enumTagStringErrors.Dispose();
                    enumTagStringErrors = null;
                }

                if (TriggerWrite is not null && !string.IsNullOrEmpty(TriggerWrite))
                {
                    // Uses the same single-@ normalisation as TriggerRead. Errors are reported
                    // against the TriggerWrite editor field.
                    enumTagStringErrors = new GeneralTagEnumerator("@" + TriggerWrite.Replace("@", ""), null);

                    while (enumTagStringErrors.MoveNext())
                    {
                        if (enumTagStringErrors is not null && enumTagStringErrors.Current is not null)
                        {
                            var enumStringErrors = enumTagStringErrors.Current.ErrorCode;

                            if (enumStringErrors.Key != 0)
                            {
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", enumStringErrors.Key, enumStringErrors.Value), Name, "Trigger Write"), 
                                                            FullNameDocument, GetEditorReference("TriggerWrite")));
                                validate = false;
                            }
                        }
                    }

                    enumTagStringErrors.Dispose();
                    enumTagStringErrors = null;
                }

                if (!string.IsNullOrEmpty(Status))
                {
                    // Status is normalised and scanned the same way, and its errors point at the
                    // Status field.
                    enumTagStringErrors = new GeneralTagEnumerator("@" + Status.Replace("@", ""), null);

                    while (enumTagStringErrors.MoveNext())
                    {
                        if (enumTagStringErrors is not null && enumTagStringErrors.Current is not null)
                        {
                            var enumStringErrors = enumTagStringErrors.Current.ErrorCode;

                            if (enumStringErrors.Key != 0)
                            {
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", enumStringErrors.Key, enumStringErrors.Value), Name, "Status"), 
                                                                FullNameDocument, GetEditorReference("Status")));
                                validate = false;
                            }
                        }
                    }

                    enumTagStringErrors.Dispose();
                    enumTagStringErrors = null;
                }

                // All collected units are compiled in one go. Each compiler error becomes a
                // message whose reference is that error's line number rather than a field name.
                if (!compilerDll.Compile(true))
                {
                    foreach (var unit in compilerDll.Errors)
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, unit.Error, Name, "Compiler"), 
                                                    FullNameDocument, unit.Line.ToString()));

                    validate = false;
                }

                // Factory and compiler are built per call, so they are released here before the
                // result is returned.
                factoryDll.Dispose();
                factoryDll = null;

                // The compiler's units are cleared before it is disposed.
                compilerDll.Clear();
                compilerDll.Dispose();
                compilerDll = null;

                return validate;
            }

            // This is the non-detailed path. It skips the base checks and tag scanning and only
            // compiles the document's own logic objects.
            LogicalFactory factory = new LogicalFactory();
            ILogicalCompiler compiler = factory.CreateCompiler(true);

            compiler.GenerateDll = false;

            // Called before enableLogic is added to the compiler below.
            CreateEnableLogic();

            // Per-property logic is compiled only for MultiPath drivers. EnsurePropsLogic runs
            // first so that the entry is populated before it is added; it is read again because
            // item holds the value from before.
            if (Type == DriverTypes.MultiPath)
            {
                foreach (var item in propsDocumentLogics)
                {
                    EnsurePropsLogic(item.Key);
                    compiler.Units.Add(propsDocumentLogics[item.Key]);
                }
            }

            // The enable unit goes in after any per-property units.
            compiler.Units.Add(enableLogic);

            // Unlike the detailed path, this compiler is given the document's Name and Folder
            // before compiling.
            compiler.Name = Name;
            compiler.Path = Folder;

            // Compiler errors are reported as in the detailed path, with the error line as the
            // reference.
            if (!compiler.Compile(true))
            {
                foreach (var unit in compiler.Errors)
                    errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, unit.Error, Name, "Compiler"), 
                                                FullNameDocument, unit.Line.ToString()));

                validate = false;
            }

            factory.Dispose();
            factory = null;

            // Cleanup mirrors the detailed path: units are cleared, then the compiler is disposed.
            compiler.Clear();
            compiler.Dispose();
            compiler = null;

            return validate;
        }
    }
}
