/*
 * Undo/redo record for the six mouse-event script texts of one graphic object. The object is found
 * by its index in the component list and, when a name was stored, by that name inside a grouping.
 * Restore first reads the object's current six code strings into a new memento of the same kind.
 * It then writes the stored strings back and returns the new memento, so applying that memento
 * puts the replaced codes back. All six InUndoRedo flags are raised before any Code is written and
 * are cleared only after all six writes.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Memento;
using Graphics.Objects;
using WPFHelpers;

namespace ActionCodeMementos
{
    class ActionCodeMemento : GraphicsMemento
    {
        /// <summary>
        /// These fields are typed object but only ever hold the strings given to the constructors;
        /// Restore casts them back to string before use.
        /// </summary>
        object oldMouseDoubleClick;
        object oldMouseDown;
        object oldMouseRightDown;
        object oldMouseRightUp;
        object oldMouseUp;
        object oldMouseWhile;
        object objName;
        /// <summary>
        /// Index of the target in the components list passed to Restore.
        /// </summary>
        int param;

        /// <summary>
        /// Form for an object edited directly: objName stays null, so Restore uses
        /// components[param] itself.
        /// </summary>
        public ActionCodeMemento(int param, string oldMouseDoubleClick, string oldMouseDown, string oldMouseRightDown, string oldMouseRightUp, string oldMouseUp, string oldMouseWhile)
        {
            this.param = param;
            this.oldMouseDoubleClick = oldMouseDoubleClick;
            this.oldMouseDown = oldMouseDown;
            this.oldMouseRightDown = oldMouseRightDown;
            this.oldMouseRightUp = oldMouseRightUp;
            this.oldMouseUp = oldMouseUp;
            this.oldMouseWhile = oldMouseWhile;
        }

        /// <summary>
        /// Form for a named child of the grouping at index param; the name is kept so Restore, and
        /// the memento it returns, reach the same child.
        /// </summary>
        public ActionCodeMemento(int param, string objName, string oldMouseDoubleClick, string oldMouseDown, string oldMouseRightDown, string oldMouseRightUp, string oldMouseUp, string oldMouseWhile)
        {
            this.param = param;
            this.oldMouseDoubleClick = oldMouseDoubleClick;
            this.oldMouseDown = oldMouseDown;
            this.oldMouseRightDown = oldMouseRightDown;
            this.oldMouseRightUp = oldMouseRightUp;
            this.oldMouseUp = oldMouseUp;
            this.oldMouseWhile = oldMouseWhile;
            this.objName = objName;
        }

        public override IMemento<List<object>> Restore(List<object> components)
        {
            // The entry at param must implement IGraphicObject and, from the next lines on, derive
            // from AbstractGObjectWithAction, or the casts throw InvalidCastException.
            IGraphicObject graphicComp = (IGraphicObject)components[param];
            // Only a grouping with a non-empty stored name is resolved to its child; a grouping
            // with no name is edited as itself.
            if (graphicComp is GGrouping && !string.IsNullOrEmpty((string)objName))
                graphicComp = ((GGrouping)graphicComp).FindChildByName((string)objName);
            // The current codes are captured before anything is written, so the new memento holds
            // exactly the state this restore overwrites.
            string cur_MouseDoubleClick = ((AbstractGObjectWithAction)graphicComp).MouseDoubleClick.Code;
            string cur_MouseDown = ((AbstractGObjectWithAction)graphicComp).MouseDown.Code;
            string cur_MouseRightDown = ((AbstractGObjectWithAction)graphicComp).MouseRightDown.Code;
            string cur_MouseRightUp = ((AbstractGObjectWithAction)graphicComp).MouseRightUp.Code;
            string cur_MouseUp = ((AbstractGObjectWithAction)graphicComp).MouseUp.Code;
            string cur_MouseWhile = ((AbstractGObjectWithAction)graphicComp).MouseWhile.Code;
            IMemento<List<object>> memento;
            // The new memento keeps this memento's form: with a stored name it uses the named
            // constructor so it resolves the same child again.
            if (string.IsNullOrEmpty((string)objName))
                memento = new ActionCodeMemento(param, cur_MouseDoubleClick, cur_MouseDown, cur_MouseRightDown, cur_MouseRightUp, cur_MouseUp, cur_MouseWhile);
            else
                memento = new ActionCodeMemento(param, (string)objName, cur_MouseDoubleClick, cur_MouseDown, cur_MouseRightDown, cur_MouseRightUp, cur_MouseUp, cur_MouseWhile);
            ((AbstractGObjectWithAction)graphicComp).MouseDoubleClick.InUndoRedo = true;
            ((AbstractGObjectWithAction)graphicComp).MouseDown.InUndoRedo = true;
            ((AbstractGObjectWithAction)graphicComp).MouseRightDown.InUndoRedo = true;
            ((AbstractGObjectWithAction)graphicComp).MouseRightUp.InUndoRedo = true;
            ((AbstractGObjectWithAction)graphicComp).MouseUp.InUndoRedo = true;
            ((AbstractGObjectWithAction)graphicComp).MouseWhile.InUndoRedo = true;
            ((AbstractGObjectWithAction)graphicComp).MouseDoubleClick.Code = (string)oldMouseDoubleClick;
            ((AbstractGObjectWithAction)graphicComp).MouseDown.Code = (string)oldMouseDown;
            ((AbstractGObjectWithAction)graphicComp).MouseRightDown.Code = (string)oldMouseRightDown;
            ((AbstractGObjectWithAction)graphicComp).MouseRightUp.Code = (string)oldMouseRightUp;
            ((AbstractGObjectWithAction)graphicComp).MouseUp.Code = (string)oldMouseUp;
            ((AbstractGObjectWithAction)graphicComp).MouseWhile.Code = (string)oldMouseWhile;
            ((AbstractGObjectWithAction)graphicComp).MouseDoubleClick.InUndoRedo = false;
            ((AbstractGObjectWithAction)graphicComp).MouseDown.InUndoRedo = false;
            ((AbstractGObjectWithAction)graphicComp).MouseRightDown.InUndoRedo = false;
            ((AbstractGObjectWithAction)graphicComp).MouseRightUp.InUndoRedo = false;
            ((AbstractGObjectWithAction)graphicComp).MouseUp.InUndoRedo = false;
            ((AbstractGObjectWithAction)graphicComp).MouseWhile.InUndoRedo = false;
            // Applying the returned memento reverses this restore, with the same flag bracketing
            // around the writes.
            return memento;
        }
    }
}
