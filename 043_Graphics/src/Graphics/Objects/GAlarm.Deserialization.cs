/*
 * Rebuilds a deserialized alarm grid object into a usable state and refreshes its column headers
 * when the language changes. After deserialization, each field that came back null gets a default.
 * Separately stored settings are moved into one configuration object. Brush editors are set to
 * hide their dynamic and image options and to show opacity. Only after all of this does the shared
 * completion step run.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using Graphics.Objects.Properties;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Tag;

namespace Graphics.Objects;

public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
{
    public override void UpdateLanguageChanged()
    {
        if (LanguageHelper.IsLanguageEnabled)
        {
            // The loop stops at the smaller of the column count and the configured field count, so
            // any surplus grid columns keep their current headers.
            for (var i = 0; i < alarmGrid.Columns.Count && i < alarmConfiguration.GridConfig.ColumnsFields.Count; i++)
            {
                var gAlarmPropItem = alarmConfiguration.GridConfig.ColumnsFields[i];
                // Underscores are doubled so that, where WPF treats a single underscore as an
                // access-key marker, the translated header still shows them literally.
                alarmGrid.Columns[i].Header =
                    LanguageHelper.GetLanguageValue(gAlarmPropItem.Header).Replace("_", "__");
            }
        }

        // The base update runs only after the headers have been translated.
        base.UpdateLanguageChanged();
    }

    [OnSerializing]
    private void BeforeSerialize(StreamingContext context)
    {
    }

    /// <summary>
    /// Fields missing from the serialized data arrive as null, so each null field checked here is
    /// replaced with a default before anything uses it.
    /// </summary>
    [OnDeserialized]
    private void InitializeControls(StreamingContext context)
    {
        if (ShowGridLines2 == null)
        {
            ShowGridLines2 = new GPropBool();
        }

        if (fontProp == null)
        {
            fontProp = new GFont();
        }

        // If no combined configuration was restored, each separately stored setting that is
        // present is copied into its named slot. It is then disposed and nulled, so only the
        // configuration object holds it.
        if (alarmConfiguration == null)
        {
            alarmConfiguration = new GAlarmPropertiesConfiguration();

            if (alarmTypeCombo != null)
            {
                alarmConfiguration.SetValue(alarmTypeCombo, "AlarmType");
                alarmTypeCombo.Dispose();
                alarmTypeCombo = null;
            }

            if (configEdit != null)
            {
                alarmConfiguration.SetValue(configEdit, "GridConfig");
                configEdit.Dispose();
                configEdit = null;
            }

            if (alarmTagsEdit != null)
            {
                alarmConfiguration.SetValue(alarmTagsEdit, "TagConfig");
                alarmTagsEdit.Dispose();
                alarmTagsEdit = null;
            }

            if (alarmDates != null)
            {
                alarmConfiguration.SetValue(alarmDates, "AlarmDates");
                alarmDates.Dispose();
                alarmDates = null;
            }

            if (eventsFilter != null)
            {
                alarmConfiguration.SetValue(eventsFilter, "EventsFilter");
                eventsFilter.Dispose();
                eventsFilter = null;
            }
        }

        if (backgroundBrush == null)
        {
            backgroundBrush = new GPropBrush();
        }

        if (headerBackgroundBrush == null)
        {
            headerBackgroundBrush = new GPropBrush();
        }

        if (headerForegroundBrush == null)
        {
            headerForegroundBrush = new GPropBrush();
        }

        if (esignConfig == null)
        {
            esignConfig = new GEsignConfig
            {
                HasEsign = false
            };
        }

        // A size of 0 counts as unset and becomes 12, for example a restored font with Size 0.0
        // ends up at 12.0.
        if (fontProp != null && fontProp.Size == 0.0)
        {
            fontProp.Size = 12.0;
        }

        // A new order selector lists Date at index 0 and Priority at index 1, and starts on Date.
        if (orderCombo == null)
        {
            orderCombo = new GPropCombo();
            orderCombo.Options.Add(AlarmOrder.Date.ToString());
            orderCombo.Options.Add(AlarmOrder.Priority.ToString());
            orderCombo.SelectedIndex = 0;
        }

        // Line and state brushes from here on have no null check, so they must already be non-null
        // at this point.
        lineStyleBrush.ShowDynamic = Visibility.Collapsed;
        lineStyleBrush.ShowImage = Visibility.Collapsed;
        lineStyleBrush.OpacityVisibility = Visibility.Visible;
        selectedLineStyleBrush.ShowDynamic = Visibility.Collapsed;
        selectedLineStyleBrush.ShowImage = Visibility.Collapsed;
        selectedLineStyleBrush.OpacityVisibility = Visibility.Visible;
        backgroundBrush.ShowDynamic = Visibility.Collapsed;
        backgroundBrush.ShowImage = Visibility.Collapsed;
        backgroundBrush.OpacityVisibility = Visibility.Visible;
        headerBackgroundBrush.ShowDynamic = Visibility.Collapsed;
        headerBackgroundBrush.ShowImage = Visibility.Collapsed;
        headerBackgroundBrush.OpacityVisibility = Visibility.Visible;
        headerForegroundBrush.ShowImage = Visibility.Collapsed;
        headerForegroundBrush.ShowDynamic = Visibility.Collapsed;
        headerForegroundBrush.OpacityVisibility = Visibility.Visible;
        alternatedLineStyleBrush.ShowDynamic = Visibility.Collapsed;
        alternatedLineStyleBrush.ShowImage = Visibility.Collapsed;
        alternatedLineStyleBrush.OpacityVisibility = Visibility.Visible;
        activeUnackBrush.ShowDynamic = Visibility.Collapsed;
        activeUnackBrush.ShowImage = Visibility.Collapsed;
        activeUnackBrush.OpacityVisibility = Visibility.Visible;
        activeAckBrush.ShowDynamic = Visibility.Collapsed;
        activeAckBrush.ShowImage = Visibility.Collapsed;
        activeAckBrush.OpacityVisibility = Visibility.Visible;
        returnedUnackBrush.ShowDynamic = Visibility.Collapsed;
        returnedUnackBrush.ShowImage = Visibility.Collapsed;
        returnedUnackBrush.OpacityVisibility = Visibility.Visible;
        eventBrush.ShowDynamic = Visibility.Collapsed;
        eventBrush.ShowImage = Visibility.Collapsed;
        eventBrush.OpacityVisibility = Visibility.Visible;

        // When present, the selected index property is given its display name and enabled.
        if (selectedGridIndex != null)
        {
            selectedGridIndex.PropertyName = "Selected Grid Index";
            selectedGridIndex.IsEnabled = true;
        }

        if (alarmService == null)
        {
            alarmService = new AlarmServiceClients();
        }

        // This call comes last, so it runs after every null field checked above has been given a
        // default.
        CompleteDeserialization();
    }
}
