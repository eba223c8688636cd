/*
 * Exposes the low-limit alarm settings of a numeric tag as four editable properties: enable flag,
 * limit, message and priority, each stored in a field inherited from TPropertyLimitAlarm. Each
 * setter stores the new property object, copies its value into the bound Alarm when one is
 * present, and then calls SetChanged with the property's own name. SetValue takes another instance
 * of the same class and a property name, and passes that single value into the matching property
 * object's SetValue.
 */
namespace TagsEditor.PropertyObjects;

using ConfigSuite.AttributeHelper;
using Editors.PropertyObjects;
using Kernel.Alarm;
using Kernel.Tag;

/// <summary>
/// Свойства тревоги высокой предельной нижней границы
/// </summary>
public class TPropertyLimitAlarmLo : TPropertyLimitAlarm
{
    /// <summary>
    /// Флаг включения тревоги
    /// </summary>
    [AttributeDescription("Description_IsEnabled")]
    [AttributeDisplayName("DisplayName_IsEnabled")]
    public PropBool IsLimitLoEnabled
    {
        get => m_bIsEnabled;
        set
        {
            m_bIsEnabled = value;

            // When Alarm is null, only the field changes, but the SetChanged call below still
            // runs.
            if (Alarm != null)
                Alarm.IsEnabled.ValueBool = value.Value;

            SetChanged("IsLimitLoEnabled");
        }
    }

    /// <summary>
    /// Предел
    /// </summary>
    [AttributeDescription("Description_Limit")]
    [AttributeDisplayName("DisplayName_Limit")]
    public PropEditEnabled LimitLo
    {
        get => m_dLimit;
        set
        {
            m_dLimit = value;

            // The limit is written to the alarm as the property object's Text, not as a number.
            if (Alarm != null)
                Alarm.Limit.ValueString = value.Text;

            SetChanged("LimitLo");
        }
    }

    /// <summary>
    /// Сообщение
    /// </summary>
    [AttributeDescription("Description_Message")]
    [AttributeDisplayName("DisplayName_Message")]
    public PropEditEnabled LimitLoMessage
    {
        get => m_sMessage;
        set
        {
            m_sMessage = value;
            if (Alarm != null)
            {
                Alarm.Message.ValueString = value.Text;
            }

            SetChanged("LimitLoMessage");
        }
    }

    /// <summary>
    /// Priority
    /// </summary>
    [AttributeDisplayName("DisplayName_Priority")]
    [AttributeDescription("Description_Priority")]
    public PropEditIntEnabled LimitLoPriority
    {
        get => m_nPriority;
        set
        {
            m_nPriority = value;
            if (Alarm != null)
            {
                Alarm.Priority.ValueInt = value.Value;
            }

            SetChanged("LimitLoPriority");
        }
    }

    /// <inheritdoc/>
    public TPropertyLimitAlarmLo()
        : base()
    {
    }

    /// <inheritdoc/>
    public TPropertyLimitAlarmLo(ITagNumeric tag, AlarmFields eAlarm)
        : base(tag, eAlarm)
    {
    }

    /// <inheritdoc/>
    public override void SetValue(object newValue, string propertyName)
    {
        // Any other type is ignored without error, including the sibling low-low class, which
        // shares only the base class. A property name that matches none of the four branches below
        // is ignored in the same way.
        if (newValue is not TPropertyLimitAlarmLo propertyAlarm)
        {
            return;
        }

        // These strings must equal the property names passed to SetChanged. The second argument
        // names the part of the inner object that is taken over: Value for the flag and the
        // priority, Text for the limit and the message.
        if (propertyName == "IsLimitLoEnabled")
        {
            IsLimitLoEnabled.SetValue(propertyAlarm.IsLimitLoEnabled, "Value"); return;
        }

        if (propertyName == "LimitLo")
        {
            LimitLo.SetValue(propertyAlarm.LimitLo, "Text"); return;
        }

        if (propertyName == "LimitLoMessage")
        {
            LimitLoMessage.SetValue(propertyAlarm.LimitLoMessage, "Text");
            return;
        }

        if (propertyName == "LimitLoPriority")
        {
            LimitLoPriority.SetValue(propertyAlarm.LimitLoPriority, "Value");
        }
    }
}
