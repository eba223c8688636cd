using Memento;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using HistoryEditor;
using HistoryEditor.Mementos;
using System.Windows.Controls;
using Editors.Controls;


namespace TagNameMementos
{
 /// <summary>
 /// Undo step that puts back one grid row's earlier tag text, or (row -1) the TPNameTag of a
 /// TagPicker found at the control index.
 /// </summary>
 internal class TagNameMemento:HistoryMemento
 {
   private object tag;
   private int _ctrlIndex;
   private int _row = -1;

   public TagNameMemento(int index, object tagName)
   {
    _ctrlIndex = index;
    tag = tagName;
   }

   public TagNameMemento(int c, int d, string e)
   {
    _ctrlIndex = c;
    _row = d;
    tag = e;
   }

   public override IMemento < ArrayList > Restore(ArrayList c)
   {
    if (_row < 0)
    {
     // The entry at the index must be a TagPicker, or the direct cast throws
     // InvalidCastException.
     var picker = (TagPicker)((UIElement)c[_ctrlIndex]);
     var pickerMemento = new TagNameMemento(_ctrlIndex, picker.TPNameTag);
     picker.TPNameTag = (string)tag;
     return pickerMemento;
    }

    var historyItem = 
     (((DataGrid)c[_ctrlIndex]).ItemsSource as IList < HistoryItem > )[_row];

    // The current value is read before the assignment below so that the returned step reverses
    // this restore.
    var theMementoMemento = new TagNameMemento(_ctrlIndex, _row,
                                               historyItem.
                                                TagName);
    historyItem.Tag = (string)tag;
    return theMementoMemento;
   }
  }
}
