namespace EventsEditor.EventKernel
{
	using System;
	using System.Runtime.Serialization;
	using Kernel.Messages;

	/// <summary>
	/// Serialized under a fixed contract name and namespace. The KnownType entries let the weekly
	/// and daily subclasses deserialize through this base type.
	/// </summary>
	[DataContract(Name="EventCalendar", Namespace="EventsEditor.EventKernel")]
	[KnownType(typeof(EventWeeklyCalendar))]
	[KnownType(typeof(EventDailyCalendar))]
	public class EventCalendar: AbstractEvent ,IEventCalendarTrigger    
	{
        public override EnumEventType  Type { get { return EnumEventType.Calendar; } }
        public override string StringType { get { return ConfigSuite.Internationalization.StringTable.ListEvent_ComboCalendar; } }
        
        
          /// <summary>
          /// These fields are not data members, so they are not serialized. After deserialization
          /// they hold default(DateTime).
          /// </summary>
          DateTime mCalendarTriggerInitDt, tempDateTime;
        /// <summary>
		/// The time at that the calendar event will be triggered.
		/// </summary>
        [DataMember(Name="CalendarTrigger")]private DateTime mCalendarTrigger;
		/// <summary>
		/// The Calendar Wrapper of the selected Type(Daily, Weekly, Monthly or Monthly On)
		/// </summary>
		[DataMember(Name="CalendarType")]
		public Object evWrapper;
		/// <summary>
		/// Set once disposal has run, so repeated Dispose calls do nothing.
		/// </summary>
		private bool disposed;
		/// <summary>
		/// The time at that the calendar event will be triggered.
		/// </summary>
		public System.DateTime CalendarTrigger
		{
			get{return mCalendarTrigger;}
			set{	mCalendarTrigger =value;	}
		}
		/// <summary>
		/// Initial value for Calendar Date. It will be used with the Undo manager.
		/// </summary>
		public System.DateTime CalendarTriggerInitDt
		{
			get{return mCalendarTriggerInitDt;}
			set{	mCalendarTriggerInitDt =value;	}
		}

        /// <summary>
        /// Temporary value of the calendar date.
        /// </summary>
        public System.DateTime CalendarTriggerTemp
        {
            get { return tempDateTime; }
            set
            {
                tempDateTime = value;
            }
        }

		/// <summary>
		/// Get reference to an editor for the event.
		/// </summary>
		/// <returns>A reference to the editor for that event.</returns>
		public override Kernel.Messages.EditorReference GetEditorReference()
		{
			// The editor is identified by the event Id and by the name of the Calendar enum value.
			return new EventsEditorReference(Id, Type.ToString());
		}
		/// <summary>
		/// DataContract deserialization does not run this constructor. The trigger default of
		/// DateTime.Now applies only to events created in code.
		/// </summary>
		public  EventCalendar()
		{
			// Initializes Calendar
			mCalendarTrigger = DateTime.Now;
		}

		#region IDisposable Members

		/// <summary>
		/// Only the wrapper reference is released. Base disposal runs before the flag is set, and
		/// only on the first call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// If you need thread safety, use a lock around these  
			// operations, as well as in your methods that use the resource. 
			if (!disposed) 
			{
				if (disposing) 
				{
					// Release all managed resources. 
					evWrapper = null;
				}
				base.Dispose(disposing); 

				disposed = true; 
			}
		}

        #endregion
    }
}
