/*
 * Carries a single engine string, with no logic or validation.
 */
namespace WebAppServerApi.Models
{
	public class EngineModel
	{
		public string engine { get; set; }
	}
}
