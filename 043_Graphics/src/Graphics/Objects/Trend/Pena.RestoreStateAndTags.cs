/*
 * Rebuilds a trend pen's runtime state after deserialization and resolves which tag the pen reads.
 * getPenaTagProperty first fills CompiledTagName. When the original tag starts with '#', it maps
 * that screen-tag reference to a concrete tag name and rewrites Tag, CompiledTagName and Title. It
 * then looks up the tag's property. Screen tags are found first through CompiledObject, then
 * through the ScreenTags dictionary via FindScreenTag. Change handlers are registered once per
 * instance, guarded by isReady.
 */
using Kernel.Tag;
using Microsoft.Research.DynamicDataDisplay;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;
using Graphics.Objects.Properties;

namespace Graphics.Objects.Trend {
    public partial class Pena : IPena, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, IEventHandler {
        /// <summary>
        /// Runs after the serializer fills the fields. It recreates the members this method sets
        /// that are not restored, then copies serialized values into working fields.
        /// </summary>
        [OnDeserialized]
        private void RestoreState(StreamingContext context) {
            scaleRestriction = new ScaleRestriction();
            Values = new List<string> {
                "___", "- -", "_.", "_..", "..."
            };

            // A pen deserialized without a second colour gets a black brush, so the later read of
            // SelectedBrushDesc has an object.
            if (PenColor2 == null) {
                PenColor2 = new GPropBrush {
                    SelectedBrush = Brushes.Black
                };
            }

            Label = tagValue;
            descriptionBackup = descriptionValue;
            lineStyleIndex = indexLineStyle;
            offset = thickness;
            brushDescription = PenColor2.SelectedBrushDesc;
            interpolBackup = isInterpol;
            dataSourceCount = indexLineMarker;
            isSelected = showInLegend;
            isEnabled = spcMin;
            isReadOnly = spcMax;
            isHighlighted = spcAverage;
            isLocked = spcStandardDeviation;
            lineWidthIndex = spcStandardDeviationSigma;
        }

        public override string ToString() {
            return string.Format("{0} ({1})", Tag, Description);
        }

        public ITagProperty getPenaTagProperty() {
            ITagProperty tagProperty = null;
            if (string.IsNullOrEmpty(CompiledTagName)) {
                CompiledTagName = ViewerTagManager.GetFullTagName(Tag);
            }

            // Only '#' references with a compiled screen are resolved. For example, OriginalTag
            // "#Pump.Speed" gives fullTagName "#Pump._Name" and screenTagName "Pump".
            if (CompiledObject != null && !string.IsNullOrEmpty(OriginalTag) && OriginalTag.Trim().StartsWith('#')) {
                string fullTagName = OriginalTag.Split('.')[0] + "._Name";
                if (fullTagName[0] != '#') {
                    fullTagName = "#" + fullTagName;
                }

                string screenTagName = OriginalTag;
                if (screenTagName.StartsWith("#")) {
                    screenTagName = screenTagName.Substring(1);
                }
                if (screenTagName.Contains('.')) {
                    screenTagName = screenTagName.Split('.')[0];
                }

                object screenTag = CompiledObject.getScreenTag(screenTagName);
                if (screenTag == null) {
                    screenTag = FindScreenTag(screenTagName);
                }

                if (screenTag != null) {
                    // Without this guard, every call would add another pair of screen-tag
                    // handlers.
                    if (!isReady) {
                        CompiledObject.RegisterOnScreenTagChanged(OnScreenTagChanged);
                        CompiledObject.RegisterOnScreenTagChanging(OnScreenTagChanging);
                        Title = Tag;
                        isReady = true;
                    }

                    object screenTagValue = CompiledObject.getScreenTagValue(fullTagName);
                    // A null screen-tag value becomes an empty string, which triggers the fallback
                    // below.
                    string compiledTagName = (screenTagValue ?? "").ToString();

                    if (string.IsNullOrEmpty(compiledTagName)) {
                        // Fallback: with sb = ["#Pump", "_Name"] and sti._Name "A/B/Motor", name
                        // becomes "Motor._Name" before normalization.
                        string[] sb = fullTagName.Contains('.') ? fullTagName.Split('.') : new string[] { fullTagName };
                        ScriptTagWrapper sti = CompiledObject.getScreenTag(sb[0].Replace("#", ""));
                        if (sti == null) {
                            sti = FindScreenTag(sb[0].Replace("#", ""));
                        }

                        if (sti != null && sti._Name != null) {
                            string name = sti._Name.Split('/').Last();
                            for (int i = 1; i < sb.Length; i++) {
                                name = name + "." + sb[i];
                            }
                            compiledTagName = (Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(name) ?? "").ToString();
                        }
                    }

                    if (!string.IsNullOrEmpty(compiledTagName)) {
                        Tag = compiledTagName;
                        CompiledTagName = compiledTagName;
                        // A dotted title keeps its last segment. Title "X.Speed" with
                        // compiledTagName "Motor" gives "Motor.Speed".
                        if (Title.Contains('.') && !compiledTagName.Contains('.')) {
                            Title = compiledTagName + "." + Title.Split('.').Last();
                        } else {
                            Title = compiledTagName;
                        }
                    }
                }
            }

            try {
                // An exception during lookup is treated like a missing tag. isFocused is true only
                // for Float tags.
                tagProperty = ViewerTagManager.GetTagProperty(Tag + ";0", true);
                isFocused = tagProperty != null && tagProperty.Type == EnumTagType.Float;
            } catch (Exception) {
                tagProperty = null;
                isFocused = false;
            }

            // This only clears IsValidPena; a found property does not set it back to true.
            if (tagProperty == null) {
                IsValidPena = false;
            }
            return tagProperty;
        }

        /// <summary>
        /// Case-insensitive linear search that returns the first matching key's value. It returns
        /// null when ScreenTags is null or nothing matches.
        /// </summary>
        private ScriptTagWrapper FindScreenTag(string name) {
            if (ScreenTags != null) {
                foreach (string key in ScreenTags.Keys) {
                    if (key.ToUpper().Equals(name.ToUpper())) {
                        return (ScriptTagWrapper)ScreenTags[key];
                    }
                }
            }
            return null;
        }
    }
}
