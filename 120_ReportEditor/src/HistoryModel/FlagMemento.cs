/*
 * Base class for the report editor's mementos. Subclasses implement Restore over an ArrayList of
 * controls. Two flags, enabled and dirty, have plain getters and setters, and
 * ReportCompoundMemento sets both during a compound restore.
 */
using System.Collections;
using Memento;

namespace HistoryModel
{
    /// <summary>
    /// The base memento for undo/redo steps on report controls.
    /// </summary>
    internal abstract class FlagMemento : IMemento<ArrayList>
    {

        protected bool isEnabled;
        protected bool isDirty;

        public abstract IMemento<ArrayList> Restore(ArrayList target);

        public bool GetIsEnabled()
        {
            return isEnabled;
        }

        public void SetIsEnabled(bool value)
        {
            isEnabled = value;
        }

        public bool GetIsDirty()
        {
            return isDirty;
        }

        public void SetIsDirty(bool value)
        {
            isDirty = value;
        }
    }
}
