/*
 * Resolves the alarm item's tag, decides whether it is numeric or boolean so the UI shows the
 * matching detail panel, and maps each alarm condition to one bit of Fields as a nullable bool. A
 * plain name is looked up in TagManager, while a name starting with "#" goes through ResolveTag,
 * which needs ScreenTagDic and reads from screenTags. Tag caches a successful lookup and, on that
 * lookup, copies the tag's name and description into tagFullName and tagDescription. Each alarm
 * setter raises PropertyChanging before the bit changes, except during undo/redo, then sets or
 * clears the bit and raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;

namespace Graphics.Objects.Properties {
    public partial class GAlarmItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, ScreenTagDic {
        /// <summary>
        /// Group items never have a tag. Only a non-null lookup is cached, so if TagName does not
        /// resolve, every later read repeats the TagManager lookup until it succeeds.
        /// </summary>
        public ITag Tag {
            get {
                if (IsGroup)
                    return null;

                if (cachedTag != null)
                    return cachedTag;

                // cachedTag is null at this point, so an empty TagName yields no tag.
                if (string.IsNullOrEmpty(TagName))
                    return cachedTag;

                cachedTag = TagManager.GetITag(TagName);

                // The name and description fields are filled only when a lookup happens; a cached
                // hit returns without refreshing them.
                if (cachedTag != null) {
                    tagFullName = cachedTag.Name.ValueString;
                    tagDescription = cachedTag.Description.Value.ToString();
                }

                return cachedTag;
            }
        }

        /// <summary>
        /// The result is kept in isDirty. If the "#"-prefixed rawTag yields no screen tag, isDirty
        /// keeps its previous value rather than being reset. Only the first screen tag found is
        /// checked against ScreenTagDic.
        /// </summary>
        public bool IsScreenTag {
            get {
                using (var enumerator = new ScreenTagEnumerator("#" + rawTag))
                    if (enumerator.MoveNext()) {
                        if (enumerator.Current.IsValid(ScreenTagDic))
                            isDirty = true;
                        else
                            isDirty = false;
                    }

                return isDirty;
            }
        }

        /// <summary>
        /// Reading Tag here can trigger the TagManager lookup and fill the cache.
        /// </summary>
        public bool ValidTag {
            get { return Tag != null; }
        }

        /// <summary>
        /// Uses Name, not TagName, and caches nothing, so each read repeats the lookup. A null
        /// result or a non-numeric tag both give false.
        /// </summary>
        public bool IsNumeric {
            get {
                ITag tagNumeric;
                if (string.IsNullOrEmpty(Name))
                    return false;

                // For "#level", ResolveTag looks up the member "level" in the screen tags; any
                // other name goes straight to TagManager.
                if (Name.StartsWith(@"#") == true) {
                    tagNumeric = ResolveTag(Name);
                    if (tagNumeric is ITagNumeric)
                        return true;
                } else {
                    tagNumeric = TagManager.GetITag(Name);
                    if (tagNumeric is ITagNumeric)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Mirrors IsNumeric, but tests for ITagBool instead of ITagNumeric.
        /// </summary>
        public bool IsBool
        {
            get
            {
                ITag tagBool;
                if (string.IsNullOrEmpty(Name))
                    return false;

                if (Name.StartsWith('#') == true)
                {
                    tagBool = ResolveTag(Name);
                    if (tagBool is ITagBool)
                        return true;
                }
                else
                {
                    tagBool = TagManager.GetITag(Name);
                    if (tagBool is ITagBool)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns null when ScreenTagDic is missing, when the name parses into no screen tag, or
        /// when the first parsed tag is not valid for ScreenTagDic. Only after these checks does it
        /// look up the member.
        /// </summary>
        private ITag ResolveTag(string tagName) {
            if (ScreenTagDic == null)
                return null;

            var enumerator = new ScreenTagEnumerator(tagName);
            if (!enumerator.MoveNext())
                return null;

            if (!enumerator.Current.IsValid(ScreenTagDic))
                return null;

            // GetMember receives the name without its leading "#"; only one "#" is removed, so
            // "##x" becomes "#x".
            if (tagName.StartsWith(@"#"))
                tagName = tagName.Substring(1);

            // A member that is not an ITag becomes null through the as cast, which callers read as
            // no tag.
            return ScreenTagEnumerator.GetMember(tagName, screenTags) as ITag;
        }

        public Visibility ShowTagPicker {
            get { return showTagPicker; }
            // PropertyChanged is raised on every set, even when the value does not change.
            set {
                showTagPicker = value;
                OnPropertyChanged("ShowTagPicker");
            }
        }

        /// <summary>
        /// Details show only for a named, error-free, numeric tag. Because IsNumeric comes last,
        /// its lookup runs only after the cheaper checks pass.
        /// </summary>
        public Visibility DetailsVisibility {
            get {
                if (string.IsNullOrEmpty(TagName))
                    return Visibility.Collapsed;

                if (HasError)
                    return Visibility.Collapsed;

                if (IsNumeric)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The boolean counterpart of DetailsVisibility; the HasError and empty-name checks come
        /// first, and IsBool is read only after both pass.
        /// </summary>
        public Visibility DetailsBoolVisibility {
            get {
                if (HasError)
                    return Visibility.Collapsed;
                if (string.IsNullOrEmpty(TagName))
                    return Visibility.Collapsed;
                if (IsBool)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The getter always returns true or false, never null. The setter treats null the same as
        /// false and clears the bit. Example: Fields = HiHi|Lo, then setting HiHi to false leaves
        /// Lo only.
        /// </summary>
        public bool? HiHi {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.HiHi) ? true : false; }
            set {
                // PropertyChanging fires before Fields changes, so handlers still see the old
                // flags. During undo/redo it is skipped, but PropertyChanged still fires.
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("HiHi");

                    Fields |= AlarmFields.HiHi;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("HiHi");

                    Fields &= ~AlarmFields.HiHi;
                }
                OnPropertyChanged("HiHi");
            }
        }

        /// <summary>
        /// Same pattern as HiHi, for the Hi bit only; the other bits of Fields are left as they
        /// are.
        /// </summary>
        public bool? Hi {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.Hi) ? true : false; }
            set {
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Hi");

                    Fields |= AlarmFields.Hi;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Hi");

                    Fields &= ~AlarmFields.Hi;
                }
                OnPropertyChanged("Hi");
            }
        }

        /// <summary>
        /// Same set/clear pattern, for the Lo bit.
        /// </summary>
        public bool? Lo {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.Lo) ? true : false; }
            set {
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Lo");

                    Fields |= AlarmFields.Lo;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Lo");

                    Fields &= ~AlarmFields.Lo;
                }
                OnPropertyChanged("Lo");
            }
        }

        /// <summary>
        /// Same set/clear pattern, for the LoLo bit.
        /// </summary>
        public bool? LoLo {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.LoLo) ? true : false; }
            set {
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("LoLo");

                    Fields |= AlarmFields.LoLo;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("LoLo");

                    Fields &= ~AlarmFields.LoLo;
                }
                OnPropertyChanged("LoLo");
            }
        }

        /// <summary>
        /// Same set/clear pattern, for the Deviation bit.
        /// </summary>
        public bool? Deviation {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.Deviation) ? true : false; }
            set {
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Deviation");

                    Fields |= AlarmFields.Deviation;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Deviation");

                    Fields &= ~AlarmFields.Deviation;
                }
                OnPropertyChanged("Deviation");
            }
        }

        /// <summary>
        /// Same set/clear pattern, for the Freeze bit.
        /// </summary>
        public bool? Freeze {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.Freeze) ? true : false; }
            set {
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Freeze");

                    Fields |= AlarmFields.Freeze;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Freeze");

                    Fields &= ~AlarmFields.Freeze;
                }
                OnPropertyChanged("Freeze");
            }
        }

        /// <summary>
        /// Same set/clear pattern, for the WatchDog bit.
        /// </summary>
        public bool? WatchDog {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.WatchDog) ? true : false; }
            set {
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("WatchDog");

                    Fields |= AlarmFields.WatchDog;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("WatchDog");

                    Fields &= ~AlarmFields.WatchDog;
                }

                OnPropertyChanged("WatchDog");
            }
        }

        /// <summary>
        /// Named True, but it is the same flag pattern as the others: it gets and sets the
        /// AlarmFields.True bit and is not a constant.
        /// </summary>
        public bool? True {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.True) ? true : false; }
            set {
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("True");

                    Fields |= AlarmFields.True;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("True");

                    Fields &= ~AlarmFields.True;
                }

                OnPropertyChanged("True");
            }
        }

        /// <summary>
        /// Likewise a flag property for the AlarmFields.False bit; assigning null clears it, just
        /// like assigning false.
        /// </summary>
        public bool? False {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.False) ? true : false; }
            set {
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("False");

                    Fields |= AlarmFields.False;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("False");

                    Fields &= ~AlarmFields.False;
                }

                OnPropertyChanged("False");
            }
        }

        /// <summary>
        /// Same set/clear pattern, for the Enumeration bit. PropertyChanged is raised whether or
        /// not the bit actually changed.
        /// </summary>
        public bool? Enumeration {
            get { return Kernel.Alarm.AlarmUtils.IsChecked(Fields, AlarmFields.Enumeration) ? true : false; }
            set {
                if (value.HasValue && (bool)value == true) {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Enumeration");

                    Fields |= AlarmFields.Enumeration;
                } else {
                    if (InUndoRedo == false)
                        OnPropertyChanging("Enumeration");

                    Fields &= ~AlarmFields.Enumeration;
                }

                OnPropertyChanged("Enumeration");
            }
        }
    }
}
