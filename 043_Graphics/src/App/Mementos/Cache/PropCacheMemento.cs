/*
 * Undoes or redoes a change to a tab's cache property. Restore finds the target by list index, or
 * by child name within a grouping, and saves a clone of its current cache in a new memento of this
 * type. It then writes the stored cache back inside an InUndoRedo window. Restoring the returned
 * memento reverses the step.
 */
namespace App.Mementos.Cache
{
    using System;
    using System.Collections.Generic;
    using Graphics.Mementos;
    using Graphics.Objects;
    using Graphics.Objects.Properties;
    using global::Memento;

    /// <summary>
    /// Restores a tab's cache property.
    /// </summary>
    internal class PropCacheMemento : GraphicsMemento
    {
        #region Private Fields

        /// <summary>
        /// Index into the graphics list given to Restore.
        /// </summary>
        private int index;
        private object propCache;
        private object gChildName;

        #endregion Private Fields

        #region Public Methods

        public PropCacheMemento(int index, GPropCache prop)
        {
            this.index = index;
            propCache = prop;
        }

        public PropCacheMemento(int index, String gchild, GPropCache prop)
        {
            this.index = index;
            propCache = prop;
            gChildName = gchild;
        }

        public override IMemento<List<object>> Restore(List<object> graphics)
        {
            IGraphicObject gObj = (IGraphicObject)graphics[index];
            // A grouping at the index is searched by child name only if a non-empty name was
            // stored. Otherwise the indexed object is used directly.
            if ((gObj is GGrouping) && (!string.IsNullOrEmpty((String)gChildName)))
            {
                gObj = ((GGrouping)gObj).FindChildByName((String)gChildName);
            }
            // The target must be a GTab, or the cast throws.
            GPropCache prop = ((GTab)gObj).Cache;
            IMemento<List<object>> currentmemento;
            // The inverse memento carries the same index and child name as this one.
            if (string.IsNullOrEmpty((String)gChildName))
                currentmemento = new PropCacheMemento(index, prop.Clone() as GPropCache);
            else
                currentmemento = new PropCacheMemento(index, (String)gChildName, prop.Clone() as GPropCache);

            // The clone above is taken before this write, because prop is the live cache that
            // SetValue changes.
            prop.InUndoRedo = true;
            prop.SetValue(propCache, "");
            prop.InUndoRedo = false;
            return currentmemento;
        }

        #endregion Public Methods
    }
}
