using System.ComponentModel;

namespace Editors
{
    /// <summary>
    /// Holds open documents and reports the active one through PropertyChanged.
    /// </summary>
    public interface IDocumentContainer : INotifyPropertyChanged
    {
        void Add(IDocument doc);

        void Activate(IDocument doc);

        IDocument ActiveDocument { get; }
    }
}
