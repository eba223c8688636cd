/*
 * Undoes or redoes a change to a matrix grid's InputEnable flag. Restore resolves the grid from
 * the list entry at mKey, taking a named child when that entry is a grouping and mName is set. It
 * builds a memento of the flag's present value. It then assigns the stored value with InUndoRedo
 * raised around the write, and hands back the new memento to reverse the step.
 */
namespace InputEnableMementos
{
    internal class InputEnableMemento : Graphics.Mementos.GraphicsMemento
    {
        #region Constructors
        private bool mOldValue;
        private int mKey;
        /// <summary>
        /// Every read casts it to string; an empty or null name targets the list entry itself.
        /// </summary>
        private object mName;
        internal static object cachedInstance;

        public InputEnableMemento(int key, bool oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
        }

        public InputEnableMemento(int key, string name, bool oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
            mName = name;
        }
        #endregion Constructors

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> mObjects)
        {
            // An index past the end of the list throws here, leaving the grid untouched.
            Graphics.Objects.IGraphicObject graph = (Graphics.Objects.IGraphicObject)mObjects[mKey];
            if (graph is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)mName))
            {
                graph = ((Graphics.Objects.GGrouping)graph).FindChildByName((string)mName);
            }

            Graphics.Objects.Properties.GPropBool currValue = ((Graphics.Objects.GMatrixGrid)graph).InputEnable;
            Memento.IMemento<System.Collections.Generic.List<object>> memento = null;
            
            if (string.IsNullOrEmpty((string)mName))
            {
                // The flag is a plain bool, so reading Value already copies it and needs no clone.
                memento = new InputEnableMemento(mKey, currValue.Value);
            }
            else
            {
                memento = new InputEnableMemento(mKey, (string)mName, currValue.Value);
            }

            ((Graphics.Objects.GMatrixGrid)graph).InputEnable.InUndoRedo = true;
            ((Graphics.Objects.GMatrixGrid)graph).InputEnable.Value = mOldValue;
            ((Graphics.Objects.GMatrixGrid)graph).InputEnable.InUndoRedo = false;

            // For example, a stored true over a current false sets the grid to true and returns a
            // memento holding false.
            return memento;
        }

        internal static bool IsCacheEmpty()
        {
            return cachedInstance == null;
        }

        internal static InputEnableMemento GetCached()
        {
            return (InputEnableMemento)cachedInstance;
        }
    }
}
