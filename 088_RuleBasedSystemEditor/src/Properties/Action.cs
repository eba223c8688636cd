 /*
  * Holds one configurable action block of a rule-based-system diagram: its identity, display
  * label, status and the settings for one of five action kinds (tag writes, email, script, event,
  * assertion-file edits). The settings persist through DataContract serialization, and each setter
  * raises PropertyChanging and PropertyChanged only when the value differs. Execute dispatches on
  * Type and reads only the settings of that kind, expanding tag and fact placeholders through
  * TagManager before sending. Copy and Clone also transfer only the fields of the current kind.
  * UpdateStatus derives Status from how complete those settings are, and Dispose releases the
  * owned collections.
  */
 using Kernel.Collections;
 using Kernel.Logic;
 using System;
 using System.Collections.Generic;
 using System.ComponentModel;
 using System.Linq;
 using System.Threading.Tasks;
 using Kernel.Tag;
 using RuleBasedSystemEditor.Helpers;
 using ZentaDex.Libs;
 using RuleBasedSystemEditor.Properties.ConditionExpression;
 using System.Linq.Expressions;
 using System.Runtime.Serialization;
 using ConfigSuite.Internationalization;

 namespace RuleBasedSystemEditor.Properties
 {
     /// <summary>
     /// Only fields marked DataMember are persisted; run-time state such as the last result,
     /// assertion variables, the compiled script unit and selection is rebuilt after loading.
     /// </summary>
     [DataContract(Name = "Action", Namespace = "RuleBasedSystemEditor.Properties")]
    public class Action : INotifyPropertyChanging, INotifyPropertyChanged, Objects.IDiagramItem
    {
        /// <summary>
        /// Stable identity of the action; OnDeserializedMethod assigns a fresh value when a loaded
        /// action carries Guid.Empty.
        /// </summary>
        [DataMember(Name = "Id")]
        private Guid _id;
        [DataMember(Name = "Name")]
        private string _name;
        [DataMember(Name = "Description")]
        private string _description;
        [DataMember(Name = "Type")]
        private string _type;
        [DataMember(Name = "Async")]
        private bool _async;
        /// <summary>
        /// Numeric status written by UpdateStatus (5, 4 or 3) and raised with StatusColor; the
        /// constructor starts it at 2.
        /// </summary>
        [DataMember(Name = "Status")]
        private int _status;
        /// <summary>
        /// Connectors leaving this block; the ConnectorsTo getter creates an empty collection on
        /// first read, so callers never see null through the property.
        /// </summary>
        [DataMember(Name = "ConnectorsTo")]
        private PHIObservableCollection<SvConnectorInfo> _connectorsTo;

        /// <summary>
        /// Run-time flags that are not serialized; their setters only store the value and raise no
        /// notifications.
        /// </summary>
        private bool _lastResult = false;
        private Dictionary<string, List<object>> _assertionVariables;
        private bool _alreadyExecuted = false;

        [DataMember(Name = "TagsToSet")]
        private PHIObservableCollection<TagToSet> _tagsToSet;
        [DataMember(Name = "Emails")]
        private List<string> _emails;
        [DataMember(Name = "Subject")]
        private string _subject;
        [DataMember(Name = "Body")]
        private string _body;
        [DataMember(Name = "Script")]
        private string _script;
        [DataMember(Name = "ScriptError")]
        private string _scriptError;

        /// <summary>
        /// Executable unit for the Script kind, assigned from outside; Execute skips the script
        /// when it is null.
        /// </summary>
        private ILogicalUnit _scriptLogicalUnit;

        [DataMember(Name = "EventGroup")]
        private string _eventGroup;
        [DataMember(Name = "EventPriority")]
        private string _eventPriority;
        [DataMember(Name = "EventMessage")]
        private string _eventMessage;

        /// <summary>
        /// Selects which list Execute uses: "Insert" picks InsertAssertions, and any other value
        /// picks DeleteAssertions.
        /// </summary>
        [DataMember(Name = "AssertionType")]
        private string _assertionType;
        [DataMember(Name = "InsertAssertions")]
        private List<AssertionConditional> _insertAssertions;
        [DataMember(Name = "DeleteAssertions")]
        private List<AssertionConditional> _deleteAssertions;

        public bool _isSelected;
        /// <summary>
        /// Lazily created lists; the getters never return null, and ExecuteAssertionsExpressions
        /// refills AssertionsResult.
        /// </summary>
        private List<RuleBasedSystemAdvancedEngine.Classes.AssertionParam> _assertionsResult;
        private List<RuleBasedSystemAdvancedEngine.Classes.AssertionParam> _assertionParams;

        private bool _disposed;
        private bool _disposing;

        /// <summary>
        /// Gives the string settings empty values so Execute and the Contains checks in the Event
        /// branch work on a new action; AssertionType starts as "Insert" and Status as 2.
        /// </summary>
        public Action()
        {
            _description = "";
            _status = 2;
            _tagsToSet = new PHIObservableCollection<TagToSet>();
            _subject = "";
            _body = "";
            _script = "";
            _scriptError = "";
            _eventGroup = "";
            _eventPriority = "";
            _eventMessage = "";
            _assertionType = "Insert";
            _id = Guid.NewGuid();
        }

        #region Properties

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Lazy creation means Copy and Dispose can rely on a non-null collection here, and reading
        /// after Dispose yields a fresh empty collection.
        /// </summary>
        public PHIObservableCollection<SvConnectorInfo> ConnectorsTo
        {
            get
            {
                if (_connectorsTo == null)
                    _connectorsTo = new PHIObservableCollection<SvConnectorInfo>();

                return _connectorsTo;
            }
            set { _connectorsTo = value; }
        }

        public bool IsSelected { get => _isSelected; set { _isSelected = value; } }

        public bool LastResult
        {
            get => _lastResult;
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

        public Dictionary<string, List<object>> AssertionVariables { get => _assertionVariables; set => _assertionVariables = value; }

        public List<RuleBasedSystemAdvancedEngine.Classes.AssertionParam> AssertionsResult
        {
            get
            {
                if (_assertionsResult == null)
                    _assertionsResult = new List<RuleBasedSystemAdvancedEngine.Classes.AssertionParam>();
                return _assertionsResult;
            }
        }

        public List<RuleBasedSystemAdvancedEngine.Classes.AssertionParam> AssertionParams
        {
            get
            {
                if (_assertionParams == null)
                    _assertionParams = new List<RuleBasedSystemAdvancedEngine.Classes.AssertionParam>();
                return _assertionParams;
            }
        }

        /// <summary>
        /// Replaces AssertionsResult with clones of the given parameters, each marked Result =
        /// true; input that is not a List of AssertionParam leaves the current results untouched.
        /// For example, two incoming parameters give two cloned results, both true, and the
        /// originals are not modified.
        /// </summary>
        public void ExecuteAssertionsExpressions(object oParam)
        {
            List<RuleBasedSystemAdvancedEngine.Classes.AssertionParam> assertions = oParam as List<RuleBasedSystemAdvancedEngine.Classes.AssertionParam>;
            if (assertions != null)
            {
                // Cleared before filling so results from an earlier call do not accumulate.
                AssertionsResult.Clear();
                foreach (RuleBasedSystemAdvancedEngine.Classes.AssertionParam assertion in assertions)
                {
                    RuleBasedSystemAdvancedEngine.Classes.AssertionParam passertion = assertion.Clone();
                    passertion.Result = true;
                    AssertionsResult.Add(passertion);
                }
            }
        }
        #endregion

        /// <summary>
        /// Constant kind name used by the diagram item contract.
        /// </summary>
        public string ItemType { get { return "Action"; } }

        /// <summary>
        /// Label falls back to Type when Name is null or empty, so an unnamed Email action shows
        /// "Email".
        /// </summary>
        public string GetBlockLabel()
        {
            if (string.IsNullOrEmpty(Name))
                return Type;

            return Name;
        }

        /// <summary>
        /// The changing notification always carries "Action" rather than the property name, while
        /// the changed notifications name Name and ActionTooltip, because the tooltip text includes
        /// the name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    SetChanging("Action");

                    _name = value;

                    SetChanged("Name");
                    SetChanged("ActionTooltip");
                }
            }
        }

        /// <summary>
        /// Raises no PropertyChanging, unlike the other editable settings; StatusColor is announced
        /// alongside Status so bound colors refresh.
        /// </summary>
        public int Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;

                    SetChanged("Status");
                    SetChanged("StatusColor");
                }
            }
        }

        /// <summary>
        /// Action's Description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    SetChanging("Action");

                    _description = value;

                    SetChanged("Description");
                    SetChanged("ActionTooltip");
                }
            }
        }

        /// <summary>
        /// Type selects the branch in Execute, Copy, Clone and UpdateStatus; the recognized values
        /// are "Tag", "Email", "Script", "Event", "Assertion" and "None".
        /// </summary>
        public string Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    SetChanging("Action");

                    _type = value;

                    SetChanged("Type");
                    SetChanged("ActionTooltip");
                }
            }
        }

        /// <summary>
        /// Action can execute Async?
        /// </summary>
        public bool Async
        {
            get { return _async; }
            set
            {
                if (_async != value)
                {
                    SetChanging("Action");

                    _async = value;

                    SetChanged("Async");
                }
            }
        }

        /// <summary>
        /// Three lines, each a localized label followed by Type, Name and Description; the setters
        /// of those three raise ActionTooltip so it is recomputed.
        /// </summary>
        public string ActionTooltip { get { return StringTable.RBS_Action_Tooltip_Type + Type + "\n" + StringTable.RBS_Action_Tooltip_Name + Name + "\n" + StringTable.RBS_Action_Tooltip_Description + Description; } }

        /// <summary>
        /// The collection is replaced and announced only when SomeTagsToSetAreModified reports that
        /// the new list is not item-by-item equal to the current one.
        /// </summary>
        public PHIObservableCollection<TagToSet> TagsToSet
        {
            get { return _tagsToSet; }
            set
            {
                if (!SomeTagsToSetAreModified(value))
                {
                    SetChanging("Action");

                    _tagsToSet = value;

                    SetChanged("TagsToSet");
                }
            }
        }

        /// <summary>
        /// Returns true when both lists are null, or when both have the same count and every item
        /// at the same index is Equal; a null on just one side, a count difference or any unequal
        /// item returns false. For example, [A,B] against [A,B] gives true and [A,B] against [B,A]
        /// gives false.
        /// </summary>
        private bool SomeTagsToSetAreModified(PHIObservableCollection<TagToSet> otherTagsToSets)
        {
            if (_tagsToSet == null && otherTagsToSets == null)
            {
                return true;
            }
            else if (_tagsToSet == null && otherTagsToSets != null)
            {
                return false;
            }
            else if (_tagsToSet != null && otherTagsToSets == null)
            {
                return false;
            }
            else
            {
                if (_tagsToSet.Count != otherTagsToSets.Count)
                    return false;
                for (int i = 0; i < _tagsToSet.Count; i++)
                {
                    if (!_tagsToSet[i].Equals(otherTagsToSets[i]))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Replaced and announced only when AreEmailsEquals finds a difference in content or order.
        /// </summary>
        public List<string> Emails
        {
            get { return _emails; }
            set
            {
                if (!AreEmailsEquals(value))
                {
                    SetChanging("Action");
                    _emails = value;
                    SetChanged("Emails");
                }
            }
        }

        public string Subject
        {
            get { return _subject; }
            set
            {
                if (_subject != value)
                {
                    SetChanging("Action");
                    _subject = value;
                    SetChanged("Subject");
                }
            }
        }

        public string Body
        {
            get { return _body; }
            set
            {
                if (_body != value)
                {
                    SetChanging("Action");
                    _body = value;
                    SetChanged("Body");
                }
            }
        }

        /// <summary>
        /// Null-aware comparison: two nulls are equal, one null is unequal, otherwise SequenceEqual
        /// compares in order, so ["a","b"] and ["b","a"] differ.
        /// </summary>
        private bool AreEmailsEquals(List<string> otherEmails)
        {
            if (_emails == null && otherEmails == null)
            {
                return true;
            }
            else if (_emails == null && otherEmails != null)
            {
                return false;
            }
            else if (_emails != null && otherEmails == null)
            {
                return false;
            }
            else
            {
                return _emails.SequenceEqual(otherEmails);
            }
        }

        /// <summary>
        /// Only the text is stored here; ScriptLogicalUnit, which Execute runs, is set separately
        /// and does not change when the text changes.
        /// </summary>
        public string Script
        {
            get { return _script; }
            set
            {
                if (_script != value)
                {
                    SetChanging("Action");

                    _script = value;

                    SetChanged("Script");
                }
            }
        }

        /// <summary>
        /// A non-empty ScriptError makes UpdateStatus report 3 for a Script action that has script
        /// text.
        /// </summary>
        public string ScriptError
        {
            get { return _scriptError; }
            set
            {
                if (_scriptError != value)
                {
                    SetChanging("Action");
                    _scriptError = value;
                    SetChanged("ScriptError");
                }
            }
        }

        /// <summary>
        /// Stored without change notifications and not serialized.
        /// </summary>
        public ILogicalUnit ScriptLogicalUnit
        {
            get => _scriptLogicalUnit;
            set
            {
                if (_scriptLogicalUnit != value)
                {
                    _scriptLogicalUnit = value;
                }
            }
        }

        /// <summary>
        /// The three event strings may contain '@' for tag placeholders and '#' for fact
        /// placeholders; Execute expands them at send time.
        /// </summary>
        public string EventGroup
        {
            get { return _eventGroup; }
            set
            {
                if (_eventGroup != value)
                {
                    SetChanging("Action");

                    _eventGroup = value;

                    SetChanged("EventGroup");
                }
            }
        }

        public string EventPriority
        {
            get { return _eventPriority; }
            set
            {
                if (_eventPriority != value)
                {
                    SetChanging("Action");

                    _eventPriority = value;

                    SetChanged("EventPriority");
                }
            }
        }


        public string EventMessage
        {
            get { return _eventMessage; }
            set
            {
                if (_eventMessage != value)
                {
                    SetChanging("Action");
                    _eventMessage = value;
                    SetChanged("EventMessage");
                }
            }
        }

        /// <summary>
        /// The getter restores "Insert" when the stored value is null or empty, without raising
        /// notifications, so Execute always sees a value.
        /// </summary>
        public string AssertionType
        {
            get
            {
                if (string.IsNullOrEmpty(_assertionType))
                {
                    _assertionType = "Insert";
                }
                return _assertionType;
            }
            set
            {
                if (_assertionType != value)
                {
                    SetChanging("Action");

                    _assertionType = value;

                    SetChanged("AssertionType");
                }
            }
        }

        /// <summary>
        /// Getter creates an empty list when unset; the setter replaces and announces only when
        /// AreInsertAssertionsEquals finds a difference.
        /// </summary>
        public List<AssertionConditional> InsertAssertions
        {
            get
            {
                if (_insertAssertions == null)
                    _insertAssertions = new List<AssertionConditional>();
                return _insertAssertions;
            }
            set
            {
                if (!AreInsertAssertionsEquals(value))
                {
                    SetChanging("Action");
                    _insertAssertions = value;
                    SetChanged("InsertAssertions");
                }
            }
        }
        /// <summary>
        /// Same lazy creation and change test as InsertAssertions, using AreDeleteAssertionsEquals.
        /// </summary>
        public List<AssertionConditional> DeleteAssertions
        {
            get
            {
                if (_deleteAssertions == null)
                    _deleteAssertions = new List<AssertionConditional>();
                return _deleteAssertions;
            }
            set
            {
                if (!AreDeleteAssertionsEquals(value))
                {
                    SetChanging("Action");
                    _deleteAssertions = value;
                    SetChanged("DeleteAssertions");
                }
            }
        }
        /// <summary>
        /// Compares the stored field with the incoming list: two nulls match, one null does not,
        /// otherwise counts and every item at the same index must be Equal.
        /// </summary>
        private bool AreInsertAssertionsEquals(List<AssertionConditional> otherInsertAssertions)
        {
            if (_insertAssertions == null && otherInsertAssertions == null)
            {
                return true;
            }
            else if (_insertAssertions == null && otherInsertAssertions != null)
            {
                return false;
            }
            else if (_insertAssertions != null && otherInsertAssertions == null)
            {
                return false;
            }
            else
            {
                if (_insertAssertions.Count != otherInsertAssertions.Count)
                    return false;
                for (int i = 0; i < _insertAssertions.Count; i++)
                {
                    if (!_insertAssertions[i].Equals(otherInsertAssertions[i]))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same ordered, null-aware comparison as AreInsertAssertionsEquals, applied to the delete
        /// list.
        /// </summary>
        private bool AreDeleteAssertionsEquals(List<AssertionConditional> otherDeleteAssertions)
        {
            if (_deleteAssertions == null && otherDeleteAssertions == null)
            {
                return true;
            }
            else if (_deleteAssertions == null && otherDeleteAssertions != null)
            {
                return false;
            }
            else if (_deleteAssertions != null && otherDeleteAssertions == null)
            {
                return false;
            }
            else
            {
                if (_deleteAssertions.Count != otherDeleteAssertions.Count)
                    return false;
                for (int i = 0; i < _deleteAssertions.Count; i++)
                {
                    if (!_deleteAssertions[i].Equals(otherDeleteAssertions[i]))
                        return false;
                }
            }
            return true;
        }

        #region Execute

        /// <summary>
        /// Runs Execute on a thread-pool task; exceptions from Execute surface when the returned
        /// task is awaited.
        /// </summary>
        public async Task ExecuteAsync(object facts, string assertionFilePath = null)
        {
            await Task.Run(() => Execute(facts, assertionFilePath));
        }

        /// <summary>
        /// Dispatches on Type and acts on that kind's settings only; an unrecognized Type and
        /// "None" do nothing. facts are used for '#' expansion in Email and Event, passed to the
        /// script, or read as a list of assertion values.
        /// </summary>
        public void Execute(object facts, string assertionFilePath = null)
        {
            switch (Type)
            {
                // Writes each configured value to its runtime tag; entries with an empty tag name,
                // or whose name does not resolve to an ITag, are skipped silently.
                case "Tag":
                    if (TagsToSet != null)
                    {
                        foreach (TagToSet tagToSet in TagsToSet)
                        {
                            if (string.IsNullOrEmpty(tagToSet.Tag))
                                continue;

                            if (TagManager.GetRuntimeTagFromTagName(tagToSet.Tag) is ITag configTag)
                            {
                                // The value text is run through the tag filter expansion before
                                // assignment, so it can reference other tags.
                                string value = TagManager.UpdateTagsFromDataGridFilter(tagToSet.Value, false, false);
                                configTag.Value.Value = value;
                            }
                        }
                    }

                    break;
                // Sends one email only when at least one recipient alias resolves; the sender is
                // the alias of the first project email setting.
                case "Email":
                    if (Emails != null && Emails.Count > 0)
                    {
                        List<ConfigSuite.Notifications.EmailSetting> projectEmails = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Emails;
                        if (projectEmails.Count > 0)
                        {
                            string sFrom = projectEmails[0].Alias;
                            string sTo = "";
                            foreach (string email in Emails)
                            {
                                // Each recipient alias is matched against project email settings
                                // by Alias; unmatched aliases are dropped. If aliases A and B both
                                // resolve to addrA and addrB, sTo becomes "addrA,addrB".
                                ConfigSuite.Notifications.EmailSetting emailSetting = projectEmails.FirstOrDefault(e => e.Alias == email);
                                if (emailSetting != null)
                                {
                                    sTo += (!string.IsNullOrEmpty(sTo) ? "," : "") + emailSetting.Email;
                                }
                            }
                            if (sTo.Length > 0)
                            {
                                // Tag placeholders are expanded first, then fact placeholders from
                                // facts, for both subject and body.
                                string sSubject = TagManager.ThreatRbsFact(facts, TagManager.UpdateTags(Subject));
                                string sBody = TagManager.ThreatRbsFact(facts, TagManager.UpdateTags(Body));
                                SVApplications.SendEmail(sFrom, sTo, sSubject, sBody, null);
                            }
                        }
                    }

                    break;
                // The script receives the facts and the unit itself as arguments, or null
                // arguments when facts is null.
                case "Script":
                    if (ScriptLogicalUnit != null)
                    {
                        object[] args = (facts != null)
                            ? new object[] { facts, ScriptLogicalUnit }
                            : null;
                        ScriptLogicalUnit.Execute(args);
                    }
                    break;

                // Each string is expanded for '@' tag references and then for '#' fact references,
                // only when it contains that character.
                case "Event":
                    int priority = 0;
                    string cmround = EventGroup;
                    string priorityI = EventPriority;
                    string message = EventMessage;

                    if (cmround.Contains('@'))
                        cmround = TagManager.UpdateTagsFromDataGridFilter(cmround, false, false);
                    if (cmround.Contains('#'))
                        cmround = TagManager.ThreatRbsFact(facts, cmround);

                    if (priorityI.Contains('@'))
                        priorityI = TagManager.UpdateTagsFromDataGridFilter(priorityI, false, false);
                    if (priorityI.Contains('#'))
                        priorityI = TagManager.ThreatRbsFact(facts, priorityI);

                    if (message.Contains('@'))
                        message = TagManager.UpdateTagsFromDataGridFilter(message, false, false);
                    if (message.Contains('#'))
                        message = TagManager.ThreatRbsFact(facts, message);

                    // A priority that does not parse as an integer leaves priority at 0, so the
                    // event is still sent with priority 0.
                    int.TryParse(priorityI, out priority);
                    SVEvent.Send(cmround, priority, message);
                    break;

                case "None":
                    break;

                // facts must be a List of object; each AssertionValue in it produces one insert or
                // delete in the assertion file, and other elements are ignored.
                case "Assertion":
                    if (facts != null)
                    {
                        List<object> objs = facts as List<object>;
                        if (objs != null)
                        {
                            foreach (object obj in objs)
                            {
                                AssertionValue av = obj as AssertionValue;
                                if (av != null)
                                {
                                    if (AssertionType == "Insert")
                                    {
                                        InsertInAssertionFile(assertionFilePath, InsertAssertions, av, true);
                                    }
                                    else
                                    {
                                        InsertInAssertionFile(assertionFilePath, DeleteAssertions, av, false);
                                    }
                                }
                            }
                        }

                    }
                    break;
            }
        }

        /// <summary>
        /// Builds one condition text from the configured parts and writes or removes it in the file
        /// only when every Variable part resolved. Text parts are appended verbatim; Variable parts
        /// are looked up by trimmed name and added with surrounding spaces.
        /// </summary>
        private void InsertInAssertionFile(string filePath, List<AssertionConditional> assertionsCfg, AssertionValue assertion, bool insert)
        {
            if (assertion == null || assertionsCfg == null)
                return;
            
            string insertcondition = "";
            int question_Counter = 0;
            int variable_Counter = 0;
            foreach (AssertionConditional aic in assertionsCfg)
            {
                if (aic.Type == "Text")
                {
                    insertcondition = insertcondition + aic.Value;
                }
                else if (aic.Type == "Variable")
                {
                    variable_Counter++;
                    string pAssertionValue;
                    // Example: parts Text "(temp", Variable "v", Text ")" with v = "42" give
                    // "(temp" + " 42 " + ")" = "(temp 42 )"; if v is missing, variable_Counter is
                    // 1 and question_Counter 0, so nothing is written.
                    if (assertion.Variables.TryGetValue(aic.Value.Trim(), out pAssertionValue))
                    {
                        insertcondition = insertcondition + (insertcondition.EndsWith(" ") ? "" : " ") + pAssertionValue + " ";
                        question_Counter++;
                    }
                }
            }
            // With no Variable parts both counters stay 0, so the text-only condition is always
            // written; an empty part list sends an empty string.
            if (variable_Counter == question_Counter)
            {
                if (insert)
                    Helpers.RbsHelper.InsertInAssertionFile(filePath, insertcondition.Trim());
                else
                    Helpers.RbsHelper.DeleteAssertionInFile(filePath, insertcondition.Trim());
            }
        }
        #endregion

        /// <summary>
        /// Runs after DataContract deserialization, which does not call the constructor, so loaded
        /// actions without an identity still get a unique Id.
        /// </summary>
        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext Context)
        {
            if (Id == Guid.Empty)
            {
                Id = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Overwrites this action's common settings and the settings of the source's kind through
        /// the property setters, so each real change raises notifications. Settings of other kinds
        /// are left as they were.
        /// </summary>
        public void Copy(Action action)
        {
            bool bReanalyze = false;

            Name = action.Name;
            Description = action.Description;
            Async = action.Async;
            Type = action.Type;
            Status = action.Status;

            // ConnectorsTo is never null through its getter, so the connector comparison always
            // runs; connectors are replaced only when RbsHelper reports they differ.
            if (ConnectorsTo != null)
                bReanalyze = !RbsHelper.AreConnectorsToEquals(ConnectorsTo, action.ConnectorsTo);

            switch (action.Type)
            {
                case "Tag":
                    // A new collection holding the same TagToSet items as the source, not clones
                    // of them.
                    TagsToSet = action.TagsToSet != null
                        ? new PHIObservableCollection<TagToSet>(action.TagsToSet)
                        : new PHIObservableCollection<TagToSet>();
                    break;
                case "Email":
                    Emails = action.Emails != null ? new List<string>(action.Emails) : new List<string>();
                    Subject = action.Subject;
                    Body = action.Body;
                    break;
                case "Script":
                    Script = action.Script;
                    ScriptError = action.ScriptError;
                    break;
                case "Event":
                    EventGroup = action.EventGroup;
                    EventPriority = action.EventPriority;
                    EventMessage = action.EventMessage;
                    break;
                case "Assertion":
                    AssertionType = action.AssertionType;
                    // New lists holding the same AssertionConditional items; the source getters
                    // never return null, so no null check is needed.
                    InsertAssertions = new List<AssertionConditional>(action.InsertAssertions);
                    DeleteAssertions = new List<AssertionConditional>(action.DeleteAssertions);
                    break;
                case "None":
                    break;
            }

            // Connectors are replaced by clones so this action does not share connector objects
            // with the source.
            if (bReanalyze)
            {
                ConnectorsTo.Clear();
                foreach (SvConnectorInfo connector in action.ConnectorsTo)
                    ConnectorsTo.Add(connector.Clone());
            }
        }

        /// <summary>
        /// Returns a new action with the same Id and a new connector collection holding the same
        /// connector objects. Kind-specific settings are copied for the current Type only; tag
        /// entries are cloned one by one, while assertion and email lists are new lists of the same
        /// items.
        /// </summary>
        public Action Clone()
        {
            // _id is set through the field so the clone keeps the same identity instead of the new
            // Guid from the constructor.
            Action action = new Action()
            {
                _id = _id,
                Name = Name,
                Description = Description,
                Async = Async,
                Type = Type,
                Status = Status,
                ConnectorsTo = new PHIObservableCollection<SvConnectorInfo>(ConnectorsTo)
            };

            switch (action.Type)
            {
                case "None":
                    break;
                case "Assertion":
                    action.AssertionType = AssertionType;
                    action.InsertAssertions = new List<AssertionConditional>(InsertAssertions);
                    action.DeleteAssertions = new List<AssertionConditional>(DeleteAssertions);
                    break;
                case "Tag":
                    action.TagsToSet = new PHIObservableCollection<TagToSet>();
                    if (TagsToSet != null)
                        foreach (TagToSet tts in TagsToSet)
                            action.TagsToSet.Add(tts.Clone());
                    break;
                case "Script":
                    action.Script = Script;
                    action.ScriptError = ScriptError;
                    break;
                case "Email":
                    action.Emails = Emails != null ? new List<string>(Emails) : new List<string>();
                    action.Subject = Subject;
                    action.Body = Body;
                    break;
                case "Event":
                    action.EventGroup = EventGroup;
                    action.EventPriority = EventPriority;
                    action.EventMessage = EventMessage;
                    break;
            }

            return action;
        }

        /// <summary>
        /// Trigger StatusColor change if StatusColor has been changed. 
        /// </summary>
        public void UpdateStatus()
        {
            int color = 5;

            if (string.IsNullOrEmpty(_name))
                color = 4;

            string sType = _type;

            if (sType == "Assertion")
            {
                if (string.IsNullOrEmpty(_assertionType) || (DeleteAssertions.Count == 0 && InsertAssertions.Count == 0))
                {
                    color = 4;
                }
            }
            else if (sType == "Tag")
            {
                if (_tagsToSet == null || _tagsToSet.Count == 0)
                {
                    color = 4;
                }
                else if (_tagsToSet.FirstOrDefault(tts => !string.IsNullOrEmpty(tts.Tag) && !string.IsNullOrEmpty(tts.Value)) == null)
                {
                    color = 4;
                }
            }
            else if (sType == "Script")
            {
                if (string.IsNullOrEmpty(_script))
                {
                    color = 4;
                }
                else if (!string.IsNullOrEmpty(_scriptError))
                {
                    color = 3;
                }
            }
            else if (sType == "Email")
            {
                // An Email action needs a non-null, non-empty recipient list and a non-empty body;
                // the subject is not checked.
                if (_emails == null)
                {
                    color = 4;
                }
                else if (_emails.Count == 0)
                {
                    color = 4;
                }
                else if (string.IsNullOrEmpty(_body))
                {
                    color = 4;
                }
            }
            else if (sType == "Event")
            {
                if (string.IsNullOrEmpty(_eventMessage))
                {
                    color = 4;
                }
            }

            // Assigned through the property, so notifications fire only when the computed value
            // differs.
            Status = color;
        }

        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        // Safely raises the NotifyPropertyChanged event.
        protected void SetChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Does nothing while LogicalCompiler.ValidatingApplication is set; otherwise removes
        /// earlier subscriptions of the same method first, so repeated registration leaves a single
        /// subscription.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler);
            }
            PropertyChanged += handler;
        }

        /// <summary>
        /// Delegates are matched by Method alone, not by target, so subscriptions of that method
        /// from any instance are removed.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                Delegate[] delegates = PropertyChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate del = delegates[i];
                    if (del.Method == handler.Method)
                    {
                        PropertyChanged -= del as PropertyChangedEventHandler;
                    }
                }
            }
        }
        #endregion //INotifyPropertyChanged Implementation

        #region INotifyPropertyChanging Implementation

        /// <summary>
        /// Occurs before a  property value changes.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Safely raises the PropertyChanging event.
        /// </summary>
        /// <param name="name">The name of the property that is changing.</param>
        protected void SetChanging(string name)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(name));
        }

        /// <summary>
        /// Forwards collection-changing arguments through the same PropertyChanging event.
        /// </summary>
        protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, args);
        }


        /// <summary>
        /// Registers a handler for the <see cref="INotifyPropertyChanging.PropertyChanging"/> event.
        /// </summary>
        /// <param name="handler">A handler for the <see cref="INotifyPropertyChanging.PropertyChanging"/> event.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same validation guard and de-duplication as RegisterOnPropertyChanged.
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanging != null)
            {
                UnregisterOnPropertyChanging(handler);
            }
            PropertyChanging += handler;
        }

        /// <summary>
        /// Unregisters a handler for the <see cref="INotifyPropertyChanging.PropertyChanging"/> event.
        /// </summary>
        /// <param name="handler">A handler for the <see cref="INotifyPropertyChanging.PropertyChanging"/> event.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Matching is by Method only, as in UnregisterOnPropertyChanged.
            if (PropertyChanging != null)
            {
                Delegate[] delegates = PropertyChanging.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate del = delegates[i];
                    if (del.Method == handler.Method)
                    {
                        PropertyChanging -= del as PropertyChangingEventHandler;
                    }
                }
            }
        }


        #endregion //INotifyPropertyChanging Implementation

        #region IDisposable Pattern Implementation

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (_disposing)
                return;

            if (disposing)
            {
                if (_connectorsTo != null)
                {
                    _connectorsTo.Clear();
                    _connectorsTo = null;
                }

                if (_tagsToSet != null)
                {
                    // Each TagToSet is disposed before the collection is cleared, because clearing
                    // drops the only references held here.
                    foreach (TagToSet t in _tagsToSet)
                        t.Dispose(disposing);
                    _tagsToSet.Clear();
                    _tagsToSet = null;
                }
                if (_emails != null)
                {
                    _emails.Clear();
                    _emails = null;
                }
                if (_insertAssertions != null)
                {
                    foreach (AssertionConditional t in _insertAssertions)
                        t.Dispose(disposing);
                    _insertAssertions.Clear();
                    _insertAssertions = null;
                }
                if (_deleteAssertions != null)
                {
                    foreach (AssertionConditional t in _deleteAssertions)
                        t.Dispose(disposing);
                    _deleteAssertions.Clear();
                    _deleteAssertions = null;
                }

                _name = null;
                _description = null;

                _type = null;
                _script = null;
                _assertionType = null;

                _subject = null;
                _body = null;
            }
            // Set even when disposing is false, so later calls return at once without releasing
            // anything.
            _disposed = true;
            _disposing = false;
        }

        #endregion
    }
}
