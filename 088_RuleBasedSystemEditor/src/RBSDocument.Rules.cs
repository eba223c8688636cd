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
        #region Other names of the document's fields

        private int Y91TM6JqaH3 { get => _type; set => _type = value; }
        private bool KlFTMfoabpx => _isAdvancedRuleSet;
        private Properties.RuleSetsConfig I2tTMMEgKSM => _ruleSetsConfig;
        private Properties.FactsConfig vpaTM446eQx => _factsConfig;
        private Properties.RulesConfig pHcTMO4MYTq => _rulesConfig;
        private List<IDiagramItem> vfATM3w9NhU { get => _diagramItems; set => _diagramItems = value; }
        private Dictionary<Guid, PHIObservableCollection<SvConnectorInfo>> wZaTMTWud8l { get => _connectorInfos; set => _connectorInfos = value; }
        private Dictionary<int, List<IDiagramItem>> eF0TMcYRBdp { get => _diagramItemsByPage; set => _diagramItemsByPage = value; }
        private bool LnYTMLDxqk4 { get => _isReplacing; set => _isReplacing = value; }
        private bool ojsTM82lmhL { get => _needReloadView; set => _needReloadView = value; }
        private bool HL7TMicFy6L { get => _isLoading; set => _isLoading = value; }
        private static RbsUpdateStatusHandler aESTszFFuon => RbsUpdateStatusEvent;

        /// <summary>
        /// Set once the document is disposed.
        /// </summary>
        private bool MwMTMUUpggy;

        /// <summary>
        /// Set when a rule's RuleStatus changes; Save then reports the new status once.
        /// </summary>
        private bool d7OTMSdg54K;

        /// <summary>
        /// The kind of build and save the document takes: a rules document is RULES whatever rule
        /// status it shows; the other kinds keep their fixed status (0 rule set, 1 fact, 7
        /// assertions).
        /// </summary>
        private int MRTTMstMduk => _type == (int)RBSType.RULE ? (int)RBSStatus.RULES : _status;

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
