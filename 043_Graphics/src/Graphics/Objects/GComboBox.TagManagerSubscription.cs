using System;
using Kernel.Engine;
using Kernel.Tag;
using System.Collections.Generic;
using Graphics.Objects.Properties;
using System.Reflection;
using System.Windows.Controls;
using System.Threading;


namespace Graphics.Objects
{
    /// <summary>
    /// This class implements a ComboBox graphic element.
    /// </summary>
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, Kernel.Tag.IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
    {
        #region Methods
        /// <summary>
        /// Subscribe or unsubscribe the given screen tag to the tag manager.
        /// </summary>
        /// <param name="tag">Tag to subscribe.</param>
        /// <param name="index">Index of the combo box item related to the tag.</param>
        /// <param name="subscribe">Specify if the subscribe has to be done or not.</param>
        /// <param name="address">Optional: address of the combo box item.</param>
        private void SubscribeToTagManager(string tag, int index, bool subscribe, string address = "")
        {
            // Check if the tag is a configuration tag
            if (tag.Contains('#'))
            {
                // A configuration tag has to use the configuration tag manager    
                tag = GetScreenTagName(tag, true);
            }

            tag = tag.ToUpper();

            // Verify if the internal dictionary is not allocated
            if (itemTagProperties == null)
            {
                // Allocate the dictionary
                itemTagProperties = new Dictionary<GComboBoxRuntimeItem, ITagProperty>();
            }

            // Verify if the internal dictionary is not allocated
            if (itemEvents == null)
            {
                // Allocate the dictionary
                itemEvents = new Dictionary<GComboBoxRuntimeItem, IEvent>();
            }

            // Create a string that contains the tag and the item address
            var tagName = string.Format("{0};{1}", tag, address).ToUpper();                

            // Create a GComboBoxRuntimeItem
            var tmp = new GComboBoxRuntimeItem()
            {
                TagName = tagName,
                Index = index
            };

            // Initialize the monitor variable
            bool _monitorTaken = false;

            // Verify if the item is already registered
            if (itemTagProperties.ContainsKey(tmp))
            {
                // Verify if the event list contains the specified item
                if (itemEvents.ContainsKey(tmp))
                {
                    // Unsubscribe tag properties
                    itemTagProperties[tmp].Subscribe(itemEvents[tmp], false, false);

                    // The tag property is unsubscribed before the event is removed, so the event
                    // object is still reachable while the tag manager lets go of it. Only
                    // itemEvents is locked; itemTagProperties is changed without a lock.
                    try
                    {
                        // Enter critical section
                        System.Threading.Monitor.Enter(itemEvents, ref _monitorTaken);

                        // Remove the event
                        itemEvents.Remove(tmp);
                    }
                    finally
                    {
                        // Exit critical section
                        if (_monitorTaken) System.Threading.Monitor.Exit(itemEvents);
                    }
                }

                // Remove the specified tag
                itemTagProperties.Remove(tmp);
            }

            // if (..) the tag has to be subscribed
            if (subscribe)
            {
                // Keys are built from the upper-cased tag, so lookups here and in the dictionaries
                // stay case-insensitive in effect. A null property means nothing is registered:
                // any earlier registration for this key was already removed above, so a failed
                // lookup also acts as an unsubscribe.
                ITagProperty tagProperty = ViewerTagManager.GetTagProperty(tag, true);
                if (tagProperty == null)
                    return;

                // Add the dictionary
                itemTagProperties.Add(tmp, tagProperty);

                // Create a new event
                IEvent tagEvent = _engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                // Every item event carries the same Id, so the handler tells items apart by the
                // event's Info, which is the item's tag property.
                tagEvent.Id = 2;

                // Set information
                tagEvent.Info = itemTagProperties[tmp];

                // Set handler
                tagEvent.Handler = this;

                // The flag was possibly set by the removal block above; it must be cleared again
                // before reuse with Monitor.Enter, which requires it to be false on entry.
                _monitorTaken = false;

                // The event is stored before Subscribe is called, so a notification raised during
                // subscription can already find it in itemEvents.
                try
                {
                    // Enter critical section
                    System.Threading.Monitor.Enter(itemEvents, ref _monitorTaken);

                    // Add a new event
                    itemEvents.Add(tmp, tagEvent);
                }
                finally
                {
                    // Exit critical section
                    if (_monitorTaken) System.Threading.Monitor.Exit(itemEvents);
                }

                // Subscribe tag properties
                itemTagProperties[tmp].Subscribe(tagEvent, subscribe, false);
            }
        }

        /// <summary>
        /// Unsubscribe from the tag manager all the items bound to the screen tag that is changing.
        /// </summary>
        /// <param name="tag">Screen tag that is changing.</param>
        private void CompiledObject_ScreenTagChanging(string tag)
        {
            string screenTag = "";

            // Any '#' characters are stripped and exactly one leading '#' is put back, so "Tag",
            // "#Tag" and "##Tag" all end up as "#Tag". Because of this, the Contains check below
            // is always true.
            tag = "#" + tag.Replace("#", "");

            if (tag.Contains('#'))
                screenTag = GetScreenTagName(tag, true);

            // Check that the string is not null and the screen tag is not the symbol
            if (!string.IsNullOrEmpty(screenTag) && !screenTag.Equals("?????"))
            {
                // Unsubscribe all the items related to the given screen tag
                foreach (int index in GetIndexItemFromGTextList(tag))
                {
                    // Unsubscribe from Tag Manager
                    SubscribeToTagManager(screenTag, index, false);
                    // Both the tag-manager binding and the engine subscription are dropped, so
                    // neither keeps pointing at the old target once the screen tag changes.
                    SubscribeTag(_engine, false, screenTag, index, this, "");
                }
            }
        }

        /// <summary>
        /// Get screen tag.
        /// </summary>
        /// <param name="sTemp">Screen tag.</param>
        /// <param name="needHookEvent">Specify if the graphic object has to subscribe to ScreenTagChanged and ScreenTagChanging.</param>
        /// <returns>The string containing the value of the screen tag.</returns>
        public ITypeString GetScreenTag(string sTemp, bool needHookEvent)
        {
            ITypeString ret = null;
            string tag = null;

            // Inputs with or without the "._Name" suffix and the leading '#' end up in the same
            // form, e.g. "Motor1" and "#Motor1._Name" both become "#Motor1._Name".
            if (sTemp.EndsWith("._Name"))
                tag = sTemp;
            else
                tag = sTemp + "._Name";

            if (!tag.StartsWith("#"))
                tag = "#" + tag;

            if (CompiledObject == null)
                return ret;

            if (needHookEvent)
            {
                // Registration goes through a RegisterOn... method when the compiled object's type
                // has one; otherwise the handler is added directly to the event. When neither
                // exists, no handler is hooked and the lookup still runs.
                if (CompiledObject.GetType().GetMethod("RegisterOnScreenTagChanged") != null)
                {
                    CompiledObject.RegisterOnScreenTagChanged(new ScreenTagChangedHandler(CompiledObject_ScreenTagChanged));
                }
                else if (CompiledObject.GetType().GetEvent("ScreenTagChanged") != null)
                {
                    CompiledObject.ScreenTagChanged += new ScreenTagChangedHandler(CompiledObject_ScreenTagChanged);
                }

                //This event is purpose of dynamic update when chenging screen tag
                if (CompiledObject.GetType().GetMethod("RegisterOnScreenTagChanging") != null)
                { 
                    CompiledObject.RegisterOnScreenTagChanging(new ScreenTagChangingHandler(CompiledObject_ScreenTagChanging));
                }
                else if (CompiledObject.GetType().GetEvent("ScreenTagChanging") != null)
                {
                    CompiledObject.ScreenTagChanging += new ScreenTagChangingHandler(CompiledObject_ScreenTagChanging);
                }
            }

            //perform screeening
            object o = this.CompiledObject.getScreenTagValue(tag);
            // A missing value becomes an empty string, so the enumerator gets "@" and the method
            // returns null instead of throwing.
            if (o == null)
                o = "";
            string value = o.ToString();

            //perform subscribing
            GeneralTagEnumerator tsEnum = new GeneralTagEnumerator("@" + value, ParentDocument.ScreenTags.Dic);

            // Only the first token is used, and only when it parsed without error; in every other
            // case the method returns null.
            if (tsEnum.MoveNext() && tsEnum.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
            {
                ret = tsEnum.FindTag(tsEnum.Current);
            }

            tsEnum.Dispose();

            return ret;
        }

        /// <summary>
        /// Get the indexes of the combo box items bound to the given tag.
        /// </summary>
        /// <param name="tag">Tag.</param>
        /// <returns>The list of the indexes of the items related to the given tag.</returns>        
        private List<int> GetIndexItemFromGTextList(string tag)
        {
            List<int> indexList = new List<int>();
            int index = 0;

            // Indexes count the combo items first and then go on through hookedItems without
            // restarting, so a hooked entry's index is its position plus comboItems.Count.
            foreach (var item in comboItems)
            {
                if (item.AddressTag)
                {
                    // Combo item expressions are compared case-sensitively, while hooked items
                    // below are compared after upper-casing.
                    if (item.Text.Expr.Equals(tag))
                    {
                        indexList.Add(index);
                    }
                }

                index++;
            }

            foreach (var itemLabel in hookedItems)
            {
                // The part before ';' is the tag, as built by SubscribeToTagManager in the form
                // "TAG;ADDRESS".
                if (itemLabel.Key.TagName.Split(';')[0].ToUpper().Equals(tag.ToUpper()))
                {
                    indexList.Add(index);
                }

                index++;
            }

            return indexList;
        }

        void CompiledObject_ScreenTagChanged(string screenTag)
        {
            ParentDocument.CompiledObject_ScreenTagChangedDelegate(screenTag);

            // Rebuilding the list can reset the selection, so the index is saved first and
            // restored afterward; this assumes the index is still valid in the rebuilt list.
            int currentItem = comboBox.SelectedIndex;
            UpdateGComboBox();
            comboBox.SelectedIndex = currentItem;
        }
        #endregion
    }
}
