/*
 * Contract for a host that holds documents, activates one and exposes it as ActiveDocument, with
 * change notification. It also declares two document-event delegates.
 */
using System.ComponentModel;

namespace Editors
{
    public interface IDocumentContainer : INotifyPropertyChanged
    {
        void Add(IDocument doc);

        void Activate(IDocument doc);

        IDocument ActiveDocument { get; }
    }

    public delegate void ReplaceExistentHandler(AbstractDocument sender);
    public delegate bool CheckFileSameNameOpenedHandler(AbstractDocument sender);
}
