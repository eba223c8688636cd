/*
 * A WPF user control for editing scripts, with custom event accessors and view state for script
 * and other tab items. The two events, key presses and selecting a graphic object from the script
 * view, store their delegates through lock-free compare-and-swap loops so concurrent subscribe and
 * unsubscribe calls are not lost. The Register methods first remove any subscription of the same
 * handler and then add it. The text, caret and selection properties forward to SelectedTextEditor
 * and fall back to an empty string or zero when no editor is selected.
 */
using ConfigSuite;
using Kernel;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WPFHelpers;
using CompletionWindow = ICSharpCode.AvalonEdit.CodeCompletion.CompletionWindow;

namespace Graphics
{
    public partial class ScriptObject : UserControl, IDisposable, INotifyPropertyChanged, ITextEditor
    {
        #region Key Events

        private KeyPressedHandler keyPressedHandler;

        public event KeyPressedHandler KeyPressedEvent
        {
            // Builds the combined delegate from a snapshot of the field and stores it only if the
            // field still holds that snapshot. If another thread changed it in between, the loop
            // retries with the newer value, so neither change overwrites the other.
            add
            {
                KeyPressedHandler keyPressedBck;
                KeyPressedHandler tmp = keyPressedHandler;
                do
                {
                    keyPressedBck = tmp;
                    KeyPressedHandler combination = (KeyPressedHandler)Delegate.Combine(keyPressedBck, value);
                    // CompareExchange returns the value that was in the field, so the loop ends
                    // only when that equals the snapshot the combination was built from.
                    tmp = System.Threading.Interlocked.CompareExchange(ref keyPressedHandler, combination, keyPressedBck);
                } while (tmp != keyPressedBck);
            }

            // Same retry loop as add, but using Delegate.Remove. Removing a handler that is not
            // subscribed leaves the list unchanged.
            remove
            {
                KeyPressedHandler keyPressedBck;
                KeyPressedHandler tmp = keyPressedHandler;
                do
                {
                    keyPressedBck = tmp;
                    KeyPressedHandler removal = (KeyPressedHandler)Delegate.Remove(keyPressedBck, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref keyPressedHandler, removal, keyPressedBck);
                } while (tmp != keyPressedBck);
            }
        }

        /// <summary>
        /// Unregistering first means repeated registration of the same handler leaves a single
        /// subscription instead of stacking calls.
        /// </summary>
        public void RegisterOnKeyPressed(ScriptObject.KeyPressedHandler handler)
        {
            if (keyPressedHandler != null)
                UnregisterOnKeyPressed(handler);

            this.KeyPressedEvent += handler;
        }

        /// <summary>
        /// For each invocation-list entry whose Method equals the handler's, it unsubscribes the
        /// handler once. If the handler had been added twice, both entries match, so two removals
        /// run and the list is cleared of it.
        /// </summary>
        public void UnregisterOnKeyPressed(ScriptObject.KeyPressedHandler handler)
        {
            if (keyPressedHandler != null)
            {
                // The array is a snapshot taken before any removal, so unsubscribing inside the
                // loop does not change what is being iterated.
                Delegate[] keyPressedList = keyPressedHandler.GetInvocationList();

                foreach (KeyPressedHandler item in keyPressedList)
                {
                    if (item.Method == handler.Method)
                        this.KeyPressedEvent -= handler;
                }
            }
        }

        private System.EventHandler selectGraphicObjectHandler;

        public event System.EventHandler SelectGraphicObjectFromScriptView
        {
            // Uses the same compare-and-swap retry as KeyPressedEvent, applied to the
            // select-graphic-object handler field.
            add
            {
                System.EventHandler handlerBck;
                System.EventHandler tmp = selectGraphicObjectHandler;
                do
                {
                    handlerBck = tmp;
                    System.EventHandler combination = (System.EventHandler)Delegate.Combine(handlerBck, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref selectGraphicObjectHandler, combination, handlerBck);
                } while (tmp != handlerBck);
            }

            remove
            {
                System.EventHandler handlerBck;
                System.EventHandler tmp = selectGraphicObjectHandler;
                do
                {
                    handlerBck = tmp;
                    System.EventHandler removal = (System.EventHandler)Delegate.Remove(handlerBck, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref selectGraphicObjectHandler, removal, handlerBck);
                } while (tmp != handlerBck);
            }
        }

        /// <summary>
        /// Like RegisterOnKeyPressed, this removes a prior subscription of the same handler before
        /// adding it.
        /// </summary>
        public void RegisterOnSelectGraphicObjectFromScriptView(System.EventHandler handler)
        {
            if (selectGraphicObjectHandler != null)
                UnregisterOnSelectGraphicObjectFromScriptView(handler);

            this.SelectGraphicObjectFromScriptView += handler;
        }

