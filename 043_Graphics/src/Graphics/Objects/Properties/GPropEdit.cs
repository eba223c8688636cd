/*
 * Holds a text value linked to the graphical interface and takes part in the common-property
 * mechanism. It records whether the value is equal across objects, raises a change notice when
 * that flag changes, and never reports errors.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Zeichenkette, welche mit der Graphischen Oberfläche verknüpft ist
    /// </summary>
    public class GPropEdit : Editors.PropertyObjects.PropEdit, IGraphicProperty, Kernel.Helpers.ICommonProperty
    {
        #region ICommonProperty Properties

        private bool m_isCommonPropertyEqual = true;

        [Browsable(false)]
        public override bool IsCommonPropertyEqual
        {
            get { return m_isCommonPropertyEqual; }
            set
            {
                // Returning early means a change notice is raised only when the flag really
                // changes.
                if (m_isCommonPropertyEqual == value)
                    return;

                m_isCommonPropertyEqual = value;
                SetChanged(nameof(IsCommonPropertyEqual));
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        [Browsable(false)]
        public bool HasError => false;

        /// <summary>
        /// Always accepts the text and leaves the error list untouched.
        /// </summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }

        #endregion

        public override void SetValue(object newValue, string propertyName)
        {
            // Only the text of another GPropEdit is copied; null or any other type leaves the text
            // unchanged, and propertyName is ignored.
            GPropEdit newTextProp = newValue as GPropEdit;

            if (newTextProp != null)
            {
                this.Text = newTextProp.Text;
            }
        }
    }
}
