/*
 * Undoes or redoes a change to a matrix grid's SelectedLine brush. Restore picks the grid from the
 * object list by index, and descends into a grouping by child name when one is set. It keeps a
 * clone of the present brush in a new memento of the same type. It then applies the stored brush
 * with InUndoRedo raised, and returns the new memento as the inverse operation.
 */
namespace SelectedLineMementos
{
    internal class SelectedLineMemento : Graphics.Mementos.GraphicsMemento
    {
        #region Constructors
        private int mKey;
        /// <summary>
        /// Filled only with a GPropBrush and given to SetValue without a cast.
        /// </summary>
        private object mOldValue;
        private object mName;
        internal static object cachedInstance;

        public SelectedLineMemento(int key, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
        }

        public SelectedLineMemento(int key, string name, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
            mName = name;
        }
        #endregion Constructors

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> mObjects)
        {
            Graphics.Objects.IGraphicObject graph = (Graphics.Objects.IGraphicObject)mObjects[mKey];
            // When the entry is not a grouping, the name is not used here but is still copied into
            // the returned memento.
            if (graph is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)mName))
            {
                graph = ((Graphics.Objects.GGrouping)graph).FindChildByName((string)mName);
            }

            Graphics.Objects.Properties.GPropBrush currValue = ((Graphics.Objects.GMatrixGrid)graph).SelectedLine;
            Memento.IMemento<System.Collections.Generic.List<object>> memento = null;
            
            if (string.IsNullOrEmpty((string)mName))
            {
                // SetValue below changes this brush object directly, so it is cloned first to keep
                // the current state intact in the returned memento.
                memento = new SelectedLineMemento(mKey, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }
            else
            {
                memento = new SelectedLineMemento(mKey, (string)mName, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }

            // Raised around the write only and lowered before returning.
            currValue.InUndoRedo = true;
            currValue.SetValue(mOldValue, "");
            currValue.InUndoRedo = false;

            return memento;
        }

        internal static bool IsCacheEmpty()
        {
            // GetCached returns null when this is true.
            return cachedInstance == null;
        }

        internal static SelectedLineMemento GetCached()
        {
            return (SelectedLineMemento)cachedInstance;
        }
    }
}
