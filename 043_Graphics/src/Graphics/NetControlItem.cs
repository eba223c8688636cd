/*
 * Holds the location details of a loadable item (assembly, type, path and name) as plain settable
 * properties, plus a Header value for display.
 */
using System;

namespace Graphics
{
    public class NetControlItem
    {
        private string assembly = default;
        private string type = default;
        private string path = default;
        private string name = default;
        private bool isBrowseable = default;

        public string Assembly
        {
            get => assembly; set => assembly = value;
        }
        public string Type
        {
            get => type; set => type = value;
        }
        public string Name
        {
            get => name; set => name = value;
        }
        public string Path
        {
            get => path; set => path = value;
        }
        public bool IsBrowseable
        {
            get => isBrowseable; set => isBrowseable = value;
        }
        public string Header
        {
            get
            {
                // Header is computed on every read, so it returns Name when IsBrowseable is true
                // and Assembly otherwise, following later changes to either property.
                if (IsBrowseable)
                {
                    return Name;
                }

                return Assembly;
            }
        }
    }
}
