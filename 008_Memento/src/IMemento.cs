/*
 * Declares a generic interface with one method that takes a target of type T.
 */
namespace Memento {
	public interface IMemento<T> {
		/// <summary>
		/// The result is also an IMemento&lt;T&gt;, so it can be passed to Restore again.
		/// </summary>
		public IMemento<T> Restore(T target);
	}
}
