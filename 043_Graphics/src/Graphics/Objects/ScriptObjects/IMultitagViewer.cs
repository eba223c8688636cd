using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a multi-tag viewer: its rows, filter and columns.
    /// </summary>
    public interface IMultitagViewer : IAbstractGObject
    {
        int SelectedGridIndex { get; set; }
        int SelectedArrayIndex { get; set; }
        void ChangeImageSource(int index, string address, string addressActive);
        void ChangeBackground(int index, string address, string addressActive);
        int Count { get; }
        int ConfigCount { get; }
        int ConfigStartIndex { get; }
        bool ConfigUseCount { get; }
        void Remove();
        void Add(string property, object value);
        void Add(Dictionary<string, object> properties);
        void Filter(string property, object value);
        void Filter(Dictionary<string, object> properties);
        void RefreshIndex();
        void HideColumn(int columnIndex);
        void ShowColumn(int columnIndex);
        bool IsColumnVisible(int columnIndex);
    }
}
