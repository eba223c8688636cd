/*
 * Keeps a combo box's item list in step with header event wiring and with tag subscriptions.
 * OnItemsChanged flags the item set as changed and wires the headers of newly added items.
 * SyncTagItem subscribes or unsubscribes one tag-backed item, sharing the tagItems list and the
 * itemEvents map between the two directions.
 */
namespace Graphics.Objects
{
	using Kernel;
	using ConfigSuite;
	using ConfigSuite.RuntimeConfiguration;
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using Graphics.Objects.Properties;
	using Kernel.Tag;
	using Kernel.Engine;

	public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
		private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			SetChanged("GItem");
			// Only additions get wired; any other action just flags the change and returns.
			if (e.Action != NotifyCollectionChangedAction.Add)
				return;

			if (e.NewItems.Count > 0)
			{
				foreach (GItem item in e.NewItems)
				{
					if (item == null)
						continue;

					item.Header.RegisterOnPropertyChanged(ProcessPropertyChanged);
					// Expression acceptance is attached only when the control is not subscribed
					// and not at runtime; otherwise it is detached.
					if (IsSubscribed) 
						item.Header.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
					else
					{
						if (Program.IsRuntime)
						{
							item.Header.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
						}
						else
						{
							item.Header.RegisterOnPropertyChanging(ProcessPropertyChanging);
							item.Header.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
						}
					}
					item.Header.Container = this;
				}
			}
		}

		private void SyncTagItem(bool subscribe, ITagProperty tag, GComboBoxTagItem item, IEventHandler sender)
		{
			if (tagItems == null)
				tagItems = new List<GComboBoxTagItem>();

			// Lookup key for itemEvents, rebuilt on every call from the item's property and tag
			// index.
			GComboBoxRuntimeItem gcom = new GComboBoxRuntimeItem()
			{
				TagName = item.Property,
				Index = item.TagIndex
			};

			if (subscribe)
			{
				// A duplicate item, a missing engine or a null tag ends the call with nothing
				// changed.
				if (tagItems.Contains(item))
					return;

				if (_engine == null)
					return;

				if (tag == null)
					return;

				IEvent eve = _engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
				eve.Id = 1;
				eve.Info = item;
				eve.Handler = sender;
				lock (itemEvents)
				{
					// An event already stored for the key is reused rather than replaced.
					if (!itemEvents.ContainsKey(gcom))
						itemEvents.Add(gcom, eve);
				}

				itemEvents[gcom].Set();
				tag.Subscribe(itemEvents[gcom], subscribe, false);

				var list = tagItems;
				lock (list) tagItems.Add(item);

				GText t = new GText();
				t.setExpressionAddressITag();
				t.Text.Expression = tag.ValueString;

				// The new entry goes to the top, showing the tag's current value string.
				InsertItem(item, tag.ValueString, t, 0);
				return;
			}

			if (!tagItems.Contains(item))
				return;

			// Without a tag or stored event, the item is still dropped from the list and the combo
			// box.
			if (tag != null && itemEvents.ContainsKey(gcom))
			{
				tag.Subscribe(itemEvents[gcom], subscribe, false);
				lock (itemEvents) itemEvents.Remove(gcom);
			}

			var items = tagItems;
			lock (items) tagItems.Remove(item);

			foreach (ComboBoxItem cbitem in comboBox.Items)
			{
				if (!(cbitem.Tag is GComboBoxTagItem))
					continue;

				if (!((GComboBoxTagItem)cbitem.Tag).Equals(item))
					continue;

				// Only the first matching entry is removed; the break also stops enumerating the
				// modified collection.
				comboBox.Items.Remove(cbitem);
				break;
			}
		}
	}
}
