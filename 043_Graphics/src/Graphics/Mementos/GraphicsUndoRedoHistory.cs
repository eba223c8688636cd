/*
 * Gathers the steps of a compound operation into one graphics compound memento and passes it to
 * the base history's _Do when the operation ends, skipping empty compounds unless
 * CanCleanTempMemento is false.
 */
using Memento;


namespace Graphics.Mementos
{
    public class GraphicsUndoRedoHistory<T> : UndoRedoHistory<T>
    {
        public bool CanCleanTempMemento = true;

        public GraphicsUndoRedoHistory(T subject) : base(subject)
        {

        }

        public override void BeginCompoundDo()
        {
            // A memento that is already pending is kept, so a repeated Begin adds to the same
            // compound.
            if (tempMemento == null)
                tempMemento = new GraphicsCompoundMemento<T>(); 
        }

        public override void EndCompoundDo()
        {
			if (tempMemento != null)
            {
                // When true, a compound with Size 0 is dropped; when false, it is recorded even if
                // empty.
                if (CanCleanTempMemento)
                {
	                if (tempMemento.Size > 0)
						_Do(tempMemento);
                }
                else
                    _Do(tempMemento);
            }

			// Cleared in every case, so the next Begin starts a new compound.
			tempMemento = null;
        }
    }
}
