/*
 * Turns a list of user logic units into one C# source text, compiles it to list method signatures,
 * and reshapes raw user function text into a form the builder accepts. BuildCode places each
 * unit's parsed code in its own public static class, between a generated header of using
 * directives and a closing namespace brace. It records where each unit starts in _startLines and
 * reports failures through AddErrorUnit and the logger, with an editor reference taken from the
 * registered view provider. GetBuildCode swaps the unit list around a single BuildCode call. The
 * text methods hide string literals, join parameter lists onto one line and cut out brace blocks.
 * The two static events are shared by every instance, and OnCompiled fires at the end of each
 * BuildCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Kernel.Logic;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Kernel.Messages;
using Kernel.Exceptions;
using Kernel.Helpers;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace FunctionLibrary
{
    /// <summary>
    /// Builds on the inherited _units list; GetBuildCode, BuildCode and ParseMethods all read or
    /// change that list, together with _startLines, ThisNamespace and _baseFilename.
    /// </summary>
    public class LogicalLibraryCompiler : LogicalCompiler
    {
        /// <summary>
        /// A single static provider for the whole process; BuildCode reads it through GetActiveView
        /// only when it logs a unit error.
        /// </summary>
        private static event GetActiveViewReferenceHandler? GetActiveViewReference;
        public delegate EditorReference GetActiveViewReferenceHandler();
        /// <summary>
        /// Returns null when no handler is registered; with several handlers, the multicast
        /// invocation returns the last handler's result.
        /// </summary>
        private static EditorReference GetActiveView()
        {
            if (GetActiveViewReference != null)
            {
                return GetActiveViewReference();
            }
            return null;
        }
        /// <summary>
        /// Removes any entry with the same method before adding, so registering one handler twice
        /// leaves a single copy.
        /// </summary>
        public static void RegisterOnGetActiveViewReference(GetActiveViewReferenceHandler handler)
        {
            if (GetActiveViewReference != null)
            {
                UnregisterOnGetActiveViewReference(handler);
                GetActiveViewReference += handler;
            }
            else
                GetActiveViewReference += handler;
        }

        public static void UnregisterOnGetActiveViewReference(GetActiveViewReferenceHandler handler)
        {
            if (GetActiveViewReference == null)
                return;
            // Matches on Method only, so an entry bound to a different target object but using the
            // same method is removed as well.
            Delegate[] delegates = GetActiveViewReference.GetInvocationList();
            foreach (var d in delegates)
            {
                if (d.Method == handler.Method)
                    GetActiveViewReference -= (GetActiveViewReferenceHandler)d;
            }
        }

        /// <summary>
        /// Raised at the end of every BuildCode call, including calls where some units failed and
        /// were logged.
        /// </summary>
        private static event MsgHandler? OnCompiled;
        public delegate void MsgHandler(LogicalLibraryCompiler source);
        /// <summary>
        /// Removes an equal entry before adding, so repeated registration does not make the handler
        /// run more than once per build.
        /// </summary>
        public static void RegisterOnCompiled(MsgHandler handler)
        {
            if (OnCompiled != null)
            {
                UnregisterOnCompiled(handler);
                OnCompiled += handler;
            }
            else
                OnCompiled += handler;
        }

        public static void UnregisterOnCompiled(MsgHandler handler)
        {
            if (OnCompiled == null)
                return;
            Delegate[] delegates = OnCompiled.GetInvocationList();
            foreach (var d in delegates)
            {
                // Unlike the view-provider list, both Target and Method must match here, so the
                // same method bound to other objects stays registered.
                if (d.Target == handler.Target && d.Method == handler.Method)
                    OnCompiled -= (MsgHandler)d;
            }
        }

        /// <summary>
        /// Recomputed on every read; BuildCode counts its lines to offset unit start lines, so any
        /// line added here shifts every recorded start.
        /// </summary>
        protected override string Header
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("using System;");
                sb.AppendLine("using System.Collections;");
                sb.AppendLine("using System.Collections.Generic;");
                sb.AppendLine("using System.Globalization;");
                sb.AppendLine("using System.IO;");
                sb.AppendLine("using System.Linq;");
                sb.AppendLine("using System.Runtime.InteropServices;");
                sb.AppendLine("using System.Security.Cryptography;");
                sb.AppendLine("using System.Text;");
                sb.AppendLine("using System.Text.RegularExpressions;");
                // The Windows Forms library is referenced only on Windows (LogicalFactory).
                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                {
                    sb.AppendLine("using System.Windows;");
                    sb.AppendLine("using System.Windows.Forms;");
                }
                sb.AppendLine("using ZentaDex.Libs;");

                // An empty value gives a plain using of the file name without extension; otherwise
                // an alias is made. For example, key "lib/Foo.Bar.dll" with value "" gives "using
                // Foo.Bar;", and with value "FB" gives "using FB = Foo.Bar;".
                foreach (KeyValuePair<string, string> reference in ProjectSettingsHandler.ScriptReferences)
                {
                    if (string.IsNullOrEmpty(reference.Value))
                        sb.AppendLine(string.Format("using {0};", System.IO.Path.GetFileNameWithoutExtension(reference.Key)));
                    else
                        sb.AppendLine(string.Format("using {0} = {1};", reference.Value, System.IO.Path.GetFileNameWithoutExtension(reference.Key)));
                }

                // When enabled and the file exists, loads the numeric assembly and adds one using
                // per distinct namespace among its types; this reflection runs on every read of
                // Header.
                if (ProjectSettingsHandler.UseNumericDll && File.Exists(Paths.DotNumericsPath))
                {
                    List<string> list = new List<string>();

                    Type[] types = System.Reflection.Assembly.LoadFile(Paths.DotNumericsPath).GetTypes();

                    for (int i = 0; i < types.Length; i++)
                    {
                        if (!list.Contains(types[i].Namespace))
                            list.Add(types[i].Namespace);
                    }

                    foreach (string ns in list)
                        sb.AppendLine(string.Format("using {0};", ns));

                    list.Clear();
                }

                // The doubled brace emits a literal "{" that opens the namespace; Footer supplies
                // the matching "}".
                sb.AppendLine(string.Format("namespace {0}{{", ThisNamespace));

                return sb.ToString();
            }
        }

        protected override string Footer
        {
            get
            {
                return "}";
            }
        }

        /// <summary>
        /// return a string with the code. If addedCode is not null it will be included in the code
        /// </summary>
        /// <param name="name"></param>
        /// <param name="addedCode"></param>
        /// <param name="compileOne">indicates if only addedCode should be compiled</param>
        /// <returns></returns>
        public string GetBuildCode(string name, ILogicalUnit? addedCode, bool compileOne = false)
        {
            // With compileOne, the current units are moved aside and the list is cleared, so only
            // addedCode is built (or nothing, when it is null). The units are put back afterwards
            // in their original order. Without compileOne, addedCode is only appended for this one
            // build and then removed.
            string tmp;
            List<ILogicalUnit>? _units_org = null;

            _units_org = new List<ILogicalUnit>();

            if (compileOne)
            {
                foreach (ILogicalUnit u in _units)
                {
                    _units_org.Add(u);
                }

                _units.Clear();
            }

            if (addedCode != null)
                _units.Add(addedCode);

            // Passes no error list, so every unit's ParsedCode is tried; failures are logged but
            // not collected.
            tmp = BuildCode(name, null);

            if (addedCode != null)
                _units.Remove(addedCode);

            if (compileOne)
            {
                foreach (ILogicalUnit u in _units_org)
                {
                    _units.Add(u);
                }
            }

            _units_org.Clear();
            _units_org = null;

            return tmp;
        }
        /// <summary>
        /// Units listed in errorUnits are emitted with their DefaultCode and get no start line.
        /// Units whose ParsedCode throws a non-ExprException are added to errorUnits when it is
        /// non-null, so a later call can substitute their defaults.
        /// </summary>
        protected override string BuildCode(string name, List<ILogicalUnit>? errorUnits)
        {
            //this library is for use internally in ValroVo
            ThisNamespace = "ValroVo";
            // The namespace and base file name are reset on every build, whatever they held
            // before.
            _baseFilename = "ValroVo.CustomLogic.UserFunction";
            _startLines.Clear();
            StringBuilder sb = new StringBuilder();

            sb.Append(Header);
            // Worked example: a 15-line header makes the first unit's start 16; if its code has 4
            // lines, lineNumber becomes 15+4+2=21 and the next unit starts at 22.
            int lineNumber = base.GetLineCount(sb.ToString());

            for (int i = 0; i < _units.Count; i++)
            {
                sb.AppendLine(string.Format("public static class {0}{{", _units[i].FunctionName));

                try
                {
                    // Skipped units do not advance lineNumber, so _startLines has one entry per
                    // unit that emitted parsed code, in order.
                    if (errorUnits == null || !errorUnits.Contains(_units[i]))
                    {
                        _startLines.Add(lineNumber + 1);
                        try
                        {
                            // ParsedCode can throw, which is why the start line is added before it
                            // and undone in the catch below.
                            string s = _units[i].ParsedCode;
                            // The +2 counts the "public static class" line and the closing brace
                            // line, so the next unit's start lands after this unit's text.
                            lineNumber += base.GetLineCount(s) + 2;
                            sb.AppendLine(s);
                        }
                        catch (Exception)
                        {
                            // When ParsedCode throws, lineNumber has not been advanced yet, so it
                            // is below the entry just added; removing that entry keeps _startLines
                            // aligned with the emitted units.
                            if (lineNumber < _startLines[_startLines.Count - 1])
                                _startLines.RemoveAt(_startLines.Count - 1);
                            
                            throw;
                        }
                    }
                    else
                        sb.AppendLine(_units[i].DefaultCode);
                }
                catch (ExprException exprEx)
                {
                    // An expression error carries its own line. The active function-library view,
                    // if any, is pointed at this unit and line; otherwise a new reference is made.
                    // Only the class line and closing brace are emitted for this unit.
                    AddErrorUnit(_units[i], exprEx.Line, exprEx.Message, this);

                    FunctionLibraryEditorReference? rl = GetActiveView() as FunctionLibraryEditorReference;

                    if (rl != null)
                    {
                        rl.m_sSignature = _units[i].FunctionName;
                        rl.m_iLine = exprEx.Line;
                    }
                    else
                        rl = new FunctionLibraryEditorReference(_units[i].FunctionName, name, exprEx.Line);

                    Logger.Log(MessageSeverity.Error, new MessageData(exprEx, name, rl));
                }
                catch (System.Exception ex)
                {
                    // Other failures have no line, so -1 is used. Only this path adds the unit to
                    // errorUnits; ExprException failures are not added there.
                    AddErrorUnit(_units[i], -1, ex.Message, this);
                    FunctionLibraryEditorReference? rl = GetActiveView() as FunctionLibraryEditorReference;

                    if (rl != null)
                        rl.m_sSignature = _units[i].FunctionName;
                    else
                        rl = new FunctionLibraryEditorReference(_units[i].FunctionName, name, -1);

                    Logger.Log(MessageSeverity.Error, new MessageData(StringTable.BuildCode_Exception, ex, name, rl));
                    if (errorUnits != null)
                        errorUnits.Add(_units[i]);
                }

                // Always emitted, even after a failure, so the class braces stay balanced and the
                // namespace still closes.
                sb.AppendLine("}");
            }

            sb.AppendLine(Footer);

            // Listeners receive this compiler after the text is complete but before it is
            // returned.
            if (OnCompiled != null)
                OnCompiled(this);

            return sb.ToString();
        }

        public List<string> ParseMethods()
        {
            List<string> sSignatures = new List<string>();

            // Takes a new temp path and replaces "tmp" with "dll" in it to name the file that
            // receives the emitted assembly.
            string tempFile = new FileInfo(System.IO.Path.GetTempFileName()).FullName.Replace("tmp", "dll");

            // Builds with _name, or "Tmp" when no name is set; this also raises OnCompiled.
            string code = BuildCode(_name == null ? "Tmp" : _name, null);

            Microsoft.CodeAnalysis.Emit.EmitResult results;

            // Emit and the file write run under the shared lock. The bytes are written even when
            // emit failed, but they are loaded only on success.
            lock (locker)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    results = base.GenerateCode(code).Emit(ms);

                    FileStream fl = File.OpenWrite(tempFile);
                    ms.WriteTo(fl);
                    fl.Flush();
                    fl.Close();
                }
            }

            if (results != null && results.Success == true)
            {
                // Loading from a byte array instead of the path leaves the file itself free of a
                // load lock.
                System.Reflection.Assembly assembly = System.Reflection.Assembly.Load(File.ReadAllBytes(tempFile));
                sSignatures = ParseMethods(assembly);
            }

            // Empty when compilation fails, so an empty list does not tell a failed build apart
            // from a library with no methods.
            return sSignatures;
        }

        public List<string> ParseMethodsText()
        {
            // Joins every unit's raw SourceCode with no separator and finds signatures in the text
            // alone, without compiling; parse errors come out as UserFunctionParseException.
            List<string> sSignatures = new List<string>();
            string code = "";

            for (int i = 0; i < _units.Count; i++)
            {
                string s = _units[i].SourceCode;
                code = code + s;
            }

            return FindSignatures(code);
        }

        public List<string> ParseMethods(System.Reflection.Assembly oAssembly)
        {
            System.Reflection.MethodInfo[]? oMethods = null;
            List<string> sSignatures = new List<string>();

            // GetMethods returns public methods, including inherited ones; the module check keeps
            // only those declared in this assembly's manifest module, which drops members
            // inherited from object.
            foreach (Type oType in oAssembly.GetExportedTypes())
            {
                oMethods = oType.GetMethods();
                System.Reflection.MemberInfo[] oMembers = oType.GetMembers();

                foreach (System.Reflection.MethodInfo oMethodInfo in oMethods)
                {
                    if (oMethodInfo.Module.Name.CompareTo(oAssembly.ManifestModule.Name) == 0)
                    {
                        // MethodInfo.ToString gives framework type names. For example, "Double
                        // Sum(Double, Int32)" ends as "double Sum(double, int)" after the
                        // substring replacements below.
                        string sVal = oMethodInfo.ToString();

                        sVal = sVal.Replace("Byte", "byte");
                        sVal = sVal.Replace("SByte", "sbyte");
                        sVal = sVal.Replace("Int32", "int");
                        sVal = sVal.Replace("UInt32", "uint");
                        sVal = sVal.Replace("Int16", "short");
                        sVal = sVal.Replace("UInt16", "ushort");
                        sVal = sVal.Replace("Int64", "long");
                        sVal = sVal.Replace("UInt64", "ulong");
                        sVal = sVal.Replace("Single", "float");
                        sVal = sVal.Replace("Double", "double");
                        sVal = sVal.Replace("Char", "char");
                        sVal = sVal.Replace("Boolean", "bool");
                        sVal = sVal.Replace("Object", "object");
                        sVal = sVal.Replace("String", "string");
                        sVal = sVal.Replace("Decimal", "decimal");

                        sSignatures.Add(sVal);
                    }
                }

                oMethods = null;
            }

            return sSignatures;
        }

        /// <summary>
        /// Removes the bodies of the functions so that only the definitions of the user functions remain.
        /// The parameters of every definition are left in a single line
        /// </summary>
        /// <param name="sCode"></param>
        /// <returns></returns>
        public string FunctionDefinitions(string sCode, bool addLog = false)
        {
            string sFuncs = "";

            int inicio = 0;
            int bindkeCount = 0;
            int i = 0, end = 0;

            // A single pass, so runs are only shortened: four spaces become two, and three spaces
            // become two.
            sCode = sCode.Replace("  ", " ");
            sCode = sCode.Replace(" \r\n", "\r\n");

            //the strings of the code are replaced by a counterpart
            List<TextToEscape> StringsVector = new List<TextToEscape>();

            if (sCode.Contains("\""))
                sCode = LogicalHelper.CleanQuotes(sCode, ref StringsVector);

            // Splitting on a character gives one more piece than it has occurrences, so equal
            // lengths mean equal counts of "(" and ")".
            if (sCode.Split('(').Length != sCode.Split(')').Length || !sCode.Contains('('))
            {
                if (addLog)
                {
                    if (sCode.Contains("("))
                        Logger.Log(MessageSeverity.Warning, StringTable.UserFunction_Error_OpenCloseParenthesis);
                    else
                        Logger.Log(MessageSeverity.Warning, StringTable.UserFunction_Error_NoOpenParenthesis);
                }

                sCode = LogicalHelper.NormalizeQuotes(sCode, StringsVector);
                return sFuncs;
            }

            while (i >= 0 && i < sCode.Length)
            {
                if ((i + 1 < sCode.Length) && (sCode[i] == '/') && (sCode[i + 1] == '/'))
                {
                    // Jumps to the end of the comment line; when no CRLF follows, IndexOf gives -1
                    // and the loop ends.
                    i = sCode.IndexOf("\r\n", i);
                    continue;
                }

                if (sCode[i] == '(')
                {
                    inicio = i;
                    end = sCode.IndexOf(')', i);

                    if (end < 0)
                        return sFuncs;

                    // A ")" followed by ";" or ")" marks a call rather than a definition, so it is
                    // left as written.
                    if ((end + 1 < sCode.Length) && (sCode[end + 1] == ';' || sCode[end + 1] == ')'))
                    {
                        i = end + 1;
                        continue;
                    }

                    // A ")" directly followed by "]" closes an attribute argument list, so the
                    // bracket is included in the joined span.
                    if ((end + 1 < sCode.Length) && (sCode[end + 1] == ']'))
                        end++;

                    // Example: "int F(int a,\r\n int b)" becomes "int F(int a,  int b)". The text
                    // length changes, so the scan resumes from the "(" just rewritten.
                    string ss = sCode.Substring(inicio, end - inicio + 1);
                    ss = ss.Replace("\r\n", " ");
                    sCode = sCode.Remove(inicio, end - inicio + 1);
                    sCode = sCode.Insert(inicio, ss);

                    i = inicio;
                }

                i++;
            }

            sCode = LogicalHelper.NormalizeQuotes(sCode, StringsVector);

            if (sCode.Split('{').Length != sCode.Split('}').Length || !sCode.Contains('{'))
                return sCode;

            i = 0;
            inicio = 0;
            end = 0;

            // Counts brace depth. When depth returns to zero, the whole outermost block is cut and
            // the scan restarts from 0. For example, "int F(int a){ if(a){} return a; }" becomes
            // "int F(int a)". A depth below zero returns the text at once.
            while (sCode.IndexOf('{') >= 0)
            {
                if (sCode[i] == '{')
                {
                    bindkeCount = bindkeCount + 1;

                    if (bindkeCount == 1)
                        inicio = i;
                }

                if (sCode[i] == '}')
                {
                    bindkeCount = bindkeCount - 1;

                    if (bindkeCount < 0)
                        return sCode;

                    if (bindkeCount == 0)
                    {
                        end = i;

                        if (inicio != end)
                        {
                            sCode = sCode.Remove(inicio, end - inicio + 1);
                            inicio = 0;
                            end = 0;
                            i = -1;
                        }
                    }
                }

                i++;

                // Wraps to the start because the loop ends only when no "{" is left, not when the
                // end of the text is reached.
                if (i >= sCode.Length)
                    i = 0;
            }

            return sCode;
        }

        public List<string> FindSignatures(string code, bool addLog = false)
        {
            //primero obtengo la definicion de las funciones de esta to´do el codigo
            string funcs = FunctionDefinitions(code, addLog);
            //elimino todos los tabs
            //ahora el string tiene solo saltos de linea
            funcs = funcs.Replace("\t", "");

            //obtengo las lineas del codigo, y para cada una miro a ver
            //si comienza por public static, es decir, si es una definicion de una funcion
            string[] strings = funcs.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            List<string> definitions = new List<string>();

            for (int i = 0; i < strings.Length; i++)
            {
                // A line is accepted only if "(" comes after its first character, ")" comes after
                // that "(", and the line starts with "public static " or "[DllImport".
                if (strings[i].IndexOf('(') > 0 && strings[i].IndexOf(')') > strings[i].IndexOf('('))
                {
                    //es una funcion, puede ser publi staticc o estar precedida por el [DllImport
                    if (strings[i].StartsWith("public static ") || strings[i].StartsWith("[DllImport"))
                    {
                        definitions.Add(strings[i]);
                        continue;
                    }
                }

                //si llego a este punto es que es un error
                string sErr = strings[i].Replace("public", "").Replace("static", "").Trim();

                // Any other nonblank line, including comment lines and bodiless statements, stops
                // the search with an error that quotes the line without the words "public" and
                // "static".
                throw new UserFunctionParseException(string.Format(StringTable.UserFunctionError_InvalidStringPosition, sErr), sErr, false);
            }
            return definitions;
        }

        /// <summary>
        /// devuelve un diccionario con la definicion de la funcion como key, y su summary como Value
        /// </summary>

        public Dictionary<string, string> FindSummary(string sCode)
        {
            sCode = FunctionDefinitions(sCode);

            string sDefinition = "";
            string summary = "";

            Dictionary<string, string> definitionAndSummary = new Dictionary<string, string>();

            string[] strings = sCode.Split('\r');

            for (int i = 0; i < strings.Length; i++)
            {
                //elimino el \n de cada item
                strings[i] = strings[i].Replace("\n", "");
                strings[i] = strings[i].Trim();

                if (strings[i].Length > 0)
                {
                    //Si estoy en la linea donde empieza la definición...
                    if (strings[i].IndexOf('(') > 0 && strings[i].IndexOf(')') > strings[i].IndexOf('(') && strings[i].StartsWith("public static "))
                    {
                        sDefinition = strings[i];
                        // Dictionary.Add throws ArgumentException when two definition lines are
                        // identical after trimming.
                        definitionAndSummary.Add(sDefinition, summary);
                        sDefinition = "";
                        summary = "";
                    }
                    //si estoy en la linea donde se encuentran los comentarios
                    else if (strings[i].StartsWith("///"))
                    {
                        summary = summary + strings[i] + "\r\n";
                    }
                }
            }

            return definitionAndSummary;
        }


        /// <summary>
        /// Strips every access and static modifier, then rebuilds each function and extern import
        /// with "public static". Top-level statements ending in ";" are collected into
        /// sGlobalVariables as "public static" declarations with newlines removed and no
        /// duplicates; the list is created when null. Leftover text outside functions throws
        /// UserFunctionParseException. If nothing is extracted, the stripped text is returned.
        /// </summary>
        public static string FixToPublicStatic(string sCode, ref List<string>? sGlobalVariables)
        {
            List<string>? sFunctions = null;

            List<string>? sDllImports = null;

            List<TextToEscape> StringsVector = new List<TextToEscape>();

            try
            {
                sFunctions = new List<string>();

                if (sGlobalVariables == null)
                    sGlobalVariables = new List<string>();

                sDllImports = new List<string>();

                int keyCount = 0;
                int inicio = 0;
                int end = 0;
                int i = 0;

                // Repeats until no double space is left, so any run of spaces becomes one.
                while (sCode.IndexOf("  ") >= 0)
                    sCode = sCode.Replace("  ", " ");

                // Removes every occurrence of these words anywhere in the text, bodies included;
                // the needed modifiers are added back when the output is rebuilt.
                sCode = sCode.Replace("private", "");
                sCode = sCode.Replace("protected", "");
                sCode = sCode.Replace("public", "");
                sCode = sCode.Replace("static", "");

                //the summaries are hidden
                while (sCode.Contains("///"))
                {
                    int str_pos = sCode.IndexOf("///");

                    if (!sCode.Substring(str_pos).Contains("\r\n"))
                    {
                        // Summary markers keep "///" from being deleted by the "//" removal below.
                        // With no CRLF after the first one, every "///" is replaced at once;
                        // otherwise only that line is changed.
                        sCode = sCode.Replace("///", " PhiSummary ");
                    }
                    else
                    {
                        int finalCharacter = sCode.Substring(str_pos).IndexOf("\r\n");
                        string summary = sCode.Substring(str_pos, finalCharacter);
                        summary = summary.Replace("///", " PhiSummary ");
                        sCode = sCode.Remove(str_pos, finalCharacter);
                        sCode = sCode.Insert(str_pos, summary);
                    }
                }

                //the content of every block is hidden
                while (sCode.Contains("{"))
                {
                    // Pairs the first "{" with the first "}". A "}" that comes before any "{" is
                    // turned into its marker so the pairing can move on. The loop stops when no
                    // "{" or no "}" is left.
                    inicio = sCode.IndexOf("{");
                    end = sCode.IndexOf("}");

                    if (end == -1)
                        break;

                    if (inicio > end)
                    {
                        sCode = sCode.Remove(end, 1);
                        sCode = sCode.Insert(end, " PhiChaveEnd ");
                        continue;
                    }

                    string block = sCode.Substring(inicio, end - inicio + 1);

                    // Comment and region tokens inside bodies are masked, so the removals below
                    // only affect text outside the blocks.
                    if (block.Contains("//"))
                        block = block.Replace("//", " PhiBarra ");

                    if (block.Contains("/*"))
                        block = block.Replace("/*", " PhiBarraLinha ");

                    if (block.Contains("*/"))
                        block = block.Replace("*/", " PhiBarraLinhaEnd ");

                    if (block.Contains("#region"))
                        block = block.Replace("#region", " Phiregion ");

                    if (block.Contains("#endregion"))
                        block = block.Replace("#endregion", " Phiendregion ");

                    block = block.Replace("{", " PhiChaveOpen ");
                    block = block.Replace("}", " PhiChaveEnd ");

                    sCode = sCode.Remove(inicio, end - inicio + 1);
                    sCode = sCode.Insert(inicio, block);
                }

                //the comments and regions outside the functions are removed
                while (sCode.Contains("//"))
                {
                    // Removes a line comment together with its CRLF, or up to the end of the text
                    // on the last line.
                    int str_pos = sCode.IndexOf("//");
                    int finalCharacter = sCode.Substring(str_pos).IndexOf("\r\n");
                    if (finalCharacter <= -1)
                        sCode = sCode.Remove(str_pos);
                    else
                        sCode = sCode.Remove(str_pos, finalCharacter + "\r\n".Length);
                }

                while (sCode.Contains("/*"))
                {
                    int str_pos = sCode.IndexOf("/*");
                    int finalCharacter = sCode.Substring(str_pos).IndexOf("*/");
                    sCode = sCode.Remove(str_pos, finalCharacter + "*/".Length);
                }

                while (sCode.Contains("#region"))
                {
                    int str_pos = sCode.IndexOf("#region");
                    int finalCharacter = sCode.Substring(str_pos).IndexOf("\r\n");
                    // Removes the region directive up to, but not including, its CRLF.
                    sCode = sCode.Remove(str_pos, finalCharacter);
                }

                while (sCode.Contains("#endregion"))
                {
                    int str_pos = sCode.IndexOf("#endregion");
                    int finalCharacter = sCode.Substring(str_pos).IndexOf("\r\n");

                    if (finalCharacter <= -1)
                        sCode = sCode.Remove(str_pos);
                    else
                        sCode = sCode.Remove(str_pos, finalCharacter);
                }

                // Each marker was inserted with surrounding spaces, so these exact replacements
                // turn it back into the original token.
                sCode = sCode.Replace(" PhiChaveOpen ", "{");
                sCode = sCode.Replace(" PhiChaveEnd ", "}");
                sCode = sCode.Replace(" PhiBarra ", "//");
                sCode = sCode.Replace(" PhiBarraLinha ", "/*");
                sCode = sCode.Replace(" PhiBarraLinhaEnd ", "*/");
                sCode = sCode.Replace(" Phiregion ", "#region");
                sCode = sCode.Replace(" Phiendregion ", "#endregion");
                sCode = sCode.Replace(" PhiSummary ", "///");

                // Text with no "(" holds no functions, so it is returned after comment and
                // modifier stripping only.
                if (!sCode.Contains('('))
                    return sCode;

                if (sCode.Contains("\""))
                    sCode = LogicalHelper.CleanQuotes(sCode, ref StringsVector);

                if (sCode.Split('(').Length != sCode.Split(')').Length)
                {
                    sCode = LogicalHelper.NormalizeQuotes(sCode, StringsVector);
                    return sCode;
                }

                //the parameters of every definition are left in a single line
                while (i < sCode.Length)
                {
                    if (sCode[i] == '(')
                    {
                        inicio = i;
                        end = sCode.IndexOf(')', i);

                        if (end < 0)
                            return sCode;

                        if ((end + 1 < sCode.Length) && (sCode[end + 1] == ';' || sCode[end + 1] == ')'))
                        {
                            i = end + 1;
                            continue;
                        }

                        if ((end + 1 < sCode.Length) && (sCode[end + 1] == ']'))
                            end++;

                        string tmp = sCode.Substring(inicio, end - inicio + 1);
                        tmp = tmp.Replace("\r\n", " ");
                        sCode = sCode.Remove(inicio, end - inicio + 1);
                        sCode = sCode.Insert(inicio, tmp);

                        i = inicio;
                    }

                    i++;
                }

                sCode = LogicalHelper.NormalizeQuotes(sCode, StringsVector);

                //the imported functions are taken out of the code
                while (sCode.Contains("[DllImport("))
                {
                    // Cuts each import from "[DllImport(" through the next ";", attribute and
                    // extern declaration together; with no ";" left, the loop stops.
                    inicio = sCode.IndexOf("[DllImport(");
                    end = sCode.IndexOf(";", inicio);

                    if (end == -1)
                        break;

                    sDllImports.Add(sCode.Substring(inicio, end + 1 - inicio));
                    sCode = sCode.Remove(inicio, end + 1 - inicio);
                }

                //the functions and the global variables are taken out of the code
                if (sCode.Contains('{'))
                {
                    if (sCode.Split('{').Length != sCode.Split('}').Length)
                        return sCode;

                    i = 0;
                    inicio = 0;
                    end = 0;

                    // Example: "int x = 1;\r\nint F(){ return x; }" gives the global "public
                    // static int x = 1;" and the function "int F(){ return x; }". Each cut takes
                    // from the front of the text, so any summary before a function stays with it.
                    while (sCode.IndexOf('{') >= 0)
                    {
                        char c = sCode[i];

                        if (c == ';' && keyCount == 0)
                        {
                            string variable = sCode.Substring(inicio, i + 1 - inicio);
                            sCode = sCode.Remove(0, i + 1);
                            inicio = 0;
                            end = 0;
                            i = 0;

                            variable = "public static " + variable.Replace("\r\n", "").Replace("\r", "").Replace("\n", "");

                            if (!sGlobalVariables.Contains(variable))
                                sGlobalVariables.Add(variable);
                        }

                        if (c == '{')
                            keyCount++;

                        if (c == '}')
                        {
                            keyCount--;

                            // A "}" with no open brace stops the split, and the leftover check
                            // below then reports what remains.
                            if (keyCount < 0)
                                break;

                            if (keyCount == 0)
                            {
                                end = i;

                                if (inicio != end)
                                {
                                    sFunctions.Add(sCode.Substring(inicio, end + 1 - inicio));
                                    sCode = sCode.Remove(0, end + 1);
                                    inicio = 0;
                                    end = 0;
                                    i = -1;
                                }
                            }
                        }

                        i++;

                        if (i >= sCode.Length)
                            i = 0;
                    }
                }

                //nothing else can remain outside the functions
                string[] lines = sCode.Split('\r');

                for (int j = 0; j < lines.Length; j++)
                {
                    if (!string.IsNullOrEmpty(lines[j].Trim()))
                        throw new UserFunctionParseException(string.Format(StringTable.UserFunctionError_InvalidStringPosition, lines[j].Trim()), lines[j].Trim(), true);
                }

                string sNewCode = "";

                foreach (string sDllImport in sDllImports)
                {
                    List<string> dllLines = sDllImport.Split('\r').ToList();

                    for (int j = 0; j < dllLines.Count; j++)
                    {
                        string line = dllLines[j];

                        // An attribute line must contain at least one string literal and end with
                        // "]", or the import is rejected. The line is appended as written.
                        if (line.ToUpper().StartsWith("[DLLIMPORT"))
                        {
                            StringsVector = new List<TextToEscape>();
                            LogicalHelper.CleanQuotes(line, ref StringsVector);

                            if (StringsVector.Count == 0 || !line.EndsWith("]"))
                                throw new UserFunctionParseException(string.Format(StringTable.UserFunctionError_DllImportSintaxError, line), line, true);

                            LogicalHelper.NormalizeQuotes(line, StringsVector);
                            sNewCode = sNewCode + line + "\r\n";
                        }
                        else
                        {
                            line = TrimDefinition(line);
                            // The declaration line of an import gets its modifiers back by turning
                            // "extern" into "public static extern".
                            sNewCode += string.Format("{0}\r\n", line.Replace("extern", "public static extern"));
                        }
                    }
                }

                foreach (string sFunction in sFunctions)
                {
                    string func = TrimDefinition(sFunction);

                    // A function with no leading summary just gets "public static " in front of
                    // it.
                    if (!func.StartsWith("///"))
                    {
                        sNewCode += string.Format("public static {0}\r\n", func);
                        continue;
                    }

                    string[] funcLines = func.Split('\r');
                    string sFunc = "";
                    bool bPendingDefinition = true;

                    // Every nonblank line gets a leading CRLF. Only the first line that looks like
                    // a definition, with "(" after its start and ")" after that and not starting
                    // with "///", gets "public static ".
                    for (int j = 0; j < funcLines.Length; j++)
                    {
                        funcLines[j] = funcLines[j].Replace("\n", "");
                        funcLines[j] = funcLines[j].TrimStart(' ');
                        funcLines[j] = funcLines[j].TrimEnd(' ');

                        if (funcLines[j].Length > 0)
                        {
                            if (bPendingDefinition && funcLines[j].IndexOf('(') > 0 && funcLines[j].IndexOf(')') > funcLines[j].IndexOf('(') && !funcLines[j].StartsWith("///"))
                            {
                                funcLines[j] = funcLines[j].Insert(0, "\r\npublic static ");
                                bPendingDefinition = false;
                            }
                            else
                                funcLines[j] = funcLines[j].Insert(0, "\r\n");
                        }

                        sFunc += funcLines[j];
                    }

                    sNewCode += sFunc;
                }

                if (sFunctions.Count == 0 && sDllImports.Count == 0)
                    return sCode;

                return sNewCode;
            }
            finally
            {
                if (sDllImports != null)
                {
                    sDllImports.Clear();
                    sDllImports = null;
                }

                if (sFunctions != null)
                {
                    sFunctions.Clear();
                    sFunctions = null;
                }
            }
        }

        private static string TrimDefinition(string sDefinition)
        {
            // Removes leading CRLF, LF, spaces and tabs, then trims spaces, CR and LF from both
            // ends in that order. For example, "  \r\nint F()  " becomes "int F()".
            while (sDefinition.IndexOf("\r\n") == 0 || sDefinition.IndexOf("\n") == 0 || sDefinition.IndexOf(" ") == 0 || sDefinition.IndexOf("\t") == 0)
            {
                if (sDefinition.IndexOf("\r\n") == 0)
                    sDefinition = sDefinition.Remove(0, 2);
                else
                    sDefinition = sDefinition.Remove(0, 1);
            }

            sDefinition = sDefinition.TrimStart(' ');
            sDefinition = sDefinition.TrimEnd(' ');
            sDefinition = sDefinition.TrimStart('\r');
            sDefinition = sDefinition.TrimEnd('\r');
            sDefinition = sDefinition.TrimStart('\n');
            sDefinition = sDefinition.TrimEnd('\n');

            return sDefinition;
        }
    }
}
