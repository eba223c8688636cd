/*
 * Integer-typed numeric tag, serialized under the data contract name TagInteger, that also accepts
 * Float as a compatible type. Cloning copies the property values onto the base clone, then
 * reinitializes it.
 */
using System.Runtime.Serialization;
using System;
using Kernel.Tag;
namespace IntegerTags
{
    [DataContract(Name = "TagInteger", Namespace = "Kernel.Tag")]
    internal class IntegerTag : TagNumeric
    {
        public override EnumTagType Type => EnumTagType.Integer;
        public override string StringType => "Integer";
        protected override bool IsTypeCompatible(string t)
        {
            // The comparison ignores case, so "float" also matches; any other type falls through
            // to the base check.
            if (string.Compare(t, "Float", true) == 0)
                return true;
            return base.IsTypeCompatible(t);
        }
        public IntegerTag(bool bUsed)
            : base(bUsed)
        {
        }
        public IntegerTag()
            : base(false)
        {
        }
        public override object Clone()
        {
            var obj = base.Clone() as IntegerTag;
            var tagPs = obj.GetType().GetProperties();
            foreach (var m in tagPs)
            {
                // Properties without both a getter and a setter are skipped, since reading or
                // writing them would throw.
                if (!m.CanRead || !m.CanWrite)
                    continue;
                m.SetValue(obj, m.GetValue(this, null), null);
            }
            // These init calls run after the property copy, so they see the copied values.
            initClone(obj);
            obj.Init(true);
            obj.InitLocal();
            return obj;
        }
    }
}
