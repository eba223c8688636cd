/*
 * Derives a name for alarm settings from TagObject, checking in turn for a single tag, a vector
 * whose sample is a tag or tag manager, and a tag manager. Managers yield a name from their first
 * flat tag, and anything else gives null.
 */
using System;
using ConfigSuite;
using TagsEditor;
using Kernel.Helpers;
using Kernel.Tag;
using System.Windows;
using ConfigSuite.AttributeHelper;
using System.Linq;

namespace TagsEditor.PropertyObjects
{
    public partial class TPropertySampleTag : TProperty, ICommonObject
    {

        public string GetAlarmsSettingsName()
        {
            var o = TagObject;
            var at = o as ITag;
            // A plain tag takes priority and gives its AtomicName directly.
            if (at != null) return at.AtomicName;
            var vector = o as AbstractVector;
            if (vector != null) {
                var sample = vector.getSample();
                var sampleTag = sample as ITag;
                if (sampleTag != null) return sampleTag.AtomicName;
                var sampleManager = sample as TagManager;
                if (sampleManager != null) {
                    var sampleBits = sampleManager.FlatTags;
                    if (sampleBits.Count > 0) {
                        var sampleBit = sampleBits[0].Name.ValueString;
                        // Only the second segment is kept: "Pump/Level" gives "Level", and "A/B/C"
                        // gives "B", not "C".
                        if (sampleBit.Contains('/')) {
                            return sampleBit.Split('/')[1];
                        }
                        else {
                            return sampleBit;
                        }
                    }
                }
                // A vector whose sample matches neither type, or has no flat tags, returns here
                // without reaching the manager branch below.
                return null;
            }
            var td = o as TagManager;
            if (td != null) {
                var bits = td.FlatTags;
                // An empty manager falls through to null.
                if (bits.Count > 0) { 
                    var bit = bits[0].Name.ValueString;
                    if (bit.Contains('/')) {
                        return bit.Split('/')[1];
                    }
                    else {
                        return bit;
                    }
                }
            }
            return null;
        }
    }
}
