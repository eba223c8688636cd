/*
 * Builds one read-only DataGrid template column for the alarm grid from a GAlarmPropItem column
 * description. It picks bindings, sort paths and colours from the selected alarm type index. The
 * header is translated when language support is on, then its underscores are escaped. Index 0
 * builds a TextBlock template over IAlarm that recolours cells by alarm state, index 2 builds one
 * over IUserEvent with a fixed event colour, and indexes 1 and 3 hand cell templates to
 * AlarmTemplateSelector. Any other index leaves the column with header, style and width but no
 * cell template.
 */
using Graphics.Objects.Properties;
using ConfigSuite.ProjectSettings;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        private DataGridColumn CreateColumn(GAlarmPropItem props)
        {
            DataGridTemplateColumn c = new DataGridTemplateColumn();
            var h = props.Header;

            if (h != null && LanguageHelper.IsLanguageEnabled)
            {
                h = LanguageHelper.GetLanguageValue(h);
            }
            // WPF reads a single underscore in a header as an access-key marker and hides it, so
            // each one is doubled: "Ack_Time" becomes "Ack__Time" and displays as "Ack_Time". A
            // null header stays null.
            c.Header = h?.Replace("_", "__");
            c.IsReadOnly = true;
            ApplyColumnStyle(c, props);

            if (alarmConfiguration.AlarmType.SelectedIndex == 0)
            {
                DataTemplate d = new DataTemplate(typeof(IAlarm));
                FrameworkElementFactory e = new FrameworkElementFactory(typeof(TextBlock));

                if (props.Prop != null)
                {
                    // The check is exact type equality, so a property whose declared type only
                    // derives from ITagProperty falls to the else branch. An ITagProperty name not
                    // listed below gets neither a sort path nor a text binding.
                    if (props.Prop.PropertyType.Equals(typeof(ITagProperty)))
                    {
                        //ITagProperty
                        var prop = props.Prop.Name;
                        if (prop == "Message")
                        {
                            // Each sort path matches its binding path, so sorting orders rows by
                            // the value the cell shows.
                            c.SortMemberPath = "Message.ValueString";
                            e.SetBinding(TextBlock.TextProperty, new Binding("Message.ValueString") { Mode = BindingMode.OneWay });
                        }
                        else if (prop == "Priority")
                        {
                            c.SortMemberPath = "Priority.ValueInt";
                            e.SetBinding(TextBlock.TextProperty, new Binding("Priority.ValueInt") { Mode = BindingMode.OneWay });
                        }
                        else if (prop == "Group")
                        {
                            c.SortMemberPath = "GroupString";
                            e.SetBinding(TextBlock.TextProperty, new Binding("GroupString") { Mode = BindingMode.OneWay });
                        }
                        else if (prop == "StartTime")
                        {
                            c.SortMemberPath = "StartTimeDate";
                            // The project date format is wrapped as "{0:format}". A format such as
                            // "dd/MM/yyyy" yields "{0:dd/MM/yyyy}", applied to the StartTimeDate
                            // value.
                            e.SetBinding(TextBlock.TextProperty, new Binding("StartTimeDate") { StringFormat = "{0:" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "}", Mode = BindingMode.OneWay });
                        }
                        else if (prop == "ReturnTime")
                        {
                            c.SortMemberPath = "ReturnTimeDate";
                            e.SetBinding(TextBlock.TextProperty, new Binding("ReturnTimeDate") { StringFormat = "{0:" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "}", Mode = BindingMode.OneWay });
                        }
                        else if (prop == "AckTime")
                        {
                            c.SortMemberPath = "AckTimeDate";
                            e.SetBinding(TextBlock.TextProperty, new Binding("AckTimeDate") { StringFormat = "{0:" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "}", Mode = BindingMode.OneWay });
                        }
                    }
                    else
                    {
                        //VALORI NON PROPRIETA
                        if (props.Prop.Name == "Type")
                        {
                            // A property named "Type" is read from TypeAlarm rather than a member
                            // called Type.
                            c.SortMemberPath = "TypeAlarm";
                            e.SetBinding(TextBlock.TextProperty, new Binding("TypeAlarm") { Mode = BindingMode.OneWay });
                        }
                        else
                        {
                            // Any other non-tag property is bound and sorted by its own name.
                            c.SortMemberPath = props.Prop.Name;
                            e.SetBinding(TextBlock.TextProperty, new Binding(props.Prop.Name) { Mode = BindingMode.OneWay });
                        }
                    }
                }

                var f = props.HorizontalAlign;
                e.SetValue(FrameworkElement.HorizontalAlignmentProperty, f);

                // For the ReturnTime column the time is hidden in states 0, 1 and 3, so it shows
                // only in state 2 or in states with no trigger.
                var hideReturnTime = props.Prop != null && props.Prop.Name == "ReturnTime";
                // One trigger object is reused. When hiding, the state-0 trigger is added and a
                // fresh object is created for state 1. Otherwise this first object becomes the
                // state-1 trigger directly.
                DataTrigger dt = new DataTrigger();
                if (hideReturnTime)
                {
                    dt.Binding = new Binding("AlarmState.ValueInt") { Mode = BindingMode.OneWay };
                    dt.Value = 0;
                    dt.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Hidden));
                    d.Triggers.Add(dt);

                    dt = new DataTrigger();
                }

                dt.Binding = new Binding("AlarmState.ValueInt") { Mode = BindingMode.OneWay };
                // State 1 uses the active-unacknowledged brush.
                dt.Value = 1;
                if (hideReturnTime)
                {
                    dt.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Hidden));
                }
                dt.Setters.Add(new Setter(Control.ForegroundProperty, ActiveUnackBrush.SelectedBrush));
                d.Triggers.Add(dt);

                dt = new DataTrigger();
                dt.Binding = new Binding("AlarmState.ValueInt") { Mode = BindingMode.OneWay };
                // State 3 uses the active-acknowledged brush.
                dt.Value = 3;
                if (hideReturnTime)
                {
                    dt.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Hidden));
                }
                dt.Setters.Add(new Setter(Control.ForegroundProperty, ActiveAckBrush.SelectedBrush));
                d.Triggers.Add(dt);

                dt = new DataTrigger();
                dt.Binding = new Binding("AlarmState.ValueInt") { Mode = BindingMode.OneWay };
                // State 2 uses the returned-unacknowledged brush and has no visibility setter, so
                // return time stays visible. Values outside 0–3 get no trigger and keep the
                // default foreground.
                dt.Value = 2;
                dt.Setters.Add(new Setter(Control.ForegroundProperty, ReturnedUnackBrush.SelectedBrush));
                d.Triggers.Add(dt);

                d.VisualTree = e;
                c.CellTemplate = d;
            }
            else if (alarmConfiguration.AlarmType.SelectedIndex == 2)
            {
                // This branch handles event rows.
                DataTemplate d = new DataTemplate(typeof(IUserEvent));
                FrameworkElementFactory e = new FrameworkElementFactory(typeof(TextBlock));

                // With no property the cell still gets the event colour and alignment but no text.
                var prop = props.Prop?.Name;
                // If Prop is null, prop is null and no branch matches. The cell then still gets
                // the event colour and alignment but no text.
                if (prop == "Message")
                {
                    c.SortMemberPath = "MessageString";
                    e.SetBinding(TextBlock.TextProperty, new Binding("MessageString") { Mode = BindingMode.OneWay });
                }
                else if (prop == "Priority")
                {
                    c.SortMemberPath = "PriorityInt";
                    e.SetBinding(TextBlock.TextProperty, new Binding("PriorityInt") { Mode = BindingMode.OneWay });
                }
                else if (prop == "Group")
                {
                    c.SortMemberPath = "GroupString";
                    e.SetBinding(TextBlock.TextProperty, new Binding("GroupString") { Mode = BindingMode.OneWay });
                }
                else if (props.Prop != null)
                {
                    c.SortMemberPath = props.Prop.Name;
                    // EventTime is the one event field formatted with the project date format. It
                    // also differs from the other fields in binding mode.
                    if (props.Prop.Name == "EventTime")
                    {
                        e.SetBinding(TextBlock.TextProperty, new Binding(props.Prop.Name) { StringFormat = "{0:" + ProjectSettingsHandler.DateTimeFormatWithSeparator + "}", Mode = BindingMode.TwoWay, NotifyOnSourceUpdated = true });
                    }
                    else
                    {
                        e.SetBinding(TextBlock.TextProperty, new Binding(props.Prop.Name) { Mode = BindingMode.OneWay });
                    }
                }

                // Event cells all share one foreground, whatever their state.
                e.SetValue(Control.ForegroundProperty, EventBrush.SelectedBrush);
                var f = props.HorizontalAlign;
                e.SetValue(FrameworkElement.HorizontalAlignmentProperty, f);

                d.VisualTree = e;
                c.CellTemplate = d;
            }
            else if (alarmConfiguration.AlarmType.SelectedIndex == 1 || alarmConfiguration.AlarmType.SelectedIndex == 3)
            {
                // A column without a property gets no template selector and so no cell content in
                // these modes.
                if (props.Prop != null)
                {
                    c.SortMemberPath = props.Prop.Name;
                    // The selector receives the property, alignment and the brushes. The brush
                    // choice per row is then left to it.
                    c.CellTemplateSelector = new AlarmTemplateSelector(props.Prop, props.HorizontalAlign, ActiveUnackBrush.SelectedBrush, ActiveAckBrush.SelectedBrush, ReturnedUnackBrush.SelectedBrush, ActiveAckBrush.SelectedBrush, EventBrush.SelectedBrush);
                }
            }

            // Width is set after every branch, so it applies whichever alarm type index is
            // selected.
            c.Width = props.Width;

            return c;
        }
    }
}
