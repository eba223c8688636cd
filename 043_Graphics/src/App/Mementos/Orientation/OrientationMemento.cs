namespace App.Mementos.Orientation
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Graphics.Mementos;
    using Graphics.Objects;
    using Graphics.Objects.Properties;
    using global::Memento;

    /// <summary>
    /// Restores a menu's orientation.
    /// </summary>
    internal class OrientationMemento : GraphicsMemento
    {
        #region Private Fields

        /// <summary>
        /// Position of the target object in the graphics list; it must not have moved since this
        /// step was recorded.
        /// </summary>
        private int index;
        private object gChildName;
        /// <summary>
        /// Selected index of the orientation combo to write back on restore.
        /// </summary>
        private int value;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OrientationMemento"/> class.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="value">The value.</param>
        public OrientationMemento(int index, Int32 value)
        {
            this.index = index;
            this.value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrientationMemento"/> class.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="gchild">The name of the child inside a grouping.</param>
        /// <param name="value">The value.</param>
        public OrientationMemento(int index, String gchild, Int32 value)
        {
            this.index = index;
            this.value = value;
            gChildName = gchild;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Restores the specified graphic object.
        /// </summary>
        /// <param name="graphics">The graphic objects.</param>
        /// <returns></returns>
        public override IMemento<List<object>> Restore(List<object> graphics)
        {
            // A grouping is only searched when a child name is set; otherwise the object at index
            // must be a menu.
            IGraphicObject gObj = (IGraphicObject)graphics[index];
            if ((gObj is GGrouping) && (!string.IsNullOrEmpty((String)gChildName)))
            {
                gObj = ((GGrouping)gObj).FindChildByName((String)gChildName);
            }
            GPropCombo prop = ((GMenu)gObj).Orientation;
            IMemento<List<object>> currentmemento;
            // The current selected index is saved before it is overwritten, so the returned step
            // can redo or undo this restore.
            if (string.IsNullOrEmpty((String)gChildName))
                currentmemento = new OrientationMemento(index, prop.SelectedIndex);
            else
                currentmemento = new OrientationMemento(index, (String)gChildName, prop.SelectedIndex);

            // SelectedIndex is written only while InUndoRedo is set, so the change is flagged as
            // coming from undo or redo.
            prop.InUndoRedo = true;
            prop.SelectedIndex = value;
            prop.InUndoRedo = false;
            return currentmemento;
        }

        #endregion Public Methods
    }
}
