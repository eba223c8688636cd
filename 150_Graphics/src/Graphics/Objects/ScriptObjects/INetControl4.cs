
namespace Graphics.Objects.ScriptObjects
{
	/// <summary>
	/// Interface to access the API of control NetControl4
	/// </summary>
	public partial interface INetControl4 : INetControl, IAbstractGObject
	{
		/// <summary>
		/// Control.Password property
		/// </summary>
		string Password { get; set; }
	}
}
