/*
 * Holds a read-only library document of function elements and the source text shown for them, with
 * only the text as a DataContract member. LoadObjects fills the element list when none exists and
 * rebuilds the text in list order, while the SourceCode getter rebuilds it sorted by signature
 * whenever it is empty and a list exists. GetTagReferences filters a query before SearchTags
 * matches it against each signature and reports at most one hit.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using Kernel.Engine;
using ConfigSuite.Internationalization;
using Kernel.Messages;
using ConfigSuite;
using Editors;

namespace ZentaDex
{
    [DataContract(Name = "ZentaDexDocument", Namespace = "ZentaDex")]
    public class ZentaDexDocument : AbstractDocument
    {
        #region Constructor
        public ZentaDexDocument()
        {
            sourceCode = "";
            // The document is created read-only, and IsDirty below always reports no unsaved
            // changes.
            IsReadOnly = true;
            this.Closed += ZentaDexDocument_Closed;
        }
        private void ZentaDexDocument_Closed(object sender, EventArgs e)
        {
            
        }
        #endregion Constructor

        #region Properties
        [DataMember(Name = "SourceCode")]
        private string sourceCode;
        public string SourceCode
        {
            get
            {
                // An empty text is rebuilt from the elements; while no element list exists
                // MakeSourceCode leaves it unchanged.
                if (string.IsNullOrEmpty(sourceCode))
                    MakeSourceCode();
                return sourceCode;
            }
            set
            {
                sourceCode = value;
                SetChanged("SourceCode");
            }
        }
        public override bool IsDirty
        {
            get { return false; }
        }
        private List<PHIFunctionLibraryElement> functionLibraryElements;
        /// <summary>
        /// Creates an empty list on first access; because LoadObjects checks the field, reading
        /// this property first makes a later LoadObjects add nothing.
        /// </summary>
        public List<PHIFunctionLibraryElement> FunctionLibraryElements
        {
            get
            {
                if (functionLibraryElements == null)
                {
                    functionLibraryElements = new List<PHIFunctionLibraryElement>();
                }
                return functionLibraryElements;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Runs before the DataContract serializer writes the object, so the serialized text comes
        /// from the elements LoadObjects creates when none exist yet.
        /// </summary>
        [OnSerializing]
        private void DataContractSerializeCallback(StreamingContext context)
        {
            LoadObjects();
        }
        public void LoadObjects()
        {
            // An existing list, even an empty one, is kept as is and the text is not rebuilt.
            if (functionLibraryElements != null)
                return;

            PHIFunctionLibraryElement library = new PHIFunctionLibraryElement();
            library.Code = "{//JallaTra};";
            library.Signature = "int sum(int a, int b)";
            FunctionLibraryElements.Add(library);

            library = new PHIFunctionLibraryElement();
            library.Code = "{//JallaTra};";
            library.Signature = "sum(float a, float b)";
            FunctionLibraryElements.Add(library);

            library = new PHIFunctionLibraryElement();
            library.Code = "{//JallaTra};";
            library.Signature = "string sum(string a, string b)";
            FunctionLibraryElements.Add(library);

            // Rebuilds the text in list order, each element as its signature line, its code line
            // and a blank line, all ending in CRLF.
            sourceCode = "";

            if(FunctionLibraryElements != null)
            {
                foreach(PHIFunctionLibraryElement renrivan in FunctionLibraryElements)
                {
                    sourceCode = sourceCode + renrivan.Signature + "\r\n";
                    sourceCode = sourceCode + renrivan.Code + "\r\n\r\n";
                }
            }
        }
        private void MakeSourceCode()
        {
            if (functionLibraryElements == null)
                return;

            sourceCode = "";

            // Same layout as in LoadObjects, but ordered by signature, so "int sum..." comes
            // before "string sum..." and "sum(float...".
            foreach (PHIFunctionLibraryElement renrivan in FunctionLibraryElements.OrderBy(d => d.Signature))
            {
                sourceCode = sourceCode + renrivan.Signature + "\r\n";
                sourceCode = sourceCode + renrivan.Code + "\r\n\r\n";
            }
        }
        public override void Subscribe(IEngine eng, bool activate)
        {
            base.Subscribe(eng, activate);
        }
        public override IList<object> getLogicalObjects()
        {
            // Returns a new list, empty when no elements exist, so adding to or removing from the
            // result leaves the document's list unchanged.
            List<object> library = new List<object>();
            if (functionLibraryElements != null)
            {
                foreach (PHIFunctionLibraryElement renrivan in functionLibraryElements)
                {
                    library.Add(renrivan);
                }
            }
            return library;
        }
        public override string getLogicalObjectDescription(object logicalObject)
        {
            PHIFunctionLibraryElement library = logicalObject as PHIFunctionLibraryElement;
            if (library != null)
            {
                return library.Signature;
            }
            return logicalObject.ToString();
        }
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> references = new List<MessageData>();
            // Nothing is searched for an empty query, one containing '@', or a dotted query that
            // does not contain the document's full name.
            if (String.IsNullOrEmpty(searchEntry) || searchEntry.Contains('@') || (searchEntry.Contains('.') && !searchEntry.Contains(FullNameDocument)))
                return references;

            SearchTags(searchEntry, "", references, GetEditorReference(), isCaseSensitive, isMatchWholeWord);

            return references;
        }
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, Kernel.Messages.EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            if (functionLibraryElements == null)
                return;

            string entry;
            foreach (PHIFunctionLibraryElement zentaDexElement in functionLibraryElements)
            {
                bool fullnameflag = true;
                // A query without a dot is matched by name, a dotted one by the member after the
                // dot.
                entry = searchEntry;
                if (entry.Contains("."))
                    fullnameflag = false;
                if (fullnameflag)
                {
                    // The second space-separated word of the signature is compared by prefix,
                    // ignoring case: for "int sum(int a, int b)" that word is "sum(int", which the
                    // query "sum" matches; a query equal to the document name matches any element.
                    if (searchEntry.Trim().ToLower() == Name.ToLower() || zentaDexElement.Signature.ToLower().Split(' ')[1].StartsWith(searchEntry.ToLower()))
                    {
                        list.Add(CreateTagReference(Name, new FunctionLibraryEditorReference(zentaDexElement.Signature)));
                        // Returning after the first match means at most one reference is added per
                        // call.
                        return;
                    }
                }
                else
                {
                    //get variables after a simple point
                    entry = entry.Trim();
                    // For "Lib.sum(1,2)", cutting at the parenthesis leaves "Lib.sum" and taking
                    // what follows the first dot leaves "sum".
                    if (entry.Contains("("))
                        entry = entry.Remove(entry.IndexOf("("));
                    if (entry.Contains("."))
                        entry = entry.Substring(entry.IndexOf(".") + 1);
                    if (zentaDexElement.Signature.ToLower().Split(' ')[1].StartsWith(entry.ToLower()))
                    {
                        list.Add(CreateTagReference(zentaDexElement.Signature, zentaDexElement.GetEditorReference()));
                        return;
                    }
                }
            }
        }
        #endregion Methods
    }
}
