/*
 * Contract for the host of open views. It adds, activates and opens views by path, optionally
 * through a given editor, finds an already open view, deletes a view's document and forwards
 * highlighting. Property-change handlers attach through a Register and Unregister pair.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Kernel.Messages;


namespace Editors
{
    public interface IViewContainer : INotifyPropertyChanged
    {
        void Add(IView view);

        void Activate(IView doc);

        IView ActiveView { get; }
        IView OpenView(string sPath);
        IView OpenView(string sPath, IEditor editor);
        bool DeleteViewDocument(string sPath);
        /// <summary>
        /// Returns the open IView rather than a bool, so the caller gets the view directly.
        /// </summary>
        IView IsViewOpened(string sPath);
        void HighlightObject(string sPath, EditorReference objReference);
        void RegisterOnPropertyChanged(PropertyChangedEventHandler handler);

        void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler);

        void UpdateNumberOfTags();

        List<IView> GetChannelDriversOpened(string device);
    }
}
