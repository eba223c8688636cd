/*
 * Keeps the document's change tracking in step with its Goal, Fact and Assertion collections. Each
 * collection-changed handler attaches the document's ActionsProperty_Changing and
 * ActionsProperty_Changed handlers to every added item and detaches them from every removed item,
 * so edits inside an item reach the document. Goals also connect their ConnectorsTo collection.
 * After updating subscriptions, each handler marks the document changed through SetChanged. The
 * PropertyChanging handlers run before a collection operation and turn its operation name into a
 * Remove or Add changing key for SetChanging.
 */
using Editors;
using Kernel.Tag;
using RuleBasedSystemEditor.Properties;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using static RuleBasedSystemEditor.RBSDocument;
namespace RuleBasedSystemEditor
{
    public partial class RBSDocument : AbstractDocument, IReferencedObject
    {
        private void Goals_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove update subscriptions; Replace, Move and Reset skip both branches
            // and only reach SetChanged.
            if (e.Action != NotifyCollectionChangedAction.Remove)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (var item in e.NewItems)
                    {
                        // The as cast skips any item that is not a Goal instead of throwing.
                        var obj = item as Goal;
                        if (obj != null)
                        {
                            obj.RegisterOnPropertyChanging(ActionsProperty_Changing);
                            obj.RegisterOnPropertyChanged(ActionsProperty_Changed);
                            // The goal's connector collection reports its own changing and
                            // collection events to the document, so link edits are tracked
                            // alongside goal edits.
                            obj.ConnectorsTo.RegisterOnPropertyChanging(HandleOnPropertyChangingGoals);
                            obj.ConnectorsTo.RegisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in e.OldItems)
                {
                    var obj = item as Goal;
                    if (obj != null)
                    {
                        // Detaches the same four handlers attached on Add, so a removed goal no
                        // longer reports into this document.
                        obj.UnregisterOnPropertyChanged(ActionsProperty_Changed);
                        obj.UnregisterOnPropertyChanging(ActionsProperty_Changing);
                        obj.ConnectorsTo.UnregisterOnPropertyChanging(HandleOnPropertyChangingGoals);
                        obj.ConnectorsTo.UnregisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
                    }
                }

            }
            // Runs for every action, after subscriptions are updated.
            SetChanged("Goals");
        }


        private void Facts_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Remove)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (var item in e.NewItems)
                    {
                        var obj = item as Fact;
                        if (obj != null)
                        {
                            // Facts get only item-level handlers; unlike goals, no connector
                            // collection is hooked.
                            obj.RegisterOnPropertyChanging(ActionsProperty_Changing);
                            obj.RegisterOnPropertyChanged(ActionsProperty_Changed);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in e.OldItems)
                {
                    var obj = item as Fact;
                    if (obj != null)
                    {
                        // Mirrors the Add branch so removed facts stop reporting changes.
                        obj.UnregisterOnPropertyChanging(ActionsProperty_Changing);
                        obj.UnregisterOnPropertyChanged(ActionsProperty_Changed);
                    }
                }
            }
            SetChanged("Facts");

        }
        private void Facts_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Only the exact name "Remove" counts as removal; any other name, such as "RemoveAt"
            // or "Clear", is reported as Facts_Add.
            if (e.PropertyName == "Remove")
            {
                SetChanging("Facts_Remove");
            }
            else
            {
                SetChanging("Facts_Add");
            }
        }

        private void Assertions_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Remove)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (var item in e.NewItems)
                    {
                        var obj = item as Assertion;
                        if (obj != null)
                        {
                            // Assertions receive the same pair of item handlers as facts.
                            obj.RegisterOnPropertyChanging(ActionsProperty_Changing);
                            obj.RegisterOnPropertyChanged(ActionsProperty_Changed);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in e.OldItems)
                {
                    var obj = item as Assertion;
                    if (obj != null)
                    {
                        obj.UnregisterOnPropertyChanging(ActionsProperty_Changing);
                        obj.UnregisterOnPropertyChanged(ActionsProperty_Changed);
                    }
                }
            }
            SetChanged("Facts");

        }

        private void Assertions_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Both "Remove" and "RemoveAt" map to the removal key; any other name, such as
            // "Insert", yields Assertions_Add.
            if (e.PropertyName == "Remove" || e.PropertyName == "RemoveAt")
            {
                SetChanging("Assertions_Remove");
                return;
            }
            SetChanging("Assertions_Add");
        }
    }
}
