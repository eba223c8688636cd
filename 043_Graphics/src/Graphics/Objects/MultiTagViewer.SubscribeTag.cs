/*
 * Subscribes and unsubscribes the tag-change events for one item of the multi-tag viewer, based on
 * what kind of graphic object the item holds. SubscribeTag picks out each bound logical expression
 * whose source is not the bare "val" and passes it to SubscribeExpression with a numeric attribute
 * code: 0 for text or value, 1 for the data source, background or image, 2 for selected index, 3
 * for selected item and 8 for foreground. Dynamic combo box items go through BindTagEvents with
 * code 6 instead. SubscribeExpression records the events it creates in eventsByItemKey, keyed by
 * item ID and attribute code, so a later call with activate false can find and unsubscribe those
 * same events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using global::Kernel.Engine;
using global::Kernel.Helpers;
using global::Kernel.Logic;
using global::Kernel.Messages;
using global::Kernel.Tag;

namespace Graphics.Objects
{
	/// <summary>
	/// Represents Multitag viewer
	/// </summary>
	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
	{
		/// <summary>
		/// Subscribe tag for MultiTagViewerItem
		/// </summary>
		/// <param name="e">The engine</param>
		/// <param name="activate">Indicator of object activation</param>
		/// <param name="item">The item</param>
		/// <param name="handler">The handler</param>
		/// <param name="aux">The auxiliary</param>
		/// <param name="line">The line to read</param>
		public void SubscribeTag(IEngine e, bool activate, MultiTagViewerItem item, IEventHandler handler, string aux, int line)
		{
			// Items without a graphic object are skipped entirely, so columnVisibility is also
			// left untouched for them.
			if (item.GraphicObject == null)
				return;

			// For every kind except images, a dynamic data source takes precedence: the background
			// and foreground colour expressions are subscribed only when no dynamic source
			// expression exists.
			if (!(item.GraphicObject is ItemObjects.GItemImage))
			{
				// Dynamic DataBinding source
				if (item.DynamicSource != null && item.DynamicSource.LogicalExpr != null)
					SubscribeExpression(item.DynamicSource.LogicalExpr, activate, item, this, aux, 1, line);
				else
				{
					//Dynamic background color
					if (item.BackgroundDynamicSource.LogicalExpr != null)
						SubscribeExpression(item.BackgroundDynamicSource.LogicalExpr, activate, item, this, aux, 1, line);

					// Dynamic foreground color
					if (item.ForegroundDynamicSource.LogicalExpr != null)
						SubscribeExpression(item.ForegroundDynamicSource.LogicalExpr, activate, item, this, aux, 8, line);
				}
			}

			if (item.GraphicObject is ItemObjects.GItemText)
			{
				// Text bound to exactly "val" needs no subscription; any other text expression is
				// subscribed with code 0.
				if (((ItemObjects.GItemText)item.GraphicObject).Text.LogicalExpr != null
					&& (((ItemObjects.GItemText)item.GraphicObject).Text.LogicalExpr).SourceCode != "val")
					SubscribeExpression(((ItemObjects.GItemText)item.GraphicObject).Text.LogicalExpr, activate, item, this, aux, 0, line);
			}
			else if (item.GraphicObject is ItemObjects.GItemButton)
			{
				if (((ItemObjects.GItemButton)item.GraphicObject).Text.LogicalExpr != null
					&& (((ItemObjects.GItemButton)item.GraphicObject).Text.LogicalExpr).SourceCode != "val")
					SubscribeExpression(((ItemObjects.GItemButton)item.GraphicObject).Text.LogicalExpr, activate, item, this, aux, 0, line);
			}
			else if (item.GraphicObject is ItemObjects.GItemImage)
			{
				// Images skip the block above, so their dynamic image expression is the only thing
				// registered under code 1 for the item.
				if (((ItemObjects.GItemImage)item.GraphicObject).DynamicImages.DynamicExpression.LogicalExpr != null
					&& (((ItemObjects.GItemImage)item.GraphicObject).DynamicImages.DynamicExpression.LogicalExpr).SourceCode != "val")
					SubscribeExpression(((ItemObjects.GItemImage)item.GraphicObject).DynamicImages.DynamicExpression.LogicalExpr, activate, item, this, aux, 1, line);
			}
			else if (item.GraphicObject is ItemObjects.GItemCheckBox)
			{
				if (((ItemObjects.GItemCheckBox)item.GraphicObject).Text.LogicalExpr != null
					&& (((ItemObjects.GItemCheckBox)item.GraphicObject).Text.LogicalExpr).SourceCode != "val")
					SubscribeExpression(((ItemObjects.GItemCheckBox)item.GraphicObject).Text.LogicalExpr, activate, item, this, aux, 0, line);

				// Text and value share code 0, so both sets of events end up in the same list
				// under one key.
				if (((ItemObjects.GItemCheckBox)item.GraphicObject).Value.LogicalExpr != null
					&& (((ItemObjects.GItemCheckBox)item.GraphicObject).Value.LogicalExpr).SourceCode != "val")
					SubscribeExpression(((ItemObjects.GItemCheckBox)item.GraphicObject).Value.LogicalExpr, activate, item, this, aux, 0, line);
			}
			else if (item.GraphicObject is ItemObjects.GItemComboBox)
			{
				ItemObjects.GItemComboBox comboBox = (ItemObjects.GItemComboBox)item.GraphicObject;

				// Dynamic items are bound by their text string through BindTagEvents rather than
				// through a logical expression.
				if (comboBox.IsDynamicItems.Value)
				{
					if (comboBox.DynamicItem.Text != "val")
						BindTagEvents(comboBox.DynamicItem.Text, activate, item, this, aux, 6, line);
				}

				bool concurrentFields = false;
				// Both expressions must exist for a clash. Sources are compared after trimming, so
				// " Tag1" and "Tag1 " count as the same; an empty source never counts as a clash.
				if (comboBox.SelectedItem.LogicalExpr != null && comboBox.SelectedIndex.LogicalExpr != null)
				{
					string selectedItemSource = comboBox.SelectedItem.LogicalExpr.SourceCode.Trim();
					concurrentFields = !string.IsNullOrEmpty(selectedItemSource)
						&& selectedItemSource == comboBox.SelectedIndex.LogicalExpr.SourceCode.Trim();
				}

				if (concurrentFields)
				{
					// On a clash neither expression is subscribed. A warning naming the parent
					// document is logged only on activation, not on deactivation.
					if (activate)
						Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new MessageData(StringTable.AbstractGObject_ConcurrencyFields, ParentDocument.Name));
				}
				else
				{
					if (comboBox.SelectedItem.LogicalExpr != null
						&& comboBox.SelectedItem.LogicalExpr.SourceCode != "val")
						SubscribeExpression(comboBox.SelectedItem.LogicalExpr, activate, item, this, aux, 3, line);

					if (comboBox.SelectedIndex.LogicalExpr != null
						&& comboBox.SelectedIndex.LogicalExpr.SourceCode != "val")
						SubscribeExpression(comboBox.SelectedIndex.LogicalExpr, activate, item, this, aux, 2, line);
				}
			}

			// Deactivation clears the cached columnVisibility; activation leaves it as it is.
			if (!activate)
			{
				columnVisibility = null;
				return;
			}
		}

		/// <summary>
		/// Subscribe logical expression for MultiTagViewerItem
		/// </summary>
		/// <param name="expr">The logical expression</param>
		/// <param name="activate">Indicator of object activation</param>
		/// <param name="item">The item</param>
		/// <param name="handler">The handler</param>
		/// <param name="aux">The auxiliary</param>
		/// <param name="attributeType">The Attribute type</param>
		/// <param name="line">The line to read</param>
		private void SubscribeExpression(ILogicalExpr expr, bool activate, MultiTagViewerItem item, IEventHandler handler, string aux, int attributeType, int line)
		{
			List<IEvent> tagEvents = new List<IEvent>();
			// The key is plain string concatenation, so for example ItemID 12 with attribute code
			// 3 gives "123".
			string key = item.ItemID.ToString() + attributeType.ToString();

			if (!activate)
			{
				// Deactivation only touches events stored by an earlier activation; when none are
				// stored for this key, nothing happens.
				if (eventsByItemKey == null)
					return;
				if (!eventsByItemKey.ContainsKey(key))
					return;

				tagEvents = eventsByItemKey[key];
				for (int i = 0; i < tagEvents.Count; i++)
				{
					var tagEvent = tagEvents[i];
					// Only events whose Info is a List<object> are unsubscribed, with the first
					// element used as the tag property. The list stays in the dictionary
					// afterwards.
					if (tagEvent.Info is List<object>)
					{
						(((List<object>)tagEvent.Info)[0] as ITagProperty).Subscribe(tagEvent, activate, false);
					}
				}
				return;
			}

			if (eventsByItemKey == null)
				eventsByItemKey = new Dictionary<string, List<IEvent>>();

			string tagName = expr.SourceCode;

			// Tag properties are resolved with the line passed as the argument. If none are found,
			// the whole source code is treated as a tag name and looked up in ViewerTagManager.
			ITagProperty[] properties = expr.GetTagProperties(new object[] { line });
			if (properties.Length == 0)
				properties = ViewerTagManager.GetTagsPropertiesFromTagName(tagName).Values.ToArray();

			//Subscription
			for (int i = 0; i < properties.Length; i++)
			{
				var property = properties[i];
				// CreateTagEvent adds the new events to tagEvents through the ref parameter.
				CreateTagEvent(expr.SourceCode, activate, item, aux, attributeType, ref tagEvents, property);
			}

			// When no event was created, no dictionary entry is added for the key.
			if (tagEvents.Count == 0)
				return;

			// Events are appended rather than replaced, so repeated activations for the same key
			// accumulate in one list.
			if (eventsByItemKey.ContainsKey(key))
				eventsByItemKey[key].AddRange(tagEvents);
			else
				eventsByItemKey.Add(key, tagEvents);
		}
	}
}
