/*
 * Links a tag group and a notification alias to a map of string properties.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class TagGroupNotificationPropertyModel
    {
        public string TagGroup { get; set; }
        public string NotificationAlias { get; set; }
        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public Dictionary<string,string> Properties { get; set; }
    }
}
