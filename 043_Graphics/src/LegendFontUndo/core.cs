/*
 * Undo and redo steps for five chart settings: legend font, legend size, line visibility, subtype
 * selection and marker visibility. Each memento stores an index into the object list passed to
 * Restore, an optional child name and the saved values. Restore finds the target graph, stepping
 * into a grouping by child name when one is given. It then copies the graph's current values into
 * a new memento of the same class and writes the saved values between raising and lowering the
 * target's InUndoRedo flag. It returns that copy, and restoring the copy puts the replaced values
 * back, so one class serves both undo and redo.
 */
using System.Collections.Generic;
using LegendFontUndo;
using LegendSizeUndo;
using ShowLineUndo;
using SubTypeUndo;
using ShowMarkersUndo;

namespace LegendFontUndo
{
    /// <summary>
    /// Saved legend text format of one graph. The fields are typed object but hold strings, and
    /// Restore casts them back to string.
    /// </summary>
    class LegendFontMemento : Graphics.Mementos.GraphicsMemento
    {
        /// <summary>
        /// Position of the target in the list given to Restore; the list must still hold that
        /// object at that position when Restore runs.
        /// </summary>
        int objectIndex;
        object family;
        double size;
        object style;
        int weight;
        object textDecorations;
        /// <summary>
        /// Stays null when the first constructor is used, which makes Restore act on the list entry
        /// itself.
        /// </summary>
        object childName;

        public LegendFontMemento(int objectIndex, string family, double size, string style, int weight, string textDecorations)
        {
            this.objectIndex = objectIndex;
            this.family = family;
            this.size = size;
            this.style = style;
            this.weight = weight;
            this.textDecorations = textDecorations;
        }

        /// <summary>
        /// Targets a child with the given name inside a grouping stored at objectIndex.
        /// </summary>
        public LegendFontMemento(int objectIndex, string childName, string family, double size, string style, int weight, string textDecorations)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.family = family;
            this.size = size;
            this.style = style;
            this.weight = weight;
            this.textDecorations = textDecorations;
        }

        /// <summary>
        /// Returns the inverse memento. The target must be a GAbstractGraph or the casts throw
        /// InvalidCastException, and an objectIndex outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            Graphics.Objects.IGraphicObject grObj = (Graphics.Objects.IGraphicObject)objects[objectIndex];
            // A grouping with a null or empty child name is used as the target itself, so it must
            // then be a graph as well.
            if (grObj is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                grObj = ((Graphics.Objects.GGrouping)grObj).FindChildByName((string)childName);
            }
            // All five current properties are read before anything is written, so the returned
            // memento holds exactly the values this call replaces.
            Graphics.Objects.Properties.GFont fnt = new Graphics.Objects.Properties.GFont();
            fnt.Family = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.Family;
            fnt.Size = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.Size;
            fnt.Style = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.Style;
            fnt.Weight = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.Weight;
            fnt.TextDecorations = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.TextDecorations;

            Memento.IMemento<List<object>> memento = null;
            // The inverse is built with the same constructor form, so applying it reaches the same
            // child again.
            if (string.IsNullOrEmpty((string)childName))
            {
                memento = new LegendFontMemento(objectIndex, fnt.Family, fnt.Size, fnt.Style, fnt.Weight, fnt.TextDecorations);
            }
            else
            {
                memento = new LegendFontMemento(objectIndex, (string)childName, fnt.Family, fnt.Size, fnt.Style, fnt.Weight, fnt.TextDecorations);
            }

            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.InUndoRedo = true;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.Family = (string)family;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.Size = size;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.Style = (string)style;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.Weight = weight;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.TextDecorations = (string)textDecorations;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendFormat.InUndoRedo = false;
            // Example: saved family A, size 10; live family B, size 12. This call sets A and 10
            // and returns a memento holding B and 12, and restoring that memento sets B and 12
            // again.
            return memento;
        }
    }
}

namespace LegendSizeUndo
{
    /// <summary>
    /// Saved legend height and width of one graph, kept as GValidatedPropEditDouble copies.
    /// </summary>
    class LegendSizeMemento : Graphics.Mementos.GraphicsMemento
    {
        object height;
        object width;
        int objectIndex;
        object childName;

