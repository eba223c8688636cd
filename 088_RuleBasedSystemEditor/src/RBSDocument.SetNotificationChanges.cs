/*
 * Attaches or detaches the document's change handlers on the configuration objects it edits:
 * rules, rule sets, facts, assertions and actions, down to the connectors of logical operators,
 * goals, flowchart rules and rule expressions. One boolean picks the direction. The false branch
 * mirrors the true branch target by target, with the same handler methods, so a handler added on
 * one side needs a matching removal on the other. Most item-level events go to the shared
 * ActionsProperty_Changing/ActionsProperty_Changed pair, while each collection gets its own
 * changing and collection-changed handlers. Each config section is wired only when it is non-null,
 * and only items present at call time get item-level handlers.
 */
#region Using Directives
using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Editors;
using System.ComponentModel;
using RuleBasedSystemEditor.Properties;
using RuleBasedSystemEditor;
using ConfigSuite;
using Kernel.Tag;
using System.Reflection.Emit;
#endregion

namespace RuleBasedSystemEditor
{
    public partial class RBSDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// The method walks whatever object trees the config properties hold at the moment of the
        /// call and keeps no flag of its own. Callers must pair each true call with a later false
        /// call, and that false call must come while the same config objects are still assigned;
        /// otherwise the false call walks the new objects and never reaches the old ones.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            if (subscribed)
            {
                // Each section is checked on its own, so a document with only some configs loaded
                // still wires the ones it has. A null section is skipped in both directions.
                if (RulesConfig != null)
                {
                    // Rules and Goals collections, like the others, each get their own
                    // collection-level changing handler. Individual items all report to the shared
                    // ActionsProperty_Changing and ActionsProperty_Changed, so one pair of handlers
                    // sees edits from anywhere in the tree.
                    RulesConfig.Rules.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rules_PropertyChanging));
                    // The RulesConfig object itself also reports to the shared pair, so edits to
                    // its own properties reach the same handlers as edits to any item below it.
                    RulesConfig.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                    RulesConfig.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                    RulesConfig.Rules.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Rules_CollectionChanged));
                    // Logical operators get their collection-changed handler here. Their
                    // collection-level changing handler, Connector_PropertyChanging, is registered
                    // a few steps later and is the same method used for each rule expression's
                    // connectors.
                    RulesConfig.LogicalOperators.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedLogicalOperators));
                    // Goals use two different changing handlers:
                    // HandleOnPropertyChangingGoalsCollection for the Goals collection and
                    // HandleOnPropertyChangingGoals for each goal's ConnectorsTo.
                    RulesConfig.Goals.RegisterOnPropertyChanging(new PropertyChangingEventHandler(HandleOnPropertyChangingGoalsCollection));
                    RulesConfig.Goals.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Goals_Changed));
                    RulesConfig.LogicalOperators.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Connector_PropertyChanging));
                    // FlowchartRules_PropertyChanging serves both the FlowchartRules collection
                    // and each flowchart rule's ConnectorsTo collection, so a change to that
                    // method affects both.
                    RulesConfig.FlowchartRules.RegisterOnPropertyChanging(new PropertyChangingEventHandler(FlowchartRules_PropertyChanging));
                    RulesConfig.FlowchartRules.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedFlowchartRules));

                    // These two register callbacks rather than event handlers. While subscribed,
                    // RulesConfig can call getFilePath and getIsAdvancedRuleSet on this document;
                    // they are removed again in the unsubscribe branch.
                    RulesConfig.RegisterGetRuleDocPath(new RulesConfig.GetRuleDocPathHandler(getFilePath));
                    RulesConfig.RegisterIsFlowchart(new RulesConfig.IsFlowchartHandler(getIsAdvancedRuleSet));
                    // The nested loops reach only the items present now. Anything added to these
                    // collections after this call gets no item-level handlers from this method.
                    foreach (LogicalOperator lo in RulesConfig.LogicalOperators)
                    {
                        lo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        lo.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        // The ConnectorsTo collection-changing handler differs by owner kind
                        // (logical operator, goal, flowchart rule, expression, action). The
                        // collection-changed handler is the shared
                        // HandleOnCollectionChangedConnectors for all of them.
                        lo.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(x1_PropertyChanging));
                        lo.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));
                        // Each connector of the operator also reports to the shared pair, so an
                        // edit to a single connection is seen the same way as an edit to its
                        // owner.
                        foreach (SvConnectorInfo conn in lo.ConnectorsTo)
                        {
                            conn.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                            conn.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        }
                    }
                    // Goals and flowchart rules repeat the operator pattern. The item goes to the
                    // shared pair. Its ConnectorsTo gets an owner-specific changing handler plus
                    // the shared collection-changed handler. Each connector goes to the shared
                    // pair.
                    foreach (Goal goal in RulesConfig.Goals)
                    {
                        goal.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        goal.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        goal.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(HandleOnPropertyChangingGoals));
                        goal.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));

                        foreach (SvConnectorInfo conn in goal.ConnectorsTo)
                        {
                            conn.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                            conn.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        }
                    }
                    foreach (FlowchartRule flow in RulesConfig.FlowchartRules)
                    {
                        flow.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        flow.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        flow.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(FlowchartRules_PropertyChanging));
                        flow.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));

                        foreach (SvConnectorInfo conn in flow.ConnectorsTo)
                        {
                            conn.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                            conn.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        }
                    }
                    // Rules nest one level deeper. The connectors belong to each RuleExpression
                    // inside rule.Expressions, not to the rule itself. So the rule gets handlers
                    // on its Expressions collection, and each expression is then wired like a
                    // logical operator.
                    foreach (Rule rule in RulesConfig.Rules)
                    {
                        rule.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        rule.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        rule.Expressions.RegisterOnPropertyChanging(new PropertyChangingEventHandler(RulesExpression_PropertyChanging));
                        rule.Expressions.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(RulesExpressions_CollectionChanged));
                        foreach (RuleExpression exp in rule.Expressions)
                        {
                            exp.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                            exp.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));

                            // Connector_PropertyChanging is also the changing handler of the
                            // LogicalOperators collection, so expression connectors and operators
                            // share it.
                            exp.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Connector_PropertyChanging));
                            exp.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));

                            foreach (SvConnectorInfo conn in exp.ConnectorsTo)
                            {
                                conn.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                                conn.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                            }
                        }
                    }
                }
                // Rule sets get only the shared pair on the config object; no collection inside
                // RuleSetsConfig is wired here.
                if (RuleSetsConfig != null)
                {
                    RuleSetsConfig.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                    RuleSetsConfig.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                }
                if (FactsConfig != null)
                {
                    FactsConfig.Facts.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Facts_PropertyChanging));
                    // FactsConfig itself reports to the shared pair, like RulesConfig. Each fact
                    // does the same, and the Facts collection gets its own changing and
                    // collection-changed handlers.
                    FactsConfig.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                    FactsConfig.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                    FactsConfig.Facts.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Facts_Changed));
                    foreach (Fact fact in FactsConfig.Facts)
                    {
                        fact.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        fact.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                    }
                }
                // Unlike FactsConfig, the AssertionsConfig object itself gets no handlers; only
                // its Assertions collection and each assertion do. Assertions_Changed is attached
                // after the item loop.
                if (AssertionsConfig != null)
                {
                    AssertionsConfig.Assertions.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Assertions_PropertyChanging));
                    foreach (Assertion ass in AssertionsConfig.Assertions)
                    {
                        ass.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        ass.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                    }
                    AssertionsConfig.Assertions.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Assertions_Changed));
                }
                // A second RulesConfig block wires the Actions collection after the facts and
                // assertions sections; the unsubscribe branch keeps the same order.
                if (RulesConfig != null)
                {
                    RulesConfig.Actions.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsCollection_Changing));
                    // Each action and its ConnectorsTo collection are wired. Collection-level
                    // changes go to ActionChanging and the shared collection-changed handler. The
                    // connectors inside an action's ConnectorsTo get no handlers in either branch,
                    // so nothing needs undoing for them below.
                    foreach (Properties.Action action in RulesConfig.Actions)
                    {
                        action.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        action.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        action.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ActionChanging));
                        action.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));
                    }
                    RulesConfig.Actions.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Actions_CollectionChanged));
                }
            }
            else
            {
                // Each removal builds a new delegate for the same method on this instance. .NET
                // delegates for the same target and method compare equal, so with standard
                // delegate removal this matches the delegate added in the subscribe branch.
                if (RulesConfig != null)
                {
                    RulesConfig.Rules.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rules_PropertyChanging));
                    RulesConfig.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                    RulesConfig.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                    RulesConfig.Rules.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Rules_CollectionChanged));
                    RulesConfig.LogicalOperators.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedLogicalOperators));
                    RulesConfig.Goals.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(HandleOnPropertyChangingGoalsCollection));
                    RulesConfig.Goals.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Goals_Changed));
                    RulesConfig.LogicalOperators.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Connector_PropertyChanging));
                    RulesConfig.FlowchartRules.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(FlowchartRules_PropertyChanging));
                    RulesConfig.FlowchartRules.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedFlowchartRules));
                    RulesConfig.UnregisterGetRuleDocPath(new RulesConfig.GetRuleDocPathHandler(getFilePath));
                    RulesConfig.UnregisterIsFlowchart(new RulesConfig.IsFlowchartHandler(getIsAdvancedRuleSet));
                    foreach (LogicalOperator lo in RulesConfig.LogicalOperators)
                    {
                        // The unsubscribe loops skip null entries. The subscribe loops have no
                        // such check, so a null entry there throws NullReferenceException at its
                        // first Register call.
                        if (lo == null) continue;
                        lo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        lo.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        // The owner-specific changing handler must match the one chosen when
                        // subscribing (x1_PropertyChanging for operators,
                        // HandleOnPropertyChangingGoals for goals, FlowchartRules_PropertyChanging
                        // for flowchart rules, Connector_PropertyChanging for expressions,
                        // ActionChanging for actions), or the original stays attached.
                        lo.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(x1_PropertyChanging));
                        lo.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));
                        foreach (SvConnectorInfo conn in lo.ConnectorsTo)
                        {
                            conn.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                            conn.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        }
                    }
                    foreach (Goal goal in RulesConfig.Goals)
                    {
                        if (goal == null) continue;
                        goal.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        goal.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        goal.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(HandleOnPropertyChangingGoals));
                        goal.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));
                        foreach (SvConnectorInfo conn in goal.ConnectorsTo)
                        {
                            conn.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                            conn.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        }
                    }
                    foreach (FlowchartRule flow in RulesConfig.FlowchartRules)
                    {
                        if (flow == null) continue;
                        flow.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        flow.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        flow.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(FlowchartRules_PropertyChanging));
                        flow.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));
                        foreach (SvConnectorInfo conn in flow.ConnectorsTo)
                        {
                            conn.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                            conn.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        }
                    }
                    foreach (Rule rule in RulesConfig.Rules)
                    {
                        if (rule == null) continue;
                        rule.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        rule.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        rule.Expressions.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(RulesExpression_PropertyChanging));
                        rule.Expressions.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(RulesExpressions_CollectionChanged));
                        foreach (RuleExpression exp in rule.Expressions)
                        {
                            // Expressions are null-checked separately from their rule because
                            // rule.Expressions is walked as its own collection.
                            if (exp == null) continue;
                            exp.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                            exp.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                            exp.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Connector_PropertyChanging));
                            exp.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));
                            foreach (SvConnectorInfo conn in exp.ConnectorsTo)
                            {
                                conn.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                                conn.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                            }
                        }
                    }
                }
                // The rule sets, facts and assertions blocks undo exactly what their subscribe
                // counterparts added, in the same order.
                if (RuleSetsConfig != null)
                {
                    RuleSetsConfig.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                    RuleSetsConfig.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                }
                if (FactsConfig != null)
                {
                    FactsConfig.Facts.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Facts_PropertyChanging));
                    FactsConfig.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                    FactsConfig.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                    FactsConfig.Facts.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Facts_Changed));
                    foreach (Fact fact in FactsConfig.Facts)
                    {
                        if (fact == null) continue;
                        fact.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        fact.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                    }
                }
                if (AssertionsConfig != null)
                {
                    AssertionsConfig.Assertions.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Assertions_PropertyChanging));
                    foreach (Assertion ass in AssertionsConfig.Assertions)
                    {
                        if (ass == null) continue;
                        ass.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        ass.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                    }
                    // Assertions_Changed is removed after the item loop, at the same point where
                    // it was added.
                    AssertionsConfig.Assertions.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Assertions_Changed));
                }
                if (RulesConfig != null)
                {
                    RulesConfig.Actions.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsCollection_Changing));
                    foreach (Properties.Action action in RulesConfig.Actions)
                    {
                        if (action == null) continue;
                        action.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ActionsProperty_Changed));
                        action.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionsProperty_Changing));
                        action.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ActionChanging));
                        action.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(HandleOnCollectionChangedConnectors));
                    }
                    // Actions_CollectionChanged is the last handler removed, just as it is the
                    // last one added in the subscribe branch.
                    RulesConfig.Actions.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Actions_CollectionChanged));
                }
            }
        }
    }
}
