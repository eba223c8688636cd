/*
 * Stores one configuration entry as a mutable struct, with a getter and a same-named setter
 * overload for each field. Copying the struct copies the fields, but the options dictionary
 * reference stays shared between copies.
 */
using System.Collections.Generic;

namespace App.Configuration
{
    /// <summary>A single configuration entry with its load mode, label, state and options.</summary>
    internal struct ConfigEntry
    {
        private LoadModes.CacheTaskKind target;
        private string label;
        private bool isEnabled;
        /// <summary>
        /// Null in a default-constructed entry until a dictionary is set.
        /// </summary>
        private Dictionary<string, string> options;

        public LoadModes.CacheTaskKind Target() => target;

        public void Target(LoadModes.CacheTaskKind value) => target = value;

        public bool IsEnabled() => isEnabled;

        public void Enabled(bool value) => isEnabled = value;

        public string Label() => label;

        public void Label(string value) => label = value;

        public Dictionary<string, string> Options() => options;

        public void Options(Dictionary<string, string> value) => options = value;

        /// <summary>Clears and releases the options.</summary>
        public void ResetOptions()
        {
            if (options != null)
            {
                // Clearing before dropping the reference empties the dictionary for every copy or
                // caller still holding it, not just this entry.
                options.Clear();
                options = null;
            }
        }
    }
}
