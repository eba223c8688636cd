/*
 * Rebuilds the alarm property dictionary from scratch according to whether the tag is numeric or
 * boolean.
 */
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Graphics.Objects.Properties
{
    public partial class GAlarmItem : ScreenTagDic, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable
    {
        public void UpdateAlarmPropertiesDictionary()
        {
            ITagBool tagBool = null;
            ITagNumeric tagNumeric = null;

            // A new dictionary replaces the old one, so no entries from a previous tag remain, and
            // it stays empty for any other tag type.
            alarmProperties = new Dictionary<int, List<GAlarmTagProperty>>();

            tagNumeric = Tag as ITagNumeric;
            tagBool = Tag as ITagBool;

            // Numeric is checked first, so a tag implementing both interfaces gets only numeric
            // alarm properties.
            if (tagNumeric != null)
            {
                BuildAlarmTagProperties(tagNumeric);
            }
            else if (tagBool != null)
            {
                AddBooleanAlarmProperties(tagBool);
            }
        }
    }
}
