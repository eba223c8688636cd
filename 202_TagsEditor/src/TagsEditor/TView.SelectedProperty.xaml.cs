/*
 * Turns the tag selected in the tag list into a property object, wires its change events and
 * reports it to the dock window that hosts the view. SetSelectedProperty first decides whether the
 * selection needs any work. It builds the property through the static getPropertyForTagObject
 * overloads and hands the replaced properties to a background dispose thread.
 * UpdateSelectedMembers is registered as the new property's update callback and moves
 * currentProperty onto the selected member of a composed property. The fields currentProperty,
 * SecondaryProperty, newTagProperty and disposeThread are shared by these methods.
 */
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.DataVirtualization;
using Editors;
using Kernel.Tag;
using TagsEditor.Controls.TagsList;
using TagsEditor.DockableWindow;
using TagsEditor.PropertyObjects;
using System.Threading;
using System.Linq;
using System;
using System.Collections.Generic;

namespace TagsEditor
{
    public partial class TView : Grid, IView, ISelectable, IDisposable
    {
        public void SetSelectedProperty(TagWrapper item, bool forceSelection = false)
        {
            // Selection is ignored while alarmsDirty is set or when no item is given.
            if (alarmsDirty) return;
            if (item == null) return;

            // The same single tag is still selected
            if (currentProperty != null
                && currentProperty.TagObject != null
                && currentProperty.PGName != null
                && currentProperty.PGName.Equals(item.Name)
                && SecondaryProperty == currentProperty
                && !(currentProperty is TagsEditor.PropertyObjects.TPropertyTagArray1Dim)
                && !(currentProperty is TagsEditor.PropertyObjects.TPropertyTagArray2Dim)
                && !(currentProperty is TagsEditor.PropertyObjects.TPropertyTagArray3Dim))
            {
                // Rebuilding is skipped only when the same named, non-array property is shown and
                // no member selection has replaced it; array properties are always rebuilt.
                return;
            }

            TProperty newSelected = null;                 // Save new selected property
            // In this TagList case no tag property is built; the dock receives the document's own
            // property instead.
            if (TagList.CompareSelectedItemsWithOne(false, true, false))
            {
                // The hosting chain must be Grid then TDock; if the view sits anywhere else the
                // call quietly does nothing.
                Grid p = base.Parent as Grid;
                if (p == null) return;
                TDock d = p.Parent as TDock;
                if (d == null) return;

                d.OnSelected(d.getPropertyForDoc());
                return;
            }

            // Unless forceSelection is set, a list selection that already wraps this very item is
            // left alone.
            if (!forceSelection && TagList.CompareSelectedItemsWithOne(true, false, false))
            {
                DataWrapper<TagWrapper> dataTagWrapper =
                    TagList.SelectedItem as DataWrapper<TagWrapper>;
                if (dataTagWrapper != null && dataTagWrapper.Data == item) return;
            }

            // The document's IsDTE flag is passed as the isUDT argument of the property
            // constructors.
            newSelected = getPropertyForTagObject(item.Name, item.TagObject, ((TDocument)Document).IsDTE);

            // A previous dispose thread must finish before a new one is started, so at most one
            // runs at a time; any thread that is still alive, including one that is blocked,
            // is joined before it is dropped.
            if (disposeThread != null && disposeThread.IsAlive)
            {
                disposeThread.Join();   // wait for the dispose thread to finish
                disposeThread = null;
            }

            // Dispose all editable properties.
            if (newTagProperty != null)
            {
                // SecondaryProperty is read before it is cleared below, so the thread receives the
                // value it had at hand-off.
                TProperty secondary = SecondaryProperty;
                disposeThread = new Thread(new ParameterizedThreadStart(DisposeUnselectedProperties));
                disposeThread.Priority = ThreadPriority.Highest;
                disposeThread.IsBackground = true;
                disposeThread.Name = "DisposeUnselectedProperties";
                object[] vals = new object[] { newTagProperty, secondary, Dispatcher };
                disposeThread.Start(vals);
            }

            // The outgoing property is kept here and handed to the dispose thread on the next
            // selection change, so disposal runs one selection behind.
            newTagProperty = currentProperty;
            currentProperty = null;
            SecondaryProperty = null;
            currentProperty = newSelected;

            if (currentProperty != null)
            {
                // Only the top-level property gets handlers here; member properties get theirs in
                // UpdateSelectedMembers.
                currentProperty.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(TPropertyChanged));
                currentProperty.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(HandlePropertyChanging));
                currentProperty.RegisterOnUpdateProperty(new TProperty.UpdatePropertyDelegate(UpdateSelectedMembers));

