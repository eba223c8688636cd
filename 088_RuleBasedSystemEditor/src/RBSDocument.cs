/*
 * Holds a serializable rule-based-system document, persisting its type, status, per-type config
 * objects, advanced flag and data type under fixed DataMember names. Setting Type creates a new
 * config object for the matching type. Setting Status coerces the value for some types, copies
 * high statuses into the rules config, then calls SetChanged and raises a static status event. The
 * remaining fields are runtime flags and caches that are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Editors;
using Kernel.Collections;
using Kernel.Tag;
using RuleBasedSystemEditor.Objects;

namespace RuleBasedSystemEditor
{
	[DataContract(Namespace = "RuleBasedSystemEditor", Name = "RBSDocument")]
	public partial class RBSDocument : AbstractDocument, IReferencedObject
	{
		/// <summary>
		/// The DataMember names form the serialized contract, so renaming one stops existing
		/// documents from loading that value.
		/// </summary>
		[DataMember(Name = "Type")]
		private int _type;

		[DataMember(Name = "Status")]
		private int _status;

		[DataMember(Name = "RuleSetsConfig")]
		private Properties.RuleSetsConfig _ruleSetsConfig;

		[DataMember(Name = "FactsConfig")]
		private Properties.FactsConfig _factsConfig;

		[DataMember(Name = "RulesConfig")]
		private Properties.RulesConfig _rulesConfig;

		[DataMember(Name = "AssertionsConfig")]
		private Properties.AssertionsConfig _assertionsConfig;

		[DataMember(Name = "IsAdvancedRuleSet")]
		private bool _isAdvancedRuleSet;

		[DataMember(Name = "RuleSetDataType")]
		private int _ruleSetDataType;

		/// <summary>
		/// Fields from here on have no DataMember attribute, so the data contract serializer
		/// neither writes nor restores them.
		/// </summary>
		private bool _isLoading;
		private bool _isReplacing;
		private bool _needReloadView;
		private List<IDiagramItem> _diagramItems;
		private Dictionary<Guid, PHIObservableCollection<Properties.SvConnectorInfo>> _connectorInfos;
		private Dictionary<int, List<IDiagramItem>> _diagramItemsByPage;
		private bool _isInitialized;
		private bool _isRefreshing;

		public static event RbsUpdateStatusHandler RbsUpdateStatusEvent;

		public bool IgnoreFactDocument
		{
			get
			{
				// True only for fact documents whose Name is something other than "Fact".
				return Type == (int)RBSType.FACT && Name != "Fact";
			}
		}

		public int Type
		{
			get { return _type; }
			set
			{
				// Returning early means that assigning the current type again keeps its existing
				// config object.
				if (_type == value)
					return;

				_type = value;

				// Each check is independent. A matching type replaces its config with a new empty
				// one, and the configs of other types are left untouched.
				if (_type == (int)RBSType.RULE)
				{
					RulesConfig = new Properties.RulesConfig();

				}

				if (_type == (int)Kernel.Helpers.RbsTypes.Assertions)
				{
                    AssertionsConfig = new Properties.AssertionsConfig();

				}

				if (_type == (int)RBSType.FACT)
				{
                    FactsConfig = new Properties.FactsConfig();

				}

				if (_type == (int)RBSType.SETS)
				{
                    RuleSetsConfig = new Properties.RuleSetsConfig();

				}

				SetChanged("Type");
			}
		}

		public int Status
		{
			get
			{
				return _status;
			}
			set
			{
				// Set documents always store 0 and fact documents always store 1, whatever the
				// caller passes. For example, setting 3 on a fact document stores 1.
				if (Type == (int)RBSType.SETS)
					value = 0;

				if (Type == (int)RBSType.FACT)
					value = 1;

				if (_status == value)
					return;

				_status = value;

				// Only statuses above 1 are mirrored into RulesConfig.RuleStatus, and only when a
				// rules config exists.
				if (_status > 1)
				{
                    if (RulesConfig != null)
                        RulesConfig.RuleStatus = _status;
                }

				SetChanged("Status");

				// The static event is copied to a local, so the null check and the call use the
				// same handler list. Handlers receive the document Path and the coerced value.
				var lambda = RbsUpdateStatusEvent;

				if (lambda != null)
				{
					lambda(Path, value);
					return;
				}
            }
		}

		public bool IsAdvancedRuleSet
		{
			get { return _isAdvancedRuleSet; }
			set
			{
				_isAdvancedRuleSet = value;
			}
		}

		public int RuleSetDataType
		{
			get { return _ruleSetDataType; }
			set
			{
				_ruleSetDataType = value;
			}
		}

		public Properties.RuleSetsConfig RuleSetsConfig
		{
			get { return _ruleSetsConfig; }
			set
			{
				_ruleSetsConfig = value;
			}
		}

        public Properties.FactsConfig FactsConfig
        {
            get { return _factsConfig; }
            set
            {
                _factsConfig = value;
            }
        }

        public Properties.RulesConfig RulesConfig
        {
            get { return _rulesConfig; }
            set
            {
                _rulesConfig = value;
            }
        }

        public Properties.AssertionsConfig AssertionsConfig
        {
			get { return _assertionsConfig; }
			set
			{
				_assertionsConfig = value;
			}
		}

		public bool IsReplacing
		{
			get { return _isReplacing; }
		}

		public bool CanSaveAs
		{
			get
			{
				return Type == (int)RBSType.RULE;
			}
		}

		public bool NeedReloadView
		{
			get { return _needReloadView; }
			set
			{
				_needReloadView = value;
			}
		}
	}
}
