/*
 * Builds and caches the generated C# source for a logical unit, and exposes the compiled object
 * and its public methods through reflection. ParsedCode runs the stored code through function
 * extraction, parsing and identifier scanning. When tag expressions or service logic are present,
 * it also appends methods that return arrays of event tag properties and, outside RbsLogicalUnit,
 * screen tag property calls. Methods lazily fills a cache of MethodInfo entries for the function
 * name and the two retrieval method names. Setting CompiledObject replaces the type and clears
 * that cache, so the next lookup reads the new type.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.CSharp;
using System.Reflection;
using System.Text;
using ConfigSuite;
using Kernel.Tag;
using System.Management;

namespace Kernel.Logic
{
    public partial class LogicalUnit : ILogicalUnit, IDisposable
    {
        public virtual string ParsedCode
        {
            get
            {
                // Once built, the cached string is returned unchanged, so the tag collections
                // below are cleared and refilled only on the first build.
                if (_parsedCode != null)
                    return _parsedCode;

                if (_eventTags != null)
                    _eventTags.Clear();

                if (_screenTags != null)
                    _screenTags.Clear();

                // Reset the Screen Tags Call parameters:
                if (_screenTagsPropCall != null)
                    _screenTagsPropCall.Clear();

                m_dLinesToUpdateEvents = new Dictionary<int, KeyValuePair<bool, List<string>>>();

                // Initialize all of our parameters:
                m_lParametersNames = new List<string>();
                m_lParametersTypes = new List<string>();
                m_lParametersLines = new List<int>();

                // Both inserts go to index 0, so an RbsLogicalUnit ends with names ["facts",
                // "sender"] and types ["object", "ILogicalUnit"].
                m_lParametersNames.Insert(0, "sender");
                m_lParametersTypes.Insert(0, "ILogicalUnit");
                if (this is RbsLogicalUnit)
                {
                    m_lParametersNames.Insert(0, "facts");
                    m_lParametersTypes.Insert(0, "object");
                }
                // SetParams reads these lists, so they are filled before the call and then
                // replaced with empty ones for the parsing pass.
                SetParams();

                m_lParametersNames = new List<string>();
                m_lParametersTypes = new List<string>();
                m_lParametersLines = new List<int>();

                // GetFunctionFromCode runs with false on the raw code and with true on the parsed
                // result, with Parse and ParseIdentifiers between them; the tag lists used below
                // are read only after these steps.
                string parsedCode = GetFunctionFromCode(_code, false);

                parsedCode = Parse(parsedCode);

                ParseIdentifiers(parsedCode);

                _parsedCode = GetFunctionFromCode(parsedCode, true);
                // An empty parameter list makes the generated retrieval methods take no arguments.
                _funcParams = "()";

                // Without tag expressions or service logic, no retrieval methods are appended and
                // the void signature set earlier stays in place.
                if (!HasTagExpression && !_isServiceLogic)
                    return _parsedCode;

                // The object return type and expression parameters apply only while the retrieval
                // methods are generated; void and SetParams are restored before returning.
                SetReturnType("object");
                SetExprParams();

                // Add the necessary procedure to get the Related Event Tags:
                StringBuilder cur_sb = new StringBuilder();
                cur_sb.AppendLine("");
                cur_sb.AppendLine("public ITagProperty[] " + RetrieveTagsName + _funcParams);
                cur_sb.AppendLine("{");

                // Vector tags get an extra event entry for element 0. For example, an expression
                // starting with GetTagProperty("Pump[2]... yields the part "Pump[2]...", the name
                // "Pump" and the enumerator input "@Pump". If that resolves to a DynamicVector, it
                // adds ViewerTagManager.GetTagProperty("Pump;0", true).
                if (this is GLogicalUnit)
                {
                    List<string> vectorTags = new List<string>();
                    foreach (string tagExpr in _eventTags)
                    {
                        if (!tagExpr.StartsWith("ViewerTagManager.GetTagProperty(\""))
                            continue;

                        // Because the expression starts with the marker, the first part is empty
                        // and is skipped below; each later occurrence of the marker produces
                        // another part.
                        string[] parts = tagExpr.Split("ViewerTagManager.GetTagProperty(\"", StringSplitOptions.None);
                        for (int t = 0; t < parts.Length; t++)
                        {
                            string part = parts[t];
                            if (string.IsNullOrEmpty(part))
                                continue;

                            string tagName = part;
                            int bracketIndex = tagName.IndexOf("[");
                            // Only names followed by '[' with at least one character before it are
                            // checked; parts without a bracket add nothing.
                            if (bracketIndex > 0)
                            {
                                tagName = tagName.Substring(0, bracketIndex);
                                GeneralTagEnumerator tagEnumerator = new GeneralTagEnumerator("@" + tagName, null);
                                if (tagEnumerator.MoveNext())
                                {
                                    KeyValuePair<EnumTagStringErrors, string> error = tagEnumerator.Current.ErrorCode;
                                    if (error.Key == EnumTagStringErrors.NoError && tagEnumerator.FindTag(tagEnumerator.Current) is DynamicVector)
                                    {
                                        string vectorCall = "ViewerTagManager.GetTagProperty(\"" + tagName + ";0\", true)";
                                        if (!vectorTags.Contains(vectorCall))
                                            vectorTags.Add(vectorCall);
                                    }
                                }
                            }
                        }
                    }

                    // New vector calls are appended after the existing event tags, so existing
                    // indices in the generated array keep their positions.
                    foreach (string e in vectorTags)
                    {
                        if (!_eventTags.Contains(e))
                            _eventTags.Add(e);
                    }
                }

                // Declare the array of size _eventTags.Count:
                int num_of_tags = _eventTags.Count;

                // The array length equals the event tag count, and slot i holds _eventTags[i].
                cur_sb.AppendLine(string.Format("\tITagProperty[] props = new ITagProperty[{0}];", num_of_tags));

                cur_sb.AppendLine("\ttry");
                cur_sb.AppendLine("\t{");
                for (int i = 0; i < num_of_tags; i++)
                {
                    cur_sb.AppendLine(string.Format("\tprops[{0}] = {1};", i, _eventTags[i]));
                }
                cur_sb.AppendLine("\t}");
                // The generated catch ignores the exception, so the failing slot and every later
                // slot stay null while the array is still returned.
                cur_sb.AppendLine("\tcatch(Exception)");
                cur_sb.AppendLine("\t{ }");
                cur_sb.AppendLine("return props;");

                cur_sb.AppendLine("}");
                cur_sb.AppendLine("");

                // Add the necessary procedure to get the Screen Tags Tags PROPERTY CALL:
                if (!(this is RbsLogicalUnit))
                {
                    // The screen tag method is generated from _screenTagsPropCall in list order,
                    // with one slot per entry.
                    cur_sb.AppendLine("public ITagProperty[] " + RetrieveScreenTagsName + _funcParams);
                    cur_sb.AppendLine("{");

                    // Declare the array of size _screenTagsPropCall.Count:
                    int num_of_ptr_call_sc = _screenTagsPropCall.Count;

                    cur_sb.AppendLine(string.Format("\tITagProperty[] props = new ITagProperty[{0}];", num_of_ptr_call_sc));

                    cur_sb.AppendLine("\ttry");
                    cur_sb.AppendLine("\t{");
                    for (int i = 0; i < num_of_ptr_call_sc; i++)
                    {
                        cur_sb.AppendLine(string.Format("\t\tprops[{0}] = {1};", i, _screenTagsPropCall[i]));
                    }
                    cur_sb.AppendLine("\t}");
                    cur_sb.AppendLine("\tcatch(Exception)");
                    cur_sb.AppendLine("\t{ }");
                    cur_sb.AppendLine("\treturn props;");

                    cur_sb.AppendLine("}");
                    cur_sb.AppendLine("");
                }

                _parsedCode += cur_sb.ToString();

                SetReturnType("void");
                SetParams();

                return _parsedCode;
            }
        }

        /// <summary>
        /// The type is derived from the compiled object on first use and stays cached until the
        /// CompiledObject setter replaces it.
        /// </summary>
        protected Type CompiledObjectType { get { if (_compiledType == null && _compiledObject != null) _compiledType = _compiledObject.GetType(); return _compiledType; } }
        protected Dictionary<string, MethodInfo> Methods
        {
            get
            {
                // Each access looks up all three names again, but adds only those that are found
                // and not yet cached. A name with no public instance method never gets a key, so
                // reading it with the indexer throws KeyNotFoundException.
                if (_methodCache == null)
                    _methodCache = new Dictionary<string, MethodInfo>();

                if (CompiledObjectType != null)
                {
                    MethodInfo method = CompiledObjectType.GetMethod(_functionName, BindingFlags.Instance | BindingFlags.Public);
                    if (!_methodCache.ContainsKey(_functionName) && method != null)
                        _methodCache.Add(_functionName, method);

                    method = CompiledObjectType.GetMethod(this.RetrieveTagsName, BindingFlags.Instance | BindingFlags.Public);
                    if (!_methodCache.ContainsKey(this.RetrieveTagsName) && method != null)
                        _methodCache.Add(this.RetrieveTagsName, method);

                    method = CompiledObjectType.GetMethod(this.RetrieveScreenTagsName, BindingFlags.Instance | BindingFlags.Public);
                    if (!_methodCache.ContainsKey(this.RetrieveScreenTagsName) && method != null)
                        _methodCache.Add(this.RetrieveScreenTagsName, method);
                }
                return _methodCache;
            }
        }
        [Browsable(false)]
        public virtual object CompiledObject
        {
            get { return _compiledObject; }
            // Clearing the cache forces Methods to look the MethodInfo entries up again on the new
            // type instead of returning entries from the previous object's type.
            set
            {
                _compiledObject = value;
                if (_compiledObject != null)
                    _compiledType = _compiledObject.GetType();
                if (_methodCache != null)
                    _methodCache.Clear();
            }
        }
    }
}
