/*
 * Holds a date-and-time value that starts at today's date when initialised and raises no value
 * alarms; cloning copies each readable and writable public property onto the base copy and then
 * calls Init.
 */
#nullable enable
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Kernel.Tag
{
    [DataContract(Name = "DateTimeTag", Namespace = "Kernel.Tag")]
    public class TagDateTime : AbstractTag
    {
        public override EnumTagType Type => EnumTagType.DateTime;
        public override string StringType => "DateTime";
        public TagDateTime(bool bInit) : base(bInit)
        {
            // Only the initialising constructor seeds the value; the parameterless one leaves it
            // to the base.
            InitialValue.Value = DateTime.Today;
        }
        public TagDateTime() : base(false) 
        {
        }
        protected override void CheckValueAlarm()
        {
        }
        public override object Clone()
        {
            TagDateTime? cloned = base.Clone() as TagDateTime;

            // Reading properties from the clone's runtime type also picks up those declared by
            // subclasses.
            PropertyInfo[] propertiesT1 = cloned!.GetType().GetProperties();
    
            for (int i = 0; i < propertiesT1.Length; i++)
            {
                PropertyInfo property = propertiesT1[i];
                if(!property.CanRead)
                    continue;
                // Properties without a setter are skipped, since SetValue would throw on them.
                if (!property.CanWrite)
                    continue;
                
                property.SetValue(cloned, property.GetValue(this, null), null);
            }

            // Init runs after the copy loop, so it sees the copied values.
            cloned.Init(true);

            return cloned;
        }
    }
}
