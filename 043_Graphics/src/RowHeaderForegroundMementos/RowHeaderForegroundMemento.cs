/*
 * Undoes or redoes a change to a matrix grid's row header foreground brush. Restore looks up the
 * grid by list index, switching to the named child when the entry is a grouping. It clones the
 * brush currently in place into a new memento of this class. It then writes the saved brush back
 * while InUndoRedo is true, and returns the new memento so that replaying it swaps the brushes
 * again.
 */
namespace RowHeaderForegroundMementos
{
    internal class RowHeaderForegroundMemento : Graphics.Mementos.GraphicsMemento
    {
        #region Constructors
        private int mKey;
        /// <summary>
        /// Always a GPropBrush from the constructors, though typed as object.
        /// </summary>
        private object mOldValue;
        private object mName;
        internal static object cachedInstance;

        public RowHeaderForegroundMemento(int key, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
        }

        public RowHeaderForegroundMemento(int key, string name, Graphics.Objects.Properties.GPropBrush oldValue)
        {
            mKey = key;
            mOldValue = oldValue;
            mName = name;
        }
        #endregion Constructors

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> mObjects)
        {
            Graphics.Objects.IGraphicObject graph = (Graphics.Objects.IGraphicObject)mObjects[mKey];
            // The named child is searched for only when the entry is a grouping and a name was
            // given.
            if (graph is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)mName))
            {
                graph = ((Graphics.Objects.GGrouping)graph).FindChildByName((string)mName);
            }

            Graphics.Objects.Properties.GPropBrush currValue = ((Graphics.Objects.GMatrixGrid)graph).RowHeaderFgd;
            Memento.IMemento<System.Collections.Generic.List<object>> memento = null;
            
            if (string.IsNullOrEmpty((string)mName))
            {
                // Cloning before SetValue matters because that call alters currValue in place;
                // without it both sides of the step would share one brush.
                memento = new RowHeaderForegroundMemento(mKey, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }
            else
            {
                memento = new RowHeaderForegroundMemento(mKey, (string)mName, currValue.Clone() as Graphics.Objects.Properties.GPropBrush);
            }

            // InUndoRedo is true only for the duration of this one write.
            currValue.InUndoRedo = true;
            currValue.SetValue(mOldValue, "");
            currValue.InUndoRedo = false;

            return memento;
        }

        internal static bool IsCacheEmpty()
        {
            return cachedInstance == null;
        }

        internal static RowHeaderForegroundMemento GetCached()
        {
            return (RowHeaderForegroundMemento)cachedInstance;
        }
    }
}
