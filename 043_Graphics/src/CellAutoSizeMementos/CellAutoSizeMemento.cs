/*
 * Undoes or redoes a change to a matrix grid's CellAutoSize flag. Restore finds the grid by list
 * index, or by child name when the object there is a grouping. It records the flag's current value
 * in a new memento of this type, then writes the stored value back with InUndoRedo raised. The new
 * memento is returned, so applying it reverses this step.
 */
namespace CellAutoSizeMementos
{
    internal class CellAutoSizeMemento : Graphics.Mementos.GraphicsMemento
    {
        #region Constructors
        private bool mOldValue;
        private int mKey;
        /// <summary>
        /// Held as object, but every read casts it to string; null or empty means the object at
        /// mKey is itself the grid.
        /// </summary>
        private object mName;
        internal static object cachedInstance;

        public CellAutoSizeMemento(int key, bool oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
        }

        public CellAutoSizeMemento(int key, string name, bool oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
            mName = name;
        }
        #endregion Constructors

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> mObjects)
        {
            // mKey indexes the list directly, so a key outside the list throws before anything
            // changes.
            Graphics.Objects.IGraphicObject graph = (Graphics.Objects.IGraphicObject)mObjects[mKey];
            if (graph is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)mName))
            {
                graph = ((Graphics.Objects.GGrouping)graph).FindChildByName((string)mName);
            }

            Graphics.Objects.Properties.GPropBool currValue = ((Graphics.Objects.GMatrixGrid)graph).CellAutoSize;
            Memento.IMemento<System.Collections.Generic.List<object>> memento = null;
            
            if (string.IsNullOrEmpty((string)mName))
            {
                // Captured before the write below: a stored false with a current true leaves the
                // grid at false and the returned memento holding true.
                memento = new CellAutoSizeMemento(mKey, currValue.Value);
            }
            else
            {
                memento = new CellAutoSizeMemento(mKey, (string)mName, currValue.Value);
            }

            ((Graphics.Objects.GMatrixGrid)graph).CellAutoSize.InUndoRedo = true;
            ((Graphics.Objects.GMatrixGrid)graph).CellAutoSize.Value = mOldValue;
            ((Graphics.Objects.GMatrixGrid)graph).CellAutoSize.InUndoRedo = false;

            return memento;
        }

        internal static bool IsCacheEmpty()
        {
            // GetCached returns null whenever this is true.
            return cachedInstance == null;
        }

        internal static CellAutoSizeMemento GetCached()
        {
            return (CellAutoSizeMemento)cachedInstance;
        }
    }
}
