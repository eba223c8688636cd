/*
 * Holds an editor's date range setting: a stored start and end date, a relative time span,
 * absolute or direction flags, and one source index for each end that picks a fixed date, a tag
 * value or the current time. Most setters raise SetChanging before a change and SetChanged after
 * it, and skip SetChanging while InUndoRedo is set. The StartDate and EndDate getters derive their
 * results from the stored start and DateRelative unless absolute mode is on. GetRealStartDate and
 * GetRealEndDate turn the configured source into a concrete DateTime, calling GetTagValue for tag
 * sources. Every lookup that fails falls back to DateTime.Now.
 */
using System;
using System.Windows;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;

namespace Editors.PropertyObjects
{
    public class PropEditDateTime : AbstractPropertyContainer, ICloneable
    {

        #region Member Properties


        /// <summary>
        /// Span that is added to or subtracted from the stored start in relative mode, as chosen by
        /// the direction flags.
        /// </summary>
        private TimeSpan _DateRelative;




        public TimeSpan DateRelative
        {
            get { return _DateRelative; }
            set
            {
                if (_DateRelative != value)
                {
                    // During undo/redo only SetChanged is raised, so listeners still refresh
                    // without a new change being recorded.
                    if (!InUndoRedo)
                        SetChanging("DateRelative");
                    _DateRelative = value;
                    SetChanged("DateRelative");
                }
            }
        }        


        /// <summary>
        /// When true, EndDate returns the stored end. When false, the end is derived from the
        /// stored start and DateRelative.
        /// </summary>
        private bool _IsAbsolut;




