/*
 * Turns a list of logical units into one generated C# class, compiles it in memory with Roslyn,
 * can write the result as a DLL under the project path, and loads it back to create the instance
 * the units run against. BuildCode and BuildCodeEx put together the header, a partial class with
 * the configured interfaces, each unit's parsed code and the footer, and record in _startLines the
 * line where each unit begins. FindUnitByLine and GetUnitErrorLine use those lines to map compiler
 * diagnostics back to units. Compile adds service stubs, rewrites service calls and emits under a
 * static lock; on failure it records errors, rebuilds with the failing units replaced by their
 * default code, and logs. Load goes through a static cache keyed by path, creates the class
 * instance, raises ClassLoadEvent and hands the instance to the units. The static flags
 * ValidatingApplication and CompilingApplication are shared by all instances and decide whether
 * DLLs are written and errors logged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.AppClient;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Emit;
using Microsoft.CodeAnalysis.Text;

namespace Kernel.Logic
{
    /// <summary>
    /// Holds one compiled script class: its units, its imports, the line map between generated code
    /// and units, and the errors gathered from building and compiling. The loaded instance of the
    /// class is kept in _compiledObject.
    /// </summary>
    public class LogicalCompiler : ILogicalCompiler, IDisposable
    {
        /// <summary>
        /// Name-to-type map that BuildCodeEx hands to every unit as UnitObjects before the unit's
        /// code is parsed.
        /// </summary>
        public Dictionary<string, Type> Objects
        {
            get
            {
                return _objects;
            }
            set
            {
                _objects = value;
            }
        }


        /// <summary>
        /// Token lists keyed by type; BuildCodeEx merges them into each unit's uPropAndMethods
        /// before that unit is parsed.
        /// </summary>
        public Dictionary<Type, List<string>> PropAndMethods
        {
            get
            {
                return _propAndMethods;
            }
            set
            {
                var a = _propAndMethods;
            }
        }

        /// <summary>
        /// Every collection starts out empty rather than null, because BuildCodeEx returns an empty
        /// string as soon as _startLines, Interfaces or _units is null.
        /// </summary>
        public LogicalCompiler()
        {
            _units = new List<ILogicalUnit>();
            _startLines = new List<int>();
            _canLogErrors = true;
            // The project path is stored straight into the field, so the trailing-separator
            // handling of the Path setter is not applied here.
            _path = Paths.ProjectPath;
            _editorType = "";
            m_vAdditionalHeaders = new string[0];
            m_vInterfaces = new string[0];
            _errorList = new List<string>();
            _objects = new Dictionary<string, Type>();
            _propAndMethods = new Dictionary<Type, List<string>>();
            matches = new List<string[]>();
            _errors = new List<ICompilationError>();
            _allErrors = new List<ICompilationError>();
            _additionalSourceCode = new List<string>();
            // Header opens this namespace and ClassName is built from it, so the two must agree
            // for Load's CreateInstance to find the generated class.
            ThisNamespace = "ValroVo.CustomLogic";
            _imps = new List<string>();
            _screenTagsDic = new Dictionary<string, string>();
        }

        /// <summary>
        /// The static defaults apply to every instance. locker is a string literal that Compile
        /// locks on, so emits and error rebuilds from all compilers run one at a time.
        /// </summary>
        static LogicalCompiler()
        {
            ValidatingApplication = false;
            CompilingApplication = false;
            LogicalCompiler.locker = "LogicalCompilerLocker";
            LogicalCompiler._assemblyCache = new Dictionary<string, Assembly>();
        }

        /// <summary>
        /// Builds the full source text. On the first pass errorUnits is null and every unit's
        /// ParsedCode is emitted. On a retry pass, units already listed in errorUnits get their
        /// DefaultCode instead, and units that now throw are appended to the list. For each emitted
        /// unit, the 1-based line where it starts is recorded in _startLines and in unit.Line.
        /// </summary>
        protected string BuildCodeEx(string name, List<ILogicalUnit> errorUnits)
        {
            // A compiler after Clear or Dispose has these fields nulled, so it yields empty source
            // instead of throwing.
            if (this._startLines == null || this.Interfaces == null || this._units == null)
            {
                return "";
            }
            // The line map is rebuilt from scratch on each call, because the retry pass can shift
            // where units begin.
            this._startLines.Clear();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(this.Header);
            // With name "Pump" and Interfaces ["IA", "IB"], this builds "public partial class Pump
            // : IA, IB{".
            string text = string.Format("public partial class {0}", name);
            for (int i = 0; i < this.Interfaces.Length; i++)
            {
                if (i == 0)
                {
                    text = text + " : " + this.Interfaces[i];
                }
                else
                {
                    text = text + ", " + this.Interfaces[i];
                }
            }
            text += "{";
            stringBuilder.AppendLine(text);
            int lineCount = this.GetLineCount(stringBuilder.ToString());
            for (int j = 0; j < this._units.Count; j++)
            {
                if (this._units[j] != null)
                {
                    try
                    {
                        // Units that failed on the earlier pass get only their default code and no
                        // start line.
                        if (errorUnits != null && errorUnits.Contains(this._units[j]))
                        {
                            stringBuilder.AppendLine(this._units[j].DefaultCode);
                            continue;
                        }
                        // The start line is recorded before ParsedCode is read, so it is already
                        // in the list if parsing throws.
                        this._startLines.Add(lineCount);
                        try
                        {
                            this._units[j].ScreenTagsDic = this.ScreenTagsDic;
                            this._units[j].UnitObjects = this.Objects;

                            // Every key added in this loop points to this same list object, and
                            // the list keeps growing as later types are visited. Each added key
                            // therefore ends up holding the distinct tokens of all types. Keys the
                            // unit already has are left untouched.
                            List<string> lstAllMatchToken = new List<string>();

                            if (_units[j].uPropAndMethods == null)
                                _units[j].uPropAndMethods = new Dictionary<Type, List<string>>();

                            foreach (var item in PropAndMethods)
                            {
                                foreach (var item2 in item.Value)
                                {
                                    if (!lstAllMatchToken.Contains(item2))
                                    {
                                        lstAllMatchToken.Add(item2);
                                    }
                                }

                                if (!_units[j].uPropAndMethods.ContainsKey(item.Key))
                                {
                                    _units[j].uPropAndMethods.Add(item.Key, lstAllMatchToken);
                                }
                            }

                            // Reading ParsedCode runs the unit's parser, which can throw the typed
                            // exceptions caught below.
                            string parsedCode = this._units[j].ParsedCode;
                            this._units[j].Line = lineCount;
                            // Advances the start line by the unit's own line count. A 10-line unit
                            // starting at 15 moves the next start to 25, because AppendLine adds
                            // the line break that GetLineCount does not count.
                            lineCount += this.GetLineCount(parsedCode);
                            stringBuilder.AppendLine(parsedCode);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            // The parser message is kept on the unit, and the exception is
                            // rethrown so the typed handlers below can record it.
                            this._units[j].ErrorMessage = ex.Message;
                            int lastStartIndex = this._startLines.Count - 1;
                            if (lineCount < this._startLines[lastStartIndex])
                            {
                                this._startLines.RemoveAt(lastStartIndex);
                            }
                            throw;
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // Thread aborts are rethrown so the generic handler below cannot swallow
                        // them.
                        throw;
                    }
                    catch (ExprException ex2)
                    {
                        this.AddErrorUnit(this._units[j], this._units[j].Line - this._units[j].FunctionHeader.Split(new char[] { '\n' }).Length, ex2.Message, this);
                        if (errorUnits != null)
                        {
                            errorUnits.Add(this._units[j]);
                        }
                    }
                    catch (ConditionRequiredException ex3)
                    {
                        // These parser exceptions carry their own line, which is adjusted by the
                        // header length minus one. GetLine 5 with a 3-line header gives 3.
                        this.AddErrorUnit(this._units[j], ex3.GetLine() - (this._units[j].FunctionHeader.Split(new char[] { '\n' }).Length - 1), ex3.Message, this);
                        if (errorUnits != null)
                        {
                            errorUnits.Add(this._units[j]);
                        }
                    }
                    catch (ExpectedTagTypeException ex4)
                    {
                        this.AddErrorUnit(this._units[j], ex4.GetLine() - (this._units[j].FunctionHeader.Split(new char[] { '\n' }).Length - 1), ex4.Message, this);
                        if (errorUnits != null)
                        {
                            errorUnits.Add(this._units[j]);
                        }
                    }
                    catch (UnexpectedTagTypeException ex5)
                    {
                        this.AddErrorUnit(this._units[j], ex5.GetLine() - (this._units[j].FunctionHeader.Split(new char[] { '\n' }).Length - 1), ex5.Message, this);
                        if (errorUnits != null)
                        {
                            errorUnits.Add(this._units[j]);
                        }
                    }
                    catch (InvalidTagPropertyException ex6)
                    {
                        this.AddErrorUnit(this._units[j], ex6.GetLine() - (this._units[j].FunctionHeader.Split(new char[] { '\n' }).Length - 1), ex6.Message, this);
                        if (errorUnits != null)
                        {
                            errorUnits.Add(this._units[j]);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Other failures are only debug-logged on the retry pass, where the unit
                        // is marked as failed. On the first pass they become an error with no line
                        // (-1).
                        if (errorUnits != null)
                        {
                            Logger.Log(LogLevel.MessageSeverity.Debug, new MessageData(StringTable.BuildCode_Exception, ex, name));
                            errorUnits.Add(this._units[j]);
                        }
                        else
                        {
                            this._errors.Add(new LogicalCompiler.CompilationError(this._units[j], -1, ex.Message, this));
                        }
                    }
                }
            }
            // This brace closes the class. The footer then closes the namespace opened by Header.
            stringBuilder.AppendLine("}");
            stringBuilder.AppendLine(this.Footer);
            // The static OnCompiled handlers run after every build, including the retry build
            // inside Compile.
            if (LogicalCompiler.OnCompiled != null)
            {
                LogicalCompiler.OnCompiled(this);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Any registration with the same method and target is removed first, so a handler runs at
        /// most once per build.
        /// </summary>
        public static void RegisterOnCompiled(LogicalCompiler.MsgHandler handler)
        {
            if (LogicalCompiler.OnCompiled == null)
            {
                LogicalCompiler.OnCompiled += handler;
            }
            else
            {
                LogicalCompiler.UnregisterOnCompiled(handler);
                LogicalCompiler.OnCompiled += handler;
            }
        }

        /// <summary>
        /// Delegates are matched by method and target, so a handler passed as a new delegate
        /// instance still removes the earlier registration.
        /// </summary>
        public static void UnregisterOnCompiled(LogicalCompiler.MsgHandler handler)
        {
            if (LogicalCompiler.OnCompiled != null)
            {
                foreach (Delegate @delegate in LogicalCompiler.OnCompiled.GetInvocationList())
                {
                    if (@delegate.Method == handler.Method && @delegate.Target == handler.Target)
                    {
                        LogicalCompiler.OnCompiled -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps BuildCodeEx so that any failure it lets through is logged against CompilerFile and
        /// results in empty source instead of an exception.
        /// </summary>
        protected virtual string BuildCode(string name, List<ILogicalUnit> errorUnits)
        {
            string result;
            try
            {
                result = this.BuildCodeEx(name, errorUnits);
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.AssemblyLoadError, this.CompilerFile, ex.Message));
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Builds the using block. It has fixed namespaces, Windows Forms on Windows only, and one
        /// line per script reference. A reference key "libs/Foo.Bar.dll" with no value gives "using
        /// Foo.Bar;"; with value "FB" it gives "using FB = Foo.Bar;". It ends by opening the
        /// namespace that Footer closes.
        /// </summary>
        protected virtual string Header
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("using System;");
                stringBuilder.AppendLine("using System.Text;");
                stringBuilder.AppendLine("using System.IO;");
                stringBuilder.AppendLine("using System.Data.SqlClient;");
                stringBuilder.AppendLine("using System.Data.Odbc;");
                stringBuilder.AppendLine("using Kernel;");
                stringBuilder.AppendLine("using Kernel.Tag;");
                stringBuilder.AppendLine("using Kernel.Logic;");
                stringBuilder.AppendLine("using ZentaDex.Libs;");
                stringBuilder.AppendLine("using System.Collections.Generic;");
                stringBuilder.AppendLine("using ServiceCommonTypes.Tags;");
                stringBuilder.AppendLine("using System.Linq;");
                stringBuilder.AppendLine("using LanguageEditor;");
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    stringBuilder.AppendLine("using System.Windows.Forms;");
                }
                foreach (var item in ProjectSettingsHandler.ScriptReferences)
                {
                    if (string.IsNullOrEmpty(item.Value))
                    {
                        stringBuilder.AppendLine(string.Format("using {0};", System.IO.Path.GetFileNameWithoutExtension(item.Key)));
                    }
                    else
                    {
                        stringBuilder.AppendLine(string.Format("using {0} = {1};", item.Value, System.IO.Path.GetFileNameWithoutExtension(item.Key)));
                    }
                }
                // The ValroVo namespace, the additional headers and the numeric library
                // namespaces are added only when the user-function library is among the imports.
                if (this.ImportList.Contains(System.IO.Path.Combine(Paths.FunctionLibraryPath, "ValroVo.CustomLogic.UserFunction.dll")))
                {
                    stringBuilder.AppendLine("using ValroVo;");
                    for (int i = 0; i < this.AdditionalHeaders.Length; i++)
                    {
                        stringBuilder.AppendLine(string.Format("using {0};", this.AdditionalHeaders[i]));
                    }
                    // The numeric library is loaded from disk each time Header is read, and each
                    // distinct namespace among its types is imported once.
                    if (ProjectSettingsHandler.UseNumericDll && File.Exists(Paths.DotNumericsPath))
                    {
                        List<string> namespaces = new List<string>();
                        Type[] types = Assembly.LoadFile(Paths.DotNumericsPath).GetTypes();
                        for (int j = 0; j < types.Length; j++)
                        {
                            Type type = types[j];
                            if (!namespaces.Contains(type.Namespace))
                            {
                                namespaces.Add(type.Namespace);
                            }
                        }
                        foreach (string ns in namespaces)
                        {
                            stringBuilder.AppendLine(string.Format("using {0};", ns));
                        }
                    }
                }
                // The doubled braces are format escapes, so the line ends with a single opening
                // brace.
                stringBuilder.AppendLine(string.Format("namespace {0}{{", this.ThisNamespace));
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Closes the namespace opened at the end of Header. BuildCodeEx closes the class itself
        /// just before appending this.
        /// </summary>
        protected virtual string Footer
        {
            get
            {
                return "}";
            }
        }

        /// <summary>
        /// Extra namespaces that Header imports only when the user-function library is among the
        /// imports.
        /// </summary>
        public string[] AdditionalHeaders
        {
            get
            {
                return this.m_vAdditionalHeaders;
            }
            set
            {
                this.m_vAdditionalHeaders = value;
            }
        }

        /// <summary>
        /// Base types listed after the class name, in order. An empty array gives a class with no
        /// base list.
        /// </summary>
        public string[] Interfaces
        {
            get
            {
                return this.m_vInterfaces;
            }
            set
            {
                this.m_vInterfaces = value;
            }
        }

        /// <summary>
        /// Opaque editor object; Dispose disposes it only if it implements IDisposable.
        /// </summary>
        public object Pane
        {
            get
            {
                return this._pane;
            }
            set
            {
                this._pane = value;
            }
        }

        public object UIObject
        {
            get
            {
                return this._uiObject;
            }
            set
            {
                this._uiObject = value;
            }
        }

        /// <summary>
        /// Shared with every unit during BuildCodeEx; Clear and Dispose drop it.
        /// </summary>
        public Dictionary<string, string> ScreenTagsDic
        {
            get
            {
                return this._screenTagsDic;
            }
            set
            {
                this._screenTagsDic = value;
            }
        }

        protected int GetUpdateRegisteredEventsCount(int line, string parsedCode)
        {
            int result = 0;
            string[] array = parsedCode.Split(new char[]
            {
                '\n'
            });
            for (int i = 0; i < array.Length; i++)
            {
                if (i > line)
                {
                    break;
                }
                if (array[i].Contains("UpdateRegisteredEvents"))
                {
                    result++;
                }
            }
            return result;
        }

        protected int GetUnitErrorLine(int line)
        {
            if (this._startLines != null)
            {
                for (int i = this._startLines.Count; i > 0; i--)
                {
                    if (this._startLines[i - 1] <= line)
                    {
                        return this._startLines[i - 1];
                    }
                }
            }
            return 0;
        }

        protected ILogicalUnit FindUnitByLine(int line)
        {
            if (this._startLines != null)
            {
                for (int i = this._startLines.Count; i > 0; i--)
                {
                    if (this._startLines[i - 1] <= line)
                    {
                        return this._units[i - 1];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Number of '\n' characters plus one, so an empty string counts as one line.
        /// </summary>
        protected int GetLineCount(string s)
        {
            return s.Split(new char[]
            {
                '\n'
            }).Length;
        }

        protected virtual void AddError(int line, string error, ILogicalCompiler compiler)
        {
            ILogicalUnit unit = this.FindUnitByLine(line);
            if (unit != null)
            {
                this.AddErrorUnit(unit, line - this.GetUnitErrorLine(line), error, compiler);
                return;
            }
            MessageData messageData = new MessageData(error, (this.Name != null) ? this.Name : "");
            Logger.Log(LogLevel.MessageSeverity.Debug, messageData);
            this.AddErrorUnit(null, -1, error, compiler);
        }

        /// <summary>
        /// _errors skips an entry that has the same unit, text and line as one already there.
        /// _allErrors keeps every entry, so it can hold repeats.
        /// </summary>
        protected void AddErrorUnit(ILogicalUnit unit, int line, string error, ILogicalCompiler compiler)
        {
            LogicalCompiler.CompilationError compilationError = new LogicalCompiler.CompilationError(unit, line, error, compiler);
            if (!this._errors.Exists((ICompilationError e) => e.Unit == unit && e.Error.Equals(error) && e.Line == line))
            {
                this._errors.Add(compilationError);
            }
            this._allErrors.Add(compilationError);
        }

        /// <summary>
        /// Looks up the resource "CompilerE_" plus the code at this error's index in err, and
        /// formats it with the matching entry of match. A missing resource gives an empty string.
        /// Any exception, such as a null list or an index past its end, falls back to the raw
        /// compiler message.
        /// </summary>
        protected string TranslateError(List<string> err, ICompilationError e, List<string[]> match)
        {
            string result;
            try
            {
                string @string = StringTable.ResourceManager.GetString("CompilerE_" + err[this._errors.IndexOf(e)], StringTable.Culture);
                if (@string == null)
                {
                    result = "";
                }
                else if (this.matches.Count == 1 && this.matches[0].Length == 0)
                {
                    result = @string;
                }
                else
                {
                    result = string.Format(@string, match[this._errors.IndexOf(e)]);
                }
            }
            catch (Exception)
            {
                result = e.Error;
            }
            return result;
        }

        /// <summary>
        /// Sends each recorded error to the logger once, unless the application is being validated
        /// or logging is off. Each logged error is marked ErrorLogged. The message reference
        /// depends on the editor type: events editor for "Trigger", script editor with a column
        /// range for "Service", tunneling editor for "Tunneling", and a plain script reference
        /// otherwise.
        /// </summary>
        protected virtual void LogErrors()
        {
            if (ValidatingApplication)
            {
                return;
            }
            if (!_canLogErrors)
            {
                return;
            }
            int row = 0;
            foreach (ICompilationError error in _errors)
            {
                row = error.Line;
                if (error.Unit == null)
                {
                    // Errors with no unit cannot be tied to a function, so only the line is
                    // referenced.
                    Logger.Log(LogLevel.MessageSeverity.Debug, new MessageData(error.Error, _name, new ScriptEditorReference(row)));
                    error.ErrorLogged = true;
                    continue;
                }
                MessageData messageData = null;
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    // At runtime the caption joins compiler and function names. "Pump" and "Start"
                    // give "Pump_Start"; an empty compiler name gives just "Start".
                    string caption = error.Compiler.Name == "" ? error.Unit.FunctionName : error.Compiler.Name + "_" + error.Unit.FunctionName;
                    messageData = new MessageData(string.Format(StringTable.Runtime_CompileErrors, error.Error, caption), caption, new RuntimeReference { Source = RuntimeSource.Graphics });
                }
                else
                {
                    // Empty when no translation exists, in which case each branch below falls back
                    // to the raw compiler message.
                    string text = TranslateError(_errorList, error, matches);
                    if (error.Compiler.EditorType == "Trigger")
                    {
                        string info = string.IsNullOrEmpty(text) ? error.Error : text;
                        string caption = error.Compiler.Name == "" ? error.Unit.FunctionName : error.Compiler.Name;
                        string logstr = string.Format(StringTable.GeneralValidation_Error, info, caption,
                            error.Unit.FunctionName);
                        string comment = error.Compiler.Name == "" ? error.Unit.FunctionName : error.Compiler.Name;
                        messageData = new MessageData(logstr, comment, null, Path, new EventsEditorReference(null, error.Unit.Id));
                    }
                    else if (error.Compiler.EditorType == "Service")
                    {
                        string[] array = error.Unit.SourceCode.Split(new char[]
                        {
                            '\n'
                        });
                        if (row > 1)
                        {
                            row = row - 1;
                        }
                        int i = (row != 0) ? (row - 1) : 0;
                        int endColumn = (array.Length > 1 && array.Length > i) ? (array[i].Length - 1) : 0;
                        string logmsg = string.IsNullOrEmpty(text) ? error.Error : text;
                        // "ClassScriptBox" is treated like an empty name, so the function name is
                        // used as the title.
                        string title = (error.Compiler.Name == "" || error.Compiler.Name == "ClassScriptBox") ? error.Unit.FunctionName : error.Compiler.Name;
                        messageData = new MessageData(logmsg, title, row.ToString(), Path, new ScriptEditorReference(error.Unit.FunctionName, row, 0, endColumn));
                    }
                    else if (error.Compiler.EditorType == "Tunneling")
                    {
                        string message = error.Error;
                        if (!string.IsNullOrEmpty(text))
                        {
                            message = text;
                        }
                        string mergeText = error.Compiler.Name == "" ? error.Unit.FunctionName : error.Compiler.Name;
                        messageData = new MessageData(message, mergeText, null, Path, new TunnelingEditorReference(error.Unit.FunctionName, row));
                    }
                    else
                    {
                        string logmsg;
                        if (string.IsNullOrEmpty(text))
                        {
                            logmsg = error.Error;
                        }
                        else
                        {
                            logmsg = text;
                        }
                        string title = error.Compiler.Name == "" ? error.Unit.FunctionName : error.Compiler.Name;
                        messageData = new MessageData(logmsg, title, null, Path, new ScriptEditorReference(row));
                    }
                }
                Logger.Log(LogLevel.MessageSeverity.Debug, messageData);
                error.ErrorLogged = true;
            }
        }

        /// <summary>
        /// Logs the expression warnings gathered by each LogicalUnit at warning severity, under the
        /// same validation and logging switches as LogErrors. Units of other ILogicalUnit types are
        /// skipped.
        /// </summary>
        protected void LogWarnings()
        {
            if (ValidatingApplication)
            {
                return;
            }
            if (!this._canLogErrors)
            {
                return;
            }
            if (this._units != null)
            {
                foreach (ILogicalUnit unit in this._units)
                {
                    LogicalUnit logicalUnit = unit as LogicalUnit;
                    if (logicalUnit == null)
                    {
                        continue;
                    }
                    if (logicalUnit.UnitWarnings != null && logicalUnit.UnitWarnings.Count > 0)
                    {
                        using (List<ExpressionWarning>.Enumerator warningEnumerator = logicalUnit.UnitWarnings.GetEnumerator())
                        {
                            while (warningEnumerator.MoveNext())
                            {
                                ExpressionWarning expressionWarning = warningEnumerator.Current;
                                MessageData messageData = new MessageData(expressionWarning.Message, logicalUnit.FunctionName,
                                    new ScriptEditorReference(expressionWarning.Line));
                                Logger.Log(LogLevel.MessageSeverity.Warning, messageData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Full name of the generated class that Load asks the assembly to create, such as
        /// "ValroVo.CustomLogic.Pump" for the name "Pump".
        /// </summary>
        private string ClassName => string.Format("{0}.{1}", this.ThisNamespace, this._name);

        /// <summary>
        /// Returns a custom _baseFilename when one is set and differs from the default. Otherwise
        /// it stores and returns the default, "ValroVo.CustomLogic." plus the name, so "Pump" gives
        /// "ValroVo.CustomLogic.Pump".
        /// </summary>
        protected string BaseFileName
        {
            get
            {
                string result;
                if (!string.IsNullOrEmpty(this._baseFilename))
                {
                    if (this._baseFilename != "ValroVo.CustomLogic." + this._name)
                    {
                        result = this._baseFilename;
                        return result;
                    }
                }
                this._baseFilename = "ValroVo.CustomLogic." + this._name;
                result = this._baseFilename;
                return result;
            }
        }

        /// <summary>
        /// Plain concatenation, which relies on the Path setter having added a trailing separator.
        /// </summary>
        private string CompilerFileBase => this._path + this.BaseFileName;

        public string CompilerFile => this.CompilerFileBase + ".dll";

        public string DllFilename => this.BaseFileName + ".dll";

        /// <summary>
        /// Writing the DLL needs the instance switch. While the application is being validated, it
        /// also needs the static CompilingApplication flag.
        /// </summary>
        public bool GenerateDll
        {
            get
            {
                if (!this._generateDll)
                {
                    return false;
                }
                if (LogicalCompiler.ValidatingApplication)
                {
                    return LogicalCompiler.CompilingApplication;
                }
                return true;
            }
            set
            {
                this._generateDll = value;
            }
        }

        /// <summary>
        /// Static and shared by every compiler. When set, LogErrors and LogWarnings log nothing,
        /// and GenerateDll depends on CompilingApplication.
        /// </summary>
        public static bool ValidatingApplication
        {
            get
            {
                return LogicalCompiler._validatingApplication;
            }
            set
            {
                LogicalCompiler._validatingApplication = value;
            }
        }

        /// <summary>
        /// Matters only while ValidatingApplication is set; it then decides whether compilers write
        /// their DLLs.
        /// </summary>
        public static bool CompilingApplication
        {
            get
            {
                return LogicalCompiler._compilingApplication;
            }
            set
            {
                LogicalCompiler._compilingApplication = value;
            }
        }

        /// <summary>
        /// When false, LogErrors and LogWarnings return without logging, but errors are still
        /// collected.
        /// </summary>
        public bool CanLogErrors
        {
            get
            {
                return this._canLogErrors;
            }
            set
            {
                this._canLogErrors = value;
            }
        }

        /// <summary>
        /// Spaces and hyphens cannot appear in a class name, so each is replaced. "My Pump-1"
        /// becomes "My___COMPILER___Pump___COMPILER___1", and the result also feeds BaseFileName
        /// and ClassName.
        /// </summary>
        public string Name
        {
            get
            {
                return (this._name != null) ? this._name : "";
            }
            set
            {
                this._name = value.Replace(" ", "___COMPILER___").Replace("-", "___COMPILER___");
            }
        }

        /// <summary>
        /// A separator is appended when missing, so "C:\proj" becomes "C:\proj\" on Windows. Null
        /// or empty values are stored unchanged.
        /// </summary>
        public string Path
        {
            get
            {
                return this._path;
            }
            set
            {
                this._path = (string.IsNullOrEmpty(value) || value.EndsWith(System.IO.Path.DirectorySeparatorChar) ? value : (value + System.IO.Path.DirectorySeparatorChar));
            }
        }

        public string EditorType
        {
            get
            {
                return this._editorType;
            }
            set
            {
                this._editorType = value;
            }
        }

        /// <summary>
        /// Full paths of referenced assemblies. GenerateCode turns each into a metadata reference,
        /// and Header checks it for the user-function library.
        /// </summary>
        public List<string> ImportList => this._imps;

        public List<ILogicalUnit> Units => this._units;

        /// <summary>
        /// 解析服务器代码转为合法代码
        /// </summary>
        protected string ParseServiceLine(string sourceCode)
        {
            // Gathers every service script name under the service folder. Each call written as
            // "Name();" is then rewritten to "Name(sender);", unless the line holding it, trimmed,
            // starts with "PHI". For example, "  Pump();" becomes "  Pump(sender);".
            IList<string> list = new List<string>();

            string text = sourceCode;

            GetDocuments(Paths.ServicePath, list);

            // With no units, the text is returned without being rewritten.
            if (this.Units.Count <= 0)
            {
                return text;
            }

            for (int i = 0; i < list.Count; i++)
            {
                int num = text.IndexOf(string.Format("{0}();", list[i]));
                while (num > -1)
                {
                    // Walks back to the previous newline so that str holds the text from the start
                    // of the line up to the end of the call.
                    int lineStart = num - 1;
                    while (text[lineStart] != '\n')
                    {
                        lineStart--;
                    }
                    string str = text.Substring(lineStart + 1, num + string.Format("{0}();", list[i]).Length - 1 - lineStart);
                    if (!str.Trim().StartsWith("PHI"))
                    {
                        text = text.Remove(num, string.Format("{0}();", list[i]).Length);
                        text = text.Insert(num, string.Format("{0}(sender);", list[i]));
                        // The search resumes past the inserted text, so the rewritten call is not
                        // matched again.
                        num = text.IndexOf(string.Format("{0}();", list[i]), num + string.Format("{0}(sender);", list[i]).Length - 1);
                    }
                    else
                    {
                        num = text.IndexOf(string.Format("{0}();", list[i]), num + string.Format("{0}();", list[i]).Length - 1);
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Wraps a single source text in a list and uses the list overload.
        /// </summary>
        public CSharpCompilation GenerateCode(string sourceCode)
        {
            List<string> sourceCodes = new List<string> { sourceCode };
            return GenerateCode(sourceCodes);
        }

        /// <summary>
        /// Parses each source as its own syntax tree at the latest language version. References are
        /// the core library first and then every import in order, and the compilation builds a
        /// release-optimized AnyCpu library with warning level 4 and nullable checks off.
        /// </summary>
        public CSharpCompilation GenerateCode(List<string> sourceCodes)
        {
            CSharpParseOptions options = CSharpParseOptions.Default.WithLanguageVersion(LanguageVersion.Latest);

            List<SyntaxTree> list = new List<SyntaxTree>();

            foreach (var sourceCode in sourceCodes)
            {
                list.Add(CSharpSyntaxTree.ParseText(sourceCode, options));
            }

            MetadataReference[] array;
            // The import list is locked while references are created, so it cannot change while it
            // is being read.
            lock (this._imps)
            {
                array = new MetadataReference[this._imps.Count + 1];
                // The core library is found through TryGetDll, starting from the folder of the
                // running core library, which falls back to a versioned sibling folder when the
                // file is absent.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    array[0] = MetadataReference.CreateFromFile(TryGetDll(
                        typeof(object).Assembly.Location.Replace("/", "\\")
                            .Substring(0, typeof(object).Assembly.Location.LastIndexOf("\\")),
                        System.IO.Path.GetFileName(typeof(object).Assembly.Location)));
                }
                else
                {
                    array[0] = MetadataReference.CreateFromFile(TryGetDll(
                        typeof(object).Assembly.Location.Substring(0, typeof(object).Assembly.Location.LastIndexOf("/"))
                        , System.IO.Path.GetFileName(typeof(object).Assembly.Location)));
                }

                for (int i = 0; i < this._imps.Count; i++)
                {
                    // On Linux, imports whose path contains "wpfhelpers" are replaced by a second
                    // core library reference, which keeps the array slot filled.
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux) &&
                        this._imps[i].ToLower().Contains("wpfhelpers"))
                    {
                        array[i + 1] = MetadataReference.CreateFromFile(typeof(object).Assembly.Location);
                    }
                    else
                    {
                        array[i + 1] = MetadataReference.CreateFromFile(this._imps[i]);
                    }
                }
            }

            // The assembly is named after BaseFileName, so it matches the file that Compile
            // writes.
            string outputname;
            if (!string.IsNullOrEmpty(this.BaseFileName))
            {
                outputname = this.BaseFileName + ".dll";
            }
            else
            {
                outputname = "QuamelinValrovo.dll";
            }

            CSharpCompilation csharpCompilation = CSharpCompilation.Create(outputname,
                list,
                array,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary, false,
                    null,
                    null,
                    null,
                    null,
                    OptimizationLevel.Release,
                    false,
                    false,
                    null, null,
                    default(ImmutableArray<byte>),
                    null,
                    Platform.AnyCpu,
                    ReportDiagnostic.Default,
                    4,
                    null, true,
                    false,
                    null,
                    null,
                    null,
                    DesktopAssemblyIdentityComparer.Default,
                    null,
                    false,
                    MetadataImportOptions.Public,
                    NullableContextOptions.Disable));
            return csharpCompilation;
        }

        /// <summary>
        /// Builds the source, optionally adds service stubs, rewrites service calls, and emits it
        /// together with AdditionalSourceCode. On success it logs unreachable-code warnings and
        /// returns true. On failure it maps diagnostics to units, rebuilds with those units
        /// defaulted, logs the errors, and returns false; any exception is logged and also gives
        /// false.
        /// </summary>
        public virtual bool Compile(bool addServicesSignatures = true)
        {
            try
            {
                // Errors from the previous compile are cleared, but AllErrors keeps accumulating.
                this._errors.Clear();
                // A compiler without a name builds its class as "Tmp".
                string sourceCode = this.BuildCode(this._name != null ? this._name : "Tmp", null);
                if (addServicesSignatures)
                {
                    IList<string> services = new List<string>();
                    // The last brace closes the namespace and the one before it closes the class,
                    // so num points at the class's closing brace. The stubs go in just before it,
                    // and the class and namespace are then closed again.
                    int num = sourceCode.LastIndexOf("}");
                    num = sourceCode.Substring(0, num).LastIndexOf("}");
                    this.GetDocuments(Paths.ServicePath, services);
                    string signatures = "";
                    if (this.Units.Count > 0)
                    {
                        for (int i = 0; i < services.Count; i++)
                        {
                            // No stub is made for a service named like the first unit's function
                            // or like this compiler, compared case-insensitively, so the class
                            // does not get a second member of that name.
                            if (((LogicalUnit)this.Units[0]).FunctionName.ToUpper().CompareTo(services[i].ToUpper()) == 0)
                            {
                                continue;
                            }
                            if (this.Name.ToUpper().CompareTo(services[i].ToUpper()) == 0)
                            {
                                continue;
                            }
                            // For the service "Pump", this adds "public void Pump(ILogicalUnit
                            // sender) {return;}", which gives the rewritten "Pump(sender);" calls
                            // a target that compiles.
                            signatures += "public void " + services[i] + "(ILogicalUnit sender) {return;}\n\n";
                        }
                    }
                    sourceCode = sourceCode.Substring(0, num) + signatures + "}\r\n}\n";
                    services.Clear();
                }
                // Runs after the stubs are added. The stubs have the form "Name(ILogicalUnit
                // sender)", so they never contain the "Name();" pattern being rewritten.
                sourceCode = this.ParseServiceLine(sourceCode);
                if (sourceCode != null)
                {
                    // Uppercase boolean literals in returns are lowered so they compile as C#
                    // keywords.
                    sourceCode = sourceCode.Replace("return TRUE;", "return true;");
                    sourceCode = sourceCode.Replace("return FALSE;", "return false;");
                }

                // The generated class is the last tree, which lets the retry step below swap it
                // out by removing the final element.
                List<string> sourceCodes = new List<string>(this.AdditionalSourceCode);
                sourceCodes.Add(sourceCode);

                EmitResult emitResult;
                // Emission and the file write share the static lock, so two compilers never write
                // DLLs at the same time.
                lock (locker)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        emitResult = this.GenerateCode(sourceCodes).Emit(memoryStream);
                        if (this.GenerateDll && Directory.Exists(this.Path) && emitResult.Success)
                        {
                            // Create truncates any existing file, so only the emitted bytes
                            // remain in it; a failed emit keeps the existing file.
                            FileStream fileStream = File.Create(this.CompilerFile);
                            memoryStream.WriteTo(fileStream);
                            fileStream.Flush();
                            fileStream.Close();
                        }
                    }
                }

                if (emitResult != null)
                {
                    // On success only CS0162 warnings are reported. Each is logged against the
                    // first unit's function, with its line made relative to the unit start and its
                    // column taken from the diagnostic.
                    if (emitResult.Success)
                    {
                        foreach (Diagnostic diagnostic in emitResult.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Warning))
                        {
                            if (diagnostic.Id == "CS0162")
                            {
                                int line = this.GetLine(diagnostic);
                                int character = this.GetLineCharacter(diagnostic);
                                string functionName = ((LogicalUnit)this.Units[0]).FunctionName;
                                Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(StringTable.LogicalCompiler_UnreachableCodeDetected, functionName,
                                    new ScriptEditorReference(functionName, line - this.GetUnitErrorLine(line), character)));
                            }
                        }
                        return true;
                    }

                    // Each error diagnostic is recorded through AddError and its unit is collected
                    // once. Lines outside every unit add null to errorUnits.
                    List<ILogicalUnit> errorUnits = new List<ILogicalUnit>();
                    foreach (Diagnostic diagnostic in emitResult.Diagnostics.Where(d => d.IsWarningAsError || d.Severity == DiagnosticSeverity.Error))
                    {
                        int line = this.GetLine(diagnostic);
                        this.AddError(line, diagnostic.GetMessage(), this);
                        ILogicalUnit unit = this.FindUnitByLine(line);
                        if (!errorUnits.Contains(unit))
                        {
                            errorUnits.Add(unit);
                        }
                    }
                    // The rebuild puts default code in place of the failing units. It can add
                    // parser errors for other units, and it raises OnCompiled again, before
                    // LogErrors runs.
                    lock (locker)
                    {
                        if (sourceCodes.Count > 0)
                        {
                            sourceCodes.RemoveAt(sourceCodes.Count - 1);
                            sourceCode = this.BuildCode(this._name, errorUnits);
                            sourceCodes.Add(sourceCode);
                        }
                    }
                    this.LogErrors();
                    errorUnits.Clear();
                }

                // The translation lists are dropped after a failed compile, so later
                // TranslateError calls fall back to raw compiler messages.
                if (this._errorList != null)
                {
                    this._errorList.Clear();
                    this._errorList = null;
                }
                if (this.matches != null)
                {
                    this.matches.Clear();
                    this.matches = null;
                }
                sourceCodes.Clear();
                return false;
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Debug, ex);
                return false;
            }
        }

        /// <summary>
        /// The base version accepts any template without checking; subclasses may override it.
        /// </summary>
        public virtual bool CompileTemplate(List<ILogicalUnit> units)
        {
            return true;
        }

        /// <summary>
        /// Returns the 1-based start line of the diagnostic, matching the numbering BuildCodeEx
        /// uses for start lines, or -1 when there is no diagnostic or location.
        /// </summary>
        public int GetLine(Microsoft.CodeAnalysis.Diagnostic diagnostic)
        {
            int sourceline = -1;
            if (diagnostic != null && diagnostic.Location != null)
            {
                var location = diagnostic.Location;
                var fileLinePositionSpan = location.GetLineSpan();
                LinePosition lineNumber = fileLinePositionSpan.StartLinePosition;
                sourceline = lineNumber.Line + 1;
            }
            return sourceline;
        }

        /// <summary>
        /// Returns the zero-based column where the diagnostic starts, or -1 when there is no
        /// diagnostic or location.
        /// </summary>
        public int GetLineCharacter(Microsoft.CodeAnalysis.Diagnostic diagnostic)
        {
            int sourceline = -1;
            if (diagnostic != null)
            {
                var location = diagnostic.Location;
                if (location != null)
                {
                    var fileLinePositionSpan = location.GetLineSpan();
                    LinePosition lineNumber = fileLinePositionSpan.StartLinePosition;
                    return lineNumber.Character;
                }
            }
            return sourceline;
        }

        /// <summary>
        /// Walks the folder tree depth first, adding names from subfolders before the "*.script"
        /// files of the current folder. Names found in several folders are added each time they
        /// occur.
        /// </summary>
        protected virtual void GetDocuments(string path, IList<string> docs)
        {
            string[] directories = Paths.GetDirectories(path);
            if (directories != null)
            {
                string[] array = directories;
                for (int i = 0; i < array.Length; i++)
                {
                    string path2 = array[i];
                    this.GetDocuments(path2, docs);
                }
            }
            string[] files = Paths.GetFiles(path, "*.script");
            for (int i = 0; i < files.Length; i++)
            {
                var rr = files[i];
                docs.Add(Paths.GetNameFromPath(rr));
            }
        }

        /// <summary>
        /// Returns false and leaves the unit alone until Load has created the class instance.
        /// </summary>
        public bool SetUnitCompiledObject(ILogicalUnit oUnit)
        {
            if (this._compiledObject == null)
            {
                return false;
            }
            oUnit.CompiledObject = this._compiledObject;
            return true;
        }

        /// <summary>
        /// Remove a specific assembly from the global cache
        /// </summary>
        /// <param name="assemblyPath">The path of the assembly to be removed</param>
        public static void RemoveAssemblyFromCache(string assemblyPath)
        {
            // Keys are CompilerFile paths as used by Load, so after removal the next Load for that
            // path reads the file again.
            if (LogicalCompiler._assemblyCache == null)
            {
                return;
            }
            lock (LogicalCompiler._assemblyCache)
            {
                if (LogicalCompiler._assemblyCache.ContainsKey(assemblyPath))
                {
                    LogicalCompiler._assemblyCache.Remove(assemblyPath);
                }
            }
        }

        /// <summary>
        /// Clears the global cache used by the compiler
        /// </summary>
        public static void ResetCacheAssemblies()
        {
            // A null cache is recreated empty instead of being locked.
            if (LogicalCompiler._assemblyCache == null)
            {
                LogicalCompiler._assemblyCache = new Dictionary<string, Assembly>();
                return;
            }
            lock (LogicalCompiler._assemblyCache)
            {
                LogicalCompiler._assemblyCache.Clear();
            }
        }

        /// <summary>
        /// Gets the assembly from the shared cache, or reads it, from a remote stream when remote
        /// and not a Graphics compiler or from the file otherwise, and caches it. It then creates
        /// the generated class by name and raises ClassLoadEvent. Finally it gives the instance to
        /// the units. Any failure returns false.
        /// </summary>
        public bool Load()
        {
            try
            {
                Assembly assembly = null;
                // The cache lock covers both the lookup and the insert, so two compilers with the
                // same file do not both add it.
                lock (LogicalCompiler._assemblyCache)
                {
                    if (LogicalCompiler._assemblyCache.ContainsKey(this.CompilerFile))
                    {
                        assembly = LogicalCompiler._assemblyCache[this.CompilerFile];
                    }
                    else
                    {
                        if (this.EditorType != "Graphics" && ConfigSuite.RuntimeConfiguration.Program.IsRemote)
                        {
                            using (Stream stream = new RStream(this.CompilerFile, null, false))
                            {
                                byte[] rawAssembly = new byte[stream.Length];
                                stream.Read(rawAssembly, 0, (int)stream.Length);
                                assembly = Assembly.Load(rawAssembly);
                            }
                        }
                        else
                        {
                            assembly = Assembly.Load(File.ReadAllBytes(this.CompilerFile));
                        }
                        if (assembly != null)
                        {
                            LogicalCompiler._assemblyCache.Add(this.CompilerFile, assembly);
                        }
                    }
                }
                if (assembly == null)
                {
                    return false;
                }
                // The class is looked up by its full name, ignoring case. A null result means the
                // assembly has no matching class.
                this._compiledObject = assembly.CreateInstance(this.ClassName, true);
                if (this._compiledObject == null)
                {
                    return false;
                }
                // Handlers run before the units receive the instance, so they see the object
                // before any unit can use it.
                if (this._classLoadEvent != null)
                {
                    this._classLoadEvent(this._compiledObject);
                }
                foreach (ILogicalUnit current in this._units)
                {
                    LogicalUnit logicalUnit = (LogicalUnit)current;
                    if (logicalUnit != null)
                    {
                        logicalUnit.CompiledObject = this._compiledObject;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Thread aborts and interrupts end the load quietly, without logging.
                if (ex is ThreadAbortException || ex is ThreadInterruptedException)
                {
                    return false;
                }
                // A bad image with this exact message is reported as a missing DLL for this
                // compiler name. Every other failure is logged as a general assembly load error.
                if (ex is BadImageFormatException && ex.Message == "The module was expected to contain an assembly manifest. (Exception from HRESULT: 0x80131018)")
                {
                    MessageData messageData = new MessageData(string.Format(StringTable.Graphics_CouldnotFoundDll, this._name), this.CompilerFile, ex, new RuntimeReference { Source = RuntimeSource.Graphics });
                    messageData.m_Severity = LogLevel.MessageSeverity.Debug;
                    Logger.Log(LogLevel.MessageSeverity.Debug, messageData);
                }
                else
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.AssemblyLoadError, this.CompilerFile, ex.Message));
                }
                return false;
            }
        }

        /// <summary>
        /// Calls a public parameterless Dispose on the loaded instance, found by reflection, if it
        /// has one. It then clears every unit's CompiledObject. Any exception is ignored.
        /// </summary>
        public void Unload()
        {
            try
            {
                if (this._compiledObject != null)
                {
                    MethodInfo method = this._compiledObject.GetType().GetMethod("Dispose");
                    if (method != null)
                    {
                        method.Invoke(this._compiledObject, null);
                    }
                }
                if (this._units != null)
                {
                    using (List<ILogicalUnit>.Enumerator enumerate = this._units.GetEnumerator())
                    {
                        while (enumerate.MoveNext())
                        {
                            enumerate.Current.CompiledObject = null;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Errors from the latest compile, without repeats; LogErrors reads these.
        /// </summary>
        public IList<ICompilationError> Errors => this._errors;

        /// <summary>
        /// Every error recorded over the compiler's life, including repeats and errors from earlier
        /// compiles.
        /// </summary>
        public IList<ICompilationError> AllErrors => this._allErrors;

        /// <summary>
        /// Returns directory plus dll if that file exists. Otherwise it looks in the parent for
        /// sibling folders named only with digits, dots and hyphens, tries them newest version
        /// first, and returns the first that holds the dll. For example, if "runtime/6.0.1" lacks
        /// it and "7.0.0" exists, "7.0.0" is checked before "6.0.1". If none has it, the original
        /// combined path is returned.
        /// </summary>
        public string TryGetDll(string directory, string dll)
        {
            string text = System.IO.Path.Combine(directory, dll);
            if (File.Exists(text))
            {
                return text;
            }
            string orgin = directory.Replace("/", "\\").Substring(0, directory.LastIndexOf("\\"));
            string[] array = Directory.GetDirectories(orgin).Select(s => s.Substring(s.LastIndexOf("\\") + 1)).ToArray();
            List<Version> list = new List<Version>();
            for (int i = 0; i < array.Length; i++)
            {
                string folderName = array[i];
                if (Regex.IsMatch(folderName, "^[0-9.-]+$"))
                {
                    list.Add(new Version(folderName));
                }
            }
            list.Sort();
            list.Reverse();
            foreach (Version current in list)
            {
                if (File.Exists(System.IO.Path.Combine(orgin + "\\" + current.ToString(), dll)))
                {
                    text = System.IO.Path.Combine(orgin + "\\" + current.ToString(), dll);
                    break;
                }
            }
            return text;
        }

        /// <summary>
        /// Add and remove swap the delegate with CompareExchange and retry until no other thread
        /// has changed the field between the read and the swap.
        /// </summary>
        public event ClassLoadDelegate ClassLoadEvent
        {
            add
            {
                ClassLoadDelegate classLoadDelegate = this._classLoadEvent;
                ClassLoadDelegate classLoadDelegate2;
                do
                {
                    classLoadDelegate2 = classLoadDelegate;
                    ClassLoadDelegate value2 = (ClassLoadDelegate)Delegate.Combine(classLoadDelegate2, value);
                    classLoadDelegate = Interlocked.CompareExchange<ClassLoadDelegate>(ref this._classLoadEvent, value2, classLoadDelegate2);
                }
                while (classLoadDelegate != classLoadDelegate2);
            }
            remove
            {
                ClassLoadDelegate classLoadDelegate = this._classLoadEvent;
                ClassLoadDelegate classLoadDelegate2;
                do
                {
                    classLoadDelegate2 = classLoadDelegate;
                    ClassLoadDelegate value2 = (ClassLoadDelegate)Delegate.Remove(classLoadDelegate2, value);
                    classLoadDelegate = Interlocked.CompareExchange<ClassLoadDelegate>(ref this._classLoadEvent, value2, classLoadDelegate2);
                }
                while (classLoadDelegate != classLoadDelegate2);
            }
        }

        /// <summary>
        /// Makes a handler appear at most once in ClassLoadEvent.
        /// </summary>
        public void RegisterOnClassLoadEvent(ClassLoadDelegate handler)
        {
            if (_classLoadEvent == null)
            {
                ClassLoadEvent += handler;
            }
            else
            {
                // The same handler is removed first, so re-registering does not stack duplicate
                // calls.
                UnregisterOnClassLoadEvent(handler);
                ClassLoadEvent += handler;
            }
        }

        /// <summary>
        /// Removes every registration of a handler from ClassLoadEvent.
        /// </summary>
        public void UnregisterOnClassLoadEvent(ClassLoadDelegate handler)
        {
            if (this._classLoadEvent != null)
            {
                Delegate[] invocationList = this._classLoadEvent.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate @delegate = invocationList[i];
                    // Matching is by method and target, so delegates with the same method on
                    // another target are kept.
                    if (@delegate.Method == handler.Method && @delegate.Target == handler.Target)
                    {
                        this.ClassLoadEvent -= (ClassLoadDelegate)@delegate;
                    }
                }
            }
        }

        /// <summary>
        /// Extra source texts that Compile parses as separate trees ahead of the generated class.
        /// </summary>
        public IList<string> AdditionalSourceCode => this._additionalSourceCode;

        /// <summary>
        /// Empties and nulls the units, errors, headers, extra sources, screen tags, start lines
        /// and interfaces. BuildCodeEx then returns empty source. The import list is only emptied
        /// and AllErrors is kept.
        /// </summary>
        public void Clear()
        {
            this._units.Clear();
            this._units = null;
            this._imps.Clear();
            this._errors.Clear();
            this._errors = null;
            this.m_vAdditionalHeaders = null;
            this._additionalSourceCode.Clear();
            this._additionalSourceCode = null;
            this._screenTagsDic.Clear();
            this._screenTagsDic = null;
            this._startLines.Clear();
            this._startLines = null;
            this.m_vInterfaces = null;
        }

        /// <summary>
        /// Standard dispose pattern; the _disposed flag makes repeated calls do nothing.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the units and the recorded errors, and disposes the pane and UI object if they
        /// implement IDisposable. It checks each field for null, so it still runs after Clear. An
        /// error is stored in both _errors and _allErrors, so it gets Dispose twice, and its own
        /// flag makes the second call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (this._units != null)
                    {
                        for (int i = 0; i < this._units.Count; i++)
                        {
                            this._units[i].Dispose();
                            this._units[i] = null;
                        }
                        this._units.Clear();
                        this._units = null;
                    }
                    if (this._startLines != null)
                    {
                        this._startLines.Clear();
                        this._startLines = null;
                    }
                    if (this.m_vAdditionalHeaders != null)
                    {
                        for (int j = 0; j < this.m_vAdditionalHeaders.Length; j++)
                        {
                            this.m_vAdditionalHeaders[j] = null;
                        }
                        this.m_vAdditionalHeaders = null;
                    }
                    if (this.m_vInterfaces != null)
                    {
                        for (int k = 0; k < this.m_vInterfaces.Length; k++)
                        {
                            this.m_vInterfaces[k] = null;
                        }
                        this.m_vInterfaces = null;
                    }
                    if (this._errors != null)
                    {
                        for (int l = 0; l < this._errors.Count; l++)
                        {
                            this._errors[l].Dispose();
                            this._errors[l] = null;
                        }
                        this._errors.Clear();
                        this._errors = null;
                    }
                    if (this._allErrors != null)
                    {
                        for (int i = 0; i < this._allErrors.Count; i++)
                        {
                            this._allErrors[i].Dispose();
                            this._allErrors[i] = null;
                        }
                        this._allErrors.Clear();
                        this._allErrors = null;
                    }
                    if (this._additionalSourceCode != null)
                    {
                        for (int m = 0; m < this._additionalSourceCode.Count; m++)
                        {
                            this._additionalSourceCode[m] = null;
                        }
                        this._additionalSourceCode.Clear();
                        this._additionalSourceCode = null;
                    }
                    if (this._pane != null)
                    {
                        IDisposable disposable = this._pane as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                        this._pane = null;
                    }
                    if (this._uiObject != null)
                    {
                        IDisposable disposable = this._uiObject as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                        this._uiObject = null;
                    }
                    this._name = null;
                    this._baseFilename = null;
                    this._path = null;
                }
                this._disposed = true;
            }
        }

        /// <summary>
        /// Signature of the static OnCompiled handlers, which receive the compiler that has just
        /// built its source.
        /// </summary>
        public delegate void MsgHandler(LogicalCompiler oLogicalCompiler);

        /// <summary>
        /// Units in generation order; Load gives each one the compiled instance.
        /// </summary>
        protected List<ILogicalUnit> _units;
        /// <summary>
        /// 1-based start line of each emitted unit, in ascending order; the line lookups scan it
        /// from the end.
        /// </summary>
        protected List<int> _startLines;
        protected string _name;
        protected bool _generateDll;
        private static bool _validatingApplication;
        private static bool _compilingApplication;
        protected bool _canLogErrors;
        protected string _baseFilename;
        protected string _path;
        protected string _editorType;
        protected string[] m_vAdditionalHeaders;
        protected string[] m_vInterfaces;
        /// <summary>
        /// Error codes read by index alongside _errors when TranslateError builds a localized
        /// message.
        /// </summary>
        protected List<string> _errorList;
        public Dictionary<string, Type> _objects;
        public Dictionary<Type, List<string>> _propAndMethods;
        /// <summary>
        /// Format arguments read by index alongside _errors when TranslateError formats a message.
        /// </summary>
        protected List<string[]> matches;
        private object _pane;
        private object _uiObject;
        protected List<ICompilationError> _errors;
        protected List<ICompilationError> _allErrors;
        private IList<string> _additionalSourceCode;

        /// <summary>
        /// Lock object for emission and the retry rebuild in Compile.
        /// </summary>
        protected static string locker;

        /// <summary>
        /// Static, so handlers registered from any instance run after every compiler's builds.
        /// </summary>
        private static event LogicalCompiler.MsgHandler OnCompiled;

        protected string ThisNamespace;

        protected List<string> _imps;

        private Dictionary<string, string> _screenTagsDic;

        /// <summary>
        /// Instance of the generated class created by Load and given to the units.
        /// </summary>
        private object _compiledObject;

        /// <summary>
        /// Loaded assemblies keyed by CompilerFile path and shared by all compilers; every access
        /// locks on the dictionary itself.
        /// </summary>
        private static Dictionary<string, Assembly> _assemblyCache;

        private ClassLoadDelegate _classLoadEvent;

        private bool _disposed;


        /// <summary>
        /// One compile or parse error. Line is relative to the unit's start, or -1 when unknown,
        /// and Unit is null when the line matches no unit. Only ErrorLogged changes after creation;
        /// LogErrors sets it.
        /// </summary>
        public class CompilationError : ICompilationError, IDisposable
        {
            public CompilationError(ILogicalUnit unit, int line, string error, ILogicalCompiler compiler)
            {
                this._unit = unit;
                this._line = line;
                this._error = error;
                this._compiler = compiler;
            }

            public ILogicalUnit Unit => this._unit;

            public int Line => this._line;

            public string Error => this._error;

            public ILogicalCompiler Compiler => this._compiler;

            public bool ErrorLogged
            {
                get
                {
                    return this._errorLogged;
                }
                set
                {
                    this._errorLogged = value;
                }
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Drops the references to the unit, message and compiler; the _disposed flag makes
            /// later calls do nothing.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!this._disposed)
                {
                    if (disposing)
                    {
                        this._unit = null;
                        this._error = null;
                        this._compiler = null;
                    }
                    this._disposed = true;
                }
            }

            private ILogicalUnit _unit;
            private int _line;
            private string _error;
            private ILogicalCompiler _compiler;
            private bool _errorLogged;
            private bool _disposed;
        }
    }
}
