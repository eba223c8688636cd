#nullable disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel;
using Kernel.Messages;
using Kernel.Helpers;
using Kernel.Engine;
using Kernel;
using Services.Tags;

namespace Editors
{
    public delegate void FinalizeValidationHandler(List<MessageData> errors);
    public delegate void UpdateReservedWordsEnvetHandler(IDocument oDocument, Dictionary<ReservedWordsErrors, List<string>> reservedWords);

    /// <summary>
    /// Contract every editable document keeps: saving, renaming, validation, tag references and
    /// change notification.
    /// </summary>
    public interface IDocument : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        string EngineeringPassword
        {
            get;
            set;
        }

        string EPHC
        {
            get;
            set;
        }


        void Save();
        void SaveAs();
        /// <summary>
        /// Compares the stored EPHC with the argument, or with a value derived by the document when
        /// the argument is null.
        /// </summary>
        bool ValidateEPHC(string compare = null);
        void UpdateEPHC();
        void Rename(string newPath);
        void Delete();

        bool IsDirty
        {
            get; set;
        }

        bool IsReadOnly
        {
            get;
        }

        IEditor Editor
        {
            get; set;
        }


        /// <summary>
        /// Opens the document at path and returns it; callers should use the returned instance.
        /// </summary>
        IDocument Open(string path);
        /// <summary>
        /// Returns false when closing is refused, so the caller must keep the document open.
        /// </summary>
        bool Close();

        string Folder { get; }
        string Name { get; set; }
        string Path { get; set; }
        string FullName { get; }
        string FullNameDocument { get; }
        string RelativeFolder { get; }

        int GridSize { get; set; }


        /// <summary>
        /// Subscribe wires the document to an engine; IsSubscribed reports whether that wiring is
        /// active.
        /// </summary>
        void Subscribe(IEngine eng, bool activate);
        bool IsSubscribed { get; }

        event EventHandler Renamed;
        event EventHandler Saved;
        event EventHandler Closed;

        /// <summary>
        /// Raised with the concrete document so the host can handle a save over an existing file.
        /// </summary>
        event ReplaceExistentHandler ReplaceExistent;
        event CheckFileSameNameOpenedHandler CheckFileSameNameOpened;

        ////places where the document is being used:
        Actions Action
        {
            get;
            set;
        }

        IList<IGroupItem> GroupItems
        {
            get;
        }

        /// <summary>
        /// Adds a group item binding a tag name to a communication URI; the items are exposed
        /// through GroupItems.
        /// </summary>
        void AddGroupItem(string TagName, ICommURI uri);


        //////////////////////////////  LogicalTree   //////////////////////////
        IList<object> getLogicalObjects();
        string getLogicalObjectDescription(object logicalObject);
        Uri getLogicalObjectIconUri(object logicalObject);

        /////////////////////////////////////////////////////////////////////
        bool HasFile
        {
            get; set;
        }

        //tag references + messages + building
        //if searchEntry is null or empty performs validation
        List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName);

        //Validation design time
        Dictionary<ReservedWordsErrors, List<string>> UpdateReservedWords();
        /// <summary>
        /// Errors are appended to the caller's list; passing it by ref lets an implementation
        /// replace the list too.
        /// </summary>
        bool Validate(ref List<MessageData> errors, bool detailedValition);
        /// <summary>
        /// isRuntime selects a runtime build rather than a design time build.
        /// </summary>
        bool BuildDll(bool isRuntime = false);

        /// <summary>
        /// Handles when an Editor validation is award that it need to be validated by your parent
        /// </summary>
        event FinalizeValidationHandler FinalizeValidationEvent;
        /// <summary>
        /// Raise a notification to the parent that is necessary to lunch references 
        /// </summary>
        /// <param name="errors">List of Errors</param>
        void OnFinalizeValidation(List<MessageData> errors);
        /// <summary>
        /// Register a parent callback to report when a validation is necessary
        /// </summary>
        /// <param name="handler">Method that will callback from the component child (local child components and units)</param>
        void RegisterOnFinalizeValidation(FinalizeValidationHandler handler);
        /// <summary>
        /// Every handler registered for finalize validation should be unregistered before disposal,
        /// or the parent keeps this document alive.
        /// </summary>
        void UnregisterOnFinalizeValidation(FinalizeValidationHandler handler);
        /// <summary>
        /// Get an editor reference from this document
        /// </summary>
        /// <returns></returns>
        EditorReference GetEditorReference();

        /// <summary>
        /// Raised with the document and its reserved word conflicts grouped by error kind.
        /// </summary>
        event UpdateReservedWordsEnvetHandler UpdateReservedWordsEnvet;

        /// <summary>
        /// Register callback that conserns is about update reserved words (En: Palavras Reservadas, the one bellow that classify it is view not logic) 
        /// </summary>
        /// <param name="handler"></param>
        void RegisterOnUpdateReservedWords(UpdateReservedWordsEnvetHandler handler);
        /// <summary>
        /// Unregister callback that conserns is about update reserved words (En: Palavras Reservadas, the one bellow that classify it is view not logic) 
        /// </summary>
        /// <param name="handler"></param>
        void UnregisterOnUpdateReservedWords(UpdateReservedWordsEnvetHandler handler);


        /// <summary>
        /// Change property for the source document
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <param name="propertyValue">Property Value</param>
        bool UpdateDocProperty(string propertyName, string propertyValue);
    }
}
