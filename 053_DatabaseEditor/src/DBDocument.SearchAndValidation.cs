/*
 * Provides the search and validation side of the database document. SearchTags breaks a property
 * text into lines, walks each tag that TagEnumerator finds and appends a MessageData with an
 * editor reference for every tag matching the search pattern. getLogicalObjects gathers the tags
 * from every tag manager that belong to this document's server and group, and
 * getLogicalObjectDescription names them. Validate runs one of two checks. With detailed
 * validation it runs the base check and parses four tag expression properties for tag errors;
 * otherwise it compiles the enable logic and the queries' enable units in memory and reports
 * compiler errors.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Kernel;
using ConfigSuite.Internationalization;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Logic;
using System.Linq;

namespace DatabaseEditor
{
    /// <summary>
    /// Implements the document associated with the editor for configuration of data base variables.
    /// </summary>
    public partial class DBDocument : Editors.AbstractDocument, Kernel.Tag.IReferencedObject, Kernel.Helpers.IDriverAsDeviceDocument
    {
        #region IDocument

        /// <summary>
        /// Search tags.
        /// </summary>
        /// <param name="searchEntry">Entry that will be searched</param>
        /// <param name="property">Property being searched</param>
        /// <param name="list">List with search results and editors</param>
        /// <param name="ed">Link between the document and its reference</param>
        /// <param name="isCaseSensitive"></param>
        /// <param name="isMatchWholeWord"></param>
        /// <param name="line"></param>
        /// <param name="column"></param>
        /// <param name="rowGroup"></param>
        /// <param name="tableLine"></param>
        /// <param name="tableColumn"></param>
        /// <param name="Inline"></param>
        /// <param name="TableCellInline"></param>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list,
            EditorReference ed,bool isCaseSensitive, bool isMatchWholeWord,
            int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1,
            int Inline = -1, int TableCellInline = -1)
        {
            // Nothing to search when the property is null or empty; the result list is left
            // unchanged.
            if (string.IsNullOrEmpty(property)) { return; }
            // Each line is enumerated on its own, so a tag's Position comes from the enumerator
            // over that single line.
            IEnumerable<string> strSplit = property.Split('\n').ToList();
            foreach (var element in strSplit)
            {
                TagEnumerator eTags = new TagEnumerator(element);
                while (eTags.MoveNext())
                {

                    string eTagFull = "";
                    string eSearchEntry = "";
                    // Case-insensitive search compares upper-cased copies of both strings.
                    // CreateTagReference still receives the original TagFull, while the reference
                    // object gets the folded eTagFull.
                    if (isCaseSensitive)
                    {
                        eTagFull = eTags.Current.TagFull;
                        eSearchEntry = searchEntry;

                    }
                    else
                    {
                        eTagFull = eTags.Current.TagFull.ToUpper();
                        eSearchEntry = searchEntry.ToUpper();
                    }
                    // One leading '@' is stripped from both sides, so "@Tank1" and "Tank1" compare
                    // as equal.
                    if (eTagFull.StartsWith('@'.ToString()))
                    {
                        eTagFull = eTagFull.Substring(1);
                    }
                    if (eSearchEntry.StartsWith('@'.ToString()))
                    {
                        eSearchEntry = eSearchEntry.Substring(1);
                    }
                    // Whole-word mode needs the stripped strings to be equal, and the highlighted
                    // length is the original tag length. For example, a case-insensitive search
                    // for "tank1" against "@Tank1" compares "TANK1" with "TANK1" and matches.
                    if (isMatchWholeWord)
                    {
                        if (eTagFull.Equals(eSearchEntry) || searchEntry == "*")
                        {

                            list.Add(CreateTagReference(eTags.Current.TagFull,
                    new DataBaseEditorReference(ed.GetReferenceInfo(), eTags.Current.Position, eTags.Current.TagFull.Length, eTagFull)));
                        }
                    }
                    else
                        if (eSearchEntry.StartsWith('@'.ToString()))
                    {
                        // Reached only when the entry still starts with '@' after the first strip,
                        // as with "@@Ta". The second '@' is removed and the tag must start with
                        // the rest.
                        eSearchEntry = eSearchEntry.Substring(1);
                        if (eTagFull.StartsWith(eSearchEntry) || searchEntry == "@*")
                        {
                            list.Add(CreateTagReference(eTags.Current.TagFull, new DataBaseEditorReference(ed.GetReferenceInfo(), eTags.Current.Position, searchEntry.Length + 1, eTagFull)));
                        }
                    }
                    else if (eSearchEntry.StartsWith("*") && eSearchEntry.EndsWith("*"))
                    {
                        // A pattern wrapped in '*' becomes a substring test once every '*' is
                        // removed. A bare "*" or "@*" arrives here as "*" and becomes an empty
                        // string; Contains of an empty string is true, so every tag matches.
                        eSearchEntry = eSearchEntry.Replace("*", "");
                        if (eTagFull.Contains(eSearchEntry))
                        {
                            list.Add(CreateTagReference(eTags.Current.TagFull, new DataBaseEditorReference(ed.GetReferenceInfo(), eTags.Current.Position, searchEntry.Length + 1, eTagFull)));
                        }
                    }
                    else
                         if (eSearchEntry.StartsWith("*"))
                    {
                        // Only a leading '*': a suffix test, so "*_SP" matches "PUMP_SP".
                        eSearchEntry = eSearchEntry.Substring(1);
                        if (eTagFull.EndsWith(eSearchEntry))
                        {
                            list.Add(CreateTagReference(eTags.Current.TagFull, new DataBaseEditorReference(ed.GetReferenceInfo(), eTags.Current.Position, searchEntry.Length + 1, eTagFull)));
                        }
                    }
                    else
                        if (eSearchEntry.EndsWith("*"))
                    {
                        // Only a trailing '*': every '*' is removed and a prefix test follows. For
                        // example, "ab*" against "@Abc" without case sensitivity gives "AB" and
                        // "ABC", which match. Unlike the other branches, this match is reported
                        // with the caller's ed itself, not with a new positioned
                        // DataBaseEditorReference.
                        eSearchEntry = eSearchEntry.Replace("*", "");
                        if (eTagFull.StartsWith(eSearchEntry))
                        {

                            list.Add(CreateTagReference(eTags.Current.TagFull, ed));
                        }
                    }
                    else
                    if (eTagFull.Contains(eSearchEntry) || searchEntry == "*")
                    {
                        // No wildcard: a plain substring test, highlighted with the search length
                        // plus one.
                        list.Add(CreateTagReference(eTags.Current.TagFull,
                            new DataBaseEditorReference(ed.GetReferenceInfo(), eTags.Current.Position, searchEntry.Length + 1, eTagFull)));
                    }
                }
                // The enumerator of each line is released before the next line's enumerator is
                // created.
                eTags.Dispose();
                eTags = null;
            }

        }
        /// <summary>
        /// Returns an empty database reference for callers of the base document.
        /// </summary>
        public override EditorReference GetEditorReference()
        {
            return new DataBaseEditorReference();
        }

        /// <summary>
        /// Builds a reference that carries an info string. Validate passes field labels such as
        /// "Enable" or "Status" so that each message points at the field it concerns.
        /// </summary>
        public EditorReference GetEditorReference(string info)
        {
            return new DataBaseEditorReference(info);
        }

        /// <summary>
        /// Return logical objects
        /// </summary>
        /// <returns>IList objects</returns>
        public override IList<object> getLogicalObjects()
        {
            // Fill with objects that the driver needs
            IList<object> objects = new List<object>();
            // TagManager.Managers is a shared registry, and every manager in it is scanned.
            Dictionary<string, TagManager> tags_managers = TagManager.Managers;
            try
            {
                foreach (TagManager tmn in tags_managers.Values)
                {
                    IList<object> tags = tmn.Tags;
                    for (int j = 0; j < tags.Count; j++)
                    {
                        // Entries that are not ITag are skipped.
                        ITag t = tags[j] as ITag;
                        if (t != null)
                        {
                            // A tag belongs to this document when its server is the editor's
                            // server and its group ends with FullNameDocument.
                            if (t.CommUri.Server == Editor.Server)
                            {
                                if (t.CommUri.Group.EndsWith(FullNameDocument))
                                {
                                    objects.Add(t);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any exception during the scan is swallowed, so the caller gets the tags collected up
            // to that point, which may be an empty list.
            return objects;
        }

        /// <summary>
        /// Returns a description of the logical object
        /// </summary>
        /// <param name="logicalObject">Logical object</param>
        /// <returns>String with description</returns>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            // Tags are described by their name value, and any other object by ToString.
            var eTag = logicalObject as ITag;
            if (eTag != null)
                return eTag.Name.ValueString;
            else
                return logicalObject.ToString();
        }

        /// <summary>
        /// Validate document
        /// </summary>
        /// <param name="errors">List of error messages</param>
        /// <param name="detailedValition"></param>
        /// <returns>true if the validation was successful, false otherwise</returns>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            // ret only ever changes from true to false below, so a false from base.Validate stays
            // false.
            bool ret = true;
            TagEnumerator eTags;
            ILogicalCompiler comp;

            // The two modes are exclusive. Detailed validation runs the base checks and tag
            // parsing without compiling. Plain validation compiles and never calls base.Validate.
            if (detailedValition)
            {
                ret = base.Validate(ref errors, detailedValition);

                #region Check enable expression
                // A literal TRUE or FALSE, in any case, is a constant and is not parsed as an
                // expression.
                if (!string.IsNullOrEmpty(enableValue) && !enableValue.ToUpper().Equals("TRUE") && !enableValue.ToUpper().Equals("FALSE"))
                {
                    // Check expression
                    eTags = new TagEnumerator(enableValue);
                    while (eTags.MoveNext())
                    {
                        if (eTags.Current != null)
                        {
                            // Each tag with a parse error adds one message built from "Key -
                            // Value", the document Name and the field label, so an expression with
                            // two bad tags yields two messages.
                            if (eTags.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(
                                    string.Format(StringTable.GeneralValidation_Error,
                                        string.Format("{0} - {1}", eTags.Current.ErrorCode.Key,
                                        eTags.Current.ErrorCode.Value), Name, "Enable"),
                                    FullNameDocument,
                                    GetEditorReference("Enable")));
                                ret = false;
                            }

                        }
                    }
                    eTags.Dispose();
                    eTags = null;
                }
                #endregion

                #region Check stateTrigger expression
                // The status expression is parsed the same way and labelled "Status".
                if (!string.IsNullOrEmpty(status))
                {
                    // Check expression
                    eTags = new TagEnumerator(status);
                    while (eTags.MoveNext())
                    {
                        if (eTags.Current != null)
                        {
                            if (eTags.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(
                                    string.Format(StringTable.GeneralValidation_Error,
                                        string.Format("{0} - {1}", eTags.Current.ErrorCode.Key,
                                        eTags.Current.ErrorCode.Value), Name, "Status"),
                                    FullNameDocument,
                                    GetEditorReference("Status")));
                                ret = false;
                            }
                        }
                    }
                    eTags.Dispose();
                    eTags = null;
                }
                #endregion

                #region Check Status

                // The read status expression is checked the same way under the label "StatusRead".
                if (!string.IsNullOrEmpty(statusRead))
                {
                    // Check expression
                    eTags = new TagEnumerator(statusRead);
                    while (eTags.MoveNext())
                    {
                        if (eTags.Current != null)
                        {
                            if (eTags.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(
                                    string.Format(StringTable.GeneralValidation_Error,
                                        string.Format("{0} - {1}", eTags.Current.ErrorCode.Key,
                                        eTags.Current.ErrorCode.Value), Name, "StatusRead"),
                                    FullNameDocument,
                                    GetEditorReference("StatusRead")));
                                ret = false;
                            }
                        }
                    }
                    eTags.Dispose();
                    eTags = null;
                }

                #endregion

                #region Check Write Status

                // The write status expression is checked the same way under the label
                // "StatusWrite".
                if (!string.IsNullOrEmpty(statusWrite))
                {
                    eTags = new TagEnumerator(statusWrite);
                    while (eTags.MoveNext())
                    {
                        if (eTags.Current != null)
                        {
                            if (eTags.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(
                                    string.Format(StringTable.GeneralValidation_Error,
                                        string.Format("{0} - {1}", eTags.Current.ErrorCode.Key,
                                        eTags.Current.ErrorCode.Value), Name, "StatusWrite"),
                                    FullNameDocument,
                                    GetEditorReference("StatusWrite")));
                                ret = false;
                            }
                        }
                    }
                    eTags.Dispose();
                    eTags = null;
                }
                #endregion
            }
            else
            {
                #region Check logic enable expression

                // Creates a logic compiler dynamically
                comp = new Kernel.Logic.LogicalFactory().CreateCompiler(true);
                // No DLL is produced; compiling serves only to collect errors.
                comp.GenerateDll = false;

                // ApplyEnableLogic runs before enableLogic is added to Units, so the compiler
                // receives the unit built from the current enable settings.
                ApplyEnableLogic();

                // Add the logic enable expression as dependency
                comp.Units.Add(enableLogic);

                // Add the dependencies of the queries
                foreach (var query in queries.Values)
                {
                    // Each query contributes its own enable unit, built by
                    // CompileEnableQuery(false).
                    comp.Units.Add(query.CompileEnableQuery(false));
                }

                comp.Name = Name;
                comp.Path = Folder;
                // On failure, each compiler error becomes a message whose reference is the error's
                // line number as text.
                if (!comp.Compile(true))
                {
                    foreach (ICompilationError error in comp.Errors)
                    {
                        errors.Add(new MessageData(
                            string.Format(StringTable.GeneralValidation_Error, error.Error, Name, "Compiler"),
                            FullNameDocument, error.Line.ToString()));
                    }
                    ret = false;
                }
                // The compiler is cleared and disposed whether or not compilation succeeded.
                comp.Clear();
                comp.Dispose();
                comp = null;

                #endregion
            }
            // True only if no check in the chosen mode reported a problem.
            return ret;
        }
        #endregion
    }
}
