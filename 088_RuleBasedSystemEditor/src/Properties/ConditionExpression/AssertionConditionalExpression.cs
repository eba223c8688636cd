/*
 * A condition expression built from an ordered list of AssertionConditional entries plus a second
 * list of AssertionValue items. Both lists are created on first access, so the properties never
 * return null, even after deserialization leaves the backing fields unset. Status depends only on
 * whether any conditional exists. Equality compares both lists in order, and the block label joins
 * the conditionals' values for display.
 */
namespace RuleBasedSystemEditor.Properties.ConditionExpression;

using Kernel;
using Kernel.Helpers;

#region

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

[DataContract(Name = "AssertionConditionalExpression", Namespace = "RuleBasedSystemEditor.Properties.ConditionExpression")]
public class AssertionConditionalExpression : IConditionExpression
{
    /// <summary>
    /// Only the conditionals are serialized. The values list has no DataMember, so it is empty
    /// after deserialization.
    /// </summary>
    [DataMember(Name = "AssertionConditionals")]
    private List<AssertionConditional> _assertionConditionals;

    private List<AssertionValue> _assertionValues;

    /// <summary>
    /// There is no setter, so callers change the contents through the returned list instead of
    /// replacing it.
    /// </summary>
    public List<AssertionConditional> AssertionConditionals
    {
        get
        {
            if (this._assertionConditionals == null)
            {
                this._assertionConditionals = new List<AssertionConditional>();
            }
            return this._assertionConditionals;
        }
    }

    public List<AssertionValue> AssertionValues
    {
        get
        {
            if (this._assertionValues == null)
            {
                this._assertionValues = new List<AssertionValue>();
            }
            return this._assertionValues;
        }
    }

    /// <summary>
    /// Any count of one or more gives Valid, and an empty list gives Invalid. The values list plays
    /// no part.
    /// </summary>
    public int GetStatus()
    {
        if (this.AssertionConditionals.Count > 0)
        {
            return GlobalMessageConstant.States.Valid;
        }
        return GlobalMessageConstant.States.Invalid;
    }

    public bool Validate()
    {
        return true;
    }

    /// <summary>
    /// Requires the same concrete type and equal counts, then compares the elements pairwise by
    /// index. The same entries in a different order therefore compare unequal.
    /// </summary>
    public bool Equals(IConditionExpression obj)
    {
        if (obj == null)
        {
            return false;
        }
        var test = obj as AssertionConditionalExpression;
        if (test == null)
        {
            return false;
        }
        if (this.AssertionConditionals.Count != test.AssertionConditionals.Count)
        {
            return false;
        }
        for (var index = 0; index < this.AssertionConditionals.Count; index++)
        {
            var my = this.AssertionConditionals[index];
            var other = test.AssertionConditionals[index];
            if (!my.Equals(other))
            {
                return false;
            }
        }
        if (this.AssertionValues.Count != test.AssertionValues.Count)
        {
            return false;
        }
        for (var index = 0; index < this.AssertionValues.Count; index++)
        {
            var my = this.AssertionValues[index];
            var other = test.AssertionValues[index];
            if (!my.Equals(other))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Each conditional is copied through its own Clone, so editing an entry in the copy leaves
    /// this instance unchanged. The copy's AssertionValues list starts empty.
    /// </summary>
    public IConditionExpression Clone()
    {
        var clone = new AssertionConditionalExpression();
        foreach (var conditional in this.AssertionConditionals)
        {
            clone.AssertionConditionals.Add(conditional.Clone());
        }
        return clone;
    }

    /// <summary>
    /// An empty list yields "Assertion". Otherwise a space goes in front of each value only once
    /// the label is non-empty. For example, values "a" and "b" give "a b", values "" and "x" give
    /// "x", and values "a" and "" give "a ".
    /// </summary>
    public string GetBlockLabel()
    {
        if (this.AssertionConditionals.Count == 0)
        {
            return "Assertion";
        }
        var label = "";
        foreach (var conditional in this.AssertionConditionals)
        {
            label += (string.IsNullOrEmpty(label) ? "" : " ") + conditional.Value;
        }
        return label;
    }

    public AssertionConditionalExpression()
    {
    }
}
