/*
 * Holds a single boolean value for the property editors and reports edits through the base
 * container's SetChanging and SetChanged notifications. Writing Value notifies only when the value
 * differs, unless a force flag set beforehand, usually by SetValue, makes an equal write notify
 * too. After deserialization the loaded value is kept as InitialValue. Visibility and
 * IsCommonPropertyEqual raise only SetChanged, while IsSampleProperty raises nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace Editors.PropertyObjects
{
#region PropBool

    public class PropBool : AbstractPropertyContainer, ICloneable, IComparable, ICommonTagProperty
    {
        #region Fields

        protected bool  m_bValue        = false;

        /// <summary>
        /// When true, the next write to Value notifies even if the value is unchanged; that write
        /// clears the flag again.
        /// </summary>
        private  bool   m_bForceChanged = false;
        private  bool   m_bInitValue    = false;
        private  Visibility m_oVisibility;
        private  bool   m_bIsCommonPropertyEqual = true;
        private  bool   m_bIsSampleProperty;
        #endregion

        #region Properties

        [HideProperty]
        public virtual bool Value
        {
            set
            {
                bool newValue = value;
                // During undo or redo SetChanging is skipped, but SetChanged is still raised and
                // the value is stored.
                if (this.m_bValue != newValue
                    || this.m_bForceChanged)
                {
                    this.m_bForceChanged = false;
                    if (!this.InUndoRedo)
                    {
                        this.SetChanging("Value");
                    }
                    this.m_bValue = newValue;
                    this.SetChanged("Value");
                }
            }
            get
            {
                return this.m_bValue;
            }
        }

        public virtual bool ForceChanged
        {
            get { return this.m_bForceChanged; }
            set { this.m_bForceChanged = value; }
        }

        [Browsable(false)]
        public bool InitialValue
        {
            get
            {
                return this.m_bInitValue;
            }
        }

        public virtual Visibility Visibility
        {
            set
            {
                if (this.m_oVisibility != value)
                {
                    this.m_oVisibility = value;
                    this.SetChanged("Visibility");
                }
            }

            get
            {
                return this.m_oVisibility;
            }
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext sc)
        {
            // Runs after the data contract loads m_bValue, so InitialValue holds the value as it
            // was loaded; an object built by the constructor keeps false.
            this.m_bInitValue = this.m_bValue;
        }
#endregion
       #region Methods

        public PropBool()
        {
            this.m_bIsCommonPropertyEqual = true;
        }

        /// <summary>
        /// Copies only Value, and always creates a plain PropBool even when called on a subclass.
        /// </summary>
        public virtual object Clone()
        {
            PropBool newObj = new PropBool();
            newObj.Value = this.Value;

            return newObj;
        }

        public virtual int CompareTo(object obj)
        {
            PropBool helper = obj as PropBool;
            if (helper == null)
            {
                return 1;
            }
            bool othervalue = helper.Value;
            // The other value is compared to this one, so the sign is reversed: this true and
            // other false gives false.CompareTo(true), which is -1. A null or non-PropBool
            // argument gives 1.
            return othervalue.CompareTo(this.Value);
        }

        public virtual void SetValue(object newValue, string propertyName)
        {
            PropBool helper = newValue as PropBool;
            if(helper == null)
            {
                return;
            }

            // Only "Value" is copied, with the force flag set so listeners are notified even if
            // both values are equal; any other name just clears the flag.
            if(propertyName == "Value")
            {
                this.m_bForceChanged = true;
                this.Value = helper.Value;
            }
            else
            {
                this.m_bForceChanged = false;
            }

        }

        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get
            {
                return this.m_bIsCommonPropertyEqual;
            }
            set
            {
                if (this.m_bIsCommonPropertyEqual != value)
                {
                    this.m_bIsCommonPropertyEqual = value;
                    this.SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        [Browsable(false)]
        public virtual bool IsSampleProperty
        {
            get
            {
                return this.m_bIsSampleProperty;
            }
            set
            {
                this.m_bIsSampleProperty = value;
            }
        }
#endregion
    }
#endregion
}
