using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using ConfigSuite.Internationalization;
using DataPointSys;

namespace WPFHelpers.Validation
{
    /// <summary>
    /// class that handles the hotkey validation
    /// </summary>
    public class HotKeysValidationRules : ValidationRule
    {
        #region attributes
        public bool HasAltMod;
        public bool HasShiftMod;
        public bool HasCtrlMod;

        /// <summary>
        /// list of all reserved hotkeys
        /// </summary>
        private List<QFunctionKey> AllKeys;
        #endregion
        
        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="hasAltMod">has alt modifier</param>
        /// <param name="hasShiftMod">has shift modifier</param>
        /// <param name="hasCtrlMod">has ctrl modifier</param>
        public HotKeysValidationRules(bool hasAltMod, bool hasShiftMod, bool hasCtrlMod)
        {
            AllKeys = new List<QFunctionKey>();
            
            HasAltMod = hasAltMod;
            HasShiftMod = hasShiftMod;
            HasCtrlMod = hasCtrlMod;
            
            // Each entry reserves one modifier set with one key name; entries are compared with an
            // exact match on all three modifiers.
            AddKeyPair(true, false, true, Key.Delete.ToString());
            // Ctrl+Shift+Escape and Ctrl+Escape are listed separately because the match requires
            // every modifier flag to be equal.
            AddKeyPair(false, true, true, Key.Escape.ToString());
            AddKeyPair(false, false, true, Key.Escape.ToString());
            AddKeyPair(true, false, false, Key.Space.ToString());
        }
        #endregion

        #region methods
        /// <summary>
        /// adds a hot key to the reserved hot key list
        /// </summary>
        /// <param name="hasAlt">Alt modifier</param>
        /// <param name="hasShift">Shift modifier</param>
        /// <param name="hasCtrl">Ctrl modifier</param>
        /// <param name="keyValue">key value</param>
        private void AddKeyPair(bool hasAlt, bool hasShift, bool hasCtrl, string keyValue)
        {
            QFunctionKey temp = new QFunctionKey();
            temp.HasAltMod = hasAlt;
            temp.HasShiftMod = hasShift;
            temp.HasCtrlMod = hasCtrl;
            temp.Key = keyValue;

            AllKeys.Add(temp);
        }

        /// <summary>
        /// method that validates the hotkeys
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // The key is compared with Key.ToString() names, so the bound value must render the
            // same text, for example "Delete", not "Del".
            ValidationResult invalid = new ValidationResult(false, StringTable.HotKey_Invalid);
            if (value == null)
            {
                // A null value counts as valid, so an unset key is never reported as reserved.
                return new ValidationResult(true, null);
            }

            // The modifiers come from the constructor, not from the bound value, so one rule
            // instance checks a single modifier combination.
            foreach (QFunctionKey key in AllKeys)
            {
                if (HasAltMod == key.HasAltMod)
                {
                    if (HasShiftMod == key.HasShiftMod)
                    {
                        if (HasCtrlMod == key.HasCtrlMod)
                        {
                            // The string comparison is case-sensitive, so "delete" does not match
                            // the reserved "Delete".
                            if (value.ToString() == key.Key)
                            {
                                return invalid;
                            }
                        }
                    }
                }
            }
            return new ValidationResult(true, null);
        }
        #endregion
    }
}
