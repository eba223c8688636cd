/*
 * Handles property notifications, screen-tag lookup and deep copying for a list box graphic
 * object. Property-changed work is queued on the object's dispatcher at runtime and runs inline
 * otherwise. Property-changing notifications from owned sub-objects are translated into the list
 * box's own property names before SetChanging is called. GetScreenTag can hook the compiled
 * object's screen-tag events, then reads the tag value and resolves it against the parent
 * document's screen tags. Clone replaces every owned property with a copy and rebuilds the text
 * entries from the cloned items.
 */
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using ConfigSuite;
using Kernel;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// At runtime the handler is queued asynchronously through BeginInvoke, so it runs later on
        /// the dispatcher's thread; outside runtime it runs synchronously on the caller's thread.
        /// </summary>
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                if (DispatcherObject != null)
                {
                    ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(delegate ()
                        {
                            ExecuteProcessPropertyChanged(obj, e);
                        }
                    );
                }
                // Returning here keeps the runtime path from also running the handler inline, and
                // a null DispatcherObject means the change is not processed at all.
                return;
            }

            ExecuteProcessPropertyChanged(obj, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // A null sender raises no changing notification, not even through the base handler.
            if (obj == null)
            {
                return;
            }

            if (obj == _selectionChanged)
            {
                base.SetChanging(SelectionChangedSuffix);
            }
            else if (obj == m_exprSelectedIndex)
            {
                base.SetChanging("SelectedIndex");
            }
            else if (obj == m_exprSelectedText)
            {
                base.SetChanging("SelectedText");
            }
            else if (obj == _gtItems && e.PropertyName == "Items")
            {
                // Only the "Items" property of the item list maps to "ItemsList"; other property
                // names from that object fall through to the later branches.
                base.SetChanging("ItemsList");
            }
            else if (obj == _esign)
            {
                base.SetChanging("ListEsign");
            }
            else if (obj == _background || obj == _background.Expression)
            {
                base.SetChanging("ListBackground");
            }
            else if (obj == _cornerRadius)
            {
                base.SetChanging("LBCornerRadius");
            }
            else if (obj == _foreground || obj == _foreground.Expression)
            {
                base.SetChanging("ListForeground");
            }
            else if (obj == _highlightItem || obj == _highlightItem.Expression)
            {
                base.SetChanging("ListHighlightItem");
            }
            else if (obj == _numberOfDecimals)
            {
                base.SetChanging("INumberOfDecimals");
            }
            else
            {
                // Senders not owned by the list box are left to the base class.
                base.ProcessPropertyChanging(obj, e);
            }
        }

        public ITypeString GetScreenTag(string sTemp, bool needHookEvent)
        {
            ITypeString result = null;
            string tagValue;

            // The key is normalized in two steps, for example "Tag1" becomes "Tag1._Name" and then
            // "#Tag1._Name", while "#Tag1._Name" is left unchanged.
            if (!sTemp.EndsWith("._Name"))
            {
                sTemp = sTemp + "._Name";
            }

            string sKeyValue = sTemp;
            if (!sKeyValue.StartsWith("#"))
                sKeyValue = "#" + sKeyValue;

            // Without a compiled object no lookup is possible and null is returned.
            if (CompiledObject == null)
            {
                return result;
            }

            if (needHookEvent)
            {
                // Reflection picks the registration method when the compiled type has one, falls
                // back to the event, and hooks nothing if neither exists; on the event path every
                // call with needHookEvent set adds the handler again.
                if (CompiledObject.GetType().GetMethod("RegisterOnScreenTagChanged") != null)
                {
                    CompiledObject.RegisterOnScreenTagChanged(new ScreenTagChangedHandler(CompiledObject_ScreenTagChanged));
                }
                else if (CompiledObject.GetType().GetEvent("ScreenTagChanged") != null)
                {
                    CompiledObject.ScreenTagChanged += this.CompiledObject_ScreenTagChanged;
                }

                if (CompiledObject.GetType().GetMethod("RegisterOnScreenTagChanging") != null)
                {
                    CompiledObject.RegisterOnScreenTagChanging(new ScreenTagChangingHandler(CompiledObject_ScreenTagChanging));
                }
                else if (CompiledObject.GetType().GetEvent("ScreenTagChanging") != null)
                {
                    CompiledObject.ScreenTagChanging += this.CompiledObject_ScreenTagChanging;
                }
            }

            // A missing value becomes an empty string, so the enumerator then receives just "@".
            object source = CompiledObject.getScreenTagValue(sKeyValue);

            if (source == null)
            {
                tagValue = "";
            }
            else
            {
                tagValue = source.ToString();
            }

            TagEnumerator tagEnumerator = new GeneralTagEnumerator("@" + tagValue, ParentDocument.ScreenTags.Dic);

            // Only the first enumerated tag is considered; an error code or a failed FindTag
            // leaves the result null.
            if (tagEnumerator.MoveNext())
            {
                KeyValuePair<EnumTagStringErrors, string> errorCode = tagEnumerator.Current.ErrorCode;
                if (errorCode.Key == EnumTagStringErrors.NoError)
                {
                    ITypeString iTag = ((GeneralTagEnumerator)tagEnumerator).FindTag(tagEnumerator.Current);
                    if (iTag != null)
                    {
                        result = iTag;
                    }
                }
            }
            tagEnumerator.Dispose();
            return result;
        }

        public override object Clone()
        {
            // The base copy is followed by replacing each owned sub-object so the clone does not
            // share them with this instance; SelectionChanged is cloned with the new list box as
            // its owner.
            GListBox result = (GListBox)base.Clone();

            result.SelectionChanged = SelectionChanged.Clone(result) as GLogic;
            result.ItemsList = ItemsList.Clone() as GItemList;

            foreach (GItem item in result.ItemsList.Items)
            {
                // Items whose header expression has no error take it as their last valid value and
                // text; items with an error keep their previous last valid value.
                if (string.IsNullOrEmpty(item.Header.Error))
                {
                    item.LastValidItem = item.Header.Expression;
                    item.Text = item.Header.Expression;
                }

                // Each cloned item gets a fresh text object holding its trimmed last valid value,
                // added to the copy's LBItems in item order.
                GText text = new GText();

                // The new text is loaded with the copy as its container.
                text.LoadContainer(result);

                if (item.LastValidItem != null) { text.Text.Expression = item.LastValidItem.Trim(); }
                if (item.LastValidItem != null) { text.LastValidText.Expression = item.LastValidItem.Trim(); }

                result.LBItems.Add(text);
            }

            result.SelectedIndex = SelectedIndex.Clone() as GExpr;
            result.SelectedText = SelectedText.Clone() as GExpr;
            result.CornerRadius = CornerRadius.Clone() as GCornerRadius;
            result.Foreground = Foreground.Clone() as GPropBrush;
            result.Background = Background.Clone() as GPropBrush;
            result.HighlightItem = HighlightItem.Clone() as GPropBrush;
            result.NumberOfDecimals = NumberOfDecimals.Clone() as GNumberOfDecimals;
            result.Esign = Esign.Clone() as GEsignConfig;
            return result;
        }

        public override void ResetFunctionNames()
        {
            base.ResetFunctionNames();

            // The function name is reset only when selection logic exists, taking the form
            // "<Name.Text>_<SelectionChangedSuffix>".
            if (_selectionChanged != null)
            {
                SelectionChanged.ResetFunctionName(
                    String.Format("{0}_{1}",
                    Name.Text,
                    SelectionChangedSuffix));
            }
        }

        public override string getIndex()
        {
            // The list box always reports the same fixed page name as its index.
            return "listbox.html";
        }
    }
}
