using Memento;
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite.Internationalization;

namespace RecipeEditor.Mementos
{    
    /// <summary>
    /// This class is a general-purpose undo/redo history. It provides all you need to implement a fullblown
    /// undo/redo functionality. Notice that all basic functionality is defined in the superclass, and the
    /// recipe version adds a RecipeDocumentIndex.
    /// </summary> 
    public class RecipeUndoRedoHistory<T>: UndoRedoHistory<T>
    {
        protected int m_iRecipeDocumentIndex;

        private int m_iCompoundDepth;

        /// <summary>
        /// Creates an instance of the RecipeUndoRedoHistory for the given subject and recipe document index.
        /// </summary>        
        public RecipeUndoRedoHistory(T subject, int recipeDocumentIndex)
            : base(subject)
        {
            m_iRecipeDocumentIndex = recipeDocumentIndex;
        }

        /// <summary>
        /// Marks the start of a compound do action.
        /// </summary>
        public override void BeginCompoundDo()
        {
            // A second BeginCompoundDo before EndCompoundDo keeps the open compound, so nested
            // calls merge into one entry.
            if (tempMemento == null)
            {
                tempMemento = new RecipeCompoundMemento<T>();
                m_iCompoundDepth = 0;
            }
            m_iCompoundDepth++;
        }

        /// <summary>
        /// Ends the compound do, and pushes the compound memento on the undo stack if it is not empty.
        /// </summary>
        public override void EndCompoundDo()
        {
            if (tempMemento == null)
                throw new InvalidOperationException(StringTable.EndCompoundDo_Exception);

            if (--m_iCompoundDepth > 0)
                return;

            // An empty compound is discarded, so a begin/end pair with no recorded steps adds no
            // undo entry.
            if (tempMemento.Size > 0)            
                base._Do(tempMemento);                            
            
            tempMemento = null;
        }

        /// <summary>
        /// Pushes the object on the undo stack, and clears the redo stack.
        /// </summary>
        /// <param name="m"></param>
        public override void Do(IMemento<T> m)
        {
            ((RecipeMemento)m).RecipeDocumentIndex = m_iRecipeDocumentIndex;
            // The cast throws InvalidCastException unless the memento is a RecipeMemento. The
            // index is stamped before the base push, so the stored entry already carries it.
            base.Do(m);
        }

        /// <summary>
        /// Cleans all RecipeEditingTagMementos on the stack.
        /// </summary>
        public override void Clean()
        {
            // Copying a Stack enumerates top first and the constructor pushes in that order, so
            // temp holds the entries reversed. Pushing the survivors back from temp restores the
            // original order.
            Stack<IMemento<T>> temp = new Stack<IMemento<T>>(undoStack.ToList());
            undoStack.Clear();

            foreach (IMemento<T> m in temp)
            {
                // Every other memento type is kept, and on an empty stack nothing changes.
                if (!(m is RecipeEditingTagMemento))
                    undoStack.Push(m);
            }
        }

        /// <summary>
        /// Pops the last command from the undo stack 
        /// </summary>
        public void Pop()
        {
            // Throws InvalidOperationException when the undo stack is empty.
            undoStack.Pop();
        }
    }

}
