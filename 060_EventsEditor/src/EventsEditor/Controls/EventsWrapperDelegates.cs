using System.Collections.Generic;
using System.Windows.Controls;

namespace EventsEditor.Controls
{
    // The callbacks EventsWrapperItemProvider and EventsWrapper take from the view (EventsView).
    public delegate IList<EventsWrapper> FetchRangeDelegate(int startIndex, int pageSize);
    public delegate void UnloadPageDelegate(int startIndex, IList<EventsWrapper> page);
    public delegate void AddChangedEventDelegate(EventsWrapper wrapper);
    public delegate void InsertChangedEventDelegate(int index, EventsWrapper wrapper);
    public delegate void RemoveChangedEventDelegate(int index, EventsWrapper wrapper);
    public delegate void CloneEventDelegate(EventsWrapper oldItem, object newItem);

    // Checks the code of an event expression; returns the error text, empty when it compiles.
    public delegate string ValidateCodeHandler(string code, string documentName);

    /// <summary>
    /// Edit field of an event row; Property names the event property it edits (the view's Delete
    /// key leaves the row alone while such a field is focused).
    /// </summary>
    public class EventsEditControl : ContentControl
    {
        public string Property { get; set; }
    }
}
