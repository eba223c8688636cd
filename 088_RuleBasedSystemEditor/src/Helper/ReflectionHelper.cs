/*
 * Generates C# source for a rule set, compiles it in memory with Roslyn and loads the result as an
 * assembly. It then fills instances of the generated fact classes from flat rows of values.
 * CreateRuleSetAssembly builds the source and compiles it, and GetActionType, GetTypes and
 * CreateType look up the compiled classes by name. The CreateObject overload with columns walks
 * the row with one shared index, and SetValueTag, SetValueProperty and SetInfoValue each read
 * values from that position and move it forward. SetInfoValue converts every value to the
 * property's type, and any conversion or assignment failure is logged against the document name
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Emit;
using Kernel.RuleBasedSystem;
using RuleBasedSystemEditor.Properties;
using System.Text;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Kernel.Helpers;

namespace RuleBasedSystemEditor.Helper
{
    /// <summary>
    /// Holds only static members, so the class is never instantiated; all state passes through
    /// parameters, including the row index passed by ref.
    /// </summary>
    public abstract class ReflectionHelper
    {
        /// <summary>
        /// Returns the loaded assembly, or null when compilation fails; compiler errors are logged
        /// under docName with its underscores turned into backslashes. Every rule name and fact
        /// code is pasted into the source as written, so a rule name must be a valid C# identifier:
        /// it becomes part of a class name and also a string literal.
        /// </summary>
        public static Assembly CreateRuleSetAssembly(string docName, List<Fact> list, List<string> rulesName, bool isBasicRule)
        {
            //aggiungo codice per la creazione della classe azioni
            string assemblyName = (isBasicRule) ? "RuleBasedSystemEngine" : "RuleBasedSystemAdvancedEngine";
            // The source starts with the usings it needs, Newtonsoft.Json.Linq included, because
            // the generated tag classes use JObject.
            var sb = new StringBuilder();
            sb.AppendLine("using System;");
            sb.AppendLine("using System.Collections.Generic;");
            sb.AppendLine("using Newtonsoft.Json.Linq;");

            sb.AppendLine("namespace Quamelin");
            sb.AppendLine("{");

            // Action classes exist only for basic rules; the advanced engine gets no SvAction
            // types, so GetActionType finds nothing in that assembly.
            if (isBasicRule)
            {
                // Each rule gets a subclass whose only change is its Name. For rule "Alarm" the
                // source holds SvActionAlarm, whose Name returns "Alarm", so the inherited
                // ExecuteAction methods pass "Alarm" to the engine.
                foreach (string rule in rulesName)
                {
                    sb.AppendLine("	public class SvAction" + rule + " : SvAction");
                    sb.AppendLine("	{");
                    sb.AppendLine("		public override string Name {get { return \"" + rule + "\";} }");
                    sb.AppendLine("	}");
                }

                // The base class declares Name as virtual so each per-rule subclass can override
                // it, while the ExecuteAction methods are written once here.
                sb.AppendLine("	public class SvAction");
                sb.AppendLine("	{");
                sb.AppendLine("		public virtual string Name {get { return \"\";} }");
                // With one fact the object goes to the engine's ExecuteAction as it is, not
                // wrapped in a list.
                sb.AppendLine("		public void ExecuteAction1(object fact) {");
                sb.AppendLine("			" + assemblyName + ".Helper.RuntimeHelper.ExecuteAction(Name, fact);");
                sb.AppendLine("		}");
                // With two to eight facts the arguments are gathered into a List<object> in
                // parameter order, and the engine gets the list with the rule name. Eight is the
                // most facts any generated action can take.
                sb.AppendLine("		public void ExecuteAction2(object fact, object fact1) {");
                sb.AppendLine("			var facts = new List<object>() { fact, fact1 };");
                sb.AppendLine("			" + assemblyName + ".Helper.RuntimeHelper.ExecuteAction(Name, facts);");
                sb.AppendLine("		}");
                sb.AppendLine("		public void ExecuteAction3(object fact, object fact1, object fact2) {");
                sb.AppendLine("			var facts = new List<object>() { fact, fact1, fact2 };");
                sb.AppendLine("			" + assemblyName + ".Helper.RuntimeHelper.ExecuteAction(Name, facts);");
                sb.AppendLine("		}");
                sb.AppendLine("		public void ExecuteAction4(object fact, object fact1, object fact2, object fact3) {");
                sb.AppendLine("			var facts = new List<object>() { fact, fact1, fact2, fact3 };");
                sb.AppendLine("			" + assemblyName + ".Helper.RuntimeHelper.ExecuteAction(Name, facts);");
                sb.AppendLine("		}");
                sb.AppendLine("		public void ExecuteAction5(object fact, object fact1, object fact2, object fact3, object fact4) {");
                sb.AppendLine("			var facts = new List<object>() { fact, fact1, fact2, fact3, fact4 };");
                sb.AppendLine("			" + assemblyName + ".Helper.RuntimeHelper.ExecuteAction(Name, facts);");
                sb.AppendLine("		}");
                sb.AppendLine("		public void ExecuteAction6(object fact, object fact1, object fact2, object fact3, object fact4, object fact5) {");
                sb.AppendLine("			var facts = new List<object>() { fact, fact1, fact2, fact3, fact4, fact5 };");
                sb.AppendLine("			" + assemblyName + ".Helper.RuntimeHelper.ExecuteAction(Name, facts);");
                sb.AppendLine("		}");
                sb.AppendLine("		public void ExecuteAction7(object fact, object fact1, object fact2, object fact3, object fact4, object fact5, object fact6) {");
                sb.AppendLine("			var facts = new List<object>() { fact, fact1, fact2, fact3, fact4, fact5, fact6 };");
                sb.AppendLine("			" + assemblyName + ".Helper.RuntimeHelper.ExecuteAction(Name, facts);");
                sb.AppendLine("		}");
                sb.AppendLine("		public void ExecuteAction8(object fact, object fact1, object fact2, object fact3, object fact4, object fact5, object fact6, object fact7) {");
                sb.AppendLine("			var facts = new List<object>() { fact, fact1, fact2, fact3, fact4, fact5, fact6, fact7 };");
                sb.AppendLine("			" + assemblyName + ".Helper.RuntimeHelper.ExecuteAction(Name, facts);");
                sb.AppendLine("		}");
                sb.AppendLine("	}");
            }

            //per compatibilità con i chart valrovo
            if (list.FirstOrDefault(f => f.Type == "Tag") != null)
            {
                // These tag classes are emitted if any fact has Type "Tag", whether or not that
                // fact is enabled.
                sb.AppendLine("	public class Tag");
                sb.AppendLine("	{");
                sb.AppendLine("		public string Name {get; set;}");
                sb.AppendLine("		public int Quality {get; set;}");
                sb.AppendLine("		public DateTime Timestamp {get; set;}");
                sb.AppendLine("	}");

                // Each tag subclass adds a typed Value. ToString writes Name, Value, Quality and
                // Timestamp as compact JSON, with the date format from the project settings copied
                // into the source as a literal. A later change to that setting only shows up after
                // the assembly is generated again.
                sb.AppendLine("	public class TagInteger : Tag");
                sb.AppendLine("	{");
                sb.AppendLine("		public int Value {get; set;}");
                sb.AppendLine("		public override string ToString()");
                sb.AppendLine("		{");
                sb.AppendLine("			JObject json = new JObject();");
                sb.AppendLine("			json.Add(\"Name\", Name);");
                sb.AppendLine("			json.Add(\"Value\", Value);");
                sb.AppendLine("			json.Add(\"Quality\", Quality);");
                sb.AppendLine("			json.Add(\"Timestamp\", Timestamp.ToString(\"" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "\"));");
                sb.AppendLine("			return json.ToString(Newtonsoft.Json.Formatting.None);");
                sb.AppendLine("		}");
                sb.AppendLine("	}");

                sb.AppendLine("	public class TagFloat : Tag");
                sb.AppendLine("	{");
                sb.AppendLine("		public double Value {get; set;}");
                sb.AppendLine("		public override string ToString()");
                sb.AppendLine("		{");
                sb.AppendLine("			JObject json = new JObject();");
                sb.AppendLine("			json.Add(\"Name\", Name);");
                sb.AppendLine("			json.Add(\"Value\", Value);");
                sb.AppendLine("			json.Add(\"Quality\", Quality);");
                sb.AppendLine("			json.Add(\"Timestamp\", Timestamp.ToString(\"" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "\"));");
                sb.AppendLine("			return json.ToString(Newtonsoft.Json.Formatting.None);");
                sb.AppendLine("		}");
                sb.AppendLine("	}");

                sb.AppendLine("	public class TagString : Tag");
                sb.AppendLine("	{");
                sb.AppendLine("		public string Value {get; set;}");
                sb.AppendLine("		public override string ToString()");
                sb.AppendLine("		{");
                sb.AppendLine("			JObject json = new JObject();");
                sb.AppendLine("			json.Add(\"Name\", Name);");
                sb.AppendLine("			json.Add(\"Value\", Value);");
                sb.AppendLine("			json.Add(\"Quality\", Quality);");
                sb.AppendLine("			json.Add(\"Timestamp\", Timestamp.ToString(\"" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "\"));");
                sb.AppendLine("			return json.ToString(Newtonsoft.Json.Formatting.None);");
                sb.AppendLine("		}");
                sb.AppendLine("	}");

                sb.AppendLine("	public class TagBoolean : Tag");
                sb.AppendLine("	{");
                sb.AppendLine("		public bool Value {get; set;}");
                sb.AppendLine("		public override string ToString()");
                sb.AppendLine("		{");
                sb.AppendLine("			JObject json = new JObject();");
                sb.AppendLine("			json.Add(\"Name\", Name);");
                sb.AppendLine("			json.Add(\"Value\", Value);");
                sb.AppendLine("			json.Add(\"Quality\", Quality);");
                sb.AppendLine("			json.Add(\"Timestamp\", Timestamp.ToString(\"" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "\"));");
                sb.AppendLine("			return json.ToString(Newtonsoft.Json.Formatting.None);");
                sb.AppendLine("		}");
                sb.AppendLine("	}");

                // For TagDateTime the Value is also formatted with the settings format, not passed
                // to JObject as a DateTime.
                sb.AppendLine("	public class TagDateTime : Tag");
                sb.AppendLine("	{");
                sb.AppendLine("		public DateTime Value {get; set;}");
                sb.AppendLine("		public override string ToString()");
                sb.AppendLine("		{");
                sb.AppendLine("			JObject json = new JObject();");
                sb.AppendLine("			json.Add(\"Name\", Name);");
                sb.AppendLine("			json.Add(\"Value\", Value.ToString(\"" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "\"));");
                sb.AppendLine("			json.Add(\"Quality\", Quality);");
                sb.AppendLine("			json.Add(\"Timestamp\", Timestamp.ToString(\"" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "\"));");
                sb.AppendLine("			return json.ToString(Newtonsoft.Json.Formatting.None);");
                sb.AppendLine("		}");
                sb.AppendLine("	}");
            }
            
            // SvFactTag is emitted in every case, and its ToString returns fixed text.
            sb.AppendLine("	public class SvFactTag");
            sb.AppendLine("	{");
            sb.AppendLine("		public override string ToString()");
            sb.AppendLine("		{");
            sb.AppendLine("			return \"QUAMELIN ValroVo tag\";");
            sb.AppendLine("		}");
            sb.AppendLine("	}");

            // Records the keys of the tag data type code already emitted, compared
            // case-insensitively. For keys "X" and "x" from two facts only the first fact's code
            // is added, which avoids defining the same class twice in one namespace.
            List<string> existingFields = new List<string>();
            foreach (Fact f in list)
            {
                // Disabled facts add no code, so GetTypes and CreateObject can only work with
                // classes of enabled facts.
                if(f.Enabled)
                {                
                    sb.AppendLine(f.ClassCode);
                    if (f.TagDataTypeClass != null)
                    {
                        foreach (var kvp in f.TagDataTypeClass)
                        {
                            if (!existingFields.Any(s => s.Equals(kvp.Key, StringComparison.OrdinalIgnoreCase)))
                            {
                                sb.AppendLine(kvp.Value);
                                existingFields.Add(kvp.Key);
                            }
                        }
                    }
                }
            }
            // Closes the namespace opened at the start; everything appended before this line sits
            // inside it.
            sb.AppendLine("}");

            SyntaxTree syntaxTree = CSharpSyntaxTree.ParseText(sb.ToString());
            string assemblyNameStr = "QUAMELIN_ValroVo";
            List<MetadataReference> references = new List<MetadataReference>();
            // The runtime directory is found from the location of the core library that holds
            // GCSettings, and the framework assemblies below are taken from that directory.
            var trustedAssembliesPaths = Path.GetDirectoryName(typeof(System.Runtime.GCSettings).GetTypeInfo().Assembly.Location);

            references.Add(MetadataReference.CreateFromFile(Path.Combine(trustedAssembliesPaths, "System.Runtime.dll")));
            references.Add(MetadataReference.CreateFromFile(Path.Combine(trustedAssembliesPaths, "System.ComponentModel.Primitives.dll")));
            references.Add(MetadataReference.CreateFromFile(Path.Combine(trustedAssembliesPaths, "System.Net.Primitives.dll")));
            references.Add(MetadataReference.CreateFromFile(Path.Combine(trustedAssembliesPaths, "System.ObjectModel.dll")));
            references.Add(MetadataReference.CreateFromFile(Path.Combine(trustedAssembliesPaths, "System.Private.CoreLib.dll")));
            references.Add(MetadataReference.CreateFromFile(Path.Combine(trustedAssembliesPaths, "System.Console.dll")));
            references.Add(MetadataReference.CreateFromFile(Path.Combine(trustedAssembliesPaths, "netstandard.dll")));
            
            // Newtonsoft.Json.dll and the engine assembly are read from the install path.
            // CreateFromFile runs outside the emit handling, so a missing file surfaces as an
            // exception instead of a logged failure.
            references.Add(MetadataReference.CreateFromFile(Path.Combine(Paths.InstallPath, "Newtonsoft.Json.dll")));
            // The suffix is added only after the source is built. The generated calls therefore
            // use the plain engine namespace, for example RuleBasedSystemEngine.Helper, while the
            // referenced file is RuleBasedSystemEngineLnx.dll.
            assemblyName = assemblyName + "Lnx";
            references.Add(MetadataReference.CreateFromFile(Path.Combine(Paths.InstallPath, assemblyName + ".dll")));
            

            MetadataReference[] referenceArr = references.ToArray();

            // Every compilation uses the same assembly name and builds a class library from the
            // single syntax tree.
            CSharpCompilation compilation = CSharpCompilation.Create(
                assemblyNameStr,
                new[] { syntaxTree },
                referenceArr,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));

            Assembly assembly = null;
            // Turns the underscore-encoded document name back into a backslash path for the log
            // messages only.
            string docNameSlashed = docName.Replace("_", "\\");

            using (var ms = new MemoryStream())
            {
                // Emits into memory, so no file is written; the stream is disposed when the using
                // block ends.
                EmitResult result = compilation.Emit(ms);
                if (!result.Success)
                {
                    // Only errors and warnings promoted to errors are logged one by one, after a
                    // single summary message; the method then returns null.
                    var failures = result.Diagnostics
                        .Where(diagnostic =>
                            diagnostic.IsWarningAsError ||
                            diagnostic.Severity == DiagnosticSeverity.Error);


                    string message = string.Format(StringTable.RBS_RuleSet_Dll_Error, docNameSlashed);
                    RuntimeHelper.Log(docNameSlashed, isBasicRule, LogLevel.MessageSeverity.Error, message);

                    foreach (Diagnostic diagnostic in failures)
                    {
                        RuntimeHelper.Log(docNameSlashed, isBasicRule, LogLevel.MessageSeverity.Error, diagnostic.GetMessage());
                    }
                }
                else
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    // Loads the emitted bytes as a new assembly; each successful call loads
                    // another one, even for the same document.
                    assembly = Assembly.Load(ms.ToArray());
                    string s = string.Format(StringTable.RBS_RuleSet_Dll_Successful, docNameSlashed);
                    RuntimeHelper.Log(docNameSlashed, isBasicRule, LogLevel.MessageSeverity.Info, s);
                }
            }
            return assembly;
        }


        /// <summary>
        /// Builds the name "SvAction" plus the rule name inside the generated namespace, matching
        /// the subclasses emitted for basic rules. Returns null if that class does not exist.
        /// </summary>
        public static Type GetActionType(Assembly assembly, string rule)
        {
            return CreateType(assembly, "Quamelin.SvAction" + rule);
        }
        /// <summary>
        /// Returns an empty list when the assembly or the fact list is null. Otherwise it keeps
        /// fact order and skips disabled facts and facts whose class is not in the assembly.
        /// </summary>
        public static List<Type> GetTypes(Assembly assembly, List<Fact> facts)
        {
            List<Type> types = new List<Type>();
            if (assembly != null && facts != null)
            {
                foreach (Fact f in facts)
                {
                    if (f.Enabled)
                    {
                        // Looks up each fact class by the fact's Name, so the ClassCode of a fact
                        // must declare a class with that exact name.
                        Type typ = CreateType(assembly, "Quamelin." + f.Name);
                        if (typ != null)
                        {
                            types.Add(typ);
                        }
                    }
                }
            }
            return types;
        }

        /// <summary>
        /// Returns null for a null assembly or an empty name; Assembly.GetType with one argument
        /// also returns null when no type has that full name.
        /// </summary>
        public static Type CreateType(Assembly assembly, string name)
        {
            if (assembly != null &&
                !string.IsNullOrEmpty(name))
            {
                return assembly.GetType(name);
            }
            return null;
        }

        /// <summary>
        /// Needs a public parameterless constructor; otherwise Activator throws.
        /// </summary>
        public static object CreateObject(Type type)
        {
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Fills a new instance from one row. dicValue holds the row's values in column order, and
        /// columns gives each column's name and type. The index moves forward only as values are
        /// consumed: one value for a plain property, four for a tag (Name, Value, Quality,
        /// Timestamp). A column with no matching property uses no value.
        /// </summary>
        public static object CreateObject(Type type, List<object> dicValue, List<ColumnInfo> columns, bool isTag, 
            bool isBasicRule, string docName)
        {
            object obj = Activator.CreateInstance(type);

            if (obj != null && dicValue != null)
            {
                // This position is shared through ref with SetValueTag and SetValueProperty, so it
                // always points at the next unread value of the row.
                int index = 0;
                
                //for each file field create the corrispondent field on obj
                for (int i = 0; i < columns.Count; i++)
                {
                    // Any exception while handling a column is swallowed and the loop goes on with
                    // the next column.
                    try
                    {
                        //salvataggio colonna
                        var col = columns[i];
                        string name = col.Name;

                        // A dotted name such as "Outer.Inner" on a tag row is resolved as a chain
                        // of nested properties. Without isTag, GetProperty finds no property for a
                        // dotted name and the column is skipped.
                        if (isTag && name.Contains('.'))
                        {
                            SetValueTag(obj, name, type, dicValue, ref index, isBasicRule, docName);
                        }
                        else
                        {
                            var prop = type.GetProperty(name);
                            if (prop != null)
                            {
                                // Checks whether the property type is named "Tag" plus the column
                                // type, case-sensitively. Column type "Float" matches a TagFloat
                                // property, which is built and filled with the next four values.
                                if (prop.PropertyType != null && prop.PropertyType.Name == "Tag" + col.Type)
                                {
                                    // The "tag" type tells SetInfoValue to assign the object as it
                                    // is, without any conversion.
                                    object objTag = Activator.CreateInstance(prop.PropertyType);
                                    SetValueProperty(objTag, prop, dicValue, ref index, isBasicRule, docName);
                                    //property to the class and value
                                    SetInfoValue(obj, prop, objTag, "tag", isBasicRule, docName);
                                }
                                else if(dicValue.Count > index)
                                {
                                    //verified the class with the assignment of this property
                                    //assigned the right type, the file returns a string, or can set the property?
                                    //select property in base to file extraction
                                    object propValue = dicValue[index];

                                    //property to the class and value
                                    SetInfoValue(obj, prop, propValue, col.Type, isBasicRule, docName);
                                    
                                    // A plain property consumes exactly one value, and only when
                                    // the row still has one left.
                                    index++;
                                }
                            }
                        }
                    }
                    catch
                    {
                        //if error move to the next column
                    }
                }

            }

            return obj;
        }
        /// <summary>
        /// Walks a dotted path such as "Outer.Inner" from type to the leaf property, then builds
        /// the chain from the leaf back to the root. The leaf tag gets four values from the row,
        /// then each parent object takes its child, and finally the root property on objClass is
        /// set.
        /// </summary>
        private static void SetValueTag(object objClass, object property, Type type, List<object> dicValue, 
            ref int index, bool isBasicRule, object docName)
        {
            // Does nothing unless property is a non-empty string containing a dot; the casts
            // expect property and docName to be strings.
            if (objClass != null && type != null && dicValue != null && !string.IsNullOrEmpty((string)property) && ((string)property).Contains('.'))
            {
                string[] arr = ((string)property).Split('.');
                Type typ = type;

                // Path segments that don't resolve on the current type are left out of this list;
                // a null type ends the resolution of any later segments.
                List<PropertyInfo> objProperty = new List<PropertyInfo>();
                foreach (string currName in arr)
                {
                    if(typ != null)
                    {
                        PropertyInfo prop = typ.GetProperty(currName);
                        if (prop != null)
                        {
                            typ = prop.PropertyType;
                            objProperty.Add(prop);
                        }
                    }
                }

                object obj = null;
                // Runs from the leaf to the root so every child object exists before it is
                // assigned to its parent.
                for (int i = objProperty.Count - 1; i >= 0; i--)
                {
                    var item = objProperty[i];
                    Type propertyType = item?.PropertyType;
                    if (propertyType != null)
                    {
                        object objProp = null;
                        // For non-leaf levels an existing object is reused where one can be
                        // reached. At the first level it is read from objClass; deeper levels read
                        // it from the value already held by the level before.
                        if(i != (objProperty.Count - 1))
                        {
                            if (i > 0)
                            {
                                PropertyInfo prevProp = objProperty[i - 1];
                                if (prevProp != null && type.GetProperty(prevProp.Name) != null)
                                {
                                    object prevValue = prevProp.GetValue(objClass);
                                    if (prevValue != null)
                                    {
                                        objProp = item.GetValue(prevValue);
                                    }
                                }
                            }
                            else if (type.GetProperty(item.Name) != null)
                            {
                                objProp = item.GetValue(objClass);
                            }
                        }
                        // A new instance is created when no existing object was found, so the
                        // property type needs a parameterless constructor.
                        if(objProp == null)
                        {
                            objProp = Activator.CreateInstance(propertyType);
                        }
                        // The leaf receives the four row values; obj then carries the object just
                        // built up to the next level.
                        if (i == objProperty.Count - 1)
                        {
                            SetValueProperty(objProp, item, dicValue, ref index, isBasicRule, docName);
                            obj = objProp;
                        }
                        else if(obj != null)
                        {
                            // Assigns the child object through the property named by the next path
                            // segment. For "Outer.Inner" at i = 0, the Outer object gets its Inner
                            // set to the filled tag.
                            PropertyInfo objPropInfo = item.PropertyType.GetProperty(arr[i + 1]);
                            SetInfoValue(objProp, objPropInfo, obj, "tag", isBasicRule, docName);
                            obj = objProp;
                            // At the root level the finished chain is stored in objClass's
                            // property named by the first segment, replacing the value there.
                            if(i == 0 && arr.Length > i)
                            {
                                PropertyInfo objClassInfo = type.GetProperty(arr[i]);
                                SetInfoValue(objClass, objClassInfo, objProp, "tag", isBasicRule, docName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads up to four values in a fixed order, Name, Value, Quality, Timestamp, moving the
        /// shared index after each one. If the row runs out, the rest are skipped. The properties
        /// are looked up on the type of the given property, and the values are set on objClass.
        /// </summary>
        private static void SetValueProperty(object objClass, object property, List<object> dicValue, 
            ref int index, bool isBasicRule, object docName)
        {
            if (objClass != null && property != null && dicValue != null)
            {
                if (dicValue.Count > index)
                {
                    object objName = dicValue[index];
                    // Passes the property's own type name as the conversion type. A string Name
                    // gives "String", which SetInfoValue matches as "string"; an int Quality gives
                    // "Int32", matched as "int32".
                    PropertyInfo propName = ((PropertyInfo)property).PropertyType.GetProperty("Name");
                    //property to the class and value
                    SetInfoValue(objClass, propName, objName, propName?.PropertyType?.Name, isBasicRule, docName);
                    
                    index++;
                }
                // For a double Value the type name "Double" picks the double case, which adjusts
                // the decimal separator before parsing.
                if (dicValue.Count > index)
                {
                    object objValue = dicValue[index];
                    PropertyInfo propValue = ((PropertyInfo)property).PropertyType.GetProperty("Value");
                    //property to the class and value
                    SetInfoValue(objClass, propValue, objValue, propValue?.PropertyType?.Name, isBasicRule, docName);
                    index++;
                }
                if (dicValue.Count > index)
                {
                    object objQuality = dicValue[index];
                    PropertyInfo propQuality = ((PropertyInfo)property).PropertyType.GetProperty("Quality");
                    //property to the class and value
                    SetInfoValue(objClass, propQuality, objQuality, propQuality?.PropertyType?.Name, isBasicRule, docName);
                    index++;
                }
                if (dicValue.Count > index)
                {
                    object objTimestamp = dicValue[index];
                    PropertyInfo propTimestamp = ((PropertyInfo)property).PropertyType.GetProperty("Timestamp");
                    //property to the class and value
                    SetInfoValue(objClass, propTimestamp, objTimestamp, propTimestamp?.PropertyType?.Name, isBasicRule, docName);
                    index++;
                }
            }
        }
        /// <summary>
        /// Converts value to the named type and assigns it to the property. Returns without
        /// assigning when the object, the property or the value is null. Parse or assignment errors
        /// are caught and logged with the property name, so a bad value leaves the property
        /// unchanged.
        /// </summary>
        private static void SetInfoValue(object objClass, object property, object value, 
            object type, bool isBasicRule, object docName)
        {
            // A null property also covers a missing Name, Value, Quality or Timestamp: the caller
            // passes a null type name in that case and returns before it is used.
            if (objClass == null || (PropertyInfo)property == null)
                return;

            try
            {
                if (value == null)
                    return;

                // Matching ignores case because the type comes either from a column definition or
                // from a .NET type name such as "Int32". A null type throws at this point and ends
                // up logged.
                string stype = ((string)type).ToLower();

                switch (stype)
                {
                    // bool.Parse accepts only "True" or "False" in any case; any other text, such
                    // as "1", throws and is logged.
                    case "bool":
                    case "boolean":
                        if (!(value is bool))
                        {
                            value = bool.Parse(value.ToString());
                        }
                        break;
                    case "char":
                    case "varchar":
                    case "nchar":
                    case "text":
                    case "string":
                        if (!(value is string))
                        {
                            value = value.ToString();
                        }
                        break;
                    // int.Parse uses the current culture; text with a decimal part throws and is
                    // logged.
                    case "int":
                    case "int32":
                    case "integer":
                        if (!(value is int))
                        {
                            value = int.Parse(value.ToString());
                        }
                        break;
                    // The value is rewritten to match the current culture's decimal separator
                    // before parsing. Under a "." culture "3,5" becomes "3.5" and parses as 3.5;
                    // under a "," culture "3.5" becomes "3,5".
                    case "float":
                        if (!(value is float))
                        {
                            string currVal = value.ToString();
                            if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                            {
                                currVal = currVal.Replace(',', '.');
                            }
                            else if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                            {
                                currVal = currVal.Replace('.', ',');
                            }
                            value = float.Parse(currVal);
                        }
                        break;
                    case "double":
                        if (!(value is double))
                        {
                            string currVal = value.ToString();
                            if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                            {
                                currVal = currVal.Replace(',', '.');
                            }
                            else if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                            {
                                currVal = currVal.Replace('.', ',');
                            }
                            value = double.Parse(currVal);
                        }
                        break;
                    // Strings must match the settings date and time formats joined by one space
                    // exactly, or ParseExact throws and the error is logged.
                    case "datetime":
                        if (!(value is DateTime))
                        {
                            value = DateTime.ParseExact(value.ToString(),
                                ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat,
                                Thread.CurrentThread.CurrentCulture);
                        }
                        break;
                    // Tag objects and unknown types are assigned without conversion; if the
                    // value's type doesn't fit the property, SetValue throws and the error is
                    // logged.
                    case "tag":
                        break;
                    default:
                        break;
                }

                ((PropertyInfo)property).SetValue(objClass, value);
            }
            catch (Exception exc)
            {
                // Turns underscores in the document name back into backslashes for the log path,
                // the same form CreateRuleSetAssembly uses.
                string currPath = string.IsNullOrEmpty((string)docName) ? "" : ((string)docName).Replace("_", "\\");
                string message = string.Format(StringTable.Rbs_SetInfoValue_Exception, ((PropertyInfo)property).Name, exc.Message);
                RuntimeHelper.Log(currPath, isBasicRule, LogLevel.MessageSeverity.Error, message);
            }
        }

    }
}
