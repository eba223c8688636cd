using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using ConfigObject = Kernel.ConfigObjects.ConfigObject;


#pragma warning disable 1591

#nullable enable

namespace TagsEditor.Controls
{
    /// <summary>
    /// Plain property bag with no logic of its own; IsSet starts false and only changes when a
    /// caller assigns it.
    /// </summary>
    public class DataGridUpdates
    {
        public ConfigObject Parent { get; set; }
        public Int64 id { get; set; }
        public int RowCount { get; set; }
        public bool IsSet { get; set; } = false;
    }

    /// <summary>
    /// Unlike DataGridUpdates, Parent here is nullable, so a consumer must handle a selection with
    /// no parent object.
    /// </summary>
    public class SelectionEvents
    {
        public ConfigObject? Parent { get; set; }
        public Int64 id { get; set; }
    }

    public partial class TagsObject : UserControl, IDisposable
    {

        /// <summary>
        /// Backing invocation lists for the custom events below; null means no subscribers, and
        /// each field is replaced as a whole by the Interlocked loops rather than edited in place.
        /// </summary>
        UndoRedoPasteHandler? undoRedoAction;
        DataGridSelectionChangedHandler? dataGridSelectionChangedAction;
        PasteNewTagHandler? pasteNewTagAction;
        InsertTagHandler? insertTagAction;
        private Dictionary<string, string> tagLookup;
        private HashSet<MenuItem> menuItems;
        private bool allowDynamicEdit;
        private ListCollectionView itemsView;
        private bool isDisposed;
        private bool hasChanges;
        private static TagsObject currentInstance;

        /// <summary>
        /// Custom accessors replace the compiler's default event so that adding and removing go
        /// through a compare-and-swap loop on undoRedoAction.
        /// </summary>
        public event UndoRedoPasteHandler UndoRedoPasteEvent
        {
            add
            {
                // Take one snapshot first; each pass builds a new combined list from the snapshot
                // and publishes it only if the field still holds that snapshot.
                UndoRedoPasteHandler? oldValue = undoRedoAction;
                UndoRedoPasteHandler? currentValue;
                UndoRedoPasteHandler newValue;
                do
                {
                    currentValue = oldValue;
                    newValue = (UndoRedoPasteHandler)(Delegate.Combine(currentValue, value));
                    // CompareExchange returns whatever the field held; if another thread swapped
                    // in a different list meanwhile, that value differs from currentValue and the
                    // loop retries by combining onto the newer list instead of overwriting it.
                    oldValue = System.Threading.Interlocked.CompareExchange(ref undoRedoAction, newValue, currentValue);
                } while(oldValue != currentValue);
            }
            remove
            {
                UndoRedoPasteHandler ? oldValue = undoRedoAction;
                UndoRedoPasteHandler? currentValue;
                UndoRedoPasteHandler? newValue;
                do
                {
                    currentValue = oldValue;
                    // Delegate.Remove yields null when the last handler goes, which puts the field
                    // back into its "no subscribers" state; removing a handler that is not in the
                    // list leaves the list unchanged.
                    newValue = (UndoRedoPasteHandler?)(Delegate.Remove(currentValue, value));
                    oldValue = System.Threading.Interlocked.CompareExchange(ref undoRedoAction, newValue, currentValue);
                } while(oldValue != currentValue);
            }
        }

        /// <summary>
        /// Avoids duplicate subscriptions: with a list of [A], calling this with A again first
        /// strips every A entry and then adds one, giving [A] rather than [A, A].
        /// </summary>
        public void RegisterUndoRedoPaste(UndoRedoPasteHandler handler)
        {
            if(undoRedoAction == null)
            {
                UndoRedoPasteEvent += handler;
            }
            else
            {
                UnregisterUndoRedoPaste(handler);
                UndoRedoPasteEvent += handler;
            }
        }

