/*
 * Starts and stops background work through cancellation token sources and binds a tag to the
 * alarm's start or end date. RestartPolling and RestartMonitor cancel the previous source, create
 * a new one and launch Initialize or ProcessAsync with its token; passing false only cancels.
 * BindAlarmTag can first unsubscribe and clear every mapped tag event, then sets a date from the
 * current time, a DateTime tag or a parsed string tag, and subscribes an event handled by this
 * object. Two helpers inspect the grid columns.
 */
namespace Graphics.Objects;

using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Newtonsoft.Json;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Shapes;

/// <summary>
///  Clase que implementa la gráfica para alarmas <c>GAlarm</c>
/// </summary>
public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
{
    private void RestartPolling(bool t)
    {
        if (t)
        {
            if (pollSource != null)
            {
                pollSource.Cancel();
                cancellationToken2.WaitHandle.WaitOne();
                pollSource = null;
            }
            // A cancelled source cannot be reset, so each restart needs a fresh source and token.
            pollSource = new CancellationTokenSource();
            cancellationToken2 = pollSource.Token;
            // The token only stops the task from starting if it is already cancelled before being
            // scheduled.
            Task.Run(Initialize, cancellationToken2);
        }
        else
        {
            if (pollSource != null)
            {
                pollSource.Cancel();
            }
        }
    }

    private void RestartMonitor(bool t)
    {
        if (t)
        {
            if (_timeout_cts != null)
            {
                _timeout_cts.Cancel();
            }
            _timeout_cts = new CancellationTokenSource();
            eventToken = _timeout_cts.Token;
            Task.Run(ProcessAsync, eventToken);
        }
        else
        {
            if (_timeout_cts != null)
            {
                _timeout_cts.Cancel();
            }
        }
    }

    /// <summary>
    /// autoStartAlarm selects StartDate or EndDate; tagType 1 reads a tag, 2 uses the current time,
    /// and any other value changes nothing. Returns false only when the tag type is neither
    /// DateTime nor String.
    /// </summary>
    private bool BindAlarmTag(IEngine engine, bool subscribe, bool autoStartAlarm, int tagType, string tagNameValue)
    {
        if (tagEventMap == null)
        {
            tagEventMap = new Dictionary<ITagProperty, IEvent>();
        }

        // With subscribe false, every mapped pair gets Subscribe with false and the map is
        // emptied, so it stays in step with the active subscriptions.
        if (!subscribe)
        {
            foreach (var kv in tagEventMap)
            {
                if (kv.Key is not null && kv.Value is not null)
                    kv.Key.Subscribe(kv.Value, false, false);
            }
            tagEventMap.Clear();
        }

        switch (tagType)
        {
            case 1:
                // With no tag name, the chosen date falls back to the current time and the log
                // records which date was set.
                if (string.IsNullOrEmpty(tagNameValue))
                {
                    string TagDateAlarm = "";
                    if (autoStartAlarm)
                    {
                        alarmConfiguration.AlarmDates.StartDate = DateTime.Now;
                        TagDateAlarm = "StartDate";
                    }
                    else
                    {
                        alarmConfiguration.AlarmDates.EndDate = DateTime.Now;
                        TagDateAlarm = "EndDate";
                    }

                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.Alarm, string.Format(StringTable.InfoAlarm, Name.Text, TagDateAlarm));

                    return true;
                }

                // Once unsubscribed, nothing is read or subscribed again.
                if (!subscribe)
                    return true;

                // Any "@" is stripped before formatting the name. If no property is found, the
                // dates are left unchanged and the call still reports success.
                ITagProperty tagDateAlarm = ViewerTagManager.GetTagProperty(TagKey.FormatTagName(tagNameValue.Replace("@", "")), 0, true);
                if (tagDateAlarm is null)
                    return true;

                // The type lookup uses the name as given, including any "@".
                string tagPropertyTypeStr = ViewerTagManager.GetTagType(tagNameValue);

                if (tagPropertyTypeStr == "DateTime") //tipo fecha seleccionado
                {
                    if (autoStartAlarm)
                        alarmConfiguration.AlarmDates.StartDate = tagDateAlarm.ValueDateTime;
                    else
                        alarmConfiguration.AlarmDates.EndDate = tagDateAlarm.ValueDateTime;
                }
                else if (tagPropertyTypeStr == "String") //tipo string seleccionado
                {
                    DateTime dt;
                    // A string that does not parse, such as "abc", yields the current time.
                    if (!DateTime.TryParse(tagDateAlarm.ValueString, out dt))
                        dt = DateTime.Now;

                    if (autoStartAlarm)
                        alarmConfiguration.AlarmDates.StartDate = dt;
                    else
                        alarmConfiguration.AlarmDates.EndDate = dt;
                }
                else
                {
                    return false;
                }

                IEvent eventRequestor = engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                // Id 0 marks the start date and 1 the end date. Info carries the tag name and
                // configuration for the handler.
                eventRequestor.Id = autoStartAlarm ? 0 : 1;
                eventRequestor.Info = new object[] { tagNameValue, alarmConfiguration };
                eventRequestor.Handler = this;
                eventRequestor.Aux = "AlamsDates";

                // Each tag property is subscribed once. A repeated call for the same tag keeps the
                // first event and drops the new one.
                if (!tagEventMap.ContainsKey(tagDateAlarm))
                {
                    tagDateAlarm.Subscribe(eventRequestor, subscribe, false);
                    tagEventMap.Add(tagDateAlarm, eventRequestor);
                }
                return true;

            case 2:
                if (autoStartAlarm)
                    alarmConfiguration.AlarmDates.StartDate = DateTime.Now;
                else
                    alarmConfiguration.AlarmDates.EndDate = DateTime.Now;
                return true;

            default:
                return true;
        }
    }

    /// <summary>
    /// True when any column header equals the localized group description.
    /// </summary>
    private bool HasDescriptionGroup() => alarmConfiguration.GridConfig.ColumnsFields.Any(param => param.Header == StringTable.Description_IAlarm_Group);

    private bool HasTagValueType()
    {
        // Returning early avoids a missing-key exception when no TAGVALUE path is registered.
        if (!GAlarmPropEdit.AlarmTypesPaths.ContainsKey("TAGVALUE"))
            return false;

        var tagValuePath = GAlarmPropEdit.AlarmTypesPaths["TAGVALUE"];
        return alarmConfiguration.GridConfig.ColumnsFields.FirstOrDefault(param => param.Path == tagValuePath) != null;
    }
}
