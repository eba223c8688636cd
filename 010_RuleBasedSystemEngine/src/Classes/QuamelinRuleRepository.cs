/*
 * Turns queued QuamelinRule items into NRules rule definitions. Callers queue rules with
 * AddQuamelinRule and then call LoadRules, which builds each rule with a RuleBuilder and adds it
 * to the single rule set that GetRuleSets hands out. Rules queued after LoadRules stay out of the
 * set until LoadRules runs again, and each run builds and adds every queued rule once more, since
 * the queue is never cleared.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;

using NRules.RuleModel;
using NRules.RuleModel.Builders;

using Kernel.Helpers;

namespace RuleBasedSystemEngine.Classes
{
    /// <summary>
    /// Holds one NRules rule set named after the repository and fills it from the queued
    /// QuamelinRule items.
    /// </summary>
    public class QuamelinRuleRepository : IRuleRepository
    {
        private String _name;
        private readonly IRuleSet _ruleSet;
        /// <summary>
        /// Stays null until the first AddQuamelinRule, so LoadRules with nothing queued adds no
        /// rules.
        /// </summary>
        private List<QuamelinRule> _quamelinRules;

        public QuamelinRuleRepository(string name)
        {
            _name = name;
            _ruleSet = new RuleSet(_name);
        }

        public void AddQuamelinRule(QuamelinRule quamelinRule)
        {
            if (_quamelinRules == null)
            {
                _quamelinRules = new List<QuamelinRule>();
            }

            _quamelinRules.Add(quamelinRule);
        }

        public IEnumerable<IRuleSet> GetRuleSets()
        {
            // Callers always see exactly one set, however many rules it holds.
            return new[] { _ruleSet };
        }

        public void LoadRules()
        {
            if (_quamelinRules != null)
            {
                foreach (var quamelinRule in _quamelinRules)
                {
                    IRuleDefinition rule = BuildRule(quamelinRule.Name, quamelinRule.Priority, quamelinRule.LeftConditions, quamelinRule.RightActions, quamelinRule.ActionType);
                    _ruleSet.Add(new[] { rule });
                }
            }
        }

        /// <summary>
        /// Patterns are keyed by Type.Name, the short name without namespace, and each pattern is
        /// also given that name as its identifier.
        /// </summary>
        private IRuleDefinition BuildRule(String ruleName, Int32 priority, List<LambaExpressionItem> leftConditions, List<LambaExpressionItem> rightActions, Type actionType)
        {
            var builder = new RuleBuilder();

            builder.Name(ruleName);
            builder.Priority(priority);

            if (leftConditions != null)
            {
                // Shared across all conditions of this rule, so a type named by several conditions
                // yields one left-hand-side pattern that each of those conditions narrows further.
                var patterns = new Dictionary<String, PatternBuilder>();

                foreach (var condition in leftConditions)
                {
                    PatternBuilder patternBuilder = null;

                    // Each type gets one pattern shared by all conditions, but only the last builder
                    // looked up is kept to receive the condition.
                    foreach (var type in condition.Types)
                    {
                        if (!patterns.TryGetValue(type.Name, out patternBuilder))
                        {
                            patternBuilder = builder.LeftHandSide().Pattern(type, type.Name);
                            patterns.Add(type.Name, patternBuilder);
                        }
                    }

                    if (actionType != null)
                    {
                        // When an action type is given, its single pattern is shared by every condition
                        // and takes the condition in place of the fact types.
                        if (!patterns.TryGetValue(actionType.Name, out patternBuilder))
                        {
                            patternBuilder = builder.LeftHandSide().Pattern(actionType, actionType.Name);
                            patterns.Add(actionType.Name, patternBuilder);
                        }
                    }

                    // Example: with no action type, a condition whose Types are [Order, Customer]
                    // creates both patterns but attaches its expression to Customer only; a
                    // condition with an empty Types list and no action type leaves patternBuilder
                    // null and is skipped.
                    if (patternBuilder != null)
                    {
                        patternBuilder.Condition(condition.Expression);
                    }
                }
            }

            if (rightActions != null)
            {
                foreach (var action in rightActions)
                {
                    // Each action expression becomes its own right-hand-side action, in list
                    // order.
                    builder.RightHandSide().Action(action.Expression);
                }
            }

            // A null condition or action list leaves that side of the built rule without entries.
            return builder.Build();
        }
    }
}
