/*
 * Holds three string names and a boolean Permission flag, all settable; PageGuid stays null unless
 * a caller assigns it.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class CanDoActionESignModel
    {
        public string DocName { get; set; }
        public string ObjectName { get; set; }
        public string ProfileName { get; set; }
        public bool Permission { get; set; }
        public string PageGuid { get; set; } = null;

    }
}
