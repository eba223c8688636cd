/*
 * Exposes an event's interval trigger as a TimeSpan for binding and raises change notifications
 * around edits. A change writes the new interval and its text form into the wrapped event, then
 * notifies listeners of both properties.
 */
using System;
using System.ComponentModel;

namespace EventsEditor.Controls;

internal class EventIntervalWrapper : WrapperAutomationModel, INotifyPropertyChanged, INotifyPropertyChanging
{
	private object mView;

	private object m_Event;

	public IEvent Event => (IEvent)m_Event;

	public EventIntervalWrapper(IEvent evt, EventsView view)
	{
		mView = view;
		m_Event = evt;
	}

	public TimeSpan IntervalTimeTrigger
	{
		get
		{
			// The cast throws InvalidCastException if the wrapped event lacks the interval trigger
			// interface.
			return ((IEventIntervalTrigger)m_Event).IntervalTrigger;
		}
		set
		{
			// An unchanged value returns early, so no notifications fire.
			if (((IEventIntervalTrigger)m_Event).IntervalTrigger == value)
			{
				return;
			}
			SetChanging("IntervalTimeTrigger");
			((IEventIntervalTrigger)m_Event).IntervalTrigger = value;
			((IEvent)m_Event).TriggerValue = value.ToString();
			// The text form, such as "00:01:30" for ninety seconds, was just stored in
			// TriggerValue, so the bound text is refreshed too.
			SetChanged("EventTrgTxtBlck");
			SetChanged("IntervalTimeTrigger");
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	private void SetChanged(string name)
	{
		if (PropertyChanged != null)
		{
			PropertyChangedEventArgs args = new PropertyChangedEventArgs(name);
			PropertyChanged.Invoke(this, args);
		}
	}

	public event PropertyChangingEventHandler PropertyChanging;

	private void SetChanging(string name)
	{
		if (PropertyChanging != null)
		{
			PropertyChangingEventArgs args = new PropertyChangingEventArgs(name);
			PropertyChanging.Invoke(this, args);
		}
	}

	public string PeriodPickerAutomationId
	{
		get
		{
			int itemIndex = ItemIndex;
			// An ItemIndex of 3 yields "3PeriodPicker".
			return $"{itemIndex}PeriodPicker";
		}
	}
}
