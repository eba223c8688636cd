/*
 * Plain data holder with two settable string properties and no behavior.
 */
using System;

namespace WebAppServerApi.Models
{
    public class AlarmStatusModel
    {
        public string TagName { get; set; }
        public string Type { get; set; }
    }
}
