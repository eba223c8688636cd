/*
 * Finds tag references in this recipe document, can rename them in place, supplies the items shown
 * in the logical object view, and keeps a static, thread-safe event that asks the UI to refresh
 * grids for a tag. GetTagReferences checks the two trigger tags first, then each recipe item, then
 * each smart item, and saves once at the end if anything was renamed. The logical object methods
 * show either smart items or recipe items, depending on _TypeIndex. Subscribers are added through
 * a compare-and-swap loop, and OnUpdateMTVDynamic calls every subscriber with the tag name.
 */
using Editors;
using RecipeEditor.Objects.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Windows.Threading;
using Kernel.Messages;
using WPFHelpers;

namespace RecipeEditor
{
    public partial class RecipeDocument : AbstractDocument, Kernel.Tag.IReferencedObject
    {
        #region Public Methods
        /// <summary>
        /// Returns every match found, in search order. When replace is true, a match overwrites the
        /// whole field with newName rather than only the matched text.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> messageDataList = new List<MessageData>();
            bool changed = false;
            int m_InitialIndex = 0;

            // SearchTags reports a match by adding to messageDataList, so a count higher than this
            // snapshot means the value just checked matched.
            m_InitialIndex = messageDataList.Count;
            // Trigger tags are searched with a leading '@' unless they already contain one; for
            // example "Start" is searched as "@Start", while "x@y" is searched as it is.
            SearchTags(searchEntry,
                       this.TriggerSave.Contains('@') ? this.TriggerSave : String.Concat("@", this.TriggerSave),
                       messageDataList, GetEditorReference("TriggerSave"), isCaseSensitive, isMatchWholeWord,
                       -1, -1, -1, -1, -1, -1, -1);
            if (messageDataList.Count > m_InitialIndex)
            {
                if (replace)
                {
                    changed = true;
                    this.TriggerSave = newName;
                    m_InitialIndex = messageDataList.Count;
                }
            }
            m_InitialIndex = messageDataList.Count;
            SearchTags(searchEntry,
                       this.TriggerLoad.Contains('@') ? this.TriggerLoad : String.Concat("@", this.TriggerLoad),
                       messageDataList, GetEditorReference("TriggerLoad"), isCaseSensitive, isMatchWholeWord,
                       -1, -1, -1, -1, -1, -1, -1);
            if (messageDataList.Count > m_InitialIndex)
            {
                if (replace)
                {
                    changed = true;
                    this.TriggerLoad = newName;
                    m_InitialIndex = messageDataList.Count;
                }
            }

            // Each recipe item gets the document-level reference, and its Line is filled in below
            // once a match is known.
            foreach (RcpItem recipeItem in this.RecipeItems)
            {
                m_InitialIndex = messageDataList.Count;
                SearchTags(searchEntry, recipeItem.TagName, messageDataList, GetEditorReference(), isCaseSensitive, isMatchWholeWord,
                            -1, -1, -1, -1, -1, -1, -1);
                if (messageDataList.Count > m_InitialIndex)
                {
                    if (replace)
                    {
                        changed = true;
                        recipeItem.TagName = newName;
                        m_InitialIndex = messageDataList.Count;
                    }
                    // we omit GetEditorReference(recipeItem.TagName) because we provide the next most useful index.  
                    ((RecipeEditorReference)(messageDataList[messageDataList.Count - 1].m_Reference)).Line = RecipeItems.IndexOf(recipeItem); 
                }
            }

            // Smart items build their reference from the item's own tag with the "SmartItem" info,
            // not from the document name.
            for (int i = 0; i < this.SmartConfig.SmartItems.Count; i++)
            {
                m_InitialIndex = messageDataList.Count;
                SearchTags(searchEntry,
                            SmartConfig.SmartItems[i].Tag, messageDataList,
                            GetEditorReference(SmartConfig.SmartItems[i].Tag, "SmartItem"),
                            isCaseSensitive, isMatchWholeWord, -1, -1, -1, -1, -1, -1, -1);
                if (messageDataList.Count > m_InitialIndex)
                {
                    if (replace)
                    {
                        changed = true;
                        SmartConfig.SmartItems[i].Tag = newName;
                        m_InitialIndex = messageDataList.Count;
                    }
                }
            }

