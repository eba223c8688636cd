/*
 * Carries three strings and a PageGuid left null unless set; ProfilesAndPermissions is one string,
 * not a collection.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class SetMultiCanDoActionESignModel
    {
        public string DocName { get; set; }
        public string ObjectName { get; set; }
        public string ProfilesAndPermissions { get; set; }
        public string PageGuid { get; set; } = null;
    }
}
