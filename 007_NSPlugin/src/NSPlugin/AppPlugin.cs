/*
 * Exposes runtime engine tags as OPC items and keeps their values in step with the engine. When a
 * client validates item ids, the matching tags are looked up through ViewerTagManager and appended
 * to Configuration.Items, so each item's handle is its index in that list. A value-change
 * subscription for the new item is then queued on the thread pool. ProcessEvent receives the
 * engine's tag events and pushes values to every handle recorded for that tag in _events. Client
 * writes are grouped into size-limited batches of property name/value pairs and sent to
 * ViewerTagManager.ChangeTagProperty. Browsing turns slash-separated manager paths into branches
 * and their tags into leaves, and every browse call rebuilds its results in the shared _itemCache
 * list.
 */
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using LibUA.COM;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using System.Collections.Concurrent;
using System.IO;
using ConfigSuite.Internationalization;
using System.Text.RegularExpressions;
using OpcUa.Host;

namespace NSPlugin
{
	/// <summary>
	/// The server derives from GenericServer and publishes the runtime tags as OPC items
	/// </summary>
	public class AppPlugin : GenericServer, IEventHandler
	{
        /// <summary>
        /// Event ids let ProcessEvent tell a value change on a subscribed tag apart from a change
        /// in a dynamic vector's size.
        /// </summary>
        private const int ValueChangeEventId = 1;
        private const int VectorSizeEventId = 4;
        /// <summary>
        /// Values of a tag's OPCACCESS property. 1 maps to WRITEABLE, 2 to READWRITEABLE, 3 hides
        /// the tag from validation and browsing, and any other value maps to READABLE.
        /// </summary>
        private const int TagAccessWrite = 1;
        private const int TagAccessReadWrite = 2;
        private const int TagAccessNone = 3;
        /// <summary>
        /// Quality passed to AddItem when a newly validated item is registered.
        /// </summary>
        private const int GoodQuality = 0xC0;
        private const int ItemNotValid = 1;
        /// <summary>
        /// Per-item error returned by WriteTagValues when the target item is read-only.
        /// </summary>
        private const int BadRightsError = unchecked((int)0xC0040006);
        /// <summary>
        /// browseType values understood by Browse: 1 returns branches and items, 2 only branches, 3
        /// only items.
        /// </summary>
        private const int BrowseFilterAll = 1;
        private const int BrowseFilterBranches = 2;
        private const int BrowseFilterItems = 3;

		/// <summary>
		/// Shared item table. Items is indexed by handle, because every add uses the current Count
		/// as the new handle, and the write, refresh and property methods all look items up by that
		/// index.
		/// </summary>
		internal static ConfigData Configuration;
		private OpcUaEngine _simEngine;
		private bool _firstTime;
        /// <summary>
        /// Scratch list that each browse call clears and then refills with distinct names before
        /// copying them into its output array.
        /// </summary>
        List<string> _itemCache;
        /// <summary>
        /// Maps an engine tag to every item handle fed by it. Only the first handle for a tag
        /// creates an engine subscription; later handles are appended, and ProcessEvent updates
        /// them all.
        /// </summary>
        Dictionary<TagKey, List<int>> _events;

        public int ServerInstancesChange(int action, int instanceHandle)
        {
            // Returns 0 only when the engine exists and its runtime is running, otherwise E_FAIL.
            // Neither argument is read.
            if (_simEngine == null)
            {
                return (int)OPCCodes.E_FAIL;
            }

            if (_simEngine.IsRunTimeRunning())
            {
                return 0;
            }
            return (int)OPCCodes.E_FAIL;
		}

		void HandleStateChange(object e)
		{
			// Subscribes an asynchronous VectorSizeEventId event to each tag returned by
			// SubscribeDynamicVectorsSizes. Any exception ends the loop and is swallowed, so tags
			// after a failing one stay unsubscribed.
			try
            {
				List<ITagProperty> tags = ViewerTagManager.SubscribeDynamicVectorsSizes(false, true);
				for (int index = 0; index < tags.Count; index++)
				{
					var tag = tags[index];
					ITagEvent evnt = _simEngine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous) as ITagEvent;
					evnt.Id = VectorSizeEventId;
					// The event carries the upper-cased tag name as a string. ProcessEvent uses
					// this string as vectorName and compares it against upper-cased item names.
					evnt.Tag = tag.Tag.ToString().ToUpper();
					evnt.Handler = this;
					tag.Subscribe(evnt, true, false);
				}
			}
			catch
            {
            }
		}

        public int RefreshItems(int[] appHandles)
        {
            // An item is set to BAD with a null value and the current time only when GetItemInfo
            // fails for its name. Items that resolve are left as they are, and the method always
            // returns 0.
            foreach (int handle in appHandles)
            {
                CacheItemInfo info = new CacheItemInfo();
                if (!HRESULTS.Failed(GetItemInfo(Configuration.Items[handle].name, out info)))
                {
                    continue;
                }                
                SetItemValue(handle, null, Convert.ToInt16(OPCQuality.BAD), DateTime.Now);                
            }
            
            return 0;
        }

