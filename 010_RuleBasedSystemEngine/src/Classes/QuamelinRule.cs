/*
 * Plain data holders for rules. QuamelinDocumentRule groups Rule items under a name and priority,
 * and counts as a block whenever BlockConnectors is non-null. QuamelinRule carries the name,
 * priority, condition and action expression lists and optional action type that
 * QuamelinRuleRepository turns into one NRules rule definition.
 */
using System;
using System.Collections.Generic;
using RuleBasedSystemEditor.Properties;

namespace RuleBasedSystemEngine.Classes
{
    public class QuamelinDocumentRule
    {
        public string Name { get; set; }
        public int Priority { get; set; }
        public List<Rule> Rules { get; set; }
        public List<SvConnectorsTo> BlockConnectors { get; set; }
        /// <summary>
        /// An empty but non-null connector list still makes the document a block.
        /// </summary>
        public bool IsBlock => BlockConnectors != null;

        public QuamelinDocumentRule(string name, int priority, List<SvConnectorsTo> blockConnectors)
        {
            Name = name;
            Priority = priority;
            BlockConnectors = blockConnectors;
        }

        /// <summary>
        /// Rules stays null until the first call; later calls append, keeping earlier rules and any
        /// duplicates.
        /// </summary>
        public void AddRules(List<Rule> rules)
        {
            if (Rules == null)
            {
                Rules = new List<Rule>();
            }

            Rules.AddRange(rules);
        }
    }

    public class QuamelinRule
    {
        public string Name { get; set; }

        public Int32 Priority { get; set; }

        public List<LambaExpressionItem> LeftConditions { get; set; }

        public List<LambaExpressionItem> RightActions { get; set; }

        public Type ActionType { get; set; }


        public QuamelinRule(String name, Int32 priority, List<LambaExpressionItem> leftConditions, List<LambaExpressionItem> rightActions, Type actionType)
        {
            Name = name;
            Priority = priority;

            LeftConditions = leftConditions;
            RightActions = rightActions;
            ActionType = actionType;
        }
    }
}
