using System.Collections;

using Memento;

namespace HistoryEditor.Mementos;

/// <summary>Memento for a history editor item.</summary>
public abstract class HistoryMemento : IMemento<ArrayList>
{
    /// <inheritdoc />
    public abstract IMemento<ArrayList> Restore(ArrayList target);
}
