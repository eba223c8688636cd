using System.Windows.Forms;
using Graphics.Dialogs;
using Graphics.Objects;

namespace Graphics.Objects.ScriptObjects
{
	/// <summary>
	/// Interface to access the API of control NetControl1
	/// </summary>
	public class ScriptNetControl1 : ScriptAbstracGObject, INetControl1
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
		public ScriptNetControl1(GNetControl thisObject)
			: base(thisObject)
		{
			// Keep our own typed reference because the base field is private; Value reaches the
			// progress bar only through it.
			m_oControl = thisObject;
		}

		public virtual int Value
		{
			// Reads live from the control on every call, with no cached copy. Both casts throw
			// InvalidCastException unless Component is a NetControlWrapper hosting a Windows Forms
			// ProgressBar.
			get { return ((ProgressBar)((NetControlWrapper)m_oControl.Component).FormsControl).Value; }
			// There is no clamping, so ProgressBar throws ArgumentOutOfRangeException for a value
			// outside Minimum..Maximum, e.g. 150 when Maximum is 100.
			set { ((ProgressBar)((NetControlWrapper)m_oControl.Component).FormsControl).Value = value; }
		}
	}
}
