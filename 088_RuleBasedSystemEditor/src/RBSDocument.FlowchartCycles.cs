/*
 * Derives the flowchart structure of a rule document from the outgoing connectors of its rule
 * expressions, actions, logical operators, flowchart rules and goals. PrepareFlowchartCycles maps
 * each element Id to its ConnectorsTo collection and then calls GetFlowchartDiagramItems.
 * GetFlowchartCycle then splits the diagram items into cycles: cycle 0 holds the items nothing
 * points to, and each later cycle holds the targets of the previous one, cached per cycle number
 * in _diagramItemsByPage. GetConnectorsFrom and GetBlockConnectors answer the reverse question,
 * which items point at a given target, the latter grouping sources by target Id through
 * checkAndAdd.
 */
using System.Collections.Generic;
using System.Linq;
using Editors;
using Kernel.Helpers;
using Kernel.Tag;
using RuleBasedSystemEditor.Objects;
using RuleBasedSystemEditor.Properties;

namespace RuleBasedSystemEditor
{
    public partial class RBSDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// Подготовка перечня элементов блок-схемы и соединений между ними
        /// </summary>
        public void PrepareFlowchartCycles()
        {
            if (RulesConfig != null)
            {
                // Each call replaces the map with a new one keyed by element Id.
                _connectorInfos = new Dictionary<System.Guid, Kernel.Collections.PHIObservableCollection<SvConnectorInfo>>();

                if (RulesConfig.Rules != null)
                {
                    foreach (Rule rule in RulesConfig.Rules)
                    {
                        if (rule.Expressions != null)
                        {
                            foreach (RuleExpression expression in rule.Expressions)
                            {
                                // Expressions are written with the indexer, so a repeated Id keeps
                                // the last collection; the element kinds below use Add, which
                                // throws ArgumentException if an Id is already present, including
                                // one taken by an expression.
                                _connectorInfos[expression.Id] = expression.ConnectorsTo;
                            }
                        }
                    }
                }

                if (RulesConfig.Actions != null)
                {
                    foreach (Action action in RulesConfig.Actions)
                    {
                        _connectorInfos.Add(action.Id, action.ConnectorsTo);
                    }
                }

                if (RulesConfig.LogicalOperators != null)
                {
                    foreach (LogicalOperator logOp in RulesConfig.LogicalOperators)
                    {
                        _connectorInfos.Add(logOp.Id, logOp.ConnectorsTo);
                    }
                }

                if (RulesConfig.FlowchartRules != null)
                {
                    foreach (FlowchartRule rule in RulesConfig.FlowchartRules)
                    {
                        _connectorInfos.Add(rule.Id, rule.ConnectorsTo);
                    }
                }

                if (RulesConfig.Goals != null)
                {
                    foreach (Goal goal in RulesConfig.Goals)
                    {
                        _connectorInfos.Add(goal.Id, goal.ConnectorsTo);
                    }
                }

                // Runs only once the map is complete; when RulesConfig is null neither the map nor
                // this call is touched.
                GetFlowchartDiagramItems();
            }
        }

