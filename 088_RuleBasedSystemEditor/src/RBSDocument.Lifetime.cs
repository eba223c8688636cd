using System;
using System.Linq;
using Editors;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.Tag;
using RuleBasedSystemEditor.Objects;
using RuleBasedSystemEditor.Properties;

namespace RuleBasedSystemEditor
{
	public partial class RBSDocument : AbstractDocument, IReferencedObject
	{
    public RBSDocument()
    {
      Y91TM6JqaH3 = -1;
    }

    /// <summary>
    /// Checks are ordered, so an id found in several collections maps to the first match; an id
    /// found in none falls back to a condition, and a missing rules configuration gives no
    /// diagram.
    /// </summary>
    private DiagramTypesEnum GetCurrentDiagramType(Guid id)
		{
			if (RulesConfig == null)
				return DiagramTypesEnum.None;
			else if (RulesConfig.LogicalOperators.FirstOrDefault(lo => lo.Id == id) != null)
				return DiagramTypesEnum.LogicalOperators;
			else if (RulesConfig.Actions.FirstOrDefault(action => action.Id == id) != null)
				return DiagramTypesEnum.Actions;	
			else if (RulesConfig.FlowchartRules.FirstOrDefault(action => action.Id == id) != null)
				return DiagramTypesEnum.Rules;
			else if (RulesConfig.Goals.FirstOrDefault(i => i.Id == id) != null)
				return DiagramTypesEnum.Goal;
    else
      return DiagramTypesEnum.Conditional;
    }

    protected override void Dispose(bool disposing)
		{
			// A second call returns at once, so the configurations are never disposed twice.
			if (MwMTMUUpggy)
				return;
			if (HL7TMicFy6L)
				return;
			if (disposing)
			{
				// Each configuration is disposed and then set to null, so later null checks see
				// the document as released.
				if (RuleSetsConfig != null)
				{
					RuleSetsConfig.Dispose(disposing);
					RuleSetsConfig = null;
				}
				if (RulesConfig != null)
				{
					RulesConfig.Dispose(disposing);
					RulesConfig = null;
				}
				if (FactsConfig != null)
				{
					FactsConfig.Dispose(disposing);
					FactsConfig = null;
				}
				if (vfATM3w9NhU != null)
				{
					vfATM3w9NhU.Clear();
					vfATM3w9NhU = null;
				}
				if (wZaTMTWud8l != null)
				{
					wZaTMTWud8l.Clear();
					wZaTMTWud8l = null;
				}
				if (eF0TMcYRBdp != null)
				{
					eF0TMcYRBdp.Clear();
					eF0TMcYRBdp = null;
				}
			}
      base.Dispose(disposing);
      // Set only after the base class has run its own disposal.
      MwMTMUUpggy = true;
      HL7TMicFy6L = false;
    }

		public delegate void RbsUpdateStatusHandler(string path, int newStatus);
	}
}
