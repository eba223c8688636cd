
namespace Graphics.Objects.ScriptObjects
{
	/// <summary>
	/// Interface to access the API of control NetControl
	/// </summary>
	public partial interface IProgressBar01 : INetControl, IAbstractGObject
	{
		/// <summary>
		/// Set/get progress value
		/// </summary>
		double Value { get; set; }
	}
}
