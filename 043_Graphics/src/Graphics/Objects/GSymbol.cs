/*
 * Keeps a symbol graphic in step with its editor controls: change notifications from the symbol
 * configuration, fill and background brushes, color-mode, flip and stretch combos and the Size
 * object rebuild the Viewbox child, resize the object and raise this object's own named change
 * notifications. At runtime each change is queued onto the dispatcher and applied later; outside
 * runtime it is applied at once. Size writes are made with IsResizingByMouse held true and cleared
 * afterwards. Changing notifications are mapped to names in the same way before a value changes,
 * and unmatched senders go to the base class.
 */
using ConfigSuite;
using SWTB.SymbolFactory.API;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Graphics.Objects.Properties;
using System.Windows.Media;
using WPFHelpers;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
    public partial class GSymbol : AbstractGObjectWithActionRotatable
    {
        protected override void ProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime == false)
            {
                ApplyChangedProperty(obj, e);
                return;
            }

            // At runtime with no dispatcher object the notification is dropped and nothing is
            // applied.
            if (DispatcherObject != null)
            {
                ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(() => ApplyChangedProperty(obj, e)));
            }
        }

        private void ApplyChangedProperty(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // With no component nothing is applied and no change is raised.
            if (_component == null)
            {
                return;
            }

            // These two names are ignored whichever object sent them.
            if (e.PropertyName == "IsCommonPropertyEqual" || e.PropertyName == "Error")
            {
                return;
            }

            // Branches are tried in order and only the first match runs. The configuration and
            // brushes are matched with Equals, the combos and Size by reference, so a brush's
            // Expression is only reached when the sender is not the brush itself.
            if (obj.Equals(symbolConfig))
            {
                ((Viewbox)symbolViewbox).Child = getChild();
                SetChanged("Config");
            }
            else if (obj.Equals(fillBrush))
            {
                ((Viewbox)symbolViewbox).Child = getChild();
                SetChanged("FillColor");
            }
            else if (obj.Equals(backgroundBrush))
            {
                ((Viewbox)symbolViewbox).Child = getChild();
                SetChanged("BackgroundColor");
            }
            else if (obj == colorModeCombo)
            {
                ((Viewbox)symbolViewbox).Child = getChild();

                // Index 0 disables the brushes panel; any other index enables it.
                if (colorModeCombo.SelectedIndex == 0)
                {
                    _Brushes.IsEnabled = false;
                }
                else
                {
                    _Brushes.IsEnabled = true;
                }

                SetChanged("ColorMode");
            }
            else if (obj == flipCombo)
            {
                ((Viewbox)symbolViewbox).Child = getChild();
                SetChanged("Flip");
            }
            else if (e.PropertyName == "SelectedIndex")
            {
                ((Viewbox)symbolViewbox).Stretch = ConvertToStretch(stretchSymbolCombo.SelectedIndex);

                // With stretch index 1 the box height or width is recomputed from the child's
                // rendered ratio, keeping the longer side. Example: child 300x150 with box width
                // 120 gives height 120*0.5 = 60. A child that has not been laid out yet has zero
                // ActualWidth and ActualHeight, and then the size is left as it is.
                if (stretchSymbolCombo.SelectedIndex == 1 && ((Viewbox)symbolViewbox).Child is FrameworkElement stretchedChild)
                {
                    // When width and height are equal and non-zero, the second branch runs and
                    // sets width equal to height.
                    IsResizingByMouse = true;

                    if (stretchedChild.ActualWidth > stretchedChild.ActualHeight)
                    {
                        var newHeight = Size._Width * (stretchedChild.ActualHeight / stretchedChild.ActualWidth);
                        Size.Height.Value = Math.Round(newHeight, 0);
                    }
                    else if (stretchedChild.ActualHeight > 0)
                    {
                        var newWidth = Size._Height * (stretchedChild.ActualWidth / stretchedChild.ActualHeight);
                        Size.Width.Value = Math.Round(newWidth, 0);
                    }

                    IsResizingByMouse = false;
                    // The base handler runs here only when stretch index 1 and a FrameworkElement
                    // child are present.
                    base.ProcessPropertyChanged(obj, e);
                }

                SetChanged("StretchSymbol");
            }
            else if (obj == fillBrush.Expression)
            {
                // A changed expression rebuilds the child only for a dynamic brush, but the change
                // name is raised either way.
                if (fillBrush.IsDynamic)
                {
                    ((Viewbox)symbolViewbox).Child = getChild();
                }

                SetChanged("FillColor.Expression");
            }
            else if (obj == backgroundBrush.Expression)
            {
                if (backgroundBrush.IsDynamic)
                {
                    ((Viewbox)symbolViewbox).Child = getChild();
                }

                SetChanged("Background.Expression");
            }
            else if (obj == Size && stretchSymbolCombo.SelectedIndex == 1)
            {
                // Only Width and Height reach ReajustResize (true for width, false for height);
                // other Size properties skip it, but every Size change in this branch goes to the
                // base handler.
                if (e.PropertyName == "Width")
                {
                    ReajustResize(true);
                }
                else if (e.PropertyName == "Height")
                {
                    ReajustResize(false);
                }

                base.ProcessPropertyChanged(obj, e);
            }
            else
            {
                base.ProcessPropertyChanged(obj, e);
            }

            // Runs after whichever branch above matched, using the child's Width and Height rather
            // than its rendered size. The longer side becomes 200: a child 100 by 50 gives width
            // 200, then height 200*0.5=100 when Size._Width reads the 200 just set. Equal sides
            // take the else branch, giving height 200 and width 200.
            if (e.PropertyName == "SelectedSymbolPath" && ((Viewbox)symbolViewbox).Child is FrameworkElement symbolChild)
            {
                IsResizingByMouse = true;

                if (symbolChild.Width > symbolChild.Height)
                {
                    Size.Width.Value = 200;
                    var newHeight = Size._Width * (symbolChild.Height / symbolChild.Width);
                    Size.Height.Value = Math.Round(newHeight, 0);
                }
                else
                {
                    Size.Height.Value = 200;
                    var newWidth = Size._Height * (symbolChild.Width / symbolChild.Height);
                    Size.Width.Value = Math.Round(newWidth, 0);
                }

                IsResizingByMouse = false;
            }
        }

        /// <summary>
        /// Names raised before a change differ from those raised after it for the same source, as
        /// with SymbolFile against Config. A brush and its Expression share one name here.
        /// </summary>
        protected override void ProcessPropertyChanging(object obj, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (obj == flipCombo)
            {
                SetChanging("Flip");
            }
            else if (obj.Equals(symbolConfig))
            {
                SetChanging("SymbolFile");
            }
            else if (obj == fillBrush || obj == fillBrush.Expression)
            {
                SetChanging("SymbolFillColor");
            }
            else if (obj == backgroundBrush || obj == backgroundBrush.Expression)
            {
                SetChanging("SymbolBackground");
            }
            else if (obj == colorModeCombo)
            {
                SetChanging("ColorMode");
            }
            else if (e.PropertyName == "SelectedIndex")
            {
                // Any unmatched sender reporting SelectedIndex is treated as the stretch combo.
                SetChanging("StretchSymbol");
            }
            else
            {
                // All other senders are left to the base class.
                base.ProcessPropertyChanging(obj, e);
            }
        }
    }
}
