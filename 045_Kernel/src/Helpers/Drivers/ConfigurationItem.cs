/*
 * Holds the settings for one configuration field as plain mutable properties with no logic: its
 * name, default value, label and layout sizes, all as strings. Choices can be given as a list, or
 * as a string-keyed dictionary.
 */
using System.Collections.Generic;

namespace Kernel.Helpers.Drivers
{
    public class ConfigurationItem
    {
        public bool Show { get; set; }
        public string Name { get; set; }
        public string DefaultValue { get; set; }
        public string Component { get; set; }
        public string Label { get; set; }
        public bool Comm { get; set; }
        public string Row { get; set; }
        public string MarginLeft { get; set; }
        public string MarginRight { get; set; }
        public string Width { get; set; }
        public List<string> Items { get; set; }
        public Dictionary<string, string> ItemsDictionary { get; set; }
        public KeyValuePair<string,List<string>> VisibleDepedency { get; set; }
        public bool IsWorksheet { get; set; }

    }
}
