/*
 * A serializable pair of a text Value and a Type string that forms one entry of an assertion
 * condition. It supports value equality, copying and a dispose step that can clear both strings.
 * New instances start with Type "Text", while only Value and Type are written when the object is
 * serialized.
 */
namespace RuleBasedSystemEditor.Properties.ConditionExpression;

using Kernel;

#region

using System;
using System.Runtime.Serialization;

#endregion

[DataContract(Name = "AssertionConditional", Namespace = "RuleBasedSystemEditor.Properties.ConditionExpression")]
public class AssertionConditional
{
    /// <summary>
    /// Only Value and Type carry DataMember names. DataContractSerializer does not run the
    /// constructor, so a payload without "Type" leaves it null rather than "Text", and both dispose
    /// flags come back false.
    /// </summary>
    [DataMember(Name = "Value")]
    private string _value;

    private bool _disposed;

    private bool _disposing;

    [DataMember(Name = "Type")]
    private string _type;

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

    /// <summary>
    /// Compares Value first, then Type, using ordinal string equality. A null argument gives false,
    /// and two entries whose fields are both null compare equal.
    /// </summary>
    public bool Equals(AssertionConditional obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this.Value != obj.Value)
        {
            return false;
        }
        return this.Type == obj.Type;
    }

    public AssertionConditional Clone()
    {
        return new AssertionConditional { Value = this._value, Type = this._type };
    }

    /// <summary>
    /// Only the first call has an effect, because _disposed then stays true. When disposing is
    /// false, the flag is set but both strings are kept.
    /// </summary>
    public void Dispose(bool disposing)
    {
        if (this._disposed)
        {
            return;
        }
        if (this._disposing)
        {
            return;
        }
        if (disposing)
        {
            this._value = null;
            this._type = null;
        }
        this._disposed = true;
        this._disposing = false;
    }

    public AssertionConditional()
    {
        this._type = "Text";
    }
}
