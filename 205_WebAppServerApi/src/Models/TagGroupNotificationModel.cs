/*
 * Links a TagGroup to a NotificationAlias, both strings that may be null.
 */
#nullable enable

namespace WebAppServerApi.Models
{
    public class TagGroupNotificationModel
    {
        public string? TagGroup { get; set; }
        public string? NotificationAlias { get; set; }
        
    }
}
