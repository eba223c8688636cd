/*
 * Exposes the daily recurrence interval of a wrapped event as a bindable property with change
 * notifications. Reads and writes go through the event's evWrapper, cast to IEventCalDailyTrigger.
 * A changing notification is raised before each write and a changed notification after it. Handler
 * lists are updated with lock-free compare-exchange loops, and an automation id is built from the
 * base ItemIndex.
 */
using System;
using System.ComponentModel;
using System.Threading;
using EventsEditor.EventKernel;


namespace EventsEditor.Controls;

public class CalendarDaily : WrapperAutomationModel, INotifyPropertyChanged, INotifyPropertyChanging
{

    /// <summary>
    /// Casts happen on each property access, so an event that is not an EventCalendar fails there
    /// with InvalidCastException rather than at construction.
    /// </summary>
    private IEvent m_Event;
    private PropertyChangedEventHandler? propertyChangedHandler;
    private PropertyChangingEventHandler? propertyChangingHandler;

    public CalendarDaily(IEvent m_Event)
    {
        this.m_Event = m_Event;
    }


    public int recurEvery_Days
    {
        get { return ((IEventCalDailyTrigger)((EventCalendar)m_Event).evWrapper).RecurEvery_Days; }
        set
        {
            // Assigning the current value raises neither notification.
            if (((IEventCalDailyTrigger)((EventCalendar)m_Event).evWrapper).RecurEvery_Days != value)
            {
                OnPropertyChanging("CDlRecurEvery_Days");
                ((IEventCalDailyTrigger)((EventCalendar)m_Event).evWrapper).RecurEvery_Days = value;
                OnPropertyChanged("RecurEvery_Days");
            }
        }
    }
    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler? PropertyChanged
    {
        add
        {
            PropertyChangedEventHandler? e = propertyChangedHandler, o, ap;
            // Builds the new list from a snapshot and stores it only if the field still holds that
            // snapshot; otherwise it retries with the value another thread stored, so concurrent
            // subscriptions are not lost.
            do
            {
                o = e;
                ap = (PropertyChangedEventHandler?)Delegate.Combine(o, value);
                e = Interlocked.CompareExchange(ref propertyChangedHandler, ap, o);
            } while (e != o);
        }
        remove
        {
            PropertyChangedEventHandler? e = propertyChangedHandler, ap, o;
            do
            {
                o = e;
                // Removing a handler that is not subscribed yields the same list, so the loop ends
                // with the field unchanged.
                ap = (PropertyChangedEventHandler?)Delegate.Remove(o, value);
                e = Interlocked.CompareExchange(ref propertyChangedHandler, ap, o);
            } while (e != o);
        }
    }

    private void OnPropertyChanged(string e)
    {
        // With no subscribers this does nothing.
        if (propertyChangedHandler != null)
        {
            propertyChangedHandler(this, new PropertyChangedEventArgs(e));
        }
    }

    #endregion

    private void OnPropertyChanging(string e)
    {
        if (propertyChangingHandler != null)
        {
            propertyChangingHandler(this, new PropertyChangingEventArgs(e));
        }
    }
    #region INotifyPropertyChanging Members


    public event PropertyChangingEventHandler? PropertyChanging
    {
        add
        {
            PropertyChangingEventHandler? e = propertyChangingHandler, o, ap;
            // Same compare-exchange retry as the PropertyChanged accessors.
            do
            {
                o = e;
                ap = (PropertyChangingEventHandler?)Delegate.Combine(o, value);
                e = Interlocked.CompareExchange(ref propertyChangingHandler, ap, o);
            } while (e != o);
        }
        remove
        {
            PropertyChangingEventHandler? e = propertyChangingHandler, o, ap;
            do
            {
                o = e;
                ap = (PropertyChangingEventHandler?)Delegate.Remove(o, value);
                e = Interlocked.CompareExchange(ref propertyChangingHandler, ap, o);
            } while (e != o);
        }
    }


    #endregion

    public string TxtRecurEveryDaysAutomationId
    {
        get
        {
            // For example, an ItemIndex of 3 yields "3txtRecurEveryDays".
            int ItemIndex = base.ItemIndex;
            return ItemIndex.ToString() + "txtRecurEveryDays";
        }
    }
}