        public bool IsAbsolut
        {
            get { return _IsAbsolut; }
            set
            {
                if (_IsAbsolut != value)
                {
                    if (!InUndoRedo)
                        SetChanging("IsAbsolut");
                    _IsAbsolut = value;
                    SetChanged("IsAbsolut");
                }
            }
        }
        private bool _IsEnabled;




        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // Only the field is assigned here; no SetChanging or SetChanged is raised for this
                // property.
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                }
            }
        }
        private Visibility _IsVisible;




        public Visibility IsVisible
        {
            get { return _IsVisible; }
            set
            {
                _IsVisible = value;
            }
        }
        private DateTime? _StartDate;




        public virtual DateTime? StartDate
        {
            get 
            {
                // Only when running, in relative mode and with both directions set is the start
                // moved back by DateRelative. For example, a stored 10:00 with a 2h span gives
                // 08:00. A null start stays null, because the lifted operator on DateTime? yields
                // null.
                if (isRunning && !IsAbsolut && IsForward && IsBackward)
                {
                    var resulttime = _StartDate;
                    var subtime = DateRelative;
                    return resulttime - subtime;
                }
                else
                {
                    return _StartDate;
                }                
            }
            set
            {
                if (value != _StartDate)
                {
                    if (!InUndoRedo)
                        SetChanging("StartDate");
                    _StartDate = value;
                    SetChanged("StartDate");
                }
            }
        }
        private DateTime? _EndDate;




        public virtual DateTime? EndDate
        {
            get 
            {
                // In absolute mode the stored end is used as is. In every other branch _EndDate is
                // ignored and the end comes from the stored start.
                if(IsAbsolut)
                {
                    return _EndDate;
                }
                else 
                    if (IsForward && !IsBackward)
                    {
                        // Forward only: stored 10:00 plus a 2h span gives 12:00.
                        var resulttime = _StartDate;
                        var subtime = DateRelative;
                        
                        return resulttime + subtime;
                    }
                    else
                        if (!IsForward && IsBackward)
                        {
                            // Backward only: stored 10:00 minus a 2h span gives 08:00.
                            var resulttime = _StartDate;
                            var subtime = DateRelative;
                            
                            return resulttime - subtime;                            
                        }
                        else
                            if (IsForward && IsBackward)
                            {
                                // Both directions: the end is start plus span. Together with the
                                // StartDate getter while running, a stored 10:00 with 2h gives a
                                // window of 08:00 to 12:00.
                                var resulttime = _StartDate;
                                var subtime = DateRelative;

                                return resulttime + subtime;
                            }
                            else
                            {
                                // Neither direction set: the end equals the stored start, so the
                                // range is zero length.
                                return _StartDate;
                            }                
            }
            set
            {
                // The incoming value is compared with the stored field, not with the derived
                // getter result, so the setter can still report a change when the getter would
                // already return this value.
                if (value != _EndDate)
                {
                    if (!InUndoRedo)
                        SetChanging("EndDate");
                    _EndDate = value;
                    SetChanged("EndDate");
                }
            }
        }       
        private bool _IsForward;




        public bool IsForward
        {
            get { return _IsForward; }
            set
            {
                if (_IsForward != value)
                {
                    if (!InUndoRedo)
                        SetChanging("IsForward");
                    _IsForward = value;
                    SetChanged("IsForward");
                }
            }
        }   
        private bool _ForwardEnabled;




        public bool ForwardEnabled
        {
            get { return _ForwardEnabled; }
            set
            {
                // Unlike the other setters there is no equality check, so notifications are raised
                // even when the value is unchanged.
                if (!InUndoRedo)
                    SetChanging("ForwardEnabled");
                _ForwardEnabled = value;
                SetChanged("ForwardEnabled");
            }
        }         
        private bool _IsBackward;




        public bool IsBackward
        {
            get { return _IsBackward; }
            set
            {
                if (_IsBackward != value)
                {
                    if (!InUndoRedo)
                        SetChanging("IsBackward");
                    _IsBackward = value;
                    SetChanged("IsBackward");
                }
            }
        }
 
        private int _IndexCBStart;

        public int IndexCBStart
        {
            get { return _IndexCBStart; }
            set
            {
                if (_IndexCBStart != value)
                {
                    if (!InUndoRedo)
                        SetChanging("IndexCBStart");

                    // Index 2 is the current time source in GetRealStartDate. Selecting it turns
                    // ForwardEnabled off, and any other index turns it on. This happens before
                    // _IndexCBStart is assigned.
                    ForwardEnabled = (value == 2) ? false : true;       

                    _IndexCBStart = value;

                    SetChanged("IndexCBStart");
                }
            }
        }

        /// <summary>
        /// Plain public field with no change notification. It only affects the StartDate getter.
        /// </summary>
        public bool isRunning = false;

        private string _TagNameStartDate;

        public string TagNameStartDate
        {
            get { return _TagNameStartDate; }
            set
            {
                if (_TagNameStartDate != value)
                {
                    if (!InUndoRedo)
                        SetChanging("TagNameStartDate");
                    _TagNameStartDate = value;
                    SetChanged("TagNameStartDate");
                }
            }
        }
      
        private int _IndexCBEnd;

        public int IndexCBEnd
        {
            get { return _IndexCBEnd; }
            set
            {
                
                if (_IndexCBEnd != value)
                {
                    if (!InUndoRedo)
                        SetChanging("IndexCBEnd");
                    _IndexCBEnd = value;
                    SetChanged("IndexCBEnd");
                }
            }
        }

        private string _TagNameEndDate;

        public string TagNameEndDate
        {
            get { return _TagNameEndDate; }
            set
            {
                if (_TagNameEndDate != value)
                {
                    if (!InUndoRedo)
                        SetChanging("TagNameEndDate");
                    _TagNameEndDate = value;
                    SetChanged("TagNameEndDate");
                }
            }
        }

        #endregion

        #region Other / Helper Functions

        /// <summary>
        /// Returns the real start date depending on the clock source of the configuration
        /// </summary>
        public DateTime GetRealStartDate(IScreenTagProperty config)
        {
            // Source 0 reads the StartDate getter, so the running and relative shift applies. A
            // null start becomes the current time.
            if (IndexCBStart == 0)
            {
                var start = StartDate;

                if (start == null)
                    return DateTime.Now;
                else
                    return (DateTime)start;
            }
            else
                if (IndexCBStart == 1)
                {
                    // Source 1 reads the date value of the tag named in TagNameStartDate.
                    return GetTagValue(TagNameStartDate, config);
                }
                else
                    if (IndexCBStart == 2)
                    {
                        return DateTime.Now;
                    }
            // Any index other than 0, 1 or 2 also yields the current time.
            return DateTime.Now;
        }

        /// <summary>
        /// Returns the real end date depending on the clock source of the configuration
        /// </summary>
        public DateTime GetRealEndDate(IScreenTagProperty config)
        {
            if (IndexCBEnd == 0)
            {
                // Source 0 reads the EndDate getter, so in relative mode the result follows the
                // direction rules rather than the stored end.
                var end = EndDate;

                if (end == null)
                    return DateTime.Now;
                else
                    return (DateTime)end;
            }
            else
                if (IndexCBEnd == 1)
                {
                    // Source 1 reads the date value of the tag named in TagNameEndDate.
                    return GetTagValue(TagNameEndDate, config);
                }
                else
                    if (IndexCBEnd == 2)
                    {
                        return DateTime.Now;
                    }

            return DateTime.Now;
        }

        /// <summary>
        /// Returns the value of the given tag name
        /// </summary>
        public DateTime GetTagValue(string tagName, IScreenTagProperty config)
        {
            ITag tag = null;

            ITagProperty tagProperty;

            // A null or empty name gives the current time before any tag manager is consulted.
            if (String.IsNullOrEmpty(tagName))
                return DateTime.Now;

            // When the viewer's tag manager is running, its tag properties are used. Otherwise the
            // code falls through to the runtime tags of TagManager.
            if (ViewerTagManager.IsRunning)
            {
                if (tagName.StartsWith("#"))
                {
                    // Names starting with '#' are screen tags and can only be resolved through the
                    // given config. Without a config, the current time is returned.
                    if (config == null)
                        return DateTime.Now;

                    tagName = config.GetScreenTag(tagName, false);

                    // If the screen tag does not resolve to a name, the current time is returned.
                    if (String.IsNullOrEmpty(tagName))
                        return DateTime.Now;
                }

                // The '#' resolution runs first, so a resolved name that starts with '@' is also
                // stripped here.
                if (tagName.StartsWith("@"))
                {
                    tagName = tagName.Substring(1);
                }

                // The property is looked up by TagKey. If no property is found, the current time
                // is returned.
                tagProperty = ViewerTagManager.GetTagProperty(new ServiceCommonTypes.Tags.TagKey(tagName), false);
                if (tagProperty != null) return tagProperty.ValueDateTime;

                return DateTime.Now;
            }

            // On this path the '@' prefix is stripped as well, but '#' names are not resolved
            // through the config.
            if (tagName.StartsWith("@"))
            {
                tagName = tagName.Substring(1);
            }

            // The 'as' cast turns a lookup result that is not an ITag into null, which then leads
            // to the current time.
            tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
            if (tag != null)
                return tag.Value.ValueDateTime;

            return DateTime.Now;
        }

        #endregion

        /// <summary>
        /// Returns true if the start or end date is taken from a screen tag
        /// </summary>
        public bool HasScreenTagConfig()
        {
            // A tag name counts only when its end is set to the tag source (index 1), so a '#'
            // name left over under another source is ignored.
            if (IndexCBStart == 1)
            {
                if (TagNameStartDate != null && TagNameStartDate.StartsWith("#"))
                {
                    return true;
                }
            }

            if (IndexCBEnd == 1)
            {
                if (TagNameEndDate != null && TagNameEndDate.StartsWith("#"))
                {
                    return true;
                }
            }

            return false;
        }

        #region ICloneable Members

        public object Clone()
        {
            // The copy is filled through the public setters, so its properties go through the same
            // change handling. The start is copied from the stored value, and the end is read
            // through its getter, which applies the relative rules at the time of cloning. isRunning, IsVisible and
            // ForwardEnabled are not copied; ForwardEnabled is recomputed by the IndexCBStart
            // setter only when the copied index differs from the new object's default.
            return new PropEditDateTime
            {
                IsAbsolut = this.IsAbsolut,
                IsBackward = this.IsBackward,
                IsForward = this.IsForward,
                IsEnabled = this.IsEnabled,
                StartDate = this._StartDate,
                EndDate = this.EndDate,
                DateRelative = this.DateRelative,
                IndexCBStart = this.IndexCBStart,
                IndexCBEnd = this.IndexCBEnd,
                TagNameStartDate = this.TagNameStartDate,
                TagNameEndDate = this.TagNameEndDate
            };
        }

        #endregion


        public PropEditDateTime()
            : base()
        {
            // Defaults to absolute mode with a range from one day before construction to the
            // moment of construction. The fields are set directly, so no change notifications are
            // raised.
            _IsAbsolut = true;
            _IsEnabled = true;
            _StartDate = DateTime.Now.AddDays(-1);
            _EndDate = DateTime.Now;
            _ForwardEnabled = true;
        }
    }
}
