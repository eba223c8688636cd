using System.Windows.Forms;
using Graphics.Dialogs;
using Graphics.Objects;

namespace Graphics.Objects.ScriptObjects
{
	/// <summary>
	/// Interface to access the API of control NetControl
	/// </summary>
	public partial class ScriptProgressBar01 : ScriptAbstracGObject, IProgressBar01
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
		public ScriptProgressBar01(GNetControl thisObject)
			: base(thisObject)
		{
			// Keep our own typed reference because the base field is private; every member this
			// wrapper adds reaches the control through it.
			m_oControl = thisObject;
		}
	}
}
