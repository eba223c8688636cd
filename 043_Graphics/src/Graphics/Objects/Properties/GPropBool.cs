using System.Collections.Generic;
using System.ComponentModel;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Boolean property of a graphic object (undo aware, no validation of its own).
    /// </summary>
    public partial class GPropBool : Editors.PropertyObjects.PropBool, IGraphicProperty, Kernel.Helpers.ICommonProperty
    {
        public GPropBool()
        {
        }

        public GPropBool(bool value)
        {
            m_bValue = value;
        }

        /// <summary>
        /// Copies the value into a new GPropBool, so callers' `Clone() as GPropBool` holds.
        /// </summary>
        public override object Clone()
        {
            GPropBool newObj = new GPropBool();
            newObj.Value = this.Value;
            return newObj;
        }

        /// <summary>
        /// Intentionally empty: there are no validation handlers to copy.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        [Browsable(false)]
        public bool HasError => false;

        /// <summary>
        /// Always succeeds and never adds anything to errors, so HasError stays false.
        /// </summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }
    }
}
