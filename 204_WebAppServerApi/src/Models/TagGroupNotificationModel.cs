/*
 * Links a tag group name to a notification alias, both held as strings.
 */
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class TagGroupNotificationModel
    {
        public string TagGroup { get; set; }
        public string NotificationAlias { get; set; }
    }
}
