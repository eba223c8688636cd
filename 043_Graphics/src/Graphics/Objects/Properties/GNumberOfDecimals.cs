/*
 * Holds a decimal-places setting that either follows the project-wide default or keeps its own
 * count. Every property change is announced through the base container's SetChanging/SetChanged
 * calls. Value reads the project default whenever UseDefault is set, so what it reports can change
 * without its setter being called. Clone, SetValue and CompareTo copy or compare both fields, and
 * the validation members always accept.
 */
using System;
using System.Collections.Generic;
using Kernel.Messages;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Linq.Expressions;
using Editors;
using ConfigSuite.ProjectSettings;
using ConfigSuite;
using Kernel.Helpers;

namespace Graphics.Objects.Properties
{
    public class GNumberOfDecimals : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        private bool _UseDefault;
        public bool UseDefault
        {
            get { return _UseDefault; }
            set
            {
                if (_UseDefault == value) return;

                // The undo step is recorded from SetChanging: the owner maps it to its
                // "INumberOfDecimals" change (DecimalMementos).
                SetChanging("UseDefault");
                _UseDefault = value;
                SetChanged("UseDefault");
                // Value is announced too, because toggling UseDefault changes what Value returns
                // even though _Value is untouched.
                SetChanged("Value");
            }
        }

        private int _Value;
        public int Value
        {
            get {
                // For example, with UseDefault true and _Value 3, the project default is returned,
                // and the stored 3 returns once UseDefault is cleared.
                if (UseDefault) return ProjectSettingsHandler.Decimals;
                else return _Value; 
            }
            set
            {
                // This compares against the stored _Value, not the getter, so assigning while
                // UseDefault is true still updates the stored count.
                if (_Value == value) return;

                SetChanging("Value");
                _Value = value;
                SetChanged("Value");
            }
        }        

        public object Clone()
        {
            // The Value read here goes through the getter, so a source using the default gives the
            // clone the project default as its own stored count.
            return new GNumberOfDecimals() { Value = Value, UseDefault = UseDefault, };
        }

            
        /// <summary>
        /// Returns 0 only for another GNumberOfDecimals with equal UseDefault and effective Value;
        /// null or any other type gives 1, so this acts as an equality test, not an ordering.
        /// </summary>
        public int CompareTo(object obj)
        {
            var nod = obj as GNumberOfDecimals;
            if (null != nod)
            {
                if (nod.UseDefault != this.UseDefault) return 1;
                if (nod.Value != this.Value) return 1;
                return 0;
            }
            return 1;
        }

        public void SetValue(object newValue, string propertyName)
        {
            GNumberOfDecimals help = newValue as GNumberOfDecimals;
            if (null != help)
            {
                UseDefault = help.UseDefault;
                Value = help.Value;
            }
            // Raised even when newValue is not a GNumberOfDecimals and nothing was copied.
            SetChanged("Value");
        }

        private bool _IsCommonPropertyEqual = true; 
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return _IsCommonPropertyEqual; }
            set
            {
                if (_IsCommonPropertyEqual == value) return;
                SetChanging("IsCommonPropertyEqual");
                _IsCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        { }

        [Browsable(false)]
        public bool HasError
        {
            get { return false; }
        }
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }
        private bool disposed = false;
        /// <summary>
        /// Dispose of any object resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag lets repeated Dispose calls reach the base only once.
            if (!disposed)
            {
                disposed = true;

                base.Dispose(disposing);
            }
        }

    }
}
