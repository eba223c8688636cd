/*
 * Routes change notifications from the check box's property objects into updates of the displayed
 * WPF CheckBox and its host Grid, and records each change or pending change under a name through
 * SetChanged and SetChanging. The property objects include the text expression, font format, tag
 * expression, three-state flag, esign config, the three brushes and the decimal count. The Grid is
 * taken from ContentControlComponent when that is set and from Component otherwise, and the
 * CheckBox is expected at its first child. Senders that match no branch go to the base class
 * handlers.
 */
namespace Graphics.Objects;

using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics.Objects.Properties;
using Kernel.Tag;

public partial class GCheckBox : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
{
    private void HandleComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        Brush? brush;

        // Without a component there is no visual to update, so the notification is dropped.
        if (this._component == null)
        {
            return;
        }

        // This property name is ignored for every sender.
        if (e.PropertyName == "IsCommonPropertyEqual")
        {
            return;
        }

        if (sender == this.textExpression || sender == this.fontFormat)
        {
            this.UpdateText();

            // An AcceptReservedWords change still refreshes the text but records no change.
            if (e.PropertyName != "AcceptReservedWords")
            {
                if (sender == this.textExpression)
                {
                    this.SetChanged("Text");
                }
                else
                {
                    // The font family is copied to the CheckBox here because UpdateText does not
                    // set it in this method.
                    this.checkBox.FontFamily = this.fontFormat.GetFontFamily();
                    this.SetChanged("Format");
                }
            }
        }
        else if (sender == this.expressionTag)
        {
            // When not subscribed, a plain expression gets an "@" prefix: "Tank1" becomes
            // "@Tank1", while "@Tank1" and "A#1" stay as they are. InUndoRedo is raised only for
            // the rewrite. If the write raises this handler again, the new value starts with "@",
            // so the rewrite does not repeat.
            if (!base.IsSubscribed
                && !string.IsNullOrEmpty(this.expressionTag.Expression)
                && !this.expressionTag.Expression.StartsWith("@")
                && this.expressionTag.Expression.IndexOf('#') == -1)
            {
                this.expressionTag.InUndoRedo = true;
                this.expressionTag.Expression = "@" + this.expressionTag.Expression;
                this.expressionTag.InUndoRedo = false;
            }

            // In three-state mode the raw expression text, cut at the current culture's decimal
            // separator, is checked for "-1". With a comma separator "-1,5" becomes "-1" and sets
            // the indeterminate (null) state. Any other text uses ExpressionBool.
            if (this.IsThreeState.Value)
            {
                string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                string substr = this.expressionTag.Expression;

                if (substr.Contains(separator))
                {
                    substr = substr.Split(separator, StringSplitOptions.None)[0];
                }

                if (substr == "-1")
                {
                    this.checkBox.IsChecked = null;
                }
                else
                {
                    this.checkBox.IsChecked = this.expressionTag.ExpressionBool;
                }
            }
            else
            {
                this.checkBox.IsChecked = this.expressionTag.ExpressionBool;
            }

            this.SetChanged("Tag");
        }
        else if (sender == this.isThreeState)
        {
            this.SetChanged("IsThreeState");
        }
        else if (sender == this.esignConfig)
        {
            this.SetChanged("Esign");
        }
        else if (sender == this.foregroundBrush)
        {
            // The foreground brush colours the CheckBox itself, not the Grid.
            if (this.ContentControlComponent != null)
            {
                ((this.ContentControlComponent as Grid)!.Children[0] as CheckBox)!.Foreground = this.foregroundBrush.SelectedBrush;
            }
            else
            {
                ((this.Component as Grid)!.Children[0] as CheckBox)!.Foreground = this.foregroundBrush.SelectedBrush;
            }

            this.SetChanged("Foreground");
        }
        else if (sender == this.foregroundBrush.Expression)
        {
            // The evaluated foreground is applied only while subscribed and in dynamic mode. A
            // null brush leaves the current foreground as it is and does not set DynamicChanged.
            if (base.IsSubscribed && this.foregroundBrush.IsDynamic)
            {
                brush = this.foregroundBrush.ConvertToBrush(true);

                if (brush != null)
                {
                    if (this.ContentControlComponent != null)
                    {
                        ((this.ContentControlComponent as Grid)!.Children[0] as CheckBox)!.Foreground = brush;
                    }
                    else
                    {
                        ((this.Component as Grid)!.Children[0] as CheckBox)!.Foreground = brush;
                    }

                    this.foregroundBrush.DynamicChanged = true;
                }
            }

            this.SetChanged("Foreground.Expression");
        }
        else if (sender == this.backgroundBrush)
        {
            if (this.ContentControlComponent != null)
            {
                (this.ContentControlComponent as Grid)!.Background = this.backgroundBrush.SelectedBrush;
                // The GIF background is built after the Grid background is set, on the same Grid.
                this.backgroundBrush.CreateGifBackground(this.ContentControlComponent as Grid);
            }
            else
            {
                (this.Component as Grid)!.Background = this.backgroundBrush.SelectedBrush;
                this.backgroundBrush.CreateGifBackground(this.Component as Grid);
            }

            this.SetChanged("Background");
        }
        else if (sender == this.backgroundBrush.Expression)
        {
            // Unlike the foreground branch, the background expression is applied in dynamic mode
            // whether or not the object is subscribed.
            if (this.backgroundBrush.IsDynamic)
            {
                brush = this.backgroundBrush.ConvertToBrush(true);

                if (brush != null)
                {
                    if (this.ContentControlComponent != null)
                    {
                        (this.ContentControlComponent as Grid)!.Background = brush;
                    }
                    else
                    {
                        (this.Component as Grid)!.Background = brush;
                    }

                    this.backgroundBrush.DynamicChanged = true;
                }
            }

            this.SetChanged("Background.Expression");
        }
        else if (sender == this.selectionBorderBrush)
        {
            // The selection border brush is written to the CheckBox Background, while the
            // background brush goes to the Grid.
            if (this.ContentControlComponent != null)
            {
                ((this.ContentControlComponent as Grid)!.Children[0] as CheckBox)!.Background = this.selectionBorderBrush.SelectedBrush;
            }
            else
            {
                ((this.Component as Grid)!.Children[0] as CheckBox)!.Background = this.selectionBorderBrush.SelectedBrush;
            }

            this.SetChanged("SelectionBorder");
        }
        else if (this.selectionBorderBrush != null && sender == this.selectionBorderBrush.Expression)
        {
            // This branch checks only IsSubscribed, not IsDynamic, before evaluating the brush.
            if (base.IsSubscribed)
            {
                brush = this.selectionBorderBrush.ConvertToBrush(true);

                if (brush != null)
                {
                    if (this.ContentControlComponent != null)
                    {
                        ((this.ContentControlComponent as Grid)!.Children[0] as CheckBox)!.Background = brush;
                    }
                    else
                    {
                        ((this.Component as Grid)!.Children[0] as CheckBox)!.Background = brush;
                    }

                    this.selectionBorderBrush.DynamicChanged = true;
                }
            }

            this.SetChanged("SelectionBorder.Expression");
        }
        else if (sender == this.numberOfDecimals)
        {
            this.SetChanged("NumberOfDecimals");
        }
        else
        {
            // Senders not owned by the check box are handled by the base class.
            base.ProcessPropertyChanged(sender, e);
        }
    }

    /// <summary>
    /// Announces a pending change before an owned property object changes. Most names here carry a
    /// "CB" prefix and differ from the names used by SetChanged. A brush and its Expression report
    /// the same name.
    /// </summary>
    protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
    {
        if (obj == this.textExpression)
        {
            this.SetChanging("CBText");
        }
        else if (obj == this.fontFormat)
        {
            this.SetChanging("CBFormat");
        }
        else if (obj == this.expressionTag)
        {
            this.SetChanging("CBTag");
        }
        else if (obj == this.isThreeState)
        {
            this.SetChanging("IsThreeState");
        }
        else if (obj == this.esignConfig)
        {
            this.SetChanging("CBEsign");
        }
        else if (obj == this.backgroundBrush || obj == this.backgroundBrush.Expression)
        {
            this.SetChanging("CBBackground");
        }
        else if (obj == this.foregroundBrush || obj == this.foregroundBrush.Expression)
        {
            this.SetChanging("CBForeground");
        }
        else if (obj == this.selectionBorderBrush || obj == this.selectionBorderBrush.Expression)
        {
            this.SetChanging("CBSelectionBorder");
        }
        else if (obj == this.numberOfDecimals)
        {
            this.SetChanging("INumberOfDecimals");
        }
        else
        {
            // Any other object is passed to the base implementation.
            base.ProcessPropertyChanging(obj, e);
        }
    }
}
