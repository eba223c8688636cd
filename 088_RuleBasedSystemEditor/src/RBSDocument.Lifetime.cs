/*
 * Builds the rule-based system document in its initial state, classifies a diagram element id by
 * searching the rules configuration, and tears the document down on disposal. Disposal releases
 * the rule-set, rules and facts configurations and drops the diagram caches before the base
 * teardown runs. Because RulesConfig is nulled during disposal, later classification calls return
 * None.
 */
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
      _type = -1;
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
			if (_isDisposed)
				return;
			// While loading, this returns before base.Dispose and before _isDisposed is set, so
			// nothing is released and a later call still performs the full teardown.
			if (_isLoading)
				return;
			if (disposing)
			{
				// Each configuration receives the same disposing flag and is then nulled, so the
				// null checks make repeat passes harmless.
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
				// The diagram caches are only cleared and dropped; their items are not disposed
				// here.
				if (_diagramItems != null)
				{
					_diagramItems.Clear();
					_diagramItems = null;
				}
				if (_connectorInfos != null)
				{
					_connectorInfos.Clear();
					_connectorInfos = null;
				}
				if (_diagramItemsByPage != null)
				{
					_diagramItemsByPage.Clear();
					_diagramItemsByPage = null;
				}
			}
      // The base teardown runs on both the disposing and finalizer paths, and the flags change
      // only after it returns.
      base.Dispose(disposing);
      _isDisposed = true;
      _isLoading = false;
    }

		public delegate void RbsUpdateStatusHandler(string path, int newStatus);
	}
}