            // The save runs only once, after all replacements, and only if at least one field was
            // overwritten. Dispatcher.Invoke runs DoSave on the calling thread's dispatcher and
            // waits for it to finish before the list is returned.
            if (changed)
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(DoSave));
            }

            return messageDataList;
        }

        public override IList<object> getLogicalObjects()
        {
            List<object> logicalObjects = new List<object>();

            // When _TypeIndex is 1, only smart items are listed. Otherwise only recipe items are
            // listed. The two kinds are never mixed.
            if (_TypeIndex == 1)
            {
                foreach (SmartItem recipeItem in this._SmartConfig.SmartItems)
                {
                    // Items whose tag is null or empty are left out, so they never appear as
                    // logical objects.
                    if (recipeItem.Tag != null && !String.IsNullOrEmpty(recipeItem.Tag))
                        logicalObjects.Add(recipeItem);
                }            
            }
            else
            {
                foreach (RcpItem recipeItem in this.RecipeItems)
                {
                    if (recipeItem.TagName != null && !String.IsNullOrEmpty(recipeItem.TagName))
                        logicalObjects.Add(recipeItem);
                }
            }
            return logicalObjects;
        }

        /// <summary>
        /// Returns the tag of a smart item or recipe item; any other object, including null, gives
        /// an empty string.
        /// </summary>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            if (logicalObject is SmartItem)
                return ((SmartItem)logicalObject).Tag;
            if (logicalObject is RcpItem)
                return ((RcpItem)logicalObject).TagName;
            return "";
        }

        /// <summary>
        /// Anything that is not a SmartItem, null included, gets the recipe item icon.
        /// getLogicalObjectIconUri uses the same rule, so the icon and its URI always agree.
        /// </summary>
        public override object getLogicalObjectIcon(object logicalObject)
        {
            if (logicalObject is SmartItem)
                return Res.LoadBmpPackedImage("/Icons/AnchorItem.ico", "RecipeEditor");
            return Res.LoadBmpPackedImage("/Icons/recipeItem.ico", "RecipeEditor");
        }

        public override System.Uri getLogicalObjectIconUri(object logicalObject)
        {
            if (logicalObject is SmartItem)
                return Res.GetBmpPackedImageUri("/Icons/AnchorItem.ico", "RecipeEditor");
            return Res.GetBmpPackedImageUri("/Icons/recipeItem.ico", "RecipeEditor");
        }
        /// <summary>
        /// Builds a reference named after this document, with no extra info.
        /// </summary>
        public override EditorReference GetEditorReference()
        {
            return new RecipeEditorReference(Name);
        }

        public EditorReference GetEditorReference(string info)
        {
            return new RecipeEditorReference(Name, info);
        }

        /// <summary>
        /// The Name parameter hides the document's Name property, so the reference carries the
        /// caller's name; smart item matches use this to pass their tag.
        /// </summary>
        public EditorReference GetEditorReference(string Name, string info)
        {
            return new RecipeEditorReference(Name, info);
        }

        #endregion Public Methods


        #region Events
        /// <summary>
        /// Lets the UI code update the MTV grids of a dynamic vector tag.
        /// </summary>
        public delegate void UpdateMTVDynamicHandler(string tagName);

        /// <summary>
        /// Custom accessors replace the event's field without taking a lock: each pass combines the
        /// delegate it read, and CompareExchange stores the result only if the field still holds
        /// that delegate. If another thread changed it in between, the loop reads again and
        /// retries, so neither change is lost.
        /// </summary>
        public static event UpdateMTVDynamicHandler UpdateMTVDynamicEvent
        {
            add
            {
                UpdateMTVDynamicHandler current = _UpdateMTVDynamicHandler;
                UpdateMTVDynamicHandler previous;
                do
                {
                    previous = current;
                    UpdateMTVDynamicHandler combined = (UpdateMTVDynamicHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _UpdateMTVDynamicHandler, combined, previous);
                }
                while (current != previous);
            }
            // Uses the same retry loop as add; removing a handler that is not subscribed leaves
            // the list as it was.
            remove
            {
                UpdateMTVDynamicHandler current = _UpdateMTVDynamicHandler;
                UpdateMTVDynamicHandler previous;
                do
                {
                    previous = current;
                    UpdateMTVDynamicHandler remaining = (UpdateMTVDynamicHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _UpdateMTVDynamicHandler, remaining, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Raise the UpdateMTVDynamicEvent
        /// </summary>
        public void OnUpdateMTVDynamic(string tagName)
        {
            // With no subscribers nothing is called; otherwise every subscriber receives the tag
            // name, in the order they subscribed.
            if (_UpdateMTVDynamicHandler != null)
                _UpdateMTVDynamicHandler(tagName);
        }

        /// <summary>
        /// Register the handler as a subscriber to the UpdateMTVDynamicEvent
        /// </summary>
        public static void RegisterOnUpdateMTVDynamic(UpdateMTVDynamicHandler handler)
        {
            // If the handler is already subscribed, it is removed before being added again, so
            // calling register a second time for the same handler still leaves one subscription.
            if (_UpdateMTVDynamicHandler != null)
                UnregisterOnUpdateMTVDynamic(handler);

            UpdateMTVDynamicEvent += handler;

        }

        /// <summary>
        /// Unregister the handler as a subscriber to the UpdateMTVDynamicEvent
        /// </summary>
        public static void UnregisterOnUpdateMTVDynamic(UpdateMTVDynamicHandler handler)
        {
            if (_UpdateMTVDynamicHandler != null)
            {
                // A handler is removed only when some subscriber has the same method. The removal
                // itself goes through the event's remove accessor.
                foreach (Delegate existingHandler in _UpdateMTVDynamicHandler.GetInvocationList())
                {
                    if (existingHandler.Method == handler.Method)
                    {
                        UpdateMTVDynamicEvent -= handler;
                    }
                }
            }

        }

        /// <summary>
        /// Checks to see if the given handler is registered as a subscriber to the UpdateMTVDynamicEvent
        /// </summary>
        public bool IsOnUpdateMTVDynamicEventHandlerRegistered(UpdateMTVDynamicHandler prospectiveHandler)
        {
            if (_UpdateMTVDynamicHandler != null)
            {
                foreach (Delegate existingHandler in _UpdateMTVDynamicHandler.GetInvocationList())
                {
                    // This compares method names only, so two different methods with the same name
                    // on different types both count as registered.
                    if (existingHandler.Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion Events
    }
}
