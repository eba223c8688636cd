/*
 * Holds one serializable string, Type, that names the condition. GetStatus checks it, while Equals
 * and Clone compare and copy only that string.
 */
using Kernel.Helpers;
using System;
using System.Runtime.Serialization;

namespace RuleBasedSystemEditor.Properties.ConditionExpression
{
    [DataContract(Name = "TagAlarmedCondition", Namespace = "RuleBasedSystemEditor.Properties.ConditionExpression")]
    public class TagAlarmedConditionExpression : IConditionExpression
    {
        [DataMember(Name = "Type")]
        private string _type;
        public string Type
        {
            get => _type;

            set
            {
                if (_type == value)
                    return;
                _type = value;
            }
        }

        public int GetStatus()
        {
            // Both null and "" return INVALID_SETTINGS. A whitespace-only value such as " " still
            // counts as OK.
            if ((_type == null) || string.IsNullOrEmpty(_type))
                return (int)EditorStatus.INVALID_SETTINGS;
            return (int)EditorStatus.OK;
        }

        public bool Validate()
        {
            return true;
        }

        public bool Equals(IConditionExpression obj)
        {
            if (obj == null)
                return false;

            // Other condition types compare unequal even if their Type matches.
            TagAlarmedConditionExpression ce = obj as TagAlarmedConditionExpression;
            if (ce == null)
                return false;

            // The string operator compares characters by value, not by reference.
            if (this.Type != ce.Type)
                return false;

            return true;
        }

        public IConditionExpression Clone()
        {
            return new TagAlarmedConditionExpression()
            {
                Type = this.Type,
            };
        }

        public TagAlarmedConditionExpression()
        {
            // A new instance reports INVALID_SETTINGS until Type is set. Data-contract
            // deserialization skips this constructor, so _type can be null after loading.
            _type = "";
        }
    }
}
