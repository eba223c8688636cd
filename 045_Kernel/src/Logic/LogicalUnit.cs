/*
 * Holds one logical unit's identity, serialized settings and runtime state, and manages two
 * screen-tag callback events. Each event's register method removes any earlier subscription of the
 * same method on the same target before adding it, using the matching unregister method.
 * OnIsScreenTagExprCall asks the checker event about an expression, splitting it into
 * space-separated tokens when it contains a space. When no checker is subscribed, or the
 * expression is null or empty, it falls back to a ScreenTagEnumerator instead. Only fields marked
 * DataMember take part in data-contract serialization, and the rest hold compile, subscription and
 * parameter state.
 */
using Grpc.Core;
using Kernel.Engine;
using Kernel.Tag;
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;

namespace Kernel.Logic
{    
    [DataContract(Name = "LogicalUnit", Namespace = "Kernel.Logic")]
    public partial class LogicalUnit : ILogicalUnit, IDisposable
    {
        #region ScreenTagExprCallEvent
        /// <summary>
        /// Subscriptions should go through RegisterScreenTagExprCall rather than += directly,
        /// because only that path removes an existing entry for the same method and target first.
        /// </summary>
        public event LogicalUnit.ScreenTagExprCallHandler ScreenTagExprCallEvent;

        /// <summary>
        /// Browsable(false) hides the property from designer property grids; it still reads and
        /// writes m_bAddressesITag, which starts as true.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool AddressesITag { get { return m_bAddressesITag; } set { m_bAddressesITag = value; } }

        protected bool m_bAddressesITag = true;
        /// <summary>
        /// The method for registering the screen tag caller event handler.
        /// </summary>
        /// <param name="handler">The user defined call handler.</param>
        public virtual void RegisterScreenTagExprCall(LogicalUnit.ScreenTagExprCallHandler handler)
        {
            // With no subscribers the handler is added directly. A null handler then leaves the
            // event null, while on the other branch the unregister call reads handler.Method and
            // throws.
            if (ScreenTagExprCallEvent == null)
            {
                ScreenTagExprCallEvent += handler;
            }
            else
            {
                // Removes an earlier subscription of the same handler before adding, so repeated
                // registration leaves at most one entry for that handler instead of stacking
                // duplicates.
                UnregisterScreenTagExprCall(handler);

                ScreenTagExprCallEvent += handler;
            }
        }

        /// <summary>
        /// The method for unregistering the screen tag caller event handler.
        /// </summary>
        /// <param name="handler">The user defined call handler.</param>
        public virtual void UnregisterScreenTagExprCall(LogicalUnit.ScreenTagExprCallHandler handler)
        {
            if (ScreenTagExprCallEvent != null)
            {
                // The invocation list is taken before removing, so the loop walks a fixed array
                // while the event field itself is replaced by the -= below.
                Delegate[] inv = ScreenTagExprCallEvent.GetInvocationList();

                for (int i = 0; i < inv.Length; i++)
                {
                    Delegate d = inv[i];

                    // Handlers are matched by method and target object, so another instance's
                    // entry for the same method is kept.
                    if (d.Method == handler.Method && Equals(d.Target, handler.Target))
                    {
                        ScreenTagExprCallEvent -= (LogicalUnit.ScreenTagExprCallHandler)d;
                        break;
                    }
                }
            }
        }
        #endregion ScreenTagExprCallEvent

        #region IsScreenTagExprCallEvent

        /// <summary>The event for the screen tag checking.</summary>
        public event LogicalUnit.IsScreenTagExprCallHandler IsScreenTagExprCallEvent;

        /// <summary>The method for registering the screen tag checker event handler.</summary>
        /// <param name="handler">The user defined checker handler.</param>
        public void RegisterIsScreenTagExprCall(LogicalUnit.IsScreenTagExprCallHandler handler)
        {
            if (IsScreenTagExprCallEvent == null)
            {
                IsScreenTagExprCallEvent += handler;
            }
            else
            {
                // Removes an earlier subscription of the same handler before adding, so a checker
                // never runs twice for the same handler.
                UnregisterIsScreenTagExprCall(handler);

                IsScreenTagExprCallEvent += handler;
            }
        }

