/*
 * Subscribes and unsubscribes engine value events for a driver document's tags, finds and
 * optionally replaces tag references in its fields and in the engine's tag tree, and saves it.
 * SubscribeTag resolves a tag name, expands a vector element into a run of consecutive elements,
 * and stores each created event in a caller-owned dictionary keyed first by document Path and then
 * by tag key. A later call with activate false finds and unsubscribes that same event through the
 * dictionary. GetTagReferences passes each field value and each tag bound to this driver through
 * SearchTags, which appends one message per matching '@' tag. In replace mode the fields are then
 * rewritten from those results and the grid is refilled.
 */
#region Using directives

using Editors;
using Editors.Controls.Driver;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;

#endregion Using directives

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        //-------------------------------------------------------------------------
        public void SubscribeTag(IEngine eng, bool activate, Dictionary<string, Dictionary<string, ITagEvent>> _valueEvent,
            string tagName, string aux, int startIndex = -1, int middleIndex = -1, int endIndex = -1)
        {
            // The marker is stripped and then added back, so "Tag1" and "@Tag1" both reach the
            // enumerator as "@Tag1".
            string res = '@'.ToString();
            string name = tagName;

            if (name.StartsWith(res))
            {
                name = name.Substring(1);
            }

            // Only the first tag the enumerator yields is used. Any later text in the name is
            // ignored.
            GeneralTagEnumerator enumerator = new GeneralTagEnumerator(res + name);

            // Nothing is subscribed when the name does not parse, has an error code, or resolves
            // to something that is neither a tag nor an indexed vector.
            if (enumerator.MoveNext())
            {
                if (enumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                {
                    ITypeString tag = enumerator.FindTag(enumerator.Current);

                    // Normal tag
                    if (tag is ITag)
                    {
                        // A scalar tag is its own event target, so no main tag is passed and the
                        // element-run logic below is skipped.
                        SubscribeTag(tag as ITag, null, eng, activate, _valueEvent, tagName, aux);
                    }
                    // Formatted Vector
                    else
                    {
                        // A 1D vector is subscribed only when startIndex lies inside dimension 0.
                        // The default of -1 fails this check, so a bare vector name subscribes
                        // nothing.
                        if (tag is Vector1Dim arrayTag1D && startIndex > -1 && startIndex < ((AbstractVector)tag).GetLength(0))
                        {
                            ITag mTag = arrayTag1D[startIndex] as ITag;
                            if (mTag != null)
                            {
                                // The run length is 1 for a ModbusMap driver; otherwise it comes
                                // from the Modbus item built from the first element's URI. The
                                // first element becomes the main tag that every event in the run
                                // carries in its Info.
                                int i_sampler = this.Type == DriverTypes.ModbusMap ? 1
                                    : new TagsGridModbusItem(mTag.CommUri.Uri, tagName).Length;

                                // Offsets run from startIndex for i_sampler elements. For example,
                                // with length 10, startIndex 8 and a run of 4, elements 8 and 9
                                // are subscribed and the loop stops at 10.
                                for (int offset = startIndex; offset < i_sampler + startIndex; offset++)
                                {
                                    // A run that would pass the end of the vector is cut short
                                    // rather than wrapped or failed.
                                    if (offset >= ((AbstractVector)tag).GetLength(0))
                                        break;

                                    SubscribeTag(arrayTag1D[offset] as ITag, mTag, eng, activate, _valueEvent, tagName, aux);
                                }
                            }
                        }
                        else if (tag is Vector2Dim arrayTag2D && startIndex > -1 && startIndex < ((AbstractVector)tag).GetLength(0)
                            && middleIndex > -1 && middleIndex < ((AbstractVector)tag).GetLength(1))
                        {
                            // In 2D the run moves along the second index only, and the first index
                            // stays fixed at startIndex.
                            ITag mTag = arrayTag2D[startIndex, middleIndex] as ITag;
                            if (mTag != null)
                            {
                                int i_sampler = this.Type == DriverTypes.ModbusMap ? 1
                                    : new TagsGridModbusItem(mTag.CommUri.Uri, tagName).Length;

                                // Same clamping as the 1D case, applied to dimension 1.
                                for (int offset = middleIndex; offset < i_sampler + middleIndex; offset++)
                                {
                                    if (offset >= ((AbstractVector)tag).GetLength(1))
                                        break;

                                    SubscribeTag(arrayTag2D[startIndex, offset] as ITag, mTag, eng,
                                        activate, _valueEvent, tagName, aux);
                                }
                            }
                        }
                        else if (tag is Vector3Dim arrayTag3D && startIndex > -1 && startIndex < ((AbstractVector)tag).GetLength(0)
                            && middleIndex > -1 && middleIndex < ((AbstractVector)tag).GetLength(1) && endIndex > -1 && endIndex < ((AbstractVector)tag).GetLength(2))
                        {
                            // In 3D the first two indices stay fixed and the run moves along the
                            // third index.
                            ITag mTag = arrayTag3D[startIndex, middleIndex, endIndex] as ITag;
                            if (mTag != null)
                            {
                                int i_sampler = this.Type == DriverTypes.ModbusMap ? 1
                                    : new TagsGridModbusItem(mTag.CommUri.Uri, tagName).Length;

                                // Same clamping as the 1D case, applied to dimension 2.
                                for (int offset = endIndex; offset < i_sampler + endIndex; offset++)
                                {
                                    if (offset >= ((AbstractVector)tag).GetLength(2))
                                        break;

                                    SubscribeTag(arrayTag3D[startIndex, middleIndex, offset] as ITag, mTag, eng,
                                        activate, _valueEvent, tagName, aux);
                                }
                            }
                        }
                    }
                }
            }

            // The enumerator is disposed on every path that returns normally, including when
            // nothing matched.
            enumerator.Dispose();
            enumerator = null;
        }

        //-------------------------------------------------------------------------
        public void SubscribeTag(ITag tag, ITag mainTag, IEngine eng, bool activate, Dictionary<string,
            Dictionary<string, ITagEvent>> _valueEvent, string tagName, string aux)
        {
            // A null tag, for example a vector slot that is not an ITag, is skipped silently in
            // both modes.
            if (tag != null)
            {
                if (activate)
                {
                    // The event key is the tag name, with "_Read" or "_Write" appended for those
                    // aux values. This lets one tag hold a read event, a write event and one other
                    // event for the same document at once.
                    string tagKey = tag.Name.ValueString;
                    ITagEvent tagEvent = eng.CreateEvent(EngEventType.Tag, TagEventType.Value) as ITagEvent;
                    // Read and Write events get Id 3 and TagChanged gets Id 1. Any other aux keeps
                    // the Id that the engine gave the new event.
                    if (aux.Equals("Read") || aux.Equals("Write"))
                    {
                        tagEvent.Id = 3;
                        tagKey = tagKey + "_" + aux;
                    }
                    else if (aux.Equals("TagChanged"))
                    {
                        tagEvent.Id = 1;
                    }

                    tagEvent.Tag = tag;
                    tagEvent.Aux = aux;
                    // Info carries this document and the main tag of the run, which is null for a
                    // scalar tag. A handler can then tell which document and which run a value
                    // change belongs to.
                    object[] info = new object[] { this, mainTag };
                    tagEvent.Info = info;
                    Dictionary<string, ITagEvent> tagsEvent = null;
                    // The per-document map is created on first use. Every event of this document
                    // is therefore grouped under its Path.
                    if (_valueEvent.ContainsKey(Path))
                    {
                        tagsEvent = _valueEvent[Path];
                    }
                    else
                    {
                        tagsEvent = new Dictionary<string, ITagEvent>();
                        _valueEvent.Add(Path, tagsEvent);
                    }

                    // Subscribing the same tag key again overwrites the stored event, so the map
                    // keeps only the latest event object per key.
                    if (tagsEvent.ContainsKey(tagKey))
                    {
                        tagsEvent[tagKey] = tagEvent;
                    }
                    else
                    {
                        tagsEvent.Add(tagKey, tagEvent);
                    }

                    // The event is stored in the map before the subscription, so the deactivate
                    // branch can always look it up.
                    tag.Value.Subscribe(tagEvent, activate);
                }
                else
                {
                    // In deactivate mode a null dictionary, or no entry for this document's Path,
                    // leaves the tag untouched.
                    if (_valueEvent != null)
                    {
                        ITagEvent tagEvent = null;
                        if (_valueEvent.ContainsKey(Path))
                        {
                            Dictionary<string, ITagEvent> tagsEvent = _valueEvent[Path];
                            // The key is built with the same rule as in activation. A mismatch
                            // here would leave the event stored and still subscribed.
                            string tagKey = tag.Name.ValueString;
                            if (aux.Equals("Read") || aux.Equals("Write"))
                            {
                                tagKey = tagKey + "_" + aux;
                            }

                            if (tagsEvent.ContainsKey(tagKey))
                            {
                                tagEvent = tagsEvent[tagKey];
                                tagsEvent.Remove(tagKey);
                            }

                            // An emptied per-document map is removed, so _valueEvent never keeps
                            // an empty entry for this Path.
                            if (tagsEvent.Values.Count == 0)
                            {
                                _valueEvent.Remove(Path);
                            }

                            // If the key was not found, tagEvent is still null here and is passed
                            // to Subscribe as is.
                            tag.Value.Subscribe(tagEvent, activate);
                        }
                    }
                }
            }
        }

        //-------------------------------------------------------------------------
        public EditorReference GetEditorReference(string info)
        {
            // Wraps the document Name with a field label. SearchTags reads that label back to
            // choose how a match is recorded.
            return new DriverEditorReference(Name, info);
        }

        //-------------------------------------------------------------------------
        public EditorReference GetEditorReference(string info, string tag)
        {
            // The extra tag name lets a tag-list match refer to a specific tag, not just to a
            // field.
            return new DriverEditorReference(Name, info, tag);
        }

        //-------------------------------------------------------------------------
        public override List<Kernel.Messages.MessageData> GetTagReferences(string searchEntry,
            bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            // The result list does two jobs: it returns all matches, and its Count before and
            // after each SearchTags call shows whether that field matched.
            List<Kernel.Messages.MessageData> result = new List<Kernel.Messages.MessageData>();
            char aux = '@';
            int size = 0;
            List<ITag> tags = new List<ITag>();
            bool save = false;
            // A whole-word or plain match in an expression spans the whole tag, which is replaced
            // whole; a wildcard match replaces only the matched text inside the tag.
            bool wholeTag = isMatchWholeWord || !searchEntry.Contains('*');

            //TriggerRead
            size = result.Count;
            // TriggerRead, TriggerWrite and Status each hold a single tag name. A match there
            // replaces the whole value with newName.
            if (!string.IsNullOrEmpty(TriggerRead))
            {
                // A '@' is added when missing because SearchTags returns at once on text that has
                // no '@'.
                SearchTags(searchEntry, TriggerRead.StartsWith(aux.ToString()) ?
                       TriggerRead : aux + TriggerRead, result, GetEditorReference("TriggerRead"), isCaseSensitive, isMatchWholeWord);
                if (result.Count > size)
                {
                    if (replace)
                    {
                        save = true;
                        TriggerRead = newName;
                        size = result.Count;
                    }
                }
            }

            //TriggerWrite
            size = result.Count;
            // Same flow as TriggerRead, applied to the write trigger.
            if (!string.IsNullOrEmpty(TriggerWrite))
            {
                SearchTags(searchEntry, TriggerWrite.StartsWith(aux.ToString()) ?
                       TriggerWrite : aux + TriggerWrite, result, GetEditorReference("TriggerWrite"), isCaseSensitive, isMatchWholeWord);
                if (result.Count > size)
                {
                    if (replace)
                    {
                        save = true;
                        // The Count is reset after a replace so the next field compares against a
                        // fresh baseline.
                        TriggerWrite = newName;
                        size = result.Count;
                    }
                }
            }

            //Enable
            size = result.Count;
            // Enable can hold an expression, so a replace splices the new name in at each
            // match's column and keeps the text around it.
            if (Enable != null && Enable.Contains('@'))
            {
                SearchTags(searchEntry, Enable.StartsWith(aux.ToString()) ? Enable : aux + Enable, result, GetEditorReference("Enable"),
                        isCaseSensitive, isMatchWholeWord);
                if (replace && result.Count > size)
                {
                    save = true;
                    // Matches are spliced from last to first, so earlier columns stay valid.
                    for (int i = result.Count - 1; i >= size; i--)
                    {
                        DriverEditorReference reference = (DriverEditorReference)result[i].m_Reference;
                        // The splice keeps the character at Column, which is the '@', and replaces
                        // the match. For example, with Column 0 and Length 5 in "@Tag1 > 0",
                        // "Tag1" is replaced and both the '@' and " > 0" stay.
                        Enable = ReplaceTagMatch(Enable, reference.Column, reference.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                    }
                }
            }

            //Status
            size = result.Count;
            // Same single-tag replacement, applied to Status.
            if (!string.IsNullOrEmpty(Status))
            {
                SearchTags(searchEntry, Status.StartsWith(aux.ToString()) ? Status : aux + Status, result,
                            GetEditorReference("Status"), isCaseSensitive, isMatchWholeWord);
                if (result.Count > size)
                {
                    if (replace)
                    {
                        save = true;
                        Status = newName;
                    }
                }
            }

            //Props da aba Propriedades
            size = result.Count;
            // Each document property is looked up by key, and its current value is read through
            // GetPropsDocumentValue.
            foreach (var prop in propsDocumentLogics)
            {
                string tag = GetPropsDocumentValue(prop.Key);
                // A property value is searched when it holds an '@' tag marker.
                if (tag != null && tag.Contains('@'))
                {
                    var documentProperty = documentProperties[prop.Key];
                    size = result.Count;
                    // The property's display name becomes the reference label, which SearchTags
                    // inspects for "Enable" and "Tag".
                    SearchTags(searchEntry, tag.StartsWith(aux.ToString()) ? tag : aux + tag, result, GetEditorReference(documentProperty.Name),
                        isCaseSensitive, isMatchWholeWord);
                    // size is taken again for each property, so only a match from this property
                    // is spliced into its value.
                    if (replace && result.Count > size)
                    {
                        // Only the last result added for this property is spliced. If one value
                        // holds several matching tags, only that match is replaced in this pass.
                        DriverEditorReference reference = (DriverEditorReference)result[result.Count - 1].m_Reference;
                        documentProperty.Value = ReplaceTagMatch(documentProperty.Value, reference.Column, reference.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                    }
                }
            }

            // ExecuteFill runs once, after all field replacements, on the calling thread's
            // dispatcher. Invoke on that dispatcher runs synchronously on the same thread.
            if (save)
                Dispatcher.CurrentDispatcher.Invoke(() => ExecuteFill());

            //Tags Manager
            foreach (object tg in TagManager.TagsMap.Values)
            {
                // Scalar tags are collected for the second pass below. Vectors are walked now, and
                // managers are searched in place.
                if (tg is ITag)
                {
                    tags.Add(tg as ITag);
                }
                else if (tg is AbstractVector)
                {
                    ((AbstractVector)tg).Reset();
                    // The vector is reset before its elements are walked. Scalar elements join the
                    // second pass, and nested managers are searched right away.
                    while (((AbstractVector)tg).MoveNext())
                    {
                        object obj = ((AbstractVector)tg).Current;
                        if (obj is ITag)
                        {
                            tags.Add(obj as ITag);
                        }
                        else if (obj is TagManager)
                        {
                            foreach (ITag t in ((TagManager)obj).FlatTags)
                            {
                                // Only tags whose communication URI points to server "Driver" and
                                // group "<DriverType>\<Name>" belong to this document.
                                if (t.CommUri.Server == "Driver" && t.CommUri.Group != null && t.CommUri.Group == this.DriverType + "\\" + this.Name)
                                {
                                    // A name that already starts with '@' is used without it.
                                    // Otherwise it is qualified with the owning manager's name,
                                    // for example "Pumps.Speed".
                                    string name = t.AtomicName.StartsWith(aux.ToString()) ? t.AtomicName.Substring(1) :
                                    ((TagManager)obj).AtomicName + "." + t.AtomicName;
                                    SearchTags(searchEntry, aux + name, result, GetEditorReference("Driver Tags List", name),
                                        isCaseSensitive, isMatchWholeWord);
                                }
                            }
                        }
                    }
                }
                else if (tg is TagManager)
                {
                    // A top-level manager is handled the same way as one nested in a vector, with
                    // results labelled "Driver Tags List".
                    foreach (ITag t in ((TagManager)tg).FlatTags)
                    {
                        if (t.CommUri.Server == "Driver" && t.CommUri.Group != null && t.CommUri.Group == this.DriverType + "\\" + this.Name)
                        {
                            // Same naming rule as for nested managers: drop a leading '@', or else
                            // prefix the manager's name and a dot.
                            string name = t.AtomicName.StartsWith(aux.ToString()) ? t.AtomicName.Substring(1) : ((TagManager)tg).AtomicName + "." + t.AtomicName;
                            SearchTags(searchEntry, aux + name, result, GetEditorReference("Driver Tags List", name),
                                isCaseSensitive, isMatchWholeWord);
                        }
                    }
                }
            }

            // The second pass covers scalar tags from the map and from vectors. The same driver
            // filter applies, but no manager prefix is added.
            foreach (ITag tag in tags)
            {
                if (tag.CommUri.Server == "Driver" && tag.CommUri.Group != null && tag.CommUri.Group == this.DriverType + "\\" + this.Name)
                {
                    DriverModbusURI uri = new DriverModbusURI(tag.CommUri.Uri);
                    string name = tag.AtomicName.StartsWith(aux.ToString()) ? tag.AtomicName.Substring(1) : tag.AtomicName;
                    // Tag-list matches are only reported. Replace mode never renames them here.
                    SearchTags(searchEntry, aux + name, result, GetEditorReference("Tags List", name)
                        , isCaseSensitive, isMatchWholeWord);
                }
            }

            return result;
        }

        //-------------------------------------------------------------------------
        public override void SearchTags(string searchEntry, string property, List<Kernel.Messages.MessageData> list, EditorReference ed,
          bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1,
          int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            // Text with no '@' cannot hold a tag, so nothing is added for it.
            if (string.IsNullOrEmpty(property) || !property.Contains('@'))
                return;

            // Each line is scanned on its own, so any position the enumerator reports refers to
            // that line's text.
            List<string> commandLines = property.Split('\n').ToList();

            foreach (string commandLine in commandLines)
            {
                TagEnumerator enumerator = new TagEnumerator(commandLine);
                while (enumerator.MoveNext())
                {
                    string full, entry;

                    // For a case-insensitive search, both the tag and the search text are
                    // upper-cased once, and the comparisons below are plain ordinal string tests.
                    if (isCaseSensitive)
                    {
                        full = enumerator.Current.TagFull;
                        entry = searchEntry;
                    }
                    else
                    {
                        full = enumerator.Current.TagFull.ToUpper();
                        entry = searchEntry.ToUpper();
                    }

                    // A leading '@' is dropped from both sides, so "@Tag1" and "Tag1" search
                    // alike.
                    if (full.StartsWith('@'.ToString()))
                        full = full.Substring(1);
                    if (entry.StartsWith('@'.ToString()))
                        entry = entry.Substring(1);

                    // A whole-word search needs an exact name match. A search text of exactly "*"
                    // matches every tag.
                    if (isMatchWholeWord)
                    {
                        if (full.Equals(entry) || searchEntry == "*")
                        {
                            // Enable matches record the tag's position and full length, which is
                            // the span GetTagReferences splices. Other labels keep only the field,
                            // or the tag reference itself for tag-list entries.
                            if (ed.GetReferenceInfo().Contains("Enable"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                   enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                            }
                            else if (ed.GetReferenceInfo().Contains("EnableRead"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                     enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                            }
                            else if (ed.GetReferenceInfo().Contains("Tag"))
                            {
                                // Labels that contain "Tag", such as "Driver Tags List" and "Tags
                                // List", reuse the reference that already carries the tag name.
                                list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                            }
                            else
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                            }
                        }
                    }
                    else
                    {
                        // This branch is reached only when the entry still starts with '@' after
                        // the strip above, that is when the search text began with two of them. It
                        // then works as a prefix match.
                        if (entry.StartsWith('@'.ToString()))
                        {
                            entry = entry.Substring(1);
                            if (full.StartsWith(entry) || searchEntry == "@*")
                            {
                                if (ed.GetReferenceInfo().Contains("Enable"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                        enumerator.Current.Position, searchEntry.Length + 1)));
                                }
                                else if (ed.GetReferenceInfo().Contains("EnableRead"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                        enumerator.Current.Position, searchEntry.Length + 1)));
                                }
                                else if (ed.GetReferenceInfo().Contains("Tag"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                                }
                                else
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                                }
                            }
                        }
                        else if (entry.StartsWith("*") && entry.EndsWith("*"))
                        {
                            // "*x*" is a substring search. Every '*' is removed, so "*ab*cd*"
                            // looks for "abcd".
                            entry = entry.Replace("*", "");
                            if (full.Contains(entry))
                            {
                                if (ed.GetReferenceInfo().Contains("Enable"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                        enumerator.Current.Position, searchEntry.Length + 1)));
                                }
                                else if (ed.GetReferenceInfo().Contains("EnableRead"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                        enumerator.Current.Position, searchEntry.Length + 1)));
                                }
                                else if (ed.GetReferenceInfo().Contains("Tag"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                                }
                                else
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                                }
                            }
                        }
                        else if (entry.StartsWith("*"))
                        {
                            // "*x" is a suffix search. Only the first character is removed, so for
                            // "*Level" the tag must end with "Level".
                            entry = entry.Substring(1);
                            if (full.EndsWith(entry))
                            {
                                if (ed.GetReferenceInfo().Contains("Enable"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                        enumerator.Current.Position, searchEntry.Length + 1)));
                                }
                                else if (ed.GetReferenceInfo().Contains("EnableRead"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                    enumerator.Current.Position, searchEntry.Length + 1)));
                                }
                                else if (ed.GetReferenceInfo().Contains("Tag"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                                }
                                else
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                                }
                            }
                        }
                        else if (entry.EndsWith("*"))
                        {
                            // "x*" is a prefix search. For example, "pump*" without case
                            // sensitivity matches "@Pump1", and an Enable entry records length 6,
                            // the search text plus one.
                            entry = entry.Replace("*", "");
                            if (full.StartsWith(entry))
                            {
                                if (ed.GetReferenceInfo().Contains("Enable"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                        enumerator.Current.Position, searchEntry.Length + 1)));
                                }
                                else if (ed.GetReferenceInfo().Contains("EnableRead"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                        enumerator.Current.Position, searchEntry.Length + 1)));
                                }
                                else if (ed.GetReferenceInfo().Contains("Tag"))
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                                }
                                else
                                {
                                    list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                                }
                            }
                        }
                        else if ((full.Contains(entry) || searchEntry == "*"))
                        {
                            // With no wildcard, a plain substring match is used. Enable keeps the
                            // full tag length here, which matches how a whole-tag replace treats
                            // it.
                            if (ed.GetReferenceInfo().Contains("Enable"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                    enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                            }
                            else if (ed.GetReferenceInfo().Contains("EnableRead"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo(),
                                    enumerator.Current.Position, searchEntry.Length + 1)));
                            }
                            else if (ed.GetReferenceInfo().Contains("Tags List"))
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, ed));
                            }
                            else
                            {
                                list.Add(CreateTagReference(enumerator.Current.TagFull, new DriverEditorReference(((DriverEditorReference)ed).GetReferenceInfo())));
                            }
                        }
                    }
                }

                enumerator.Dispose();
                enumerator = null;
            }
        }

        //-------------------------------------------------------------------------
        public override void Save()
        {
            // The document's folder is created first, so the base save has a directory to write
            // into.
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(Path)))
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            }

            // A device document sends its values out only when it has unsaved changes. Any other
            // document copies the device values in, unless a device-info update is running.
            if (IsDriverDevice)
            {
                if (IsDirty)
                {
                    SendDeviceValue();
                }
            }
            else if (!IsUpdateingDeviceInfo)
            {
                CopyDeviceValue();
            }

            // The library is built before the base save, on every Save.
            BuildDll(false);
            base.Save();
        }

        //-------------------------------------------------------------------------
        public override void SaveAs()
        {
            // Save As builds the library too, but skips the directory and device steps of Save.
            BuildDll(false);
            base.SaveAs();
        }

        //-------------------------------------------------------------------------
        public void SaveForced()
        {
            // The file flag is set so the base save treats the document as backed by a file. The
            // directory, device and build steps of Save are skipped.
            if (!HasFile)
            {
                HasFile = true;
            }

            base.Save();
        }

        //-------------------------------------------------------------------------
        public List<string> WorksheetProps
        {
            get
            {
                // The list is created on demand, so the getter never returns null, even after null
                // has been assigned.
                if (changedNames == null)
                {
                    changedNames = new List<string>();
                }

                return changedNames;
            }
            set { changedNames = value; }
        }

        //------------------------------------------------------------------------
        public string GetChannelName(bool isFullPath)
        {
            // The document name is read as "<channel>\<device>\...". Only the first two segments
            // are used.
            var regName = FullNameDocument;
            var parts = regName.Split(System.IO.Path.DirectorySeparatorChar);
            if (parts.Length > 1)
            {
                if (isFullPath)
                {
                    // The full path is rooted at the drivers folder, for example "ChanA\Dev1"
                    // gives "<DriverPath>\ChanA\Dev1\Dev1.chnl".
                    var chnlDir = System.IO.Path.Combine(Paths.DriverPath, parts[0]);

                    var devDir = parts[1];

                    var chnlFile = System.IO.Path.Combine(devDir, devDir + ".chnl");

                    var path = System.IO.Path.Combine(chnlDir, chnlFile);

                    return path;
                }

                // The relative form for the same example is "ChanA\Dev1\Dev1.chnl".
                return System.IO.Path.Combine(parts[0],
                    System.IO.Path.Combine(parts[1], parts[1] + ".chnl"));
            }

            // A name with no separator is returned unchanged, with no ".chnl" added.
            return regName;
        }
    }
}
