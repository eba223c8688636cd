/*
 * Undoes or redoes a change to a button's action settings. These cover the button type, the
 * self-close flag, the action target and its enabled check, the toggle tag and its enabled check,
 * and the screen-tag pairs. Restore finds the button by list index, or by child name inside a
 * group, reads every current setting into a new memento, applies the stored ones, and returns the
 * new memento as the inverse step. The screen-tag collection is cloned whenever a memento is
 * built, so later edits to the button's collection do not change what an existing memento holds.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using WPFHelpers.Collections;


namespace ButtonActionMementos
{

    internal class ButtonActionMemento : GraphicsMemento
    {
        private readonly int graphicsElementIndex;
        private readonly bool selfClose;
        private readonly int type;
        private readonly int target;
        private readonly bool isEnabled;
        private readonly string tag;
        private readonly bool toogleEnabled;
        private readonly PHIObservableCollectionWpf<PairTagScreenTag> collection;

        /// <summary>
        /// Serves as the child name used to find the button inside a group. It stays empty when the
        /// second constructor is used, and then Restore acts on the list element itself.
        /// </summary>
        private string prefixOldTag = "";

        public ButtonActionMemento(int graphicsElementIndex, int type, bool selfClose, int target, bool isEnabled, string tag, bool toogleEnabled, PHIObservableCollectionWpf<PairTagScreenTag> collection, string prefixOldTag)
        {
            this.graphicsElementIndex = graphicsElementIndex;
            this.selfClose = selfClose;
            this.type = type;
            this.target = target;
            this.isEnabled = isEnabled;
            this.tag = tag;
            this.toogleEnabled = toogleEnabled;
            // The clone separates this memento's copy from the collection passed in, which Restore
            // takes from the button's ScreenTagsDictionary.
            this.collection = (PHIObservableCollectionWpf<PairTagScreenTag>)collection.Clone();
            this.prefixOldTag = prefixOldTag;
        }
        public ButtonActionMemento(int graphicsElementIndex, int type, bool selfClose, int target, bool isEnabled, string tag, bool toogleEnabled, PHIObservableCollectionWpf<PairTagScreenTag> collection)
        {
            this.graphicsElementIndex = graphicsElementIndex;
            this.selfClose = selfClose;
            this.type = type;
            this.target = target;
            this.isEnabled = isEnabled;
            this.tag = tag;
            this.toogleEnabled = toogleEnabled;
            this.collection = (PHIObservableCollectionWpf<PairTagScreenTag>)collection.Clone();
        }

        public override IMemento<List<object>> Restore(List<object> graphicsElementList)
        {
            IGraphicObject graphicsObject = (IGraphicObject)graphicsElementList[graphicsElementIndex];


            // An element that is not a group ignores the name, so a name set for a plain button
            // has no effect.
            if (graphicsObject is GGrouping && !string.IsNullOrEmpty(prefixOldTag))
            {
                graphicsObject = ((GGrouping)graphicsObject).FindChildByName(prefixOldTag);
            }


            // All old values are read before any write below, so the inverse memento holds the
            // state from before this restore.
            var myOldSelfClosed = ((GButton)graphicsObject).ButtonAction.SelfClose.Value;
            var myOldType = ((GButton)graphicsObject).ButtonAction.ButtonType.SelectedIndex;
            var myOldTarget = ((GButton)graphicsObject).ButtonAction.ActionTarget.SelectedIndex;
            var myOldTargetChecked = ((GButton)graphicsObject).ButtonAction.ActionTarget.IsEnabledChecked;
            var myOldTagg = ((GButton)graphicsObject).ButtonAction.ToogleTag.Expression;
            var myOldToogleChecked = ((GButton)graphicsObject).ButtonAction.ToogleTag.IsEnabledChecked;
            var myOldCollection = ((GButton)graphicsObject).ButtonAction.ScreenTagsPicker.ScreenTagsDictionary;


            IMemento<List<object>> graphicsElementMemento = null;
            // Passing the name on keeps the inverse memento pointed at the same child, so
            // successive calls alternate on one button.
            if (string.IsNullOrEmpty(prefixOldTag))
            {
                graphicsElementMemento = new ButtonActionMemento(graphicsElementIndex, myOldType, myOldSelfClosed, myOldTarget, myOldTargetChecked, myOldTagg, myOldToogleChecked, myOldCollection);
            }
            else
            {
                graphicsElementMemento = new ButtonActionMemento(graphicsElementIndex, myOldType, myOldSelfClosed, myOldTarget, myOldTargetChecked, myOldTagg, myOldToogleChecked, myOldCollection, prefixOldTag);
            }


            ((GButton)graphicsObject).ButtonAction.InUndoRedo = true;
            ((GButton)graphicsObject).ButtonAction.ButtonType.SelectedIndex = type;
            ((GButton)graphicsObject).ButtonAction.SelfClose.Value = selfClose;
            ((GButton)graphicsObject).ButtonAction.ActionTarget.SelectedIndex = target;
            ((GButton)graphicsObject).ButtonAction.ActionTarget.IsEnabledChecked = isEnabled;
            ((GButton)graphicsObject).ButtonAction.ToogleTag.InUndoRedo = true;
            ((GButton)graphicsObject).ButtonAction.ToogleTag.Tag = tag;
            ((GButton)graphicsObject).ButtonAction.ToogleTag.IsEnabledChecked = toogleEnabled;
            ((GButton)graphicsObject).ButtonAction.ToogleTag.InUndoRedo = false;
            ((GButton)graphicsObject).ButtonAction.ScreenTagsPicker.ScreenTagsDictionary.SetCollection(new PHIObservableCollectionWpf<PairTagScreenTag>(collection));
            ((GButton)graphicsObject).ButtonAction.ScreenTagsPicker.SetNotificationChanges(false); 
            ((GButton)graphicsObject).ButtonAction.InUndoRedo = false;

            return graphicsElementMemento;
				
        }


    }
}
