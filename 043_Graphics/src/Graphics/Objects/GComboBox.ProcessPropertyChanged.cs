/*
 * Routes property-change notifications from the combo box's configurable sub-objects to the WPF
 * control and to change tracking. ProcessPropertyChanged handles a notification directly in design
 * mode, and at runtime queues it on the dispatcher. NotifyPropertyChanges then compares the sender
 * by reference against each field in a fixed chain, where the first match wins. A match updates
 * the live control (foreground, background, highlight brush, editability) and records the change
 * under a property name with SetChanged. Senders that match none of the fields are passed to the
 * base class handler.
 */
using Kernel;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;



using ContentControl = System.Windows.Controls.ContentControl;

using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// At runtime BeginInvoke queues the work on the UI thread and returns at once, so the
        /// handler runs later. If DispatcherObject is null, the null-conditional call drops the
        /// notification entirely. In design mode it runs synchronously on the caller's thread.
        /// </summary>
        protected override void ProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (RuntimeConfiguration.Program.IsRuntime)
                ((System.Windows.Threading.Dispatcher)DispatcherObject)?.BeginInvoke(new Action(() => {
                    NotifyPropertyChanges(obj, e);
                }));
            else
                NotifyPropertyChanges(obj, e);
        }


        /// <summary>
        /// Returns early, doing nothing, when there is no component, when the sender is null, or
        /// when the property name is IsCommonPropertyEqual or Error.
        /// </summary>
        private void NotifyPropertyChanges(object a, System.ComponentModel.PropertyChangedEventArgs b)
        {
            Brush c = null;
            Brush e;
            System.Windows.Media.Brush d;

            if (_component == null)
                return;

            if (b.PropertyName == "IsCommonPropertyEqual")
                return;

            if (b.PropertyName == "Error")
                return;

            if (a == null)
                return;

            if (a == comboItems)
                SetChanged("CBItems");
            else
                if (a == selectionChanged)
            {
                // While the selection-changed expression is compiling, its notifications are not
                // recorded as a change.
                if (!selectionChanged.IsCompiling)
                    SetChanged("SelectionChanged");
            }
            else
                if (a == inputEnabled) { comboBox.IsEditable = inputEnabled.ExpressionBool; SetChanged("InputEnabled"); }
            else
                if (a == esign) SetChanged("Esign");
            else
                if (a == selectedIndex)
            {
                // In design mode the change is only recorded. At runtime the selection is applied
                // now if the control is loaded. Otherwise HandleSelectedIndexChanged is registered
                // under a key with AddOnOpenActionToExecute, to run when the control opens.
                if (!RuntimeConfiguration.Program.IsRuntime)
                    SetChanged("SelectedIndex");
                else if (!comboBox.IsLoaded)
                    AddOnOpenActionToExecute("ProcessSelectedIndexChanged", new Action(HandleSelectedIndexChanged));
                else
                    ProcessSelectedIndexChanged();
            }
            else
                if (a == selectedText && b.PropertyName != "AcceptReservedWords" && b.PropertyName != "IsEnabled")
            {
                // Works the same way as the index case. Notifications for AcceptReservedWords or
                // IsEnabled skip this branch and continue down the chain.
                if (!RuntimeConfiguration.Program.IsRuntime)
                    SetChanged("SelectedText");
                else if (!comboBox.IsLoaded)
                    AddOnOpenActionToExecute("ProcessSelectedTextChanged", new Action(HandleSelectedTextChanged));
                else
                    ProcessSelectedTextChanged();
            }
            else
                if (a == cornerRadius)
            {
                // The style is rebuilt only when the inner combo box exists, but the change is
                // recorded either way.
                if (comboBox != null)
                    UpdateComboBoxStyle();
                SetChanged("CornerRadius");
            }
            else
                if (a == foreground)
            {
                // The ComboBox is expected to be the first child of the Grid.
                // ContentControlComponent takes precedence over Component when it is set.
                if (ContentControlComponent != null)
                    ((ComboBox)((Grid)ContentControlComponent).Children[0]).Foreground = foreground.SelectedBrush;
                else
                    ((ComboBox)((Grid)Component).Children[0]).Foreground = foreground.SelectedBrush;
                SetChanged("Foreground");
            }
            else if (a == foreground.Expression)
            {
                //For Dynamics
                if (foreground.IsDynamic)
                {
                    // Dynamic expressions are converted to a brush. If the result is null, the
                    // control and DynamicChanged are left as they are, and only the change is
                    // recorded.
                    c = foreground.ConvertToBrush(true);
                    if (c != null)
                    {
                        if (ContentControlComponent == null)
                            ((ComboBox)((Grid)Component).Children[0]).Foreground = c;
                        else
                            ((ComboBox)((Grid)ContentControlComponent).Children[0]).Foreground = c;
                        foreground.DynamicChanged = true;
                    }
                }
                SetChanged("Foreground.Expression");
            }
            else
                if (a == background)
            {
                if (ContentControlComponent != null)
                {
                    // The brush is applied to the box and to every item, and then the background's
                    // GIF handling is created for the same combo box.
                    SetItemsBackground(((Grid)ContentControlComponent).Children[0] as ComboBox, background.SelectedBrush);
                    background.CreateGifBackground((ComboBox)((Grid)ContentControlComponent).Children[0]);
                }
                else
                {
                    SetItemsBackground(((Grid)Component).Children[0] as ComboBox, background.SelectedBrush);
                    background.CreateGifBackground((ComboBox)((Grid)Component).Children[0]);
                }
                SetChanged("Background");
            }
            else if (a == background.Expression)
            {
                if (background.IsDynamic)
                {
                    // This is the same null-guarded conversion as for the foreground. The
                    // converted brush goes through the item-background and GIF steps used for the
                    // static background.
                    d = background.ConvertToBrush(true);
                    if (d != null)
                    {
                        if (ContentControlComponent != null)
                        {
                            SetItemsBackground(((Grid)ContentControlComponent).Children[0] as ComboBox, d);
                            background.CreateGifBackground((ComboBox)((Grid)ContentControlComponent).Children[0]);
                        }
                        else
                        {
                            SetItemsBackground(((Grid)Component).Children[0] as ComboBox, d);
                            background.CreateGifBackground((ComboBox)((Grid)Component).Children[0]);
                        }
                        background.DynamicChanged = true;
                    }
                }
                SetChanged("Background.Expression");
            }
            else
                if (a == highlightItem)
                SetChanged("HighlightItem");
            else
                if (a == highlightItem.Expression)
            {
                if (highlightItem.IsDynamic)
                {
                    e = highlightItem.ConvertToBrush(true);
                    if (e != null)
                    {
                        // Overriding SystemColors.WindowBrushKey in the combo box's own resources
                        // changes the brush used inside that box only. Removing the key before Add
                        // avoids a duplicate-key failure when the value changes repeatedly.
                        if (comboBox.Resources.Contains(SystemColors.WindowBrushKey))
                            comboBox.Resources.Remove(SystemColors.WindowBrushKey);
                        comboBox.Resources.Add(SystemColors.WindowBrushKey, e);
                        highlightItem.DynamicChanged = true;
                    }
                }
                SetChanged("HighlightItem.Expression");
            }
            else
                if (a is GText gClickableItem && comboItems.Contains(gClickableItem))
                return;
            else
                if (a == itemsList && b.PropertyName == "Items")
            {
                // Only an "Items" notification from the list counts here. The change is recorded,
                // and then the list's text expression is rebuilt from the new items.
                SetChanged("ItemsList");
                itemsList.UpdateTextExpression();
            }
            else
                if (a == numberOfDecimals)
                SetChanged("NumberOfDecimals");
            else
                base.ProcessPropertyChanged(a, b);
        }

        /// <summary>
        /// Does nothing when either argument is null. Otherwise it sets the same brush on the combo
        /// box and on each of its current items.
        /// </summary>
        private void SetItemsBackground(ComboBox comboBox, Brush brush)
        {
            if (comboBox != null && brush != null)
            {
                comboBox.Background = brush;

                foreach (ComboBoxItem item in comboBox.Items)
                {
                    item.Background = brush;
                }
            }
        }
    }
}
