/*
 * Carries nine string properties, one a PageGuid that stays null unless assigned, plus a boolean
 * CanESign flag; the type only stores values and performs no checks itself.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class ValidateEsignModel
    {
        public string DocName { get; set; }
        public string ObjName { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string Message { get; set; }
        public string Comment { get; set; }
        public string ActionTrue { get; set; }
        public string ActionFalse { get; set; }
        public bool CanESign { get; set; }
        public string PageGuid { get; set; } = null;
    }
}
