/*
 * Repeats the TagGroup and NotificationAlias pair of TagGroupNotificationModel and adds a
 * string-to-string Properties dictionary, which may itself be null.
 */
using System.Collections.Generic;
#nullable enable

namespace WebAppServerApi.Models
{
    public class TagGroupNotificationPropertyModel
    {
        public string? TagGroup { get; set; }
        public string? NotificationAlias { get; set; }
        public Dictionary<string, string>? Properties { get; set; }
    }
}
