using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel.Alarm;
using Kernel.Engine;
using Kernel.Helpers;
using ServiceCommonTypes.Tags;

namespace Kernel.Tag
{
    /// <summary>
    /// Runtime services of the tag database: lookups by reference, engine listeners and
    /// subscriptions, dynamic vectors, system tags and alarms.
    /// </summary>
    public partial class TagManager
    {
        #region Delegates

        public delegate void OnTagManagerReloadedHandler(string managerName);
        public delegate void UpdateTagPickerFeederHandler(string name, string type, string document);
        public delegate void UpdateAlarmEnumerationHandler(string oldEnumeration, string newEnumeration);
        public delegate void CommunicationChangedHandler(string tagName);
        public delegate void RemoveEventSubscribeHandler(IEvent ev);
        public delegate void TagRemovedHandler(string[] tagNames, ActionType action);
        public delegate void AddDynamicTagToRedundantHandler(string vectorName, Dictionary<string, object> properties);
        public delegate void ClearDynamicTagToRedundantHandler(string vectorName);
        public delegate void RemoveDynamicTagToRedundantHandler(string vectorName, int index);
        public delegate void UpdateTagsAlarmEnabledHandler(string tagName, int alarmType, bool enabled);
        public delegate void UpdateTagsAlarmHandler(ITag tag, AlarmFields alarm, bool add);

        #endregion

        #region Events

        private static OnTagManagerReloadedHandler s_tagManagerReloaded;
        private static UpdateTagPickerFeederHandler s_updateTagPickerFeeder;
        private static UpdateAlarmEnumerationHandler s_updateAlarmEnumeration;
        private static CommunicationChangedHandler s_communicationChanged;
        private static TagRemovedHandler s_tagRemoved;
        private static AddDynamicTagToRedundantHandler s_addDynamicTagToRedundant;
        private static ClearDynamicTagToRedundantHandler s_clearDynamicTagToRedundant;
        private static RemoveDynamicTagToRedundantHandler s_removeDynamicTagToRedundant;
        private static UpdateTagsAlarmEnabledHandler s_updateTagsAlarmEnabled;
        private static UpdateTagsAlarmHandler s_updateTagsAlarm;

        /// <summary>
        /// Raised when a tag property drops the last subscription of a client event.
        /// </summary>
        public static RemoveEventSubscribeHandler RemoveEventSubscribeEvent = delegate { };

        /// <summary>
        /// Adds <paramref name="handler"/> once: a handler of the same method is removed first.
        /// </summary>
        private static T AddHandler<T>(T current, T handler) where T : Delegate
        {
            return (T)Delegate.Combine(RemoveHandler(current, handler), handler);
        }

        private static T RemoveHandler<T>(T current, T handler) where T : Delegate
        {
            if (current == null || handler == null)
                return current;
            foreach (Delegate item in current.GetInvocationList())
            {
                if (item.Method == handler.Method && Equals(item.Target, handler.Target))
                    current = (T)Delegate.Remove(current, item);
            }
            return current;
        }

        public static void RegisterOnTagManagerReloaded(OnTagManagerReloadedHandler handler) => s_tagManagerReloaded = AddHandler(s_tagManagerReloaded, handler);
        public static void UnregisterOnTagManagerReloaded(OnTagManagerReloadedHandler handler) => s_tagManagerReloaded = RemoveHandler(s_tagManagerReloaded, handler);
        public static void RegisterOnUpdateTagPickerFeeder(UpdateTagPickerFeederHandler handler) => s_updateTagPickerFeeder = AddHandler(s_updateTagPickerFeeder, handler);
        public static void UnregisterOnUpdateTagPickerFeeder(UpdateTagPickerFeederHandler handler) => s_updateTagPickerFeeder = RemoveHandler(s_updateTagPickerFeeder, handler);
        public static void RegisterUpdateAlarmEnumerationEvent(UpdateAlarmEnumerationHandler handler) => s_updateAlarmEnumeration = AddHandler(s_updateAlarmEnumeration, handler);
        public static void UnregisterUpdateAlarmEnumerationEvent(UpdateAlarmEnumerationHandler handler) => s_updateAlarmEnumeration = RemoveHandler(s_updateAlarmEnumeration, handler);
        public static void RegisterCommunicationChangedEvent(CommunicationChangedHandler handler) => s_communicationChanged = AddHandler(s_communicationChanged, handler);
        public static void RegisterRemoveEventSubscribeEvent(RemoveEventSubscribeHandler handler) => RemoveEventSubscribeEvent = AddHandler(RemoveEventSubscribeEvent, handler);
        public static void RegisterOnTagRemoved(TagRemovedHandler handler) => s_tagRemoved = AddHandler(s_tagRemoved, handler);
        public static void UnregisterOnTagRemoved(TagRemovedHandler handler) => s_tagRemoved = RemoveHandler(s_tagRemoved, handler);
        public static void RegisterAddDynamicTagToRedundantEvent(AddDynamicTagToRedundantHandler handler) => s_addDynamicTagToRedundant = AddHandler(s_addDynamicTagToRedundant, handler);
        public static void UnregisterAddDynamicTagToRedundantEvent(AddDynamicTagToRedundantHandler handler) => s_addDynamicTagToRedundant = RemoveHandler(s_addDynamicTagToRedundant, handler);
        public static void RegisterClearDynamicTagToRedundantEvent(ClearDynamicTagToRedundantHandler handler) => s_clearDynamicTagToRedundant = AddHandler(s_clearDynamicTagToRedundant, handler);
        public static void UnregisterClearDynamicTagToRedundantEvent(ClearDynamicTagToRedundantHandler handler) => s_clearDynamicTagToRedundant = RemoveHandler(s_clearDynamicTagToRedundant, handler);
        public static void RegisterRemoveDynamicTagToRedundantEvent(RemoveDynamicTagToRedundantHandler handler) => s_removeDynamicTagToRedundant = AddHandler(s_removeDynamicTagToRedundant, handler);
        public static void UnregisterRemoveDynamicTagToRedundantEvent(RemoveDynamicTagToRedundantHandler handler) => s_removeDynamicTagToRedundant = RemoveHandler(s_removeDynamicTagToRedundant, handler);
        public static void RegisterUpdateTagsAlarmEnabled(UpdateTagsAlarmEnabledHandler handler) => s_updateTagsAlarmEnabled = AddHandler(s_updateTagsAlarmEnabled, handler);
        public static void UnregisterUpdateTagsAlarmEnabled(UpdateTagsAlarmEnabledHandler handler) => s_updateTagsAlarmEnabled = RemoveHandler(s_updateTagsAlarmEnabled, handler);
        public static void RegisterUpdateTagsAlarmEvent(UpdateTagsAlarmHandler handler) => s_updateTagsAlarm = AddHandler(s_updateTagsAlarm, handler);
        public static void UnregisterUpdateTagsAlarmEvent(UpdateTagsAlarmHandler handler) => s_updateTagsAlarm = RemoveHandler(s_updateTagsAlarm, handler);

