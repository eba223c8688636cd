/*
 * Holds tags, properties, page, document and screen values as plain strings, without parsing.
 */
namespace WebAppServerApi.Models
{

	public class SubscribeModel
	{
		public string tags { get; set; }
		public string properties { get; set; }
		public string pageGuid { get; set; }
		public string DocumentName { get; set; }
		public string screenPath { get; set; }
	}

}
