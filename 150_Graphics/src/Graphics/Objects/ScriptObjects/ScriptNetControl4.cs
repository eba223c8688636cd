using System.Windows.Forms;
using Graphics.Dialogs;
using Graphics.Objects;

namespace Graphics.Objects.ScriptObjects
{
	/// <summary>
	/// Interface to access the API of control NetControl4
	/// </summary>
	public class ScriptNetControl4 : ScriptAbstracGObject, INetControl4
	{
		// -------------------------------------------------------------------------------------------------
		// --------------------------------------- internal stuff ------------------------------------------
		// -------------------------------------------------------------------------------------------------

		/// <summary>
		/// reference to the AbstractGObject instance inside this new wrapper object
		/// Note: base.m_oGObject is private and therefore not accessible for inheriting classes
		/// </summary>
		GNetControl m_oControl = null;

		/// <summary>
		/// Constructor: do not use, instances are internaly created by the framework and given back to you as return value of a global function
		/// </summary>
		public ScriptNetControl4(GNetControl thisObject)
			: base(thisObject)
		{
			// Keep our own typed reference because the base field is private; Password reaches the
			// box only through it.
			m_oControl = thisObject;
		}

		public virtual string Password
		{
			// Component must itself be a WPF PasswordBox, otherwise the cast throws
			// InvalidCastException. The getter hands the secret to the script as a plain managed
			// string.
			get { return ((System.Windows.Controls.PasswordBox)m_oControl.Component).Password; }
			// WPF controls check their owning thread, so this must run on the box's dispatcher
			// thread.
			set { ((System.Windows.Controls.PasswordBox)m_oControl.Component).Password = value; }
		}
	}
}
