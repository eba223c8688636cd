/*
 * Holds the state of one web viewer session: pending tag value changes grouped by screen, tag
 * subscriptions and activity counters per document, local copies of viewer tags, and login-attempt
 * blocking. AddItemForUpdate copies each change into the pending list of every screen in Screens,
 * and IsAlive drops those lists when m_count has not been incremented. Document counters are
 * zeroed by ResetViewerDocsCount and raised by IncrementCount(docName), so CheckCloseDocs, called
 * after an interval, reports the documents with no activity since the last reset. Failed logins
 * are counted until ShouldBlockLogin turns true; BlockLogin then stamps the block time and
 * restarts the count.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Kernel;
using Kernel.Alarms;
using Kernel.Security;
using Kernel.Tag;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WebAppServerApi.Classes
{
    public class WebViewer
    {
        string m_id;
        public string Id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }

        List<ViewerTagItem> m_viewerTags;

        public List<ViewerTagItem> ViewerTags
        {
            get
            {
                return m_viewerTags;
            }
            set
            {
                m_viewerTags = value;
            }
        }



        /// <summary>
        /// Pending changes keyed by screen name; each list holds at most one entry per Key, because
        /// AddItemForUpdate overwrites a matching entry instead of adding another.
        /// </summary>
        private Dictionary<string, List<ChangedItemWithType>> m_items;

        public Dictionary<string, List<ChangedItemWithType>> Items
        {
            get
            {
                return m_items;
            }

            set
            {
                m_items = value;
            }
        }


        List<string> m_screens;
        public List<string> Screens
        {
            get
            {
                return m_screens;
            }
            set
            {
                m_screens = value;
            }
        }


        /// <summary>
        /// Tag names subscribed by each document, keyed by document name; CheckTagsToUnsubscribe
        /// reads it to see whether another document still uses a tag.
        /// </summary>
        Dictionary<string, HashSet<string>> m_itemsByDoc;
        public Dictionary<string, HashSet<string>> ItemsSubscribeByDoc
        {
            get
            {
                return m_itemsByDoc;
            }
            set
            {
                m_itemsByDoc = value;
            }
        }

        /// <summary>
        /// Activity counter per document name; a value of zero means no IncrementCount(docName)
        /// call since the last ResetViewerDocsCount.
        /// </summary>
        Dictionary<string, int> m_docsAlives;
        public Dictionary<string, int> DocsAlives
        {
            get
            {
                return m_docsAlives;
            }
            set
            {
                m_docsAlives = value;
            }
        }


        List<AlarmEventHistItem> m_eventItems;
        public List<AlarmEventHistItem> EventItems
        {
            get
            {
                return m_eventItems;
            }

            set
            {
                m_eventItems = value;
            }
        }


        HashSet<string> m_propertyIndexes;
        public HashSet<string> PropertyIndexes
        {
            get
            {
                return m_propertyIndexes;
            }

            set
            {
                m_propertyIndexes = value;
            }
        }

        List<string> m_removedProperties;
        public List<string> RemovedProperties
        {
            get
            {
                return m_removedProperties;
            }

            set
            {
                m_removedProperties = value;
            }
        }

        Dictionary<string, int> m_tagManagerVersion;
        public Dictionary<string, int> TagManagerVersion
        {
            get
            {
                return m_tagManagerVersion;
            }

            set
            {
                m_tagManagerVersion = value;
            }
        }


        bool m_needsReload;
        public bool NeedsReload
        {
            get
            {
                return m_needsReload;
            }

            set
            {
                m_needsReload = value;
            }
        }

        /// <summary>
        /// Activity counter with no property, read only by IsAlive and set to zero only by
        /// ResetCount.
        /// </summary>
        int m_count;

        User m_currentUser;
        public User CurrentUser
        {
            get
            {
                return m_currentUser;
            }
            set
            {
                m_currentUser = value;
            }
        }

        DateTime m_activatedTime;
        public DateTime ActivatedTime
        {
            get
            {
                return m_activatedTime;
            }
            set
            {
                m_activatedTime = value;
            }
        }

        /// <summary>
        /// Starts as DateTime.MinValue in the constructor, so IsLoginBlocked stays false until
        /// BlockLogin is called.
        /// </summary>
        DateTime m_loginBlockedTime;
        public DateTime LoginBlockedTime => m_loginBlockedTime;
        /// <summary>
        /// Block length in seconds minus the seconds elapsed since blocking; for example, a 5
        /// minute setting with the block set 100 seconds ago gives 300 - 100 = 200. The result is
        /// negative once the block has expired.
        /// </summary>
        public int LoginBlockSecondsLeft =>
            ProjectSettingsHandler.SecuritySettings.LoginBlockedTime * 60 -
            (int)(DateTime.Now - m_loginBlockedTime).TotalSeconds;

        public int LoginAttempts => m_loginAttempts;
        int m_loginAttempts;
        /// <summary>
        /// True while less than LoginBlockedTime minutes have passed since m_loginBlockedTime.
        /// </summary>
        public bool IsLoginBlocked => DateTime.Now - m_loginBlockedTime < new TimeSpan(0, ProjectSettingsHandler.SecuritySettings.LoginBlockedTime, 0);

        /// <summary>
        /// Negation of SecurityHelper.CheckBlockLoginTries for the current attempt count.
        /// </summary>
        public bool ShouldBlockLogin => !SecurityHelper.CheckBlockLoginTries(m_loginAttempts);

        /// <summary>
        /// Viewer tags are read from TagManager once, here, so each viewer gets its own list built
        /// from the tags' initial values.
        /// </summary>
        public WebViewer()
        {
            m_loginBlockedTime = DateTime.MinValue;
            Items = new Dictionary<string, List<ChangedItemWithType>>();
            Screens = new List<string>();
            initTags();
            ItemsSubscribeByDoc = new Dictionary<string, HashSet<string>>();
            DocsAlives = new Dictionary<string, int>();
            EventItems = new List<AlarmEventHistItem>();
            PropertyIndexes = new HashSet<string>();
            RemovedProperties = new List<string>();
            TagManagerVersion = new Dictionary<string, int>();
            CurrentUser = SecurityHandler.DefaultUser;
            ActivatedTime = DateTime.Now;
        }

        /// <summary>
        /// Updates valued tag from 'item'.
        /// </summary>
        /// <param name="item">Tag for update value.</param>
        public void AddItemForUpdate(ChangedItemWithType item)
        {
            // With an empty Screens list the change is not recorded anywhere. When a screen has no
            // entry for the key, the same item instance is added, so several screens' lists can
            // hold one shared object, and later in-place updates show in all of them.
            foreach (string screen in Screens)
            {
                if (!Items.TryGetValue(screen, out List<ChangedItemWithType> itemList))
                {
                    itemList = new List<ChangedItemWithType>();
                    Items.Add(screen, itemList);
                }
                // Linear search by Key; a match has its Value and Type overwritten so each key
                // appears only once per screen.
                var result = itemList.FirstOrDefault(i => i.Key == item.Key);
                if (result != null)
                {
                    result.Value = item.Value;
                    result.Type = item.Type;
                    continue;
                }
                itemList.Add(item);
            }
        }

        public void IncrementCount()
        {
            m_count++;
        }

        /// <summary>
        /// Creates the dictionary when it is null and locks on the dictionary instance; for
        /// example, the first call for "Main" stores 1 and the second raises it to 2.
        /// </summary>
        public void IncrementCount(string docName)
        {
            if (DocsAlives == null)
            {
                DocsAlives = new Dictionary<string, int>();
            }
            Dictionary<string, int> docs = DocsAlives;

            lock (docs)
            {
                if (DocsAlives.ContainsKey(docName))
                {
                    DocsAlives[docName]++;
                }
                else
                {
                    DocsAlives.Add(docName, 1);
                }
            }

        }

        public void ResetCount()
        {
            m_count = 0;
        }

        /// <summary>
        /// Sets every document's counter to zero without removing it, so the document stays known
        /// to CheckCloseDocs; a null dictionary is replaced with an empty one.
        /// </summary>
        public void ResetViewerDocsCount()
        {
            Dictionary<string, int> docs = DocsAlives;
            if (docs == null)
            {
                DocsAlives = new Dictionary<string, int>();
                return;
            }
            lock (docs)
            {
                // Keys are copied with ToList because assigning through the indexer while
                // enumerating Keys directly would invalidate the enumerator.
                foreach (var doc in DocsAlives.Keys.ToList())
                {
                    DocsAlives[doc] = 0;
                }
            }
        }

        /// <summary>
        /// Returns true when m_count is non-zero; otherwise it clears all pending screen items as a
        /// side effect before returning false.
        /// </summary>
        public bool IsAlive()
        {
            if (m_count != 0)
                return true;

            var items = Items;
            if (items != null)
            {
                lock (items)
                {
                    Items.Clear();
                }
            }
            return false;
        }

        /// <summary>
        /// Collects, under the same lock as the counter updates, the documents whose counter is
        /// still zero.
        /// </summary>
        public HashSet<string> CheckCloseDocs()
        {
            HashSet<string> docsToClose = new HashSet<string>();
            lock (DocsAlives)
            {
                foreach (var doc in DocsAlives.Keys)
                {
                    if (DocsAlives[doc] == 0)
                    {
                        docsToClose.Add(doc);
                    }
                }
            }
            return docsToClose;
        }

        /// <summary>
        /// A tag is returned only when no document other than docName has it in its set.
        /// FirstOrDefault on the dictionary yields a default pair with a null Value when nothing
        /// matches. For example, tags {A, B} with another document holding {B} gives [A].
        /// </summary>
        public List<string> CheckTagsToUnsubscribe(string docName, HashSet<string> tags)
        {
            List<string> tagsToUnsubscribe = new List<string>();
            foreach (string tag in tags)
            {
                var result = ItemsSubscribeByDoc.FirstOrDefault(kvp => (kvp.Key != docName && kvp.Value != null && kvp.Value.Contains(tag)));
                if (result.Value == null)
                {
                    tagsToUnsubscribe.Add(tag);
                }
            }
            return tagsToUnsubscribe;
        }

        /// <summary>
        /// Keeps only the text after the last "/" of each tag name, so "Folder/Sub/Speed" becomes
        /// "Speed"; the tag type is stored as its int value along with the initial value.
        /// </summary>
        void initTags()
        {
            var tags = TagManager.GetViewerTags();
            ViewerTags = new List<ViewerTagItem>();
            foreach (ITag tag in tags)
            {
                string tagName = tag.Name.ValueString;
                if (tagName.Contains("/"))
                {
                    tagName = tagName.Split("/").Last();
                }
                ViewerTagItem item = new ViewerTagItem(tagName, (int)tag.Type, tag.InitialValue.Value);
                ViewerTags.Add(item);
            }
        }

        /// <summary>
        /// Case-insensitive match through ToUpper on both names; returns the first match, or null
        /// for a null list, an empty name or no match.
        /// </summary>
        public ViewerTagItem GetViewerTagValue(string tagName)
        {
            if (ViewerTags == null || string.IsNullOrEmpty(tagName))
            {
                return null;
            }
            foreach (var tag in ViewerTags)
            {
                if (tag.TagName.ToUpper() == tagName.ToUpper())
                {
                    return tag;
                }
            }
            return null;
        }
        public void ResetLoginAttempts()
        {
            m_loginAttempts = 0;
        }

        public void IncrementLoginAttempts()
        {
            m_loginAttempts++;
        }

        /// <summary>
        /// Records the block start and clears the attempt count, so counting starts again from zero
        /// after the block.
        /// </summary>
        public void BlockLogin()
        {
            m_loginBlockedTime = DateTime.Now;
            ResetLoginAttempts();
        }
    }


}
