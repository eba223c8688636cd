using System.Collections.Generic;

namespace App.Configuration
{
    /// <summary>A single configuration entry with its load mode, label, state and options.</summary>
    internal struct ConfigEntry
    {
        private LoadModes.CacheTaskKind target;
        private string label;
        private bool isEnabled;
        private Dictionary<string, string> options;

        public LoadModes.CacheTaskKind Target
        {
            get { return target; }
            set { target = value; }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        /// <summary>
        /// Copies of this struct share one dictionary instance.
        /// </summary>
        public Dictionary<string, string> Options
        {
            get { return options; }
            set { options = value; }
        }

        /// <summary>Clears and releases the options.</summary>
        public void ResetOptions()
        {
            // Options is null on a default entry and after a reset, so repeated calls do nothing.
            if (options != null)
            {
                // Clearing before dropping empties the dictionary for every copy of this struct
                // that shares it, though only this copy's field becomes null.
                options.Clear();
                options = null;
            }
        }
    }
}
