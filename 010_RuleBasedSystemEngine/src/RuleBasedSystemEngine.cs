/*
 * Runs rule sets built from the editor's documents inside the engine host. On start, LoadConfig
 * reads every document, compiles each qualifying rule-set document, and pairs fact and rule
 * documents with the rule set in the same directory. InitRuleSet then builds a QuamelinRuleSet per
 * rule set, subscribes it to enable-change events (id 2) and its trigger tag (id 3), and starts a
 * periodic timer. OnEvent and the timers call Fire, and actions raised through
 * RuntimeHelper.ExecuteAction are routed back by rule name to the configured actions. Stopping
 * undoes the subscriptions and timers and drops the rule sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using RuleBasedSystemEditor;
using RuleBasedSystemEditor.Helpers;
using ConfigSuite.Internationalization;
using RuleBasedSystemEngine.Classes;
using RuleBasedSystemEngine.Helper;

namespace RuleBasedSystemEngine
{
    public class RuleBasedSystemEngine : AbstractEngine
    {
        private RBSEditor _editor;

        /// <summary>
        /// Keys are the rule-set documents; values stay null until InitRuleSet builds the
        /// QuamelinRuleSet, and this key set is what GetRuleSetDocument searches.
        /// </summary>
        private Dictionary<RBSDocument, QuamelinRuleSet> _rulesSet;
        /// <summary>
        /// Maps a rule-set document to its one fact document; a second fact in the same directory
        /// makes Add throw.
        /// </summary>
        private Dictionary<RBSDocument, RBSDocument> _facts;
        /// <summary>
        /// Maps a rule-set document to its rule documents that have RuleStatus Ok, in load order.
        /// </summary>
        private Dictionary<RBSDocument, List<RBSDocument>> _rules;

        /// <summary>
        /// Rule documents keyed by FullNameDocument with directory separators replaced by
        /// underscores; this key must equal the rule name passed to RuntimeHelper.ExecuteAction for
        /// the actions to run.
        /// </summary>
        private Dictionary<string, RBSDocument> _dicAllRules;

        /// <summary>
        /// The Fact.rbs directly under Paths.RuleBasedSystemPath, given to every rule set; it stays
        /// null when no such fact document loads.
        /// </summary>
        private RBSDocument _mainFact;

        /// <summary>
        /// Keyed by QuamelinRuleSet.DocName, so one timer at most per rule set name.
        /// </summary>
        private Dictionary<string, Timer> _timers = new Dictionary<string, Timer>();

        /// <summary>
        /// Also the name looked up in s_pausedEngines by ProcessTasks.
        /// </summary>
        public override string EngineName => "RuleBasedSystem";

        /// <summary>
        /// Tag events this engine created, grouped per tag, so unsubscribing can find the event
        /// whose Info is the document.
        /// </summary>
        private Dictionary<ITag, List<ITagEvent>> _events = new Dictionary<ITag, List<ITagEvent>>();

        public RuleBasedSystemEngine()
        {
            // Routes every ExecuteAction call to RuntimeHelper_ExecuteActionEvent, which looks the
            // rule up by name.
            RuntimeHelper.ExecuteActionEvent += RuntimeHelper_ExecuteActionEvent;
        }

        protected override void Starting()
        {
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartingEngine, "Rule Based System"));

            base.Starting();
            // Rebuilds all dictionaries and the editor from scratch on each start.
            LoadConfig();

            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartedEngine, "Rule Based System"));
        }

        protected override void Stopping()
        {
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.System, String.Format(StringTable.StoppingEngine, "Rule Based System"));

            if (_rulesSet != null)
            {
                // Each rule set loses its enable and trigger subscriptions and its timer before
                // the dictionary is dropped.
                foreach (KeyValuePair<RBSDocument, QuamelinRuleSet> item in _rulesSet)
                {
                    Subscribe(item.Key, false);
                    finalizeRuleSetTimers(item.Value);
                }
                _rulesSet.Clear();
                _rulesSet = null;
            }

            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.System, String.Format(StringTable.StoppedEngine, "Rule Based System"));
        }

        protected override void Reloading()
        {
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.ReloadingEngine, "Rule Based System"));
            base.Reloading();

            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.ReloadedEngine, "Rule Based System"));
        }

        public override void ProcessTasks()
        {
            base.ProcessTasks();

            if (s_ePause == EnginePauseState.Paused ||
                s_pausedEngines.Contains(EngineName))
                return;
        }

        /// <summary>
        /// Events carry the rule-set document in Info; id 3 is the trigger tag and id 2 the enable
        /// subscription, matching the ids passed in Subscribe and SubscribeTrigger. Documents not
        /// in _rulesSet, or without RuleSetsConfig, are ignored.
        /// </summary>
        public override void OnEvent(IEvent ev)
        {
            if (ev != null)
            {
                RBSDocument doc = ev.Info as RBSDocument;

                if (doc != null)
                {
                    QuamelinRuleSet rs;

                    if (_rulesSet.TryGetValue(doc, out rs) &&
                        doc.RuleSetsConfig != null)
                    {
                        if (ev.Id == 3)
                        {
                            if (doc.RuleSetsConfig.IsEnable)
                            {
                                // A trigger fires the rule set directly, but only while it is
                                // enabled.
                                rs.Fire();
                            }
                        }
                        else if (ev.Id == 2)
                        {
                            // EnableChanged is called before IsEnable is read, the same order
                            // InitRuleSet uses.
                            doc.RuleSetsConfig.EnableChanged();
                            if (doc.RuleSetsConfig.IsEnable)
                            {
                                initRuleSetTimers(doc, rs);
                            }
                            else
                            {
                                finalizeRuleSetTimers(rs);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two passes over the same documents: the first must register every rule-set document as a
        /// key, because the second resolves facts and rules against those keys by directory.
        /// </summary>
        private void LoadConfig()
        {
            _rulesSet = new Dictionary<RBSDocument, QuamelinRuleSet>();
            _facts = new Dictionary<RBSDocument, RBSDocument>();
            _rules = new Dictionary<RBSDocument, List<RBSDocument>>();

            _dicAllRules = new Dictionary<string, RBSDocument>();

            _editor = new RBSEditor();

            var lDocs = _editor.LoadAllDocuments();

            foreach (var d in lDocs)
            {
                var doc = (RBSDocument)d;
                // Only non-ignored, non-advanced rule-set documents are compiled and get a slot in
                // _rulesSet; the null value is filled in later by InitRuleSet.
                if (doc.IgnoreFactDocument == false &&
                    doc.Status == RBSDocument.DocumentStatus.RULESET && doc.IsAdvancedRuleSet == false)
                {
                    doc.BuildDll(true);

                    _rulesSet.Add(doc, null);
                }
            }

            foreach (var d in lDocs)
            {
                RBSDocument doc = (RBSDocument)d;
                // Only documents that RbsHelper.IsBasicRule accepts are paired; rule-set documents
                // were handled in the first pass, and NA documents are skipped.
                if (RbsHelper.IsBasicRule(doc.Path) == true)
                {
                    switch (doc.Status)
                    {
                        case RBSDocument.DocumentStatus.RULESET:
                            {
                                break;
                            }
                        case RBSDocument.DocumentStatus.FACT:
                            {
                                if (doc.IgnoreFactDocument)
                                {
                                    break;
                                }
                                // Exact string match with the combined path, so the main fact is
                                // recorded even when no rule set shares its directory.
                                if (doc.Path == Path.Combine(Paths.RuleBasedSystemPath, "Fact.rbs"))
                                {
                                    _mainFact = doc;
                                }

                                // A fact with no rule set in its directory is dropped here.
                                RBSDocument rs = GetRuleSetDocument(doc.Path);
                                
                                if (rs == null)
                                    break;

                                _facts.Add(rs, doc);

                                break;
                            }
                        case RBSDocument.DocumentStatus.NA:
                            {
                                break;
                            }
                        case RBSDocument.DocumentStatus.RULE:
                        default:
                            {
                                if (doc.RulesConfig != null)
                                {
                                    // Only rules with status Ok load their action DLL and become
                                    // callable by name; Deactivated and every other status only
                                    // log an error.
                                    if (doc.RulesConfig.RuleStatus == ARuleSetStatus.RuleStatus.Ok)
                                    {
                                        doc.RulesConfig.LoadActionDll(doc.Name, doc.Folder);

                                        // Example: a FullNameDocument of Set1\Rule1 on Windows
                                        // gives the key Set1_Rule1; two rules with the same key
                                        // make Add throw.
                                        _dicAllRules.Add(doc.FullNameDocument.Replace(Path.DirectorySeparatorChar.ToString(), "_"), doc);
                                    
                                        // A rule outside every rule-set directory stays callable
                                        // by name but belongs to no rule set.
                                        RBSDocument rs = GetRuleSetDocument(doc.Path);

                                        if (rs != null)
                                        {
                                            List<RBSDocument> rl;
                                            if (!_rules.TryGetValue(rs, out rl))
                                            {
                                                rl = new List<RBSDocument>();
                                                _rules.Add(rs, rl);
                                            }

                                            rl.Add(doc);
                                        }
                                    }
                                    else if (doc.RulesConfig.RuleStatus == ARuleSetStatus.RuleStatus.Deactivated)
                                    {
                                        String errorMessage = String.Format(StringTable.Rbs_Rule_Error_Disabled, doc.FullNameDocument);
                                        RuleBasedSystemEditor.Helper.RuntimeHelper.Log(doc.FullNameDocument, true, ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, errorMessage);
                                    }
                                    else
                                    {
                                        String errorMessage = String.Format(StringTable.Rbs_Rule_Error_NotConfigured, doc.FullNameDocument);
                                        RuleBasedSystemEditor.Helper.RuntimeHelper.Log(doc.FullNameDocument, true, ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, errorMessage);
                                    }
                                }

                                break;
                            }
                    }
                }    
            }

            // Runs after both passes, so each rule set gets its complete fact and rule lists.
            InitRulesSet();
        }

        /// <summary>
        /// Returns the first rule-set key whose file sits in the same directory as path, comparing
        /// directory strings plus a trailing separator by ordinal equality. For example,
        /// Set1/Rule1.rbs and Set1/RuleSet.rbs both give Set1/ and match, while a file in Set1/Sub
        /// does not. Returns null when nothing matches or _rulesSet is null.
        /// </summary>
        private RBSDocument GetRuleSetDocument(String path)
        {
            if (_rulesSet != null)
            {
                string pathDir = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar.ToString();

                foreach (var rs in _rulesSet)
                {
                    RBSDocument doc = rs.Key;

                    if (doc.Status == RBSDocument.DocumentStatus.RULESET)
                    {
                        string pathRs = Path.GetDirectoryName(doc.Path) + Path.DirectorySeparatorChar.ToString();

                        if (pathDir == pathRs)
                        {
                            return doc;
                        }
                    }
                }
            }

            return null;
        }

        private void InitRulesSet()
        {
            if (_rulesSet != null)
            {
                // Keys are copied first, so the loop does not enumerate the dictionary that
                // InitRuleSet writes each new rule set into.
                var l = _rulesSet.Keys.ToList();

                foreach (var rsDoc in l)
                {
                    InitRuleSet(rsDoc);
                }
            }
        }

        private void InitRuleSet(RBSDocument rsDoc)
        {
            if (rsDoc != null)
            {
                RBSDocument fact = null;
                List<RBSDocument> rules = null;
                // Fact and rules stay null when this directory has none, and are passed on that
                // way.
                if (_facts != null && _rules != null)
                {
                    _facts.TryGetValue(rsDoc, out fact);
                    _rules.TryGetValue(rsDoc, out rules);
                }

                Subscribe(rsDoc, true);

                if (rsDoc.RuleSetsConfig != null)
                {
                    rsDoc.RuleSetsConfig.EnableChanged();
                }

                // _mainFact is shared by every rule set, while fact and rules come from this
                // directory's pairing.
                QuamelinRuleSet rs = new QuamelinRuleSet(rsDoc, _mainFact, fact, rules);
                rs.Init();

                initRuleSetTimers(rsDoc, rs);

                // Only documents already registered as keys get their rule set stored.
                if (_rulesSet.ContainsKey(rsDoc))
                {
                    _rulesSet[rsDoc] = rs;
                }
            }
        }

        /// <summary>
        /// Runs on whichever thread calls RuntimeHelper.ExecuteAction. Unknown rule names are
        /// ignored; otherwise every configured action runs in list order, asynchronous ones through
        /// ExecuteAsync, all with the same facts and a null second argument.
        /// </summary>
        void RuntimeHelper_ExecuteActionEvent(string ruleName, object facts)
        {
            RBSDocument d;
            if (_dicAllRules != null && _dicAllRules.TryGetValue(ruleName, out d))
            {
                if (d.RulesConfig != null)
                {
                    foreach (var item in d.RulesConfig.Actions)
                    {
                        if (item.Async)
                        {
                            item.ExecuteAsync(facts, null);
                        }
                        else
                        {
                            item.Execute(facts, null);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Starts a timer only for a rule set with a positive Interval whose config is enabled. The
        /// first tick comes at once (due time 0), then one every Interval milliseconds; for
        /// example, 500 means a Fire attempt every half second. When a timer already exists under
        /// DocName, it is replaced if enabled and only disposed if not.
        /// </summary>
        private void initRuleSetTimers(RBSDocument doc, QuamelinRuleSet rs)
        {
            if (rs != null)
            {
                if (rs.Interval > 0)
                {
                    if (!_timers.ContainsKey(rs.DocName))
                    {
                        if (doc.RuleSetsConfig != null)
                        {
                            if (doc.RuleSetsConfig.IsEnable)
                            {
                                Timer timer = new Timer(new TimerCallback(RefreshItems), rs, 0, rs.Interval);
                                _timers.Add(rs.DocName, timer);
                            }
                        }
                    }
                    else
                    {
                        Timer timer = _timers[rs.DocName];

                        if (doc.RuleSetsConfig != null && doc.RuleSetsConfig.IsEnable)
                        {
                            // The existing timer is replaced, so finalizeRuleSetTimers reaches the
                            // new one.
                            if (timer != null)
                            {
                                timer.Dispose();
                            }
                            timer = new Timer(new TimerCallback(RefreshItems), rs, 0, rs.Interval);
                            _timers[rs.DocName] = timer;
                        }
                        else
                        {
                            if (timer != null)
                            {
                                timer.Dispose();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes and forgets the timer stored under the rule set's DocName; with no timer there,
        /// nothing happens.
        /// </summary>
        private void finalizeRuleSetTimers(QuamelinRuleSet rs)
        {
            if (_timers.ContainsKey(rs.DocName))
            {
                _timers[rs.DocName].Dispose();
                _timers.Remove(rs.DocName);
            }
        }

        /// <summary>
        /// Timer callback, run on a thread-pool thread.
        /// </summary>
        private void RefreshItems(Object oRuleSet)
        {
            QuamelinRuleSet rs = oRuleSet as QuamelinRuleSet;

            if (rs != null)
            {
                // TryEnter skips this tick while a previous timer Fire on the same rule set is
                // still running, so ticks never pile up behind a slow Fire.
                if (Monitor.TryEnter(rs))
                {
                    try
                    {
                        rs.Fire();
                    }
                    catch
                    {
                        // ignored
                    }
                    finally
                    {
                        Monitor.Exit(rs);
                    }
                }
            }
        }

        /// <summary>
        /// Id 2 goes to the rule-set config's own subscription and id 3 to the trigger tag; passing
        /// activate false reverses both.
        /// </summary>
        private void Subscribe(RBSDocument doc, bool activate)
        {
            if (doc.RuleSetsConfig != null)
            {
                doc.RuleSetsConfig.Subscribe(this, doc, 2, activate);
            }

            SubscribeTrigger(doc, activate);
        }

        /// <summary>
        /// No trigger tag name means no trigger subscription.
        /// </summary>
        private void SubscribeTrigger(RBSDocument doc, bool activate)
        {
            if (doc != null)
            {
                if (doc.RuleSetsConfig != null)
                {
                    if (!String.IsNullOrEmpty(doc.RuleSetsConfig.Trigger))
                    {
                        SubscribeTag(doc.RuleSetsConfig.Trigger, activate, 3, doc);
                    }
                }
            }
        }

        /// <summary>
        /// Unknown tag names do nothing. Activation creates an asynchronous event carrying id and
        /// doc and records it under the tag. Deactivation finds the first recorded event whose Info
        /// is this doc, unsubscribes it, and drops the tag entry once its list is empty.
        /// </summary>
        private void SubscribeTag(string tag, bool activate, Int32 id, RBSDocument doc)
        {
            ITag t = TagManager.GetRuntimeTagFromTagName(tag) as ITag;

            if (t != null)
            {
                if (_events == null)
                {
                    _events = new Dictionary<ITag, List<ITagEvent>>();
                }

                if (activate)
                {
                    ITagEvent e = CreateEvent(Kernel.Engine.EngEventType.Simple, TagEventType.Asynchronous) as ITagEvent;

                    e.Id = id;

                    e.Info = doc;

                    t.Value.Subscribe(e, activate, false);

                    List<ITagEvent> l = null;

                    if (_events.TryGetValue(t, out l))
                    {
                        l.Add(e);
                    }
                    else
                    {
                        l = new List<ITagEvent>() { e };
                        _events.Add(t, l);
                    }
                }
                else
                {
                    List<ITagEvent> l;

                    if (_events.TryGetValue(t, out l))
                    {
                        ITagEvent e = l.FirstOrDefault(f => f.Info == doc);

                        if (e != null)
                        {
                            t.Value.Subscribe(e, activate, false);

                            l.Remove(e);

                            if (l.Count == 0)
                            {
                                _events.Remove(t);
                            }
                        }
                    }
                }
            }
        }
    }
}
