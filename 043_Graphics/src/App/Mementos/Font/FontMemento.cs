namespace App.Mementos.Font
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Graphics.Mementos;
    using Graphics.Objects;
    using Graphics.Objects.Properties;
    using global::Memento;

    /// <summary>
    /// Restores a menu's font format.
    /// </summary>
    internal class FontMemento : GraphicsMemento
    {
        #region Private Fields

        private int index;
        /// <summary>
        /// Font family saved as the value to write back on restore.
        /// </summary>
        private object oldPropertyString;
        /// <summary>
        /// Font size saved as the value to write back on restore.
        /// </summary>
        private double oldPropertyDouble;
        /// <summary>
        /// Font style saved as the value to write back on restore.
        /// </summary>
        private object oldPropertyString2;
        /// <summary>
        /// Font weight saved as the value to write back on restore.
        /// </summary>
        private int oldPropertyInt;
        /// <summary>
        /// Text decorations saved as the value to write back on restore.
        /// </summary>
        private object oldPropertyString3;
        private object gChildName;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FontMemento"/> class.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="family">The font family.</param>
        /// <param name="size">The font size.</param>
        /// <param name="style">The font style.</param>
        /// <param name="weight">The font weight.</param>
        /// <param name="textDecorations">The text decorations.</param>
        public FontMemento(int index, string family, double size, string style, int weight, string textDecorations)
        {
            oldPropertyString = family;
            oldPropertyDouble = size;
            oldPropertyString2 = style;
            oldPropertyInt = weight;
            oldPropertyString3 = textDecorations;
            this.index = index;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FontMemento"/> class.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="gchild">The name of the child inside a grouping.</param>
        /// <param name="family">The font family.</param>
        /// <param name="size">The font size.</param>
        /// <param name="style">The font style.</param>
        /// <param name="weight">The font weight.</param>
        /// <param name="textDecorations">The text decorations.</param>
        public FontMemento(int index, String gchild, string family, double size, string style, int weight, string textDecorations)
        {
            oldPropertyString = family;
            oldPropertyDouble = size;
            oldPropertyString2 = style;
            oldPropertyInt = weight;
            oldPropertyString3 = textDecorations;
            this.index = index;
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
            // must itself be a menu.
            IGraphicObject gObj = (IGraphicObject)graphics[index];
            if ((gObj is GGrouping) && (!string.IsNullOrEmpty((String)gChildName)))
            {
                gObj = ((GGrouping)gObj).FindChildByName((String)gChildName);
            }

            // The five current font values are copied into a separate GFont before any of them is
            // overwritten, so the returned step keeps the state from before this restore.
            GFont currentvalue = new GFont();
            currentvalue.Family = ((GMenu)gObj).Format.Family;
            currentvalue.Size = ((GMenu)gObj).Format.Size;
            currentvalue.Style = ((GMenu)gObj).Format.Style;
            currentvalue.Weight = ((GMenu)gObj).Format.Weight;
            currentvalue.TextDecorations = ((GMenu)gObj).Format.TextDecorations;

            IMemento<List<object>> currentmemento;
            // The returned step uses the same constructor form as this one, so undo and redo
            // address the same object.
            if (string.IsNullOrEmpty((String)gChildName))
                currentmemento = new FontMemento(index, currentvalue.Family, currentvalue.Size, currentvalue.Style, currentvalue.Weight, currentvalue.TextDecorations);
            else
                currentmemento = new FontMemento(index, (String)gChildName, currentvalue.Family, currentvalue.Size, currentvalue.Style, currentvalue.Weight, currentvalue.TextDecorations);
            ((GMenu)gObj).Format.InUndoRedo = true;
            ((GMenu)gObj).Format.Family = (string)oldPropertyString;
            ((GMenu)gObj).Format.Size = oldPropertyDouble;
            ((GMenu)gObj).Format.Style = (string)oldPropertyString2;
            ((GMenu)gObj).Format.Weight = oldPropertyInt;
            ((GMenu)gObj).Format.TextDecorations = (string)oldPropertyString3;
            ((GMenu)gObj).Format.InUndoRedo = false;
            // The five values are written one at a time, all while InUndoRedo is set, so none of
            // the writes is taken for a user edit.
            return currentmemento;
        }

        #endregion Public Methods
    }
}