        /// <summary>
        /// Both inputs are cloned, so later edits to the live legend size do not change the saved
        /// values.
        /// </summary>
        public LegendSizeMemento(int objectIndex, Graphics.Objects.Properties.GValidatedPropEditDouble height, 
            Graphics.Objects.Properties.GValidatedPropEditDouble width)
        {
            this.objectIndex = objectIndex;
            this.height = height.Clone();
            this.width = width.Clone();
        }

        /// <summary>
        /// Chains to the first constructor for the clones, then records the child name.
        /// </summary>
        public LegendSizeMemento(int objectIndex, string childName, 
            Graphics.Objects.Properties.GValidatedPropEditDouble height, Graphics.Objects.Properties.GValidatedPropEditDouble width)
            : this(objectIndex, height, width)
        {
            this.childName = childName;
        }

        /// <summary>
        /// Only the Value of the saved height and width is written back. The live
        /// GValidatedPropEditDouble objects stay in place, so anything else they carry is left as
        /// it is.
        /// </summary>
        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            Graphics.Objects.IGraphicObject grObj = (Graphics.Objects.IGraphicObject)objects[objectIndex];
            if (grObj is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                grObj = ((Graphics.Objects.GGrouping)grObj).FindChildByName((string)childName);
            }
            Graphics.Objects.Properties.GSizeLegend ls = new Graphics.Objects.Properties.GSizeLegend();
            ls.Width = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.Width.Clone() as Graphics.Objects.Properties.GValidatedPropEditDouble;
            ls.Height = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.Height.Clone() as Graphics.Objects.Properties.GValidatedPropEditDouble;

            Memento.IMemento<List<object>> memento = null;
            if (string.IsNullOrEmpty((string)childName))
            {
                // The live objects are passed directly. The constructor clones them, so the
                // inverse is not affected by the assignments below.
                memento = new LegendSizeMemento(objectIndex, ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.Height, ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.Width);
            }
            else
            {
                memento = new LegendSizeMemento(objectIndex, (string)childName, ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.Height, ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.Width);
            }

            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.InUndoRedo = true;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.Height.Value = ((Graphics.Objects.Properties.GValidatedPropEditDouble)height).Value;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.Width.Value = ((Graphics.Objects.Properties.GValidatedPropEditDouble)width).Value;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).LegendSize.InUndoRedo = false;
            // Example: saved height 40 and width 120, live 30 and 100. After this call the legend
            // is 40 by 120, and restoring the returned memento sets 30 by 100.
            return memento;
        }
    }
}

namespace ShowLineUndo
{
    /// <summary>
    /// Saved ShowLine setting from a graph's Config.
    /// </summary>
    class ShowLineMemento : Graphics.Mementos.GraphicsMemento
    {
        int objectIndex;
        object showLine;
        object childName;

        /// <summary>
        /// The given object is stored without cloning. Restore passes in a clone, so the caller
        /// must not keep changing the instance it hands over.
        /// </summary>
        public ShowLineMemento(int objectIndex, Graphics.Objects.Properties.GPropBool showLine)
        {
            this.objectIndex = objectIndex;
            this.showLine = showLine;
        }

        public ShowLineMemento(int objectIndex, string childName, Graphics.Objects.Properties.GPropBool showLine)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.showLine = showLine;
        }

        /// <summary>
        /// The InUndoRedo flag is raised on Config, not on the ShowLine property.
        /// </summary>
        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            Graphics.Objects.IGraphicObject grObj = (Graphics.Objects.IGraphicObject)objects[objectIndex];
            if (grObj is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                grObj = ((Graphics.Objects.GGrouping)grObj).FindChildByName((string)childName);
            }
            // The clone is taken before Config.ShowLine is replaced, so the inverse keeps the
            // current setting and not a reference that the assignment would swap out.
            Graphics.Objects.Properties.GPropBool sl = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.ShowLine.Clone() as Graphics.Objects.Properties.GPropBool;
            Memento.IMemento<List<object>> memento = null;
            if (string.IsNullOrEmpty((string)childName))
            {
                memento = new ShowLineMemento(objectIndex, sl);
            }
            else
            {
                memento = new ShowLineMemento(objectIndex, (string)childName, sl);
            }
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.InUndoRedo = true;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.ShowLine = (Graphics.Objects.Properties.GPropBool)showLine;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.InUndoRedo = false;
            // The stored instance itself is assigned to Config.ShowLine. Its value is not copied
            // into the existing one, so restoring the same memento twice shares one object with
            // the graph.
            return memento;
        }
    }
}

