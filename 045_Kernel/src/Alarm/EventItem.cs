using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Runtime.Serialization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Tag;

namespace Kernel.Alarm
{
	[Serializable]
    [DataContract(Namespace = "Kernel.Alarm", Name = "EventItem")]
    public class EventItem : IUserEvent, IDisposable, IOrderedAlarmEvent, IExportToCsv
    {
	    public EventItem()
	    {
		    MessageString = "";
		    _pTagProperty = null;
		    _mTagProperty = null;
		    _gTagProperty = null;
	    }

	    /// <summary>
	    /// The time, message, priority and group are copied; tag properties stay null.
	    /// </summary>
	    public EventItem(IUserEvent eventItem)
	    {
		    MessageString = "";
		    EventTime = eventItem.EventTime;
		    MessageString = eventItem.MessageString;
		    PriorityInt = eventItem.PriorityInt;
		    GroupString = eventItem.GroupString;
	    }

	    DateTime _eventTime;
        [DataMember(Name = "EventTime", Order = 1)]
        public DateTime EventTime
        {
            // The stored value is returned shifted into the configured time zone, so reading and
            // writing back the same value can differ.
            get
            {
                // Prendre en compte la TimeZone
                return TimeZoneHelper.GetDateFromTimeZone(_eventTime);
            }
            set
            {
                _eventTime = value;
            }
        }

        string _message;
        public ITagProperty Message { get { return _mTagProperty; } }
        [DataMember(Name = "MessageString", Order = 2)]
        public string MessageString
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        int _priority;
        public ITagProperty Priority { get { return _pTagProperty; } }
        [DataMember(Name = "PriorityInt", Order = 3)]
        public int PriorityInt
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;
            }
        }

	    [NonSerialized]
	    TagProperty _pTagProperty;

        string _group;
        public ITagProperty Group { get { return _gTagProperty; } }
        [DataMember(Name = "GroupString", Order = 4)]
        public string GroupString
        {
            get
            {
                return _group;
            }
            set
            {
                _group = value;
            }
        }

	    [NonSerialized]
	    TagProperty _mTagProperty;

	    [NonSerialized]
	    TagProperty _gTagProperty;

		// This object will be used in a list.  Keep a bool here so it's easy to dispose of all the item
		// in the list when it's cleared.
	    bool _bDisposed;

		#region IUserEvent

	    /// <summary>
	    /// Ordering uses the zone-adjusted time; MinValue marks no online order time.
	    /// </summary>
	    public DateTime OrderTime => EventTime;
	    public DateTime OnlineOrderTime => DateTime.MinValue;

	    #endregion

	    #region IExportToCsv
		public object[] ConvertToCsvLineFields(List<string> lHeaders)
		{
			// With no headers the row has a fixed order: group, priority, message, time.
			if (lHeaders == null)
			{
				// The invariant culture keeps the exported date text the same on every machine
				// locale.
				string dt = EventTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
				return new object[] { GroupString, PriorityInt, MessageString, dt };
			}

			var result = new object[lHeaders.Count];
			for (var i = 0; i < lHeaders.Count; i++)
			{
				var s = lHeaders[i];

				// Header names are matched exactly and case-sensitively; any unknown name yields
				// an empty string so the row keeps the header count.
				if (s == "MESSAGE")
				{
					result[i] = MessageString;
				}
				else if (s == "PRIORITY")
				{
					result[i] = PriorityInt;
				}
				else if (s == "GROUP")
				{
					result[i] = GroupString;
				}
				else if (s == "EVENTTIME")
				{
					var tordate = EventTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
					result[i] = tordate;
				}
				else
				{
					result[i] = "";
				}
			}
			return result;
		}

	    #endregion

	    #region Implementing IDisposable
	    /// <summary>
	    /// IDisposable implementation in order to manage resources and call destructor
	    /// </summary>
	    ~EventItem()
	    {
		    Dispose(false);
	    }

	    public void Dispose()
	    {
		    // Disposing twice is harmless because the flag below stops a second pass.
		    Dispose(true);

		    // Take this object off the finalization queue
		    // and prevent finalization code for this object
		    // from executing a second time.
		    GC.SuppressFinalize(this);
	    }

	    public void Dispose(bool disposing)
	    {
		    // Check to see if Dispose has already been called.
		    if (!_bDisposed)
		    {
			    // If disposing equals true, dispose all managed
			    // and unmanaged resources.
			    if (disposing)
			    {
				    // The tag properties are released and nulled only on an explicit dispose; the
				    // finalizer path leaves managed objects alone.
				    Priority?.Dispose();
				    _pTagProperty = null;
				    Message?.Dispose();
				    _mTagProperty = null;
				    Group?.Dispose();
				    _gTagProperty = null;

				    _message = null;
				    _group = null;
			    }

				// Note disposing has been done.
				_bDisposed = true;
		    }
	    }		
		#endregion
    }
}
