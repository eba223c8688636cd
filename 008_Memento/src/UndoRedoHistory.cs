using System.Collections.Generic;

namespace Memento {
	/// <summary>
	/// Undo/redo history of a subject: each step is a memento whose Restore gives the inverse step.
	/// Steps done between BeginCompoundDo and EndCompoundDo are undone and redone as one.
	/// </summary>
	public class UndoRedoHistory<T> {
		private readonly T subject;
		private readonly Stack<IMemento<T>> undoStack = new Stack<IMemento<T>>();
		private readonly Stack<IMemento<T>> redoStack = new Stack<IMemento<T>>();
		private CompoundMemento compound;

		public UndoRedoHistory(T subject) {
			this.subject = subject;
		}

		public bool InUndoRedo { get; private set; }

		public bool IsCompoundindDo => compound != null;

		public bool CanUndo => undoStack.Count > 0;

		public bool CanRedo => redoStack.Count > 0;

		public int UndoCount => undoStack.Count;

		public int RedoCount => redoStack.Count;

		/// <summary>
		/// Records a step that was just done; a new step drops the steps that could be redone.
		/// </summary>
		public void Do(IMemento<T> memento) {
			if (InUndoRedo)
				return;
			if (compound != null) {
				compound.Add(memento);
				return;
			}
			undoStack.Push(memento);
			redoStack.Clear();
		}

		public void BeginCompoundDo() {
			compound = new CompoundMemento();
		}

		public void EndCompoundDo() {
			CompoundMemento done = compound;
			compound = null;
			if (done != null && done.Count > 0)
				Do(done);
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
			compound = null;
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

		private class CompoundMemento : IMemento<T> {
			private readonly List<IMemento<T>> steps = new List<IMemento<T>>();

			public int Count => steps.Count;

			public void Add(IMemento<T> memento) => steps.Add(memento);

			public IMemento<T> Restore(T target) {
				var inverse = new CompoundMemento();
				for (int i = steps.Count - 1; i >= 0; i--)
					inverse.Add(steps[i].Restore(target));
				return inverse;
			}
		}
	}
}