        /// <summary>
        /// Matches entries by Method and removes the handler once per match, using a snapshot of
        /// the invocation list.
        /// </summary>
        public void UnregisterOnSelectGraphicObjectFromScriptView(System.EventHandler handler)
        {
            if (selectGraphicObjectHandler != null)
            {
                Delegate[] delegateList = selectGraphicObjectHandler.GetInvocationList();

                foreach (EventHandler item in delegateList)
                {
                    if (item.Method == handler.Method)
                        this.SelectGraphicObjectFromScriptView -= handler;
                }
            }
        }

        #endregion Key Events
                
        #region Logic Script Code View

        private List<TabItem> scriptTabItems = new List<TabItem>();
        private List<TabItem> otherTabItems = new List<TabItem>();
        private IEnumerable<TabItem> filteredTabItems = null;

        private bool isInitialized;
        private bool isFocusPending;
        private bool isFocusing;
        private TabItem lastObjTabItem;
        private TabItem lastGrapTabItem;
        private bool isTabSwitching;
        private bool isCaretMoving;
        private int lastCaretPos;
        private int lastSelectionStart;
        private bool editorInitialized;
        private bool focusRequested;
        private Border border;
        private PropertyChangedEventHandler propertyChangedHandler;
        private bool isGraphTabEnabled;
        private bool dragActive;
        private bool isEventsEnabled;
        private Visibility panelVisibility;

        /// <summary>
        /// With no selected editor, reading gives an empty string and assigning does nothing.
        /// </summary>
        public string CurrentText
        {
            get
            {
                if (this.SelectedTextEditor == null)
                    return "";

                return this.SelectedTextEditor.Text;
            }
            set
            {
                if (this.SelectedTextEditor != null)
                    this.SelectedTextEditor.Text = value;
            }
        }

        string oldTextValue;

        public string OldText
        {
            get { return oldTextValue; }
            set { oldTextValue = value; }
        }

        public bool isHighLighting = false;

        object currentObject;
        
        public object CurrentSelection
        {
            get { return this.currentObject; }
        }

        /// <summary>
        /// All three flags start true and are only stored here. Any checks against them happen
        /// outside these accessors.
        /// </summary>
        bool canFireSelectionChangedValue = true;

        public bool CanFireSelectionChanged
        {
            get { return canFireSelectionChangedValue; }
            set { canFireSelectionChangedValue = value; }
        }

        bool canValidateValue = true;

        public bool CanValidade
        {
            get { return canValidateValue; }
            set { canValidateValue = value; }
        }

        bool canChangeSelectedLogicsValue = true;
        
        public bool CanChangeSelectedLogics
        {
            get { return canChangeSelectedLogicsValue; }
            set 
            {
                // An assignment of the current value returns early and leaves the field untouched.
                if (canChangeSelectedLogicsValue == value)
                    return;

                canChangeSelectedLogicsValue = value; 
            }
        }
        
        /// <summary>
        /// Reads return 0 and writes are ignored when no editor is selected. The same fallback
        /// applies to SelectionStart and SelectionLength.
        /// </summary>
        public int CaretPos
        {
            get 
            {
                if (SelectedTextEditor == null)
                    return 0;

                return SelectedTextEditor.CaretOffset; 
            }

            set 
            {
                if (SelectedTextEditor != null)
                    this.SelectedTextEditor.CaretOffset = value; 
            }
        }

        public int SelectionStart
        {
            get 
            {
                if (SelectedTextEditor == null)
                    return 0;

                return SelectedTextEditor.SelectionStart;
            }
            set
            {
                if (SelectedTextEditor == null)
                    return;
                
                SelectedTextEditor.SelectionStart = value;
            }
        }

        public int SelectionLength
        {
            get 
            {
                if (SelectedTextEditor == null)
                    return 0;

                return SelectedTextEditor.SelectionLength; 
            }
            set
            {
                if (SelectedTextEditor == null)
                    return;

                SelectedTextEditor.SelectionLength = value;
            }
        }

        #endregion Logic Script Code View

        #region Auxiliar Code Edit

        CompletionWindow completionWindow;

        int completionState;
        int m_LenghtText;
        /// <summary>
        /// An optional leading $, @ or *, then one char that is '!', a letter or an underscore,
        /// then letters, digits or underscores. For example, "$count1" matches whole, while in "9x"
        /// only "x" matches.
        /// </summary>
        string searchPattern = @"(\$|\@|\*)?[!a-zA-Z_][a-zA-Z0-9_]*";
        /// <summary>
        /// The three prefix chars from searchPattern, plus '!'.
        /// </summary>
        char[] delimiters = { '@', '$', '*', '!' };

        bool isEditing = false;
        bool hasSnapshot = false;

        #endregion Auxiliar Code Edit
        
        /// <summary>
        /// Does nothing when no editor is selected, so it is harmless to call before a tab is
        /// chosen.
        /// </summary>
        public void FocusScript()
        {
            if (SelectedTextEditor == null)
            {
                return;
            }

            SelectedTextEditor.Focus();
        }
    }
}