        private static void OnTagManagerReloaded(string managerName)
        {
            try
            {
                s_tagManagerReloaded?.Invoke(managerName);
            }
            catch (Exception e)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Error, e, "TagManager.OnTagManagerReloaded");
            }
        }

        private static void OnTagRemoved(string[] tagNames, ActionType action)
        {
            s_tagRemoved?.Invoke(tagNames, action);
        }

        /// <summary>
        /// Tells tag pickers that a tag was created.
        /// </summary>
        public static void UpdateTagPickerFeeder(string name, string type, string document)
        {
            s_updateTagPickerFeeder?.Invoke(name, type, document);
        }

        /// <summary>
        /// Set while alarms force clients to receive every property again.
        /// </summary>
        public static bool ForceUpdateClient { get; set; }

        #endregion

        #region Lookup by reference

        /// <summary>
        /// Tag, array, dynamic vector or data type instance named by a reference ("Tag", "@Tag",
        /// "Doc/Tag", "Tag[1].Member", "Tag.Property"). Null when unknown.
        /// </summary>
        public static ITypeString GetRuntimeTagFromTagName(string tagName)
        {
            return FindByReference(tagName, false, null, out ITagItem _);
        }

        /// <summary>
        /// Atomic tag (ITag) of a reference, null when unknown or not an atomic tag.
        /// </summary>
        public static ITag GetITag(string tagName)
        {
            ITag tag = FindByReference(tagName, false, null, out ITagItem _) as ITag;
            return tag == null || IsDummyTag(tag) ? null : tag;
        }

        /// <summary>
        /// Element of a vector ("Vector[3]") as an atomic tag.
        /// </summary>
        public static ITag GetITagFromVector(string tagName)
        {
            return GetITag(tagName);
        }

        /// <summary>
        /// Like GetRuntimeTagFromTagName but the dummy tag stands for an unknown reference.
        /// </summary>
        public static ITag GetFromFullPath(string tagName, bool showMessage)
        {
            ITag tag = GetITag(tagName);
            if (tag != null)
                return tag;
            if (showMessage)
                Kernel.Helpers.Logger.Log(MessageSeverity.Warning, string.Format("{0}: {1}", StringTable.TagManager_InvalidTag, tagName));
            return DummyTag;
        }

        /// <summary>
        /// Property named by a reference ("Tag.Description"; the value when no property is named).
        /// </summary>
        public static ITagProperty GetRuntimeTagPropertyFromTagName(string tagName, bool createIfDynamic = false)
        {
            if (string.IsNullOrWhiteSpace(tagName))
                return null;
            string name = tagName.Trim();
            if (name.EndsWith(".Size", StringComparison.OrdinalIgnoreCase)
                && GetRuntimeTagFromTagName(name.Substring(0, name.Length - 5)) is Vector1Dim vector)
                return vector.Size1;
            if (!(FindByReference(name, createIfDynamic, null, out ITagItem item) is ITag tag))
                return null;
            return tag.GetProperty(PropertyIndexOf(item));
        }

        /// <summary>
        /// Property index named at the end of a parsed reference (0, the value, when none).
        /// </summary>
        private static int PropertyIndexOf(ITagItem item)
        {
            if (item == null)
                return 0;
            while (item.Member != null)
                item = item.Member;
            return item.PropIndex < 0 ? 0 : item.PropIndex;
        }

        /// <summary>
        /// Name of the property in a reference ("Tag.Quality" gives "Quality"; "Value" when none).
        /// </summary>
        public static string GetPropertyFromName(string tagName)
        {
            if (!(FindByReference(tagName, false, null, out ITagItem item) is ITag tag))
                return "";
            return tag.GetPropertyName(PropertyIndexOf(item));
        }

        /// <summary>
        /// Value properties of every atomic tag named by a reference (a tag, an array or an
        /// instance), keyed by tag name.
        /// </summary>
        public static Dictionary<TagKey, ITagProperty> GetTagsPropertiesFromTagName(string tagName)
        {
            var result = new Dictionary<TagKey, ITagProperty>();
            var tags = new List<ITag>();
            GetAllITags(GetRuntimeTagFromTagName(tagName), tags);
            foreach (ITag tag in tags)
            {
                var key = new TagKey(VectorFullName(tag), 0);
                if (!result.ContainsKey(key))
                    result.Add(key, tag.Value);
            }
            return result;
        }

        /// <summary>
        /// Adds to <paramref name="tags"/> every atomic tag below <paramref name="tag"/>.
        /// </summary>
        public static void GetAllITags(ITypeString tag, List<ITag> tags)
        {
            if (tag == null || tags == null)
                return;
            if (tag is ITag atomic)
            {
                tags.Add(atomic);
            }
            else if (tag is TagManager manager)
            {
                foreach (object member in manager.Tags)
                    GetAllITags(member as ITypeString, tags);
            }
            else if (tag is AbstractVector vector && vector.GetTags() != null)
            {
                foreach (AbstractTypeString element in vector.GetTags())
                    GetAllITags(element, tags);
            }
        }

        /// <summary>
        /// Every atomic tag named by a reference; screen tags ("#Name") are replaced through
        /// <paramref name="screenTagsDic"/>.
        /// </summary>
        public static List<ITag> GetAllITags(string tagName, Dictionary<string, string> screenTagsDic)
        {
            var tags = new List<ITag>();
            GetAllITags(FindByReference(tagName, false, screenTagsDic, out ITagItem _), tags);
            return tags;
        }

        /// <summary>
        /// Full names of the atomic tags named by a reference.
        /// </summary>
        public static List<string> GetITagsNames(string tagName)
        {
            return GetAllITags(tagName, null).Select(tag => tag.Name.ValueString).ToList();
        }

        public static bool IsDummyTag(ITypeString tag)
        {
            if (tag == null)
                return false;
            if (ReferenceEquals(tag, s_dummyTag))
                return true;
            return tag.GetParent() == null && tag.AtomicName == StringTable.TagManager_InvalidTag;
        }

        /// <summary>
        /// True for a data type instance or an array of a data type.
        /// </summary>
        public static bool IsUDT(object tag)
        {
            if (tag is TagManager)
                return true;
            return tag is AbstractVector vector && vector.StringType != null && TagFactory.IsUDT(vector.StringType);
        }

        /// <summary>
        /// Type of the tag of a reference ("Integer", a data type name...); with
        /// <paramref name="withDimensions"/> an array also gives its sizes ("Float[10]", "[]" for a
        /// dynamic vector). "" when unknown.
        /// </summary>
        public static string GetTagType(string tagName, bool withDimensions)
        {
            ITypeString tag = GetRuntimeTagFromTagName(tagName);
            if (tag == null)
                return "";
            string type = tag.StringType ?? "";
            if (!withDimensions)
                return type;
            switch (tag)
            {
                case DynamicVector _:
                    return type + "[]";
                case Vector1Dim v1:
                    return string.Format("{0}[{1}]", type, v1.Size1.ValueInt);
                case Vector2Dim v2:
                    return string.Format("{0}[{1}, {2}]", type, v2.Size1.ValueInt, v2.Size2.ValueInt);
                case Vector3Dim v3:
                    return string.Format("{0}[{1}, {2}, {3}]", type, v3.Size1.ValueInt, v3.Size2.ValueInt, v3.Size3.ValueInt);
            }
            return type;
        }

        /// <summary>
        /// Size of dimension <paramref name="dimension"/> (1 to 3) of an array; 0 when the
        /// reference is not an array of that rank.
        /// </summary>
        public static int GetTagSize(string tagName, int dimension = 1)
        {
            if (!(GetRuntimeTagFromTagName(tagName) is AbstractVector vector))
                return 0;
            int index = dimension <= 0 ? 0 : dimension - 1;
            return index < vector.Rank ? vector.GetLength(index) : 0;
        }

        /// <summary>
        /// Names of the members of a data type instance (or of the element type of an array).
        /// </summary>
        public static List<string> GetTagMembers(string tagName)
        {
            ITypeString tag = GetRuntimeTagFromTagName(tagName);
            if (tag is AbstractVector vector)
                tag = vector.getSample();
            if (!(tag is TagManager manager))
                return new List<string>();
            return manager.Tags.OfType<ITypeString>().Select(member => member.AtomicName).ToList();
        }

        /// <summary>
        /// References of every atomic tag below a tag ("Inst.Member", "Vector[2]").
        /// </summary>
        public static List<string> GetTagAllMembers(string tagName)
        {
            var tags = new List<ITag>();
            GetAllITags(GetRuntimeTagFromTagName(tagName), tags);
            return tags.Select(tag => "@" + VectorFullName(tag)).ToList();
        }

        /// <summary>
        /// Values of members of a tag; <paramref name="members"/> lists member names separated by
        /// ',' or ';'. With no member the values of every atomic tag below the tag are given.
        /// </summary>
        public static string[] GetTagValues(string tagName, string members)
        {
            ITypeString tag = GetRuntimeTagFromTagName(tagName);
            if (tag == null)
                return new string[0];
            if (string.IsNullOrWhiteSpace(members))
            {
                var tags = new List<ITag>();
                GetAllITags(tag, tags);
                return tags.Select(item => item.Value.ValueString).ToArray();
            }
            string baseName = tagName.Trim().TrimStart('@');
            return members.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(member => GetRuntimeTagPropertyFromTagName(baseName + "." + member.Trim())?.ValueString ?? "")
                .ToArray();
        }

        /// <summary>
        /// Resolves a reference with the tag enumerators of the code base.
        /// </summary>
        private static ITypeString FindByReference(string tagName, bool createIfDynamic, Dictionary<string, string> screenTagsDic, out ITagItem item)
        {
            item = null;
            if (string.IsNullOrWhiteSpace(tagName))
                return null;
            string code = tagName.Trim();
            if (code.StartsWith("#") && screenTagsDic != null)
            {
                // A screen tag stands for the tag it is mapped to.
                string screenTag = code.Substring(1);
                int end = screenTag.IndexOfAny(new[] { '.', '[' });
                string head = end < 0 ? screenTag : screenTag.Substring(0, end);
                if (screenTagsDic.TryGetValue(head, out string mapped) || screenTagsDic.TryGetValue("#" + head, out mapped))
                    code = "@" + (mapped ?? "").Trim().TrimStart('@') + (end < 0 ? "" : screenTag.Substring(end));
            }
            if (!code.StartsWith("@") && !code.StartsWith("#"))
                code = "@" + code;
            if (code.StartsWith("@") && code.IndexOfAny(new[] { '.', '[', '/' }) < 0)
            {
                // Plain top-level name: direct map access.
                TagsMap.TryGetValue(code.Substring(1).ToUpper(), out object direct);
                if (direct is ITypeString typeString)
                    return typeString;
            }
            try
            {
                using (var enumerator = new GeneralTagEnumerator(code, screenTagsDic))
                {
                    if (!enumerator.MoveNext() || enumerator.Current == null || !enumerator.Current.IsValid)
                        return null;
                    item = enumerator.Current;
                    return enumerator.FindTag(item, createIfDynamic, false);
                }
            }
            catch (Exception e)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Warning, e, "TagManager.FindByReference " + tagName);
                return null;
            }
        }

        /// <summary>
        /// Main tag of a reference and its document part: "@Doc/Tag[1].M" gives "Tag" and "Doc".
        /// </summary>
        private static string MainTagName(string tagName, out string folder)
        {
            folder = null;
            if (string.IsNullOrWhiteSpace(tagName))
                return null;
            string name = tagName.Trim().TrimStart('@');
            int end = name.IndexOfAny(new[] { '.', '[' });
            string head = end < 0 ? name : name.Substring(0, end);
            int slash = head.LastIndexOf('/');
            if (slash >= 0)
            {
                folder = head.Substring(0, slash);
                head = head.Substring(slash + 1);
            }
            return head;
        }

        #endregion

        #region Engine listeners

        private static readonly Dictionary<string, IListenerRule> s_listeners = new Dictionary<string, IListenerRule>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, NotifyCollectionChangedEventHandler> s_collectionChanged = new Dictionary<string, NotifyCollectionChangedEventHandler>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Registers the tag filter of an engine that follows tag changes.
        /// </summary>
        public static void AddListener(IListenerRule rule)
        {
            if (rule == null)
                return;
            lock (s_listeners)
                s_listeners[rule.Name] = rule;
        }

        /// <summary>
        /// Notifies <paramref name="handler"/> when tags accepted by <paramref name="rule"/> are
        /// added or removed. Each notification carries one item: the list of changed tags.
        /// </summary>
        public static void RegisterCollectionChanged(IListenerRule rule, NotifyCollectionChangedEventHandler handler)
        {
            if (rule == null || handler == null)
                return;
            AddListener(rule);
            lock (s_listeners)
            {
                s_collectionChanged.TryGetValue(rule.Name, out NotifyCollectionChangedEventHandler current);
                s_collectionChanged[rule.Name] = AddHandler(current, handler);
            }
        }

        public static void UnregisterCollectionChanged(IListenerRule rule, NotifyCollectionChangedEventHandler handler)
        {
            if (rule == null)
                return;
            lock (s_listeners)
            {
                if (s_collectionChanged.TryGetValue(rule.Name, out NotifyCollectionChangedEventHandler current))
                    s_collectionChanged[rule.Name] = RemoveHandler(current, handler);
            }
        }

        /// <summary>
        /// Tags and dynamic vectors of the loaded documents accepted by <paramref name="rule"/>.
        /// </summary>
        public static IList<ITypeString> RetrieveEngineTags(IListenerRule rule)
        {
            var result = new List<ITypeString>();
            foreach (TagManager manager in ManagersSnapshot())
                result.AddRange(manager.FlatTypeStrings().Where(tag => !(tag is TagManager) && IsValidForRule(rule, tag)));
            return result;
        }

        /// <summary>
        /// Tags of the engine registered under <paramref name="ruleName"/>; every tag, dynamic
        /// vector and instance when no such engine is registered.
        /// </summary>
        public static IList<ITypeString> RetrieveEngineTags(string ruleName)
        {
            IListenerRule rule = null;
            if (!string.IsNullOrEmpty(ruleName))
                lock (s_listeners)
                    s_listeners.TryGetValue(ruleName, out rule);
            if (rule != null)
                return RetrieveEngineTags(rule);
            var result = new List<ITypeString>();
            foreach (TagManager manager in ManagersSnapshot())
                result.AddRange(manager.FlatTypeStrings());
            return result;
        }

        private static bool IsValidForRule(IListenerRule rule, ITypeString tag)
        {
            if (rule == null)
                return true;
            try
            {
                if (tag is ITag atomic)
                    return rule.IsValid(atomic);
                if (tag is DynamicVector vector)
                    return rule.IsValid(vector);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Sends added or removed tags to every registered engine that accepts some of them.
        /// </summary>
        private static void NotifyListeners(IList<ITypeString> tags, NotifyCollectionChangedAction action)
        {
            if (tags == null || tags.Count == 0)
                return;
            List<KeyValuePair<IListenerRule, NotifyCollectionChangedEventHandler>> targets;
            lock (s_listeners)
            {
                targets = s_listeners.Values
                    .Where(rule => s_collectionChanged.ContainsKey(rule.Name) && s_collectionChanged[rule.Name] != null)
                    .Select(rule => new KeyValuePair<IListenerRule, NotifyCollectionChangedEventHandler>(rule, s_collectionChanged[rule.Name]))
                    .ToList();
            }
            foreach (var target in targets)
            {
                IList<ITypeString> accepted = tags.Where(tag => IsValidForRule(target.Key, tag)).ToList();
                if (accepted.Count == 0)
                    continue;
                try
                {
                    target.Value(null, new NotifyCollectionChangedEventArgs(action, new List<object> { accepted }));
                }
                catch (Exception e)
                {
                    Kernel.Helpers.Logger.Log(MessageSeverity.Error, e, "TagManager.NotifyListeners " + target.Key.Name);
                }
            }
        }

        private static List<TagManager> ManagersSnapshot()
        {
            lock (s_lock)
                return s_managers.Values.ToList();
        }

        #endregion

        #region Subscriptions

        /// <summary>
        /// First subscription of a property. An isolated process forwards it to the runtime.
        /// </summary>
        public static void AddSubscription(TagProperty property, bool forceSendProperties)
        {
            if (property != null && s_tagsClient != null)
                s_tagsClient.SubscribeProperty(property, forceSendProperties);
        }

        /// <summary>
        /// Last subscription of a property was removed.
        /// </summary>
        public static void RemoveSubscription(TagProperty property)
        {
            if (property != null && s_tagsClient != null)
                s_tagsClient.UnsubscribeProperty(property);
        }

        /// <summary>
        /// Drops every event held for a closed viewer.
        /// </summary>
        public static void UnsubscribeFromViewerClosed(string viewerId)
        {
            if (string.IsNullOrEmpty(viewerId))
                return;
            byte[] indexes = Enum.GetValues(typeof(PropArrayNames)).Cast<PropArrayNames>().Select(value => (byte)value).ToArray();
            foreach (ITag tag in RetrieveAllTags(true))
            {
                foreach (byte index in indexes)
                {
                    try
                    {
                        tag.GetProperty(index)?.RemoveEvents(viewerId);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static readonly object s_redundancyLock = new object();
        private static Kernel.AppClient.MasterListenerClientHelper s_redundantClient;

        /// <summary>
        /// Sends a property value to the other server of a redundant pair.
        /// </summary>
        public static void SendToOtherCPU(TagProperty property)
        {
            if (!(property?.Tag is ITag tag))
                return;
            string name = tag.Name.ValueString;
            int index = property.Index;
            string value = property.Value?.ToString() ?? "";
            DateTime timestamp = DateTime.Now;
            System.Threading.Tasks.Task.Run(() =>
            {
                lock (s_redundancyLock)
                {
                    try
                    {
                        if (s_redundantClient == null)
                            s_redundantClient = new Kernel.AppClient.MasterListenerClientHelper(Kernel.AppClient.MasterListenerClientHelper.GetOtherServerIP());
                        s_redundantClient.SynchronizeTagValue(name, index, value, timestamp);
                    }
                    catch (Exception e)
                    {
                        s_redundantClient = null;
                        Kernel.Helpers.Logger.Log(MessageSeverity.Warning, e, "TagManager.SendToOtherCPU");
                    }
                }
            });
        }

        #endregion

        #region Tag lists

        /// <summary>
        /// Atomic tags of every loaded document; SystemTags only with
        /// <paramref name="isolated"/> (system tags included) set, and only tags with a
        /// communication when <paramref name="onlyRemotes"/> is set.
        /// </summary>
        public static List<ITag> RetrieveAllTags(bool isolated = true, bool onlyRemotes = false)
        {
            var result = new List<ITag>();
            foreach (TagManager manager in ManagersSnapshot())
            {
                if (!isolated && NameComparer.Instance.Equals(manager.Name, SYSTEM_TAGS_MANAGER))
                    continue;
                foreach (ITag tag in manager.FlatTags)
                {
                    if (onlyRemotes && !HasCommunication(tag.CommUri))
                        continue;
                    result.Add(tag);
                }
            }
            return result;
        }

        /// <summary>
        /// Atomic tags of the documents as they are in memory (editors save them afterwards).
        /// </summary>
        public static IList<ITag> RetrieveAllTagsBeforeSerializing()
        {
            return RetrieveAllTags(true);
        }

        public static IList<DynamicVector> RetrieveAllDynamicsTags()
        {
            var result = new List<DynamicVector>();
            foreach (TagManager manager in ManagersSnapshot())
                result.AddRange(manager.FlatDynamicVectors);
            return result;
        }

        /// <summary>
        /// Dynamic vectors that are tags of a document.
        /// </summary>
        public static IList<DynamicVector> RetrieveAllDynamicsTagsBeforeSerializing()
        {
            return RetrieveAllDynamicsTags().Where(vector => vector.GetParent() != null && vector.GetParent()._parent == null).ToList();
        }

        /// <summary>
        /// Dynamic vectors that are members of data type instances ("Inst.Vector").
        /// </summary>
        public static IList<DynamicVector> RetrieveAllDynamicsMembersBeforeSerializing()
        {
            return RetrieveAllDynamicsTags().Where(vector => vector.GetParent() != null && vector.GetParent()._parent != null).ToList();
        }

        /// <summary>
        /// Data type instances of every loaded document.
        /// </summary>
        public static IList<TagManager> RetrieveAllTagManagersBeforeSerializing()
        {
            var result = new List<TagManager>();
            foreach (TagManager manager in ManagersSnapshot())
                result.AddRange(manager.FlatTypeStrings().OfType<TagManager>());
            return result;
        }

        /// <summary>
        /// Atomic tags of one document.
        /// </summary>
        public static IList<ITag> RetrieveTagsByManager(string managerName)
        {
            TagManager manager = GetManager(managerName, false, false);
            return manager == null ? new List<ITag>() : manager.FlatTags;
        }

        /// <summary>
        /// Names of the top-level tags of a document.
        /// </summary>
        public static List<string> GetListOfTags(string docName)
        {
            TagManager manager = GetManager(docName, false, false);
            if (manager == null)
                return new List<string>();
            return manager.Tags.OfType<ITypeString>().Select(tag => tag.AtomicName).ToList();
        }

        /// <summary>
        /// Tags marked as viewer tags (kept per viewer).
        /// </summary>
        public static List<ITag> GetViewerTags()
        {
            return RetrieveAllTags(true).Where(tag => tag.IsViewerTag).ToList();
        }

        /// <summary>
        /// Number of atomic tags of the project (SystemTags not counted).
        /// </summary>
        public static int findNumberOfTags()
        {
            int count = 0;
            foreach (TagManager manager in ManagersSnapshot())
            {
                if (!NameComparer.Instance.Equals(manager.Name, SYSTEM_TAGS_MANAGER))
                    count += findNumberOfTags(manager);
            }
            return count;
        }

        /// <summary>
        /// Number of atomic tags in a tag, array, instance or document.
        /// </summary>
        public static int findNumberOfTags(object tag)
        {
            if (tag is ITag)
                return 1;
            if (tag is TagManager manager)
                return manager.Tags.Sum(member => findNumberOfTags(member));
            if (tag is AbstractVector vector && vector.GetTags() != null)
                return vector.GetTags().Sum(element => findNumberOfTags(element));
            return 0;
        }

        /// <summary>
        /// Number of instances of a data type in the documents (array elements counted).
        /// </summary>
        public static int getTagsWithDataType(string dataType)
        {
            if (string.IsNullOrEmpty(dataType))
                return 0;
            string type = NormalizeName(dataType.Replace('\t', '/'));
            return RetrieveAllTagManagersBeforeSerializing().Count(instance => NameComparer.Instance.Equals(instance.StringType, type));
        }

        /// <summary>
        /// Tag rows of the data watcher: top-level tags of every document (or the given ones).
        /// </summary>
        public static List<DataWatcherItem> LoadAllTagsDataWatcher(bool loadSystemTags, bool loadAll, List<string> tagsToImport = null)
        {
            var items = new List<DataWatcherItem>();
            HashSet<string> wanted = tagsToImport == null ? null
                : new HashSet<string>(tagsToImport.Select(name => name.Trim().TrimStart('@')), StringComparer.OrdinalIgnoreCase);
            foreach (TagManager manager in ManagersSnapshot())
            {
                if (!loadSystemTags && NameComparer.Instance.Equals(manager.Name, SYSTEM_TAGS_MANAGER))
                    continue;
                foreach (ITypeString tag in manager.Tags.OfType<ITypeString>())
                {
                    if (!loadAll && wanted != null && !wanted.Contains(tag.AtomicName))
                        continue;
                    items.Add(new DataWatcherItem(tag.AtomicName, RowType(tag), tag.StringType));
                }
            }
            return items;
        }

        private static RowStructType RowType(ITypeString tag)
        {
            switch (tag)
            {
                case ITag _: return RowStructType.ITag;
                case DynamicVector _: return RowStructType.DynamicVector;
                case Vector1Dim _: return RowStructType.Vector1Dim;
                case Vector2Dim _: return RowStructType.Vector2Dim;
                case Vector3Dim _: return RowStructType.Vector3Dim;
                case TagManager _: return RowStructType.DataType;
            }
            return RowStructType.None;
        }

        private static bool HasCommunication(ICommURI comm)
        {
            return comm != null && !string.IsNullOrEmpty(comm.Server) && comm.Server != ServerType.None.ToString();
        }

        #endregion

        #region Communication and simulation

        /// <summary>
        /// Starts or stops a simulated tag: the engines accepting it receive it as added or removed.
        /// </summary>
        public static void StartStopTagSimulation(string tagName, bool startSimulation)
        {
            ITypeString tag = GetRuntimeTagFromTagName(tagName);
            if (tag == null)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Warning, string.Format(StringTable.StartStopTagSimulation_InvalidTag, tagName));
                return;
            }
            string server = CommOf(tag)?.Server;
            if (server != ServerType.Simulation.ToString())
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Warning, string.Format(StringTable.StartStopTagSimulation_TagNotSimulation, tagName, server));
                return;
            }
            NotifyListeners(new List<ITypeString> { tag }, startSimulation ? NotifyCollectionChangedAction.Add : NotifyCollectionChangedAction.Remove);
        }

        /// <summary>
        /// Detaches a tag from its communication: its engine drops it and the address is cleared.
        /// </summary>
        public static void RemoveTagCommunication(string tagName)
        {
            ITypeString tag = GetRuntimeTagFromTagName(tagName);
            ICommURI comm = CommOf(tag);
            if (!HasCommunication(comm))
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Info, string.Format(StringTable.SVTag_RemoveTagCommunication_TagNoComm, tagName));
                return;
            }
            NotifyListeners(new List<ITypeString> { tag }, NotifyCollectionChangedAction.Remove);
            if (tag is ITag atomic)
                atomic.Comm.ValueString = "";
            else if (tag is DynamicVector vector)
                vector.Comm = "";
            else if (tag is TagManager instance)
                instance.Comm.ValueString = "";
            Kernel.Helpers.Logger.Log(MessageSeverity.Debug, string.Format(StringTable.SVTag_RemoveTagCommunication_Debug, tagName));
            s_communicationChanged?.Invoke(tagName);
        }

        /// <summary>
        /// Server, group and item of the communication of a tag.
        /// </summary>
        public static List<string> GetCommunicationInfo(string tagName)
        {
            ICommURI comm = CommOf(GetRuntimeTagFromTagName(tagName));
            return comm == null ? new List<string>() : new List<string> { comm.Server, comm.Group, comm.Item };
        }

        /// <summary>
        /// Parameters of a simulated tag (the fields of its communication text).
        /// </summary>
        public static List<string> GetSimulationInfo(string tagName)
        {
            ICommURI comm = CommOf(GetRuntimeTagFromTagName(tagName));
            if (comm == null || comm.Server != ServerType.Simulation.ToString())
                return new List<string>();
            return (comm.Uri ?? "").Split('\t').ToList();
        }

        private static ICommURI CommOf(ITypeString tag)
        {
            switch (tag)
            {
                case ITag atomic: return atomic.CommUri;
                case DynamicVector vector: return vector.CommUri;
                case TagManager instance: return instance.CommUri;
            }
            return null;
        }

        #endregion

        #region Property changes

        /// <summary>
        /// Writes a property named by a reference ("Tag.Description", "Tag" for the value).
        /// </summary>
        public static void ChangeTagProperty(string propertyName, object value)
        {
            ITagProperty property = GetRuntimeTagPropertyFromTagName(propertyName);
            if (property == null)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Warning, string.Format("{0}: {1}", StringTable.TagManager_InvalidTag, propertyName));
                return;
            }
            property.Value = value;
        }

        public static void ChangeTagProperty(Dictionary<string, object> properties)
        {
            if (properties == null)
                return;
            foreach (KeyValuePair<string, object> property in properties)
                ChangeTagProperty(property.Key, property.Value);
        }

        /// <summary>
        /// Writes properties of an element of a dynamic vector ("Member.Property" keys for an
        /// instance, property names for an atomic element).
        /// </summary>
        public static void SetValueToTagProperties(string vectorName, int index, Dictionary<string, object> properties)
        {
            DynamicVector vector = GetDynamicVector(vectorName);
            if (vector == null || index < 0 || index >= vector.Count)
                return;
            SetProperties(vector[index], properties);
        }

        private static void SetProperties(ITypeString target, Dictionary<string, object> properties)
        {
            if (target == null || properties == null)
                return;
            foreach (KeyValuePair<string, object> property in properties)
            {
                string path = property.Key.Trim().TrimStart('@');
                ITypeString holder = target;
                string propertyName = path;
                if (target is TagManager instance)
                {
                    // Longest member prefix, the rest names the property.
                    holder = null;
                    for (int dot = path.Length; dot > 0; dot = path.LastIndexOf('.', dot - 1))
                    {
                        holder = instance.GetTagByFullName(path.Substring(0, dot)) as ITypeString;
                        if (holder != null)
                        {
                            propertyName = dot < path.Length ? path.Substring(dot + 1) : "Value";
                            break;
                        }
                        if (dot == 0)
                            break;
                    }
                }
                if (!(holder is ITag tag))
                    continue;
                int propertyIndex = tag.GetPropertyIndex(propertyName);
                ITagProperty tagProperty = tag.GetProperty(propertyIndex < 0 ? 0 : propertyIndex);
                if (tagProperty != null)
                    tagProperty.Value = property.Value;
            }
        }

        /// <summary>
        /// Saves the documents whose retentive values changed (and, with
        /// <paramref name="checkTimedAlarm"/>, the documents holding alarms that are not idle).
        /// </summary>
        public static void SaveRetentive(bool checkRetentive, bool checkTimedAlarm)
        {
            foreach (TagManager manager in ManagersSnapshot())
            {
                bool save = checkRetentive && manager.RetentiveValueChanged;
                if (!save && checkTimedAlarm)
                    save = manager.FlatTags.Any(tag => GetAlarms(tag).Any(alarm => alarm.AlarmStateEnum != EnumAlarmState.None));
                if (save)
                    manager.Save(false);
            }
        }

        #endregion

        #region Dynamic vectors

        /// <summary>
        /// Reference of a vector without its document: parents joined with '.' ("Inst.Vector").
        /// </summary>
        public static string GetVectorFullName(ITypeString vector)
        {
            return vector == null ? null : VectorFullName(vector);
        }

        private static string VectorFullName(ITypeString tag)
        {
            string name = tag.AtomicName;
            TagManager parent = tag.GetParent();
            while (parent != null && parent._parent != null)
            {
                name = parent.AtomicName + "." + name;
                parent = parent._parent;
            }
            return name;
        }

        public static DynamicVector GetDynamicVector(string vectorName)
        {
            if (string.IsNullOrWhiteSpace(vectorName))
                return null;
            string key = vectorName.Trim().TrimStart('@');
            int slash = key.LastIndexOf('/');
            if (slash >= 0 && key.IndexOf('[') < 0)
                key = key.Substring(slash + 1);
            lock (s_lock)
            {
                if (m_dDynVectors.TryGetValue(key.ToUpper(), out DynamicVector vector))
                    return vector;
            }
            return GetRuntimeTagFromTagName(vectorName) as DynamicVector;
        }

        /// <summary>
        /// Size property of a dynamic vector.
        /// </summary>
        public static ITagProperty GetDynamicVectorSize(string vectorName)
        {
            return GetDynamicVector(vectorName)?.Size1;
        }

        /// <summary>
        /// Number of elements of a dynamic vector, -1 when the name is not one.
        /// </summary>
        public static int DynamicLength(string vectorName)
        {
            DynamicVector vector = GetDynamicVector(vectorName);
            return vector == null ? -1 : vector.Count;
        }

        /// <summary>
        /// Number of atomic tags one new element of a dynamic vector adds.
        /// </summary>
        public static int GetDynamicTagSampleLength(string vectorName)
        {
            DynamicVector vector = GetDynamicVector(vectorName);
            return vector == null ? 0 : findNumberOfTags(vector.getSample());
        }

        /// <summary>
        /// Appends an element (a copy of the sample) to a dynamic vector, tells the engines and
        /// saves the document. A vector of a data type definition or an import is not saved.
        /// </summary>
        public static ITypeString AddTagToDynamicVector(DynamicVector vector, bool isUDT, bool isImport, bool canPauseUnpause = true)
        {
            return AddElement(vector, canPauseUnpause, !isUDT, !isUDT && !isImport);
        }

        /// <summary>
        /// Appends an element for a recipe; the document is saved by SaveLateManagersList.
        /// </summary>
        public static ITypeString AddTagToDynamicVectorFromRecipe(DynamicVector vector)
        {
            return AddElement(vector, false, true, false);
        }

        /// <summary>
        /// Appends an element to the dynamic vector of <paramref name="vectorName"/> and writes
        /// <paramref name="properties"/> into it. Engines are paused meanwhile when
        /// <paramref name="canOverrideTagFunctions"/>; the document is saved at once when
        /// <paramref name="overrideClassTagChangedEvents"/>, otherwise by SaveLateManagersList.
        /// Returns the index of the element, -1 on failure.
        /// </summary>
        public static int AddTagToDynamicVector(string vectorName, Dictionary<string, object> properties, bool synchronizeWithRedundantServer, bool triggerTagEvent,
            bool canOverrideTagFunctions = true, bool overrideClassTagChangedEvents = true, bool notifyClients = true)
        {
            DynamicVector vector = GetDynamicVector(vectorName);
            if (vector == null)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Error, string.Format(StringTable.TagsService_TagIsNotDynamicVector, vectorName));
                return -1;
            }
            ITypeString element = AddElement(vector, canOverrideTagFunctions, true, overrideClassTagChangedEvents);
            if (element == null)
                return -1;
            SetProperties(element, properties);
            if (triggerTagEvent)
            {
                var tags = new List<ITag>();
                GetAllITags(element, tags);
                foreach (ITag tag in tags)
                    tag.Value.SendEvents();
            }
            if (synchronizeWithRedundantServer)
                s_addDynamicTagToRedundant?.Invoke(vectorName, properties);
            if (notifyClients)
                AddPendingReloadChangedTags(vectorName);
            return vector.Count - 1;
        }

        /// <summary>
        /// Removes the element at <paramref name="index"/> of a dynamic vector.
        /// </summary>
        public static void RemoveTagFromDynamicVector(string vectorName, int index, bool synchronizeWithRedundantServer, bool canOverrideTagFunctions = true,
            bool overrideClassTagChangedEvents = true, bool notifyClients = true)
        {
            DynamicVector vector = GetDynamicVector(vectorName);
            if (vector == null || index < 0 || index >= vector.Count)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Error, string.Format(StringTable.RemoveDynamicTagInvalidIndex, vectorName, index));
                return;
            }
            if (canOverrideTagFunctions)
                AbstractEngine.Pause();
            try
            {
                AbstractTypeString element = vector[index];
                var removed = new List<ITypeString>();
                CollectTypeStrings(element, removed);
                NotifyListeners(removed, NotifyCollectionChangedAction.Remove);
                lock (vector)
                    vector.Remove(element);
                ForgetDynamicVectors(removed);
                SaveOrDefer(vector, overrideClassTagChangedEvents);
            }
            finally
            {
                if (canOverrideTagFunctions)
                    AbstractEngine.Unpause();
            }
            if (synchronizeWithRedundantServer)
                s_removeDynamicTagToRedundant?.Invoke(vectorName, index);
            if (notifyClients)
                OnTagRemoved(new[] { vectorName }, ActionType.TagMemberRemoved);
        }

        /// <summary>
        /// Removes every element of a dynamic vector.
        /// </summary>
        public static void ClearDynamicVector(string vectorName, bool synchronizeWithRedundantServer, bool triggerTagEvent, bool canOverrideTagFunctions = true)
        {
            DynamicVector vector = GetDynamicVector(vectorName);
            if (vector == null)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Error, string.Format(StringTable.TagsService_TagIsNotDynamicVector, vectorName));
                return;
            }
            if (canOverrideTagFunctions)
                AbstractEngine.Pause();
            try
            {
                var removed = new List<ITypeString>();
                foreach (AbstractTypeString element in vector.GetTags())
                    CollectTypeStrings(element, removed);
                NotifyListeners(removed, NotifyCollectionChangedAction.Remove);
                lock (vector)
                {
                    vector.isCleaning = true;
                    foreach (AbstractTypeString element in vector.GetTags().ToList())
                        vector.Remove(element);
                    vector.isCleaning = false;
                }
                ForgetDynamicVectors(removed);
                SaveOrDefer(vector, true);
                if (triggerTagEvent)
                    vector.Size1.SendEvents();
            }
            finally
            {
                if (canOverrideTagFunctions)
                    AbstractEngine.Unpause();
            }
            if (synchronizeWithRedundantServer)
                s_clearDynamicTagToRedundant?.Invoke(vectorName);
            OnTagRemoved(new[] { vectorName }, ActionType.TagMemberRemoved);
        }

        /// <summary>
        /// A tag whose structure changed on the runtime: clients reload it.
        /// </summary>
        public static void AddPendingReloadChangedTags(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
                return;
            lock (s_lock)
                SavedVersion++;
            OnTagRemoved(new[] { tagName }, ActionType.TagChanged);
        }

        private static ITypeString AddElement(DynamicVector vector, bool pause, bool notify, bool save)
        {
            if (vector == null)
                return null;
            AbstractTypeString sample = vector.getSample();
            if (!(sample?.Clone() is AbstractTypeString element))
                return null;
            if (pause)
                AbstractEngine.Pause();
            try
            {
                lock (vector)
                    vector.Add(element);
                var added = new List<ITypeString>();
                CollectTypeStrings(element, added);
                lock (s_lock)
                {
                    foreach (DynamicVector nested in added.OfType<DynamicVector>())
                        m_dDynVectors[VectorFullName(nested).ToUpper()] = nested;
                }
                if (notify)
                    NotifyListeners(added, NotifyCollectionChangedAction.Add);
                SaveOrDefer(vector, save);
            }
            finally
            {
                if (pause)
                    AbstractEngine.Unpause();
            }
            return element;
        }

        private static void ForgetDynamicVectors(IEnumerable<ITypeString> removed)
        {
            lock (s_lock)
            {
                foreach (DynamicVector nested in removed.OfType<DynamicVector>())
                    m_dDynVectors.Remove(VectorFullName(nested).ToUpper());
            }
        }

        /// <summary>
        /// Saves the document of a changed vector now, or keeps it for SaveLateManagersList.
        /// </summary>
        private static void SaveOrDefer(ITypeString tag, bool saveNow)
        {
            TagManager top = TopManager(tag);
            if (top == null || top._isRoot || UDTs.ContainsValue(top) || !s_managers.ContainsValue(top))
                return;
            if (saveNow)
            {
                top.Save(false);
                return;
            }
            lock (s_lock)
            {
                if (!_lateManagers.Contains(top))
                    _lateManagers.Add(top);
            }
        }

        #endregion

        #region Alarms

        private static readonly AlarmFields[] s_alarmFields =
        {
            AlarmFields.LoLo, AlarmFields.Lo, AlarmFields.Hi, AlarmFields.HiHi, AlarmFields.Deviation, AlarmFields.Freeze,
            AlarmFields.WatchDog, AlarmFields.True, AlarmFields.False, AlarmFields.Enumeration
        };

        /// <summary>
        /// Enabled alarms of a tag.
        /// </summary>
        private static IEnumerable<IAlarm> GetAlarms(ITag tag)
        {
            foreach (AlarmFields field in s_alarmFields)
            {
                IAlarm alarm = GetAlarm(tag, field, true);
                if (alarm != null)
                    yield return alarm;
            }
        }

        private static IAlarm GetAlarm(ITag tag, AlarmFields field, bool onlyEnabled)
        {
            if (tag is ITagNumeric numeric)
            {
                switch (field)
                {
                    case AlarmFields.LoLo: return !onlyEnabled || numeric.IsLimitAlarmLoLoEnabled ? numeric.LimitAlarmLoLo : null;
                    case AlarmFields.Lo: return !onlyEnabled || numeric.IsLimitAlarmLoEnabled ? numeric.LimitAlarmLo : null;
                    case AlarmFields.Hi: return !onlyEnabled || numeric.IsLimitAlarmHiEnabled ? numeric.LimitAlarmHi : null;
                    case AlarmFields.HiHi: return !onlyEnabled || numeric.IsLimitAlarmHiHiEnabled ? numeric.LimitAlarmHiHi : null;
                    case AlarmFields.Deviation: return !onlyEnabled || numeric.IsDeviationAlarmEnabled ? numeric.DeviationAlarm : null;
                    case AlarmFields.Freeze: return !onlyEnabled || numeric.IsFreezeAlarmEnabled ? numeric.FreezeAlarm : null;
                    case AlarmFields.WatchDog: return !onlyEnabled || numeric.IsWatchDogAlarmEnabled ? numeric.WatchDogAlarm : null;
                    case AlarmFields.Enumeration: return !onlyEnabled || numeric.IsEnumerationAlarmEnabled ? numeric.EnumerationAlarm : null;
                }
            }
            else if (tag is ITagBool boolean)
            {
                switch (field)
                {
                    case AlarmFields.True: return !onlyEnabled || boolean.IsBooleanAlarmTrueEnabled ? boolean.BooleanAlarm : null;
                    case AlarmFields.False: return !onlyEnabled || boolean.IsBooleanAlarmFalseEnabled ? boolean.BooleanAlarmFalse : null;
                }
            }
            return null;
        }

        private static bool IsOfType(IAlarm alarm, List<string> types)
        {
            return types == null || types.Count == 0 || types.Any(type => string.Equals(type, alarm.Type, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Enables or disables an alarm of a tag and tells the alarm engine.
        /// </summary>
        private static void SetAlarm(string tagName, AlarmFields field, bool enable, Action<IAlarm> configure, string message = null, int? priority = null)
        {
            ITag tag = GetITag(tagName);
            if (tag == null)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Warning, string.Format("{0}: {1}", StringTable.TagManager_InvalidTag, tagName));
                return;
            }
            if (tag is ITagNumeric numeric)
            {
                switch (field)
                {
                    case AlarmFields.LoLo: numeric.IsLimitAlarmLoLoEnabled = enable; break;
                    case AlarmFields.Lo: numeric.IsLimitAlarmLoEnabled = enable; break;
                    case AlarmFields.Hi: numeric.IsLimitAlarmHiEnabled = enable; break;
                    case AlarmFields.HiHi: numeric.IsLimitAlarmHiHiEnabled = enable; break;
                    case AlarmFields.Deviation: numeric.IsDeviationAlarmEnabled = enable; break;
                    case AlarmFields.Freeze: numeric.IsFreezeAlarmEnabled = enable; break;
                    case AlarmFields.WatchDog: numeric.IsWatchDogAlarmEnabled = enable; break;
                    default: return;
                }
            }
            else if (tag is ITagBool boolean)
            {
                if (field == AlarmFields.True)
                    boolean.IsBooleanAlarmTrueEnabled = enable;
                else if (field == AlarmFields.False)
                    boolean.IsBooleanAlarmFalseEnabled = enable;
                else
                    return;
            }
            else
            {
                return;
            }
            IAlarm alarm = GetAlarm(tag, field, false);
            if (enable && alarm != null)
            {
                configure?.Invoke(alarm);
                if (message != null)
                    alarm.MessageString = message;
                if (priority.HasValue)
                    alarm.PriorityInt = priority.Value;
            }
            s_updateTagsAlarmEnabled?.Invoke(tag.Name.ValueString, (int)field, enable);
            s_updateTagsAlarm?.Invoke(tag, field, enable);
        }

        public static void EnableLoLo(string tag, double limit) => SetAlarm(tag, AlarmFields.LoLo, true, alarm => ((ILimitAlarm)alarm).Limit.ValueReal = limit);
        public static void EnableLoLo(string tag, double limit, string message, int priority) => SetAlarm(tag, AlarmFields.LoLo, true, alarm => ((ILimitAlarm)alarm).Limit.ValueReal = limit, message, priority);
        public static void DisableLoLo(string tag) => SetAlarm(tag, AlarmFields.LoLo, false, null);
        public static void EnableLo(string tag, double limit) => SetAlarm(tag, AlarmFields.Lo, true, alarm => ((ILimitAlarm)alarm).Limit.ValueReal = limit);
        public static void EnableLo(string tag, double limit, string message, int priority) => SetAlarm(tag, AlarmFields.Lo, true, alarm => ((ILimitAlarm)alarm).Limit.ValueReal = limit, message, priority);
        public static void DisableLo(string tag) => SetAlarm(tag, AlarmFields.Lo, false, null);
        public static void EnableHi(string tag, double limit) => SetAlarm(tag, AlarmFields.Hi, true, alarm => ((ILimitAlarm)alarm).Limit.ValueReal = limit);
        public static void EnableHi(string tag, double limit, string message, int priority) => SetAlarm(tag, AlarmFields.Hi, true, alarm => ((ILimitAlarm)alarm).Limit.ValueReal = limit, message, priority);
        public static void DisableHi(string tag) => SetAlarm(tag, AlarmFields.Hi, false, null);
        public static void EnableHiHi(string tag, double limit) => SetAlarm(tag, AlarmFields.HiHi, true, alarm => ((ILimitAlarm)alarm).Limit.ValueReal = limit);
        public static void EnableHiHi(string tag, double limit, string message, int priority) => SetAlarm(tag, AlarmFields.HiHi, true, alarm => ((ILimitAlarm)alarm).Limit.ValueReal = limit, message, priority);
        public static void DisableHiHi(string tag) => SetAlarm(tag, AlarmFields.HiHi, false, null);

        public static void EnableDeviation(string tag, double variance, int timeToLevelUp) => EnableDeviation(tag, variance, timeToLevelUp, null, null);
        public static void EnableDeviation(string tag, double variance, int timeToLevelUp, string message, int priority) => EnableDeviation(tag, variance, timeToLevelUp, message, (int?)priority);
        private static void EnableDeviation(string tag, double variance, int timeToLevelUp, string message, int? priority)
        {
            SetAlarm(tag, AlarmFields.Deviation, true, alarm =>
            {
                ((IDeviationAlarm)alarm).Variance.ValueReal = variance;
                ((IDeviationAlarm)alarm).TimeToLevelUp.ValueInt = timeToLevelUp;
            }, message, priority);
        }
        public static void DisableDeviation(string tag) => SetAlarm(tag, AlarmFields.Deviation, false, null);

        public static void EnableWatchDog(string tag, int time) => SetAlarm(tag, AlarmFields.WatchDog, true, alarm => ((IWatchDogAlarm)alarm).Time.ValueInt = time);
        public static void EnableWatchDog(string tag, int time, string message, int priority) => SetAlarm(tag, AlarmFields.WatchDog, true, alarm => ((IWatchDogAlarm)alarm).Time.ValueInt = time, message, priority);
        public static void DisableWatchDog(string tag) => SetAlarm(tag, AlarmFields.WatchDog, false, null);

        public static void EnableFreeze(string tag, double deadband, int time) => EnableFreeze(tag, deadband, time, null, null);
        public static void EnableFreeze(string tag, double deadband, int time, string message, int priority) => EnableFreeze(tag, deadband, time, message, (int?)priority);
        private static void EnableFreeze(string tag, double deadband, int time, string message, int? priority)
        {
            SetAlarm(tag, AlarmFields.Freeze, true, alarm =>
            {
                ((IFreezeAlarm)alarm).DeadBand.ValueReal = deadband;
                ((IFreezeAlarm)alarm).Time.ValueInt = time;
            }, message, priority);
        }
        public static void DisableFreeze(string tag) => SetAlarm(tag, AlarmFields.Freeze, false, null);

        public static void EnableBooleanTrue(string tag) => SetAlarm(tag, AlarmFields.True, true, null);
        public static void EnableBooleanTrue(string tag, string message, int priority) => SetAlarm(tag, AlarmFields.True, true, null, message, priority);
        public static void DisableBooleanTrue(string tag) => SetAlarm(tag, AlarmFields.True, false, null);
        public static void EnableBooleanFalse(string tag) => SetAlarm(tag, AlarmFields.False, true, null);
        public static void EnableBooleanFalse(string tag, string message, int priority) => SetAlarm(tag, AlarmFields.False, true, null, message, priority);
        public static void DisableBooleanFalse(string tag) => SetAlarm(tag, AlarmFields.False, false, null);

        /// <summary>
        /// Tags with an active alarm of the given types (all when empty) started after
        /// <paramref name="startDate"/>; <paramref name="state"/> &gt; 0 asks for that alarm state only.
        /// </summary>
        public static List<string> GetAllAlarmedTags(DateTime? startDate, List<string> types, int state)
        {
            return FindAlarmedTags(startDate, types, state, alarm =>
                alarm.AlarmStateEnum == EnumAlarmState.ActiveUnack || alarm.AlarmStateEnum == EnumAlarmState.ActiveAck);
        }

        /// <summary>
        /// Tags with an acknowledged alarm.
        /// </summary>
        public static List<string> GetAllAcknowledgedTags(DateTime? startDate, List<string> types, int state)
        {
            return FindAlarmedTags(startDate, types, state, alarm =>
                alarm.AlarmStateEnum == EnumAlarmState.ActiveAck || alarm.AlarmStateEnum == EnumAlarmState.ReturnedAck);
        }

        /// <summary>
        /// Tags with an alarm that returned to normal.
        /// </summary>
        public static List<string> GetAllNormalizedTags(DateTime? startDate, List<string> types, int state)
        {
            return FindAlarmedTags(startDate, types, state, alarm =>
                alarm.AlarmStateEnum == EnumAlarmState.ReturnedUnack || alarm.AlarmStateEnum == EnumAlarmState.ReturnedAck);
        }

        public static int GetAlarmedTagsNumber(DateTime? startDate, List<string> types, int state) => GetAllAlarmedTags(startDate, types, state).Count;
        public static int GetAcknowledgedTagsNumber(DateTime? startDate, List<string> types, int state) => GetAllAcknowledgedTags(startDate, types, state).Count;
        public static int GetNormalizedTagsNumber(DateTime? startDate, List<string> types, int state) => GetAllNormalizedTags(startDate, types, state).Count;

        private static List<string> FindAlarmedTags(DateTime? startDate, List<string> types, int state, Func<IAlarm, bool> condition)
        {
            var result = new List<string>();
            foreach (ITag tag in RetrieveAllTags(true))
            {
                bool found = GetAlarms(tag).Any(alarm => IsOfType(alarm, types) && condition(alarm)
                    && (state <= 0 || (int)alarm.AlarmStateEnum == state)
                    && (!startDate.HasValue || alarm.StartTimeDate >= startDate.Value));
                if (found)
                    result.Add(tag.Name.ValueString);
            }
            return result;
        }

        /// <summary>
        /// State of the alarm of the given type of a tag ("" when the tag has no such alarm).
        /// </summary>
        public static string GetTagAlarmStatus(string tagName, string type)
        {
            ITag tag = GetITag(tagName);
            IAlarm alarm = tag == null ? null : GetAlarms(tag).FirstOrDefault(item => IsOfType(item, new List<string> { type }));
            return alarm == null ? "" : alarm.AlarmStateEnum.ToString();
        }

        /// <summary>
        /// Types of the alarms of a tag that are in the given state.
        /// </summary>
        public static List<string> GetTagAlarmsByState(string tagName, int state)
        {
            ITag tag = GetITag(tagName);
            if (tag == null)
                return new List<string>();
            return GetAlarms(tag).Where(alarm => (int)alarm.AlarmStateEnum == state).Select(alarm => alarm.Type).ToList();
        }

        /// <summary>
        /// Acknowledges the alarms of the given types (all when empty) of a tag.
        /// </summary>
        public static void Ack(string tagName, List<string> types)
        {
            ITag tag = GetITag(tagName);
            if (tag == null)
                return;
            foreach (IAlarm alarm in GetAlarms(tag).Where(item => IsOfType(item, types)).ToList())
                alarm.doAck();
        }

        /// <summary>
        /// Enabled alarms of a tag as AlarmFields flags.
        /// </summary>
        public static int GetAlarmFields(string tagName)
        {
            ITag tag = GetITag(tagName);
            return tag == null ? 0 : GetAlarms(tag).Aggregate(0, (fields, alarm) => fields | (int)alarm.AlarmType);
        }

        /// <summary>
        /// Property indexes of <paramref name="prop"/> ("Ack", "AlarmState"...) for every enabled
        /// alarm of a tag.
        /// </summary>
        public static int[] GetAlarmPropsIndex(string tagName, string prop)
        {
            ITag tag = GetITag(tagName);
            if (tag == null || string.IsNullOrEmpty(prop))
                return new int[0];
            var indexes = new List<int>();
            foreach (IAlarm alarm in GetAlarms(tag))
            {
                if (Enum.TryParse(AlarmPropertyPrefix(alarm.AlarmType) + "_" + prop, true, out PropArrayNames property))
                    indexes.Add((int)property);
            }
            return indexes.ToArray();
        }

        /// <summary>
        /// Alarm configuration of a tag: one entry per enabled alarm with its property indexes.
        /// </summary>
        public static AlarmSyviTixem CreateAlarmConfigurationItem(string tagName)
        {
            var item = new AlarmSyviTixem { TagName = tagName };
            ITag tag = GetITag(tagName);
            if (tag == null)
                return item;
            foreach (IAlarm alarm in GetAlarms(tag))
            {
                string prefix = AlarmPropertyPrefix(alarm.AlarmType) + "_";
                item.Fields.Add(new AlarmFieldsSyviTixem
                {
                    Fields = (int)alarm.AlarmType,
                    Indexes = Enum.GetValues(typeof(PropArrayNames)).Cast<PropArrayNames>()
                        .Where(property => property.ToString().StartsWith(prefix)).Select(property => (int)property).ToArray()
                });
            }
            return item;
        }

        /// <summary>
        /// Types of the enabled alarms of a tag.
        /// </summary>
        public static List<string> GetAlarmInfo(string tagName)
        {
            ITag tag = GetITag(tagName);
            return tag == null ? new List<string>() : GetAlarms(tag).Select(alarm => alarm.Type).ToList();
        }

        public static string GetCommentary(string tagName, string type)
        {
            ITag tag = GetITag(tagName);
            IAlarm alarm = tag == null ? null : GetAlarms(tag).FirstOrDefault(item => IsOfType(item, new List<string> { type }));
            return alarm?.Commentary ?? "";
        }

        public static void SetCommentary(string tagName, string type, string commentary)
        {
            ITag tag = GetITag(tagName);
            IAlarm alarm = tag == null ? null : GetAlarms(tag).FirstOrDefault(item => IsOfType(item, new List<string> { type }));
            if (alarm != null)
                alarm.Commentary = commentary;
        }

        /// <summary>
        /// An alarm enumeration was renamed (or removed when <paramref name="newEnumeration"/> is
        /// empty): enumeration alarms that use it follow.
        /// </summary>
        public static void UpdateAlarmEnumeration(string oldEnumeration, string newEnumeration)
        {
            foreach (TagManager manager in ManagersSnapshot())
            {
                bool changed = false;
                foreach (ITagNumeric tag in manager.FlatTags.OfType<ITagNumeric>())
                {
                    IEnumerationAlarm alarm = tag.EnumerationAlarm;
                    if (alarm == null || !string.Equals(alarm.NameString, oldEnumeration, StringComparison.OrdinalIgnoreCase))
                        continue;
                    alarm.NameString = newEnumeration ?? "";
                    if (string.IsNullOrEmpty(newEnumeration))
                        tag.IsEnumerationAlarmEnabled = false;
                    changed = true;
                }
                if (changed)
                    manager.Save(false);
            }
            s_updateAlarmEnumeration?.Invoke(oldEnumeration, newEnumeration);
        }

        private static string AlarmPropertyPrefix(AlarmFields field)
        {
            return field.ToString();
        }

        #endregion

        #region System tags

        private static readonly KeyValuePair<string, EnumTagType>[] s_systemTags =
        {
            new KeyValuePair<string, EnumTagType>("Date", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("Time", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("DateTime", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("Day", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("Month", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("Year", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("Hour", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("Hour24", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("Minute", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("Second", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("DayOfWeek", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("ActivatedTime", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("RuntimeActivatedTime", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("RuntimeActiveTime", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("ExecutingProject", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("MachineName", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("MachineIP", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("ActiveMachine", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("QUAMELINValroVoVersion", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("RedundancyActivated", EnumTagType.Boolean),
            new KeyValuePair<string, EnumTagType>("RedundancyActivatedTime", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("RedundancyServer1IP", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("RedundancyServer2IP", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("CurrentUser", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("CurrentUserProfile", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("UserActiveTime", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("UserActivatedTime", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("InactiveTime", EnumTagType.Integer),
            new KeyValuePair<string, EnumTagType>("ViewerIP", EnumTagType.String),
            new KeyValuePair<string, EnumTagType>("ViewerMachineName", EnumTagType.String)
        };

        /// <summary>
        /// System tags whose value is kept by each viewer.
        /// </summary>
        public static List<string> ViewerSystemTags { get; } = new List<string>
        {
            "CurrentUser", "CurrentUserProfile", "UserActiveTime", "UserActivatedTime", "InactiveTime", "ViewerIP", "ViewerMachineName"
        };

        /// <summary>
        /// ViewerSystemTags in lower case.
        /// </summary>
        public static HashSet<string> LowerViewerSystemTags { get; } = new HashSet<string>(ViewerSystemTags.Select(name => name.ToLower()));

        public static bool IsViewerSystemTag(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
                return false;
            string name = tagName.Trim().TrimStart('@');
            name = name.Substring(name.LastIndexOf('/') + 1);
            return ViewerSystemTags.Contains(name, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes the SystemTags document with every system tag (viewer tags flagged).
        /// </summary>
        public static void CreateSystemTags()
        {
            TagManager manager = CreateManager(SYSTEM_TAGS_MANAGER, false);
            foreach (KeyValuePair<string, EnumTagType> systemTag in s_systemTags)
            {
                if (!(TagFactory.CreateTag(systemTag.Value) is ITag tag))
                    continue;
                tag.IsViewerTag = ViewerSystemTags.Contains(systemTag.Key);
                manager.Add(systemTag.Key, tag);
            }
            manager.Save(false);
        }

        public static ITag GetSystemTag(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            TagManager manager = GetManager(SYSTEM_TAGS_MANAGER, false, false);
            return manager?.Get(name) as ITag;
        }

        private static ITag s_dummyTag;
        private static ITag s_screenTagDummy;

        /// <summary>
        /// Placeholder given for unknown names: string tag "Invalid Tag" holding "?????", quality bad.
        /// </summary>
        private static ITag DummyTag
        {
            get
            {
                if (s_dummyTag == null)
                    CreateDummyTag();
                return s_dummyTag;
            }
        }

        public static void CreateDummyTag()
        {
            if (!(TagFactory.CreateTag(EnumTagType.String) is ITag tag))
                return;
            tag.SetName(null, StringTable.TagManager_InvalidTag);
            tag.Value.Value = "?????";
            tag.Quality.Value = 0;
            s_dummyTag = tag;
        }

        public static void FinalizeDummyTag()
        {
            s_dummyTag?.Dispose();
            s_dummyTag = null;
        }

        /// <summary>
        /// Shared string tag renamed by screen objects for screen tags ("#Name").
        /// </summary>
        public static ITag ScreenTagDummy
        {
            get
            {
                if (s_screenTagDummy == null)
                    s_screenTagDummy = TagFactory.CreateTag(EnumTagType.String) as ITag;
                return s_screenTagDummy;
            }
        }

        #endregion
    }
}