        /// <summary>
        /// Validates an array of items 
        /// See for more information: https://reference.opcfoundation.org/Core/DA/v30/docs/4.2.3.2.1
        /// </summary>
        /// <param name="instanceHandle">The instance handle of the server to be validated</param>
        /// <param name="FullItemId">Full item id to be validated</param>
        /// <param name="reason">Reason for requests Browse(0), WriteItem(1), AddItem(2).</param>
        /// <param name="err">Error</param>
        /// <returns></returns>
        public int ValidateItems(int instanceHandle, string[] FullItemId, int reason, out int[] err)
        {
            // Every entry starts at 0, which means valid. Only rejected ids are later set to
            // ItemNotValid. reason and instanceHandle are not read.
            err = new int[FullItemId.Length];

            // While _firstTime is set, nothing is validated or added, and the return value is 0
            // instead of the id count.
            if (_firstTime)
            {
                return 0;
            }
            int len = FullItemId.Length;
            // A single id goes through AddSingleTag. Larger requests go through the batched lookup
            // in ValidateTags, which fetches all tags in one call.
            if (FullItemId.Length == 1)
            {
               // it is a add item
               if (!AddSingleTag(FullItemId[0]))
                {
                    err[0] = ItemNotValid;
                }
                return len;
            }
            List<int> invalidTags = new List<int>();
            // The bool returned by ValidateTags is not checked. Only the indices it collects in
            // invalidTags affect err.
            ValidateTags(FullItemId, ref invalidTags);
            foreach (int index in invalidTags)
            {
                err[index] = ItemNotValid;
            }

            return len;
        }

        /// <summary>
        /// Validate Tags if it does not found try to add the tag in the server
        /// </summary>
        /// <param name="FullItemId">List of Tags to validate &/ Add</param>
        /// <param name="invalidTags">List Invalid tags</param>
        /// <returns></returns>
        private bool ValidateTags(string[] FullItemId, ref List<int> invalidTags)
        {
            //extracts the tags and saves their names in a map so that you don't repeat the same tag
            Dictionary<string, string> tags = new Dictionary<string, string>();
            // The tag name is the part after the first dot, formatted by TagKey. For example,
            // "Srv.Area/Tank" becomes the formatted "Area/Tank". With no dot, IndexOf gives -1, so
            // Substring(0) returns the whole id and both branches produce the same name.
            foreach (string tag in FullItemId)
            {
                string aux = tag.Substring(tag.IndexOf('.') + 1);
                string tagName;
                if (tag.IndexOf('.') == -1)
                {
                    tagName = ServiceCommonTypes.Tags.TagKey.FormatTagName(tag);
                }
                else
                {
                    tagName = ServiceCommonTypes.Tags.TagKey.FormatTagName(aux);
                }
                // When two ids format to the same tag name, only the first id is kept as that
                // name's value, so the tag is looked up and added once.
                if (!tags.ContainsKey(tagName))
                {
                    tags.Add(tagName, tag);
                }
            }
            return AddTags(tags, ref invalidTags);
        }

        private bool AddTags(Dictionary<string, string> tagMap, ref List<int> invalidTags)
        {
            try
            {
                // The position of the OPCACCESS property is taken from a placeholder Integer tag.
                // Properties 0, 3 and 4 are read elsewhere in this class as value, timestamp and
                // quality.
                byte access_index = (byte)((AbstractTag)ViewerTagManager.GetFakeTag(EnumTagType.Integer.ToString())).GetPropertyIndex("OPCACCESS");
                List<byte> properties = new List<byte> { (byte)0, access_index, (byte)3, (byte)4 };

                //here we send the list of tagnames
                //there might be some issues because if there are some tags that the server engine doesn't know about
                //the tagvalues are equal null therefore we need to treat this by hand
                Dictionary<TagKey, ITagProperty> tagValues = ViewerTagManager.GetTagsProperties(tagMap.Keys.ToList(), properties);

                // index starts at -1 and is incremented first inside the try, so every pass,
                // including those that end in continue or in the catch, advances it by one entry
                // of tagMap.
                int index = -1;
                //Now we search the tags in the engine
                foreach (string name in tagMap.Keys)
                {
                    //first we check if the tags exists in the server
                    try
                    {
                        index = index + 1;
                        ITagProperty value = null;
                        ITagProperty access_tag = null;
                        TagKey key_member = new TagKey(name, 0);
                        TagKey key = new TagKey(name, access_index);

                        // A tag is rejected unless both its value and its OPCACCESS entry came
                        // back.
                        if (!tagValues.ContainsKey(key_member) || !tagValues.ContainsKey(key))
                        {
                            key_member = null;
                            key = null;
                            invalidTags.Add(index);
                            continue;
                        }
                        value = tagValues[key_member];
                        if (value == null)
                        {
                            invalidTags.Add(index);
                            continue;
                        }
                        key_member = null;
                        access_tag = tagValues[key];
                        if (access_tag == null)
                        {
                            invalidTags.Add(index);
                            continue;
                        }
                        key = null;
                        // Any access value other than TagAccessNone exposes the tag as a new item.
                        if (access_tag.ValueInt != TagAccessNone)
                        {
                            //dynamic add item
                            int newhandle = Configuration.Items.Count;
                            // The item name keeps the client's prefix and turns slashes into dots.
                            // For example, "Srv.Area/Tank" becomes "Srv.Area.Tank".
                            string itemName = tagMap[name].Replace('/', '.');

                            OPCAccess aux = OPCAccess.READABLE;
                            if (access_tag.ValueInt == TagAccessWrite)
                            {
                                aux = OPCAccess.WRITEABLE;
                            }
                            else if (access_tag.ValueInt == TagAccessReadWrite)
                            {
                                aux = OPCAccess.READWRITEABLE;
                            }

                            // The item is appended after newhandle was read from Count, so
                            // Items[newhandle] is this new item for the AddItem call below.
                            Configuration.Items.Add(
                                Configuration.NewItem(
                                    itemName,
                                    newhandle,
                                    aux,                                    
                                    value.Value,
                                    OPCQuality.GOOD
                                ));
                            AddItem(newhandle, Configuration.Items[newhandle].name, (short)aux, Configuration.Items[newhandle].Value, GoodQuality, DateTime.Now, 500);

                            // The subscription is queued, so it is made on a thread pool thread
                            // and the item may exist briefly before its engine event is attached.
                            QueueSubscription(itemName, value, true, newhandle);
                        }
                        else
                        {
                            invalidTags.Add(index);
                        }
                    }
                    catch
                    {                        
                        // A failure on one tag only marks that tag invalid, and the loop continues
                        // with the next name.
                        invalidTags.Add(index);
                    }
                }
                // This clears the caller's dictionary. Setting the parameter to null only affects
                // the local reference.
                tagMap.Clear();
                tagMap = null;
                return true;
            }
            catch
            {
                // A failure before or outside the per-tag loop returns false, and invalidTags
                // keeps whatever indices were already collected.
                return false;
            }
        }

