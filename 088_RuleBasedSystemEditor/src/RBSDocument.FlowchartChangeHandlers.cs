/*
 * Turns change events from the document's goals, logical operators and flowchart rules into
 * SetChanging and SetChanged calls that name the affected part. Each changing handler picks an add
 * or remove name from the event's property name. The collection-changed handlers for logical
 * operators and flowchart rules register handlers on added items and unregister the same handlers
 * on removed items. This lets each item's own property events, and its ConnectorsTo collection's
 * events, reach the document. ConnectorsTo collection changes from every such item go to one
 * handler that reports "Connectors".
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections.Specialized;
using Kernel.Tag;
using Kernel;
using ConfigSuite;
using Editors;
using RuleBasedSystemEditor.Properties;


namespace RuleBasedSystemEditor

{
	public partial class RBSDocument : Editors.AbstractDocument, Kernel.Tag.IReferencedObject

	{




		#region Goals
		
		/// <summary>
		/// Reports "Goals" whatever property name the event carries.
		/// </summary>
		private void HandleOnPropertyChangingGoals(object sender, PropertyChangingEventArgs e)
		{
			SetChanging("Goals");
		}
		#endregion		
		#region Connectors
		
		/// <summary>
		/// Shared by the ConnectorsTo collection of every operator and rule registered below, so a
		/// change in any of them reports only "Connectors".
		/// </summary>
		private void HandleOnCollectionChangedConnectors(object sender, NotifyCollectionChangedEventArgs e)
		{
			SetChanged("Connectors");
		}
		#endregion		
		#region LogicalOperators
		
		private void HandleOnPropertyChangingLogicalOperators(object sender, PropertyChangingEventArgs e)
		{
			// Only "Remove" and "RemoveAt" select the removal name; any other property name,
			// including null, selects the add name.
			if (e.PropertyName == "Remove" || e.PropertyName == "RemoveAt")
			{
			SetChanging("LogicalOperator_Remove");
			}
			else
			{
			SetChanging("LogicalOperator_Add");
			}
		}
		
		private void HandleOnCollectionChangedLogicalOperators(object sender, NotifyCollectionChangedEventArgs e)
		{
		    // Only the Add and Remove actions change registrations; for Replace, Move or Reset no
		    // item is registered or unregistered, but SetChanged still runs.
		    if (e.Action == NotifyCollectionChangedAction.Add)
		    {
				// OfType skips any item that is not a LogicalOperator.
				foreach(RuleBasedSystemEditor.Properties.LogicalOperator registeredObject in e.NewItems.OfType<RuleBasedSystemEditor.Properties.LogicalOperator>())
				{
					registeredObject.RegisterOnPropertyChanging(ActionsProperty_Changing);
					registeredObject.ConnectorsTo.RegisterOnPropertyChanging(x1_PropertyChanging);
					registeredObject.RegisterOnPropertyChanged(ActionsProperty_Changed);
					registeredObject.ConnectorsTo.RegisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
				}
		    }
			// These four unregistrations mirror the four registrations above, so the two lists
			// must be kept matching.
			if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				foreach(RuleBasedSystemEditor.Properties.LogicalOperator registeredObject in e.OldItems.OfType<RuleBasedSystemEditor.Properties.LogicalOperator>())
				{
					registeredObject.UnregisterOnPropertyChanging(ActionsProperty_Changing);
					registeredObject.ConnectorsTo.UnregisterOnPropertyChanging(x1_PropertyChanging);
					registeredObject.UnregisterOnPropertyChanged(ActionsProperty_Changed);
					registeredObject.ConnectorsTo.UnregisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
				}
			}
			// Runs for every action, after registrations are adjusted.
			SetChanged("LogicalOperators");
		}
		#endregion		
		#region FlowchartRules
		
		private void HandleOnPropertyChangingFlowchartRules(object sender, PropertyChangingEventArgs e)
		{
			if (e.PropertyName == "Remove" || e.PropertyName == "RemoveAt")
			{
			SetChanging("FlowchartRules_Remove");
			}
			else
			{
			SetChanging("FlowchartRules_Add");
			}
		}
		
		private void HandleOnCollectionChangedFlowchartRules(object sender, NotifyCollectionChangedEventArgs e)
		{
		    if (e.Action == NotifyCollectionChangedAction.Add)
		    {
				foreach(RuleBasedSystemEditor.Properties.FlowchartRule registeredObject in e.NewItems.OfType<RuleBasedSystemEditor.Properties.FlowchartRule>())
				{
					registeredObject.RegisterOnPropertyChanging(ActionsProperty_Changing);
					// Rules send ConnectorsTo changing events to FlowchartRules_PropertyChanging,
					// while operators use x1_PropertyChanging.
					registeredObject.ConnectorsTo.RegisterOnPropertyChanging(FlowchartRules_PropertyChanging);
					registeredObject.RegisterOnPropertyChanged(ActionsProperty_Changed);
					registeredObject.ConnectorsTo.RegisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
				}
		    }
			if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				foreach(RuleBasedSystemEditor.Properties.FlowchartRule registeredObject in e.OldItems.OfType<RuleBasedSystemEditor.Properties.FlowchartRule>())
				{
					registeredObject.UnregisterOnPropertyChanging(ActionsProperty_Changing);
					registeredObject.ConnectorsTo.UnregisterOnPropertyChanging(FlowchartRules_PropertyChanging);
					registeredObject.UnregisterOnPropertyChanged(ActionsProperty_Changed);
					registeredObject.ConnectorsTo.UnregisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
				}
			}
			SetChanged("FlowchartRules");
		}
		#endregion		
		#region GoalsCollection
		
		private void HandleOnPropertyChangingGoalsCollection(object sender, PropertyChangingEventArgs e)
		{
			// Same name rule as for logical operators, with "Goals_" names.
			if (e.PropertyName == "Remove" || e.PropertyName == "RemoveAt")
			{
			SetChanging("Goals_Remove");
			}
			else
			{
			SetChanging("Goals_Add");
			}
		}
		#endregion		
}
 }
