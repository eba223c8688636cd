/*
 * Undoes or redoes a change to a menu's foreground brush. Restore resolves the target from the
 * list index, and also from the child name when the indexed object is a grouping. It captures a
 * clone of the current brush in a fresh memento of this type, then applies the stored brush with
 * InUndoRedo set. Returning that fresh memento makes each undo produce its own redo.
 */
namespace App.Mementos.ForegroundBrush
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Graphics.Mementos;
    using Graphics.Objects;
    using Graphics.Objects.Properties;
    using global::Memento;

    /// <summary>
    /// Restores a foreground color.
    /// </summary>
    internal class ForegroundBrushMemento : GraphicsMemento
    {
        #region Private Fields

        /// <summary>
        /// Position of the target object in the graphics list handed to Restore.
        /// </summary>
        private int index;
        private object propCache;
        private object gChildName;

        #endregion Private Fields

        #region Public Methods

        public ForegroundBrushMemento(int index, GPropBrush prop)
        {
            this.index = index;
            propCache = prop;
        }

        public ForegroundBrushMemento(int index, String gchild, GPropBrush prop)
        {
            this.index = index;
            propCache = prop;
            gChildName = gchild;
        }

        public override IMemento<List<object>> Restore(List<object> graphics)
        {
            IGraphicObject gObj = (IGraphicObject)graphics[index];
            // A null or empty child name, or an indexed object that is not a grouping, leaves the
            // indexed object as the target.
            if ((gObj is GGrouping) && (!string.IsNullOrEmpty((String)gChildName)))
            {
                gObj = ((GGrouping)gObj).FindChildByName((String)gChildName);
            }
            // The resolved object must be a GMenu; any other type makes this cast throw.
            GPropBrush prop = ((GMenu)gObj).Foreground;
            IMemento<List<object>> currentmemento;
            if (string.IsNullOrEmpty((String)gChildName))
                currentmemento = new ForegroundBrushMemento(index, prop.Clone() as GPropBrush);
            else
                currentmemento = new ForegroundBrushMemento(index, (String)gChildName, prop.Clone() as GPropBrush);

            // Cloning before this write matters because prop is the live brush. Without the clone,
            // the returned memento would hold the new value instead of the old one.
            prop.InUndoRedo = true;
            prop.SetValue(propCache, "");
            prop.InUndoRedo = false;
            return currentmemento;
        }

        #endregion Public Methods
    }
}