        /// <summary>The method for unregistering the screen tag checker event handler.</summary>
        /// <param name="handler">The user defined checker handler.</param>
        public void UnregisterIsScreenTagExprCall(LogicalUnit.IsScreenTagExprCallHandler handler)
        {
            if (IsScreenTagExprCallEvent != null)
            {
                Delegate[] inv = IsScreenTagExprCallEvent.GetInvocationList();

                for (int i = 0; i < inv.Length; i++)
                {
                    Delegate d = inv[i];

                    // Matches by method and target instance, and stops after the first match, so
                    // only one entry is removed per call.
                    if (d.Method == handler.Method && Equals(d.Target, handler.Target))
                    {
                        IsScreenTagExprCallEvent -= (LogicalUnit.IsScreenTagExprCallHandler)d;
                        break;
                    }
                }
            }
        }

        /// <summary>Calls the event handler for screen tag checking.</summary>
        /// <param name="expr">The expression to check.</param>
        public bool OnIsScreenTagExprCall(string expr)
        {
            // The result is the OR of every checker call, so one true token makes the whole
            // expression count as a screen tag.
            bool bReturn = false;

            if (!string.IsNullOrEmpty(expr))
            {
                if (IsScreenTagExprCallEvent != null)
                {                    
                    // The array stays empty unless a space is found, so the else branch handles a
                    // single-word expression.
                    string[] lName = new string[0];

                    if (expr.Contains(" "))
                        lName = expr.Split(' ');

                    if (lName.Length > 0)
                    {
                        foreach (string tag in lName)
                            bReturn |= IsScreenTagExprCallEvent(tag);
                    }
                    else
                        bReturn |= IsScreenTagExprCallEvent(expr);

                    // Returning here means the enumerator fallback below never runs once a checker
                    // is subscribed, even when every checker returned false.
                    return bReturn;
                }
            }

            // The fallback returns whatever the enumerator's first MoveNext reports for the
            // expression, and the enumerator is disposed straight after.
            ScreenTagEnumerator tagEnum = new ScreenTagEnumerator(expr, "", false);
            bReturn = tagEnum.MoveNext();
            tagEnum.Dispose();

            return bReturn;
        }
        #endregion IsScreenTagExprCallEvent

        /// <summary>
        /// Serialized under the contract name "Tags", so renaming the field does not change stored
        /// data, but changing the Name does.
        /// </summary>
        [DataMember(Name = "Tags")]
        protected List<string> _eventTags;

        [DataMember(Name = "ScreenTagsTags")]
        protected List<string> _screenTags;
        /// <summary>
        /// Not a DataMember, so it is not written out. A data-contract deserializer runs no
        /// constructor or field initializer, so after deserialization such fields hold default
        /// values unless they are assigned later.
        /// </summary>
        protected List<string> _screenTagsPropCall;

        [DataMember(Name = "Id")]
        protected string _id;
        [DataMember(Name = "FunctionName")]
        protected string _functionName;

        protected Kernel.Tag.ITagProperty[] _subscribedProperties;
        protected Kernel.Tag.ITagProperty[] _subscribedScreenTags;
        protected bool _isSubscribed = false;

        protected Kernel.Tag.IEvent _ev = null;
        protected Kernel.Engine.IEngine _engine = null;
        protected object[] m_lastExecutionParams;

        [DataMember(Name = "SourceCode")]
        protected string _code = "";
        [DataMember(Name = "ReturnType")]
        protected string _retType = "void";

        protected string _parsedCode;
        protected string _funcParams = "()";

        /// <summary>
        /// The escaped literal becomes the pattern \\c\{(.*)\}, which matches a backslash, "c" and
        /// a braced group. The group is greedy, so "\c{2}" captures "2" but "\c{1}x}" captures
        /// "1}x".
        /// </summary>
        protected static System.Text.RegularExpressions.Regex _fixedIndexRegEx = new System.Text.RegularExpressions.Regex("\\\\c\\{(.*)\\}");

        protected const string InvalidResult = "?????";

        public bool IsSubscribed
        {
            get
            {
                return _isSubscribed;
            }
        }

        public Kernel.Tag.IEvent Event
        {
            get
            {
                return _ev;
            }
        }

