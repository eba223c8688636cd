/*
 * Adapts a calendar-triggered event for a view. Three int radio properties (daily, weekly,
 * monthly) each rebuild a matching schedule wrapper object when set to 1, and that wrapper's
 * change notifications are re-raised from this object. The constructor picks the radio from the
 * event's existing schedule type and must run before any other member that reads the event.
 * CalendarDateTimeTrigger writes both the trigger date and the event's text trigger value. The
 * automation ids prefix a fixed suffix with the item index.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ConfigSuite.ProjectSettings;
using EventsEditor.EventKernel;

namespace EventsEditor.Controls
{
	internal class EventCalendarWrapper : WrapperAutomationModel, INotifyPropertyChanged, INotifyPropertyChanging
	{
		private EventsView mView;    
		private IEvent m_Event;
		/// <summary>
		/// The same object as m_Event, viewed through the trigger interface. The constructor's cast
		/// throws InvalidCastException if the event does not implement it.
		/// </summary>
		private IEventCalendarTrigger m_EventCalendar;

		/// <summary>
		/// Holds the current CalendarDaily, CalendarWeekly or CalendarMonthly instance, or null.
		/// Only CalendarTypeChecked replaces it.
		/// </summary>
		public object typeWrapper;	

		#region Constructor
		/// <summary>
		/// Leaves every field unset, so members that read the event need the other constructor.
		/// </summary>
		public EventCalendarWrapper()
		{
		}

		public EventCalendarWrapper(IEvent evt, EventsView view)
		{
			mView = view;
			m_Event = evt;

			m_EventCalendar = (IEventCalendarTrigger)m_Event;

			//Initialize Calendar timepicker
			CalendarDateTimeTrigger = m_EventCalendar.CalendarTrigger;

			// Setting the matching radio to 1 runs CalendarTypeChecked. Because evWrapper already
			// has that type, the stored schedule is kept and only a new wrapper object is built.
			// With a null or other evWrapper, no radio is set and typeWrapper stays null.
			if (((EventCalendar)m_EventCalendar).evWrapper is EventDailyCalendar)
			{
				rdTpMonthlyDl = 1;				
			}
			else if (((EventCalendar)m_EventCalendar).evWrapper is EventWeeklyCalendar)
			{
				rdTpMonthlyWl = 1;				
			}
			else if (((EventCalendar)m_EventCalendar).evWrapper is EventMonthlyCalendar)
			{
				rdTpMonthlyMl = 1;
			}
		}
		#endregion Constructor		

		#region Dependency properties
		private int _rdTpMonthlyDl;
		/// <summary>
		/// Raises Changing("rdTp") only on a change to 1, but always stores the value, rebuilds the
		/// wrapper when it is 1 (even if it already was) and raises Changed. It never resets the
		/// other two radio fields.
		/// </summary>
		public int rdTpMonthlyDl
		{
			get { return _rdTpMonthlyDl; }
			set
			{
				if (_rdTpMonthlyDl != value)
				{
					if (value == 1)
					{
						SetChanging("rdTp");
					}
				}

				_rdTpMonthlyDl = value;
				if (_rdTpMonthlyDl == 1)
					CalendarTypeChecked(1);

				SetChanged("rdTpMonthlyDl");
			}
		}

		private int _rdTpMonthlyWl;
		/// <summary>
		/// Same pattern as rdTpMonthlyDl, selecting type 2.
		/// </summary>
		public int rdTpMonthlyWl
		{
			get { return _rdTpMonthlyWl; }
			set
			{
				if (_rdTpMonthlyWl != value)
				{
					if (value == 1)
					{
						SetChanging("rdTp");
					}
				}

				_rdTpMonthlyWl = value;
				if (_rdTpMonthlyWl == 1)
					CalendarTypeChecked(2);

				SetChanged("rdTpMonthlyWl");
			}
		}

		private int _rdTpMonthlyMl;
		/// <summary>
		/// Same pattern as rdTpMonthlyDl, selecting type 3.
		/// </summary>
		public int rdTpMonthlyMl
		{
			get { return _rdTpMonthlyMl; }
			set
			{
				if (_rdTpMonthlyMl != value)
				{
					if (value == 1)
					{
						SetChanging("rdTp");
					}
				}

				_rdTpMonthlyMl = value;
				if (_rdTpMonthlyMl == 1)
					CalendarTypeChecked(3);

				SetChanged("rdTpMonthlyMl");
			}
		}

		/// <summary>
		/// Maps 1, 2 and 3 to daily, weekly and monthly. An evWrapper of the requested type is
		/// kept; otherwise it is replaced by a new empty schedule, which drops the previous
		/// settings. Any other number clears both evWrapper and typeWrapper.
		/// </summary>
		public void CalendarTypeChecked(int type)
		{
			// Unregisters from the outgoing wrapper before the field is overwritten.
			if (typeWrapper != null)
			{
				((WrapperAutomationModel)(typeWrapper)).UnregisterGetItemIndex(GetIndex);
			}

			//Daily
			if (type == 1)
			{
				// Example: type 1 with a weekly evWrapper gives a new EventDailyCalendar plus a
				// CalendarDaily built over the updated event.
				if (((EventCalendar)m_Event).evWrapper != null)
				{
					if (((EventCalendar)m_Event).evWrapper is EventDailyCalendar)
						typeWrapper = new CalendarDaily(m_Event);
					else
					{
						((EventCalendar)m_Event).evWrapper = new EventDailyCalendar();
						typeWrapper = new CalendarDaily(m_Event);
					}
				}
				else
				{
					((EventCalendar)m_Event).evWrapper = new EventDailyCalendar();
					typeWrapper = new CalendarDaily(m_Event);
				}

				((CalendarDaily)(typeWrapper)).PropertyChanged += new PropertyChangedEventHandler(EventCalendarWrapper_PropertyChanged);
				((CalendarDaily)(typeWrapper)).PropertyChanging += new PropertyChangingEventHandler(EventCalendarWrapper_PropertyChanging);
			}

			//Weekly
			else if (type == 2)
			{
				if (((EventCalendar)m_Event).evWrapper != null)
				{
					if (((EventCalendar)m_Event).evWrapper is EventWeeklyCalendar)
						typeWrapper = new CalendarWeekly(m_Event);
					else
					{
						((EventCalendar)m_Event).evWrapper = new EventWeeklyCalendar();
						typeWrapper = new CalendarWeekly(m_Event);
					}
				}
				else
				{
					((EventCalendar)m_Event).evWrapper = new EventWeeklyCalendar();
					typeWrapper = new CalendarWeekly(m_Event);
				}

				((CalendarWeekly)(typeWrapper)).PropertyChanged += new PropertyChangedEventHandler(EventCalendarWrapper_PropertyChanged);
				((CalendarWeekly)(typeWrapper)).PropertyChanging += new PropertyChangingEventHandler(EventCalendarWrapper_PropertyChanging);
			}

			//Monthly
			else if (type == 3)
			{
				if (((EventCalendar)m_Event).evWrapper != null)
				{
					if (((EventCalendar)m_Event).evWrapper is EventMonthlyCalendar)
						typeWrapper = new CalendarMonthly(m_Event);
					else
					{
						((EventCalendar)m_Event).evWrapper = new EventMonthlyCalendar();
						typeWrapper = new CalendarMonthly(m_Event);
					}
				}
				else
				{	
					((EventCalendar)m_Event).evWrapper = new EventMonthlyCalendar();					
					typeWrapper = new CalendarMonthly(m_Event);
				}

				((CalendarMonthly)(typeWrapper)).PropertyChanged += new PropertyChangedEventHandler(EventCalendarWrapper_PropertyChanged);
				((CalendarMonthly)(typeWrapper)).PropertyChanging += new PropertyChangingEventHandler(EventCalendarWrapper_PropertyChanging);
			}

			else
			{
				((EventCalendar)m_Event).evWrapper = null;
				typeWrapper = null;
			}

			// Only a non-null wrapper is registered, so after the else branch nothing is
			// registered.
			if (typeWrapper != null)
				((WrapperAutomationModel)(typeWrapper)).RegisterGetItemIndex(GetIndex);
			// Lets bindings on TypeWrapper pick up the replaced object.
			SetChanged("TypeWrapper");
		}

		private void EventCalendarWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Forwards the inner property name unchanged, so listeners here see the wrapper's own
			// names.
			SetChanged(e.PropertyName);
		}

		private void EventCalendarWrapper_PropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			SetChanging(e.PropertyName);
		}

		#endregion

		#region Calendar properties
		public object TypeWrapper
		{
			get
			{
				return typeWrapper;
			}
		}

		/// <summary>
		/// Gets or sets the date and time for the calendar trigger.
		/// </summary>
		public DateTime CalendarDateTimeTrigger
		{
			get
			{
				return m_EventCalendar.CalendarTrigger;
			}
			set
			{
				// Skips all work when the date and time are equal, so no notifications fire for an
				// unchanged value.
				if (m_EventCalendar.CalendarTrigger.CompareTo(value) != 0)
				{
					SetChanging("CalendarDateTimeTrigger");
					m_EventCalendar.CalendarTrigger = value;
					SetChanged("CalendarDateTimeTrigger");

					// Keeps the event's text trigger in step, formatted with the project's
					// separator format, then refreshes the text block binding.
					m_Event.TriggerValue = m_EventCalendar.CalendarTrigger.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
					SetChanged("EventTrgTxtBlck");
				}
			}
		}
		#endregion 

		#region INotifyPropertyChanged Members
		private PropertyChangedEventHandler m_PropertyChanged;
		/// <summary>
		/// Lock-free add and remove. Each builds a new combined delegate and swaps it in only if
		/// the field still holds the value read. If another thread changed it first,
		/// CompareExchange returns that newer value and the loop retries with it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler = null, testHandler = m_PropertyChanged;

				do
				{
					handler = testHandler;
					testHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_PropertyChanged, handler + value, handler);
				}
				while (testHandler != handler);
			}
			remove
			{
				PropertyChangedEventHandler handler = null, testHandler = m_PropertyChanged;

				do
				{
					handler = testHandler;
					testHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref m_PropertyChanged, handler - value, handler);
				}
				while (testHandler != handler);
			}
		}

		/// <summary>
		/// Does nothing while no handler is subscribed.
		/// </summary>
		private void SetChanged(string name)
		{
			if (m_PropertyChanged != null)
				m_PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		#endregion

		#region INotifyPropertyChanging Members
		private PropertyChangingEventHandler m_PropertyChanging;
		public event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler handler = null, testHandler = m_PropertyChanging;

				do
				{
					handler = testHandler;
					testHandler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref m_PropertyChanging, handler + value, handler);
				}
				while (testHandler != handler);
			}
			remove
			{
				PropertyChangingEventHandler handler = null, testHandler = m_PropertyChanging;

				do
				{
					handler = testHandler;
					testHandler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref m_PropertyChanging, handler - value, handler);
				}
				while (testHandler != handler);
			}
		}

		/// <summary>
		/// Same as SetChanged, for the changing event.
		/// </summary>
		private void SetChanging(string name)
		{
			if (m_PropertyChanging != null)
				m_PropertyChanging(this, new PropertyChangingEventArgs(name));
		}

		#endregion		

		#region AutomationIds

		/// <summary>
		/// Example: an ItemIndex of 3 gives "3RdTpMonthlyDl". The other ids follow the same
		/// pattern.
		/// </summary>
		public string RadioTypeMonthlyDlAutomationId
		{
			get
			{
				int i = ItemIndex;
				return i.ToString() + "RdTpMonthlyDl";
			}
		}

		public string RadioTypeMonthlyWlAutomationId
		{
			get
			{
				int i = ItemIndex;
				return i.ToString() + "RdTpMonthlyWl";
			}
		}

		public string RadioTypeMonthlyMlAutomationId
		{
			get
			{
				int i = ItemIndex;
				return i.ToString() + "RdTpMonthlyMl";
			}
		}

		public string CalendarTimePickerDateAutomationId
		{
			get
			{
				int i = ItemIndex;
				return i.ToString() + "CalenTimePickerDate";
			}
		}
		#endregion
	}
}