        private bool AddSingleTag(string Fulltag)
        {
            string tagName = Fulltag;
            try
            {
                // The prefix up to the first dot is stripped only when _firstTime is not set.
                // Otherwise the full id is formatted as the tag name.
                if (!_firstTime && tagName.IndexOf('.') != -1)
                {
                    tagName = tagName.Substring(tagName.IndexOf('.') + 1);
                }
                tagName = TagKey.FormatTagName(tagName);

                List<byte> properties = new List<byte> { (byte)0, (byte)3, (byte)4 };
                byte access_index = (byte)((AbstractTag)ViewerTagManager.GetFakeTag(EnumTagType.Integer.ToString())).GetPropertyIndex("OPCACCESS");
                properties.Add(access_index);
                // The result is keyed by property index. A missing index makes the dictionary
                // lookup below throw, and the catch turns that into false.
                Dictionary<int, ITagProperty> tagValues = ViewerTagManager.GetTagProperties(tagName, properties);
                if (tagValues.Count == 0)
                {
                    return false;
                }

                ITagProperty value = tagValues[0];
                if (value == null)
                {
                    return false;
                }

                ITagProperty access_tag = tagValues[access_index];
                // A missing access property, or TagAccessNone, rejects the id, so no item is
                // created.
                if (access_tag == null || access_tag.ValueInt == TagAccessNone)
                {
                    return false;
                }

                //dynamic add item
                int newhandle = Configuration.Items.Count;
                // The item name comes from the unstripped id, while the subscription below uses
                // the stripped, formatted tag name.
                string itemName = Fulltag.Replace('/', '.');                        

                OPCAccess aux = OPCAccess.READABLE;
                if (access_tag.ValueInt == TagAccessWrite)
                {
                    aux = OPCAccess.WRITEABLE;
                }
                else if (access_tag.ValueInt == TagAccessReadWrite)
                {
                    aux = OPCAccess.READWRITEABLE;
                }

                Configuration.Items.Add(
                    Configuration.NewItem(
                        itemName,
                        newhandle,
                        aux,
                        value.Value,
                        OPCQuality.GOOD
                    ));
                AddItem(newhandle, Configuration.Items[newhandle].name, (short)aux, Configuration.Items[newhandle].Value, GoodQuality, DateTime.Now, 500);

                QueueSubscription(tagName, value, true, newhandle);

                return true;
            }
            catch
            {
                return false;
            }
        }

        private void QueueSubscription(string Fulltag, ITagProperty value, bool subscribe, int ctr)
        {
            // SubscribeTag reads this array by position (1 is the property, 2 the subscribe flag,
            // 3 the handle), so the order here must match. Element 0 is not read there.
            object[] state = new object[] {Fulltag, value, subscribe, ctr};
            ThreadPool.QueueUserWorkItem(SubscribeTag, state);
        }

