/*
 * Records undo entries for the recipe view when its settings are about to change.
 * ProcessPropertyChanging maps the name of the changing property to a memento that snapshots the
 * current value, and PushRecipeMemento hands each memento to undoHistory. Each memento finds its
 * target through an index into undoTargets rather than holding the control itself. Smart item
 * changes get a narrow memento when the event args carry enough detail; otherwise the whole smart
 * configuration is cloned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using Editors;
using RecipeEditor.Objects.Properties;
using Memento;
using RecipeEditor.Mementos;
using System.Windows.Shapes;
using WPFHelpers.Controls;

namespace RecipeEditor
{
    public partial class RecipeView : ScrollViewer, IView
    {
		/// <summary>
		/// The values are read while the changing event is handled, so each memento holds the state
		/// as it stands at that moment.
		/// </summary>
		protected virtual void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
		{
            string name = e.PropertyName;

            // Names in the first group push their own memento and return. Smart-item names break
            // out to the detailed handling below. Any other name records nothing.
            switch (name)
            {
                case "TypeIndex":
                    SetTypeIndexMemento();
                    return;
                case "RecipePath":
                    SetRecipePathMemento();
                    return;
                case "TriggerSave":
                    SetTriggerSaveMemento();
                    return;
                case "TriggerLoad":
                    SetTriggerLoadMemento();
                    return;
                case "RelativePath":
                    SetRelativePathMemento();
                    return;
                case "Tag":
                case "Line":
                case "Token":
                case "Quant1":
                case "Quant2":
                case "UntilEnd1":
                case "UntilEnd2":
                case "SmartItems":
                case "ValueAnchored":
                    break;
                default:
                    return;
            }

            SmartItem owner = null;
            AnchorItem ai = null;
            RecipeMemento memento = null;

            // Only PHIPropertyChangingEventArgs carry ChildObject and ChangingType. Plain args
            // leave memento null and fall through to the full snapshot.
            PHIPropertyChangingEventArgs x = e as PHIPropertyChangingEventArgs;
            if (x != null)
            {
                if (x.ChildObject is SmartItem)
                {
                    owner = x.ChildObject as SmartItem;
                    if (owner != null)
                    {
                        // A clone is stored rather than the live item, together with the item's
                        // position in SmartItems.
                        memento = new RecipeSmartItemChangedMemento(undoTargets.IndexOf(Document),
                            recipeDocument.SmartConfig.SmartItems.IndexOf(owner), owner.Clone() as SmartItem);
                    }
                }
                else if (x.ChildObject is object[])
                {
                    // The array may hold a smart item and an anchor in either order. If two
                    // elements have the same type, the second overwrites the first. For example,
                    // {anchor, item} yields owner = item and ai = anchor. If either is missing,
                    // memento stays null and the full snapshot is used.
                    object[] values = (object[])x.ChildObject;

                    if (values.Length > 0)
                    {
                        if (values[0] is SmartItem)
                        {
                            owner = values[0] as SmartItem;
                        }
                        else if (values[0] is AnchorItem)
                        {
                            ai = values[0] as AnchorItem;
                        }
                    }

                    if (values.Length > 1)
                    {
                        if (values[1] is SmartItem)
                        {
                            owner = values[1] as SmartItem;
                        }
                        else if (values[1] is AnchorItem)
                        {
                            ai = values[1] as AnchorItem;
                        }
                    }

                    if (owner != null && ai != null)
                    {
                        memento = new RecipeAnchorItemChangedMemento(undoTargets.IndexOf(Document),
                            recipeDocument.SmartConfig.SmartItems.IndexOf(owner), ai.Clone() as AnchorItem,
                            owner.Anchors.IndexOf(ai));
                    }
                }
                else if (x.ChangingType == "Remove")
                {
                    // The int is the index being removed. It must be valid in SmartItems, because
                    // the item there is captured along with its index.
                    if (x.ChildObject is int)
                    {
                        int index = (int)x.ChildObject;
                        memento = new RecipeSmartItemsRemoveMemento(undoTargets.IndexOf(Document), recipeDocument.SmartConfig.SmartItems[index], index);
                    }
                }
                else if (x.ChangingType == "Add")
                {
                    // The count before the add equals the index an appended item would take.
                    memento = new RecipeSmartItemsAddMemento(undoTargets.IndexOf(Document), recipeDocument.SmartConfig.SmartItems.Count);
                }
            }

            // The fallback covers every smart-item case above that built no narrow memento.
            if (memento != null)
            {
                PushRecipeMemento(memento);
            }
            else
            {
                SetSmartItemsMemento();
            }
		}

        public void PushRecipeMemento(RecipeMemento memento)
        {
            // Changes replayed by undo or redo raise the same events. Skipping them keeps a replay
            // from pushing new history entries.
            if (undoHistory.InUndoRedo)
            {
                return;
            }

            undoHistory.Do(memento);
        }

        private void SetRecipePathMemento()
        {
            int pathIndex = undoTargets.IndexOf(ptbPath);
            int saveModeIndex = undoTargets.IndexOf(cBoxSaveMode);
            // A path not ending in ".rpf" maps to XML mode, so "a.rpf" gives File and "a.xml"
            // gives XML. Path and save mode share one memento so both are restored together.
            bool isAbsolute = !Settings.RecipePath.EndsWith(".rpf");
            PushRecipeMemento(new RecipePathMemento(pathIndex, Settings.RecipePath, saveModeIndex,
                isAbsolute ? RecipeSaveMode.XML : RecipeSaveMode.File));
        }

        private void SetEditingTagMemento(int a)
        {
            // With no selected tag, an empty tag name is recorded.
            PushRecipeMemento(new RecipeEditingTagMemento(undoTargets.IndexOf(RecipeItems),
                SelectedTagCopy != null?SelectedTagCopy.TagName:"",a));
        }

        private void SetRecipeItemsMemento(int i, bool isAdd)
        {
            // Both branches build the same memento type. With isAdd, i must index an existing
            // entry in RecipeItems, and that entry is captured. Otherwise the selected tag copy is
            // captured with i.
            if (isAdd)
            {
                PushRecipeMemento(
                    new RecipeItemsRemoveMemento(undoTargets.IndexOf(RecipeItems), i, RecipeItems[i]));
            }
            else
            {
                PushRecipeMemento(new RecipeItemsRemoveMemento(undoTargets.IndexOf(RecipeItems), i, SelectedTagCopy));
            }
        }

        private void SetTriggerSaveMemento()
        {
            // Save and load triggers share one memento type and are told apart only by their
            // target index.
            PushRecipeMemento(new RecipeTriggerMemento(undoTargets.IndexOf(tpTriggerSave), Settings.TriggerSave));
        }

        private void SetTriggerLoadMemento()
        {
            PushRecipeMemento(new RecipeTriggerMemento(undoTargets.IndexOf(tpTriggerLoad), Settings.TriggerLoad));
        }

        private void SetRelativePathMemento()
        {
            PushRecipeMemento(new RecipeRelativePathMemento(undoTargets.IndexOf(m_oRelative), Settings.IsRelativePath));
        }

        private void SetTypeIndexMemento()
        {
            PushRecipeMemento(new RecipeTypeIndexMemento(undoTargets.IndexOf(Document), Settings.TypeIndex));
        }

        private void SetSmartItemsMemento()
        {
            // This is the coarsest record: the whole SmartConfig is cloned, so any smart-item
            // change can be restored without knowing which item changed.
            PushRecipeMemento(new RecipeSmartItemsMemento(undoTargets.IndexOf(Document), Settings.SmartConfig.Clone() as SmartConfig));
        }
    }
}
