/*
 * Carries only a title string, with no other members.
 */
namespace WebAppServerApi.Models
{
    public class LogModel
    {
        public string title { get; set; }
    }
}
