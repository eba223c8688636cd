namespace Graphics.Objects.ScriptObjects
{
	using System.Windows.Forms;
	using Graphics.Objects;
	using Graphics.Dialogs;

	// creates a class to support each graphic object with the script prefix (like GroupBox. or Rectangle. etc)
	public class ScriptNetControl1 : ScriptAbstracGObject, INetControl1
	{
		private GNetControl		m_oControl;
		
		public ScriptNetControl1(GNetControl thisObject) : base(thisObject) 
		{
			m_oControl = thisObject;
		}
		
		public virtual int Value 
		{
			get
			{
				// Assumes the component is a NetControlWrapper holding a Windows Forms
				// ProgressBar. Anything else fails with a null reference or an invalid cast.
				return ((ProgressBar)(m_oControl.Component as NetControlWrapper).FormsControl).Value;
			}
			// ProgressBar rejects values outside Minimum to Maximum with an
			// ArgumentOutOfRangeException.
			set
			{
				((ProgressBar)(m_oControl.Component as NetControlWrapper).FormsControl).Value = value;
			}
		}	
	}
}
