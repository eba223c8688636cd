/*
 * Compiles generated logic code at runtime with Microsoft.CodeAnalysis and reports compile errors
 * against the logical units they came from. Compile asks BuildCode for the full class source. It
 * cuts off the last two closing braces, adds one stub method for each service document found under
 * the service path, closes the code again and emits it with any extra sources. A failed emit's
 * diagnostics are mapped back to unit-relative lines through AddError and the line arithmetic it
 * shares with Compile. LogErrors then reads the identifier matches and error ids that Compile
 * gathered, and Compile clears them afterwards. CompileTemplate builds the same code but loads the
 * emitted assembly and hands the created instance to units that have no compiled object yet.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Kernel.Logic
{
    /// <summary>
    /// Runtime version of LogicalCompiler, uses Microsoft.CodeAnalysis for compilation
    /// </summary>
    public class LogicalCompilerScript : LogicalCompiler
    {
        /// <summary>
        /// Set to true in Compile right after BuildCode returns, even when parse errors follow;
        /// nothing shown resets it to false.
        /// </summary>
        private bool m_codeBuilded;

        /// <summary>
        /// Each value is appended to AdditionalSourceCode and compiled next to the generated code
        /// on every Compile and CompileTemplate call.
        /// </summary>
        private Dictionary<string, string> m_netControlsSourceCode = new Dictionary<string, string>();

        /// <summary>
        /// Gets the NET controls source code.
        /// </summary>
        /// <value>
        /// The NET controls source code.
        /// </value>
        public Dictionary<string, string> NetControlsSourceCode
        {
            get { return m_netControlsSourceCode; }
        }

        public bool CodeBuilded
        {
            get { return m_codeBuilded; }
        }

        /// <summary>
        /// Add error in LogicalUnit
        /// </summary>
        /// <param name="line">Line of code</param>
        /// <param name="error">compile error message</param>
        /// <param name="compiler">Logical compiler asociated</param>
        protected override void AddError(int line, string error, ILogicalCompiler compiler)
        {
            // The line is a line of the whole generated file, so the owning unit is looked up
            // first and the line is then made relative to that unit's own code.
            ILogicalUnit unit = FindUnitByLine(line);
            if (unit != null)
            {
                int unitErrorLine = GetUnitErrorLine(line);
                int lineError = line - unitErrorLine - GetUpdateRegisteredEventsCount(line - unitErrorLine, unit.ParsedCode) - (unit.FunctionHeader.Split('\n').Length - 1) + 1;
                this.AddErrorUnit(unit, lineError, error, compiler);
                return;
            }
            // With no owning unit, the error is logged at once under the compiler name (or empty)
            // and stored with a null unit and line -1.
            MessageData data = new MessageData(error, Name != null ? Name : "");
            Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, data);
            this.AddErrorUnit(null, -1, error, compiler);
        }

        /// <summary>
        /// Logs the errors.
        /// </summary>
        protected override void LogErrors()
        {
            // Logging is skipped entirely while error logging is disabled or while the whole
            // application is being validated.
            if (!_canLogErrors)
                return;

            if (LogicalCompiler.ValidatingApplication)
                return;

            int lineOffSet = 0;

            MessageData messageData;
            foreach (ICompilationError error in _errors)
            {
                // For unit errors this is the unit-relative line that AddError computed; for
                // unit-less errors it is -1.
                lineOffSet = error.Line;

                if (error.Unit == null)
                {
                    // Unit-less errors point at the script editor by compiler name only.
                    Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(error.Error, _name, new ScriptGraphicEditorReference(_name, lineOffSet, "", null)));
                    continue;
                }

                string gameObjectName = "";

                // The object name comes from the parent object of graphic unit types and stays
                // empty for other units or when no parent name is set.
                if (error.Unit is GLogicalUnit || error.Unit is GLogicalUnitItem || error.Unit is GLogicalExpr || error.Unit is GLogicalExprItem)
                    gameObjectName = ((GLogicalUnit)error.Unit).ParentObjectName != null ? ((GLogicalUnit)error.Unit).ParentObjectName : "";

                if (gameObjectName.StartsWith("UOChild_"))
                    return;

                // At runtime the message names the function with the compiler name as prefix, e.g.
                // compiler "Door" and function "Open" give "Door_Open"; with an empty compiler
                // name the function name stands alone.
                if (RuntimeConfiguration.Program.IsRuntime)
                {
                    string errorFunction = error.Unit.FunctionName;

                    if (error.Compiler.Name != "")
                        errorFunction = error.Compiler.Name + "_" + error.Unit.FunctionName;

                    messageData = new MessageData(string.Format(StringTable.Runtime_CompileErrors, error.Error, errorFunction), errorFunction, new RuntimeReference() { Source = RuntimeSource.Graphics });
                }
                else
                {
                    // TranslateError works from the diagnostic ids and quoted identifiers that
                    // Compile collected, and the raw compiler message is used when it yields
                    // nothing.
                    string errorTranslated = TranslateError(_errorList, error, matches);

                    if (String.IsNullOrEmpty(errorTranslated))
                        errorTranslated = error.Error;

                    string key = String.Format(StringTable.GeneralValidation_Error, errorTranslated, gameObjectName, error.Unit.FunctionName);

                    string nameObject = error.Compiler.Name != "" ? error.Compiler.Name : error.Unit.FunctionName;

                    // Trigger compilers refer the user to the events editor; every other editor
                    // type refers to the graphic script editor at the error line.
                    if (error.Compiler.EditorType == "Trigger")
                        messageData = new MessageData(key, nameObject, null, Path, new EventsEditorReference());
                    else
                        messageData = new MessageData(key, nameObject, null, Path, new ScriptGraphicEditorReference(gameObjectName, lineOffSet, error.Unit.FunctionName, null));
                }

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, messageData);
            }
        }

        /// <summary>
        /// Compile this logical unit.
        /// </summary>
        /// <param name="addServicesSignatures">if set to <c>true</c> [add services signatures].</param>
        /// <returns>
        /// True => All events compiled, False => Errors
        /// </returns>
        public override bool Compile(bool addServicesSignatures = true)
        {
            bool autoRefresh = true;
            bool result = false;

            try
            {
                // Earlier errors are cleared so that each call reports only its own results.
                Errors.Clear();

                IList<string> services = new List<string>();

                String path, pathTemp;
                List<ILogicalUnit> parsedUnits = new List<ILogicalUnit>();

                // BuildCode fills parsedUnits with units that failed to parse. If it holds any,
                // each unit's message is logged and compiling stops with false.
                string fullCode = BuildCode(_name == null ? "Tmp" : _name, parsedUnits);

                m_codeBuilded = true;

                if (parsedUnits != null && parsedUnits.Count > 0)
                {
                    foreach (ILogicalUnit unit in parsedUnits)
                    {
                        Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(unit.ErrorMessage, unit.FunctionName));
                    }

                    return false;
                }

                String code = fullCode;

                // These two searches find the second-to-last closing brace. Cutting the code there
                // removes the last two braces, so stub methods can be inserted inside the class
                // before both braces are written back.
                int index = code.LastIndexOf("}");
                code = code.Substring(0, index);

                index = code.LastIndexOf("}");

                path = Paths.ServicePath;

                GetDocuments(path, services);

                string serviceCodes = "";

                for (int i = 0; i < services.Count(); i++)
                {
                    // A service whose name matches the first unit's function name, ignoring case,
                    // gets no stub. With no units, no stubs are added at all.
                    if (Units.Count > 0 && ((LogicalUnit)Units[0]).FunctionName.ToUpper().CompareTo(services[i].ToUpper()) != 0)
                    {
                        serviceCodes += "public void " + services[i] + "(ILogicalUnit sender) {Kernel.AppClient.RunServiceClientHelper.RunServiceClient(\"" + services[i] + "\");}" + "\n\n";
                    }
                }

                code = fullCode;
                code = code.Substring(0, index);
                code = code + serviceCodes + "}\r\n}\n";

                // The compiled text is whatever ParseServiceLine returns for the assembled code.
                fullCode = ParseServiceLine(code);

                if (NetControlsSourceCode.Count > 0)
                {
                    foreach (var sourceCodePair in NetControlsSourceCode)
                    {
                        AdditionalSourceCode.Add(sourceCodePair.Value);
                    }
                }

                // Extra sources come first and the generated class comes last in the compile list.
                List<string> sourceCodeList = new List<string>(AdditionalSourceCode);
                sourceCodeList.Add(fullCode);

                pathTemp = CompilerFile + ".temp";

                EmitResult eResult;

                // The shared lock serialises emitting and writing the output file between
                // compilers that use the same locker.
                lock (locker)
                {
                    if (File.Exists(pathTemp))
                        File.Delete(pathTemp);

                    using (MemoryStream memStream = new MemoryStream())
                    {
                        // The stream is written to CompilerFile only when GenerateDll is set and
                        // the emit succeeded, so a failed emit keeps the existing file.
                        eResult = GenerateCode(sourceCodeList).Emit(memStream);

                        // With GenerateDll off, the assembly exists only in memory and is
                        // discarded when the stream is disposed.
                        if (GenerateDll && eResult != null && eResult.Success)
                        {
                            FileStream dllStream = File.Create(CompilerFile);
                            memStream.WriteTo(dllStream);
                            dllStream.Flush();
                            dllStream.Close();
                        }
                    }
                }

                if (eResult != null)
                {
                    if (eResult.Success)
                    {
                        LogWarnings();
                        // autoRefresh is always true here, so a successful emit makes the result
                        // true.
                        result |= autoRefresh;
                    }
                    else
                    {
                        // Only errors and warnings treated as errors are mapped. Plain warnings
                        // are left to LogWarnings.
                        var diagnostics = eResult.Diagnostics.Where(diagnostic =>
                                diagnostic.Severity == Microsoft.CodeAnalysis.DiagnosticSeverity.Error ||
                                diagnostic.IsWarningAsError).ToList();

                        foreach (Diagnostic error in diagnostics)
                        {
                            int lineres = GetLine(error);
                            GetLineCharacter(error);

                            ILogicalUnit unit = FindUnitByLine(lineres);

                            if (matches == null)
                                matches = new List<string[]>();

                            // The quoted identifiers of each message, e.g. 'foo' in "The name
                            // 'foo' does not exist", are stored in step with the diagnostic id
                            // added to _errorList below.
                            matches.Add(Regex.Matches(error.GetMessage(), "'[a-zA-Z_0-9]+'").OfType<Match>().Select(m => m.Value).ToArray());

                            if (_errorList == null)
                                _errorList = new List<string>();

                            _errorList.Add(error.Id);

                            // parsedUnits is empty at this point, so it is reused to track which
                            // units have already reported an error. Only a unit's first diagnostic
                            // goes through AddError. Later ones are stored directly with the same
                            // line mapping. For a null unit, only the first unit-less diagnostic
                            // is reported, because null is then already in the list.
                            if (!parsedUnits.Contains(unit))
                            {
                                AddError(lineres, error.GetMessage(), this);
                                parsedUnits.Add(unit);
                            }
                            else if (unit != null)
                            {
                                int msgLine = GetUnitErrorLine(lineres);

                                int compIndex = unit.FunctionHeader.Split('\n').Length - 1;

                                lineres = lineres - msgLine - GetUpdateRegisteredEventsCount(lineres - msgLine, unit.ParsedCode) - compIndex + 1;

                                _allErrors.Add(new LogicalCompiler.CompilationError(unit, lineres, error.GetMessage(), this));
                            }
                        }

                        // LogErrors must run before the collections below are cleared, since it
                        // reads matches and _errorList.
                        LogErrors();
                        LogWarnings();
                    }
                }

                // Resetting these fields keeps a later call from translating errors against stale
                // ids or matches.
                if (File.Exists(pathTemp))
                    File.Delete(pathTemp);

                if (parsedUnits != null)
                {
                    parsedUnits.Clear();
                    parsedUnits = null;
                }

                if (_errorList != null)
                {
                    _errorList.Clear();
                    _errorList = null;
                }

                if (matches != null)
                {
                    matches.Clear();
                    matches = null;
                }

                if (services != null)
                {
                    services.Clear();
                    services = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception during building, emitting or mapping is logged and makes the call
                // return false.
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex);
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Compile all templated object including compiled object in units that references to
        /// </summary>
        /// <param name="units">Logical units defined in the template</param>
        /// <returns></returns>
        public override bool CompileTemplate(List<ILogicalUnit> units)
        {

            // Unlike Compile, this method has no exception handler, so failures reach the caller.
            bool autoRefresh = true, result = false;
            int index;

            Errors.Clear();

            IList<string> services = new List<string>();

            string path, pathTemp;

            List<ILogicalUnit> parsedUnits = new List<ILogicalUnit>();

            // Units that fail to parse are not checked here; compiling goes on regardless.
            string fullCode = this.BuildCode(_name == null ? "Tmp" : _name, parsedUnits);

            string code = fullCode;

            index = code.LastIndexOf("}");
            code = code.Substring(0, index);

            index = code.LastIndexOf("}");

            path = Paths.ServicePath;

            this.GetDocuments(path, services);

            string serviceCodes = "";

            for (int i = 0; i < services.Count(); i++)
            {
                // As in Compile, with no units no stubs are added.
                if (Units.Count > 0 && ((LogicalUnit)Units[0]).FunctionName.ToUpper().CompareTo(services[i].ToUpper()) != 0)
                {
                    serviceCodes += "public void " + services[i] + "(ILogicalUnit sender) {Kernel.AppClient.RunServiceClientHelper.RunServiceClient(\"" + services[i] + "\");}" + "\n\n";
                }
            }

            code = fullCode;
            code = code.Substring(0, index);
            code = code + serviceCodes + "}\r\n}\n";

            fullCode = ParseServiceLine(code);

            if (NetControlsSourceCode.Count > 0)
            {
                foreach (var sourceCodePair in NetControlsSourceCode)
                {
                    AdditionalSourceCode.Add(sourceCodePair.Value);
                }
            }

            List<string> sourceCodeList = new List<string>(AdditionalSourceCode);
            sourceCodeList.Add(fullCode);

            pathTemp = CompilerFile + ".temp";

            // An existing output file is copied to the temp path before emitting and removed again
            // once the emit is done.
            if (File.Exists(CompilerFile))
            {
                if (File.Exists(pathTemp))
                    File.Delete(pathTemp);

                File.Copy(CompilerFile, pathTemp);
            }

            lock (locker)
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    EmitResult eResult = this.GenerateCode(fullCode).Emit(memStream);

                    if (eResult != null && eResult.Success)
                    {
                        result |= autoRefresh;

                        // The emitted bytes are loaded as a new assembly, and the class is created
                        // by name with case ignored.
                        object obj = Assembly.Load(memStream.ToArray()).CreateInstance("ValroVo.CustomLogic." + Name, true);

                        if (obj != null)
                        {
                            // Only units without a compiled object receive it, so existing
                            // compiled objects are kept. All receiving units share this one
                            // instance.
                            foreach (ILogicalUnit unit in units)
                            {
                                if (unit.CompiledObject == null)
                                    unit.CompiledObject = obj;
                            }
                        }
                    }
                    else
                    {
                        // On failure only one template error is logged, and the diagnostics are
                        // not mapped to units.
                        string key = String.Format(StringTable.Compile_Template_Error, Name);
                        RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, key);
                    }
                }
            }

            if (File.Exists(pathTemp))
                File.Delete(pathTemp);

            // The temporary lists are cleared before returning, as in Compile.
            if (parsedUnits != null)
            {
                parsedUnits.Clear();
                parsedUnits = null;
            }

            if (services != null)
            {
                services.Clear();
                services = null;
            }

            return result;
        }
    }
}
