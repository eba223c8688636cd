using System.Collections;
using Memento;
using Xunit;

namespace Tests
{
	public class MementoTests
	{
		// Adding an item; restoring removes it and gives the memento that adds it back.
		private class AddMemento : IMemento<ArrayList>
		{
			private readonly object item;
			public AddMemento(object item) { this.item = item; }
			public IMemento<ArrayList> Restore(ArrayList target)
			{
				target.Remove(item);
				return new RemoveMemento(item);
			}
		}

		private class RemoveMemento : IMemento<ArrayList>
		{
			private readonly object item;
			public RemoveMemento(object item) { this.item = item; }
			public IMemento<ArrayList> Restore(ArrayList target)
			{
				target.Add(item);
				return new AddMemento(item);
			}
		}

		public class Doc { public bool IsDirty { get; set; } = true; }

		[Fact]
		public void CompoundStepsUndoAndRedoAsOne()
		{
			var list = new ArrayList();
			var history = new UndoRedoHistory<ArrayList>(list);
			list.Add("a");
			history.Do(new AddMemento("a"));
			history.BeginCompoundDo();
			list.Add("b");
			history.Do(new AddMemento("b"));
			list.Add("c");
			history.Do(new AddMemento("c"));
			history.EndCompoundDo();
			Assert.Equal(2, history.UndoCount);

			history.Undo();
			Assert.Equal(new object[] { "a" }, list.ToArray());
			history.Redo();
			Assert.Equal(new object[] { "a", "b", "c" }, list.ToArray());

			var doc = new Doc();
			history.Undo();
			history.ClearIsDirty(doc);
			Assert.True(doc.IsDirty);
			history.Undo();
			history.ClearIsDirty(doc);
			Assert.False(doc.IsDirty);
			Assert.Empty(list);
			Assert.Equal(2, history.RedoCount);

			history.Do(new AddMemento("x"));
			Assert.False(history.CanRedo);
		}
	}
}
