/*
 * Carries a single message string, with no behavior or checks.
 */
namespace WebAppServerApi.Models
{
	public class OutputModel
	{
		public string message { get; set; }
	}
}
