/*
 * Undoes or redoes a change to a matrix grid's row header background brush. Restore resolves the
 * grid by index into the object list, and by child name inside a grouping. It stores a clone of
 * the current brush in a fresh memento of this type. It then copies the saved brush into the live
 * property under InUndoRedo, and returns the fresh memento so the change can be reversed.
 */
namespace RowHeaderBackgroundMementos
{
    internal class RowHeaderBackgroundMemento : Graphics.Mementos.GraphicsMemento
    {
        #region Constructors
        private int mKey;
        /// <summary>
        /// Only a GPropBrush is stored here, passed on to SetValue as an object.
        /// </summary>
        private object mOldValue;
        private object mName;
        internal static object cachedInstance;

        public RowHeaderBackgroundMemento(int key, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
        }

        public RowHeaderBackgroundMemento(int key, string name, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
            mName = name;
        }
        #endregion Constructors

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> mObjects)
        {
            // A null or empty name skips the child lookup and uses the list entry directly.
            Graphics.Objects.IGraphicObject graph = (Graphics.Objects.IGraphicObject)mObjects[mKey];
            if (graph is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)mName))
            {
                graph = ((Graphics.Objects.GGrouping)graph).FindChildByName((string)mName);
            }

            Graphics.Objects.Properties.GPropBrush currValue = ((Graphics.Objects.GMatrixGrid)graph).RowHeaderBgd;
            Memento.IMemento<System.Collections.Generic.List<object>> memento = null;
            
            if (string.IsNullOrEmpty((string)mName))
            {
                // A clone is needed because SetValue below rewrites this same brush object, which
                // would otherwise change the returned memento too.
                memento = new RowHeaderBackgroundMemento(mKey, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }
            else
            {
                memento = new RowHeaderBackgroundMemento(mKey, (string)mName, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }

            // Set only around SetValue and reset immediately after it.
            currValue.InUndoRedo = true;
            currValue.SetValue(mOldValue, "");
            currValue.InUndoRedo = false;

            return memento;
        }

        internal static bool IsCacheEmpty()
        {
            return cachedInstance == null;
        }

        internal static RowHeaderBackgroundMemento GetCached()
        {
            return (RowHeaderBackgroundMemento)cachedInstance;
        }
    }
}
