/*
 * Keeps a combo box graphic in step with runtime tags. It reads screen tag values through
 * CompiledObject and, on request, hooks its change and changing notifications. It reacts to events
 * by applying the configured selection, refreshing one tag-bound item's text, or rebuilding the
 * list. It also prunes tag-derived entries whose path no longer yields those names. ProcessEvent
 * keeps the user's selection across every event except id 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Newtonsoft.Json;
using WPFHelpers.Converters;

namespace Graphics.Objects {
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals {

        /// <summary>
        /// Normalizes the name before lookup, so "Screen1.Speed" becomes "#Screen1.Speed._Name",
        /// while "#Screen1.Speed._Name" stays unchanged. Returns "" when CompiledObject is null or
        /// the value read is null. With needHookEvent, reflection on CompiledObject's runtime type
        /// picks a Register method when one exists and otherwise attaches to the matching event,
        /// separately for changed and changing.
        /// </summary>
        public string GetScreenTagName(string sTemp, bool needHookEvent) {

            string result = "";
            string temp = "";
            if (!sTemp.EndsWith("._Name")) {
                temp = sTemp + "._Name";
            } else {
                temp = sTemp;
            }
            if (!temp.StartsWith("#")) {
                temp = "#" + temp;
            }
            if (CompiledObject != null) {
                if (needHookEvent) {

                    if (CompiledObject.GetType().GetMethod("RegisterOnScreenTagChanged") != null) {
                        CompiledObject.RegisterOnScreenTagChanged(new ScreenTagChangedHandler(CompiledObject_ScreenTagChanged));
                    } else if (CompiledObject.GetType().GetEvent("ScreenTagChanged") != null) {
                        CompiledObject.ScreenTagChanged += new ScreenTagChangedHandler(CompiledObject_ScreenTagChanged);
                    }
                    if (CompiledObject.GetType().GetMethod("RegisterOnScreenTagChanging") != null) {
                        CompiledObject.RegisterOnScreenTagChanging(new ScreenTagChangingHandler(CompiledObject_ScreenTagChanging));
                    } else if (CompiledObject.GetType().GetEvent("ScreenTagChanging") != null) {
                        CompiledObject.ScreenTagChanging += new ScreenTagChangingHandler(CompiledObject_ScreenTagChanging);
                    }
                }
                // The value is read with the normalized "#...._Name" form, not with the caller's
                // raw string.
                object value = CompiledObject.getScreenTagValue(temp);
                result = (value == null ? "" : value).ToString();
            }

            return result;
        }

        public void ProcessEvent(IEvent ev) {
            // Events arriving before the WPF combo box exists are ignored, including the selection
            // restore below.
            if (comboBox == null) {
                return;
            }
            // The selection is captured before the switch and written back after it for every id
            // except 0, so a list rebuild or content change does not leave the user's choice
            // moved or cleared, while event 0 keeps the configured selection it applies.
            int previousIndex = this.comboBox.SelectedIndex;
            int state = ev.Id;
            switch (state) {
                case 0:
                    // A non-negative SelectedIndex expression, or one with no SelectedText
                    // expression, is applied as an index. For example, index "2" selects the third
                    // item, and index "-1" with empty text clears the selection. Index "-1" with
                    // text "Auto" falls back to SetSelectedText. Convert.ToInt32 throws on a
                    // non-numeric expression.
                    if (!string.IsNullOrEmpty(SelectedIndex.Expression)) {
                        if (Convert.ToInt32(this.selectedIndex.Expression) >= 0 || string.IsNullOrEmpty(SelectedText.Expression)) {
                            this.comboBox.SelectedIndex = Convert.ToInt32(this.selectedIndex.Expression) >= 0 ? Convert.ToInt32(this.selectedIndex.Expression) : -1;
                        } else {
                            this.SetSelectedText();
                        }
                    } else if (!string.IsNullOrEmpty(SelectedText.Expression)) {
                        this.SetSelectedText();
                    }
                    break;
                case 1:
                    // Updates one item's displayed value in place. This only happens when an item
                    // event is registered under the key built from the property and tag index. The
                    // item search matches on tag name only, so the first entry with that name is
                    // updated.
                    lock (this.comboBox.Items) {
                        GComboBoxTagItem gComboBoxTagItem = ev.Info as GComboBoxTagItem;
                        if (gComboBoxTagItem != null) {
                            GComboBoxRuntimeItem key = new GComboBoxRuntimeItem();
                            key.TagName = gComboBoxTagItem.Property;
                            key.Index = gComboBoxTagItem.TagIndex;
                            if (this.itemEvents.ContainsKey(key)) {
                                ComboBoxItem comboBoxItem = this.comboBox.Items.Cast<ComboBoxItem>().FirstOrDefault(cbi => cbi.Content is GComboBoxRuntimeItem && ((GComboBoxRuntimeItem)cbi.Content).TagName == gComboBoxTagItem.Property);
                                if (comboBoxItem != null) {
                                    ITagProperty tagProperty = ViewerTagManager.GetTagProperty(gComboBoxTagItem.Property, true);
                                    if (tagProperty != null) {
                                        object str = tagProperty.ValueString;
                                        // Float tags pass through the exponential converter with
                                        // NumberOfDecimals as its parameter, so exponent-form
                                        // values are shown with the configured decimals. Other
                                        // types show ValueString unchanged.
                                        if (tagProperty.Type == EnumTagType.Float) {
                                            str = (new ExponentialToDoubleConverter()).Convert(tagProperty.ValueString, typeof(double), this.NumberOfDecimals.Value, System.Globalization.CultureInfo.CurrentCulture);
                                        }
                                        comboBoxItem.Content = str;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 2:
                    // Event 2 rebuilds the whole list. The selection restore after the switch then
                    // puts the prior index back.
                    this.UpdateGComboBox();
                    break;
            }

            if (state != 0) {
                this.comboBox.SelectedIndex = previousIndex;
            }
        }

        /// <summary>
        /// For each given item this drops tags and item-event subscriptions under its path. It then
        /// keeps runtime and pending items under that path only if the tag manager still returns
        /// their names. A null or empty list does nothing.
        /// </summary>
        private void SyncRuntimeItems(List<GComboBoxRuntimeItem> ex) {

            if (ex == null || ex.Count == 0) {
                return;
            }

            foreach (GComboBoxRuntimeItem runtimeItem in ex) {

                string path = runtimeItem.TagName;
                string flag = "";
                // A name such as "@Area;Alarm" yields path "Area" and flag "Alarm". Every "@" in
                // the first part is removed. Names without ";" use the whole name as path with an
                // empty flag.
                if (runtimeItem.TagName.Contains(";")) {
                    path = runtimeItem.TagName.Split(';')[0].Replace("@","");
                    flag = runtimeItem.TagName.Split(';')[1];
                }

                var removeTemps = this.tagList.Where(i => i.Path == path).ToList();
                foreach (var temp in removeTemps) {
                    lock (this.tagList) {
                        this.tagList.Remove(temp);
                    }
                }

                // Matching is by prefix, so path "Tank1" also matches keys for "Tank10".
                var removeTemEvents = this.itemEvents.Where(t => t.Key.TagName.StartsWith(path)).ToList();
                foreach (var tEvent in removeTemEvents) {
                    // Subscribe is called on the stored tag property with both flags false before
                    // the event entry is removed. Entries without a stored property are simply
                    // removed.
                    if (this.itemTagProperties.ContainsKey(tEvent.Key)) {
                        this.itemTagProperties[tEvent.Key].Subscribe(tEvent.Value, false, false);
                    }
                    lock (this.itemEvents) {
                        this.itemEvents.Remove(tEvent.Key);
                    }
                }

                List<string> tempOldNames = new List<string>();
                foreach (GComboBoxRuntimeItem tempItem in this.runtimeItems) {
                    tempOldNames.Add(tempItem.TagName);
                }
                List<string> otOldNames = new List<string>();
                foreach (var tempItem in this.pendingItems) {
                    if (tempItem is GComboBoxRuntimeItem) {
                        otOldNames.Add(((GComboBoxRuntimeItem)tempItem).TagName);
                    }
                }
                // These are the names that currently exist for the path and flag. They serve as
                // the reference set for both pruning passes below.
                List<string> tagItemNames = Kernel.Tag.ViewerTagManager.GetTagValues(path, flag).ToList();

                // Runtime items under the path survive only if their name was both already known
                // and returned again by the tag manager.
                var cNames = tempOldNames.Intersect(tagItemNames).ToList();
                foreach (var item in this.runtimeItems.Where(i => i.TagName.StartsWith(path)).ToList()) {
                    if (!cNames.Contains(item.TagName)){
                        this.runtimeItems.Remove(item);
                    }
                }

                var coNames = otOldNames.Intersect(tagItemNames).ToList();
                // pendingItems can hold other object types. Only runtime items under the path are
                // checked, and they are removed when the tag manager no longer returns their name.
                foreach (var item in this.pendingItems.Where(i => i is GComboBoxRuntimeItem && ((GComboBoxRuntimeItem)i).TagName.StartsWith(path)).ToList()) {
                    if (item is GComboBoxRuntimeItem &&  !coNames.Contains(((GComboBoxRuntimeItem)item).TagName)) {
                        this.pendingItems.Remove(item);
                    }
                }
            }
        }
    }
}
