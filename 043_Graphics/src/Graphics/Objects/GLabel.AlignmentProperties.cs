/*
 * Exposes a label's alignment, corner radius and decimal settings as property-grid entries, and
 * turns change notifications from the label's property objects into updates of its TextBox.
 * ProcessPropertyChanged runs the handler at once at design time; at runtime it queues the handler
 * on the stored dispatcher. Dispatcher_PropertyChanged matches the sender by reference against
 * each owned property object, applies the visual change, then calls SetChanged with that
 * property's name. Unmatched senders go to the base class.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
    public partial class GLabel : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        #region Properties

        /// <summary>
        /// TextAlign and TextVerticalAlign share OrderCategory 5 within the configuration category.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_TextAlignment")]
        [AttributeDisplayName("DisplayName_TextAlign")]
        [OrderCategory(5)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_TextAlign")]
        public GPropCombo TextAlign
        {
            // The setter only swaps the field. Alignment is reapplied by
            // Dispatcher_PropertyChanged when the held object itself reports a change.
            get { return textAlign; }
            set { textAlign = value; }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_VerticalAlignment")]
        [OrderCategory(5)]
        [AttributeDescription("Description_VerticalAlignment")]
        public GPropCombo TextVerticalAlign
        {
            get { return textVerticalAlign; }
            set { textVerticalAlign = value; }
        }

        [AttributeTooltip("PropertyGrid_Config_CornerRadius")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_ButtonCornerRadius")]
        [OrderCategory(6)]
        [AttributeDescription("Description_ButtonCornerRadius")]
        public GCornerRadius CornerRadius { get => cornerRadius; set => cornerRadius = value; }

        [AttributeCategory("Category_Configuration")]
        [OrderCategory(7)]
        [AttributeDisplayName("DisplayName_NumberOfDecimals")]
        [AttributeDescription("Description_NumberOfDecimals")]
        [AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
        public GNumberOfDecimals NumberOfDecimals
        {
            get { return numberOfDecimals; }
            set { numberOfDecimals = value; }
        }

        #endregion Properties

        #region Functions

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // Copies of the arguments, captured by the queued lambda below.
            object _obj = obj;
            PropertyChangedEventArgs _e = e;

            // Outside runtime the handler runs synchronously on the caller's thread.
            if (RuntimeConfiguration.Program.IsRuntime == false)
            {
                Dispatcher_PropertyChanged(_obj, _e);
                return;
            }

            // At runtime with no DispatcherObject the notification is dropped. BeginInvoke is
            // asynchronous, so the handler runs after this method has returned.
            if (DispatcherObject != null)
                ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(() =>
            {
                Dispatcher_PropertyChanged(_obj, _e);
            }), null);
        }

        private void Dispatcher_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Until the visual component exists there is nothing to update.
            if (_component == null)
                return;

            // These two notification names are ignored entirely.
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;

            if (e.PropertyName == "Error")
                return;

            var obj = sender;

            // Senders are compared by reference, in this order. Foreground is matched before
            // foreground.Expression, and background before background.Expression.
            if (obj == expression)
            {
                // Text is refreshed before the AcceptReservedWords early return. That notification
                // therefore updates the text but skips brush handling and SetChanged.
                UpdateText();
                if (e.PropertyName == "AcceptReservedWords")
                    return;

                // An empty expression shows gray text, cleared when subscribed. Otherwise the
                // colour comes from the foreground setting, and a null brush leaves the current
                // colour in place.
                if (string.IsNullOrEmpty(Expression.Expression) == true)
                {
                    textBox.Foreground = Brushes.Gray;
                    if (IsSubscribed)
                        textBox.Text = "";
                }
                else
                {
                    var targetBrush = foreground.ConvertToBrush(true);
                    if ((targetBrush != null) == true)
                    {
                        textBox.Foreground = targetBrush;
                    }
                }
                SetChanged(nameof(Expression));
            }
            else if (sender == format)
            {
                UpdateText();
                if (e.PropertyName == "AcceptReservedWords")
                    return;

                // The font family is taken from the format object before the style is rebuilt.
                textBox.FontFamily = format.GetFontFamily();
                UpdateLabelStyle();
                SetChanged(nameof(Format));
            }
            else if (sender == url)
            {
                SetChanged(nameof(Url));
            }
            else if (sender == textAlign)
            {
                // Horizontal and vertical changes both go through ApplyTextAlignment, which
                // handles both axes.
                ApplyTextAlignment();
                SetChanged(nameof(TextAlign));
            }
            else if (sender == textVerticalAlign)
            {
                ApplyTextAlignment();
                SetChanged(nameof(TextVerticalAlign));
            }
            else if (sender == textWrapping)
            {
                UpdateLabelStyle();
                SetChanged(nameof(TextWrapping));
            }
            else if (sender == cornerRadius)
            {
                // Only this branch checks textBox for null before restyling.
                if (textBox != null)
                    UpdateLabelStyle();
                SetChanged(nameof(CornerRadius));
            }
            else if (obj == foreground)
            {
                // A static foreground applies SelectedBrush directly. Dynamic colours are handled
                // in the Expression branch below.
                textBox.Foreground = foreground.SelectedBrush;
                SetChanged(nameof(Foreground));
            }
            else if (sender == foreground.Expression)
            {
                if (foreground.IsDynamic)
                {
                    var targetBrush = foreground.ConvertToBrush(true);
                    if (targetBrush != null)
                    {
                        // The TextBox is the first child of a Grid. ContentControlComponent is
                        // used when set, otherwise Component.
                        if (ContentControlComponent != null)
                        {
                            ((TextBox)((Grid)ContentControlComponent).Children[0]).Foreground = targetBrush;
                        }
                        else
                        {
                            ((TextBox)((Grid)Component).Children[0]).Foreground = targetBrush;
                        }

                        // DynamicChanged is set only when the expression produced a brush.
                        foreground.DynamicChanged = true;
                    }
                }
                // The dotted name is reported even when the foreground is not dynamic or no brush
                // resulted.
                SetChanged("Foreground.Expression");
            }
            else if (obj == background)
            {
                if (ContentControlComponent != null)
                {
                    ((TextBox)((Grid)ContentControlComponent).Children[0]).Background = background.SelectedBrush;
                    // The GIF background is created after the brush is assigned to the same
                    // TextBox.
                    background.CreateGifBackground((TextBox)((Grid)ContentControlComponent).Children[0]);
                }
                else
                {
                    ((TextBox)((Grid)Component).Children[0]).Background = background.SelectedBrush;
                    background.CreateGifBackground((TextBox)((Grid)Component).Children[0]);
                }
                SetChanged(nameof(Background));
            }
            else if (sender == background.Expression)
            {
                if (background.IsDynamic)
                {
                    var targetBrush = background.ConvertToBrush(true);
                    if (targetBrush != null)
                    {
                        if (ContentControlComponent != null)
                            ((TextBox)((Grid)ContentControlComponent).Children[0]).Background = targetBrush;
                        else
                            ((TextBox)((Grid)Component).Children[0]).Background = targetBrush;

                        background.DynamicChanged = true;
                    }
                }
                SetChanged("Background.Expression");
            }
            else if (e.PropertyName == "Height")
            {
                UpdateLabelStyle();
                base.ProcessPropertyChanged(obj, e);
            }
            else if (sender == numberOfDecimals)
            {
                // A decimals change only marks the property changed; no text update happens here.
                SetChanged(nameof(NumberOfDecimals));
            }
            else
                base.ProcessPropertyChanged(obj, e);
        }

        #endregion Functions
    }
}
