#region Using Directives
using Kernel.Models;
using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Editors;
using System.ComponentModel;
using RuleBasedSystemEditor.Properties;
using file_io;
using Kernel.Documents;
using RuleBasedSystemEditor;
using SVFunctionLibrary;
using RuleBasedSystemEditor.Dialogs;
using ConfigSuite;
using Kernel.Tag;
using System.Reflection.Emit;
#endregion

namespace RuleBasedSystemEditor
{
    [DataContract(Name = "RBSDocument", Namespace = "RuleBasedSystemEditor")]
    public partial class RBSDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// Subscribes (true) or unsubscribes (false) this document to change notifications from
        /// every part of the rule model: the config objects, their collections, each item in them
        /// and the connectors each item owns. The two branches walk the same tree in the same
        /// order, so a handler added in one branch needs its matching removal in the other. Each
        /// config that is null is skipped as a whole, so a document with only some configs loaded
        /// still works.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            if (subscribed)
            {
                // Covers the rules config itself, its Rules, LogicalOperators, Goals and
                // FlowchartRules collections, and every item and connector under them. Actions are
                // handled in a later block that checks RulesConfig again.
                if (RulesConfig != null)
                {
                    // Rules and Goals collections, like the others, each get their own
                    // collection-level changing handler. Individual items all report to the shared
                    // Rule_PropertyChanging and Rule_OnPropertyChanged, so one pair of handlers
                    // sees edits from anywhere in the tree.
                    RulesConfig.Rules.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rules_OnPropertyChanging));
                    RulesConfig.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                    RulesConfig.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                    RulesConfig.Rules.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Rules_CollectionChanged));
                    RulesConfig.LogicalOperators.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(LogicalOperators_CollectionChanged));
                    RulesConfig.Goals.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Goals_PropertyChanging));
                    RulesConfig.Goals.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Goals_CollectionChanged));
                    RulesConfig.LogicalOperators.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Connector_PropertyChanging));
                    RulesConfig.FlowchartRules.RegisterOnPropertyChanging(new PropertyChangingEventHandler(FlowchartRules_PropertyChanging));
                    RulesConfig.FlowchartRules.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(FlowchartRules_CollectionChanged));

                    // These are callbacks the rules config calls back into the document through,
                    // not change notifications. They let the config look up a rule's document path
                    // and ask whether a rule is a flowchart rule.
                    RulesConfig.RegisterGetRuleDocPath(new RulesConfig.GetRuleDocPathHandler(GetRuleDocPath));
                    RulesConfig.RegisterIsFlowchart(new RulesConfig.IsFlowchartHandler(IsFlowchartRule));
                    // The collection-level handlers above only see items being added or removed.
                    // Items already in the collections when this runs are hooked up one by one
                    // here, along with their ConnectorsTo lists and each connector in them.
                    foreach (LogicalOperator lo in RulesConfig.LogicalOperators)
                    {
                        lo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        lo.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        // The ConnectorsTo collection-changing handler differs by owner kind
                        // (logical operator, goal, flowchart rule, expression, action). The
                        // collection-changed handler is the shared
                        // ConnectorsTo_OnCollectionChanged for all of them.
                        lo.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ConnectorsTo_OnPropertyChanging));
                        lo.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));
                        foreach (SvConnectorInfo conn in lo.ConnectorsTo)
                        {
                            conn.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                            conn.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        }
                    }
                    foreach (Goal goal in RulesConfig.Goals)
                    {
                        goal.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        goal.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        goal.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Goal_ConnectorsTo_OnPropertyChanging));
                        goal.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));

                        foreach (SvConnectorInfo conn in goal.ConnectorsTo)
                        {
                            conn.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                            conn.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        }
                    }
                    foreach (FlowchartRule flow in RulesConfig.FlowchartRules)
                    {
                        flow.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        flow.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        flow.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(FlowchartRule_ConnectorsTo_OnPropertyChanging));
                        flow.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));

                        foreach (SvConnectorInfo conn in flow.ConnectorsTo)
                        {
                            conn.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                            conn.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        }
                    }
                    // Rules go two levels deep: the rule, its Expressions collection, each
                    // expression, that expression's ConnectorsTo, then each connector.
                    foreach (Rule rule in RulesConfig.Rules)
                    {
                        rule.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        rule.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        rule.Expressions.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Expressions_OnPropertyChanging));
                        rule.Expressions.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Expressions_CollectionChanged));
                        foreach (RuleExpression exp in rule.Expressions)
                        {
                            exp.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                            exp.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));

                            exp.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Expression_ConnectorsTo_OnPropertyChanging));
                            exp.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));

                            foreach (SvConnectorInfo conn in exp.ConnectorsTo)
                            {
                                conn.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                                conn.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                            }
                        }
                    }
                }
                // Only the rule-sets config object is hooked. No per-item subscription is made for
                // rule sets here.
                if (RuleSetsConfig != null)
                {
                    RuleSetsConfig.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                    RuleSetsConfig.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                }
                if (FactsConfig != null)
                {
                    FactsConfig.Facts.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Facts_OnPropertyChanging));
                    FactsConfig.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                    FactsConfig.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                    FactsConfig.Facts.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Facts_OnCollectionChanged));
                    foreach (Fact fact in FactsConfig.Facts)
                    {
                        fact.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        fact.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                    }
                }
                if (AssertionsConfig != null)
                {
                    AssertionsConfig.Assertions.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Assertions_OnPropertyChanging));
                    // Here existing assertions are subscribed before the collection-changed
                    // handler is attached. Facts attach the collection handler first. The shown
                    // code does not depend on either order.
                    foreach (Assertion ass in AssertionsConfig.Assertions)
                    {
                        ass.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        ass.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                    }
                    AssertionsConfig.Assertions.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Assertion_CollectionChanged));
                }
                // Actions belong to RulesConfig but are handled after facts and assertions. Their
                // ConnectorsTo collections are hooked, but, unlike the other item kinds, the
                // connectors inside them are not subscribed one by one.
                if (RulesConfig != null)
                {
                    RulesConfig.Actions.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Actions_OnPropertyChanging));
                    foreach (Properties.Action action in RulesConfig.Actions)
                    {
                        action.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        action.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        action.ConnectorsTo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Action_ConnectorsTo_OnPropertyChanging));
                        action.ConnectorsTo.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));
                    }
                    RulesConfig.Actions.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Action_CollectionChanged));
                }
            }
            else
            {
                // Each removal builds a new delegate rather than reusing the one that was
                // registered. Delegates for the same method on the same instance compare equal, so
                // these match the ones added in the subscribe branch.
                if (RulesConfig != null)
                {
                    RulesConfig.Rules.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rules_OnPropertyChanging));
                    RulesConfig.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                    RulesConfig.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                    RulesConfig.Rules.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Rules_CollectionChanged));
                    RulesConfig.LogicalOperators.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(LogicalOperators_CollectionChanged));
                    RulesConfig.Goals.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Goals_PropertyChanging));
                    RulesConfig.Goals.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Goals_CollectionChanged));
                    RulesConfig.LogicalOperators.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Connector_PropertyChanging));
                    RulesConfig.FlowchartRules.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(FlowchartRules_PropertyChanging));
                    RulesConfig.FlowchartRules.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(FlowchartRules_CollectionChanged));
                    // Handlers that could not be removed would keep the model holding a reference
                    // to this document and keep its handlers firing after unsubscribing.
                    RulesConfig.UnregisterGetRuleDocPath(new RulesConfig.GetRuleDocPathHandler(GetRuleDocPath));
                    RulesConfig.RegisterIsFlowchart(new RulesConfig.IsFlowchartHandler(IsFlowchartRule));
                    // Unlike the subscribe branch, each loop here skips null entries, so
                    // unsubscribing does not fail on a collection holding null items.
                    foreach (LogicalOperator lo in RulesConfig.LogicalOperators)
                    {
                        if (lo == null) continue;
                        lo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        lo.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        lo.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(ConnectorsTo_OnPropertyChanging));
                        lo.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));
                        foreach (SvConnectorInfo conn in lo.ConnectorsTo)
                        {
                            conn.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                            conn.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        }
                    }
                    foreach (Goal goal in RulesConfig.Goals)
                    {
                        if (goal == null) continue;
                        goal.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        goal.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        goal.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Goal_ConnectorsTo_OnPropertyChanging));
                        goal.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));
                        foreach (SvConnectorInfo conn in goal.ConnectorsTo)
                        {
                            conn.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                            conn.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        }
                    }
                    foreach (FlowchartRule flow in RulesConfig.FlowchartRules)
                    {
                        if (flow == null) continue;
                        flow.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        flow.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        flow.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(FlowchartRule_ConnectorsTo_OnPropertyChanging));
                        flow.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));
                        foreach (SvConnectorInfo conn in flow.ConnectorsTo)
                        {
                            conn.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                            conn.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        }
                    }
                    foreach (Rule rule in RulesConfig.Rules)
                    {
                        if (rule == null) continue;
                        rule.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        rule.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        rule.Expressions.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Expressions_OnPropertyChanging));
                        rule.Expressions.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Expressions_CollectionChanged));
                        // Null expressions are skipped just like null rules. Null connectors
                        // inside a ConnectorsTo list are not checked.
                        foreach (RuleExpression exp in rule.Expressions)
                        {
                            if (exp == null) continue;
                            exp.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                            exp.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                            exp.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Expression_ConnectorsTo_OnPropertyChanging));
                            exp.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));
                            foreach (SvConnectorInfo conn in exp.ConnectorsTo)
                            {
                                conn.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                                conn.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                            }
                        }
                    }
                }
                // Mirrors the subscribe branch: only the rule-sets config object itself was
                // hooked, so only it is unhooked.
                if (RuleSetsConfig != null)
                {
                    RuleSetsConfig.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                    RuleSetsConfig.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                }
                if (FactsConfig != null)
                {
                    FactsConfig.Facts.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Facts_OnPropertyChanging));
                    FactsConfig.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                    FactsConfig.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                    FactsConfig.Facts.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Facts_OnCollectionChanged));
                    foreach (Fact fact in FactsConfig.Facts)
                    {
                        if (fact == null) continue;
                        fact.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        fact.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                    }
                }
                if (AssertionsConfig != null)
                {
                    AssertionsConfig.Assertions.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Assertions_OnPropertyChanging));
                    foreach (Assertion ass in AssertionsConfig.Assertions)
                    {
                        if (ass == null) continue;
                        ass.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        ass.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                    }
                    AssertionsConfig.Assertions.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Assertion_CollectionChanged));
                }
                // Actions come last here as well, matching where they are handled in the subscribe
                // branch.
                if (RulesConfig != null)
                {
                    RulesConfig.Actions.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Actions_OnPropertyChanging));
                    foreach (Properties.Action action in RulesConfig.Actions)
                    {
                        if (action == null) continue;
                        action.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(Rule_OnPropertyChanged));
                        action.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Rule_PropertyChanging));
                        action.ConnectorsTo.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(Action_ConnectorsTo_OnPropertyChanging));
                        action.ConnectorsTo.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ConnectorsTo_OnCollectionChanged));
                    }
                    RulesConfig.Actions.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Action_CollectionChanged));
                }
            }
        }
    }
}
