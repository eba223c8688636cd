/*
 * Undoes or redoes a change to a matrix grid's column header foreground brush. Restore finds the
 * grid from the list entry at mKey, descending to a named child when that entry is a grouping. It
 * clones the brush currently set into a new memento of the same type. It then overwrites the live
 * brush with the stored one while InUndoRedo is set, and returns the new memento as the inverse
 * step.
 */
namespace ColumnHeaderForegroundMementos
{
    internal class ColumnHeaderForegroundMemento : Graphics.Mementos.GraphicsMemento
    {
        #region Constructors
        private int mKey;
        /// <summary>
        /// Only ever assigned a GPropBrush by the constructors; SetValue receives it as an object.
        /// </summary>
        private object mOldValue;
        private object mName;
        /// <summary>
        /// Private here, unlike its counterparts, so only members of this class can read it.
        /// </summary>
        private static object cachedInstance;

        public ColumnHeaderForegroundMemento(int key, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
        }

        public ColumnHeaderForegroundMemento(int key, string name, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
            mName = name;
        }
        #endregion Constructors

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> mObjects)
        {
            Graphics.Objects.IGraphicObject graph = (Graphics.Objects.IGraphicObject)mObjects[mKey];
            if (graph is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)mName))
            {
                graph = ((Graphics.Objects.GGrouping)graph).FindChildByName((string)mName);
            }

            Graphics.Objects.Properties.GPropBrush currValue = ((Graphics.Objects.GMatrixGrid)graph).ColumnHeaderFgd;
            Memento.IMemento<System.Collections.Generic.List<object>> memento = null;
            
            if (string.IsNullOrEmpty((string)mName))
            {
                // The clone must be taken before SetValue runs, since that call mutates currValue
                // itself and a shared reference would then hold the old value.
                memento = new ColumnHeaderForegroundMemento(mKey, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }
            else
            {
                memento = new ColumnHeaderForegroundMemento(mKey, (string)mName, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }

            // InUndoRedo brackets just the one write and is cleared again before returning.
            currValue.InUndoRedo = true;
            currValue.SetValue(mOldValue, "");
            currValue.InUndoRedo = false;

            return memento;
        }

        internal static bool IsCacheEmpty()
        {
            return cachedInstance == null;
        }

        internal static ColumnHeaderForegroundMemento GetCached()
        {
            return (ColumnHeaderForegroundMemento)cachedInstance;
        }
    }
}
