/*
 * Same pattern as the low-limit alarm class, applied to the low-low limit. There are four
 * properties backed by inherited fields. Each setter copies its value into the bound Alarm when
 * one exists, then calls SetChanged with its own property name. SetValue copies one named value
 * from another low-low instance into the matching property object.
 */
namespace TagsEditor.PropertyObjects;

using ConfigSuite.AttributeHelper;
using Editors.PropertyObjects;
using Kernel.Alarm;
using Kernel.Tag;

/// <summary>
/// Свойства тревоги низкой предельной нижней границы
/// </summary>
public class TPropertyLimitAlarmLoLo : TPropertyLimitAlarm
{
    /// <summary>
    /// Флаг включения тревоги
    /// </summary>
    [AttributeDescription("Description_IsEnabled")]
    [AttributeDisplayName("DisplayName_IsEnabled")]
    public PropBool IsLimitLoLoEnabled
    {
        get => m_bIsEnabled;
        set
        {
            m_bIsEnabled = value;

            // Skipped when no Alarm is bound; the field update and SetChanged still happen.
            if (Alarm != null)
                Alarm.IsEnabled.ValueBool = value.Value;

            SetChanged("IsLimitLoLoEnabled");
        }
    }

    /// <summary>
    /// Предел
    /// </summary>
    [AttributeDescription("Description_Limit")]
    [AttributeDisplayName("DisplayName_Limit")]
    public PropEditEnabled LimitLoLo
    {
        get => m_dLimit;
        set
        {
            m_dLimit = value;

            // The alarm receives the limit as the property object's Text, so the value is handled
            // as a string here.
            if (Alarm != null)
                Alarm.Limit.ValueString = value.Text;

            SetChanged("LimitLoLo");
        }
    }

    /// <summary>
    /// Сообщение
    /// </summary>
    [AttributeDescription("Description_Message")]
    [AttributeDisplayName("DisplayName_Message")]
    public PropEditEnabled LimitLoLoMessage
    {
        get => m_sMessage;
        set
        {
            m_sMessage = value;
            if (Alarm != null)
                Alarm.Message.ValueString = value.Text;

            SetChanged("LimitLoLoMessage");
        }
    }

    /// <summary>
    /// Priority
    /// </summary>
    [AttributeDisplayName("DisplayName_Priority")]
    [AttributeDescription("Description_Priority")]
    public PropEditIntEnabled LimitLoLoPriority
    {
        get => m_nPriority;
        set
        {
            m_nPriority = value;
            if (Alarm != null)
                Alarm.Priority.ValueInt = value.Value;

            SetChanged("LimitLoLoPriority");
        }
    }

    /// <inheritdoc/>
    public TPropertyLimitAlarmLoLo()
        : base()
    {
    }

    /// <inheritdoc/>
    public TPropertyLimitAlarmLoLo(ITagNumeric tag, AlarmFields eAlarm)
        : base(tag, eAlarm)
    {
    }

    /// <inheritdoc/>
    public override void SetValue(object newValue, string propertyName)
    {
        // Only another low-low instance is accepted. A low-limit instance shares the base class
        // but fails this test, so nothing is changed.
        if (newValue is not TPropertyLimitAlarmLoLo propertyAlarm)
        {
            return;
        }

        // Property names are matched by exact, case-sensitive string comparison. A name that fits
        // none of these branches leaves everything unchanged.
        if (propertyName == "IsLimitLoLoEnabled")
        {
            IsLimitLoLoEnabled.SetValue(propertyAlarm.IsLimitLoLoEnabled, "Value"); return;
        }
        if (propertyName == "LimitLoLo")
        {
            LimitLoLo.SetValue(propertyAlarm.LimitLoLo, "Text"); return;
        }
        if (propertyName == "LimitLoLoMessage")
        {
            LimitLoLoMessage.SetValue(propertyAlarm.LimitLoLoMessage, "Text"); return;
        }

        // The priority is taken through its integer Value, while the limit and message above go
        // through Text.
        if (propertyName == "LimitLoLoPriority")
        {
            LimitLoLoPriority.SetValue(propertyAlarm.LimitLoLoPriority, "Value");
        }
    }
}
