using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Collections;
using Kernel.Helpers;
using RuleBasedSystemEditor.Objects;
using RuleBasedSystemEditor.Properties;

namespace RuleBasedSystemEditor
{
    public partial class RBSDocument
    {
        #region Document state

        /// <summary>
        /// Set once the document is disposed.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Set when a rule's RuleStatus changes; Save then reports the new status once.
        /// </summary>
        private bool _ruleStatusChanged;

        /// <summary>
        /// The kind of build and save the document takes: a rules document is RULES whatever rule
        /// status it shows; the other kinds keep their fixed status (0 rule set, 1 fact, 7
        /// assertions).
        /// </summary>
        private int BuildStatus => _type == (int)RBSType.RULE ? (int)RBSStatus.RULES : _status;

        #endregion

        /// <summary>
        /// The status a document of each kind holds (Kernel.Helpers.RbsStatus); a rules document
        /// holds its rule status.
        /// </summary>
        public static class DocumentStatus
        {
            public const int RULESET = (int)RbsStatus.RuleSets;
            public const int FACT = (int)RbsStatus.Fact;
            public const int RULE = (int)RbsStatus.RuleComplete;
            public const int NA = (int)RbsStatus.Assertion;
        }

        private enum RBSType
        {
            SETS = RbsTypes.RuleSets,
            RULE = RbsTypes.Rules,
            FACT = RbsTypes.Fact,
        }

        private enum RBSStatus
        {
            SETS = RbsStatus.RuleSets,
            RULES = RbsStatus.RuleNotConfigured,
        }
    }
}
