/*
 * Represents a string-typed tag whose value alarm check does nothing. Clone starts from the base
 * clone and then uses reflection to copy every public property that can be both read and written
 * from this instance onto the copy.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using ConfigSuite;

namespace Kernel
{
    namespace Tag
    {
        [DataContract(Name = "TagString", Namespace = "Kernel.Tag")]
        public class TagString : AbstractTag, ITagString
        {
            public TagString(bool init) : base(init) {}

            public TagString() : base(false) {}

            public override EnumTagType Type
            {
                get { return EnumTagType.String; }
            }

            public override string StringType
            {
                get { return EnumTagType.String.ToString(); }
            }

            protected override void CheckValueAlarm() {}
            #region Clone
            public override object Clone ()
            {
                TagString ret = base.Clone () as TagString;

                // Clone all properties
                foreach (PropertyInfo prop in ret.GetType ().GetProperties ()) {
                    // Read-only or write-only properties are skipped, because SetValue needs a
                    // setter and GetValue needs a getter.
                    if (prop.CanWrite && prop.CanRead)
                        prop.SetValue(ret, prop.GetValue (this, null), null);
                }
                ret.Init (true); // Init flag needs to be changed because properties were cloned after constructor was called
                return ret;
            }
            #endregion
        }
    }
}