                // The dock is told only when this view's document is the active one and the list
                // has a selection.
                if ((Document.Editor.Container.ActiveView != null)
                   && (Document.Editor.Container.ActiveView.Document == Document)
                   && (TagList.SelectedItem != null))
                {
                    if ((base.Parent is Grid) && ((Grid)base.Parent).Parent is TDock)
                    {
                        ((TDock)((Grid)base.Parent).Parent).OnSelected(currentProperty);
                    }
                }
            }
            else
            {
                // When no property type matched, the raw TagObject is passed to the dock instead.
                if ((Document.Editor.Container.ActiveView != null)
                   && (Document.Editor.Container.ActiveView.Document == Document)
                   && (TagList.SelectedItem != null))
                {
                    if ((base.Parent is Grid) && ((Grid)base.Parent).Parent is TDock)
                    {
                        ((TDock)((Grid)base.Parent).Parent).OnSelected(item.TagObject);
                    }
                }
            }
        }

        /// <summary>
        /// The dock is always notified with prop first, then currentProperty is replaced; later
        /// steps apply only to composed properties.
        /// </summary>
        private void UpdateSelectedMembers(TProperty prop)
        {
            if ((base.Parent is Grid) && ((Grid)base.Parent).Parent is TDock)
            {
                ((TDock)((Grid)base.Parent).Parent).OnSelected(prop);
            }

            currentProperty = prop;

            // Processing continues only for a property with members whose selected member is a
            // TPropertySampleTag.
            if (!(prop is ITPropertyWithMembers)) return;
            if (!(((ITPropertyWithMembers)prop).SelectedMember is TPropertySampleTag)) return;

            // Only the first call stores the outer property, so afterwards currentProperty differs
            // from SecondaryProperty and the early return in SetSelectedProperty no longer
            // matches.
            if (SecondaryProperty == null)
                SecondaryProperty = currentProperty;

            ((TPropertySampleTag)((ITPropertyWithMembers)currentProperty).SelectedMember).RegisterBeginPropertiesChanged(new TPropertySampleTag.BeginPropertiesChangedHandler(BeginComposedMemento));
            ((TPropertySampleTag)((ITPropertyWithMembers)currentProperty).SelectedMember).RegisterEndPropertiesChanged(new TPropertySampleTag.EndPropertiesChangedHandler(EndComposedMemento));
            // From here on, edits target the selected member rather than the outer property.
            currentProperty = ((ITPropertyWithMembers)currentProperty).SelectedMember;

            // Every item selected inside the sample tag gets the same change handlers as the
            // top-level property.
            foreach (TProperty member in ((TPropertySampleTag)((ITPropertyWithMembers)prop).SelectedMember).SelectedItems)
            {
                member.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(TPropertyChanged));
                member.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(HandlePropertyChanging));
            }
        }

        /// <summary>
        /// The property name is the second segment of the tag's name: "Group/Motor" gives "Motor",
        /// "A/B/C" gives "B", and "Motor" stays "Motor".
        /// </summary>
        public static TProperty getPropertyForTagObject(object tag, bool isUDT)
        {
            if (tag is ITag)
            {
                string[] nameParts = ((ITag)tag).Name.ValueString.Split('/');
                if (nameParts.Count() > 1)
                    return getPropertyForTagObject(nameParts[1], tag, isUDT);
                else
                    return getPropertyForTagObject(((ITag)tag).Name.ValueString, tag, isUDT);
            }

            // A vector whose sample is an ITag, or a list of objects, becomes a
            // TPropertySampleTag; anything else yields null.
            if (tag is AbstractVector && ((AbstractVector)tag).getSample() is ITag)
                return new TPropertySampleTag((AbstractVector)tag);

            if (tag is List<object>)
                return new TPropertySampleTag((List<object>)tag);

            return null;
        }

        public static TProperty getPropertyForTagObject(string sTagName, object tag, bool isUDT)
        {
            TProperty prop = null;
            // The first matching branch wins, so this order decides which property a tag of
            // several types gets, for example ITagNumeric before the general ITag; an unmatched
            // object returns null.
            if (tag is Vector3Dim)
                prop = new TPropertyTagArray3Dim(sTagName, (Vector3Dim)tag, isUDT);
            else if (tag is Vector2Dim)
                prop = new TPropertyTagArray2Dim(sTagName, (Vector2Dim)tag, isUDT);
            else if (tag is Vector1Dim)
                prop = new TPropertyTagArray1Dim(sTagName, (Vector1Dim)tag, isUDT, true);
            else if (tag is ITagNumeric)
                prop = new TPropertyTagNumeric(sTagName, (ITagNumeric)tag, isUDT);
            else if (tag is ITagBool)
                prop = new TPropertyBool(sTagName, (ITagBool)tag, isUDT);
            else if (tag is ITag)
                prop = new TPropertyTag(sTagName, (ITag)tag, isUDT);
            else if (tag is TagManager)
                prop = new TPropertyTagManager(sTagName, (TagManager)tag, isUDT);
            return prop;
        }
    }
}
