/*
 * Turns item-bound expression text into generated C# source and keeps event subscriptions on the
 * tag properties that source returns. ParsedCode sets up three script parameters (a tag-property
 * array, "val" and "index"), wraps the parsed code into a function and records its signature. It
 * then rewrites tag and screen-tag references and appends two generated methods that build
 * tag-property arrays from an index argument. Once those methods appear in Methods,
 * UpdateRegisteredEvents and UpdateRegisteredScreenTags call them with the caller's index, compare
 * the result with the stored array, and move the _ev subscription to any new tags.
 * getExecutionParameters passes the stored tag array as the first script argument, so it depends
 * on those update calls having filled _subscribedProperties.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Kernel.Engine;
using Newtonsoft.Json;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using Kernel.Tag;
using System.Text.RegularExpressions;
using System.Linq;

namespace Kernel.Logic
{
    /// <summary>
    /// It's a logical expression controlled by an item. ( will be used in practive)
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = nameof(GLogicalExprItem), Namespace = "Kernel.Logic")]
    public class GLogicalExprItem : GLogicalExpr
    {
        // Constants
        /// <summary>
        /// Default parameter code for expressions returning a tag property. "val"
        /// </summary>
        public const string DEFAULT_ITEM_EXPR_CODE = "val";

        /// <summary>
        /// Default parameter code for expressions returning a tag property. "index"
        /// </summary>
        public const string DEFAULT_ITEM_EXPR_INDEX_PARAMETER = "index";

        /// <summary>
        /// Default parameter code for expressions returning a tag property. "[" + DEFAULT_ITEM_EXPR_INDEX_PARAMETER + "]"
        /// </summary>
        public const string DEFAULT_ITEM_EXPR_INDEX_POSITION = "[" + DEFAULT_ITEM_EXPR_INDEX_PARAMETER + "]";

        // Properties
        /// <summary>
        /// Indicates what kind of reference this expression is.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ItemReferenceType")]
        protected EnumLogicalExprItemReferenceType m_eReferenceType;

        /// <summary>
        /// When the expression has no tag references and its code is exactly "val", this decides
        /// which update method still goes on: Tag lets UpdateRegisteredEvents proceed, and
        /// ScreenTag lets UpdateRegisteredScreenTags proceed.
        /// </summary>
        public EnumLogicalExprItemReferenceType ReferenceType
        {
            get { return m_eReferenceType; }
            set { m_eReferenceType = value; }
        }

        /// <summary>
        /// Will initialize the member variables used for code expression execution
        /// </summary>
        protected override void SetExprParams()
        {
            // Names and types are created here if absent; the lines list is not created here, so
            // it must already exist, as it does when ParsedCode calls this.
            if (m_lParametersNames == null)
                m_lParametersNames = new List<string>();
            if (m_lParametersTypes == null)
                m_lParametersTypes = new List<string>();

            // The three script parameters are kept at positions 0, 1 and 2 in the order tag array,
            // val, index, matching the argument order built by getExecutionParameters. A name that
            // is already present is not inserted again; its type and line entries are overwritten
            // in place instead.
            if (!m_lParametersNames.Contains("Dynamic_Tag_Var_For_Script"))
            {
                m_lParametersNames.Insert(0, "Dynamic_Tag_Var_For_Script");
                m_lParametersTypes.Insert(0, "ITagProperty[]");
                m_lParametersLines.Insert(0, 1); //indicates that the variable is declared before the method start brace.
            }
            else
            {
                m_lParametersTypes[m_lParametersNames.IndexOf("Dynamic_Tag_Var_For_Script")] = "ITagProperty[]";
                m_lParametersLines[m_lParametersNames.IndexOf("Dynamic_Tag_Var_For_Script")] = 1;
            }

            // Inserting at position 1 needs at least one element in the lists, which the step
            // above guarantees.
            if (!m_lParametersNames.Contains(DEFAULT_ITEM_EXPR_CODE))
            {
                m_lParametersNames.Insert(1, DEFAULT_ITEM_EXPR_CODE);
                m_lParametersTypes.Insert(1, "object");
                m_lParametersLines.Insert(1, 1); //indicates that the variable is declared before the method start brace.
            }
            else
            {
                m_lParametersTypes[m_lParametersNames.IndexOf(DEFAULT_ITEM_EXPR_CODE)] = "object";
                m_lParametersLines[m_lParametersNames.IndexOf(DEFAULT_ITEM_EXPR_CODE)] = 1;
            }

            // Inserting at position 2 needs at least two elements, which the two steps above
            // guarantee.
            if (!m_lParametersNames.Contains(DEFAULT_ITEM_EXPR_INDEX_PARAMETER))
            {
                m_lParametersNames.Insert(2, DEFAULT_ITEM_EXPR_INDEX_PARAMETER);
                m_lParametersTypes.Insert(2, "int");
                m_lParametersLines.Insert(2, 1); //indicates that the variable is declared before the method start brace.
            }
            else
            {
                m_lParametersTypes[m_lParametersNames.IndexOf(DEFAULT_ITEM_EXPR_INDEX_PARAMETER)] = "int";
                m_lParametersLines[m_lParametersNames.IndexOf(DEFAULT_ITEM_EXPR_INDEX_PARAMETER)] = 1;
            }

            // Runs only after all three entries are in place, so SetParams sees the full parameter
            // set.
            SetParams();
        }

        /// <summary>
        /// Exactly two caller values give three script arguments: the subscribed tag array, then
        /// lst[0] as val and lst[1] as index. For example, {item, 3} becomes
        /// {_subscribedProperties, item, 3}. Any other length, including null, passes only the tag
        /// array.
        /// </summary>
        protected override object[] getExecutionParameters(object[] lst)
        {
            if (lst != null && lst.Length == 2)
                return new object[3] { _subscribedProperties, lst[0], lst[1] };
            else
                return new object[1] { _subscribedProperties };
        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public GLogicalExprItem(string parentObjectName):base(parentObjectName)
        {
            // The signature stays empty until ParsedCode is read.
            _functionSignature = "";
        }

        /// <summary>
        /// Constructor for an expression bound to a service.
        /// </summary>
        public GLogicalExprItem(string parentObjectName, string serviceName):base(parentObjectName, serviceName, true)
        {
            _functionSignature = "";
        }

        /// <summary>
        /// The code is split on every character that is not an underscore or word character, and
        /// the result is true if any token is exactly "val" or "index". For example, "x.val + 1"
        /// gives tokens including "val" and returns true, while "value" returns false because
        /// partial matches do not count. Null or empty code returns false.
        /// </summary>
        protected override bool checkParameters(string code)
        {
            if (string.IsNullOrEmpty(code))
                return false;
            return Regex.Split(code, "[^_\\w]").Any<string>(tok =>
            {
                if (!(tok == GLogicalExprItem.DEFAULT_ITEM_EXPR_CODE))
                    return tok == GLogicalExprItem.DEFAULT_ITEM_EXPR_INDEX_PARAMETER;
                return true;
            });
        }

        /// <summary>
        /// Overridden Function. Returns the Code to be parsed.
        /// </summary>
        public override string ParsedCode
        {
            get
            {
                // Empty code or a string constant produces empty text only outside runtime; at
                // runtime generation goes on with that code.
                if (string.IsNullOrEmpty(_code) || _isStringConstant)
                {
                    if (!Program.IsRuntime)
                        return "";
                }

                // The lists are recreated on each read, so repeated reads do not pile up
                // parameters; SetExprParams then refills them.
                m_lParametersNames = new List<string>();
                m_lParametersTypes = new List<string>();
                m_lParametersLines = new List<int>();

                SetReturnType("object");
                SetExprParams();

                StringBuilder sbRetCode;

                const string sCODE_BLOCK_OPEN = "{";
                const string sCODE_BLOCK_CLOSE = "}";

                // The signature is built from the return type, function name and parameter text
                // fields right after GetFunctionFromCode. The tag lists counted below are read
                // after ParseTags and ParseScreenTags have run.
                string sRetCode = Parse(_code);
                sRetCode = GetFunctionFromCode(sRetCode, false);
                _functionSignature = string.Format("{0} {1}{2}", _retType, _functionName, _funcParams);
                sRetCode = ParseTags(sRetCode);
                sRetCode = ParseScreenTags(sRetCode);
                sbRetCode = new StringBuilder(sRetCode);

                {
                    // The generated method parses param into a local index, which stays 0 if param
                    // is null or unparsable, so tag expressions that use index resolve per call.
                    // It then assigns props[i] from the i-th tag expression text. If any
                    // assignment throws, the remaining elements stay null. With zero tags it
                    // returns an empty array and has no try blocks.
                    int iCountTags = this._eventTags.Count;
                    sbRetCode.AppendLine("public ITagProperty[] " + RetrieveTagsName + "(object param)");
                    sbRetCode.AppendLine(sCODE_BLOCK_OPEN);
                    sbRetCode.AppendLine(string.Format("\tITagProperty[] props = new ITagProperty[{0}];", iCountTags));
                    if (iCountTags > 0)
                    {
                        sbRetCode.AppendLine("\tint index = 0;");
                        sbRetCode.AppendLine("\ttry");
                        sbRetCode.AppendLine("\t{");
                        sbRetCode.AppendLine("\t\tif (param != null)");
                        sbRetCode.AppendLine("\t\t\tindex = Int32.Parse(param.ToString());");
                        sbRetCode.AppendLine("\t}");
                        sbRetCode.AppendLine("\tcatch(Exception)");
                        sbRetCode.AppendLine("\t{ }");
                        sbRetCode.AppendLine("");
                        sbRetCode.AppendLine("\ttry");
                        sbRetCode.AppendLine("\t\t{");
                        for (int i = 0; i < iCountTags; i++)
                        {
                            sbRetCode.AppendLine(string.Format ("\t\t\tprops[{0}] = {1};", i, this._eventTags[i]));
                        }
                        sbRetCode.AppendLine("\t\t}");
                        sbRetCode.AppendLine("\t\tcatch(Exception)");
                        sbRetCode.AppendLine("\t\t{ }");
                    }
                    
                    sbRetCode.AppendLine("\treturn props;");
                    sbRetCode.AppendLine(sCODE_BLOCK_CLOSE);
                    
                }

                {
                    // Uses the same shape for the screen-tag property calls, under
                    // RetrieveScreenTagsName.
                    int iCountTags = this._screenTagsPropCall.Count;
                    sbRetCode.AppendLine("public ITagProperty[] " + RetrieveScreenTagsName + "(object param)");
                    sbRetCode.AppendLine(sCODE_BLOCK_OPEN);
                    sbRetCode.AppendLine(string.Format("\tITagProperty[] props = new ITagProperty[{0}];", iCountTags));
                    if (iCountTags > 0)
                    {
                        sbRetCode.AppendLine("\tint index = 0;");
                        sbRetCode.AppendLine("\ttry");
                        sbRetCode.AppendLine("\t{");
                        sbRetCode.AppendLine("\t\tif (param != null)");
                        sbRetCode.AppendLine("\t\t\tindex = Int32.Parse(param.ToString());");
                        sbRetCode.AppendLine("\t\t}");
                        sbRetCode.AppendLine("\t\tcatch(Exception)");
                        sbRetCode.AppendLine("\t\t{ }");
                        sbRetCode.AppendLine("");
                        sbRetCode.AppendLine("\t\ttry");
                        sbRetCode.AppendLine("\t\t{");
                        for (int i = 0; i < iCountTags; i++)
                        {
                            sbRetCode.AppendLine(string.Format("\t\t\tprops[{0}] = {1};", i, this._screenTagsPropCall[i]));
                        }
                        sbRetCode.AppendLine("\t\t}");
                        sbRetCode.AppendLine("\t\tcatch(Exception)");
                        sbRetCode.AppendLine("\t\t{ }");
                    }

                    sbRetCode.AppendLine("\treturn props;");
                    sbRetCode.AppendLine(sCODE_BLOCK_CLOSE);

                }

                return sbRetCode.ToString();
            }
        }

        /// <param name="lst">Is a vector of object. These are the parameters to be passed to the function execution. lst[0] is the item conected to this one. lst[1] Is the index to access the specified array property.</param>
        public override void UpdateRegisteredEvents(object[] lst, bool forceSendProperties)
        {
            // Nothing happens until the generated method is present in Methods.
            if (Methods == null)
                return;

            if (!Methods.ContainsKey(RetrieveTagsName))
                return;
            if (Methods[RetrieveTagsName] == null)
                return;

            // With no tag references, only the bare "val" expression of Tag reference type goes
            // on.
            if (_eventTags == null || _eventTags.Count == 0)
            {
                if (!_code.Equals(DEFAULT_ITEM_EXPR_CODE))
                    return;
                if (m_eReferenceType != EnumLogicalExprItemReferenceType.Tag)
                    return;
            }

            try
            {
                // AdaptParameters hands the generated method only the caller's index value,
                // lst[1].
                Kernel.Tag.ITagProperty[] props = (Kernel.Tag.ITagProperty[])Methods[RetrieveTagsName].Invoke(CompiledObject, AdaptParameters(lst));

                if (props.Length == 0)
                    return;

                // bEmptySubs starts true when nothing was stored before. The first call stores
                // props even while unsubscribed, so getExecutionParameters has an array to pass.
                bool bEmptySubs = _subscribedProperties == null;
                if (_subscribedProperties == null)
                    _subscribedProperties = props;

                if (!_isSubscribed)
                    return;

                if (props == null)
                    return;

                // Elements are compared by reference, and any difference forces a resubscription.
                // The stored array is indexed up to props.Length, so both arrays are expected to
                // have the tag count fixed in the generated method.
                if (!bEmptySubs)
                {
                    for (int i = 0; i < props.Length; i++)
                    {
                        if (_subscribedProperties[i] != props[i])
                            bEmptySubs = true;
                    }
                }

                if (!bEmptySubs)
                    return;

                // Old tags are unsubscribed (activate false) only when the code does not contain
                // "[index]"; otherwise the new subscriptions are added without removing the old
                // ones.
                if (!_code.Contains(DEFAULT_ITEM_EXPR_INDEX_POSITION))
                {
                    for (int i = 0; i < _subscribedProperties.Length; i++)
                    {
                        ITagProperty tag = _subscribedProperties[i];
                        if (tag == null)
                            continue;

                        tag.Subscribe(_ev, false, false);
                    }
                }

                // The new array replaces the stored one. Each non-null tag is then subscribed with
                // _ev, activate true, and the caller's forceSendProperties flag.
                _subscribedProperties = props;

                foreach(ITagProperty tag in _subscribedProperties)
                {
                    if (tag != null)
                    {
                        tag.Subscribe(_ev, true, forceSendProperties);
                    }
                }

            }
            catch (Exception e)
            {
                // Failures, including script errors raised through reflection, are logged. The
                // inner exception message, when present, is appended in braces.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                    Kernel.Messages.RuntimeSource.System,
                    string.Format(StringTable.LogicalUnit_ErrorTagScubscription, e.InnerException == null ? string.Empty : " { " + e.InnerException.Message + " }"), e);
            }
        }

        /// <summary>
        /// Mirrors UpdateRegisteredEvents for screen tags, using _subscribedScreenTags and the
        /// ScreenTag reference type. It logs without the inner exception message.
        /// </summary>
        public override void UpdateRegisteredScreenTags(object[] lst, bool forceSendProperties)
        {
            if (Methods == null)
                return;

            if (!Methods.ContainsKey(RetrieveScreenTagsName))
                return;
            if (Methods[RetrieveScreenTagsName] == null)
                return;

            if (_screenTags == null || _screenTags.Count == 0)
            {
                if (!_code.Equals(DEFAULT_ITEM_EXPR_CODE))
                    return;
                if (m_eReferenceType != EnumLogicalExprItemReferenceType.ScreenTag)
                    return;
            }

            try
            {
                
                ITagProperty[] props = (ITagProperty[])Methods[RetrieveScreenTagsName].Invoke(CompiledObject, AdaptParameters(lst));

                if (props.Length == 0)
                    return;

                bool bEmptySubs = _subscribedScreenTags == null;
                if (_subscribedScreenTags == null)
                    _subscribedScreenTags = props;

                if (!_isSubscribed)
                    return;

                if (props == null)
                    return;

                if (!bEmptySubs)
                {
                    for (int i = 0; i < props.Length; i++)
                    {
                        if (_subscribedScreenTags[i] != props[i])
                            bEmptySubs = true;
                    }
                }

                if (!bEmptySubs)
                    return;

                if (!_code.Contains(DEFAULT_ITEM_EXPR_INDEX_POSITION))
                {
                    for (int i = 0; i < _subscribedScreenTags.Length; i++)
                    {
                        ITagProperty tag = _subscribedScreenTags[i];
                        if (tag == null)
                            continue;

                        tag.Subscribe(_ev, false, false);
                    }
                }

                _subscribedScreenTags = props;

                foreach (var tag in _subscribedScreenTags)
                {
                    if (tag != null)
                    {
                        tag.Subscribe(_ev, true, forceSendProperties);
                    }
                }

            }
            catch (Exception e)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                    Kernel.Messages.RuntimeSource.System,
                    StringTable.LogicalUnit_ErrorScreenTagScubscription, e);
            }
        }

        /// <summary>
        /// Returns the event tags followed by the screen tags, each taken from its generated method
        /// when that method exists. Both lists are added only after both calls succeed, so an
        /// exception in either call yields an empty array.
        /// </summary>
        public ITagProperty[] GetTagProperties(object[] lst)
        {
            List<ITagProperty> ret = new List<ITagProperty>();
            try
            {
                ITagProperty[] props = null;

                if (Methods != null)
                {
                    if (Methods.ContainsKey(RetrieveTagsName))
                    {
                        if (Methods[RetrieveTagsName] != null)
                            props = (ITagProperty[])Methods[RetrieveTagsName].Invoke(CompiledObject, AdaptParameters(lst));
                    }
                }

                ITagProperty[] screenProps = null;

                if (Methods != null)
                {
                    if (Methods.ContainsKey(RetrieveScreenTagsName))
                    {
                        if (Methods[RetrieveScreenTagsName] != null)
                            screenProps = (ITagProperty[])Methods[RetrieveScreenTagsName].Invoke(CompiledObject, AdaptParameters(lst));
                    }
                }

                if (props != null)
                    ret.AddRange(props);

                if (screenProps != null)
                    ret.AddRange(screenProps);
            }
            catch
            {
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Subscribes/Unsubscribes the listener event and also subscribes the components for which the expression registered to.
        /// </summary>
        /// <param name="obj">Event listener.</param>
        /// <param name="activate">wether to activate or desactivate the subscription.</param>
        public override void Subscribe(IEngine eng,object obj, int id, bool activate)
        {
            // Once subscribed, further calls with activate set to true are ignored.
            if (IsSubscribed && activate)
                return;

            base.Subscribe(eng, obj, id, activate);
        }

        /// <summary>
        /// Method to adapt the vector received.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private object[] AdaptParameters(object[] c)
        {
            // Always returns a one-element array. The element is c[1] only when c has length 2, so
            // {item, 5} becomes {5}. Otherwise the element stays null, which the generated methods
            // treat as index 0.
            object[] m = new object[1];
            if (c == null)
                return m;
            if(c.Length == 2 )
            m[0] = c[1];
            return m;
        }
        
        public string FunctionSignature
        {
            get
            {
                // Holds "return type, name and parameter text" as composed by the last ParsedCode
                // read.
                return _functionSignature;
            }
        }
        private string _functionSignature;

        /// <summary>
        /// On an explicit dispose the signature is cleared, and then the base class disposes its
        /// own state.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            if (disposing)
                _functionSignature = null;
            base.Dispose(disposing);
        }

        private bool _isDisposed;
    }
}
