/*
 * Keeps a rule-based system document subscribed to the items of its rule collections and reports
 * each edit as a named change. Rules_CollectionChanged wires or unwires each Action or Rule added
 * to or removed from the rules collection. For a rule it also wires the rule's Expressions
 * collection, whose changes reach RulesExpressions_CollectionChanged, which in turn wires each
 * RuleExpression and its ConnectorsTo collection. Each handler ends by calling SetChanging or
 * SetChanged with a fixed name that tells which collection or item raised the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Editors;
using Kernel;
using Kernel.Tag;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using RuleBasedSystemEditor.Properties;

namespace RuleBasedSystemEditor
{
        public partial class RBSDocument : AbstractDocument, IReferencedObject

        {
            /// <summary>
            /// Returns the document's Path unchanged.
            /// </summary>
            string getFilePath()
            {
                return this.Path;
            }

            /// <summary>
            /// Only a rule set whose Type is 1 can be advanced; for any other Type this returns
            /// false whatever _isAdvancedRuleSet holds.
            /// </summary>
            bool getIsAdvancedRuleSet()
            {
                if (this.Type == (int)RBSType.RULE)
                {
                    return _isAdvancedRuleSet;
                }

                return false;
            }

            void RulesExpressions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {

                // Add, Remove and Replace adjust subscriptions; a Replace wires the new items and
                // unwires the old ones that it does not put back. Move and Reset do no subscription
                // work but still reach SetChanged below.
                if ((e.Action == NotifyCollectionChangedAction.Add) || (e.Action == NotifyCollectionChangedAction.Remove) || (e.Action == NotifyCollectionChangedAction.Replace))
                {
                    // The enumerator is walked by hand and disposed in a finally block, as a
                    // foreach loop would do, so disposal happens even if a registration throws.
                    IEnumerator En;
                    if (e.Action != NotifyCollectionChangedAction.Remove)
                    {
                        // NewItems is filled for Add and Replace, the only actions that reach this
                        // branch.
                        En = e.NewItems.GetEnumerator();
                        try
                        {
                            while (En.MoveNext())
                            {
                                Properties.RuleExpression Exp = En.Current as RuleExpression;

                                if (Exp != null)
                                {
                                    // Each expression gets the same property handlers that actions
                                    // and rules use, plus two on its ConnectorsTo collection, so
                                    // connector edits are reported under "RuleExpression" through
                                    // Connector_PropertyChanging.
                                    Exp.RegisterOnPropertyChanged(ActionsProperty_Changed);
                                    Exp.RegisterOnPropertyChanging(ActionsProperty_Changing);
                                    Exp.ConnectorsTo.RegisterOnPropertyChanging(Connector_PropertyChanging);
                                    Exp.ConnectorsTo.RegisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
                                }
                            }
                        }
                        finally
                        {
                            IDisposable disposable = En as IDisposable;
                            if (disposable != null) disposable.Dispose();
                        }
                    }

                    // Only Remove and Replace get here, and both fill OldItems.
                    if (e.Action != NotifyCollectionChangedAction.Add)
                    {
                        En = e.OldItems.GetEnumerator();
                        try
                        {
                            while (En.MoveNext())
                            {
                                Properties.RuleExpression Exp = En.Current as RuleExpression;

                                // An expression that appears in both OldItems and NewItems of a
                                // Replace keeps its handlers. For a Replace of A with B, B is
                                // wired above and A is unwired here; if A is put back in its own
                                // place, A is skipped here.
                                if (Exp != null && (e.NewItems == null || !e.NewItems.Contains(Exp)))
                                {
                                    // Handlers are detached in the reverse of the order they were
                                    // attached: the connector collection first, then the
                                    // expression itself.
                                    Exp.ConnectorsTo.UnregisterOnPropertyChanging(Connector_PropertyChanging);
                                    Exp.ConnectorsTo.UnregisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
                                    Exp.UnregisterOnPropertyChanging(ActionsProperty_Changing);
                                    Exp.UnregisterOnPropertyChanged(ActionsProperty_Changed);
                                }
                            }
                        }
                        finally
                        {
                            IDisposable disposable = En as IDisposable;
                            if (disposable != null) disposable.Dispose();

                        }
                    }
                }

                // The name "RulesExpressions" sets expression-list edits apart from the "Rules"
                // name used for the outer rules collection.
                SetChanged("RulesExpressions");
            }

            /// <summary>
            /// Maps a changing notice on a rule's expression list to one of two names. The property
            /// names "Remove" and "RemoveAt" give "RulesExpression_Remove". Any other name, such as
            /// "Insert" or "Clear", gives "RulesExpression_Add".
            /// </summary>
            void RulesExpression_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
            {
                if ((e.PropertyName == "Remove") || (e.PropertyName == "RemoveAt"))
                {
                    SetChanging("RulesExpression_Remove");
                    return;
                }

                else
                {
                    SetChanging("RulesExpression_Add");
                }

            }

            /// <summary>
            /// The rules collection can hold both Action and Rule items, so each item is tried as
            /// each type. Only Add and Remove change subscriptions; Replace, Move and Reset go
            /// straight to SetChanged.
            /// </summary>
            void Rules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if ((e.Action == NotifyCollectionChangedAction.Add) || (e.Action == NotifyCollectionChangedAction.Remove))
                {
                    // The enumerator is taken from NewItems for Add and from OldItems for Remove,
                    // and the two branches below then run one at a time on that same enumerator.
                    System.Collections.IEnumerator En;
                    if (e.Action == NotifyCollectionChangedAction.Add)
                        En = e.NewItems.GetEnumerator();
                    else
                        En = e.OldItems.GetEnumerator();
                  

                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        try
                        {
                            while (En.MoveNext())
                            {
                                object rn = En.Current;



                                RuleBasedSystemEditor.Properties.Action A;

                                // The item is tried as an Action first; only when that cast fails
                                // is it tried as a Rule. Items of neither type are skipped without
                                // error.
                                A = rn as Properties.Action;

                                if (A != null)
                                {
                                    A.RegisterOnPropertyChanged(ActionsProperty_Changed);
                                    A.RegisterOnPropertyChanging(ActionsProperty_Changing);
                                    // An action's connector collection reports through
                                    // ActionChanging, so its edits are named "Action", whereas
                                    // expression connectors are named "RuleExpression".
                                    A.ConnectorsTo.RegisterOnPropertyChanging(ActionChanging);
                                    A.ConnectorsTo.RegisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
                                    
                                }
                                else
                                {
                                    Properties.Rule R = rn as Properties.Rule;
                                    
                                    if (R != null)
                                    {
                                        R.RegisterOnPropertyChanged(ActionsProperty_Changed);
                                        R.RegisterOnPropertyChanging(ActionsProperty_Changing);
                                        // Only the rule's Expressions collection is wired here.
                                        // Expressions enter the wiring when that collection later
                                        // raises Add or Replace to
                                        // RulesExpressions_CollectionChanged.
                                        R.Expressions.RegisterOnCollectionChanged(RulesExpressions_CollectionChanged);
                                        R.Expressions.RegisterOnPropertyChanging(RulesExpression_PropertyChanging);
                                    }
                                }
                              

                                
                            }
                        }
                        finally
                        {
                            IDisposable disposable = En as IDisposable;
                            if (disposable != null) disposable.Dispose();
                        }
                    }

                    // The Remove branch undoes each subscription made in the Add branch for the
                    // same item type. An item that is removed without having been wired is still
                    // passed to each Unregister call.
                    if (e.Action == NotifyCollectionChangedAction.Remove)
                    {
                        try
                        {
                            while (En.MoveNext())
                            {
                                object rn = En.Current;
                                Properties.Action A;

                                A = rn as RuleBasedSystemEditor.Properties.Action;

                                if (A != null)
                                {
                                    A.UnregisterOnPropertyChanging(ActionsProperty_Changing);
                                    A.ConnectorsTo.UnregisterOnPropertyChanging(ActionChanging);
                                    A.ConnectorsTo.UnregisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
                                    A.UnregisterOnPropertyChanged(ActionsProperty_Changed);
                                }
                                else
                                {
                                    // The rule cast is written as Rule here and as Properties.Rule
                                    // in the Add branch. Both must name the same type for removal
                                    // to match the earlier registration.
                                    Rule R1 = rn as Rule;
                                    if (R1 != null)
                                    {
                                        R1.UnregisterOnPropertyChanged(ActionsProperty_Changed);
                                        R1.UnregisterOnPropertyChanging(ActionsProperty_Changing);
                                        R1.Expressions.UnregisterOnCollectionChanged(RulesExpressions_CollectionChanged);
                                        R1.Expressions.UnregisterOnPropertyChanging(RulesExpression_PropertyChanging);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            IDisposable disposable = En as IDisposable;
                            if (disposable != null) disposable.Dispose();
                        }
                    }
                }
                // Runs after the subscriptions are updated, and for every action, including those
                // that changed none.
                SetChanged("Rules");
            }

            /// <summary>
            /// Uses the same split as RulesExpression_PropertyChanging: "Remove" and "RemoveAt"
            /// give "Rules_Remove", and any other property name gives "Rules_Add".
            /// </summary>
            void Rules_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
            {
                if ((e.PropertyName == "Remove") || (e.PropertyName == "RemoveAt"))
                {
                    SetChanging("Rules_Remove");
                    return;
                }

                SetChanging("Rules_Add");

            }

            /// <summary>
            /// Registered on each action's ConnectorsTo collection; the event details are ignored
            /// and only the fixed name "Action" is passed on.
            /// </summary>
            void ActionChanging(object sender, PropertyChangingEventArgs e)
            {
                 SetChanging("Action");
            }

            /// <summary>
            /// Registered on each rule expression's ConnectorsTo collection; any property name
            /// results in "RuleExpression".
            /// </summary>
            void Connector_PropertyChanging(object sender, PropertyChangingEventArgs e)
            {
                    SetChanging("RuleExpression");
            }

            /// <summary>
            /// Passes the fixed name "LogicalOperator" whatever the sender or property.
            /// </summary>
            void x1_PropertyChanging(object sender, PropertyChangingEventArgs e)
            {
                    SetChanging("LogicalOperator");
            }

            /// <summary>
            /// Passes the fixed name "FlowchartRules" for any changing notice it receives.
            /// </summary>
            void FlowchartRules_PropertyChanging(object sender, PropertyChangingEventArgs e)
            {
                SetChanging("FlowchartRules");
            }


        }

}
