/*
 * Keeps the list box's runtime entries in step with tag properties, reacts to edits of its item
 * collection, and refreshes it when the screen tag changes. Subscribing creates one engine event
 * per tag name and index, stored in m_deDynamicEvents, records the item in m_lSubscribedItems, and
 * inserts a text entry. Unsubscribing reverses those steps and removes the matching ListBoxItem.
 * Both collections are shared state, and writes to them are made under locks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using ConfigSuite;
using DynamicExpresso;
using Kernel;
using Kernel.Engine;
using Kernel.Tag;
using Graphics.Objects.Properties;
using System.ComponentModel;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
		#region dynamics
		/// <summary>
		/// With activate true, this returns early if the item is already subscribed, there is no
		/// engine, or prop is null. Otherwise it creates an asynchronous event carrying the item
		/// and handler, sets it, subscribes prop to it, and inserts an entry showing prop's current
		/// value string. With activate false, it undoes the subscription and removes the entry.
		/// </summary>
		private void AddListBoxTagItem(bool activate, ITagProperty prop, GListBoxTagItem property, IEventHandler handler)
        {
            // Created lazily because both branches call Contains on it before anything else.
            if (m_lSubscribedItems == null)
                m_lSubscribedItems = new List<GListBoxTagItem>();
            GListBoxRuntimeItem index = new GListBoxRuntimeItem();
            index.TagName = property.Property;
            index.Index = property.TagIndex;

            if (activate)
            {
                if (m_lSubscribedItems.Contains(property) || _engine == null || prop == null)
                    return;

                IEvent e = _engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                e.Id = 1;
                e.Info = property;
                e.Handler = handler;
                lock (m_deDynamicEvents)
                {
                    // If an event already exists for this key, it is kept, and the new event e is
                    // discarded; Set and Subscribe below then use the stored one.
                    if (!m_deDynamicEvents.ContainsKey(index))
                        m_deDynamicEvents.Add(index, e);
                }
                m_deDynamicEvents[index].Set();
                prop.Subscribe(m_deDynamicEvents[index], activate, false);
                lock (m_lSubscribedItems)
                {
                    m_lSubscribedItems.Add(property);
                }

                GText text = new GText();
                text.setExpressionAddressITag();
                text.Text.Expression = prop.ValueString;
                InsertItem(property, prop.ValueString, text, 0);
            }
            else
            {
                if (!m_lSubscribedItems.Contains(property))
                    return;

                // Prop is unsubscribed only when both it and a stored event exist; the item is
                // still dropped from the list and the control either way.
                if (prop != null && m_deDynamicEvents.ContainsKey(index))
                {
                    prop.Subscribe(m_deDynamicEvents[index], activate, false);
                    lock (m_deDynamicEvents)
                    {
                        m_deDynamicEvents.Remove(index);
                    }
                }
                lock (m_lSubscribedItems)
                {
                    m_lSubscribedItems.Remove(property);
                }

                System.Collections.IEnumerator enumerator = ((System.Collections.IEnumerable)m_oListBox.Items).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    System.Windows.Controls.ListBoxItem item = (System.Windows.Controls.ListBoxItem)enumerator.Current;
                    if (item.Tag is GListBoxTagItem)
						if (((GListBoxTagItem)item.Tag).Equals(property))
						{
							m_oListBox.Items.Remove(item);
							// Stops after the first match, which also avoids changing Items while
							// its enumerator is still in use.
							break;
						}
				}
            }
        }

        #endregion

        #region properties changed events
        private void _gtItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The item is marked changed for every kind of collection change, but only Add is
            // handled below.
            SetChanged("GItem");
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems.Count > 0)
                    {
                        foreach (GItem m_item in e.NewItems)
                        {
                            if (m_item == null)
                                continue;

                            m_item.Header.RegisterOnPropertyChanged(ProcessPropertyChanged);

                            // Only at design time, when not subscribed and not in runtime, are the
                            // changing and accept-expression handlers attached; otherwise the
                            // accept-expression handler is detached.
                            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                            {
                                m_item.Header.RegisterOnPropertyChanging(ProcessPropertyChanging);

                                m_item.Header.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                            }
                            else
                            {
                                m_item.Header.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                            }
                            m_item.Header.Container = this;
                        }
                    }
                    break;
            }
        }

        #endregion

        #region Events

        private void CompiledObject_ScreenTagChanged(string screenTagName)
        {
            ParentDocument.CompiledObject_ScreenTagChangedDelegate(screenTagName);
            // The selected index is saved before UpdateGListBox and restored afterwards, so the
            // selected position is kept across the refresh.
            int index = m_oListBox.SelectedIndex;
            UpdateGListBox();
            m_oListBox.SelectedIndex = index;
        }

        #endregion
    }
}
