/*
 * Holds one migrator work item as four settable values (key, device info, converted document
 * names, status), with no checks or logic of its own.
 */
using System.Collections.Generic;

namespace Editors.Migrator
{
    /// <summary>
    /// Migrator work item object
    /// </summary>
    public class DeviceMigratorItem
    {
        string _key;
        string _deviceInfo;
        List<string> _docsConverted;
        string _status;

        public string Key { get { return _key; } set { _key = value; } }

        public string DeviceInfo { get { return _deviceInfo; } set { _deviceInfo = value; } }

        /// <summary>
        /// Starts null until assigned, so callers must set a list before adding names; the setter
        /// keeps the given list itself, not a copy.
        /// </summary>
        public List<string> DocsConverted { get { return _docsConverted; } set { _docsConverted = value; } }

        public string Status { get { return _status; } set { _status = value; } }

    }
}
