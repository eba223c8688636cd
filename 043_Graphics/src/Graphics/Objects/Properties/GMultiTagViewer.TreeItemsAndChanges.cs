/*
 * Builds a lazily filled WPF tree of tags and their members, and manages the change-notification
 * subscriptions of the viewer. AddTagMembersToTreeView fills one node. For an ITag it adds one
 * leaf per public instance property marked to show. For a TagManager it adds one child per tag.
 * CreateTreeItem inserts each new node at index 0, gives nodes that carry a tag a blank
 * placeholder child so they show an expander, and hooks expand and collapse so children are
 * rebuilt on every expansion and discarded on collapse. The Register methods remove any earlier
 * subscription with the same method and target before subscribing, so repeated registration leaves
 * one entry.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Kernel.Tag;
using WPFHelpers.Controls;
using Memento;
using Kernel.Helpers;
using Microsoft.Win32;

namespace Graphics.Objects.Properties
{
    public partial class GMultiTagViewer : IGraphicProperty, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, Kernel.Helpers.ICommonProperty, IDragDropProperty, IDisposable, ITooltip
    {
         private void AddTagMembersToTreeView(object oTag, TreeViewItem oItem)
        {
            if (oTag is ITag){
                ITag tag = oTag as ITag;
                // The properties are walked in reverse because CreateTreeItem inserts at index 0,
                // which restores the order GetProperties returned.
                foreach (var property in 	tag.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Reverse())
                {
                    var showOnMultiTagViewerAttribute = WPFHelpers.Controls.AttibuteHelpers.GetCustomAttribute<ConfigSuite.AttributeHelper.ShowOnMultiTagViewerAttribute>(tag.GetType(), property, true);
                    if (showOnMultiTagViewerAttribute == null || showOnMultiTagViewerAttribute.Show == false)
                    {
                        continue;
                    }

                    // Property nodes get a null tag, so they have no placeholder and never expand;
                    // they reuse the parent's style.
                    CreateTreeItem(property.Name, null, oItem, oItem != null ? oItem.Style : null);
                }
                return;
            } 

            if (oTag is Kernel.Tag.TagManager)
            {
                Kernel.Tag.TagManager tagMan = oTag as Kernel.Tag.TagManager;
                
                // The tag list is reversed anew for each count and lookup; indexing the reversed
                // list and inserting at 0 leaves the tags in their original order under oItem.
                for (int t = 0; t < tagMan.Tags.Reverse().ToList().Count; t++)
               {
                    ITypeString ITag = tagMan.Tags.Reverse().ToList()[t] as ITypeString;
                    if (ITag is AbstractVector)
                    {
                        ITypeString sample = ((AbstractVector)ITag).getSample();
                        string name = sample.AtomicName;
                        // A vector is listed by its sample's base name, for example "Motor[3]"
                        // becomes "Motor", and expanding it shows the sample's members.
                        if (name.Contains("["))
                        {
                            name = name.Split('[')[0];
                        }
                        CreateTreeItem(name, sample, oItem);
                    }
                    else
                    {
                        CreateTreeItem(ITag.AtomicName, ITag, oItem);
                    }               
	           }
               return;
            }
        }
        void CreateTreeItem(string header, object tag, TreeViewItem oItem, Style oStyle = null)
        {
            var item = new TreeViewItem() { Header = header };
            item.Tag = tag;
            if (oStyle != null)
                item.Style = oStyle;

            item.Expanded += new RoutedEventHandler(item_Expanded);
            item.Collapsed += new RoutedEventHandler(item_Collapsed);

            if (tag != null)
            {
                // A blank child makes WPF draw the expander; item_Expanded replaces it with real
                // children.
                item.Items.Add(new TreeViewItem());
            }

            if (oItem == null)
            {
                // With no parent the node becomes a root of treeView1, again inserted at the top.
                treeView1.Items.Insert(0, item);
            }
            else
            {
                oItem.Items.Insert(0, item);
            }
        }
        void item_Collapsed(object sender, RoutedEventArgs e)
        {
            var item = sender as TreeViewItem;
            if (item.Items.Count > 0)
            {
                // Dropping the children and restoring the placeholder keeps the node expandable
                // and forces a fresh rebuild on the next expansion.
                item.Items.Clear();
                item.Items.Add(new TreeViewItem());
            }
            // Expanded and Collapsed are routed events that bubble, so marking them handled stops
            // ancestor nodes from clearing or rebuilding themselves too.
            e.Handled = true;
        }
        void item_Expanded(object sender, RoutedEventArgs e)
        {
            var item = sender as TreeViewItem;
            if (item.Tag != null)
            {
                // The placeholder is removed first so only the rebuilt members remain.
                item.Items.Clear();
                AddTagMembersToTreeView(item.Tag, item);
            }
            e.Handled = true;
        }
        public IList<string> ScreenTagTypes { get { return Kernel.Tag.TagFactory.TagTypes; } }
       	protected void SetChanged(string name)
         { 
#pragma warning disable CS8602
         	if (propertyChangedHandler != null) propertyChangedHandler(this, new PropertyChangedEventArgs(name));
#pragma warning restore CS8602
         } 
         protected void SetChildChanged(PHIPropertyChangedEventArgs e)
         { 
#pragma warning disable CS8602
         	// A nested change is forwarded with its original event args rather than wrapped in a
         	// new name.
         	if (propertyChangedHandler != null) propertyChangedHandler(this, e);
#pragma warning restore CS8602
         } 
         public event PropertyChangedEventHandler PropertyChanged
         {
         	add
         	{
         		PropertyChangedEventHandler prevSetter;
         		PropertyChangedEventHandler newSetter;
         		do
         		{
         			// Read, combine, then swap only if the field still holds the value read; if
         			// another thread changed it in between, the loop retries with the newer list.
         			prevSetter = propertyChangedHandler;
         			newSetter = (PropertyChangedEventHandler)Delegate.Combine(prevSetter, value);
         		}  while(prevSetter != System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, newSetter, prevSetter));
         	}
         	remove
         	{
         		PropertyChangedEventHandler prevSetter;
         		PropertyChangedEventHandler newSetter;
         		do
         		{
         			prevSetter = propertyChangedHandler;
         			newSetter = (PropertyChangedEventHandler)Delegate.Remove(prevSetter, value);
         		}  while(prevSetter != System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, newSetter, prevSetter));
         	}
         }
         public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
         {
             // While the application is being validated, no handler is subscribed at all.
             if(Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;
           
             // Removing an existing match first means calling Register twice with the same handler
             // still yields a single subscription.
             if(propertyChangedHandler != null)
                UnregisterOnPropertyChanged(handler);
            
            PropertyChanged += handler;
         }
           
         public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
         {

            if(propertyChangedHandler != null)
            {
                // Iterating a snapshot of the invocation list lets handlers be removed inside the
                // loop without disturbing the iteration.
                Delegate[] invokes = propertyChangedHandler.GetInvocationList();
                
                for (int i = 0; i < invokes.Length; i++)
                {
                    Delegate currHandler = invokes[i];
                    // Matching is by Method and Target, so only the handler on the same instance
                    // is removed.
                    if(currHandler.Method == handler.Method && currHandler.Target == handler.Target)
                       PropertyChanged -= (PropertyChangedEventHandler)currHandler;                     
                }
            }
            
         }
         
         protected void SetChanging(string name)
         {
         	// Raised before a property changes, mirroring SetChanged for the changing event.
         	if (propertyChangingHandler != null) propertyChangingHandler(this, new PropertyChangingEventArgs(name));
         }
         public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
         {
             if(Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;
             
            if(propertyChangingHandler != null)
                UnregisterOnPropertyChanging(handler);
            
            PropertyChanging += handler;
         }
           
         public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
         {
           
             
             if(propertyChangingHandler != null)
            {
                Delegate[] invokes = propertyChangingHandler.GetInvocationList();
                
                for (int i = 0; i < invokes.Length; i++)
                {
                    Delegate currHandler = invokes[i];
                    // Same method and target rule as UnregisterOnPropertyChanged, so a handler
                    // bound to another instance is kept.
                    if(currHandler.Method == handler.Method && currHandler.Target == handler.Target)
                        PropertyChanging -= (PropertyChangingEventHandler)currHandler;                    
                }
            }
         }
         
    }
}
