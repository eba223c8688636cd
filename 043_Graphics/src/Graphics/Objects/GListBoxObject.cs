/*
 * Keeps a list box graphic object's screen-tag subscriptions and runtime-added entries in step.
 * When a screen tag changes, the name is normalized to one leading '#' and resolved to a tag name.
 * Every list position bound to that screen tag is then re-subscribed, with positions counted
 * across static items first and runtime items after. InsertRuntimeItems records tag or plain
 * entries in the runtime dictionary under "NAME;MEMBER" keys and restores the selection
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        private void CompiledObject_ScreenTagChanging(string screenTagName)
        {
            string title = "";
            // Strip every '#' and prefix one, so "LEVEL" and "#LE#VEL" both become "#LEVEL".
            screenTagName = '#' + screenTagName.Replace(('#').ToString(), "");
            if (screenTagName.Contains('#'))
            {
                title = GetScreenTagName(screenTagName, true);
            }
            // An empty resolution or the literal "?????" counts as unresolved, and nothing is
            // subscribed.
            if (!string.IsNullOrEmpty(title) && !title.Equals("?????"))
            {
                foreach (int i in GetScreenTagIndex(screenTagName))
                {
                    // Each matching position gets a size subscription and then a tag subscription,
                    // with this object passed as handler.
                    SubscribeTagSize(title, i, false, "");
                    SubscribeTag(_engine, false, title, i, this, "");
                }
            }
        }

        /// <summary>
        /// Get the index list of all tags associated with the screen tag code
        /// </summary>
        private List<int> GetScreenTagIndex(string screenTagName)
        {
            List<int> index = new();
            // One counter runs through both loops, so runtime positions follow the static ones:
            // with 3 static items, the second runtime item is index 4.
            int count = 0;
            foreach (GText t in _items!)
            {
                // Static items match only when flagged as address tags and their expression equals
                // the name exactly, case included.
                if (t.AddressTag && t.Text.Expr.Equals(screenTagName))
                {
                    index.Add(count);
                }
                count++;
            }
            foreach (var i in _runtimeItems!)
            {
                // Runtime keys look like "#NAME;MEMBER", so only the part before ';' is compared,
                // ignoring case.
                if (((string)i.Key.TagName).Split(';')[0].ToUpper().Equals(screenTagName.ToUpper()))
                {
                    index.Add(count);
                }
                count++;
            }

            return index;
        }

        private Dictionary<string, string> _gtItems_getScreenTag()
        {
            // Any missing link in the chain yields a new empty dictionary, so callers never
            // receive null.
            if (ParentDocument != null && ParentDocument.ScreenTags != null && ParentDocument.ScreenTags.Dic != null)
            {
                return ParentDocument.ScreenTags.Dic;
            }
            else
            {
                return new Dictionary<string, string>();
            }
        }


        private void _gtItems_UpdateItemsEvent()
        {
            // Only at design time are the items marked as changed; at runtime the call does
            // nothing.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                hasChangedItems = true;
                return;
            }
        }

        /// <summary>
        /// Aggiunge un elemento nel listbox creato runtime
        /// </summary>
        /// <param name="itemName">Nome dell'elemeneto, potrebbe essere un tag</param>
        /// <param name="isTag">true se l'oggetto è un tag, altrimenti false</param>
        /// <param name="isScreenTag">true se l'oggetto è uno screen tag, altrimenti false</param>
        public void InsertRuntimeItems(string itemName, string member, bool isTag, bool isScreenTag)
        {
            int originalIndex = 0;
            GListBoxRuntimeItem item;
            GListBoxRuntimeItem itemHashCode;

            // The selection is saved here and put back at the end, after the insert and list
            // refresh.
            originalIndex = (m_oListBox!).SelectedIndex;

            if (isTag)
            {
                if (isScreenTag)
                {
                    itemName = $"#{itemName.Replace('#'.ToString(), "")}";
                    GListBoxRuntimeItem itemForCheckScreentag = new GListBoxRuntimeItem();
                    // Screen-tag keys are stored upper case and are added only if an equal key is
                    // not already present.
                    itemForCheckScreentag.TagName = $"{itemName.ToUpper()};{member.ToUpper()}";
                    itemForCheckScreentag.Index = _runtimeItems!.Count;
                    if (!_runtimeItems.ContainsKey(itemForCheckScreentag))
                    {
                        _runtimeItems.Add(itemForCheckScreentag, true);
                    }
                    if (itemName.Contains('#'))
                    {
                        itemName = GetScreenTagName(itemName, true);
                    }
                }
                else
                {
                    // '@' markers are removed before the name becomes part of the key.
                    itemName = itemName.Replace('@'.ToString(), "");
                    item = new GListBoxRuntimeItem();
                    item.TagName = $"{itemName.ToUpper()};{member.ToUpper()}";
                    item.Index = _runtimeItems!.Count;
                    if (!_runtimeItems.ContainsKey(item))
                    {
                        _runtimeItems.Add(item, true);
                    }
                }
                // Refresh after either tag branch so the list shows the new entry.
                UpdateGListBox();
            }
            else
            {
                if (_runtimeItems == null)
                {
                    _runtimeItems = new Dictionary<GListBoxRuntimeItem, bool>();
                }
                // Plain text goes in at the position given by the current runtime count.
                InsertItem(null, itemName, null, _runtimeItems.Count);

                itemHashCode = new GListBoxRuntimeItem();
                // Unlike tag keys, the item name keeps its case, and the stored value false marks
                // it as a non-tag entry.
                itemHashCode.TagName = $"{itemName};{member.ToUpper()}";
                itemHashCode.Index = _runtimeItems.Count;
                _runtimeItems.Add(itemHashCode, false);
            }
            m_oListBox.SelectedIndex = originalIndex;
            hasChanhedItemsFromScript = true;
        }

        /// <summary>
        /// Rimuove l'elemento che attualmente è selezionato nel listbox
        /// </summary>
        public void RemoveSelectedItem()
        {
            // -1 means nothing is selected, so no item is removed.
            if ((m_oListBox!).SelectedIndex > -1)
            {
                RemoveItemAt((m_oListBox!).SelectedIndex);
            }
        }
    }
}