        /// <summary>
        /// Matches on the target method alone, not on the target object, so entries bound to the
        /// same method on other instances are removed too.
        /// </summary>
        public void UnregisterUndoRedoPaste(UndoRedoPasteHandler handler)
        {
            if(undoRedoAction is not null)
            {
                // The invocation list is copied into an array, so unsubscribing inside the loop
                // does not disturb the iteration.
                Delegate[] delegateArray = undoRedoAction.GetInvocationList();

                for(int inx = 0; inx < delegateArray.Length; inx++)
                {
                    Delegate currDelegate = delegateArray[inx];

                    if(currDelegate.Method == handler.Method)
                    {
                        // Removes the exact delegate found in the list, so the remove accessor's
                        // equality check matches that entry.
                        this.UndoRedoPasteEvent -= (UndoRedoPasteHandler)currDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Carries the wrapped tag plus a flag that lets the raiser ask subscribers to select even
        /// when they otherwise might not.
        /// </summary>
        public delegate void DataGridSelectionChangedHandler(TagsList.TagWrapper wrapper, bool forceSelection);

        /// <summary>
        /// Same compare-and-swap pattern as UndoRedoPasteEvent, applied to
        /// dataGridSelectionChangedAction.
        /// </summary>
        public event DataGridSelectionChangedHandler DataGridSelectionChangedEvent
        {
            add
            {
                DataGridSelectionChangedHandler? oldValue = dataGridSelectionChangedAction;
                DataGridSelectionChangedHandler? currentValue;
                DataGridSelectionChangedHandler newValue;
                do
                {
                    currentValue = oldValue;
                    newValue = (DataGridSelectionChangedHandler)(Delegate.Combine(currentValue, value));
                    oldValue = System.Threading.Interlocked.CompareExchange(ref dataGridSelectionChangedAction, newValue, currentValue);
                } while(oldValue != currentValue);
            }
            remove
            {
                DataGridSelectionChangedHandler ? oldValue = dataGridSelectionChangedAction;
                DataGridSelectionChangedHandler? currentValue;
                DataGridSelectionChangedHandler? newValue;
                do
                {
                    currentValue = oldValue;
                    newValue = (DataGridSelectionChangedHandler?)(Delegate.Remove(currentValue, value));
                    oldValue = System.Threading.Interlocked.CompareExchange(ref dataGridSelectionChangedAction, newValue, currentValue);
                } while(oldValue != currentValue);
            }
        }

        /// <summary>
        /// Unregister-then-add keeps at most one entry per method for this event, as with
        /// RegisterUndoRedoPaste.
        /// </summary>
        public void RegisterDataGridSelectionChanged(DataGridSelectionChangedHandler handler)
        {
            if(dataGridSelectionChangedAction == null)
            {
                DataGridSelectionChangedEvent += handler;
            }
            else
            {
                UnregisterDataGridSelectionChanged(handler);
                DataGridSelectionChangedEvent += handler;
            }
        }

        /// <summary>
        /// Removal goes by method identity over a snapshot array, so every entry sharing
        /// handler.Method is dropped regardless of target.
        /// </summary>
        public void UnregisterDataGridSelectionChanged(DataGridSelectionChangedHandler handler)
        {
            if(dataGridSelectionChangedAction is not null)
            {
                Delegate[] delegateArray = dataGridSelectionChangedAction.GetInvocationList();

                for(int inx = 0; inx < delegateArray.Length; inx++)
                {
                    Delegate currDelegate = delegateArray[inx];

                    if(currDelegate.Method == handler.Method)
                    {
                        this.DataGridSelectionChangedEvent -= (DataGridSelectionChangedHandler)currDelegate;
                    }
                }
            }
        }


        /// <summary>
        /// Lock-free add and remove on pasteNewTagAction; a lost race retries against the list
        /// another thread just published.
        /// </summary>
        public event PasteNewTagHandler PasteNewTagEvent
        {
            add
            {
                PasteNewTagHandler? oldValue = pasteNewTagAction;
                PasteNewTagHandler? currentValue;
                PasteNewTagHandler newValue;
                do
                {
                    currentValue = oldValue;
                    newValue = (PasteNewTagHandler)(Delegate.Combine(currentValue, value));
                    oldValue = System.Threading.Interlocked.CompareExchange(ref pasteNewTagAction, newValue, currentValue);
                } while(oldValue != currentValue);
            }
            remove
            {
                PasteNewTagHandler ? oldValue = pasteNewTagAction;
                PasteNewTagHandler? currentValue;
                PasteNewTagHandler? newValue;
                do
                {
                    currentValue = oldValue;
                    newValue = (PasteNewTagHandler?)(Delegate.Remove(currentValue, value));
                    oldValue = System.Threading.Interlocked.CompareExchange(ref pasteNewTagAction, newValue, currentValue);
                } while(oldValue != currentValue);
            }
        }


        /// <summary>
        /// Lock-free add and remove on insertTagAction, using the same retry rule as the other
        /// events.
        /// </summary>
        public event InsertTagHandler InsertTagEvent
        {
            add
            {
                InsertTagHandler? oldValue = insertTagAction;
                InsertTagHandler? currentValue;
                InsertTagHandler newValue;
                do
                {
                    currentValue = oldValue;
                    newValue = (InsertTagHandler)(Delegate.Combine(currentValue, value));
                    oldValue = System.Threading.Interlocked.CompareExchange(ref insertTagAction, newValue, currentValue);
                } while(oldValue != currentValue);
            }
            remove
            {
                InsertTagHandler ? oldValue = insertTagAction;
                InsertTagHandler? currentValue;
                InsertTagHandler? newValue;
                do
                {
                    currentValue = oldValue;
                    newValue = (InsertTagHandler?)(Delegate.Remove(currentValue, value));
                    oldValue = System.Threading.Interlocked.CompareExchange(ref insertTagAction, newValue, currentValue);
                } while(oldValue != currentValue);
            }
        }

        /// <summary>
        /// When handlers already exist, entries with the same method are removed before adding, so
        /// repeated registration does not stack calls.
        /// </summary>
        public void RegisterPasteNewTag(PasteNewTagHandler handler)
        {
            if(pasteNewTagAction == null)
            {
                PasteNewTagEvent += handler;
            }
            else
            {
                UnregisterPasteNewTag(handler);
                PasteNewTagEvent += handler;
            }
        }

        /// <summary>
        /// Compares Method only and iterates a copied invocation list; it does nothing when there
        /// are no subscribers.
        /// </summary>
        public void UnregisterPasteNewTag(PasteNewTagHandler handler)
        {
            if(pasteNewTagAction is not null)
            {
                Delegate[] delegateArray = pasteNewTagAction.GetInvocationList();

                for(int inx = 0; inx < delegateArray.Length; inx++)
                {
                    Delegate currDelegate = delegateArray[inx];

                    if(currDelegate.Method == handler.Method)
                    {
                        this.PasteNewTagEvent -= (PasteNewTagHandler)currDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same register pattern: a direct add when the list is empty, otherwise
        /// UnregisterInsertTag runs first so that the same method is not subscribed twice.
        /// </summary>
        public void RegisterInsertTag(InsertTagHandler handler)
        {
            if(insertTagAction == null)
            {
                InsertTagEvent += handler;
            }
            else
            {
                UnregisterInsertTag(handler);
                InsertTagEvent += handler;
            }
        }
    }
}
