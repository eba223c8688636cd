/*
 * Compiles and runs one expression and keeps its result current as the tags it reads change.
 * ParsedCode builds the generated source: it wraps the expression text, replaces each event tag
 * text with a slot in the Dynamic_Tag_Var_For_Script array, and appends two generated methods that
 * return the tag and screen-tag property arrays. Subscribe creates an engine event and calls the
 * two Update methods. Those methods invoke the generated methods by reflection, compare the
 * returned arrays with the cached ones, and move subscriptions across. Execute passes the cached
 * arrays to the compiled code and raises PropertyChanged when the result differs from the cached
 * one. Write sends a value back to the first tag or screen tag.
 */
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.Logic
{
    [DataContract(Namespace = "Kernel.Logic", Name = "GLogicalExpr")]
    public class GLogicalExpr : GLogicalUnit, ILogicalExpr, ILogicalUnit, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Serialized under the name IsStringConstant. It starts true, so the expression counts as
        /// a plain string until the SourceCode setter or the IsStringConstant property changes it.
        /// While true, Execute returns SourceCode unchanged and, outside runtime, ParsedCode
        /// returns an empty string.
        /// </summary>
        [DataMember(Name = "IsStringConstant")]
        protected bool _isStringConstant = true;
        protected bool _isNumericConstant = true;
        /// <summary>
        /// Holds the result of the last Execute that counted as a change. Each new result is
        /// compared with it to decide whether PropertyChanged fires, and LastResult and
        /// LastResultBool read it. It stays null until the first change is recorded, and a null
        /// result never clears it.
        /// </summary>
        private object _lastResult;
        /// <summary>
        /// While false, Write returns false without writing anything. Set through
        /// AssignValueToFirstTag.
        /// </summary>
        protected bool _assignValueToFirstTag = false;

        /// <summary>
        /// Signature of UpdateScreenTagEvent. It receives the screen-tag properties that were
        /// unsubscribed and those newly subscribed during one UpdateRegisteredScreenTags pass.
        /// </summary>
        public delegate void UpdateScreenTag(List<ITagProperty> oldScreenTagProperties, List<ITagProperty> newScreenTagProperties);

        private bool m_bAcceptStringConstants = true;
        private bool m_bAcceptNumericConstants = true;
        /// <summary>
        /// Backs HasLanguage. When localization is enabled, a true value makes the SourceCode
        /// setter mark the expression as not constant.
        /// </summary>
        private bool m_bHasLanguage = false;

        #region Constructors
        /// <summary>
        /// Both constructors create empty lists for event tags, screen tags and screen-tag property
        /// calls, so Parse, ParsedCode and the Update methods can count them before any parsing has
        /// happened.
        /// </summary>
        public GLogicalExpr(string parentObjectName)
            : base(parentObjectName)
        {
            _eventTags = new List<string>();
            _screenTags = new List<string>();
            _screenTagsPropCall = new List<string>();
        }

        public GLogicalExpr(string parentObjectName, string serviceName, bool isGuid = true)
            : base(parentObjectName, serviceName, isGuid)
        {
            _eventTags = new List<string>();
            _screenTags = new List<string>();
            _screenTagsPropCall = new List<string>();
        }
        #endregion

        #region Event dispatch

        /// <summary>
        /// Dynamic call of  UpdateRegisteredEvents
        /// </summary>
        /// <param name="lst">external method for update event</param>
        public override void UpdateRegisteredEvents(object[] lst, bool forceSendProperties)
        {
            // Refreshes event-tag subscriptions. It calls the generated tag-retrieval method and
            // compares its result element by element with _subscribedProperties. On any difference
            // it unsubscribes the whole old set and subscribes the new one. Subscriptions are
            // touched only after Subscribe has activated the expression.
            bool hasChanged = false;

            // No event tags were collected when parsing, so there is nothing to subscribe.
            if (_eventTags == null || _eventTags.Count == 0)
                return;

            try
            {
                // The generated method is looked up by RetrieveTagsName in Methods. If compilation
                // did not produce it, the method returns quietly.
                if (Methods == null || !Methods.ContainsKey(RetrieveTagsName) || Methods[RetrieveTagsName] == null)
                    return;

                ITagProperty[] tags = null;
                ITagProperty prop;

                try
                {
                    // Invoked with no arguments, matching the parameterless method emitted by
                    // ParsedCode. A failing call is logged as a warning and treated as an empty
                    // array, which ends the refresh just below.
                    tags = (ITagProperty[])Methods[RetrieveTagsName].Invoke(CompiledObject, null);
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, e.Message);
                    tags = new ITagProperty[0];
                }

                // Method Not Found for Some Reason
                if (tags.Length == 0)
                    return;

                // This check comes after the invocation, so the generated method still runs while
                // unsubscribed, but no subscription is changed.
                if (!_isSubscribed)
                    return;

                // A null cache means nothing is subscribed yet. hasChanged stays false, and the
                // new array is taken as is further down.
                if (_subscribedProperties != null)
                {
                    // Check if Tags has Changed
                    if (_subscribedProperties.Length != tags.Length)
                        hasChanged = true;
                    else
                    {
                        // We have to cycle
                        for (int k = 0; k < tags.Length; k++)
                        {
                            // Compared by reference: the same property object at the same index
                            // counts as unchanged. Example: cached [A,B] against new [A,C] stops
                            // at index 1 with hasChanged true.
                            if (_subscribedProperties[k] != tags[k])
                            {
                                hasChanged = true;
                                break;
                            }
                        }
                    }
                }

                // Reached only with a non-null cache, because hasChanged can be set only inside
                // the null check above. Every old property is unsubscribed, not only the ones that
                // differ.
                if (hasChanged)
                {
                    // Remove all subscription
                    for (int i = 0; i < _subscribedProperties.Length; i++)
                    {
                        prop = _subscribedProperties[i];

                        if (prop == null)
                            continue;

                        // The arguments false, false remove _ev from the property without forcing
                        // a send of its values.
                        prop.Subscribe(_ev, false, false);
                    }
                }

                // If Tags has changed re-subscribe all values
                if (hasChanged || _subscribedProperties == null)
                {
                    // Create new tags array
                    _subscribedProperties = tags;

                    for (int x = 0; x < _subscribedProperties.Length; x++)
                    {
                        prop = _subscribedProperties[x];

                        if (prop == null)
                            continue;

                        // Check if already subscribed
                        if (prop.IsSubscribed(_ev))
                            continue;

                        // forceSendProperties reaches only new subscriptions. Properties that
                        // already report IsSubscribed for _ev are skipped, so no property gets a
                        // second subscription for the same event.
                        prop.Subscribe(_ev, true, forceSendProperties);
                    }
                }
            }
            catch (Exception exc)
            {
                // Any other failure, such as a bad cast of the invocation result, is logged as an
                // error. The inner exception message, when present, is inserted into the formatted
                // text.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.LogicalUnit_ErrorTagScubscription, exc.InnerException != null ? " { " + exc.InnerException.Message + " }" : string.Empty), exc);
            }
        }


        /// <summary>
        /// Dynamic call of RetrieveScreenTags
        /// </summary>
        /// <param name="lst">Dynamic call of RetrieveScreenTags</param>
        public override void UpdateRegisteredScreenTags(object[] lst, bool forceSendProperties)
        {
            // Mirrors UpdateRegisteredEvents for screen tags, with two differences. When the array
            // length is unchanged, only the indices that differ are unsubscribed. The lists of
            // removed and added properties are passed to UpdateScreenTagEvent.
            if (_screenTags == null || _screenTags.Count == 0)
                return;

            try
            {
                // When Methods is null the whole method does nothing, including the event raise
                // below.
                if (Methods != null)
                {
                    if (!Methods.ContainsKey(RetrieveScreenTagsName) || Methods[RetrieveScreenTagsName] == null)
                        return;

                    // Unlike the event-tag refresh, a failing invocation here is not caught
                    // locally. It ends in the outer handler and is logged as an error.
                    ITagProperty[] tags = (ITagProperty[])Methods[RetrieveScreenTagsName].Invoke(CompiledObject, null);

                    // An empty result returns before the subscription check, so
                    // UpdateScreenTagEvent is not raised.
                    if (tags.Length == 0)
                        return;

                    bool hasChanged = false;
                    List<int> removedTags = new List<int>();

                    if (!_isSubscribed)
                        return;

                    if (_subscribedScreenTags != null)
                    {
                        // A length change counts as a full change. removedTags stays empty, which
                        // selects the remove-all branch below.
                        if (_subscribedScreenTags.Length != tags.Length)
                            hasChanged = true;
                        else
                        {
                            // Same length: every index whose reference differs is recorded.
                            // Example: cached [A,B,C] against new [A,X,Y] records indices 1 and 2.
                            for (int i = 0; i < tags.Length; i++)
                                if (_subscribedScreenTags[i] != tags[i])
                                {
                                    removedTags.Add(i);
                                    hasChanged = true;
                                }
                        }
                    }

                    List<ITagProperty> oldProps = new List<ITagProperty>();
                    ITagProperty prop;

                    if (hasChanged)
                    {
                        // Only the recorded indices are unsubscribed and reported as old, so
                        // unchanged entries keep their subscription.
                        if (removedTags.Count > 0)
                        {
                            // Remove changed subscriptions
                            foreach (int index in removedTags)
                            {
                                prop = _subscribedScreenTags[index];
                                if (prop == null)
                                    continue;

                                prop.Subscribe(_ev, false, false);
                                oldProps.Add(prop);
                            }
                        }
                        else
                        {
                            // Remove all subscription
                            for (int i = 0; i < _subscribedScreenTags.Length; i++)
                            {
                                prop = _subscribedScreenTags[i];
                                if (prop == null)
                                    continue;

                                prop.Subscribe(_ev, false, false);
                                oldProps.Add(prop);
                            }
                        }
                    }

                    // The event below is raised on every pass that reaches this point, with both
                    // lists empty when nothing changed.
                    List<ITagProperty> newProps = new List<ITagProperty>();

                    // If Tags has changed re-subscribe all values
                    if (hasChanged || _subscribedScreenTags == null)
                    {
                        // Create new tags array
                        _subscribedScreenTags = tags;

                        // The whole new array replaces the cache. Entries already subscribed to
                        // _ev, such as those kept at unchanged indices, are skipped and so are not
                        // reported as new.
                        for (int i = 0; i < _subscribedScreenTags.Length; i++)
                        {
                            prop = _subscribedScreenTags[i];
                            if (prop == null || prop.IsSubscribed(_ev))
                                continue;

                            prop.Subscribe(_ev, true, forceSendProperties);
                            newProps.Add(prop);
                        }
                    }

                    // Call event for OldScreenTags NewScreenTags
                    if (UpdateScreenTagEvent != null)
                        UpdateScreenTagEvent(oldProps, newProps);

                    // Event tags are refreshed as well, with the last Execute arguments when some
                    // were remembered and otherwise with lst.
                    if (SourceCode.StartsWith("@"))
                    {
                        // Recall Register event when adding new
                        // expression based on another screen tags
                        UpdateRegisteredEvents(m_lastExecutionParams ?? lst, false);
                    }
                }
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.LogicalUnit_ErrorScreenTagScubscription, e);
            }
        }
        #endregion

        #region Event handling and Dispatch
        /// <summary>
        /// Raised when the screen tags of the expression change
        /// </summary>
        public event UpdateScreenTag UpdateScreenTagEvent;

        /// <summary>
        /// This function is used to register update screen tag event
        /// </summary>
        /// <param name="handler">Event Handler</param>
        public void RegisterUpdateScreenTagEvent(UpdateScreenTag handler)
        {
            // Any earlier registration with the same method is removed before handler is added.
            // The second line runs only when the event had no subscribers at the start, because
            // after the first line the event is non-null. Calling this twice with one method
            // therefore leaves a single entry.
            if (UpdateScreenTagEvent != null) { UnregisterUpdateScreenTagEvent(handler); UpdateScreenTagEvent += handler; }
            if (UpdateScreenTagEvent == null) { UpdateScreenTagEvent += handler; }
        }

        /// <summary>
        /// This function is used to unregister update screen tag event
        /// </summary>
        /// <param name="handler">Event Handler</param>
        public void UnregisterUpdateScreenTagEvent(UpdateScreenTag handler)
        {
            if (UpdateScreenTagEvent == null)
                return;

            // Walks the invocation list and removes handler once for each entry whose Method
            // matches handler's Method. Each removal itself goes through ordinary delegate
            // equality on handler.
            var invokeList = UpdateScreenTagEvent.GetInvocationList();
            for (int i = 0; i < invokeList.Length; i++)
            {
                if (invokeList[i].Method == handler.Method)
                {
                    UpdateScreenTagEvent -= handler;
                }
            }
        }

        /// <summary>
        /// Hook internal handler to Tags Changed of Compiled object
        /// </summary>
        private void hookOnScreenTagsEvent()
        {
            if (CompiledObject == null)
                return;

            // The compiled object's type is probed by reflection for an event named
            // ScreenTagChanged, and types without it are left alone. The delegate binds
            // ScreenTagsChangedHandler to this instance and is adapted to the event's own handler
            // type.
            EventInfo ei = CompiledObject.GetType().GetEvent("ScreenTagChanged");
            if (ei != null)
            {
                Type delType = ei.EventHandlerType;
                MethodInfo miHandler = typeof(GLogicalExpr).GetMethod("ScreenTagsChangedHandler");
                try
                {
                    // CreateDelegate throws if the handler's signature does not fit the event
                    // type. Such errors, and any from the add accessor, are swallowed, which
                    // leaves the expression unhooked.
                    Delegate d = Delegate.CreateDelegate(delType, this, miHandler);
                    ei.GetAddMethod().Invoke(CompiledObject, new object[] { d });
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Unhook internal handler from Compiled object
        /// </summary>
        private void unhookOnScreenTagsEvent()
        {
            if (CompiledObject == null)
                return;

            EventInfo ei = CompiledObject.GetType().GetEvent("ScreenTagChanged");
            if (ei != null)
            {
                Type delType = ei.EventHandlerType;
                // The handler is looked up on GLogicalExpr, as in the hook.
                MethodInfo miHandler = typeof(GLogicalExpr).GetMethod("ScreenTagsChangedHandler");
                try
                {
                    // Builds a delegate with the same target and method as the one the hook added,
                    // so that the remove accessor treats them as equal and detaches it.
                    Delegate d = Delegate.CreateDelegate(delType, this, miHandler);
                    ei.GetRemoveMethod().Invoke(CompiledObject, new object[] { d });
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Handle on screen tag changed
        /// </summary>
        /// <param name="screenTagName">Name of changed screen tag</param>
        public override void ScreenTagsChangedHandler(string screenTagName)
        {
            // Runs when the compiled object raises ScreenTagChanged, and only when the expression
            // has tag references. It does not look at which screen tag changed. It refreshes
            // screen-tag subscriptions with the last execution arguments, then re-evaluates
            // through Execute(null), which falls back on those same remembered arguments.
            try
            {
                if (this.HasTagExpression)
                {
                    UpdateRegisteredScreenTags(m_lastExecutionParams, false);
                    // Recalc value
                    Execute(null);
                }
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, "Error on screen Tag update handler", e);
            }
        }

        #endregion

        #region Code Parsing
        /// <summary>
        /// Add a tag or tag expression to the collection of known
        /// tag or tagExpressions
        /// </summary>
        /// <param name="tagExpr">Tag or tag expression</param>
        public override void AddTag(string tagExpr)
        {
            base.AddTag(tagExpr);
        }

        /// <summary>
        /// Add a screnn tag expression to the collection of known screen tag value and screen tag property expressions
        /// </summary>
        /// <param name="valueCall">Tag or tag expression</param>
        /// <param name="propCall">Tag or tag expression</param>
        protected override void AddScreenTag(string valueCall, string propCall)
        {

            base.AddScreenTag(valueCall, propCall);
        }

        /// <summary>
        /// Wrap the expression source code into a return statement,
        /// or into a language lookup when localization is enabled
        /// </summary>
        /// <param name="code">Source code to be elaborated</param>
        /// <returns>The elaborated source code</returns>
        protected override string Parse(string code)
        {
            // Strips line comments and clears the three tag lists, then wraps the source. Without
            // localization, the text becomes a return statement. The same holds for sources
            // containing @ or #, and, in item expressions, sources containing val or index. Any
            // other text is treated as a literal to translate: Hello becomes a
            // LanguageRuntime.GetValue call on the string Hello.
            bool processed = false;

            string source = LogicalUnit.ProcessLineComments(code, ref processed);

            // Cleared before the base Parse runs, so tags from an earlier source text do not stay
            // in the lists.
            if (_eventTags == null)
                _eventTags = new List<string>();
            else
                _eventTags.Clear();

            if (_screenTags == null)
                _screenTags = new List<string>();
            else
                _screenTags.Clear();

            if (_screenTagsPropCall == null)
                _screenTagsPropCall = new List<string>();
            else
                _screenTagsPropCall.Clear();

            // Empty or comment-only source yields an empty string without calling the base parser.
            if (string.IsNullOrEmpty(source))
            {
                return "";
            }
            else if (!Helpers.LanguageHelper.IsLanguageEnabled)
            {
                return base.Parse("return " + source + ";");
            }
            else if (source.Contains("@"))
            {
                return base.Parse("return " + source + ";");
            }
            else if (source.Contains("#"))
            {
                return base.Parse("return " + source + ";");
            }
            else if (this is GLogicalExprItem && source.Contains("val"))
            {
                return base.Parse("return " + source + ";");
            }
            else if (this is GLogicalExprItem && source.Contains("index"))
            {
                return base.Parse("return " + source + ";");
            }

            // Double quotes get a backslash so the literal stays inside the generated string.
            // Example: the text a"b is emitted as a\"b in the call.
            if (source.Contains("\""))
            {
                source = source.Replace("\"", "\\\"");
            }

            return base.Parse("return  LanguageRuntime.GetValue(\"" + source + "\");");
        }

        /// <summary>
        /// Source Code of the expression to be executed
        /// </summary>
        public override string SourceCode
        {
            get
            {
                return base.SourceCode;
            }
            set
            {
                // Outside runtime, the setter decides whether the text is a plain string constant
                // before storing it. At runtime the value is stored as given, and the flag keeps
                // its earlier value.
                string val = value;

                if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        _isStringConstant = true;
                    }
                    else
                    {
                        List<TextToEscape> quotedTexts = new List<TextToEscape>();
                        List<TextToEscape> extendedASCIIChars = new List<TextToEscape>();

                        bool processed = false;


                        // From here on val holds the text without line comments, and that stripped
                        // text is what gets stored.
                        val = LogicalUnit.ProcessLineComments(value, ref processed);
                        // Extended ASCII characters and quoted texts are swapped out before the
                        // checks, so an @ inside a quoted string cannot make the text look like
                        // code. Both are restored afterwards in reverse order of removal.
                        bool hasExtASCIIChars = val.IndexOfAny(LogicalHelper.ExtendedASCIIChars) >= 0;
                        if (hasExtASCIIChars)
                        {
                            val = LogicalHelper.CleanExtendASCIIChars(val, ref extendedASCIIChars);
                        }


                        bool hasQuotes = val.Contains("\"");
                        if (hasQuotes)
                        {
                            val = LogicalHelper.CleanQuotes(val, ref quotedTexts);
                        }

                        bool isTagExpr = OnIsScreenTagExprCall(val);
                        // Constant means three things: no @ tag reference, no call-parameter
                        // dependency reported by checkParameters, and no screen-tag expression
                        // reported by OnIsScreenTagExprCall.
                        _isStringConstant = !val.Contains('@') && !checkParameters(val) && !isTagExpr;

                        // A localized expression is always compiled, so that it can go through the
                        // LanguageRuntime lookup that Parse builds.
                        if (HasLanguage && Helpers.LanguageHelper.IsLanguageEnabled)
                            _isStringConstant = false;


                        if (hasQuotes)
                        {
                            val = LogicalHelper.NormalizeQuotes(val, quotedTexts);
                        }


                        if (hasExtASCIIChars)
                        {
                            val = LogicalHelper.NormalizeExtendASCIIChars(val, extendedASCIIChars);
                        }

                        extendedASCIIChars.Clear();
                        quotedTexts.Clear();
                    }
                }

                base.SourceCode = val;
            }
        }

        /// <summary>
        /// Accept Really String constant
        /// </summary>
        [Browsable(false)]
        public bool AcceptStringConstants
        {
            get
            {
                return m_bAcceptStringConstants;
            }
            set
            {
                m_bAcceptStringConstants = value;
            }
        }

        /// <summary>
        /// Accept Really Numeric constant
        /// </summary>
        [Browsable(false)]
        public bool AcceptNumericConstants
        {
            get
            {
                return m_bAcceptNumericConstants;
            }
            set
            {
                m_bAcceptNumericConstants = value;
            }
        }

        /// <summary>
        /// Expression is subject to localization
        /// </summary>
        [Browsable(false)]
        public bool HasLanguage
        {
            get
            {
                return m_bHasLanguage;
            }
            set
            {
                m_bHasLanguage = value;
            }
        }

        /// <summary>
        /// Check call parameters dependencies
        /// </summary>
        /// <param name="code">code to evaluate</param>
        /// <returns>True if the code depends on call parameters</returns>
        protected virtual bool checkParameters(string code)
        {
            // The base version reports no dependency. Derived expressions can override it to keep
            // their text from counting as a constant.
            return false;
        }
        #endregion

        #region Code generation
        /// <summary>
        /// Generate the full executable code
        /// </summary>
        public override string ParsedCode
        {
            get
            {
                string temp;
                int i, max;

                // Outside runtime, empty or constant code produces no generated source. At
                // runtime, generation goes ahead even then.
                if (string.IsNullOrEmpty(_code) || _isStringConstant)
                {
                    if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                        return "";
                }

                // The parameter lists are rebuilt on every read, so repeated reads do not pile up
                // entries. SetExprParams then places Dynamic_Tag_Var_For_Script first.
                m_lParametersNames = new List<string>();
                m_lParametersTypes = new List<string>();
                m_lParametersLines = new List<int>();
                SetReturnType("object");
                SetExprParams();

                // Perform Parsing of code
                temp = Parse(_code);
                temp = GetFunctionFromCode(temp, false);
                // ParseTags works on the function text and replaces each event tag text with its
                // array slot. ParseScreenTags returns the text unchanged.
                temp = ParseTags(temp);
                temp = ParseScreenTags(temp);

                System.Text.StringBuilder builder = new System.Text.StringBuilder(temp);

                builder.AppendLine("");
                // Emits a parameterless method that returns the event tag properties in _eventTags
                // order. ParseTags sorted and numbered the tags in that same order, so slot i of
                // the returned array matches Dynamic_Tag_Var_For_Script[i]. Example: with two
                // tags, the body allocates an array of 2 and assigns props[0] and props[1].
                builder.AppendLine("public ITagProperty[] " + RetrieveTagsName + "()");
                builder.AppendLine("{");

                max = _eventTags.Count;
                builder.AppendLine(string.Format("\tITagProperty[] props = new ITagProperty[{0}];", max));

                for (i = 0; i < max; i++)
                    builder.AppendLine(string.Format("\tprops[{0}] = {1};", i, _eventTags[i]));

                builder.AppendLine("return props;");
                builder.AppendLine("}");


                builder.AppendLine("");
                // The screen-tag method is filled from _screenTagsPropCall rather than
                // _screenTags, so its entries are the property-call texts.
                builder.AppendLine("public ITagProperty[] " + RetrieveScreenTagsName + "()\n{");

                max = _screenTagsPropCall.Count;
                builder.AppendLine(string.Format("\tITagProperty[] props = new ITagProperty[{0}];", max));

                for (i = 0; i < max; i++)
                    builder.AppendLine(string.Format("\tprops[{0}] = {1};", i, _screenTagsPropCall[i]));
                builder.AppendLine("\treturn props;");
                builder.AppendLine("}");
                builder.AppendLine("");

                return builder.ToString();
            }
        }

        /// <summary>
        /// Returns the code as given, so screen-tag texts stay in the generated source unchanged.
        /// </summary>
        protected string ParseScreenTags(string code)
        {
            return code;
        }

        protected string ParseTags(string code)
        {
            int count;
            int max;
            // Tags are sorted with EventTagComparer before replacement, and the sorted order
            // becomes the slot numbering. Each Replace swaps every occurrence of a tag text for
            // its slot. Example: tags sorted as X, Y turn X + Y into Dynamic_Tag_Var_For_Script[0]
            // + Dynamic_Tag_Var_For_Script[1].
            _eventTags.Sort(new EventTagComparer());

            max = _eventTags.Count;
            for (count = 0; count < max; count++)
                code = code.Replace(_eventTags[count],
                    string.Format("Dynamic_Tag_Var_For_Script[{0}]", count));
            return code;
        }

        /// <summary>
        /// Set parameters for execution
        /// </summary>
        protected override void SetExprParams()
        {


            // Makes Dynamic_Tag_Var_For_Script the first parameter, of type ITagProperty[], so the
            // compiled function takes the array built by getExecutionParameters in slot 0. If the
            // name already exists, only its type is forced and its position is kept.
            if (m_lParametersNames == null)
                m_lParametersNames = new List<string>();

            if (m_lParametersTypes == null)
                m_lParametersTypes = new List<string>();

            // Verify that contains DynamicTagVarForScript
            if (!m_lParametersNames.Contains("Dynamic_Tag_Var_For_Script"))
            {
                // Insert on first place

                // Dynamic VarForScript is talso relative to every tag expression
                m_lParametersNames.Insert(0, "Dynamic_Tag_Var_For_Script");
                m_lParametersTypes.Insert(0, "ITagProperty[]");
            }
            else
            {
                // Dynamic VarForScript is talso relative to every tag expression
                m_lParametersTypes[m_lParametersNames.IndexOf("Dynamic_Tag_Var_For_Script")] = "ITagProperty[]";
            }

            // SetParams is called only after the name and type lists have been settled.
            SetParams();
        }

        /// <summary>
        /// Execute compiled object dinamic code
        /// </summary>
        /// <param name="lst">External args</param>
        /// <returns>Result value</returns>
        public override object Execute(object[] lst)
        {
            object[] l;
            object value;
            bool hasChanged;

            // String constants, and expressions without a compiled object, return their source
            // text directly without running code or raising PropertyChanged.
            if (_isStringConstant)
            {
                return SourceCode;
            }
            else if (CompiledObject == null)
                return SourceCode;

            // Non-empty arguments are remembered. A null or empty call reuses the remembered ones,
            // as the Execute(null) from ScreenTagsChangedHandler does.
            if (lst != null && lst.Length != 0)
                m_lastExecutionParams = lst;

            // The first run that reaches compiled code skips the subscription refresh. Every later
            // run refreshes event and screen-tag subscriptions before evaluating, so the tag
            // arrays the code reads are current.
            if (_firstExecution)
            {
                _firstExecution = false;
            }
            else
            {
                // Search for event tags ans subscribe them...
                UpdateRegisteredEvents(m_lastExecutionParams ?? lst, false);

                // May add some screen tags...
                UpdateRegisteredScreenTags(m_lastExecutionParams ?? lst, false);
            }

            // The base getExecutionParameters builds its array from the cached tag arrays. The
            // argument list is handed over for overrides that need it.
            l = getExecutionParameters(m_lastExecutionParams ?? lst);

            // Execute code...
            value = base.Execute(l);

            // A null result returns an empty string. PropertyChanged fires only if a result had
            // been cached, and the cache is left as it was, so the next null fires again.
            if (value == null)
            {
                if (_lastResult != null)
                    PropertyChanged?.Invoke(this, null);

                return "";
            }

            // Results that do not implement IComparable are returned without updating the cache or
            // raising PropertyChanged.
            IComparable result = value as IComparable;
            if (result == null)
                return value;

            hasChanged = false;
            try
            {
                // A change is a result whose text equals InvalidResult, or one that compares
                // unequal to the cached result. CompareTo throws when the cached value has another
                // type, and the fallback then converts the cached value's text to the new type.
                // Example: cached string 5 against new int 5 converts to 5, compares equal, and is
                // not a change.
                if (value.ToString() == InvalidResult || result.CompareTo(_lastResult) != 0)
                    hasChanged = true;
            }
            catch (Exception)
            {
                // Using TypeConverter to Evaluate last result VS new result
                TypeConverter converter = TypeDescriptor.GetConverter(result.GetType());
                if (value.ToString() == InvalidResult || _lastResult == null)
                    hasChanged = true;
                else if (_lastResult.ToString() != InvalidResult)
                {
                    try
                    {
                        if (result.CompareTo(converter.ConvertFromString(_lastResult.ToString())) != 0)
                            hasChanged = true;
                    }
                    catch (Exception)
                    {
                        // A cached result that cannot be converted to the new result's type counts
                        // as a change.
                        hasChanged = true;
                    }
                }
            }

            // Sources containing [index] or [@ always count as changed, so they notify on every
            // run whatever the compared value.
            if (SourceCode.Contains("[index]") || SourceCode.Trim().Contains("[@"))
                hasChanged = true;

            if (hasChanged)
            {
                _lastResult = value;

                PropertyChanged?.Invoke(this, null);
            }

            return value;
        }


        /// <summary>
        /// Returns last executed result
        /// </summary>
        public object LastResult
        {
            get
            {
                return _lastResult;
            }
        }

        /// <summary>
        /// Returns last executed result converted to bool
        /// </summary>
        public bool LastResultBool
        {
            get
            {
                // Throws ExprNotExecutedExpection until a result has been cached. ScriptVar values
                // go through Convert.ToBoolean and all others through Convert.ChangeType. A string
                // such as True therefore converts, while text that does not parse as a boolean
                // throws.
                if (_lastResult == null)
                    throw new ExprNotExecutedExpection();

                if (_lastResult is ScriptVar)
                    return Convert.ToBoolean(_lastResult);

                return (bool)Convert.ChangeType(_lastResult, typeof(bool));
            }
        }



        /// <summary>
        /// If true the result of parsed expression is a string constant
        /// </summary>
        public bool IsStringConstant
        {
            get
            {
                return _isStringConstant;
            }
            set
            {
                _isStringConstant = value;
            }
        }

        /// <summary>
        /// If true the result of parsed expression is written on tag
        /// </summary>
        public bool AssignValueToFirstTag
        {
            get
            {
                return _assignValueToFirstTag;
            }
            set
            {
                _assignValueToFirstTag = value;
            }
        }

        #endregion

        #region Execution
        /// <summary>
        /// Return parameters for execution
        /// </summary>
        /// <param name="lst">External parameters list</param>
        /// <returns>Full list for execution</returns>
        protected virtual object[] getExecutionParameters(object[] lst)
        {
            object[] temp;

            // The array follows the parameter layout of the compiled function. With both @ and #
            // in the source, slot 0 holds the tag array and slot 1 the screen-tag array. With only
            // one kind, that kind goes into slot 0. With neither, or before anything is cached,
            // the slot stays null.
            bool hasTags = SourceCode.Contains('@'.ToString());
            bool hasScreenTags = SourceCode.Contains('#'.ToString());

            if (hasTags && hasScreenTags)
            {
                temp = new object[2];

                if (_subscribedProperties != null)
                    temp[0] = _subscribedProperties;

                if (_subscribedScreenTags != null)
                    temp[1] = _subscribedScreenTags;
            }
            else
            {
                temp = new object[1];

                if (_subscribedProperties != null && hasTags)
                    temp[0] = _subscribedProperties;

                if (_subscribedScreenTags != null && hasScreenTags)
                    temp[0] = _subscribedScreenTags;
            }

            return temp;
        }

        /// <summary>
        /// Subscribe a logical expression to a subscriber engine
        /// </summary>
        /// <param name="eng">Engine used for subscription</param>
        /// <param name="obj">Execution time argument to pass to the expression</param>
        /// <param name="id">Event id to be used for callback identification</param>
        /// <param name="activate">Activate event when expression changes</param>
        public override void Subscribe(IEngine eng, object obj, int id, bool activate)
        {
            // The engine is stored even when the call returns early. A call whose activate value
            // matches the current state does nothing else.
            _engine = eng;

            // Return if Subscription already set
            if (activate == _isSubscribed)
                return;

            // The engine event is created on activation when none exists and carries obj and id so
            // the callback can be identified. It is disposed and cleared on deactivation, so the
            // next activation makes a new one.
            if (!_isSubscribed && _ev == null)
            {
                _ev = _engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                _ev.Info = obj;
                _ev.Id = id;
            }

            _isSubscribed = activate;

            // Only the engine named Graphics hooks or unhooks the compiled object's
            // ScreenTagChanged event.
            if (eng.EngineName.Equals("Graphics"))
            {
                if (_isSubscribed)
                    hookOnScreenTagsEvent();
                else
                    unhookOnScreenTagsEvent();
            }

            // Deactivation unsubscribes every cached property and drops both caches. The next
            // activation then starts with null caches, and the Update methods subscribe from
            // scratch.
            if (!activate)
            {
                // If unsubscribed release the object that was created

                if (_subscribedProperties != null)
                {
                    foreach (ITagProperty p in _subscribedProperties)
                        if (p != null)
                            p.Subscribe(_ev, false, false);

                    _subscribedProperties = null;
                }

                if (_subscribedScreenTags != null)
                {
                    foreach (ITagProperty p in _subscribedScreenTags)
                        if (p != null)
                            p.Subscribe(_ev, false, false);

                    _subscribedScreenTags = null;
                }

                if (_ev != null)
                {
                    _ev.Dispose();
                    _ev = null;
                }
            }
            else
            {
                // Activation subscribes at once when the expression has tag references. If no
                // arguments were remembered, it passes a one-element array with a null entry.
                if (HasTagExpression)
                {
                    UpdateRegisteredEvents(m_lastExecutionParams ?? new object[1], false);

                    UpdateRegisteredScreenTags(m_lastExecutionParams ?? new object[1], false);
                }
            }
        }


        /// <summary>
        /// Returns all the tag properties and screen tag properties of the expression
        /// </summary>
        /// <param name="lst">Execution arguments</param>
        /// <returns>Linked tagProprety list</returns>
        public ITagProperty[] GetTagProperties(object[] lst)
        {
            // Unlike the Update methods, this touches neither subscriptions nor caches. It only
            // calls the generated methods and concatenates their results.
            List<ITagProperty> list = new List<ITagProperty>();
            ITagProperty[] temp;
            try
            {
                ITagProperty[] temp2 = null;
                temp = null;

                if (Methods != null)
                {
                    // Event tags come first, then screen tags; any failure yields whatever was
                    // gathered, or an empty array. The arguments go only to methods that take
                    // parameters (item expressions).
                    if (Methods.ContainsKey(RetrieveTagsName) && Methods[RetrieveTagsName] != null)
                        temp = (ITagProperty[])Methods[RetrieveTagsName].Invoke(CompiledObject, Methods[RetrieveTagsName].GetParameters().Length == 0 ? null : lst);

                    if (Methods.ContainsKey(RetrieveScreenTagsName) && Methods[RetrieveScreenTagsName] != null)
                        temp2 = (ITagProperty[])Methods[RetrieveScreenTagsName].Invoke(CompiledObject, Methods[RetrieveScreenTagsName].GetParameters().Length == 0 ? null : lst);
                }

                if (temp != null)
                    list.AddRange(temp);

                if (temp2 != null)
                    list.AddRange(temp2);
            }
            catch (Exception)
            {
            }

            return list.ToArray();
        }
        #endregion

        /// <summary>
        /// Write a value on the first tag or screen tag of the expression
        /// </summary>
        /// <param name="newValue">Value to write</param>
        /// <returns>True if the value was handled</returns>
        public bool Write(object newValue)
        {
            // Picks the target. Without event tags, the first screen tag gets the raw value. With
            // both kinds, a source starting with @ writes the first tag and one starting with #
            // writes the first screen tag; anything else returns false. With only event tags, the
            // value is converted by the first tag's type.
            if (_assignValueToFirstTag == false)
            {
                return false;
            }

            if (_subscribedProperties == null || _subscribedProperties.Length == 0)
            {
                if (_subscribedScreenTags == null || _subscribedScreenTags.Length == 0)
                    return false;

                // A null first entry still counts as handled and returns true.
                if (_subscribedScreenTags[0] != null)
                    _subscribedScreenTags[0].Value = newValue;

                return true;
            }

            if (_subscribedScreenTags != null && _subscribedScreenTags.Length > 0)
            {
                if (SourceCode.StartsWith('@'.ToString()))
                {
                    // The event tag gets the value's text wrapped in a ScriptVar, while screen
                    // tags take the object as is.
                    if (_subscribedProperties[0] != null)
                        _subscribedProperties[0].ValueScript = (ScriptVar)newValue.ToString();

                    return true;
                }

                if (SourceCode.StartsWith('#'.ToString()))
                {
                    if (_subscribedScreenTags[0] != null)
                        _subscribedScreenTags[0].Value = newValue;

                    return true;
                }

                return false;
            }

            ITagProperty prop = _subscribedProperties[0];

            // A null property returns true, the same as a completed write.
            if (prop == null)
                return true;

            if (prop.Type == EnumTagType.Integer)
            {
                Int32 intValue;
                double doubleValue;
                bool boolValue;
                // Integer tags accept text that parses as an int, a double or a bool, and they
                // store the original text. Other text is ignored, and the method still returns
                // true. Example: 3.5 passes the double test and is written as the text 3.5.
                if (Int32.TryParse(newValue.ToString(), out intValue) ||
                    Double.TryParse(newValue.ToString(), out doubleValue) ||
                    bool.TryParse(newValue.ToString(), out boolValue))
                {
                    prop.ValueScript = (ScriptVar)newValue.ToString();
                }
                return true;
            }

            if (prop.Type == EnumTagType.Float)
            {
                string s = newValue.ToString();
                // Before parsing, the separator that is not the culture's decimal separator is
                // removed. With a comma decimal separator all dots are dropped; with a dot
                // separator all commas are dropped. Example under a comma culture: 1.234,5 becomes
                // 1234,5 and parses to 1234.5.
                if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                {
                    s = s.Replace(".", "");
                }

                if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                {
                    s = s.Replace(",", "");
                }

                double temp;
                // A parsed number is stored as a number. Otherwise true or false text is stored as
                // 1 or 0, and any other text is ignored.
                if (Double.TryParse(s, out temp))
                {
                    prop.ValueScript = (ScriptVar)temp;
                    return true;
                }

                bool result;
                if (bool.TryParse(newValue.ToString(), out result))
                    prop.ValueScript = (ScriptVar)(result ? "1" : "0");

                return true;
            }

            if (prop.Type == EnumTagType.Boolean)
            {
                bool temp;
                Int32 intValue;
                double doubleValue;
                // Boolean tags take true or false text as is, and take numbers as true when
                // nonzero. Example: 0 gives false through the int test, and 2.5 gives true through
                // the double test.
                if (bool.TryParse(newValue.ToString(), out temp))
                {
                    prop.ValueScript = (ScriptVar)newValue.ToString();
                }
                else if (Int32.TryParse(newValue.ToString(), out intValue))
                {
                    prop.ValueScript = (ScriptVar)(intValue != 0);
                }
                else if (Double.TryParse(newValue.ToString(), out doubleValue))
                {
                    prop.ValueScript = (ScriptVar)(doubleValue != 0d);
                }
                return true;
            }

            if (prop.Type == EnumTagType.DateTime)
            {
                DateTime temp;
                // DateTime values are written directly. Other values are parsed from text with the
                // current culture, and text that does not parse is ignored.
                if (newValue is DateTime)
                {
                    prop.ValueDateTime = (DateTime)newValue;
                }
                else if (DateTime.TryParse(newValue.ToString(), out temp))
                {
                    prop.ValueDateTime = temp;
                }
                return true;
            }

            // Any other tag type receives the value's text.
            prop.ValueScript = (ScriptVar)newValue.ToString();
            return true;
        }

        #region Property Changed ----------------------------------

        /// <summary>
        /// INotifyProperty changed implementation
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Register event handler to INotifyProperty changed
        /// </summary>
        /// <param name="handler">Handler function</param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Same scheme as RegisterUpdateScreenTagEvent: earlier entries with the same method
            // are removed before adding, so handler ends up registered once.
            if (PropertyChanged != null) { UnregisterOnPropertyChanged(handler); PropertyChanged += handler; }
            if (PropertyChanged == null) { PropertyChanged += handler; }
        }

        /// <summary>
        /// Unregister event handler to INotifyProperty changed
        /// </summary>
        /// <param name="handler">Handler function</param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                // Removal matches on the handler's Method, as in UnregisterUpdateScreenTagEvent.
                var invokeList = PropertyChanged.GetInvocationList();
                for (int i = 0; i < invokeList.Length; i++)
                {
                    if (invokeList[i].Method == handler.Method)
                    {
                        PropertyChanged -= handler;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// True until the first Execute that reaches compiled code. Execute uses it to skip the
        /// subscription refresh on that run only.
        /// </summary>
        public bool FirstExecution
        {
            get
            {
                return _firstExecution;
            }
        }

        private bool _firstExecution = true;

        /// <summary>
        /// This explicit interface implementation forwards ILogicalUnit.ParseLineEvent
        /// subscriptions to the ParseLineEvent member.
        /// </summary>
        event ParseLineHandler ILogicalUnit.ParseLineEvent
        {
            add
            {
                ParseLineEvent += value;
            }

            remove
            {
                ParseLineEvent -= value;
            }
        }
    }
}
