/*
 * Holds the data models for editor events and their recurrence settings. The calendar, condition
 * and interval events derive from AbstractEvent, and each reports its own EnumEventType and a
 * localized display string. The daily and monthly detail classes are plain data contracts that
 * implement only their small trigger interfaces. Persistence goes through data-contract
 * serialization, so only fields marked DataMember are saved, and the editor-only DateTimes come
 * back as DateTime default after a load. Each event's Dispose uses a disposed flag so that
 * repeated calls do nothing, then passes the call on to AbstractEvent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml.Schema;


namespace EventsEditor.EventKernel
{
	#region EventCalendar

	#region Interfaces
	/// <summary>
	/// A calendar trigger pairs the persisted trigger time with two editor-side values that the
	/// class below does not serialize.
	/// </summary>
	public interface IEventCalendarTrigger : IEvent
	{
		DateTime CalendarTrigger { get; set; }

		/// <summary>
		/// Initial DateTime that was set on editor creation
		/// </summary>
		DateTime CalendarTriggerInitDt { get; set; }

		/// <summary>
		/// Temporary DateTime that is used for GUI
		/// </summary>
		DateTime CalendarTriggerTemp { get; set; }
	} 
	#endregion

	#region Class
	/// <summary>
	/// The KnownType entries let evWrapper, which is typed as object, carry a weekly or daily
	/// calendar through the serializer.
	/// </summary>
	[DataContract(Name = "EventCalendar", Namespace = "EventsEditor.EventKernel")]
	[KnownType(typeof(EventWeeklyCalendar))]
	[KnownType(typeof(EventDailyCalendar))]
	public class EventCalendar : AbstractEvent, IEventCalendarTrigger
	{
		#region Properties

		public override EnumEventType Type { get { return EnumEventType.Calendar; } }

		public override string StringType { get { return ConfigSuite.Internationalization.StringTable.ListEvent_ComboCalendar; } }

		/// <summary>
		/// Of the three DateTimes this is the only one that is serialized, so the Temp and InitDt
		/// values start at DateTime default on every loaded event.
		/// </summary>
		[DataMember(Name = "CalendarTrigger")]
		private DateTime m_calendarTrigger;
		public DateTime CalendarTrigger
		{
			get { return m_calendarTrigger; }
			set { m_calendarTrigger = value; }
		}

		private DateTime m_calendarTriggerTemp;
		public DateTime CalendarTriggerTemp
		{
			get { return m_calendarTriggerTemp; }
			set { m_calendarTriggerTemp = value; }
		}

		private DateTime m_calendarTriggerInitDt;
		public DateTime CalendarTriggerInitDt
		{
			get { return m_calendarTriggerInitDt; }
			set { m_calendarTriggerInitDt = value; }
		}

		/// <summary>
		/// This is saved under the element name "CalendarType", not under the field name. Its
		/// runtime type must be one the serializer knows, such as the two listed in the class
		/// attributes.
		/// </summary>
		[DataMember(Name = "CalendarType")]
		public object evWrapper;
		#endregion

		#region Ctor
		public EventCalendar()
			: base()
		{
			// New events default to the local time of creation. Data-contract deserialization does
			// not run this constructor, so loaded events keep their stored value.
			m_calendarTrigger = DateTime.Now;
		}
		#endregion

		#region IReferencedObject
		/// <summary>
		/// The reference combines the event Id with the enum name, so a calendar event yields the
		/// type string "Calendar".
		/// </summary>
		public override Kernel.Messages.EditorReference GetEditorReference()
		{
			return new Kernel.Messages.EventsEditorReference(Id, Type.ToString());
		}
		#endregion

		#region IDisposable
		private bool disposed = false;

		/// <summary>
		/// Managed references are cleared only when disposing is true. The base is still called on
		/// both paths, and only on the first call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposed) return;
			if (disposing)
			{
				evWrapper = null;
			}
			base.Dispose(disposing);
			disposed = true;
		}
		#endregion
	} 
	#endregion

	#endregion

	#region EventCondition

	#region Interfaces 

	/// <summary>
	/// The base interface for the events that employs the Condition Trigger.
	/// </summary>
	public interface IEventConditionTrigger : IEvent
	{
		string ConditionTrigger { get; set; }
		Kernel.Logic.ILogicalExpr ConditionTriggerExpression { get; set; }
	}

	#endregion

	#region Class

	/// <summary>
	/// No KnownType entries are given, so this contract carries only a string and an expression.
	/// </summary>
	[DataContract(Name = "EventCondition", Namespace = "EventsEditor.EventKernel")]
	public class EventCondition : AbstractEvent, IEventConditionTrigger
	{
		#region Properties

		public override EnumEventType Type { get { return EnumEventType.Condition; } }

		public override string StringType { get { return ConfigSuite.Internationalization.StringTable.ListEvent_ComboCondition; } }

		[DataMember(Name = "ConditionTrigger")]
		private string m_ConditionTrigger;
		public string ConditionTrigger
		{
			get { return m_ConditionTrigger; }
			set { m_ConditionTrigger = value; }
		}

		[DataMember(Name = "ConditionTriggerExpression")]
		private Kernel.Logic.ILogicalExpr m_ConditionTriggerExpression;
		public Kernel.Logic.ILogicalExpr ConditionTriggerExpression
		{
			get { return m_ConditionTriggerExpression; }
			set { m_ConditionTriggerExpression = value; }
		}

		#endregion

		#region Ctor
		public EventCondition()
			: base()
		{
			// A new condition starts as the literal text "true", not null.
			m_ConditionTrigger = "true";
		}
		#endregion
		#region IDisposable
		private bool disposed = false;

		/// <summary>
		/// The expression is disposed before its reference is dropped. A second Dispose call
		/// returns at once and does not dispose the expression again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposed) return;
			if (disposing)
			{
				m_ConditionTrigger = null;
				if (m_ConditionTriggerExpression != null)
				{
					((IDisposable)m_ConditionTriggerExpression).Dispose();
					m_ConditionTriggerExpression = null;
				}
			}
			base.Dispose(disposing);
			disposed = true;
		}
		#endregion

		#region IReferencedObject
		public override Kernel.Messages.EditorReference GetEditorReference()
		{
			return new Kernel.Messages.EventsEditorReference(Id, Type.ToString());
		}
		#endregion
	}

	#endregion

	#endregion

	#region EventDailyCalendar

	#region Interfaces
	/// <summary>
	/// Daily recurrence is not an IEvent. It exists only as the payload that
	/// EventCalendar.evWrapper can hold.
	/// </summary>
	public interface IEventCalDailyTrigger
	{
		int RecurEvery_Days { get; set; }
	}
	#endregion

	#region Class
	[DataContract(Name = "EventDailyCalendar")]
	public class EventDailyCalendar : IEventCalDailyTrigger
	{
		#region Properties
		private List<int> m_RecurEveryDaysCollection;

		/// <summary>
		/// Only the day count is persisted, under the element name "RecurEvery".
		/// </summary>
		[DataMember(Name = "RecurEvery")]
		private int m_RecurEvery;
		public int RecurEvery_Days
		{
			get { return m_RecurEvery; }
			set { m_RecurEvery = value; }
		}
		#endregion

		#region Ctor
		public EventDailyCalendar() : base()
		{
			m_RecurEveryDaysCollection = new List<int>();
		}
		#endregion
	}
	#endregion

	#endregion

	#region EventInterval

	#region Interfaces 

	/// <summary>
	/// The base interface for the events that employs the Interval.
	/// </summary>
	public interface IEventIntervalTrigger : IEvent
	{
		TimeSpan IntervalTrigger { get; set; }
		DateTime IntervalTimeTriggerInitDt { get; set; }
		DateTime IntervalTimeTriggerTemp { get; set; }
	}

	#endregion

	#region Class

	/// <summary>
	/// Unlike EventCalendar, this contract declares no KnownType entries and no wrapper field.
	/// </summary>
	[DataContract(Name = "EventInterval", Namespace = "EventsEditor.EventKernel")]
	public class EventInterval : AbstractEvent, IEventIntervalTrigger
	{
		#region Properties

		public override EnumEventType Type { get { return EnumEventType.Interval; } }

		public override string StringType { get { return ConfigSuite.Internationalization.StringTable.ListEvent_ComboInterval; } }

		/// <summary>
		/// Only the span is serialized. The InitDt and Temp DateTimes below are editor state that
		/// is lost on reload.
		/// </summary>
		[DataMember(Name = "IntervalTrigger")]
		private TimeSpan m_IntervalTrigger;
		public TimeSpan IntervalTrigger
		{
			get { return m_IntervalTrigger; }
			set { m_IntervalTrigger = value; }
		}

		private DateTime m_intervalTimeTriggerInitDt;
		public DateTime IntervalTimeTriggerInitDt
		{
			get { return m_intervalTimeTriggerInitDt; }
			set { m_intervalTimeTriggerInitDt = value; }
		}

		private DateTime m_intervalTimeTriggerTemp;
		public DateTime IntervalTimeTriggerTemp
		{
			get { return m_intervalTimeTriggerTemp; }
			set { m_intervalTimeTriggerTemp = value; }
		}
		#endregion

		#region Ctor
		public EventInterval()
			: base()
		{
		}
		#endregion
		#region IDisposable
		private bool disposed = false;

		/// <summary>
		/// There is nothing of its own to release, so this override only guards against repeat
		/// calls and passes the call on to the base.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposed) return;
			base.Dispose(disposing);
			disposed = true;
		}
		#endregion

		#region IReferencedObject
		public override Kernel.Messages.EditorReference GetEditorReference()
		{
			return new Kernel.Messages.EventsEditorReference(Id, Type.ToString());
		}
		#endregion
	}

	#endregion

	#endregion

	#region EventMonthlyCalendar

	#region Interfaces
	public interface IEventCalMonthlyTrigger
	{
		string SelectedMonths { get; set; }
	}
	#endregion

	#region Class
	/// <summary>
	/// Monthly recurrence keeps its selection as a single string plus an untyped month wrapper.
	/// </summary>
	[DataContract(Name = "EventMonthlyCalendar")]
	public class EventMonthlyCalendar : IEventCalMonthlyTrigger
	{
		#region Properties
		[DataMember(Name = "SelectedMonths")]
		public string _selectedMonths;
		/// <summary>
		/// Because this is an explicit interface implementation, SelectedMonths can be read only
		/// through an IEventCalMonthlyTrigger reference. The serializer writes the public field
		/// directly.
		/// </summary>
		string IEventCalMonthlyTrigger.SelectedMonths
		{
			get { return _selectedMonths; }
			set { _selectedMonths = value; }
		} 
		#endregion

		#region Ctor
		public EventMonthlyCalendar()
			: base()
		{
		}
		#endregion

		#region Members

		#region EventMonthly Month
		/// <summary>
		/// This is saved as "MonthType". The class declares no KnownType for it, so its runtime
		/// type has to be known to the serializer some other way.
		/// </summary>
		[DataMember(Name = "MonthType")]
		public object evMthWrapper; 
		#endregion

		#endregion
	}
	#endregion

	#endregion

	#region EventMonthlyOnCalendar

	#region Interfaces
	public interface IEventCalMonthlyOnTrigger
	{
		string SelectedOn { get; set; }
		string SelectedWeekDays { get; set; }
	}
	#endregion

	#region Class
	/// <summary>
	/// Both selections are kept as raw strings, under the short element names "On" and "WeekDays".
	/// </summary>
	[DataContract(Name = "EventMonthlyOnCalendar")]
	public class EventMonthlyOnCalendar : IEventCalMonthlyOnTrigger
	{
		#region Properties
		[DataMember(Name = "On")]
		private string _selectedOn;
		public string SelectedOn
		{
			get { return _selectedOn; }
			set { _selectedOn = value; }
		}

		[DataMember(Name = "WeekDays")]
		private string _selectedWeekDays;
		public string SelectedWeekDays
		{
			get { return _selectedWeekDays; }
			set { _selectedWeekDays = value; }
		}
		#endregion

		#region Ctor
		public EventMonthlyOnCalendar()
			: base()
		{
		}
		#endregion
	}
	#endregion

	#endregion

	#region EventMonthlyDaysCalendar

	#region Interface
	public interface IEventCalMonthlyDaysTrigger
	{
		string SelectedDays { get; set; }
	}
	#endregion

	#region Class
	/// <summary>
	/// The day selection is stored as one string and persisted under "SelectedDays", with no
	/// parsing done here.
	/// </summary>
	[DataContract(Name = "EventMonthlyDaysCalendar")]
	public class EventMonthlyDaysCalendar : IEventCalMonthlyDaysTrigger
	{
		#region Properties
		[DataMember(Name = "SelectedDays")]
		private string _selectedDays;
		public string SelectedDays
		{
			get { return _selectedDays; }
			set { _selectedDays = value; }
		}
		#endregion

		#region Ctor
		public EventMonthlyDaysCalendar()
			: base()
		{
		} 
		#endregion
	}
	#endregion

	#endregion
}
