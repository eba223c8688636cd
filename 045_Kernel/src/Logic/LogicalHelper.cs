/*
 * Supports compiling and running user script code: it checks that an expression compiles, calls a
 * named method from a function-library assembly through reflection, and finds comment markers in
 * source lines. It also applies reversible edits to source text. CleanQuotes collapses each string
 * literal to an empty pair of quotes, and CleanExtendASCIIChars removes characters 128 to 254.
 * Each records what it took out in a TextToEscape list, and the matching Normalize method uses
 * that list to put the text back. Each pair shares state only through that list, which Clean
 * replaces with a new one and Normalize empties after use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.AppClient;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;

namespace Kernel.Logic
{
    /// <summary>
    /// Holds only static members; the extended-character table is built once by the static
    /// constructor and read by the Clean/Normalize pair for those characters.
    /// </summary>
    public abstract class LogicalHelper
    {
        /// <summary>
        /// Fills the lookup table used by IndexOfAny, with slot 0 holding char 128, slot 1 char
        /// 129, and so on up to char 254.
        /// </summary>
        static LogicalHelper()
        {
            extendedAsciiChars = new char[128];

            for (byte bIndex = 128; bIndex < 255; bIndex++)
                extendedAsciiChars[bIndex - 128] = (char)bIndex;
        }

        /// <summary>
        /// Wraps the source in a single LogicalExpr unit on a compiler named "Validation", passes
        /// generateDll through, and returns whatever Compile(true) reports.
        /// </summary>
        public static bool ValidateExpression(string newExpr, bool generateDll)
        {
            ILogicalCompiler compiler = new LogicalCompiler();
            compiler.GenerateDll = generateDll;

            ILogicalExpr expr = new LogicalExpr();
            expr.SourceCode = newExpr;

            compiler.Units.Add(expr);
            compiler.Name = "Validation";

            return compiler.Compile(true);
        }

        /// <summary>
        /// Finds the class by simple name, builds an argument-type list, resolves the method
        /// (retrying with Double arguments narrowed to Single), creates an instance if a
        /// parameterless constructor exists, and wraps the return value in a ScriptVar; failures
        /// are logged and rethrown.
        /// </summary>
        public static ScriptVar ProcessUserMethod(string AssemblyName,
                                                  string className,
                                                  string methodName,
                                                  object[] parameterForTheMethod)
        {
            Assembly assemblyValue = null;
            object resultValue = null;
            MethodInfo methodToInvoke = null;
            ConstructorInfo constructorInfoForClass = null;
            object instance = null;
            Type classType = null;
            Type[] types = { };
            int i = 0;
            Type type = null;
            object methodParameter = null;
            string methodException = null;
            ScriptVar result = new ScriptVar();

            if (!Program.IsRemote)
            {
                // Not remote, so execute as normal.
                assemblyValue = Assembly.LoadFrom(AssemblyName);
            }
            else
            {
                // From a client (remote) we cannot get access to project files like .dlls, so:
                // 1. Current remote dll is bringed from the service.

                string tempFileName = Path.GetTempFileName();
                // In remote mode the name is combined with the function library folder before it
                // is fetched from the service, while locally it goes to LoadFrom unchanged.
                AssemblyName = Path.Combine(Paths.FunctionLibraryPath, AssemblyName);

                System.IO.Stream sourceStream = new RStream(AssemblyName, null, false);

                // 2. Then a temp file is created for use locally. Because of the use of unilateral references with path it is needed to bring a copy
                // in order to not modify the original file in production.

                FileStream fileStream = new FileStream(tempFileName, FileMode.Create);
                // The whole remote stream is read into one buffer sized by its Length and written
                // to the temp file, which is then loaded instead of the original.
                byte[] buffer = new byte[sourceStream.Length];
                sourceStream.Read(buffer, 0, (int)sourceStream.Length);
                sourceStream.Close();
                sourceStream.Dispose();
                sourceStream = null;
                fileStream.Write(buffer, 0, buffer.Length);
                fileStream.Close();
                fileStream.Dispose();

                // 3. Finally the dll is loaded and executed from local path.

                assemblyValue = Assembly.LoadFile(tempFileName);
            }

            try
            {
                // Types are matched on their simple Name without namespace, so the first type in
                // GetTypes order with that name wins.
                types = assemblyValue.GetTypes();

                for (i = 0; i < types.Length; i++)
                {
                    type = types[i];
                    if (type.Name == className)
                    {
                        classType = type;
                        break;
                    }
                }

                // One type slot per argument; a null argument leaves its slot null, which
                // GetMethodForArguments treats as matching any parameter that can hold null.
                types = new Type[parameterForTheMethod.GetUpperBound(0) + 1];

                for (i = 0; i < parameterForTheMethod.Length; i++)
                {
                    methodParameter = parameterForTheMethod[i];
                    if (methodParameter == null)
                        continue;

                    //convert ScriptVars if necessary
                    if (methodParameter is ScriptVar)
                    {
                        // ScriptVar arguments are unwrapped in place in the caller's array, and
                        // the declared type comes from GetVarType rather than from the runtime
                        // type of the value.
                        types[i] = ((ScriptVar)methodParameter).GetVarType();
                        parameterForTheMethod[i] = ((ScriptVar)parameterForTheMethod[i]).ScriptVarValue;
                    }
                    else
                        types[i] = methodParameter.GetType();
                }

                methodToInvoke = GetMethodForArguments(classType, methodName, types);

                //if method is not found, try again using conversion of Double to Single
                if (methodToInvoke == null)
                {
                    // Every Double slot is narrowed at once, in both the type list and the
                    // argument array, so a script value 2.5 can reach a method Foo(float).
                    for (i = 0; i < types.Length; i++)
                    {
                        if (types[i] != null && types[i].Name == TypeCode.Double.ToString())
                        {
                            types[i] = typeof(float);
                            parameterForTheMethod[i] = Convert.ToSingle(parameterForTheMethod[i]);
                        }
                    }
                    methodToInvoke = GetMethodForArguments(classType, methodName, types);
                }

                // Without a parameterless constructor the instance stays null, which is enough
                // when the target method is static.
                constructorInfoForClass = classType.GetConstructor(Type.EmptyTypes);

                if (constructorInfoForClass != null)
                    instance = constructorInfoForClass.Invoke(null);

                // Exceptions thrown inside the invoked method arrive wrapped by reflection, which
                // is why the handler reports InnerException first.
                resultValue = methodToInvoke.Invoke(instance, parameterForTheMethod);
            }
            catch (Exception ex)
            {
                //show exception from method if any
                if (ex.InnerException != null)
                    methodException = ex.InnerException.Message;
                else
                    methodException = ex.Message;

                // The bare throw after logging keeps the original exception and stack for the
                // caller.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, string.Format(StringTable.FunctionLibraryException, methodException, methodName, className));
                throw;
            }
            finally
            {
                methodToInvoke = null;
                constructorInfoForClass = null;
                instance = null;
                classType = null;
                types = null;
            }

            // A null return value, including the result of a void method, becomes a ScriptVar
            // converted from 0.
            if (resultValue == null)
                return (ScriptVar)0;

            result.ScriptVarValue = resultValue;
            // The ScriptVar type is taken from the runtime type of the returned object.
            result.SetVarType(resultValue.GetType());
            return result;
        }

        /// <summary>
        /// With no null slots this is an exact-signature GetMethod lookup. Otherwise it scans the
        /// public methods for the same name and parameter count, where null matches a reference or
        /// Nullable parameter and any other type must be assignable; the first fit wins. For
        /// example, {string, null} matches Foo(string, object) but not Foo(string, int).
        /// </summary>
        private static MethodInfo GetMethodForArguments(Type classType, string methodName, Type[] types)
        {
            if (!types.Contains(null))
                return classType.GetMethod(methodName, types);

            // A null argument has no runtime type, so it matches any parameter that accepts null.
            foreach (MethodInfo candidate in classType.GetMethods())
            {
                if (candidate.Name != methodName)
                    continue;
                ParameterInfo[] parameters = candidate.GetParameters();
                if (parameters.Length != types.Length)
                    continue;
                bool matches = true;
                for (int k = 0; k < parameters.Length && matches; k++)
                {
                    Type parameterType = parameters[k].ParameterType;
                    if (types[k] == null)
                        matches = !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
                    else
                        matches = parameterType.IsAssignableFrom(types[k]);
                }
                if (matches)
                    return candidate;
            }
            return null;
        }

        /// <summary>
        /// Works line by line: each literal, quotes included, is recorded with its line index and
        /// start column in the already shortened line, and then collapsed to "". Example: x = "ab"
        /// + "c" becomes x = "" + "" with entries (4, "ab" quoted) and (9, "c" quoted).
        /// </summary>
        public static string CleanQuotes(string sCode, ref List<TextToEscape> escapes)
        {
            // A fresh list is assigned even when no quote exists, so a later NormalizeQuotes call
            // with it returns the code unchanged.
            escapes = new List<TextToEscape>();
            if (!sCode.Contains("\""))
                return sCode;

            try
            {
                StringBuilder sb = null;
                var sCodeLines = sCode.Split(new char[] { '\n' });

                int iFirstDoubleQuote;
                int iSecondDoubleQuote;
                bool foundSomething = false;
                int iLine                       = 0;
                bool iIsSecondDoubleQuote;

                sb = new StringBuilder();

                foreach (var line in sCodeLines)
                {
                    string s = line;

                    if (s.Contains('"'))
                    {
                        iFirstDoubleQuote = s.IndexOf('"');

                        while (iFirstDoubleQuote >= 0)
                        {
                            iIsSecondDoubleQuote = false;
                            if (s.Length < iFirstDoubleQuote + 1)
                                break;

                            iSecondDoubleQuote = s.IndexOf('"', iFirstDoubleQuote + 1);

                            while (!iIsSecondDoubleQuote && iSecondDoubleQuote >= 0)
                            {
                                // A quote preceded by a backslash does not close the literal; the
                                // search moves on to the next quote.
                                if (s[iSecondDoubleQuote - 1] == '\\')
                                    iSecondDoubleQuote = s.IndexOf('"', iSecondDoubleQuote + 1);
                                else
                                    iIsSecondDoubleQuote = true;
                            }

                            // An opening quote with no closing quote ends processing of that line
                            // and leaves the rest of it as it was.
                            if (iSecondDoubleQuote < 0)
                                break;

                            string textToEscape = s.Substring(iFirstDoubleQuote, iSecondDoubleQuote + 1 - iFirstDoubleQuote);
                            s = s.Substring(0, iFirstDoubleQuote + 1) + s.Substring(iSecondDoubleQuote);

                            TextToEscape te = new TextToEscape();
                            te.charPositionInLine = iFirstDoubleQuote;
                            te.text = textToEscape;
                            te.lineIndex = iLine;

                            escapes.Add(te);

                            foundSomething = true;
                            if (s.Length < iFirstDoubleQuote + 2)
                                break;

                            // The next search starts just past the empty pair that was left
                            // behind.
                            iFirstDoubleQuote = s.IndexOf('"', iFirstDoubleQuote + 2);
                        }
                    }

                    // Lines are joined with line breaks except after the last one, so no trailing
                    // newline is added, and carriage returns are removed from the builder.
                    if (iLine != sCodeLines.Length - 1)
                        sb.AppendLine(s).Replace("\r", "");
                    else
                        sb.Append(s).Replace("\r", "");

                    iLine++;
                }

                // The rebuilt text replaces the input only if at least one literal was recorded;
                // if an exception occurs, the input is returned as given.
                if (sb != null && foundSomething)
                    sCode = sb.ToString();
            }
            catch (Exception)
            {

            }

            return sCode;
        }
        /// <summary>
        /// Reverses CleanQuotes. Recorded columns refer to the cleaned line, so each literal put
        /// back on a line shifts later ones right by its length minus 2, and posModificationCache
        /// accumulates that shift. Continuing the example, the second entry goes in at 9 + (4 - 2)
        /// = 11, where "c" started originally.
        /// </summary>
        public static string NormalizeQuotes(string sCode, List<TextToEscape> escapes)
        {
            if (escapes == null || escapes.Count == 0)
                return sCode;

            string[] lines = sCode.Split('\n');
            Dictionary<int, int> posModificationCache = new Dictionary<int, int>();

            foreach (TextToEscape tte in escapes)
            {
                var iLine = tte.lineIndex;
                var text = tte.text;
                var iStart = tte.charPositionInLine;

                if (posModificationCache.ContainsKey(iLine))
                {
                    iStart += posModificationCache[iLine];

                    posModificationCache[iLine] += (text.Length - 2);
                }
                else
                {
                    posModificationCache.Add(iLine, (text.Length - 2));
                }

                // Entries whose line or column no longer fit the given code are skipped, although
                // their length has already been added to the line's offset.
                if (lines.Length > tte.lineIndex && lines[iLine].Length >= (iStart + 2) && text != null)
                {
                    // Swaps the two-character empty pair at the computed column for the stored
                    // literal.
                    lines[iLine] = lines[iLine].Remove(iStart, 2).Insert(iStart, text);
                }
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                if (i == lines.Length - 1)
                    sb.Append(lines[i].Replace("\r", ""));
                else
                    sb.AppendLine(lines[i].Replace("\r", ""));
            }
            sCode = sb.ToString();

            // Clear after finishing the action so that on next compilations we don't carry this leftover
            escapes.Clear();
            return sCode;
        }

        /// Finds index of comment characters but not inside strings or website urls
        public static int GetCommentIndex(string line, string comment)
        {
            if (!line.Contains(comment))
                return -1;

            if (line.Contains('"'))
            {
                int iCountQuotes = 0;
                for (int i = 0; i < line.Length - 1; i++)
                {
                    if (line[i] == '"')
                        iCountQuotes++;
                    else
                        if (string.Concat(line[i].ToString() + line[i + 1].ToString()).ToString() == comment && iCountQuotes % 2 == 0)
                            return i;
                }

                return -1;
            }

            // The URL check applies only to "//" on lines without quotes, preferring https when
            // both protocols appear.
            if (comment == "//")
            {
                if (line.Contains("https://"))
                    return GetCommentIndexOutsideUrl(line, comment, true);
                else
                    if (line.Contains("http://"))
                    return GetCommentIndexOutsideUrl(line, comment, false);
            }

            return line.IndexOf(comment);
        }
        static int GetCommentIndexOutsideUrl(string line, string comment, bool isHTTPS)
        {
            if (string.IsNullOrEmpty(line)) return -1;
            if (string.IsNullOrEmpty(comment)) return -1;

            string protocol = isHTTPS ? "https://" : "http://";
            int iCommentHTTPIndex = line.IndexOf(protocol);

            int iCommenIndex = line.IndexOf(comment);

            return iCommenIndex != iCommentHTTPIndex + protocol.Length - 2 ? line.IndexOf(comment) : line.IndexOf(comment, iCommenIndex + 1);
        }

        /// <summary>
        /// Returns the same array instance that the static constructor filled, not a copy.
        /// </summary>
        public static char[] ExtendedASCIIChars { get { return extendedAsciiChars; } }
        static char[] extendedAsciiChars;
        /// <summary>
        /// Takes each table character out one at a time, always the leftmost remaining one on the
        /// line, recording its line, its column in the shortened line and the character itself.
        /// </summary>
        public static string CleanExtendASCIIChars(string sCode, ref List<TextToEscape> escapes)
        {
            /// The compiler does not like the use of extended ASCII characters like ó, ñ and so on.
            /// Will remove them and keep their positions to put them back later when the code goes to the DB
            escapes = new List<TextToEscape>();
            if (sCode.IndexOfAny(ExtendedASCIIChars) < 0)
                return sCode;

            var sCodeLines = sCode.Split(new char[] { '\n' });

            for (int j = 0; j < sCodeLines.Length; j++)
            {
                while (sCodeLines[j].IndexOfAny(extendedAsciiChars) >= 0)
                {
                    TextToEscape te = new TextToEscape();

                    te.charPositionInLine = sCodeLines[j].Replace("\r", "").IndexOfAny(extendedAsciiChars);
                    te.text = sCodeLines[j].Substring(te.charPositionInLine, 1);
                    te.lineIndex = j;
                    // Inserting at the front reverses removal order so Normalize can insert in
                    // list order. Example: "añó" loses ñ at 1 giving "aó", then ó at 1 giving "a",
                    // so the list is [ó@1, ñ@1]. Reinserting ó then ñ at 1 restores "añó".
                    escapes.Insert(0, te);

                    sCodeLines[j] = sCodeLines[j].Remove(te.charPositionInLine, 1);
                }
            }

            // Rejoins the lines without carriage returns and without a trailing newline, matching
            // how the Normalize methods rebuild text.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sCodeLines.Length; i++)
            {
                string s = sCodeLines[i];
                if (i == sCodeLines.Length - 1)
                    sb.Append(s.Replace("\r", ""));
                else
                    sb.AppendLine(s.Replace("\r", ""));
            }
            sCode = sb.ToString();
            return sCode;
        }
        /// <summary>
        /// Inserts each stored character back at its line and column in list order. It relies on
        /// the reverse order set up by CleanExtendASCIIChars and on the line layout staying the
        /// same in between, and it does no range checks before Insert.
        /// </summary>
        public static string NormalizeExtendASCIIChars(string sCode, List<TextToEscape> escapes)
        {
            if (escapes == null || escapes.Count == 0)
                return sCode;

            string[] lines = sCode.Split('\n');
            foreach (TextToEscape tte in escapes)
            {
                lines[tte.lineIndex] = lines[tte.lineIndex].Insert(tte.charPositionInLine, tte.text);
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                if (i == lines.Length - 1)
                    sb.Append(lines[i].Replace("\r", ""));
                else
                    sb.AppendLine(lines[i].Replace("\r", ""));
            }
            sCode = sb.ToString();

            // Clear after finishing the action so that on next compilations we don't carry this leftover
            escapes.Clear();
            return sCode;
        }

        /// <summary>
        /// Compares each loaded assembly's full display name with Equals, so a bare simple name
        /// without version, culture and key never matches.
        /// </summary>
        public static bool IsAssemblyLoaded(string assemblyName)
        {
            var alreadyLoaded = false;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.FullName.Equals(assemblyName))
                {
                    alreadyLoaded = true;
                    break;
                }
            }

            return alreadyLoaded;
        }
        /// <summary>
        /// Uses the same exact full-name comparison as IsAssemblyLoaded and returns the first
        /// matching assembly in the current domain, or null if none matches.
        /// </summary>
        public static Assembly GetLoadedAssembly(string assemblyName)
        {
            Assembly result = null;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (var i = 0; i < assemblies.Length; i++)
            {
                var assembly = assemblies[i];
                if (assembly.FullName.Equals(assemblyName))
                {
                    result = assembly;
                    break;
                }
            }

            return result;
        }
    }
}
