/*
 * Works out an alarm item's selection state from its nullable alarm-type flags, and compares two
 * items flag by flag. AllSelected is true when every numeric flag (Hi, HiHi, Lo, LoLo, Deviation,
 * Freeze, WatchDog) is true, or when every flag in the True, False and Enumeration group is true.
 * It is null when only some flags are set, and false otherwise. Its setter writes only
 * AllSelectedAux, so a change notification comes from SetChangedAllSelected. IsEqual and CompareTo
 * check the same ten flags.
 */
using Kernel.Helpers;
using System;
using System.ComponentModel;

namespace Graphics.Objects.Properties
{
    public partial class GAlarmItem : ScreenTagDic, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable
    {
        public void UpdateTagDescription()
        {
            // Caches the tag's description as text; Tag, Description and Value must be non-null
            // here.
            tagDescription = Tag.Description.Value.ToString();
        }

        public bool? AllSelectedAux
        {
            get { return allSelectedAux; }
            set { allSelectedAux = value; }
        }

        public bool? AllSelected
        {
            get
            {
                // && binds tighter than ||, so either whole group being true is enough; a flag
                // left null counts as not set.
                if(Hi == true && HiHi == true && Lo == true && LoLo == true && Deviation == true && Freeze == true && WatchDog == true
                    || True == true && False == true && Enumeration == true)
                    return true;

                // Example: Hi true with every other flag false or null makes SomeSelected true, so
                // the getter returns null (indeterminate).
                if (SomeSelected)
                    return null;
                return false;
            }
            // Leaves the flags untouched; only true stores true, while false and null both store
            // false.
            set { AllSelectedAux = value == true; }
        }

        public void SetChangedAllSelected()
        {
            this.OnPropertyChanged("AllSelected");
        }
        public bool SomeSelected
        {
            get
            {
                return (Hi == true) || (HiHi == true) || (Lo == true) || (LoLo == true) || (Deviation == true) || (Freeze == true)
                    || (WatchDog == true) || (True == true) || (False == true) || (Enumeration == true);
            }
        }

        /// <summary>
        /// Matches on tag name, group kind and the ten flags; for these nullable flags, null equals
        /// null but not false.
        /// </summary>
        public bool IsEqual(GAlarmItem item)
        {
            if (TagName != item.TagName)
                return false;

            if (IsGroup != item.IsGroup)
                return false;

            if (HiHi != item.HiHi)
                return false;
            if (Hi != item.Hi)
                return false;
            if (Lo != item.Lo)
                return false;
            if (LoLo != item.LoLo)
                return false;
            if (Deviation != item.Deviation)
                return false;
            if (Freeze != item.Freeze)
                return false;
            if (WatchDog != item.WatchDog)
                return false;
            if (True != item.True)
                return false;
            if (False != item.False)
                return false;
            if (Enumeration != item.Enumeration)
                return false;

            return true;
        }

        #region IComparable Members

        /// <summary>
        /// Returns 1 for any difference, including a null or non-GAlarmItem argument, and 0 only
        /// when all checks match, so it never yields a negative result. Unlike IsEqual it compares
        /// Name rather than TagName, and it adds IsNumeric and IsBool.
        /// </summary>
        public int CompareTo(object obj)
        {
            GAlarmItem item = obj as GAlarmItem;

            bool? value;
            bool? itemValue;

            if (item == null)
                return 1;

            itemValue = item.HiHi;
            value = HiHi;

            // On bool? values, null and false differ, so an unset flag against a cleared one
            // returns 1.
            if (value != itemValue)
                return 1;
            
            itemValue = item.Hi;
            value = Hi;

            if (value != itemValue)
                return 1;
            
            itemValue = item.Lo;
            value = Lo;

            if (value != itemValue)
                return 1;
            
            itemValue = item.LoLo;
            value = LoLo;

            if (value != itemValue)
                return 1;
           
            itemValue = item.Deviation;
            value = Deviation;

            if (value != itemValue)
                return 1;
         
            itemValue = item.Freeze;
            value = Freeze;

            if (value != itemValue)
                return 1;

            itemValue = item.WatchDog;
            value = WatchDog;

            if (value != itemValue)
                return 1;

            itemValue = item.True;
            value = True;

            if (value != itemValue)
                return 1;

            itemValue = item.False;
            value = False;

            if (value != itemValue)
                return 1;

            itemValue = item.Enumeration;
            value = Enumeration;

            if (value != itemValue)
                return 1;

            if (item.IsNumeric != IsNumeric)
                return 1;

            if (item.IsBool != IsBool)
                return 1;

            if (item.Name != Name)
                return 1;

            if (item.IsGroup != IsGroup)
                return 1;

            return 0;
        }

        #endregion
    }

}