namespace SubTypeUndo
{
    /// <summary>
    /// Saved subtype choice, held as the selection index and not as the option itself.
    /// </summary>
    class SubTypeMemento : Graphics.Mementos.GraphicsMemento
    {
        /// <summary>
        /// Written to Config.SubType.SelectedIndex without a range check here, so the index must
        /// fit the subtype list that exists when Restore runs.
        /// </summary>
        int subTypeIndex;
        int objectIndex;
        object childName;

        public SubTypeMemento(int objectIndex, int subTypeIndex)
        {
            this.objectIndex = objectIndex;
            this.subTypeIndex = subTypeIndex;
        }

        public SubTypeMemento(int objectIndex, string childName, int subTypeIndex)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.subTypeIndex = subTypeIndex;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            Graphics.Objects.IGraphicObject grObj = (Graphics.Objects.IGraphicObject)objects[objectIndex];
            if (grObj is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                grObj = ((Graphics.Objects.GGrouping)grObj).FindChildByName((string)childName);
            }
            // The current index is read before it is overwritten and becomes the value of the
            // inverse memento.
            int ti = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.SubType.SelectedIndex;
            Memento.IMemento<List<object>> memento = null;
            if (string.IsNullOrEmpty((string)childName))
            {
                memento = new SubTypeMemento(objectIndex, ti);
            }
            else
            {
                memento = new SubTypeMemento(objectIndex, (string)childName, ti);
            }
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.SubType.InUndoRedo = true;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.SubType.SelectedIndex = subTypeIndex;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.SubType.InUndoRedo = false;
            // Unlike the ShowLine and ShowMarkers mementos, this one raises InUndoRedo on
            // Config.SubType itself. Example: saved 2, live 0; after the call the index is 2 and
            // the returned memento holds 0.
            return memento;
        }
    }
}

namespace ShowMarkersUndo
{
    /// <summary>
    /// Saved marker visibility. It works like ShowLineMemento but holds an
    /// Editors.PropertyObjects.PropBool instead of a GPropBool.
    /// </summary>
    class ShowMarkersMemento : Graphics.Mementos.GraphicsMemento
    {
        int objectIndex;
        object showMarkers;
        object childName;

        /// <summary>
        /// Stores the given object without cloning; the clone is made by the caller in Restore.
        /// </summary>
        public ShowMarkersMemento(int objectIndex, Editors.PropertyObjects.PropBool showMarkers)
        {
            this.objectIndex = objectIndex;
            this.showMarkers = showMarkers;
        }

        public ShowMarkersMemento(int objectIndex, string childName, Editors.PropertyObjects.PropBool showMarkers)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.showMarkers = showMarkers;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            Graphics.Objects.IGraphicObject grObj = (Graphics.Objects.IGraphicObject)objects[objectIndex];
            if (grObj is Graphics.Objects.GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                grObj = ((Graphics.Objects.GGrouping)grObj).FindChildByName((string)childName);
            }
            // Cloned so the inverse memento keeps today's setting after the stored instance
            // replaces Config.ShowMarkers below. If Clone returns another type, the as cast yields
            // null and the inverse holds null.
            Editors.PropertyObjects.PropBool sm = ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.ShowMarkers.Clone() as Editors.PropertyObjects.PropBool;
            Memento.IMemento<List<object>> memento = null;
            if (string.IsNullOrEmpty((string)childName))
            {
                memento = new ShowMarkersMemento(objectIndex, sm);
            }
            else
            {
                memento = new ShowMarkersMemento(objectIndex, (string)childName, sm);
            }
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.InUndoRedo = true;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.ShowMarkers = (Editors.PropertyObjects.PropBool)showMarkers;
            ((Graphics.Objects.ChartObjects.GAbstractGraph)grObj).Config.InUndoRedo = false;
            // Returns the inverse memento; the stored instance is now the live Config.ShowMarkers
            // object.
            return memento;
        }
    }
}
