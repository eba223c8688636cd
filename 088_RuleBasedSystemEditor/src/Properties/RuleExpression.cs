/*
 * Models one condition block of a rule diagram: a property/operator/value triple, an optional
 * negation, a pluggable condition expression and outgoing connectors, persisted through
 * data-contract members. The notifying setters raise PropertyChanging before and PropertyChanged
 * after each real change, and the Register/Unregister helpers keep at most one subscription per
 * handler method. Validate checks tag references marked with '@' and fact references marked with
 * '#', pulling facts and the document name through callbacks the host registers, and
 * GetExpressionStatus turns that into an error, warning or information code. GetBlockLabel builds
 * the block's text, and ExecuteAssertionsExpressions flattens assertion variables into
 * AssertionParam rows.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using RuleBasedSystemAdvancedEngine.Classes;
using RuleBasedSystemEditor.Helpers;
using RuleBasedSystemEditor.Helper;
using RuleBasedSystemEditor.Objects;
using RuleBasedSystemEditor.Properties.ConditionExpression;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Linq;

namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// The KnownType list declares to the data-contract serializer which concrete classes the
    /// interface-typed ConditionExpression member may hold when written and read back.
    /// </summary>
    [DataContract(Name = "RuleExpression", Namespace = "RuleBasedSystemEditor.Properties")]
    [KnownType(typeof(NumericBetweenConditionExpression))]
    [KnownType(typeof(DateTwoConditionExpression))]
    [KnownType(typeof(DateOneConditionExpression))]
    [KnownType(typeof(TagAlarmedConditionExpression))]
    [KnownType(typeof(AssertionConditionalExpression))]
    public class RuleExpression : INotifyPropertyChanged, INotifyPropertyChanging, IDiagramItem
    {
        #region Nested Types
        /// <summary>
        /// Supplies the current fact dictionary; Validate hands it to RbsHelper.Validate when
        /// Property contains '#'.
        /// </summary>
        public delegate Dictionary<string,IFact> GetRuleFactsHandler();
        #endregion

        #region Static Events
        /// <summary>
        /// Static, so one document-name provider list is shared by every RuleExpression;
        /// registering through any instance affects all of them.
        /// </summary>
        public static event GetDocNameHandler GetDocNameEvent; 
        #endregion

        #region Events
        /// <summary>
        /// Per-instance fact provider; when nothing is registered, Validate skips the fact check
        /// entirely.
        /// </summary>
        public event GetRuleFactsHandler GetRuleFactsEvent;
        public delegate string GetDocNameHandler();
        #endregion

        #region Event Registration
        /// <summary>
        /// Keeps a single subscription per handler method: delegates with the same method are
        /// removed before the handler is added, so registering the same handler twice still invokes
        /// it once.
        /// </summary>
        public void RegisterGetRuleFacts(GetRuleFactsHandler handler) 
        { 
            if (GetRuleFactsEvent == null) 
                GetRuleFactsEvent += handler; 
            else 
            { 
                UnregisterGetRuleFacts(handler);            
                GetRuleFactsEvent += handler; 
            } 
        } 
        /// <summary>
        /// Removes every delegate in the invocation list whose Method equals the handler's,
        /// comparing only the method and not the target object, so delegates for that method bound
        /// to different objects are all removed together.
        /// </summary>
        public void UnregisterGetRuleFacts(GetRuleFactsHandler handler) 
        { 
            if (GetRuleFactsEvent != null) 
            { 
                // The invocation list is a snapshot array, so removing delegates from the event
                // inside the loop does not disturb the iteration.
                Delegate[] list = GetRuleFactsEvent.GetInvocationList(); 
                for (int i = 0; i < list.Length; i++) 
                { 
                    Delegate del = list[i]; 
                    if (del.Method == handler.Method) 
                    { 
                        GetRuleFactsEvent -= (GetRuleFactsHandler)del; 
                    } 
                } 
            } 
        } 
        /// <summary>
        /// Same single-subscription scheme as RegisterGetRuleFacts, but on the static event, so it
        /// replaces a matching provider for every instance at once.
        /// </summary>
        public void RegisterGetDocName(GetDocNameHandler handler)
        {
            if (GetDocNameEvent == null)
                GetDocNameEvent += handler;
            else
            {
                UnregisterGetDocName(handler);
                GetDocNameEvent += handler;
            }
        }
        /// <summary>
        /// Method-only matching as in UnregisterGetRuleFacts, applied to the shared static event.
        /// </summary>
        public void UnregisterGetDocName(GetDocNameHandler handler)
        {
            if (GetDocNameEvent != null)
            {
                Delegate[] list = GetDocNameEvent.GetInvocationList();
                for (int i = 0; i < list.Length; i++)
                {
                    Delegate del = list[i];
                    if (del.Method == handler.Method)
                    {
                        GetDocNameEvent -= (GetDocNameHandler)del;
                    }
                }
            }
        } 
        #endregion

        #region Private fields
        /// <summary>
        /// Codes returned by GetExpressionStatus; the warning code is also compared against the
        /// status reported by the condition expression.
        /// </summary>
        private const int StatusError = 3;

        private const int StatusInformation = 4;

        private const int StatusWarning = 5;

        /// <summary>
        /// The DataMember fields are the persisted state; the Name values are the stored element
        /// names, so the field names can change without altering the stored format but the Name
        /// strings cannot.
        /// </summary>
        [DataMember(Name = "Id")]
        private Guid _id;

        [DataMember(Name = "Property")]
        private string _property;

        [DataMember(Name = "Operator")]
        private string _operator;

        [DataMember(Name = "Value")]
        private string _value;

        [DataMember(Name = "NextOperator")]
        private string _nextOperator;

        [DataMember(Name = "Condition")]
        private string _condition;

        [DataMember(Name = "Not")]
        private bool _not;

        /// <summary>
        /// Interface-typed, so the concrete object stored here must be one of the KnownType classes
        /// declared on the class.
        /// </summary>
        [DataMember(Name = "ConditionExpression")]
        private Kernel.Helpers.IConditionExpression _conditionExpression;

        /// <summary>
        /// Created lazily by the ConnectorsTo getter, so it can be null after deserialization until
        /// first read.
        /// </summary>
        [DataMember(Name = "ConnectorsTo")]
        private PHIObservableCollection<SvConnectorInfo> _connectorsTo;
        
        [DataMember(Name = "AggregateFunctionId")]
        private Guid _aggregateFunctionId = Guid.Empty;
        
        /// <summary>
        /// The fields from here down carry no DataMember: they are runtime-only and hold their
        /// default values after deserialization.
        /// </summary>
        private bool _isSelected;
        
        private bool _lastResult;

        /// <summary>
        /// Keyed by variable name; each list holds that variable's values by position, which
        /// ExecuteAssertionsExpressions groups into rows.
        /// </summary>
        private Dictionary<string, List<object>> _assertionVariables;

        private bool _alreadyExecuted;

        private List<AssertionParam> _assertionsResult;

        private List<AssertionParam> _assertionParams;

        private bool _disposed;

        private bool _isDisposing;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        /// <summary>
        /// Gets or sets the connectors to.
        /// </summary>
        /// <value>The connectors to.</value>
        public PHIObservableCollection<SvConnectorInfo> ConnectorsTo
        {
            // The getter never returns null: it creates an empty collection on first access, which
            // Copy and Clone rely on when iterating a source's connectors.
            get
            {
                if (_connectorsTo == null)
                    _connectorsTo = new PHIObservableCollection<SvConnectorInfo>();
                return _connectorsTo;
            }
            set
            {
                _connectorsTo = value;
            }
        }
        
        /// <summary>
        /// IsSelected, LastResult and AlreadyExecuted raise no change notifications, unlike the
        /// serialized properties further down; their setters only store the value.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the last evaluation was true.
        /// </summary>
        /// <value><c>true</c> if the last result was true; otherwise, <c>false</c>.</value>
        public bool LastResult
        {
            get { return _lastResult; }
            set
            {
                if (_lastResult != value)
                {
                    _lastResult = value;                    
                }
            }
        }

        public bool AlreadyExecuted
        {
            get => _alreadyExecuted;
            set
            {
                if (_alreadyExecuted != value)
                {
                    _alreadyExecuted = value;
                }
            }
        }

        public Dictionary<string, List<object>> AssertionVariables
        {
            get => _assertionVariables;
            set => _assertionVariables = value;
        }

        /// <summary>
        /// Both lists are created on first access and are never null; AssertionsResult is rebuilt
        /// by ExecuteAssertionsExpressions.
        /// </summary>
        public List<AssertionParam> AssertionsResult =>
            _assertionsResult ?? (_assertionsResult = new List<AssertionParam>());

        public List<AssertionParam> AssertionParams =>
            _assertionParams ?? (_assertionParams = new List<AssertionParam>());

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RuleExpression"/> class.
        /// </summary>
        public RuleExpression()
        {
            // These assignments go through the notifying setters, but no handler can be registered
            // yet, so no events fire. Condition's default text is what GetBlockLabel returns when
            // nothing else is set.
            Property = string.Empty;
            Operator = string.Empty;
            Value = string.Empty;
            NextOperator = string.Empty;
            Condition = "Default Condition";
            AggregateFunctionId = Guid.Empty;

            // Fresh identity per instance; Clone overwrites it with the source Id, and
            // OnDeserialized replaces an empty one.
            Id = Guid.NewGuid();
        }
        #endregion

        #region Assertion
        /// <summary>
        /// Executes the assertions expressions.
        /// </summary>
        public void ExecuteAssertionsExpressions(object oParam)
        {
            // With a parameter the whole job is handed to RuntimeHelper and the local
            // AssertionVariables path below is skipped.
            if (oParam != null)
            {
                RuntimeHelper.ExecuteAssertionsExpressions(this, oParam);
                return;
            }

            // Returns without clearing, so a previous AssertionsResult stays in place when there
            // are no variables.
            if (AssertionVariables == null) return;
            // Cleared first so each call replaces the previous results instead of appending to
            // them.
            AssertionsResult.Clear();
            // Holds one Guid per value position; position cont reuses the same id across every
            // variable, so the cont-th values of all variables form one assertion row.
            List<Guid> assertionUsedGuids = new List<Guid>();
            
            foreach (var pair in AssertionVariables)
            {
                for (int cont = 0; cont < pair.Value.Count; cont++)
                {
                    var valueItem = pair.Value[cont];
                    // A null value produces no row and takes no id at this point.
                    if(valueItem == null) continue;

                    Guid id;
                    // Reuses the id an earlier variable already assigned to this position.
                    if (assertionUsedGuids.Count > cont)
                    {
                        id = assertionUsedGuids[cont];
                    }
                    else
                    {
                        // Pads with fresh ids so the list index stays equal to cont when earlier
                        // positions were skipped. Example: the first variable holds [null, null,
                        // x]; positions 0 and 1 are skipped, at cont 2 the list is empty, two
                        // padding ids are added and x's id lands at index 2, where later variables
                        // find it.
                        while (assertionUsedGuids.Count < cont)
                            assertionUsedGuids.Add(Guid.NewGuid());
                        id = Guid.NewGuid();
                        assertionUsedGuids.Add(id);
                    }

                    var newAssertionParams = new List<AssertionParam>();
                    // An AssertionValue expands into one param per entry of its Variables, named
                    // by those entries' keys rather than the outer key; any other value becomes a
                    // single param named by the outer key with its ToString text.
                    if (valueItem is AssertionValue assertionValueObjectItem)
                    {
                        foreach (var variableItem in assertionValueObjectItem.Variables){
                            var item = new AssertionParam(id, variableItem.Key, variableItem.Value,true);
                            newAssertionParams.Add(item);
                        }
                    }
                    else
                    {
                        var assertionParam = new AssertionParam(id, pair.Key,valueItem.ToString(), true);
                        newAssertionParams.Add(assertionParam);
                    }
                    AssertionsResult.AddRange(newAssertionParams);
                }
                
            }
        }

        #endregion

        #region GetBlockLabel
        public string GetBlockLabel()
        {
            AssertionConditionalExpression ace = this.ConditionExpression as AssertionConditionalExpression;
            string nbceLabel = null;

            if (ace != null)
            {
                if (Not)
                    return string.Format("!({0})", ace.GetBlockLabel());
                return ace.GetBlockLabel();
            }

            IConditionBetween nbce = this.ConditionExpression as IConditionBetween;
            if (nbce != null)
            {
                nbceLabel = nbce.GetBlockLabel(this.Property);
                // An empty between label falls back to Condition, and in that case Not is not
                // applied.
                if (string.IsNullOrEmpty(nbceLabel))
                    return Condition;
                if (!Not) return nbceLabel;
                return string.Format("!({0})", nbceLabel);
            }

            // Empty parts are still formatted, so with only Property "A" set the label is "A"
            // followed by two spaces.
            if (!string.IsNullOrEmpty(this.Property) || !string.IsNullOrEmpty(this.Operator) || !string.IsNullOrEmpty(this.Value))
            {
                if (this.Not)
                    return string.Format("!({0} {1} {2})", this.Property, this.Operator, this.Value);
                return string.Format("{0} {1} {2}", this.Property, this.Operator, this.Value);
            }

            return Condition;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the property.
        /// </summary>
        /// <value>The property.</value>
        public string Property
        {
            get
            {
                return _property;
            }
            // Only a real change notifies. PropertyChanging always carries the name
            // "RuleExpression" while PropertyChanged carries the property's own name; the other
            // notifying setters follow the same pattern.
            set
            {
                if (_property != value)
                {
                    SetChanging("RuleExpression");
                    _property = value;
                    SetChanged("Property");
                }
            }
        }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>The operator.</value>
        public string Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                if (_operator != value)
                {
                    SetChanging("RuleExpression");
                    _operator = value;
                    SetChanged("Operator");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    SetChanging("RuleExpression");
                    _value = value;
                    SetChanged("Value");
                }
            }
        }

        /// <summary>
        /// Gets or sets the next operator.
        /// </summary>
        /// <value>The next operator.</value>
        public string NextOperator
        {
            get
            {
                return _nextOperator;
            }
            set
            {
                if (_nextOperator != value)
                {
                    SetChanging("RuleExpression");
                    _nextOperator = value;
                    SetChanged("NextOperator");
                    // Also raises ControlVisibility so listeners re-read it whenever the next
                    // operator changes.
                    SetChanged("ControlVisibility");
                }
            }
        }

        /// <summary>
        /// Gets or sets the condition.
        /// </summary>
        /// <value>The condition.</value>
        public string Condition
        {
            get
            {
                return _condition;
            }
            set
            {
                if (_condition != value)
                {
                    SetChanging("RuleExpression");
                    _condition = value;
                    SetChanged("Condition");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RuleExpression"/> is negated.
        /// </summary>
        /// <value><c>true</c> if not; otherwise, <c>false</c>.</value>
        public bool Not
        {
            get
            {
                return _not;
            }
            set
            {
                if (_not != value)
                {
                    SetChanging("RuleExpression");
                    _not = value;
                    SetChanged("Not");
                }
            }
        }

        /// <summary>
        /// Gets or sets the condition expression.
        /// </summary>
        /// <value>The condition expression.</value>
        public Kernel.Helpers.IConditionExpression ConditionExpression
        {
            get
            {
                return _conditionExpression;
            }
            set
            {
                // Change is detected with Equals rather than by reference, and null to null counts
                // as no change; the test is spelled out so Equals is never called on a null
                // current value.
                if ((_conditionExpression != null && (value == null || !_conditionExpression.Equals(value))) ||
                    (_conditionExpression == null && value != null))
                {
                    SetChanging("RuleExpression");
                    _conditionExpression = value;
                    SetChanged("ConditionExpression");
                    // Also announces three visibility names that depend on which kind of
                    // expression is set.
                    SetChanged("ExtraColumnsVisibility");
                    SetChanged("TagAlarmedVisibility");
                    SetChanged("AssertionsVisibility");
                }
            }
        }
        /// <summary>
        /// Gets or sets the aggregate function id.
        /// </summary>
        /// <value>The aggregate function id.</value>
        public Guid AggregateFunctionId
        {
            get
            {
                return _aggregateFunctionId;
            }
            set
            {
                if (_aggregateFunctionId != value)
                {
                    SetChanging("RuleExpression");
                    _aggregateFunctionId = value;
                    SetChanged("AggregateFunctionId");
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public int GetExpressionStatus()
        {
            // This instance's Validate runs first and the condition expression's Validate only if
            // that passed, so a failing tag or fact check logs its error and the expression's own
            // check is skipped.
            bool valid = Validate();
            if (valid && ConditionExpression != null)
                valid = ConditionExpression.Validate();

            if (!valid)
                return StatusError;

            // A valid closing ")" row is always reported as a warning.
            if (NextOperator == ")")
                return StatusWarning;

            // When Property, Operator and Condition are all set, a row without an expression that
            // also carries a Value is a warning; with an expression, its own warning status is
            // passed up.
            if (!string.IsNullOrEmpty(Property) && !string.IsNullOrEmpty(Operator) && !string.IsNullOrEmpty(Condition))
            {
                if (ConditionExpression == null)
                {
                    if (!string.IsNullOrEmpty(Value))
                        return StatusWarning;
                }
                else if (ConditionExpression.GetStatus() == StatusWarning)
                    return StatusWarning;
            }

            // Runs even when the triple above is incomplete, so an assertion expression can raise
            // a warning on its own.
            AssertionConditionalExpression ace = this.ConditionExpression as AssertionConditionalExpression;
            if (ace != null)
            {
                if (ace.GetStatus() == StatusWarning)
                    return StatusWarning;
            }
            // Anything valid that reached no warning branch is information.
            return StatusInformation;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>Boolean.</returns>
        public bool Validate()
        {
            // Closing-bracket rows and rows with no Property are accepted without any checks.
            if (NextOperator == ")")
                return true;

            if (string.IsNullOrEmpty(Property))
                return true;

            // Each '@' is expected to start one tag: count starts at the number of '@' characters
            // and drops once per item the enumerator yields, so a remainder means some marker
            // formed no tag. Example: "@A > @B" gives count 2; two yielded tags leave 0 and pass,
            // a single yielded tag leaves 1 and logs a syntax error.
            if (Property.Contains('@'))
            {
                var count = Property.Count(f => f == '@');
                TagEnumerator enumerator = new TagEnumerator(Property, null);
                while (enumerator.MoveNext())
                {
                    count--;
                    var tag = enumerator.Current;
                    if (tag != null)
                    {
                        // The first invalid tag logs an error with its error code pair and stops
                        // validation.
                        if (!tag.IsValid)
                        {
                            var error = string.Format(StringTable.RBS_Rule_Error_Tag, Property, tag.ErrorCode.Key, tag.ErrorCode.Value);
                            Logger.Log(LogLevel.MessageSeverity.Error, GenerateMessageData(error));
                            return false;
                        }
                    }
                }
                if (count > 0)
                {
                    var errorSyntax = string.Format(StringTable.RBS_Rule_Error_Tag_Syntax, Property);
                    Logger.Log(LogLevel.MessageSeverity.Error, GenerateMessageData(errorSyntax));
                    return false;
                }
            }

            // Checked after the tag pass, so a Property with both '@' and '#' must pass both
            // checks.
            if (Property.Contains('#'))
            {
                // The Tag Quality and Tag Alarmed conditions are rejected for a '#' property.
                if (Condition == "Tag Quality" || Condition == "Tag Alarmed")
                {
                    var error = string.Format(StringTable.RBS_Rule_Error_OnlyTags, Property, Condition);
                    Logger.Log(LogLevel.MessageSeverity.Error, GenerateMessageData(error));
                    return false;
                }

                if (GetRuleFactsEvent != null)
                {
                    // A non-empty result from RbsHelper.Validate is treated as failure and
                    // appended to the logged error text.
                    var vTag = RbsHelper.Validate(GetRuleFactsEvent(), Property);
                    if (!string.IsNullOrEmpty(vTag))
                    {
                        var error = string.Format(StringTable.RBS_Rule_Error_Fact, Property);
                        Logger.Log(LogLevel.MessageSeverity.Error, GenerateMessageData(error + vTag));
                        return false;
                    }
                }
            }
            return true;
        }

        private MessageData GenerateMessageData(string message)
        {
            // With no document-name provider registered, the message carries an empty text in that
            // position.
            var span = GetDocNameEvent == null ? "" : GetDocNameEvent();
            return new MessageData(message, span, new Kernel.Messages.RuleBasedSystemEditorReference());
        }
        #endregion

        #region ICloneable<RuleExpression> Members
        /// <summary>
        /// Copies the specified rule expression.
        /// </summary>
        /// <param name="ruleExpression">The rule expression.</param>
        public void Copy(RuleExpression ruleExpression)
        {
            // A null source leaves this instance unchanged.
            if (ruleExpression == null)
                return;
            // Each assignment goes through the notifying setters, so listeners see one
            // changing/changed pair per field that actually differs. Id is not copied, so this
            // instance keeps its own identity.
            Property = ruleExpression.Property;
            Operator = ruleExpression.Operator;
            Value = ruleExpression.Value;
            NextOperator = ruleExpression.NextOperator;
            Condition = ruleExpression.Condition;
            Not = ruleExpression.Not;
            // The condition expression and each connector are copied through their own Clone
            // methods instead of assigning the source's references.
            ConditionExpression = ruleExpression.ConditionExpression == null ? null : ruleExpression.ConditionExpression.Clone();
            // Existing connectors are dropped before the source's are appended.
            if (ConnectorsTo == null)
                ConnectorsTo = new PHIObservableCollection<SvConnectorInfo>();
            else if (ConnectorsTo.Count > 0)
                ConnectorsTo.Clear();
            AggregateFunctionId = ruleExpression.AggregateFunctionId;

            foreach (SvConnectorInfo connectorInfo in ruleExpression.ConnectorsTo)
            {
                ConnectorsTo.Add(connectorInfo.Clone());
            }
        }
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>RuleExpression.</returns>
        public RuleExpression Clone()
        {
            // Unlike Copy, Clone keeps the same Id, overwriting the fresh one from the
            // constructor, so original and clone share one Id; the new instance has no listeners,
            // so the initializer raises no events.
            RuleExpression ruleExpressionCloned = new RuleExpression
            {
                Id = this.Id,
                Property = this.Property,
                Operator = this.Operator,
                Value = this.Value,
                NextOperator = this.NextOperator,
                Condition = this.Condition,
                Not = this.Not,
                ConditionExpression = this.ConditionExpression == null ? null : this.ConditionExpression.Clone(),
                AggregateFunctionId = this.AggregateFunctionId,
                ConnectorsTo = new PHIObservableCollection<SvConnectorInfo>()
            };
            foreach (SvConnectorInfo connectorInfo in this.ConnectorsTo)
            {
                ruleExpressionCloned.ConnectorsTo.Add(connectorInfo.Clone());
            }
            return ruleExpressionCloned;
        }

        /// <summary>
        /// Data-contract deserialization does not run the constructor, so an Id absent from the
        /// stored data arrives empty and is replaced here with a new Guid; no other field is
        /// repaired.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (this.Id == Guid.Empty)
                this.Id = Guid.NewGuid();
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the type of the item.
        /// </summary>
        /// <value>The type of the item.</value>
        public string ItemType
        {
            // Fixed item type reported for every instance.
            get
            {
                return "Condition";
            }
        }

        /// <summary>
        /// Raises nothing when no listener is attached.
        /// </summary>
        protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Registers the on property changed.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While LogicalCompiler.ValidatingApplication is set, registration is silently
            // ignored, so no changes are reported to that handler in that mode.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Same single-subscription-per-method scheme as the other Register methods.
            if (PropertyChanged == null)
                PropertyChanged += handler;
            else
            {                
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        /// <summary>
        /// Unregisters the on property changed.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                Delegate[] list = PropertyChanged.GetInvocationList();
                for (int i = 0; i < list.Length; i++)
                {
                    Delegate del = list[i];
                    if (del.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)del;
                    }
                }
            }
        }
        #endregion

        #region OnPropertyChanging
        /// <summary>
        /// Occurs before a property value changes.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        protected void SetChanging(string name)
        {            
            if (this.PropertyChanging == null) return;

            var args = new PropertyChangingEventArgs(name);
            PropertyChanging(this, args);
        }

        /// <summary>
        /// Forwards collection-change args through the PropertyChanging event, which compiles only
        /// because those args are PropertyChangingEventArgs.
        /// </summary>
        protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
        {
            if (this.PropertyChanging != null)
                PropertyChanging(this, args);
        }

        /// <summary>
        /// Registers the on property changing.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Ignored in validation mode, like RegisterOnPropertyChanged.
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanging == null)
                PropertyChanging += handler;
            else
            {
                UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
            }
        }

        /// <summary>
        /// Unregisters the on property changing.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging != null)
            {
                Delegate[] list = PropertyChanging.GetInvocationList();
                for (int i = 0; i < list.Length; i++)
                {
                    Delegate del = list[i];
                    if (del.Method == handler.Method)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)del;
                    }
                }
            }
        }
        #endregion

        #region IDisposable Methods
        /// <summary>
        /// A second call returns at once. With disposing true the four text fields are cleared
        /// directly, bypassing the setters so no change events fire; in either case the instance is
        /// marked disposed.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (this._disposed)
                return;
            if (this._isDisposing)
                return;
            if (disposing)
            {
                this._property = null;
                this._operator = null;
                this._value = null;
                this._nextOperator = null;
            }
            this._disposed = true;
            this._isDisposing = false;
        }
        #endregion
    }
}