        void SubscribeTag(object state)
        {
            // Runs on a thread pool thread. Every exception, including a bad state layout, is
            // swallowed.
            if (state == null)
            {
                return;
            }
            try
            {
                object[] m_state = state as object[];
                ITagProperty the_prop = (ITagProperty)m_state[1];
                // If the tag already has an engine subscription, the handle is only added to its
                // list, so one engine event updates several items.
                if (_events.ContainsKey(the_prop.Tag as TagKey))
                {
                    _events[the_prop.Tag as TagKey].Add((int)m_state[3]);
                    return;
                }
                // First handle for this tag: an asynchronous ValueChangeEventId event is created
                // with this instance as handler, and the tag is recorded in _events with this
                // handle.
                ITagEvent the_event = _simEngine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous) as ITagEvent;
                the_event.Id = ValueChangeEventId;
                the_event.Tag = the_prop.Tag;
                the_event.Handler = this;
                the_event.Info = null;
                the_prop.Subscribe(the_event, (bool)m_state[2], false);
                _events.Add(the_prop.Tag as TagKey, new List<int>() { (int)m_state[3] });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Write to an array of items
        /// </summary>
        /// <param name="instanceHandle">Instance Handle of the server in which to write the items</param>
        /// <param name="values">items to write plus their value</param>
        /// <param name="errors">Write results</param>
        /// <returns></returns>
        public int WriteItems(int instanceHandle, DeviceItemValue[] values, out int[] errors)
        {
            // Per-item results come back in errors. The call itself always reports S_OK.
            // instanceHandle is not read.
            errors = null;
            WriteTagValues(values, out errors);
            return (int)OPCCodes.S_OK;
        }

        private DeviceItemValue[] RemoveDuplicateItems(DeviceItemValue[] items)
        {
            // Writes are compared by the part of the item name after the first dot. For example,
            // "A.T1" and "B.T1" both reduce to "T1", and the later one is dropped.
            Dictionary<string, string> tags = new Dictionary<string, string>();
            for (int i = 0; i < items.Length; i++)
            {
                int hn = items[i].Handle;
                string tag = Configuration.Items[hn].name;
                string aux = tag;
                if (tag.IndexOf('.') != -1)
                {
                    aux = tag.Substring(tag.IndexOf('.') + 1);
                }
                if (tags.ContainsKey(aux))
                {
                    // Dropping a duplicate nulls the caller's array slot in place. WriteTagValues
                    // relies on this and ignores the returned reference.
                    items[i] = null;
                    continue;
                }
                tags.Add(aux, aux);
            }
            tags.Clear();
            tags = null;
            return items;
        }

        private void WriteTagValues(DeviceItemValue[] items, out int[] errors)
        {
            // Duplicates must be nulled before the loop, because Dictionary.Add below throws on a
            // repeated property name.
            errors = new int[items.Length];
            RemoveDuplicateItems(items);
            int size = 0;
            Dictionary<string, object> tagPropertieArray = new Dictionary<string, object>();
            int i = 0;
            while (i < items.Length)
            {
                // Each slot is first marked S_OK. Nulled duplicates therefore report success
                // without being written.
                errors[i] = (int)OPCCodes.S_OK;
                if (items[i] == null)
                {
                    i++;
                    continue;
                }
                int handle = items[i].Handle;
                // Read-only items are refused with BadRightsError and contribute nothing to the
                // batch.
                if (Configuration.Items[handle].itemDefs.accRight == OPCAccess.READABLE)
                {
                    errors[i] = BadRightsError;
                    i++;
                    continue;
                }
                string name = Configuration.Items[handle].name;
                string aux = name;
                if (name.IndexOf('.') != -1)
                {
                    aux = name.Substring(name.IndexOf('.') + 1);
                }
                // Each write becomes "<tag>.Value", plus "<tag>.Quality" and "<tag>.Timestamp"
                // only when those fields are flagged as specified.
                string valueName = aux + "." + "Value";
                string qualityName = aux + "." + "Quality";
                string timestampName = aux + "." + "Timestamp";
                tagPropertieArray.Add(valueName, items[i].Value);
                // Estimated item size: two bytes per character of each property name plus the
                // object size of each value, with 2 added for a quality. For example, "T1.Value"
                // adds 16 plus the value's size.
                int itemSize = valueName.Length * 2 + ServiceCommonTypes.Helpers.ServiceHelpers.GetObjectSize(items[i].Value);
                if (items[i].QualitySpecified)
                {
                    tagPropertieArray.Add(qualityName, items[i].Quality);
                    itemSize = itemSize + qualityName.Length * 2 + 2;
                }
                if (items[i].TimestampSpecified)
                {
                    tagPropertieArray.Add(timestampName, items[i].Timestamp);
                    itemSize = itemSize + timestampName.Length * 2 + ServiceCommonTypes.Helpers.ServiceHelpers.GetObjectSize(items[i].Timestamp);
                }

                // An item larger than the limit goes alone in a batch of its own.
                if (size == 0 || size + itemSize < 1500000)
                {
                    // i advances only when the item is accepted into the current batch.
                    size = size + itemSize;
                    i++;
                    continue;
                }

                // the batch is full: send it without the current item and start a new one with it
                tagPropertieArray.Remove(valueName);
                // Removing a quality or timestamp name that was never added does nothing, so one
                // path serves every combination.
                tagPropertieArray.Remove(qualityName);
                tagPropertieArray.Remove(timestampName);
                ViewerTagManager.ChangeTagProperty(tagPropertieArray);
                tagPropertieArray = new Dictionary<string, object>();
                // i is not advanced, so the same item is processed again. It is re-added to the
                // new, empty dictionary and accepted because size is 0.
                size = 0;
            }
            // Sends the last batch. This also runs when every item was skipped, in which case the
            // dictionary is empty.
            ViewerTagManager.ChangeTagProperty(tagPropertieArray);
        }

        public int WriteItems(DeviceItemValue[] values, out int[] errors)
        {
            // Overload without an instance handle; it passes 0.
            return WriteItems(0, values, out errors);
        }

        /// <summary>
        /// Query all properties available from an item
        /// </summary>
        /// <param name="ItemHandle">Item of which to query the properties</param>
        /// <param name="numProp">Number of available properties for the item</param>
        /// <param name="IDs">Array of available property IDs</param>
        /// <param name="Names">Array of available property names</param>
        /// <param name="Descriptions">Array of available property descriptions</param>
        /// <param name="Values">Numeric property IDs</param>
        /// <returns></returns>
        public int QueryProperties(int ItemHandle, out int numProp, out int[] IDs, out string[] Names, out string[] Descriptions, out object[] Values)
        {
            // An item with no properties returns 1 and null arrays. Otherwise the arrays hold id,
            // name, description and value in the order of the item's property list.
            if (Configuration.Items[ItemHandle].itemDefs.properties.Count == 0)
            {
                numProp = 0;
                IDs = null;
                Names = null;
                Descriptions = null;
                Values = null;
                return 1;
            }
            numProp = Configuration.Items[ItemHandle].itemDefs.properties.Count;
            IDs = new int[numProp];
            Names = new string[numProp];
            Descriptions = new string[numProp];
            Values = new object[numProp];

            for (int p = 0; p < numProp; p++)
            {
                IDs[p] = Configuration.Items[ItemHandle].itemDefs.properties[p].id;
                Names[p] = Configuration.Items[ItemHandle].itemDefs.properties[p].name;
                Descriptions[p] = Configuration.Items[ItemHandle].itemDefs.properties[p].descr;
                Values[p] = Configuration.Items[ItemHandle].itemDefs.properties[p].val;
            }

            return (int)OPCCodes.S_OK;
        }

        /// <summary>
        /// Get a specific property value by property ID
        /// </summary>
        /// <param name="ItemHandle"></param>
        /// <param name="pID"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public int GetPropertyValue(int ItemHandle, int pID, out object Value)
        {
            // Value stays null unless a property id matches. The first property with the requested
            // id wins, and an unknown id returns DA_E_INVALID_PID.
            Value = null;
            if (Configuration.Items[ItemHandle].itemDefs.properties == null)	//just to be sure :-)
            {
                return 1;
            }
            int numberOfProperties = Configuration.Items[ItemHandle].itemDefs.properties.Count;

            for (int i = 0; i < numberOfProperties; i++)
            {
                if (pID == Configuration.Items[ItemHandle].itemDefs.properties[i].id)
                {
                    Value = Configuration.Items[ItemHandle].itemDefs.properties[i].val;
                    return 0;
                }
            }

            return ((int)OPCCodes.DA_E_INVALID_PID);
        }

        /// <summary>
        /// When a tag event triggers the event handler
        /// </summary>
        /// <param name="ev"></param>
        public void ProcessEvent(IEvent ev)
        {
            try
            {
                // Any exception in the value-change path, including one from a non-tag event, is
                // swallowed by the outer catch.
                ITagEvent evnt = ev as ITagEvent;
                if (evnt.Id == VectorSizeEventId)
                {
                    try
                    {
                        string vectorName = evnt.Tag.ToString();
                        // Property 0 of the vector tag holds its current size.
                        ITagProperty vectorSize = ViewerTagManager.GetTagProperty(vectorName, 0, false);
                        if (vectorSize == null)
                        {
                            return;
                        }

                        // Selects items whose name part after the first dot, upper-cased, starts
                        // with the vector name and holds an index. For example, "Srv.VEC[3]"
                        // matches vector "VEC".
                        List<ItemData> vectorItems = Configuration.Items.Cast<ItemData>()
                            .Where(item => item.name.Split('.')[1].ToUpper().StartsWith(vectorName) && item.name.Split('.')[1].ToUpper().Contains("["))
                            .ToList();

                        //elements beyond the new size become bad
                        foreach (ItemData item in vectorItems)
                        {
                            int index = -1;
                            // The element index is the text between the first '[' and the
                            // following ']'.
                            int.TryParse(item.name.Split(new char[] { '[', ']' })[1], out index);
                            if (index <= -1)
                            {
                                continue;
                            }
                            // Elements at or beyond the new size turn BAD and are pushed with
                            // their old value. For example, with size 5, "VEC[5]" and "VEC[7]" go
                            // bad while "VEC[4]" does not.
                            if ((ScriptVar)index >= vectorSize.ValueScript)
                            {
                                item.Quality = OPCQuality.BAD;
                                SetItemValue(item.handle, item.Value, Convert.ToInt16(item.Quality), item.Timestamp);
                            }
                        }

                        // Member subscriptions are cleared before the members are listed again.
                        // Entries come back as "name;0", which is the form tested below.
                        ViewerTagManager.ClearTagMembersSubscription(vectorName);
                        string[] members = ViewerTagManager.GetTagValues(vectorName, "");
                        if (members.Length == 0)
                        {
                            return;
                        }

                        //existing elements are subscribed again and refreshed
                        foreach (ItemData item in vectorItems)
                        {
                            string memberName = item.name.Substring(item.name.IndexOf('.') + 1);
                            // Only elements still present in the vector are refreshed.
                            if (!members.Contains(string.Format("{0};{1}", memberName, 0)))
                            {
                                continue;
                            }
                            memberName = TagKey.FormatTagName(memberName);
                            List<byte> memberProperties = new List<byte> { (byte)0, (byte)3, (byte)4 };
                            Dictionary<int, ITagProperty> memberValues = ViewerTagManager.GetTagProperties(memberName, memberProperties);
                            if (memberValues.Count == 0)
                            {
                                // An empty property result for one member ends the whole handler,
                                // so later elements are skipped in this event.
                                return;
                            }
                            ITagProperty memberValue = memberValues[0];
                            ITagProperty memberTime = memberValues[3];
                            ITagProperty memberQuality = memberValues[4];
                            // Goes through the same queued path as newly added items. If the
                            // member tag is already in _events, the handle is appended to its
                            // list.
                            QueueSubscription(item.name, memberValue, true, item.handle);

                            // The value is pushed only when the value text, quality or timestamp
                            // differs from the cached item. The cached quality is then recorded as
                            // GOOD.
                            if (item.Value.ToString() != memberValue.ValueString
                                || Convert.ToInt16(item.Quality) != memberQuality.ValueInt
                                || item.Timestamp != memberTime.ValueDateTime)
                            {
                                SetItemValue(item.handle, memberValue.Value, Convert.ToInt16(memberQuality.Value), memberTime.ValueDateTime);
                                item.Timestamp = memberTime.ValueDateTime;
                                item.Quality = OPCQuality.GOOD;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures in vector handling are logged, unlike value-change failures,
                        // which are swallowed.
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(ex, "PHIOPCServer.ProcessEvent"));
                    }
                    return;
                }

                TagKey key = evnt.Tag as TagKey;
                List<byte> properties = new List<byte> { (byte)0, (byte)3, (byte)4 };
                // Value, timestamp and quality are read fresh by the tag's name rather than taken
                // from the event.
                Dictionary<Int32, ITagProperty> tagValues = ViewerTagManager.GetTagProperties(key.Name, properties);
                if (tagValues.Count == 0)
                {
                    return;
                }

                ITagProperty value = tagValues[0];
                ITagProperty write_time = tagValues[3];
                ITagProperty quality = tagValues[4];

                // If any of the three properties is missing, a localized message with the tag name
                // is logged and no item is updated.
                if (value == null || write_time == null || quality == null)
                {
                    string message = ConfigSuite.Internationalization.StringTable.OPCServer_ProcesseEventError;                        
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, string.Format(message, key.Name));
                    return;
                }

                // Every handle recorded for this tag receives the same value, quality and
                // timestamp.
                if (_events.ContainsKey(key))
                {
                    //write device
                    foreach (int ctr in _events[key])
                    {
                        SetItemValue(ctr, value.Value, Convert.ToInt16(quality.Value), write_time.ValueDateTime);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Change the browse branch
        /// </summary>
        /// <param name="dwBrowseDirection"></param>
        /// <param name="Position"></param>
        /// <param name="currBranch"></param>
        /// <returns></returns>
        public int BrowseChangePosition(int dwBrowseDirection, string Position, ref string currBranch)
        {
            // Moving up with no position clears _firstBrowse and jumps straight to the root, not
            // one level up. It fails only when the branch is already the root.
            if (dwBrowseDirection == (uint)OPCCodes.OPC_BROWSE_UP && string.IsNullOrEmpty(Position))
            {
                _firstBrowse = false;
                if (currBranch == "")
                {
                    return (int)OPCCodes.E_FAIL;
                }
                else
                {
                    currBranch = "";
                    return 0;
                }
            }

            // An empty position in any other direction also resets to the root.
            if (Position == null || Position == "")
            {
                currBranch = "";
                return 0;
            }

            // Moving up with a position leaves the branch unchanged.
            if (dwBrowseDirection == (uint)OPCCodes.OPC_BROWSE_UP)
            {
                return 0;
            }

            // Going down appends with a dot, except at the root or while _firstBrowse is still
            // set, where the position replaces the branch. For example, "Area" then "Tank" gives
            // "Area.Tank".
            if (currBranch == "" || _firstBrowse)
            {
                currBranch = Position;
            }
            else
            {
                currBranch += "." + Position;
            }

            return 0;
        }
		/// <summary>
		/// True from construction until the first upward move with an empty position. Until then,
		/// each downward move replaces the current branch.
		/// </summary>
		private bool _firstBrowse;
		/// <summary>
		/// Browseing function to return ItemIDs
		/// </summary>
		/// <param name="BrowseType"></param>
		/// <param name="FilterCriteria"></param>
		/// <param name="DataTypeFilter"></param>
		/// <param name="AccessRightsFilter"></param>
		/// <param name="currBranch"></param>
		/// <param name="NrItems"></param>
		/// <param name="ItemIDs"></param>
		/// <returns></returns>
		public int BrowseItemIDs(int BrowseType, string FilterCriteria, Type DataTypeFilter, int AccessRightsFilter, string currBranch, out int NrItems, out string[] ItemIDs)
        {
            NrItems = 0;
            ItemIDs = null;
            _itemCache.Clear();
            // Manager names use slashes, so the dotted branch is converted before matching.
            string branch = currBranch.Replace('.', '/');

            // At the root only branch requests return anything. They return the first path segment
            // of each manager, without duplicates. For example, "Area/Tank", "Area/Pump" and
            // "Line" give "Area" and "Line".
            if (currBranch.Length == 0)
            {
                if (BrowseType != (int)OPC_BROWSE_TYPE.OPC_BRANCH)
                {
                    return 0;
                }
                string[] managers = ViewerTagManager.GetManagers();
                foreach (string manager in managers)
                {
                    string name = manager;
                    if (manager.Contains('/'))
                    {
                        name = manager.Substring(0, manager.IndexOf('/'));
                    }
                    if (!_itemCache.Contains(name))
                    {
                        _itemCache.Add(name);
                    }
                }
                ItemIDs = new string[_itemCache.Count];
                foreach (string name in _itemCache)
                {
                    ItemIDs[NrItems] = name;
                    NrItems = NrItems + 1;
                }
                return 0;
            }

            // A branch that names a manager lists that manager's tags as leaves.
            if (ViewerTagManager.IsManagerValid(branch.ToUpper()) && BrowseType == (int)OPC_BROWSE_TYPE.OPC_LEAF)
            {
                IList<string> aux = ViewerTagManager.RetrieveTagsNameByManager(branch.ToUpper(), true);
                if (aux == null || aux.Count <= 0)
                {
                    return 0;
                }
                //if it is a server error the first entry of the browser contains
                //the error
                if (aux[0].ToUpper().Equals(ConfigSuite.Internationalization.StringTable.ViewerTagManager_EngineError.ToUpper()))
                {
                    return 0;
                }

                // The array is sized for every tag. Tags filtered out leave trailing null slots,
                // and NrItems counts only the filled ones.
                ItemIDs = new string[aux.Count];
                byte access_index = (byte)((AbstractTag)ViewerTagManager.GetFakeTag(EnumTagType.Integer.ToString())).GetPropertyIndex("OPCACCESS");
                List<byte> properties = new List<byte> { access_index };
                List<string> tagNames = new List<string>();
                List<string> formattedNames = new List<string>();
                foreach (string s in aux)
                {
                    tagNames.Add(s);
                    formattedNames.Add(TagKey.FormatTagName(s));
                }
                Dictionary<TagKey, ITagProperty> tagValues = ViewerTagManager.GetTagsProperties(formattedNames, properties);
                if (tagValues.Count == 0)
                {
                    return 0;
                }

                foreach (string s in tagNames)
                {
                    TagKey key = new TagKey(s, access_index);
                    if (!tagValues.ContainsKey(key))
                    {
                        continue;
                    }
                    ITagProperty access_tag = tagValues[key];
                    // Tags without an access entry, or marked TagAccessNone, are hidden from
                    // clients.
                    if (access_tag == null || access_tag.ValueInt == TagAccessNone)
                    {
                        continue;
                    }
                    // The leaf name is the part after the last slash.
                    if (s.LastIndexOf('/') == -1)
                    {
                        ItemIDs[NrItems] = s;
                    }
                    else
                    {
                        ItemIDs[NrItems] = s.Substring(s.LastIndexOf('/') + 1);
                    }
                    NrItems = NrItems + 1;
                }
                return 0;
            }

            // Any other branch must exist as a folder under Paths.TagsPath, with dots turned into
            // path separators. Otherwise the result is empty.
            string dir = Path.Combine(Paths.TagsPath, currBranch.Replace(".", "\\"));
            if (dir.Length <= 0 || !Directory.Exists(dir))
            {
                return (int)OPCCodes.S_OK;
            }

            if (BrowseType != (int)OPC_BROWSE_TYPE.OPC_BRANCH)
            {
                return 0;
            }

            string[] subManagers = ViewerTagManager.GetManagers();
            foreach (string manager in subManagers)
            {
                if (!manager.Contains(branch) || !manager.Contains('/') || branch.Length >= manager.Length)
                {
                    continue;
                }
                // The child name is the first segment after the branch. For example, branch "Area"
                // and manager "Area/Tank/Sub" give "Tank".
                string rest = manager.Substring(branch.Length + 1);
                string name = rest;
                if (rest.IndexOf('/') != -1)
                {
                    name = rest.Substring(0, rest.IndexOf('/'));
                }
                if (!_itemCache.Contains(name))
                {
                    _itemCache.Add(name);
                }
            }
            ItemIDs = new string[_itemCache.Count];
            foreach (string name in _itemCache)
            {
                ItemIDs[NrItems] = name;
                NrItems = NrItems + 1;
            }
            return 0;
        }

        /// <summary>
        /// Given an itemname and a current branch construct the full item id
        /// </summary>
        /// <param name="ItemName"></param>
        /// <param name="currBranch"></param>
        /// <param name="FullItemID"></param>
        /// <returns></returns>
        public int BrowseGetFullItemID(string ItemName, string currBranch, out string FullItemID)
        {
			// With a dotted branch, the last segment is dropped before the item is appended. For
			// example, "Area.Tank" and "Level" give "Area.Level". An undotted branch is kept
			// whole, and an empty branch returns the item name alone.
			if (currBranch != ""  && currBranch.Contains('.'))
			{
                FullItemID = currBranch.Replace('/', '.').Substring(0, currBranch.LastIndexOf('.')) + "." + ItemName;
            }
            else  if (currBranch != "")
            {
				FullItemID = currBranch.Replace('/', '.') + "." + ItemName;
			}
            else
            {
				FullItemID = ItemName;
            }

			return (int)OPCCodes.S_OK;
        }

        /// <summary>
		/// The Browse function allows the client to discover the tags that are available on a server.
        ///  - You can use the maxElements to filter the number of results.
        ///  - Use continuationPoint to get the next batch of results.
        ///  - When continuationPoint is empty string, 
        ///     the server will pass the first batch of results (“first” according to what the server finds suitable, so there is no need to “sort” or searching help)
        ///  - The browsing function should return the names of leafs (if they match BrowseType), or the names of branches if branches is the thing you are looking for.
        ///  - If there is a branch object on the level we are doing the browsing, but we are searching for leaf, it should return only that object’s leafs.
        /// </summary>
        /// <param name="branch"></param>
        /// <param name="maxElements"></param>
        /// <param name="browseType"></param>
        /// <param name="nameFilter"></param>
        /// <param name="vendorFilter"></param>
        /// <param name="continuationPoint"></param>
        /// <param name="numNodes"></param>
        /// <param name="nodes"></param>
        /// <returns></returns>
        public int Browse(string branch, int maxElements, int browseType, string nameFilter, string vendorFilter, ref string continuationPoint, out int numNodes, out BrowseNodeInfo[] nodes)
        {
            _itemCache.Clear();
            numNodes = 0;
            // The incoming point is kept in lastPoint and the output is reset, so an empty
            // continuationPoint on return means nothing is left.
            string lastPoint = continuationPoint;
            continuationPoint = string.Empty;

            if (string.IsNullOrEmpty(branch))
            {
                // The root holds only branches. An items-only request returns 1 with no nodes.
                if (browseType != BrowseFilterAll && browseType != BrowseFilterBranches)
                {
                    nodes = new BrowseNodeInfo[0];
                    numNodes = nodes.Length;
                    return 1;
                }

                string[] managers = ViewerTagManager.GetManagers();
                foreach (string s in managers)
                {
                    string name = s;
                    if (s.Contains('/'))
                    {
                        name = s.Substring(0, s.IndexOf('/'));
                    }
                    if (!_itemCache.Contains(name))
                    {
                        _itemCache.Add(name);
                    }
                }

                // The array holds at most maxElements nodes. When fewer entries match, the
                // trailing slots stay null.
                nodes = new BrowseNodeInfo[Math.Min(maxElements, _itemCache.Count)];
                foreach (var n in _itemCache)
                {
                    // When resuming, entries are skipped until the one equal to the continuation
                    // point, which is then included. If that point is never found, nothing is
                    // returned.
                    if (!string.IsNullOrEmpty(lastPoint))
                    {
                        if (lastPoint != n)
                        {
                            continue;
                        }
                        lastPoint = null;
                    }
                    if (!MatchesFilter(n, nameFilter))
                    {
                        continue;
                    }
                    // The first entry that does not fit becomes the continuation point. For
                    // example, with five branches and maxElements 2, the first call returns two
                    // branches and points at the third, and the next call starts there.
                    if (numNodes >= maxElements)
                    {
                        // Must set continuationPoint. We set it to the first item not returned
                        continuationPoint = n;
                        return 0;
                    }
                    BrowseNodeInfo node = new BrowseNodeInfo();
                    node.Name = n;
                    node.ItemID = n;
                    // Flags 1 marks a branch node and 2 a leaf node.
                    node.Flags = 1;
                    nodes[numNodes] = node;
                    numNodes++;
                }
                return 0;
            }

            branch = branch.Replace(".", "/");

            // A branch that is not a manager is treated as a folder, and its nodes are managers
            // whose paths start with it.
            if (!ViewerTagManager.IsManagerValid(branch.ToUpper()))
            {
                if (browseType != BrowseFilterAll && browseType != BrowseFilterBranches)
                {
                    nodes = new BrowseNodeInfo[0];
                    numNodes = nodes.Length;
                    return 1;
                }

                List<string> subManagers = new List<string>();
                foreach (string name in ViewerTagManager.GetManagers())
                {
                    if (name.StartsWith(branch + "/"))
                    {
                        subManagers.Add(name);
                    }
                }

                nodes = new BrowseNodeInfo[Math.Min(maxElements, subManagers.Count)];
                foreach (string manager in subManagers)
                {
                    // The remainder after the branch is used as is, so deeper levels stay in the
                    // name. For example, "Area/Tank/Sub" under "Area" yields "Tank/Sub".
                    string n = manager.Substring(branch.Length + 1);
                    if (!MatchesFilter(n, nameFilter))
                    {
                        continue;
                    }
                    // The item id joins the branch, which still uses slashes, to the child with a
                    // dot. For example, "Area" and "Tank" give "Area.Tank".
                    string fullName = branch + "." + n;
                    if (!string.IsNullOrEmpty(lastPoint))
                    {
                        if (lastPoint != fullName)
                        {
                            continue;
                        }
                        lastPoint = null;
                    }
                    if (numNodes >= maxElements)
                    {
                        continuationPoint = fullName;
                        return 0;
                    }
                    BrowseNodeInfo node = new BrowseNodeInfo();
                    node.Name = n;
                    node.ItemID = fullName;
                    node.Flags = 1;
                    nodes[numNodes] = node;
                    numNodes++;
                }
                return 0;
            }

            // A manager branch holds only items, so a branches-only request returns 1 with no
            // nodes.
            if (browseType != BrowseFilterAll && browseType != BrowseFilterItems)
            {
                nodes = new BrowseNodeInfo[0];
                numNodes = nodes.Length;
                return 1;
            }

            IList<string> aux = ViewerTagManager.RetrieveTagsNameByManager(branch.ToUpper(), true);
            if (aux == null || aux.Count <= 0)
            {
                nodes = new BrowseNodeInfo[0];
                numNodes = nodes.Length;
                return 1;
            }

            //if it is a server error the first entry of the browser contains
            //the error
            if (aux[0].ToUpper().Equals(ConfigSuite.Internationalization.StringTable.ViewerTagManager_EngineError.ToUpper()))
            {
                nodes = new BrowseNodeInfo[0];
                numNodes = nodes.Length;
                return 1;
            }

            nodes = new BrowseNodeInfo[Math.Min(maxElements, aux.Count)];
            foreach (string tagname in aux)
            {
                var name = TagKey.FormatTagNameNormalCase(tagname);
                if (!MatchesFilter(name, nameFilter))
                {
                    continue;
                }
                string fullName;
                // The leaf's item id is built by BrowseGetFullItemID from the dotted branch and
                // the normal-case tag name. Continuation points compare against this id.
                BrowseGetFullItemID(name, branch.Replace("/", "."), out fullName);
                if (!string.IsNullOrEmpty(lastPoint))
                {
                    if (lastPoint != fullName)
                    {
                        continue;
                    }
                    lastPoint = null;
                }
                if (numNodes >= maxElements)
                {
                    continuationPoint = fullName;
                    return 0;
                }
                BrowseNodeInfo node = new BrowseNodeInfo();
                node.Name = name;
                node.ItemID = fullName;
                node.Flags = 2;
                nodes[numNodes] = node;
                numNodes++;
            }

            return (int)OPCCodes.S_OK;
		}

        private bool MatchesFilter(string name, string filter)
        {
            // An empty filter matches everything. A filter with '*' is a wildcard pattern. Any
            // other filter needs an exact, case-sensitive match.
            if (string.IsNullOrEmpty(filter))
            {
                return true;
            }
            else if (filter.Contains("*"))
            {
                return Regex.IsMatch(name, wildcardToRegex(filter));
            }
            return filter.Equals(name);
        }

        private static string wildcardToRegex(object pattern)
        {
            // The pattern is escaped, then each escaped '*' becomes ".*", and the result is
            // anchored at both ends. For example, "Tank*" becomes "^Tank.*$", and every other
            // character matches literally.
            return "^" + Regex.Escape((string)pattern).Replace("\\*", ".*") + "$";
        }

        public AppPlugin()
        {
            // Both collections are created here. _firstBrowse starts true, so the first downward
            // browse replaces the branch instead of appending to it.
            _itemCache = new List<string>();
            _events = new Dictionary<TagKey, List<int>>();
            _firstBrowse = true;
        }
    }
}
