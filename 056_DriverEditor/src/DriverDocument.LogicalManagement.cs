/*
 * Connects the driver document to tags and logic. It gathers the tags whose communication URI
 * points at this document, subscribes and unsubscribes tag events for the read and write triggers
 * and the logic expressions, and searches or renames tag references. Subscribe first wires the
 * enable and property expressions, then resolves each trigger name through
 * SubscribeTag(string...). That overload expands single tags, tag managers and vector slices into
 * calls to SubscribeTag(ITag...). The per-tag overload keeps the shared _valueEvent map, keyed
 * first by Path and then by tag name, in step with the engine subscription, so that deactivating
 * finds the event stored earlier.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using Editors;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.Engine;
using Kernel.Messages;
using Kernel.Helpers;
using DriverEditor.Objects.Properties;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Unloads the compiled expression when a compiler exists; with no compiler the call does
        /// nothing.
        /// </summary>
        public void ClearExpression()
        {
            if (compiler != null)
            {
                compiler.Unload();
            }
        }

        /// <summary>
        /// Runs the enable expression on every read, so the value follows the current tag values. A
        /// document with no enable expression counts as enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                if (enableLogic != null)
                    return enableLogic.Execute<bool>();
                else
                    return true;
            }
        }

        /// <summary>
        /// Stores the current result of the enable expression in defaultEnabled. enableLogic is
        /// used without a null check, so it must be set before this is called.
        /// </summary>
        public void EnableChanged()
        {
            defaultEnabled = enableLogic.Execute<bool>();
        }

        #region Logical Managament

        /// <summary>
        /// Scans every registered tag manager and returns the ITag and DynamicVector entries whose
        /// CommUri names this editor's server and uses this document's full name as its group.
        /// Other ITypeString entries are never returned.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> items = new List<object>();
            Dictionary<string, TagManager> managers = TagManager.Managers;
            // An exception anywhere in the scan is caught and ignored, so the caller gets the
            // items collected before it was thrown.
            try
            {
                foreach (TagManager man in managers.Values)
                {
                    IList<object> tags = man.Tags;
                    for (int i = 0; i < tags.Count; i++)
                    {
                        if (tags != null)
                        {

                            if (tags[i] is ITypeString ts)
                            {

                                if (ts is ITag it)
                                {

                                    // Both parts are compared with string ==, which is ordinal and
                                    // case-sensitive, so a group differing only in case does not
                                    // match.
                                    if (it.CommUri.Server == Editor.Server &&
                                        it.CommUri.Group == FullNameDocument)
                                    {

                                        items.Add(ts);
                                    }
                                }
                                else if (ts is DynamicVector dv)
                                {

                                    if (dv.CommUri.Server == Editor.Server &&
                                        dv.CommUri.Group == FullNameDocument)
                                    {

                                        items.Add(ts);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return items;
        }
        /// <summary>
        /// A tag is described by the string value of its name. Any other object falls back to its
        /// own ToString text.
        /// </summary>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            if (logicalObject is ITag it)
            {
                return it.Name.ValueString;
            }
            else
            {
                return logicalObject.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Each expression receives an info array holding this document, a null slot and a flag
        /// that is false for enable and true for properties. The same activate value is passed down
        /// everywhere, so one call with false reverses one call with true.
        /// </summary>
        public void Subscribe(IEngine eng, bool activate, Dictionary<string, Dictionary<string, ITagEvent>> _valueEvent)
        {
            this.enableLogic.Subscribe(eng, new object[] { this, null, false }, 2, activate);
            foreach (KeyValuePair<int, ILogicalExpr> m_valueLogic in propsDocumentLogics)
            {
                m_valueLogic.Value.Subscribe(eng, new object[] { this, null, true }, 2, activate);
            }
            // A trigger is wired only when its flag is set and its tag name is non-empty. The aux
            // text "Write" or "Read" later becomes a suffix of the event key.
            if (IsTriggerWrite)
            {
                if (!string.IsNullOrEmpty(TriggerWrite))
                {
                    SubscribeTag(eng, activate, _valueEvent, TriggerWrite, "Write");
                }
            }
            if (IsTriggerRead)
            {
                if (!string.IsNullOrEmpty(TriggerRead))
                {
                    SubscribeTag(eng, activate, _valueEvent, TriggerRead, "Read");
                }
            }
        }

        /// <summary>
        /// Resolves a tag name to a tag object and subscribes each ITag it covers. Only the first
        /// enumerated entry is used, and only when its error code is NoError. The index arguments
        /// select a vector slice; with their default of -1, a vector result fails its range test
        /// and nothing is subscribed.
        /// </summary>
        public void SubscribeTag(IEngine eng, bool activate, Dictionary<string, Dictionary<string, ITagEvent>> _valueEvent, string tagName, string aux, int startIndex = -1, int middleIndex = -1, int endIndex = -1, int qty = -1)
        {
            // The name is normalized to exactly one leading '@' before lookup, so "Pump" and
            // "@Pump" resolve to the same tag.
            string complete = '@'.ToString();
            string name = tagName;
            if (name.StartsWith(complete))
            {
                name = name.Substring(1);
            }
            GeneralTagEnumerator loggedTag_Enumerator = new GeneralTagEnumerator(complete + name, null);
            if (loggedTag_Enumerator.MoveNext())
            {
                if (loggedTag_Enumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                {
                    // FindTag turns the enumerated entry into the object it names, which may be a
                    // tag, a tag manager or a vector.
                    ITypeString str = loggedTag_Enumerator.FindTag(loggedTag_Enumerator.Current);
                    if (str is ITag it)
                    {
                        SubscribeTag(it, null, eng, activate, _valueEvent, tagName, aux);
                    }
                    else if (str is TagManager ts)
                    {
                        // A tag manager subscribes each non-null flat tag and passes the manager
                        // itself as the main tag.
                        foreach (ITag t in ts.FlatTags)
                        {
                            if (t != null)
                            {
                                ITag mit = t;
                                SubscribeTag(mit, ts, eng, activate, _valueEvent, tagName, aux);
                            }
                        }
                    }
                    else if (str is Vector1Dim v1 && startIndex > -1 && startIndex < v1.GetLength(0))
                    {
                        // The element at startIndex decides how the whole range is handled. If it
                        // is an ITag, each slot is subscribed as a tag with that first element as
                        // main tag. If it is a TagManager, the flat tags of each slot that is a
                        // manager are subscribed.
                        if (v1[startIndex] is ITagComm vit)
                        {
                            // A qty of zero or less means one element, and the walk stops at the
                            // end of the vector. Example: length 10, startIndex 8, qty 5 gives q =
                            // 5, so slots 8 and 9 are visited and the loop breaks at 10.
                            int q = qty > -1 && qty > 0 ? qty : 1;
                            for (int sFlexVars = startIndex; sFlexVars < q + startIndex; sFlexVars++)
                            {
                                if (sFlexVars >= v1.GetLength(0))
                                    break;

                                if (vit is ITag tagv1)
                                {
                                    // The as-cast yields null for a slot that is not a tag, and
                                    // the per-tag overload ignores a null tag.
                                    SubscribeTag(v1[sFlexVars] as ITag, vit, eng, activate, _valueEvent, tagName, aux);
                                }
                                else if (vit is TagManager tsv1)
                                {
                                    if (v1[sFlexVars] is TagManager tsx)
                                    {
                                        foreach (ITag t in tsx.FlatTags)
                                        {
                                            if (t != null)
                                            {
                                                ITag mit = t;
                                                SubscribeTag(mit, tsx, eng, activate, _valueEvent, tagName, aux);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (str is Vector2Dim v2 && startIndex > -1 && startIndex < v2.GetLength(0) && middleIndex > -1 && middleIndex < v2.GetLength(1))
                    {
                        // For two dimensions, startIndex fixes the first index and the walk runs
                        // along the second from middleIndex. Example: a 4x6 vector with startIndex
                        // 1, middleIndex 4 and qty 3 visits [1,4] and [1,5].
                        if (v2[startIndex, middleIndex] is ITagComm vit)
                        {
                            int q = qty > -1 && qty > 0 ? qty : 1;
                            for (int sFlexVars = middleIndex; sFlexVars < q + middleIndex; sFlexVars++)
                            {
                                if (sFlexVars >= v2.GetLength(1))
                                    break;

                                if (vit is ITag tagv2)
                                {
                                    SubscribeTag(v2[startIndex, sFlexVars] as ITag, vit, eng, activate, _valueEvent, tagName, aux);
                                }
                                else if (vit is TagManager tsv2)
                                {
                                    if (v2[startIndex, sFlexVars] is TagManager tsx)
                                    {
                                        foreach (ITag t in tsx.FlatTags)
                                        {
                                            if (t != null)
                                            {
                                                ITag mit = t;
                                                SubscribeTag(mit, tsx, eng, activate, _valueEvent, tagName, aux);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (str is Vector3Dim v3 && startIndex > -1 && startIndex < v3.GetLength(0) && middleIndex > -1 && middleIndex < v3.GetLength(1) && endIndex > -1 && endIndex < v3.GetLength(2))
                    {
                        // For three dimensions, the first two indexes are fixed and the walk runs
                        // along the third from endIndex, with the same qty rule and
                        // end-of-dimension stop.
                        if (v3[startIndex, middleIndex, endIndex] is ITagComm vit)
                        {

                            int q = qty > -1 && qty > 0 ? qty : 1;
                            for (int sFlexVars = endIndex; sFlexVars < q + endIndex; sFlexVars++)
                            {
                                if (sFlexVars >= v3.GetLength(2))
                                    break;

                                if (vit is ITag tagv3)
                                {
                                    SubscribeTag(v3[startIndex, middleIndex, sFlexVars] as ITag, vit, eng, activate, _valueEvent, tagName, aux);
                                }
                                else if (vit is TagManager tsv3)
                                {
                                    if (v3[startIndex, middleIndex, sFlexVars] is TagManager tsx)
                                    {
                                        foreach (ITag t in tsx.FlatTags)
                                        {
                                            if (t != null)
                                            {
                                                ITag mit = t;
                                                SubscribeTag(mit, tsx, eng, activate, _valueEvent, tagName, aux);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The enumerator is released once the lookup and all subscriptions have finished.
            loggedTag_Enumerator.Dispose();
            loggedTag_Enumerator = null;
        }
        /// <summary>
        /// Creates or removes one asynchronous engine event for a single tag. Each event is
        /// recorded in _valueEvent under Path, then under the tag name, with "_Read" or "_Write"
        /// added for trigger events. A tag used as both triggers therefore gets two entries, for
        /// example "T1_Read" and "T1_Write". A null tag is ignored.
        /// </summary>
        public void SubscribeTag(ITag tag, ITagComm mainTag, IEngine eng, bool activate, Dictionary<string, Dictionary<string, ITagEvent>> _valueEvent, string tagName, string aux)
        {
            if (tag != null)
            {
                if (activate)
                {
                    string key = tag.Name.ValueString;

                    // If the engine does not return an ITagEvent, nothing is recorded or
                    // subscribed.
                    if (eng.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous) is ITagEvent _event)
                    {
                        // Trigger events get Id 3 and "TagChanged" events get Id 1. Any other aux
                        // value keeps whatever Id the engine assigned.
                        if (aux.Equals("Read") || aux.Equals("Write"))
                        {
                            _event.Id = 3;
                            key += "_" + aux;
                        }
                        else
                        {
                            if (aux.Equals("TagChanged"))
                                _event.Id = 1;
                        }

                        _event.Tag = tag;
                        _event.Aux = aux;
                        // Info carries this document and the main tag. The main tag is null for a
                        // tag named directly, and is the manager or first vector element
                        // otherwise.
                        object[] info = new object[] { this, mainTag };

                        _event.Info = info;

                        Dictionary<string, ITagEvent> tagDict = null;
                        // The inner dictionary for this document's Path is created the first time
                        // any tag is subscribed.
                        if (_valueEvent.ContainsKey(Path))
                        {
                            tagDict = _valueEvent[Path];
                        }
                        else
                        {
                            tagDict = new Dictionary<string, ITagEvent>();
                            _valueEvent.Add(Path, tagDict);
                        }

                        // Subscribing the same key again overwrites the stored event, so the map
                        // keeps only the latest event for each key.
                        if (tagDict.ContainsKey(key))
                        {
                            tagDict[key] = _event;
                        }
                        else
                        {
                            tagDict.Add(key, _event);
                        }

                        // The tag value is subscribed only after the event is in the map, so a
                        // later deactivation can find it.
                        tag.Value.Subscribe(_event, activate, false);
                    }
                }
                else
                {
                    // Deactivation rebuilds the same key and takes the stored event out of the
                    // map. It drops the Path entry once no events remain, then unsubscribes with
                    // that event, or with null if none was stored. If Path has no entry, nothing
                    // happens.
                    if (_valueEvent != null)
                    {
                        ITagEvent _event = null;
                        if (_valueEvent.ContainsKey(Path))
                        {
                            Dictionary<string, ITagEvent> tagDict = _valueEvent[Path];
                            string key = tag.Name.ValueString;
                            if (aux.Equals("Read") || aux.Equals("Write"))
                            {
                                key += "_" + aux;
                            }
                            if (tagDict.ContainsKey(key))
                            {
                                _event = tagDict[key];
                                tagDict.Remove(key);
                            }
                            if (tagDict.Values.Count == 0)
                            {
                                _valueEvent.Remove(Path);
                            }

                            tag.Value.Subscribe(_event, activate, false);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a reference to this document by Name plus a field label such as "TriggerRead", so
        /// a search hit can lead back to its field.
        /// </summary>
        public EditorReference GetEditorReference(string info)
        {
            return new DriverEditorReference(Name, info);
        }
        /// <summary>
        /// The tag overload also records the tag text; the tag-list hits below use it.
        /// </summary>
        public EditorReference GetEditorReference(string info, string tag)
        {
            return new DriverEditorReference(Name, info, tag);
        }
        /// <summary>
        /// Searches the document's tag-bearing fields and the driver's tags for searchEntry, adding
        /// one MessageData per hit to the returned list. When replace is set, matching fields are
        /// rewritten. The trigger and Status fields are replaced whole with newName, while Enable
        /// and property expressions are spliced. Tag-list entries are only reported, never changed.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            char complete = '@';
            List<MessageData> list = new List<MessageData>();
            int indexSearch = 0;
            List<ITag> l = new List<ITag>();

            bool hasToReload = false;
            // A whole-word or plain match in an expression spans the whole tag, which is replaced
            // whole; a wildcard match replaces only the matched text inside the tag.
            bool wholeTag = isMatchWholeWord || !searchEntry.Contains('*');

            // indexSearch records the list size before each field, so growth in the list shows
            // that the field produced hits.
            indexSearch = list.Count;
            if (!string.IsNullOrEmpty(TriggerRead))
            {
                // Each field is searched with exactly one leading '@', adding one when missing, so
                // SearchTags always sees the text in tag-reference form.
                SearchTags(searchEntry, TriggerRead.StartsWith(complete.ToString()) ? TriggerRead : complete.ToString() + TriggerRead, list, GetEditorReference("TriggerRead"), isCaseSensitive, isMatchWholeWord);
                if (list.Count > indexSearch)
                {
                    if (replace)
                    {
                        hasToReload = true;
                        // Any hit replaces the whole trigger text with newName, whatever part of
                        // it matched.
                        TriggerRead = newName;
                        indexSearch = list.Count;
                    }
                }
            }

            indexSearch = list.Count;
            if (!string.IsNullOrEmpty(TriggerWrite))
            {
                SearchTags(searchEntry, TriggerWrite.StartsWith(complete.ToString()) ? TriggerWrite : complete.ToString() + TriggerWrite, list, GetEditorReference("TriggerWrite"), isCaseSensitive, isMatchWholeWord);
                if (list.Count > indexSearch)
                {
                    if (replace)
                    {
                        hasToReload = true;
                        TriggerWrite = newName;
                        indexSearch = list.Count;
                    }
                }
            }

            indexSearch = list.Count;
            // Enable is searched only when it contains '@', that is, when it refers to at least
            // one tag.
            if (Enable != null && Enable.Contains('@'))
            {
                SearchTags(searchEntry, Enable.StartsWith(complete.ToString()) ? Enable : complete.ToString() + Enable, list, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);
                if (replace && list.Count > indexSearch)
                {
                    hasToReload = true;
                    // Every reference added is spliced, last first so earlier columns stay valid,
                    // using its column and length; the '@' marker at the column stays in place,
                    // and both are taken as positions in the stored text.
                    for (int i = list.Count - 1; i >= indexSearch; i--)
                    {
                        DriverEditorReference r = (DriverEditorReference)list[i].m_Reference;
                        Enable = ReplaceTagMatch(Enable, r.Column, r.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                    }
                }
            }

            indexSearch = list.Count;
            if (!string.IsNullOrEmpty(Status))
            {
                // Any hit replaces the whole Status text with newName.
                SearchTags(searchEntry, Status.StartsWith(complete.ToString()) ? Status : complete.ToString() + Status, list, GetEditorReference("Status"), isCaseSensitive, isMatchWholeWord);
                if (list.Count > indexSearch)
                {
                    if (replace)
                    {
                        hasToReload = true;
                        Status = newName;
                    }
                }
            }

            indexSearch = list.Count;
            if (!string.IsNullOrEmpty(Status))
            {
                SearchTags(searchEntry, Status.StartsWith(complete.ToString()) ? Status : complete.ToString() + Status, list, GetEditorReference("Status"), isCaseSensitive, isMatchWholeWord);
                if (list.Count > indexSearch)
                {
                    if (replace)
                    {
                        hasToReload = true;
                        Status = newName;
                    }
                }
            }
            indexSearch = list.Count;
            // Every property expression containing '@' is searched, and each hit is labelled with
            // the property's name.
            foreach (KeyValuePair<int, ILogicalExpr> m_valueLogic in propsDocumentLogics)
            {
                string v = GetPropsDocumentValue(m_valueLogic.Key);
                if (v != null && v.Contains('@'))
                {

                    // propsDocument is indexed directly with the expression's key, so it must hold
                    // an entry for every key in propsDocumentLogics.
                    DriverDocumentProperty m_document = propsDocument[m_valueLogic.Key];
                    indexSearch = list.Count;
                    SearchTags(searchEntry, v.StartsWith(complete.ToString()) ? v : complete.ToString() + v, list, GetEditorReference(m_document.Name), isCaseSensitive, isMatchWholeWord);
                    if (replace && list.Count > indexSearch)
                    {
                        DriverEditorReference r = (DriverEditorReference)list[list.Count - 1].m_Reference;
                        // The splice keeps the '@' and rewrites only the last match found in
                        // this property; indexSearch is taken again for each property.
                        m_document.Value = ReplaceTagMatch(m_document.Value, r.Column, r.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                    }
                }
            }


            //search in tags list
            foreach (object obj in TagManager.TagsMap.Values)
            {
                // Plain tags from the global map are gathered into l for the final pass. Tag
                // managers, whether direct or inside vectors, are searched here.
                if (obj is ITag it)
                {
                    l.Add(it);
                }
                else if (obj is AbstractVector av)
                {
                    // The vector is reset first so that enumeration starts from its first element.
                    av.Reset();
                    while (av.MoveNext())
                    {
                        object current = av.Current;
                        if (current is ITag tag)
                        {
                            l.Add(tag);
                        }
                        else if (current is TagManager tm)
                        {
                            foreach (ITag t in tm.FlatTags)
                            {
                                // A flat tag belongs to this driver when its server is "Driver"
                                // and its group is DriverType, a backslash and Name. For example,
                                // a type Modbus and a name Line1 give the group "Modbus\Line1".
                                if (t.CommUri.Server == "Driver" &&
                                    t.CommUri.Group != null &&
                                    t.CommUri.Group == DriverType + @"\" + Name)
                                {
                                    // An atomic name that starts with '@' is used without it. Any
                                    // other name is qualified with the manager's name, giving
                                    // "Manager.Tag".
                                    string text = t.AtomicName.StartsWith(complete.ToString()) ?
                                                 t.AtomicName.Substring(1) :
                                                 tm.AtomicName + "." + t.AtomicName;

                                    SearchTags(searchEntry, complete.ToString() + text, list, GetEditorReference("Driver Tags List", text), isCaseSensitive, isMatchWholeWord);
                                }
                            }
                        }
                    }
                }
                else if (obj is TagManager ts)
                {
                    foreach (ITag t in ts.FlatTags)
                    {
                        // The same driver-membership test and naming rule as for managers inside
                        // vectors apply to top-level managers.
                        if (t.CommUri.Server == "Driver" &&
                            t.CommUri.Group != null &&
                            t.CommUri.Group == DriverType + @"\" + Name)
                        {
                            string text = t.AtomicName.StartsWith(complete.ToString()) ?
                                          t.AtomicName.Substring(1) :
                                          ts.AtomicName + "." + t.AtomicName;

                            SearchTags(searchEntry, complete.ToString() + text, list, GetEditorReference("Driver Tags List", text), isCaseSensitive, isMatchWholeWord);
                        }
                    }
                }
            }
            //search in Driver List
            foreach (ITag t in l)
            {
                // Plain tags use the same membership test. They are searched under their own
                // atomic name without a manager prefix and labelled "Tags List".
                if (t.CommUri.Server == "Driver" &&
                    t.CommUri.Group != null &&
                    t.CommUri.Group == DriverType + @"\" + Name)
                {
                    DriverModbusURI duri = new DriverModbusURI(t.CommUri.Uri);
                    string text = t.AtomicName.StartsWith(complete.ToString()) ?
                                  t.AtomicName.Substring(1) :
                                  t.AtomicName;

                    SearchTags(searchEntry, complete.ToString() + text, list, GetEditorReference("Tags List", text), isCaseSensitive, isMatchWholeWord);
                }
            }


            // Returns every hit in the order found: triggers, Enable, Status, properties, then
            // managers, then plain tags.
            return list;
        }
    }
}
