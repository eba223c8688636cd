/*
 * Holds one events file as an editor document: it reads an EventsList_Contract from XML under a
 * named mutex, writes the grid's changed rows back into that list, and saves it. Every save first
 * compiles the header enable expression and each event's trigger, condition and expression, from
 * all events documents of the editor, into one shared Triggers library. Tag search walks the
 * header Enable text and each event's fields and collects MessageData references with a line,
 * column and length. In replace mode it rewrites the matched text, saves, and asks subscribed
 * views through FillViewEvent to redraw. Validate compiles the same kinds of units in memory and
 * turns tag-parse and compiler errors into messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using System.IO;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Windows;

using Kernel;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Messages;

using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;

using Editors;
using EventsEditor.EventKernel;
using EventsEditor.Controls;

using WPFHelpers;
using WPFHelpers.DataVirtualization;

namespace EventsEditor
{
    /// <summary>
    /// Serialized under the contract name EventsDocument; Open itself reads only the inner
    /// EventsList_Contract from the file.
    /// </summary>
    [DataContract(Name = "EventsDocument", Namespace = "EventsEditor")]
    public class EventsDocument : AbstractDocument
    {
        /// <summary>
        /// Callback for views that redraw from this document; the document passes itself as the
        /// argument.
        /// </summary>
        public delegate void FillView(EventsDocument document);
        public event FillView FillViewEvent;

        /// <summary>
        /// Register and unregister to EventDocument.FillViewEvent
        /// Use this to refresh the event document visual
        /// </summary>
        public void RegisterFillViewEvent(FillView handler)
        {
            // While the application is being validated, no handler is added, so FillViewEvent
            // keeps its current subscribers.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Removing matching handlers before adding keeps a single subscription per method:
            // registering the same method again, even from another view instance, replaces the
            // earlier one instead of doubling it.
            if (FillViewEvent != null)
                UnregisterFillViewEvent(handler);

            this.FillViewEvent += handler;
        }

        /// <summary>
        /// Register and unregister to EventDocument.FillViewEvent
        /// Use this to refresh the event document visual
        /// </summary>
        public void UnregisterFillViewEvent(FillView handler)
        {
            if (FillViewEvent == null)
                return;

            // Handlers are matched by their MethodInfo and not by their target, so every
            // subscribed delegate using the given handler's method is removed, whatever object it
            // belongs to.
            Delegate[] dels = FillViewEvent.GetInvocationList();

            // GetInvocationList returns an array copy, so removing delegates from the event inside
            // this loop does not disturb the iteration.
            for (int i = 0; i < dels.Length; i++)
            {
                Delegate del = dels[i];
                if (del.Method == handler.Method)
                    this.FillViewEvent -= (FillView)del;
            }
        }

        #region Ctor
        public EventsDocument()
        {
            // An empty list exists from construction, so Open can take its runtime type for the
            // serializer and the getters find a list before any file is read.
            eventsList = new EventsList_Contract();
        }
        #endregion


        #region Methods

        /// <summary>
        /// Open and load Events file
        /// </summary>
        public override IDocument Open(string path)
        {
            // These are declared outside the try block so the finally block can close them and
            // release the mutex on every path.
            Mutex m = null;
            XmlDictionaryReader xr = null;
            Stream stream = null;

            try
            {
                bool created;
                // The mutex name is the path with each directory separator turned into '_'.
                // Ownership is requested, but it is only granted when this call creates the mutex;
                // otherwise WaitOne blocks until the other holder releases it, so two openers of
                // the same file read it one after the other.
                m = new Mutex(true, path.Replace(System.IO.Path.DirectorySeparatorChar.ToString(), "_"), out created);
                if (!created)
                    m.WaitOne();

                // Reader limits: strings up to 1,048,576 characters, arrays up to 4,194,304 items,
                // nesting up to 1024 levels. A file beyond any of these fails in ReadObject and
                // ends up in the catch block.
                XmlDictionaryReaderQuotas quotas = new XmlDictionaryReaderQuotas();
                quotas.MaxStringContentLength = 1048576;
                quotas.MaxArrayLength = 4194304;
                quotas.MaxDepth = 1024;

                // The stream is requested with FileMode.OpenOrCreate.
                stream = Paths.GetStream(path, FileMode.OpenOrCreate);
                xr = XmlDictionaryReader.CreateTextReader(stream, quotas);

                // The serializer takes the runtime type of the list created in the constructor.
                DataContractSerializer serializer = new DataContractSerializer(eventsList.GetType());
                eventsList = (EventsList_Contract)serializer.ReadObject(xr);

                // The stream is closed as soon as the object is read and set to null, so the
                // finally block does not close it a second time.
                stream.Close();
                stream.Dispose();
                stream = null;

                this.Editor = base.Editor;
                // Path, HasFile and the list's back-reference are only set after ReadObject has
                // returned; when reading throws, the document keeps its earlier list and the
                // method returns null.
                Path = path;
                HasFile = true;
                eventsList.Document = this;
                return this;
            }
            catch (Exception e)
            {
                // The error is logged with the document name and the caller receives null.
                Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(e, this.Name));
            }
            finally
            {
                // Cleanup order is reader, then stream, then the mutex, so the lock covers the
                // whole read; this also runs on the successful return.
                if (xr != null)
                {
                    if (xr.ReadState != ReadState.Closed)
                        xr.Close();

                    xr = null;
                }

                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }

                if (m != null)
                {
                    m.ReleaseMutex();
                    m = null;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the serialized event list from changedItems in order. Each entry contributes
        /// its Wrapper when set, otherwise the originalItems entry at its Index when that index is
        /// in range; null entries, out-of-range indexes and items that are not EventsWrapper are
        /// dropped. For [ {Wrapper null, Index 2}, null, {Wrapper w} ] with three original items,
        /// the list becomes the selected event of originalItems[2], then that of w.
        /// </summary>
        public void Save(VirtualizingCollection<EventsWrapper> Items, EventsHeaderProperties headerProperties, IList<object> originalItems, List<IndexEventsWrapper> changedItems)
        {
            // The list is cleared first, so after this call it holds exactly the events taken from
            // changedItems.
            eventsList._eventsSerialization.Clear();

            object item = null;
            for (int i = 0; i < changedItems.Count; i++)
            {
                item = null;
                if (changedItems[i] != null)
                {
                    if (changedItems[i].Wrapper != null)
                        item = changedItems[i].Wrapper;
                    else if (changedItems[i].Index >= 0 && changedItems[i].Index < originalItems.Count)
                        item = originalItems[changedItems[i].Index];
                }

                // The event stored is the item currently selected in the wrapper's ItemAllocator,
                // cast to IEvent.
                if (item is EventsWrapper)
                    eventsList._eventsSerialization.Add((IEvent)((EventsWrapper)item).ItemAllocator.Selected);
            }

            // Only the Enable value is copied from the header properties.
            eventsList.EventsHeader.Enable = headerProperties.Enable;

            Save();
        }

        /// <summary>
        /// Fills the list exactly as Save above does, then ends in the parameterless SaveAs instead
        /// of Save.
        /// </summary>
        public void SaveAs(VirtualizingCollection<EventsWrapper> Items, EventsHeaderProperties headerProperties, IList<object> originalItems, List<IndexEventsWrapper> changedItems)
        {
            eventsList._eventsSerialization.Clear();

            object item = null;
            for (int i = 0; i < changedItems.Count; i++)
            {
                item = null;
                if (changedItems[i] != null)
                {
                    if (changedItems[i].Wrapper != null)
                        item = changedItems[i].Wrapper;
                    else if (changedItems[i].Index >= 0 && changedItems[i].Index < originalItems.Count)
                        item = originalItems[changedItems[i].Index];
                }

                if (item is EventsWrapper)
                    eventsList._eventsSerialization.Add((IEvent)((EventsWrapper)item).ItemAllocator.Selected);
            }

            eventsList.EventsHeader.Enable = headerProperties.Enable;

            SaveAs();
        }

        /// <summary>
        /// Save Function
        /// </summary>
        public override void Save()
        {
            // The engineering password is stamped only while the list has none. Even then it is
            // written only when no EPHC is stored or the stored one validates, and UpdateEPHC runs
            // after the assignment so it sees the new password.
            if (string.IsNullOrEmpty(eventsList.EngineeringPassword))
            {
                if (string.IsNullOrEmpty(eventsList.EPHC) || eventsList.ValidateEPHC(null))
                {
                    //Je n'inverse les variables que lors du premier enregistrement,
                    //les prochains seront en double si je ne fais pas comme ça.
                    eventsList.EngineeringPassword = ProjectSettingsHandler.EngineeringAccessPassword;
                    eventsList.UpdateEPHC();
                }
            }

            // A document without a file goes to SaveAs and returns, so this path does not call
            // BuildDll.
            if (!HasFile)
            {
                SaveAs();
                return;
            }

            try
            {
                // The library is compiled before the file is written. BuildDll's return value is
                // not checked, so a failed compile still lets the file be written; only an
                // exception skips the write.
                BuildDll();

                eventsList.Save(this.Path);
                // IsDirty is cleared and Saved raised only after eventsList.Save returns; when it
                // throws, both are skipped and the error is logged with an editor reference.
                this.IsDirty = false;

                if (this.Saved != null)
                    this.Saved(this, null);
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(e, this.FullNameDocument, GetEditorReference()));
            }
        }

        public override event EventHandler Saved;

        /// <summary>
        /// Return All Tags From Document
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            // Returns a new list holding the events in their stored order, or an empty list when
            // eventsList is null.
            List<object> objList = new List<object>();

            if (eventsList != null)
                for (int i = 0; i < eventsList._eventsSerialization.Count; i++)
                {
                    IEvent tmpTag = eventsList._eventsSerialization[i];
                    objList.Add(tmpTag);
                }

            return objList;
        }

        /// <summary>
        /// Return a description from a given Tag
        /// </summary>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            // Events are described by the name of their EnumEventType value; any other object by
            // its ToString.
            if (logicalObject is AbstractEvent)
            {
                EnumEventType type = ((AbstractEvent)logicalObject).Type;

                return type.ToString();
            }
            else
                return logicalObject.ToString();
        }

        /// <summary>
        /// Return a icon for a given object
        /// </summary>
        public override object getLogicalObjectIcon(object logicalObject)
        {
            // The argument is ignored; every object gets the same packed events icon.
            return Res.LoadBmpPackedImage("/Icons/EventsIcon.ico", "EventsEditor");
        }

        /// <summary>
        /// Return a icon uri for a given object
        /// </summary>
        public override Uri getLogicalObjectIconUri(object logicalObject)
        {
            return Res.GetBmpPackedImageUri("/Icons/EventsIcon.ico", "EventsEditor");
        }

        /// <summary>
        /// Update all reserved words from Document
        /// </summary>
        public override Dictionary<ReservedWordsErrors, List<string>> UpdateReservedWords()
        {
            return base.OnUpdateReservedWords();
        }

        /// <summary>
        /// Searches three sources: the header Enable text, the Expression of each Expressions-type
        /// event, and each event's tag trigger or condition. Before each source is searched, count
        /// records the current list size, so entries from count onward are that source's hits;
        /// these are rewritten when replace is set and then stamped with a 1-based ItemIndex. An
        /// empty searchEntry returns an empty list and changes nothing.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> searchList = new List<MessageData>();

            if (string.IsNullOrEmpty(searchEntry))
                return searchList;

            bool found = false;
            int count = 0;
            // A wildcard or whole-word match spans the whole tag, which is replaced whole; the
            // other matches replace only the matched text inside the tag.
            bool wholeTag = isMatchWholeWord || searchEntry.Contains('*');

            // The header is searched only when its Enable text contains '@'; text without a tag,
            // such as a plain constant, is skipped.
            if (eventsList.EventsHeader.Enable != null && eventsList.EventsHeader.Enable.Contains('@'))
            {
                count = searchList.Count;
                SearchTags(searchEntry, eventsList.EventsHeader.Enable, searchList, new EventsEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);

                if (replace)
                {
                    if (searchList.Count > count)
                    {
                        found = true;

                        // The leading '@' at Column is kept. For "@Pump1 AND x" with Column 0
                        // and Length 6, a whole-tag match removes five characters at index 1 and
                        // inserts newName there. Every match is rewritten, from the last to the
                        // first so the columns of the earlier ones stay valid.
                        for (int k = searchList.Count - 1; k >= count; k--)
                        {
                            EventsEditorReference reference = (EventsEditorReference)searchList[k].m_Reference;
                            eventsList.EventsHeader.Enable = ReplaceTagMatch(eventsList.EventsHeader.Enable, reference.Column, reference.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                        }
                    }
                }
            }

            for (int i = 0; i < eventsList._eventsSerialization.Count; i++)
            {
                IEvent evt = eventsList._eventsSerialization[i];

                // Only events whose action type is Expressions and whose Expression mentions '@'
                // or "SV" are searched here.
                if (evt.ActionTypeIndex == (int)EventActionTypes.Expressions)
                    if (evt.Expression != null)
                        if (evt.Expression.Contains('@') || evt.Expression.Contains("SV"))
                        {
                            count = searchList.Count;

                            // In replace mode the raw text is searched, so the recorded columns
                            // index into the stored lines. In find mode each line first passes
                            // through LogicalUnit.ProcessLineComments, with inlineComment carried
                            // from one line to the next, and the processed text is searched
                            // instead.
                            if (replace)
                                SearchTags(searchEntry, evt.Expression, searchList, GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                            else
                            {
                                // Splitting on '\n' and putting '\n' back after each line keeps
                                // line numbers aligned with the split that SearchTags performs.
                                string[] expressionSplit = evt.Expression.Split('\n');
                                int length = expressionSplit.Length;
                                StringBuilder builder = new StringBuilder();

                                bool inlineComment = false;

                                for (int j = 0; j < length; j++)
                                    builder.Append(LogicalUnit.ProcessLineComments(expressionSplit[j], ref inlineComment) + "\n");

                                SearchTags(searchEntry, builder.ToString(), searchList, GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                            }

                            if (searchList.Count > count)
                            {
                                if (replace)
                                {
                                    found = true;

                                    // Reference.Line is 1-based, which is why the index is Line -
                                    // 1. The references are rewritten from the last to the first,
                                    // so the columns of earlier ones on a line stay valid.
                                    List<string> expressionLines = evt.Expression.Split('\n').ToList();

                                    for (int k = searchList.Count - 1; k >= count; k--)
                                    {
                                        EventsEditorReference reference = (EventsEditorReference)searchList[k].m_Reference;
                                        expressionLines[reference.Line - 1] = ReplaceTagMatch(expressionLines[reference.Line - 1], reference.Column, reference.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                                    }

                                    StringBuilder builder = new StringBuilder();

                                    // Every '\r' and '\n' is stripped and lines are rejoined with
                                    // AppendLine, then the text from the last "\r\n" on is cut.
                                    // With a Windows newline, lines ["a", "b"] become "a\r\nb\r\n"
                                    // and the stored result is "a\r\nb".
                                    foreach (string expr in expressionLines)
                                        builder.AppendLine(expr.Replace("\n", "").Replace("\r", ""));

                                    evt.Expression = builder.ToString().Remove(builder.ToString().LastIndexOf("\r\n"));
                                }

                                // References from the expression get the 1-based event number and
                                // the action type name "Expressions", so a view can locate the row
                                // and field.
                                for (int k = count; k < searchList.Count; k++)
                                    if (searchList[k].m_Reference is EventsEditorReference)
                                    {
                                        ((EventsEditorReference)searchList[k].m_Reference).ItemIndex = i + 1;
                                        ((EventsEditorReference)searchList[k].m_Reference).ActionType = EventActionTypes.Expressions.ToString();
                                    }
                            }
                        }

                // A tag trigger holds a single tag, so any hit replaces the whole TagTrigger with
                // newName, unlike the other sources, which edit at the matched column.
                if (evt is IEventTagTrigger)
                {
                    count = searchList.Count;

                    //Tag Trigger
                    SearchTags(searchEntry, ((IEventTagTrigger)evt).TagTrigger, searchList, evt.GetEditorReference(), isCaseSensitive, isMatchWholeWord);

                    if (searchList.Count > count)
                    {
                        if (replace)
                        {
                            found = true;
                            ((IEventTagTrigger)evt).TagTrigger = newName;
                        }

                        for (int k = count; k < searchList.Count; k++)
                            if (searchList[k].m_Reference is EventsEditorReference)
                                ((EventsEditorReference)searchList[k].m_Reference).ItemIndex = i + 1;
                    }
                }
                else if (evt is IEventConditionTrigger)
                {
                    // An event is searched as a condition trigger only when it is not a tag
                    // trigger.
                    count = searchList.Count;
                    //Condition Trigger
                    SearchTags(searchEntry, ((IEventConditionTrigger)evt).ConditionTrigger, searchList, evt.GetEditorReference(), isCaseSensitive, isMatchWholeWord);

                    if (searchList.Count > count)
                    {
                        if (replace)
                        {
                            found = true;

                            // Only the last match in the condition is rewritten.
                            EventsEditorReference reference = (EventsEditorReference)searchList[searchList.Count - 1].m_Reference;
                            ((IEventConditionTrigger)evt).ConditionTrigger = ReplaceTagMatch(((IEventConditionTrigger)evt).ConditionTrigger, reference.Column, reference.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                        }

                        for (int k = count; k < searchList.Count; k++)
                            if (searchList[k].m_Reference is EventsEditorReference)
                                ((EventsEditorReference)searchList[k].m_Reference).ItemIndex = i + 1;
                    }
                }
            }

            // Save and the redraw run once, after every source has been searched, and only when at
            // least one replacement was made.
            if (found)
                SaveAndFillViewOnDispatcher();

            return searchList;
        }

        // The dispatcher call sits in its own method, so that GetTagReferences runs on Linux.
        private void SaveAndFillViewOnDispatcher()
        {
            // Dispatcher.CurrentDispatcher is the calling thread's dispatcher, and Invoke runs the
            // delegate synchronously on it, so Save and the FillViewEvent handlers finish before
            // GetTagReferences returns.
            Dispatcher.CurrentDispatcher.Invoke(delegate ()
            {
                //Ya unit test derrière
                if (ProjectSettingsHandler.IsUnitTest)
                    return;

                this.Save();
                if (this.FillViewEvent != null)
                    this.FillViewEvent(this);
            });
        }

        /// <summary>
        /// Splits property on '\n' and scans each line twice: first the tags that TagEnumerator
        /// finds, then plain occurrences of searchEntry compared with function library names. Every
        /// hit adds a reference that copies Id and Type from ed and records a 1-based line, a start
        /// column and a length. The caller uses that length to rewrite the text.
        /// </summary>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed,
                                        bool isCaseSensitive, bool isMatchWholeWord,
                                        int line = -1, int column = -1, int rowGroup = -1,
                                        int tableLine = -1, int tableColumn = -1,
                                        int Inline = -1, int TableCellInline = -1)
        {
            // A null or empty property yields no references.
            if (string.IsNullOrEmpty(property))
                return;

            List<string> expressionLines = property.Split('\n').ToList();
            int lineNumber = 0;

            foreach (string line1 in expressionLines)
            {
                // Line numbers start at 1, matching the Line - 1 indexing in GetTagReferences.
                lineNumber++;

                //Gestion des tag
                TagEnumerator enumerator = new TagEnumerator(line1, null);

                while (enumerator.MoveNext())
                {
                    string tag = "";
                    string searchstring = "";
                    if (isCaseSensitive)
                    {
                        tag = enumerator.Current.TagFull;
                        searchstring = searchEntry;
                    }
                    else
                    {
                        tag = enumerator.Current.TagFull.ToUpper();
                        searchstring = searchEntry.ToUpper();
                    }
                    // A leading '@' is dropped from both the tag and the search text, so "@Pump1"
                    // and "Pump1" compare equally; when case is ignored, both were upper-cased
                    // first.
                    if (tag.StartsWith('@'.ToString()))
                        tag = tag.Substring(1);

                    if (searchstring.StartsWith('@'.ToString()))
                        searchstring = searchstring.Substring(1);

                    // Branches are tried in order: whole word, a second leading '@', "*text*",
                    // "*text", "text*", then a plain substring test. Whole word compares the
                    // entire tag, or accepts any tag for "*", and records the full tag length. For
                    // "@Pump1" against the tag "@pump1" with case ignored, both become "PUMP1",
                    // they match, and the length is 6.
                    if (isMatchWholeWord)
                    {
                        if (tag.Equals(searchstring) || searchEntry == "*")
                            list.Add(CreateTagReference(enumerator.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                    }
                    else if (searchstring.StartsWith('@'.ToString()))
                    {
                        // This branch is only reached when searchEntry began with two '@'
                        // characters, because one was already stripped above; it matches tags that
                        // start with the rest and records searchEntry.Length + 1 as the length.
                        searchstring = searchstring.Substring(1);
                        if (tag.StartsWith(searchstring) || searchEntry == "@*")
                            list.Add(CreateTagReference(enumerator.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, enumerator.Current.Position, searchEntry.Length + 1)));
                    }
                    else if (searchstring.StartsWith("*") && searchstring.EndsWith("*"))
                    {
                        // "*text*" matches tags that contain the text between the stars; Replace
                        // removes every '*' in the entry, not only the outer ones.
                        searchstring = searchstring.Replace("*", "");
                        if (tag.Contains(searchstring))
                            list.Add(CreateTagReference(enumerator.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                    }
                    else if (searchstring.StartsWith("*"))
                    {
                        // "*text" matches tags ending with the text; "text*" below matches tags
                        // starting with it. The final plain test records searchstring.Length + 1
                        // to cover the tag's '@', so "ump" in "@Pump1" gives length 4 at the tag's
                        // position.
                        searchstring = searchstring.Substring(1);
                        if (tag.EndsWith(searchstring))
                            list.Add(CreateTagReference(enumerator.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                    }
                    else if (searchstring.EndsWith("*"))
                    {
                        searchstring = searchstring.Replace("*", "");
                        if (tag.StartsWith(searchstring))
                            list.Add(CreateTagReference(enumerator.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, enumerator.Current.Position, enumerator.Current.TagFull.Length)));
                    }
                    else if (tag.Contains(searchstring) || searchEntry == "*")
                        list.Add(CreateTagReference(enumerator.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, enumerator.Current.Position, searchstring.Length + 1)));
                }
                // A new enumerator is created for each line and disposed after that line's tags
                // have been read.
                enumerator.Dispose();
                enumerator = null;

                //Gestion des fonctions
                bool matchAll = true;

                // Function search: an entry containing '.' is treated as a qualified
                // library.function name and compared with full names; otherwise it is compared
                // with library names alone. The entry is trimmed and everything from '(' on is
                // cut, so " Lib.Fn(x)" is searched as "Lib.Fn".
                string searchString = searchEntry;

                if (searchString.Contains("."))
                    matchAll = false;

                searchString = searchString.Trim();
                if (searchString.Contains("("))
                    searchString = searchString.Remove(searchString.IndexOf("("));

                // Every occurrence in the line is visited, each search starting one character
                // after the previous hit, so overlapping occurrences also count. An entry
                // containing '@' stops the loop at once, because tags were handled above.
                for (int k = line1.IndexOf(searchString); k >= 0; k = line1.IndexOf(searchString, k + 1))
                {
                    if (searchString.Contains('@'))
                        //On recherche pas les tags
                        break;

                    string insw = searchString;
                    if (matchAll)
                        for (int i = k; i < line1.Length; i++)
                            if (Regex.IsMatch(line1[i].ToString(), "^[a-zA-Z]+$"))
                                insw.Insert(insw.Length, line1[i].ToString());
                            else
                                break;

                    // Keys of PHIFunctionLibraryDictionary are tried first, and SearchHelper keys
                    // only when none matched, so each occurrence adds at most one reference,
                    // positioned at k. Case is ignored here unless isCaseSensitive is set.
                    bool found = false;
                    if (matchAll)
                    {
                        foreach (string library in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                            if ((!isCaseSensitive ? library.ToLower() : library) == (!isCaseSensitive ? (isMatchWholeWord ? searchString : insw).ToLower() : (isMatchWholeWord ? searchString : insw)))
                            {
                                list.Add(CreateTagReference(library, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, k, (isMatchWholeWord ? searchString : insw).Length)));
                                found = true;
                                break;
                            }

                        if (!found)
                            foreach (string library in ProjectSettingsHandler.SearchHelper.Keys)
                                if ((!isCaseSensitive ? library.ToLower() : library) == (!isCaseSensitive ? (isMatchWholeWord ? searchString : insw).ToLower() : (isMatchWholeWord ? searchString : insw)))
                                {
                                    list.Add(CreateTagReference(library, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, k, (isMatchWholeWord ? searchString : insw).Length)));
                                    break;
                                }
                    }
                    else
                    {
                        // Only the first library whose name begins searchString is tried: the
                        // outer break ends the library loop whether or not one of its functions
                        // matched. Each library.function pair is compared with Equals, which is
                        // ordinal and case-sensitive.
                        foreach (string library in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                            if (searchString.StartsWith(library))
                            {
                                List<string> functionlist = new List<string>();
                                if (PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(library, out functionlist))
                                    foreach (string function in functionlist)
                                        if ((library + "." + function).Equals(isMatchWholeWord ? searchString : insw))
                                        {
                                            list.Add(CreateTagReference(library + "." + function, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, k, (isMatchWholeWord ? searchString : insw).Length)));
                                            found = true;
                                            break;
                                        }
                                break;
                            }

                        // SearchHelper is tried in the same way only when the function library
                        // produced no match.
                        if (!found)
                            foreach (string library in ProjectSettingsHandler.SearchHelper.Keys)
                                if (searchString.StartsWith(library))
                                {
                                    List<string> functionlist = new List<string>();
                                    if (ProjectSettingsHandler.SearchHelper.TryGetValue(library, out functionlist))
                                        foreach (string function in functionlist)
                                            if ((library + "." + function).Equals(isMatchWholeWord ? searchString : insw))
                                            {
                                                list.Add(CreateTagReference(library + "." + function, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, k, (isMatchWholeWord ? searchString : insw).Length)));
                                                found = true;
                                                break;
                                            }
                                    break;
                                }
                    }
                }
            }
        }
        
        public override EditorReference GetEditorReference()
        {
            return new EventsEditorReference();
        }

        public EditorReference GetEditorReference(string info)
        {
            return new EventsEditorReference(info);
        }
        #endregion

        /// <summary>
        /// A null header value reads as an empty string; assigning a value equal to the current one
        /// leaves the header untouched.
        /// </summary>
        public string Enable
        {
            get { if (eventsList.EventsHeader.Enable == null) return "";
                else return eventsList.EventsHeader.Enable; }
            set
            {
                if (eventsList.EventsHeader.Enable != value)
                {
                    eventsList.EventsHeader.Enable = value;
                }
                else return;
            }
        }

        /// <summary>
        /// When the header's enable logic has not been built yet, by the EnableLogic getter,
        /// Validate or BuildDll, this call subscribes nothing.
        /// </summary>
        public override void Subscribe(IEngine eng, bool activate)
        {
            if (eventsList.EventsHeader.EnableLogic == null)
            {
                return;
            }

            eventsList.EventsHeader.EnableLogic.Subscribe(eng, this, 2, activate);
        }


        /// <summary>
        /// Builds the header's enable logic on first read, naming it from the compiled group name
        /// of FullName under the editor's DocDirectory. Later reads return the stored object until
        /// UpdateEnableLogic is called again.
        /// </summary>
        public ILogicalExpr EnableLogic
        {
            get
            {
                if (eventsList.EventsHeader.EnableLogic == null)
                {
                    string nameDoc = Paths.ReturnCompiledGroupName(FullName, Editor.DocDirectory);
                    eventsList.EventsHeader.UpdateEnableLogic(nameDoc);
                }

                return eventsList.EventsHeader.EnableLogic;
            }
        }

        /// <summary>
        /// Unloads the compiler kept by the last BuildDll, if any; the field itself stays set.
        /// </summary>
        public void ClearExpression()
        {
            if(triggersCompiler != null)
            {
                triggersCompiler.Unload();
            }

        }
        /// <summary>
        /// A string-constant expression is executed directly. Otherwise the last computed result is
        /// parsed as a bool, giving false when there is none or it does not parse: a LastResult of
        /// "True" gives true, one of "1" gives false.
        /// </summary>
        public bool EnableResult
        {
            get
            {
                bool result = false;

                if (eventsList.EventsHeader.EnableLogic.IsStringConstant)
                    return eventsList.EventsHeader.EnableLogic.Execute<bool>();

                if (eventsList.EventsHeader.EnableLogic.LastResult != null)
                    bool.TryParse(eventsList.EventsHeader.EnableLogic.LastResult.ToString(), out result);

                return result;
            }
        }

        /// <summary>
        /// Evaluates the enable logic afresh on every call, unlike EnableResult, which reads the
        /// stored last result.
        /// </summary>
        public bool EnableChanged()
        {
            return eventsList.EventsHeader.EnableLogic.Execute<bool>();
        }

        /// <summary>
        /// Adds the enable logic and every event's expression, tag trigger and condition units to
        /// one compiler with GenerateDll off, so they are all checked together in memory. With
        /// detailedValition, the tag text is also parsed and each error code other than NoError
        /// becomes a message. The result starts from base.Validate and turns false on any tag or
        /// compiler error.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool result = base.Validate(ref errors, detailedValition);

            string nameDoc = Paths.ReturnCompiledGroupName(FullName, Editor.DocDirectory);

            LogicalFactory factory = new LogicalFactory();
            ILogicalCompiler myCompiler = factory.CreateCompiler(true);
            myCompiler.GenerateDll = false;

            // The enable logic is rebuilt from the current Enable text before it is added, so the
            // EnableLogic getter on the next line returns the fresh object.
            eventsList.EventsHeader.UpdateEnableLogic(nameDoc);
            myCompiler.Units.Add(EnableLogic);

            //Enable property
            if (detailedValition && !string.IsNullOrEmpty(eventsList.EventsHeader.Enable)
                && !eventsList.EventsHeader.Enable.ToUpper().Equals("TRUE") && !eventsList.EventsHeader.Enable.ToUpper().Equals("FALSE"))
            {
                // Enable values TRUE and FALSE, in any case, skip tag parsing; any other value is
                // read with GeneralTagEnumerator.
                TagEnumerator enumerator = new GeneralTagEnumerator(Enable, null);
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current == null)
                        continue;

                    KeyValuePair<EnumTagStringErrors, string> err = enumerator.Current.ErrorCode;

                    if (err.Key != EnumTagStringErrors.NoError)
                    {
                        errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", err.Key, err.Value), "Enable", ""), this.FullNameDocument, null, Path, new EventsEditorReference("Enable")));
                        result = false;
                    }
                }
                enumerator.Dispose();
                enumerator = null;
            }

            for (int i = 0; i < eventsList._eventsSerialization.Count; i++)
            {
                IEvent evt = eventsList._eventsSerialization[i];

                //Expression
                if (evt.ActionTypeIndex == (int)EventActionTypes.Expressions)
                {
                    // Units are added as the events currently hold them; Validate does not rebuild
                    // them from the current text, which only BuildDll does.
                    myCompiler.Units.Add(evt.LogicalExpression);

                    if (detailedValition && !string.IsNullOrEmpty(evt.Expression))
                    {
                        TagEnumerator enumerator = new TagEnumerator(evt.Expression, null);
                        while (enumerator.MoveNext())
                        {
                            if (enumerator.Current == null)
                                continue;

                            KeyValuePair<EnumTagStringErrors, string> err = enumerator.Current.ErrorCode;

                            if (err.Key != EnumTagStringErrors.NoError)
                            {
                                // The item number in the message is the event's 1-based position
                                // in EventsSerialization.
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", err.Key, err.Value), string.Format("Item {0}", eventsList.EventsSerialization.IndexOf(evt) + 1), "Expression"), this.FullNameDocument, null, Path, evt.GetEditorReference()));
                                result = false;
                            }
                        }
                        enumerator.Dispose();
                        enumerator = null;
                    }
                }

                //Tag Trigger IEvent
                if (evt is IEventTagTrigger)
                {
                    myCompiler.Units.Add(((IEventTagTrigger)evt).TagTriggerExpression);

                    if (detailedValition && !string.IsNullOrEmpty(((IEventTagTrigger)evt).TagTrigger))
                    {
                        // Every '@' is removed and one is put in front, so "Pump1" and "@Pump1"
                        // are both parsed as "@Pump1".
                        TagEnumerator enumerator = new GeneralTagEnumerator("@" + ((IEventTagTrigger)evt).TagTrigger.Replace("@", ""), null);
                        while (enumerator.MoveNext())
                        {
                            if (enumerator.Current == null)
                                continue;

                            KeyValuePair<EnumTagStringErrors, string> err = enumerator.Current.ErrorCode;

                            if (err.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", err.Key, err.Value), string.Format("Item {0}", eventsList.EventsSerialization.IndexOf(evt) + 1), "Tag Trigger"), this.FullNameDocument, null, Path, evt.GetEditorReference()));
                                result = false;
                            }
                        }
                        enumerator.Dispose();
                        enumerator = null;
                    }
                }

                if (evt is IEventConditionTrigger)
                {
                    myCompiler.Units.Add(((IEventConditionTrigger)evt).ConditionTriggerExpression);

                    if (detailedValition && !string.IsNullOrEmpty(((IEventConditionTrigger)evt).ConditionTrigger)
                        && !((IEventConditionTrigger)evt).ConditionTrigger.ToUpper().Equals("TRUE") && !((IEventConditionTrigger)evt).ConditionTrigger.ToUpper().Equals("FALSE"))
                    {
                        // Skipping TRUE and FALSE, the condition is parsed with every '@' removed
                        // and one in front, so "@A AND @B" is read as "@A AND B".
                        TagEnumerator enumerator = new GeneralTagEnumerator("@" + ((IEventConditionTrigger)evt).ConditionTrigger.Replace("@", ""), null);
                        while (enumerator.MoveNext())
                        {
                            if (enumerator.Current == null)
                                continue;

                            KeyValuePair<EnumTagStringErrors, string> err = enumerator.Current.ErrorCode;

                            if (err.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", err.Key, err.Value), string.Format("Item {0}", eventsList.EventsSerialization.IndexOf(evt) + 1), "Condition"), this.FullNameDocument, null, Path, evt.GetEditorReference()));
                                result = false;
                            }
                        }
                        enumerator.Dispose();
                        enumerator = null;
                    }
                }
            }

            // Each compiler error becomes a message carrying its line and a reference built from
            // the failing unit's Id.
            if (!myCompiler.Compile(true))
            {
                foreach (var item in myCompiler.Errors)
                {
                    string error = string.Format(StringTable.GeneralValidation_Error, item.Error, "Compiler", "Code");
                    errors.Add(new MessageData(error, this.FullNameDocument, item.Line.ToString(), Path, new EventsEditorReference(null, item.Unit.Id)));
                }
                result = false;
            }

            // The local factory and compiler are released on every path that reaches here; the
            // errors are already in the caller's list.
            factory.Dispose();
            myCompiler.Clear();
            myCompiler.Dispose();

            return result;
        }

        /// <summary>
        /// Compiles one shared Triggers library: this document's units first, then those of every
        /// other EventsDocument returned by LoadAllDocuments. Each unit is named from its
        /// document's compiled group name plus _Trigger, _Condition or _Expression and the event's
        /// 0-based index, so the third event of group "G", a condition, yields "G_Condition2".
        /// Trigger, condition and expression units are recreated from the current text on every
        /// call.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            IList<IDocument> list;
            string nameDoc;
            int i;

            // At runtime an existing Triggers DLL in Folder is used as it is, and nothing is
            // compiled.
            if (isRuntime && File.Exists(System.IO.Path.Combine(Folder, "ValroVo.CustomLogic.") + "Triggers.dll"))
                return true;

            //Trigger complete DLL..
            list = base.Editor.LoadAllDocuments();
            // A new compiler replaces the field on each call; it is kept so ClearExpression and
            // Dispose can reach it.
            triggersCompiler = logicalFactory.CreateCompiler(true);
            triggersCompiler.EditorType = "Trigger";
            triggersCompiler.Name = "Triggers";
            triggersCompiler.Path = Paths.EventsPath;
            triggersCompiler.GenerateDll = true;
            nameDoc = Paths.ReturnCompiledGroupName(FullName, base.Editor.DocDirectory);
            eventsList.EventsHeader.UpdateEnableLogic(nameDoc);
            triggersCompiler.Units.Add(eventsList.EventsHeader.EnableLogic);
            i = 0;
            while (i < eventsList._eventsSerialization.Count)
            {
                IEvent evt = eventsList._eventsSerialization[i];
                // The concrete EventTagTrigger and EventCondition classes are checked here, while
                // search and Validate test the interfaces; an event that is neither contributes
                // only its expression unit.
                ILogicalExpr objFromTag = null;
                //Tag Trigger
                if (evt is EventTagTrigger)
                {
                    ((EventTagTrigger)evt).TagTriggerExpression = logicalFactory.CreateExpr(nameDoc + "_Trigger" + i.ToString(), false);
                    ((EventTagTrigger)evt).TagTriggerExpression.SourceCode = ((EventTagTrigger)evt).TagTrigger;
                    objFromTag = ((EventTagTrigger)evt).TagTriggerExpression;
                }
                else if (evt is EventCondition)
                {
                    ((EventCondition)evt).ConditionTriggerExpression = logicalFactory.CreateExpr(nameDoc + "_Condition" + i.ToString(), false);
                    ((EventCondition)evt).ConditionTriggerExpression.SourceCode = ((EventCondition)evt).ConditionTrigger;
                    objFromTag = ((EventCondition)evt).ConditionTriggerExpression;
                }
                if (evt.ActionTypeIndex == (int)EventActionTypes.Expressions)
                {
                    evt.LogicalExpression = logicalFactory.CreateUnit(nameDoc + "_Expression" + i.ToString(), false);
                    evt.LogicalExpression.SourceCode = evt.Expression;
                }
                if (objFromTag != null)
                    triggersCompiler.Units.Add(objFromTag);
                // Any LogicalExpression the event holds is added, including one kept from an
                // earlier build by an event that is not of the Expressions type.
                if (evt.LogicalExpression != null)
                    triggersCompiler.Units.Add(evt.LogicalExpression);
                i++;
            }

            foreach (IDocument doc in list)
            {
                EventsDocument evtDoc = doc as EventsDocument;
                // Documents are compared by FullName, so this document's own units, already added
                // above, are not added a second time.
                if (evtDoc != null && FullName != evtDoc.FullName)
                {
                    nameDoc = Paths.ReturnCompiledGroupName(evtDoc.FullName, evtDoc.Editor.DocDirectory);
                    evtDoc.eventsList.EventsHeader.UpdateEnableLogic(nameDoc);
                    triggersCompiler.Units.Add(evtDoc.eventsList.EventsHeader.EnableLogic);

                    int j = 0;
                    while (j < evtDoc.eventsList._eventsSerialization.Count)
                    {
                        IEvent evt2 = evtDoc.eventsList._eventsSerialization[j];
                        ILogicalExpr objFromTag = null;
                        if (evt2 is EventTagTrigger)
                        {
                            ((EventTagTrigger)evt2).TagTriggerExpression = logicalFactory.CreateExpr(nameDoc + "_Trigger" + j.ToString(), false);
                            ((EventTagTrigger)evt2).TagTriggerExpression.SourceCode = ((EventTagTrigger)evt2).TagTrigger;
                            objFromTag = ((EventTagTrigger)evt2).TagTriggerExpression;
                        }
                        else if (evt2 is EventCondition)
                        {
                            ((EventCondition)evt2).ConditionTriggerExpression = logicalFactory.CreateExpr(nameDoc + "_Condition" + j.ToString(), false);
                            ((EventCondition)evt2).ConditionTriggerExpression.SourceCode = ((EventCondition)evt2).ConditionTrigger;
                            objFromTag = ((EventCondition)evt2).ConditionTriggerExpression;
                        }
                        if (evt2.ActionTypeIndex == (int)EventActionTypes.Expressions)
                        {
                            evt2.LogicalExpression = logicalFactory.CreateUnit(nameDoc + "_Expression" + j.ToString(), false);
                            evt2.LogicalExpression.SourceCode = evt2.Expression;
                        }
                        if (objFromTag != null)
                            triggersCompiler.Units.Add(objFromTag);
                        if (evt2.LogicalExpression != null)
                            triggersCompiler.Units.Add(evt2.LogicalExpression);
                        j++;
                    }
                }
            }

            // The static flag is set before compiling and regardless of the result.
            DocumentsCompiled = true;
            // Returns whether the shared library compiled.
            return triggersCompiler.Compile(false);
        }

        /// <summary>
        /// Runs only once: managed fields are released only when disposing, while base.Dispose and
        /// the flag run on both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    //Ressources managées
                    if (triggersCompiler != null)
                    {
                        triggersCompiler.Dispose();
                        triggersCompiler = null;
                    }

                    if (eventsList != null)
                    {
                        eventsList.Dispose();
                        eventsList = null;
                    }
                }
                base.Dispose(disposing);
                isDisposed = true;
            }
        }

        #region members
        /// <summary>
        /// The events and header read from the file; public so BuildDll can reach other documents'
        /// lists, and null after Dispose.
        /// </summary>
        public EventsList_Contract eventsList;

        /// <summary>
        /// Shared by every document; BuildDll takes its compiler and all unit and expression
        /// objects from it.
        /// </summary>
        private static LogicalFactory logicalFactory = new LogicalFactory();
        private ILogicalCompiler triggersCompiler;
        private bool isDisposed;

        /// <summary>
        /// Set to true by every BuildDll call that compiles; nothing here sets it back to false.
        /// </summary>
        public static bool DocumentsCompiled;
        #endregion
    }
}
