/*
 * Subscribes the combo box's handlers to every part that can change: the selection-changed logic,
 * list items and their headers, the item list and its collection, the combo items, the selected
 * index and text, input and corner settings, the foreground, background and highlight colours, the
 * decimal count and the esign. Most parts get ProcessPropertyChanging unconditionally, then either
 * AcceptExpression or ProcessPropertyChanged depending on the mode. Items and the list also get
 * GetScreenTags as a callback for reading the parent document's screen tags. At runtime the list
 * reports item updates through SetRuntimeReady, which marks the control initialized.
 */
using System;
using System.Collections.Generic;
using ConfigSuite.AttributeHelper;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using Kernel.Logic;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        public override bool SetNotificationChange()
        {
            // The base wiring runs first, before the combo box adds its own subscriptions on top.
            base.SetNotificationChange();

            // selectionChanged may be absent, so its handlers are attached only when it exists.
            if (selectionChanged != null)
            {
                selectionChanged.RegisterOnPropertyChanging(ProcessPropertyChanging);
                selectionChanged.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            foreach (var item in itemsList.Items)
            {
                item.Header.RegisterOnPropertyChanging(ProcessPropertyChanging);
                // Any AcceptExpression handler on the header is removed first, so the branch below
                // starts from a known state. While the application is being validated, headers
                // feed expression values through AcceptExpression; otherwise they report plain
                // property changes.
                item.Header.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                if (LogicalCompiler.ValidatingApplication)
                {
                    item.Header.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                }
                else
                {
                    item.Header.RegisterOnPropertyChanged(ProcessPropertyChanged);
                }

                // Each item receives the same screen-tag callback as the list itself.
                item.RegisterGetScreenTag(this.GetScreenTags);
            }

            itemsList.RegisterOnPropertyChanged(ProcessPropertyChanged);
            itemsList.RegisterOnPropertyChanging(ProcessPropertyChanging);
            // Collection changes go to OnItemsChanged, separately from property changes on the
            // list object.
            itemsList.Items.RegisterOnCollectionChanged(OnItemsChanged);
            itemsList.RegisterGetScreenTag(this.GetScreenTags);
            // The item-update hook is attached only at runtime, so isInitialized stays untouched
            // in design mode.
            if (Program.IsRuntime)
            {
                itemsList.RegisterUpdateItems(SetRuntimeReady);
            }

            foreach (var comboItem in comboItems)
            {
                comboItem.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            InitLogic(selectionChanged);

            selectedIndex_.RegisterOnPropertyChanging(ProcessPropertyChanging);
            selectedIndex_.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);

            selectedText.RegisterOnPropertyChanging(ProcessPropertyChanging);
            selectedText.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            // When subscribed, index and text values arrive as accepted expressions; otherwise the
            // plain changed handler is used. The two paths are exclusive for these properties.
            if (IsSubscribed)
            {
                selectedIndex_.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                selectedText.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            else
            {
                selectedIndex_.RegisterOnPropertyChanged(ProcessPropertyChanged);
                selectedText.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            // inputEnabled gets a changed handler only outside runtime, while its changing handler
            // is attached in both modes.
            if (!Program.IsRuntime)
            {
                inputEnabled.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }
            inputEnabled.RegisterOnPropertyChanging(ProcessPropertyChanging);
            cornerRadius.RegisterOnPropertyChanging(ProcessPropertyChanging);
            cornerRadius.RegisterOnPropertyChanged(ProcessPropertyChanged);

            foreground.RegisterOnPropertyChanging(ProcessPropertyChanging);
            foreground.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
            foreground.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            // IsSubscribed is passed down so the brush sets up its own nested notifications in the
            // same mode as the combo box.
            foreground.SetNotificationChanges(IsSubscribed);
            if (IsSubscribed)
            {
                foreground.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            else
            {
                foreground.RegisterOnPropertyChanged(ProcessPropertyChanged);
                foreground.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            background.RegisterOnPropertyChanging(ProcessPropertyChanging);
            background.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
            background.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            background.SetNotificationChanges(IsSubscribed);
            if (IsSubscribed)
            {
                background.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            else
            {
                background.RegisterOnPropertyChanged(ProcessPropertyChanged);
                background.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            this.highlightItem.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
            this.highlightItem.Expression.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
            this.highlightItem.Expression.UnregisterOnAcceptExpressionValueEvent(this.AcceptExpression);
            this.highlightItem.SetNotificationChanges(this.IsSubscribed);

            if (this.IsSubscribed)
            {
                this.highlightItem.Expression.RegisterOnAcceptExpressionValueEvent(this.AcceptExpression);
            }
            else
            {
                this.highlightItem.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
                this.highlightItem.Expression.RegisterOnPropertyChanged(this.ProcessPropertyChanged);
            }
            
            numberOfDecimals.RegisterOnPropertyChanging(ProcessPropertyChanging);
            numberOfDecimals.RegisterOnPropertyChanged(ProcessPropertyChanged);
            
            // esign is optional and only wired when present.
            if (this.esign != null)
            {
                this.esign.RegisterOnPropertyChanged(ProcessPropertyChanged);
                this.esign.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            // Every path reaches this point, so the method always reports true.
            return true;
        }

        private void SetRuntimeReady()
        {
            if (Program.IsRuntime)
            {
                // Sets isInitialized only while running as runtime; the check mirrors the
                // registration condition.
                this.isInitialized = true;
            }
        }

        private Dictionary<string, string> GetScreenTags()
        {
            // Returns the parent document's tag dictionary itself when the document and its Dic
            // both exist; otherwise it returns a new empty dictionary. For example, with no parent
            // document, each call yields a fresh dictionary with zero entries.
            return (this.ParentDocument is { ScreenTags.Dic: { } }
                        ? this.ParentDocument.ScreenTags.Dic
                        : new());
        }
    }
}
