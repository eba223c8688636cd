/*
 * Pairs an Alias string with a string-to-string Properties dictionary that is null until assigned.
 * The setter keeps the caller's reference, so changes made through either holder are shared.
 */
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class NotificationPropertyModel
    {
        private string _alias;
        private Dictionary<string, string> _properties;
        public string Alias {
            get { return _alias;}
            set { _alias = value; }
        }
        public Dictionary<string, string> Properties {
            get { return _properties;}
            set {_properties =value; } 
        }
    }
}
