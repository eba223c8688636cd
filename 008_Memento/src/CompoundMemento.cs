using System.Collections.Generic;
using System.Linq;

namespace Memento {
	/// <summary>
	/// Steps done together, undone and redone as one: the newest step is restored first, and the
	/// inverse steps are gathered into the compound that redoes the group.
	/// </summary>
	public class CompoundMemento<T> : IMemento<T> {
		protected Stack<IMemento<T>> mementos = new Stack<IMemento<T>>();

		public int Size => mementos.Count;

		public void Add(IMemento<T> memento) {
			mementos.Push(memento);
		}

		/// <summary>
		/// The step at position i from the newest (0).
		/// </summary>
		public IMemento<T> PeekAt(int i) => mementos.ElementAt(i);

		public virtual CompoundMemento<T> Restore(T target) {
			var inverse = new CompoundMemento<T>();
			while (mementos.Count > 0)
				inverse.Add(mementos.Pop().Restore(target));
			return inverse;
		}

		IMemento<T> IMemento<T>.Restore(T target) => Restore(target);
	}
}
