/*
 * Restores a slider's runtime state after deserialization and turns property-change notifications
 * from its expression, brush and layout objects into updates of the WPF slider. After fields are
 * restored, the deserialization hook re-enables the mouse events and fills in missing brushes,
 * step frequency and thickness with defaults. It then attaches the range expressions and refreshes
 * the component. Later changes pass through ProcessPropertyChanged, which applies them at once in
 * the editor or queues them on the dispatcher at runtime. ApplyChangedProperty picks the affected
 * part from the sender and reports a property name through SetChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Documents.Serialization;
using ConfigSuite;
using ConfigSuite.RuntimeConfiguration;
using Kernel;
using Kernel.Tag;
using Graphics.Objects.Properties;
using Graphics;


namespace Graphics.Objects
{
    public partial class GSlider : AbstractGObjectWithActionRotatable, IEventHandler
    {
        #region Metodi di Deserializzazione
        /// <summary>
        /// Runs after the serializer has set the fields, so the code below can fill in null fields
        /// before anything reads them.
        /// </summary>
        [OnDeserialized]
        void InitializeAfterDeserialization(StreamingContext c)
        {
            MouseDown.IsEnabled = true;
            MouseUp.IsEnabled = true;

            MouseWhile.IsEnabled = true;
            MouseRightDown.IsEnabled = true;
            MouseRightUp.IsEnabled = true;            

            MouseDoubleClick.IsEnabled = true;

            if (foregroundBrush == null)
            {
                foregroundBrush = new GPropBrush();
                // Utilizzato per disegnare uno slider nell'area di editor
                if (sliderElement != null)
                    foregroundBrush.SelectedBrush = sliderElement.Foreground;
                else
                    foregroundBrush.SelectedBrush = Brushes.Black;
            }
            else if (foregroundBrush.SelectedBrush != null)
            {
                // An image brush kept as foreground is replaced with black, and ShowImage is
                // collapsed for every foreground brush, whether new or restored.
                if (foregroundBrush.SelectedBrush is ImageBrush)
                    foregroundBrush.SelectedBrush = Brushes.Black;
            }
            foregroundBrush.ShowImage = System.Windows.Visibility.Collapsed;

            if (backgroundBrush == null)
            {
                backgroundBrush = new GPropBrush();
                // Utilizzato per disegnare uno slider nell'area di editor
                if (sliderElement != null)
                {
                    backgroundBrush.SelectedBrush = sliderElement.Background;
                    Background.CreateGifBackground(sliderElement);
                }
                else
                {
                    backgroundBrush.SelectedBrush = Brushes.White;
                }
            }
            

            // Only stepFrequency gets a default here; minimum, maximum and valueExpression are
            // attached as they were deserialized.
            if (stepFrequency == null)
            {
                stepFrequency = new GExpr();
            }
            AttachExpression(stepFrequency, "StepFrequency");

            AttachExpression(minimum, "Minimum");
            AttachExpression(maximum, "Maximum");
            AttachExpression(valueExpression, "Value");

            // A missing thickness defaults to 1.
            if (thickness == null)
            {
                thickness = new GThickness();
                thickness.Thickness = 1;
            }

            // Called last, so the refresh sees the defaults set above.
            RefreshComponent();
        }
        #endregion

        #region Metodi di Elaborazione
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (isSuppressed)
                return;
            // In the editor the change is applied on the calling thread. At runtime it is queued
            // with BeginInvoke and applied later on the dispatcher's thread. If there is no
            // dispatcher, the change is dropped.
            if (!Program.IsRuntime)
            {
                ApplyChangedProperty(obj, e);
                return;
            }
            var a = (System.Windows.Threading.Dispatcher)DispatcherObject;
            if (a == null)
                return;
            a.BeginInvoke(new Action(() => this.ApplyChangedProperty(obj, e)));
        }

        void ApplyChangedProperty(object sender, PropertyChangedEventArgs e)
        {
            // With no component yet, there is nothing to update.
            if (_component == null)
                return;

            if (e.PropertyName == "IsCommonPropertyEqual")
                return;

            if (e.PropertyName == "Error")
                return;

            // The range group covers five objects. An "AcceptReservedWords" change from one of
            // them skips this block and falls through to the else chain below, which ends in the
            // base handler.
            bool isRangeProperty = sender == stepFrequency || sender == minimum || sender == maximum
                || sender == valueExpression || sender == thickness;

            if (isRangeProperty && e.PropertyName != "AcceptReservedWords")
            {
                // A change in the range group updates the properties, then reports a name. Four of
                // the names have an "S" prefix; a thickness change reports "Thickness". The early
                // return keeps the final RefreshSlider from running twice.
                UpdateProperties();

                if (sender == stepFrequency)
                {
                    SetChanged("SStepFrequency");
                } 
                else if (sender == minimum)
                {
                    SetChanged("SMinimum");
                } 
                else if (sender == maximum)
                {
                    SetChanged("SMaximum");
                } 
                else if (sender == valueExpression)
                {
                    SetChanged("SValue");
                }
                else if (sender == thickness)
                {
                    SetChanged("Thickness");
                }

                ApplyForeground(foregroundBrush.SelectedBrush);
                RefreshSlider();
                return;
            }

            // The Expression checks must come before the plain brush checks, since each brush and
            // its Expression are separate senders.
            if (sender == verticalAlignment)
            {
                SetChanged("VerticalAlignment");
            }
            else if (sender == backgroundBrush.Expression)
            {
                if (backgroundBrush.IsDynamic)
                {
                    // A dynamic expression is converted to a brush. A null result keeps the
                    // current background but still reports "Background.Expression".
                    var back = backgroundBrush.ConvertToBrush(true);
                    if (back != null)
                    {
                        sliderElement.Background = back;
                        backgroundBrush.CreateGifBackground(sliderElement);
                        backgroundBrush.DynamicChanged = true;
                    }
                }
                SetChanged("Background.Expression");
            }
            else if (sender == backgroundBrush)
            {
                // The slider is the first child of the UniformGrid, taken from
                // ContentControlComponent when that is set and from Component otherwise.
                Slider slider;
                if (ContentControlComponent != null)
                    slider = ((UniformGrid)ContentControlComponent).Children[0] as Slider;
                else
                    slider = ((UniformGrid)Component).Children[0] as Slider;
                slider.Background = backgroundBrush.SelectedBrush;
                backgroundBrush.CreateGifBackground(slider);
                SetChanged("Background");
            }
            else if (sender == foregroundBrush.Expression)
            {
                if (foregroundBrush.IsDynamic)
                {
                    var fore = foregroundBrush.ConvertToBrush(true);
                    if (fore != null)
                    {
                        ApplyForeground(fore);
                        foregroundBrush.DynamicChanged = true;
                    }
                }
                SetChanged("Foreground.Expression");
            }
            else if (sender == foregroundBrush)
            {
                ApplyForeground(foregroundBrush.SelectedBrush);
                SetChanged("Foreground");
            }
            else
            {
                // Any other sender goes to the base handler, and the foreground is then reapplied.
                base.ProcessPropertyChanged(sender, e);
                ApplyForeground(foregroundBrush.SelectedBrush);
            }

            // Every path that is not in the range group ends here.
            RefreshSlider();
        }

        #endregion


    }
}
