/*
 * Supplies small comparer objects and callback signatures for driver configuration work. Each
 * comparer keeps its target in a public field that must be set before its method is called, and
 * none of them cares about letter case. PathResolver cuts a path down to the part that starts at a
 * marker, without the extension. The four delegates describe callbacks keyed by document name and
 * type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kernel.Helpers.Drivers;

namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {
        private sealed partial class ConfigNameMatcher
        {
            public string ConfigName;

            internal bool MatchesName(ConfigurationItem config)
            {
                // Both sides are uppercased and trimmed, so "  io " matches "IO"; a null Name or
                // ConfigName throws.
                return config.Name.ToUpper().Trim() == ConfigName.ToUpper().Trim();
            }
        }

        private sealed class TextMatcher
        {
            public string ItemName;

            internal bool MatchesItem(string item)
            {
                // A null ItemName gives false, while a null item throws.
                return item.Equals(ItemName, StringComparison.OrdinalIgnoreCase);
            }
        }

        private sealed class NameMatcher
        {
            public string Name;

            internal bool MatchesName(string d)
            {
                return d.Equals(Name, StringComparison.OrdinalIgnoreCase);
            }
        }

        private sealed class GroupNameMatcher
        {
            public string FullName;
            public string Prefix;

            internal bool MatchesGroup(string groupName)
            {
                // The prefix is prepended before comparing: Prefix "Dev_" and groupName "main"
                // match FullName "DEV_MAIN".
                return (Prefix + groupName).ToUpper() == FullName.ToUpper();
            }
        }

        private sealed class PathResolver
        {
            public string Marker;

            internal string ResolvePath(string fullPath)
            {
                int index = fullPath.IndexOf(Marker, StringComparison.OrdinalIgnoreCase);
                if (index == -1)
                {
                    // Null means the marker was not found, so callers must check for it.
                    return null;
                }

                string relative = fullPath.Substring(index);
                // Example: marker "Drivers" in "C:\Data\Drivers\Modbus\main.xml" yields
                // "Drivers\Modbus\main" with Windows separators.
                return Path.Combine(Path.GetDirectoryName(relative), Path.GetFileNameWithoutExtension(relative));
            }
        }

        public delegate void InitDriver(string docName, string type);

        public delegate void FinishDriver(string docName, string type);

        public delegate void UpdateDocumentProperty(string docName, string type,
           Dictionary<string, string> dic);

        public delegate void UpdateReadWrite(string docName, string type, bool isRead,
                                             bool enable, bool isTrigger, string param);
    }
}
