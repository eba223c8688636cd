/*
 * Holds a Format string, four separately named object arguments and an optional object array, all
 * settable, with no checks on how they relate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class ArgsModel
    {
        public string Format { get; set; }
        public Object Arg0 { get; set; }
        public Object Arg1 { get; set; }
        public Object Arg2 { get; set; }
        public Object Arg3 { get; set; }
        public Object[] Args { get; set; }
    }
}
