using System.Collections.Generic;

namespace Memento {
	/// <summary>
	/// Undo/redo history of a subject: each step is a memento whose Restore gives the inverse step.
	/// Steps done between BeginCompoundDo and EndCompoundDo are undone and redone as one.
	/// </summary>
	public class UndoRedoHistory<T> {
		protected T subject;
		protected Stack<IMemento<T>> undoStack = new Stack<IMemento<T>>();
		protected Stack<IMemento<T>> redoStack = new Stack<IMemento<T>>();
		protected CompoundMemento<T> tempMemento;

		public UndoRedoHistory(T subject) {
			this.subject = subject;
		}

		public bool InUndoRedo { get; set; }

		public bool IsCompoundindDo => tempMemento != null;

		public bool CanUndo => undoStack.Count > 0;

		public bool CanRedo => redoStack.Count > 0;

		public int UndoCount => undoStack.Count;

		public int RedoCount => redoStack.Count;

		/// <summary>
		/// Records a step that was just done; a new step drops the steps that could be redone.
		/// </summary>
		public virtual void Do(IMemento<T> memento) {
			if (InUndoRedo)
				return;
			if (tempMemento != null)
				tempMemento.Add(memento);
			else
				_Do(memento);
		}

		protected void _Do(IMemento<T> memento) {
			redoStack.Clear();
			undoStack.Push(memento);
		}

		public virtual void BeginCompoundDo() {
			if (tempMemento == null)
				tempMemento = new CompoundMemento<T>();
		}

		public virtual void EndCompoundDo() {
			if (tempMemento != null && tempMemento.Size > 0)
				_Do(tempMemento);
			tempMemento = null;
		}

		public void Undo() {
			if (CanUndo)
				redoStack.Push(Restore(undoStack.Pop()));
		}

		public void Redo() {
			if (CanRedo)
				undoStack.Push(Restore(redoStack.Pop()));
		}

		public IMemento<T> PeekUndo() => CanUndo ? undoStack.Peek() : null;

		public IMemento<T> PeekRedo() => CanRedo ? redoStack.Peek() : null;

		public void Clear() {
			undoStack.Clear();
			redoStack.Clear();
			tempMemento = null;
		}

		/// <summary>
		/// Hook for histories that drop some kinds of steps from the undo stack.
		/// </summary>
		public virtual void Clean() {
		}

		/// <summary>
		/// Marks the document as not modified when every step has been undone.
		/// </summary>
		public void ClearIsDirty(dynamic document) {
			if (!CanUndo)
				document.IsDirty = false;
		}

		private IMemento<T> Restore(IMemento<T> memento) {
			InUndoRedo = true;
			try {
				return memento.Restore(subject);
			} finally {
				InUndoRedo = false;
			}
		}
	}
}
