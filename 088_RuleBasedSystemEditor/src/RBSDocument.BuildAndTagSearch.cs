/*
 * Searches and rewrites tag references in the configuration that matches the document's type,
 * substitutes fact names inside rule expressions, builds the DLL from the configuration chosen by
 * BuildStatus, and flattens the rules configuration into flowchart diagram items. GetTagReferences
 * walks each text field, calls SearchTags with a reference made by GetEditorReference(info), and
 * when replacing rewrites the field using the Line, Column and Length those hits carry. The hit
 * list is shared across fields, so a search without replace returns every hit in the document,
 * while replacing clears it after each rewrite. ReplaceFacts and GetTagReferences both save at
 * most once, with _isReplacing raised around Save. _needReloadView is set when a rule expression
 * field is rewritten, and _diagramItems is rebuilt on every flowchart request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Editors;
using Kernel.Messages;
using Kernel.Tag;
using RuleBasedSystemEditor.Properties;
using System.Linq;
using RuleBasedSystemEditor.Objects;
using Kernel.Helpers;

namespace RuleBasedSystemEditor
{
	public partial class RBSDocument : AbstractDocument, Kernel.Tag.IReferencedObject
    {
        /// <summary>
        /// Substitutes fact names in the Property, Value and ValueBefore text of every rule
        /// expression, using each dictionary key as the old name and its value as the new one. A
        /// null dictionary does nothing, and the document is saved only if at least one tag
        /// matched.
        /// </summary>
        public void ReplaceFacts(Dictionary<string, string> dic)
        {
            if (dic != null)
            {
                bool update = false;

                // Only rule documents are handled, so any other Type returns without changes or a
                // save.
                if (Type == (int)RBSType.RULE && _rulesConfig != null)
                {
                    foreach (Rule item in _rulesConfig.Rules)
                    {
                        foreach (RuleExpression expression in item.Expressions)
                        {
                            foreach (KeyValuePair<string, string> pair in dic)
                            {
                                // A new enumerator is created for each pair over the current text,
                                // so a later pair sees text already rewritten by earlier pairs.
                                ScreenTagEnumerator enumerator = new ScreenTagEnumerator(expression.Property);

                                while (enumerator.MoveNext())
                                {
                                    // The match ignores case and expects the screen tag to carry a
                                    // leading '#': a screen tag reading "#speed" matches the key
                                    // "speed" or "SPEED".
                                    if (enumerator.Current?.ScreenTag?.ToUpper() == "#" + pair.Key.ToUpper())
                                    {
                                        // String.Replace is ordinal and rewrites every occurrence
                                        // of the key text in the whole string, and the '#' stays
                                        // because it is not part of the key. For example, "#speed
                                        // > 3" with the pair speed→rpm becomes "#rpm > 3".
                                        expression.Property = expression.Property.Replace(pair.Key, pair.Value);
                                        update = true;
                                    }
                                }

                                enumerator = new ScreenTagEnumerator(expression.Value);

                                while (enumerator.MoveNext())
                                {
                                    if (enumerator.Current?.ScreenTag?.ToUpper() == "#" + pair.Key.ToUpper())
                                    {
                                        expression.Value = expression.Value.Replace(pair.Key, pair.Value);
                                        update = true;
                                    }
                                }

                                // Only between-style conditions carry a ValueBefore, so it is
                                // scanned just for them.
                                if (expression.ConditionExpression is IConditionBetween cb)
                                {
                                    enumerator = new ScreenTagEnumerator(cb.ValueBefore);

                                    while (enumerator.MoveNext())
                                    {
                                        if (enumerator.Current?.ScreenTag?.ToUpper() == "#" + pair.Key.ToUpper())
                                        {
                                            cb.ValueBefore = cb.ValueBefore.Replace(pair.Key, pair.Value);
                                            update = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // _isReplacing is raised only around this Save call and lowered right after it.
                    // Keep that order so the flag never stays set once the save is done.
                    if (update)
                    {
                        _isReplacing = true;
                        Save();
                        _isReplacing = false;
                    }
                }
            }
        }

        /// <summary>
        /// Saves even when the document has no file yet, by marking it as having one first; HasFile
        /// stays true afterwards.
        /// </summary>
        public void SaveForced()
        {
            if (!base.HasFile)
            {
                base.HasFile = true;
            }

            Save();
        }

        #region Build

        /// <summary>
        /// Builds from whichever config matches BuildStatus. It returns false when that config is
        /// null or the status is neither SETS nor RULES.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            // The branch follows BuildStatus, not the document Type, and passes the document's
            // Name and Folder to the chosen config's Build.
            switch (BuildStatus)
            {
                case (int)RBSStatus.SETS:
                    if (this.RuleSetsConfig != null)
                    {
                        return this.RuleSetsConfig.Build(isRuntime, this.Name, this.Folder);
                    }
                    else
                    {
                        return false;
                    }
                case (int)RBSStatus.RULES:
                    if (this.RulesConfig != null)
                    {
                        return this.RulesConfig.Build(isRuntime, this.Name, this.Folder);
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return false;
            }
        }

        #endregion

        #region Search Tag

        /// <summary>
        /// Collects tag references for the document type in _type and, when replace is true,
        /// rewrites them to newName in place. The list returned is only what remains after the
        /// clears done during replacing. If anything changed, the document is saved once at the
        /// end, with _isReplacing raised around the save.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            // Hits from every searched field are appended to this one list. Without replace, it
            // ends up holding all hits in the document and is what the caller receives.
            List<MessageData> list = new List<MessageData>();

            bool update = false;
            // next stays 0, so "list.Count > next" means the last search left at least one hit.
            // When replacing, the list is emptied after each rewrite, so those hits come from the
            // field just searched.
            int next = 0;
            
            if (_type == (int)RBSType.SETS)
            {
                if (_ruleSetsConfig != null)
                {
                    // Enable is searched even when empty; SearchTags returns at once on null or
                    // empty text.
                    this.SearchTags(searchEntry, _ruleSetsConfig.Enable, list, this.GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);

                    if (replace && list.Count > next)
                    {
                        update = true;
                        // Only the last reference found is rewritten. Column points at the '@',
                        // which is kept; outside whole-word mode only the matched text inside the
                        // tag is replaced by newName.
                        if (list[list.Count - 1].m_Reference is RuleBasedSystemEditorReference reference)
                        {
                            _ruleSetsConfig.Enable = ReplaceTagMatch(_ruleSetsConfig.Enable, reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                        }
                        list.Clear();
                    }

                    // Trigger is optional here and is skipped when null or empty.
                    if (!String.IsNullOrEmpty(_ruleSetsConfig.Trigger))
                    {
                        this.SearchTags(searchEntry, _ruleSetsConfig.Trigger, list, this.GetEditorReference("Trigger"), isCaseSensitive, isMatchWholeWord);

                        if (replace && list.Count > next)
                        {
                            update = true;
                            // Unlike Enable, the list is not cleared after this rewrite, so with
                            // replace the Trigger hits are what is returned for a sets document.
                            if (list[list.Count - 1].m_Reference is RuleBasedSystemEditorReference reference)
                            {
                                _ruleSetsConfig.Trigger = ReplaceTagMatch(_ruleSetsConfig.Trigger, reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                            }
                        }
                    }
                }
            }
            else if (_type == (int)RBSType.FACT)
            {
                if (_factsConfig != null)
                {
                    foreach (Fact fact in _factsConfig.Facts)
                    {
                        // Only facts whose Type is the Tag member name are searched; the Type is
                        // compared as a string.
                        if (fact.Type == FactType.Tag.ToString())
                        {
                            string value = fact.Tag;

                            // The tag is stored with or without '@', so one is added to search it
                            // in the same '@' form as other fields. Only this local copy changes.
                            if (! value.StartsWith('@'))
                            {
                                value = '@' + value;
                            }

                            this.SearchTags(searchEntry, value, list, this.GetEditorReference("Fact - Tag"), isCaseSensitive, isMatchWholeWord);

                            if (replace && list.Count > next)
                            {
                                update = true;
                                // The whole Tag field becomes newName as given, with no '@' added,
                                // unlike the rule and action fields below.
                                fact.Tag = newName;
                                list.Clear();
                            }
                        }
                    }
                }
            }
            else if (_type == (int)RBSType.RULE)
            {
                if (_rulesConfig != null)
                {
                    if (!String.IsNullOrEmpty(_rulesConfig.Trigger))
                    {
                        // When replacing, the rules Trigger is rewritten at the last hit's
                        // position, as for the sets Trigger, and the list is then cleared.
                        this.SearchTags(searchEntry, _rulesConfig.Trigger, list, this.GetEditorReference("Trigger"), isCaseSensitive, isMatchWholeWord);

                        if (replace && list.Count > next)
                        {
                            update = true;
                            if (list[list.Count - 1].m_Reference is RuleBasedSystemEditorReference reference)
                            {
                                _rulesConfig.Trigger = ReplaceTagMatch(_rulesConfig.Trigger, reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                            }
                            list.Clear();
                        }
                    }

                    foreach (Rule rule in _rulesConfig.Rules)
                    {
                        foreach (RuleExpression expression in rule.Expressions)
                        {
                            // Expression fields are replaced whole rather than at the matched
                            // span: a Property "@Motor.Speed" matched by "Motor*" with newName
                            // "Pump.Speed" becomes "@Pump.Speed", and any other text in the field
                            // is dropped.
                            this.SearchTags(searchEntry, expression.Property, list, this.GetEditorReference("Rule - Property"), isCaseSensitive, isMatchWholeWord);

                            if (replace && list.Count > next)
                            {
                                update = true;

                                expression.Property = '@' + newName;
                                list.Clear();
                                // Only rewrites of expression fields request a view reload;
                                // trigger and action rewrites leave _needReloadView unchanged.
                                _needReloadView = true;
                            }

                            this.SearchTags(searchEntry, expression.Value, list, this.GetEditorReference("Rule - Value"), isCaseSensitive, isMatchWholeWord);

                            if (replace && list.Count > next)
                            {
                                update = true;

                                expression.Value = '@' + newName;
                                list.Clear();
                                _needReloadView = true;
                            }

                            if (expression.ConditionExpression is IConditionBetween cb)
                            {
                                this.SearchTags(searchEntry, cb.ValueBefore, list, this.GetEditorReference("Rule - Value Before"), isCaseSensitive, isMatchWholeWord);

                                if (replace && list.Count > next)
                                {
                                    update = true;

                                    cb.ValueBefore = '@' + newName;
                                    list.Clear();
                                    _needReloadView = true;
                                }
                            }
                        }
                    }

                    // When replacing, this makes sure the action pass starts with an empty list.
                    if (replace)
                    {
                        list.Clear();
                    }

                    foreach (Properties.Action action in _rulesConfig.Actions)
                    {
                        // Actions are dispatched on their Type string; types other than Tag,
                        // Script, Email and Event are skipped.
                        switch (action.Type)
                        {
                            case "Tag":
                                foreach (TagToSet tagToSet in action.TagsToSet)
                                {
                                    string value = tagToSet.Tag;

                                    // As for facts, an '@' is added to a local copy only for the
                                    // search; the stored Tag keeps its form unless it is replaced.
                                    if (!value.StartsWith('@'))
                                    {
                                        value = '@' + value;
                                    }

                                    this.SearchTags(searchEntry, value, list, this.GetEditorReference("Action - Tag"), isCaseSensitive, isMatchWholeWord);

                                    if (replace && list.Count > next)
                                    {
                                        update = true;

                                        // Both the tag name and the tag value of a TagToSet are
                                        // replaced whole with '@' + newName.
                                        tagToSet.Tag = '@' + newName;
                                        list.Clear();
                                    }

                                    this.SearchTags(searchEntry, tagToSet.Value, list, this.GetEditorReference("Action - Tag Value"), isCaseSensitive, isMatchWholeWord);

                                    if (replace && list.Count > next)
                                    {
                                        update = true;

                                        tagToSet.Value = '@' + newName;
                                        list.Clear();
                                    }
                                }
                                break;
                            case "Script":
                                // Scripts can span several lines, so hits carry a row index and
                                // are applied in place, keeping the surrounding text.
                                this.SearchTags(searchEntry, action.Script, list, this.GetEditorReference("Action - Script"), isCaseSensitive, isMatchWholeWord);

                                if (replace && list.Count > next)
                                {
                                    update = true;

                                    // The split on '\n' matches the split inside SearchTags, so
                                    // each hit's Line indexes the same row here.
                                    var rows = action.Script.Split('\n').ToList();

                                    // Every reference from this search is applied, not only the
                                    // last one. They are applied from last to first, so an edit
                                    // does not shift the columns of hits still to be applied.
                                    for (int i = list.Count - 1; i >= next; i--)
                                    {
                                        RuleBasedSystemEditorReference r = list[i].m_Reference as RuleBasedSystemEditorReference;

                                        if (r != null)
                                        {
                                            rows[r.Line] = ReplaceTagMatch(rows[r.Line], r.Column, r.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                                        }
                                    }

                                    // The rows are joined with Environment.NewLine after stripping
                                    // any '\r' or '\n', and the trailing newline added by the last
                                    // AppendLine is removed. For example, "a\r\nb" splits to "a\r"
                                    // and "b" and comes back as "a", NewLine, "b".
                                    StringBuilder script = new StringBuilder();
                                    foreach (var row in rows.ToList())
                                    {
                                        script.AppendLine(row.Replace("\n", "").Replace("\r", ""));
                                    }

                                    // The Script list is cleared here, as for Subject and Body,
                                    // so later checks see only their own matches.
                                    action.Script = script.ToString().Remove(script.ToString().LastIndexOf(Environment.NewLine));

                                    list.Clear();
                                }
                                break;
                            case "Email":
                                // The Subject is rewritten in place with the same row-by-row
                                // method as the script.
                                this.SearchTags(searchEntry, action.Subject, list, this.GetEditorReference("Action -  Subject"), isCaseSensitive, isMatchWholeWord);

                                if (replace && list.Count > next)
                                {
                                    update = true;

                                    var rows = action.Subject.Split('\n').ToList();

                                    // Hits are applied from the last to the first, so an edit does
                                    // not shift the columns of hits still waiting.
                                    for (int i = list.Count - 1; i >= next; i--)
                                    {
                                        RuleBasedSystemEditorReference r = list[i].m_Reference as RuleBasedSystemEditorReference;

                                        if (r != null)
                                        {
                                            rows[r.Line] = ReplaceTagMatch(rows[r.Line], r.Column, r.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                                        }
                                    }

                                    StringBuilder subject = new StringBuilder();
                                    foreach (var row in rows.ToList())
                                    {
                                        subject.AppendLine(row.Replace("\n", "").Replace("\r", ""));
                                    }

                                    // Removing from the last NewLine drops only the final line
                                    // break appended above; there is always at least one, because
                                    // each row ends with an AppendLine.
                                    action.Subject = subject.ToString().Remove(subject.ToString().LastIndexOf(Environment.NewLine));

                                    list.Clear();
                                }

                                // If the Subject was rewritten the list is already empty here;
                                // otherwise, when not replacing, Body hits are added after the
                                // Subject hits.
                                this.SearchTags(searchEntry, action.Body, list, this.GetEditorReference("Action - Body"), isCaseSensitive, isMatchWholeWord);

                                if (replace && list.Count > next)
                                {
                                    update = true;

                                    // As with Subject, the Line of each hit indexes a row of the
                                    // Body split on '\n'.
                                    var rows = action.Body.Split('\n').ToList();

                                    for (int i = list.Count - 1; i >= next; i--)
                                    {
                                        RuleBasedSystemEditorReference r = list[i].m_Reference as RuleBasedSystemEditorReference;

                                        if (r != null)
                                        {
                                            rows[r.Line] = ReplaceTagMatch(rows[r.Line], r.Column, r.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                                        }
                                    }

                                    StringBuilder body = new StringBuilder();
                                    foreach (var row in rows.ToList())
                                    {
                                        body.AppendLine(row.Replace("\n", "").Replace("\r", ""));
                                    }

                                    action.Body = body.ToString().Remove(body.ToString().LastIndexOf(Environment.NewLine));

                                    list.Clear();
                                }
                                break;
                            case "Event":
                                // The three event fields are each matched on their own and
                                // replaced whole with '@' + newName.
                                this.SearchTags(searchEntry, action.EventGroup, list, this.GetEditorReference("Action - Event Group"), isCaseSensitive, isMatchWholeWord);

                                if (replace && list.Count > next)
                                {
                                    update = true;

                                    action.EventGroup = '@' + newName;
                                    list.Clear();
                                }

                                this.SearchTags(searchEntry, action.EventPriority, list, this.GetEditorReference("Action - Event Priority"), isCaseSensitive, isMatchWholeWord);

                                if (replace && list.Count > next)
                                {
                                    update = true;

                                    action.EventPriority = '@' + newName;
                                    list.Clear();
                                }

                                this.SearchTags(searchEntry, action.EventMessage, list, this.GetEditorReference("Action - Event Message"), isCaseSensitive, isMatchWholeWord);

                                if (replace && list.Count > next)
                                {
                                    update = true;

                                    action.EventMessage = '@' + newName;
                                    list.Clear();
                                }
                                break;
                            // Other action types have no searchable fields here.
                            default:
                                break;
                        }
                    }
                }
            }

            if (update)
            {
                _isReplacing = true;
                Save();
                _isReplacing = false;
            }

            // With replace, most branches clear the list after rewriting, so the caller mostly
            // gets back hits that were not rewritten.
            return list;
        }

        /// <summary>
        /// The info string names the field searched; SearchTags copies it into each hit and
        /// compares it with "Enable" to set the last reference flag.
        /// </summary>
        public EditorReference GetEditorReference(string info)
        {
            return new RuleBasedSystemEditorReference(info);
        }

        /// <summary>
        /// Returns a reference with no field name, for callers of the base-class signature.
        /// </summary>
        public override EditorReference GetEditorReference()
        {
            return new RuleBasedSystemEditorReference();
        }

        /// <summary>
        /// Finds '@' tags in property, one row at a time split on '\n', and adds a MessageData for
        /// each match to list, recording the row index, the tag's start column and a highlight
        /// length. ed must be a RuleBasedSystemEditorReference, since it is cast to read its info.
        /// Matching ignores a single leading '@' on both sides, and case too unless isCaseSensitive
        /// is set.
        /// </summary>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed,
                                        bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1,
                                        int Inline = -1, int TableCellInline = -1)
        {
            // Null or empty text adds nothing, which lets callers pass optional fields without
            // checking them.
            if (string.IsNullOrEmpty(property)) return;
            
            // Rows are counted from 0, and a hit's Line is that row index. Callers that rewrite
            // text split it the same way to find the row again.
            List<string> rows = property.Split('\n').ToList();
            int intRow = 0;
            
            foreach (string row in rows)
            {
                // Each row is scanned on its own, so a tag can't span a line break and its
                // Position is relative to the start of its row.
                TagEnumerator enumarator = new TagEnumerator(row, null);
                while (enumarator.MoveNext())
                {
                    string propertyTag = "";
                    string searchEntryAux = "";

                    // In case-insensitive mode both the tag and the entry are upper-cased, so
                    // "pump" finds "@PUMP" and "@Pump".
                    if (isCaseSensitive)
                    {
                        propertyTag = enumarator.Current.TagFull;
                        searchEntryAux = searchEntry;
                    }
                    else
                    {
                        propertyTag = enumarator.Current.TagFull.ToUpper();
                        searchEntryAux = searchEntry.ToUpper();
                    }

                    // One leading '@' is dropped from both sides, so "@Pump" and "Pump" search
                    // alike.
                    if (propertyTag.StartsWith('@'.ToString()))
                    {
                        propertyTag = propertyTag.Substring(1);
                    }

                    if (searchEntryAux.StartsWith('@'.ToString()))
                    {
                        searchEntryAux = searchEntryAux.Substring(1);
                    }

                    if (isMatchWholeWord)
                    {
                        // A bare "*" is tested against the raw entry and matches every tag;
                        // otherwise the tag name must equal the entry exactly.
                        if (propertyTag.Equals(searchEntryAux) || searchEntry == "*")
                        {
                            // In whole-word mode the length is the full tag length, '@' included.
                            // The last reference argument is true for every field except Enable.
                            list.Add(CreateTagReference(enumarator.Current.TagFull, new RuleBasedSystemEditorReference(((RuleBasedSystemEditorReference)ed).GetReferenceInfo(), intRow, enumarator.Current.Position, enumarator.Current.TagFull.Length, (ed.GetReferenceInfo() != "Enable") ? true : false)));
                        }
                    }
                    else
                    {
                        // After one '@' was removed above, this branch is taken only when a second
                        // '@' remains, as in "@@Pump", which then matches tags starting with
                        // "Pump".
                        if (searchEntryAux.StartsWith('@'.ToString()))
                        {
                            searchEntryAux = searchEntryAux.Substring(1);

                            if (propertyTag.StartsWith(searchEntryAux) || searchEntry == "@*")
                            {
                                list.Add(CreateTagReference(enumarator.Current.TagFull, new RuleBasedSystemEditorReference(((RuleBasedSystemEditorReference)ed).GetReferenceInfo(), intRow, enumarator.Current.Position, (searchEntry.Length) + 1, (ed.GetReferenceInfo() != "Enable") ? true : false)));
                            }
                        }
                        else
                        {
                            // "*ump*" becomes "ump" and matches any tag containing it; a bare "*"
                            // or "@*" becomes empty and matches every tag, since every string
                            // contains the empty string.
                            if (searchEntryAux.StartsWith("*") && searchEntryAux.EndsWith("*"))
                            {
                                searchEntryAux = searchEntryAux.Replace("*", "");

                                if (propertyTag.Contains(searchEntryAux))
                                {
                                    list.Add(CreateTagReference(enumarator.Current.TagFull, new RuleBasedSystemEditorReference(((RuleBasedSystemEditorReference)ed).GetReferenceInfo(), intRow, enumarator.Current.Position, (searchEntry.Length) + 1, (ed.GetReferenceInfo() != "Enable") ? true : false)));
                                }
                            }
                            else if (searchEntryAux.StartsWith("*"))
                            {
                                // "*Speed" drops only its leading star and matches tags ending in
                                // "Speed".
                                searchEntryAux = searchEntryAux.Substring(1);

                                if (propertyTag.EndsWith(searchEntryAux))
                                {
                                    list.Add(CreateTagReference(enumarator.Current.TagFull, new RuleBasedSystemEditorReference(((RuleBasedSystemEditorReference)ed).GetReferenceInfo(), intRow, enumarator.Current.Position, (searchEntry.Length) + 1, (ed.GetReferenceInfo() != "Enable") ? true : false)));
                                }
                            }
                            else if (searchEntryAux.EndsWith("*"))
                            {
                                // "Pump*" loses its stars and matches tags starting with "Pump".
                                searchEntryAux = searchEntryAux.Replace("*", "");

                                if (propertyTag.StartsWith(searchEntryAux))
                                {
                                    list.Add(CreateTagReference(enumarator.Current.TagFull, new RuleBasedSystemEditorReference(((RuleBasedSystemEditorReference)ed).GetReferenceInfo(), intRow, enumarator.Current.Position, (searchEntry.Length) + 1, (ed.GetReferenceInfo() != "Enable") ? true : false)));
                                }
                            }
                            else
                            {
                                // With no wildcard, a partial entry matches anywhere in the tag:
                                // "ump" finds "@PumpSpeed". The length searchEntry.Length + 1
                                // still counts from the tag's start, so for "Pump" it spans the
                                // five characters "@Pump".
                                if (propertyTag.Contains(searchEntryAux) || searchEntry == "*")
                                {
                                    list.Add(CreateTagReference(enumarator.Current.TagFull, new RuleBasedSystemEditorReference(((RuleBasedSystemEditorReference)ed).GetReferenceInfo(), intRow, enumarator.Current.Position, (searchEntry.Length) + 1, (ed.GetReferenceInfo() != "Enable") ? true : false)));
                                }
                            }
                        }
                    }
                }

                // The enumerator is disposed per row before the row counter advances.
                enumarator.Dispose();
                enumarator = null;
                intRow += 1;
            }
        }
        #endregion
        #region Flowchart

        /// <summary>
        /// Rebuilds _diagramItems from scratch on every call, in a fixed order: expressions, then
        /// actions, logical operators, flowchart rules and goals. It returns an empty list when
        /// RulesConfig is null. Rules is iterated without a null check, unlike the other
        /// collections.
        /// </summary>
        public List<IDiagramItem> GetFlowchartDiagramItems()
        {
            // A new list is assigned on each call, so a caller holding an earlier list keeps the
            // old items.
            _diagramItems = new List<IDiagramItem>();

            if (this.RulesConfig != null)
            {
                // Expressions are added rule by rule, in the order of the rules and their
                // expressions.
                foreach (Rule rule in this.RulesConfig.Rules)
                {
                    foreach (RuleExpression expression in rule.Expressions)
                    {
                        _diagramItems.Add(expression);
                    }
                }

                if (this.RulesConfig.Actions != null)
                {
                    foreach (Properties.Action action in this.RulesConfig.Actions)
                    {
                        _diagramItems.Add(action);
                    }
                }

                if (this.RulesConfig.LogicalOperators != null)
                {
                    foreach (LogicalOperator logicalOperator in this.RulesConfig.LogicalOperators)
                    {
                        _diagramItems.Add(logicalOperator);
                    }
                }

                if (this.RulesConfig.FlowchartRules != null)
                {
                    foreach (FlowchartRule flowchartRule in this.RulesConfig.FlowchartRules)
                    {
                        _diagramItems.Add(flowchartRule);
                    }
                }

                if (this.RulesConfig.Goals != null)
                {
                    foreach (Goal goal in this.RulesConfig.Goals)
                    {
                        _diagramItems.Add(goal);
                    }
                }
            }

            // The same list is kept in _diagramItems and returned to the caller.
            return _diagramItems;
        }
        #endregion
    }
}
