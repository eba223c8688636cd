/*
 * Holds one corner-radius number as an editable graphic property and raises change notifications
 * through the base container when it changes. Clone and SetValue copy the number from or into
 * another instance. CompareTo only tells equal from different. Validation accepts any input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
    public class GCornerRadius : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        double mCornerRadius;
        public double CornerRadius
        {
            get => mCornerRadius;
            set
            {
                // Assigning an equal value returns early, so no notifications fire.
                if (mCornerRadius == value) return;
                // SetChanging is skipped while InUndoRedo is set, but SetChanged still runs.
                if (!InUndoRedo)
                {
                    SetChanging(nameof(CornerRadius));
                }
                mCornerRadius = value;
                SetChanged(nameof(CornerRadius));
            }
        }
        
        #region ICloneable
        public object Clone()
        {
            GCornerRadius oClone = new GCornerRadius();
            oClone.CornerRadius = CornerRadius;
            return oClone;
        }
        #endregion

        #region ICompareable
        public int CompareTo(object obj)
        {

            GCornerRadius oObject = obj as GCornerRadius;
            if (oObject == null) return 1;
            // Never returns -1: radii 4 and 6 give 1 either way, so this tests equality, not
            // order.
            if (oObject.CornerRadius != CornerRadius) return 1; 
            return 0;
        }
        #endregion

        public void SetValue(object newValue, string propertyName)
        {
            GCornerRadius oObject = newValue as GCornerRadius;
            // Null or non-GCornerRadius input is ignored, and propertyName is unused.
            if (oObject == null) return;
            CornerRadius = oObject.CornerRadius;
            // Raised again even when the setter returned early on an equal value, so listeners are
            // notified after every accepted copy.
            SetChanged(nameof(CornerRadius));
        }
        bool bIsCommonPropertyEqual = true;
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get => bIsCommonPropertyEqual;
            set
            {
                if (bIsCommonPropertyEqual == value) return;
                bIsCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }
        
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        [Browsable(false)]
        public bool HasError => false;
        /// <summary>
        /// Leaves errors untouched and ignores every argument.
        /// </summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }
    }
}
