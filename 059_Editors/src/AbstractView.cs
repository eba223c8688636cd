/*
 * Declares the contracts between editor views and the container that hosts them. An IView holds a
 * settable IDocument and exposes menu commands, undo and redo with their counts, highlighting of
 * an EditorReference, a Saved event and the IPropertyContainer for its document. An IViewContainer
 * adds, activates, opens and looks up views by path, and raises property changes through explicit
 * handler registration.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Kernel;
using System.ComponentModel;
using Kernel.Messages;
using Services.Communication;
using Kernel.Helpers;
using Kernel.Logic;
using System.Windows;
using Services.Tags;
using Kernel.Tag;
using Kernel.Engine;

namespace Editors
{
    public interface IView : IDisposable
    {
        IDocument Document { get; set; }

        void UpdateData();
        void MenuCommand(string cmd);

        int UndoCount
        {
            get;
        }

        int RedoCount
        {
            get;
        }

        void Undo();
        void Redo();
        void Highlight(EditorReference reference);
        event EventHandler Saved;

        EditorReference LateHighlight
        {
            get; set;
        }

        void OnSelected();
        void OnSelected(BoolEventArgs e);


        /// <summary>
        /// Hands back the IPropertyContainer declared alongside these contracts, which carries
        /// items, logic units and expressions and a Changed flag.
        /// </summary>
        IPropertyContainer getPropertyForDoc();


    }

    public interface IViewContainer : INotifyPropertyChanged
    {
        void Add(IView view);
        void Activate(IView doc);
        IView ActiveView { get; }

        IView OpenView(string sPath);
        /// <summary>
        /// Overload taking an explicit IEditor alongside the path.
        /// </summary>
        IView OpenView(string sPath, IEditor editor);
        bool DeleteViewDocument(string sPath);
        /// <summary>
        /// Despite its name, returns an IView rather than a bool.
        /// </summary>
        IView IsViewOpened(string sPath);

        void HighlightObject(string sPath, EditorReference objReference);
        void RegisterOnPropertyChanged(PropertyChangedEventHandler handler);
        void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler);
        void UpdateNumberOfTags();
        List<IView> GetChannelDriversOpened(string device);
    }
}