        /// <summary>
        /// Перечень элементов блок-схемы организованных по циклам
        /// </summary>
        public List<IDiagramItem> GetFlowchartCycle(int cycle)
        {
            // Returned as null when preparation leaves _diagramItems or _connectorInfos unset, for
            // instance when RulesConfig is null on the first call.
            List<IDiagramItem> cycleItems = null;

            if (_diagramItems == null || _connectorInfos == null)
            {
                PrepareFlowchartCycles();
            }

            if (_diagramItems != null && _connectorInfos != null)
            {
                if (_diagramItemsByPage == null)
                {
                    _diagramItemsByPage = new Dictionary<int, List<IDiagramItem>>();
                }

                if (!_diagramItemsByPage.TryGetValue(cycle, out cycleItems))
                {
                    cycleItems = new List<IDiagramItem>();
                    // Cycle 0 holds the roots: items that no item's ConnectorsTo refers to.
                    if (cycle == 0)
                    {
                        foreach (IDiagramItem item in _diagramItems)
                        {
                            // Scans every item's connectors for each item, so this pass is
                            // quadratic in the item count.
                            IDiagramItem incomeItem = _diagramItems.FirstOrDefault(c => c.ConnectorsTo.Any(t => t.Id == item.Id));
                            if (incomeItem == null)
                            {
                                cycleItems.Add(item);
                            }
                        }
                    }
                    else
                    {
                        // Caps the depth at the item count so a connector loop cannot produce
                        // cycles forever; the empty list returned here is not cached.
                        if (cycle >= _diagramItems.Count)
                        {
                            return cycleItems;
                        }
                        // Only a cached previous cycle is followed, so cycles must be requested in
                        // order 0, 1, 2 and so on; asking for cycle 2 first caches it as empty.
                        // Example: with A→B, A→C and B→C, cycle 0 is [A], cycle 1 is [B, C] and
                        // cycle 2 is [C], since an item reappears in every cycle after one that
                        // reaches it.
                        if (_diagramItemsByPage.TryGetValue(cycle - 1, out List<IDiagramItem> oldItems))
                        {
                            foreach (IDiagramItem item in oldItems)
                            {
                                foreach (SvConnectorInfo connector in item.ConnectorsTo)
                                {
                                    // Connector targets with no matching diagram item are dropped.
                                    IDiagramItem conItem = _diagramItems.FirstOrDefault(f => f.Id == connector.Id);
                                    if (conItem != null)
                                    {
                                        // An item reached from several items of the previous cycle
                                        // is listed once, in first-seen order.
                                        if (!cycleItems.Contains(conItem))
                                        {
                                            cycleItems.Add(conItem);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    _diagramItemsByPage.Add(cycle, cycleItems);
                }
            }
            return cycleItems;
        }

        /// <summary>
        /// Clears AlreadyExecuted on every diagram item, building the items first when
        /// _diagramItems has not been set.
        /// </summary>
        public void InitFlowchartItems()
        {
            if (_diagramItems == null)
            {
                PrepareFlowchartCycles();
            }
            if (_diagramItems != null)
            {
                foreach (IDiagramItem item in _diagramItems)
                {
                    item.AlreadyExecuted = false;
                }
            }
        }

        /// <summary>
        /// Перечень элементов, с которыми соединен указанный элемент
        /// </summary>
        public List<IDiagramItem> GetConnectorsFrom(IDiagramItem item)
        {
            List<IDiagramItem> resList = new List<IDiagramItem>();

            if (_diagramItems != null)
            {
                if (item != null)
                {
                    // Returns the items holding a connector whose Id equals item.Id, that is, the
                    // items pointing at item; the list stays empty when item or _diagramItems is
                    // null.
                    resList = _diagramItems.FindAll(lSrc => lSrc.ConnectorsTo.FirstOrDefault(c => c.Id == item.Id) != null).ToList();
                }
            }

            return resList;
        }

        /// <summary>
        /// Возвращает коллекцию связей тела блок-схемы
        /// </summary>
        public List<SvConnectorsTo> GetBlockConnectors()
        {
            List<SvConnectorsTo> retCollection = null;
            // Null unless the document is of type RULE with ModeView 1; otherwise one entry per
            // connector target Id, listing the items that connect to it.
            if (Type == (int)RBSType.RULE &&
                RulesConfig != null && RulesConfig.ModeView == 1)
            {
                retCollection = new List<SvConnectorsTo>();

                foreach (Rule rule in RulesConfig.Rules)
                {
                    foreach (RuleExpression expression in rule.Expressions)
                    {
                        checkAndAdd(retCollection, expression);
                    }
                }

                foreach (Action action in RulesConfig.Actions)
                {
                    checkAndAdd(retCollection, action);
                    // Gives every action an entry even when nothing connects to it; if a later
                    // element targets the action, checkAndAdd finds this entry and appends to its
                    // ItemsConnecting.
                    if (retCollection.FirstOrDefault(lcing => lcing.Id == action.Id) == null)
                    {
                        retCollection.Add(new SvConnectorsTo(action.Id, DiagramTypesEnum.Actions));
                    }
                }

                foreach (LogicalOperator logOp in RulesConfig.LogicalOperators)
                {
                    checkAndAdd(retCollection, logOp);
                }

                foreach (FlowchartRule rule in RulesConfig.FlowchartRules)
                {
                    checkAndAdd(retCollection, rule);
                }

                foreach (Goal goal in RulesConfig.Goals)
                {
                    checkAndAdd(retCollection, goal);
                }
            }
            return retCollection;
        }

        /// <summary>
        /// Registers item as a source on the entry of each of its connector targets, creating the
        /// entry with the target's diagram type the first time that Id is seen. Example: A→C then
        /// B→C yield one entry for C with ItemsConnecting [A, B]; a second connector from A to C
        /// would add A again.
        /// </summary>
        private void checkAndAdd(List<SvConnectorsTo> retCollection, IDiagramItem item)
        {
            if (retCollection == null || item == null)
            {
                return;
            }

            foreach (SvConnectorInfo connector in item.ConnectorsTo)
            {
                SvConnectorsTo lTo = retCollection.FirstOrDefault(cG => cG.Id == connector.Id);
                if (lTo == null)
                {
                    lTo = new SvConnectorsTo(connector.Id, GetCurrentDiagramType(connector.Id));
                    // A target that is a logical operator takes that operator
                    // as NextOperator.
                    if (lTo.Type == DiagramTypesEnum.LogicalOperators)
                    {
                        // Looked up by Id in RulesConfig; if no operator matches, NextOperator
                        // keeps the value the constructor gave it.
                        LogicalOperator logOp = RulesConfig?.LogicalOperators?.FirstOrDefault(lRule => lRule.Id == connector.Id);
                        if (logOp != null)
                        {
                            lTo.NextOperator = logOp.Operator;
                        }
                    }
                    retCollection.Add(lTo);
                }

                // Runs for both new and existing entries, so sources accumulate across all
                // checkAndAdd calls on the same list.
                lTo.ItemsConnecting.Add(item);
            }
        }
    }
}
