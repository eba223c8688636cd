/*
 * Holds one events file as an EventsList_Contract: a header with an Enable expression and a list
 * of events, each of which may carry an action expression, a tag trigger or a condition trigger.
 * Save stamps an engineering password when none is set, calls BuildDll and then writes the list to
 * Path. BuildDll uses the shared static factory to compile the units of this file and of every
 * other EventsDocument the editor loads into one Triggers assembly, and keeps that compiler in
 * m_compiler until ClearExpression or Dispose. Validate compiles in a throwaway compiler without
 * producing a DLL, and GetTagReferences uses SearchTags to list, and optionally rewrite, tag and
 * function references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

using Editors;

using EventsEditor.EventKernel;

using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace EventsEditor
{
    /// <summary>
    /// Class to hold Event Data
    /// </summary>
    [DataContract(Name = "EventsDocument", Namespace = "EventsEditor")]
    public class EventsDocument : AbstractDocument
    {
        #region fill view event delegate
        /// <summary>
        /// Handlers receive the document whose view is to be filled; the add and remove accessors
        /// below update m_FillViewEvent without taking a lock.
        /// </summary>
        public delegate void FillView(EventsDocument doc);
        private FillView m_FillViewEvent;
        public event FillView FillViewEvent
        {
            add
            {
                // Lock-free add: read the field, build the combined delegate, and swap it in only
                // if the field still holds what was read. CompareExchange returns the value it
                // found there; if another thread changed the field in between, that value differs
                // from prevHandler and the loop retries with the newer list, so no concurrent
                // subscription is lost.
                FillView prevHandler;
                FillView newHandler;
                FillView handlerCopy;
                do
                {
                    handlerCopy = m_FillViewEvent;
                    prevHandler = handlerCopy;
                    newHandler = (FillView)Delegate.Combine(prevHandler, value);
                    handlerCopy = System.Threading.Interlocked.CompareExchange(ref m_FillViewEvent, newHandler, prevHandler);
                }
                while (handlerCopy != prevHandler);
            }
            remove
            {
                // Same compare-and-swap retry as add, but with Delegate.Remove; removing a handler
                // that is not in the list leaves the list as it is, and the swap still succeeds.
                FillView prevHandler;
                FillView newHandler;
                FillView handlerCopy;
                do
                {
                    handlerCopy = m_FillViewEvent;
                    prevHandler = handlerCopy;
                    newHandler = (FillView)Delegate.Remove(prevHandler, value);
                    handlerCopy = System.Threading.Interlocked.CompareExchange(ref m_FillViewEvent, newHandler, prevHandler);
                }
                while (handlerCopy != prevHandler);
            }
        }
        /// <summary>
        /// Registering the same method again replaces its earlier entry instead of adding a second
        /// one, because an entry with the same Method is removed before the handler is added. The
        /// comparison ignores the delegate's target, so a handler bound to another object with the
        /// same method is replaced too. Nothing is registered while
        /// LogicalCompiler.ValidatingApplication is set.
        /// </summary>
        public void RegisterFillViewEvent(FillView handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (m_FillViewEvent == null)
                {
                    FillViewEvent += handler;
                    return;
                }
                UnregisterFillViewEvent(handler);
                FillViewEvent += handler;
            }
        }
        /// <summary>
        /// Walks the invocation list and removes only the first delegate whose Method equals
        /// handler.Method, then stops; the removal goes through the compare-and-swap remove
        /// accessor. With no subscribers nothing happens.
        /// </summary>
        public void UnregisterFillViewEvent(FillView handler)
        {
            if (m_FillViewEvent != null)
            {
                Delegate[] invkList = m_FillViewEvent.GetInvocationList();
                for (int i = 0; i < invkList.Length; i++)
                {
                    Delegate t = invkList[i];
                    if (t.Method == handler.Method)
                    {
                        FillViewEvent -= ((FillView)t);
                        break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The serialized content of the document: the header (Enable, its compiled EnableLogic and
        /// the engineering password data) and the events read through _eventsSerialization. Dispose
        /// sets it to null.
        /// </summary>
        public EventsList_Contract eventsList;
        /// <summary>
        /// Backing delegate for the Saved event; Save invokes it after the list has been written.
        /// </summary>
        private EventHandler m_Saved;
        /// <summary>
        /// One factory for all instances, created by the static constructor and used by BuildDll;
        /// Validate creates its own factory instead.
        /// </summary>
        private static LogicalFactory m_factory;

        /// <summary>
        /// Compiler from the last BuildDll run. It is kept so that ClearExpression can unload the
        /// compiled logic and Dispose can release it; each BuildDll replaces it.
        /// </summary>
        private ILogicalCompiler m_compiler;
        /// <summary>
        /// Set to true by any instance's BuildDll before its compile runs, so it is true even when
        /// that compile fails; the static constructor starts it at false.
        /// </summary>
        public static bool DocumentsCompiled;
        /// <summary>
        /// Makes Dispose run its cleanup only once.
        /// </summary>
        bool _disposed = false;

        /// <summary>
        /// Constructor of class
        /// </summary>
        public EventsDocument()
            : base()
        {
            // A fresh EventsList_Contract is created, so eventsList is not null after
            // construction.
            eventsList = new EventsList_Contract();
        }

        /// <summary>
        /// Saves the Events Document
        /// </summary>
        public override void Save()
        {
            // An engineering password is stamped only when the list has none and its EPHC is
            // either empty or passes ValidateEPHC(null). The password is taken from the project
            // settings, and UpdateEPHC is called after it is set.
            if (string.IsNullOrEmpty(eventsList.EngineeringPassword))
            {
                if (string.IsNullOrEmpty(eventsList.EPHC) || eventsList.ValidateEPHC(null))
                {
                    eventsList.EngineeringPassword = ProjectSettingsHandler.EngineeringAccessPassword;
                    eventsList.UpdateEPHC();
                }
            }

            // A document that has no file yet is sent to SaveAs, and this call then writes nothing
            // itself.
            if (!HasFile)
            {
                SaveAs();
                return;
            }

            // Order matters: BuildDll compiles all events documents first, then the list is
            // written, IsDirty is cleared and Saved listeners run with null event args. BuildDll's
            // return value is not checked, so a failed compile does not stop the write. An
            // exception from any step is logged and swallowed; if it occurs before those lines,
            // IsDirty keeps its value and Saved is not raised.
            try
            {
                //save the Compiled Script
                this.BuildDll(false);

                //Save the document
                eventsList.Save(Path);
                //after the save, clear the dirty
                IsDirty = false;

                if (m_Saved != null)
                    m_Saved(this, null);

            }
            catch (Exception ex)
            {
                Logger.Log(MessageSeverity.Error, new MessageData(ex, this.FullNameDocument, this.GetEditorReference()));
            }
        }

        /// <summary>
        /// Saved Event
        /// </summary>
        public override event EventHandler Saved
        {
            // Same lock-free pattern as FillViewEvent, except that the loop reuses the value
            // CompareExchange returned instead of reading m_Saved again.
            add
            {
                EventHandler expected;
                EventHandler current = m_Saved;
                do
                {
                    expected = current;
                    EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref m_Saved, updated, expected);
                }
                while (current != expected);
            }
            // Mirror of add, using Delegate.Remove in the same retry loop.
            remove
            {
                EventHandler expected;
                EventHandler current = m_Saved;
                do
                {
                    expected = current;
                    EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<EventHandler>(ref m_Saved, updated, expected);
                }
                while (current != expected);
            }
        }

        public override IList<object> getLogicalObjects()
        {
            // Returns each event of the list as an object, in list order, and an empty list when
            // eventsList is null, as it is after Dispose.
            List<object> logicalObjects = new List<object>();
            if (eventsList != null)
            {
                for (int i = 0; i < eventsList._eventsSerialization.Count; i++)
                {
                    IEvent evtObj = eventsList._eventsSerialization[i];
                    logicalObjects.Add(evtObj);
                }
            }
            return logicalObjects;
        }

        public override string getLogicalObjectDescription(object logicalObject)
        {
            // An event is described by the name of its EnumEventType value; any other object falls
            // back to its ToString.
            if (logicalObject is AbstractEvent)
            {
                EnumEventType evtType = ((AbstractEvent)logicalObject).Type;
                return evtType.ToString();
            }
            else
                return logicalObject.ToString();
        }


        public override Dictionary<ReservedWordsErrors, List<string>> UpdateReservedWords()
        {
            // Returns the result of OnUpdateReservedWords unchanged.
            return OnUpdateReservedWords();
        }

        /// <summary>
        /// Searches the Enable text, each expression of an event with action type index 0, each tag
        /// trigger and each condition trigger, and rewrites them when replace is set. lastCount
        /// marks where the current field's matches begin in tagsList, so only those matches are
        /// rewritten and stamped. Every match found is returned whether or not replace is set;
        /// newName is used only when it is.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord,
           bool replace, string newName)
        {
            List<MessageData> tagsList = new List<MessageData>();

            if (string.IsNullOrEmpty(searchEntry))
            {
                //We should not search for or replace a null or empty string
                return tagsList;
            }

            bool changed = false;
            // A wildcard or whole-word match spans the whole tag, which is replaced whole; the
            // other matches replace only the matched text inside the tag.
            bool wholeTag = isMatchWholeWord || searchEntry.Contains('*');
            ///////////////---------Check enable-------------//////////////////////
            int lastCount = 0;
            // Enable is searched only when it contains an '@'. Its references carry the fixed id
            // "Enable" and get no item index.
            if (eventsList.EventsHeader.Enable != null && eventsList.EventsHeader.Enable.Contains('@'))
            {
                lastCount = tagsList.Count;
                SearchTags(searchEntry, eventsList.EventsHeader.Enable, tagsList, new EventsEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);
                // Every reference found in Enable is rewritten, from the last to the first so the
                // columns of the earlier ones stay valid.
                if (replace && tagsList.Count > lastCount)
                {
                    changed = true;
                    for (int tag = tagsList.Count - 1; tag >= lastCount; tag--)
                    {
                        EventsEditorReference editor = (EventsEditorReference)tagsList[tag].m_Reference;
                        // The rewrite keeps the '@' at Column, using the offsets stored by
                        // SearchTags.
                        eventsList.EventsHeader.Enable = ReplaceTagMatch(eventsList.EventsHeader.Enable, editor.Column, editor.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                    }
                }               

            }

            ///////////////---------Check Expression-------------//////////////////////
            for (int i = 0; i < eventsList._eventsSerialization.Count; i++)
            {
                IEvent eventItem = eventsList._eventsSerialization[i];
                // Expressions are scanned only for events whose ActionTypeIndex is 0 and whose
                // text contains an '@' or "SV".
                if (eventItem.ActionTypeIndex == 0 &&
                     eventItem.Expression != null && (eventItem.Expression.Contains('@') || eventItem.Expression.Contains("SV")))
                {
                    lastCount = tagsList.Count;
                    if (replace)
                    {
                        // When replacing, the raw text is searched, so the stored line and column
                        // values index directly into the Expression.Split('\n') lines used below.
                        SearchTags(searchEntry, eventItem.Expression, tagsList, GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                    }
                    else
                    {
                        // For a plain search, each line goes through
                        // LogicalUnit.ProcessLineComments, with the comment flag carried from one
                        // line to the next. The lines are then joined again with '\n', so the line
                        // numbers in the results still match the original text.
                        string[] lines = eventItem.Expression.Split('\n');
                        int l = lines.Length;
                        StringBuilder newSourceCode = new StringBuilder();
                        bool comment = false;
                        for (int j = 0; j < l; j++)
                        {
                            string line = LogicalUnit.ProcessLineComments(lines[j], ref comment);
                            // append with the original char used
                            newSourceCode.Append(line + "\n");
                            line = null;
                        }

                        SearchTags(searchEntry, newSourceCode.ToString(), tagsList, GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                    }

                    // References are stamped even in search-only mode. ItemIndex = i + 1 gives the
                    // event's 1-based position; expression matches also get ActionType Expression,
                    // which trigger matches do not.
                    if (tagsList.Count > lastCount)
                    {
                        if (replace)
                        {
                            ///////////////---------Replace-------------//////////////////////
                            changed = true;
                            //One line could have more than one tag which is the reason why this dictionary is being used to relate the
                            //line to a cumulative change in the txt.
                            Dictionary<int, int> LineCummulativeCharPosDiferences = new Dictionary<int, int>();
                            List<string> expressionTxt = eventItem.Expression.Split('\n').ToList();
                            for (int tag = lastCount; tag < tagsList.Count; tag++)
                            {
                                EventsEditorReference editor = (EventsEditorReference)tagsList[tag].m_Reference;
                                int colStartIndex = editor.Column + 1;
                                if (!LineCummulativeCharPosDiferences.ContainsKey(editor.Line))
                                    LineCummulativeCharPosDiferences.Add(editor.Line, 0);
                                else
                                    colStartIndex = colStartIndex + LineCummulativeCharPosDiferences[editor.Line];

                                int lineNumb = editor.Line - 1;
                                int itemLenght = editor.Length - 1;

                                // A match is rewritten only if its shifted start is not negative
                                // and Column plus shift plus Length fits inside the line.
                                // Otherwise it is skipped, and that line's shift stays unchanged.
                                if (colStartIndex >= 0 && expressionTxt[lineNumb].Length >= (colStartIndex + itemLenght))
                                {
                                    int lineLength = expressionTxt[lineNumb].Length;
                                    expressionTxt[lineNumb] = ReplaceTagMatch(expressionTxt[lineNumb], colStartIndex - 1, editor.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                                    // The shift is the change of the line's length, so later
                                    // columns on that line stay aligned.
                                    LineCummulativeCharPosDiferences[editor.Line] += expressionTxt[lineNumb].Length - lineLength;
                                }
                            }
                            // The lines are joined again with AppendLine, after any '\r' or '\n'
                            // left in them has been dropped. The line end that AppendLine adds
                            // after the final line is then cut, so the expression does not gain a
                            // trailing line.
                            StringBuilder sb = new StringBuilder();
                            foreach (string val in expressionTxt)
                            {
                                sb.AppendLine(val.Replace("\n", "").Replace("\r", ""));
                            }
                            eventItem.Expression = sb.ToString().Remove(sb.ToString().LastIndexOf("\r\n"));
                        }

                        //Event obtaining the index so that, while the user clicks on the item of the combo box,
                        //the last item being clicked corresponds to the selected object.
                        for (int tag = lastCount; tag < tagsList.Count; tag++)
                        {
                            if (tagsList[tag].m_Reference is EventsEditorReference)
                            {
                                ((EventsEditorReference)tagsList[tag].m_Reference).ItemIndex = i + 1;
                                ((EventsEditorReference)tagsList[tag].m_Reference).ActionType = EventActionTypes.Expression.ToString();
                            }
                        }

                    }
                }

                // An event is searched either as a tag trigger or, failing that, as a condition
                // trigger, never as both. Its own editor reference is used as the template, so the
                // results point at that event.
                if (eventItem is IEventTagTrigger)
                {
                    lastCount = tagsList.Count;
                    SearchTags(searchEntry, ((IEventTagTrigger)eventItem).TagTrigger, tagsList, eventItem.GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                    if (tagsList.Count > lastCount)
                    {
                        // A tag trigger is replaced as a whole with newName, whatever match mode
                        // found it.
                        if (replace)
                        {
                            ///////////////---------Replace-------------//////////////////////
                            changed = true;

                            ((IEventTagTrigger)eventItem).TagTrigger = newName;

                        }

                        //Event obtaining the index so that, while the user clicks on the item of the combo box,
                        //the last item being clicked corresponds to the selected object.
                        for (int tag = lastCount; tag < tagsList.Count; tag++)
                        {
                            if (tagsList[tag].m_Reference is EventsEditorReference)
                            {
                                ((EventsEditorReference)tagsList[tag].m_Reference).ItemIndex = i + 1;
                            }
                        }

                    }
                }
                else if (eventItem is IEventConditionTrigger)
                {
                    lastCount = tagsList.Count;
                    SearchTags(searchEntry, ((IEventConditionTrigger)eventItem).ConditionTrigger, tagsList, eventItem.GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                    if (tagsList.Count > lastCount)
                    {
                        // Only the last reference found in the condition, tagsList[Count - 1], is
                        // rewritten with ReplaceTagMatch at its column, so one call rewrites one
                        // match per condition.
                        if (replace)
                        {
                            changed = true;

                            ///////////////---------Replace-------------//////////////////////
                            EventsEditorReference editor = (EventsEditorReference)tagsList[tagsList.Count - 1].m_Reference;
                            ((IEventConditionTrigger)eventItem).ConditionTrigger = ReplaceTagMatch(((IEventConditionTrigger)eventItem).ConditionTrigger, editor.Column, editor.Length, searchEntry, isCaseSensitive, wholeTag, newName);
                        }

                        //Event obtaining the index so that, while the user clicks on the item of the combo box,
                        //the last item being clicked corresponds to the selected object.
                        for (int tag = lastCount; tag < tagsList.Count; tag++)
                        {
                            if (tagsList[tag].m_Reference is EventsEditorReference)
                            {
                                ((EventsEditorReference)tagsList[tag].m_Reference).ItemIndex = i + 1;
                            }
                        }

                    }
                }
            }
            // Holds the references from every field searched, in search order: Enable first, then
            // for each event its expression followed by its trigger.
            return tagsList;
        }

        /// <summary>
        /// Update the list of tag references that are found in the events document
        /// </summary>
        /// <param name="searchEntry"></param>
        /// <param name="property"></param>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1,
        int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            // Nothing is searched for a null or empty text. Each line is numbered from 1 and
            // scanned twice: first the tags from TagEnumerator are matched against searchEntry,
            // then the line is scanned for function and helper names. Each reference copies Id and
            // Type from ed, which must be an EventsEditorReference, and records the line, the
            // start column and a match length.
            if (string.IsNullOrEmpty(property))
                return;

            List<string> lines = property.Split('\n').ToList();
            int lineNumber = 0;
            foreach (string l in lines)
            {
                lineNumber++;
                // Each tag's Position becomes the column of the reference it produces.
                TagEnumerator tenum = new TagEnumerator(l, null);
                while (tenum.MoveNext())
                {
                    string firstItem = "";
                    string lastItem = "";
                    // Without case sensitivity both sides are upper-cased. One leading '@' is then
                    // stripped from each side, so "@Tag" and "Tag" compare alike.
                    if (isCaseSensitive)
                    {
                        firstItem = tenum.Current.TagFull;
                        lastItem = searchEntry;
                    }
                    else
                    {
                        firstItem = tenum.Current.TagFull.ToUpper();
                        lastItem = searchEntry.ToUpper();
                    }

                    if (firstItem.StartsWith("@"))
                        firstItem = firstItem.Substring(1);
                    if (lastItem.StartsWith("@"))
                        lastItem = lastItem.Substring(1);

                    // The modes are tried in this order, and each tag yields at most one
                    // reference. Example: with case sensitivity off, the search "*run" becomes
                    // "*RUN" and takes the leading-'*' branch, so any tag ending in RUN matches. A
                    // bare "*" search that is not whole-word reaches the "*...*" branch with an
                    // empty pattern and so matches every tag.
                    if (isMatchWholeWord)
                    {
                        if (firstItem.Equals(lastItem) || searchEntry == "*")
                        {
                            // In whole-word and '*' wildcard modes the reported length is the tag's
                            // own length. In the other modes it is the search text's length + 1.
                            list.Add(CreateTagReference(tenum.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, tenum.Current.Position, tenum.Current.TagFull.Length)));
                            continue;
                        }
                    }
                    else if (lastItem.StartsWith("@"))
                    {
                        lastItem = lastItem.Substring(1);
                        if (firstItem.StartsWith(lastItem) || searchEntry == ("@" + "*"))
                        {
                            list.Add(CreateTagReference(tenum.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, tenum.Current.Position, searchEntry.Length + 1)));
                            continue;
                        }
                    }
                    else if (lastItem.StartsWith("*") && lastItem.EndsWith("*"))
                    {
                        lastItem = lastItem.Replace("*", "");
                        if (firstItem.Contains(lastItem))
                        {
                            list.Add(CreateTagReference(tenum.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, tenum.Current.Position, tenum.Current.TagFull.Length)));
                            continue;
                        }
                    }
                    else if (lastItem.StartsWith("*"))
                    {
                        lastItem = lastItem.Substring(1);
                        if (firstItem.EndsWith(lastItem))
                        {
                            list.Add(CreateTagReference(tenum.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, tenum.Current.Position, tenum.Current.TagFull.Length)));
                            continue;
                        }
                    }
                    else if (lastItem.EndsWith("*"))
                    {
                        // For "x*", every '*' is removed and the tag must start with what is left.
                        lastItem = lastItem.Replace("*", "");
                        if (firstItem.StartsWith(lastItem))
                        {
                            list.Add(CreateTagReference(tenum.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, tenum.Current.Position, tenum.Current.TagFull.Length)));
                            continue;
                        }
                    }
                    else if (firstItem.Contains(lastItem) || searchEntry == "*")
                    {
                        list.Add(CreateTagReference(tenum.Current.TagFull, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, tenum.Current.Position, lastItem.Length + 1)));
                        continue;
                    }
                }
                // The tag enumerator is disposed for each line before the function-name scan of
                // that same line.
                tenum.Dispose();
                tenum = null;

                // REGION PHIFunctionLibrary
                // Functions are not tags, but shoud be found too when searching in events

                //Is Text single word? 
                bool isSingleWord = true;

                //copy the search criteria for modification
                string lastItemCopy = searchEntry;
                // A '.' marks a qualified name such as Key.Func, which is matched as a key plus
                // one of its function names; otherwise the text is matched against whole keys.
                // Surrounding spaces and everything from the first '(' on are dropped, so
                // "Key.Func(1) " is looked up as "Key.Func".
                if (lastItemCopy.Contains(".")) //With a "." it means there's more than 1 word
                {
                    isSingleWord = false;
                }
                lastItemCopy = lastItemCopy.Trim();
                if (lastItemCopy.Contains("("))
                {
                    lastItemCopy = lastItemCopy.Remove(lastItemCopy.IndexOf("("));
                }
                //Search the position of the searchEntry on the line
                //This will be used as the starting position to check on the smaller chain
                //instead of every character of the line.
                int indexSearchFunc = l.IndexOf(lastItemCopy);
                // Visits every occurrence of the search text in the raw line, overlapping ones
                // included, because each next search starts one character after the last. A search
                // text that contains '@' skips this scan entirely. Each occurrence adds at most
                // one reference, at that occurrence's index.
                while (indexSearchFunc >= 0 && !lastItemCopy.Contains('@'))
                {

                    //Make a copy of the searchText, as I need to increase it to search every possibility.
                    string searchCopy = lastItemCopy; //I need to go LETTER BY LETTER, so I need a copy to extend his extension. 

                    //In this part goes Letter by letter until there's no more letters to identify

                    if (isSingleWord)
                    {
                        for (int position = indexSearchFunc; position < l.Length; position++)
                        {
                            if (Char.IsWhiteSpace(l[position]) || !System.Text.RegularExpressions.Regex.IsMatch(l[position].ToString(), "^[a-zA-Z]+$")) //if its a space, stop
                            {
                                break;
                            }
                            else
                                searchCopy.Insert(searchCopy.Length, l[position].ToString());//Add the Char to search
                        }
                    }

                    bool validationFound = false; // This is used to stop verification if found

                    //This search is to find a functional or helper used along the text
                    if (isSingleWord)
                    {
                        // Function-library keys are checked first, and SearchHelper keys only if
                        // none of them matched. The whole key must equal the search text, compared
                        // lower-cased unless the search is case sensitive, and the reference is
                        // created with the matched key.
                        foreach (string u in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            if ((!isCaseSensitive ? u.ToLower() : u) == (!isCaseSensitive ? (isMatchWholeWord ? lastItemCopy : searchCopy).ToLower() : (isMatchWholeWord ? lastItemCopy : searchCopy)))
                            {
                                list.Add(CreateTagReference(u, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, indexSearchFunc, (isMatchWholeWord ? lastItemCopy : searchCopy).Length)));
                                validationFound = true;
                                break;
                            }
                        }

                        if (!validationFound)
                        {
                            foreach (string u in ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                if ((!isCaseSensitive ? (u == null ? null : u.ToLower()) : u) == (!isCaseSensitive ? (isMatchWholeWord ? lastItemCopy : searchCopy).ToLower() : (isMatchWholeWord ? lastItemCopy : searchCopy)))
                                {
                                    list.Add(CreateTagReference(u, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, indexSearchFunc, (isMatchWholeWord ? lastItemCopy : searchCopy).Length)));
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {

                        //This Block is to check if the text correspond to some helper or PHIFunction, (ValueThreeState)bool.Parse() 
                        //and separate in 2 texts "ValueThreeState" & "bool.Parse()"
                        foreach (string firstFix in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            if (lastItemCopy.StartsWith(firstFix))
                            {
                                List<string> funcs = new List<string>();
                                PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(firstFix, out funcs);
                                foreach (string secFix in funcs)
                                {
                                    if ((firstFix + "." + secFix).Equals(isMatchWholeWord ? lastItemCopy : searchCopy))
                                    {
                                        list.Add(CreateTagReference(firstFix + "." + secFix, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, indexSearchFunc, (isMatchWholeWord ? lastItemCopy : searchCopy).Length)));
                                        validationFound = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        }

                        // SearchHelper is tried the same way, but only when the library gave no
                        // match.
                        if (!validationFound)
                        {
                            foreach (string firstFix in ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                if (lastItemCopy.StartsWith(firstFix))
                                {
                                    List<string> funcs = new List<string>();
                                    ProjectSettingsHandler.SearchHelper.TryGetValue(firstFix, out funcs);
                                    foreach (string secFix in funcs)
                                    {
                                        if ((firstFix + "." + secFix).Equals(isMatchWholeWord ? lastItemCopy : searchCopy))
                                        {
                                            list.Add(CreateTagReference(firstFix + "." + secFix, new EventsEditorReference(((EventsEditorReference)ed).Id, ((EventsEditorReference)ed).Type, lineNumber, indexSearchFunc, (isMatchWholeWord ? lastItemCopy : searchCopy).Length)));
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    indexSearchFunc = l.IndexOf(isMatchWholeWord ? lastItemCopy : searchCopy, indexSearchFunc + 1);
                }
            }
        }

        //Create and return a reference. This is used to search tags
        public override EditorReference GetEditorReference()
        {
            // A blank reference; SearchTags copies only its Id and Type into each result.
            return new EventsEditorReference();
        }

        //Create and return a reference with an added info. This is used to search tags
        public EditorReference GetEditorReference(string info)
        {
            // Builds the reference from info through EventsEditorReference's string constructor.
            return new EventsEditorReference(info);
        }

        /// <summary>gets/sets the Enable property for the events file.</summary>
        public string Enable
        {
            // A null Enable reads as an empty string.
            get
            {
                if (eventsList.EventsHeader.Enable != null)
                    return eventsList.EventsHeader.Enable;
                return "";
            }

            set
            {
                // Writes only a changed value and leaves EventsHeader.EnableLogic as it is. That
                // logic is rebuilt only when UpdateEnableLogic runs, as it does in Validate, in
                // BuildDll and in the EnableLogic getter while the logic is null.
                if (eventsList.EventsHeader.Enable != value)
                {
                    eventsList.EventsHeader.Enable = value;
                }
            }
        }

        public override void Subscribe(IEngine eng, bool activate)
        {
            // Reads the header field directly, so nothing is subscribed until EnableLogic has been
            // built. When it exists, it is subscribed to eng with this document and
            // TagEvents.ValueChanged, and activate is passed through.
            if (eventsList.EventsHeader.EnableLogic != null)
                eventsList.EventsHeader.EnableLogic.Subscribe(eng, this,
                                (int)TagEvents.ValueChanged, activate);
        }

        ///<summary> Returns the ILogicalExpr created form the expression in EventsHeader.Enable property
        ///( this is called to execute the logic that returns the value of the Enable for the events file) </summary>
        public ILogicalExpr EnableLogic
        {
            get
            {
                // Built on first use from this document's compiled group name, which is derived
                // from FullName and the editor's document directory. Later reads return the same
                // object until UpdateEnableLogic replaces it.
                if (eventsList.EventsHeader.EnableLogic == null)
                {
                    eventsList.EventsHeader.UpdateEnableLogic(Paths.ReturnCompiledGroupName(this.FullName, this.Editor.DocDirectory));
                }
                return eventsList.EventsHeader.EnableLogic;
            }
        }

        /// <summary>
        /// unloads the compiled logic of the enable and the triggers
        /// </summary>
        public void ClearExpression()
        {
            // Does nothing before BuildDll has run; m_compiler stays assigned after it is
            // unloaded.
            if (m_compiler != null)
                m_compiler.Unload();
        }

        /// <summary>
        /// a constant enable is executed; otherwise the result of the last executed version is parsed, if any has been executed
        /// </summary>
        public bool EnableResult
        {
            get
            {
                bool hasValue;
                // EventsHeader.EnableLogic must already be built. A constant Enable is executed on
                // the spot; otherwise the last result is parsed with bool.TryParse, so a null
                // result or text such as "1" gives false, while "True" gives true.
                if (eventsList.EventsHeader.EnableLogic.IsStringConstant)
                    return eventsList.EventsHeader.EnableLogic.Execute<bool>();

                hasValue = false;
                if (eventsList.EventsHeader.EnableLogic.LastResult != null)
                    bool.TryParse(eventsList.EventsHeader.EnableLogic.LastResult.ToString(), out hasValue);

                return hasValue;
            }
        }

        ///<summary> Returns the value of enable expression when it is changed and is evaluatted</summary>
        public bool EnableChanged()
        {
            // Runs the Enable logic now and returns its bool result; like EnableResult, it needs
            // EnableLogic to exist.
            return (bool)eventsList.EventsHeader.EnableLogic.Execute<bool>();
        }

        /// <summary>
        /// Adds problems to errors and returns false if base.Validate failed, if any tag has an
        /// error code other than Ok, or if compilation fails. Every check runs to the end, so all
        /// errors are reported. The compiler comes from a fresh LogicalFactory with GenerateDll
        /// off, leaving m_compiler alone. Event units are added as they currently sit on the
        /// events, because Validate does not recreate them as BuildDll does.
        /// </summary>
        public override bool Validate(ref System.Collections.Generic.List<MessageData> errors, bool detailedValition)
        {
            bool bContinue = base.Validate(ref errors, detailedValition);

            string outFileCompiled = Paths.ReturnCompiledGroupName(FullName, Editor.DocDirectory);

            LogicalFactory factory = new LogicalFactory();
            ILogicalCompiler compiler = factory.CreateCompiler(true);
            compiler.GenerateDll = false;

            // Enable is rebuilt here, so edits to Enable are checked even before any build.
            eventsList.EventsHeader.UpdateEnableLogic(outFileCompiled);
            compiler.Units.Add(EnableLogic);

            // The detailed tag check is skipped for an empty Enable and for the constants TRUE and
            // FALSE, in any letter case.
            if (detailedValition && !string.IsNullOrEmpty(eventsList.EventsHeader.Enable)
                && !eventsList.EventsHeader.Enable.ToUpper().Equals("TRUE")
                && !eventsList.EventsHeader.Enable.ToUpper().Equals("FALSE"))
            {
                TagEnumerator enumTag = new GeneralTagEnumerator(Enable, null);
                while (enumTag.MoveNext())
                {
                    if (enumTag.Current != null && enumTag.Current.ErrorCode.Key != EnumTagStringErrors.Ok)
                    {
                        errors.Add(new MessageData(string.Format(
                            StringTable.GeneralValidation_Error, string.Format("{0} - {1}",
                            enumTag.Current.ErrorCode.Key,
                            enumTag.Current.ErrorCode.Value), "Enable", "")
                            , FullNameDocument, null, this.Path, new EventsEditorReference("Enable")));

                        bContinue = false;
                    }
                }
                enumTag.Dispose();

            }
            ///////////////---------Check Expression or trigger tags-------------//////////////////////

            IEvent eventItem;
            int i = 0;
            for (i = 0; i < eventsList._eventsSerialization.Count; i++)
            {
                eventItem = eventsList._eventsSerialization[i];
                // Only events with ActionTypeIndex 0 contribute an expression unit.
                if (eventItem.ActionTypeIndex == 0)
                {
                    compiler.Units.Add(eventItem.LogicalExpression);

                    if (detailedValition && !string.IsNullOrEmpty(eventItem.Expression))
                    {
                        using (TagEnumerator t = new TagEnumerator(eventItem.Expression, null))
                        {

                            while (t.MoveNext())
                            {
                                if (t.Current != null && t.Current.ErrorCode.Key != EnumTagStringErrors.Ok)
                                {
                                    // Item numbers in the messages are the event's 1-based
                                    // position in EventsSerialization.
                                    errors.Add(new MessageData(string.Format(
                                        StringTable.GeneralValidation_Error,
                                        string.Format("{0} - {1}", t.Current.ErrorCode.Key, t.Current.ErrorCode.Value),
                                        string.Format("Item {0}", eventsList.EventsSerialization.IndexOf(eventItem) + 1),
                                        "Expression"), FullNameDocument, null, this.Path, eventItem.GetEditorReference()));
                                    bContinue = false;
                                }
                            }
                        }
                    }

                }

                if (eventItem is IEventTagTrigger)
                {
                    compiler.Units.Add(((IEventTagTrigger)eventItem).TagTriggerExpression);

                    if (detailedValition && !string.IsNullOrEmpty(((IEventTagTrigger)eventItem).TagTrigger))
                    {
                        // Every '@' in the trigger is removed and one is put in front, so the
                        // whole trigger is enumerated as a single tag whether or not the marker
                        // was typed. Example: "@Level" and "Level" both become "@Level".
                        using (TagEnumerator o = new GeneralTagEnumerator("@" + ((IEventTagTrigger)eventItem).TagTrigger.Replace("@", ""), null))
                        {
                            while (o.MoveNext())
                            {
                                if (o.Current != null && o.Current.ErrorCode.Key != EnumTagStringErrors.Ok)
                                {
                                    errors.Add(new MessageData(string.Format(
                                        StringTable.GeneralValidation_Error,
                                        string.Format("{0} - {1}", o.Current.ErrorCode.Key, o.Current.ErrorCode.Value),
                                        string.Format("Item {0}", eventsList.EventsSerialization.IndexOf(eventItem) + 1),
                                        "Tag Trigger"), FullNameDocument, null, Path, eventItem.GetEditorReference()));
                                    bContinue = false;
                                }
                            }
                        }
                    }
                }

                // This is not an else-if, so an event implementing both interfaces is checked for
                // both. The condition text gets one leading '@' in the same way, and the constants
                // TRUE and FALSE are skipped.
                if (eventItem is IEventConditionTrigger)
                {
                    compiler.Units.Add(((IEventConditionTrigger)eventItem).ConditionTriggerExpression);

                    if (detailedValition && !string.IsNullOrEmpty(((IEventConditionTrigger)eventItem).ConditionTrigger)
                        && !((IEventConditionTrigger)eventItem).ConditionTrigger.ToUpper().Equals("TRUE")
                        && !((IEventConditionTrigger)eventItem).ConditionTrigger.ToUpper().Equals("FALSE"))
                    {

                        TagEnumerator o = new GeneralTagEnumerator("@" + ((IEventConditionTrigger)eventItem).ConditionTrigger.Replace("@", ""), null);
                        while (o.MoveNext())
                        {
                            if (o.Current != null && o.Current.ErrorCode.Key != EnumTagStringErrors.Ok)
                            {
                                errors.Add(new MessageData(string.Format(
                                    StringTable.GeneralValidation_Error, string.Format("{0} - {1}", o.Current.ErrorCode.Key, o.Current.ErrorCode.Value),
                                    string.Format("Item {0}", eventsList.EventsSerialization.IndexOf(eventItem) + 1),
                                    "Condition"), FullNameDocument, null, Path, eventItem.GetEditorReference()));
                                bContinue = false;
                            }
                        }
                        o.Dispose();
                        o = null;
                    }
                }
            }

            // On failure, each compiler error becomes a message whose reference holds the failing
            // unit's Id and whose line is the line the compiler reported.
            if (!compiler.Compile(true))
            {
                using (IEnumerator<ICompilationError> enumCE = compiler.Errors.GetEnumerator())
                {
                    while (enumCE.MoveNext())
                    {
                        ICompilationError error = enumCE.Current;

                        EventsEditorReference reference = new EventsEditorReference(null, error.Unit.Id);

                        string sError = string.Format(
                                StringTable.GeneralValidation_Error, error.Error, "Compiler", "Code");
                        errors.Add(new MessageData(sError, FullNameDocument, error.Line.ToString(), Path, reference));
                    }
                }
                bContinue = false;
            }

            // The throwaway factory and compiler are released here, before returning.
            factory.Dispose();
            factory = null;
            compiler.Clear();
            compiler.Dispose();
            compiler = null;

            return bContinue;
        }

        /// <summary>
        /// Compiles one assembly named Triggers under Paths.EventsPath. It holds the Enable logic
        /// and every event unit of this document and of every other EventsDocument that
        /// Editor.LoadAllDocuments returns, so saving any events file rebuilds the logic of all of
        /// them. Units are recreated each time from the current text and named from the document's
        /// compiled group name plus a suffix and the event's 0-based index, for example
        /// "_Condition2" for the third event. Reordering events therefore changes unit names.
        /// Returns the compile result.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            // in the viewer the compiled file is only built when it does not exist yet
            if (isRuntime && System.IO.File.Exists(System.IO.Path.Combine(Folder, "ValroVo.CustomLogic.") + "Triggers.dll"))
                return true;

            IList<IDocument> docs = Editor.LoadAllDocuments();

            // The shared static factory builds the compiler, which replaces the previous
            // m_compiler and is kept for ClearExpression and Dispose.
            m_compiler = m_factory.CreateCompiler(true);
            m_compiler.GenerateDll = true;

            string outFileCompiled = Paths.ReturnCompiledGroupName(FullName, Editor.DocDirectory);
            eventsList.EventsHeader.UpdateEnableLogic(outFileCompiled);
            m_compiler.Units.Add(eventsList.EventsHeader.EnableLogic);

            int i = 0;
            for (i = 0; i < eventsList._eventsSerialization.Count; i++)
            {
                IEvent eventItem = eventsList._eventsSerialization[i];
                ILogicalExpr unit = null;

                // The concrete EventTagTrigger and EventCondition types are tested here, whereas
                // Validate tests the interfaces.
                if (eventItem is EventTagTrigger)
                {
                    ((EventTagTrigger)eventItem).TagTriggerExpression = m_factory.CreateExpr(outFileCompiled + "_Trigger" + i, false);
                    ((EventTagTrigger)eventItem).TagTriggerExpression.SourceCode = ((EventTagTrigger)eventItem).TagTrigger;
                    unit = ((EventTagTrigger)eventItem).TagTriggerExpression;
                }
                else if (eventItem is EventCondition)
                {
                    ((EventCondition)eventItem).ConditionTriggerExpression = m_factory.CreateExpr(outFileCompiled + "_Condition" + i, false);
                    ((EventCondition)eventItem).ConditionTriggerExpression.SourceCode = ((EventCondition)eventItem).ConditionTrigger;
                    unit = ((EventCondition)eventItem).ConditionTriggerExpression;
                }

                if (eventItem.ActionTypeIndex == 0)
                {
                    // An expression unit is created only for ActionTypeIndex 0, but any
                    // LogicalExpression already on the event is added below even when the action
                    // type differs.
                    eventItem.LogicalExpression = m_factory.CreateUnit(outFileCompiled + "_Expression" + i, false);
                    eventItem.LogicalExpression.SourceCode = eventItem.Expression;
                }

                // For each event, the trigger or condition unit is added before the expression
                // unit.
                if (unit != null)
                    m_compiler.Units.Add(unit);

                if (eventItem.LogicalExpression != null)
                    m_compiler.Units.Add(eventItem.LogicalExpression);
            }

            foreach (IDocument document in docs)
            {
                EventsDocument doc = document as EventsDocument;
                // Skips documents that are not events documents and skips this document, matched
                // by FullName, whose units were added above.
                if (doc == null || FullName == doc.FullName)
                    continue;

                // Each other document's units are named from its own compiled group name and are
                // rebuilt the same way.
                outFileCompiled = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
                doc.eventsList.EventsHeader.UpdateEnableLogic(outFileCompiled);
                m_compiler.Units.Add(doc.eventsList.EventsHeader.EnableLogic);

                for (i = 0; i < doc.eventsList._eventsSerialization.Count; i++)
                {
                    IEvent eventItem = doc.eventsList._eventsSerialization[i];
                    ILogicalExpr unit = null;

                    if (eventItem is EventTagTrigger)
                    {
                        ((EventTagTrigger)eventItem).TagTriggerExpression = m_factory.CreateExpr(outFileCompiled + "_Trigger" + i, false);
                        ((EventTagTrigger)eventItem).TagTriggerExpression.SourceCode = ((EventTagTrigger)eventItem).TagTrigger;
                        unit = ((EventTagTrigger)eventItem).TagTriggerExpression;
                    }
                    else if (eventItem is EventCondition)
                    {
                        ((EventCondition)eventItem).ConditionTriggerExpression = m_factory.CreateExpr(outFileCompiled + "_Condition" + i, false);
                        ((EventCondition)eventItem).ConditionTriggerExpression.SourceCode = ((EventCondition)eventItem).ConditionTrigger;
                        unit = ((EventCondition)eventItem).ConditionTriggerExpression;
                    }

                    if (eventItem.ActionTypeIndex == 0)
                    {
                        eventItem.LogicalExpression = m_factory.CreateUnit(outFileCompiled + "_Expression" + i, false);
                        eventItem.LogicalExpression.SourceCode = eventItem.Expression;
                    }

                    if (unit != null)
                        m_compiler.Units.Add(unit);

                    if (eventItem.LogicalExpression != null)
                        m_compiler.Units.Add(eventItem.LogicalExpression);
                }
            }

            m_compiler.EditorType = "Trigger";
            m_compiler.Name = "Triggers";
            m_compiler.Path = Paths.EventsPath;

            // The flag is set before compiling, so it becomes true whatever the compile result.
            DocumentsCompiled = true;
            return m_compiler.Compile(false);
        }

        /// <summary>
        /// Runs once, because a second call returns at the guard. With disposing true, the compiler
        /// from BuildDll and the event list are disposed and set to null, after which members that
        /// read eventsList cannot be used. base.Dispose runs in both cases, and the static factory
        /// is left alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                if (m_compiler != null)
                {
                    m_compiler.Dispose();
                    m_compiler = null;
                }
                if (eventsList != null)
                {
                    eventsList.Dispose();
                    eventsList = null;
                }
            }
            base.Dispose(disposing);
            _disposed = true;
        }


        /// <summary>
        /// Runs once per application domain, before the type is first used. It creates the factory
        /// shared by every instance's BuildDll and sets DocumentsCompiled to false.
        /// </summary>
        static EventsDocument()
        {
            m_factory = new LogicalFactory();
            DocumentsCompiled = false;
        }

    }
}
