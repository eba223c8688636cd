using System;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;

namespace Kernel.Tag
{
    /// <summary>
    /// The DTO version of a Tag with bindable values.
    /// </summary>
    public partial class TagProperty : ITagProperty, IComparable, IDisposable, ICloneable
    {
        /// <summary>
        /// Compares the currently stored value against an incoming value.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is ITagProperty p)
            {
                // The switch follows the incoming property's type, not this one's; an unknown type
                // compares as equal.
                switch (p.Type)
                {
                    case EnumTagType.Integer:
                    case EnumTagType.Float:
                        // Integers and floats both compare through ValueReal. If either side is
                        // NaN, neither branch fires and the result is 0.
                        if (ValueReal < p.ValueReal)
                        {
                            return -1;
                        }
                        if (ValueReal != p.ValueReal)
                        {
                            return 1;
                        }
                        return 0;
                    case EnumTagType.String:
                        // Throws NullReferenceException when this ValueString is null.
                        return ValueString.CompareTo(p.ValueString);
                    case EnumTagType.Boolean:
                        // Booleans only report equal or -1, so this is not a full ordering.
                        // Sorting by it is not meaningful; it is only useful for detecting a
                        // change.
                        if (p.ValueBool == ValueBool)
                        {
                            return 0;
                        }
                        return -1;
                    case EnumTagType.DateTime:
                        return ValueDateTime.CompareTo(p.ValueDateTime);
                    default:
                        return 0;
                }
            }
            else
            {
                // Wraps a non-tag argument in a temporary TagProperty of this property's kind so
                // its value is converted and compared by the same type rules, then disposed.
                TagProperty tag = new TagProperty(this.tag);
                tag.Init(this.type, 255);
                tag.Value = obj;
                var retFlag = CompareTo(tag);
                tag.Dispose();
                tag = null;
                return retFlag;
            }
        }

        /// <summary>
        /// Clones this property and assigns the copy to the given owner.
        /// </summary>
        public object Clone(object tag)
        {
            TagProperty copy = this.Clone() as TagProperty;
            // The copy keeps this property's settings, but its owner is replaced by the given tag.
            copy.tag = tag;

            return copy;
        }

        /// <summary>
        /// Extended from interface ICloneable
        /// </summary>
        public object Clone()
        {
            return new TagProperty(this.Tag) { type = this.type, value = this.value };
        }

        /// <summary>
        /// Registers a handler to receive event notifications whenever
        /// the Value of this TagProperty changes.
        /// </summary>
        public void RegisterOnChanging(PropertyChangingHandler handler)
        {
            //Eliminates double registration for dynamic product type.
            if (propertyChanted == null)
            {
                Changing += handler;
                return;
            }

            // Removes every handler already registered with the same method and target before adding, so
            // re-registering never doubles notifications.
            UnregisterOnChanging(handler);

            Changing += handler;
        }

        /// <summary>
        /// Unregisters a PropertyChanging event handler.
        /// </summary>
        public void UnregisterOnChanging(PropertyChangingHandler handler)
        {
            if (propertyChanted == null)
            {
                return;
            }

            // Iterates a snapshot from GetInvocationList, so removing handlers inside the loop is
            // allowed.
            foreach (PropertyChangingHandler r in propertyChanted.GetInvocationList())
            {
                // Matches on Method and target instance. A handler with the same
                // method on a different object is kept.
                if (r.Method == handler.Method && ReferenceEquals(r.Target, handler.Target))
                {
                    Changing -= r;
                }
            }
        }

        /// <summary>
        /// Registers a handler to receive event notifications whenever
        /// the Value of this TagProperty changes.
        /// </summary>
        public void RegisterOnCanChanging(CanChangingHandler handler)
        {
            //Eliminates double registration for dynamic product type.
            if (canChangeHandler == null)
            {
                CanChanging += handler;
                return;
            }

            UnregisterOnCanChanging(handler);

            CanChanging += handler;
        }

        /// <summary>
        /// Unregisters a CanChanging event handler.
        /// </summary>
        public void UnregisterOnCanChanging(CanChangingHandler handler)
        {
            if (canChangeHandler == null)
            {
                return;
            }

            // Like the Changing case, only a handler sharing both the method and its
            // target is removed.
            foreach (CanChangingHandler r in canChangeHandler.GetInvocationList())
            {
                if (r.Method == handler.Method && ReferenceEquals(r.Target, handler.Target))
                {
                    CanChanging -= r;
                }
            }
        }

        /// <summary>
        /// Nothing besides the tag's alarms and retentive copy (refreshed by UpdateValueTag)
        /// depends on a property's value.
        /// </summary>
        private void UpdateDependents()
        {
        }

        /// <summary>
        /// Marks the new value for the redundant partner; NeedsSync is cleared once it is sent.
        /// </summary>
        private void SendToRedundant() => _NeedsSyncWithRedundantPartner = true;

        /// <summary>
        /// 保持值更新
        /// </summary>
        private void UpdateValueTag()
        {
            if (Tag == null)
            {
                return;
            }

            if (Tag is AbstractTag t)
            {
                UpdateQualityTimestamp(t);
                isValueUpdated = true;
                CheckAlarm(t);
                CheckRetentive(t);
            }
            else if (Tag is ServiceCommonTypes.Tags.TagKey tagKey && propIndex == 0)
            {
                ViewerTagManager.CheckViewerTagRetentive(tagKey.Name, Value);
            }
        }

        /// <summary>
        /// 更新时间戳
        /// </summary>
        private void UpdateTimestamp()
        {
            if (Tag is AbstractTag t)
            {
                t.UpdateTimestamp();
            }
        }

        /// <summary>
        /// 更新质量戳
        /// </summary>
        private void UpdateQualityTimestamp(AbstractTag t)
        {
            t?.UpdateQualityTimestamp(propIndex);
        }


        /// <summary>
        /// 检查报警
        /// </summary>
        /// <param name="t"></param>
        private void CheckAlarm(AbstractTag t)
        {
            t?.CheckAlarm(this);
        }


        /// <summary>
        /// 检查变位
        /// </summary>
        /// <param name="t"></param>
        private void CheckRetentive(AbstractTag t)
        {
            t?.CheckRetentive(this);
        }
    }
}
