/*
 * Exposes a radio button graphic object to scripts, letting them read and write its checked state,
 * label text and font color. Each accessor does its work through Dispatcher.Invoke on the wrapped
 * object's WPF component, so scripts running on other threads never touch the visual directly. The
 * checked state and the label go either to the hosted RadioButton or to the object's Tag and Text
 * properties, depending on whether the object is subscribed. Most failures are caught, so getters
 * fall back to false or "" and setters leave state unchanged.
 */
using Editors;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Graphics.Helpers;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using RotatableScripts;
using WPFHelpers;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Control = System.Windows.Controls.Control;

namespace RadioButtonControls
{
    class RadioButtonScriptObject : ScriptRotatableObject, IRadioButton, IAbstractGObjectRotatable, IAbstractGObject
    {
        /// <summary>
        /// Holds the GRadioButton given to the constructor; members cast it to AbstractGObject,
        /// GRadioButton, AbstractPropertyContainer or IObjectSecurity as each needs.
        /// </summary>
        object component;

        public RadioButtonScriptObject(GRadioButton obj)
            : base(obj)
        {
            component = obj;
        }

        #region PROPERTIES

        public bool IsChecked
        {
            get
            {
                // Stays false when the component is not a Grid or the Grid is empty. If the first
                // child is not a RadioButton, the access throws and the catch below keeps false.
                bool isChecked = false;
                ((component as AbstractGObject).Component as DispatcherObject).Dispatcher.Invoke(
                    new Action(() =>
                    {
                        try
                        {
                            if ((component as AbstractGObject).Component is Grid)
                            {
                                if ((((component as AbstractGObject).Component) as Grid).Children.Count > 0)
                                {
                                    // Only the first Grid child is read. GetValueOrDefault turns
                                    // an indeterminate (null) state into false.
                                    isChecked =
                                        ((((((component as AbstractGObject).Component) as Grid)
                                        .Children[0])) as System.Windows.Controls.RadioButton).IsChecked.GetValueOrDefault();
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                ));

                return isChecked;
            }

            set
            {

                try
                {
                    ((component as AbstractGObject).Component as DispatcherObject).Dispatcher.Invoke(
                        new Action(() =>
                        {
                            if ((component as AbstractGObject).Component is Grid)
                            {
                                if (((((component as AbstractGObject).Component) as Grid)
                                .Children.Count > 0)
                                )
                                {
                                    // With auditing on and e-signatures on the object, the e-sign
                                    // dialog must succeed first; otherwise the lambda returns
                                    // without writing anything.
                                    if (ProjectSettingsHandler.AuditEnabled)
                                    {
                                        // Test if the object has one or more Esigns, if the case open the E-sign dialog to see if the User decide
                                        // to be Audited
                                        if ((component as GRadioButton).HasEsign() && !EsignHelper.ShowEsignWindow(component as IObjectSecurity, ""))
                                        {
                                            return;
                                        }
                                    }

                                    // A subscribed object writes straight to the visual
                                    // RadioButton. Otherwise the bool is stored as text in the
                                    // Tag's OnOpenValue, e.g. true becomes "True".
                                    if ((component as AbstractPropertyContainer).IsSubscribed)
                                    {
                                        ((((((component as AbstractGObject).Component) as Grid)
                                        .Children[0])) as System.Windows.Controls.RadioButton).IsChecked = value;
                                    }
                                    else
                                    {
                                        ((component as GRadioButton).Tag).OnOpenValue = value.ToString();
                                    }
                                }
                            }
                        }
                    ));
                }
                catch (Exception)
                {
                }
            }
        }

        public string Text
        {
            get
            {
                // Returned as "" if the read throws. It becomes null when Text is null, since ?.
                // yields null.
                string text = "";

                ((component as AbstractGObject).Component as DispatcherObject).Dispatcher.Invoke(
                      new Action(() =>
                      {
                          try
                          {
                              text = (component as GRadioButton).Text?.Expression;
                          }
                          catch (Exception)
                          {
                          }
                      }
                    ));

                return text;
            }

            set
            {
                ((component as AbstractGObject).Component as DispatcherObject).Dispatcher.Invoke(
                    new Action(() =>
                    {
                        try
                        {
                            System.Windows.Controls.RadioButton tb = null;
                            // Non-language text is updated on the Text property alone: Expression
                            // when subscribed, OnOpenValue otherwise. Only language text or a null
                            // Text falls through to edit the visual.
                            if ((component as GRadioButton).Text != null && !(component as GRadioButton).Text.IsLanguage)
                            {
                                if ((component as AbstractPropertyContainer).IsSubscribed)
                                {
                                    (component as GRadioButton).Text.Expression = value;
                                }
                                else
                                {
                                    (component as GRadioButton).Text.OnOpenValue = value;
                                }
                                return;
                            }

                            // FindVisualChild searches the component's visual tree for the
                            // RadioButton. The child count check only skips an empty Grid.
                            if ((component as AbstractGObject).Component is Grid)
                            {
                                if (((((component as AbstractGObject).Component) as Grid)
                                .Children.Count > 0)
                                )
                                    tb = WPFHelper.FindVisualChild<System.Windows.Controls.RadioButton>(
                                        (component as AbstractGObject).Component as Visual);
                            }
                            // TextBlock content gets its Text replaced and string content is
                            // replaced wholesale. Any other content is left as it is.
                            if (tb is { Content: TextBlock })
                            {
                                ((tb.Content as TextBlock)).Text = value;
                            }
                            else if (tb is { Content: string })
                            {
                                tb.Content = value;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    })
                );
            }
        }

        public string FontColor
        {
            // This getter reads the format brush on the dispatcher thread and returns "" if the
            // brush cannot be read or converted.
            get
            {
                // Invoke with a lambda that returns a value hands that string back to the caller.
                return ((component as AbstractGObject).Component as DispatcherObject).Dispatcher.Invoke(() =>
                {
                string color;

                try
                {
                    var converter = new BrushConverter();
                    // The color is read from the Foreground of the Format control, not from the
                    // Foreground property that the setter writes.
                    color = converter.ConvertToString(((Control)(component as GRadioButton).Format.Control).Foreground);

                    // BrushConverter yields "#AARRGGBB" for a solid color, and Substring(3) drops
                    // '#' plus the alpha pair. For example, "#FF336699" becomes "#336699".
                    if (color.Length > 3)
                    {
                        color = "#" + color.Substring(3);
                    }

                    return color;
                }
                catch (Exception)
                {
                }

                return "";
                });
            }

            set
            {
                ((component as AbstractGObject).Component as DispatcherObject).Dispatcher.Invoke(
                    new Action(() =>
                    {
                        try
                        {
                            // ConvertFromString takes color names or hex strings. A brush that is
                            // not a SolidColorBrush becomes null through the as cast, and an
                            // unparsable string throws, which the catch below absorbs.
                            var converter = new BrushConverter();
                            ((component as GRadioButton).Foreground.SelectedBrush) = converter.ConvertFromString(value) as SolidColorBrush;
                        }
                        catch (Exception)
                        {
                        }
                    }
                ));
            }
        }

        #endregion
    }
}
