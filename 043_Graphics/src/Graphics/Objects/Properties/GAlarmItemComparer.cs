/*
 * Compares items only by their TagName, so hash-based collections treat items sharing a tag name
 * as one.
 */
using System.Collections.Generic;

namespace Graphics.Objects.Properties;

public class GAlarmItemComparer : IEqualityComparer<GAlarmItem> {    
    public bool Equals(GAlarmItem x, GAlarmItem y) {
        // String == is ordinal and case-sensitive, so "A1" and "a1" are different items.
        return x.TagName == y.TagName;
    }
    public int GetHashCode(GAlarmItem x) {
        //Get hash code for the TagName field
        if (x == null) return 0;
        // A null TagName hashes to 0, which fits Equals treating two null tag names as equal.
        return x.TagName == null ? 0 : x.TagName.GetHashCode();
    }
}
