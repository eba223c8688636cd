/*
 * Defines the contract for an editor document: the file lifecycle of open, save, save-as, rename,
 * delete and close, plus dirty and read-only state, property-change notification and disposal. A
 * document is tied to an IEditor, can be subscribed to an engine, and exposes its folder, name and
 * path in several forms. Validation results and reserved-word updates go out through the delegates
 * declared here. Each of those events also has a Register and Unregister pair. The document also
 * supplies logical objects, with descriptions and icons, for a logical tree, and searches or
 * replaces tag references in its content.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using Kernel.Helpers;
using Kernel.Messages;

namespace Editors
{
    /// <summary>
    /// Signature of FinalizeValidationEvent, which hands listeners the messages from a validation
    /// run.
    /// </summary>
    public delegate void FinalizeValidationHandler(List<MessageData> errors);
    /// <summary>
    /// Signature of UpdateReservedWordsEnvet, which passes the document and its reserved words
    /// grouped by ReservedWordsErrors category.
    /// </summary>
    public delegate void UpdateReservedWordsEnvetHandler(IDocument oDocument, Dictionary<ReservedWordsErrors, List<string>> reservedWords);

    public interface IDocument : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        void Save();
        void SaveAs();
        bool ValidateEPHC(string compare = null);
        void UpdateEPHC();
        void Rename(string newPath);
        void Delete();
        /// <summary>
        /// Edición de texto interior
        /// </summary>
        bool IsDirty { get; set; }
        /// <summary>
        /// Edición de propiedades detro del editor
        /// </summary>
        bool IsReadOnly { get; }
        IEditor Editor { get; set; }
        /// <summary>
        /// Open returns an IDocument, so a caller should keep working with the returned instance
        /// rather than assume it is this one.
        /// </summary>
        IDocument Open(string path);
        /// <summary>
        /// The bool result lets a caller learn whether the close went ahead.
        /// </summary>
        bool Close();

        string EngineeringPassword { get; set; }
        
        string EPHC { get; set; }

        string Folder { get; }
        string Name { get; set; }
        string Path { get; set; }

        string FullName { get; }

        string FullNameDocument { get; }

        string RelativeFolder { get; }

        int GridSize { get; set; }

        /// <summary>
        /// The activate flag selects the kind of subscription, and IsSubscribed exposes the current
        /// state.
        /// </summary>
        void Subscribe(Kernel.Engine.IEngine eng, bool activate);
        bool IsSubscribed { get; }

        event EventHandler Renamed;
        event EventHandler Saved;
        event EventHandler Closed;
        /// <summary>
        /// Both handler types are declared beside IDocumentContainer and take the sender as
        /// AbstractDocument. CheckFileSameNameOpened returns a bool to the raising document.
        /// </summary>
        event ReplaceExistentHandler ReplaceExistent;
        event CheckFileSameNameOpenedHandler CheckFileSameNameOpened;

        Actions Action { get; set; }
        
        IList<IGroupItem> GroupItems { get; }

        /// <summary>
        /// IGroupItem exposes the same pair that this method takes, TagName and CommUri, together
        /// with the resolved Tag.
        /// </summary>
        void AddGroupItem(string TagName, ICommURI uri);

        /// <summary>The window is the caller's WPF window (object, so the document names no WPF type).</summary>
        string BrowseItem(object window, string item);
        /// <summary>
        /// Obtener los objetos lógicos que quiero incluir en el documento lógico.
        /// </summary>
        /// <returns>Lista de objetos lógicos</returns>
        IList<object> getLogicalObjects();
        string getLogicalObjectDescription(object logicalObject);
        /// <summary>A WPF image (object, so the document names no WPF type).</summary>
        object getLogicalObjectIcon(object logicalObject);
        /// <summary>
        /// The icon and its Uri are offered side by side, as on IEditor, so callers can use either
        /// form.
        /// </summary>
        Uri getLogicalObjectIconUri(object logicalObject);

        bool HasFile { get; set; }

        /// <summary>
        /// A case flag, a whole-word flag and an optional replacement name shape the search, and
        /// the matches come back as MessageData entries.
        /// </summary>
        List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName);

        Dictionary<ReservedWordsErrors, List<string>> UpdateReservedWords();
        /// <summary>
        /// errors is passed by ref, so an implementation may swap in a new list. Callers must read
        /// the variable back after the call.
        /// </summary>
        bool Validate(ref List<MessageData> errors, bool detailedValition);
        
		bool BuildDll(bool isRuntime = false);

        event FinalizeValidationHandler FinalizeValidationEvent;

        void OnFinalizeValidation(List<MessageData> errors);

        /// <summary>
        /// Handlers attach either through the event or through this pair. Match each Register with
        /// an Unregister, because an attached handler keeps its target reachable from the document.
        /// </summary>
        void RegisterOnFinalizeValidation(FinalizeValidationHandler handler);

        void UnregisterOnFinalizeValidation(FinalizeValidationHandler handler);

        EditorReference GetEditorReference();

        event UpdateReservedWordsEnvetHandler UpdateReservedWordsEnvet;

        void RegisterOnUpdateReservedWords(UpdateReservedWordsEnvetHandler handler);

        void UnregisterOnUpdateReservedWords(UpdateReservedWordsEnvetHandler handler);

        /// <summary>
        /// Sets one property by name from a string value, and the bool result reports whether it
        /// was applied.
        /// </summary>
        bool UpdateDocProperty(string propertyName, string propertyValue);
    }
}
