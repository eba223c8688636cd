using Memento;
using System.Collections;

namespace TunnelingEditor.Mementos
{
    /// <summary>
    /// Tunneling memento.
    /// </summary>
    public abstract class TunnelingMemento : IMemento<ArrayList>
    {
        /// <summary>
        /// Initalizes a new <see cref="TunnelingMemento"/>.
        /// </summary>
        protected TunnelingMemento() : base() { }

        /// <summary>
        /// Restores the memento for inserted ArrayList
        /// </summary>
        /// <param name="target">inserted value</param>
        /// <returns>operation memento</returns>
        public abstract IMemento<ArrayList> Restore(ArrayList target);
    }
}
