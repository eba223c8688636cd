using System.Windows.Forms;
using Graphics.Dialogs;

namespace Graphics.Objects.ScriptObjects
{
	public partial class ScriptProgressBar01
	{
		/// <summary>
		/// Set/get progress value
		/// </summary>
		public virtual double Value
		{
			get { return ((ProgressBar)((NetControlWrapper)m_oControl.Component).FormsControl).Value; }
			set { ((ProgressBar)((NetControlWrapper)m_oControl.Component).FormsControl).Value = (int)value; }
		}
	}
}
