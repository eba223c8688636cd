/*
 * Reverses a change to a bitmap's source file path within the graphics object list. Restore
 * locates the target by list index, or by child name inside a grouping, writes the stored path and
 * returns a new memento holding the path it replaced, so alternating calls swap the two paths back
 * and forth.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace BitmapSourceFileMementos
{
    class BitmapSourceFileMemento : GraphicsMemento
    {
        int ObjectIndex;
        object PropertyValue;
        /// <summary>
        /// Null or empty selects the object at ObjectIndex itself; a name is only looked up when
        /// that object is a grouping.
        /// </summary>
        object ChildName = null;

        public BitmapSourceFileMemento(int objectIndex, string sourceFile)
        {
            ObjectIndex = objectIndex;
            PropertyValue = sourceFile;
        }

        public BitmapSourceFileMemento(int objectIndex, string childName, string sourceFile)
        {
            ObjectIndex = objectIndex;
            ChildName = childName;
            PropertyValue = sourceFile;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject g = objects[ObjectIndex] as IGraphicObject;

            if (g is GGrouping && !string.IsNullOrEmpty(ChildName as string))
            {
                g = (g as GGrouping).FindChildByName(ChildName as string);
            }

            // Example: stored a.png, current b.png; after Restore the bitmap shows a.png and the
            // returned memento holds b.png.
            string old = (g as GBitmap).Source.SrcFile.SourceFile;
            IMemento<List<object>> SavedMemento;
            if (string.IsNullOrEmpty(ChildName as string))
            {
                SavedMemento = new BitmapSourceFileMemento(
                            ObjectIndex,
                            old);
            }
            else
            {             
                SavedMemento = new BitmapSourceFileMemento(
                            ObjectIndex,
                            ChildName as string,
                            old);
            }

            (g as GBitmap).Source.SrcFile.InUndoRedo = true;
            (g as GBitmap).Source.SrcFile.SourceFile = PropertyValue as string;
            (g as GBitmap).Source.SrcFile.InUndoRedo = false;

            return SavedMemento;
        }
    }
}
