/*
 * Keeps two static tables keyed by graphic name: cache options parsed from the JSON values in
 * ProjectSettingsHandler.DicCacheWindows, and runtime views registered under each name.
 * LoadCacheWindows builds the options table through FillPropCache, and GetCachedWindowProperty and
 * GetPreCacheWindows build it lazily when it is null. AddCachedWindow, GetCachedWindow and
 * IsWindowCached work on the views table, matching names through Prepare. RenameGraphicCache and
 * DeleteGraphicCache edit only the settings dictionary, so the loaded options change only after a
 * reload or after ClearCachedWindows resets both tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite.ProjectSettings;
using Newtonsoft.Json.Linq;
using System.Threading;
using Graphics.Objects.Properties;
using Kernel.Helpers.Drivers;

namespace Graphics.Helpers
{
    public class CacheWindowsHelper
    {
        /// <summary>
        /// Holds only enabled entries, under upper-cased keys with the graphics-directory prefix
        /// removed; it is null before the first load and after ClearCachedWindows.
        /// </summary>
        private static Dictionary<string, GPropCache> _dicCacheOptions;
        /// <summary>
        /// One name can hold several views, so callers check IsCached on each entry.
        /// </summary>
        private static Dictionary<string, List<GRuntimeView>> _dicCachedWindows;

        public static void LoadCacheWindows()
        {
            if (_dicCacheOptions == null)
                _dicCacheOptions = new Dictionary<string, GPropCache>();
            // A reload replaces the previous options instead of merging with them; when the
            // settings dictionary is null the table stays empty but not null, so lazy callers do
            // not load again.
            _dicCacheOptions.Clear();

            if (ProjectSettingsHandler.DicCacheWindows == null)
                return;

            foreach (var option in ProjectSettingsHandler.DicCacheWindows)
            {
                GPropCache cache = FillPropCache(option.Value);
                // With no cache passed in, FillPropCache returns null when IsEnable is missing or
                // not true, so disabled entries are skipped.
                if (cache == null || cache.IsEnable.Value == false)
                    continue;

                string key = option.Key;

                // The key itself is not upper-cased before this check, so the prefix is removed
                // only when the key already spells it in upper case; Length + 1 also drops the
                // slash.
                if (key.StartsWith(Kernel.Helpers.Paths.DOC_DIRECTORY_GRAPHICS.ToUpper() + "/") == true)
                    key = key.Substring(Kernel.Helpers.Paths.DOC_DIRECTORY_GRAPHICS.Length + 1);

                // If two settings keys reduce to the same upper-cased key, for example
                // "GRAPHICS/Main" and "Main", the later one is kept.
                _dicCacheOptions[key.ToUpper()] = cache;
            }
        }

        /// <summary>
        /// Throws if the text is not valid JSON. When IsEnable is not a true boolean, the given
        /// cache is returned unchanged (null if none was passed) and Option and Instances are
        /// ignored. Otherwise each of those two fields is applied only if it parses as an integer,
        /// so an earlier value survives a bad one.
        /// </summary>
        public static GPropCache FillPropCache(string cacheValueJson, GPropCache _cache = null)
        {
            JObject json = JObject.Parse(cacheValueJson);
            var isEnable = JsonHelper.GetValueFromJObject(json, "IsEnable");
            if (isEnable == null || Boolean.TryParse(isEnable.ToString(), out bool res) == false || res == false)
                return _cache;

            if(_cache == null)
                _cache = new GPropCache();

            _cache.IsEnable.Value = true;

            var optionSelectedIndex = JsonHelper.GetValueFromJObject(json, "Option");
            if (optionSelectedIndex != null && Int32.TryParse(optionSelectedIndex.ToString(), out int optionIndex) == true)
                _cache.Options.SelectedIndex = optionIndex;

            var instancesValue = JsonHelper.GetValueFromJObject(json, "Instances");
            if (instancesValue != null && Int32.TryParse(instancesValue.ToString(), out int instances) == true)
                _cache.Instances.Value = instances;

            _cache.Options.PropComboEnabled = _cache.IsEnable.Value;
            // Example: {"IsEnable":true,"Option":1,"Instances":3} gives SelectedIndex 1 and
            // Instances 3, with Instances enabled; index 1 is also the only option
            // GetPreCacheWindows reports.
            _cache.Instances.IsEnable = _cache.IsEnable.Value && _cache.Options.SelectedIndex == 1;

            return _cache;
        }

        public static GPropCache GetCachedWindowProperty(string graphicName)
        {
            if(string.IsNullOrEmpty(graphicName) == false)
            {
                if(_dicCacheOptions == null)
                {
                    LoadCacheWindows();
                }

                // Prepare turns backslashes into slashes and upper-cases the name, so "Main\Sub"
                // is looked up as "MAIN/SUB".
                if (_dicCacheOptions != null && _dicCacheOptions.TryGetValue(Prepare(graphicName), out GPropCache option) && option.IsEnable.Value)
                {
                    return option;
                }
            }

            return null;
        }

        public static bool IsWindowCached(string graphicName)
        {
            bool res = false;

            // Returns true only when the name has a list and every view in it is cached; an
            // unknown name or an empty list gives false.
            if (_dicCachedWindows != null && string.IsNullOrEmpty(graphicName) == false && _dicCachedWindows.TryGetValue(Prepare(graphicName), out List<GRuntimeView> list))
            {
                foreach (var view in list)
                {
                    if (view.IsCached)
                    {
                        res = true;
                    }
                    else
                    {
                        res = false;
                        break;
                    }
                }
            }
            return res;
        }

        public static GRuntimeView GetCachedWindow(string graphicName)
        {
            if (string.IsNullOrEmpty(graphicName))
                return null;

            if(_dicCachedWindows == null)
                _dicCachedWindows = new Dictionary<string, List<GRuntimeView>>();

            // Returns the first cached view in insertion order, or null when none is cached.
            if (_dicCachedWindows.TryGetValue(Prepare(graphicName), out List<GRuntimeView> list))
            {
                foreach (var view in list)
                {
                    if (view.IsCached)
                    {
                        return view;
                    }
                }
                return null;
            }
            return null;
        }

        public static void AddCachedWindow(string graphicName, GRuntimeView view)
        {
            if (string.IsNullOrEmpty(graphicName))
                return;

            if(_dicCachedWindows == null)
                _dicCachedWindows = new Dictionary<string, List<GRuntimeView>>();

            // The lock is taken on the dictionary captured in temp, so the finally block releases
            // the same object it entered, and lockTaken makes it release only when the lock was
            // acquired.
            bool lockTaken = false;
            Dictionary<string, List<GRuntimeView>> temp = _dicCachedWindows;
            try
            {
                Monitor.Enter(temp, ref lockTaken);
                graphicName = Prepare(graphicName);
                List<GRuntimeView> list;
                if (_dicCachedWindows.TryGetValue(graphicName, out list) == false)
                {
                    list = new List<GRuntimeView>();
                    _dicCachedWindows.Add(graphicName, list);
                }
                // Adding the same view twice leaves the list unchanged; this return still passes
                // through finally and releases the lock.
                if (list.Contains(view) == true)
                    return;
                
                list.Add(view);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(temp);
            }
        }
        
        /// <summary>
        /// The whole list of graphics and their chosen number of instances to cache
        /// </summary>
        public static Dictionary<string, int> GetPreCacheWindows()
        {
            Dictionary<string, int> res = new Dictionary<string, int>();

            if(_dicCacheOptions == null)
                LoadCacheWindows();

            if (_dicCacheOptions != null)
            {
                foreach (var pair in _dicCacheOptions)
                {
                    GPropCache cache = pair.Value;
                    // Maps each name whose option index is 1 to its Instances value; other options
                    // are left out.
                    if (cache.Options.SelectedIndex == 1 && !res.ContainsKey(pair.Key))
                        res.Add(pair.Key, cache.Instances.Value);
                }
            }

            return res;
        }

        /// <summary>
        /// Set the input keys in formatted upper string
        /// </summary>
        static string Prepare(object a)
        {
            if (a != null)
                return ((string)a).Replace("\\", "/").ToUpper();
            else
                return "";
        }

        public static void RenameGraphicCache(string oldName, string newName)
        {
            if(string.IsNullOrEmpty(oldName) || string.IsNullOrEmpty(newName))
            {
                return;
            }

            oldName = Prepare(oldName);
            newName = Prepare(newName);

            // The settings dictionary must be non-null and hold keys in the same prepared form,
            // otherwise nothing is renamed.
            if (ProjectSettingsHandler.DicCacheWindows.TryGetValue(oldName, out var cachedValue) == false)
                return;
            ProjectSettingsHandler.DicCacheWindows.Remove(oldName);

            // Whether newName already exists or not, it ends up holding the old name's value,
            // replacing any earlier value.
            if (ProjectSettingsHandler.DicCacheWindows.ContainsKey(newName) == false)
            {
                ProjectSettingsHandler.DicCacheWindows.Add(newName, cachedValue);
                return;
            } else
                ProjectSettingsHandler.DicCacheWindows[newName] = cachedValue;
        }

        public static void DeleteGraphicCache(string graphicName)
        {
            if(string.IsNullOrEmpty(graphicName) == false)
            {
                graphicName = Prepare(graphicName);
                // Only the settings entry is removed; loaded options and registered views for this
                // name remain until a reload or ClearCachedWindows.
                if(ProjectSettingsHandler.DicCacheWindows.ContainsKey(graphicName))
                {
                    ProjectSettingsHandler.DicCacheWindows.Remove(graphicName);
                    return;
                }
            }
        }

        public static void ClearCachedWindows()
        {
            if(_dicCacheOptions != null)
                _dicCacheOptions.Clear();

            // Null fields make the next options lookup reload from settings and the next
            // AddCachedWindow or GetCachedWindow create a fresh views table.
            _dicCacheOptions = null;

            if(_dicCachedWindows != null)
                _dicCachedWindows.Clear();

            _dicCachedWindows = null;
        }

    }
}
