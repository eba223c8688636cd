/*
 * Treats two hot keys as equal only when their key and Alt, Ctrl and Shift flags all match, for
 * hashed collections.
 */
using System.Collections.Generic;

namespace Graphics.Objects.Properties
{
    public class HotKeyComparer : IEqualityComparer<GHotKeys>
    {
        public bool Equals(GHotKeys x, GHotKeys y)
        {
            if (x.HasAltMod == y.HasAltMod && x.HasCtrlMod == y.HasCtrlMod && x.HasShiftMod == y.HasShiftMod)
            {
                return x.HKKey == y.HKKey;
            }
            return false;
        }

        public int GetHashCode(GHotKeys obj)
        {
            // Each modifier adds 0 or 1, so Ctrl-only and Shift-only with one key share a hash;
            // Equals still separates them.
            return obj.HKKey.GetHashCode() + obj.HasAltMod.GetHashCode() + obj.HasCtrlMod.GetHashCode() + obj.HasShiftMod.GetHashCode();
        }
    }
}
