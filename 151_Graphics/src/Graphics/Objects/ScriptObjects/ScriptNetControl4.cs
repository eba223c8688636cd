/*
 * Gives scripts the INetControl4 Password of a wrapped GNetControl by reading and writing its
 * PasswordBox component directly.
 */
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects;

namespace Graphics.Objects.ScriptObjects
{
    public class ScriptNetControl4 : ScriptAbstracGObject, INetControl4
    {
        private GNetControl m_oControl = null;
        public ScriptNetControl4(GNetControl thisObject) : base(thisObject)
        {
            m_oControl = thisObject;
        }

        public virtual string Password
        {
            get
            {
               // Component must be a PasswordBox, or this cast throws InvalidCastException on both
               // get and set.
               return ((PasswordBox)m_oControl.Component).Password;
            }
            set
            {
                ((PasswordBox)m_oControl.Component).Password = value;
            }
        }
    }
    
}
