using ConfigSuite.Security;
using Editors;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Graphics.Objects
{
    public partial class GViewSelectedItems : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, ICommonObject
    {

        #region properties


        public void CreateCommomProps()
        {
            // Both tables are reset so values recorded for an earlier selection cannot mix with
            // the new one.
            changedValues.Clear();
            originalValues.Clear();
            // With an empty selection the method stops after clearing, and OwnerContainer keeps
            // whatever object it held before.
            if (SelectedItems.Count <= 0)
                return;
            // A clone carries the first item's current settings. The Activator path instead yields
            // a default-constructed object of the same type, so the grid then starts from
            // defaults, and a type without a public parameterless constructor makes CreateInstance
            // throw.
            if (SelectedItems[0] is ICloneable)
                OwnerContainer = ((ICloneable)SelectedItems[0]).Clone();
            else
                OwnerContainer = Activator.CreateInstance(SelectedItems[0].GetType());

            AbstractGObject clone = OwnerContainer as AbstractGObject;
            if (clone != null)
            {
                AbstractGObject source = SelectedItems[0] as AbstractGObject;
                if (source != null)
                    source.CloneValidationEvents(clone);
            }
            // ParentSecurity is assigned before StartSecurity runs, so security starts with the
            // selection's parent document already in place.
            if (OwnerContainer is IGraphicObject)
            {
                ((IGraphicObject)OwnerContainer).ParentSecurity = GetObjectsParentDocument();
                ((IGraphicObject)OwnerContainer).StartSecurity();
            }

            GGroupScreen groupScreen = OwnerContainer as GGroupScreen;
            if (groupScreen != null)
                groupScreen.groupScreen_getScreensList();

            // The Browsable filter keeps properties marked Browsable(true) and those with no
            // Browsable attribute, since Browsable defaults to true; properties marked
            // Browsable(false) are left out.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(OwnerContainer.GetType(), new Attribute[1]
            {
                BrowsableAttribute.Yes
            });
            foreach (PropertyDescriptor propertyDescriptor in properties)
            {
                object value = propertyDescriptor.GetValue(OwnerContainer);
                changedValues.Add(propertyDescriptor.Name, value);
                // Expandable properties get no change callbacks and no commonProperties entry, but
                // still pass through the type-specific setup below.
                if (propertyDescriptor.Attributes.OfType<ExpandableObjectAttribute>().ToList().Count == 0)
                {
                    if (value is INotifyPropertyChanged && value is ICommonProperty)
                        ((ICommonProperty)value).RegisterOnPropertyChanged(OnChildPropertyChanged);
                    if (value is INotifyPropertyChanging && value is ICommonProperty)
                        ((ICommonProperty)value).RegisterOnPropertyChanging(OnCommonPropertyChanging);
                    // Only the first value stored under a name is kept; a later one with the same
                    // name is not added.
                    if (!commonProperties.ContainsKey(propertyDescriptor.Name))
                        commonProperties.Add(propertyDescriptor.Name, value as ICommonProperty);
                }

                if (value is GFont)
                {
                    ((GFont)value).IsTextBlock = true;
                    // IsTextBlock stays true only when every selected item is a GLabel; for
                    // example, two labels and one button end with false at the button.
                    foreach (object item in selectedItems)
                    {
                        if (!(item is GLabel))
                        {
                            ((GFont)value).IsTextBlock = false;
                            break;
                        }
                    }
                }
                else if (value is GDashboardTagsDocuments)
                    ((GDashboardTagsDocuments)value).SetNotificationChanges(false);
                else if (value is GPropChartConfig)
                    ((GPropChartConfig)value).SetNotificationChanges();
                else if (value is GLocation)
                    ((GLocation)value).SetNotificationChange();
                else if (value is GSize)
                    ((GSize)value).SetNotificationChange();
                else if (value is GTabConfig)
                {
                    ((GTabConfig)value).SetNotificationChanges(false);
                    ((GTabConfig)value).Owner = ParentName;
                }
                else if (value is GAlarmPropEdit)
                {
                    GAlarmPropEdit alarmPropEdit = (GAlarmPropEdit)value;
                    // Visibility is updated only when both notifiers are registered. AlarmType
                    // indexes 0, 1 and 3 show the editor, and any other index, such as 2,
                    // collapses it.
                    if (changeNotifiers.ContainsKey("AlarmType") && changeNotifiers.ContainsKey("GridConfig"))
                    {
                        GPropCombo alarmType = changeNotifiers["AlarmType"] as GPropCombo;
                        int alarmTypeIndex = alarmType.SelectedIndex;
                        if (alarmTypeIndex == 0 || alarmTypeIndex == 1 || alarmTypeIndex == 3)
                            alarmPropEdit.IsVisible = Visibility.Visible;
                        else
                            alarmPropEdit.IsVisible = Visibility.Collapsed;
                    }
                    alarmPropEdit.SetNotificationChanges(false);
                }
                else if (value is GAlarmEventFilter)
                    ((GAlarmEventFilter)value).SetNotificationChange();
                else if (value is GAlarmTagEdit)
                    ((GAlarmTagEdit)value).SetNotificationChanges(false);
                else if (value is GTrendDefinitions)
                {
                    ((GTrendDefinitions)value).SetNotificationChanges(false);
                    // The tag dictionary is taken from the first selected item's ParentSecurity,
                    // and only when that is a GDocument; otherwise ScreenTagDic is left as it was.
                    GDocument document = ((IGraphicObject)selectedItems[0]).ParentSecurity as GDocument;
                    if (document != null)
                        ((GTrendDefinitions)value).ScreenTagDic = document.ScreenTags;
                }
                else if (value is GTrendShownSettings)
                    ((GTrendShownSettings)value).SetNotificationChanges(true);
                else if (value is GMultiTagViewer)
                    ((GMultiTagViewer)value).SetNotificationChanges(false);
                else if (value is GItemList)
                    ((GItemList)value).SetNotificationChanges(false);
                else if (value is GBrushes)
                {
                    ((GBrushes)value).SetNotificationChanges(false);
                    foreach (KeyValuePair<string, GPropBrush> brush in ((GBrushes)value).Brushes)
                    {
                        // Null brushes and brushes without an expression are skipped.
                        if (brush.Value != null && brush.Value.Expression != null)
                            brush.Value.Expression.Container = selectedItems[0] as IPropertyContainer;
                    }
                }
                else if (value is GBitmapConfig)
                    ((GBitmapConfig)value).SetNotificationChange();
                else if (value is GVideoFileConfig)
                {
                    GVideoFileConfig gVideoFileConfig2 = value as GVideoFileConfig;
                    gVideoFileConfig2.SetNotificationChange();
                }
                else if (value is GMenuConfig)
                    ((GMenuConfig)value).SetNotificationChanges(false);
                else if (value is GButtonContentStyle)
                    ((GButtonContentStyle)value).SetNotificationChanges(false);
                else if (value is GButtonToggleButton)
                    ((GButtonToggleButton)value).SetNotificationChanges(false);
                else if (value is GButtonMomentaryButton)
                    ((GButtonMomentaryButton)value).SetNotificationChanges(false);
                else if (value is GSetTags)
                    ((GSetTags)value).SetNotificationChanges();
                else if (value is GExpr)
                {
                    ((GExpr)value).Container = OwnerContainer as IPropertyContainer;
                }
                else if (value is GValidatedPropCombo && propertyDescriptor.Name.Equals("InitialScreenList"))
                {
                    // The screen-acceptance check is registered only when every selected item is a
                    // GGroupScreen and an InitialScreenList sub-descriptor exists; one non-group
                    // item prevents it.
                    bool allGroupScreens = true;
                    foreach (object item in selectedItems)
                    {
                        if (!(item is GGroupScreen))
                        {
                            allGroupScreens = false;
                            break;
                        }
                    }
                    if (allGroupScreens && SubPropertyDescriptors.ContainsKey("InitialScreenList"))
                        ((GValidatedPropCombo)value).RegisterOnAcceptOptionValue(CanSetScreenFor);
                }
                else if (value is GPropCache)
                {
                    GPropCache gPropCache = value as GPropCache;
                    gPropCache.SetNotificationChanges(true);
                }

                // Drag-and-drop moves inside the property value are forwarded through this class's
                // NotifyItemMoving and NotifyItemMoved handlers.
                if (value is IDragDropProperty)
                {
                    ((IDragDropProperty)value).ItemMoving += NotifyItemMoving;
                    ((IDragDropProperty)value).ItemMoved += NotifyItemMoved;
                }
                if (value is ICommonProperty)
                    ((ICommonProperty)value).CloneValidationEvents(value);
            }
        }

        #endregion
    }
}
