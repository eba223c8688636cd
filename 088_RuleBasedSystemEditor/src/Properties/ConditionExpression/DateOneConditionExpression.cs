/*
 * A condition on a single date, kept as a Type string and a Value string that holds the date as
 * text. A new instance has Type "DateTime" and the local time at creation, formatted with the
 * project's date-time format. Status, equality and cloning all work on the two strings and never
 * parse the date.
 */
namespace RuleBasedSystemEditor.Properties.ConditionExpression;

#region

using System;
using System.Runtime.Serialization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;

#endregion

[DataContract(Name = "DateOneConditionExpression", Namespace = "RuleBasedSystemEditor.Properties.ConditionExpression")]
public class DateOneConditionExpression : IConditionExpression
{
    /// <summary>
    /// DataContractSerializer skips the constructor, so a payload that lacks either member leaves
    /// that field null instead of taking the defaults.
    /// </summary>
    [DataMember(Name = "Type")]
    private string _type;

    [DataMember(Name = "Value")]
    private string _value;

    public string Type
    {
        get
        {
            return this._type;
        }

        set
        {
            if (this._type != value)
            {
                this._type = value;
            }
        }
    }

    public string Value
    {
        get
        {
            return this._value;
        }
        set
        {
            if (this._value != value)
            {
                this._value = value;
            }
        }
    }

    /// <summary>
    /// The time is formatted once, here, so the default value records when the object was made, not
    /// when it is evaluated.
    /// </summary>
    public DateOneConditionExpression()
    {
        this._type = "DateTime";
        this._type = "DateTime";
        this._value = System.DateTime.Now.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
    }

    /// <summary>
    /// Only null or empty counts as Invalid. Any other text is Valid, even one that is not a date.
    /// </summary>
    public int GetStatus()
    {
        if (string.IsNullOrEmpty(this._value))
        {
            return GlobalMessageConstant.States.Invalid;
        }
        return GlobalMessageConstant.States.Valid;
    }

    public bool Validate()
    {
        return true;
    }

    /// <summary>
    /// Compares the texts, not parsed dates, so the same moment written in another format compares
    /// unequal.
    /// </summary>
    public bool Equals(IConditionExpression obj)
    {
        if (obj == null)
        {
            return false;
        }
        var test = obj as DateOneConditionExpression;
        if (test == null)
        {
            return false;
        }
        if (this.Value != test.Value)
        {
            return false;
        }
        return this.Type == test.Type;
    }

    /// <summary>
    /// The constructor runs first and stamps the current time, and then the initializer overwrites
    /// it with the copied Value and Type.
    /// </summary>
    public IConditionExpression Clone()
    {
        return new DateOneConditionExpression { Value = this.Value, Type = this.Type };
    }
}
