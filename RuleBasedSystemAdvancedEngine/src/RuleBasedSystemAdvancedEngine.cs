using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using RuleBasedSystemAdvancedEngine.Classes;
using RuleBasedSystemEditor;
using RuleBasedSystemEditor.Helpers;
using RuleBasedSystemEditor.Objects;
using RuleBasedSystemEditor.Properties;
using Action = RuleBasedSystemEditor.Properties.Action;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace RuleBasedSystemAdvancedEngine
{
    /// <summary>
    /// Engine of the advanced rule sets (rule sets marked IsAdvancedRuleSet, which the basic
    /// RuleBasedSystemEngine skips). Each advanced rule set keeps its assertions in the file
    /// Assertions.ast of its folder, and its rules documents are flowcharts. The engine answers the
    /// RuleBasedSystemHelper calls (system library SVRuleBasedSystem, gRPC RuleBasedSystem):
    /// Insert/Get/Delete/Reset assertions and Run/RunAll/Stop/StopAll flowcharts.
    /// </summary>
    public class RuleBasedSystemAdvancedEngine : AbstractEngine
    {
        /// <summary>
        /// Results of RunFlowchart, as SVRuleBasedSystem.RunFlowchart documents them.
        /// </summary>
        public const int RESULT_FAIL = -1;
        public const int RESULT_END = 0;
        public const int RESULT_STOP_TAG = 1;
        public const int RESULT_STOP_REQUEST = 2;
        public const int RESULT_OVERLAP = 3;

        private const string ASSERTIONS_FILE = "Assertions.ast";

        private RBSEditor _editor;

        /// <summary>
        /// Advanced rule set documents by rule set name (the name of their folder), ignoring case.
        /// </summary>
        private Dictionary<string, RBSDocument> _ruleSets = new Dictionary<string, RBSDocument>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Flowchart (rules) documents of each advanced rule set.
        /// </summary>
        private Dictionary<RBSDocument, List<RBSDocument>> _flowcharts = new Dictionary<RBSDocument, List<RBSDocument>>();

        /// <summary>
        /// Assertions document (the initial assertions) of each advanced rule set, when it has one.
        /// </summary>
        private Dictionary<RBSDocument, RBSDocument> _assertionDocs = new Dictionary<RBSDocument, RBSDocument>();

        /// <summary>
        /// Flowcharts running now, each with its stop request flag.
        /// </summary>
        private Dictionary<RBSDocument, bool> _running = new Dictionary<RBSDocument, bool>();
        private readonly object _lock = new object();

        public override string EngineName => "RuleBasedSystemAdvanced";

        protected override void Starting()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartingEngine, "Rule Based Advanced System"));

            base.Starting();
            LoadConfig();
            Register(true);

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartedEngine, "Rule Based Advanced System"));
        }

        protected override void Stopping()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StoppingEngine, "Rule Based Advanced System"));

            Register(false);
            lock (_lock)
            {
                foreach (RBSDocument doc in _running.Keys.ToList())
                {
                    _running[doc] = true;
                }
            }

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StoppedEngine, "Rule Based Advanced System"));
        }

        /// <summary>
        /// Finds the advanced rule sets, their flowcharts and assertion documents, and writes each
        /// rule set's assertions file anew from its initial assertions.
        /// </summary>
        private void LoadConfig()
        {
            _ruleSets.Clear();
            _flowcharts.Clear();
            _assertionDocs.Clear();

            _editor = new RBSEditor();
            List<RBSDocument> docs = _editor.LoadAllDocuments().OfType<RBSDocument>().ToList();

            foreach (RBSDocument doc in docs)
            {
                if (doc.Type == (int)RbsTypes.RuleSets && doc.IsAdvancedRuleSet && !_ruleSets.ContainsKey(doc.Name))
                {
                    _ruleSets.Add(doc.Name, doc);
                    _flowcharts.Add(doc, new List<RBSDocument>());
                }
            }

            foreach (RBSDocument doc in docs)
            {
                RBSDocument ruleSet = GetRuleSet(doc);
                if (ruleSet == null || ruleSet == doc)
                    continue;

                if (doc.Type == (int)RbsTypes.Rules && doc.RulesConfig != null)
                {
                    _flowcharts[ruleSet].Add(doc);
                }
                else if (doc.Type == (int)RbsTypes.Assertions && !_assertionDocs.ContainsKey(ruleSet))
                {
                    _assertionDocs.Add(ruleSet, doc);
                }
            }

            foreach (RBSDocument ruleSet in _ruleSets.Values)
            {
                ResetAssertions(ruleSet.Name);
            }
        }

        /// <summary>
        /// The advanced rule set in the same folder as the document, or null.
        /// </summary>
        private RBSDocument GetRuleSet(RBSDocument doc)
        {
            string folder = Path.GetDirectoryName(doc.Path);
            return _ruleSets.Values.FirstOrDefault(rs => Path.GetDirectoryName(rs.Path) == folder);
        }

        private static string GetAssertionsFile(RBSDocument ruleSet)
        {
            return Path.Combine(Path.GetDirectoryName(ruleSet.Path), ASSERTIONS_FILE);
        }

        private void Register(bool register)
        {
            if (register)
            {
                RuleBasedSystemHelper.RegisterRunFlowchartEvent(RunFlowchart);
                RuleBasedSystemHelper.RegisterRunAllFlowchartsEvent(RunAllFlowcharts);
                RuleBasedSystemHelper.RegisterStopFlowchartEvent(StopFlowchart);
                RuleBasedSystemHelper.RegisterStopAllFlowchartsEvent(StopAllFlowcharts);
                RuleBasedSystemHelper.RegisterResetAssertionsEvent(ResetAssertions);
                RuleBasedSystemHelper.RegisterInsertAssertionsEvent(InsertAssertions);
                RuleBasedSystemHelper.RegisterDeleteAssertionsEvent(DeleteAssertions);
                RuleBasedSystemHelper.RegisterGetAssertionsEvent(GetAssertions);
            }
            else
            {
                RuleBasedSystemHelper.UnregisterRunFlowchartEvent(RunFlowchart);
                RuleBasedSystemHelper.UnregisterRunAllFlowchartsEvent(RunAllFlowcharts);
                RuleBasedSystemHelper.UnregisterStopFlowchartEvent(StopFlowchart);
                RuleBasedSystemHelper.UnregisterStopAllFlowchartsEvent(StopAllFlowcharts);
                RuleBasedSystemHelper.UnregisterResetAssertionsEvent(ResetAssertions);
                RuleBasedSystemHelper.UnregisterInsertAssertionsEvent(InsertAssertions);
                RuleBasedSystemHelper.UnregisterDeleteAssertionsEvent(DeleteAssertions);
                RuleBasedSystemHelper.UnregisterGetAssertionEvent(GetAssertions);
            }
        }

        #region Assertions

        /// <summary>
        /// Writes the rule set's assertions file with its initial assertions (an empty file when the
        /// rule set has no assertions document). -1 for an unknown rule set.
        /// </summary>
        public int ResetAssertions(string ruleSetName)
        {
            if (ruleSetName == null || !_ruleSets.TryGetValue(ruleSetName, out RBSDocument ruleSet))
                return RESULT_FAIL;

            string file = GetAssertionsFile(ruleSet);
            if (_assertionDocs.TryGetValue(ruleSet, out RBSDocument assertionDoc))
            {
                assertionDoc.ResetAssertions(file);
            }
            else
            {
                File.WriteAllText(file, "");
            }
            return 0;
        }

        public int InsertAssertions(string ruleSetName, List<string> assertions)
        {
            if (ruleSetName == null || !_ruleSets.TryGetValue(ruleSetName, out RBSDocument ruleSet))
                return RESULT_FAIL;

            string file = GetAssertionsFile(ruleSet);
            if (!File.Exists(file))
                ResetAssertions(ruleSetName);
            RbsHelper.InsertInAssertionFile(file, assertions);
            return 0;
        }

        /// <summary>
        /// Deletes the given assertions, or with a filter every assertion that contains it.
        /// </summary>
        public int DeleteAssertions(string ruleSetName, List<string> assertions, string filter)
        {
            if (ruleSetName == null || !_ruleSets.TryGetValue(ruleSetName, out RBSDocument ruleSet))
                return RESULT_FAIL;

            string file = GetAssertionsFile(ruleSet);
            if (!File.Exists(file))
                return 0;
            if (filter != null)
                RbsHelper.DeleteAssertionWithFilter(file, filter);
            else
                RbsHelper.DeleteAssertionInFile(file, assertions);
            return 0;
        }

        /// <summary>
        /// The assertions now in the rule set's file; null for an unknown rule set.
        /// </summary>
        public List<string> GetAssertions(string ruleSetName)
        {
            if (ruleSetName == null || !_ruleSets.TryGetValue(ruleSetName, out RBSDocument ruleSet))
                return null;

            string file = GetAssertionsFile(ruleSet);
            if (!File.Exists(file))
                return new List<string>();
            return RbsHelper.GetAssertions(file).Where(a => a.Length > 0).ToList();
        }

        #endregion

        #region Flowcharts

        private RBSDocument FindFlowchart(string flowchartName)
        {
            if (string.IsNullOrEmpty(flowchartName))
                return null;
            return _flowcharts.Values.SelectMany(l => l).FirstOrDefault(d =>
                string.Equals(d.Name, flowchartName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(d.FullNameDocument, flowchartName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Runs the flowchart to its end on the caller's thread: RESULT_END when every step ran,
        /// RESULT_STOP_REQUEST when StopFlowchart stopped it, RESULT_OVERLAP when it is already
        /// running, RESULT_FAIL when it is unknown or a step failed.
        /// </summary>
        public int RunFlowchart(string flowchartName)
        {
            RBSDocument doc = FindFlowchart(flowchartName);
            if (doc == null)
                return RESULT_FAIL;

            lock (_lock)
            {
                if (_running.ContainsKey(doc))
                    return RESULT_OVERLAP;
                _running.Add(doc, false);
            }

            try
            {
                return Execute(doc);
            }
            catch (Exception ex)
            {
                RuleBasedSystemEditor.Helper.RuntimeHelper.Log(doc.FullNameDocument, false, MessageSeverity.Error, string.Format(StringTable.SVRuleBasedSystem_Run_UnexpectedException, "RunFlowchart", ex.Message));
                return RESULT_FAIL;
            }
            finally
            {
                lock (_lock)
                {
                    _running.Remove(doc);
                }
            }
        }

        /// <summary>
        /// Runs every flowchart of the rule set in turn; the result is the last one that was not
        /// RESULT_END, or RESULT_END.
        /// </summary>
        public int RunAllFlowcharts(string ruleSetName)
        {
            if (ruleSetName == null || !_ruleSets.TryGetValue(ruleSetName, out RBSDocument ruleSet))
                return RESULT_FAIL;

            int result = RESULT_END;
            foreach (RBSDocument doc in _flowcharts[ruleSet])
            {
                int r = RunFlowchart(doc.Name);
                if (r != RESULT_END)
                    result = r;
            }
            return result;
        }

        /// <summary>
        /// Asks a running flowchart to stop after its current step; -1 when it is not running.
        /// </summary>
        public int StopFlowchart(string flowchartName)
        {
            RBSDocument doc = FindFlowchart(flowchartName);
            lock (_lock)
            {
                if (doc == null || !_running.ContainsKey(doc))
                    return RESULT_FAIL;
                _running[doc] = true;
            }
            return 0;
        }

        public int StopAllFlowcharts(string ruleSetName)
        {
            if (ruleSetName == null || !_ruleSets.TryGetValue(ruleSetName, out RBSDocument ruleSet))
                return RESULT_FAIL;

            lock (_lock)
            {
                foreach (RBSDocument doc in _flowcharts[ruleSet])
                {
                    if (_running.ContainsKey(doc))
                        _running[doc] = true;
                }
            }
            return 0;
        }

        private bool StopRequested(RBSDocument doc)
        {
            lock (_lock)
            {
                return _running.TryGetValue(doc, out bool stop) && stop;
            }
        }

        /// <summary>
        /// Walks the flowchart step by step (RBSDocument.GetFlowchartCycle: step 0 holds the blocks
        /// nothing connects to, each next step the blocks the previous one connects to). A block
        /// without incoming connections works from its own assertion variables; any other block
        /// gets the true assertion results of the blocks connected to it, and runs only when one
        /// of them passed (every one, for an "And" logical operator). A block passes when it has no
        /// results or one of them is true. An action that runs executes with those results as its
        /// facts, so an assertion action inserts into or deletes from the rule set's assertions.
        /// </summary>
        private int Execute(RBSDocument doc)
        {
            RBSDocument ruleSet = GetRuleSet(doc);
            string assertionsFile = ruleSet != null ? GetAssertionsFile(ruleSet) : null;

            doc.PrepareFlowchartCycles();
            doc.InitFlowchartItems();

            for (int cycle = 0; ; cycle++)
            {
                List<IDiagramItem> items = doc.GetFlowchartCycle(cycle);
                if (items == null || items.Count == 0)
                    return RESULT_END;

                foreach (IDiagramItem item in items)
                {
                    if (StopRequested(doc))
                        return RESULT_STOP_REQUEST;
                    if (item.AlreadyExecuted)
                        continue;

                    List<IDiagramItem> inputs = doc.GetConnectorsFrom(item);
                    bool run;
                    List<List<AssertionParam>> groups = null;
                    if (inputs.Count == 0)
                    {
                        run = true;
                    }
                    else
                    {
                        LogicalOperator lo = item as LogicalOperator;
                        run = (lo != null && string.Equals(lo.Operator, "And", StringComparison.OrdinalIgnoreCase))
                            ? inputs.All(i => i.LastResult)
                            : inputs.Any(i => i.LastResult);
                        groups = inputs.Where(i => i.LastResult)
                            .SelectMany(i => i.AssertionsResult.Where(a => a.Result))
                            .GroupBy(a => a.Guid)
                            .Select(g => g.ToList())
                            .ToList();
                    }

                    if (run)
                    {
                        item.ExecuteAssertionsExpressions(groups);
                        item.LastResult = item.AssertionsResult.Count == 0 || item.AssertionsResult.Any(a => a.Result);

                        Action action = item as Action;
                        if (action != null && item.LastResult)
                        {
                            List<object> facts = item.AssertionsResult.Where(a => a.Result)
                                .GroupBy(a => a.Guid)
                                .Select(g => (object)new AssertionValue(g.GroupBy(a => a.Name).ToDictionary(n => n.Key, n => n.First().Value)))
                                .ToList();
                            action.Execute(facts, assertionsFile);
                        }
                    }
                    else
                    {
                        item.LastResult = false;
                    }
                    item.AlreadyExecuted = true;
                }
            }
        }

        #endregion
    }
}
