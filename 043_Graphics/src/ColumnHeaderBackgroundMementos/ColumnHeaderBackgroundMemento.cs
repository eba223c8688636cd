/*
 * Undoes or redoes a change to a matrix grid's column header background brush. Restore finds the
 * grid by list index, then by child name when the object there is a grouping. It saves a clone of
 * the current brush in a new memento of this type. It then copies the stored brush into the live
 * property with InUndoRedo raised, and returns the new memento so that applying it reverses this
 * step.
 */
namespace ColumnHeaderBackgroundMementos
{
    internal class ColumnHeaderBackgroundMemento : Graphics.Mementos.GraphicsMemento
    {
        #region Constructors
        private int mKey;
        /// <summary>
        /// Typed as object but only set from a GPropBrush, and passed to SetValue unchanged.
        /// </summary>
        private object mOldValue;
        private object mName;
        internal static object cachedInstance;

        public ColumnHeaderBackgroundMemento(int key, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
        }

        public ColumnHeaderBackgroundMemento(int key, string name, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
            mName = name;
        }
        #endregion Constructors

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> mObjects)
        {
            Graphics.Objects.IGraphicObject graph = (Graphics.Objects.IGraphicObject)mObjects[mKey];
            // A name is ignored for lookup when the object at mKey is not a grouping, but it is
            // still carried into the returned memento.
            if (graph is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)mName))
            {
                graph = ((Graphics.Objects.GGrouping)graph).FindChildByName((string)mName);
            }

            Graphics.Objects.Properties.GPropBrush currValue = ((Graphics.Objects.GMatrixGrid)graph).ColumnHeaderBgd;
            Memento.IMemento<System.Collections.Generic.List<object>> memento = null;
            
            if (string.IsNullOrEmpty((string)mName))
            {
                // Cloned because SetValue below changes currValue in place; keeping the live brush
                // would leave the returned memento holding the restored value.
                memento = new ColumnHeaderBackgroundMemento(mKey, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }
            else
            {
                memento = new ColumnHeaderBackgroundMemento(mKey, (string)mName, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }

            // The flag is raised for the single SetValue call only and lowered right after it.
            currValue.InUndoRedo = true;
            currValue.SetValue(mOldValue, "");
            currValue.InUndoRedo = false;

            return memento;
        }

        internal static bool IsCacheEmpty()
        {
            return cachedInstance == null;
        }

        internal static ColumnHeaderBackgroundMemento GetCached()
        {
            return (ColumnHeaderBackgroundMemento)cachedInstance;
        }
    }
}
