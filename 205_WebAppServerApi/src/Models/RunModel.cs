/*
 * Carries a path, parameters and an integer timeout, none of them checked here.
 */
namespace WebAppServerApi.Models
{

	public class RunModel
	{
		public string path { get; set; }
		public string parameters { get; set; }
		public int timeOut { get; set; }
	}
}
