using Graphics.Dialogs;

namespace Graphics.Objects.ScriptObjects
{
	/// <summary>
	/// Interface to access the API of control NetControl1
	/// </summary>
	public partial interface INetControl1 : INetControl, IAbstractGObject
	{
		/// <summary>
		/// Control.Value property
		/// </summary>
		int Value { get; set; }
	}
}