        public Kernel.Engine.IEngine Engine
        {
            get
            {
                return _engine;
            }

            set
            {
                // Assigning the same engine reference again returns early, and the setter has no
                // other side effect.
                if (_engine == value)
                    return;

                _engine = value;
            }
        }

        private System.Collections.Generic.List<ExpressionWarning> _unitWarnings = new System.Collections.Generic.List<ExpressionWarning>();

        public System.Collections.Generic.List<ExpressionWarning> UnitWarnings
        {
            get
            {
                // Returns the live list, so callers that add or clear warnings change the unit's
                // own collection.
                return _unitWarnings;
            }
        }

        public System.Collections.Generic.Dictionary<string, System.Type> _unitObjects = new System.Collections.Generic.Dictionary<string, System.Type>();

        public System.Collections.Generic.Dictionary<string, System.Type> UnitObjects
        {
            get
            {
                return _unitObjects;
            }
            set
            {
                // Replaces the dictionary reference outright, and the public field can also be
                // assigned directly, bypassing this setter.
                _unitObjects = value;
            }
        }

        public System.Collections.Generic.Dictionary<System.Type, System.Collections.Generic.List<string>> _upropAndMethods = new System.Collections.Generic.Dictionary<System.Type, System.Collections.Generic.List<string>>();

        public System.Collections.Generic.Dictionary<System.Type, System.Collections.Generic.List<string>> uPropAndMethods
        {
            get
            {
                return _upropAndMethods;
            }
            set
            {
                _upropAndMethods = value;
            }
        }

        private string _unitText = "";

        private int _unitCounter = 0;

        public LogicalUnit()
        {
            // Guid.ToString() gives a hyphenated hex string, so
            // "1b4e28ba-2fa1-11d2-883f-0016d3cca427" becomes
            // "1b4e28ba_2fa1_11d2_883f_0016d3cca427", containing only hex digits and underscores.
            Id = Guid.NewGuid().ToString().Replace("-", "_").TrimStart('{').TrimEnd('}');
            _eventTags = new System.Collections.Generic.List<string>();
            _screenTags = new System.Collections.Generic.List<string>();
            _screenTagsPropCall = new System.Collections.Generic.List<string>();
        }

        public LogicalUnit(string serviceName, bool isGuid = true)
        {
            if (isGuid)
            {
                Id = Guid.NewGuid().ToString().Replace("-", "_").TrimStart('{').TrimEnd('}');
                // Goes through the FunctionName property, while the non-GUID branch below writes
                // the backing field directly, so that setter's logic runs only here.
                FunctionName = serviceName;
            }
            else
            {
                // With isGuid false the service name serves as both Id and function name, so two
                // units built from the same name share an Id.
                Id = serviceName;
                _functionName = serviceName;
            }
            // Both constructors create these three lists, so they are non-null for any constructed
            // unit.
            _eventTags = new System.Collections.Generic.List<string>();
            _screenTags = new System.Collections.Generic.List<string>();
            _screenTagsPropCall = new System.Collections.Generic.List<string>();
        }

        protected List<string> m_lParametersNames = new List<string>();
        protected List<string> m_lParametersTypes = new List<string>();
        protected List<int> m_lParametersLines = new List<int>();
        /// <summary>
        /// Keyed by an int, each entry pairing a flag with a list of strings.
        /// </summary>
        protected Dictionary<int, KeyValuePair<bool, List<string>>> m_dLinesToUpdateEvents = new Dictionary<int, KeyValuePair<bool, List<string>>>();

        protected string _compiledObjectLocker = "CompiledObjectLocker";

        protected object _compiledObject;

        private Type _compiledType = null;

        private System.Collections.Generic.Dictionary<string, MethodInfo> _methodCache;

        private bool _isCompiled = false;

        /// <summary>
        /// Static, so one reference is shared by every LogicalUnit instance in the process.
        /// </summary>
        private static LogicalUnit _sharedUnit;

        private Kernel.Engine.EngineInfo _engineInfo;

        private ParseLineHandler _parseLineHandler;

        private Dictionary<string, string> _nameMap = new Dictionary<string, string>();

        private bool _isPrepared = false;
    }
}
